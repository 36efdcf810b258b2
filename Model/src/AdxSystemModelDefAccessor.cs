/*
 * Wraps a ModelDefManagement instance that loads the ADX system model definition from the support
 * directory once, at construction, and then answers array queries and writes persistence flags for
 * one driver. Each operation first checks ExistsAdxSystem and then ExistsTarget for the driver
 * name, so calls against an absent definition or unknown driver return false or do nothing.
 * Problems reported through the out message, or thrown as exceptions, are shown in a message box
 * and do not reach callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveVia.Implementation.TestBench;
using NordaTec.Components.ModelDef;
using NordaTec.Components;
using System.Windows.Forms;

namespace Model
{
    public class AdxSystemModelDefAccessor
    {
        /// <summary>
        /// Created in the constructor and used by every method; each of its calls reports problems
        /// through an out message string rather than through a return value.
        /// </summary>
        ModelDefManagement m_modelDefManagement;

        /// <summary>
        /// サポートディレクトリ
        /// </summary>
        public string SupportDir
        {
            get
            {
                return ImportedAPI.SUPPORTDIR;
            }
        }

        /// <summary>
        /// Set only by LoadAdxSystemModelDef and stays false if loading throws, which makes
        /// GetIsArray return false and WritePersistType do nothing.
        /// </summary>
        public bool ExistsAdxSystem { get; private set; }

        public AdxSystemModelDefAccessor()
        {
            this.m_modelDefManagement = new ModelDefManagement();
            // Loading runs here, so ExistsAdxSystem is already set before any other member can be
            // called.
            LoadAdxSystemModelDef();
        }

        /// <summary>
        /// ADXシステムモデル定義を読み込む
        /// </summary>
        private void LoadAdxSystemModelDef()
        {
            try
            {
                bool existsAdxSystem;
                string msg;
                this.m_modelDefManagement.LoadAdxSystemModelDef(this.SupportDir, out existsAdxSystem, out msg);
                this.ExistsAdxSystem = existsAdxSystem;
                // A non-empty message is shown after ExistsAdxSystem has already taken the
                // reported value, so a warning does not undo a successful load.
                if (string.IsNullOrEmpty(msg) == false) MessageBox.Show("Error LoadAdxSystemModelDef: " + msg);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error LoadAdxSystemModelDef: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// インデックス配列を取得する
        /// </summary>
        /// <param name="settingInfo"></param>
        /// <returns></returns>
        internal bool GetIsArray(SettingInfo settingInfo)
        {
            try
            {
                if (this.ExistsAdxSystem == false) return false;
                // The null-conditional passes a null settingInfo on as a null name, which
                // ExistsTarget rejects, so the dereferences below are only reached with a non-null
                // settingInfo.
                if (this.ExistsTarget(settingInfo?.DriverName) == false) return false;

                bool isArray;
                string msg;
                this.m_modelDefManagement.GetIsArray(settingInfo.DriverName, settingInfo.RemoteIndex, out isArray, out msg);
                if (string.IsNullOrEmpty(msg) == false) MessageBox.Show("Error GetIsArray: " + msg);

                // The manager's answer is returned even when it also produced a message.
                return isArray;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error GetIsArray: " + ex.Message + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Signalと同じ値で上書きする
        /// </summary>
        internal void WritePersistType(SettingInfo[] settingInfos)
        {
            try
            {
                if (settingInfos == null || settingInfos.Count() < 1) return;
                if (this.ExistsAdxSystem == false) return;
                // Only the first element's DriverName is checked and sent, so every entry is
                // written under that driver.
                if (this.ExistsTarget(settingInfos[0].DriverName) == false) return;

                Dictionary<int, bool> newTable = new Dictionary<int, bool>();
                string msg;
                foreach (var settingInfo in settingInfos)
                {
                    // Only Parameter and SystemSet entries are written. Two entries with the same
                    // RemoteIndex make Dictionary.Add throw, which lands in the catch and skips
                    // the whole update.
                    if (settingInfo.Type == Map.eRemoteType.Parameter ||
                        settingInfo.Type == Map.eRemoteType.SystemSet)
                    {
                        newTable.Add(settingInfo.RemoteIndex, settingInfo.PersistentValue);
                    }
                }
                // The table is still sent when no entry qualified and it is empty.
                this.m_modelDefManagement.UpdatePersistType(settingInfos[0].DriverName, newTable, out msg);
                if (string.IsNullOrEmpty(msg) == false) MessageBox.Show("Error WritePersistType: " + msg);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error WritePersistType: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// DriverNameが正しく指定されているのか
        /// </summary>
        /// <param name="driverName"></param>
        /// <returns></returns>
        private bool ExistsTarget(string driverName)
        {
            try
            {
                // Null or empty names are rejected before the manager is called.
                if (string.IsNullOrEmpty(driverName)) return false;

                bool exists;
                string msg;
                this.m_modelDefManagement.ExistsTarget(driverName, out exists, out msg);
                if (string.IsNullOrEmpty(msg) == false) MessageBox.Show("Error ExistsTarget: " + msg);

                return exists;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error ExistsTarget: " + ex.Message + ex.StackTrace);
            }
            return false;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TorveVia.Interface.Enum.Log;
using Model;

namespace BrariVan
{
    public partial class MainThread
    {
        #region ##### Mailslot: parameter sync, parameter tables, existence, driver properties #####
        /// <summary>
        /// Reads the current values of the mapped and monitored parameters from the target into the RDB.
        /// </summary>
        /// <param name="statusChName">RDB channel name of getting the status of this method (optional)</param>
        private void ReloadParam(string statusChName)
        {
            MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
            Monitor.Enter(m_directAccessLockObj);
            try
            {
                if (!m_bRemoteConnected)
                {
                    m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                    retVal = MailSlotStatusEnum.Error;
                    return;
                }
                ReadMappedParameters();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error reloading parameters from target: " + ex.Message, false);
                retVal = MailSlotStatusEnum.Error;
            }
            finally
            {
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    RDBAccess.Set(statusChName, (int)retVal);
                }
                Monitor.Exit(m_directAccessLockObj);
            }
        }

        /// <summary>
        /// Loads the target's parameter values into a table file (lines "full path TAB value", as GETMULTIPARAM writes).
        /// </summary>
        /// <param name="tableFilePath">Table file</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        /// <param name="allParams">"true": the table is written anew with every parameter of the model; otherwise the
        /// parameters the table already lists are read</param>
        /// <param name="prefix">Only parameters whose full path begins with it (optional)</param>
        private void LoadToTable(string tableFilePath, string statusChName, string allParams, string prefix = null)
        {
            try
            {
                if (string.Equals(allParams, "true", StringComparison.OrdinalIgnoreCase) && ModelCore != null)
                {
                    StringBuilder sb = new StringBuilder(256);
                    Model.ImportedAPI.INI.INIRead("", "", tableFilePath, sb, sb.Capacity, null);
                    tableFilePath = sb.ToString();
                    File.WriteAllLines(tableFilePath,
                        ModelCore.AllSigParamSettingInfoList.Values
                            .Where(si => si.Type == Map.eRemoteType.Parameter && (prefix == null || si.Name.StartsWith(prefix)))
                            .Select(si => si.Name + "\t"),
                        Model.FileUtility.k_encording_ShiftJIS);
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error writing parameter table: " + ex.Message, false);
                RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                return;
            }
            GetMultiParamAsync(tableFilePath, statusChName);
        }

        /// <summary>
        /// Sets the parameter values of a table file (lines "full path TAB value") on the target.
        /// </summary>
        /// <param name="tableFilePath">Table file</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        /// <param name="prefix">Only the lines whose full path begins with it (optional)</param>
        private void LoadFromTable(string tableFilePath, string statusChName, string prefix = null)
        {
            if (prefix == null)
            {
                SetMultiParamAsync(tableFilePath, statusChName);
                return;
            }

            string partFilePath = Path.GetTempFileName();
            try
            {
                StringBuilder sb = new StringBuilder(256);
                Model.ImportedAPI.INI.INIRead("", "", tableFilePath, sb, sb.Capacity, null);
                File.WriteAllLines(partFilePath,
                    File.ReadAllLines(sb.ToString(), Model.FileUtility.k_encording_ShiftJIS).Where(l => l.StartsWith(prefix)),
                    Model.FileUtility.k_encording_ShiftJIS);
                SetMultiParamAsync(partFilePath, statusChName);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error reading parameter table: " + ex.Message, false);
                RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
            }
            finally
            {
                File.Delete(partFilePath);
            }
        }

        /// <summary>
        /// Answers whether a signal or parameter of that full path exists in the loaded model: 1 or 0 to the value channel.
        /// </summary>
        /// <param name="fullPath">Full Path of a signal or parameter</param>
        /// <param name="valueChName">RDB channel name of the answer</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void CheckSigParamExists(string fullPath, string valueChName, string statusChName)
        {
            double handle = 0;
            if (RDBAccess.Get(statusChName, ref handle) != 0)
            {
                m_log?.LogMessage(LogLevel.Warn, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                return;
            }
            if (ModelCore == null || RDBAccess.Get(valueChName, ref handle) != 0)
            {
                m_log?.LogMessage(LogLevel.Warn, string.Format("It is not valid value channel: {0}", valueChName), false);
                RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                return;
            }
            RDBAccess.Set(valueChName, ModelCore.AllSigParamSettingInfoList.ContainsKey(fullPath) ? 1 : 0);
            RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.OK);
        }

        /// <summary>
        /// Answers a property of the driver's configuration (by its name) to the value channel: as text into a string
        /// channel, as a number into any other.
        /// </summary>
        /// <param name="propName">Name of the configuration property</param>
        /// <param name="valueChName">RDB channel name of the answer</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void GetDrvProp(string propName, string valueChName, string statusChName)
        {
            double handle = 0;
            if (RDBAccess.Get(statusChName, ref handle) != 0)
            {
                m_log?.LogMessage(LogLevel.Warn, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                return;
            }
            MailSlotStatusEnum retVal = MailSlotStatusEnum.OK;
            try
            {
                var property = Config?.GetType().GetProperty(propName);
                object value = property?.GetValue(Config);
                if (value == null || !RDBAccess.IsChanString(valueChName) && RDBAccess.Get(valueChName, ref handle) != 0)
                {
                    m_log?.LogMessage(LogLevel.Warn, string.Format("Doesn't exist property: {0}", propName), false);
                    retVal = MailSlotStatusEnum.Error;
                }
                else if (RDBAccess.IsChanString(valueChName))
                {
                    RDBAccess.RDBWriteString(valueChName, "String Value", value.ToString());
                }
                else
                {
                    RDBAccess.Set(valueChName, Convert.ToDouble(value));
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.Message, false);
                retVal = MailSlotStatusEnum.Error;
            }
            RDBAccess.Set(statusChName, (int)retVal);
        }
        #endregion
    }
}

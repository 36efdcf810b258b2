/*
 * Keeps the model's setting-info maps, basic model information and per-model limit values, and
 * answers queries over them. The history check walks the values of AllSigParamSettingInfoList,
 * counts signal entries flagged for time history and compares the count with
 * SignalHistoryMaxCount. The checksum query reads the first row of ModelBasicInfo's data table.
 * The path lookup reads AllSigParamSettingInfoList. The limits start at -1 and can only be set
 * inside the class, so until one is assigned the history check returns false.
 */
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace TorveVia.Model
{
    /// <summary>
	/// ADXコアのベースになるクラスです。
    /// </summary>
    internal class ADXCoreBase : Interface.Model.IADXCoreBase
    {
        #region  定数 =======================================================

        /// <summary>
        /// IOSig.ISIファイルの行長上限値です。
        /// </summary>
        internal const int MaxIniLineLength = 26200;

        /// <summary>
        /// パス名の最大長です。
        /// </summary>
        internal const int MaxPath = 260;

        /// <summary>
        /// IOマッピングファイル名です。
        /// </summary>
        private const string MappingFileName = "mapping.xml";

        /// <summary>
        /// システムパラメータファイル名です。
        /// </summary>
        private const string SystemParametersFileName = "SystemParameters.xml";

        /// <summary>
        /// システムパラメータのデフォルト上限値です。
        /// </summary>
        private const int k_standardUpperLimit_ModelPrmCount = 349524;

        public const string ModelInfoExtension = ".info";

        private const string k_modelFolder = "Model";

        private const string k_settingInfoFile = "Model.setting";
        public const string k_folderName_IO = "IO";
        #endregion 定数

        #region プロパティー ========================================================

        /// <summary>
        /// モデル情報テーブルを取得、設定する
        /// </summary>
        private ADXModelBasicInfo ModelBasicInfo { get; set; }

        /// <summary>
        /// 設定情報一覧を取得、設定する
        /// </summary>
        public Dictionary<string, global::Model.SettingInfo> AllSigParamSettingInfoList { get; set; }

        /// <summary>
        /// 設定情報一覧を取得、設定する
        /// </summary>
        public Dictionary<string, global::Model.SettingInfo> SettingInfoList { get; set; }


        /// <summary>
        /// SignalHistoryMaxCountを超えているかチェック
        /// </summary>
        public bool CheckSignalHistoryMaximumCount(out int historyNum)
        {
            // The values are turned into a list in dictionary enumeration order.
            // AllSigParamSettingInfoList is dereferenced here without a null test, so it must be
            // assigned before this call.
            return this.CheckSignalHistoryMaximumCount(this.AllSigParamSettingInfoList.Values.ToList<SettingInfo>(), out historyNum);
        }

        /// <summary>
        /// Counts input signals (Type I) marked for time history. The limit is tested when a
        /// non-matching entry follows and again after the last entry. A SignalHistoryMaxCount of
        /// zero or below disables the
        /// check.
        /// </summary>
        internal bool CheckSignalHistoryMaximumCount(List<SettingInfo> settingInfoList, out int historyNum)
        {
            // The out value has to be set before any return path. It starts at zero, so an empty
            // list returns false with zero.
            historyNum = 0;

            foreach (var settingInfo in settingInfoList)
            {
                if ((settingInfo.Type == global::Model.Map.eRemoteType.Signal) && (settingInfo.TimeHistory == true))
                {
                    historyNum += 1;
                }
                else
                {
                    // The count only grows, so a true result here matches what the final test
                    // would give. What changes is historyNum, which holds the count so far rather
                    // than the total. Example: with a limit of 2 and entries S,S,S,X,S, the method
                    // returns true with 3, not 4.
                    if ((SignalHistoryMaxCount > 0) && (historyNum > SignalHistoryMaxCount))
                    {
                        return true;
                    }
                }
            }

            // This handles a list that ends in matching entries, where the test inside the loop is
            // never reached after the last increment.
            if ((SignalHistoryMaxCount > 0) && (historyNum > SignalHistoryMaxCount))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// シミュレーションモデルのチェックサム取得
        /// </summary>
        public string[] GetModelCheckSum()
        {
            // An empty column value splits into a one-element array holding an empty string. So
            // temp is never null or empty, and the guard below always passes.
            string[] temp = this.GetModelInfoValue("ModelChecksum").Split(',');
            if (temp != null && temp.Length > 0)
            {
                uint val;
                // Only the first field decides. If it is not a plain unsigned integer, every
                // non-empty field loses its last character. For example, "12U,34U" becomes
                // {"12","34"}.
                if (!uint.TryParse(temp[0], out val))
                {
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i].Length > 0)
                        {
                            temp[i] = temp[i].Remove(temp[i].Length - 1);
                        }
                    }
                }
            }

            return temp;
        }


        /// <summary>
        /// Returns an empty string when the table has no rows or when the cell lookup throws, such
        /// as for an unknown column. ModelBasicInfo itself is not null-checked.
        /// </summary>
        private string GetModelInfoValue(string columnName)
        {
            string value = string.Empty;
            //データ行数（０行）
            if (this.ModelBasicInfo.ModelInfoDataTable.Rows.Count < 1)
            {
                return value;
            }

            try
            {
                value = this.ModelBasicInfo.ModelInfoDataTable.Rows[0][columnName].ToString();
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// 指定パスの設定情報を取得する
        /// </summary>
        public SettingInfo GetSettingInfoByFullPath(string fullPath)
        {
            // Returns null when the map has not been assigned or the key is absent. Key matching
            // follows the dictionary's own comparer.
            SettingInfo setInfo = null;
            if (this.AllSigParamSettingInfoList != null)
            {
                this.AllSigParamSettingInfoList.TryGetValue(fullPath, out setInfo);
            }
            return setInfo;
        }

        /// <summary>
        /// IO設定ファイルのフルパスを取得、設定します。
        /// </summary>
        private string m_ioConfigFilePath = string.Empty;

        /// <summary>
        /// IO信号最大数を取得、設定します。
        /// </summary>
        public int SignalMaxCount { get; private set; } = -1;

        /// <summary>
        /// IO履歴最大数を取得、設定します。
        /// </summary>
        public int SignalHistoryMaxCount { get; private set; } = -1;

        /// <summary>
        /// システムパラメーター数最大数を取得、設定します。
        /// </summary>
        public int ParameterMaxCount { get; private set; } = -1;
        #endregion プロパティー
    }
}

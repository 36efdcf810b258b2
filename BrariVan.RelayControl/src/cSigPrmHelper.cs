/*
 * Static lookups over configuration lists from the relay components. One finds the parameter index
 * of the entry named Update, and the other gathers every signal index covered by the TxStatus
 * signal on selected relay devices. Neither method keeps state, and both scan their input in
 * order, so the first match in a list is the one used.
 */
using System;
using System.Collections.Generic;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using NordaTec.TcNgi.Components.RelayCommon;

namespace BrariVan.RelayControl
{
    /// <summary>
    /// 信号関係処理ヘルパー
    /// </summary>
    public static class cSigPrmHelper
    {
        #region 定数
        /// <summary>
        /// 変数名（Update）
        /// </summary>
        private const string k_PrmName_Update = "Update";

        /// <summary>
        /// 信号名（送信関係）
        /// </summary>
        private const string k_SigName_TxStatus = "TxStatus";

        /// <summary>
        /// 対象デバイス名（AD7912）
        /// </summary>
        private const string k_DeviceName_AD7912 = "AD7912";

        /// <summary>
        /// 対象デバイス名（AD7912-90）
        /// </summary>
        private const string k_DeviceName_AD7912_90 = "AD7912-90";
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 変数「Update」の配列Index
        /// </summary>
        /// <param name="in_systemConfigInfoList">システム情報設定情報リスト</param>
        /// <returns>変数「Update」の配列Index</returns>
        public static int GetUpdatePrmIndex(List<SystemConfigInfo> in_systemConfigInfoList)
        {
            // Returns on the first entry whose name matches Update exactly and case-sensitively,
            // reading its first configuration parameter as a RelayParameterInfo. Any later entries
            // with the same name are ignored.
            foreach (SystemConfigInfo t_info in in_systemConfigInfoList)
            {
                if (t_info.Name == k_PrmName_Update)
                {
                    return ((RelayParameterInfo)t_info.SystemConfigParameterList[0]).ParameterIndex;
                }
            }
            // Reached when the list is empty or no entry is named Update, and 0 is returned in
            // that case.
            return 0;
        }

        /// <summary>
        /// TxStatus信号のSigIndex配列
        /// </summary>
        /// <param name="in_relayStatusInfoList">リレーデバイス情報リスト</param>
        /// <returns>TxStatus信号のSigIndex配列</returns>
        public static List<int> GetTxStatusSigIndexList(List<RelayStatusInfo> in_relayStatusInfoList)
        {
            List<int> t_txStatusSigIndexList = new List<int>();

            foreach (RelayStatusInfo t_info in in_relayStatusInfoList)
            {
                RelayDeviceType t_deviceType = t_info.DeviceType;
                // Only device types whose numeric value is 0 or 1 are scanned, and other devices
                // add nothing to the result.
                if (t_deviceType >= 0 && (int)t_deviceType <= 1)      //AD7912 or AD7912-90
                {
                    foreach (RelaySignalInfo t_sigInfo in t_info.RelaySignalList)
                    {
                        if (t_sigInfo.Name == k_SigName_TxStatus)
                        {
                            // A signal covers Width consecutive indices starting at Index. For
                            // example, Index 8 with Width 3 adds 8, 9 and 10, and a Width of 0 or
                            // less adds none.
                            for (int t_i = 0; t_i < t_sigInfo.Width; t_i++)
                            {
                                t_txStatusSigIndexList.Add(t_sigInfo.Index + t_i);
                            }
                            // Stops at this device's first TxStatus signal and moves on to the
                            // next device, so the indices accumulate in device order.
                            break;
                        }
                    }
                }
            }
            return t_txStatusSigIndexList;
        }

        #endregion
    }
}

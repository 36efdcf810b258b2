/*
 * Reads and writes model signals and parameters on behalf of remote requests, by full path, by
 * working index, through tab-separated MSS files, or as strings packed into one row of a
 * two-dimensional parameter. Every write ends in SetParamHS, which checks each path against
 * ModelCore, updates the RDB and cached values, sends the batch to the server, raises
 * ParameterChangedEvent and reconfigures logging and GBM when timing values changed. The MSS
 * readers gather names, call GetSignalHS or GetParamHS once for the whole list, and then rewrite
 * the file in place. The string methods read the full element array first, so the rows they do not
 * touch are written back unchanged. SetParamHS and SetLinkedChannelValue both lock
 * m_processParamLockObj, and the nested lock works because Monitor locks are reentrant on the same
 * thread.
 */
#region "Options"
#pragma warning disable IDE0017
#pragma warning disable IDE0018
#pragma warning disable IDE0028
#pragma warning disable IDE0059
#pragma warning disable CA1416
#pragma warning disable CS8618
#pragma warning disable CS8625
#pragma warning disable CS8073
#pragma warning disable CS8601
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS0693
#pragma warning disable IDE0044
#pragma warning disable IDE0060
#pragma warning disable CS0168
#pragma warning disable CA1806
#pragma warning disable CS0649
#pragma warning disable IDE0019
#pragma warning disable IDE0051
#pragma warning disable CS0219
#pragma warning disable CS8603
#pragma warning disable IDE1006
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.CANMonitor;
using System.IO.Compression;
using static Model.ImportedAPI;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Common;
using TorveVia.Interface;
using NordaTec.TcNgi.Components.DbcFileAccessor;
using NordaTec.TcNgi.Components.DataLog;
using NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor;
using Model;
using static Model.Map;
using ADXPRTSCommIF;
using System.Globalization;
using System.Text.RegularExpressions;
using static BrariVan.Configuration;
using NordaTec.Components.ARXMLAccessor;
using System.IO.MemoryMappedFiles;
#endregion

namespace BrariVan
{
    public partial class MainThread : IDisposable
    {
        #region GB communication routines (action)

        /// <summary>
        /// Set Param by full path.
        /// </summary>
        /// <param name="fullPathArray">remote.tn's full path. This is list if it is fullpath.</param>
        /// <param name="valueArray">set value</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum SetParamHS(string[] fullPathArray, double[] valueArray, Model.Map.eRemoteType type)
        {
            // Any exception in the body, including one raised on purpose when GBM reconfiguration
            // fails or an index error when valueArray is shorter than fullPathArray, is logged and
            // turned into Error.
            try
            {
                // ADXPRTS do not comprise Filter and ModelContrl.
                if (Config.IsVELBELIADist)
                {
                    // In this distribution, a set request fails right away and nothing is looked
                    // up or written.
                    return MailSlotStatusEnum.Error;
                }

                // Requires a live remote connection, whatever the execution mode. Without one the
                // call returns Error before it takes the lock.
                if (m_bRemoteConnected) // モードに依存せずに機能を有効に変更
                {
                    // The lock stays held for the whole batch, including the linked-channel wait
                    // of up to k_directTimeout and the event dispatch, so concurrent set requests
                    // run one after another.
                    lock (m_processParamLockObj)
                    {
                        // timerIntervalUpdated triggers the data-log re-setup, and isUpdateGbm
                        // triggers GBM reconfiguration. Both are set only when a timing value
                        // really changes.
                        bool timerIntervalUpdated = false;
                        bool isUpdateGbm = false;
                        // Filled entry by entry with the remote index of each path, in the same
                        // order as valueArray, for the server call.
                        int[] remoteIndexs = new int[fullPathArray.Length];

                        List<MapInfo> linkNameList = new List<MapInfo>();
                        // Holds the last entry with a write handle whose value is not int/uint.
                        // SetLinkedChannelValue may replace it, and its channel is what the method
                        // waits on afterwards.
                        MapInfo linkNameMapInfo = new MapInfo();

                        for (int i = 0; i < fullPathArray.Length; i++)
                        {
                            string targetFullName = fullPathArray[i];
                            MapInfo map = null;
                            // The cached setting entry is used only when it exists with MapStatus
                            // None. Otherwise the working table is asked, and a null from there
                            // ends the batch.
                            if (ModelCore.SettingInfoList.ContainsKey(targetFullName))
                            {
                                map = ModelCore.SettingInfoList[targetFullName];
                            }
                            if (map == null || map.MapStatus != Map.MapStatusEnum.None)
                            {
                                // 登録されていない場合も、ワーキングテーブルより求める。ワーキングテーブルになければエラー。
                                map = ModelCore.GetSettingInfoByFullPath(targetFullName);
                            }
                            if (map == null)
                            {
                                // The batch stops at the first unknown path. Entries before it
                                // have already been written to the RDB and to Config, and are not
                                // rolled back.
                                m_log?.LogMessage(LogLevel.ERROR, fullPathArray[i] + " doesn't exist.");
                                return MailSlotStatusEnum.Error;
                            }

                            // Every flag set in map.Type must also be set in the requested type. A
                            // request with a wider set of flags therefore accepts entries of any
                            // type it covers.
                            if ((type & map.Type) != map.Type)
                            {
                                // The message uses the enum name only for Parameter requests.
                                // Every other requested type is reported as SystemCodeParam.
                                string typeName = (type == eRemoteType.Parameter) ? type.ToString() : "SystemCodeParam";
                                m_log?.LogMessage(LogLevel.ERROR, fullPathArray[i] + " isn't a " + typeName);
                                return MailSlotStatusEnum.Error;
                            }

                            switch (map.RemoteIndex)
                            {
                                // Both TimerInterval indices act on Config.SamplingInterval. They
                                // are applied only when the value differs, and only while the
                                // model is stopped.
                                case 1034021009: // TimerInterval
                                case 1034701003: // TimerIntervalPARAMETER
                                    if (Config.SamplingInterval != valueArray[i])
                                    {
                                        // ResetTHTimerInterval returns Error unless ModelExecMode
                                        // is Stop, so changing a timing value while the model runs
                                        // aborts the whole batch at this entry.
                                        if (ResetTHTimerInterval(map.RemoteIndex) == MailSlotStatusEnum.Error)
                                        {
                                            // アップデートしない
                                            return MailSlotStatusEnum.Error;
                                        }
                                        m_log?.LogMessage(LogLevel.INFO, "Changing SamplingInterval/TimerInterval to " + valueArray[i].ToString());
                                        Config.SamplingInterval = valueArray[i];
                                        timerIntervalUpdated = true;
                                        isUpdateGbm = true;
                                    }
                                    break;
                                // The double is cast to long for both the comparison and the
                                // store, so the fraction is cut off. 3.9 becomes 3 and does not
                                // count as a change from 3. This change reconfigures GBM but does
                                // not re-run the data-log setup.
                                case 1031620004: // DecimationCount
                                    if (Config.MonitorTHDataDecimationCount != ((long)valueArray[i]))
                                    {
                                        if (ResetTHTimerInterval(map.RemoteIndex) == MailSlotStatusEnum.Error)
                                        {
                                            // アップデートしない
                                            return MailSlotStatusEnum.Error;
                                        }
                                        m_log?.LogMessage(LogLevel.INFO, "Changing DecimationCount to " + valueArray[i].ToString());
                                        Config.MonitorTHDataDecimationCount = ((long)valueArray[i]);
                                        isUpdateGbm = true;
                                    }
                                    break;
                                // Accepted without any effect on Config, and then handled like any
                                // other entry.
                                case 1031701001: // TxDataDecimationCount
                                    break;
                                default:
                                    break;
                            }

                            // Entries without a write handle (handle ≤ -1) skip the RDB and keep
                            // their cached DoubleValue. Only their remote index is recorded.
                            if (map.RDBWriteHandle > -1)
                            {
                                if (MainThreadHelper.IsIntUIntValue(map) == false)
                                {
                                    linkNameMapInfo.ChannelName = map.ChannelName;
                                    linkNameMapInfo.RDBWriteHandle = map.RDBWriteHandle;
                                }
                                remoteIndexs[i] = map.RemoteIndex;
                                // The cached value is stored in RDB form, and the field is written
                                // only when it has a known field type.
                                map.DoubleValue = MainThreadHelper.ConvertToRDBValue(valueArray[i]);
                                if (map.RDBFieldType > -1)
                                {
                                    RDBAccess.Write(map.RDBWriteHandle, map.RDBFieldType, MainThreadHelper.ConvertToRDBWriteValue(MainThreadHelper.ConvertToRDBValue(valueArray[i])));
                                }
                            }
                            else
                            {
                                remoteIndexs[i] = map.RemoteIndex;
                            }

                            // Keeps the monitor's copy of a parameter, keyed by name, in step with
                            // the newly set value.
                            if (m_monitorParameters.ContainsKey(map.Name))
                            {
                                m_monitorParameters[map.Name].SettingInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(valueArray[i]);
                            }

                            // Entries with a LinkedName are collected, and their value is copied
                            // to the other mapping parameters with the same remote index once the
                            // loop ends.
                            if (map.LinkedName != null)
                            {
                                linkNameList.Add(map);
                            }
                        }

                        if (linkNameList.Count > 0)
                        {
                            SetLinkedChannelValue(linkNameList, ref linkNameMapInfo);
                        }

                        // When a linked or non-integer channel was written, the method waits until
                        // the RDB reports the change. A timeout returns Error before the server is
                        // told anything.
                        if (linkNameMapInfo.RDBWriteHandle > -1)
                        {
                            if (MainThreadHelper.WaitForChangingValue(linkNameMapInfo?.ChannelName, k_directTimeout) == false)
                            {
                               return MailSlotStatusEnum.Error;
                            }
                        }

                        // This array is kept only for the event. The server calls below each build
                        // their own array from the same indices and values.
                        var paramSetParams = ConvertToParamSetIndexArray(remoteIndexs, valueArray);

                        #region communicate with GBServer

                        // A pure Parameter request goes to SetModelParam. A request carrying the
                        // SystemSet or SystemGet flag goes to SetSysParam. Any other type updates
                        // the RDB and caches without a server call.
                        if(type == eRemoteType.Parameter)
                        {
                            SetModelParam(ConvertToParamSetIndexArray(remoteIndexs, valueArray));
                        }
                        else if (((int)type & (int)eRemoteType.SystemSet) == (int)eRemoteType.SystemSet ||
                            ((int)type & (int)eRemoteType.SystemGet) == (int)eRemoteType.SystemGet)
                        {
                            SetSysParam(ConvertToParamSetIndexArray(remoteIndexs, valueArray));
                        }

                        #endregion communicate with GBServer

                        #region raising event

                        try
                        {
                            // BeginInvoke runs subscribers asynchronously, so their failures do
                            // not reach this method. Only an error in starting the dispatch is
                            // caught, and it is logged without failing the set.
                            if (ParameterChangedEvent != null)
                                ParameterChangedEvent.BeginInvoke(paramSetParams, null, null);
                        }
                        catch (Exception ex)
                        {
                            m_log?.LogMessage(LogLevel.ERROR, "Error raising param changed event: " + ex.Message);
                        }

                        #endregion raising event

                        #region timer interval prcess

                        // The pending log setup is cancelled before it is set up again, so the new
                        // SamplingInterval is used. The order of the two calls matters.
                        if (timerIntervalUpdated)
                        {
                            if (SetupDataLogEvent != null)
                            {
                                SetupDataLogEvent.Invoke((int)SetupDataLogArgs.CancelPre);
                                SetupDataLogEvent.Invoke((int)SetupDataLogArgs.SetupPre);
                            }
                        }

                        #endregion timer interval prcess

                        #region gbm

                        if(isUpdateGbm)
                        {
                            // GBM is given the already updated Config values. A negative result
                            // throws, and the outer catch reports Error even though everything
                            // else has been applied.
                            if (m_gbmWrapper.ReConfigure(Config.SamplingInterval, Config.MonitorTHDataDecimationCount) < 0)
                                throw new System.InvalidOperationException("Failed to reconfiguring GBM");
                        }

                        #endregion gbm
                    }
                }
                else
                {
                    return MailSlotStatusEnum.Error;
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, "Error while setparam." + ex.Message);
                return MailSlotStatusEnum.Error;
            }

            return MailSlotStatusEnum.OK;
        }

        /// <summary>
        /// Set Param by full path.
        /// </summary>
        /// <param name="fullPathIdxArray">remote.tn's full path index</param>
        /// <param name="valueArray">set value</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum SetParamHS(int[] fullPathIdxArray, double[] valueArray, Model.Map.eRemoteType type)
        {
            try
            {
                // Every index is resolved before anything is set, so one bad index leaves the
                // model untouched.
                string[] fullPathArray = new string[fullPathIdxArray.Length];

                //fullPathIdxのインデックス番号を元にフルパスを取得する
                for (int i = 0; i < fullPathIdxArray.Length; i++)
                {
                    // Indices are resolved in the working table of the requested type, so the same
                    // number can name different paths for different types.
                    string fullPath = ModelCore.GetFullPathByWorkingIndex(type, fullPathIdxArray[i]);
                    if (string.IsNullOrEmpty(fullPath))
                    {
                        m_log?.LogMessage(LogLevel.ERROR, fullPathIdxArray[i].ToString() + " doesn't exist.");
                        return MailSlotStatusEnum.Error;
                    }
                    fullPathArray[i] = fullPath;
                }

                return SetParamHS(fullPathArray, valueArray, type);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, "Error while setparam." + ex.Message);
                return MailSlotStatusEnum.Error;
            }
        }


        /// <summary>
        /// Get Signal by file with full path.
        /// </summary>
        /// <param name="mssFilePath">remote.tn's mss file with full paths</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum GetSignalHSByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            // The outputs start as null so that early error returns leave them defined.
            // fullPathArray is filled only once the file has been parsed.
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            fullPathArray = null;
            valueArray = null;
            try
            {
                StringBuilder buf = new StringBuilder(256);
                // The given path is passed through INI.INIRead, and its result replaces it. If no
                // file exists there, the result of the same call on "$SUPPORTDIR\" is used as the
                // directory to combine with.
                INI.INIRead("", "", mssFilePath, buf, buf.Capacity,null);
                mssFilePath = buf.ToString();
                //対象ファイルがフルパスではない場合、"$SUPPORTDIR\"を前につけて再チャレンジする
                if (!File.Exists(mssFilePath))
                {
                    INI.INIRead("", "", "$SUPPORTDIR\\", buf, buf.Capacity, null);
                    mssFilePath = Path.Combine(buf.ToString(), mssFilePath);
                    if (!File.Exists(mssFilePath))
                    {
                        m_log?.LogMessage(LogLevel.ERROR, string.Format("Doesn't exist the specified file: {0}", mssFilePath));
                        return MailSlotStatusEnum.Error;
                    }
                }

                List<MapInfo> mapInfoList = new List<MapInfo>();
                // Read as Shift-JIS and written back in the same encoding. Each line is a
                // tab-separated record: name first, then an optional value or %<channel>%
                // reference, then any further columns.
                using (StreamReader sr = new StreamReader(mssFilePath, FileUtility.k_encording_ShiftJIS))
                {
                    string line = null;

                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] stringValue = line.Split('\t');

                        // Lines with an empty first field are not collected, so they are left out
                        // when the file is rewritten.
                        if (!string.IsNullOrEmpty(stringValue[0]))
                        {

                            MapInfo info = new MapInfo { Name = stringValue[0] };
                            if (stringValue.Length > 1)
                            {
                                // A second field of the exact form %<name>% is taken as a channel
                                // name. For example, "%<Ch1>%" gives Ch1. Any other second field
                                // is ignored here.
                                Match chNameMatch = Regex.Match(stringValue[1], "^%<(.*)>%$");
                                if (chNameMatch.Success)
                                {
                                    info.ChannelName = chNameMatch.Result("$1");
                                }
                            }

                            // CreateMapInfo resolves the name as a signal, and a RemoteIndex below
                            // zero means it was not found.
                            CreateMapInfo(info, eRemoteType.Signal);

                            // An unknown path with no channel has its value column replaced by the
                            // NaN text while its extra columns are kept, so "x\t1.5\tkm" becomes
                            // "x\tNaN\tkm". Lines that carry only a name are kept as they are,
                            // with no log entry.
                            if (info.RemoteIndex < 0 && stringValue.Length > 1)
                            {
                                m_log?.LogMessage(LogLevel.ERROR, "Doesn't exist the full path:" + info.Name);
                                if (string.IsNullOrEmpty(info.ChannelName))
                                {
                                    line = stringValue[0] + "\t" + double.NaN.ToString();
                                    for (int i = 2; i < stringValue.Length; i++)
                                    {
                                        line += "\t" + stringValue[i];
                                    }
                                }
                            }

                            // The possibly rewritten line is kept so that entries not given a
                            // fresh value can be written back unchanged.
                            info.StringValue = line;
                            mapInfoList.Add(info);
                        }
                    }
                }

                List<string> nameList = new List<string>();
                foreach(MapInfo info in mapInfoList)
                {
                    nameList.Add(info.Name);
                }
                fullPathArray = nameList.ToArray();

                // All names, found or not, go in one call, and valueArray lines up by index with
                // mapInfoList. If the call fails, the file is left exactly as read.
                ret = GetSignalHS(fullPathArray, out valueArray);

                if (ret == MailSlotStatusEnum.Error)
                {
                    return MailSlotStatusEnum.Error;
                }

                // The file is overwritten in place, one output line for each collected entry, in
                // the order read.
                using (StreamWriter sw = new StreamWriter(mssFilePath, false, FileUtility.k_encording_ShiftJIS))
                {
                    for(int i = 0; i < mapInfoList.Count; i++)
                    {
                        var info = mapInfoList[i];
                        if (info.RemoteIndex > -1)
                        {
                            info.DoubleValue = MainThreadHelper.ConvertToRDBValue(valueArray[i]);

                            // With a write handle the value goes to the RDB, and the file keeps
                            // its line, so a %<channel>% reference stays in the file.
                            if (info.RDBWriteHandle > -1)
                            {
                                RDBAccess.Write(info.RDBWriteHandle, info.RDBFieldType, MainThreadHelper.ConvertToRDBWriteValue(info.DoubleValue));
                                sw.WriteLine(info.StringValue);
                            }
                            else if (string.IsNullOrEmpty(info.ChannelName))
                            {
                                sw.WriteLine(info.Name + "\t" + MainThreadHelper.ConvertToMatValStr(info.DoubleValue));
                            }
                            else
                            {
                                // A found name whose channel has no write handle keeps its line
                                // and sets Error, but the remaining lines are still written.
                                sw.WriteLine(info.StringValue);
                                m_log?.LogMessage(LogLevel.ERROR, "Doesn't exist channel name:" + info.ChannelName);
                                if (ret != MailSlotStatusEnum.Error)
                                {
                                    ret = MailSlotStatusEnum.Error;
                                }
                            }

                        }
                        else
                        {
                            sw.WriteLine(info.StringValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret = MailSlotStatusEnum.Error;
                m_log?.LogMessage(LogLevel.ERROR, ex.Message);
            }

            return ret;
        }


        /// <summary>
        /// Get Param by file with full path.
        /// </summary>
        /// <param name="mssFilePath">remote.tn's mss file with full paths</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum GetParamHSByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            // Works the same way as the signal version, but resolves and reads names as
            // parameters.
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            fullPathArray = null;
            valueArray = null;
            try
            {
                StringBuilder buf = new StringBuilder(256);
                // Same path resolution as for signals: first the INI.INIRead result, then the
                // "$SUPPORTDIR\" result combined with that path.
                INI.INIRead("", "", mssFilePath, buf, buf.Capacity,null);
                mssFilePath = buf.ToString();
                //対象ファイルがフルパスではない場合、"$SUPPORTDIR\"を前につけて再チャレンジする
                if (!File.Exists(mssFilePath))
                {
                    INI.INIRead("", "", "$SUPPORTDIR\\", buf, buf.Capacity, null);
                    mssFilePath = Path.Combine(buf.ToString(), mssFilePath);
                    if (!File.Exists(mssFilePath))
                    {
                        m_log?.LogMessage(LogLevel.ERROR, string.Format("Doesn't exist the specified file: {0}", mssFilePath));
                        return MailSlotStatusEnum.Error;
                    }
                }

                List<MapInfo> mapInfoList = new List<MapInfo>();
                using (StreamReader sr = new StreamReader(mssFilePath, FileUtility.k_encording_ShiftJIS))
                {
                    string line = null;

                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] stringValue = line.Split('\t');

                        // Blank-named lines are dropped here as well, so the rewritten file loses
                        // them.
                        if (!string.IsNullOrEmpty(stringValue[0]))
                        {
                            MapInfo info = new MapInfo { Name = stringValue[0] };

                            if (stringValue.Length > 1)
                            {
  
                                Match chNameMatch = Regex.Match(stringValue[1], "^%<(.*)>%$");
                                if (chNameMatch.Success)
                                {
                                    info.ChannelName = chNameMatch.Result("$1");
                                }
                            }

                            // Resolution as a parameter. A negative RemoteIndex marks a name that
                            // is not registered.
                            CreateMapInfo(info, eRemoteType.Parameter);

                            // An unknown name with a value column and no channel gets NaN in place
                            // of its value. Its other columns are kept.
                            if (info.RemoteIndex < 0 && stringValue.Length > 1)
                            {
                                m_log?.LogMessage(LogLevel.ERROR, "Doesn't exist the full path:" + info.Name);
                                if (string.IsNullOrEmpty(info.ChannelName))
                                {
                                    line = stringValue[0] + "\t" + double.NaN.ToString();
                                    for (int i = 2; i < stringValue.Length; i++)
                                    {
                                        line += "\t" + stringValue[i];
                                    }
                                }
                            }

                            info.StringValue = line;
                            mapInfoList.Add(info);
                        }
                    }
                }

                List<string> nameList = new List<string>();
                foreach (MapInfo info in mapInfoList)
                {
                    nameList.Add(info.Name);
                }
                fullPathArray = nameList.ToArray();

                // Values are fetched only for parameters. An error here returns before the file is
                // opened for writing.
                ret = GetParamHS(fullPathArray, eRemoteType.Parameter, out valueArray);

                if (ret == MailSlotStatusEnum.Error)
                {
                    return MailSlotStatusEnum.Error;
                }

                using (StreamWriter sw = new StreamWriter(mssFilePath, false, FileUtility.k_encording_ShiftJIS))
                {
                    for (int i = 0; i < mapInfoList.Count; i++)
                    {
                        var info = mapInfoList[i];

                        // Found entries are refreshed. Unknown ones are written back as stored
                        // above.
                        if (info.RemoteIndex > -1)
                        {
                            info.DoubleValue = MainThreadHelper.ConvertToRDBValue(valueArray[i]);

                            if (info.RDBWriteHandle > -1)
                            {
                                RDBAccess.Write(info.RDBWriteHandle, info.RDBFieldType, MainThreadHelper.ConvertToRDBWriteValue(info.DoubleValue));
                                sw.WriteLine(info.StringValue);
                            }
                            else if (string.IsNullOrEmpty(info.ChannelName))
                            {
                                sw.WriteLine(info.Name + "\t" + MainThreadHelper.ConvertToMatValStr(info.DoubleValue));
                            }
                            else
                            {
                                // A channel reference without a write handle is kept as it is and
                                // reported, and the final result becomes Error.
                                sw.WriteLine(info.StringValue);
                                m_log?.LogMessage(LogLevel.ERROR, "Doesn't exist channel name:" + info.ChannelName);
                                if (ret != MailSlotStatusEnum.Error)
                                {
                                    ret = MailSlotStatusEnum.Error;
                                }
                            }
                        }
                        else
                        {
                            sw.WriteLine(info.StringValue);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ret = MailSlotStatusEnum.Error;
                m_log?.LogMessage(LogLevel.ERROR, ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Set Param by file with full path.
        /// </summary>
        /// <param name="mssFilePath">remote.tn's mss file with full paths</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum SetParamHSByMSS(string mssFilePath)
        {
            // ret records a parse error. It takes precedence over the result of the set, so a
            // failed line is reported as Error even when the rest were applied.
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;

            try
            {
                StringBuilder buf = new StringBuilder(256);
                INI.INIRead("", "", mssFilePath, buf, buf.Capacity,null);
                mssFilePath = buf.ToString();
                //対象ファイルがフルパスではない場合、"$SUPPORTDIR\"を前につけて再チャレンジする
                if (!File.Exists(mssFilePath))
                {
                    INI.INIRead("", "", "$SUPPORTDIR\\", buf, buf.Capacity, null);
                    mssFilePath = Path.Combine(buf.ToString(), mssFilePath);
                    if (!File.Exists(mssFilePath))
                    {
                        m_log?.LogMessage(LogLevel.ERROR, string.Format("Doesn't exist the specified file: {0}", mssFilePath));
                        return MailSlotStatusEnum.Error;
                    }
                }

                List<MapInfo> mapInfoList = new List<MapInfo>();
                // File.OpenText reads as UTF-8, unlike the Shift-JIS reader used by the get
                // methods.
                using (StreamReader sr = File.OpenText(mssFilePath))
                {
                    string line = null;

                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] stringValue = line.Split('\t');

                        if (!string.IsNullOrEmpty(stringValue[0]))
                        { 
                            string map = stringValue[0];
                            MapInfo info = new MapInfo { Name = stringValue[0] };
                            // Only lines with a value column are collected. A name with no value
                            // is skipped without a log entry.
                            if (stringValue.Length > 1)
                            {
                                string doubleValueStr = stringValue[1];

                                Match chNameMatch = Regex.Match(doubleValueStr, "^%<(.*)>%$");
                                double doubleValue = 0.0;

                                if (chNameMatch.Success)
                                {
                                    string chName = chNameMatch.Result("$1");
                                    // A %<channel>% value is read from the RDB, where 0 means
                                    // success, and is stored as it was read, without
                                    // ConvertToRDBValue.
                                    if (RDBAccess.Get(chName, ref doubleValue) == 0)
                                    {
                                        info.DoubleValue = doubleValue;
                                    }
                                    else
                                    {
                                        m_log?.LogMessage(LogLevel.ERROR, "Doesn't exist channel name:" + chName);
                                        ret = MailSlotStatusEnum.Error;
                                        // The break stops reading the file, but the lines already
                                        // collected are still sent by the SetParamHS call below,
                                        // and this Error is still returned.
                                        break;
                                    }
                                }
                                else if (doubleValueStr.Equals(NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol, StringComparison.CurrentCultureIgnoreCase)
                                    || doubleValueStr.Equals(NumberFormatInfo.InvariantInfo.PositiveInfinitySymbol, StringComparison.InvariantCultureIgnoreCase)
                                    || doubleValueStr.Equals(k_mat_PositiveInf, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    info.DoubleValue = k_positiveInfRDB;
                                }
                                else if (doubleValueStr.Equals(NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol, StringComparison.CurrentCultureIgnoreCase)
                                    || doubleValueStr.Equals(NumberFormatInfo.InvariantInfo.NegativeInfinitySymbol, StringComparison.InvariantCultureIgnoreCase)
                                    || doubleValueStr.Equals(k_mat_NegativeInf, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    info.DoubleValue = k_negativeInfRDB;
                                }
                                else if (double.TryParse(doubleValueStr, out doubleValue))
                                {
                                    info.DoubleValue = MainThreadHelper.ConvertToRDBValue(doubleValue);
                                }
                                else
                                {
                                    m_log?.LogMessage(LogLevel.ERROR, "There is an invalid value:" + map);
                                    ret = MailSlotStatusEnum.Error;
                                    // Parsing stops at the first bad value. As with a missing
                                    // channel, earlier lines are still set, and Error is
                                    // still returned.
                                    break;
                                }

                                mapInfoList.Add(info);
                            }
                        }
                    }
                }

                // Names are not checked while parsing. SetParamHS checks them and stops at the
                // first unknown one.
                List<string> fullPathArray = new List<string>();
                List<double> valueArray = new List<double>();

                foreach (MapInfo info in mapInfoList)
                {
                    fullPathArray.Add(info.Name);
                    valueArray.Add(info.DoubleValue);
                }

                // All collected lines are sent as one Parameter batch. An empty list still reaches
                // SetParamHS with zero entries.
                MailSlotStatusEnum setRet = SetParamHS(fullPathArray.ToArray(), valueArray.ToArray(), eRemoteType.Parameter);
                if (ret != MailSlotStatusEnum.Error)
                {
                    ret = setRet;
                }
            }
            catch (Exception ex)
            {
                ret = MailSlotStatusEnum.Error;
                m_log?.LogMessage(LogLevel.ERROR, ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Set a string into one row of a two-dimensional parameter.
        /// </summary>
        /// <param name="fullPathArray">parameter's full path</param>
        /// <param name="stringValue">string to set</param>
        /// <param name="fullPathRowIndex">row number (1 origin)</param>
        /// <param name="encoding">encoding name of the string</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum SetStringParam(string fullPathArray, string stringValue, int fullPathRowIndex, string encoding)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;

            try
            {
                // The zero pattern of the path is looked up first to get the parameter's shape.
                // The element names derived from that entry are then checked as well.
                string[] zeroPatternPath = new string[] { ModelFullPathHelper.GetFullPathArrayZeroPattern(fullPathArray) };
                SettingInfo[] zeroPatternInfos;
                if (GetSettingInfo(zeroPatternPath, out zeroPatternInfos) == MailSlotStatusEnum.Error || zeroPatternInfos.Length < 1)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Not found Parameter: " + zeroPatternPath[0]);
                    return MailSlotStatusEnum.Error;
                }

                SettingInfo settingInfo = zeroPatternInfos[0];
                string[] variableNames = ModelFullPathHelper.GetFullPathArrayVariableNames(settingInfo);
                SettingInfo[] variableInfos;
                if (GetSettingInfo(variableNames, out variableInfos) == MailSlotStatusEnum.Error)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Not found Parameter: " + fullPathArray);
                    return MailSlotStatusEnum.Error;
                }

                // Dimensions text such as "[3, 4]" becomes the strings "3" and " 4". TrimStart
                // turns them into 3 rows and 4 columns. Text without a comma is rejected as not
                // two-dimensional.
                string[] dimensionStrings = settingInfo.Dimensions.Trim('[', ']').Split(',');
                if (dimensionStrings.Length < 2)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Parameter is not two-dimensional: " + fullPathArray);
                    return MailSlotStatusEnum.Error;
                }

                int[] dimensions = new int[dimensionStrings.Length];
                for (int i = 0; i < dimensionStrings.Length; i++)
                {
                    dimensions[i] = Convert.ToInt32(dimensionStrings[i].TrimStart());
                }
                int rowCount = dimensions[0];
                int columnCount = dimensions[1];

                // The row is 1-origin, so with 3 rows the values 1 to 3 pass and 4 is rejected.
                if (fullPathRowIndex > rowCount)
                {
                    m_log?.LogMessage(LogLevel.ERROR, string.Format("Row index exceeds parameter row count: {0} > {1}", fullPathRowIndex, rowCount));
                    return MailSlotStatusEnum.Error;
                }

                double[] valueArray;
                // The current values of all elements are read first, so every row except the
                // target one is written back as it is.
                if (GetParamHS(variableNames, eRemoteType.Parameter, out valueArray) == MailSlotStatusEnum.Error)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Failed to get parameter values.");
                    return MailSlotStatusEnum.Error;
                }

                List<int> rowIndexList = new List<int>();
                // Elements are stored column by column. Row r of column c sits at r-1 +
                // c*rowCount, so row 2 of a 3×4 parameter uses indices 1, 4, 7 and 10.
                for (int column = 0; column < columnCount; column++)
                {
                    rowIndexList.Add(fullPathRowIndex - 1 + column * rowCount);
                }

                // One code per column. The check allows at most columnCount+1 codes, and any code
                // beyond the column count is skipped by the guard below.
                List<int> codeList = StringEncodeHelper.StringToInt(stringValue, Encoding.GetEncoding(encoding));
                if (codeList.Count - 1 > rowIndexList.Count)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "String length exceeds parameter row count.");
                    return MailSlotStatusEnum.Error;
                }

                // Columns past the end of the string keep the values read above.
                for (int i = 0; i < codeList.Count; i++)
                {
                    if (rowIndexList.Count > i && valueArray.Length > rowIndexList[i])
                    {
                        valueArray[rowIndexList[i]] = codeList[i];
                    }
                }

                // The whole element array is written back in a single Parameter batch.
                if (SetParamHS(variableNames, valueArray, eRemoteType.Parameter) == MailSlotStatusEnum.Error)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Failed to set parameter values.");
                    return MailSlotStatusEnum.Error;
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, "Error while set string param." + ex.Message);
                ret = MailSlotStatusEnum.Error;
            }

            return ret;
        }

        /// <summary>
        /// Get a string from one row of a two-dimensional signal or parameter.
        /// </summary>
        /// <param name="fullPathArray">signal's or parameter's full path</param>
        /// <param name="fullPathRowIndex">row number (1 origin)</param>
        /// <param name="type">signal or parameter</param>
        /// <param name="encoding">encoding name of the string</param>
        /// <param name="stringValue">got string</param>
        /// <returns>mailslot callback enum</returns>
        internal MailSlotStatusEnum GetStringSigParam(string fullPathArray, int fullPathRowIndex, Model.Map.eRemoteType type, string encoding, out string stringValue)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            // An empty string is returned on every error path. It is also returned with OK when
            // type is neither Signal nor Parameter, since no values are read then.
            stringValue = "";

            try
            {
                // The parameter's shape is found the same way as in SetStringParam: zero-pattern
                // entry first, then the element names and the dimensions taken from it.
                string[] zeroPatternPath = new string[] { ModelFullPathHelper.GetFullPathArrayZeroPattern(fullPathArray) };
                SettingInfo[] zeroPatternInfos;
                if (GetSettingInfo(zeroPatternPath, out zeroPatternInfos) == MailSlotStatusEnum.Error || zeroPatternInfos.Length < 1)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Not found Signal or Parameter: " + zeroPatternPath[0]);
                    return MailSlotStatusEnum.Error;
                }

                SettingInfo settingInfo = zeroPatternInfos[0];
                string[] variableNames = ModelFullPathHelper.GetFullPathArrayVariableNames(settingInfo);
                SettingInfo[] variableInfos;
                if (GetSettingInfo(variableNames, out variableInfos) == MailSlotStatusEnum.Error)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Not found Signal or Parameter: " + fullPathArray);
                    return MailSlotStatusEnum.Error;
                }

                string[] dimensionStrings = settingInfo.Dimensions.Trim('[', ']').Split(',');
                if (dimensionStrings.Length < 2)
                {
                    m_log?.LogMessage(LogLevel.ERROR, "Signal or Parameter is not two-dimensional: " + fullPathArray);
                    return MailSlotStatusEnum.Error;
                }

                int[] dimensions = new int[dimensionStrings.Length];
                for (int i = 0; i < dimensionStrings.Length; i++)
                {
                    dimensions[i] = Convert.ToInt32(dimensionStrings[i].TrimStart());
                }
                int rowCount = dimensions[0];
                int columnCount = dimensions[1];

                // The row is 1-origin, and a row greater than the row count is rejected before any
                // values are read.
                if (fullPathRowIndex > rowCount)
                {
                    m_log?.LogMessage(LogLevel.ERROR, string.Format("Row index exceeds signal or parameter row count: {0} > {1}", fullPathRowIndex, rowCount));
                    return MailSlotStatusEnum.Error;
                }

                double[] valueArray = null;
                // Only an exact Signal or Parameter type reads values. Any other value leaves
                // valueArray null.
                if (type == eRemoteType.Signal)
                {
                    if (GetSignalHS(variableNames, out valueArray) == MailSlotStatusEnum.Error)
                    {
                        m_log?.LogMessage(LogLevel.ERROR, "Failed to get signal values.");
                        return MailSlotStatusEnum.Error;
                    }
                }
                else if (type == eRemoteType.Parameter)
                {
                    if (GetParamHS(variableNames, eRemoteType.Parameter, out valueArray) == MailSlotStatusEnum.Error)
                    {
                        m_log?.LogMessage(LogLevel.ERROR, "Failed to get parameter values.");
                        return MailSlotStatusEnum.Error;
                    }
                }

                if (valueArray != null)
                {
                    List<int> rowIndexList = new List<int>();
                    // Uses the same column-major mapping as SetStringParam: one element per
                    // column, at offset (row-1) plus the column times the row count.
                    for (int column = 0; column < columnCount; column++)
                    {
                        rowIndexList.Add(fullPathRowIndex - 1 + column * rowCount);
                    }

                    List<int> codeList = new List<int>();
                    for (int i = 0; i < rowIndexList.Count; i++)
                    {
                        if (valueArray.Length > rowIndexList[i])
                        {
                            // Convert.ToInt32 rounds to the nearest integer, with halves going to
                            // the even one. A NaN or out-of-range value throws OverflowException,
                            // which the catch reports as Error.
                            int code = Convert.ToInt32(valueArray[rowIndexList[i]]);
                            codeList.Add(code);
                        }
                    }

                    // The codes are decoded in column order with the requested encoding, and an
                    // unknown encoding name throws and ends in Error.
                    stringValue = StringEncodeHelper.IntToString(codeList, Encoding.GetEncoding(encoding));
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.ERROR, "Error while get string signal or param." + ex.Message);
                ret = MailSlotStatusEnum.Error;
            }

            return ret;
        }
        #endregion


        private void SetLinkedChannelValue(List<MapInfo> linkNameMapList, ref MapInfo lastMapInfo)
        {
            // A null list does nothing and leaves lastMapInfo unchanged.
            if (linkNameMapList == null)
            {
                 return;
            }
            // Called from SetParamHS while it already holds this lock. Taking it again on the same
            // thread does not block.
            lock (m_processParamLockObj)
            {
                foreach (MapInfo info in linkNameMapList)
                {
                    List<MapInfo> mappingInfo = new List<MapInfo>();
                    foreach (MapInfo map in Config.MappingParameters)
                    {
                        // Finds every other mapping parameter that shares the remote index, so
                        // setting one name updates all of its aliases. The entry itself is skipped
                        // by comparing names.
                        if (map.RemoteIndex == info.RemoteIndex && map.Name.Equals(info.Name) == false)
                        {
                            mappingInfo.Add(map);
                        }
                    }

                    foreach (MapInfo map in mappingInfo)
                    {
                        map.DoubleValue = info.DoubleValue;
                        // Both the read and the write handle of each alias are written, and
                        // lastMapInfo ends as the last alias written, which is the channel the
                        // caller then waits on.
                        RDBAccess.Write(map.RDBReadHandle, map.RDBFieldType, map.DoubleValue);
                        RDBAccess.Write(map.RDBWriteHandle, map.RDBFieldType, map.DoubleValue);
                        lastMapInfo = map;
                    }
                }
            }
        }

        private MailSlotStatusEnum ResetTHTimerInterval(int index)
        {
            // Changes nothing itself. It allows a timing change only while ModelExecMode is Stop,
            // and otherwise logs the SystemSet full path of the index and returns Error.
            if (ModelExecMode != ExecMode.Stop)
            {

                string fullpath = ModelCore.GetFullPathByWorkingIndex(eRemoteType.SystemSet, index);
                m_log?.LogMessage(LogLevel.ERROR, fullpath + " is not allowed to change while model is runnig.");
                return MailSlotStatusEnum.Error;
            }

            return MailSlotStatusEnum.OK;
        }
    }
}

/*
 * Moves values in both directions between a target model and RDB channels. Values queued from the
 * target are snapshot by ProcessParameters, written into channel mappings and monitor settings,
 * and then awaited on RDB. In the other direction, channel values read from RDB are compared with
 * cached copies. Only the changed ones are packed into 1-based two-column Object arrays of (remote
 * index, value) rows and sent with SetModelParam2 or SetSysParam. System parameters fetched with
 * GetSysParam are spread over the configured channels by consuming reply rows in order, and
 * m_processParamLockObj keeps the parameter passes from running over the same mappings at once.
 */
using BrariVan;
using ADXPRTSCommIF;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using TorveVia.calneNixCommon;
using NordaTec.TcNgi.Components.CANMonitor;
using NordaTec.TcNgi.Components.DataLog;
using NordaTec.TcNgi.Components.ModelAccessor;
using Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;
using TorveVia.Interface.Enum;

namespace BrariVan
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// Writes the single requested get-signal value into its channel and then releases the
        /// thread waiting on m_directGetAutoReset. With no SettingInfo it returns true at once and
        /// releases nothing. The result of SetSignalToChannelEachChannelType is not checked, so
        /// this method returns true even when the index was out of range.
        /// </summary>
        private bool ProcessSignalsToGetSignalChannel(object[] currentData, SettingInfo getSignalInfo)
        {
            m_log?.LogMessage(LogLevel.DebugMid2, "Call ProcessSignalsToGetSignalChannel()");
            if (getSignalInfo == null) {
                m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSignalsToGetSignalChannel(): getSignalMapInfo is null");
                return true; 
            }

            // calc the dataindex beginning offset for m_monitorSignal index
            int dataIndex = Config.MappingSignals.Count + m_monitorSignals.Count;


            // The requested value sits after the mapped signals and the monitor signals. For
            // example, with 10 mapping signals and 3 monitor signals it is read from
            // currentData[13].
            SetSignalToChannelEachChannelType(currentData, dataIndex, getSignalInfo);

            // This is reached whatever the write's outcome, so a waiter is released even when
            // nothing was stored.
            m_directGetAutoReset.Set();
            m_log?.LogMessage(LogLevel.DebugMid2, $"ProcessSignalsToGetSignalChannel(): {System.Threading.Thread.CurrentThread}: Release");


            m_log?.LogMessage(LogLevel.DebugMid2, "Called ProcessSignalsToGetSignalChannel()");

            return true;
        }

        /// <summary>
        /// Dispatches on the setting's channel type. Only VirtualOutput and any type not listed
        /// here store the value. Undefined, Array, VirtualOutputArray and VirtualString are logged
        /// and skipped, yet still return true. The method returns false only when dataIndex is past
        /// the end of currentData.
        /// </summary>
        private bool SetSignalToChannelEachChannelType(object[] currentData, int dataIndex, SettingInfo settingInfo)
        {
            m_log?.LogMessage(LogLevel.DebugMid2, "Call SetSignalToChannelEachChannelType()");

            // Guards against a data row that has no trailing slot for the get-signal value.
            if (dataIndex >= currentData.Length)
            {
                m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): Index out of range for current signal data.");
                return false;
            }

            ChannelTypeEnum channelType = settingInfo.ChannelType;
            switch (channelType)
            {
                case ChannelTypeEnum.Undefined:
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): Not supported signals to Undefined.");
                    break;
                case ChannelTypeEnum.Array:
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): Not supported signals to Array.");
                    break;
                case ChannelTypeEnum.VirtualOutputArray:
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): Not supported signals to VirtualOutputArray.");
                    break;
                case ChannelTypeEnum.VirtualString:
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): Not supported signals to VirtualString.");
                    break;
                case ChannelTypeEnum.VirtualOutput:
                default:
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): 1.1 VirtualOutput");

                    // The value is stored before the limits are checked, and UpdateLimitStatus
                    // then reads info.DoubleValue.
                    UpdateModelDataToBaseValue(settingInfo, currentData[dataIndex]);
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): 1.2 VirtualOutput");
                    UpdateLimitStatus(settingInfo);
                    m_log?.LogMessage(LogLevel.DebugMid2, "SetSignalToChannelEachChannelType(): 1.3 VirtualOutput");
                    break;
            }

            m_log?.LogMessage(LogLevel.DebugMid2, "Called SetSignalToChannelEachChannelType()");
            return true;
        }

        /// <summary>
        /// Picks the first non-null holder in the order IntValue, UIntValue, FloatValue, and stores
        /// setValue there when its boxed type fits. A matching integer type is stored as is, and a
        /// Double is cast down. Any other boxed type returns false: a boxed Int32 is not Int64, so
        /// it falls through. On success, the RDB write runs only when RDBWriteHandle is above -1.
        /// Null mapInfo or null setValue also returns false, which lets callers try the next
        /// mapping.
        /// </summary>
        public bool UpdateModelDataToBaseValue(MapInfo mapInfo, object setValue)
        {
            if ((mapInfo == null) || (setValue == null)) { return false; }

            if (mapInfo.IntValue != null)
            {
                if (setValue is System.Int64)
                {
                    var newVal = (Int64)setValue;
                    mapInfo.IntValue.Value = newVal;
                    if (mapInfo.RDBWriteHandle > -1) { RDBAccess.Write(mapInfo.RDBWritedEUHandle, newVal); }
                    return true;
                }
                else if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    // The cast truncates toward zero, so 2.7 is stored as 2 and -2.7 as -2.
                    mapInfo.IntValue.Value = (long)newVal;
                    if (mapInfo.RDBWriteHandle > -1) { RDBAccess.Write(mapInfo.RDBWritedEUHandle, (long)newVal); }
                    return true;
                }
            }
            else if (mapInfo.UIntValue != null)
            {
                if (setValue is System.UInt64)
                {
                    var newVal = (UInt64)setValue;
                    mapInfo.UIntValue.Value = newVal;
                    if (mapInfo.RDBWriteHandle > -1) { RDBAccess.Write(mapInfo.RDBWritedEUHandle, newVal); }
                    return true;
                }
                else if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    mapInfo.UIntValue.Value = (ulong)newVal;
                    if (mapInfo.RDBWriteHandle > -1) { RDBAccess.Write(mapInfo.RDBWritedEUHandle, (ulong)newVal); }
                    return true;
                }
            }
            else if (mapInfo.FloatValue != null)
            {
                if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    mapInfo.FloatValue.Value = newVal;
                    // Unlike the integer paths, the float path passes the field type and sends the
                    // value through ConvertToRDBValue before writing.
                    if (mapInfo.RDBWriteHandle > -1) { RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType, MainThreadHelper.ConvertToRDBValue(newVal)); }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same holder selection and conversions as UpdateModelDataToBaseValue, but
        /// changes only the in-memory value and never writes to RDB. ProcessParametersToMonitors
        /// uses it for monitor settings.
        /// </summary>
        public bool UpdateModelDataToBaseValueMonitorOnly(MapInfo mapInfo, Object setValue)
        {
            if (mapInfo == null || setValue == null) return false;

            if (mapInfo.IntValue != null)
            {
                if (setValue is System.Int64)
                {
                    var newVal = (Int64)setValue;
                    mapInfo.IntValue.Value = newVal;
                    return true;
                }
                else if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    mapInfo.IntValue.Value = (long)newVal;
                    return true;
                }
            }
            else if (mapInfo.UIntValue != null)
            {
                if (setValue is System.UInt64)
                {
                    var newVal = (UInt64)setValue;
                    mapInfo.UIntValue.Value = newVal;
                    return true;
                }
                else if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    mapInfo.UIntValue.Value = (ulong)newVal;
                    return true;
                }
            }
            else if (mapInfo.FloatValue != null)
            {
                if (setValue is System.Double)
                {
                    var newVal = (Double)setValue;
                    mapInfo.FloatValue.Value = newVal;
                    return true;
                }

            }
            return false;
        }

        #region Parameters
        private bool ProcessParameters()
        {
            // Created on demand so the copy and clear below always have a dictionary to work on.
            if (m_parametersToChannels == null) { m_parametersToChannels = new ConcurrentDictionary<int, object>(); }
            // Snapshot the pending parameters and then clear the shared dictionary, so values
            // queued by other threads after the copy wait for the next pass instead of being lost
            // mid-iteration. Both the channel pass and the monitor pass then read the same
            // snapshot. The copy and the clear hold the notification lock that the queuing
            // handlers take, so no value can be queued between them.
            Dictionary<int, object> dict;
            lock (m_modelNotifyEventSyncObj)
            {
                dict = new Dictionary<int, object>(m_parametersToChannels);
                m_parametersToChannels.Clear();
            }
            // Channels are updated before monitors. Each pass takes m_processParamLockObj on its
            // own, so a channels-to-parameters pass can run between the two. Always returns true.
            ProcessParametersToChannels(dict);
            ProcessParametersToMonitors(dict);

            return true;
        }

        /// <summary>
        /// For each queued key, scans MappingParameters for mappings with that RemoteIndex and
        /// stops at the first one that accepts the value. A mapping that rejects the value, for
        /// example because of a type mismatch, lets the scan try the next mapping with the same
        /// index. Updated mappings that carry a LinkedName are passed to SetLinkedChannelValue. The
        /// method then waits for the last non-integer channel it updated to change in RDB.
        /// </summary>
        private bool ProcessParametersToChannels(Dictionary<int, object> paramsToChannels)
        {
            List<MapInfo> linkedList = new List<MapInfo>();
            MapInfo lastMapUpdated = null;
            lock (m_processParamLockObj)
            {
                foreach (KeyValuePair<int, object> pair in paramsToChannels)
                {
                    int remoteIndex = pair.Key;
                    foreach (MapInfo info in Config.MappingParameters)
                    {
                        if (info.RemoteIndex != remoteIndex) { continue; }

                        // A failed update leaves the scan on this key, so a later mapping that
                        // shares the index gets its chance.
                        if (!UpdateModelDataToBaseValue(info, pair.Value)) { continue; }
                        if (info.LinkedName != null) { linkedList.Add(info); }
                        // Integer and unsigned mappings end the search without becoming the wait
                        // target, so only a float-style update is waited on below.
                        if (MainThreadHelper.IsIntUIntValue(info)) { break; }

                        lastMapUpdated = info;
                        break;

                    }
                }

                // Linked propagation runs inside the lock, and it may replace lastMapUpdated
                // through ref.
                if (linkedList.Count > 0) { SetLinkedChannelValue(linkedList, ref lastMapUpdated); }
            }

            // The wait happens after the lock is released, so other parameter passes are not
            // blocked for up to CHANNEL_TIMEOUT_MS. A timeout is only logged.
            if (lastMapUpdated != null)
            {
                if (!MainThreadHelper.WaitForChangingValue(lastMapUpdated?.ChannelName, CHANNEL_TIMEOUT_MS))
                {
                    m_log?.LogMessage(LogLevel.Warning, "ProcessParametersToChannels: Timeout while waiting for updating RDB value.");
                }
            }

            return true;
        }

        /// <summary>
        /// For each queued key, updates the first monitor setting whose RemoteIndex matches and
        /// whose holder accepts the value. Monitor settings get in-memory values only, with no RDB
        /// writes.
        /// </summary>
        private bool ProcessParametersToMonitors(Dictionary<int, object> paramsToChannels)
        {
            lock (m_processParamLockObj)
            {
                foreach (KeyValuePair<int, object> pair in paramsToChannels)
                {
                    int remoteIndex = pair.Key;
                    // m_monitorParameters is keyed by name, not by remote index, so every key
                    // needs a linear scan of the values.
                    var monParam = m_monitorParameters.Values;
                    foreach (Model.MonitorInfo info in monParam)
                    {
                        SettingInfo settingInfo = info.SettingInfo;
                        if (settingInfo.RemoteIndex != remoteIndex) { continue; }
                        if (!UpdateModelDataToBaseValueMonitorOnly(settingInfo, pair.Value)) { continue; }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads every parameter channel from RDB and adds a row only for values that differ from
        /// the cached copy. It sends the trimmed rows to the target, propagates linked values,
        /// releases a pending direct set, marks the device OK and refreshes the display at a
        /// limited rate. It returns early only when no parameters are mapped and no direct set is
        /// pending. Exceptions from SetModelParam2 are rethrown, which skips every step after the
        /// send.
        /// </summary>
        private bool ProcessChannelsToParameters()
        {

            if (Config.MappingParameters.Count < 1 && !m_directSetInterrupt) { return true; }

            // These are dimension lengths, not data. The scratch array has MappedParametersCount
            // rows and two columns: column 1 holds the remote index and column 2 the value. Both
            // lower bounds are 1, so n starts at 1. Strings and arrays each take up to Length
            // rows, so the count has to cover that expansion.
            var newData = new int[] { Config.MappedParametersCount, 2 };
            var lowerBounds = new int[] { 1, 1 };
            Array paramters = Array.CreateInstance(typeof(Object), newData, lowerBounds);

            bool directSetIntFlag = false;
            // The shared flag is cleared at once so that a later pass does not release the waiter
            // again. The local copy decides whether to call Set at the end.
            if (m_directSetInterrupt)
            {
                m_directSetInterrupt = false;
                directSetIntFlag = true;
            }

            var linkedList = new List<MapInfo>();
            int n = 1;

            lock (m_processParamLockObj)
            {
                foreach (MapInfo info in Config.MappingParameters)
                {
                    ChannelTypeEnum channelType = info.ChannelType;
                    switch (channelType)
                    {
                        case ChannelTypeEnum.VirtualString:
                            string readString = null;
                            float floatValue = 0f;
                            // A failed read skips this mapping for the pass and leaves its cached
                            // string unchanged.
                            if (RDBAccess.Read(info.RDBReadHandle, info.RDBFieldType, ref floatValue, ref readString) != 0)
                            {
                                string err = "Error reading array from RDB: " + info.ChannelName;
                                m_log?.LogMessage(LogLevel.Error, err);
                                continue;
                            }

                            // An unchanged string adds no rows.
                            if (info.StringValue == readString) { continue; }

                            info.StringValue = readString;
                            int paramIdx = info.RemoteIndex;

                            // Each character takes one row with consecutive indices starting at
                            // RemoteIndex, and its code is sent as a double. For example, with
                            // Length 5 and "ab" the rows are (R, 97.0) and (R+1, 98.0), followed
                            // by three zero rows up to R+4.
                            for (int index = 0; index < info.Length && index < readString.Length; index++)
                            {
                                char c = readString[index];
                                paramters.SetValue(paramIdx, n, 1);
                                paramters.SetValue((double)c, n, 2);
                                n++; paramIdx++;
                            }

                            // When the string is longer than Length this count is negative and no
                            // padding is added. The characters were already cut off at Length
                            // above.
                            var initIndex = info.Length - readString.Length;
                            for (int index = 0; index < initIndex; index++)
                            {
                                paramters.SetValue(paramIdx, n, 1);
                                paramters.SetValue(0.0, n, 2);
                                n++; paramIdx++;
                            }
                            break;
                        case ChannelTypeEnum.Array:
                        case ChannelTypeEnum.VirtualOutputArray:

                            // The buffer is sized to Length, but RDBReadArray takes it by ref and
                            // may hand back a different array.
                            double[] readDoubleArray = new double[info.Length];
                            int count = 0;
                            if (RDBAccess.RDBReadArray(info.RDBReadHandle, ref readDoubleArray, out count) != 0)
                            {
                                string err = "Error reading array from RDB: " + info.ChannelName;
                                m_log?.LogMessage(LogLevel.Error, err);
                                continue;
                            }

                            // A read that returns no elements, or an array equal to the cached
                            // ArrayValues, adds no rows.
                            if (count <= 0 || info.EqualsArrayValues(readDoubleArray)) { continue; }
                            info.ArrayValues = readDoubleArray;

                            var paramIdxDouble = info.RemoteIndex;
                            // A row is written for every element of the returned array, regardless
                            // of count. Zero padding is added only when the returned array is
                            // shorter than Length.
                            foreach (double val in readDoubleArray)
                            {
                                paramters.SetValue(paramIdxDouble, n, 1);
                                paramters.SetValue(val, n, 2);
                                n++; paramIdxDouble++;
                            }
                            var locIndex = info.Length - readDoubleArray.Length;
                            for (int index = 0; index < locIndex; index++)
                            {
                                paramters.SetValue(paramIdxDouble, n, 1);
                                paramters.SetValue(0.0, n, 2);
                                n++; paramIdxDouble++;
                            }

                            break;

                        default:
                            // Scalar channels add a row and advance n only when their value
                            // changed. Only those changed mappings are collected for linked
                            // propagation.
                            if (UpdateChannelToBaseValue(info, ref paramters, ref n))
                            {
                                if (info.LinkedName != null) { linkedList.Add(info); }
                            }
                            break;
                    }
                }
            }

            // Every other mapping that shares the changed linked mapping's RemoteIndex but has a
            // different Name takes its DoubleValue. Each is written to both its read and write RDB
            // entries. These copies add no rows, so the target still receives that index only
            // once.
            if (linkedList.Count > 0)
            {
                foreach (MapInfo linkedInfo in linkedList)
                {
                    List<MapInfo> sameIndexList = new List<MapInfo>();
                    foreach (MapInfo mapInfo in Config.MappingParameters)
                    {
                        if (mapInfo.RemoteIndex != linkedInfo.RemoteIndex || mapInfo.Name.Equals(linkedInfo.Name)) { continue; }
                        sameIndexList.Add(mapInfo);
                    }

                    foreach (MapInfo mapInfo in sameIndexList)
                    {
                        mapInfo.DoubleValue = linkedInfo.DoubleValue;
                        RDBAccess.Write(mapInfo.RDBReadHandle, mapInfo.RDBFieldType, mapInfo.DoubleValue);
                        RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType, mapInfo.DoubleValue);
                    }
                }
            }

            // n started at 1 and was advanced past each filled row. For example, three rows leave
            // n at 4, which becomes 3 here.
            n = n - 1;
            if (n > 0)
            {
                var newData2 = new int[] { n, 2 };
                var lowerBounds2 = new int[] { 1, 1 };
                Array paramters2 = Array.CreateInstance(typeof(Object), newData2, lowerBounds2);
                int size = newData2[0] * newData2[1];
                // Array.Copy walks multidimensional arrays in row-major order as if they were
                // flat. Both arrays have two columns, so the first size elements are exactly the
                // first n rows. For example, n = 3 copies 6 elements, which are rows 1 to 3.
                Array.Copy(paramters, paramters2, size);

                try
                {
                    // On failure the error is logged and rethrown. The event, the direct-set
                    // release and the DeviceOK status below are then skipped.
                    SetModelParam2(paramters2);
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Error, "Error setting parameters on target: " + ex.ToString());
                    throw ex;
                }

                // BeginInvoke starts the handlers without waiting for them, so a failure to start
                // them is only logged.
                try { ParameterChangedEvent?.BeginInvoke(paramters2, null, null); }
                catch (Exception ex) { m_log?.LogMessage(LogLevel.Error, "Error raising param changed event: " + ex.ToString()); }
            }

            // The direct-set waiter is released only after the changed parameters have been sent.
            if (directSetIntFlag)
            {
                m_directSetAutoReset.Set();
                directSetIntFlag = false;
            }

            SetDriverStatus(MainForm.DriverStatus.DeviceOK);

            // DateTime ticks are 100-nanosecond units. The display refreshes only when more than
            // DISPLAY_UPDATE_MIN_TICKS have passed since the last parameter refresh.
            if (System.DateTime.Now.Ticks - m_lastUpdateParametersTicks > DISPLAY_UPDATE_MIN_TICKS)
            {
                UpdateDisplayChanged?.Invoke(Model.Map.eRemoteType.Parameter, Config.MappingParameters.ToArray());
                m_lastUpdateParametersTicks = System.DateTime.Now.Ticks;
            }

            return true;
        }

        /// <summary>
        /// Reads the RDB value into the first non-null holder type and compares it with the cached
        /// value. On a change it updates the cache and the monitor setting with the same Name, if
        /// there is one. It then writes row i as (RemoteIndex, value) and advances i, which moves
        /// the caller's n through ref. It returns whether a row was added.
        /// </summary>
        private bool UpdateChannelToBaseValue(MapInfo mapInfo, ref System.Array paramters, ref int i)
        {
            if (mapInfo == null) return false;
            SettingInfo monInfo = null;
            if (m_monitorParameters.ContainsKey(mapInfo.Name))
            {
                monInfo = m_monitorParameters[mapInfo.Name].SettingInfo;
            }

            bool updated = false;
            Object setValue = null;
            if (mapInfo.IntValue != null)
            {
                Int64 newVal = 0;
                RDBAccess.Read(mapInfo.RDBReadHandle, ref newVal);
                if (mapInfo.IntValue.Value != newVal)
                {
                    mapInfo.IntValue.Value = newVal;
                    if (monInfo != null) { monInfo.IntValue.Value = newVal; }
                    setValue = newVal;
                    updated = true;
                }
            }
            else if (mapInfo.UIntValue != null)
            {
                UInt64 newVal = 0;
                RDBAccess.Read(mapInfo.RDBReadHandle, ref newVal);
                if (mapInfo.UIntValue.Value != newVal)
                {
                    mapInfo.UIntValue.Value = newVal;
                    if (monInfo != null) { monInfo.UIntValue.Value = newVal; }
                    setValue = newVal;
                    updated = true;
                }
            }
            else if (mapInfo.FloatValue != null)
            {
                Double newVal = 0;
                RDBAccess.Read(mapInfo.RDBReadHandle, ref newVal);
                // Float values pass through ConvertToDVal before the comparison, so the cache
                // holds the converted form.
                newVal = MainThreadHelper.ConvertToDVal(newVal);
                if (mapInfo.FloatValue.Value != newVal)
                {
                    // NaN never equals NaN, so a channel that stays NaN would pass the check above
                    // on every pass. This condition skips the update when both the old and the new
                    // value are NaN.
                    if ((!Double.IsNaN(mapInfo.FloatValue.Value)) || (!Double.IsNaN(newVal)))
                    {
                        mapInfo.FloatValue.Value = newVal;
                        if (monInfo != null) { monInfo.FloatValue.Value = newVal; }
                        setValue = newVal;
                        updated = true;
                    }
                }
            }

            if (updated)
            {
                paramters.SetValue(mapInfo.RemoteIndex, i, 1);
                paramters.SetValue(setValue, i, 2);
                i++;
            }

            return updated;
        }

        #endregion

        #region SystemParameters
        /// <summary>
        /// Fetches all system parameters with GetSysParam and walks MappingSystemParametersGet in
        /// order, taking reply rows one after another from row 1 and reading column 2. A string
        /// takes Length rows, one character each, and an array takes Length rows. A scalar takes
        /// one row, is converted, written and checked against its limits. Rows are matched by
        /// position only, because column 1 is never read, so the reply order has to match the
        /// configuration order. A fetch exception is logged and rethrown.
        /// </summary>
        private bool ProcessSystemParametersGet()
        {
            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 1");

            if (Config.MappingSystemParametersGet.Count <= 0) {
                m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 2 - Config.MappingSystemParametersGet.Count <= 0");

                return true;
            }

            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 3");

            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 4");

            Array sysParam = null;
            try
            {
                m_log?.LogMessage(LogLevel.DebugMid2, $"ProcessSystemParametersGet(): 5 - Before get system parameters");

                sysParam = GetSysParam(m_systemParametersGet);

                m_log?.LogMessage(LogLevel.DebugMid2, $"ProcessSystemParametersGet(): 6 - After get system parameters");


            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, "Error getting system parameters from target: " + ex.Message);
                throw ex;
            }
            // DeviceOK is set right after a successful fetch and before parsing, so a short reply
            // still leaves the driver marked OK.
            SetDriverStatus(MainForm.DriverStatus.DeviceOK);
            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 7");


            int n = 1;
            foreach (SettingInfo info in Config.MappingSystemParametersGet)
            {

                ChannelTypeEnum channelType = info.ChannelType;
                switch (channelType)
                {
                    case ChannelTypeEnum.VirtualString:
                        info.StringValue = "";
                        for (int index = 0; index < info.Length; index++)
                        {
                            // A reply with fewer rows ends the pass here. When the method returns
                            // false early, the channels already written stay updated and the
                            // display is not refreshed.
                            if (n > sysParam.GetLength(0)) { return false; }
                            // Each row value goes through ushort to a character, so 65.0 becomes
                            // 'A'. Rows of 0.0 become '\0' characters, and the string always has
                            // Length characters when the reply is long enough.
                            char c = (char)(ushort)Convert.ToDouble(sysParam.GetValue(n, 2));
                            info.StringValue += c.ToString();
                            n++;
                        }

                        RDBAccess.Write(info.RDBWriteHandle, info.RDBFieldType, info.StringValue);
                        break;
                    case ChannelTypeEnum.Array:
                    case ChannelTypeEnum.VirtualOutputArray:

                        // The existing buffer is reused when its length already matches. It is
                        // filled in place and passed by ref to the write.
                        if (info.ArrayValues == null || info.ArrayValues.Length != info.Length) { info.ArrayValues = new double[info.Length]; }
                        for (int length = 0; length < info.Length; length++)
                        {
                            if (n > sysParam.GetLength(0)) { return false; }

                            double val = Convert.ToDouble(sysParam.GetValue(n, 2));
                            info.ArrayValues[length] = val;
                            n++;
                        }

                        double[] dVal = info.ArrayValues;
                        RDBAccess.Write(info.RDBWriteHandle, info.RDBFieldType, ref dVal, info.ArrayValues.Length);
                        break;
                    default:
                        m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 8.1");

                        if (n > sysParam.GetLength(0)) {
                            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 8.2");

                            return false;
                        }
                        m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 8.3");

                        // The value is converted with ConvertToRDBValue and cached in DoubleValue.
                        // It is converted again with ConvertToRDBWriteValue only for the write.
                        double sysParamDouble = Convert.ToDouble(sysParam.GetValue(n, 2));
                        info.DoubleValue = MainThreadHelper.ConvertToRDBValue(sysParamDouble);
                        m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 8.4");

                        RDBAccess.Write(info.RDBWriteHandle, info.RDBFieldType, MainThreadHelper.ConvertToRDBWriteValue(info.DoubleValue));

                        // Limits are checked after the write, against the cached DoubleValue.
                        UpdateLimitStatus(info);
                        m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 8.5");
                        n++;

                        break;
                }
            }
            m_log?.LogMessage(LogLevel.DebugMid2, "ProcessSystemParametersGet(): 9");

            // This uses its own timestamp, so system-get refreshes are throttled apart from the
            // other kinds.
            if (System.DateTime.Now.Ticks - m_lastUpdateSystemParametersGetTicks > DISPLAY_UPDATE_MIN_TICKS)
            {
                UpdateDisplayChanged?.Invoke(Map.eRemoteType.SystemGet, Config.MappingSystemParametersGet.ToArray());
                m_lastUpdateSystemParametersGetTicks = System.DateTime.Now.Ticks;
            }

            sysParam = null;
            return true;
        }

        /// <summary>
        /// Collects changed system-set channels into the shared 1-based m_systemParametersSet array
        /// and copies the filled rows into a trimmed array. The trimmed array goes first to
        /// RebuildSystemParameterSet for its local effects and then to SetSysParam for the target.
        /// A rebuild error is only logged, while a send error is logged and rethrown.
        /// </summary>
        private bool ProcessSystemParametersSet()
        {
            m_log?.LogMessage(LogLevel.DebugMid2, $"Call {System.Reflection.MethodBase.GetCurrentMethod().Name}");

            if (Config.MappingSystemParametersSet.Count <= 0) {
                return true;
            }
            // Outside Running mode nothing is read and no cache is updated. Any changed values are
            // therefore still seen as changed, and sent, in a later Running pass.
            if (ModelExecMode != ExecMode.Running) { return true; }

            int n = 1;
            foreach (MapInfo info in Config.MappingSystemParametersSet)
            {
                double rdbValue = 0;
                ChannelTypeEnum channelType = info.ChannelType;
                switch (channelType)
                {
                    case ChannelTypeEnum.VirtualString:
                        string readString = null;
                        double value = 0;
                        if (RDBAccess.Read(info.RDBReadHandle, ref value, ref readString) != 0)
                        {
                            string err = "Error reading array from RDB: " + info.ChannelName;
                            m_log?.LogMessage(LogLevel.Error, err);
                        }

                        // An unchanged string adds no rows. A changed one uses the same row layout
                        // as the parameter pass: consecutive indices from RemoteIndex, character
                        // codes as doubles, and zero padding up to Length.
                        if (info.StringValue == readString) { continue; }
                        info.StringValue = readString;
                        int paramIdx = info.RemoteIndex;
                        for (int index = 0; index < info.Length && index < readString.Length; index++)
                        {
                            char c = readString[index];
                            m_systemParametersSet.SetValue(paramIdx, n, 1);
                            m_systemParametersSet.SetValue((double)c, n, 2);
                            n++; paramIdx++;
                        }

                        var initLength = info.Length - readString.Length;
                        for (int index = 0; index < initLength; index++)
                        {
                            m_systemParametersSet.SetValue(paramIdx, n, 1);
                            m_systemParametersSet.SetValue(0.0, n, 2);
                            n++; paramIdx++;
                        }

                        break;

                    case ChannelTypeEnum.Array:
                    case ChannelTypeEnum.VirtualOutputArray:

                        double[] readArray = new double[info.Length];
                        int count = 0;
                        if (RDBAccess.RDBReadArray(info.RDBReadHandle, ref readArray, out count) != 0)
                        {
                            string err = "Error reading array from RDB: " + info.ChannelName;
                            m_log?.LogMessage(LogLevel.Error, err);
                            continue;
                        }

                        // No elements read, or an array equal to the cached one, adds no rows.
                        if (count <= 0 || info.EqualsArrayValues(readArray)) { continue; }
                        info.ArrayValues = readArray;
                        var arrayIndex = info.RemoteIndex;

                        foreach (double val in readArray)
                        {
                            m_systemParametersSet.SetValue(arrayIndex, n, 1);
                            m_systemParametersSet.SetValue(val, n, 2);
                            n++; arrayIndex++;
                        }

                        var arrayMax = info.Length - readArray.Length;
                        for (int index = 0; index < arrayMax; index++)
                        {
                            m_systemParametersSet.SetValue(arrayIndex, n, 1);
                            m_systemParametersSet.SetValue(0.0, n, 2);
                            n++; arrayIndex++;
                        }

                        break;

                    default:
                        RDBAccess.Read(info.RDBReadHandle, ref rdbValue);
                        // The raw RDB value is compared with and cached in DoubleValue. The row
                        // carries the ConvertToDVal form of that value.
                        if (info.DoubleValue != rdbValue)
                        {
                            info.DoubleValue = rdbValue;
                            m_systemParametersSet.SetValue(info.RemoteIndex, n, 1);
                            m_systemParametersSet.SetValue(MainThreadHelper.ConvertToDVal(info.DoubleValue), n, 2);
                            n++;
                        }
                        break;
                }
            }


            // n > 1 means at least one row was filled.
            if (n > 1)
            {
                var newData = new int[] { (n - 1), 2 };
                var lowerBounds = new int[] { 1, 1 };
                Array sysParams = Array.CreateInstance(typeof(Object), newData, lowerBounds);
                int size = newData[0] * newData[1];
                // Array.Copy copies in flat row-major order, so the first size elements line up
                // with the first n - 1 rows only while the source also has two columns.
                System.Array.Copy(m_systemParametersSet, sysParams, size);

                try
                {
                    // The local configuration is updated before the target receives the values. A
                    // rebuild failure does not stop the send.
                    RebuildSystemParameterSet(sysParams);
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Error, "Error rebuild system parameters: " + ex.ToString());
                }

                try
                {
                    SetSysParam(sysParams);
                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Error, "Error setting system parameters on target: " + ex.Message);
                    throw ex;
                }

                try { ParameterChangedEvent?.BeginInvoke(sysParams, null, null); }
                catch (Exception ex) { m_log?.LogMessage(LogLevel.Error, "Error raising sys param changed event: " + ex.Message); }


            }

            SetDriverStatus(MainForm.DriverStatus.DeviceOK);
            if (System.DateTime.Now.Ticks - m_lastUpdateSystemParametersSetTicks > DISPLAY_UPDATE_MIN_TICKS)
            {
                UpdateDisplayChanged?.Invoke(Map.eRemoteType.SystemSet, Config.MappingSystemParametersSet.ToArray());
                m_lastUpdateSystemParametersSetTicks = System.DateTime.Now.Ticks;
            }

            return true;
        }

        /// <summary>
        /// Applies local effects for two known system parameter indices. Rows run from 1 to
        /// GetLength(0) inclusive because the lower bound is 1, and rows with a null cell are
        /// skipped. The unboxing casts need an int index and a double value, which is what the set
        /// pass stores. If ResetTHTimerInterval returns Error, the whole method returns and leaves
        /// the remaining rows unapplied.
        /// </summary>
        private void RebuildSystemParameterSet(System.Array systemParametersSet)
        {
            if (systemParametersSet == null) { return; }

            for (int i = 1; i < systemParametersSet.GetLength(0) + 1; i++)
            {
                bool fireConfigChanedEvent = false;
                bool reconfigGbmFlag = false;
                if (systemParametersSet.GetValue(i, 1) == null || systemParametersSet.GetValue(i, 2) == null) { continue; }
                int index = (int)systemParametersSet.GetValue(i, 1);
                double value = (double)systemParametersSet.GetValue(i, 2);

                switch (index)
                {
                    // This index updates Config.SamplingInterval, but only when the value differs
                    // and the timer reset did not fail. It is the only change that also fires the
                    // data-log setup event.
                    case 1034021009:

                        if (Config.SamplingInterval != value)
                        {
                            if (ResetTHTimerInterval(index) == MailSlotStatusEnum.Error) { return; }
                            else
                            {
                                m_log?.LogMessage(LogLevel.DebugMid1, "Changing SamplingInterval/TimerInterval to " + value.ToString());
                                Config.SamplingInterval = value;
                                fireConfigChanedEvent = true;
                                reconfigGbmFlag = true;
                            }
                        }

                        break;
                    case 1031620004:

                        // The value is truncated to long before the comparison, so 4.7 compares
                        // and is stored as 4.
                        if (Config.MonitorTHDataDecimationCount != (long)value)
                        {
                            if (ResetTHTimerInterval(index) == MailSlotStatusEnum.Error) { return; }
                            else
                            {
                                m_log?.LogMessage(LogLevel.DebugMid1, "Changing DecimationCount to " + value.ToString());
                                Config.MonitorTHDataDecimationCount = (long)value;
                                reconfigGbmFlag = true;
                            }

                        }
                        break;

                }

                // The data-log setup event is raised with 1 and then 0, in that order.
                if (fireConfigChanedEvent) { SetupDataLogEvent?.Invoke(1); SetupDataLogEvent?.Invoke(0); }

                if (reconfigGbmFlag)
                {
                    // Reconfiguration runs once per changed row, each time with both current
                    // Config values. If both indices change in one array it runs twice. A negative
                    // result is only logged.
                    if (m_gbmWrapper.ReConfigure(Config.SamplingInterval, Config.MonitorTHDataDecimationCount) < 0)
                    {
                        m_log?.LogMessage(LogLevel.Error, "Failed to reconfiguring GBM");
                    }
                }

            }
        }

        /// <summary>
        /// Classifies info.DoubleValue against its limits and writes a new status only when it
        /// differs from the one stored in RDB. A non-empty action is then sent as a sequence-start
        /// mailslot message, so an action fires once per transition rather than on every pass. The
        /// high checks come first: with HighWarning 80 and HighLimit 100, 120 gives HighLimit, 90
        /// gives HighWarning and 100 gives HighWarning, because the comparisons are strict. A value
        /// equal to RMISS leaves the status untouched.
        /// </summary>
        private void UpdateLimitStatus(SettingInfo info)
        {
            if (info.LimitActive)
            {
                double val = info.DoubleValue;

                string action = string.Empty;
                Channel.LimitStatusEnum newLimitStatus = Channel.LimitStatusEnum.OK;
                if (val == RDBAccess.RMISS) { return; }
                if (val > info.HighLimit)
                {
                    newLimitStatus = Channel.LimitStatusEnum.HighLimit;
                    action = info.HighLimitAction;
                }
                else if (val > info.HighWarning)
                {
                    newLimitStatus = Channel.LimitStatusEnum.HighWarning;
                    action = info.HighWarningAction;
                }
                else if (val < info.LowLimit)
                {
                    newLimitStatus = Channel.LimitStatusEnum.LowLimit;
                    action = info.LowLimitAction;
                }
                else if (val < info.LowWarning)
                {
                    newLimitStatus = Channel.LimitStatusEnum.LowWarning;
                    action = info.LowWarningAction;
                }

                // A handle of 0 or less, or a failed status read, skips both the write and the
                // message. A return to OK writes OK with an empty action, so no message is sent.
                if (info.LimitStatusHandle > 0)
                {
                    float readStatus = 0f;
                    string rewriteStatus = string.Empty;
                    if (RDBAccess.Read(info.LimitStatusHandle, info.LimitStatusFieldType, ref readStatus, ref rewriteStatus) > -1)
                    {
                        // The stored status is read as a float and compared with the numeric enum
                        // value.
                        if (readStatus != (int)newLimitStatus)
                        {
                            RDBAccess.Write(info.LimitStatusHandle, info.LimitStatusFieldType, (double)(float)(int)newLimitStatus);
                            if (!string.IsNullOrEmpty(action))
                            {
                                Model.ImportedAPI.SendToMailSlot(Config.DriverName, k_mailslotName_DataEngine, string.Format("{0} {1}", k_message_SequenceStart, action));
                            }

                        }
                    }
                }
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// The timer is stopped while ProcessMailslots runs so that a new tick cannot start another
        /// pass on top of a slow one. When m_bRunning is false the tick does nothing.
        /// </summary>
        private void M_timerMailslot_Tick(object sender, System.EventArgs e)
        {
            if (m_bRunning)
            {
                m_timerMailslot.Stop();
                ProcessMailslots();
                m_timerMailslot.Start();
            }
        }

        #endregion

        /// <summary>
        /// Gets a read handle for CLOCK_TIME_CHANNEL_NAME on every call, held in locals, and reads
        /// the clock value. dValue starts at -1, and the method returns false when Read returns
        /// nonzero. In that case dValue holds whatever Read left in it.
        /// </summary>
        private bool ReadClockTime(out double dValue)
        {
            int m_iHandle = -1;
            short m_iEntryNumber = -1;

            RDBAccess.GetHandle(CLOCK_TIME_CHANNEL_NAME, RDBSelector.Read, ref m_iHandle, ref m_iEntryNumber, false);

            dValue = -1;

            if (RDBAccess.Read(m_iHandle, ref dValue) != 0) {
                return false;
            }

            return true;
        }
    }
}

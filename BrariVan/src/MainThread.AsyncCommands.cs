/*
 * Serves get and set requests for model parameters and signals and reports their progress through
 * RDB status channels. Each of the four entry methods holds m_directAccessLockObj for its whole
 * run, so only one of them works on the target at a time, and each releases the lock in finally.
 * The usual handshake checks that the status channel exists with RDBAccess.Get, writes Busy, and
 * waits with MainThreadHelper.WaitStatusChange for the status to move. It then does the work and
 * writes the final MailSlotStatusEnum value back to the channel. When Config.IsVELBELIADist is
 * set, single-parameter requests go to a short-lived ADXPRTSCommdClient socket instead. The multi
 * commands read a tab-separated file whose first column is a full path and, for gets, rewrite that
 * file with values read from the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;

namespace BrariVan
{
    public partial class MainThread : IDisposable
    {
        #region private methods
        /// <summary>
        /// Get parameter.
        /// </summary>
        /// <param name="fullPath">Full Path of a parameter</param>
        /// <param name="valueChName">RDB channel name of getting paramter value</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void GetParamAsync(string fullPath, string valueChName, string statusChName)
        {
            // Monitor.Enter sits before the try, so the finally's Monitor.Exit runs only once the
            // lock is held. Every early return below still passes through that finally.
            Monitor.Enter(m_directAccessLockObj);
            try
            {
                // busy(init)
                MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;

                // status strage verification
                double handle = 0;
                // A nonzero result from RDBAccess.Get is taken to mean the channel does not exist.
                // handle is only a scratch target for the read; its value is not used afterwards.
                int result = RDBAccess.Get(statusChName, ref handle);
                if (result != 0)
                {
                    this.m_log?.LogMessage(LogLevel.Warn, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                    // With no usable status channel there is nowhere to report, so the method only
                    // logs and leaves without writing any channel.
                    return;
                }

                // if not connected ADX PRTS, return Error
                if (!m_bRemoteConnected)
                {
                    // Even when not connected, the Busy write and the bounded wait run before
                    // Error is written, so a caller watching the channel sees Busy first and then
                    // Error.
                    RDBAccess.Set(statusChName, (int)retVal);
                    MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                    this.m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                    RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                    return;
                }
                else if(Config.IsVELBELIADist)
                {
                    // In distributed mode the read goes to GetParamADXPRTSDIST and the status
                    // channel name goes with it. The Busy write, the wait and the final status
                    // write below are not done on this route.
                    GetParamADXPRTSDIST(fullPath, valueChName, statusChName);
                    return;
                }

                // Sets busy status
                RDBAccess.Set(statusChName, (int)retVal);
                // The wait's result becomes retVal. Only OK lets the read go ahead, and whatever
                // value came back is what the final Set at the end reports.
                retVal = MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                if (retVal == MailSlotStatusEnum.OK)
                {
                    // value strage verification
                    result = RDBAccess.Get(valueChName, ref handle);
                    // The value channel must also exist before any model read is attempted.
                    // Otherwise Error is reported at once.
                    if (result != 0)
                    {
                        this.m_log?.LogMessage(LogLevel.Warn, string.Format("It is not valid value channel: {0}", valueChName), false);
                        RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                        return;
                    }

                    // fullpath verification
                    if (ModelCore.GetMapStatus(fullPath) == Model.Map.MapStatusEnum.ModelErr)
                    {
                        this.m_log?.LogMessage(LogLevel.Warn, string.Format("Doesn't exist parameter: {0}", fullPath), false);
                        RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                        return;
                    }

                    #region Setting Param Code
                    Model.MapInfo mapInfo = null;
                    double doubleValue = 0;

                    // A single-element MapInfo is set up for the path and bound to the value
                    // channel, with Length 1. CreateMapInfo is run on it before its RemoteIndex is
                    // read for the request array.
                    mapInfo = new Model.MapInfo
                    {
                        Name = fullPath,
                        ChannelName = valueChName,
                        Type = Model.Map.eRemoteType.Parameter,
                        StartingIndex = Model.ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath),
                        Length = 1
                    };
                    CreateMapInfo(mapInfo, Model.Map.eRemoteType.Parameter);

                    // make array
                    int[] RowsColumns = { 1, 2 };
                    // The request is a 1x2 object array with lower bounds of 1. Cell (1, 1) holds
                    // the remote index, and the value comes back at (1, 2) of the array that
                    // GetModelParam returns. With these bounds, GetValue(0, 0) would throw
                    // IndexOutOfRangeException.
                    int[] LBounds = { 1, 1 };
                    System.Array RDBArray = 
                        System.Array.CreateInstance(typeof(object), RowsColumns, LBounds); 

                    RDBArray.SetValue(mapInfo.RemoteIndex, 1, 1);

                    // get model value
                    doubleValue = (double)GetModelParam(RDBArray).GetValue(1, 2);

                    // The raw model value goes through ConvertToRDBValue first and then
                    // ConvertToRDBWriteValue before it is set on the value channel.
                    doubleValue = MainThreadHelper.ConvertToRDBValue(doubleValue);
                    #endregion Setting Param Code

                    // set value
                    RDBAccess.Set(valueChName, MainThreadHelper.ConvertToRDBWriteValue(doubleValue));
                }
                else
                {
                    // The status did not reach OK within k_directTimeout. No value is written, and
                    // retVal keeps the non-OK result that is reported at the end.
                    this.m_log?.LogMessage(LogLevel.Warn,
                        string.Format("Didn't change status channel: {0}", statusChName), false);
                }

                // This bounded wait runs on both branches, and its return value is ignored.
                MainThreadHelper.WaitForChangingValue(valueChName, k_directTimeout);

                this.m_log?.LogMessage(LogLevel.Trace, "End GetParam", false);

                // Reports OK on success or the non-OK result of the earlier wait.
                RDBAccess.Set(statusChName, (int)retVal);
            }
            catch (Exception ex)
            {
                // Any exception raised inside the handshake, including one rethrown by
                // GetParamADXPRTSDIST, is logged by its message and reported as Error.
                this.m_log?.LogMessage(LogLevel.Error, ex.Message, false);
                RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
            }
            finally
            {
                Monitor.Exit(m_directAccessLockObj);
            }
        }

        /// <summary>
        /// Get parameter with ADXPRTSDIST.
        /// </summary>
        /// <param name="fullPath">Full Path of a parameter</param>
        /// <param name="valueChName">RDB channel name of getting paramter value</param>
        private void GetParamADXPRTSDIST (string fullPath, string valueChName, string statusChName)
        {
            // The distributed route addresses the parameter by the model's working index for the
            // full path instead of by a MapInfo.
            int index = ModelCore.GetSignalParamWorkingIndexByFullPath(fullPath);

            // A new client is created for each call and opened on Config.RemoteServer at a fixed
            // port. OpenSocket runs before the try, so CloseSocket in the finally covers only the
            // case where opening has returned.
            ADXPRTSCommdClient commClient = new ADXPRTSCommdClient(this.m_log, Config.DebugMode);
            commClient.OpenSocket(Config.RemoteServer, 21936);
            try
            {
                // A false return is only logged. This method itself writes nothing to any status
                // channel.
                if (false == commClient.GetParam(index, valueChName, statusChName))
                {
                    this.m_log?.LogMessage(LogLevel.Error, "Error while sending getparameter.", false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions propagate to GetParamAsync, whose catch logs them and writes Error to
                // the status channel.
                throw ex;
            }
            finally
            {
                commClient.CloseSocket();
                commClient = null;
            }
        }

        /// <summary>
        /// Set parameter.
        /// </summary>
        /// <param name="fullPath">Full Path of a parameter</param>
        /// <param name="targetValStr">A target value</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void SetParamAsync(string fullPath, string targetValStr, string statusChName = null)
        {
            // Same lock as the other commands. A set cannot overlap a get or another set.
            Monitor.Enter(m_directAccessLockObj);
            try
            {
                // busy(init)
                MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
                double handle = 0;

                double doubleValue;
                // The distributed route is taken only when the text parses as a double.
                // Unparseable text falls through to the local checks below, where the same parse
                // is tried again after the status and connection checks.
                if (Config.IsVELBELIADist && double.TryParse(targetValStr, out doubleValue))
                {
                    // Unlike GetParamAsync, this branch runs before the status channel is checked
                    // or set to Busy, and before the connection check.
                    SetParamADXPRTSDIST(fullPath, doubleValue, statusChName);
                    return;
                }

                // statusChName is optional. When it is null or empty, every status read and write
                // is skipped and the handshake counts as OK straight away.
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // status strage verification
                    int result = RDBAccess.Get(statusChName, ref handle);
                    if (result != 0)
                    {
                        this.m_log?.LogMessage(LogLevel.Warn,
                            string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                        return;
                    }

                    // Sets busy status
                    RDBAccess.Set(statusChName, (int)retVal);
                }

                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // When a status channel is given, the set goes on only if the wait returns OK
                    // within k_directTimeout.
                    retVal = MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                }
                else
                {
                    retVal = MailSlotStatusEnum.OK;
                }

                if (retVal == MailSlotStatusEnum.OK)
                {
                    // if not connected ADX PRTS, return Error
                    if (!m_bRemoteConnected)
                    {
                        // The not-connected check comes after the handshake here, so the caller
                        // sees Busy before Error.
                        this.m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                        if (string.IsNullOrEmpty(statusChName) == false)
                        {
                            RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                        }
                        return;
                    }

                    // value strage verification
                    if (double.TryParse(targetValStr, out doubleValue) == false)
                    {
                        this.m_log?.LogMessage(LogLevel.Warn,
                            string.Format("It is not valid value: {0}", targetValStr), false);
                        if (string.IsNullOrEmpty(statusChName) == false)
                        {
                            RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                        }
                        return;
                    }

                    // fullpath verification
                    if (ModelCore.GetMapStatus(fullPath) == Model.Map.MapStatusEnum.ModelErr)
                    {
                        // An unknown full path is rejected before any write is made or any monitor
                        // entry is touched.
                        this.m_log?.LogMessage(LogLevel.Warn,
                            string.Format("Doesn't exist parameter: {0}", fullPath), false);
                        if (string.IsNullOrEmpty(statusChName) == false)
                        {
                            RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                        }
                        return;
                    }

                    // set the value
                    Model.MapInfo mapInfo = null;
                    // The first Config.MappingParameters entry whose Name exactly equals fullPath
                    // is used to build a new MapInfo. The target value, converted to RDB form, is
                    // put on that new instance.
                    foreach (Model.MapInfo parameter in Config.MappingParameters)
                    {
                        if (parameter.Name == fullPath)
                        {
                            mapInfo = new Model.MapInfo(parameter);
                            mapInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(doubleValue); // NOTE: target value is setted RDB.
                            break;
                        }
                    }

                    // Any monitored parameter with this path gets the new setting value as well,
                    // whether or not a mapping entry was found.
                    if (m_monitorParameters.ContainsKey(fullPath))
                    {
                        m_monitorParameters[fullPath].SettingInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(doubleValue);
                    }

                    // There are two routes. A mapped parameter is written through its RDB write
                    // handle and then waited on. An unmapped one is sent straight to the model
                    // with SetModelParam.
                    if (mapInfo != null)
                    {
                        RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType,
                            MainThreadHelper.ConvertToRDBWriteValue(mapInfo.DoubleValue)); // NOTE: Because of differencing data class in Matlab (float) and C# (double), set value using write function.

                        // The method first waits for the mapped channel's value to change. A
                        // timeout makes retVal Error and skips the interrupt step.
                        if (MainThreadHelper.WaitForChangingValue(mapInfo?.ChannelName, k_directTimeout) == false)
                        {
                            retVal = MailSlotStatusEnum.Error;
                        }
                        else
                        {
                            // m_directSetInterrupt is raised, then this thread blocks on
                            // m_directSetAutoReset for up to k_directTimeout. If the event is not
                            // signalled in that time, retVal becomes Error.
                            m_directSetInterrupt = true;
                            // Wait until target value is setted.
                            if (m_directSetAutoReset.WaitOne(k_directTimeout) == false)
                            {
                                retVal = MailSlotStatusEnum.Error;
                            }
                        }
                    }
                    else
                    {
                        // This branch handles an unmapped parameter: a MapInfo with an empty
                        // channel name and Length 1 is set up, and CreateMapInfo is run on it
                        // before its RemoteIndex is used.
                        mapInfo = new Model.MapInfo
                        {
                            Name = fullPath,
                            ChannelName = string.Empty,
                            Type = Model.Map.eRemoteType.Parameter,
                            StartingIndex = Model.ModelBasicInfo.GetRemoteStartingIndexByFullPath(fullPath),
                            Length = 1
                        };
                        CreateMapInfo(mapInfo, Model.Map.eRemoteType.Parameter);
                        // On this route the raw parsed value goes through ConvertToDVal instead of
                        // ConvertToRDBValue, as it is passed to SetModelParam and not written to
                        // RDB.
                        doubleValue = MainThreadHelper.ConvertToDVal(doubleValue);
                        // The index and value are paired by ConvertToParamSetIndexArray into one
                        // request. No wait follows, so retVal stays OK here unless an exception is
                        // thrown.
                        SetModelParam(
                            ConvertToParamSetIndexArray(new int[] { mapInfo.RemoteIndex },
                                                        new double[] { doubleValue }));
                    }
                }
                else
                {
                    // The status did not reach OK, so nothing is set. The non-OK value is still
                    // written back below.
                    this.m_log?.LogMessage(LogLevel.Warn,
                        string.Format("Didn't change status channel: {0}", statusChName), false);
                }

                this.m_log?.LogMessage(LogLevel.Trace, "End SetParam", false);

                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // Reports the final result only when a status channel was given.
                    RDBAccess.Set(statusChName, (int)retVal);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those rethrown by SetParamADXPRTSDIST, are logged by their
                // message before Error is reported.
                this.m_log?.LogMessage(LogLevel.Error, ex.Message, false);
                if (statusChName != null)
                {
                    RDBAccess.Set(statusChName, (int)MailSlotStatusEnum.Error);
                }
            }
            finally
            {
                Monitor.Exit(m_directAccessLockObj);
            }
        }

        /// <summary>
        /// Set parameter with ADXPRTSDIST.
        /// </summary>
        /// <param name="fullPath">Full Path of a parameter</param>
        /// <param name="dValue">A target value</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void SetParamADXPRTSDIST(string fullPath, double dValue, string statusChName)
        {
            // fullPath may itself be a numeric index. For example, "42" is used directly as index
            // 42, while any other text is looked up as a full path.
            int index = 0;
            if (int.TryParse(fullPath, out index) == false)
            {
                index = ModelCore.GetSignalParamWorkingIndexByFullPath(fullPath);
            }

            ADXPRTSCommdClient commClient = new ADXPRTSCommdClient(this.m_log, Config.DebugMode);
            // As with the get, a new socket is opened for each call and closed in finally.
            commClient.OpenSocket(Config.RemoteServer, 21936);
            try
            {
                if (commClient.SetParam(index, dValue, statusChName) == false)
                {
                    this.m_log?.LogMessage(LogLevel.Error, "Error while sending setparameter.", false);
                }

                // The monitor cache gets the new value even when SetParam returned false; a
                // failure changes only the log.
                if (m_monitorParameters.ContainsKey(fullPath))
                {
                    m_monitorParameters[fullPath].SettingInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(dValue);
                }
            }
            catch (Exception ex)
            {
                // Exceptions propagate to SetParamAsync's catch, which logs them and writes Error.
                throw ex;
            }
            finally
            {
                commClient.CloseSocket();
                commClient = null;
            }
        }

        /// <summary>
        /// Set multi parameters.
        /// </summary>
        /// <param name="mssFilePath">File path of mss</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void SetMultiParamAsync(string mssFilePath, string statusChName)
        {
            // retVal is declared outside the try so the finally can report it. Each early return
            // below sets it to Error first.
            Monitor.Enter(m_directAccessLockObj);
            MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
            try
            {
                // busy(init)
                this.m_log?.LogMessage(LogLevel.Trace, "Start SetMultiParam", false);

                // status strage verification
                double handle = 0;
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    int result = RDBAccess.Get(statusChName, ref handle);
                    if (result != 0)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }

                    // Sets busy status
                    RDBAccess.Set(statusChName, (int)retVal);

                    // A non-OK wait result does not stop the method. It only becomes the status
                    // reported at the end unless a later step sets Error.
                    retVal = MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                }
                else
                {
                    retVal = MailSlotStatusEnum.OK;
                }

                // if not connected ADX PRTS, return Error
                if (m_bRemoteConnected == false)
                {
                    this.m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                    retVal = MailSlotStatusEnum.Error;
                    return;
                }

                StringBuilder sb = new StringBuilder(256);
                // The given path is passed through INIRead and replaced by the text it writes into
                // sb. The 256-character capacity of sb is the size handed over.
                Model.ImportedAPI.INI.INIRead("", "", mssFilePath, sb, sb.Capacity, null);
                mssFilePath = sb.ToString();

                if (File.Exists(mssFilePath) == false)
                {
                    // If the resolved path is not an existing file, "$SUPPORTDIR\\" is resolved
                    // the same way and used as a base directory. Path.Combine returns the second
                    // part unchanged when that part is rooted, so an absolute path that did not
                    // exist is simply checked again.
                    Model.ImportedAPI.INI.INIRead("", "", "$SUPPORTDIR\\", sb, sb.Capacity, null);
                    mssFilePath = System.IO.Path.Combine(sb.ToString(), mssFilePath);

                    if(File.Exists(mssFilePath) == false)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist the specified file: {0}", mssFilePath), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }
                }

                // read the file
                System.Collections.Generic.List<Model.MapInfo> mapInfoList = new System.Collections.Generic.List<Model.MapInfo>();
                int arrayLength = 0;
                // File.OpenText reads the file as UTF-8. This file is only read, never rewritten.
                using (StreamReader sr = File.OpenText(mssFilePath))
                {
                    string s = null;
                    while ((s = sr.ReadLine()) != null)
                    {
                        // Each line is split on tabs. Column 0 is the full path, and column 1, if
                        // present, holds a number, an infinity word or a %<channel>% reference. A
                        // line with a single column never raises an error.
                        string[] splittedLine = s.Split('\t');

                        string fullPath = splittedLine[0];

                        Model.MapInfo mapInfo = new Model.MapInfo();

                        // Reference to settring parameters.
                        if (ModelCore.SettingInfoList.ContainsKey(fullPath) &&
                            ModelCore.SettingInfoList[fullPath].MapStatus == Model.Map.MapStatusEnum.Connected)
                        {
                            // A connected setting entry supplies the channel name, RDB write
                            // handle, field type, remote index and model data type. These let the
                            // value be written directly through RDB later.
                            Model.MapInfo settingParam = ModelCore.SettingInfoList[fullPath];
                            mapInfo.Name = fullPath;
                            mapInfo.ChannelName = settingParam.ChannelName;
                            mapInfo.RDBFieldType = settingParam.RDBFieldType;
                            mapInfo.RDBWriteHandle = settingParam.RDBWriteHandle;
                            mapInfo.RemoteIndex = settingParam.RemoteIndex;
                            mapInfo.ModelDataType = settingParam.ModelDataType;
                        }
                        else if (ModelCore.AllSigParamSettingInfoList.ContainsKey(fullPath))
                        {
                            // Only the name and working index are set here. The write handle and
                            // field type keep the values a new MapInfo starts with, and the
                            // direct-write loop below tests those values.
                            mapInfo.Name = fullPath;
                            mapInfo.RemoteIndex = ModelCore.GetSignalParamWorkingIndexByFullPath(fullPath);
                        }
                        else if (splittedLine.Length > 1)
                        {
                            this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist the full path:" + fullPath, false);
                            // An unknown path marks the whole command as Error, but the remaining
                            // lines are still read and the set still runs.
                            retVal = MailSlotStatusEnum.Error;
                        }
                        mapInfo.StringValue = s;

                        #region Validations for line
                        // Only lines with a resolved index (above -1) and a value column are
                        // queued. arrayLength counts them and sizes the request array.
                        if (mapInfo.RemoteIndex > -1 && splittedLine.Length > 1)
                        {
                            string paramValStr = splittedLine[1];
                            System.Text.RegularExpressions.Match chNameMatch =
                                System.Text.RegularExpressions.Regex.Match(paramValStr, "^%<(.*)>%$");

                            double paramVal = 0;
                            if (chNameMatch.Success)
                            {
                                string chName = chNameMatch.Result("$1");
                                var handleV = paramVal;
                                int result = RDBAccess.Get(chName, ref handleV);
                                paramVal = handleV;
                                if (result == 0)
                                {
                                    mapInfo.DoubleValue = paramVal;
                                }
                                else
                                {
                                    this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist channel name:" + chName, false);
                                    retVal = MailSlotStatusEnum.Error;
                                }
                            }
                            else if (paramValStr.Equals(NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol, StringComparison.CurrentCultureIgnoreCase) ||
                                     paramValStr.Equals(NumberFormatInfo.InvariantInfo.PositiveInfinitySymbol, StringComparison.InvariantCultureIgnoreCase) ||
                                     paramValStr.Equals(k_mat_PositiveInf, StringComparison.CurrentCultureIgnoreCase))
                            {
                                mapInfo.DoubleValue = k_positiveInfRDB;
                            }
                            else if (paramValStr.Equals(NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol, StringComparison.CurrentCultureIgnoreCase) ||
                                     paramValStr.Equals(NumberFormatInfo.InvariantInfo.NegativeInfinitySymbol, StringComparison.InvariantCultureIgnoreCase) ||
                                     paramValStr.Equals(k_mat_NegativeInf, StringComparison.CurrentCultureIgnoreCase))
                            {
                                mapInfo.DoubleValue = k_negativeInfRDB;
                            }
                            else if (double.TryParse(paramValStr, out paramVal))
                            {
                                mapInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(paramVal);
                            }
                            else
                            {
                                // On a parse failure the entry is logged and the command is marked
                                // Error. The entry is still queued below with its DoubleValue
                                // unchanged.
                                this.m_log?.LogMessage(LogLevel.Error, "There is an invalid value:" + fullPath, false);
                                retVal = MailSlotStatusEnum.Error;
                            }

                            // Every line that reaches this point is queued, including ones whose
                            // value check failed.
                            mapInfoList.Add(mapInfo);
                            arrayLength++;
                        }
                        #endregion Validations for line
                    }
                }

                // create a array parameter to set the value on target
                int[] RowsColumns = { arrayLength, 2 };
                // The request array is arrayLength rows by 2 columns with 1-based bounds. For
                // example, three queued lines fill rows 1 to 3, each holding (remote index, value
                // converted with ConvertToDVal). If no line was queued, the array is empty and is
                // still sent.
                System.Array RDBArray = System.Array.CreateInstance(typeof(object), RowsColumns,
                    new int[] { 1, 1 }); // each rows, columns

                int ArrayRowIndex = 1;
                foreach (Model.MapInfo mapInfo in mapInfoList)
                {
                    // Every list entry already passed this index check when it was queued, so
                    // ArrayRowIndex ends at arrayLength + 1.
                    if (mapInfo.RemoteIndex > -1)
                    {
                        RDBArray.SetValue(mapInfo.RemoteIndex, ArrayRowIndex, 1);

                        // Model data type is need.
                        RDBArray.SetValue(MainThreadHelper.ConvertToDVal(mapInfo.DoubleValue), ArrayRowIndex, 2);
                        ArrayRowIndex++;
                    }
                }

                // Set direct
                Model.MapInfo waitChaMapInfo = null;
                // Entries with a valid write handle and field type are also written directly
                // through RDB. The other entries reach the model only through the array.
                foreach (Model.MapInfo mapInfo in mapInfoList)
                {
                    if(mapInfo.RDBWriteHandle > -1 && mapInfo.RDBFieldType > -1)
                    {
                        RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType,
                            MainThreadHelper.ConvertToRDBWriteValue(mapInfo.DoubleValue)); // NOTE: Because of differencing data class in Matlab (float) and C# (double), set value using write function.

                        // Only one channel is waited on: the last directly written entry for which
                        // IsIntUIntValue is false.
                        if (MainThreadHelper.IsIntUIntValue(mapInfo) == false)
                        {
                            waitChaMapInfo = mapInfo;
                        }
                    }
                }
                // Wait for setting value.
                if (waitChaMapInfo != null)
                {
                    // The wait is bounded by k_directTimeout. A timeout marks Error, but the
                    // method still goes on to the model set.
                    if (MainThreadHelper.WaitForChangingValue(waitChaMapInfo?.ChannelName, k_directTimeout) == false)
                    {
                        retVal = MailSlotStatusEnum.Error;
                    }
                }

                // Synchronize with direct setting.
                foreach(Model.MapInfo mapInfo in mapInfoList)
                {
                    // Monitored parameters are updated with the RDB form of each entry's value,
                    // whatever its resolution route.
                    if (m_monitorParameters.ContainsKey(mapInfo.Name))
                    {
                        m_monitorParameters[mapInfo.Name].SettingInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue(mapInfo.DoubleValue);
                    }
                }
                // Outside distributed mode the direct-set interrupt is raised and this thread
                // waits on m_directSetAutoReset with no timeout. The command therefore blocks,
                // still holding m_directAccessLockObj, until that event is signalled.
                if (Config.IsVELBELIADist == false)
                {
                    m_directSetInterrupt = true;
                    m_directSetAutoReset.WaitOne(); // Wait for setting 
                }

                // The array is sent after the direct writes and waits, whatever retVal is at that
                // point.
                SetModelParam(RDBArray);
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.Error, "Error setting multi parameters on target: " + ex.Message, false);
                retVal = MailSlotStatusEnum.Error;
            }
            finally
            {
                // set the completion status
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // Status is reported here in the finally, so both early returns and exceptions
                    // reach the caller when a channel name was given.
                    RDBAccess.Set(statusChName, (int)retVal);
                }
                if (retVal == MailSlotStatusEnum.Error)
                {
                    // The user is notified only on Error. The message names the path as resolved
                    // by that point.
                    NotifyLogMessage(
                        $"Error setting multi parameters. Please check {mssFilePath}.", LogLevel.Warn);
                }
                this.m_log?.LogMessage(LogLevel.Trace, "End SetMultiParam", false);
                Monitor.Exit(m_directAccessLockObj);
            }
        }

        /// <summary>
        /// Get Multi Parameters.
        /// </summary>
        /// <param name="mssFilePath">File path of mss</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void GetMultiParamAsync(string mssFilePath, string statusChName = null)
        {
            Monitor.Enter(m_directAccessLockObj);
             // Same handshake and file resolution as SetMultiParamAsync, but values flow from the
             // model back into the file.
             MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
            try
            {
                // busy(init)
                this.m_log?.LogMessage(LogLevel.Trace, "Start GetMultiParam", false);

                // status strage verification
                double handle = 0;
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    int result = RDBAccess.Get(statusChName, ref handle);
                    if (result != 0)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist staus channel: {0}", statusChName), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }

                    // Sets busy status
                    RDBAccess.Set(statusChName, (int)retVal);

                    retVal = MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                }
                else
                {
                    retVal = MailSlotStatusEnum.OK;
                }

                // if not connected ADX PRTS, return Error
                if (m_bRemoteConnected == false)
                {
                    this.m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                    retVal = MailSlotStatusEnum.Error;
                    return;
                }

                StringBuilder sb = new StringBuilder(256);
                Model.ImportedAPI.INI.INIRead("", "", mssFilePath, sb, sb.Capacity, null);
                mssFilePath = sb.ToString();

                if (File.Exists(mssFilePath) == false)
                {
                    Model.ImportedAPI.INI.INIRead("", "", "$SUPPORTDIR\\", sb, sb.Capacity, null);
                    mssFilePath = System.IO.Path.Combine(sb.ToString(), mssFilePath);

                    if (File.Exists(mssFilePath) == false)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist the specified file: {0}", mssFilePath), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }
                }

                // read the file
                System.Collections.Generic.List<Model.MapInfo> mapInfoList = new System.Collections.Generic.List<Model.MapInfo>();
                int arrayLength = 0;
                // The file is read with Model.FileUtility.k_encording_ShiftJIS, and it is
                // rewritten below with the same encoding.
                using (StreamReader sr = new StreamReader(mssFilePath, Model.FileUtility.k_encording_ShiftJIS))
                {
                    string s = null;
                    while ((s = sr.ReadLine()) != null)
                    {
                        string[] splittedLine = s.Split('\t');

                        // Every line becomes a MapInfo named by column 0 and is kept in input
                        // order, resolved or not, so that the file can be rewritten line for line.
                        Model.MapInfo mapInfo = new Model.MapInfo
                        {
                            Name = splittedLine[0]
                        };
                        if (splittedLine.Length > 1)
                        {
                            System.Text.RegularExpressions.Match chNameMatch =
                                System.Text.RegularExpressions.Regex.Match(splittedLine[1], "^%<(.*)>%$");
                            if (chNameMatch.Success)
                            {
                                // A %<name>% value in column 1 sets ChannelName before
                                // CreateMapInfo runs on the entry.
                                mapInfo.ChannelName = chNameMatch.Result("$1");
                            }
                        }
                        CreateMapInfo(mapInfo, Model.Map.eRemoteType.Parameter);

                        if (mapInfo.RemoteIndex > -1)
                        {
                            arrayLength++;
                        }
                        else if(splittedLine.Length > 1)
                        {
                            // This branch handles a path that did not resolve but has a value
                            // column: the command is marked Error.
                            this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist the full path:" + mapInfo.Name, false);
                            retVal = MailSlotStatusEnum.Error;
                            if (string.IsNullOrEmpty(mapInfo.ChannelName))
                            {
                                // With no channel reference, the stored line is rebuilt with NaN
                                // in column 1, and columns from 2 on are kept. For example,
                                // "A<tab>3<tab>note" becomes "A<tab>" followed by the NaN text and
                                // "<tab>note".
                                s = splittedLine[0] + "\t" + double.NaN.ToString();
                                for (int k = 2; k < splittedLine.Length; k++)
                                {
                                    s = s + "\t" + splittedLine[k];
                                }
                            }
                        }
                        mapInfo.StringValue = s;
                        mapInfoList.Add(mapInfo);
                    }
                }

                // create a array parameter to get the value on target
                int[] RowsColumns = { arrayLength, 2 };
                // Only column 1 of each row is filled with an index. The value for row r is read
                // from column 2 of the array that GetModelParam returns.
                System.Array RDBArray = System.Array.CreateInstance(typeof(object), RowsColumns,
                    new int[] { 1, 1 }); // each rows, columns
                int ArrayRowIndex = 1;
                foreach (Model.MapInfo mapInfo in mapInfoList)
                {
                    if (mapInfo.RemoteIndex > -1)
                    {
                        RDBArray.SetValue(mapInfo.RemoteIndex, ArrayRowIndex, 1);
                        ArrayRowIndex++;
                    }
                }
                // GET parameter
                System.Array RemoteParam = GetModelParam(RDBArray);

                // The row counter restarts so the result rows are consumed in the same order the
                // request was built.
                ArrayRowIndex = 1;
                // The resolved file is overwritten (append is false), with one output line per
                // input line in the original order.
                using (StreamWriter sw = new StreamWriter(mssFilePath, false, Model.FileUtility.k_encording_ShiftJIS))
                {
                    foreach (Model.MapInfo mapInfo in mapInfoList)
                    {
                        if (mapInfo.RemoteIndex > -1)
                        {
                            // Column 2 of the result is cast to double and converted to RDB form.
                            mapInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue((double)RemoteParam.GetValue(ArrayRowIndex, 2));
                            // A valid write handle means the value goes to RDB and the original
                            // line is kept unchanged.
                            if (mapInfo.RDBWriteHandle > -1) // Set Value by RDB if SignalWriteChannel is valid.
                            {
                                RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType,
                                    MainThreadHelper.ConvertToRDBWriteValue(mapInfo.DoubleValue)); // NOTE: Because of differencing data class in Matlab (float) and C# (double), set value using write function.

                                sw.WriteLine(mapInfo.StringValue);
                            }
                            else if (string.IsNullOrEmpty(mapInfo.ChannelName))
                            {
                                // With no channel reference, the line is replaced by the name and
                                // the text from ConvertToMatValStr. Any columns after the first
                                // two are dropped.
                                sw.WriteLine(mapInfo.Name + "\t" + MainThreadHelper.ConvertToMatValStr(mapInfo.DoubleValue));
                            }
                            else
                            {
                                // A channel reference without a write handle keeps the original
                                // line and marks the command as Error.
                                sw.WriteLine(mapInfo.StringValue);
                                this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist channel name:" + mapInfo.ChannelName, false);
                                retVal = MailSlotStatusEnum.Error;
                            }

                            ArrayRowIndex++;
                        }
                        else
                        {
                            // Unresolved lines are written back as stored, including the
                            // NaN-rebuilt form.
                            sw.WriteLine(mapInfo.StringValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.Error, "Error getting multi parameters on target: " + ex.Message, false);
                retVal = MailSlotStatusEnum.Error;
            }
            finally
            {
                // set the completion status
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    RDBAccess.Set(statusChName, (int)retVal);
                }
                if (retVal == MailSlotStatusEnum.Error)
                {
                    NotifyLogMessage(
                        $"Error getting multi parameters. Please check {mssFilePath}.", LogLevel.Warn);
                }
                this.m_log?.LogMessage(LogLevel.Trace, "End GetMultiParam", false);
                Monitor.Exit(m_directAccessLockObj);
            }
        }

        /// <summary>
        /// Get Multi Signals.
        /// </summary>
        /// <param name="mssFilePath">File path of mss</param>
        /// <param name="statusChName">RDB channel name of getting the status of this method</param>
        private void GetMultiSignalAsync(string mssFilePath, string statusChName = null)
        {
            Monitor.Enter(m_directAccessLockObj);
            // Same structure as GetMultiParamAsync, but it reads current signal data instead of
            // parameter values.
            MailSlotStatusEnum retVal = MailSlotStatusEnum.Busy;
            try
            {
                // busy(init)
                this.m_log?.LogMessage(LogLevel.Trace, "Start GetMultiSignal", false);

                // status strage verification
                double handle = 0;
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    int result = RDBAccess.Get(statusChName, ref handle);
                    if (result != 0)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist status channel: {0}", statusChName), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }

                    // Sets busy status
                    RDBAccess.Set(statusChName, (int)retVal);

                    retVal = MainThreadHelper.WaitStatusChange(statusChName, 1, k_directTimeout);
                }
                else
                {
                    retVal = MailSlotStatusEnum.OK;
                }

                // if not connected ADX PRTS, return Error
                if (m_bRemoteConnected == false)
                {
                    this.m_log?.LogMessage(LogLevel.Error, Properties.Resources.WARN_INVALID_NOTARGET, false);
                    retVal = MailSlotStatusEnum.Error;
                    return;
                }

                // if model is not loaded, return Error
                if (ModelExecMode != NordaTec.TcNgi.Components.ModelAccessor.ExecMode.MODE_EXECUTING)
                {
                    this.m_log?.LogMessage(LogLevel.Error, "Model is not executing.", false);
                    retVal = MailSlotStatusEnum.Error;
                    return;
                }

                StringBuilder sb = new StringBuilder(256);
                Model.ImportedAPI.INI.INIRead("", "", mssFilePath, sb, sb.Capacity, null);
                mssFilePath = sb.ToString();

                if (File.Exists(mssFilePath) == false)
                {
                    Model.ImportedAPI.INI.INIRead("", "", "$SUPPORTDIR\\", sb, sb.Capacity, null);
                    mssFilePath = System.IO.Path.Combine(sb.ToString(), mssFilePath);

                    if (File.Exists(mssFilePath) == false)
                    {
                        this.m_log?.LogMessage(LogLevel.Error, string.Format("Doesn't exist the specified file: {0}", mssFilePath), false);
                        retVal = MailSlotStatusEnum.Error;
                        return;
                    }
                }

                // read the file
                System.Collections.Generic.List<Model.MapInfo> mapInfoList = new System.Collections.Generic.List<Model.MapInfo>();
                int arrayLength = 0;
                // File.OpenText reads as UTF-8, and the StreamWriter below also uses its default
                // UTF-8, unlike the encoding GetMultiParamAsync uses.
                using (StreamReader sr = File.OpenText(mssFilePath))
                {
                    string s = null;
                    while ((s = sr.ReadLine()) != null)
                    {
                        string[] splittedLine = s.Split('\t');

                        Model.MapInfo mapInfo = new Model.MapInfo
                        {
                            Name = splittedLine[0]
                        };
                        if (splittedLine.Length > 1)
                        {
                            System.Text.RegularExpressions.Match chNameMatch =
                                System.Text.RegularExpressions.Regex.Match(splittedLine[1], "^%<(.*)>%$");
                            if (chNameMatch.Success)
                            {
                                mapInfo.ChannelName = chNameMatch.Result("$1");
                            }
                        }
                        // Lines are resolved as Signal entries. Every line is kept for the
                        // rewrite, and its original text is stored before the index check.
                        CreateMapInfo(mapInfo, Model.Map.eRemoteType.Signal);
                        mapInfo.StringValue = s;
                        mapInfoList.Add(mapInfo);

                        if (mapInfo.RemoteIndex > -1)
                        {
                            arrayLength++;
                        }
                        else if (splittedLine.Length > 1)
                        {
                            // An unresolved path with a value column marks the command as Error.
                            // Its line is written back unchanged, with no NaN substitution.
                            this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist the full path:" + mapInfo.Name, false);
                            retVal = MailSlotStatusEnum.Error;
                        }
                    }
                }

                // create a array parameter to get the value on target
                int[] RowsColumns = { arrayLength };
                // Signals use a one-dimensional, 1-based int array of indices. For example, two
                // resolved lines put their indices at positions 1 and 2.
                System.Array RDBArray = System.Array.CreateInstance(typeof(int), RowsColumns,
                    new int[] { 1 }); // each rows
                int ArrayRowIndex = 1;
                foreach (Model.MapInfo mapInfo in mapInfoList)
                {
                    if (mapInfo.RemoteIndex > -1)
                    {
                        RDBArray.SetValue(mapInfo.RemoteIndex, ArrayRowIndex);
                        ArrayRowIndex++;
                    }
                }

                // GET parameter
                System.Array RemoteParam = null;
                // GetCurrentData returns an array that is read with a single index per resolved
                // row, in the same order.
                RemoteParam = GetCurrentData(RDBArray);

                ArrayRowIndex = 1;
                using (StreamWriter sw = new StreamWriter(mssFilePath))
                {
                    foreach (Model.MapInfo mapInfo in mapInfoList)
                    {
                        if (mapInfo.RemoteIndex > -1)
                        {
                            // The signal value is cast to double and converted to RDB form, as for
                            // parameters.
                            mapInfo.DoubleValue = MainThreadHelper.ConvertToRDBValue((double)RemoteParam.GetValue(ArrayRowIndex));
                            if (mapInfo.RDBWriteHandle > -1) // Set Value by RDB if SignalWriteChannel is valid.
                            {
                                RDBAccess.Write(mapInfo.RDBWriteHandle, mapInfo.RDBFieldType,
                                    MainThreadHelper.ConvertToRDBWriteValue(mapInfo.DoubleValue)); // NOTE: Because of differencing data class in Matlab (float) and C# (double), set value using write function.

                                sw.WriteLine(mapInfo.StringValue);
                            }
                            else if (string.IsNullOrEmpty(mapInfo.ChannelName)) 
                            {
                                // With no channel reference, the line becomes the name and the
                                // ConvertToMatValStr text, and any extra columns are dropped.
                                sw.WriteLine(mapInfo.Name + "\t" + MainThreadHelper.ConvertToMatValStr(mapInfo.DoubleValue));
                            }
                            else
                            {
                                // A channel reference without a write handle keeps the original
                                // line and marks the command as Error.
                                sw.WriteLine(mapInfo.StringValue);
                                this.m_log?.LogMessage(LogLevel.Error, "Doesn't exist channel name:" + mapInfo.ChannelName, false);
                                retVal = MailSlotStatusEnum.Error;
                            }
                            ArrayRowIndex++;
                        }
                        else
                        {
                            sw.WriteLine(mapInfo.StringValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_log?.LogMessage(LogLevel.Error, "Error getting multi signals on target: " + ex.Message, false);
                retVal = MailSlotStatusEnum.Error;
            }
            finally
            {
                // set the completion status
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // Reports the final status when a channel name was given. Early returns and
                    // exceptions both end up here.
                    RDBAccess.Set(statusChName, (int)retVal);
                }
                if (retVal == MailSlotStatusEnum.Error)
                {
                    // The user is notified only on Error, with the path as resolved at that point.
                    NotifyLogMessage(
                        $"Error getting multi signals. Please check {mssFilePath}", LogLevel.Warn);
                }
                this.m_log?.LogMessage(LogLevel.Trace, "End GetMultiSignal", false);
                Monitor.Exit(m_directAccessLockObj);
            }
        }
        #endregion private methods
    }
}

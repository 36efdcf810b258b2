/*
 * Drives one data-streaming session with a target through the DLLib native calls. It validates the
 * request, reserves a user id and connects, then registers pattern files, a shared buffer, a
 * channel map, gain and offset, client priority, the model checksum and triggers. Streaming then
 * starts with the run flag cleared. There are two setup paths: a multi-file, multi-channel one,
 * and a single-segment one that needs target version 3 or above. Both leave the UserId, ClientId
 * and TargetVer state that Free tears down, and every setup failure calls Free before rethrowing.
 * Background polls report when the target buffer fills and, once playback starts, when play ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using NordaTec.DataLoader.Components.DataLoaderComponent.InfoFile;
using static NordaTec.DataLoader.Components.DataLoaderComponent.DLLib;
using System.Runtime.InteropServices;

namespace NordaTec.DataLoader.Components.DataLoaderComponent.Transfer
{
    /// <summary>
    /// Holds the state of one transfer session. UserId, ClientId and TransferIndex use -1 for none,
    /// and Free returns them to that value.
    /// </summary>
    class TransferManager
    {
        /// <summary>
        /// Index this transfer was started with; it is copied into every event args the two waiters
        /// raise.
        /// </summary>
        internal int TransferIndex { get; set; }
        /// <summary>
        /// Id from dlapi_get_user_id. Every later native call in a session is keyed by it, and Free
        /// issues native calls only while it is zero or above.
        /// </summary>
        internal int UserId { get; set; }
        /// <summary>
        /// Client id read back from the target; Free clears the client priority only when this is
        /// zero or above.
        /// </summary>
        internal int ClientId { get; set; }
        /// <summary>
        /// Result of dlapi_connect_to_target, used as a version. At 3 or above, setup and teardown
        /// are bracketed with dlapi_suppress_preproc; at 2 or above, the end-of-play wait also
        /// requires PlayEnd.
        /// </summary>
        internal int TargetVer { get; set; }
        internal string IPAddress { get; set; }
        /// <summary>
        /// Channel map filled in by dlapi_map_data_to_signal on either setup path and exposed
        /// read-only through ChMap.
        /// </summary>
        internal MapParametersInFile_t ChMap { get { return m_chMap; } }

        private MapParametersInFile_t m_chMap;
        private TransferStatusReporter m_statusReporter;
        /// <summary>
        /// Waiter task and cancellation source for the buffer-full poll; the source is the only
        /// handle Free uses to stop it.
        /// </summary>
        private Task<int> m_waitBufferFullTask;
        private CancellationTokenSource m_waitBufferFullCanceller;
        /// <summary>
        /// Waiter task and cancellation source for the end-of-play poll; the task field is what
        /// stops SetEndPlayFunc from starting a second waiter.
        /// </summary>
        private Task<int> m_waitSendAllDataTask;
        private CancellationTokenSource m_waitSendAllDataCanceller;

        /// <summary>
        /// TargetVer keeps its default of 0, so the version-gated calls in Free stay skipped until
        /// a connection succeeds.
        /// </summary>
        internal TransferManager()
        {
            TransferIndex = -1;
            UserId = -1;
            ClientId = -1;
            m_statusReporter = new TransferStatusReporter();
            m_waitBufferFullCanceller = null;
            m_waitSendAllDataCanceller = null;
        }

        /// <summary>
        /// Runs the multi-file setup synchronously, so any validation or native failure throws from
        /// here. The buffer-full poll that later calls endPreTransferFunc starts only after setup
        /// succeeds.
        /// </summary>
        internal void StartTransfer(StartTransferArg arg, EndPreTransferFunc endPreTransferFunc)
        {
            DoStartTransfer(arg);
            m_waitBufferFullTask = WaitBufferFullAsync(endPreTransferFunc);
        }

        /// <summary>
        /// Same as the other overload but for one segment; nextPattern is passed straight to
        /// dlapi_set_next_pattern during setup.
        /// </summary>
        internal void StartTransfer(StartTransferArg2 arg, SegmentInfo segment, int nextPattern, EndPreTransferFunc endPreTransferFunc)
        {
            DoStartTransfer(arg, segment, nextPattern);
            m_waitBufferFullTask = WaitBufferFullAsync(endPreTransferFunc);
        }

        /// <summary>
        /// Multi-file setup done inline in a fixed order. Each step relies on the user id and
        /// connection made before it, and the files, shared buffer and channel map are in place
        /// before gain and offset are set by channel index.
        /// </summary>
        internal void DoStartTransfer(StartTransferArg arg)
        {
            try
            {
                // Ids are reset first so that if CheckArg or dlapi_get_user_id throws, the Free in
                // the catch sees UserId -1 and makes no native calls.
                TransferIndex = arg.TransferIndex;
                UserId = -1;
                ClientId = -1;
                TargetVer = 0;
                CheckArg(arg);
                int userId = dlapi_get_user_id();
                if (userId < 0)
                {
                    throw new Exception(Properties.Resources.TextFailGetId);
                }
                UserId = userId;
                // A negative result means the connection failed; otherwise it is kept as the
                // target version for the gated steps below and in Free.
                TargetVer = dlapi_connect_to_target(UserId, arg.IPAddress, DLConst.CommandPort, DLConst.DataPort, DLConst.TimeOutSec, arg.TransferIndex, DLConst.HostVer);
                if (TargetVer < 0)
                {
                    throw new Exception(Properties.Resources.TextFailConnectTarget);
                }
                IPAddress = arg.IPAddress;
                // Preprocessing is suppressed while the session is being configured and released
                // again after streaming has started.
                if (TargetVer >= 3)
                {
                    dlapi_suppress_preproc((uint)UserId, 1);
                }
                // Clears any files left registered under this id, then reserves one file id per
                // pattern file before adding them in list order.
                dlapi_unregister_data_files(UserId);
                dlapi_alloc_data_file_id(UserId, arg.PatternFileList.Count);
                int ret;
                for (int i = 0; i < arg.PatternFileList.Count; ++i)
                {
                    PatternFileInfo ptnFileInfo = arg.PatternFileList[i];
                    DataFileInfo_t dataFileInfo = PrepareDataFileInfo(ptnFileInfo);
                    // Only the final entry is flagged as the last file; with three files, only
                    // index 2 gets true.
                    dataFileInfo.b_last_file = (i == arg.PatternFileList.Count - 1);
                    ret = dlapi_add_data_file(UserId, dataFileInfo);
                    if (ret < 0)
                    {
                        throw new Exception(Properties.Resources.TextFailRegisterDataFile);
                    }
                }
                ret = dlapi_allocate_shared_buffer(UserId, (uint)arg.BufferSize);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailAllocateMemory);
                }
                // The channel map reaches the library as a file. A uniquely named temp file is
                // written, mapped, and cleared straight after the call, before the result is
                // checked, so it is cleared when mapping fails too.
                string chMapFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                MakeChMapFile(arg, chMapFile);
                ret = dlapi_map_data_to_signal(UserId, chMapFile, ref m_chMap);
                Utility.ClearFile(chMapFile);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailRegisterChannelMap);
                }
                // Channel i here must match column position i in every file's ColYNum, which
                // CheckArg enforces by requiring equal counts.
                for (int i = 0; i < arg.ChInfoList.Count; i++)
                {
                    if (arg.ChInfoList[i].OperationType == Logic.OperationModeIndex.ConstValue)
                    {
                        double[] gain = arg.ChInfoList[i].GainList.ToArray();
                        double[] offset = arg.ChInfoList[i].OffsetList.ToArray();
                        // The arrays are pinned so the native call receives fixed addresses. They
                        // are unpinned as soon as the call returns.
                        GCHandle hGain = GCHandle.Alloc(gain, GCHandleType.Pinned);
                        GCHandle hOffset = GCHandle.Alloc(offset, GCHandleType.Pinned);
                        ret = dlapi_set_gain_offset(UserId, i, gain.Length, hGain.AddrOfPinnedObject(), hOffset.AddrOfPinnedObject());
                        hGain.Free();
                        hOffset.Free();
                    }
                    else
                    {
                        ret = dlapi_set_gain_offset_formula(UserId, i, arg.ChInfoList[i].GainFormula, arg.ChInfoList[i].OffsetFormula);
                    }
                    if (ret < 0)
                    {
                        throw new Exception(Properties.Resources.TextFailRegisterGainOffset);
                    }
                }
                short clientId = 0;
                ret = dlapi_read_my_client_id((uint)UserId, ref clientId);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailGetClientId);
                }
                ClientId = clientId;
                // Requests, as this client's priority, the first of the 100 returned slots whose
                // value is negative. For [0, 1, -1, ...] that is 2; if no slot is negative, 0 is
                // used.
                short[] priorityInfo = new short[100];
                dlapi_read_client_priority_information((uint)UserId, priorityInfo);
                ushort clientPriority = 0;
                for (int i = 0; i < priorityInfo.Length; i++)
                {
                    if (priorityInfo[i] < 0)
                    {
                        clientPriority = (ushort)i;
                        break;
                    }
                }
                ret = dlapi_set_client_priority((uint)UserId, clientPriority);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailSetClientPriority);
                }
                // The model info file is found beside the rtmodule by swapping the extension text,
                // so a.rtmodule becomes a.info. Every occurrence of .rtmodule in the path is
                // replaced.
                InfoFileInfoAccessor.InfoFileInfo ifi = InfoFileInfoAccessor.GetInfoFileInfo(arg.RTModuleFilePath.Replace(".rtmodule", ".info"));
                int[] modelChecksum = new int[ifi.ModelChecksum.Length];
                for (int i = 0; i < ifi.ModelChecksum.Length; i++)
                {
                    modelChecksum[i] = (int)ifi.ModelChecksum[i];
                }
                dlapi_set_target_model_checksum((uint)UserId, modelChecksum);
                int AcqTrigStatus = 0;
                AcqTriggerParameter_t trigParam = PrepareTriggerInfo(arg);
                ret = dlapi_setup_acq_trigger((uint)UserId, trigParam, ref AcqTrigStatus);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailSetTrigger);
                }
                // Streaming is reset and the run flag is set to false before streaming starts;
                // StartPlay is what later sets it to true.
                dlapi_reset_streaming((uint)UserId);
                ret = dlapi_set_streaming_run((uint)UserId, false);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailSetStopRead);
                }
                // The third argument is 0, the same value StartDataTransfer passes as cmd on the
                // segment path.
                ret = dlapi_start_data_streaming(UserId, (uint)arg.DataSendPeriod, 0);
                if (ret < 0)
                {
                    throw new Exception(Properties.Resources.TextFailStartTransfer);
                }
                if (TargetVer >= 3)
                {
                    dlapi_suppress_preproc((uint)UserId, 0);
                }
                // The reporter gets the user id only once every step has succeeded; debug status
                // output starts only when requested.
                m_statusReporter.SetUserId(UserId, TransferIndex);
                if (arg.OutputStatusForDebug)
                {
                    m_statusReporter.StartOutputStatus(arg.OutputDirForDebug);
                }
            }
            catch (Exception e)
            {
                // Free unwinds whatever part of setup completed, keyed on UserId, ClientId and
                // TargetVer, and the exception then reaches the caller of StartTransfer.
                Free();
                throw e;
            }
        }

        /// <summary>
        /// Its values, Disable 0 and Enable 1, are what dlapi_suppress_preproc receives, matching
        /// the literal 0 and 1 used on the multi-file path.
        /// </summary>
        enum SuppressEnable
        {
            Disable,
            Enable,
        }
        /// <summary>
        /// Single-segment setup with one helper per step, in the same order as the multi-file path.
        /// It differs in using one data file, one channel at transfer channel 0 and a stop-only
        /// trigger. It also rejects targets below version 3 and sets the next pattern before
        /// registering the file.
        /// </summary>
        private void DoStartTransfer(StartTransferArg2 arg, SegmentInfo segment, int nextPattern)
        {
            try
            {
                TransferIndex = segment.TransferIndex;
                UserId = -1;
                ClientId = -1;
                TargetVer = 0;
                CheckStartTransferArg2(arg);
                CheckSegmentInfo(segment);

                GetUserID();
                ConnectTarget(arg, segment);
                SetSuppressPreproc(SuppressEnable.Enable);
                SetNextPattern(nextPattern);
                RegisterDataFile(segment);
                AllocTargetBuffer(segment);
                SetChannelMap(segment);
                SetGainOffset(segment);
                GetClientID();
                SetPriority();
                SetChecksum(arg.RTModuleFilePath);
                SetTrigger(segment);
                // InitLocalBuffer and StopRead together reset streaming and clear the run flag, as
                // on the multi-file path.
                InitLocalBuffer();
                StopRead();
                StartDataTransfer(arg);
                SetSuppressPreproc(SuppressEnable.Disable);
                SetDebugInfo();
            }
            catch (Exception e)
            {
                Free();
                throw e;
            }
        }

        /// <summary>
        /// The cancellation source is created before the first await, so the field is already set
        /// when StartTransfer returns and Free can cancel it. The poll runs on the thread pool, and
        /// the callback, with a null sender, fires only when the poll ends uncancelled.
        /// </summary>
        private async Task<int> WaitBufferFullAsync(EndPreTransferFunc endPreTransferFunc)
        {
            m_waitBufferFullCanceller = new CancellationTokenSource();
            var token = m_waitBufferFullCanceller.Token;
            EndPreTransferEventArgs e = await Task.Run<EndPreTransferEventArgs>(() => { return DoWaitBufferFull(token); });
            if (e != null)
            {
                endPreTransferFunc(null, e);
            }
            return 0;
        }

        /// <summary>
        /// Polls every 100 ms until the target buffer has no free space or transmission has ended;
        /// a missing status ends the wait with ErrNum -1. When cancellation was requested it
        /// returns null instead of the args, which suppresses the callback.
        /// </summary>
        private EndPreTransferEventArgs DoWaitBufferFull(CancellationToken token)
        {
            EndPreTransferEventArgs e = new EndPreTransferEventArgs();
            e.TransferIndex = TransferIndex;
            while (!token.IsCancellationRequested)
            {
                StreamingStatus status = TransferStatusReporter.GetStreamingStatus(UserId);
                if (status == null)
                {
                    e.ErrNum = -1;
                    break;
                }
                if (status.FreeSpace == 0 || status.TxEnd == true)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            if (!token.IsCancellationRequested)
            {
                return e;
            }
            return null;
        }

        /// <summary>
        /// Tears the session down in reverse order of setup. It cancels both waiters and stops
        /// status output. Then, under suppressed preprocessing, it stops streaming, unregisters
        /// files, frees the shared buffer and clears the priority. Finally it disconnects and
        /// releases the id. A second call makes no native calls, because UserId is then -1.
        /// </summary>
        internal void Free()
        {
            if (UserId >= 0)
            {
                if (m_waitBufferFullCanceller != null)
                {
                    // Cancelling only signals the polls; they notice on their next loop check and
                    // then return null, so no callback fires.
                    m_waitBufferFullCanceller.Cancel();
                }
                m_waitBufferFullCanceller = null;
                if (m_waitSendAllDataCanceller != null)
                {
                    m_waitSendAllDataCanceller.Cancel();
                }
                m_waitSendAllDataCanceller = null;
                m_statusReporter.StopOutputStatus();
                if (TargetVer >= 3)
                {
                    dlapi_suppress_preproc((uint)UserId, 1);
                }
                dlapi_stop_data_streaming(UserId);
                dlapi_unregister_data_files(UserId);
                dlapi_free_shared_buffer(UserId);
                // ClientId is still -1 when setup failed before the client id was read, so the
                // priority is cleared only once one was obtained.
                if (ClientId >= 0)
                {
                    dlapi_clear_client_priority((uint)UserId, (ushort)ClientId);
                }
                if (TargetVer >= 3)
                {
                    dlapi_suppress_preproc((uint)UserId, 0);
                }
                dlapi_disconnect_from_target(UserId);
                dlapi_release_user_id(UserId);
            }
            ClientId = -1;
            UserId = -1;
            TransferIndex = -1;
        }

        /// <summary>
        /// Only the first call starts the end-of-play waiter; later calls keep the existing task
        /// and ignore the new callback.
        /// </summary>
        internal void SetEndPlayFunc(EndPlayFunc endPlayFunc)
        {
            if (m_waitSendAllDataTask == null)
            {
                m_waitSendAllDataTask = WaitEndPlayAsync(endPlayFunc);
            }
        }

        /// <summary>
        /// Sets the run flag that setup left false, then starts watching for the end of play.
        /// </summary>
        internal void StartPlay(EndPlayFunc endPlayFunc)
        {
            int ret = dlapi_set_streaming_run((uint)UserId, true);
            if (ret < 0)
            {
                throw new Exception(Properties.Resources.TextFailStartPlay);
            }
            SetEndPlayFunc(endPlayFunc);
        }

        /// <summary>
        /// Starts several transfers in one native call. The indices go into a fixed 100-slot array
        /// padded with -1, so [0, 2] becomes [0, 2, -1, ...], and entries past the hundredth are
        /// dropped. No end-of-play waiter starts here; SetEndPlayFunc provides one.
        /// </summary>
        internal void StartPlay(EndPlayFunc endPlayFunc, List<int> transferIndexList)
        {
            int[] startTrIndex = new int[100];
            for (int i = 0; i < 100; ++i)
            {
                startTrIndex[i] = -1;
                if (i < transferIndexList.Count)
                {
                    startTrIndex[i] = transferIndexList[i];
                }
            }
            int ret = dlapi_set_run_multiple((uint)UserId, startTrIndex);
            if (ret < 0)
            {
                throw new Exception(Properties.Resources.TextFailStartPlay);
            }
        }

        /// <summary>
        /// Same pattern as WaitBufferFullAsync: the cancellation source is set before the first
        /// await, and the callback is raised only for an uncancelled result.
        /// </summary>
        private async Task<int> WaitEndPlayAsync(EndPlayFunc endPlayFunc)
        {
            m_waitSendAllDataCanceller = new CancellationTokenSource();
            var token = m_waitSendAllDataCanceller.Token;
            EndPlayEventArgs e = await Task.Run<EndPlayEventArgs>(() => { return DoWaitEndPlay(token); });
            if (e != null)
            {
                endPlayFunc(null, e);
            }
            return 0;
        }

        /// <summary>
        /// Polls every 10 ms. Play counts as finished when transmission has ended and the local and
        /// target read counts are equal; from target version 2, PlayEnd must also be set. Any stop
        /// trigger, trigger timeout or stop at a set time also ends the wait, and a missing
        /// streaming status ends it with ErrNum -1.
        /// </summary>
        private EndPlayEventArgs DoWaitEndPlay(CancellationToken token)
        {
            EndPlayEventArgs e = new EndPlayEventArgs();
            e.TransferIndex = TransferIndex;
            while (!token.IsCancellationRequested)
            {
                StreamingStatus status = TransferStatusReporter.GetStreamingStatus(UserId);
                if (status == null)
                {
                    e.ErrNum = -1;
                    break;
                }
                TriggerStatus trigStatus = TransferStatusReporter.GetTriggerStatus(UserId);
                if (TargetVer >= 2)
                {
                    if (status.PlayEnd && status.TxEnd && status.LocalReadCount == status.TargetReadCount)
                    {
                        break;
                    }
                }
                else
                {
                    if (status.TxEnd && status.LocalReadCount == status.TargetReadCount)
                    {
                        break;
                    }
                }
                if (trigStatus.StopTriggered || trigStatus.StartTrigTimeout || trigStatus.StopTrigTimeout || trigStatus.StopBySpecificatedTime)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            if (!token.IsCancellationRequested)
            {
                return e;
            }
            return null;
        }

        internal List<string> GetLog()
        {
            return m_statusReporter.GetLog();
        }

        /// <summary>
        /// Reads the target-side status through a different reporter call from the one the waiters
        /// use, and returns its read count.
        /// </summary>
        internal long GetTargetReadCount()
        {
            StreamingStatus status = TransferStatusReporter.GetTargetStreamingStatus(UserId);
            return status.TargetReadCount;
        }

        /// <summary>
        /// Builds the shared start and stop setup, then replaces its default loop count of 1 with
        /// the caller's.
        /// </summary>
        private AcqTriggerParameter_t PrepareTriggerInfo(StartTransferArg arg)
        {
            AcqTriggerParameter_t trigParam = PrepareTriggerInfo(arg.StartCondition, arg.StopCondition);
            trigParam.s32_stop_loop_count = arg.LoopCount;
            return trigParam;
        }

        /// <summary>
        /// Segments have no start condition. Passing null leaves every start slot disabled and the
        /// start time unset here, and the loop count stays 1.
        /// </summary>
        private AcqTriggerParameter_t PrepareTriggerInfo(SegmentInfo segment)
        {
            return PrepareTriggerInfo(null, segment.StopCondition);
        }

        /// <summary>
        /// Starts from new AcqTriggerParameter_t(0) with a loop count of 1, disables the logic
        /// slots, then fills the start and stop slots the conditions supply.
        /// </summary>
        private AcqTriggerParameter_t PrepareTriggerInfo(StartConditionInfo startCondition, StopConditionInfo stopCondition)
        {
            AcqTriggerParameter_t trigParam = new AcqTriggerParameter_t(0);
            trigParam.s32_stop_loop_count = 1;
            InitTrigLogic(ref trigParam);
            SetStartTrig(ref trigParam, startCondition);
            SetStopTrig(ref trigParam, stopCondition);
            return trigParam;
        }

        /// <summary>
        /// Disables the first 10 start and stop slots, so slots not filled from a trigger list stay
        /// inactive.
        /// </summary>
        private void InitTrigLogic(ref AcqTriggerParameter_t trigParam)
        {
            for (int i = 0; i < 10; ++i)
            {
                trigParam.t_start[i].en_logic = enTriggerLogicType.Disable;
                trigParam.t_stop[i].en_logic = enTriggerLogicType.Disable;
            }
        }

        private void SetStartTrig(ref AcqTriggerParameter_t trigParam, StartConditionInfo startCondition)
        {
            if (startCondition == null)
            {
                return;
            }
            // The time is scaled by 1,000,000, and the added 0.5 makes the truncating cast round
            // to nearest for non-negative values. For example, 1.2345674 gives 1234567.4 + 0.5,
            // cast to 1234567, and 0.0000026 gives 3.
            trigParam.s64_start_time = (long)(startCondition.StartTime * 1000000 + 0.5);
            // Trigger i fills slot i, so the list must fit the slots; CheckArg and
            // CheckSegmentInfo bound its count by MaxTriggerNum. Operator, logic and source are
            // carried across by their integer values.
            for (int i = 0; i < startCondition.TriggerList.Count; ++i)
            {
                TriggerInfo trigInfo = startCondition.TriggerList[i];
                trigParam.t_start[i].en_condition = Utility.ToEnum<enTriggerConditionType>((int)trigInfo.Operator);
                trigParam.t_start[i].en_logic = Utility.ToEnum<enTriggerLogicType>((int)trigInfo.Logic);
                trigParam.t_start[i].en_src_type = Utility.ToEnum<enTriggerSrcTypeInMdl>((int)trigInfo.Source);
                trigParam.t_start[i].u32_src_index = (uint)trigInfo.Index;
                trigParam.t_start[i].d_threshold = trigInfo.Threshold;
            }
        }

        private void SetStopTrig(ref AcqTriggerParameter_t trigParam, StopConditionInfo stopCondition)
        {
            // Unlike the start side there is no null check, so a stop condition is required on
            // both paths; the time uses the same scale and rounding.
            trigParam.s64_stop_time = (long)(stopCondition.StopTime * 1000000 + 0.5);
            for (int i = 0; i < stopCondition.TriggerList.Count; ++i)
            {
                TriggerInfo trigInfo = stopCondition.TriggerList[i];
                trigParam.t_stop[i].en_condition = Utility.ToEnum<enTriggerConditionType>((int)trigInfo.Operator);
                trigParam.t_stop[i].en_logic = Utility.ToEnum<enTriggerLogicType>((int)trigInfo.Logic);
                trigParam.t_stop[i].en_src_type = Utility.ToEnum<enTriggerSrcTypeInMdl>((int)trigInfo.Source);
                trigParam.t_stop[i].u32_src_index = (uint)trigInfo.Index;
                trigParam.t_stop[i].d_threshold = trigInfo.Threshold;
            }
        }

        /// <summary>
        /// Maps each file column to the jobs it feeds. Columns are 1-based; the X column gets job
        /// -1, and Y column ColYNum[i] gets job i. Jobs are written column by column with
        /// per-column counts. For example, ColXNum 2 and ColYNum [3, 2] give jobs [-1, 1, 0], count
        /// 2 for column 2, count 1 for column 3, and 3 jobs in total.
        /// </summary>
        private DataFileInfo_t PrepareDataFileInfo(PatternFileInfo ptnFile)
        {
            DataFileInfo_t dataFileInfo = new DataFileInfo_t(0);
            dataFileInfo.pc_path = ptnFile.FilePath;
            dataFileInfo.s32_num_skip_lines = ptnFile.NumSkipLines;
            dataFileInfo.s32_data_index = ptnFile.DataIndex;
            List<int>[] usedColYList = new List<int>[1024];
            for (int i = 0; i < usedColYList.Length; ++i)
            {
                usedColYList[i] = new List<int>();
            }
            // The X entry is added before any Y entry, so within a shared column it comes first. A
            // column may hold several jobs, and column numbers must fall within the 1024 buckets.
            usedColYList[ptnFile.ColXNum - 1].Add(-1);
            for (int i = 0; i < ptnFile.ColYNum.Count; ++i)
            {
                usedColYList[ptnFile.ColYNum[i] - 1].Add(i);
            }
            int num = 0;
            for (int i = 0; i < usedColYList.Length; ++i)
            {
                for (int j = 0; j < usedColYList[i].Count; ++j)
                {
                    dataFileInfo.s32_jobs[num] = usedColYList[i][j];
                    ++num;
                }
                dataFileInfo.s32_num_jobs_in_col[i] = usedColYList[i].Count;
            }
            dataFileInfo.s32_num_jobs = num;
            return dataFileInfo;
        }

        /// <summary>
        /// Writes one line per channel in ChInfoList order. ParamIndex, DataType and IpolType go in
        /// the second, third and sixth fields, with fixed values 1, 1 and 0 in the first, fourth
        /// and fifth.
        /// </summary>
        private void MakeChMapFile(StartTransferArg arg, string filePath)
        {
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                foreach (ChInfo chInfo in arg.ChInfoList)
                {
                    string line = string.Format("{0},{1},{2},{3},{4},{5}", 1, chInfo.ParamIndex, (int)chInfo.DataType, 1, 0, (int)chInfo.IpolType);
                    sw.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Same line format as the multi-channel version, for the segment's single channel.
        /// </summary>
        private void MakeChMapFile(SegmentInfo segment, string filePath)
        {
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                ChInfo chInfo = segment.ChInfo;
                string line = string.Format("{0},{1},{2},{3},{4},{5}", 1, chInfo.ParamIndex, (int)chInfo.DataType, 1, 0, (int)chInfo.IpolType);
                sw.WriteLine(line);
            }
        }

        /// <summary>
        /// Validates the whole multi-file request before any native call, throwing with a resource
        /// message that carries the 1-based file or channel number.
        /// </summary>
        private void CheckArg(StartTransferArg arg)
        {
            if ((arg.PatternFileList.Count <= 0) || (arg.PatternFileList.Count > DLComponentConst.MaxPatternFileNum))
            {
                throw new Exception(string.Format(Properties.Resources.TextNumPatternFileShouldBe, DLComponentConst.MaxPatternFileNum));
            }
            string keepFileExt = "";
            for (int i = 0; i < arg.PatternFileList.Count; ++i)
            {
                PatternFileInfo ptnFileInfo = arg.PatternFileList[i];
                // The extension is compared in lower case, so .CSV passes. .mf4 is then treated as
                // .mdf, so the two count as one format for the same-format rule.
                string fileExt = Path.GetExtension(ptnFileInfo.FilePath).ToLower();
                if (fileExt != ".csv" && fileExt != ".dat" && fileExt != ".mat" && fileExt != ".mdf" && fileExt != ".mf4" && fileExt != ".lpt")
                {
                    throw new Exception(string.Format(Properties.Resources.TextFileFormatNotSupport, i + 1));
                }
                if (fileExt == ".mf4") fileExt = ".mdf";
                // The first file's format is kept, and every later file must match it.
                if (keepFileExt == "")
                {
                    keepFileExt = fileExt;
                }
                else
                {
                    if (keepFileExt != fileExt)
                    {
                        throw new Exception(Properties.Resources.TextCannotUseMultiFileFormat);
                    }
                }
                if (!File.Exists(ptnFileInfo.FilePath))
                {
                    throw new Exception(string.Format(Properties.Resources.TextNotExistPatternFile, i + 1));
                }
                // For .mdf and .mf4 files, ColXNum is set to 1 before the range check, so any
                // value supplied for it is overridden.
                if (fileExt == ".mdf") { ptnFileInfo.ColXNum = 1; }
                if ((ptnFileInfo.ColXNum <= 0) || (ptnFileInfo.ColXNum > DLComponentConst.MaxColNum))
                {
                    throw new Exception(string.Format(Properties.Resources.TextColXNumShouldBe, i + 1, DLComponentConst.MaxColNum));
                }
                if ((ptnFileInfo.ColYNum.Count <= 0) || (ptnFileInfo.ColYNum.Count > DLComponentConst.MaxColNum))
                {
                    throw new Exception(string.Format(Properties.Resources.TextNumColYShouldBe, i + 1, DLComponentConst.MaxColNum));
                }
                // Each file must have exactly one Y column per channel, since column position i
                // feeds channel i.
                if (ptnFileInfo.ColYNum.Count != arg.ChInfoList.Count)
                {
                    throw new Exception(string.Format(Properties.Resources.TextMatchNumColYNumCh, i + 1));
                }
                foreach (int colyNum in ptnFileInfo.ColYNum)
                {
                    if ((colyNum <= 0) || (colyNum > DLComponentConst.MaxColNum))
                    {
                        throw new Exception(string.Format(Properties.Resources.TextColYNumShouldBe, i + 1, DLComponentConst.MaxColNum));
                    }
                }
            }
            if (arg.IPAddress == "")
            {
                throw new Exception(Properties.Resources.TextInvalidIPAddress);
            }
            if ((arg.ChInfoList.Count <= 0) || (arg.ChInfoList.Count > DLComponentConst.MaxChNum))
            {
                throw new Exception(string.Format(Properties.Resources.TextNumChShouldBe, DLComponentConst.MaxChNum));
            }
            for (int i = 0; i < arg.ChInfoList.Count; ++i)
            {
                ChInfo chInfo = arg.ChInfoList[i];
                if (chInfo.OperationType == Logic.OperationModeIndex.ConstValue)
                {
                    if (chInfo.GainList.Count != chInfo.OffsetList.Count)
                    {
                        throw new Exception(string.Format(Properties.Resources.TextInvalidGainOffset, i + 1));
                    }
                }
                else
                {
                    if (chInfo.GainFormula == "")
                    {
                        throw new Exception(string.Format(Properties.Resources.TextInvalidGainFormula, i + 1));
                    }
                    if (chInfo.OffsetFormula == "")
                    {
                        throw new Exception(string.Format(Properties.Resources.TextInvalidOffsetFormula, i + 1));
                    }
                }
            }
            // The buffer size must lie between 1,048,576 and 1,073,741,824 inclusive.
            if ((arg.BufferSize < 1024 * 1024) || (arg.BufferSize > 1024 * 1024 * 1024))
            {
                throw new Exception(string.Format(Properties.Resources.TextBuffSizeShouldBe, DLComponentConst.MinBufferSizeMB, DLComponentConst.MaxBufferSizeMB));
            }
            if ((arg.DataSendPeriod < DLComponentConst.MinDataSendPeriodMS) || (arg.DataSendPeriod > DLComponentConst.MaxDataSendPeriodMS))
            {
                throw new Exception(string.Format(Properties.Resources.TextDataSendPeriodShouldBe, DLComponentConst.MinDataSendPeriodMS, DLComponentConst.MaxDataSendPeriodMS));
            }
            // Only the counts are checked; SetStartTrig and SetStopTrig then place triggers by
            // list position.
            if (arg.StartCondition.TriggerList.Count > DLComponentConst.MaxTriggerNum)
            {
                throw new Exception(string.Format(Properties.Resources.TextNumStartTrigShouldBe, DLComponentConst.MaxTriggerNum));
            }
            if (arg.StopCondition.TriggerList.Count > DLComponentConst.MaxTriggerNum)
            {
                throw new Exception(string.Format(Properties.Resources.TextNumStopTrigShouldBe, DLComponentConst.MaxTriggerNum));
            }
        }

        /// <summary>
        /// The segment path checks only the address and send period here; the file, channel, buffer
        /// and trigger rules are in CheckSegmentInfo.
        /// </summary>
        private void CheckStartTransferArg2(StartTransferArg2 arg)
        {
            if (arg.IPAddress == "")
            {
                throw new Exception(Properties.Resources.TextInvalidIPAddress);
            }
            if ((arg.DataSendPeriod < DLComponentConst.MinDataSendPeriodMS) || (arg.DataSendPeriod > DLComponentConst.MaxDataSendPeriodMS))
            {
                throw new Exception(string.Format(Properties.Resources.TextDataSendPeriodShouldBe, DLComponentConst.MinDataSendPeriodMS, DLComponentConst.MaxDataSendPeriodMS));
            }
        }

        /// <summary>
        /// Applies the per-file and per-channel rules of CheckArg to the segment's one pattern file
        /// and channel. It also requires TransferIndex to be from 0 to MaxTransferNum - 1. Messages
        /// carry the file path, and the channel number reported is 1.
        /// </summary>
        private void CheckSegmentInfo(SegmentInfo segment)
        {
            if ((segment.TransferIndex < 0) || segment.TransferIndex >= DLComponentConst.MaxTransferNum)
            {
                throw new Exception(Properties.Resources.TextInvalidTrIndex);
            }
            string keepFileExt = "";
            PatternFileInfo ptnFileInfo = segment.PatternInfo;
            string fileExt = Path.GetExtension(ptnFileInfo.FilePath).ToLower();
            if (fileExt != ".csv" && fileExt != ".dat" && fileExt != ".mat" && fileExt != ".mdf" && fileExt != ".mf4" && fileExt != ".lpt")
            {
                throw new Exception(string.Format(Properties.Resources.TextFileFormatNotSupport, ptnFileInfo.FilePath));
            }
            if (fileExt == ".mf4") fileExt = ".mdf";
            if (keepFileExt == "")
            {
                keepFileExt = fileExt;
            }
            else
            {
                if (keepFileExt != fileExt)
                {
                    throw new Exception(Properties.Resources.TextCannotUseMultiFileFormat);
                }
            }
            if (!File.Exists(ptnFileInfo.FilePath))
            {
                throw new Exception(string.Format(Properties.Resources.TextNotExistPatternFile, ptnFileInfo.FilePath));
            }
            if (fileExt == ".mdf") { ptnFileInfo.ColXNum = 1; }
            if ((ptnFileInfo.ColXNum <= 0) || (ptnFileInfo.ColXNum > DLComponentConst.MaxColNum))
            {
                throw new Exception(string.Format(Properties.Resources.TextColXNumShouldBe, ptnFileInfo.FilePath, DLComponentConst.MaxColNum));
            }
            if ((ptnFileInfo.ColYNum.Count <= 0) || (ptnFileInfo.ColYNum.Count > DLComponentConst.MaxColNum))
            {
                throw new Exception(string.Format(Properties.Resources.TextNumColYShouldBe, ptnFileInfo.FilePath, DLComponentConst.MaxColNum));
            }
            foreach (int colyNum in ptnFileInfo.ColYNum)
            {
                if ((colyNum <= 0) || (colyNum > DLComponentConst.MaxColNum))
                {
                    throw new Exception(string.Format(Properties.Resources.TextColYNumShouldBe, ptnFileInfo.FilePath, DLComponentConst.MaxColNum));
                }
            }
            ChInfo chInfo = segment.ChInfo;
            if (chInfo.OperationType == Logic.OperationModeIndex.ConstValue)
            {
                if (chInfo.GainList.Count != chInfo.OffsetList.Count)
                {
                    throw new Exception(string.Format(Properties.Resources.TextInvalidGainOffset, 1));
                }
            }
            else
            {
                if (chInfo.GainFormula == "")
                {
                    throw new Exception(string.Format(Properties.Resources.TextInvalidGainFormula, 1));
                }
                if (chInfo.OffsetFormula == "")
                {
                    throw new Exception(string.Format(Properties.Resources.TextInvalidOffsetFormula, 1));
                }
            }
            if ((segment.BufferSize < 1024 * 1024) || (segment.BufferSize > 1024 * 1024 * 1024))
            {
                throw new Exception(string.Format(Properties.Resources.TextBuffSizeShouldBe, DLComponentConst.MinBufferSizeMB, DLComponentConst.MaxBufferSizeMB));
            }
            if (segment.StopCondition.TriggerList.Count > DLComponentConst.MaxTriggerNum)
            {
                throw new Exception(string.Format(Properties.Resources.TextNumStopTrigShouldBe, DLComponentConst.MaxTriggerNum));
            }
        }

        private void GetUserID()
        {
            int userId = dlapi_get_user_id();
            if (userId < 0)
            {
                throw new Exception(Properties.Resources.TextFailGetId);
            }
            UserId = userId;
        }

        /// <summary>
        /// Besides failing on a negative result, this path rejects any target version below 3.
        /// </summary>
        private void ConnectTarget(StartTransferArg2 arg, SegmentInfo segment)
        {
            TargetVer = dlapi_connect_to_target(UserId, arg.IPAddress, DLConst.CommandPort, DLConst.DataPort, DLConst.TimeOutSec, segment.TransferIndex, DLConst.HostVer);
            if (TargetVer < 0)
            {
                throw new Exception(Properties.Resources.TextFailConnectTarget);
            }
            if (TargetVer < 3)
            {
                throw new Exception(Properties.Resources.TextUnsupportTargetVersion);
            }
            IPAddress = arg.IPAddress;
        }

        /// <summary>
        /// Does nothing below version 3, though on this path ConnectTarget has already rejected
        /// such targets.
        /// </summary>
        private void SetSuppressPreproc(SuppressEnable enable)
        {
            if (TargetVer < 3)
            {
                return;
            }
            dlapi_suppress_preproc((uint)UserId, (int)enable);
        }

        private void SetNextPattern(int nextPattern)
        {
            dlapi_set_next_pattern((uint)UserId, nextPattern);
        }

        /// <summary>
        /// Registers the segment's pattern file as the only file, and the last, under this user id.
        /// </summary>
        private void RegisterDataFile(SegmentInfo segment)
        {
            dlapi_unregister_data_files(UserId);
            int numDataFile = 1;
            dlapi_alloc_data_file_id(UserId, numDataFile);
            PatternFileInfo ptnFile = segment.PatternInfo;
            DataFileInfo_t dataFileInfo = PrepareDataFileInfo(ptnFile);
            dataFileInfo.b_last_file = true;
            if (dlapi_add_data_file(UserId, dataFileInfo) < 0)
            {
                throw new Exception(Properties.Resources.TextFailRegisterDataFile);
            }
        }

        private void AllocTargetBuffer(SegmentInfo segment)
        {
            if (dlapi_allocate_shared_buffer(UserId, (uint)segment.BufferSize) < 0)
            {
                throw new Exception(Properties.Resources.TextFailAllocateMemory);
            }
        }

        /// <summary>
        /// The temp file is cleared before the result is checked, as on the multi-file path.
        /// </summary>
        private void SetChannelMap(SegmentInfo segment)
        {
            string chMapFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            MakeChMapFile(segment, chMapFile);
            int ret = dlapi_map_data_to_signal(UserId, chMapFile, ref m_chMap);
            Utility.ClearFile(chMapFile);
            if (ret < 0)
            {
                throw new Exception(Properties.Resources.TextFailRegisterChannelMap);
            }
        }

        /// <summary>
        /// The segment's channel is always registered as transfer channel 0, with either pinned
        /// gain and offset arrays or formulas.
        /// </summary>
        private void SetGainOffset(SegmentInfo segment)
        {
            ChInfo chInfo = segment.ChInfo;
            int transferCh = 0;
            int ret;
            if (chInfo.OperationType == Logic.OperationModeIndex.ConstValue)
            {
                double[] gain = chInfo.GainList.ToArray();
                double[] offset = chInfo.OffsetList.ToArray();
                GCHandle hGain = GCHandle.Alloc(gain, GCHandleType.Pinned);
                GCHandle hOffset = GCHandle.Alloc(offset, GCHandleType.Pinned);
                ret = dlapi_set_gain_offset(UserId, transferCh, gain.Length, hGain.AddrOfPinnedObject(), hOffset.AddrOfPinnedObject());
                hGain.Free();
                hOffset.Free();
            }
            else
            {
                ret = dlapi_set_gain_offset_formula(UserId, transferCh, chInfo.GainFormula, chInfo.OffsetFormula);
            }
            if (ret < 0)
            {
                throw new Exception(Properties.Resources.TextFailRegisterGainOffset);
            }
        }

        private void GetClientID()
        {
            short clientId = 0;
            if (dlapi_read_my_client_id((uint)UserId, ref clientId) < 0)
            {
                throw new Exception(Properties.Resources.TextFailGetClientId);
            }
            ClientId = clientId;
        }

        /// <summary>
        /// Uses the same first-negative-slot rule as the multi-file path, falling back to 0 when no
        /// slot is negative.
        /// </summary>
        private void SetPriority()
        {
            short[] priorityInfo = new short[100];
            dlapi_read_client_priority_information((uint)UserId, priorityInfo);
            ushort clientPriority = 0;
            for (int i = 0; i < priorityInfo.Length; i++)
            {
                if (priorityInfo[i] < 0)
                {
                    clientPriority = (ushort)i;
                    break;
                }
            }
            if (dlapi_set_client_priority((uint)UserId, clientPriority) < 0)
            {
                throw new Exception(Properties.Resources.TextFailSetClientPriority);
            }
        }

        private void SetChecksum(string rtmodulePath)
        {
            InfoFileInfoAccessor.InfoFileInfo ifi = InfoFileInfoAccessor.GetInfoFileInfo(rtmodulePath.Replace(".rtmodule", ".info"));
            int[] modelChecksum = new int[ifi.ModelChecksum.Length];
            for (int i = 0; i < ifi.ModelChecksum.Length; i++)
            {
                modelChecksum[i] = (int)ifi.ModelChecksum[i];
            }
            dlapi_set_target_model_checksum((uint)UserId, modelChecksum);
        }

        private void SetTrigger(SegmentInfo segment)
        {
            AcqTriggerParameter_t trigParam = PrepareTriggerInfo(segment);
            int AcqTrigStatus = 0;
            if (dlapi_setup_acq_trigger((uint)UserId, trigParam, ref AcqTrigStatus) < 0)
            {
                throw new Exception(Properties.Resources.TextFailSetTrigger);
            }
        }

        private void InitLocalBuffer()
        {
            dlapi_reset_streaming((uint)UserId);
        }

        private void StopRead()
        {
            if (dlapi_set_streaming_run((uint)UserId, false) < 0)
            {
                throw new Exception(Properties.Resources.TextFailSetStopRead);
            }
        }

        /// <summary>
        /// cmd 0 matches the literal 0 passed on the multi-file path.
        /// </summary>
        private void StartDataTransfer(StartTransferArg2 arg)
        {
            int cmd = 0;
            if (dlapi_start_data_streaming(UserId, (uint)arg.DataSendPeriod, cmd) < 0)
            {
                throw new Exception(Properties.Resources.TextFailStartTransfer);
            }
        }

        /// <summary>
        /// Unlike the multi-file path, this starts no debug status output; it only gives the
        /// reporter the user id and transfer index.
        /// </summary>
        private void SetDebugInfo()
        {
            m_statusReporter.SetUserId(UserId, TransferIndex);
        }

    }
}

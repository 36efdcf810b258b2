/*
 * Watches the native streaming and trigger state of one user id. GetLog turns buffer, playback and
 * trigger conditions into warnings, and each warning is reported once.
 * StartOutputStatus/StopOutputStatus run a background task that appends a status row to a CSV file
 * about once per second. The static helpers query the native library directly and build Japanese
 * debug text lists for a set of TransferManagers. GetTargetVersion either reuses a known
 * connection's version or makes a short connect/disconnect to read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace NordaTec.DataLoader.Components.DataLoaderComponent.Transfer
{
    internal class TransferStatusReporter
    {
        /// <summary>
        /// These are 0 until SetUserId is called, so status queries made before that go to user id
        /// 0.
        /// </summary>
        private int m_userId;
        private int m_transferIndex;
        /// <summary>
        /// These latches make each warning appear at most once per instance, and nothing in this
        /// class resets them.
        /// </summary>
        private bool m_halfOccured = false;
        private bool m_emptyOccured = false;   
        private bool m_noLoadOccured = false;    
        private bool m_startTrigTimeoutOccured = false;
        private bool m_stopTrigTimeoutOccured = false;
        /// <summary>
        /// StopOutputStatus sets this flag, and the DoOutputStatus loop checks it every 100 ms.
        /// </summary>
        private bool m_outputStatusStop = false;
        /// <summary>
        /// The field is non-null while an output task is started, which makes StartOutputStatus a
        /// no-op until StopOutputStatus clears it.
        /// </summary>
        private Task<int> m_outputStatusTask = null;
        private string m_outputStatusDir = "";

        internal TransferStatusReporter() { }

        internal void SetUserId(int userId, int transferIndex)
        {
            m_userId = userId;
            m_transferIndex = transferIndex;
        }

        internal List<string> GetLog()
        {
            var log = new List<string>();
            // If the user id is negative, both queries return null, and the stStatus check then
            // keeps trigStatus from being used. A failing native trigger query throws out of this
            // method.
            var stStatus = GetStreamingStatus(m_userId);
            var trigStatus = GetTriggerStatus(m_userId);
            // Warnings are evaluated only while the target allows reading and the host has not
            // finished transmitting.
            if(stStatus != null && stStatus.ReadEnable && !stStatus.TxEnd)
            {
                // The cast to double avoids integer division. For example, FreeSpace 600 with
                // BufferSize 1000 gives 0.6, which triggers the half-empty warning. A BufferSize
                // of 0 gives infinity (a warning) when FreeSpace > 0, or NaN (no warning) when
                // FreeSpace is also 0.
                if(!m_halfOccured && (double)stStatus.FreeSpace / stStatus.BufferSize >= 0.5)
                {
                    log.Add(NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources.TextOverHalfBufferEmpty);
                    m_halfOccured = true;
                }
                if(!m_emptyOccured && stStatus.EmptyCount >= 1)
                {
                    log.Add(NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources.TextBufferEmpty);
                    m_emptyOccured = true;
                }
                // This condition means the RT module has stopped before the target read any
                // sample.
                if(!m_noLoadOccured 
                    && stStatus.RtModuleStatus == DLLib.enRtmoduleStatus.Stoped 
                    && stStatus.TargetReadCount == 0)
                {
                    log.Add(NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources.TextFailPlayPatternData);
                    m_noLoadOccured = true;
                }
                if (!m_startTrigTimeoutOccured && trigStatus.StartTrigTimeout)
                {
                    log.Add(NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources.TextStartTrigTimeout);
                    m_startTrigTimeoutOccured = true;
                }
                if (!m_stopTrigTimeoutOccured && trigStatus.StopTrigTimeout)
                {
                    log.Add(NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources.TextStopTrigTimeout);
                    m_stopTrigTimeoutOccured = true;
                }
            }
            return log;
        }

        internal void StartOutputStatus(string outputStatusDir)
        {
            // A second start while a task exists is ignored, and the directory passed in is not
            // used.
            if(m_outputStatusTask != null)
            {
                return;
            }
            m_outputStatusStop = false;
            m_outputStatusDir = outputStatusDir;
            // DoOutputStatus reads m_outputStatusDir and m_userId on the thread-pool thread, so
            // both are set before the task starts.
            m_outputStatusTask = Task.Run(() =>
            {
                return DoOutputStatus();
            });
        }

        internal void StopOutputStatus()
        {
            if(m_outputStatusTask == null)
            {
                return;
            }
            m_outputStatusStop = true;
            // The wait is at most one second. The reference is dropped even if the task has not
            // ended by then, so a later start can run alongside a task that is still finishing.
            m_outputStatusTask.Wait(1000);
            m_outputStatusTask = null;
        }

        private int DoOutputStatus()
        {
            try
            {
                // The file name includes the start time to the second and the transfer index. The
                // writer opens in append mode, so restarting within the same second appends to the
                // same file.
                var filePath = Path.Combine(m_outputStatusDir, "dllog_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + m_transferIndex.ToString() + ".csv");
                using (StreamWriter sw = new StreamWriter(filePath, true))
                {
                    // The TransferIndex/UserId/BufferSize header lines are written only if the
                    // first status query succeeds, but the column header line is always written.
                    var stStatus = GetStreamingStatus(m_userId); ;
                    if(stStatus != null)
                    {
                        sw.WriteLine(string.Format("TransferIndex={0}", m_transferIndex.ToString()));
                        sw.WriteLine(string.Format("UserId={0}", m_userId.ToString()));
                        sw.WriteLine(string.Format("BufferSize={0}", stStatus.BufferSize.ToString()));
                    }
                    sw.WriteLine("Time,ErrorNum,ReadCount,EmptyCount,FreeSpace,FreeSpaceMax,TxEnd");

                    int count = 0;
                    while (!m_outputStatusStop)
                    {
                        System.Threading.Thread.Sleep(100);
                        // Each pass sleeps 100 ms, and a row is written only when count is a
                        // multiple of 10. Count 0 writes, counts 1 to 9 skip and count 10 writes,
                        // so there is one row about every second, and the first row comes after
                        // 100 ms.
                        if (count++ % 10 != 0)
                            continue;
                        
                        var curStatus = GetStreamingStatus(m_userId);
                        if(curStatus != null)
                        {
                            sw.WriteLine(string.Join(",", new List<string>(){
                                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"),
                                curStatus.ErrorNum.ToString(),
                                curStatus.TargetReadCount.ToString(),
                                curStatus.EmptyCount.ToString(),
                                curStatus.FreeSpace.ToString(),
                                curStatus.FreeSpaceMax.ToString(),
                                curStatus.TxEnd == true ? "1" : "0"}));
                        }
                    }
                }
            }
            catch
            {
                // Any exception ends logging with -1, for example an invalid directory or the
                // throw from GetStreamingStatus when the RT module query fails. The task's result
                // is not read in this class.
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Combines three native queries into one snapshot. A negative user id or a failed target
        /// or local query returns null, but a failed RT module query throws. The unsigned native
        /// counters are cast to long and int.
        /// </summary>
        internal static StreamingStatus GetStreamingStatus(int userId)
        {
            if(userId < 0)
            {
                return null;
            }
            var tgtStatus = new DLLib.TargetStreamingInformation_t();
            if (DLLib.dlapi_get_target_streaming_information(userId, ref tgtStatus) < 0)
            {
                return null;
            }
            var locStatus = new DLLib.LocalStreamingInfo_t();
            if (DLLib.dlapi_get_local_streaming_information((uint)userId, ref locStatus) < 0)
            {
                return null;
            }
            var rtStatus = new DLLib.RtmoduleInformation_t();
            if (DLLib.dlapi_get_rtmodule_information(userId, ref rtStatus) < 0)
            {
                throw new Exception();
            }
            return new StreamingStatus() 
            {
                ErrorNum = locStatus.s32_error,
                TaskStatus = locStatus.en_status,
                ReadEnable = tgtStatus.s32_read_enable != 0,
                PlayEnd = tgtStatus.s32_play_end != 0,
                EmptyCount = (long)tgtStatus.u64_buff_empty_counter,
                TargetReadCount = (long)tgtStatus.u64_read_sample_count,
                FreeSpace = (int)locStatus.u32_free_space_size,
                FreeSpaceMax = (int)locStatus.u32_free_space_size_max,
                BufferSize = (int)tgtStatus.u32_streaming_buffer_size,
                LocalReadCount = (long)locStatus.u64_read_sample_count,
                TxEnd = locStatus.b_tx_end,
                RtModuleStatus = rtStatus.en_rtmodule,
            };
        }
 
        internal static StreamingStatus GetTargetStreamingStatus(int userId)
        {
            if(userId < 0)
            {
                return null;
            }
            var tgtStatus = new DLLib.TargetStreamingInformation_t();
            if (DLLib.dlapi_get_target_streaming_information(userId, ref tgtStatus) < 0)
            {
                return null;
            }
            return new StreamingStatus()
            {
                ReadEnable = tgtStatus.s32_read_enable != 0,
                PlayEnd = tgtStatus.s32_play_end != 0,
                EmptyCount = (long)tgtStatus.u64_buff_empty_counter,
                TargetReadCount = (long)tgtStatus.u64_read_sample_count,
                BufferSize = (int)tgtStatus.u32_streaming_buffer_size,
            };
        }

        /// <summary>
        /// Maps the native arm states to flags. It returns null for a negative user id and throws
        /// if the native query fails.
        /// </summary>
        internal static TriggerStatus GetTriggerStatus(int userId)
        {
            if(userId < 0)
            {
                return null;
            }
            DLLib.AcqTriggerStatus_t status = new DLLib.AcqTriggerStatus_t(0);
            if (DLLib.dlapi_get_acq_trigger_status((uint)userId, ref status) < 0)
            {
                throw new Exception();
            }
            TriggerStatus trigStatus = new TriggerStatus();
            trigStatus.StartTriggered = status.en_start_arm == DLLib.enTriggerArmType.Triggered;
            trigStatus.StopTriggered = status.en_stop_arm == DLLib.enTriggerArmType.Triggered;
            trigStatus.StartTrigTimeout = status.en_start_arm == DLLib.enTriggerArmType.TimeOut;
            // A stop timeout counts as a trigger timeout only if at least one of the 10 stop
            // trigger slots is enabled. Otherwise StopBySpecificatedTime is set instead.
            if (status.en_stop_arm == DLLib.enTriggerArmType.TimeOut)
            {
                bool stopTrigIsSet = false;
                for (int i = 0; i < 10; i++)
                {
                    if (status.t_stop[i].b_enable) stopTrigIsSet = true;
                }
                if (stopTrigIsSet) trigStatus.StopTrigTimeout = true;
                else trigStatus.StopBySpecificatedTime = true;
            }
            return trigStatus;
        }

        /// <summary>
        /// This and the following debug helpers catch every exception and replace the whole output
        /// with a single error line, so partial lines are lost.
        /// </summary>
        internal static List<string> GetUserStatusDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** ユーザーステータス取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    log.Add("転送インデックス: " + t.TransferIndex);
                    log.Add("クライアントID: " + t.ClientId);
                    // The host version line always prints the literal 3.
                    log.Add("ホスト側ソフトウェアバージョン: " + 3);
                    log.Add("ターゲット側ソフトウェアバージョン: " + t.TargetVer);
                }
                return log;
            }
            catch
            {
                return new List<string>() { "ユーザーステータス取得エラー" };
            }
        }

        internal static List<string> GetModelStatusDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** モデルステータス取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    DLLib.RtmoduleInformation_t status = new DLLib.RtmoduleInformation_t();
                    if(DLLib.dlapi_get_rtmodule_information(t.UserId, ref status) < 0)
                    {
                        // Throwing here aborts every user, and the catch returns only the error
                        // line.
                        throw new Exception();
                    }
                    if(status.s32_error == 0)
                    {
                        string chk = "";
                        foreach(var s in status.s32_checksum)
                        {
                            // Each checksum word is printed as 8 uppercase hex digits with a
                            // leading space. For example, 255 becomes " 000000FF".
                            chk += (" " + s.ToString("X8"));
                        }
                        log.Add("動作中モデルチェックサム:" + chk);
                    }
                    else
                    {
                        log.Add("動作中モデルチェックサム取得エラー: " + status.s32_error.ToString());
                    }
                    log.Add("RTモジュール状態: " + status.en_rtmodule.ToString());
                    log.Add("RTモジュールベースレート: " + status.d_base_rate.ToString());
                }
                return log;
            }
            catch
            {
                return new List<string>() { "モデルステータス取得エラー" };
            }
        }

        internal static List<string> GetChMapDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** チャンネルマップ取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    log.Add("チャンネル数: " + t.ChMap.u32_channel_number);
                    if(t.ChMap.t_ch != null)
                    {
                        for(int i=0;i < t.ChMap.u32_channel_number;i++)
                        {
                            var ch = t.ChMap.t_ch[i];
                            // Channels are numbered from 1 in the output. A data or interpolation
                            // type value that is not defined in the enum prints as its number.
                            var str = string.Format("Ch{0}, Index={1}, DataType={2}, IpolType={3}"
                                , i + 1, ch.u32_index, ((DataTypes)Enum.ToObject(typeof(DataTypes), ch.u32_data_type)).ToString(), ((IpolTypes)Enum.ToObject(typeof(IpolTypes),ch.u32_ipol_type)).ToString());
                            log.Add(str);
                        }
                    }
                }
                return log;
            }
            catch
            {
                return new List<string>() { "チャンネルマップ取得エラー" };
            }
        }

        internal static List<string> GetStreamStatusDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** ストリームステータス取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    var status = GetStreamingStatus(t.UserId);
                    if(status != null)
                    {
                        log.Add("エラー: " + status.ErrorNum);
                        log.Add("ホスト側状態: " + status.TaskStatus.ToString());
                        log.Add("読み出し許可: " + status.ReadEnable.ToString());
                        log.Add("再生終了: " + status.PlayEnd.ToString());
                        log.Add("バッファ空回数: " + status.EmptyCount.ToString());
                        log.Add("ターゲット読み出しサンプル数: " + status.TargetReadCount.ToString());
                        log.Add("バッファ空き容量: " + status.FreeSpace.ToString());
                        log.Add("バッファ空き容量最大: " + status.FreeSpaceMax.ToString());
                        log.Add("バッファサイズ: " + status.BufferSize.ToString());
                        log.Add("データ転送終了: " + status.TxEnd.ToString());
                        log.Add("ローカル読み込みサンプル数: " + status.LocalReadCount.ToString());
                    }
                }
                return log;
            }
            catch
            {
                return new List<string>() { "ストリームステータス取得エラー" };
            }
        }

        internal static List<string> GetTriggerSettingDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** トリガ設定取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    DLLib.AcqTriggerParameter_t storedParaTrig = new DLLib.AcqTriggerParameter_t(0);
                    if (DLLib.dlapi_get_acq_trigger_parameter((uint)t.UserId, ref storedParaTrig) < 0)
                    {
                        throw new Exception();
                    }
                    log.Add("繰り返し回数: " + storedParaTrig.s32_stop_loop_count.ToString());
                    // The stored stop time is divided by 1e9 for display in seconds. For example,
                    // 2500000000 prints as 2.5 [s].
                    log.Add("停止時刻: " + (storedParaTrig.s64_stop_time / 1e9).ToString() + " [s]");
                    log.Add("開始トリガ: ");
                    for (int i = 0; i < 10; i++)
                    {
                        // Only slots whose logic is not Disable are listed, each prefixed by its
                        // 0-based slot index.
                        if (storedParaTrig.t_start[i].en_logic != DLLib.enTriggerLogicType.Disable)
                        {
                            log.Add(i.ToString() + ": " + storedParaTrig.t_start[i].en_logic.ToString() + " " +  storedParaTrig.t_start[i].en_src_type.ToString() + " " + storedParaTrig.t_start[i].u32_src_index.ToString() + " " + storedParaTrig.t_start[i].en_condition.ToString() + " " + storedParaTrig.t_start[i].d_threshold.ToString());
                        }
                    }
                    log.Add("停止トリガ: ");
                    for (int i = 0; i < 10; i++)
                    {
                        if (storedParaTrig.t_stop[i].en_logic != DLLib.enTriggerLogicType.Disable)
                        {
                            log.Add(i.ToString() + ": " + storedParaTrig.t_stop[i].en_logic.ToString() + " " + storedParaTrig.t_stop[i].en_src_type.ToString() + " " + storedParaTrig.t_stop[i].u32_src_index.ToString() + " " + storedParaTrig.t_stop[i].en_condition.ToString() + " " + storedParaTrig.t_stop[i].d_threshold.ToString());
                        }
                    }
                }
                return log;
            }
            catch
            {
                return new List<string>() { "トリガ設定取得エラー" };
            }
        }

        internal static List<string> GetTriggerStatusDebug(List<TransferManager> transList)
        {
            try
            {
                var log = new List<string>();
                log.Add("**** トリガ状態取得 ****");
                log.Add("ユーザー数: " + transList.Count.ToString());
                foreach (var t in transList)
                {
                    log.Add("----ユーザーID " + t.UserId + " ----");
                    DLLib.AcqTriggerStatus_t storedStsus = new DLLib.AcqTriggerStatus_t(0);
                    if (DLLib.dlapi_get_acq_trigger_status((uint)t.UserId, ref storedStsus) < 0)
                    {
                        throw new Exception();
                    }
                    log.Add("開始トリガ: " + storedStsus.en_start_arm.ToString());
                    for (int i = 0; i < 10; i++)
                    {
                        // Only enabled trigger slots are listed, with their hit flag and error
                        // code.
                        if(storedStsus.t_start[i].b_enable)
                        {
                            log.Add(i.ToString() + ": Hit=" + storedStsus.t_start[i].b_hit.ToString() + " Err=" + storedStsus.t_start[i].s32_error.ToString());
                        }
                    }
                    log.Add("停止トリガ: " + storedStsus.en_stop_arm.ToString());
                    for (int i = 0; i < 10; i++)
                    {
                        if (storedStsus.t_stop[i].b_enable)
                        {
                            log.Add(i.ToString() + ": Hit=" + storedStsus.t_stop[i].b_hit.ToString() + " Err=" + storedStsus.t_stop[i].s32_error.ToString());
                        }
                    }
                    // Any nonzero value from the native flag prints as True.
                    log.Add("開始時刻トリガHit：" + (storedStsus.s32_start_time_hit != 0).ToString());
                    log.Add("停止時刻トリガHit：" + (storedStsus.s32_stop_time_hit != 0).ToString());
                }
                return log;
            }
            catch
            {
                return new List<string>() { "トリガ状態取得エラー" };
            }
        }

        /// <summary>
        /// Returns the target software version for an IP address, or -1 on any failure. If a
        /// TransferManager already uses that IP, its stored version is returned without connecting.
        /// </summary>
        internal static int GetTargetVersion(string ipAddress, List<TransferManager> transList)
        {
            int userId = -1;
            int ret = -1;
            try
            {
                var sameIp = transList.Find(x => ipAddress == x.IPAddress);
                if(sameIp != null)
                {
                    // ret and userId are still -1 on this path, so the finally block releases
                    // nothing.
                    return sameIp.TargetVer;
                }
                userId = DLLib.dlapi_get_user_id();
                if (userId < 0)
                {
                    throw new Exception();
                }
                ret = DLLib.dlapi_connect_to_target(userId, ipAddress, DLConst.CommandPort, DLConst.DataPort, DLConst.TimeOutSec, 0, DLConst.HostVer);
                if (ret < 0)
                {
                    throw new Exception();
                }
                // The non-negative return value of the connect call is used as the target version.
                return ret;
            }
            catch
            {
                return -1;
            }
            finally
            {
                // Disconnect runs only after a successful connect. The user id is released
                // whenever one was obtained, including when the connect fails.
                if (ret >= 0) DLLib.dlapi_disconnect_from_target(userId);
                if (userId >= 0) DLLib.dlapi_release_user_id(userId);
            }
        }
    }
}

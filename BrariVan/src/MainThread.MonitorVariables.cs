/*
 * Serves two kinds of request on MainThread. The first turns a model working index into a signal
 * or parameter full path. The second adds or removes monitored variables in m_monitorSignals and
 * m_monitorParameters, which keep one MonitorInfo per full path with a reference count. Each batch
 * handles its paths one by one: an unknown path is logged and makes the result Error, but the rest
 * are still processed. After the batch the handle list is rebuilt once, under
 * m_modelNotifyEventSyncObj and only while connected.
 */
using System;
using TorveVia.Interface.Enum.Log;
using Model;

namespace BrariVan
{
    public partial class MainThread
    {
        #region ##### PRTSComm service: names by index, monitor variables #####
        /// <summary>Full path of the signal at the model's working index.</summary>
        internal MailSlotStatusEnum GetSignalNameByIndex(int index, out string name)
        {
            return GetNameByIndex(Map.eRemoteType.Signal, index, out name);
        }

        /// <summary>Full path of the parameter at the model's working index.</summary>
        internal MailSlotStatusEnum GetParamNameByIndex(int index, out string name)
        {
            return GetNameByIndex(Map.eRemoteType.Parameter, index, out name);
        }

        private MailSlotStatusEnum GetNameByIndex(Map.eRemoteType type, int index, out string name)
        {
            // The out value is set before the try, so it is assigned even when the lookup throws.
            // An empty name is then reported as Error.
            name = string.Empty;
            try
            {
                // A missing ModelCore or a null path both become an empty string, and so an Error
                // result.
                name = ModelCore?.GetFullPathByWorkingIndex(type, index) ?? string.Empty;
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, $"Error get name by index.{ex.Message}", false);
            }
            return string.IsNullOrEmpty(name) ? MailSlotStatusEnum.Error : MailSlotStatusEnum.OK;
        }

        /// <summary>
        /// Adds the variables to the monitor tables (signals or parameters by their setting type);
        /// a variable added again only counts one more reference. The handle list is rebuilt so the
        /// main loop reads them.
        /// </summary>
        internal MailSlotStatusEnum AddMonitorVariable(string[] fullPathArray)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            try
            {
                foreach (string fullPath in fullPathArray)
                {
                    SettingInfo setting;
                    // An unknown path leaves setting null, so table ends up null below. A setting
                    // whose Type is neither Signal nor Parameter also ends up null.
                    ModelCore.AllSigParamSettingInfoList.TryGetValue(fullPath, out setting);
                    var table = setting == null ? null
                        : setting.Type == Map.eRemoteType.Signal ? m_monitorSignals
                        : setting.Type == Map.eRemoteType.Parameter ? m_monitorParameters : null;
                    if (table == null)
                    {
                        m_log?.LogMessage(LogLevel.Error, $"Not found variable:{fullPath}", false);
                        ret = MailSlotStatusEnum.Error;
                        continue;
                    }
                    // Every occurrence adds one reference, even when the same path appears twice
                    // in one array. Such a path then needs two removals before it leaves the
                    // table.
                    table.GetOrAdd(fullPath, key => new MonitorInfo(new SettingInfo(setting))).ReferenceCount++;
                }
                // This runs once per batch, after every path has been handled, including paths
                // that failed. It is skipped only when an exception leaves the loop.
                RebuildMonitorHandles();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, $"Error add monitor variable.{ex.Message}", false);
                ret = MailSlotStatusEnum.Error;
            }
            return ret;
        }

        /// <summary>
        /// Counts one reference less for each variable; a variable without references leaves the
        /// monitor tables. Unknown variables give Error.
        /// </summary>
        internal MailSlotStatusEnum RemoveMonitorVariable(string[] fullPathArray)
        {
            MailSlotStatusEnum ret = MailSlotStatusEnum.OK;
            try
            {
                foreach (string fullPath in fullPathArray)
                {
                    // The signal table is searched first. A path found in neither table is logged
                    // as not monitored.
                    var table = m_monitorSignals.ContainsKey(fullPath) ? m_monitorSignals
                        : m_monitorParameters.ContainsKey(fullPath) ? m_monitorParameters : null;
                    MonitorInfo info;
                    if (table == null || !table.TryGetValue(fullPath, out info))
                    {
                        m_log?.LogMessage(LogLevel.Error, $"Not monitored variable:{fullPath}", false);
                        ret = MailSlotStatusEnum.Error;
                        continue;
                    }
                    // The count is decremented before the test. If two adds raised it to 2, the
                    // first removal leaves 1 and keeps the entry, and the second reaches 0 and
                    // removes it.
                    if (--info.ReferenceCount <= 0)
                    {
                        table.TryRemove(fullPath, out info);
                    }
                }
                RebuildMonitorHandles();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, $"Error remove monitor variable.{ex.Message}", false);
                ret = MailSlotStatusEnum.Error;
            }
            return ret;
        }

        private void RebuildMonitorHandles()
        {
            // This takes the lock that the model notify code also uses. While not connected, the
            // tables still change but no handle list is built.
            lock (m_modelNotifyEventSyncObj)
            {
                if (m_bRemoteConnected)
                {
                    SetMappingHandleList();
                }
            }
        }
        #endregion
    }
}

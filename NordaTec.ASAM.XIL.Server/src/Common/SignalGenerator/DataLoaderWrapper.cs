/*
 * Wraps one data loader component so the signal generator code can start and stop transfers, start
 * playback and query targets, and re-raises the component's end-of-pre-transfer and end-of-play
 * notifications as its own events. Initialize must run first: it creates the component and
 * subscribes the private handlers, which pass each notification through the On methods to outside
 * subscribers. Every operation tests the shared component field; while it is null, before
 * Initialize or after Dispose, a call does nothing and either logs an error or returns an empty or
 * sentinel value.
 */
using TorveVia.Interface.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorveVia.Interface.Enum.Log;
using NordaTec.DataLoader.Components.DataLoaderComponent;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    public class DataLoaderWrapper : IDisposable
    {
        /// <summary>
        /// May be null; every use is checked first, so the wrapper also works without logging.
        /// </summary>
        private ILog m_log;
        /// <summary>
        /// Null until Initialize and again after Dispose; each public method uses this test to
        /// choose between forwarding and its fallback.
        /// </summary>
        private NordaTec.DataLoader.Components.DataLoaderComponent.DataLoaderComponent m_dataLoaderComponent;

        /// <summary>
        /// Raised with this wrapper as sender, so subscribers do not get the inner component as
        /// sender.
        /// </summary>
        public event EndPreTransferEventHandler EndPreTransfer;
        public event EndPlayEventHandler EndPlay;
        public delegate void EndPreTransferEventHandler(object sender, EndPreTransferEventArgs e);
        public delegate void EndPlayEventHandler(object sender, EndPlayEventArgs e);
        /// <summary>
        /// Only stores the log; the component is not created until Initialize.
        /// </summary>
        public DataLoaderWrapper(ILog log)
        {
            this.m_log = log;
        }
        /// <summary>
        /// Subscribed in Initialize; drops the component's sender and passes only the event data
        /// on.
        /// </summary>
        private void DataLoaderComponent_EndPreTransfer(object sender, EndPreTransferEventArgs e)
        {
            this.OnDataLoaderComponentEndPreTransfer(e);
        }
        private void DataLoaderComponent_EndPlay(object sender, EndPlayEventArgs e)
        {
            this.OnDataLoaderComponentEndPlay(e);
        }
        /// <summary>
        /// Puts a new component in the field and subscribes both handlers to it.
        /// </summary>
        public void Initialize()
        {
            m_dataLoaderComponent = new NordaTec.DataLoader.Components.DataLoaderComponent.DataLoaderComponent();
            m_dataLoaderComponent.EndPreTransfer += new NordaTec.DataLoader.Components.DataLoaderComponent.EndPreTransferFunc(DataLoaderComponent_EndPreTransfer);
            m_dataLoaderComponent.EndPlay += new NordaTec.DataLoader.Components.DataLoaderComponent.EndPlayFunc(DataLoaderComponent_EndPlay);
        }
        /// <summary>
        /// After this, operations behave as before Initialize; a second call finds null and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_dataLoaderComponent != null)
            {
                // A new delegate over the same method and target compares equal to the one added
                // in Initialize, so removal finds it.
                m_dataLoaderComponent.EndPreTransfer -= new NordaTec.DataLoader.Components.DataLoaderComponent.EndPreTransferFunc(DataLoaderComponent_EndPreTransfer);
                m_dataLoaderComponent.EndPlay -= new NordaTec.DataLoader.Components.DataLoaderComponent.EndPlayFunc(DataLoaderComponent_EndPlay);
                m_dataLoaderComponent = null;
            }
        }
        /// <summary>
        /// Unlike the StartTransferArg2 overload, no debug entry is logged before forwarding.
        /// </summary>
        public void StartTransfer(StartTransferArg startTransferArg)
        {
            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StartTransfer(startTransferArg);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StartTransfer:DataLoader has not been initialized.", false);
            }
        }
        /// <summary>
        /// Same forwarding rule as the other overload, with a debug entry logged first.
        /// </summary>
        public void StartTransfer(StartTransferArg2 startTransferArg)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.StartTransfer", false);
            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StartTransfer(startTransferArg);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StartTransfer:DataLoader has not been initialized.", false);
            }
        }


        public void StopTransfer()
        {
            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StopTransfer();
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StopTransfer:DataLoader has not been initialized.", false);
            }
        }
        /// <summary>
        /// Passes one transfer index to the component, logging a debug entry first, unlike the
        /// parameterless overload.
        /// </summary>
        public void StopTransfer(int transferIndex)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.StopTransfer", false);

            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StopTransfer(transferIndex);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StopTransfer:DataLoader has not been initialized.", false);
            }
        }

        public void StartPlay(int transferIndex)
        {
            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StartPlay(transferIndex);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StartPlay:DataLoader has not been initialized.", false);
            }
        }
        /// <summary>
        /// Hands the whole list to the component in a single call.
        /// </summary>
        public void StartPlay(List<int> transferIndexs)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.StartPlay", false);

            if (m_dataLoaderComponent != null)
            {
                m_dataLoaderComponent.StartPlay(transferIndexs);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.StartPlay:DataLoader has not been initialized.", false);
            }
        }
        /// <summary>
        /// Does not throw to the caller: an uninitialized wrapper and any exception from the
        /// component both give an empty list, with nothing logged.
        /// </summary>
        public List<string> GetTransferLog(int transferIndex)
        {
            try
            {
                if (m_dataLoaderComponent != null)
                {
                    return m_dataLoaderComponent.GetTransferLog(transferIndex);
                }
                else
                {
                    return new List<string>();
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }
        /// <summary>
        /// Unlike the other operations, an uninitialized wrapper returns null here without logging
        /// an error.
        /// </summary>
        public object GetPatternFileInfo(string filePath)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.GetPatternFileInfo", false);

            if (m_dataLoaderComponent != null)
            {
                return m_dataLoaderComponent.GetPatternFileInfo(filePath);
            }
            return null;
        }

        public int GetTargetVersion(string ipAddress)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.GetTargetVersion", false);
            if (m_dataLoaderComponent != null)
            {
                return m_dataLoaderComponent.GetTargetVersion(ipAddress);
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.GetTargetVersion:DataLoader has not been initialized.", false);
                // -1 is the fallback for an uninitialized wrapper, logged as an error just before.
                return -1;
            }
        }

        public long GetTargetReadCount(int transferIndex)
        {
            if (m_log != null)
                m_log.LogMessage(LogLevel.Debug, "Call DataLoaderWrapper.GetTargetReadCount", false);

            if (m_dataLoaderComponent != null)
            {
                // The count is logged at trace level before it is returned.
                long readCount = m_dataLoaderComponent.GetTargetReadCount(transferIndex);

                if (m_log != null)
                    m_log.LogMessage(LogLevel.Trace, "DataLoaderWrapper.GetTargetReadCount: " + readCount.ToString(), false);

                return readCount;
            }
            else
            {
                if (m_log != null)
                    m_log.LogMessage(LogLevel.Error, "DataLoaderWrapper.GetReadEnableStatus:DataLoader has not been initialized.", false);
                return -1;
            }
        }

        private void OnDataLoaderComponentEndPreTransfer(EndPreTransferEventArgs e)
        {
            // Skipped when nobody has subscribed, since invoking a null event would throw.
            if (this.EndPreTransfer != null)
            {
                this.EndPreTransfer(this, e);
            }
        }
        private void OnDataLoaderComponentEndPlay(EndPlayEventArgs e)
        {
            if (this.EndPlay != null)
            {
                this.EndPlay(this, e);
            }
        }
    }
}

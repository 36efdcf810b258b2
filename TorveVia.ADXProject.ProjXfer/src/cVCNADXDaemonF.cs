/*
 * Runs the daemon's VCR stop and start sequences through a cVCNADXDaemonProxy that PostInitialize
 * creates; calling either sequence before that fails on the null proxy. Each sequence opens a
 * connection, sends its command and then queries the execution status. A plain Exception is thrown
 * when the connection could not be made or the status did not change as expected.
 */
using System;
using System.Diagnostics;

namespace TorveVia.ADXProject.ProjXfer
{
    public class cVCNADXDaemonF
    {
        private cVCNADXDaemonProxy m_rtProxy;

        #region "Use from controller"
        public cVCNADXDaemonF()
        {
        }
        #endregion

        #region "public method for system setting"

        /// <summary>
        /// Always reconnects: an open connection is closed first so the command goes over a fresh
        /// one. Throws when reopening fails, or when the status still reads Execute after the
        /// terminate command.
        /// </summary>
        public void TerminateVCR()
        {
            bool bConnectionError = false;
            bool bExecutionError = false;

            try
            {
                if (this.m_rtProxy.Connected)
                    this.m_rtProxy.CloseConnection();

                this.m_rtProxy.OpenConnection();

                if (this.m_rtProxy.Connected)
                {
                    this.m_rtProxy.TerminateVCR();

                    if (this.m_rtProxy.GetVCRExecutionStatus() == mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_Execute)
                        bExecutionError = true;
                }
                else
                {
                    bConnectionError = true;
                }
            }

            catch (Exception)
            {
                throw;
            }

            if (bConnectionError)
            {
                Debug.Assert(false, "");
                throw new Exception("ConnectionError in TerminateVCR");
            }

            if (bExecutionError)
            {
                Debug.Assert(false, "");
                throw new Exception("CommandError in TerminateVCR");
            }
        }

        public void ExecuteVCR()
        {
            bool bConnectionError = false;
            bool bExecutionError = false;

            try
            {
                this.m_rtProxy.OpenConnection();

                if (this.m_rtProxy.Connected)
                {
                    // Starts the VCR only from NotExecute, then waits for the finish notice before
                    // checking again; a status still at NotExecute afterwards counts as a command
                    // error. Any other starting status closes the connection and returns without
                    // an exception. On success the connection stays open.
                    if (this.m_rtProxy.GetVCRExecutionStatus() == mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_NotExecute)
                    {
                        this.m_rtProxy.ExecuteVCR();
                        this.m_rtProxy.ReceiveFinishExecuteVCR();

                        if (this.m_rtProxy.GetVCRExecutionStatus() == mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_NotExecute)
                            bExecutionError = true;
                    }
                    else
                    {
                        // System Daemon may be down..Disconnect Daemon.
                        this.m_rtProxy.CloseConnection();
                    }
                }
                else
                {
                    bConnectionError = true;
                }
            }

            catch (Exception)
            {
                throw;
            }

            if (bConnectionError)
            {
                Debug.Assert(false, "");
                throw new Exception("ConnectionError in ExecuteVCR");
            }

            if (bExecutionError)
            {
                Debug.Assert(false, "");
                throw new Exception("CommandError in ExecuteVCR");
            }
        }
        #endregion

        #region "public method for incorporation envairment"
        /// <summary>
        /// Both overloads replace any earlier proxy with a new one bound to the given system index
        /// and IP address.
        /// </summary>
        public void PostInitialize(cVCNADXSysInfo in_rtSystemInfo)
        {
            this.m_rtProxy = new cVCNADXDaemonProxy();
            this.m_rtProxy.PostInitialize(in_rtSystemInfo.SystemIndex, in_rtSystemInfo.IPAddress);
        }

        public void PostInitialize(int in_systemIndex, string in_rbsIPAddress)
        {
            this.m_rtProxy = new cVCNADXDaemonProxy();
            this.m_rtProxy.PostInitialize(in_systemIndex, in_rbsIPAddress);
        }
        #endregion
    }
}

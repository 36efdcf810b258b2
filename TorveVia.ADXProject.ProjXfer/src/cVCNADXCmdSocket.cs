/*
 * Sends one command at a time to a daemon over an asynchronous socket client and blocks until the
 * matching acknowledgement has been parsed. SendCmd writes a header of two integers (command ID,
 * parameter size) and an optional 4-byte parameter. WaitAck then pumps the message loop while the
 * DataArrival handler runs a three-state machine: an 8-byte ack header, an optional 4-byte ack
 * parameter, then completion. Parsed values go into a shared 1-based array that SendCmd reads once
 * the state is Completed or the connection drops. PostInitialize must attach a socket before
 * OpenConnection or SendCmd run.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorveVia.ADXProject.ProjXfer
{
    internal class cVCNADXCmdSocket
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("m_rtSocket")]
        private cVCNADXAsyncSockClient _m_rtSocket;

        /// <summary>
        /// Set by the error handler for refused, timed-out or unreachable connects so WaitConnected
        /// can stop early; WaitConnected clears it on exit.
        /// </summary>
        private bool m_bConnectionRefused;
        private bool m_bConnected;
        /// <summary>
        /// True from the start of SendCmd until its outputs are read. It rejects a second send made
        /// while WaitAck pumps messages, and makes DataArrival ignore data when no command is
        /// waiting.
        /// </summary>
        private bool m_bProcessing;
        /// <summary>
        /// Holds 0, which matches no named state, until the first SendCmd sets Waiting.
        /// </summary>
        private eAckReceptionStatus m_eAckReception;
        /// <summary>
        /// Holds the ack ID, parameter size and parameter at indices 1 to 3, addressed by
        /// eReceivedAckIndex; SendCmd nulls all three before each command.
        /// </summary>
        private Array m_vReceivedAck;

        #region "Declare Follow Sentence"
        /// <summary>
        /// Milliseconds since system start. Because it is declared as int, the value turns negative
        /// and later wraps, which WaitConnected allows for.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetTickCount", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetTickCount();
        #endregion

        private cVCNADXAsyncSockClient m_rtSocket
        {
            get
            {
                return this._m_rtSocket;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Delegates built here compare equal to the ones added earlier for the same method
                // and instance, so the -= calls really detach the old socket before the new one is
                // wired; swapping sockets never leaves this object listening to two.
                EventHandler bc = new EventHandler(this.m_rtSocket_SocketClose);
                EventHandler cc = new EventHandler(this.m_rtSocket_SocketConnect);
                cVCNADXAsyncSockClient.ReceivedDataEventHandler dc = new cVCNADXAsyncSockClient.ReceivedDataEventHandler(this.m_rtSocket_DataArrival);
                cVCNADXAsyncSockClient.ErrorEventHandler ec = new cVCNADXAsyncSockClient.ErrorEventHandler(this.m_rtSocket_SocketError);
                EventHandler fc = new EventHandler(this.m_rtSocket_SendComplete);

                if (this._m_rtSocket != null)
                {
                    // Remove all eventhandler from the event "handled" list
                    this._m_rtSocket.SocketClose -= bc;
                    this._m_rtSocket.SocketConnect -= cc;
                    this._m_rtSocket.DataArrival -= dc;
                    this._m_rtSocket.SocketError -= ec;
                    this._m_rtSocket.SendComplete -= fc;
                }

                // Update the value
                this._m_rtSocket = value;

                if (this._m_rtSocket != null)
                {
                    // Add the event delegate of interest to the classes event list
                    this._m_rtSocket.SocketClose += bc;
                    this._m_rtSocket.SocketConnect += cc;
                    this._m_rtSocket.DataArrival += dc;
                    this._m_rtSocket.SocketError += ec;
                    this._m_rtSocket.SendComplete += fc;
                }
            }
        }

        public cVCNADXCmdSocket()
        {
            // A lower bound of 1 with length 3 gives indices 1 to 3, matching the
            // eReceivedAckIndex values.
            this.m_vReceivedAck = Array.CreateInstance(typeof(object), new int[] { 3 }, new int[] { 1 });
            // Goes through the property setter; with no previous socket, nothing is detached or
            // attached.
            this.m_rtSocket = null;
            this.m_bConnectionRefused = false;
            this.m_bConnected = false;
            this.m_bProcessing = false;
        }

        public bool Connected
        {
            get
            {
                return this.m_bConnected;
            }
        }

        public bool Processing
        {
            get
            {
                return this.m_bProcessing;
            }
        }

        #region "Use from Controller"
        /// <summary>
        /// Must run before OpenConnection or SendCmd, which use the socket without a null check.
        /// </summary>
        public void PostInitialize(ref cVCNADXAsyncSockClient in_rtSocket)
        {
            this.m_rtSocket = in_rtSocket;
        }

        public void Preterminate()
        {
            // Clearing through the property detaches all five handlers, so later socket events no
            // longer reach this object.
            this.m_rtSocket = null;
        }

        public void OpenConnection()
        {
            // Blocks in WaitConnected for up to 10 seconds. Failures are only asserted, so callers
            // must check Connected afterwards to learn whether the connect succeeded.
            try
            {
                if (this.m_bConnected)
                    return;

                this.m_rtSocket.Connect();
                this.WaitConnected();
            }
            catch (Exception exc)
            {
                Exception ex = exc;
                Debug.Assert(false, ex.Message);
            }
        }

        public void CloseConnection()
        {
            try
            {
                if (!this.m_bConnected)
                    return;

                Debug.Print("[CmdSocket] close connection");
                this.m_rtSocket.Close();

                // Cleared here as well as in the SocketClose handler, so the flag is false as soon
                // as this method returns.
                this.m_bConnected = false;
            }
            catch (Exception exc)
            {
                Exception ec = exc;
                Debug.Assert(false, ec.Message);
            }
        }

        /// <summary>
        /// Parameter size must be 0 or 4. If the connection drops before the ack completes, the
        /// slots stay null and Convert.ToInt32 turns each into 0, so all three outputs read 0.
        /// While another command is in progress, the method returns at once and leaves the outputs
        /// as passed in.
        /// </summary>
        public void SendCmd(mVCNADXDaemonCmdDef.enum_DaemonCmd in_eCmdID, int in_lPrmSize, int in_lPrm, ref mVCNADXDaemonCmdDef.enum_DaemonCmdAck out_reAckID, ref int out_rlAckPrmSize, ref int out_rlPrm)
        {
            // 接続されていない場合
            Debug.Assert(this.m_bConnected, "");

            // 現在送信処理中の場合
            if (this.m_bProcessing)
            {
                Debug.Assert(false, "");
                return;
            }

            this.m_bProcessing = true;

            // パラメータの送信サイズが非対応の場合
            Debug.Assert((in_lPrmSize == 0) | (in_lPrmSize == 4), "");

            eReceivedAckIndex vTempInd = eReceivedAckIndex.RecdAckIndex_CmdAckID;
            this.m_vReceivedAck.SetValue(null, (int)vTempInd);
            vTempInd = eReceivedAckIndex.RecdAckIndex_PrmSize;
            this.m_vReceivedAck.SetValue(null, (int)vTempInd);
            vTempInd = eReceivedAckIndex.RecdAckIndex_Prm;
            this.m_vReceivedAck.SetValue(null, (int)vTempInd);

            // The slots and the state must be reset before the header goes out, or a fast reply
            // could be parsed against the previous command's state, or cleared after it was read.
            this.m_eAckReception = eAckReceptionStatus.AckReception_Waiting;

            this.SendHeader(in_eCmdID, in_lPrmSize);

            // Only a size of 4 is followed by a parameter write; a size of 0 sends the 8-byte
            // header alone.
            if (in_lPrmSize == 4)
            {
                this.m_rtSocket.SendDataInt(in_lPrm);
            }

            this.WaitAck();

            eReceivedAckIndex eRecdAckInd = eReceivedAckIndex.RecdAckIndex_CmdAckID;
            out_reAckID = (mVCNADXDaemonCmdDef.enum_DaemonCmdAck)Convert.ToInt32(this.m_vReceivedAck.GetValue((int)eRecdAckInd));
            eRecdAckInd = eReceivedAckIndex.RecdAckIndex_PrmSize;
            out_rlAckPrmSize = Convert.ToInt32(this.m_vReceivedAck.GetValue((int)eRecdAckInd));
            eRecdAckInd = eReceivedAckIndex.RecdAckIndex_Prm;
            out_rlPrm = Convert.ToInt32(this.m_vReceivedAck.GetValue((int)eRecdAckInd));

            // Cleared only after the outputs are read, so handlers that run during the wait still
            // pass their processing check.
            this.m_bProcessing = false;
        }
        #endregion

        #region "Socket Event"
        private void m_rtSocket_SocketClose(object sender, EventArgs e)
        {
            try
            {
                Debug.Print("[CmdSocket] receive event <m_rtSocket_Close>");
                // Clearing the flag also ends a pending WaitAck or WaitClosed loop.
                this.m_rtSocket.Close();

                this.m_bConnected = false;
            }
            catch (Exception exc)
            {
                Exception ex = exc;
                Debug.Assert(false, ex.Message);
            }
        }

        private void m_rtSocket_SocketConnect(object sender, EventArgs e)
        {
            Debug.Print("[CmdSocket] receive event <m_rtSocket_Connect>");
            // Lets WaitConnected leave its loop on its next pass.
            this.m_bConnected = true;
        }

        private void m_rtSocket_DataArrival(object sender, ReceivedDataEventArgs e)
        {
            Debug.Print("[CmdSocket] receive event <m_rtSocket_DataArrival>");

            // 受信処理中でない場合
            if (!this.m_bProcessing)
            {
                Debug.Assert(false, "");
                return;
            }

            string vGarbage = "";
            // Counts the 4-byte words in this arrival and uses that as the pass count. For a
            // 12-byte ack, pass 1 reads the header (size 4) and moves to Receiving, pass 2 reads
            // the parameter and moves to Completed, and pass 3 drains anything left. Math.Round
            // rounds halves to even, so 10 bytes give 2 passes.
            int lTempDataCount = Convert.ToInt32(Math.Round(e.BytesTotal / 4.0));

            checked
            {
                int lTempCount1;
                int loopTo = lTempDataCount;
                for (lTempCount1 = 1; lTempCount1 <= loopTo; lTempCount1++)
                {
                    switch (m_eAckReception)
                    {
                        case eAckReceptionStatus.AckReception_Waiting:
                            this.ReceiveAckHeader();
                            break;
                        case eAckReceptionStatus.AckReception_Receiving:
                            this.ReceiveAckParameter();
                            break;
                        default:
                            // 予期しない受信の場合
                            if (this.m_rtSocket.BytesReceived > 0)
                            {
                                Debug.Assert(false, "");
                                object vGarbageObj = vGarbage;
                                this.m_rtSocket.GetData(ref vGarbageObj, eGetDataType.vbString);
                                vGarbage = Conversions.ToString(vGarbageObj);
                            }
                            break;
                    }
                }
            }
        }

        private void m_rtSocket_SocketError(object sender, ErrorEventArgs e)
        {
            bool bCloseSocket = false;
            Debug.Print("[CmdSocket] receive event <m_rtSocket_Error>");
            Debug.Print("[CmdSocket] error code = {" + Convert.ToInt32(e.SocketError).ToString() + "}");

            // Refused, timed-out and unreachable-address errors also set m_bConnectionRefused so
            // WaitConnected stops waiting; an aborted connection is only closed. Any other error
            // code is logged, and the connection state is left as it was.
            switch (e.SocketError)
            {
                case SocketError.ConnectionRefused:
                    {
                        // 接続拒否
                        Debug.Print("[CmdSocket] !!!ERROR!!! ConnectionRefused");
                        this.m_bConnectionRefused = true;
                        bCloseSocket = true;
                        break;
                    }

                case SocketError.TimedOut:
                    {
                        // 時間切れ
                        Debug.Print("[CmdSocket] !!!ERROR!!! TimedOut");
                        this.m_bConnectionRefused = true;
                        bCloseSocket = true;
                        break;
                    }

                case SocketError.AddressNotAvailable:
                    {
                        // アドレスが存在しない
                        Debug.Print("[CmdSocket] !!!ERROR!!! AddressNotAvailable");
                        this.m_bConnectionRefused = true;
                        bCloseSocket = true;
                        break;
                    }

                case SocketError.ConnectionAborted:
                    {
                        // 接続中断
                        Debug.Print("[CmdSocket] !!!ERROR!!! ConnectionAborted");
                        bCloseSocket = true;
                        break;
                    }
            }

            if (bCloseSocket)
            {
                // Clearing m_bConnected ends a pending WaitAck, so SendCmd then returns zeroed
                // outputs.
                this.m_rtSocket.Close();
                this.m_bConnected = false;
            }
        }

        private void m_rtSocket_SendComplete(object sender, EventArgs e)
        {
            Debug.Print("[CmdSocket] receive event <m_rtSocket_SendComplete>");
        }
        #endregion

        /// <summary>
        /// Pumps messages with no timeout until a close handler or CloseConnection clears
        /// m_bConnected.
        /// </summary>
        private void WaitClosed()
        {
            Debug.Print("[EventSocket] wait closed");

            while (true)
            {
                if (!this.m_bConnected)
                    break;

                Application.DoEvents();
            }
        }

        private void WaitConnected()
        {
            Debug.Print("[CmdSocket] wait connected");

            // Each pass pumps messages and stops on a connect, on a connect-type error or after
            // 10000 ms.
            int lTempStart = GetTickCount();

            while (true)
            {
                // connected or connection refused
                if (this.m_bConnected | this.m_bConnectionRefused)
                    break;

                int lTempEnd = GetTickCount();
                int lLapTime;

                // to compute negative number
                if (lTempEnd < lTempStart)
                {
                    unchecked
                    {
                        lLapTime = lTempEnd - lTempStart;
                    }
                }
                else
                {
                    lLapTime = lTempEnd - lTempStart;
                }

                if (lLapTime >= 10000)
                {
                    Debug.Print("[CmdSocket] Escape Loop By TimeOut");
                    // On timeout the socket is closed and m_bConnected stays false, which is what
                    // callers of OpenConnection check.
                    this.m_rtSocket.Close();
                    break;
                }

                Application.DoEvents();
            }

            // Reset so that a refusal from this attempt does not end the next attempt's wait at
            // once.
            this.m_bConnectionRefused = false;
        }

        private void SendHeader(mVCNADXDaemonCmdDef.enum_DaemonCmd in_eCmdID, int in_lPrmSize)
        {
            // Sends the command ID and then the parameter size, one integer each; ReceiveAckHeader
            // expects the ack in the same layout, ack ID first.
            this.m_rtSocket.SendDataInt(Convert.ToInt32(in_eCmdID));
            this.m_rtSocket.SendDataInt(in_lPrmSize);
        }

        private void WaitAck()
        {
            // Has no timeout: the loop ends only when DataArrival reaches Completed or a close or
            // error handler clears m_bConnected. Application.DoEvents lets those handlers run
            // during the wait.
            while (!((m_eAckReception == eAckReceptionStatus.AckReception_Completed) | !this.m_bConnected))
                Application.DoEvents();
        }

        private void ReceiveAckHeader()
        {
            int lTempDataSize;
            eReceivedAckIndex vTempInd;
            int lTempVal = default;

            if (!(this.m_eAckReception == eAckReceptionStatus.AckReception_Waiting))
            {
                Debug.Assert(false, "");
                return;
            }

            lTempDataSize = this.m_rtSocket.BytesReceived;

            // With fewer than 8 bytes pending, nothing is read and the state stays Waiting, so a
            // later pass or arrival retries the header.
            if (lTempDataSize < 8)
            {
                // ここは通過してはいけない
                Debug.Assert(false, "");
                return;
            }

            vTempInd = eReceivedAckIndex.RecdAckIndex_CmdAckID;
            object lTempValObj = lTempVal;
            this.m_rtSocket.GetData(ref lTempValObj, eGetDataType.vbInteger);
            lTempVal = Conversions.ToInteger(lTempValObj);
            this.m_vReceivedAck.SetValue(lTempVal, (int)vTempInd);

            vTempInd = eReceivedAckIndex.RecdAckIndex_PrmSize;
            lTempValObj = lTempVal;
            this.m_rtSocket.GetData(ref lTempValObj, eGetDataType.vbInteger);
            lTempVal = Conversions.ToInteger(lTempValObj);
            this.m_vReceivedAck.SetValue(lTempVal, (int)vTempInd);

            // ここは通過してはいけない
            Debug.Assert((lTempVal == 0) | (lTempVal == 4), "");

            Debug.Print("[CmdSocket] Command Ack Header received as ID 0x" + Strings.Format(Conversion.Hex(RuntimeHelpers.GetObjectValue(this.m_vReceivedAck.GetValue(1))), "0000") + ", Size " + this.m_vReceivedAck.GetValue(2).ToString());

            // A size of 0 ends the ack here; any other size, not only 4, moves on to wait for a
            // 4-byte parameter.
            if (lTempVal == 0)
                this.m_eAckReception = eAckReceptionStatus.AckReception_Completed;
            else
            {
                this.m_eAckReception = eAckReceptionStatus.AckReception_Receiving;
            }
        }

        private void ReceiveAckParameter()
        {
            int lTempDataSize;
            eReceivedAckIndex vTempInd;
            int lTempVal = default;
            string vGarbage = default;

            if (!(this.m_eAckReception == eAckReceptionStatus.AckReception_Receiving))
            {
                Debug.Assert(false, "");
                return;
            }

            lTempDataSize = this.m_rtSocket.BytesReceived;

            // With fewer than 4 bytes pending, nothing is read and the state stays Receiving for a
            // later retry.
            if (lTempDataSize < 4)
            {
                // #ERROR
                Debug.Assert(false, "");
                return;
            }

            vTempInd = eReceivedAckIndex.RecdAckIndex_Prm;
            object lTempValObj = lTempVal;
            this.m_rtSocket.GetData(ref lTempValObj, eGetDataType.vbInteger);
            lTempVal = Conversions.ToInteger(lTempValObj);
            this.m_vReceivedAck.SetValue(lTempVal, (int)vTempInd);
            Debug.Print("[CmdSocket] Command Ack Parameter received as " + this.m_vReceivedAck.GetValue(3).ToString());

            vGarbage = "";

            // 受信データサイズが超過した場合
            if (lTempDataSize > 4)
            {
                Debug.Assert(false, "");
                object vGarbageObj = vGarbage;
                this.m_rtSocket.GetData(ref vGarbageObj, eGetDataType.vbString);
                vGarbage = Conversions.ToString(vGarbageObj);
            }

            this.m_eAckReception = eAckReceptionStatus.AckReception_Completed;
        }

        private enum eAckReceptionStatus : int
        {
            AckReception_Waiting = 1,
            AckReception_Receiving = 2,
            AckReception_Completed = 3
        }

        private enum eReceivedAckIndex : int
        {
            /// <summary>
            /// These values also serve as indices into the 1-based m_vReceivedAck array.
            /// </summary>
            RecdAckIndex_CmdAckID = 1,
            RecdAckIndex_PrmSize = 2,
            RecdAckIndex_Prm = 3
        }
    }
}

/*
 * Drives a daemon at one IP address over two channels: a command channel on port 22034 for request
 * and acknowledgement exchanges, and an event channel on port 22035 for messages the daemon
 * pushes. PostInitialize must run first. It builds a fresh async client for each port and hands
 * them to the two socket objects; until it has run, the connection and command methods raise a VB
 * error. OpenConnection opens the command channel, then the event channel, and closes both if
 * either is down. A failed command send closes both channels without rethrowing, so callers learn
 * of it through Connected.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace TorveVia.ADXProject.ProjXfer 
{
	// cVCNADXDaemonProxy
	internal class cVCNADXDaemonProxy
	{
		/// <summary>
		/// Both channels use the same IP address from PostInitialize; only the port tells them
		/// apart.
		/// </summary>
		private const int k_lRemotePort_CmdSocket = 22034;
		private const int k_lRemotePort_EventSocket = 22035;
		
		/// <summary>
		/// Created once in the constructor and kept across PostInitialize/Preterminate cycles; only
		/// the async clients under them are replaced.
		/// </summary>
		private cVCNADXCmdSocket m_rtCmdSocket;              // コマンド送信用ソケット
		private cVCNADXEventSocket m_rtEventSocket;          // イベント受信用ソケット
		
		/// <summary>
		/// Kept as fields because the socket objects take them by ref in PostInitialize; each
		/// PostInitialize call creates a new pair.
		/// </summary>
		private cVCNADXAsyncSockClient m_rtCmdAsuncSocket;   // コマンド送信用非同期ソケットクライアント
		private cVCNADXAsyncSockClient m_rtEventAsuncSocket; // イベント受信用非同期ソケットクライアント
		
		/// <summary>
		/// Checked by the connection and command methods; while false they assert in debug builds
		/// and raise a VB error.
		/// </summary>
		private bool m_bInit;                                 // インスタンス作成後に初期化したらTrue
		private int m_systemIndex;                            // システムインデックス
		private string m_bsIPAddress;                         // IPアドレス
        
		/// <summary>
		/// The proxy starts uninitialized, so any connection or command call before PostInitialize
		/// raises.
		/// </summary>
		public cVCNADXDaemonProxy()
		{
			m_rtCmdSocket = new cVCNADXCmdSocket();
			m_rtEventSocket = new cVCNADXEventSocket();
			
			m_systemIndex = 0;
			m_bsIPAddress = "";
			m_bInit = false;
		}
		
		public bool Connected
		{
			get
			{
				// Non-short-circuit And, so both sockets are queried; a half-open pair reads as
				// disconnected.
				if (m_rtCmdSocket.Connected & m_rtEventSocket.Connected)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		public int SystemIndex
		{
			get { return m_systemIndex; }
		}
		
		public string IPAddress
		{
			get { return m_bsIPAddress; }
		}
		
		// ---------------- 初期化/終了処理 ---------------- 

		// 初期化処理。うまくいかなかったらエラーを発生
		public void PostInitialize(int in_systemIndex, string in_rbsIPAddress)
		{
			// Index and address are stored before any socket setup; they feed the
			// SystemIndex/IPAddress properties and the debug trace lines, and Preterminate resets
			// them.
			m_systemIndex = in_systemIndex;
			m_bsIPAddress = in_rbsIPAddress;

			// 各非同期ソケットクライアントを作成
			m_rtCmdAsuncSocket = new cVCNADXAsyncSockClient();
			m_rtEventAsuncSocket = new cVCNADXAsyncSockClient();
			
			// 各非同期ソケットクライアントを初期化
			m_rtCmdAsuncSocket.PostInitialize(in_rbsIPAddress, k_lRemotePort_CmdSocket);
			m_rtEventAsuncSocket.PostInitialize(in_rbsIPAddress, k_lRemotePort_EventSocket);
			
			// 各ソケットを初期化
			m_rtCmdSocket.PostInitialize(ref m_rtCmdAsuncSocket);
			// The event socket subscribes to its client's connect, close, data, error and
			// send-complete events here. m_bInit is set only after all four init calls return, so
			// an exception in any of them leaves the proxy raising on use.
			m_rtEventSocket.PostInitialize(ref m_rtEventAsuncSocket);

			// これでデイモンプロシキの初期化終了
			m_bInit = true;
		}
		
		// 終了処理。だめでもエラーは発生しない
		public void Preterminate()
		{
			// Needs a prior PostInitialize, because CloseConnection raises when m_bInit is false;
			// a second Preterminate in a row therefore raises.
			CloseConnection();
			// Detaches the socket objects from their async clients; the event socket drops its
			// event subscriptions at this point.
			m_rtCmdSocket.Preterminate();
			m_rtEventSocket.Preterminate();
			
			m_systemIndex = 0;
			m_bsIPAddress = string.Empty;                 
			// After this, every connection and command method raises until PostInitialize runs
			// again.
			m_bInit = false;
		}
		
		// ---------------- データ通信制御処理 ---------------- 
		// 接続処理
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void OpenConnection()
		{
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::OpenConnection [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// 接続している場合は何もしない
			if (!Connected)
			{
				// コマンド送信用ソケットと接続
				m_rtCmdSocket.OpenConnection();
				// The event channel is tried only after the command channel connects. The event
				// socket's OpenConnection pumps window messages until its connect or error handler
				// fires, unless Connect throws, so this call does not return while that connect is
				// pending.
				if (m_rtCmdSocket.Connected) 
				{
					// イベント受信用ソケットを接続
					m_rtEventSocket.OpenConnection();
				}
			}

			// どっちかがうまくいかなかったら切る。
			if (!m_rtCmdSocket.Connected | !m_rtEventSocket.Connected)
			{
				// Also runs when the command connect failed and the event socket was never tried;
				// closing both lets a later OpenConnection start from a closed pair.
				CloseConnection();
			}

		}
		
		// 切断処理。だめでもエラーは発生しない
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void CloseConnection()
		{
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::CloseConnection [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// The event channel closes before the command channel. The event socket's close does
			// nothing when it is not connected and swallows its own failures.
			m_rtEventSocket.CloseConnection();
			m_rtCmdSocket.CloseConnection();

		}
		
		// ---------------- ADXデイモンプロシージャ制御処理 ---------------- 
		// VCR起動処理(終了処理の完了を待たずに返信)
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void ExecuteVCR()
		{
			mVCNADXDaemonCmdDef.enum_DaemonCmdAck eAckID = default;
			int lAckPrmSize = default, lPrm = default;

			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}
			
			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::ExecuteVCR [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// 接続していたら
			if (Connected)
			{
				// 前段のVCRの終了イベントが残っていてはまずいので、クリアーする
				m_rtEventSocket.ClearReceivedEventInfo();
				
				// Clearing sets all three event slots to null, which ReceiveFinishExecuteVCR reads
				// as event ID 0. Only an event arriving after this point can end its wait.
				try
				{
					// VCR起動コマンドを送る
					m_rtCmdSocket.SendCmd(mVCNADXDaemonCmdDef.enum_DaemonCmd.DaemonCmd_ExecuteVCR, 0, 0, ref eAckID, ref lAckPrmSize, ref lPrm);
				}
				catch (Exception exc)
				{
					ProjectData.SetProjectError(exc);
					Exception e = exc;
					Debug.Assert(false, e.Message);
					// A failed send closes both channels and is swallowed; the caller sees no
					// exception and must check Connected afterwards.
					CloseConnection();
					ProjectData.ClearProjectError();
				}
			}
			else
			{
				// Unlike a failed send, calling while disconnected raises a VB error to the
				// caller.
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}
		}
		
		// VCR停止処理
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void TerminateVCR()
		{
			mVCNADXDaemonCmdDef.enum_DaemonCmdAck eAckID = default;
			int lAckPrmSize = default, lPrm = default;
			
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::TerminateVCR [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// 接続していたら
			if (Connected)
			{
				try
				{
					// VCR停止コマンドを送る(応答が期待できないので、イベント待つ)
					// (HT2000の場合、BRmDLayer.bat実行中にループチェックエラーで終了してしまい、不要な
					// ダイアログが表示されてしまう。
					// 停止コマンドを送信した時点で、デイモン側での終了待ちが終了してしまうらしい)
					m_rtCmdSocket.SendCmd(mVCNADXDaemonCmdDef.enum_DaemonCmd.DaemonCmd_TerminateVCR, 0, 0, ref eAckID, ref lAckPrmSize, ref lPrm);
                }
				catch (Exception exc)
				{
					ProjectData.SetProjectError(exc);
					Exception e = exc;
					Debug.Assert(false, e.Message);
					// Same handling as ExecuteVCR: the failure closes both channels and is not
					// rethrown.
					CloseConnection();
					ProjectData.ClearProjectError();
				}
			}
			else
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}
		}
		
		// VCR実行終了の待ち＆PC動作起動（この後、OpenConnection→CloseConnectionを実行すること）
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void ReceiveFinishExecuteVCR()
		{
			// Only the event channel has to be connected here; the command channel's state is not
			// checked.
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::ReceiveFinishExecuteVCR [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));
			if (m_rtEventSocket.Connected)
			{
				try
				{
					// No timeout. The loop ends only when the event ID slot holds 62210 or the
					// event socket reports disconnected; its close handler and its
					// aborted-connection error path clear that flag.
					while (true)
					{
						// もし接続されてなかったら接続を閉じる。
						if (!m_rtEventSocket.Connected)
						{
							// CloseConnection also closes the command channel, so after a dropped
							// event channel both are down.
							CloseConnection();
							break;
						}
						
                        // ReceivedEvent is the same array the event socket's data handler refills
                        // in place. A slot cleared to null converts to 0 and never matches.
                        object vRecvdEvent = new object();
						// イベント受信用ソケットからイベントを取得
						vRecvdEvent = m_rtEventSocket.ReceivedEvent;
						
                        // 終了イベントだったらループを抜ける
						if (Convert.ToInt32(NewLateBinding.LateIndexGet(vRecvdEvent, new object[] { cVCNADXEventSocket.eReceivedEventIndex.RecdEventIndex_EventID }, null)) == 62210)
						{
							break;
						}
						
						// Lets pending window messages run between checks; the loop spins without
						// sleeping.
						Application.DoEvents();
					}
				}
				catch (Exception exc)
				{
					ProjectData.SetProjectError(exc);
					Exception e = exc;
					Debug.Assert(false, e.Message);
					CloseConnection();
					ProjectData.ClearProjectError();
				}
			}
			else
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

		}
		
		// VCR実行ステータス取得
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus GetVCRExecutionStatus()
		{
			// Result rules: a successful acknowledgement returns lPrm cast to the status enum
			// (lPrm 1 gives the member whose value is 1). Any other acknowledgement returns
			// Execute, and a send exception returns NotExecute after closing both channels.
			mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus mRet;
			mVCNADXDaemonCmdDef.enum_DaemonCmdAck eAckID = default;
			int lAckPrmSize = default, lPrm = default;
			
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
				mRet = mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_NotExecute;
			}

			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::GetVCRExecutionStatus [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// 接続していたら
			if (Connected)
			{
				try
				{
					// VCR実行中かどうか取得
					m_rtCmdSocket.SendCmd(mVCNADXDaemonCmdDef.enum_DaemonCmd.DaemonCmd_GetVCRExecutionStatus, 0, 0, ref eAckID, ref lAckPrmSize, ref lPrm);
                }
				catch (Exception exc)
				{
					ProjectData.SetProjectError(exc);
					Exception e = exc;
					Debug.Assert(false, e.Message);
					CloseConnection();
					mRet = mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_NotExecute;
					ProjectData.ClearProjectError();
					return mRet;
				}
			}
			else
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}

			if (eAckID == mVCNADXDaemonCmdDef.enum_DaemonCmdAck.DaemonCmdAck_Success)
			{
				mRet = (mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus)lPrm;
			}
			else
			{
				Debug.Assert(false, "");
				// A non-success acknowledgement is reported as Execute, distinct from the
				// NotExecute returned when the send itself throws.
				mRet = mVCNADXDaemonCmdDef.enum_DaemonCmdParam_VCRExecutionStatus.DaemonCmdParam_VCRExecutionStatus_Execute;
			}
            
			return mRet;
		}
		
		// コマンド実行
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void ExecuteCmd(mVCNADXDaemonCmdDef.enum_DaemonCmd in_eCmdID, int in_lPrmSize, int in_lPrm, ref mVCNADXDaemonCmdDef.enum_DaemonCmdAck out_reAckID, ref int out_rlAckPrmSize, ref int out_rlPrm)
		{
			if (!m_bInit)
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}
			Debug.WriteLine(string.Format("cVCNADXDaemonProxy::ExecuteCmd [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

			// 接続していたら
			if (Connected)
			{
				// Command ID, size and parameter pass through unchanged; the ack ID, ack size and
				// ack parameter come back through the caller's ref arguments.
				try
				{
					// 指示されたコマンドを送信
					m_rtCmdSocket.SendCmd(in_eCmdID, in_lPrmSize, in_lPrm, ref out_reAckID, ref out_rlAckPrmSize, ref out_rlPrm);
                }
				catch (Exception exc)
				{
					ProjectData.SetProjectError(exc);
					Exception e = exc;
					Debug.Assert(false, e.Message);
					// The ref outputs are not reset on failure, so they hold whatever SendCmd
					// wrote before throwing, or the caller's initial values.
					CloseConnection();
					ProjectData.ClearProjectError();
				}
			}
			else
			{
				Debug.Assert(false, "");
				Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
			}
		}
		
		// PCボードをはずす時
		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
		public void CloseConnectionAtRemove()
		{
			// The uninitialized-proxy Raise is also inside this try, so this method never throws
			// to its caller; failures only assert in debug builds.
			try
			{
				if (!m_bInit)
				{
					Debug.Assert(false, "");
					Microsoft.VisualBasic.Information.Err().Raise(System.Convert.ToInt32(-2147467259), null, null, null, null);
					return;
				}

				Debug.WriteLine(string.Format("cVCNADXDaemonProxy::CloseConnectionAtRemove [SystemIndex = {0}, IPAddress = {1}]", m_systemIndex.ToString(), m_bsIPAddress));

				// Closes the command channel first, the reverse of CloseConnection's order.
				m_rtCmdSocket.CloseConnection();
				m_rtEventSocket.CloseConnection();
            }
			catch (Exception exc)
			{
				ProjectData.SetProjectError(exc);
				Exception e = exc;
				Debug.Assert(false, e.Message);
				ProjectData.ClearProjectError();
			}
		}
	}

}

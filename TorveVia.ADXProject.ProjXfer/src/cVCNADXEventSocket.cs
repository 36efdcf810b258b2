/*
 * Receives daemon events over an async socket client and keeps the latest one in a three-slot
 * array indexed 1 to 3 (event ID, parameter size, parameter), which the proxy polls through
 * ReceivedEvent. The client's connect, close, data, error and send-complete notifications are
 * wired through the m_rtSocket setter, so PostInitialize attaches them and Preterminate detaches
 * them. A small state machine parses incoming data: a two-integer header first, then one parameter
 * integer when the header's size is non-zero, after which SendAck is called. OpenConnection pumps
 * window messages until the connect handler or an error ends the wait.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace TorveVia.ADXProject.ProjXfer 
{
	//  cVCNADXEventSocket
	
	internal partial class cVCNADXEventSocket
	{
		/// <summary>
		/// Set by the error handler on refusal, timeout, unavailable address, or any error before
		/// connecting. Only WaitConnected reads it, where it ends the wait and is then reset.
		/// </summary>
		private bool m_bConnectionRefused; 
		/// <summary>
		/// Set by the connect handler and cleared by CloseConnection and the close handler; the
		/// proxy's Connected and its VCR wait loop read it.
		/// </summary>
		private bool m_bConnected;
		
		private cVCNADXAsyncSockClient _m_rtSocket;
		/// <summary>
		/// The same array object is handed out by ReceivedEvent, so readers see updates in place.
		/// </summary>
		private System.Array m_vReceivedEvent;           // 受信したイベント(eReceivedEventIndexを使うこと)

		// 非同期ソケットクライアントの参照
		private cVCNADXAsyncSockClient m_rtSocket
		{
			get { return _m_rtSocket; }
			// Handlers are removed from the old client before the new one is stored, so swapping
			// or nulling the client never leaves this object subscribed to two clients. The setter
			// locks this instance while it runs.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (_m_rtSocket != null)
				{
					_m_rtSocket.SocketClose -= m_rtSocket_SocketClose;
					_m_rtSocket.SocketConnect -= m_rtSocket_SocketConnect;
					_m_rtSocket.DataArrival -= m_rtSocket_DataArrival;
					_m_rtSocket.SocketError -= m_rtSocket_SocketError;
					_m_rtSocket.SendComplete -= m_rtSocket_SendComplete;
				}
				_m_rtSocket = value;
				if (_m_rtSocket != null)
				{
					_m_rtSocket.SocketClose += m_rtSocket_SocketClose;
					_m_rtSocket.SocketConnect += m_rtSocket_SocketConnect;
					_m_rtSocket.DataArrival += m_rtSocket_DataArrival;
					_m_rtSocket.SocketError += m_rtSocket_SocketError;
					_m_rtSocket.SendComplete += m_rtSocket_SendComplete;
				}
			}
		}
		
		// イベント受信状態
		private enum eEventReceptionStatus
		{
			/// <summary>
			/// The state field starts at 0, which is none of these values, so before the first
			/// connect every arriving chunk falls to DataArrival's discard branch.
			/// </summary>
			EventReception_Waiting = 1,
			EventReception_Receiving = 2,
			EventReception_Completed = 3
		}
		
		// 受信したイベントのインデックス
		public enum eReceivedEventIndex
		{
			/// <summary>
			/// Values match the array's lower bound of 1, so each member is a direct index into
			/// m_vReceivedEvent.
			/// </summary>
			RecdEventIndex_EventID = 1,
			RecdEventIndex_PrmSize = 2,
			RecdEventIndex_Prm = 3
		}
		
		public cVCNADXEventSocket()
		{
			// Lower bound 1 and length 3 give indices 1, 2 and 3, lining up with
			// eReceivedEventIndex.
			m_vReceivedEvent = Array.CreateInstance(typeof(object), new int[] { 3 }, new int[] { 1 });

			// Assigning null through the property attaches no handlers; PostInitialize supplies
			// the real client.
			m_rtSocket = null;
			m_bConnectionRefused = false;
			m_bConnected = false;
		}
		
		public bool Connected 
		{
			get { return m_bConnected; }
		}
		
		public object ReceivedEvent
		{
			get { return m_vReceivedEvent; }
		}
		
		// ----------------  初期化/終了 ---------------- 

		public void PostInitialize(ref cVCNADXAsyncSockClient in_rtSocket)
		{
			// Only the client reference is used; the ref argument is not written back.
			m_rtSocket = in_rtSocket;
		}
		
		public void Preterminate()
		{
			// Nulling through the setter unsubscribes every handler from the old client without
			// closing it.
			m_rtSocket = null;
		}
		
		// ---------------- データ通信制御 ---------------- 
		// 接続
		public void OpenConnection()
		{
			// If Connect throws, the wait is skipped and the exception swallowed, leaving
			// Connected false for the proxy to detect.
			try
			{
				m_rtSocket.Connect();
				WaitConnected();
				Debug.Print("[EventSocket] connect connection");
			}
			catch (Exception exc)
			{
				ProjectData.SetProjectError(exc);
				Exception e = exc;
				Debug.Assert(false, e.Message);
				ProjectData.ClearProjectError();
			}
		}
		
		// 切断
		public void CloseConnection()
		{
			// 接続していなければ何もしない
			if (!m_bConnected) return;

			// m_bConnected is cleared only when Close returns normally; a throwing Close leaves it
			// true.
			Debug.Print("[EventSocket] close connection");
			try
			{
				m_rtSocket.Close();
				m_bConnected = false;
			}
			catch (Exception exc)
			{
				ProjectData.SetProjectError(exc);
				Exception e = exc;
                Debug.Assert(false, e.Message);
				ProjectData.ClearProjectError();
			}
		}
		
		// 受信したイベント情報をクリアー
		public void ClearReceivedEventInfo()
		{
			try
			{
				eReceivedEventIndex argIndex = eReceivedEventIndex.RecdEventIndex_EventID;
				// With all three slots null, a reader converting the ID with Convert.ToInt32 sees
				// 0 until a new header arrives.
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
				argIndex = eReceivedEventIndex.RecdEventIndex_PrmSize;
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
				argIndex = eReceivedEventIndex.RecdEventIndex_Prm;
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
			}
			catch (Exception exc)
			{
				ProjectData.SetProjectError(exc);
				Exception e = exc;
				Debug.Assert(false, e.Message);
				ProjectData.ClearProjectError();
			}
		}
		
		// 切断イベント
		private void m_rtSocket_SocketClose(object sender, EventArgs e)
		{
			try
			{
				Debug.Print("[EventSocket] receive event <m_rtSocket_Close>");
				// Clearing the flag here ends WaitClosed and any ReceiveFinishExecuteVCR loop that
				// polls Connected.
				m_rtSocket.Close();
				m_bConnected = false;
			}
			catch (Exception exc)
			{
				ProjectData.SetProjectError(exc);
				Exception ex = exc;
				Debug.Assert(false, ex.Message);
				ProjectData.ClearProjectError();
			}
		}
		
		// 接続イベント
		private void m_rtSocket_SocketConnect(object sender, EventArgs e)
		{
			System.Diagnostics.Debug.Print("[EventSocket] receive event <m_rtSocket_Connect>");
			m_bConnected = true;
			// Every new connection restarts parsing at the header, dropping any half-read event
			// state.
			m_eEventReception = eEventReceptionStatus.EventReception_Waiting;
		}
		
		// データ受信イベント
		private void m_rtSocket_DataArrival(object sender, ReceivedDataEventArgs e)
		{
			Debug.Print("[EventSocket] receive event <m_rtSocket_DataArrival>");

			// 受信したデータを蓄積するためのキューを受信開始前にクリア
			eReceivedEventIndex argIndex = eReceivedEventIndex.RecdEventIndex_EventID;
			// Clearing on each arrival that does not continue an event means a reader only sees
			// fields from the current event, never leftovers from an earlier one.
			if (m_eEventReception != eEventReceptionStatus.EventReception_Receiving)
			{
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
				argIndex = eReceivedEventIndex.RecdEventIndex_PrmSize;
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
				argIndex = eReceivedEventIndex.RecdEventIndex_Prm;
				NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, null }, null);
			}

			string bsDiscard = "";

			// ※受信データの送られ方
			// データがあるとき(ヘッダー受信時の情報量が8バイトのとき)は、
			//       (1)実データ受信時×1回						得肢は４バイト固定
			// データがないとき(イベント受信時の情報量が4バイトのとき)は、
			//       (1)受信データなしの通知を受ける

			// 受信したバイト数を、32ビット単位に読みとり数に変換
			int lReadNum = (int)Math.Round(e.BytesTotal / 4d);
			
			// One pass per 32-bit word. Math.Round uses banker's rounding, so 12 bytes give 3
			// passes and 6 or 10 bytes give 2. For 12 bytes while Waiting with header size 4, pass
			// 1 reads the header and moves to Receiving, pass 2 reads the parameter and moves to
			// Completed, and pass 3 takes the discard branch.
			int lLoopCount = lReadNum;
			int lIndex;
			var loopTo = lLoopCount;
			for (lIndex = 1; lIndex <= loopTo; lIndex++)
			{
				// 受信ステータスによる分岐
				switch (m_eEventReception)
				{
						
					// 受信待ち
					case eEventReceptionStatus.EventReception_Waiting:
						// イベントヘッダー受信
						ReceiveEventHeader();
						// The header reader returns without changing state if fewer than 8 bytes
						// are buffered, so a later pass or arrival retries it.
						break;
						
					// 受信中
					case eEventReceptionStatus.EventReception_Receiving:
						// イベント内容受信
						ReceiveEventParameter();
						break;
						
					// 完了
					default:
						// 上記以外の受信状態の時は受信済みのデータを破棄
						if (m_rtSocket.BytesReceived > 0)
						{
							// Reached while Completed or in the initial 0 state. Whatever is
							// buffered is read as a string and dropped, so it is not parsed as a
							// later header.
							Debug.Assert(false, "");
							object tVar = bsDiscard;

							m_rtSocket.GetData(ref tVar, eGetDataType.vbString);
							bsDiscard = Conversions.ToString(tVar);
						
						}
						
						break;
				}
			}
			
			// 受信完了していたら、確認応答を送る
			if (m_eEventReception == eEventReceptionStatus.EventReception_Completed) SendAck();
		}
		
		// エラー
		private void m_rtSocket_SocketError(object sender, ErrorEventArgs e)
		{
			
			Debug.Print("[EventSocket] receive event <m_rtSocket_Error>");
			Debug.Print("[EventSocket] error code = {" + System.Convert.ToInt32((int)e.SocketError).ToString() + "}");
			
			switch (e.SocketError)
			{
					// 接続先が存在しない
				case SocketError.ConnectionRefused:
					Debug.Print("[EventSocket] !!!ERROR!!! ConnectionRefused");
					// These three cases only end WaitConnected; none of them changes m_bConnected.
					m_bConnectionRefused = true;
					break;
					
				// 接続先との応答が存在しない
				case SocketError.TimedOut:
					Debug.Print("[EventSocket] !!!ERROR!!! Timedout");
					m_bConnectionRefused = true;
					break;
					
				// ネットワークに接続されていない等
				case SocketError.AddressNotAvailable:
					Debug.Print("[EventSocket] !!!ERROR!!! AddressNotAvailable");
					m_bConnectionRefused = true;
					break;
					
				// 接続後強制的に切断された
				case SocketError.ConnectionAborted:
					Debug.Print("[CmdSocket] !!!ERROR!!! ConnectAborted");
					// An abort after connecting closes the client through CloseConnection, which
					// also clears m_bConnected.
					CloseConnection();
					break;

				// その他のエラー(接続前なら待ちを終わらせる)
				default:
					// After connecting, other errors are only logged; before it, they end the
					// connect wait.
					if (!m_bConnected) m_bConnectionRefused = true;
					break;
			}
		}

		// 送信完了イベント
		private void m_rtSocket_SendComplete(object sender, EventArgs e)
		{
			Debug.Print("[EventSocket] receive event <m_rtSocket_SendComplete>");
		}

		/// <summary>
		/// Does not time out; it returns only after a connect or an error that sets the refused flag,
		/// and then resets the refused flag for the next attempt.
		/// </summary>
		private void WaitConnected()
		{
			Debug.Print("[EventSocket] wait connected");
			while (true)
			{
				// 接続完了した or 接続が拒否された ならば待ち終わる
				if (m_bConnected || m_bConnectionRefused)
				{
					break;
				}
				
				Application.DoEvents();
			}
			
			m_bConnectionRefused = false;
		}
		
		private void WaitClosed()
		{
			// No timeout: it ends only once CloseConnection or the close handler clears
			// m_bConnected, with window messages pumped between checks.
			Debug.Print("[EventSocket] wait closed");
			while (true)
			{
				// 切断完了した ならば待ち終わる
				if (!m_bConnected)
				{
					break;
				}
				Application.DoEvents();
			}
		}

		/// <summary>
		/// The connect handler sets it to Waiting, and the header and parameter readers advance it
		/// to Receiving and Completed.
		/// </summary>
		private eEventReceptionStatus m_eEventReception;
		
		// イベントヘッダー受信
		private void ReceiveEventHeader()
		{
			int lBytesRead;
			eReceivedEventIndex argIndex;
			int lTmp = default;
			
			if (!(m_eEventReception == eEventReceptionStatus.EventReception_Waiting))
			{
				Debug.Assert(false, "");
				return;
			}
			
			// 受信したバイト数を取得
			lBytesRead = m_rtSocket.BytesReceived; // 8バイト分くる
			// With fewer than 8 bytes buffered, nothing is consumed and the header is left for a
			// later pass.
			if (lBytesRead < 8)
			{
				Debug.Assert(false, "");
				return;
			}
			
			// 受信バッファーからデータを取得
			argIndex = eReceivedEventIndex.RecdEventIndex_EventID;
			{
				cVCNADXAsyncSockClient withBlock = m_rtSocket;
				object tVar = lTmp;
				// Each GetData with vbInteger takes the next integer from the client's buffer. The
				// first becomes the event ID and the second the parameter size, which lTmp still
				// holds afterwards.
				withBlock.GetData(ref tVar, eGetDataType.vbInteger);
				lTmp =Conversions.ToInteger(tVar);
			}
			NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, lTmp }, null);
			argIndex = eReceivedEventIndex.RecdEventIndex_PrmSize;
			{
				cVCNADXAsyncSockClient withBlock1 = m_rtSocket;
				object tVar1 = lTmp;
				withBlock1.GetData(ref tVar1, eGetDataType.vbInteger);
				lTmp =Conversions.ToInteger(tVar1);
			}
			NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, lTmp }, null);

			// ※受信データの送られ方
			// データがあるとき(ヘッダー受信時の情報量が8バイトのとき)は、
			//       (1)実データ受信時×1回						得肢は４バイト固定
			// データがないとき(イベント受信時の情報量が4バイトのとき)は、
			//       (1)受信データなしの通知を受ける

			Debug.Assert((lTmp == 0 | lTmp == 4), "");

			Debug.Print("[EventSocket] Event Header received as ID 0x" + Strings.Format(Conversion.Hex(RuntimeHelpers.GetObjectValue(NewLateBinding.LateIndexGet(m_vReceivedEvent, new object[] { 1 }, null))), "0000") + ", Size " + Conversions.ToString(NewLateBinding.LateIndexGet(m_vReceivedEvent, new object[] { 2 }, null)));

			// もしイベントパラメータがない状態だったら、受信完了とする。
			// （本来はRecdEventIndex_PrmSize = 0 を待つべき。）(暫定対策)
			if (lTmp == 0)
			{
				// Any non-zero size, not only 4, moves to Receiving. A size of 0 completes the
				// event with the parameter slot still null.
				m_eEventReception = eEventReceptionStatus.EventReception_Completed;
			}
			else
			{
				m_eEventReception = eEventReceptionStatus.EventReception_Receiving;
			}
		}
		
		// イベントパラメータ受信
		private void ReceiveEventParameter()
		{
			int lBytesRead;
			eReceivedEventIndex argIndex;
			int lTmp = default;
            string bsTmp;
            object tVar;

			if (!(m_eEventReception == eEventReceptionStatus.EventReception_Receiving))
			{
				Debug.Assert(false, "");
				return;
			}

            // 受信したバイト数を取得(32ビット数値だけ）
            // ※受信データの送られ方
            // データがあるとき(ヘッダー受信時の情報量が8バイトのとき)は、
            //       (1)実データ受信時×1回						得肢は４バイト固定
            // データがないとき(イベント受信時の情報量が4バイトのとき)は、
            //       (1)受信データなしの通知を受ける
			lBytesRead = m_rtSocket.BytesReceived;
            // With fewer than 4 bytes buffered, the state stays at Receiving, so the parameter is
            // read on a later pass or arrival.
            if (lBytesRead < 4) return;

			argIndex = eReceivedEventIndex.RecdEventIndex_Prm;
			{
				cVCNADXAsyncSockClient withBlock1 =  m_rtSocket;
				tVar = lTmp;
				withBlock1.GetData(ref tVar, eGetDataType.vbInteger);
				lTmp =Conversions.ToInteger(tVar);
			}
			NewLateBinding.LateIndexSet(m_vReceivedEvent, new object[] { argIndex, lTmp }, null);

            Debug.Print("[EventSocket] Event Parameter received as " + Conversions.ToString(NewLateBinding.LateIndexGet(m_vReceivedEvent, new object[] { 3 }, null)));

            bsTmp = "";
            
			// Bytes beyond the parameter word are read as a string and thrown away, so they are
			// not taken as the next header.
			if (lBytesRead > 4)
			{
				Debug.Assert(false, "");
				var withBlock2 = m_rtSocket;
				tVar = bsTmp;
				withBlock2.GetData(ref tVar, eGetDataType.vbString);
				bsTmp = Conversions.ToString(tVar);
			}

            // Completed makes DataArrival call SendAck after its loop and routes further chunks to
            // the discard branch.
            m_eEventReception = eEventReceptionStatus.EventReception_Completed;
        }
	}

}

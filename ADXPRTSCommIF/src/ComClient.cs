/*
 * Wraps a remoting proxy to a per-driver server reached over IPC and exposes it through
 * IComAccess, while also publishing itself on its own IPC channel so the server can call back with
 * notifications. Connect builds the server URL and calls the server's Connect. It uses the
 * returned number to name and register a local channel, marshals this instance, subscribes to the
 * server's NotifyEvent and sponsors its own lease. Data calls then forward to the stored proxy,
 * and callbacks arriving in M_iComServer_NotifyEvent are passed on asynchronously to local
 * subscribers. DiscardComServer undoes the setup and is shared by Disconnect, Dispose, the
 * finalizer and a ServerTerm notification.
 */
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;

namespace ADXPRTSCommIF
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets the server hold a reference back to this instance:
    /// when the handler is added to the server's NotifyEvent, the delegate's target travels as a
    /// remote reference over the channel registered in Connect. Server notifications then run here
    /// as remote calls rather than on a copy.
    /// </summary>
    [Serializable]
    public class ComClient : MarshalByRefObject, IComAccess
    {
        private const int k_mutexTimeOut = 20000;

        /// <summary>
        /// Proxy to the server object, null until Connect succeeds and null again after
        /// DiscardComServer. Every forwarding method dereferences it without a check.
        /// </summary>
        private IComAccess m_iComServer;

        /// <summary>
        /// Result of marshaling this instance in Connect. DiscardComServer treats a non-null value
        /// as the sign that this instance is still published and must be disconnected.
        /// </summary>
        private ObjRef m_objRef;

        /// <summary>
        /// Lease of this instance, read after marshaling and kept so that the sponsor can be
        /// unregistered from it during teardown.
        /// </summary>
        private ILease m_myLease;

        /// <summary>
        /// Sponsor registered on m_myLease. DiscardComServer unregisters and clears the pair only
        /// when both are set.
        /// </summary>
        private ClientSponsor m_mySponsor;

        /// <summary>
        /// Name of the local IPC channel, built in Connect from the driver name, the client URI
        /// constant and the server's Connect result. DiscardComServer looks up and unregisters the
        /// channel by this same name.
        /// </summary>
        private string m_myChannelName = string.Empty;

        //-------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //-------------------------------------------------------------------
        public ComClient()
        {
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// デストラクタ
        /// </summary>
        //-------------------------------------------------------------------
        ~ComClient()
        {
            ((IDisposable)this).Dispose();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// リモートオブジェクトにライフタイムのサービスを登録する
        /// </summary>
        /// <returns>
        /// Leaseオブジェクトのinvisibleによって返される戻り値。
        /// 基本クラスの既定値。
        /// </returns>
        //-------------------------------------------------------------------
        public override object InitializeLifetimeService()
        {
            // Lease properties can only be changed while the lease is still in the Initial state,
            // which is why they are set only on the first call; later calls return the existing
            // lease untouched.
            ILease lease = (ILease)base.InitializeLifetimeService();

            // The lease starts at ten minutes, and each incoming call extends it to at least ten
            // minutes. When the lease runs out, a sponsor gets 1 ms to answer a renewal request
            // before the instance may be dropped.
            if (lease.CurrentState == LeaseState.Initial)
            {
                // リモートオブジェクトの初期ライフタイム(寿命)
                lease.InitialLeaseTime = TimeSpan.FromMinutes(10.0);

                // リモートオブジェクトのリース作成時間
                lease.RenewOnCallTime = TimeSpan.FromMinutes(10.0);

                // リモートオブジェクト呼び出しのタイムアウト時間
                lease.SponsorshipTimeout = TimeSpan.FromMilliseconds(1.0);
            }

            // Returning the lease rather than null keeps this instance under lease-based lifetime,
            // so it is released once the lease expires unsponsored.
            return lease;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSからのイベント通知処理
        /// </summary>
        /// <param name="in_sender">送信者名</param>
        /// <param name="in_eventType">イベントの種類</param>
        /// <param name="in_obj">イベント要因の任意の値</param>
        //-------------------------------------------------------------------
        public void M_iComServer_NotifyEvent(string in_sender, ComNotifyEventType in_eventType, object in_obj)
        {
            // Runs as a remote callback from the server. A ServerTerm notification, or its alias
            // Disposing, first tears the connection down. Then every notification, that one
            // included, goes to each local subscriber on its own asynchronous invocation, so the
            // server's call returns without waiting on subscribers. With no subscribers the null
            // event becomes an empty array and nothing is invoked.
            ComNotifyEventType eventType = in_eventType;
            object obj = in_obj;

            // Teardown comes before forwarding, so subscribers already see the proxy cleared: any
            // IComAccess call they make through this instance from their handler finds
            // m_iComServer null. The teardown result is ignored here.
            if (in_eventType == ComNotifyEventType.ServerTerm)
            {
                // サーバー終了通知を受けたら、ADXP-RTS終了処理呼出し
                DiscardComServer();
            }

            // 各ADXP-RTSのイベント通知処理を呼出し
            foreach (NotifyEventHandler handler in NotifyEvent?.GetInvocationList() ?? new Delegate[0])
            {
                // Each handler is started separately, so one subscriber's exception does not stop
                // the others. The handler itself is passed as the state object so that the
                // completion callback can call EndInvoke on the same delegate that was begun.
                handler.BeginInvoke(in_sender, eventType, obj, ar =>
                {
                    // EndInvoke rethrows whatever the subscriber threw. It is discarded here so
                    // that it does not escape the completion callback, and the sender never learns
                    // of subscriber failures.
                    try
                    {
                        ((NotifyEventHandler)ar.AsyncState).EndInvoke(ar);
                    }
                    catch (Exception)
                    {
                        // NOP
                    }
                }, handler);
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSの終了処理をする
        /// </summary>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        private int DiscardComServer()
        {
            // リモートオブジェクトのリース部分設定
            try
            {
                // Tears down in three stages: first the lease sponsor, then the server
                // subscription and proxy, then this instance's publication and the local channel.
                // It returns -1 as soon as a stage throws, leaving the later stages undone, and 0
                // only when all three ran. Each stage checks its fields for null first, so a
                // repeat call after a full teardown only repeats the channel lookup and returns 0.
                if ((m_myLease != null) && (m_mySponsor != null))
                {
                    // 登録した時刻のリース部分設定解除
                    m_myLease.Unregister(m_mySponsor);
                    // Both fields are cleared only after Unregister succeeds. If it throws, both
                    // stay set and a later call retries the unregistration.
                    m_mySponsor = null;

                    // リモートオブジェクトのリース部分設定子オブジェクト削除
                    m_myLease = null;
                }
            }
            catch (Exception)
            {
                return -1;
            }

            try
            {
                if (m_iComServer != null)
                {
                    try
                    {
                        // Unsubscribing before Disconnect stops further callbacks into this
                        // instance while the rest of the teardown runs. Removing the handler is
                        // itself a remote call and can fail when the server is gone, which is why
                        // it sits inside the inner catch.
                        m_iComServer.NotifyEvent -= M_iComServer_NotifyEvent;

                        // Ends this client's session on the server. Its result is not checked, and
                        // an exception from it or from the unsubscribe is swallowed so that
                        // teardown continues.
                        m_iComServer.Disconnect();
                    }
                    catch (Exception)
                    {
                        // NOP
                    }
                    finally
                    {
                        // The proxy is dropped whether or not the server answered, so after this
                        // stage the forwarding methods always see null.
                        m_iComServer = null;
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }

            // リモートオブジェクトの登録解除とサーバークラスの登録解除
            try
            {
                if (m_objRef != null)
                {
                    RemotingServices.Unmarshal(m_objRef);
                    // Disconnecting this instance stops it from receiving remote calls, so no
                    // callback can arrive once teardown finishes. The saved reference is then
                    // cleared, so a repeat call skips this block.
                    RemotingServices.Disconnect(this);
                    m_objRef = null;
                }

                // The channel is found by the name saved in Connect. If Connect never registered
                // one, or it was already removed, the lookup returns null and nothing is
                // unregistered.
                IChannel channel = ChannelServices.GetChannel(m_myChannelName);

                if (channel != null)
                {
                    ChannelServices.UnregisterChannel(channel);
                }
            }
            catch (Exception)
            {
                return -1;
            }

            // Forces a full collection after teardown. It blocks the calling thread for the length
            // of the collection, and this includes the finalizer path.
            GC.Collect();

            return 0;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSのイベント通知を定義する
        /// </summary>
        //-------------------------------------------------------------------
        public event NotifyEventHandler NotifyEvent;

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXPRTSとの接続をする
        /// </summary>
        /// <param name="driverName">ドライバ名（通信モジュール名）</param>
        /// <returns>
        /// 0より小さい:エラー
        ///   0以上 :通知 ID (ID の指定がないユーザは、戻り値を 0 以上で使用できません)
        /// </returns>
        //-------------------------------------------------------------------
        int IComAccess.Connect(string driverName)
        {
            // Works in three stages: obtain and connect the server proxy, register the local
            // callback channel and publish this instance, then sponsor this instance's lease. Only
            // the first two stages can fail the call, and a failure in the lease stage is ignored.
            // On success the method returns 0, not the server's Connect result, which serves only
            // to make the channel name distinct.
            int ret = -1;

            // リモートオブジェクトの取得
            try
            {
                // A second Connect on an already connected instance returns 0 at once, without
                // comparing driver names, so switching to another driver needs a Disconnect first.
                if (m_iComServer == null)
                {
                    string serverUrl = "ipc://" + driverName + "/" + driverName + ComInfo.k_objUri;

                    // GetObject only builds a proxy and does not contact the server, so an absent
                    // server first shows up as an exception from the Connect call below, caught by
                    // the handler that clears the proxy.
                    m_iComServer = (IComAccess)Activator.GetObject(typeof(IComAccess), serverUrl);

                    // ADXP-RTSとの接続処理
                    ret = m_iComServer.Connect(driverName);
                    // A negative server result is a refusal. The proxy is dropped so that the next
                    // Connect starts over, and no channel or lease exists yet that would need
                    // cleaning up.
                    if (ret < 0)
                    {
                        m_iComServer = null;
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                // Cleared here too, so a failed first stage leaves the instance as if Connect had
                // never been called.
                m_iComServer = null;
                return -1;
            }

            // リモートオブジェクトの登録
            try
            {
                // The server's result is appended so that clients of the same driver get distinct
                // channel names. Example: driverName "Drv" with server result 3 gives
                // "DrvComClient3". The name is stored before registration so that DiscardComServer
                // can find the channel even when a later step throws.
                m_myChannelName = driverName + ComInfo.k_objUriClient + ret.ToString();

                // When a channel of this name is already registered, registration, marshaling and
                // the event subscription are all skipped, yet Connect still goes on to report
                // success.
                if (ChannelServices.GetChannel(m_myChannelName) == null)
                {
                    Hashtable ht = new Hashtable();

                    // The channel name doubles as the IPC port name, so this process listens on a
                    // port named after the driver and the server's result. The Low filter level
                    // limits which types the server-side formatter will deserialize from incoming
                    // callback messages.
                    ht["name"] = m_myChannelName;
                    ht["portName"] = m_myChannelName;
                    ht["typeFilterLevel"] = "Low";
                    // The formatters take only their own properties (Mono refuses the channel's name and portName).
                    Hashtable formatterProps = new Hashtable();
                    formatterProps["typeFilterLevel"] = ht["typeFilterLevel"];
                    // The client-side formatter serializes the calls this process makes through
                    // this channel, using default settings. The server-side formatter decodes the
                    // notifications that the server sends back.
                    BinaryClientFormatterSinkProvider formatUpper = new BinaryClientFormatterSinkProvider();
                    BinaryServerFormatterSinkProvider formatDowner = new BinaryServerFormatterSinkProvider(formatterProps, null);
                    // The second argument, false, registers the channel without the channel
                    // security option.
                    ChannelServices.RegisterChannel(new IpcChannel(ht, formatUpper, formatDowner), false);

                    try
                    {
                        // This instance is published under the driver name plus ComClient, without
                        // the numeric suffix, and the reference is kept for DiscardComServer.
                        // Subscription follows marshaling, so the delegate handed to the server
                        // points at an already published object. An exception from either step is
                        // swallowed, so Connect can still return 0 with no callbacks wired.
                        m_objRef = RemotingServices.Marshal(this, driverName + ComInfo.k_objUriClient, typeof(ComClient));
                        m_iComServer.NotifyEvent += M_iComServer_NotifyEvent;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while registering the channel undoes the proxy and whatever was
                // registered so far before -1 is reported.
                DiscardComServer();
                return -1;
            }

            // リモートオブジェクトのリース部分設定
            try
            {
                // Lease and sponsor are set up only once per connection, because DiscardComServer
                // clears the lease field again on teardown.
                if (m_myLease == null)
                {
                    // Returns the lease configured in InitializeLifetimeService above. The sponsor
                    // is registered on it so that the lease can be renewed while the client stays
                    // connected. The null guard covers an instance that has no lease, and in that
                    // case the sponsor is created but never registered.
                    m_myLease = (ILease)GetLifetimeService();
                    m_mySponsor = new ClientSponsor();

                    if (m_myLease != null)
                    {
                        m_myLease.Register(m_mySponsor);
                    }
                }
            }
            catch (Exception)
            {
                // NOP
            }

            // Reaching this point means the proxy and channel stages did not throw. The server's
            // own Connect result is not passed on.
            return 0;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// ADXP-RTSとの接続を解除する
        /// </summary>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.Disconnect()
        {
            // Performs the same teardown as Dispose and a ServerTerm notification. A negative
            // result means one of its stages threw and left later stages undone.
            return DiscardComServer();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 変数名リストを取得する
        /// </summary>
        /// <param name="pattern">取得したい変数名(* ワイルドカード可)</param>
        /// <param name="out_fullPathArray">取得した変数名</param>
        /// <returns>成功：変数名の数 失敗：-1</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetVariableNames(string pattern, out string[] out_fullPathArray)
        {
            // Like every forwarding member below, this calls the proxy directly with no null
            // check, so it needs a prior successful Connect. Once Disconnect, Dispose or a
            // ServerTerm notification has cleared the proxy, the call throws
            // NullReferenceException instead of returning a status.
            return m_iComServer.GetVariableNames(pattern, out out_fullPathArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal変数の値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSignal(string[] fullPathArray, out double[] out_valueArray)
        {
            // The out array is filled by the server and sent back over the channel. A transport
            // failure surfaces here as an exception, not as a negative return.
            return m_iComServer.GetSignal(fullPathArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetParam(string[] fullPathArray, out double[] out_valueArray)
        {
            return m_iComServer.GetParam(fullPathArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を設定する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.SetParam(string[] fullPathArray, double[] valueArray)
        {
            // Values pair with paths by position. Both arrays are passed through unchanged, so any
            // length check is left to the server.
            return m_iComServer.SetParam(fullPathArray, valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal変数の値を取得する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSignal(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            // The index overloads work with the server's variable indexes instead of names, and
            // GetSignalNameByIndex below gives the name for such an index.
            return m_iComServer.GetSignal(fullPathIdxArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を取得する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetParam(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            return m_iComServer.GetParam(fullPathIdxArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Param変数の値を設定する
        /// </summary>
        /// <param name="fullPathIdxArray">フルパスインデックス番号配列</param>
        /// <param name="valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.SetParam(int[] fullPathIdxArray, double[] valueArray)
        {
            return m_iComServer.SetParam(fullPathIdxArray, valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時取得する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <param name="out_fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSignalByMSS(string mssFilePath, out string[] out_fullPathArray, out double[] out_valueArray)
        {
            // Both out arrays are produced by the server from the file named here; the client
            // itself never opens the file.
            return m_iComServer.GetSignalByMSS(mssFilePath, out out_fullPathArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時取得する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <param name="out_fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetParamByMSS(string mssFilePath, out string[] out_fullPathArray, out double[] out_valueArray)
        {
            return m_iComServer.GetParamByMSS(mssFilePath, out out_fullPathArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 同時設定する機能
        /// </summary>
        /// <param name="mssFilePath">MSSファイルのパス</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.SetParamByMSS(string mssFilePath)
        {
            return m_iComServer.SetParamByMSS(mssFilePath);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// システムパラメータ取得
        /// </summary>
        /// <param name="paramNameArray">取得対象パラメータ名配列</param>
        /// <param name="out_valueArray">取得されたパラメータ値配列</param>
        /// <returns>成功時：0
        ///          失敗時：0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSysParam(string[] paramNameArray, out double[] out_valueArray)
        {
            return m_iComServer.GetSysParam(paramNameArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// システムパラメータ設定
        /// </summary>
        /// <param name="paramNameArray">設定対象パラメータ名配列</param>
        /// <param name="valueArray">設定対象パラメータ値配列</param>
        /// <returns>成功時：0
        ///          失敗時：0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.SetSysParam(string[] paramNameArray, double[] valueArray)
        {
            return m_iComServer.SetSysParam(paramNameArray, valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Param変数に値を設定する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="stringValue">設定する文字列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int IComAccess.SetStringParam(string fullPathArray, string stringValue, int fullPathRowIndex, string encoding)
        {
            // The row index and encoding are interpreted only by the server. A null encoding is
            // forwarded as null.
            return m_iComServer.SetStringParam(fullPathArray, stringValue, fullPathRowIndex, encoding);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Param変数に値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <param name="stringValue">取得した文字列</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetStringParam(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            return m_iComServer.GetStringParam(fullPathArray, fullPathRowIndex, encoding, out stringValue);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 文字列Signal変数に値を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="fullPathRowIndex">フルパスの何行目か</param>
        /// <param name="encoding">エンコーディング(null指定で既定値)</param>
        /// <param name="stringValue">取得した文字列</param>
        /// <returns>成功:0以上 エラー:-1</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetStringSignal(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            return m_iComServer.GetStringSignal(fullPathArray, fullPathRowIndex, encoding, out stringValue);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログOpen処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.EnableDataLog(string[] dataLogNameArray)
        {
            // The data log calls carry only names and status codes. The client keeps no log state,
            // so every call reaches the server.
            return m_iComServer.EnableDataLog(dataLogNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログClose処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.DisableDataLog(string[] dataLogNameArray)
        {
            return m_iComServer.DisableDataLog(dataLogNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログをExcel立ち上げ後に再取り込みする
        /// </summary>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.ReEnableDataLog()
        {
            return m_iComServer.ReEnableDataLog();
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ開始処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.StartDataLog(string[] dataLogNameArray)
        {
            return m_iComServer.StartDataLog(dataLogNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ停止処理
        /// </summary>
        /// <param name="dataLogNameArray">
        /// データログファイル名配列
        /// </param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.StopDataLog(string[] dataLogNameArray)
        {
            return m_iComServer.StopDataLog(dataLogNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログ名リスト取得処理
        /// </summary>
        /// <param name="out_dataLogNameArray">データログ名配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetDataLogNameList(out string[] out_dataLogNameArray)
        {
            return m_iComServer.GetDataLogNameList(out out_dataLogNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログステータスリスト取得処理
        /// </summary>
        /// <param name="out_dataLogStatusArray">データログステータス配列</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetDataLogStatus(out int[] out_dataLogStatusArray)
        {
            return m_iComServer.GetDataLogStatus(out out_dataLogStatusArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログのファイル名変更処理
        /// </summary>
        /// <param name="dataLogNameArray">変更するデータログ名配列</param>
        /// <param name="newFileNameArray">新ファイル名配列</param>
        /// <returns>成功：0 失敗：0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.ChangeDataLogFileName(string[] dataLogNameArray, string[] newFileNameArray)
        {
            return m_iComServer.ChangeDataLogFileName(dataLogNameArray, newFileNameArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// データログSetup設定ファイル読込
        /// </summary>
        /// <param name="filePath">Setup設定ファイルパス</param>
        /// <returns>小なりゼロ失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.ImportDataLogSetupFile(string filePath)
        {
            return m_iComServer.ImportDataLogSetupFile(filePath);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 電源操作リレー設定インポート処理
        /// </summary>
        /// <param name="filePath">設定ファイルパス</param>
        /// <returns>成功:0 以外エラー名</returns>
        //-------------------------------------------------------------------
        int IComAccess.ImportRelayPanelRelaySetting(string filePath)
        {
            return m_iComServer.ImportRelayPanelRelaySetting(filePath);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 電源操作電源制御設定インポート処理
        /// </summary>
        /// <param name="filePath">設定ファイルパス</param>
        /// <returns>成功:0 以外エラー</returns>
        //-------------------------------------------------------------------
        int IComAccess.ImportRelayPanelPowerSetting(string filePath)
        {
            return m_iComServer.ImportRelayPanelPowerSetting(filePath);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Signalのインデックスから変数名取得処理
        /// </summary>
        /// <param name="index">Signal変数インデックス</param>
        /// <param name="name">取得した変数名</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSignalNameByIndex(int index, out string name)
        {
            return m_iComServer.GetSignalNameByIndex(index, out name);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Paramのインデックスから変数名取得処理
        /// </summary>
        /// <param name="index">Param変数インデックス</param>
        /// <param name="name">取得した変数名</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetParamNameByIndex(int index, out string name)
        {
            return m_iComServer.GetParamNameByIndex(index, out name);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableに変数を追加する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.AddMonitorVariable(string[] fullPathArray)
        {
            return m_iComServer.AddMonitorVariable(fullPathArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableから変数を削除する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.RemoveMonitorVariable(string[] fullPathArray)
        {
            return m_iComServer.RemoveMonitorVariable(fullPathArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// MonitorVariableの値を取得する処理
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="out_valueArray">値配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetMonitorVariable(string[] fullPathArray, out double[] out_valueArray)
        {
            return m_iComServer.GetMonitorVariable(fullPathArray, out out_valueArray);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// ドライバ稼働状態を取得する
        /// </summary>
        /// <param name="driverStatus">ドライバ稼働状態</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetDriverStatus(out int driverStatus)
        {
            // The status number is returned as the server reports it, with no translation on this
            // side.
            return m_iComServer.GetDriverStatus(out driverStatus);
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal/Param変数情報を取得する
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="settingInfos">取得した設定情報配列</param>
        /// <returns>成功:0 失敗:0以外</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSettingInfoClient(string[] fullPathArray, out SettingInfo[] settingInfos)
        {
            // settingInfos stays null on every failure path below, so callers must check the
            // return before using it.
            settingInfos = null;

            // Serverから取得する情報
            string[] name = null;
            string[] driverName = null;
            int[] type = null;
            string[] modelDataType = null;
            string[] dimension = null;
            string[] channelName = null;
            string[] customerName = null;
            string[] alias = null;
            string[] description = null;
            double[] highEU = null;
            double[] lowEU = null;
            bool[] limitActive = null;
            double[] highLimit = null;
            double[] highWarning = null;
            double[] lowWarning = null;
            double[] lowLimit = null;
            string[] unit = null;
            int[] precision = null;

            // Serverの処理をコールして、取得した制御データ情報を取得して、Dataclassの配列に格納
            int ret = m_iComServer.GetSettingInfoServer(fullPathArray, out name, out driverName, out type,
                out modelDataType, out dimension, out channelName, out customerName, out alias, out description,
                out highEU, out lowEU, out limitActive, out highLimit, out highWarning, out lowWarning, out lowLimit,
                out unit, out precision);

            List<SettingInfo> settingInfoList = new List<SettingInfo>();

            // All eighteen arrays must come back. If even one is missing, the result is -1 and the
            // server's own result is discarded.
            if (name == null || driverName == null || type == null || modelDataType == null || dimension == null ||
                channelName == null || customerName == null || alias == null || description == null || highEU == null ||
                lowEU == null || limitActive == null || highLimit == null || highWarning == null || lowWarning == null ||
                lowLimit == null || unit == null || precision == null)
            {
                return -1;
            }

            // Each array must hold one entry per requested path. Example: two paths with a unit
            // array of length 1 give -1 with no partial result.
            if (name.Length != fullPathArray.Length ||
                driverName.Length != fullPathArray.Length ||
                type.Length != fullPathArray.Length ||
                modelDataType.Length != fullPathArray.Length ||
                dimension.Length != fullPathArray.Length ||
                channelName.Length != fullPathArray.Length ||
                customerName.Length != fullPathArray.Length ||
                alias.Length != fullPathArray.Length ||
                description.Length != fullPathArray.Length ||
                highEU.Length != fullPathArray.Length ||
                lowEU.Length != fullPathArray.Length ||
                limitActive.Length != fullPathArray.Length ||
                highLimit.Length != fullPathArray.Length ||
                highWarning.Length != fullPathArray.Length ||
                lowWarning.Length != fullPathArray.Length ||
                lowLimit.Length != fullPathArray.Length ||
                unit.Length != fullPathArray.Length ||
                precision.Length != fullPathArray.Length)
            {
                return -1;
            }

            // Entries are matched by index, so the i-th SettingInfo describes fullPathArray[i].
            // The type travels as an int and is cast to Map.eRemoteType without a range check, so
            // an unknown number becomes an unnamed enum value.
            for (int i = 0; i < fullPathArray.Length; i++)
            {
                SettingInfo info = new SettingInfo
                {
                    Name = name[i],
                    DriverName = driverName[i],
                    Type = (Map.eRemoteType)type[i],
                    ModelDataType = modelDataType[i],
                    Dimensions = dimension[i],
                    ChannelName = channelName[i],
                    CustomerName = customerName[i],
                    Alias = alias[i],
                    Description = description[i],
                    HighEU = highEU[i],
                    LowEU = lowEU[i],
                    LimitActive = limitActive[i],
                    HighLimit = highLimit[i],
                    HighWarning = highWarning[i],
                    LowWarning = lowWarning[i],
                    LowLimit = lowLimit[i],
                    Unit = unit[i],
                    Precision = precision[i]
                };

                settingInfoList.Add(info);
            }

            settingInfos = settingInfoList.ToArray();

            // The server's result is returned as it is, so a nonzero server result can come with a
            // fully built settingInfos array.
            return ret;
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// Signal/Param変数情報を取得する（サーバー側の存在が必要なviewerに対するインターフェース）
        /// </summary>
        /// <param name="fullPathArray">フルパス配列</param>
        /// <param name="name">変数名</param>
        /// <param name="driverName">ドライバ名</param>
        /// <param name="type">変数種類</param>
        /// <param name="modelDataType">モデルのデータ型</param>
        /// <param name="dimension">モデルのデータ次元文字列</param>
        /// <param name="channelName">チャネル名</param>
        /// <param name="customerName">ユーザー設定名</param>
        /// <param name="alias">別名</param>
        /// <param name="description">概要</param>
        /// <param name="highEU">表示用換算上限値</param>
        /// <param name="lowEU">表示用換算下限値</param>
        /// <param name="limitActive">リミットの有効無効</param>
        /// <param name="highLimit">リミット値（上）</param>
        /// <param name="highWarning">警報値（上）</param>
        /// <param name="lowWarning">警報値（下）</param>
        /// <param name="lowLimit">リミット値（下）</param>
        /// <param name="unit">単位文字列</param>
        /// <param name="precision">表現桁数</param>
        /// <returns>成功:0 以外: 失敗</returns>
        //-------------------------------------------------------------------
        int IComAccess.GetSettingInfoServer(string[] fullPathArray,
                                            out string[] name,
                                            out string[] driverName,
                                            out int[] type,
                                            out string[] modelDataType,
                                            out string[] dimension,
                                            out string[] channelName,
                                            out string[] customerName,
                                            out string[] alias,
                                            out string[] description,
                                            out double[] highEU,
                                            out double[] lowEU,
                                            out bool[] limitActive,
                                            out double[] highLimit,
                                            out double[] highWarning,
                                            out double[] lowWarning,
                                            out double[] lowLimit,
                                            out string[] unit,
                                            out int[] precision)
        {
            // This instance is only a client, so it refuses the raw parallel-array form.
            // GetSettingInfoClient gets these arrays from the server's implementation and
            // assembles them into objects.
            throw new NotSupportedException("Server only");
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// 破棄する
        /// </summary>
        //-------------------------------------------------------------------
        void IDisposable.Dispose()
        {
            // Also reached from the finalizer, so teardown runs at collection time when the owner
            // never disposes. The result of DiscardComServer is dropped.
            DiscardComServer();
        }
    }
}

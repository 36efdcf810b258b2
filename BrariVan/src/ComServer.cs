/*
 * Publishes one object over a named IPC remoting channel so that client processes can reach the
 * main form's IComAccess operations, and relays the main form's notifications back to subscribed
 * clients. The constructor takes the channel name from the driver name in the main form's
 * configuration. It then subscribes to the main form's NotifyEvent, registers the channel, and
 * marshals this instance under that name plus "ComServer". Every client call is forwarded to the
 * same IComAccess method on the main form inside a lock on one shared object, so remote calls run
 * one at a time. Dispose first raises a Disposing notification, then tears down publication, the
 * channel and the event subscription.
 */
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Serialization.Formatters;
using ADXPRTSCommIF;
using System.ComponentModel;


namespace BrariVan
{
    /// <summary>
    /// Because the class derives from MarshalByRefObject, clients work with it through a remoting
    /// proxy. The lease override below keeps the published instance from expiring.
    /// </summary>
    [Serializable()]
    public class ComServer: MarshalByRefObject, IComAccess, IDisposable
    {
        //セマフォ
        private ISynchronizeInvoke m_snchronizingObject = null;

        /// <summary>
        /// Result of marshaling this instance. It stays null when a channel with this name was
        /// already registered in the process, because publication happens only inside that branch.
        /// </summary>
        private ObjRef m_objRef = null;
        /// <summary>
        /// The main form seen through the same interface this class exposes, so each remote call
        /// maps one to one onto a method with the same signature.
        /// </summary>
        private IComAccess m_iMainForm = null;   //MainFormのインターフェース
        /// <summary>
        /// Next id handed out by Connect. It starts at 0 and is only ever incremented; Disconnect
        /// leaves it unchanged.
        /// </summary>
        private int m_clientIdIndex;    //クライアントID

        /// <summary>
        /// Raised for every notification the main form sends, and once more with
        /// ComNotifyEventType.Disposing on teardown. Remote clients subscribe to it through the
        /// proxy.
        /// </summary>
        public event NotifyEventHandler NotifyEvent;


        //Channel名前
        private string m_myChannelName = "ADXPRTSComm1";


        #region イニシャライズ
        /// <summary>
        /// Reads appObj.ThreadMain.Config.DriverName, so that whole chain must be non-null when the
        /// constructor runs. A null there throws, and the catch below passes the exception to the
        /// caller.
        /// </summary>
        public ComServer(MainForm appObj)
        {
            try
            {
                m_iMainForm = appObj;
                // The channel name, the IPC port name and the object URI all derive from this
                // value. For example, a driver name "Drv1" gives port "Drv1" and object URI
                // "Drv1ComServer".
                m_myChannelName = appObj.ThreadMain.Config.DriverName;       //Channelはドライバ名で

                //イベントの登録
                m_iMainForm.NotifyEvent += new NotifyEventHandler(M_mainForm_NotifyEvent);

                //イベント用のデリゲートのセマフォ
                {
                    // The form is never shown. In this class it serves only as the object that all
                    // client calls lock on, and none of its ISynchronizeInvoke members are called
                    // here. CreateGraphics forces its window handle to be created.
                    System.Windows.Forms.Form form = new System.Windows.Forms.Form();
                    form.CreateGraphics();
                    m_snchronizingObject = form;
                }

                //ChannelServices.RegisteredChannelsからチャネルを取得する
                if (ChannelServices.GetChannel(m_myChannelName) == null)
                {
                    //チャネルの作成
                    //BinaryServerFormatterSinkProviderを作成
                    BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
                    //シリアル化&デシリアル化の制限指定。クライアント側もサーバ側と同じか、緩和した設定に合わせること。
                    serverProv.TypeFilterLevel = TypeFilterLevel.Full;
                    //IpcChannelを作成
                    IpcServerChannel IpcChannel = new IpcServerChannel(m_myChannelName, m_myChannelName, serverProv);
                    // TypeFilterLevel.Full above lets the server deserialize delegates and object
                    // references sent by clients, which subscribing to NotifyEvent remotely needs.
                    // The false argument registers the channel without its security setting. A
                    // second ComServer in the same process with the same driver name skips both
                    // registration and Marshal.
                    ChannelServices.RegisterChannel(IpcChannel, false);

                    //オブジェクトの公開
                    m_objRef = RemotingServices.Marshal(this, m_myChannelName + "ComServer", typeof(IComAccess));
                }
            }
            catch (Exception exc)
            {
                // Any failure in subscription, form creation or channel setup reaches the caller.
                // Nothing here unregisters a channel that was registered before the failure.
                throw exc;
            }
        }
        #endregion


        #region デストラクタ
        /// <summary>
        /// Passes true, so finalization runs the same teardown as an explicit Dispose, including
        /// raising the Disposing event. disposedValue makes it a no-op when Dispose already ran.
        /// </summary>
        ~ComServer()
        {
            Dispose(true);
        }
        #endregion


        #region リモートオブジェクトの無期限化
        /// <summary>
        /// Returning null gives the marshaled instance an unlimited lease, so the remoting lease
        /// manager never disconnects it while clients are idle.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }
        #endregion


        #region イベント処理
        /// <summary>
        /// Passes each main-form notification unchanged to this object's subscribers; with no
        /// subscribers the null-conditional skips the call. Subscribers run in turn on the thread
        /// that raised the main form's event, and an exception from one propagates back to that
        /// raiser.
        /// </summary>
        private void M_mainForm_NotifyEvent(string sender, ComNotifyEventType eventType, object obj)
        {
            NotifyEvent?.Invoke(sender, eventType, obj);
        }
        #endregion
        #region IComAccess(クライアントから実行可能な関数)


        /// <summary>
        /// Ids are handed out in call order under the lock: the first client gets 0, the next 1,
        /// and so on. The increment runs in the default unchecked context, so after int.MaxValue it
        /// wraps to int.MinValue.
        /// </summary>
        int IComAccess.Connect(string driverName)
        {
            int ret = 0;

            lock (m_snchronizingObject)
            {
                ret = m_clientIdIndex++;
                // The main form receives only a message string, for example "Connected from
                // client: 0". Its return value is discarded, so the caller always gets the id.
                m_iMainForm.Connect("Connected from client: " + ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns the main form's result, or 0 when no main form is held. No client id is
        /// involved, so Connect keeps counting up from where it was.
        /// </summary>
        int IComAccess.Disconnect()
        {
            lock (m_snchronizingObject)
            {
                int ret = 0;
                if (m_iMainForm != null)
                {
                    ret = m_iMainForm.Disconnect();
                }
                return ret;
            }
        }

        /// <summary>
        /// フルパス名称取得
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="fullPathArray"></param>
        /// <returns></returns>
        int IComAccess.GetVariableNames(string pattern, out string[] fullPathArray)
        {
            // As in every forwarding method below, the lock keeps this call from overlapping any
            // other client call, since remoting dispatches incoming calls on worker threads. The
            // result and the out array come straight from the main form.
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetVariableNames(pattern, out fullPathArray);
            }
        }

        /// <summary>
        /// シグナルの値取得
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetSignal(string[] fullPathArray, out double[] valueArray)
        {
            // The string-path and index overloads of GetSignal and GetParam share the same lock,
            // so a client mixing them still gets one call handled at a time.
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetSignal(fullPathArray, out valueArray);
            }
        }

        /// <summary>
        /// パラメータの値取得
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetParam(string[] fullPathArray, out double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetParam(fullPathArray, out valueArray);
            }
        }


        /// <summary>
        /// パラメータの値設定
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.SetParam(string[] fullPathArray, double[] valueArray)
        {
            // No length check on the two arrays happens here; both go to the main form as
            // received, and its return code goes back to the client unchanged.
            lock (m_snchronizingObject)
            {
                return m_iMainForm.SetParam(fullPathArray, valueArray);
            }
        }

        /// <summary>
        /// シグナルの値取得//Index版
        /// </summary>
        /// <param name="fullPathIdxArray"></param>
        /// <param name="out_valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetSignal(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetSignal(fullPathIdxArray, out out_valueArray);
            }
        }

        /// <summary>
        /// パラメータの値取得//Index版
        /// </summary>
        /// <param name="fullPathIdxArray"></param>
        /// <param name="out_valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetParam(int[] fullPathIdxArray, out double[] out_valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetParam(fullPathIdxArray, out out_valueArray);
            }
        }

        /// <summary>
        /// パラメータの値設定//Index版
        /// </summary>
        /// <param name="fullPathIdxArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.SetParam(int[] fullPathIdxArray, double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                // Index-based counterpart of the string-path SetParam above; the index and value
                // arrays pass through unchanged.
                return m_iMainForm.SetParam(fullPathIdxArray, valueArray);
            }
        }

        /// <summary>
        /// 内部パラメータ値取得
        /// </summary>
        /// <param name="paramNameArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetSysParam(string[] paramNameArray, out double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetSysParam(paramNameArray, out valueArray);
            }
        }

        /// <summary>
        /// 内部パラメータ値設定
        /// </summary>
        /// <param name="paramNameArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.SetSysParam(string[] paramNameArray, double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                // Same forwarding pattern as SetParam, but keyed by parameter names rather than
                // full paths.
                return m_iMainForm.SetSysParam(paramNameArray, valueArray);
            }
        }

        /// <summary>
        /// 指定したMSSファイルを用いてパラメータを設定
        /// </summary>
        /// <param name="mssFilePath"></param>
        /// <returns></returns>
        int IComAccess.SetParamByMSS(string mssFilePath)
        {
            lock (m_snchronizingObject)
            {
                // The file path string is passed exactly as the client sent it.
                return m_iMainForm.SetParamByMSS(mssFilePath);
            }
        }

        /// <summary>
        /// 指定したMSSファイルを用いてシグナルを取得
        /// </summary>
        /// <param name="mssFilePath"></param>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetSignalByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                // Both out arrays are filled by the main form in one call under the lock, so no
                // other client call runs between filling them.
                return m_iMainForm.GetSignalByMSS(mssFilePath, out fullPathArray, out valueArray);
            }
        }

        /// <summary>
        /// 指定したMSSファイルを用いてパラメータを取得
        /// </summary>
        /// <param name="mssFilePath"></param>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetParamByMSS(string mssFilePath, out string[] fullPathArray, out double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetParamByMSS(mssFilePath, out fullPathArray, out valueArray);
            }
        }

        /// <summary>
        /// 文字列型パラメータ値設定
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="stringValue"></param>
        /// <param name="fullPathRowIndex"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        int IComAccess.SetStringParam(string fullPathArray, string stringValue, int fullPathRowIndex, string encoding)
        {
            lock (m_snchronizingObject)
            {
                // fullPathArray here is a single string, not an array. It goes with the row index
                // and the encoding name to the main form unchanged.
                return m_iMainForm.SetStringParam(fullPathArray, stringValue, fullPathRowIndex, encoding);
            }
        }

        /// <summary>
        /// 文字列型パラメータ値取得
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="fullPathRowIndex"></param>
        /// <param name="encoding"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        int IComAccess.GetStringParam(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetStringParam(fullPathArray, fullPathRowIndex, encoding, out stringValue);
            }
        }

        /// <summary>
        /// 文字列型シグナル値取得
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="fullPathRowIndex"></param>
        /// <param name="encoding"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        int IComAccess.GetStringSignal(string fullPathArray, int fullPathRowIndex, string encoding, out string stringValue)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetStringSignal(fullPathArray, fullPathRowIndex, encoding, out stringValue);
            }
        }

        /// <summary>
        /// DataLogを有効化する
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <returns></returns>
        int IComAccess.EnableDataLog(string[] dataLogNameArray)
        {
            lock (m_snchronizingObject)
            {
                // The data log names are forwarded as given; the returned code is the main form's.
                return m_iMainForm.EnableDataLog(dataLogNameArray);
            }
        }

        /// <summary>
        /// DataLogを無効化する
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <returns></returns>
        int IComAccess.DisableDataLog(string[] dataLogNameArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.DisableDataLog(dataLogNameArray);
            }
        }

        /// <summary>
        /// DataLogを再有効化する
        /// </summary>
        /// <returns></returns>
        int IComAccess.ReEnableDataLog()
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.ReEnableDataLog();
            }
        }

        /// <summary>
        /// DataLoggingを開始（収録開始）する
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <returns></returns>
        int IComAccess.StartDataLog(string[] dataLogNameArray)
        {
            lock (m_snchronizingObject)
            {
                // Start and stop of data logging go through the same lock as the enable and
                // disable calls, so they cannot interleave between clients.
                return m_iMainForm.StartDataLog(dataLogNameArray);
            }
        }

        /// <summary>
        /// DataLoggingを停止（終了）する
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <returns></returns>
        int IComAccess.StopDataLog(string[] dataLogNameArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.StopDataLog(dataLogNameArray);
            }
        }

        /// <summary>
        /// Data Log Setup一覧取得
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <returns></returns>
        int IComAccess.GetDataLogNameList(out string[] dataLogNameArray)
        {
            lock (m_snchronizingObject)
            {
                // The out array comes straight from the main form.
                return m_iMainForm.GetDataLogNameList(out dataLogNameArray);
            }
        }

        /// <summary>
        /// Data Log収録状態取得
        /// </summary>
        /// <param name="dataLogStatusArray"></param>
        /// <returns></returns>
        int IComAccess.GetDataLogStatus(out int[] dataLogStatusArray)
        {
            lock (m_snchronizingObject)
            {
                // The status array is produced by the main form in the same locked call as its
                // return code.
                return m_iMainForm.GetDataLogStatus(out dataLogStatusArray);
            }
        }

        /// <summary>
        /// Data Logファイル名を変更する
        /// </summary>
        /// <param name="dataLogNameArray"></param>
        /// <param name="newFileNameArray"></param>
        /// <returns></returns>
        int IComAccess.ChangeDataLogFileName(string[] dataLogNameArray, string[] newFileNameArray)
        {
            lock (m_snchronizingObject)
            {
                // Both name arrays are forwarded together; no pairing or length check happens
                // here.
                return m_iMainForm.ChangeDataLogFileName(dataLogNameArray, newFileNameArray);
            }
        }

        /// <summary>
        /// 指定したファイルを用いてData LoggingのSetupを行う
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        int IComAccess.ImportDataLogSetupFile(string filePath)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.ImportDataLogSetupFile(filePath);
            }
        }

        /// <summary>
        /// 指定したファイルを用いてRelay PanelのRelayのSetupを行う
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        int IComAccess.ImportRelayPanelRelaySetting(string filePath)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.ImportRelayPanelRelaySetting(filePath);
            }
        }

        /// <summary>
        /// 指定したファイルを用いてRelay PanelのPowerのSetupを行う
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        int IComAccess.ImportRelayPanelPowerSetting(string filePath)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.ImportRelayPanelPowerSetting(filePath);
            }
        }

        /// <summary>
        /// SignalをIndexからNameに変換する（高速）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        int IComAccess.GetSignalNameByIndex(int index, out string name)
        {
            lock (m_snchronizingObject)
            {
                // Index-to-name lookup for signals; GetParamNameByIndex below does the same for
                // parameters under the same lock.
                return m_iMainForm.GetSignalNameByIndex(index, out name);
            }
        }

        /// <summary>
        /// ParameterをIndexからNameに変換する（高速）
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        int IComAccess.GetParamNameByIndex(int index, out string name)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetParamNameByIndex(index, out name);
            }
        }

        /// <summary>
        /// モニタリング変数を追加する
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <returns></returns>
        int IComAccess.AddMonitorVariable(string[] fullPathArray)
        {
            lock (m_snchronizingObject)
            {
                // AddMonitorVariable, RemoveMonitorVariable and GetMonitorVariable all take the
                // same lock, so a read never overlaps an add or remove made by another client.
                return m_iMainForm.AddMonitorVariable(fullPathArray);
            }
        }

        /// <summary>
        /// モニタリング変数を削除する
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <returns></returns>
        int IComAccess.RemoveMonitorVariable(string[] fullPathArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.RemoveMonitorVariable(fullPathArray);
            }
        }

        /// <summary>
        /// モニタ変数の値を取得する
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        int IComAccess.GetMonitorVariable(string[] fullPathArray, out double[] valueArray)
        {
            lock (m_snchronizingObject)
            {
                return m_iMainForm.GetMonitorVariable(fullPathArray, out valueArray);
            }
        }

        /// <summary>
        /// Driver状態を取得する
        /// </summary>
        /// <param name="driverStatus"></param>
        /// <returns></returns>
        int IComAccess.GetDriverStatus(out int driverStatus)
        {
            lock(m_snchronizingObject)
            {
                // Written as lock(...) without a space but behaves like the other forwarding
                // methods.
                return m_iMainForm.GetDriverStatus(out driverStatus);
            }
        }


        /// <summary>
        /// 指定したパラメータの設定情報をクライアント側に送信する
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <param name="settingInfo"></param>
        /// <returns></returns>
        int IComAccess.GetSettingInfoClient(string[] fullPathArray, out Model.SettingInfo[] settingInfo)
        {
            lock (m_snchronizingObject)
            {
                // Always throws NotSupportedException, which the remoting layer carries back to
                // the calling client; the lock is released as the exception leaves the block. The
                // method below returns setting fields as separate arrays instead.
                throw new NotSupportedException("Client only");
            }
        }

        /// <summary>
        /// ADXPRTSComm内部でパラメータの設定情報を取得する
        /// </summary>
        /// <param name="fullPathArray"></param>
        /// <returns></returns>
        int IComAccess.GetSettingInfoServer(string[] fullPathArray, out string[] name, out string[] driverName,  out int[] type, out string[] modelDataType, out string[] dimension, out string[] channelName, out string[] customerName, out string[] alias, out string[] description, out double[] highEU, out double[] lowEU,out bool[] limitActive,out double[] highLimit, out double[] highWarning, out double[] lowWarning, out double[] lowLimit, out string[] unit, out int[] precision)
        {
            lock (m_snchronizingObject)
            {
                // All eighteen out arguments are filled by the main form in one forwarded call, so
                // no other client call can run between filling them.
                return m_iMainForm.GetSettingInfoServer(fullPathArray, out name, out driverName, out type, out modelDataType, out dimension, out channelName, out customerName, out alias, out description, out highEU, out lowEU, out limitActive, out highLimit, out highWarning, out lowWarning, out lowLimit, out unit, out precision);
            }
        }



        #endregion


        #region IDisposable Support
        /// <summary>
        /// Makes teardown and the Disposing notification happen at most once, whether reached from
        /// IDisposable.Dispose or from the finalizer.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        // Raised before the channel is unregistered, so remote subscribers can
                        // still be reached. The sender is the channel name, and any exception from
                        // a subscriber is swallowed so that teardown continues.
                        NotifyEvent?.Invoke(m_myChannelName, ComNotifyEventType.Disposing, null);
                    }
                    catch (Exception)
                    {
                    }

                    // A single try spans the remaining steps, so an exception in an early step
                    // skips the later ones, including the unsubscription from the main form, while
                    // disposedValue is still set afterwards.
                    try
                    {
                        // remove the marshaled object
                        if (m_objRef != null)
                        {
                            RemotingServices.Unmarshal(m_objRef, false);
                            m_objRef = null;
                        }

                        // unregister the channel
                        IChannel chan;
                        // The channel is looked up by name. It is therefore unregistered even when
                        // this instance skipped registration because the name was already taken.
                        chan = ChannelServices.GetChannel(m_myChannelName);
                        if (chan != null)
                        {
                            ChannelServices.UnregisterChannel(chan);
                        }
                        m_snchronizingObject = null;
                        if (m_iMainForm != null)
                        {
                            // Unsubscribing drops the main form's reference to this instance
                            // through the handler and stops further notifications from reaching
                            // remote subscribers.
                            m_iMainForm.NotifyEvent -= M_mainForm_NotifyEvent;
                            m_iMainForm = null;
                        }
                    }
                    catch (Exception) { }
                }

                // Set even when disposing is false, so any later call does nothing either way.
                disposedValue = true;
            }
        }

        /// <summary>
        /// As an explicit interface implementation it is reached only through an IDisposable
        /// reference or a using block. GC.SuppressFinalize is not called, so the finalizer still
        /// runs later and finds disposedValue already set.
        /// </summary>
        void IDisposable.Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion

    }
}

/*
 * Turns parameter-update event packets into handler calls with separate index and value arrays.
 * The constructor keeps the client type as the client id. OnReceive does nothing without a handler
 * and skips events whose four-bit sender field in the event id equals that client id. Otherwise it
 * splits each twelve-byte record of the payload into a four-byte index and an eight-byte value.
 */
#region 使用するライブラリ
using NordaTec.TcNgi.Components.Core;
using System;
#endregion
namespace NordaTec.TcNgi.Components.ModelAccessor
{
    /// <summary>
    /// Eventパラメータ更新通知ハンドラー
    /// </summary>
    /// <param name="index"></param>
    /// <param name="data"></param>
    public delegate void ModelParameterUpdatedEvent(int [] index, byte [] data);

    /// <summary>
    /// Eventパラメータ更新通知クラス
    /// </summary>
    internal class EventModelParameterUpdated : EventBase
    {
        #region メンバ変数
        /// <summary>
        /// Multicast delegate built by the event accessors; while it is null, OnReceive skips all
        /// parsing.
        /// </summary>
        private ModelParameterUpdatedEvent eventHandler;
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal EventModelParameterUpdated(ClientController.ClientType client_type)
            : base(0x0304u)            
        {
            this.ClientId = (uint)client_type;
        }
        #endregion
        
        #region メソッド
        /// <summary>
        /// パケット受信時処理
        /// </summary>
        public override void OnReceive()
        {
            if (null != this.eventHandler)
            {
                // 自分から送信を送ったものは受け取らない
                if ((((this.Packet.EventHeader.EventtId & EventIdentifier.Evt_ClientID_Mask) >> EventIdentifier.Evt_BitPosition_ClientID) & 0xF) == this.ClientId)
                {
                    //正しいイベントともにクライアントIDが送信側になっている場合は通知する必要がない
                    return;
                }

                // The header size, not the message length, decides how many records are read.
                int eventDataSize = this.Packet.EventHeader.EventSize;

                // A payload that is empty, not a multiple of twelve or longer than the message is
                // dropped without a call. A 36-byte payload gives three records.
                if (eventDataSize != 0 && eventDataSize % ((sizeof(int) + 8)) == 0 && eventDataSize <= this.Packet.EventMessage.Length)
                {
                    int eventDataNum = eventDataSize / (sizeof(int) + 8);

                    int[] index = new int[eventDataNum];
                    byte[] data = new byte[eventDataNum * 8];

                    for (int i = 0; i < eventDataNum; i++)
                    {
                        Buffer.BlockCopy(this.Packet.EventMessage, i * (sizeof(int) + 8), index, i * sizeof(int), sizeof(int));
                        // Record i starts at 12*i; its value comes from 12*i+4 and lands at bytes
                        // 8*i to 8*i+7 of data.
                        Buffer.BlockCopy(this.Packet.EventMessage, i * (sizeof(int) + 8) + 4, data, i * 8, 8);
                    }

                    // ハンドラ呼び出し
                    this.eventHandler(index, data);
                }
            }
        }
        #endregion

        #region デリゲートイベント
        /// <summary>
        /// パラメータ更新通知ハンドラ
        /// </summary>
        internal event ModelParameterUpdatedEvent ModelParameterUpdatedEventHandler
        {
            add { this.eventHandler += value; }
            remove { this.eventHandler -= value; }
        }
        #endregion
    }
}

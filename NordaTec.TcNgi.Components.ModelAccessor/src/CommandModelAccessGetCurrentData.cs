/*
 * Requests the model's current monitor data for one client type and unpacks the reply into a byte
 * array. The constructor stores the client type as the client id and starts with no data and a
 * failed status. PreProcess sends an empty request under the command id that includes the client
 * id. OnReceive records the acknowledgement and copies out the length-prefixed payload.
 */
using NordaTec.TcNgi.Components.Core;
using System;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデル監視データ取得。
    /// </summary>
    public class CommandModelAccessGetCurrentData : CommandBase
    {
        #region メンバー変数

        /// <summary>
        /// 監視データ。
        /// </summary>
        private byte[] data;

        /// <summary>
        /// 応答結果。
        /// </summary>
        private CommandAck status;
        #endregion

        #region プロパティ
        /// <summary>
        /// 監視データ取得。
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessGetCurrentData( ClientController.ClientType client_type )
            : base(0xC0002007u)
        {
            // Data stays null unless OnReceive finds a well-formed payload, so callers must expect
            // null.
            this.data = null;
            this.ClientId = (uint)client_type;
            this.status = CommandAck.Failed;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パケット送信前処理。
        /// </summary>
        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = CommandId_ClientIdIncluded;
            this.Packet.ComHeader.ComSize = 0;  
        }

        /// <summary>
        /// パケット受信後処理。
        /// </summary>
        public override void OnReceive()
        {
            this.status = (CommandAck)this.Packet.AckHeader.AckId;

            if (this.Packet.AckMessage.Length > sizeof(UInt32))
            {
                Int32 size = BitConverter.ToInt32(this.Packet.AckMessage, 0);
                // The first four bytes hold the payload length, and the length must fit in the
                // bytes that follow. A 12-byte reply starting with 8 copies bytes 4 to 11, while a
                // length of 0 or 9 leaves Data null.
                if (size > 0 && size <= this.Packet.AckMessage.Length - sizeof(Int32))
                {
                    data = new byte[size];
                    System.Buffer.BlockCopy(Packet.AckMessage, 4, data, 0, size);
                }
            }
        }
        #endregion
    }
}

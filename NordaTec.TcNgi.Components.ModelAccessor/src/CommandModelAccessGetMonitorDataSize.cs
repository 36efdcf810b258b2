/*
 * Fetches the size of each monitor data item for one client type. The constructor stores the
 * client type as the client id. PreProcess sends an empty request under the command id that
 * includes the client id. OnReceive records the acknowledgement and reads the whole reply as
 * consecutive 32-bit integers.
 */
using NordaTec.TcNgi.Components.Core;
using System;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデル監視データサイズ取得。
    /// </summary>
    public class CommandModelAccessGetMonitorDataSize : CommandBase
    {
        #region メンバー変数

        /// <summary>
        /// 監視データサイズ。
        /// </summary>
        private int[] size;

        /// <summary>
        /// 応答結果。
        /// </summary>
        CommandAck status;
        #endregion

        #region プロパティ
        /// <summary>
        /// 監視データサイズ。
        /// </summary>
        public int[] Size
        {
            get { return size; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessGetMonitorDataSize(ClientController.ClientType client_type)
            : base(0xC000220Bu)
        {
            this.size = null;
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

            int ackMessageSize = Packet.AckMessage.Length;

            // Only a reply whose length is a multiple of four is used: 12 bytes give three sizes,
            // while 10 bytes or an empty reply leave Size null.
            if (ackMessageSize % sizeof(Int32) == 0)
            {
                int dataNum = ackMessageSize / sizeof(Int32);

                if (dataNum > 0)
                {
                    size = new int[dataNum];
                    // BlockCopy counts bytes, so the full reply length is passed, not the element
                    // count.
                    System.Buffer.BlockCopy(Packet.AckMessage, 0, size, 0, ackMessageSize );
                }
            }
        }
        #endregion
    }
}

/*
 * Asks the model to switch to a given execution mode. The caller sets Mode after construction.
 * PreProcess encodes it as a four-byte value under the plain command id, and OnReceive stores the
 * reply's acknowledgement for Status.
 */
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデル実行モードSet。
    /// </summary>
    internal class CommandModelAccessSetExecMode : CommandBase
    {
        #region メンバー変数

        /// <summary>
        /// 実行モード。
        /// </summary>
        private ExecMode mode;

        /// <summary>
        /// 応答結果。
        /// </summary>
        private CommandAck status;
        #endregion

        #region プロパティ
        /// <summary>
        /// 応答結果取得
        /// </summary>
        public CommandAck Status
        {
            get { return status; }
        }
        /// <summary>
        /// 実行モードの設定。
        /// </summary>
        public ExecMode Mode
        {
            set { mode = value; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessSetExecMode()
            : base(0x0301u)
        {
            // If Mode is never set, Wait is sent, and Status reads Failed until a reply is
            // handled.
            this.mode = ExecMode.Wait;
            this.status = CommandAck.Failed;            
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パケット送信前処理。
        /// </summary>
        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 4;
            // The cast to uint keeps the bits, so Error (-1) is sent as 0xFFFFFFFF. The four bytes
            // follow the machine's byte order and match ComSize.
            this.Packet.ComMessage = System.BitConverter.GetBytes((uint)this.mode);
        }

        /// <summary>
        /// パケット受信後処理。
        /// </summary>
        public override void OnReceive()
        {
            this.status = (CommandAck)this.Packet.AckHeader.AckId;
        }
        #endregion
    }
}

/*
 * Reads the model's current execution mode. PreProcess sends an empty request under the plain
 * command id. OnReceive records the acknowledgement and reads the first four reply bytes, in the
 * machine's byte order, as an int cast to ExecMode.
 */
using NordaTec.TcNgi.Components.Core;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデル実行モード取得。
    /// </summary>
    internal class CommandModelAccessGetExecMode : CommandBase
    {
        #region メンバー変数

        /// <summary>
        /// 実行モード。
        /// </summary>
        ExecMode mode;

        /// <summary>
        /// 応答結果。
        /// </summary>
        CommandAck status;
        #endregion

        #region プロパティ
        /// <summary>
        /// 実行モード。
        /// </summary>
        public ExecMode Mode
        {
            get { return mode; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessGetExecMode()
            : base(0x0302u)
        {
            // Mode reports Wait until OnReceive has run.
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
            this.Packet.ComHeader.ComSize = 0;
        }

        /// <summary>
        /// パケット受信後処理。
        /// </summary>
        public override void OnReceive()
        {
            this.status = (CommandAck)this.Packet.AckHeader.AckId;
            // Any int value becomes an ExecMode, whether or not it is a named member, and a reply
            // shorter than four bytes makes BitConverter throw.
            this.mode = (ExecMode)System.BitConverter.ToInt32(Packet.AckMessage, 0);
        }
        #endregion
    }
}

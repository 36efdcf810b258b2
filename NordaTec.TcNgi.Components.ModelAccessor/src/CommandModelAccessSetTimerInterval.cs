/*
 * Sends a new control period for the timer task. The constructor stores the interval, and
 * PreProcess encodes it as an eight-byte double under the plain command id. OnReceive stores the
 * reply's acknowledgement for Status.
 */
using NordaTec.TcNgi.Components.Core;
using System;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：タイマタスク制御周期更新。
    /// </summary>
    internal class CommandModelAccessSetTimerInterval : CommandBase
    {
        #region メンバー変数

        private double timerInterval;
        /// <summary>
        /// Starts as Failed, so reading Status before a reply is handled reports failure.
        /// </summary>
        private CommandAck status = CommandAck.Failed;
        #endregion

        #region プロパティ
        internal CommandAck Status
        {
            get { return status; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessSetTimerInterval(double timerinterval)
            : base(0x0303u)
        {
            timerInterval = timerinterval;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パケット送信前処理。
        /// </summary>
        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = 8;
            // A double converts to eight bytes in the machine's byte order, matching ComSize.
            this.Packet.ComMessage = BitConverter.GetBytes(timerInterval);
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

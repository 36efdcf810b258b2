/*
 * Reads model parameter values by index. The constructor keeps the caller's index array, and
 * PreProcess packs it into the request as consecutive 32-bit integers. OnReceive records the
 * acknowledgement and copies the reply into Data only when it holds exactly eight bytes per index.
 */
#region 使用するライブラリ群
using NordaTec.TcNgi.Components.Core;
using System;
#endregion

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデルパラメータ取得。
    /// </summary>
    public class CommandModelAccessGetParam : CommandBase
    {
        #region メンバー変数

        /// <summary>
        /// Held by reference, so changing the caller's array before the reply is handled changes
        /// the expected reply size.
        /// </summary>
        private int[] m_Index;          //!< インデックス
        private byte[] m_Data;          //!< 読み出しデータ

        /// <summary>
        /// 応答結果。
        /// </summary>    
        CommandAck status;
        #endregion

        #region アクセサ
       /// <summary>
        /// 監視データ取得。
        /// </summary> 
        public byte[] Data
        { 
            get { return m_Data; } 
        }

        #endregion

        #region コンストラクタ / デストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CommandModelAccessGetParam(int[] index)
            : base(0xC000220Cu)
        {
            this.m_Index = index;
            this.status = CommandAck.Failed;
        }

        #endregion

        #region メソッド
        /// <summary>
        /// パケット送信前処理。
        /// </summary>
        public override void PreProcess()
        {
            this.Packet.ComHeader.ComId = CommandId;
            // Four bytes per index: three indexes give a 12-byte request.
            this.Packet.ComHeader.ComSize = (int)(sizeof(int) * this.m_Index.Length);

            byte[] bytes = new byte[this.Packet.ComHeader.ComSize];
            Buffer.BlockCopy(this.m_Index, 0, bytes, 0, this.Packet.ComHeader.ComSize);
            this.Packet.ComMessage = bytes;
        }

        /// <summary>
        /// パケット受信後処理。
        /// </summary>
        public override void OnReceive()
        {
            this.status = (CommandAck)this.Packet.AckHeader.AckId;

            int dataSize = this.m_Index.Length * 8;
            // Both the header size and the actual message length are checked. With three indexes
            // the reply must be 24 bytes; otherwise Data stays null.
            if (this.Packet.AckHeader.AckSize == dataSize && this.Packet.AckMessage.Length >= dataSize)
            {
                byte[] data = new byte[dataSize];
                Buffer.BlockCopy(Packet.AckMessage, 0, data, 0, dataSize);
  
                this.m_Data = data;
            }
        }

        #endregion
    }
}

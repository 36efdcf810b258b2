/*
 * Writes model parameter values for one client type. The constructor keeps the client id and the
 * index and data arrays. PreProcess interleaves them into twelve-byte records, each a four-byte
 * index followed by its eight-byte value, under the command id that includes the client id.
 * OnReceive stores the acknowledgement for Status.
 */
using NordaTec.TcNgi.Components.Core;
using System;

namespace NordaTec.TcNgi.Components.ModelAccessor
{
    using CommandAck = NordaTec.TcNgi.Components.Core.CommandIdentifier.CommandAck;

    /// <summary>
    /// Command：モデルパラメータ更新。
    /// </summary>
    public class CommandModelAccessSetParam : CommandBase
    {
        #region メンバー変数

        private int[] m_Index;          //!< インデックス
        /// <summary>
        /// Must hold eight bytes per index, in index order, or BlockCopy throws in PreProcess.
        /// </summary>
        private byte[] m_Data;          //!< 更新データ

        /// <summary>
        /// 応答結果。
        /// </summary>
        CommandAck status;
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
        public CommandModelAccessSetParam(ClientController.ClientType client_type, int[] index, byte[] data)
            : base(0xC0002106u)
        {
            this.ClientId = (uint)client_type;
            this.m_Index = index;
            this.m_Data = data;
            this.status = CommandAck.Failed;            
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パケット送信前処理。
        /// </summary>
        public override void PreProcess()
        {
            int dataNum = m_Index.Length;

            this.Packet.ComHeader.ComId = CommandId_ClientIdIncluded;
            // Twelve bytes per record: two indexes give a 24-byte request.
            this.Packet.ComHeader.ComSize = (int)(sizeof(int) + 8) * dataNum;

            byte[] bytes = new byte[this.Packet.ComHeader.ComSize];

            for (int i = 0; i < dataNum; i++)
            {
                Buffer.BlockCopy(m_Index, i * sizeof(int), bytes, i * (sizeof(int) + 8), sizeof(int));
                // Record i starts at 12*i with its value at 12*i+4, so record 1 occupies bytes 12
                // to 23 and takes data bytes 8 to 15.
                Buffer.BlockCopy(m_Data, i * 8, bytes, i * (sizeof(int) + 8) + sizeof(int), 8);
            }

            this.Packet.ComMessage = bytes;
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

/*
 * A value key that identifies a CAN event by logical bus ID, channel, message ID and direction,
 * with equality and hashing defined over all four fields so it can serve as a dictionary or hash
 * set key.
 */
using System;

namespace BrariVan
{
    /// <summary>
    /// CANイベント受信判定用key
    /// </summary>
    internal struct EventDataKey
    {
        /// <summary>
        /// CANバスの論理ID
        /// </summary>
        internal UInt16 LogicalID;
        /// <summary>
        /// チャンネル
        /// </summary>
        internal UInt16 Ch;
        /// <summary>
        /// CANメッセージID
        /// </summary>
        internal UInt32 ID;
        /// <summary>
        /// CANメッセージの方向
        /// </summary>
        internal Byte Direction;

        /// <summary>
        /// ハッシュコードを取得する
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the fields joined with dashes: LogicalID 1, Ch 2, ID 256 and
            // Direction 0 give 1-2-256-0, and the dashes keep 1 and 23 apart from 12 and 3.
            string key = LogicalID + "-" +
                         Ch + "-" +
                         ID + "-" +
                         Direction;

            return key.GetHashCode();
        }

        /// <summary>
        /// 指定したObjectが、現在のObjectと等しいかどうかを判断
        /// </summary>
        /// <param name="obj">判定用Object</param>
        /// <returns>true 同等, false 非同等</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // obj must be a boxed EventDataKey; any other type makes this unboxing cast throw
            // InvalidCastException.
            EventDataKey dst = (EventDataKey)obj;
            if (this.LogicalID != dst.LogicalID)
            {
                return false;
            }

            if (this.Ch != dst.Ch)
            {
                return false;
            }

            if (this.ID != dst.ID)
            {
                return false;
            }

            if (this.Direction != dst.Direction)
            {
                return false;
            }

            return true;
        }
    }
}

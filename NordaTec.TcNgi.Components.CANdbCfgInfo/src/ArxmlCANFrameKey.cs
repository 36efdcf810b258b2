/*
 * Identifies an ARXML frame by name, numeric ID and gateway ID, for use as a dictionary key or in
 * sorting. Equality, hashing and ordering all use those three values.
 */
using System;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    ///  Arxml フレーム情報のキー
    public class ArxmlCANFrameKey : ICloneable, IComparable
    {
        // プロパティ
        public string Name { get; set; }
        public uint ID { get; set; }
        public int GatewayId { get; set; }

        // コンストラクタ
        public ArxmlCANFrameKey()
        {
        }

        public ArxmlCANFrameKey(string newName, uint newId, int newGatewayId)
        {
            Name = newName;
            ID = newId;
            GatewayId = newGatewayId;
        }

        public ArxmlCANFrameKey(ArxmlCANFrameInfo info)
            : this(info.Name, info.Id, info.GatewayId)
        {
        }

        // ディープコピー用のコンストラクタ
        protected ArxmlCANFrameKey(ArxmlCANFrameKey other)
        {
            Name = other.Name;
            ID = other.ID;
            GatewayId = other.GatewayId;
        }

        // 関数

        // ディープコピー
        public object Clone()
        {
            return new ArxmlCANFrameKey(this);
        }

        // 比較
        public int CompareTo(object obj)
        {
            // Null, and any object whose runtime type is not exactly this one, throws
            // ArgumentException instead of returning a sign.
            if( null == obj || this.GetType() != obj.GetType())
            {
                throw new ArgumentException();
            }

            ArxmlCANFrameKey key = obj as ArxmlCANFrameKey;

            if( null == key )
            {
                return 1;
            }

            // Name decides first, using the culture-aware String.CompareTo, so key ("B", 1, -1)
            // sorts after ("A", 5, -1) despite its smaller ID; ID and then GatewayId only break
            // ties.
            if( 0 != this.Name.CompareTo(key.Name))
            {
                return this.Name.CompareTo(key.Name);
            }

            if( 0 != this.ID.CompareTo(key.ID))
            {
                return this.ID.CompareTo(key.ID);
            }

            if (0 != this.GatewayId.CompareTo(key.GatewayId))
            {
                return this.GatewayId.CompareTo(key.GatewayId);
            }
            return 0;
        }

        public override bool Equals(object obj)
        {
            if( null == obj)
            {
                return false;
            }

            if( this.GetType() != obj.GetType())
            {
                return false;
            }

            ArxmlCANFrameKey key = obj as ArxmlCANFrameKey;

            if( null == key )
            {
                return false;
            }

            if( Name != key.Name)
            {
                return false;
            }

            if (ID != key.ID)
            {
                return false;
            }

            if (GatewayId != key.GatewayId)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Plain concatenation can give different keys the same hash: Name "A1" with ID 2 and
            // Name "A" with ID 12 both start "A12". Equals still tells them apart.
            return (Name + ID.ToString() + GatewayId.ToString()).GetHashCode();
        }
    }
}

/*
 * Identifies a CAN message by name and ID, for use as a dictionary key and in sorting. Equals and
 * GetHashCode use both values. CompareTo orders by ID first, the reverse of ArxmlCANFrameKey's
 * priority.
 */
using System;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CANメッセージを特定するためのキー情報
    public class CANMsgKey : ICloneable, IComparable
    {
        private string name = "";
        private uint id;

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public uint ID
        {
            set { id = value; }
            get { return id; }
        }

        public CANMsgKey()
        {
        }

        public CANMsgKey(string newName, uint newId)
        {
            name = newName;
            id = newId;
        }

        public object Clone()
        {
            CANMsgKey clone = new CANMsgKey();
            clone.Name = this.Name;
            clone.ID = this.ID;
            return clone;
        }

        /// <summary>
        /// Orders by ID, then keys with equal ID by Name (ordinal).
        /// </summary>
        public int CompareTo(object obj)
        {
            // Null, or any object of another runtime type including a subclass, throws
            // ArgumentException.
            if (obj == null || (obj.GetType() != this.GetType()))
            {
                throw new ArgumentException();
            }

            CANMsgKey value = (CANMsgKey)obj;
            // Example: ID 5 named "Z" sorts before ID 9 named "A" because the ID decides; only
            // equal IDs fall through to the name.
            int ret = this.ID.CompareTo(value.ID);
            if (ret == 0)
            {
                if (this.Name != value.Name)
                {
                    // 名前が違う場合は強制的に異なることにしておく
                    ret = string.CompareOrdinal(this.Name, value.Name);
                }
            }

            return ret;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            CANMsgKey key = (CANMsgKey)obj;
            if (this.Name != key.Name)
            {
                return false;
            }

            if (this.ID != key.ID)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Name and ID are joined without a separator, so "A1" with ID 2 and "A" with ID 12
            // share a hash; Equals still separates them.
            return (this.Name + this.ID.ToString()).GetHashCode();
        }
    }
}

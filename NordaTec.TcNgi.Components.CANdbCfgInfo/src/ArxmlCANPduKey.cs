/*
 * Identifies a PDU by its name and gateway ID so it can key dictionaries and be sorted. Equals
 * requires both fields to match and an identical runtime type. CompareTo orders by Name, then
 * GatewayId, and GetHashCode hashes the two joined as text.
 */
using System;

using NordaTec.Components.ARXMLAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    public class ArxmlCANPduKey : ICloneable, IComparable
    {
        public string Name { get; set; }    // pdu 이름
        public int GatewayId { get; set; }

        public ArxmlCANPduKey() { }

        public ArxmlCANPduKey(string newName, int newGatewayId)
        {
            Name = newName;
            GatewayId = newGatewayId;
        }

        public ArxmlCANPduKey(ArxmlCANPduInfo info) : this(info.Name, info.GatewayId)
        {
        }

        protected ArxmlCANPduKey(ArxmlCANPduKey other)
        {
            Name = other.Name;
            GatewayId = other.GatewayId;
        }

        public object Clone()
        {
            return new ArxmlCANPduKey(this);
        }

        /// <summary>
        /// key 비교, 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Comparing with null or with another type throws ArgumentException rather than
            // sorting it first or last; Name must be non-null on this instance.
            if (obj == null || obj.GetType() != this.GetType())
            {
                throw new ArgumentException();
            }

            ArxmlCANPduKey cmpKey = obj as ArxmlCANPduKey;
            if (cmpKey == null) return 1;

            if (Name.CompareTo(cmpKey.Name) != 0) return Name.CompareTo(cmpKey.Name);
            if (GatewayId.CompareTo(cmpKey.GatewayId) != 0) return GatewayId.CompareTo(cmpKey.GatewayId);

            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (this.GetType() != obj.GetType())
                return false;

            ArxmlCANPduKey key = obj as ArxmlCANPduKey;
            if (key == null)
                return false;

            if (Name != key.Name) return false;
            if (GatewayId != key.GatewayId) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Name "Pdu1" with GatewayId -1 hashes the text "Pdu1-1"; different pairs can yield
            // the same text, such as "Pdu1"/12 and "Pdu11"/2, and Equals still tells them apart.
            return (Name + GatewayId.ToString()).GetHashCode();
        }
    }
}

/*
 * Identifies a signal by name, start bit, update bit and gateway ID for use as a dictionary key,
 * such as in a PDU's SigList, and for sorting. Equals and CompareTo use all four fields, CompareTo
 * in the order Name, StartBit, UpdateBit, GatewayId, while GetHashCode uses only the first three.
 * Clone copies the four fields through the protected copy constructor.
 */
using System;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    public class ArxmlCANSigKey : ICloneable, IComparable
    {
        public string Name { get; set; }
        public uint StartBit { get; set; }
        public int UpdateBit { get; set; }
        public int GatewayId { get; set; }

        public ArxmlCANSigKey() { }

        public ArxmlCANSigKey(string newName, uint newStartBit, int newUpdateBit, int newGatewayId)
        {
            Name = newName;
            StartBit = newStartBit;
            UpdateBit = newUpdateBit;
            GatewayId = newGatewayId;
        }

        /// <summary>
        /// Builds the key from the signal's current fields, not from its cached Key object.
        /// </summary>
        public ArxmlCANSigKey(ArxmlCANSigInfo info) : this(info.Name, info.StartBit, info.UpdateBit, info.GatewayId)
        {
        }

        protected ArxmlCANSigKey(ArxmlCANSigKey other)
        {
            Name = other.Name;
            StartBit = other.StartBit;
            UpdateBit = other.UpdateBit;
            GatewayId = other.GatewayId;
        }

        public object Clone()
        {
            return new ArxmlCANSigKey(this);
        }

        /// <summary>
        /// key 비교, 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Null or a different runtime type throws ArgumentException; Name must be non-null on
            // this instance.
            if (obj == null || obj.GetType() != this.GetType())
            {
                throw new ArgumentException();
            }

            ArxmlCANSigKey cmpKey = obj as ArxmlCANSigKey;
            if (cmpKey == null) return 1;

            if (Name.CompareTo(cmpKey.Name) != 0) return Name.CompareTo(cmpKey.Name);
            if (StartBit.CompareTo(cmpKey.StartBit) != 0) return StartBit.CompareTo(cmpKey.StartBit);
            if (UpdateBit.CompareTo(cmpKey.UpdateBit) != 0) return UpdateBit.CompareTo(cmpKey.UpdateBit);
            if (GatewayId.CompareTo(cmpKey.GatewayId) != 0) return GatewayId.CompareTo(cmpKey.GatewayId);

            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (this.GetType() != obj.GetType())
                return false;

            ArxmlCANSigKey key = obj as ArxmlCANSigKey;
            if (key == null)
                return false;

            if (Name != key.Name) return false;
            if (StartBit != key.StartBit) return false;
            if (UpdateBit != key.UpdateBit) return false;
            if (GatewayId != key.GatewayId) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // GatewayId is left out, so keys that differ only in gateway share a hash and are told
            // apart by Equals; for example "Speed", 8, -1 hashes the text "Speed8-1" for every
            // gateway.
            return (Name + StartBit.ToString() + UpdateBit.ToString()).GetHashCode();
        }
    }
}

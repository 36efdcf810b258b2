/*
 * Identifies one ARXML file's port on a CAN channel by file name plus port name, so it can key
 * dictionaries such as a channel's ArxmlList. Equality and hashing both depend on these two
 * strings. CompareTo orders by file name, then port name, and Clone copies both names through the
 * protected copy constructor.
 */
using System;

using NordaTec.Components.ARXMLAccessor;


namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    public class ArxmlCANKey : ICloneable, IComparable
    {
        public string FileName { get; set; }
        public string PortName { get; set; }

        /// <summary>
        /// Leaves both names null; set them before calling CompareTo, which calls
        /// FileName.CompareTo and PortName.CompareTo on this instance.
        /// </summary>
        public ArxmlCANKey() { }

        public ArxmlCANKey(string fileName, string portName)
        {
            FileName = fileName;
            PortName = portName;
        }

        public ArxmlCANKey(ArxmlCANInfo arxmlInfo) : this(arxmlInfo.FileName, arxmlInfo.PortName)
        {
        }

        protected ArxmlCANKey(ArxmlCANKey other)
        {
            FileName = other.FileName;
            PortName = other.PortName;
        }

        public object Clone()
        {
            return new ArxmlCANKey(this);
        }

        /// <summary>
        /// key 비교, 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Only an ArxmlCANKey of exactly the same runtime type can be compared; null or any
            // other type throws ArgumentException instead of returning an order.
            if (obj == null || obj.GetType() != this.GetType())
            {
                throw new ArgumentException();
            }

            ArxmlCANKey cmpKey = obj as ArxmlCANKey;
            if (cmpKey == null) return 1;

            int cmp = FileName.CompareTo(cmpKey.FileName);
            if (cmp != 0) return cmp;
            cmp = PortName.CompareTo(cmpKey.PortName);
            if (cmp != 0) return cmp;

            return 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (this.GetType() != obj.GetType())
                return false;

            ArxmlCANKey key = obj as ArxmlCANKey;
            if (key == null)
                return false;

            if (FileName != key.FileName) return false;
            if (PortName != key.PortName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return GetPortPath().GetHashCode();
        }

        public string GetPortPath()
        {
            // Joins the names with a slash, so file "a.arxml" and port "P1" give "a.arxml/P1";
            // GetHashCode hashes this text, so keys that Equals accepts hash alike.
            return FileName + "/" + PortName;
        }
    }
}

/*
 * Describes one signal in a relay status listing by index, name, width and data type name. It
 * clones itself field by field through the copy constructor, and since every field is an int or
 * string, the copy shares nothing mutable.
 */
using System;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class RelaySignalInfo : ICloneable
    {
        private int index;
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        private string name = "";
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Width is an int with no range check. A new instance has width 0 and an empty DataType.
        /// </summary>
        private int width;
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        private string dataType = "";
        public string DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        public RelaySignalInfo()
        { }

        public RelaySignalInfo(RelaySignalInfo obj)
        {
            this.Index = obj.Index;
            this.Name = obj.Name;
            this.Width = obj.Width;
            this.DataType = obj.DataType;
        }

        public object Clone()
        {
            return new RelaySignalInfo(this);
        }
    }
}

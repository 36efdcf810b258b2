/*
 * Holds one definition entry of node name, file name and info type; the copy constructor takes all
 * three values from another entry, which must not be null.
 */
namespace NordaTec.TcNgi.Components.InfoListAccessor
{
    public class InfoDef
    {
        public string NodeName
        {
            get { return nodeName; }
            set { nodeName = value; }
        }
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        public INFO_TYPE InfoType
        {
            get { return infoType; }
            set { infoType = value; }
        }
        public InfoDef()
        {
        }
        public InfoDef(InfoDef obj)
        {
            this.NodeName = obj.NodeName;
            this.FileName = obj.FileName;
            this.InfoType = obj.InfoType;
        }
        /// <summary>
        /// Empty-string and standard-type defaults mean a fresh entry reads no nulls.
        /// </summary>
        private string nodeName = "";
        private string fileName = "";
        private INFO_TYPE infoType = INFO_TYPE.STANDARD_INFO;
    }
}

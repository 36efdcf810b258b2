/*
 * Holds one transfer entry: a source path, a destination path, an integer delete flag, and an
 * ordered list of file names, each paired with an integer mode.
 */
using System.Collections.Generic;

namespace sysenv_xfer
{
    public class clsXferFileInfo
    {

        private string srcPath;
        private string dstPath;
        private int deleteFlag;
        private List<string> xferFile;
        private List<int> xferMode;

        public clsXferFileInfo()
        {
            xferFile = new List<string>();
            xferMode = new List<int>();
        }

        public void Set_SrcPath(string path)
        {
            srcPath = path;
        }
        public string Get_SrcPath() => srcPath;
        public void Set_DstPath(string path)
        {
            dstPath = path;
        }
        public string Get_DstPath() => dstPath;
        public void Set_DeleteFlag(int flag)
        {
            deleteFlag = flag;
        }
        public int Get_DeleteFlag() => deleteFlag;

        /// <summary>
        /// Names and modes live in two parallel lists that this method keeps the same length, so
        /// index i selects both; the getters below throw for an index outside 0 to count minus one.
        /// </summary>
        public void Add_XferFile(string file,int mode)
        {
            xferFile.Add(file);
            xferMode.Add(mode);
        }
        public int Get_XferFileCount() => xferFile.Count;
        public string Get_XferFileName(int idx) => xferFile[idx];
        public int Get_XferMode(int idx) => xferMode[idx];

    }
}

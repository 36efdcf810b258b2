using System;
using System.Text;
using System.Runtime.InteropServices;
namespace quatetra
{
    //Intended for general use for project, outside of data engine
    public class ini
    {
        /// <summary>
        /// Shared by every read in this class, so concurrent callers overwrite each other's result;
        /// each read copies it into a new string before returning.
        /// </summary>
        private static StringBuilder IniReturn = new StringBuilder(256);
        [DllImport("ini.dll")]
        private static extern int INIWrite(string Section, string Key,string Entry, string FileName);
        [DllImport("ini.dll")]
        private static extern int INIRemove(string Section, string Entry, string Char, string FileName);
        [DllImport("ini.dll")]
        private static extern int INIRead(string Section, string Entry, string Char, StringBuilder Return, int ReturnSize, string FileName);
        #region RETURN VALUES
        /* Return values */
        private const int LV_NO_ERROR = 0;
        private const int LV_BUFFER_OVERFLOW = 2;
        private const int LV_END_OF_FILE = 4;
        private const int LV_GENERIC_FILE_IO_ERROR = 6;
        private const int LV_FILE_NOT_FOUND = 7;
        private const int LV_FILE_PERMISSION_ERROR = 8;
        private const int LV_CONNECTION_TIMED_OUT = 56;
        #endregion 


        ///<summary>
        ///This function returns any value as a string.  If it doesn't exist, returns blank string ""
        /// Section = na
        /// Entry = blank
        /// </summary>
        public static string INIRead(string Path, string Key)
        {
            // The return code is ignored, so a missing key and a failed read both come back as
            // whatever the native call left in the buffer.
            INIRead("na", Key, "=", IniReturn, 256, Path);  
            return Convert.ToString(IniReturn);
        }

        ///<summary>
        ///This function writes a value for the key and returns the result code.
        /// Section = na
        ///</summary>
        public static int INIWrite(string Path, string Key, string Entry)
        {
            // Every key is written under section "na", the same section INIRead and ReadConfigIni
            // use.
            return ini.INIWrite("na", Key, Entry, Path);
        }

        /// <summary>
        /// Fills the three directories from section "na" of the given file, one native read per key
        /// into the shared buffer.
        /// </summary>
        public static void ReadConfigIni(string Path, ref string SystemDir, ref string SupportDir, ref string DataDir)
        {
            INIRead("na", "SystemDir", "=", IniReturn, 256, Path);
            // Copied to a string right away because the next read reuses the same buffer.
            SystemDir = Convert.ToString(IniReturn);
            INIRead("na", "SupportDir", "=", IniReturn, 256, Path);
            SupportDir = Convert.ToString(IniReturn);
            INIRead("na", "DataDir", "=", IniReturn, 256, Path);
            DataDir = Convert.ToString(IniReturn);
        }
    }
}

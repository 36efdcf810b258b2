/*
 * Resolves the installation directory once by expanding the $EXECUTEDIR macro. The WWW, WWW_ja and
 * Help folder paths are derived from it by appending backslash-separated names. The static
 * constructor fills _executeDir before any property is read, and CheckInstallPath can be called
 * again to refresh it.
 */
using System.Text;

namespace Model
{
    /// <summary>
    /// calneNixEnvironmentクラス。
    /// </summary>
    static class calneNixEnvironment
    {
        public static string ExecuteDir
        {
            get 
            {
                return _executeDir;
            }
        }

        public static string WWWDir
        {
            get
            {
                if (ExecuteDir == null) return null;

                // For an execute directory X this gives X\WWW, and WWWHelpDir then gives
                // X\WWW\Help; the WWW_ja paths are built the same way.
                return ExecuteDir + @"\" + WWWDirName;
            }
        }

        public static string WWWjaDir
        {
            get
            {
                if (ExecuteDir == null) return null;

                return ExecuteDir + @"\" + WWWjaDirName;
            }
        }

        public static string WWWHelpDir
        {
            get
            {
                if (WWWDir == null) return null;

                return WWWDir + @"\" + HelpDirName;
            }
        }

        public static string WWWjaHelpDir
        {
            get
            {
                if (WWWjaDir == null) return null;

                return WWWjaDir + @"\" + HelpDirName;
            }
        }

        static calneNixEnvironment()
        {
            CheckInstallPath();
        }

        public static void CheckInstallPath()
        {
            StringBuilder buf = new StringBuilder(512);

                        // The macro text is passed as the default of a read with no section and no
                        // key, so the expanded path comes back in buf.
                        ImportedAPI.INIReadEx(null, null, @"$EXECUTEDIR\", buf, buf.Capacity, null);
            _executeDir = buf.ToString();
        }

        public const string WWWDirName = "WWW";
        public const string WWWjaDirName = "WWW_ja";
        public const string HelpDirName = "Help";
        static string _executeDir;
    }
}

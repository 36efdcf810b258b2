namespace Console.Shared
{
    /// <summary>Answers of the channel database reads (RDB.RDBGetHandleRead): 0 is success.</summary>
    public static class DataServerCommandStatus
    {
        public const short DATASERVER_NORMAL = 0;
    }

    /// <summary>Answers of the channel database calls: 0 is success.</summary>
    public static class RDBReturnCodes
    {
        public const short RDB_SUCCESS = 0;
    }

    /// <summary>Window messages the editors' panel frames handle.</summary>
    public static class WndMessage
    {
        public const int WM_NCRBUTTONDOWN = 0x00A4;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_PARENTNOTIFY = 0x0210;
    }

    /// <summary>Entries of the solution's INI file that name its folders.</summary>
    public static class SolutionPanel
    {
        public const string PID_DIR = "PIDDIR";
        public const string TEST_DIR = "TESTDIR";
    }
}

using System.Collections.Generic;

namespace PIDTune
{
    /// <summary>
    /// The PID files of one loop type (file extension) in $SUPPORTDIR\pid, as the secondary and
    /// simultaneous PID menus list them.
    /// </summary>
    public class SecondaryPIDGroup
    {
        public string strGroupName;
        public List<string> aryPIDNames;
        public List<string> aryLoopNames;
    }
}

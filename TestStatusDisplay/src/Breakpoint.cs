using SolutionEditors;

namespace TestStatusDisplay
{
    /// <summary>
    /// Names a breakpoint by procedure and line; Line and ScriptLine hold the same position counted
    /// from 0 and from 1.
    /// </summary>
    public class Breakpoint
    {
        public string Name { get; set; }    // Procedure Name
        public int Line { get; set; }       // Line number as editor sees it (0 based)
        internal int ScriptLine { get; set; } // Line number as script sees it (1 based)
        public TextEditorControl.BREAKPOINT_STATUS_TYPE Status { get; set; }    // BREAKPOINT_STATUS_TYPE

    }
}

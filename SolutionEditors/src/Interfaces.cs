/*
 * Declares the contracts between solution editors and their host: editors hold an item and receive
 * a lookup, file views report changes through an event, and a script debugger relies on a settable
 * parser to check breakpoint lines and map lines to procedure names.
 */
namespace SolutionEditors {

using System;
using System.Collections.Generic;
using global::SolutionData;

////////////////////////////
//
// ISolutionEditor
//
public interface ISolutionEditor {
    object Item { get; set; }
    /// <summary>
    /// Write-only, so the host can supply it but cannot read it back through this interface.
    /// </summary>
    FindItem FindItem { set; }

}

////////////////////////////
//
// ISolutionEditor2
//
public interface ISolutionEditor2 : ISolutionEditor {
    // Indicates that the interface has been updated with data for editing
    bool Ready { get; }
}
/////////////////////////
//
// ISolutionBuilderView : ISolutionEditor
//
public interface ISolutionBuilderView : ISolutionEditor {
    void UpdateDirtyMarks();

}

//
// IFileView
//
public interface IFileView {
    event FileChangedHandler FileChanged;
    string FilePath { get; set; }
    bool ReadOnly { get; }
    // ID associated with this editing instance.
    KeyValuePair<object, string>? FileID { get; set; }

}

//
// FileChangedHandler
//
public delegate void FileChangedHandler(object sender, EventArgs args);

internal interface IScriptDebugger {
    bool  Debugging { get; set; }
    int   ScriptLineNumber { get; set; }
    void  SetBreakpoint(int iEditorLine);
    /// <summary>
    /// When no editor line is passed, -1 is used.
    /// </summary>
    void  ClearBreakpoint(int iEditorLine = -1);

    void   OnStart();
    void   OnStop();
    void   OnStepOut();
    void   OnStepOver();
    IDebugTestParser Parser { get; set; }

}

public interface IDebugTestParser {
    bool IsValidBreakpointLine(string line);
    string GetProcNameForLine(int iLine);
}

} // namespace SolutionEditors

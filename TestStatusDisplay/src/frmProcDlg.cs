/*
 * Hosts a ScriptEditor for one procedure script and acts as a small debugger front end for it. The
 * constructor looks the script up by name, stores the editor on the script so UpdateBreakpoints
 * can find it again, and gives the editor a DebugTestParser that Save replaces after each
 * successful write. Function keys map to start, step and breakpoint commands, OnStepInto targets
 * the called procedure's first executable line, and ModifyValue turns an edited watch value into a
 * data engine message. Closing asks before discarding unsaved edits unless the main form is itself
 * closing.
 */
using Console.Shared;
using DevExpress.Utils.Extensions;
using SolutionData;
using SolutionEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TestStatusDisplay
{
    public partial class frmProcDlg : DevExpress.XtraEditors.XtraForm
    {
        private ScriptEditor _editor;
        private Script _script;
        private DebugTestParser _parser;
        private string _ProcedureName;
        private TestStatusRow _procedure;
        /// <summary>
        /// Only the name of the passed script is used; the Script object edited here is the one
        /// Program.GetVCLScriptByName returns for that name.
        /// </summary>
        public frmProcDlg(Script script)
        {
            InitializeComponent();

            this.Text = _ProcedureName = script.Name;

            _script = Program.GetVCLScriptByName(_ProcedureName);
            // The editor is also stored on the script, and UpdateBreakpoints later reads it back
            // from there.
            _script.Editor = _editor = new ScriptEditor(_script);
            this.Controls.Add(_editor);
            _editor.Dock = DockStyle.Fill;
            // Debug mode starts on only when development features are allowed.
            _editor.Debugging = SolutionBuilderLock.AllowDevelopmentFeatures;
            _parser = new DebugTestParser(_script);
            _editor.Parser = _parser;

            _editor.KeyDown += _editor_KeyDown;
            this.FormClosing += frmProcDlg_FormClosing;
        }

        /// <summary>
        /// Assumes the parent form is a frmMain. A dirty script cancels the close unless the user
        /// answers OK; answering Cancel keeps the dialog open with its edits.
        /// </summary>
        private void frmProcDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((this.ParentForm as frmMain).IsClosing)
            {
                // If parent app is closing, don't prompt the user. It'll offer to save when re-opening.
                return;
            }
            e.Cancel = IsDirty;

            if (e.Cancel)
            {
                var answer = DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(Properties.Resources.VCLScope_PromptProcDirtyClose, ProcedureName),
                    AppInfo.Name,
                    MessageBoxButtons.OKCancel);
                e.Cancel = ((DialogResult.OK == answer) == false);

                if (!e.Cancel)
                {
                    // when not canceling, reload to undo changes.
                    _script.Reload();
                }
            }

        }

        /// <summary>
        /// Reads the script's own dirty flag, which drives the close prompt and the title mark;
        /// Dirty below reads the editor's Modified flag instead, which is what Save checks.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _script.IsDirty;
            }
        }

        /// <summary>
        /// Rewrites the title only when the state changes: Proc1 becomes Proc1* once the script is
        /// dirty and returns to Proc1 once it is clean.
        /// </summary>
        public void UpdateDirtyMark()
        {
            if (IsDirty && !this.Text.EndsWith("*"))
            {
                this.Text = ProcedureName + "*";
            }
            else if (!IsDirty && this.Text.EndsWith("*"))
            {
                this.Text = ProcedureName;
            }
        }

        /// <summary>
        /// Keys not listed are left unhandled so the editor processes them itself.
        /// </summary>
        private void _editor_KeyDown(object sender, KeyEventArgs e)
        {
            // The editor control handles a lot of stuff, which covers pg up/down because the textarea is the window shown here.
            switch(e.KeyCode)
            {
                case Keys.F5:
                    _editor.OnStart();
                    e.Handled = true;
                    break;
                case Keys.F8:
                    _editor.OnStepOver();
                    e.Handled = true;
                    break;
                case Keys.F9:
                    if (e.Modifiers.HasFlag(Keys.Shift))
                    {
                        _editor.ClearBreakpoint(-1);    // clear all
                    }
                    else
                    {
                        // Plain F9 clears the breakpoint on the current script line, while
                        // Shift+F9 passes -1 to clear them all.
                        _editor.ClearBreakpoint(this.ScriptLineNumber);
                    }
                    e.Handled = true;
                    break;
                case Keys.F11:
                    if (e.Modifiers.HasFlag(Keys.Shift))
                    {
                        _editor.OnStepOut();
                    }
                    else
                    {
                        // Uses this form's OnStepInto, which first targets the called procedure,
                        // rather than a step in the editor alone.
                        this.OnStepInto();
                    }
                    e.Handled = true;
                    break;
                default:
                    // pass
                    e.Handled = false;
                    break;
            }
        }

        public string ProcedureName
        {
            get { return _ProcedureName; }
        }

        public TestStatusRow Procedure
        {
            get { return _procedure; }
            set { _procedure = value; }
        }


        /// <summary>
        /// Passes straight through to the editor's current script line.
        /// </summary>
        public int ScriptLineNumber
        {
            get { return _editor.ScriptLineNumber; }
            set { _editor.ScriptLineNumber = value; }
        }

        /// <summary>
        /// Write-only; while it is on, Save refuses to write.
        /// </summary>
        public bool Debugging
        {
            set
            {
                _editor.Debugging = value;
            }
        }

        public bool Dirty
        {
            get
            {
                return _editor.Modified;
            }
        }



        /// <summary>
        /// Returns false without writing while debugging, true without writing when the editor is
        /// unmodified, and otherwise the result of saving to the script's own path. On success
        /// Modified is cleared and a new parser is built so later lookups match the saved text; on
        /// failure the editor stays modified.
        /// </summary>
        public bool Save()
        {
            if (_editor.Debugging)
            {
                return false;
            }

            if (!Dirty)
            {
                return true;
            }

            bool saved = _script.Save(_script.FilePath);
            if (saved)
            {
                _editor.Modified = false;
                _parser = new DebugTestParser(_script);
                _editor.Parser = _parser;
            }
            return saved;
        }

        /// <summary>
        /// Delegates to the current parser, which after a successful Save is the replacement one.
        /// </summary>
        public void UpdateWatchValues()
        {
            _parser.UpdateDatabaseValues();
        }

        /// <summary>
        /// Clears every marker, then redraws only the breakpoints whose procedure name equals this
        /// script's, at their script-side line and with their status.
        /// </summary>
        public void UpdateBreakpoints(List<Breakpoint> listBreakpoints)
        {
            var editor = _script.Editor as ScriptEditor;
            editor.ClearBreakpointMarkers();
            foreach (Breakpoint bpt in listBreakpoints)
            {
                if (_script.Name == bpt.Name)
                {
                    editor.SetBreakpointMarker(bpt.ScriptLine, bpt.Status);
                }
            }
        }

        public DebugTestParser Parser
        {
            get
            {
                return _parser;
            }
        }

        public ScriptEditor Editor
        {
            get
            {
                return _editor;
            }
        }

        /// <summary>
        /// A null or empty result makes OnStepInto return without stepping.
        /// </summary>
        public string GetProcNameForCurrentLine()
        {
            return Editor.Parser.GetProcNameForLine(this.ScriptLineNumber);
        }

        public void OnStepInto()
        {
            string ProcName = GetProcNameForCurrentLine();
            if (string.IsNullOrEmpty(ProcName))
            {
                return;
            }
            Script proc = Program.GetVCLScriptByName(ProcName);
            var parser = new DebugTestParser(proc);
            var iLine = parser.FirstValidBreakPointLine;  // For debugger, we want to go to the actual first executable line, not the start of the local var declarations.
                                                          // otherwise, we'll never see the first exec line execute (should have already gotten cleared) - possibly it would see the second line.
            ScriptEditor.OnStepInto(ProcName, iLine + proc.HiddenLines);
            // The stop target in the called procedure is set before the current line here is
            // stepped over.
            Editor.OnStepOver();
        }

        /// <summary>
        /// Channels and inter variables are set directly in the data engine, with SET VS for string
        /// channels and SET VO otherwise; constants and local variables go through a
        /// SetLocalVarValue message. Other source types send nothing.
        /// </summary>
        public void ModifyValue(DebugTestParser.DebugValue dbVal, string sNewValue)
        {
            switch (dbVal.SourceType)
            {
                case DebugTestParser.DebugValue.SOURCE_TYPE.CHANNEL:
                case DebugTestParser.DebugValue.SOURCE_TYPE.INTERVAR:
                    if (RDB.IsChanString(dbVal.Name))
                    {
                        ScriptEditor.SendDataEngineMessage(string.Format("SET VS {0} {1}", dbVal.Name, sNewValue));
                    }
                    else
                    {
                        ScriptEditor.SendDataEngineMessage(string.Format("SET VO {0} {1}", dbVal.Name, sNewValue));
                    }
                    if (DebugTestParser.DebugValue.SOURCE_TYPE.INTERVAR == dbVal.SourceType)
                    {
                        // After an inter variable changes, this script's local values are fetched
                        // again at once.
                        Parser?.GetLocalVariableValuesNow(_script.Name);
                    }
                    break;
                case DebugTestParser.DebugValue.SOURCE_TYPE.CONSTANT:
                case DebugTestParser.DebugValue.SOURCE_TYPE.LOCALVAR:
                    // Setting local variable Count in script Proc1 to 5 sends GenericMsg
                    // SetLocalVarValue Proc1:Count:5.
                    ScriptEditor.SendDataEngineMessage(string.Format(
                        "GenericMsg SetLocalVarValue {0}:{1}:{2}", _script.Name, dbVal.Name, sNewValue));
                    break;

            }
        }
    }
}

/*
 * Edits one script's text in an embedded text editor and drives a script debugger by sending text
 * commands to a data engine over Windows mailslots. Setting Item creates the editor the first
 * time, loads the script, and sets read-only state and menu visibility. The popup menu handlers
 * then forward to that editor, so Item must be set before any of them run. Debug commands convert
 * between the script's one-based line numbers, which count hidden leading lines, and the editor's
 * line indexes. A static helper hosts a temporary instance in a dialog to edit Python text and
 * return it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolutionData;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;

namespace SolutionEditors
{
    public class ScriptEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor, IScriptDebugger
    {
        #region Data

        /// <summary>
        /// The script being edited; replaced on each Item assignment.
        /// </summary>
        SolutionData.Script _Script = null;
        /// <summary>
        /// Created lazily by the first Item assignment and reused afterwards; most members
        /// dereference it without a null check.
        /// </summary>
        TextEditorControl _TextEditor = null;
        /// <summary>
        /// Reply mailslot used as the sender by SendDataEngineMessage; SetBreakpoint and
        /// ClearBreakpoint send with an empty sender instead.
        /// </summary>
        private const string MS_MINE = @"\\.\mailslot\TestStatusDisplay";
        private const string MS_DATA_ENGINE = @"\\.\mailslot\Data_Engine";
        bool _Debugging = false;
        /// <summary>
        /// Current execution line in script numbering; -1 until a value is accepted while
        /// debugging.
        /// </summary>
        int _ScriptLineNumber = -1;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarButtonItem btnCopy;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarButtonItem btnCut;
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        private DevExpress.XtraBars.BarCheckItem chkShowWhitespace;
        private DevExpress.XtraBars.BarButtonItem btnFind;
        private DevExpress.XtraBars.BarButtonItem btnReplace;
        private DevExpress.XtraBars.BarButtonItem btnUndo;
        private DevExpress.XtraBars.BarButtonItem btnRedo;
        private DevExpress.XtraBars.BarButtonItem btnComment;
        private DevExpress.XtraBars.BarButtonItem btnUncomment;
        private DevExpress.XtraBars.BarButtonItem btnUppercase;
        private DevExpress.XtraBars.BarButtonItem btnLowercase;
        private DevExpress.XtraBars.BarButtonItem barPreferences;
        private DevExpress.XtraBars.BarButtonItem barNextBookmark;
        private DevExpress.XtraBars.BarButtonItem barPreviousBookmark;
        private DevExpress.XtraBars.BarButtonItem btnOpenProcedure;
        private DevExpress.XtraBars.BarButtonItem barSetBreakPoint;
        private DevExpress.XtraBars.BarButtonItem barClearBreakPoints;

        #endregion Data

        #region Constructors

        /// <summary>
        /// Outside design mode the Preferences item starts hidden; the Debugging setter shows it
        /// again.
        /// </summary>
        public ScriptEditor()
        {
            InitializeComponent();

            if (!Console.Shared.AppInfo.DesignMode)
                barPreferences.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

            EnableMenuItems();
        }

        /// <summary>
        /// Chains to the default constructor first so the menu items exist before the Item setter
        /// changes their visibility.
        /// </summary>
        public ScriptEditor(SolutionData.Script s) : this()
        {
            _Script = s;
            Item = _Script;
        }

        #endregion Constructors

        #region ISolutionEditor

        public bool Modified
        {
            get
            {
                if (_TextEditor == null)
                    return false;

                return _TextEditor.Modified;
            }

            // Records a save point in the text editor whatever value is assigned.
            set
            {
                _TextEditor.SetSavePoint();
            }
        }

        public object Item
        {
            get
            {
                return _Script;
            }
            // Only the first assignment builds the editor, docks it and loads the text; later
            // assignments switch the script reference and reapply read-only state and menu
            // visibility, but do not reload text (LoadFromData does that).
            set
            {
                _Script = value as SolutionData.Script;
                if (_TextEditor == null)
                {
                    _TextEditor = new TextEditorControl(this);
                    _TextEditor.Dock = DockStyle.Fill;
                    this.UseWaitCursor = false;
                    Controls.Add(this._TextEditor);
                    _TextEditor.LoadFromData(_Script);
                    chkShowWhitespace.Checked = _TextEditor.GetViewWhitespace();
                    _TextEditor.KeyDown += _TextEditor_KeyDown;
                }

                // The script's own read-only flag is applied first; a lock without development
                // features then forces read-only regardless.
                _TextEditor.ReadOnly = _Script.ReadOnly;
                if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
                {
                    _TextEditor.ReadOnly = true;
                }
                
                _TextEditor.Show();

                btnOpenProcedure.Visibility = _Script.IsVcl() ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                
                // The path is lowercased before the substring test, so any casing of this file
                // name matches; for it, procedure, bookmark and whitespace items are hidden and
                // bookmarks are turned off in the editor.
                if (_Script.FilePath.ToLower().IndexOf("\\intervar.dat") != -1)
                {
                    btnOpenProcedure.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    barNextBookmark.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    barPreviousBookmark.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    chkShowWhitespace.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    _TextEditor.DisableBookmarks();
                }
            }
        }

        /// <summary>
        /// Re-raises keys typed in the child editor as this control's KeyDown, so handlers attached
        /// to this control see them.
        /// </summary>
        void _TextEditor_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        public SolutionData.FindItem FindItem
        {
            // Any find item that is not a ScriptFindItem is ignored; otherwise the text from
            // Offset to Offset + Length is selected, e.g. Offset 10 and Length 4 select 10 to 14.
            set
            {
                SolutionData.ScriptFindItem fi = value as SolutionData.ScriptFindItem;
                if (fi == null)
                    return;

                _TextEditor.SetSel(fi.Offset, fi.Offset + fi.Length);
            }
        }

        #endregion ISolutionEditor

        #region Events

        /// <summary>
        /// Only ever disables items; nothing in this class enables them again, so the choice made
        /// at construction holds for the control's lifetime.
        /// </summary>
        void EnableMenuItems()
        {
            if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
            {
                btnCopy.Enabled = false;
                btnCut.Enabled = false;
                btnPaste.Enabled = false;
                chkShowWhitespace.Enabled = false;
                btnFind.Enabled = false;
                btnReplace.Enabled = false;
                btnUppercase.Enabled = false;
                btnLowercase.Enabled = false;
                btnUndo.Enabled = false;
                btnRedo.Enabled = false;
                btnComment.Enabled = false;
                btnUncomment.Enabled = false;
                barPreferences.Enabled = false;
                barNextBookmark.Enabled = false;
                barPreviousBookmark.Enabled = false;
                btnOpenProcedure.Enabled = false;
                barSetBreakPoint.Enabled = false;
                barClearBreakPoints.Enabled = false;
            }
        }

        private void btnCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Cut();
        }

        private void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Copy();
        }

        private void btnPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Paste();
        }

        private void chkShowWhitespace_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.SetViewWhitespace(chkShowWhitespace.Checked);
        }
        
        /// <summary>
        /// A right click on the control opens the context menu at the screen cursor position.
        /// </summary>
        private void ScriptEditor_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                this.PopupMenu1.ShowPopup(Cursor.Position);
        }

        private void btnFind_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.MyFindReplace.ShowFind();
        }

        private void btnReplace_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.MyFindReplace.ShowReplace();
        }

        private void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Undo();
        }

        private void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Redo();
        }

        private void btnComment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.CommentToggle(true);
        }

        private void btnUncomment_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.CommentToggle(false);
        }

        private void btnUppercase_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Uppercase();
        }

        private void btnLowercase_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.Lowercase();
        }

        /// <summary>
        /// Takes the word under the point where the menu was opened and opens the first script in
        /// the same collection whose name compares equal (case-sensitive); with no match a
        /// formatted error message names the word.
        /// </summary>
        private void btnOpenProcedure_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Point pos = _TextEditor.MenuPosition;
            string sWord = _TextEditor.GetWordFromPoint(pos.X, pos.Y);
            if (string.IsNullOrEmpty(sWord))
                return;

            SolutionData.FindItem item = null;
            foreach (SolutionData.Script script in _Script.Collection.Items as IEnumerable<SolutionData.Script>)
            {
                if (string.Compare(script.Name, sWord) == 0)
                {
                    item = new SolutionData.FindItem();
                    item.Item = script;
                    break;
                }
            }

            if (item != null)
                SolutionData.Solution.ShowEditor(item);
            else
                SolutionData.Solution.MsgBox(string.Format(Resource1.ERR_SCRIPT_OPEN_PROCEDURE, sWord));

        }

        /// <summary>
        /// Modal properties dialog for the script, given the live editor alongside the script item.
        /// </summary>
        public void OnProperties()
        {
            DlgProcedureProperties dlg = new DlgProcedureProperties()
            { 
                StartPosition = FormStartPosition.CenterParent,
                Item = _Script,
                Editor = _TextEditor
            };

            dlg.ShowDialog();
        }

        private void barPreferences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowPreferencesDlg();
		}

        void ShowPreferencesDlg()
        {
            _TextEditor.ShowPreferencesDlg();
        }

        /// <summary>
        /// Reloads the text only when both the editor and the script exist, so calling it before
        /// Item is set does nothing.
        /// </summary>
        public void LoadFromData()
        {
            if (_TextEditor != null && _Script != null)
                _TextEditor.LoadFromData(_Script);
        }

        private void barNextBookmark_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.NextBookmark();
        }

        private void barPreviousBookmark_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _TextEditor.PreviousBookmark();
        }

        /// <summary>
        /// The dialog owner comes from an IWindowsFormsEditorService when Parent provides one (as
        /// in a property-grid type editor); otherwise Parent is used as the owner form if it is
        /// one.
        /// </summary>
        public static string EditPythonScript(object Parent, string ScriptText)
        {
            IServiceProvider isp = Parent as IServiceProvider;
            System.Windows.Forms.Design.IWindowsFormsEditorService editorService = null;
            System.Windows.Forms.Form dlgOwner = null;
            if (isp != null)
                editorService = isp.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
            if (editorService == null)
                dlgOwner = Parent as System.Windows.Forms.Form;

            // Solution may not be open if running from editor (e.g. Setup Cells)
            if (string.IsNullOrEmpty(Solution.Dir))
                Solution.Open(Console.Shared.INI.Read(null, "$SUPPORTDIR\\", ""), "", true);

            // A throwaway script under a temporary relative path carries the text; only its Text
            // is read back.
            SolutionData.Script script = new Script();
            script.RelativeFilePath = @"PythonScripts\_Temp\dummy.py";
            script.Text = ScriptText;

            Console.Shared.DlgHost Dlg = new Console.Shared.DlgHost();
            Dlg.Text = Resource1.EDIT_PYTHON_SCRIPT;
            Dlg.Control = new ScriptEditor(script);
            Dlg.Control.Padding = new Padding(0, 0, 12, 12); // keep sizing grip from overlapping buttons
            Dlg.Width = SolutionData.Settings.Read("PythonScriptEditorWidth", 800);
            Dlg.Height = SolutionData.Settings.Read("PythonScriptEditorHeight", 600);
            // Any result other than OK returns the caller's ScriptText unchanged; the dialog size
            // is saved whatever the result.
            DialogResult dialogResult = DialogResult.Cancel;
            string outputText = ScriptText;
            if (editorService != null)
                dialogResult = editorService.ShowDialog(Dlg);
            else
                dialogResult = Dlg.ShowDialog(dlgOwner);
            if (DialogResult.OK == dialogResult)
                outputText = script.Text;
            SolutionData.Settings.Save("PythonScriptEditorWidth", Dlg.Width);
            SolutionData.Settings.Save("PythonScriptEditorHeight", Dlg.Height);
            return outputText;
        }

        #endregion Events

        #region IScriptDebugger

        public IDebugTestParser Parser
        {
            get;
            set;
        }

        /// <summary>
        /// Setting this also shows the Preferences item, and the editor is read-only while
        /// debugging or whenever development features are off.
        /// </summary>
        public bool Debugging
        {
            get
            {
                return _Debugging;
            }
            set
            {
                _Debugging = value;
                barPreferences.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;

                _TextEditor.ReadOnly = _Debugging || !Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures;
            }
        }

        int ScriptLineToEditorLine(int iScriptLine)
        {
            return (iScriptLine - _Script.HiddenLines) - 1;
        }

        int EditorLineToScriptLine(int iEditorLine)
        {
            return (iEditorLine + _Script.HiddenLines) + 1;
        }

        /// <summary>
        /// Before any line is accepted, _ScriptLineNumber is -1, so this returns -HiddenLines - 2.
        /// </summary>
        public int LineNumber
        {
            get
            {
                return ScriptLineToEditorLine(_ScriptLineNumber);
            }
        }

        public int ScriptLineNumber
        {
            get
            {
                return _ScriptLineNumber;
            }
            // Assignments are dropped unless debugging; when accepted, the current-line marker
            // moves and the editor scrolls to show that line.
            set
            {
                if (_Debugging)
                {
                    _ScriptLineNumber = value;
                    _TextEditor.SetCurrentLineMarker(LineNumber);
                    _TextEditor.ShowLines(LineNumber, LineNumber);
                }
            }
        }

        public void SetBreakpoint(int iEditorLine)
        {
            string line = _TextEditor.Lines[iEditorLine].Text;
            if (Parser!= null && Parser.IsValidBreakpointLine(line))
            {
                Console.Shared.Mailbox.Send("", MS_DATA_ENGINE, string.Format("GenericMsg BreakPointOn {0} {1}", _Script.Name, EditorLineToScriptLine(iEditorLine)));
            }
            else
            {
                MessageBox.Show("Invalid line for breakpoint");
            }
        }

        public void ClearBreakpoint(int iEditorLine = -1)
        {
            string sLine = (iEditorLine != -1) ? string.Format("{0}", EditorLineToScriptLine(iEditorLine)) : "";
            string sData = string.Format("GenericMsg BreakPointOff {0} {1}", _Script.Name, sLine);

            Console.Shared.Mailbox.Send("", MS_DATA_ENGINE, sData);
        }

        /// <summary>
        /// Uses the editor's current caret line as the editor-line index.
        /// </summary>
        private void barSetBreakPoint_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SetBreakpoint(_TextEditor.CurrentLine);
        }

        private void barClearBreakPoints_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ClearBreakpoint(-1);
        }

        public void ClearBreakpointMarkers()
        {
            _TextEditor.ClearBreakpointMarker(-1);
        }

        /// <summary>
        /// The caller passes a script line; it is converted to the editor index before the marker
        /// is drawn.
        /// </summary>
        public void SetBreakpointMarker(int iScriptLine, TextEditorControl.BREAKPOINT_STATUS_TYPE eStatus)
        {
            _TextEditor.SetBreakpointMarker(ScriptLineToEditorLine(iScriptLine), eStatus);
        }

        public static void SendDataEngineMessage(string sMessage)
        {
            Console.Shared.Mailbox.Send(MS_MINE, MS_DATA_ENGINE, sMessage);
        }

        public void OnStart()
        {
            SendDataEngineMessage(string.Format("Sequence Start {0}", _Script.Name));
        }

        public void OnContinue()
        {
            SendDataEngineMessage(string.Format("GenericMsg Continue {0}", _Script.Name));
        }

        /// <summary>
        /// Aborts the sequence first, then asks the engine to reset its debug variables, as two
        /// separate messages in that order.
        /// </summary>
        public void OnStop()
        {
            SendDataEngineMessage(string.Format("Sequence Abort {0}", _Script.Name));
            SendDataEngineMessage(string.Format("GenericMsg ResetDebugVariables", new object[0]));
        }

        public void OnStepOut()
        {
            SendDataEngineMessage( string.Format("GenericMsg StepOut {0}", _Script.Name));
        }

        /// <summary>
        /// Sends the current line in script numbering, not the editor index returned by LineNumber.
        /// </summary>
        public void OnStepOver()
        {
            SendDataEngineMessage(string.Format("GenericMsg Step {0} {1}", _Script.Name, ScriptLineNumber));
        }

        public static void OnStepInto(string sChildProcName, int iChildLineNumber)
        {
            SendDataEngineMessage(string.Format("GenericMsg StepInBreakPoint {0} {1}", sChildProcName, iChildLineNumber));
        }

        /// <summary>
        /// The line number is appended only when a procedure name is also given, so a line alone is
        /// dropped: ("Main", 7) sends "GenericMsg EnableBreakPoints Main 7", (null, 7) sends just
        /// the command.
        /// </summary>
        public static void OnBreakpointEnable(string sProcName = null, int iScriptLineNumber = -1)
        {
            string sData = "GenericMsg EnableBreakPoints";
            if (!string.IsNullOrEmpty(sProcName))
                sData += " " + sProcName;

            if (!string.IsNullOrEmpty(sProcName) && iScriptLineNumber != -1)
                sData += " " + iScriptLineNumber.ToString();

            SendDataEngineMessage(sData);
        }

        /// <summary>
        /// Builds its message the same way as OnBreakpointEnable: the name is optional and the line
        /// is added only after a name.
        /// </summary>
        public static void OnBreakpointDisable(string sProcName = null, int iScriptLineNumber = -1)
        {
            string sData = "GenericMsg DisableBreakPoints";
            if (!string.IsNullOrEmpty(sProcName))
                sData += " " + sProcName;

            if (!string.IsNullOrEmpty(sProcName) && iScriptLineNumber != -1)
                sData += " " + iScriptLineNumber.ToString();

            SendDataEngineMessage(sData);
        }

        /// <summary>
        /// Same message layout as OnBreakpointEnable, using the breakpoint-off command.
        /// </summary>
        public static void OnBreakpointDelete(string sProcName = null, int iScriptLineNumber = -1)
        {
            string sData = "GenericMsg BreakPointOff";
            if (!string.IsNullOrEmpty(sProcName))
                sData += " " + sProcName;

            if (!string.IsNullOrEmpty(sProcName) && iScriptLineNumber != -1)
                sData += " " + iScriptLineNumber.ToString();

            SendDataEngineMessage(sData);
        }

        /// <summary>
        /// iLine is an editor index; the whole line from its start to end position is selected.
        /// </summary>
        public void HighlightLine(int iLine)
        {
            int position = _TextEditor.Lines[iLine].Position;
            int endPosition = _TextEditor.Lines[iLine].EndPosition;
            _TextEditor.SetSelection(position, endPosition);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu; items marked true in its link list start a new group. Item Ids
        /// run 0 to 17, one below the manager's MaxItemId of 18.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnCut = new DevExpress.XtraBars.BarButtonItem();
            this.btnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.btnPaste = new DevExpress.XtraBars.BarButtonItem();
            this.btnFind = new DevExpress.XtraBars.BarButtonItem();
            this.btnReplace = new DevExpress.XtraBars.BarButtonItem();
            this.chkShowWhitespace = new DevExpress.XtraBars.BarCheckItem();
            this.btnUppercase = new DevExpress.XtraBars.BarButtonItem();
            this.btnLowercase = new DevExpress.XtraBars.BarButtonItem();
            this.btnComment = new DevExpress.XtraBars.BarButtonItem();
            this.btnUncomment = new DevExpress.XtraBars.BarButtonItem();
            this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
            this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
            this.btnOpenProcedure = new DevExpress.XtraBars.BarButtonItem();
            this.barNextBookmark = new DevExpress.XtraBars.BarButtonItem();
            this.barPreviousBookmark = new DevExpress.XtraBars.BarButtonItem();
            this.barPreferences = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barSetBreakPoint = new DevExpress.XtraBars.BarButtonItem();
            this.barClearBreakPoints = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnFind, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnReplace),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkShowWhitespace, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUppercase),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLowercase),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnComment),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUncomment),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnOpenProcedure, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barNextBookmark),
            new DevExpress.XtraBars.LinkPersistInfo(this.barPreviousBookmark),
            new DevExpress.XtraBars.LinkPersistInfo(this.barPreferences, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSetBreakPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.barClearBreakPoints)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // btnCut
            // 
            this.btnCut.Caption = Resources.CUT_MENU;
            this.btnCut.Id = 1;
            this.btnCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.btnCut.Name = "btnCut";
            this.btnCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCut_ItemClick);
            // 
            // btnCopy
            // 
            this.btnCopy.Caption = Resources.COPY_MENU;
            this.btnCopy.Id = 0;
            this.btnCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnCopy_ItemClick);
            // 
            // btnPaste
            // 
            this.btnPaste.Caption = Resources.PASTE_MENU;
            this.btnPaste.Id = 2;
            this.btnPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P));
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPaste_ItemClick);
            // 
            // btnFind
            // 
            this.btnFind.Caption = Resources.FIND_MENU;
            this.btnFind.Id = 4;
            this.btnFind.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F));
            this.btnFind.Name = "btnFind";
            this.btnFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnFind_ItemClick);
            // 
            // btnReplace
            // 
            this.btnReplace.Caption = Resources.REPLACE_MENU;
            this.btnReplace.Id = 5;
            this.btnReplace.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H));
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnReplace_ItemClick);
            // 
            // chkShowWhitespace
            // 
            this.chkShowWhitespace.Caption = Resources.TOGGLE_WHITESPACE_MENU;
            this.chkShowWhitespace.Id = 3;
            this.chkShowWhitespace.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W));
            this.chkShowWhitespace.Name = "chkShowWhitespace";
            this.chkShowWhitespace.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.chkShowWhitespace_CheckedChanged);
            // 
            // btnUppercase
            // 
            this.btnUppercase.Caption = Resources.MAKE_UPPERCASE_MENU;
            this.btnUppercase.Id = 10;
            this.btnUppercase.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.U));
            this.btnUppercase.Name = "btnUppercase";
            this.btnUppercase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUppercase_ItemClick);
            // 
            // btnLowercase
            // 
            this.btnLowercase.Caption = Resources.MAKE_LOWERCASE_MENU;
            this.btnLowercase.Id = 11;
            this.btnLowercase.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U));
            this.btnLowercase.Name = "btnLowercase";
            this.btnLowercase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLowercase_ItemClick);
            // 
            // btnComment
            // 
            this.btnComment.Caption = Resources.COMMENT_MENU;
            this.btnComment.Id = 8;
            this.btnComment.Name = "btnComment";
            this.btnComment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnComment_ItemClick);
            // 
            // btnUncomment
            // 
            this.btnUncomment.Caption = Resources.UNCOMMENT_MENU;
            this.btnUncomment.Id = 9;
            this.btnUncomment.Name = "btnUncomment";
            this.btnUncomment.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUncomment_ItemClick);
            // 
            // btnUndo
            // 
            this.btnUndo.Caption = Resources.UNDO_MENU;
            this.btnUndo.Id = 6;
            this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
            // 
            // btnRedo
            // 
            this.btnRedo.Caption = Resources.REDO_MENU;
            this.btnRedo.Id = 7;
            this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.btnRedo.Name = "btnRedo";
            this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
            // 
            // btnOpenProcedure
            // 
            this.btnOpenProcedure.Caption = "Open Procedure";
            this.btnOpenProcedure.Id = 15;
            this.btnOpenProcedure.Name = "btnOpenProcedure";
            this.btnOpenProcedure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnOpenProcedure_ItemClick);
            // 
            // barNextBookmark
            // 
            this.barNextBookmark.Caption = Resources.NEXT_BOOKMARK_MENU;
            this.barNextBookmark.Id = 13;
            this.barNextBookmark.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
            this.barNextBookmark.Name = "barNextBookmark";
            this.barNextBookmark.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barNextBookmark_ItemClick);
            // 
            // barPreviousBookmark
            // 
            this.barPreviousBookmark.Caption = Resources.PREVIOUS_BOOKMARK_MENU;
            this.barPreviousBookmark.Id = 14;
            this.barPreviousBookmark.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F2));
            this.barPreviousBookmark.Name = "barPreviousBookmark";
            this.barPreviousBookmark.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barPreviousBookmark_ItemClick);
            // 
            // barPreferences
            // 
            this.barPreferences.Caption = Resources.PREFERENCES_MENU;
            this.barPreferences.Id = 12;
            this.barPreferences.Name = "barPreferences";
            this.barPreferences.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barPreferences_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnCopy,
            this.btnCut,
            this.btnPaste,
            this.chkShowWhitespace,
            this.btnFind,
            this.btnReplace,
            this.btnUppercase,
            this.btnLowercase,
            this.btnUndo,
            this.btnRedo,
            this.btnComment,
            this.btnUncomment,
            this.barPreferences,
            this.barNextBookmark,
            this.barPreviousBookmark,
            this.btnOpenProcedure,
            this.barSetBreakPoint,
            this.barClearBreakPoints});
            this.barManager1.MaxItemId = 18;
            // 
            // barSetBreakPoint
            // 
            this.barSetBreakPoint.Caption = "Set Breakpoint";
            this.barSetBreakPoint.Id = 16;
            this.barSetBreakPoint.Name = "barSetBreakPoint";
            this.barSetBreakPoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSetBreakPoint_ItemClick);
            // 
            // barClearBreakPoints
            // 
            this.barClearBreakPoints.Caption = "Clear All Breakpoints";
            this.barClearBreakPoints.Id = 17;
            this.barClearBreakPoints.Name = "barClearBreakPoints";
            this.barClearBreakPoints.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barClearBreakPoints_ItemClick);
            // 
            // ScriptEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScriptEditor";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ScriptEditor_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Exposes the context menu so the right-click handler and outside code can show it.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu PopupMenu1
        {
            get
            {
                return popupMenu1;
            }
        }
    }
}

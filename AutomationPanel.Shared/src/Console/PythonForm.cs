/*
 * Lets the user pick a Python script, one of its functions and the function's argument values,
 * then turns the choice into a mailslot SPAWN command. Scripts come from two INI-configured
 * folders. An optional message parsed beforehand preselects the script, function and values; on
 * load, FindFunction matches it and makes placeholders when no match exists. OnScriptChanged and
 * OnFunctionChanged rebuild the function list and the ArgValues rows that back the grid. The
 * Loading flag mutes the change handlers while load code sets selections itself. On OK,
 * ValidateCall can block closing; DestinationAndMessage then yields the command, and window
 * geometry goes into a static settings object shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Console
{
    public partial class PythonForm : XtraForm
    {
        /// <summary>
        /// Number of grid rows given to a function that takes variable arguments, fixed parameters
        /// included.
        /// </summary>
        const int maxVarArgs = 20;
        /// <summary>
        /// Static, so geometry saved by one dialog is reused by the next one in the process; stays
        /// null until the first save.
        /// </summary>
        static PythonFormSettings Settings;
        List<PythonScript> Scripts = new List<PythonScript>();
        /// <summary>
        /// Stays null until ParseMessage stores a message; the load code only preselects anything
        /// when it holds a non-empty one.
        /// </summary>
        PythonMailslotMessage Message;
        /// <summary>
        /// Data source of the grid; rows are resized and renamed in place rather than replaced, so
        /// the binding stays valid, and RefreshDataSource redraws it.
        /// </summary>
        List<PythonArgument> ArgValues = new List<PythonArgument>();
        /// <summary>
        /// True while PythonForm_Load sets the lookups itself, so their change handlers don't reset
        /// the function choice or clear the values taken from the message.
        /// </summary>
        bool Loading;
        PythonEditors Editors = new PythonEditors();

        /// <summary>
        /// Saved geometry is applied before the size, location and splitter handlers are attached,
        /// so restoring it doesn't write straight back into the settings.
        /// </summary>
        public PythonForm()
        {
            InitializeComponent();
            LoadSettings();
            Editors.Load();

            this.Load += PythonForm_Load;
            this.SizeChanged += HandleSaveSettings;
            this.LocationChanged += HandleSaveSettings;
            this.FormClosing += HandleFormClosing;

            splitContainerControl1.SplitterMoved += HandleSaveSettings;

            // The list is bound by reference, so scripts added later by EnumerateScripts or
            // FindFunction show up without rebinding.
            editScript.Properties.DataSource = Scripts;
            this.editScript.EditValueChanged += new System.EventHandler(this.EditScript_EditValueChanged);
            this.editScript.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.EditScript_CustomDrawCell);

            this.editFunction.EditValueChanged += new System.EventHandler(this.EditFunction_EditValueChanged);
            this.editFunction.CustomDrawCell += new DevExpress.XtraEditors.Popup.LookUpCustomDrawCellEventHandler(this.EditFunction_CustomDrawCell);

            editDescription.Properties.BeforeShowMenu += new BeforeShowMenuEventHandler(this.EditDescription_BeforeShowMenu);

            gridControl1.DataSource = ArgValues;
            this.gridView1.FocusedRowChanged += new FocusedRowChangedEventHandler(this.GridView1_FocusedRowChanged);
        }

        void GridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            GridView view = sender as GridView;
            ShowHideRowEditor(view);
        }

        /// <summary>
        /// Toggles the button of the single repository editor shared by every Value cell, so its
        /// visibility follows the focused row: shown only when the current function has a custom
        /// editor for that argument name.
        /// </summary>
        void ShowHideRowEditor(GridView view)
        {
            if(!Editors.HideChanSelect)
            {
                //we don't touch the button if the feature is off(all rows will keep it)
                return;
            }
            // Only focus on the Value column matters, since that is the one column using the
            // button editor.
            if(view.FocusedColumn != colValue)
            {
                return;
            }
            bool Show = false;
            PythonArgument arg = view.GetFocusedRow() as PythonArgument;
            if(arg != null)
            {
                PythonArgumentEditor a = Function.GetEditor(arg.Name);
                Show = a != null;
            }
            repositoryItemButtonEdit1.Buttons[0].Visible = Show;
        }
        /// <summary>
        /// Stores a parsed message only when parsing succeeds; a null or empty string stores a
        /// fresh, unparsed message instead.
        /// </summary>
        public bool ParseMessage(string Message)
        {
            PythonMailslotMessage message = new PythonMailslotMessage();
            if(string.IsNullOrEmpty(Message) || message.Parse(Message))
            {
                this.Message = message;
            }
            // Returns true whenever some message is held, including one kept from an earlier call
            // when this parse fails.
            return this.Message != null;
        }
        /// <summary>
        /// Adds every *.py file found in the folders named by the two INI keys, searched in order;
        /// a file name already taken from the first folder hides the same name in the second.
        /// </summary>
        public bool EnumerateScripts()
        {
            string[] Sections = new string[]
            {
                "$SUPPORTDIR\\PythonScripts",
                "$SYSTEMDIR\\PythonScripts"
            };
            // Case-insensitive, so "Tool.py" and "tool.py" in the two folders count as one script.
            HashSet<string> Visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for(int i = 0; i < Sections.Length; i++)
            {
                string ScriptDirPath = Console.Shared.INI.Read(null, Sections[i], "");
                // A missing key or folder is skipped, so having neither folder just leaves the
                // list empty.
                if(!Directory.Exists(ScriptDirPath))
                {
                    continue;
                }
                List<string> Files = Directory.EnumerateFiles(ScriptDirPath, "*.py").ToList();
                foreach(string file in Files)
                {
                    string name = Path.GetFileName(file);
                    if(Visited.Contains(name))
                    {
                        continue;
                    }
                    PythonScript script = new PythonScript("") { FilePath = file };
                    Scripts.Add(script);
                    Visited.Add(name);
                }
            }
            // Counts every script in the list, including any added before this call.
            return Scripts.Count > 0;
        }
        /// <summary>
        /// Builds a command such as \\.\mailslot\PythonEngine&gt;&gt;SPAWN tool run(a,b) from the
        /// chosen script, function and argument values.
        /// </summary>
        public string DestinationAndMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder(256);
                int i;
                for(i = 0; i < ArgValues.Count; i++)
                {
                    string v = ArgValues[i].Value;
                    // Arguments end at the first empty value, so values in rows after an empty one
                    // are dropped.
                    if(string.IsNullOrEmpty(v))
                    {
                        break;
                    }
                    if(sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    // some values (file path) may need quotes around in case they have spaces in them (TRV 5275)
                    if(v.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', ',' }) >= 0)
                    {
                        // Adds quotes only at the ends lacking one, e.g. C:\My File.txt becomes
                        // "C:\My File.txt" while an already quoted value stays as it is.
                        bool f = '\"' == v[0];
                        bool e = '\"' == v[v.Length - 1];
                        if(!f)
                        {
                            v = '\"' + v;
                        }
                        if(!e)
                        {
                            v += '\"';
                        }
                    }
                    sb.Append(v);
                }
                PythonScript scr = GetScript();
                PythonFunction fnc = GetFunction();
                return string.Format(@"\\.\mailslot\PythonEngine>>SPAWN {0} {1}({2})", scr.Name, fnc.Name, sb.ToString());
            }
        }
        /// <summary>
        /// Matches the message's script and function by case-sensitive name; with CreateInvalid it
        /// adds placeholders flagged Invalid instead of failing, so the dialog can still show the
        /// requested call.
        /// </summary>
        bool FindFunction(out PythonScript ps, out PythonFunction pf, bool CreateInvalid = false)
        {
            ps = null;
            pf = null;
            // With no message, or an empty one, both outputs stay null and the result is false.
            if(Message != null && !Message.IsEmpty())
            {
                ps = Scripts.FirstOrDefault(x => string.Compare(x.Name, Message.ScriptName) == 0);
                if(ps == null)
                {
                    if(!CreateInvalid)
                    {
                        return false;
                    }
                    // The placeholder joins Scripts, so it appears in the script lookup.
                    ps = new PythonScript(Message.ScriptName);
                    ps.Invalid = true;
                    Scripts.Add(ps);
                }
                pf = ps.Functions.FirstOrDefault(x => string.Compare(x.Name, Message.FunctionName) == 0);
                // A variable-argument function whose fixed parameters outnumber the message's
                // values is treated as unmatched, e.g. f(a, b, *rest) called with one value.
                if((pf != null) && (pf.VarArgs) && (pf.Arguments != null) && (Message.Arguments.Count < pf.Arguments.Count))
                {
                    pf = null;  // we don't like references to add args
                }
                if(pf == null)
                {
                    if(!CreateInvalid)
                    {
                        return false;
                    }
                    pf = new PythonFunction();
                    pf.Name = Message.FunctionName;
                    pf.Invalid = true;
                    // The placeholder gets one unnamed-type parameter per message value, named
                    // arg1, arg2 and so on.
                    for(int i = 0; i < Message.Arguments.Count; i++)
                    {
                        string nm = string.Format("arg{0}", i + 1);
                        PythonArgument arg = new PythonArgument() { Name = nm, ArgType = PythonArgType.Unspecified };
                        pf.Arguments.Add(arg);
                    }
                    ps.Functions.Add(pf);
                }
            }
            return (ps != null && pf != null);
        }
        /// <summary>
        /// Ordering matters: the selections and raw values are set while Loading is true, then the
        /// function's row layout is applied with FirstTime so those values survive.
        /// </summary>
        void PythonForm_Load(object sender, EventArgs e)
        {
            Loading = true;
            if(Scripts.Count == 0)
            {
                EnumerateScripts();
            }
            if(Message != null && !Message.IsEmpty())
            {
                PythonScript ps = null;
                PythonFunction pf = null;
                FindFunction(out ps, out pf, true/*create if not found*/);
                editScript.EditValue = ps;
                editFunction.EditValue = pf;
                // Rows are first filled straight from the message; OnFunctionChanged later names
                // them and trims or pads them to the function's row count.
                for(int i = 0; i < Message.Arguments.Count; i++)
                {
                    string v = Message.Arguments[i];
                    PythonArgument arg = new PythonArgument();
                    arg.Value = v;
                    ArgValues.Add(arg);
                }
                // For variable arguments, empty rows are added until there are maxVarArgs rows.
                if(pf.VarArgs)
                {
                    while(ArgValues.Count < maxVarArgs)
                    {
                        PythonArgument arg = new PythonArgument();
                        arg.Value = "";
                        ArgValues.Add(arg);
                    }
                }
                // OnScriptChanged parses the script and binds its functions but, while Loading,
                // leaves the function chosen above in place.
                OnScriptChanged();
                OnFunctionChanged(true);
                // Message values are written again by position into whatever rows exist after
                // resizing; values beyond the row count are dropped.
                for(int i = 0; i < Message.Arguments.Count; i++)
                {
                    string v = Message.Arguments[i];
                    if(i < ArgValues.Count)
                    {
                        ArgValues[i].Value = v;
                    }
                }
            }
            // Geometry is applied again once loading is done, over any placement made since the
            // constructor.
            LoadSettings();
            Loading = false;
        }

        void HandleSaveSettings(object sender, EventArgs e)
        {
            SaveSettings();
        }
        /// <summary>
        /// Emptying the menu items means no context menu items are offered on the description box.
        /// </summary>
        private void EditDescription_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
            e.Menu.Items.Clear();
        }
        #region Script and function
        /// <summary>
        /// Changing the script refreshes the function list and then the argument rows; user changes
        /// only, since load code sets the value itself.
        /// </summary>
        void EditScript_EditValueChanged(object sender, EventArgs e)
        {
            if(Loading)
            {
                return;
            }
            OnScriptChanged();
            OnFunctionChanged();
        }
        void EditFunction_EditValueChanged(object sender, EventArgs e)
        {
            if(Loading)
            {
                return;
            }
            OnFunctionChanged();
        }
        /// <summary>
        /// The function currently held by the function lookup, or null when nothing is chosen.
        /// </summary>
        PythonFunction Function
        {
            get
            {
                return editFunction.EditValue as PythonFunction;
            }
        }
        /// <summary>
        /// Shows a script's DisplayName in its popup row.
        /// </summary>
        void EditScript_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
        {
            PythonScript script = e.RowKey as PythonScript;
            if(script != null)
            {
                e.DisplayText = script.DisplayName;
            }
        }
        void EditFunction_CustomDrawCell(object sender, DevExpress.XtraEditors.Popup.LookUpCustomDrawCellArgs e)
        {
            PythonFunction function = e.RowKey as PythonFunction;
            if(function != null)
            {
                e.DisplayText = function.DisplayName;
            }
        }
        /// <summary>
        /// Shows a function's DisplayName as the editor's text.
        /// </summary>
        void EditFunction_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            PythonFunction function = e.Value as PythonFunction;
            if(function != null)
            {
                e.DisplayText = function.DisplayName;
            }
        }
        #endregion Script and function
        PythonScript GetScript()
        {
            return editScript.GetSelectedDataRow() as PythonScript;
        }
        PythonFunction GetFunction()
        {
            return editFunction.GetSelectedDataRow() as PythonFunction;
        }
        /// <summary>
        /// Does nothing until a first SaveSettings call has created the shared settings.
        /// </summary>
        private void LoadSettings()
        {
            if(Settings == null)
            {
                return;
            }
            this.Location = Settings.Location;
            this.Width = Settings.Width;
            this.Height = Settings.Height;
            this.splitContainerControl1.SplitterPosition = Settings.SplitterPosition;
        }
        /// <summary>
        /// Creates the shared settings on first use, then copies the current geometry and splitter
        /// position into them.
        /// </summary>
        private void SaveSettings()
        {
            if(Settings == null)
            {
                Settings = new PythonFormSettings();
            }
            Settings.Location = this.Location;
            Settings.Width = this.Width;
            Settings.Height = this.Height;
            Settings.SplitterPosition = splitContainerControl1.SplitterPosition;
        }

        /// <summary>
        /// Parses the chosen script to load its functions; the function lookup is disabled when
        /// there is no script or it has no functions.
        /// </summary>
        void OnScriptChanged()
        {
            PythonScript ps = GetScript();
            if(ps != null)
            {
                ps.Parse();
                // When no script is chosen the previous function list remains bound, only
                // disabled.
                editFunction.Properties.DataSource = ps.Functions;
            }
            if(ps == null || ps.Functions.Count == 0)
            {
                editFunction.Enabled = false;
            }
            else
            {
                editFunction.Enabled = true;
                if(!Loading)
                {
                    // Picks the first function for a user-made script change; this may raise the
                    // function change handler too.
                    editFunction.ItemIndex = 0;
                }
            }
        }
        /// <summary>
        /// Resizes and relabels the argument rows for the chosen function; values are cleared
        /// unless FirstTime, which keeps the ones loaded from the message.
        /// </summary>
        void OnFunctionChanged(bool FirstTime = false)
        {
            PythonFunction function = GetFunction();
            string Desc = "";
            if(function != null)
            {
                Desc = function.Description;
                // E.g. f(a, *rest): 20 rows, row 0 named "a", row 1 named after the variable
                // argument, rows 2 to 19 left unnamed.
                int Capacity = function.VarArgs ? maxVarArgs : function.Arguments.Count;
                while(ArgValues.Count > Capacity)
                {
                    // Removes every surplus row in one RemoveRange, so this loop runs at most
                    // once.
                    ArgValues.RemoveRange(Capacity, ArgValues.Count - Capacity);
                }
                while(ArgValues.Count < Capacity)
                {
                    ArgValues.Add(new PythonArgument());
                }
                int i = 0;
                for(i = 0; i < function.Arguments.Count; i++)
                {
                    // Each fixed parameter's name and type go to the row at the same position.
                    ArgValues[i].Name = function.Arguments[i].Name;
                    ArgValues[i].ArgType = function.Arguments[i].ArgType;
                }
                if(function.VarArgs)
                {
                    i = function.Arguments.Count;
                    ArgValues[i].Name = function.VarArgName;
                    i++;
                    for(; i < ArgValues.Count; i++)
                    {
                        ArgValues[i].Name = "";
                    }
                }
            }
            else
            {
                // With no function there are no rows, which also disables the grid further down.
                ArgValues.Clear();
            }
            if(!FirstTime)
            {
                foreach(PythonArgument arg in ArgValues)
                {
                    arg.Value = "";
                }
            }
            // A null description leaves the previous text shown; a missing function gives an empty
            // description.
            if(Desc != null)
            {
                editDescription.Lines = Desc.Split(new char[] { '\n' });
            }
            gridControl1.Enabled = ArgValues.Count > 0;
            // The grid's list doesn't announce changes made to it, so the grid must be refreshed
            // by hand.
            gridControl1.RefreshDataSource();
            ShowHideRowEditor(gridView1);
        }
        /// <summary>
        /// Opens the function's own editor for the focused argument when there is one, and
        /// otherwise the channel selector.
        /// </summary>
        private void repositoryItemButtonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ButtonEdit edit = sender as ButtonEdit;
            string Val = (edit.EditValue == null ? "" : edit.EditValue.ToString());
            PythonArgument arg = gridView1.GetFocusedRow() as PythonArgument;
            if(arg != null)
            {
                PythonFunction function = Function;
                if(function != null)
                {
                    PythonArgumentEditor ed = function.GetEditor(arg.Name);
                    if(ed != null)
                    {
                        string Ret = "";
                        // A custom editor that succeeds ends the click, even when it returns null
                        // and the value is left unchanged.
                        if(Editors.Invoke(ed, Val, ref Ret))
                        {
                            if(Ret != null)
                            {
                                edit.EditValue = Ret;
                            }
                            return;
                        }
                    }
                }
            }
            // default editor
            StringBuilder Channel = new StringBuilder(256);
            uint skipMask = 4u;
            bool MoveToSolutionBcTs = Console.Shared.INI.IsSolutionBcTS();
            // The channel selector writes into the 256-character buffer; only a return of 1 takes
            // its result as the new value.
            if(1 == Shared.Displays.SelectChannelNameEx(Val, Channel, Channel.Capacity, skipMask, MoveToSolutionBcTs, ""))
            {
                edit.EditValue = Channel.ToString();
            }
        }
        /// <summary>
        /// Geometry is saved only on a user close; with OK as the result, a failed check cancels
        /// the close and keeps the dialog open.
        /// </summary>
        void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if(CloseReason.UserClosing == e.CloseReason)
            {
                SaveSettings();
            }
            if(DialogResult.OK == this.DialogResult)
            {
                e.Cancel = !ValidateCall();
            }
        }
        void ReportError(string Msg)
        {
            XtraMessageBox.Show(Msg, this.Text);
        }
        /// <summary>
        /// Checks the values before the dialog may close with OK, reporting the first problem in a
        /// message box; with no function it fails without a message.
        /// </summary>
        bool ValidateCall()
        {
            PythonFunction function = GetFunction();
            if(function == null)
            {
                return false;
            }
            int PosArgs = 0;
            if(function.Arguments != null)
            {
                // Once a parameter with a default is left empty, a later non-empty parameter is an
                // error: for f(a, b=1, c=2), values x, empty, y fail.
                bool Gap = false;
                for(PosArgs = 0; PosArgs < function.Arguments.Count; PosArgs++)
                {
                    string v = ArgValues[PosArgs].Value;
                    if(v != null)
                    {
                        v = v.Trim();
                    }
                    // Values are trimmed first, so all-blank text counts as empty.
                    if(string.IsNullOrEmpty(v))
                    {
                        if(function.Arguments[PosArgs].HasDefault)
                        {
                            Gap = true;
                        }
                        else
                        {
                            ReportError(string.Format(Shared.Resources.PYTHONMESSAGE_NEED_VALUE, ArgValues[PosArgs].Name));
                            return false;
                        }
                    }
                    else
                    {
                        if(Gap)
                        {
                            ReportError(string.Format(Shared.Resources.PYTHONMESSAGE_INVALID_DEFAULT_ORDER));
                            return false;
                        }
                    }
                }
            }
            // The variable-argument rows are checked with a fresh gap flag, so empties must come
            // only after all filled rows, e.g. x, empty, z fails.
            if(function.VarArgs)
            {
                bool Gap = false;
                for(; PosArgs < maxVarArgs; PosArgs++)
                {
                    string v = ArgValues[PosArgs].Value;
                    if(v != null)
                    {
                        v = v.Trim();
                    }
                    if(string.IsNullOrEmpty(v))
                    {
                        Gap = true;
                    }
                    else
                    {
                        if(Gap)
                        {
                            ReportError(string.Format(Shared.Resources.PYTHONMESSAGE_NEED_CONTIGUOUS));
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
    // -------------------------------------------------------------------------
    // Classes for args
    // -------------------------------------------------------------------------
    public class PythonArgument
    {
        string _Name = string.Empty;
        /// <summary>
        /// The setter recomputes HasDefault from the name, so a null name throws.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                // A default needs a '=' after the first character: "b=1" has one, "=1" and "b"
                // don't.
                _HasDefault = _Name.IndexOf('=') > 0;
            }
        }
        private bool _HasDefault;
        public bool HasDefault { get { return _HasDefault; } }
        public PythonArgType ArgType { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Uses the Name setter, so HasDefault starts out false.
        /// </summary>
        public PythonArgument()
        {
            Name = "";
            ArgType = PythonArgType.Unspecified;
            Value = "";
        }
    }
}

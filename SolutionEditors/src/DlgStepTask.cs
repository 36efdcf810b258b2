/*
 * A modal editor for one step task of a schedule: it pairs a condition with an action and its
 * arguments, validates the choice, and hands the result back through public fields. The caller
 * sets fields such as Description, CondName, Action, ActionArgs, IgnoreTime, IsBuiltInCond and
 * BuiltInCondition before showing the form. Load fills the condition and action lists, builds the
 * condition grid and shows the current values. Changing the action rebuilds the argument
 * dropdowns, and changing the condition, the checkbox or a grid cell can regenerate the
 * description. OK runs a chain of checks and writes the fields back only when all of them pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using SolutionData;

using Console.Shared;
using System.Linq;

namespace SolutionEditors
{
    public partial class DlgStepTask : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Describes one entry of the action dropdown: its label and how its first and optional
        /// second argument are labelled, typed and later filled in on OK.
        /// </summary>
        public class StepAction
        {
            public string Name;
            public string Arg1Label;
            /// <summary>
            /// Empty for no type, "I" for an integer, "F" for a float; a longer value holding a
            /// backslash is split into a lookup key and a file filter to fill the Arg1 dropdown.
            /// </summary>
            public string Arg1Type;
            public string Arg1Value;
            public string Arg2Label;
            public string Arg2Type;
            public string Arg2Value;
        }

        /// <summary>
        /// Kept in the same order as cboAction's items; lookups match on Name and return the first
        /// hit, so a duplicate label resolves to the earlier entry.
        /// </summary>
        List<StepAction> aryListActions = new List<StepAction>();
        /// <summary>
        /// Read once when the form is created; when true the description box is disabled and its
        /// text is rebuilt from the condition on each relevant change.
        /// </summary>
        bool bAutoName = INI.ReadBOOL("AutoNameConditions", true);

        // == public properties ==
        public string Description;
        /// <summary>
        /// Number of the step being edited; a go-to-step action that targets this number is
        /// rejected on OK.
        /// </summary>
        public int iCurStep = -1;
        /// <summary>
        /// Set by FillStepCondListCbo to the label of the condition whose Name equals CondName, and
        /// then used to preselect that condition.
        /// </summary>
        public string Label;
        public string CondName;
        public string Action;
        /// <summary>
        /// Arguments in the form "arg1" or "arg1,arg2"; must not be null when Load runs because
        /// Load searches it for a comma.
        /// </summary>
        public string ActionArgs;
        public string IgnoreTime;
        public bool HasIgnoreTime;
        /// <summary>
        /// Highest step number a go-to-step action may target.
        /// </summary>
        public int NumSteps;
        /// <summary>
        /// These two labels are both dropdown entries and the only actions whose ActionArgs are
        /// split at the comma when loaded.
        /// </summary>
        public string strLabelModuleAction = "Module Action";
        public string strLabelSysAction = "System Action";
        /// <summary>
        /// True when the condition is defined in the grid instead of picked from the known step
        /// conditions.
        /// </summary>
        public bool IsBuiltInCond;
        public string BuiltInCondition;
        public ScheduleEditor Parent;
        /// <summary>
        /// Parameter and operand choices for the grid editors; filled on Load and passed by
        /// reference to the helpers so they share one set of lists.
        /// </summary>
        public List<string> lstParams = new List<string>();
        public List<string> lstOperands = new List<string>();
        public Dictionary<string, string> mapChanNames = new Dictionary<string, string>();
        /// <summary>
        /// Entries for the go-to-step argument dropdown; mapStepLabelNum lets a label typed or
        /// chosen there be turned into a step number.
        /// </summary>
        public List<string> lstSteps = new List<string>();
        public Dictionary<string, int> mapStepLabelNum = new Dictionary<string, int>();

        /// <summary>
        /// Output expressions, reset and rebuilt from the grid on OK only when the condition is
        /// built in.
        /// </summary>
        public string BuiltInExpr;
        public string BuiltInVCLExpr;

        public DlgStepTask()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the lists are filled before any value is shown, and cboAction.Text
        /// is set before the argument texts because selecting an action runs ShowActionControls,
        /// which clears both argument boxes.
        /// </summary>
        private void DlgStepTask_Load(object sender, EventArgs e)
        {
            // Fills the parameter and operand lists and the channel name map that the grid editors
            // and the expression helpers use later.
            SolutionData.StepConditionHelper.GetStepCondParamsAndOperands(ref lstParams, ref lstOperands, ref mapChanNames);

            FillStepCondListCbo();
            FillActionListCbo();
            ShowActionControls();
            txtDescription.Enabled = !bAutoName;

            InitializeBuiltInCondGrid();
            // Both branches move the action section so it starts 35 pixels below whichever control
            // is showing, the grid or the condition dropdown.
            if (IsBuiltInCond)
            {
                chkNewCondition.Checked = true;
                gridBuiltInCond.Visible = true;

                PositionControls(gridBuiltInCond.Bottom + (35) - cboAction.Top);
            }
            else
            {
                chkNewCondition.Checked = false;
                gridBuiltInCond.Visible = false;
                // Selecting the label fires cboConditions_SelectedValueChanged, which can
                // regenerate Description and recomputes CondName from the label.
                cboCondition.Text = Label;

                PositionControls(cboCondition.Bottom + (35) - cboAction.Top);
            }

            labelIgnoreTime.Visible = HasIgnoreTime;
            txtIgnoreTime.Visible = HasIgnoreTime;

            // display current settings
            txtDescription.Text = Description;
            cboAction.Text = Action;
            // Example: Action "System Action" with ActionArgs "ALL,START" gives Arg1 "ALL" and
            // Arg2 "START"; for any other action, or with no comma, the whole string goes to Arg1
            // and Arg2 is cleared.
            int index = ActionArgs.IndexOf(",");
            if (index == -1 || ((Action != strLabelSysAction) && (Action != strLabelModuleAction)))
            {
                cboActionArg1.Text = ActionArgs;
                cboActionArg2.Text = "";
            }
            else
            {
                cboActionArg1.Text = ActionArgs.Substring(0, index);
                cboActionArg2.Text = ActionArgs.Substring(index + 1);
            }
            txtIgnoreTime.Text = IgnoreTime;

            // If user enters what is in cboActions, combo box turns into a textbox. Make sure this text box uses the max length specified in the data type
            cboActionArg1.Properties.MaxLength = 127;

            // NOTE: Better to CenterToParent() here instead of in constructor, as parent is not set at contructor time
            CenterToParent();
        }

        /// <summary>
        /// DropDownList style limits the choice to listed conditions; each condition is loaded
        /// first so its Label and Name can be read.
        /// </summary>
        private void FillStepCondListCbo()
        {
            cboCondition.DropDownStyle = ComboBoxStyle.DropDownList;

            BindingList<StepCondition> scs = Solution.StepConditions.List;
            for (int i = 0; i < scs.Count; i++)
            {
                scs[i].Load(null);
                // Conditions with an empty label are left out of the list, so they cannot be
                // matched to CondName either.
                if (scs[i].Label.Length != 0)
                {
                    cboCondition.Items.Add(scs[i].Label);
                    if (scs[i].Name == CondName)
                        Label = scs[i].Label;
                }
            }
        }

        /// <summary>
        /// The action list comes from a picklist named in the INI file, followed by three fixed
        /// entries that are always appended after it.
        /// </summary>
        private void FillActionListCbo()
        {
            cboAction.DropDownStyle = ComboBoxStyle.DropDownList;

            string picklistname = INI.Read("EOSActionPickList", "");
            Picklist colors = Solution.Picklists.FindItem(picklistname) as Picklist; ;
            // Without the picklist the dialog reports the error and marks itself cancelled; Load
            // still continues with the rest of its setup.
            if (colors == null)
            {
                Solution.MsgBox(Properties.Resources.ERR_STEPCOND_NO_ACTIONLIST, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                DialogResult = DialogResult.Cancel;
                return;
            }

            for (int i = 0; i < colors.Rows.Count; i++)
                AddActionLine(colors.Rows[i].Label.Trim(), colors.Rows[i].Value.Trim(), "");

            // Selecting here fires cboActions_SelectedValueChanged while only picklist actions are
            // in aryListActions.
            cboAction.SelectedIndex = 0; // select the first Action

            // The value spec is split at ';' by AddActionLine, so "Channel+Value;T" yields
            // Arg1Label "Channel+Value" and Arg1Type "T".
            AddActionLine("Increment Value", "Channel+Value;T", "");
            AddActionLine(strLabelModuleAction, "Module;t", "Action;T");
            AddActionLine(strLabelSysAction, "Module;t", "Action;T");
        }

        /// <summary>
        /// Builds the grid's columns and editors through the helper, then reads the existing
        /// BuiltInCondition into the table before binding it, so the grid opens showing the saved
        /// rows.
        /// </summary>
        private void InitializeBuiltInCondGrid()
        {
            DataTable dt = new DataTable();
            GridView view = (GridView)gridBuiltInCond.DefaultView;

            // Create custom editors for grid columns that need it
            RepositoryItemComboBox riCmbParam = new RepositoryItemComboBox();
            RepositoryItemComboBox riCmbOper = new RepositoryItemComboBox();
            // Handlers are attached before the helper sets up the grid so that selections in the
            // parameter and operand editors reach this form.
            riCmbParam.SelectedValueChanged += new EventHandler(Parameter_SelectedValueChanged);
            riCmbOper.SelectedValueChanged += new EventHandler(Operand_SelectedValueChanged);

            StepCondEditorHelper.InitializeStepCondGrid(ref dt, ref view, ref lstParams, ref lstOperands, ref riCmbParam, ref riCmbOper);
            SolutionData.StepConditionHelper.ReadStepConditionIntoDataTable(ref dt, BuiltInCondition);

            gridBuiltInCond.DataSource = dt;
        }

        /// <summary>
        /// Passes true so the shared helper treats the changed editor as a parameter;
        /// Operand_SelectedValueChanged passes false for the operand column.
        /// </summary>
        private void Parameter_SelectedValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            GridView view = (GridView)gridBuiltInCond.DefaultView;

            StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref cb, true, ref view, ref lstParams, ref lstOperands, ref mapChanNames);
        }

        private void Operand_SelectedValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ComboBoxEdit cb = sender as DevExpress.XtraEditors.ComboBoxEdit;
            GridView view = (GridView)gridBuiltInCond.DefaultView;

            StepCondEditorHelper.CreateNewStepConditionParamOrOperand(ref cb, false, ref view, ref lstParams, ref lstOperands, ref mapChanNames);
        }

        /// <summary>
        /// Adds the label to cboAction and a matching StepAction to aryListActions so both stay at
        /// the same positions. Example: ("Module Action", "Module;t", "Action;T") gives Arg1
        /// "Module"/"t" and Arg2 "Action"/"T"; an Arg2 spec without ';' leaves both Arg2 fields
        /// empty.
        /// </summary>
        private void AddActionLine(string strLabel, string strValue, string strModuleAction)
        {
            cboAction.Items.Add(strLabel);

            StepAction sa = new StepAction();
            sa.Name = strLabel;

            int index = strValue.IndexOf(";");
            if (index == -1)
            {
                sa.Arg1Label = strValue;
                sa.Arg1Type = "";
            }
            else
            {
                sa.Arg1Label = strValue.Substring(0, index);
                sa.Arg1Type = strValue.Substring(index + 1);
            }

            sa.Arg2Label = "";
            sa.Arg2Type = "";
            index = strModuleAction.IndexOf(";");
            if (index != -1)
            {
                sa.Arg2Label = strModuleAction.Substring(0, index);
                sa.Arg2Type = strModuleAction.Substring(index + 1);
            }

            aryListActions.Add(sa);
        }

        private void cboActions_SelectedValueChanged(object sender, EventArgs e)
        {
            ShowActionControls();
        }

        /// <summary>
        /// Matches "Start Log" and "Stop Log" case-insensitively; both take a data log row name as
        /// argument.
        /// </summary>
        bool IsLogAction(string Action)
        {
            return
                (string.Compare(Action, "Start Log", true) == 0) ||
                (string.Compare(Action, "Stop Log", true) == 0);
        }

        /// <summary>
        /// Rebuilds both argument boxes for the selected action: clears them, finds its StepAction,
        /// shows or hides labels, then fills items from modules, steps, procedures, data logs or
        /// files depending on the action.
        /// </summary>
        private void ShowActionControls()
        {
            // Nothing is selected after Clear or before the list is filled, so the current boxes
            // are left as they are.
            if (cboAction.SelectedIndex == -1)
                return;

            cboActionArg1.Properties.Items.Clear();
            cboActionArg1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            cboActionArg1.Text = "";
            cboActionArg2.Properties.Items.Clear();
            cboActionArg2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            cboActionArg2.Text = "";
            // Sorting means the Arg2 items, including the fixed system action names below, are
            // shown alphabetically and not in the order added.
            cboActionArg2.Properties.Sorted = true;

            string strActionName = cboAction.Text;
            StepAction sa = null;
            for (int i = 0; i < aryListActions.Count; i++)
            {
                if (aryListActions[i].Name == strActionName)
                {
                    sa = aryListActions[i];
                    break;
                }
            }

            if (null == sa)
                return;

            lblActionArg1.Visible = true;
            cboActionArg1.Visible = true;
            lblActionArg2.Visible = false;
            cboActionArg2.Visible = false;

            // An action named "None" or empty, or whose first argument label is "None" or empty,
            // takes no arguments, so both boxes stay hidden.
            if ((sa.Name == "") || string.Compare(sa.Name, "None", true) == 0
                || (sa.Arg1Label == "") || string.Compare(sa.Arg1Label, "None", true) == 0)
            {
                lblActionArg1.Visible = false;
                cboActionArg1.Visible = false;
                return;
            }

            // display the action arg-1
            lblActionArg1.Text = sa.Arg1Label;

            // cboActionArg2 handling: there are 2 action that uses Arg2 -- System Action and Module Action
            // display the action arg-2
            // for System Action, Arg2 is used to specify the system action  
            if (sa.Name == strLabelSysAction)
            {
                lblActionArg2.Visible = true;
                lblActionArg2.Text = sa.Arg2Label;
                cboActionArg2.Visible = true;
                // HideTextEditor makes the box pick-only, so the system action must come from the
                // list, which is the fixed names plus any from SystemActions.xml.
                cboActionArg2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                FillModuleIDsCbo();

                string[] items = { "INIT", "STOP", "READY", "RESET", 
                    "START", "IDLE", "EXIT" , "RESETFAULTS"};
                for (int i = 0; i < items.Length; i++)
                    cboActionArg2.Properties.Items.Add(items[i]);

                AddSystemActionsCbo();
            }
            // for Module Action, Arg2 is used to specifiy the action for the selected module
            else if (sa.Name == strLabelModuleAction)
            {
                lblActionArg2.Visible = true;
                lblActionArg2.Text = sa.Arg2Label;
                cboActionArg2.Visible = true;

                FillModuleIDsCbo();
                AddModuelActionsCbo();
            }
            else if (Sc2Fuctions.IsStepCondGotoStepAction(sa.Name))
            {
                // fill the step-number list
                for (int i = 0; i < lstSteps.Count; i++)
                    cboActionArg1.Properties.Items.Add(lstSteps[i]);
                cboActionArg1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            }
            else if (sa.Name.Replace(" ", "").ToLower() == "startprocedure")
            {
                // Refreshes the procedure list before its names are read from StepTaskProcedures.
                MasterScheduleEditor.GetMSActionProcedures();

                List<string> procs = Console.MasterScheduleData.StepTaskProcedures.Select(proc => proc.NameWithArgs).ToList();
                foreach (var proc in procs)
                {
                    cboActionArg1.Properties.Items.Add(proc);
                }

                cboActionArg1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

                cboActionArg1.SelectedIndex = 0;
            }
            else if (IsLogAction(sa.Name))
            {
                // Collects row names from every data log, sorts them ignoring case and removes
                // duplicates ignoring case, so "Temp" and "TEMP" appear once.
                List<string> baseNames = new List<string>();
                foreach (var item in SolutionData.Solution.DataLogs.List)
                {
                    baseNames.AddRange(item.Rows.Select(x => x.Name));
                }

                baseNames.Sort(StringComparer.OrdinalIgnoreCase);

                // load into dropdown box and select first item
                cboActionArg1.Properties.Items.AddRange(baseNames.Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
                cboActionArg1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                cboActionArg1.SelectedIndex = 0;
            }

            // Arg 2
            if (sa.Arg2Label != "")
            {
                lblActionArg2.Visible = true;
                cboActionArg2.Visible = true;
                lblActionArg2.Text = sa.Arg2Label;
            }

            // fill Arg1 options
            if (sa.Arg1Type.Length > 1 && sa.Name.Replace(" ", "").ToLower() != "startprocedure")
            {
                // Example: an Arg1Type of "Key\*.txt" splits into the lookup key "Key" and the
                // filter "*.txt"; a type without a backslash adds no items.
                int index = sa.Arg1Type.LastIndexOf('\\');
                if (index != -1)
                {
                    List<String> arrStrings = new List<String>();

                    try
                    {
                        string strFile_Path = sa.Arg1Type.Substring(0, index);
                        string strFile_Filter = sa.Arg1Type.Substring(index + 1);

                        string indirectPath = INI.Read("", strFile_Path, null);
                        string[] fileList;

                        // By operator precedence this reads as (path ends in DigitalOutConds and
                        // filter is *.dco) or (action is Start Set Value Table); either case lists
                        // the known set value tables instead of scanning the folder.
                        if (indirectPath.EndsWith("DigitalOutConds", StringComparison.OrdinalIgnoreCase) && (StringComparer.OrdinalIgnoreCase.Compare("*.dco", strFile_Filter) == 0) || (String.Compare("Start Set Value Table", sa.Name, true) == 0))
                        {
                            fileList = Solution.SetValueTables.List.Select(x => x.FilePath).ToArray();
                        }
                        else
                        {
                            // Searches subfolders too, so files with the same name in different
                            // folders give duplicate entries.
                            fileList = Directory.GetFiles(indirectPath, strFile_Filter, SearchOption.AllDirectories);
                        }

                        for (int i = 0; i < fileList.Length; i++)
                            arrStrings.Add(Path.GetFileNameWithoutExtension(fileList[i]));
                    }
                    catch (Exception)
                    {
                    }

                    arrStrings.Sort();

                    for (int i = 0; i < arrStrings.Count; i++)
                        cboActionArg1.Properties.Items.Add(arrStrings[i]);
                }
            }
        }

        /// <summary>
        /// "ALL" always comes first, followed by each source of the solution; the box is pick-only.
        /// </summary>
        private void FillModuleIDsCbo()
        {
            cboActionArg1.Properties.Items.Clear();
            cboActionArg1.Properties.Items.Add("ALL");
            cboActionArg1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            foreach (string source in Solution.SourcesAry)
                cboActionArg1.Properties.Items.Add(source);
        }

        // read SystemActions.xml into the dropdown list
        private void AddSystemActionsCbo()
        {
            string strFile_Path = Path.Combine(Solution.Dir, "SystemActions.xml");
            if (!File.Exists(strFile_Path))
                return;

            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops the document from fetching external resources
            // while loading.
            doc.XmlResolver = null;
            doc.Load(strFile_Path);
            XmlNodeList actionNodes = doc.GetElementsByTagName("Action");

            for (int i = 0; i < actionNodes.Count; ++i)
            {
                // Each Action element is expected to have a Name child; its text becomes one Arg2
                // entry.
                XmlNode name = actionNodes[i].SelectSingleNode("Name");
                cboActionArg2.Properties.Items.Add(name.InnerText);
            }
        }

        /// <summary>
        /// Module actions are a fixed list of five names, all made of letters only so they pass the
        /// check in btnOK_Click.
        /// </summary>
        private void AddModuelActionsCbo()
        {
            cboActionArg2.Properties.Items.Add("StartLog");
            cboActionArg2.Properties.Items.Add("StartMeasure");
            cboActionArg2.Properties.Items.Add("StopLogDiscard");
            cboActionArg2.Properties.Items.Add("StopLogSave");
            cboActionArg2.Properties.Items.Add("StopMeasure");
        }

        /// <summary>
        /// Also runs when Load or the checkbox handler changes the selection, so CondName always
        /// follows the label shown, and an empty selection is looked up with empty text.
        /// </summary>
        private void cboConditions_SelectedValueChanged(object sender, EventArgs e)
        {
            // re-generate description
            if (bAutoName)
                GenerateAutoDescription();

            this.CondName = SolutionData.Solution.StepConditions.GetStepConditionFileNameFromLabel(cboCondition.Text);
        }

        /// <summary>
        /// Checking the box clears and disables the condition dropdown and shows the grid;
        /// unchecking reverses this. The action section then moves to 35 pixels below the control
        /// that remains.
        /// </summary>
        private void chkNewCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNewCondition.Checked)
            {
                // user wants to create a new one, disable the combo box of known step conditions
                // make the grid visible to allow input
                cboCondition.SelectedIndex = -1;
                cboCondition.Enabled = false;
                gridBuiltInCond.Visible = true;

                PositionControls(gridBuiltInCond.Bottom + (35) - cboAction.Top);
            }
            else
            {
                cboCondition.Enabled = true;
                gridBuiltInCond.Visible = false;

                PositionControls(cboCondition.Bottom + (35) - cboAction.Top);
            }

            if (bAutoName)
                GenerateAutoDescription();
        }

        /// <summary>
        /// Moves every control below the condition area and the form height by the same amount.
        /// With the designer layout, the grid case gives 225 + 263 + 35 - 501 = 22, while the
        /// dropdown case gives 162 + 31 + 35 - 501 = -273, moving everything up and shrinking the
        /// form.
        /// </summary>
        private void PositionControls(int offset)
        {
            lblAction.Top += offset;
            cboAction.Top += offset;
            lblActionArg1.Top += offset;
            cboActionArg1.Top += offset;
            lblActionArg2.Top += offset;
            cboActionArg2.Top += offset;

            btnOK.Top += offset;
            btnClear.Top += offset;
            btnCancel.Top += offset;

            Height += offset;
        }

        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Row numbers shown start at 1; negative row handles are not data rows and keep their
            // default drawing, and ImageIndex -1 removes the indicator image.
            if (e.Info.IsRowIndicator && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Reset all the controls to their initial state.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing the action selection does not call ShowActionControls with a match, so the
            // argument boxes are hidden explicitly below.
            cboCondition.SelectedIndex = -1;
            txtIgnoreTime.Text = "0.00000";
            cboAction.SelectedIndex = -1;
            cboActionArg1.SelectedIndex = -1;
            cboActionArg2.SelectedIndex = -1;
            lblActionArg1.Visible = false;
            cboActionArg1.Visible = false;
            lblActionArg2.Visible = false;
            cboActionArg2.Visible = false;

            GridView view = (GridView)gridBuiltInCond.DefaultView;
            // Blanks each cell of each row in turn instead of replacing the table, so the bound
            // DataTable stays the grid's data source.
            for (int i = 0; i < FailConditionTab.MaxRows; i++)
            {
                for (int j = 0; j < view.Columns.Count; j++)
                {
                    view.SetRowCellValue(i, view.Columns[j], "");
                }
            }

            // since chkNewCondition has a callback, the Click call order doesn't matter
            chkNewCondition.Checked = false;

            // this has to come after the Description callback above
            txtDescription.Text = "";

            // The public fields are reset too, but the dialog stays open; the caller only sees
            // them once the dialog closes.
            BuiltInCondition = "";
            Description = "";
            CondName = "";
            IgnoreTime = "0.00000";
            Action = "";
            ActionArgs = "";
        }

        /// <summary>
        /// Validates in a fixed order and returns on the first failure with a message, leaving the
        /// dialog open; the public fields are only written at the end when every check passes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            double Value = 0.0;
            // The ignore time is only checked when the INI option is on; then it must parse as a
            // number and be zero or more, so "-1" or "abc" are rejected.
            if (INI.ReadBOOL("SupportStepConditionIgnoreTime", false))
            {
                bool IsValid = double.TryParse(txtIgnoreTime.Text, out Value);
                if (false == IsValid || Value < 0)
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_IGNORETIME, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }

            // An entirely empty form is accepted as "no task": OK closes the dialog at once with
            // no built-in condition, and the other public fields keep their earlier values.
            if (txtDescription.Text.Trim() == "" && cboCondition.Text == "" && cboAction.Text == "" && cboActionArg1.Text.Trim() == "")
            {
                IsBuiltInCond = false;
                BuiltInCondition = "";
                DialogResult = DialogResult.OK;
                return;
            }

            IsBuiltInCond = chkNewCondition.Checked;
            if (IsBuiltInCond)
            {
                if (!CheckBuiltinStepCondition())
                    return;
            }
            else
            {
                /* IsBuiltincond == false */
                if (cboCondition.Text == "")
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_NOCONDITION, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }

            // check for Action-Arg
            string actionName = cboAction.Text;
            StepAction sa = GetActionDefinition(actionName);
            if (sa == null)
            {
                Solution.MsgBox(Properties.Resources.ERR_STEPCOND_INVALID_ACTION, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            // check arg-value
            sa.Arg1Value = cboActionArg1.Text.Trim();
            sa.Arg2Value = cboActionArg2.Text.Trim();
            if (string.Compare(sa.Arg1Label, "None", false) != 0 &&
                sa.Arg1Label != "")
            {
                // check the action arg : should be int or float
                if (sa.Arg1Value == "")
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_NO_ACTION_VALUE, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                // For "I" types, a non-integer is still accepted for go-to-step actions when it is
                // a known step label; any other action requires a whole number.
                if (sa.Arg1Type.ToUpper() == "I")
                {
                    int iVal;
                    bool IsValid = Int32.TryParse(sa.Arg1Value, out iVal);

                    if (!IsValid)
                    {
                        if (Sc2Fuctions.IsStepCondGotoStepAction(sa.Name))
                        {
                            if (!mapStepLabelNum.ContainsKey(sa.Arg1Value))
                            {
                                Solution.MsgBox(Properties.Resources.ERR_STEP_LABEL_NOT_FOUNT.Replace("{0}", sa.Arg1Value),
                                                MessageBoxButtons.OK, MessageBoxIcon.None);
                                return;
                            }
                        }
                        else
                        {
                            Solution.MsgBox(Properties.Resources.ERR_STEPCOND_ACTION_VALUE_INT, MessageBoxButtons.OK, MessageBoxIcon.None);
                            return;
                        }
                    }
                }
                else if (sa.Arg1Type.ToUpper() == "F")
                {
                    double dVal;
                    bool IsValid = double.TryParse(sa.Arg1Value, out dVal);

                    if (!IsValid)
                    {
                        Solution.MsgBox(Properties.Resources.ERR_STEPCOND_ACTION_VALUE_FLOAT, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }
                else if (string.Compare(sa.Name, "Start Set Value Table", true) == 0)
                {
                    var found = Solution.SetValueTables.FindItem(sa.Arg1Value);
                    if (found == null)
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_STEPCOND_SETVAUETABLE_NOT_FOUND, sa.Arg1Value),
                                        MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }
                else if (sa.Arg1Type.Length > 1 || sa.Name.Replace(" ", "").ToLower() == "startprocedure")
                {
                    StringBuilder ErrMsg = new StringBuilder(1024);
                    int nRet = ConsoleNativeUtil.ValidateStartProcedure(Solution.GetProcedureLines, sa.Arg1Value, ErrMsg);
                    if (nRet != 0)
                    {
                        Solution.MsgBox(ErrMsg.ToString(), MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }

                // Example: label "Soak" mapped to step 4 with NumSteps 3 is rejected as too big;
                // with NumSteps 5 and iCurStep 4 it is rejected as pointing at the current step,
                // with a message chosen by whether the action is "Go To Step".
                if (Sc2Fuctions.IsStepCondGotoStepAction(sa.Name))
                {
                    int nStepNum;
                    bool IsValid = int.TryParse(sa.Arg1Value, out nStepNum);

                    if (!IsValid)
                    {
                        if (mapStepLabelNum.ContainsKey(sa.Arg1Value))
                        {
                            nStepNum = mapStepLabelNum[sa.Arg1Value];
                        }
                        else
                        {
                            Solution.MsgBox(Properties.Resources.ERR_STEPCOND_STEPNUM_INVALID, MessageBoxButtons.OK, MessageBoxIcon.None);
                            return;
                        }
                    }

                    if (nStepNum > NumSteps)
                    {
                        Solution.MsgBox(Properties.Resources.ERR_STEPCOND_STEPNUM_TOOBIG, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }

                    if (nStepNum == iCurStep)
                    {
                        if (string.Compare(sa.Name, "Go To Step", true) == 0)
                        {
                            Solution.MsgBox(Properties.Resources.ERR_STEPCOND_STEPNUM_GOTOSTEP, MessageBoxButtons.OK, MessageBoxIcon.None);
                            return;
                        }
                        else
                        {
                            Solution.MsgBox(Properties.Resources.ERR_STEPCOND_STEPNUM_PAUSEGOTO, MessageBoxButtons.OK, MessageBoxIcon.None);
                            return;
                        }
                    }
                }
            }

            // These name-based checks run for every action, whether or not it has an argument
            // label, after the type checks above.
            if (string.Compare(sa.Name, "Set Value", true) == 0)
            {
                if (!ValidateSetIncrementValue(sa.Arg1Value, "=", "set value"))
                    return;
            }
            else if (string.Compare(sa.Name, "Increment Value", true) == 0)
            {
                if (!ValidateSetIncrementValue(sa.Arg1Value, "+", "increment value"))
                    return;
            }
            else if (string.Compare(sa.Name, strLabelSysAction, true) == 0)
            {
                if (sa.Arg2Value.Length == 0)
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SYSACT_BLANK, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
                else
                {
                    // Only ASCII letters are allowed, so "RESETFAULTS" passes while "RESET_FAULTS"
                    // or "Reset 1" fail.
                    if (!Regex.IsMatch(sa.Arg2Value, @"^[a-zA-Z]+$"))
                    {
                        Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SYSACT_ONLYLETTERS, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }
            }
            else if (string.Compare(sa.Name, strLabelModuleAction, true) == 0)
            {
                if (sa.Arg2Value.Length == 0)
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_MODACT_BLANK, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
                else
                {
                    if (!Regex.IsMatch(sa.Arg2Value, @"^[a-zA-Z]+$"))
                    {
                        Solution.MsgBox(Properties.Resources.ERR_STEPCOND_MODACT_ONLYLETTERS, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }
            }
            else if (string.Compare(sa.Name, "Save Value", true) == 0)
            {
                if (sa.Arg1Value.Length == 0)
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SAVE_INVALID, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                StringBuilder sbOut = new StringBuilder(512);
                // A nonzero result from the lookup is treated as an unknown channel and shows its
                // name in the message.
                if (0 != RDB.RDBGetHandleRead(sa.Arg1Value, "Channel Name", sbOut))
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SAVE_INVALIDCHAN.Replace("{0}", sa.Arg1Value),
                            MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }
            else if (sa.Name.Replace(" ", "").ToLower() == "startprocedure")
            {
                // A procedure entry that still contains '<' or '>' is rejected.
                if (sa.Arg1Value.IndexOf("<") != -1 || sa.Arg1Value.IndexOf(">") != -1)
                {
                    Solution.MsgBox(Console.PanelsResources.ERR_STEPCOND_STARTPROC_ARG, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }
            else if (IsLogAction(sa.Name))
            {
                if (string.IsNullOrEmpty(sa.Arg1Value))
                {
                    Solution.MsgBox(Properties.Resources.ERR_STEPCOND_LOG_ARG, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }

            // The expressions are rebuilt from the grid on every OK so they match the rows as last
            // edited.
            if (IsBuiltInCond)
            {
                BuiltInExpr = "";
                BuiltInVCLExpr = "";

                DataTable dt = gridBuiltInCond.DataSource as DataTable;
                SolutionData.StepConditionHelper.GetExpressions(ref dt, ref BuiltInExpr, ref BuiltInVCLExpr, ref mapChanNames);
            }

            // Regenerating here makes the stored description match the final condition even if no
            // change event fired.
            if (bAutoName)
                GenerateAutoDescription();

            if (txtDescription.Text.Trim().Length == 0)
            {
                Solution.MsgBox(Properties.Resources.ERR_STEPCOND_DESCR_EMPTY, MessageBoxButtons.OK, MessageBoxIcon.None);
                return;
            }

            this.Description = txtDescription.Text;
            this.Action = cboAction.Text;
            // Arg2 is appended after a comma only while its box is visible, giving the "arg1,arg2"
            // form that Load splits again for the system and module actions.
            this.ActionArgs = cboActionArg1.Text;
            if (cboActionArg2.Visible == true)
                this.ActionArgs += "," + cboActionArg2.Text;

            this.IgnoreTime = txtIgnoreTime.Text;

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// For a built-in condition the text is built from the grid rows by the helper; otherwise
        /// it is just the selected condition label. Both the field and the text box are updated.
        /// </summary>
        private void GenerateAutoDescription()
        {
            if (chkNewCondition.Checked)
            {
                DataTable dt = gridBuiltInCond.DataSource as DataTable;
                this.Description = SolutionData.StepConditionHelper.GenerateAutoDescription(ref dt);
            }
            else
                this.Description = cboCondition.Text;

            txtDescription.Text = Description;
        }

        /// <summary>
        /// Splits at the first occurrence of the operator and requires text on both sides. Example
        /// with "=": "Chan1 = 5" gives "Chan1" and "5" and passes, while "=5" or "Chan1 =" fail; a
        /// value with no operator fails with the operator and action type named in the message.
        /// </summary>
        private bool ValidateSetIncrementValue(string strSetVal, string strOp, string strType)
        {
            int i = strSetVal.IndexOf(strOp);
            if (-1 == i)
            {
                Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SETVAL_NOOP.Replace("{0}", strOp).Replace("{1}", strType),
                            MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }

            string strChan = strSetVal.Substring(0, i).Trim();
            string strVal = strSetVal.Substring(i + 1).Trim();
            if (strChan.Length == 0 || strVal.Length == 0)
            {
                Solution.MsgBox(Properties.Resources.ERR_STEPCOND_SETVAL_INVALID.Replace("{0}", strType),
                            MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match on Name; returns null when the text matches no entry, which
        /// OK reports as an invalid action.
        /// </summary>
        private StepAction GetActionDefinition(string strActionName)
        {
            for (int i = 0; i < aryListActions.Count; i++)
            {
                if (aryListActions[i].Name == strActionName)
                {
                    return aryListActions[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Validate the step condition built by the user using the StepCondEditor controls
        /// </summary>
        private bool CheckBuiltinStepCondition()
        {
            // The helper checks the grid rows and returns its own error text, which is shown as
            // is.
            DataTable dt = gridBuiltInCond.DataSource as DataTable;
            string strError = "";
            if (!SolutionData.StepConditionHelper.Validate(ref dt, "", "", out strError))
            {
                Solution.MsgBox(strError, MessageBoxButtons.OK, MessageBoxIcon.None);
                return false;
            }

            return true;
        }

        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (bAutoName)
                GenerateAutoDescription();
        }

        private void gridView1_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
        }
    }
}

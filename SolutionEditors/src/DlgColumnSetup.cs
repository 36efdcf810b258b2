/*
 * A modal dialog for defining or editing one schedule column. The caller fills the public fields,
 * the Load handler copies them into the General and Layout tabs, and the OK handler validates the
 * controls and writes the fields back before setting DialogResult.OK. The chosen column type
 * decides what fills the type-value combo and, through ShowHideControls, which controls are
 * visible. strType is shared state: Load reads it, the type combo's change handler rewrites it,
 * and OK recomputes it. strTypeValue packs several settings into one semicolon-separated string,
 * which Load unpacks and OK packs again.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SolutionData;
using ScheduleColType = Console.Shared.ScheduleColType;
using ScheduleColDef = Console.Shared.ScheduleColDef;

namespace SolutionEditors
{
    public class DlgColumnSetup : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The public fields are the dialog's contract with its caller. Set them before showing the
        /// dialog to prefill an edit, and read them after DialogResult.OK; strTitle becomes the
        /// window caption.
        /// </summary>
        public string strTitle;
        /// <summary>
        /// Holds a column type code compared against ScheduleColType constants. When it is empty,
        /// Load selects the first type offered.
        /// </summary>
        public string strType = "TEXT";
        public string strInitialValue = "";
        public string strChannel = "";
        public string strDescription = "";
        public string strUnits = "";
        public bool bLock;
        public bool bRequired;
        public bool bShowAtRuntime;
        /// <summary>
        /// Header mode relabels the channel field as a name, hides browsing, offers only
        /// header-capable types, and accepts a name missing from the channel database.
        /// </summary>
        public bool bHeaderCol;
        /// <summary>
        /// Only matters for header columns, where it keeps the description field visible.
        /// </summary>
        public bool bBatteryOrBattType;
        /// <summary>
        /// Packed per type: "list;messageKey" for PICKLIST, "RampType;rampValue[;list]" for
        /// SETPOINT, and the plain combo text otherwise.
        /// </summary>
        public string strTypeValue = "";
        /// <summary>
        /// Maps each stored message key to the description shown in cboPicklistMsg. Load fills it
        /// and OK maps the chosen description back to its key.
        /// </summary>
        public Dictionary<string, string> mapPicklistMsg = new Dictionary<string, string>();
        public bool bResetCells;
        public string strResetValue = "";
        public string strSetpointRampType = "";
        public string strSetpointRampValue = "";
        /// <summary>
        /// When true, the column type combo is disabled so an edited column keeps its type.
        /// </summary>
        public bool bEdit = false;
        /// <summary>
        /// Compared case-insensitively with the title on OK. It must be non-null whenever the title
        /// check runs.
        /// </summary>
        public string[] aryExistingColTitles;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private DevExpress.XtraTab.XtraTabControl tabCtrl;
        private DevExpress.XtraTab.XtraTabPage tabLayout;
        private DevExpress.XtraTab.XtraTabPage tabGeneral;
        private DevExpress.XtraEditors.LabelControl labelChannel;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.TextEdit txtInitialValue;
        private DevExpress.XtraEditors.CheckEdit chkLock;
        private DevExpress.XtraEditors.CheckEdit chkShowAtRuntime;
        private DevExpress.XtraEditors.CheckEdit chkRequired;
        private DevExpress.XtraEditors.LabelControl labelTypeDescription;
        private DevExpress.XtraEditors.ComboBoxEdit cboColumnType;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtDescription;
        private DevExpress.XtraEditors.LabelControl labelDescription;
        private DevExpress.XtraEditors.LabelControl labelTypeValue;
        private DevExpress.XtraEditors.ComboBoxEdit cboTypeValue;
        private DevExpress.XtraEditors.ComboBoxEdit cboPicklistMsg;
        private DevExpress.XtraEditors.LabelControl labelPicklistMsg;
        private DevExpress.XtraEditors.TextEdit txtUnits;
        private DevExpress.XtraEditors.LabelControl labelUnits;
        private DevExpress.XtraEditors.TextEdit txtResetValue;
        private DevExpress.XtraEditors.CheckEdit chkResetColumnCells;
        private DevExpress.XtraEditors.TextEdit txtRampValue;
        private DevExpress.XtraEditors.ComboBoxEdit cboRampType;
        private DevExpress.XtraEditors.LabelControl labelSetpointRampValue;
        private DevExpress.XtraEditors.LabelControl labelSetpointRampType;
        private System.Windows.Forms.Button btnBrowseChannel;
        private DevExpress.XtraEditors.TextEdit txtChannel;

        public DlgColumnSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Checks run in order, and each failure shows a message and returns without setting
        /// DialogResult, so the dialog stays open. Fields assigned before a failing check keep
        /// their new values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            strChannel = txtChannel.Text.Trim();
            if(strChannel.Length == 0)
            {
                Solution.MsgBox(SolutionEditors.Properties.Resources.ERR_ADD_COLUMN, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return;
            }

            strDescription = txtDescription.Text.Trim();
            // The title must be unique only when the description label reads as a title, which
            // Load sets only for non-header columns.
            if (labelDescription.Visible && labelDescription.Text == SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_TITLE)
            {
                for(int i = 0; i < aryExistingColTitles.Length; i++)
                {
                    if(string.Compare(strDescription, aryExistingColTitles[i], true) == 0)
                    {
                        Solution.MsgBox(SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_COLUMN_TITLE_USED, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                        return;
                    }
                }
            }

            // The type is recomputed from the displayed description rather than trusted from the
            // change handler.
            strType = Console.Shared.ScheduleColDef.GetColType(cboColumnType.Text);
            strInitialValue = txtInitialValue.Text;
            strUnits = txtUnits.Text;
            bRequired = chkRequired.Checked;
            bShowAtRuntime = chkShowAtRuntime.Checked;
            bLock = chkLock.Checked;
            bResetCells = chkResetColumnCells.Checked;
            strResetValue = txtResetValue.Text;
            strSetpointRampType = cboRampType.Text;
            strSetpointRampValue = txtRampValue.Text;

            if (Console.Shared.ScheduleColDef.IsColumnTypeChannelRequired(strType))
            {
                short 	nArrayDim = 0;
                int		nArrayIndex = 0;

                bool bChanDBDefValid = true;
                // A -1 handle means the name did not resolve in the channel database.
                if (-1 == Console.Shared.RDB.RDBGetHandle(this.strChannel, "Channel Name", ref nArrayDim, ref nArrayIndex))
                {
                    if (bHeaderCol)
                        bChanDBDefValid = false; // allow header column channel name to not be in channel database file
                    else
                    {
                        // invalid channel
                        Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_INVALID_CHANNAME), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                        return;
                    }
                }
                else
                    bChanDBDefValid = true;

                if(bChanDBDefValid)
                {
                    // This local shadows the field: it holds the allowed channel types, while
                    // this.strType is still the column type.
                    string strType = Console.Shared.ScheduleColDef.RequiredChannelType(this.strType);
                    string strChannelType = Console.Shared.RDB.GetChanType((int)Console.Shared.RDB.GetChannelType(this.strChannel)).Replace("Array", "").Trim();
                    // A channel passes if its type, with "Array" removed, equals the list or
                    // appears followed by a comma. With "Float,Int," a "Float Array" channel
                    // becomes "Float", "Float," is found, and it is accepted.
                    if(strChannelType != strType && strType.IndexOf(strChannelType + ",") == -1)
                    {
                        // Turns the list into readable text for the message, e.g. "Float,Int,"
                        // becomes "Float or Int".
                        if (strType.Length > 0 && strType.Substring(strType.Length - 1) == ",")
                            strType = strType.Substring(0, strType.Length - 1);
                        strType = strType.Replace(",", " or ");
                        // invalid channel type for column type
                        Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_COL_TYPE_MISMATCH, strType, this.strType), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                        return;
                    }
                }
            }

            // check initial cell value against column type; correct if mismatch
            strInitialValue = strInitialValue.Trim();
            if (strInitialValue.Length > 0)
            {
                if (strType == ScheduleColType.INT || Console.Shared.ScheduleColDef.IsNumericColumn(strType))
                {
                    double dDummy;
                    // An unparsable numeric value is replaced with zero and the user is warned,
                    // but saving continues.
                    if (!double.TryParse(strInitialValue, out dDummy))
                    {
                        strInitialValue = (strType == ScheduleColType.INT) ? "0" : "0.0";
                        Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_COL_INIVALUE_MISMATCH, txtInitialValue.Text, cboColumnType.Text, strInitialValue), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    }
                    else
                    {
                        // Convert.ToInt32 rounds to nearest with ties to even, so "3.7" is saved
                        // as "4" and "2.5" as "2".
                        strInitialValue = (strType == ScheduleColType.INT) ? Convert.ToInt32(dDummy).ToString() : strInitialValue;
                    }
                }
                else if (strType == ScheduleColType.TEXT && strInitialValue.Trim() == "")
                {
                    strInitialValue = "EMPTYSTRING";
                }
                else if (strType == ScheduleColType.TIME && strInitialValue.IndexOf(":") > 0 && strInitialValue.Length != 7)
                {
                    Solution.MsgBox(SolutionEditors.Properties.Resources.ERR_INVALID_TIME_FORMAT, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    return;
                }
            }

            strTypeValue = cboTypeValue.Text;
            if (strType == ScheduleColType.PICKLIST)
            {
                // Appends the key whose description matches the selection. With no match the
                // default pair's null key adds nothing, giving e.g. "Temps;", which Load reads
                // back as no message.
                strTypeValue = strTypeValue + ";" + mapPicklistMsg.Where(x => x.Value == cboPicklistMsg.Text).FirstOrDefault().Key;
            }
            else if (strType == ScheduleColType.SETPOINT)
            {
                // Spaces are removed so "Step Time" is stored as "StepTime", e.g.
                // "StepTime;10;Temps". Load puts the space back.
                strTypeValue = cboRampType.Text.Replace(" ", "") + ";" + txtRampValue.Text;
                if (cboTypeValue.Text.Length > 0)
                {
                    strTypeValue = strTypeValue + ";" + cboTypeValue.Text;
                }
            }

            // Only this assignment closes the dialog with OK, because btnOK itself carries no
            // DialogResult.
            DialogResult = DialogResult.OK;
        }

        private void DlgColumnSetup_Load(object sender, EventArgs e)
        {
            // In header mode labelDescription keeps its designer text, so the title uniqueness
            // check in OK is skipped.
            if(bHeaderCol == true)
            {
                labelChannel.Text = SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_NAME;
                btnBrowseChannel.Visible = false;
            }
            else
            {
                labelChannel.Text = SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_CHANNEL;
                labelDescription.Text = SolutionEditors.Properties.Resources.SCHEDULE_EDITOR_TITLE;
                btnBrowseChannel.Visible = true;
            }

            Text = strTitle;
            txtChannel.Text = strChannel;
            txtUnits.Text = strUnits;

            // load column types on Layout tab
            cboColumnType.Properties.Items.Clear();
            // Replaces the designer's placeholder items. In header mode only header-capable types
            // are offered.
            for (int i = 0; i < ScheduleColDef.Columns.Count; i++)
            {
                if (!bHeaderCol || ScheduleColDef.Columns[i]._HeaderCol)
                {
                    // do not allow users to create new EOS columns
                    if (ScheduleColDef.Columns[i].Type == ScheduleColType.EOSACTION) continue;
                    if (ScheduleColDef.Columns[i].Type == ScheduleColType.EOSCONDITION) continue;
                    if (ScheduleColDef.Columns[i].Type == ScheduleColType.EOSGOTO) continue;
                    if (ScheduleColDef.Columns[i].Type == ScheduleColType.EOSIGNORETIME) continue;

                    cboColumnType.Properties.Items.Add(ScheduleColDef.GetColTypeDescr(ScheduleColDef.Columns[i].Type));
                }
            }

            mapPicklistMsg.Add("MsgAt0s", "Send message when entering the step");
            mapPicklistMsg.Add("MsgAtTimePrevCol", "Send message at step time in previous column");
            mapPicklistMsg.Add("MsgAtTimeLeftPrevCol", "Send message at step time left in previous column");
            mapPicklistMsg.Add("Msg1sLeft", "Send message when there is 1 second left in step");
            mapPicklistMsg.Add("NoMsg", "Do not send message");
            // These descriptions are the only items in the message combo, so OK's reverse lookup
            // can always find a key for a chosen item.
            string[] aryPicklistMsg = mapPicklistMsg.Values.ToArray();
            for (int i = 0; i < aryPicklistMsg.Length; i++)
            {
                cboPicklistMsg.Properties.Items.Add(aryPicklistMsg[i]);
            }

            // display existing values when user clicked "edit"; select column type
            if (strType.Length == 0)
            {
                cboColumnType.SelectedIndex = 0;
            }
            else
            {
                string strColTypeDescr = Console.Shared.ScheduleColDef.GetColTypeDescr(this.strType);
                // An empty description means the code is unknown, so the raw code is shown
                // instead.
                if (strColTypeDescr.Length == 0)
                {
                    cboColumnType.Text = this.strType;
                }
                else
                {
                    cboColumnType.Text = strColTypeDescr;
                }

                if (strTypeValue.Length > 0)
                {
                    // Text before the first ';' is the list and text after it is the message key.
                    // "Temps;Msg1sLeft" shows "Temps" and the one-second-left description, and an
                    // unknown key shows blank.
                    int nIndex = strTypeValue.IndexOf(";");
                    if (nIndex == -1)
                    {
                        cboTypeValue.Text = strTypeValue;
                        cboPicklistMsg.Text = "";
                    }
                    else if (strType == ScheduleColType.USERLIST)
                    {
                        cboTypeValue.Text = strTypeValue;
                    }
                    else
                    {
                        cboTypeValue.Text = strTypeValue.Substring(0, nIndex);
                        string pntPicklistMsg = "";
                        if (strTypeValue.Length > (nIndex + 1))
                        {
                            if (!mapPicklistMsg.TryGetValue(strTypeValue.Substring(nIndex + 1), out pntPicklistMsg))
                                pntPicklistMsg = "";
                        }
                        cboPicklistMsg.Text = pntPicklistMsg;
                    }
                }
            }
            txtDescription.Text = strDescription;

            // The marker is matched case-insensitively and shown as a blank box.
            if (strInitialValue.ToUpper() == "EMPTYSTRING")
            {
                txtInitialValue.Text = "";
            }
            else
            {
                txtInitialValue.Text = strInitialValue;
            }

            chkRequired.Checked = bRequired;
            chkShowAtRuntime.Checked = bShowAtRuntime;
            chkLock.Checked = bLock;
            // Resets to "Rate" so non-setpoint columns and setpoints without stored parts have a
            // defined ramp type.
            cboRampType.SelectedIndex = 0;

            // Setpoint parts override what the generic parse above placed in cboTypeValue. For
            // "Rate;10;Temps" the value set there was "Rate".
            if (strType == ScheduleColType.SETPOINT)
            {
                if (strTypeValue.Length > 0)
                {
                    string[] strTypeValueParts = strTypeValue.Split(';');
                    if(strTypeValueParts.Length > 0)
                    {
                        // Reverses OK's space removal so the stored code matches the combo item
                        // "Step Time".
                        if(strTypeValueParts[0] == "StepTime")
                            strTypeValueParts[0] = "Step Time";
                        cboRampType.Text = strTypeValueParts[0];
                    }
                    if(strTypeValueParts.Length > 1)
                    {
                        txtRampValue.Text = strTypeValueParts[1];
                    }
                    if(strTypeValueParts.Length > 2)
                    {
                        cboTypeValue.Text = strTypeValueParts[2];
                    }
                    else
                    {
                        // With no third part, the list is cleared instead of keeping the ramp type
                        // written by the generic parse.
                        cboTypeValue.Text = "";
                    }
                }
            }

            cboColumnType.Enabled = !bEdit;

            // Runs after all values are restored so visibility matches them. Page 0 is General,
            // the first page added to tabCtrl.
            ShowHideControls();
            tabCtrl.SelectedTabPageIndex = 0;
            CenterToParent();
        }

        /// <summary>
        /// Recomputes every dependent control's visibility from bHeaderCol, strType and the current
        /// combos. Load, the type change and the ramp type change each call it.
        /// </summary>
        private void ShowHideControls()
        {
            chkShowAtRuntime.Visible = !bHeaderCol;

            bool bDescriptionVisible = true;
            // Header columns hide the description unless bBatteryOrBattType is set.
            if (bHeaderCol == true && bBatteryOrBattType == false)
                bDescriptionVisible = false;
            labelDescription.Visible = bDescriptionVisible;
            txtDescription.Visible = bDescriptionVisible;

            labelUnits.Visible = !bHeaderCol;
            txtUnits.Visible = !bHeaderCol;
            chkResetColumnCells.Visible = !bHeaderCol;
            txtResetValue.Visible = !bHeaderCol;
            if(strType == ScheduleColType.SETPOINT)
            {
                labelSetpointRampType.Visible = true;
                cboRampType.Visible = true;
                // Index 2 is "Step Time" in cboRampType's item list. That ramp type takes no
                // default value, so the value box is hidden.
                txtRampValue.Visible = (cboRampType.SelectedIndex == 2 ? false : true);
                labelSetpointRampValue.Visible = (cboRampType.SelectedIndex == 2 ? false : true);
            }
            else
            {
                labelSetpointRampType.Visible = false;
                labelSetpointRampValue.Visible = false;
                txtRampValue.Visible = false;
                cboRampType.Visible = false;
            }

            // Only the combo is hidden; the label stays visible but shows empty text.
            cboTypeValue.Visible = !(this.labelTypeValue.Text == "");

            // Only PICKLIST gets a message choice; EPICKLIST does not.
            labelPicklistMsg.Visible = (strType == ScheduleColType.PICKLIST && !bHeaderCol);
            cboPicklistMsg.Visible = (strType == ScheduleColType.PICKLIST && !bHeaderCol);
        }

        /// <summary>
        /// Updates the help text, list label and strType from the new description, then refills the
        /// type-value choices to suit it.
        /// </summary>
        private void cboColumnType_SelectedIndexChanged(object sender, EventArgs e)
        {
            labelTypeDescription.Text = Console.Shared.ScheduleColDef.GetColTypeHelp(cboColumnType.Text);
            labelTypeValue.Text = Console.Shared.ScheduleColDef.GetColListLabel(cboColumnType.Text);
            strType = Console.Shared.ScheduleColDef.GetColType(cboColumnType.Text);

            // Clears any message chosen for the previous type.
            cboPicklistMsg.SelectedIndex = -1;

            if (strType == ScheduleColType.PICKLIST || strType == ScheduleColType.EPICKLIST)
            {
                FillTypeValueWithPicklists();
            }
            else if(strType == ScheduleColType.SETPOINT)
            {
                // Setpoints also choose a picklist, stored as the optional third part of
                // strTypeValue.
                FillTypeValueWithPicklists();
            }
            else if (strType == ScheduleColType.ECHANNEL_PKL)
            {
                FillTypeValueWithDBFiles();
            }
            else
            {
                cboTypeValue.Properties.Items.Clear();
            }

            ShowHideControls();
        }

        private void FillTypeValueWithPicklists()
        {
            cboTypeValue.Properties.Items.Clear();
            // Directory.GetFiles throws if the Picklist folder is missing. Items are file names
            // without extension, so "Temps.txt" is listed as "Temps".
            string[] aryFiles = Directory.GetFiles(Solution.Dir + "\\Picklist");
            for (int i = 0; i < aryFiles.Length; i++)
            {
                cboTypeValue.Properties.Items.Add(Path.GetFileNameWithoutExtension(aryFiles[i]));
            }
        }

        private void FillTypeValueWithDBFiles()
        {
            cboTypeValue.Properties.Items.Clear();
            for (int i = 0; i < Solution.DBFiles.List.Count; i++)
            {
                DBFile dbfile = Solution.DBFiles.List[i];
                // Inactive files are left out, and each name gets ".fil" added for display.
                if (dbfile.Active == true)
                {
                    cboTypeValue.Properties.Items.Add(dbfile.DisplayName + ".fil");
                }
            }
        }

        /// <summary>
        /// Switching to or from "Step Time" shows or hides the ramp value.
        /// </summary>
        private void cboRampType_SelectedValueChanged(object sender, EventArgs e)
        {
            ShowHideControls();
        }

        private void btnBrowseChannel_Click(object sender, EventArgs e)
        {
            // The buffer's capacity is the channel name limit and is passed as the maximum length
            // the selector may write.
            StringBuilder sbChannelName = new StringBuilder(Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS);
            int nReturn = Console.Shared.Displays.SelectChannelNameEx("", sbChannelName, sbChannelName.Capacity, 0, Console.Shared.INI.IsSolutionBcTS(), "");
            // A return of 1 means a channel was chosen. Its name also becomes the default
            // description.
            if(nReturn == 1)
            {
                txtChannel.Text = sbChannelName.ToString();
                txtDescription.Text = txtChannel.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The placeholder type items and label texts are replaced at Load and on
        /// type change. Enter triggers btnOK's validation, while Cancel closes without validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabCtrl = new DevExpress.XtraTab.XtraTabControl();
            this.tabLayout = new DevExpress.XtraTab.XtraTabPage();
            this.txtRampValue = new DevExpress.XtraEditors.TextEdit();
            this.cboRampType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelSetpointRampValue = new DevExpress.XtraEditors.LabelControl();
            this.labelSetpointRampType = new DevExpress.XtraEditors.LabelControl();
            this.cboPicklistMsg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelPicklistMsg = new DevExpress.XtraEditors.LabelControl();
            this.cboTypeValue = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelTypeValue = new DevExpress.XtraEditors.LabelControl();
            this.chkShowAtRuntime = new DevExpress.XtraEditors.CheckEdit();
            this.chkRequired = new DevExpress.XtraEditors.CheckEdit();
            this.labelTypeDescription = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cboColumnType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tabGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.btnBrowseChannel = new System.Windows.Forms.Button();
            this.txtChannel = new DevExpress.XtraEditors.TextEdit();
            this.txtResetValue = new DevExpress.XtraEditors.TextEdit();
            this.chkResetColumnCells = new DevExpress.XtraEditors.CheckEdit();
            this.txtUnits = new DevExpress.XtraEditors.TextEdit();
            this.labelUnits = new DevExpress.XtraEditors.LabelControl();
            this.txtDescription = new DevExpress.XtraEditors.TextEdit();
            this.labelDescription = new DevExpress.XtraEditors.LabelControl();
            this.chkLock = new DevExpress.XtraEditors.CheckEdit();
            this.txtInitialValue = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.labelChannel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtrl)).BeginInit();
            this.tabCtrl.SuspendLayout();
            this.tabLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRampValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRampType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPicklistMsg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTypeValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAtRuntime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequired.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboColumnType.Properties)).BeginInit();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtChannel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtResetValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkResetColumnCells.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLock.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(586, 708);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 44);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnOK.Location = new System.Drawing.Point(164, 708);
            this.btnOK.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(150, 44);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabCtrl
            // 
            this.tabCtrl.Location = new System.Drawing.Point(24, 23);
            this.tabCtrl.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedTabPage = this.tabLayout;
            this.tabCtrl.Size = new System.Drawing.Size(830, 640);
            this.tabCtrl.TabIndex = 17;
            this.tabCtrl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabGeneral,
            this.tabLayout});
            // 
            // tabLayout
            // 
            this.tabLayout.Controls.Add(this.txtRampValue);
            this.tabLayout.Controls.Add(this.cboRampType);
            this.tabLayout.Controls.Add(this.labelSetpointRampValue);
            this.tabLayout.Controls.Add(this.labelSetpointRampType);
            this.tabLayout.Controls.Add(this.cboPicklistMsg);
            this.tabLayout.Controls.Add(this.labelPicklistMsg);
            this.tabLayout.Controls.Add(this.cboTypeValue);
            this.tabLayout.Controls.Add(this.labelTypeValue);
            this.tabLayout.Controls.Add(this.chkShowAtRuntime);
            this.tabLayout.Controls.Add(this.chkRequired);
            this.tabLayout.Controls.Add(this.labelTypeDescription);
            this.tabLayout.Controls.Add(this.labelControl1);
            this.tabLayout.Controls.Add(this.cboColumnType);
            this.tabLayout.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.tabLayout.Name = "tabLayout";
            this.tabLayout.Size = new System.Drawing.Size(826, 591);
            this.tabLayout.Text = "Layout";
            // 
            // txtRampValue
            // 
            this.txtRampValue.EditValue = "10";
            this.txtRampValue.Location = new System.Drawing.Point(592, 465);
            this.txtRampValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtRampValue.Name = "txtRampValue";
            this.txtRampValue.Size = new System.Drawing.Size(192, 40);
            this.txtRampValue.TabIndex = 25;
            // 
            // cboRampType
            // 
            this.cboRampType.Location = new System.Drawing.Point(590, 396);
            this.cboRampType.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cboRampType.Name = "cboRampType";
            this.cboRampType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboRampType.Properties.Items.AddRange(new object[] {
            "Rate",
            "Time",
            "Step Time"});
            this.cboRampType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboRampType.Size = new System.Drawing.Size(190, 40);
            this.cboRampType.TabIndex = 24;
            this.cboRampType.SelectedValueChanged += new System.EventHandler(this.cboRampType_SelectedValueChanged);
            // 
            // labelSetpointRampValue
            // 
            this.labelSetpointRampValue.Location = new System.Drawing.Point(388, 465);
            this.labelSetpointRampValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelSetpointRampValue.Name = "labelSetpointRampValue";
            this.labelSetpointRampValue.Size = new System.Drawing.Size(187, 25);
            this.labelSetpointRampValue.TabIndex = 23;
            this.labelSetpointRampValue.Text = "Default Ramp Value";
            // 
            // labelSetpointRampType
            // 
            this.labelSetpointRampType.Location = new System.Drawing.Point(388, 404);
            this.labelSetpointRampType.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelSetpointRampType.Name = "labelSetpointRampType";
            this.labelSetpointRampType.Size = new System.Drawing.Size(180, 25);
            this.labelSetpointRampType.TabIndex = 22;
            this.labelSetpointRampType.Text = "Default Ramp Type";
            // 
            // cboPicklistMsg
            // 
            this.cboPicklistMsg.Location = new System.Drawing.Point(36, 315);
            this.cboPicklistMsg.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cboPicklistMsg.Name = "cboPicklistMsg";
            this.cboPicklistMsg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboPicklistMsg.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboPicklistMsg.Size = new System.Drawing.Size(730, 40);
            this.cboPicklistMsg.TabIndex = 21;
            // 
            // labelPicklistMsg
            // 
            this.labelPicklistMsg.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelPicklistMsg.Location = new System.Drawing.Point(36, 275);
            this.labelPicklistMsg.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelPicklistMsg.Name = "labelPicklistMsg";
            this.labelPicklistMsg.Size = new System.Drawing.Size(776, 35);
            this.labelPicklistMsg.TabIndex = 20;
            this.labelPicklistMsg.Text = "Picklist Message";
            // 
            // cboTypeValue
            // 
            this.cboTypeValue.Location = new System.Drawing.Point(36, 225);
            this.cboTypeValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cboTypeValue.Name = "cboTypeValue";
            this.cboTypeValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTypeValue.Size = new System.Drawing.Size(730, 40);
            this.cboTypeValue.TabIndex = 19;
            // 
            // labelTypeValue
            // 
            this.labelTypeValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelTypeValue.Location = new System.Drawing.Point(36, 179);
            this.labelTypeValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelTypeValue.Name = "labelTypeValue";
            this.labelTypeValue.Size = new System.Drawing.Size(776, 35);
            this.labelTypeValue.TabIndex = 17;
            this.labelTypeValue.Text = "Type Value Label";
            // 
            // chkShowAtRuntime
            // 
            this.chkShowAtRuntime.Location = new System.Drawing.Point(36, 475);
            this.chkShowAtRuntime.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.chkShowAtRuntime.Name = "chkShowAtRuntime";
            this.chkShowAtRuntime.Properties.Caption = "Show at runtime";
            this.chkShowAtRuntime.Size = new System.Drawing.Size(252, 40);
            this.chkShowAtRuntime.TabIndex = 16;
            // 
            // chkRequired
            // 
            this.chkRequired.Location = new System.Drawing.Point(36, 406);
            this.chkRequired.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.chkRequired.Name = "chkRequired";
            this.chkRequired.Properties.Caption = "Mark as required";
            this.chkRequired.Size = new System.Drawing.Size(252, 40);
            this.chkRequired.TabIndex = 15;
            // 
            // labelTypeDescription
            // 
            this.labelTypeDescription.Appearance.Options.UseTextOptions = true;
            this.labelTypeDescription.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelTypeDescription.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelTypeDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelTypeDescription.Location = new System.Drawing.Point(156, 88);
            this.labelTypeDescription.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelTypeDescription.Name = "labelTypeDescription";
            this.labelTypeDescription.Size = new System.Drawing.Size(554, 108);
            this.labelTypeDescription.TabIndex = 13;
            this.labelTypeDescription.Text = "Type Description";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(36, 44);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(45, 25);
            this.labelControl1.TabIndex = 11;
            this.labelControl1.Text = "Type";
            // 
            // cboColumnType
            // 
            this.cboColumnType.Location = new System.Drawing.Point(156, 38);
            this.cboColumnType.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cboColumnType.Name = "cboColumnType";
            this.cboColumnType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboColumnType.Properties.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.cboColumnType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboColumnType.Size = new System.Drawing.Size(460, 40);
            this.cboColumnType.TabIndex = 12;
            this.cboColumnType.SelectedIndexChanged += new System.EventHandler(this.cboColumnType_SelectedIndexChanged);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.btnBrowseChannel);
            this.tabGeneral.Controls.Add(this.txtChannel);
            this.tabGeneral.Controls.Add(this.txtResetValue);
            this.tabGeneral.Controls.Add(this.chkResetColumnCells);
            this.tabGeneral.Controls.Add(this.txtUnits);
            this.tabGeneral.Controls.Add(this.labelUnits);
            this.tabGeneral.Controls.Add(this.txtDescription);
            this.tabGeneral.Controls.Add(this.labelDescription);
            this.tabGeneral.Controls.Add(this.chkLock);
            this.tabGeneral.Controls.Add(this.txtInitialValue);
            this.tabGeneral.Controls.Add(this.label2);
            this.tabGeneral.Controls.Add(this.labelChannel);
            this.tabGeneral.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(826, 591);
            this.tabGeneral.Text = "General";
            // 
            // btnBrowseChannel
            // 
            this.btnBrowseChannel.Location = new System.Drawing.Point(650, 67);
            this.btnBrowseChannel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnBrowseChannel.Name = "btnBrowseChannel";
            this.btnBrowseChannel.Size = new System.Drawing.Size(54, 44);
            this.btnBrowseChannel.TabIndex = 22;
            this.btnBrowseChannel.Text = "...";
            this.btnBrowseChannel.UseVisualStyleBackColor = true;
            this.btnBrowseChannel.Click += new System.EventHandler(this.btnBrowseChannel_Click);
            // 
            // txtChannel
            // 
            this.txtChannel.Location = new System.Drawing.Point(168, 69);
            this.txtChannel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtChannel.Name = "txtChannel";
            this.txtChannel.Size = new System.Drawing.Size(460, 40);
            this.txtChannel.TabIndex = 21;
            // 
            // txtResetValue
            // 
            this.txtResetValue.Location = new System.Drawing.Point(166, 306);
            this.txtResetValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtResetValue.Name = "txtResetValue";
            this.txtResetValue.Size = new System.Drawing.Size(460, 40);
            this.txtResetValue.TabIndex = 20;
            // 
            // chkResetColumnCells
            // 
            this.chkResetColumnCells.Location = new System.Drawing.Point(30, 262);
            this.chkResetColumnCells.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.chkResetColumnCells.Name = "chkResetColumnCells";
            this.chkResetColumnCells.Properties.Caption = "Reset each row to";
            this.chkResetColumnCells.Size = new System.Drawing.Size(340, 40);
            this.chkResetColumnCells.TabIndex = 19;
            // 
            // txtUnits
            // 
            this.txtUnits.Location = new System.Drawing.Point(166, 190);
            this.txtUnits.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtUnits.Name = "txtUnits";
            this.txtUnits.Size = new System.Drawing.Size(460, 40);
            this.txtUnits.TabIndex = 18;
            // 
            // labelUnits
            // 
            this.labelUnits.Location = new System.Drawing.Point(34, 196);
            this.labelUnits.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(47, 25);
            this.labelUnits.TabIndex = 17;
            this.labelUnits.Text = "Units";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(166, 127);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(460, 40);
            this.txtDescription.TabIndex = 16;
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(34, 129);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(104, 25);
            this.labelDescription.TabIndex = 15;
            this.labelDescription.Text = "Description";
            // 
            // chkLock
            // 
            this.chkLock.Location = new System.Drawing.Point(34, 463);
            this.chkLock.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.chkLock.Name = "chkLock";
            this.chkLock.Properties.Caption = "Read-only in runtime editor";
            this.chkLock.Size = new System.Drawing.Size(340, 40);
            this.chkLock.TabIndex = 14;
            // 
            // txtInitialValue
            // 
            this.txtInitialValue.Location = new System.Drawing.Point(166, 375);
            this.txtInitialValue.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtInitialValue.Name = "txtInitialValue";
            this.txtInitialValue.Size = new System.Drawing.Size(460, 40);
            this.txtInitialValue.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(30, 381);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 25);
            this.label2.TabIndex = 12;
            this.label2.Text = "Initial Value";
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new System.Drawing.Point(34, 73);
            this.labelChannel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(76, 25);
            this.labelChannel.TabIndex = 10;
            this.labelChannel.Text = "Channel";
            // 
            // DlgColumnSetup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(878, 775);
            this.Controls.Add(this.tabCtrl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgColumnSetup";
            this.Text = "Define List Parameter";
            this.Load += new System.EventHandler(this.DlgColumnSetup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabCtrl)).EndInit();
            this.tabCtrl.ResumeLayout(false);
            this.tabLayout.ResumeLayout(false);
            this.tabLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRampValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboRampType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPicklistMsg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboTypeValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAtRuntime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequired.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboColumnType.Properties)).EndInit();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtChannel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtResetValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkResetColumnCells.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUnits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLock.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtInitialValue.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

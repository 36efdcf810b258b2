/*
 * A dialog for editing one limit row. The constructor copies the row's values, the channel's alias
 * and units, and the procedure names into the controls. UpdateControls enables or disables the
 * inputs from the Active box, and FormClosing checks the numbers only when the dialog closes with
 * OK. The caller then calls CreateUndoItem, which compares the controls with the row and returns
 * the differences as one batch of property changes, or null. The dialog never assigns the row's
 * properties itself.
 */
namespace SolutionEditors
{
    public class DlgLimitEditor : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The row being edited. It fills the controls in the constructor, and CreateUndoItem
        /// compares against it and passes it as the target of every recorded change.
        /// </summary>
        private SolutionData.LimitRow _Row;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// DialogResult is OK, which is the only result that makes FormClosing run validation.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelChannelName;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelAlias;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelUnits;
        private DevExpress.XtraEditors.CheckEdit checkActive;
        private DevExpress.XtraEditors.LabelControl labelDelayTime;
        private DevExpress.XtraEditors.TextEdit editDelayTime;
        private DevExpress.XtraEditors.CheckEdit checkLowLimit;
        private DevExpress.XtraEditors.CheckEdit checkHighLimit;
        private DevExpress.XtraEditors.TextEdit editIgnoreTime;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelIgnoreTime;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.ComboBoxEdit comboAction;

        /// <summary>
        /// InitializeComponent must run before any control is touched. The handlers are attached
        /// last, so setting checkActive.Checked here does not raise CheckActive_CheckedChanged.
        /// </summary>
        public DlgLimitEditor(SolutionData.LimitRow Row, System.Collections.Generic.IEnumerable<LookUpEditValue> Procedures)
        {
            this._Row = Row;
            InitializeComponent();

            // The caption from resources acts as the format string, filled with the row label and
            // the parent's display name. The cast throws if Parent is not a SolutionItem.
            var A = string.Format(this.Text, this._Row.Label, ((SolutionData.SolutionItem)this._Row.Parent).DisplayName);
            this.Text = A;

            foreach (var P in Procedures)
            {
                this.comboAction.Properties.Items.Add(P.Value);
            }

            var B = new System.Text.StringBuilder(256);

            this.labelChannelName.Text = this._Row.Label;
            // The same buffer is reused for both the alias lookup and the units lookup.
            Console.Shared.RDB.RDBGetHandleRead(this._Row.Label, "Alias", B);
            this.labelAlias.Text = B.ToString();
            Console.Shared.RDB.RDBGetHandleRead(this._Row.Label, "Units Label", B);
            this.labelUnits.Text = B.ToString();

            // The comparison ignores case, so "active" or "ACTIVE" also checks the box. Any other
            // value, including null, leaves it unchecked.
            this.checkActive.Checked = string.Compare("Active", this._Row.Active, true) == 0;
            this.editDelayTime.Text = this._Row.Delay;
            this.checkHighLimit.Checked = this._Row.IsHighLimit;
            // The low and high boxes share radio group 1, so exactly one is checked and it
            // reflects IsHighLimit.
            this.checkLowLimit.Checked = !this.checkHighLimit.Checked;
            // Only the action and ignore time for the row's current direction are shown. The other
            // side's values are not loaded.
            if (this.checkLowLimit.Checked)
            {
                this.comboAction.Text = this._Row.LowLimitAction;
                this.editIgnoreTime.Text = this._Row.LowLimitIgnoreTime;
            }
            else
            {
                this.comboAction.Text = this._Row.HighLimitAction;
                this.editIgnoreTime.Text = this._Row.HighLimitIgnoreTime;
            }

            this.UpdateControls();

            this.checkActive.CheckedChanged += this.CheckActive_CheckedChanged;
            this.FormClosing += this.DlgDigitalLimit_FormClosing;
        }

        /// <summary>
        /// Closing with Cancel skips validation. Closing with OK and invalid input cancels the
        /// close, so the dialog stays open with the user's edits.
        /// </summary>
        private void DlgDigitalLimit_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if ((System.Windows.Forms.DialogResult.OK == this.DialogResult) && (false == this.ValidateChanges()))
            {
                e.Cancel = true;
                return;
            }
        }

        private void CheckActive_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateControls();
        }

        /// <summary>
        /// This updates the "Enable" state of the controls depending
        /// on the state of the check box.
        /// </summary>
        private void UpdateControls()
        {
            // The low/high choice can only be changed in legacy mode. Otherwise the direction
            // stays as the row had it, and CreateUndoItem's switch branch cannot be reached.
            var LegacyMode = SolutionData.Solution.Limits.LegacyMode;
            var Checked = this.checkActive.Checked;
            this.editDelayTime.Enabled = Checked;
            this.checkLowLimit.Enabled = Checked && LegacyMode;
            this.checkHighLimit.Enabled = Checked && LegacyMode;
            this.comboAction.Enabled = Checked;
            this.editIgnoreTime.Enabled = Checked;
        }

        /// <summary>
        /// This validates that the edits produce valid values.
        /// </summary>
        /// <returns>False, if there is an error, true if no error exists.</returns>
        private bool ValidateChanges()
        {
            // An inactive limit skips validation, because its fields are disabled and
            // CreateUndoItem does not write them.
            if (this.checkActive.Checked)
            {
                if (false == this.ValidateNumber(this.editDelayTime.Text, this.labelDelayTime.Text))
                {
                    return false;
                }
                if (false == this.ValidateNumber(this.editIgnoreTime.Text, this.labelIgnoreTime.Text))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts any non-negative value that double.TryParse reads with the current culture.
        /// Empty or negative input gets a message box naming the field, with the label's colons
        /// removed (for example "Delay Time:" becomes "Delay Time"). Only the trimmed local copy is
        /// checked; the control's text is left as typed.
        /// </summary>
        private bool ValidateNumber(string Text, string Name)
        {
            Text = Text.Trim();
            Name = Name.Trim().Replace(":", "");
            double D = 0;
            if (false == double.TryParse(Text, out D) || (D < 0))
            {
                SolutionData.Solution.MsgBox(string.Format(Resource1.ERR_LIMIT_NOT_VALID_NUMBER, Name), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each changed property is added with its old and new value. Returns null when nothing
        /// differs, so callers must check for null before storing the result.
        /// </summary>
        public Console.Shared.IUndoItem CreateUndoItem()
        {
            var Item = new Console.Shared.UndoPropertyChangeMany(null);
            var C = "";
            var Changed = false;
            var IsActive = this.checkActive.Checked;
            var New_Active = (IsActive == true) ? "Active" : "Inactive";
            // This comparison is exact and case-sensitive, unlike the constructor's. A row holding
            // "active" with the box still checked is therefore rewritten as "Active".
            if (New_Active != this._Row.Active)
            {
                Changed = true;
                Item.Add(this._Row, "Active", this._Row.Active, New_Active);
            }

            // When inactive, only the Active change is recorded. Delay, actions and ignore times
            // keep their stored values.
            if (IsActive)
            {
                // Trimmed text is compared with the stored value, so " 5" against a stored "5" is
                // not treated as a change.
                C = this.editDelayTime.Text.Trim();
                if (C != this._Row.Delay)
                {
                    Changed = true;
                    Item.Add(this._Row, "Delay", this._Row.Delay, C);
                }

                //=======================================================================================
                // Change all the fields that deal with high or low but never both!
                if (this.checkHighLimit.Checked != this._Row.IsHighLimit)
                {
                    // The check box has been changed, so the row for the old setup is completely wrong
                    // simply depends if we have high or low limit active again.
                    Changed = true;
                    // Switching direction writes all four thresholds from fixed strings. Choosing
                    // high gives LowLimit and LowWarning "-2" and HighWarning and HighLimit "1".
                    // Choosing low gives "0", "0", "2", "2". The side that is not chosen gets
                    // action "None" and an empty ignore time.
                    var IsHigh = this.checkHighLimit.Checked;
                    Item.Add(this._Row, "LowLimit", this._Row.LowLimit, (IsHigh == true) ? "-2" :"0");
                    Item.Add(this._Row, "LowWarning", this._Row.LowWarning, (IsHigh == true) ?"-2":"0");
                    Item.Add(this._Row, "HighWarning", this._Row.HighWarning, (IsHigh == true) ?"1":"2");
                    Item.Add(this._Row, "HighLimit", this._Row.HighLimit, (IsHigh == true) ?"1": "2");

                    C = this.comboAction.Text.Trim();
                    Item.Add(this._Row, "LowLimitAction", this._Row.LowLimitAction, (IsHigh == true)? "None" : C);
                    Item.Add(this._Row, "HighLimitAction", this._Row.HighLimitAction,  (IsHigh == true) ? C : "None");

                    C = this.editIgnoreTime.Text.Trim();
                    Item.Add(this._Row, "LowLimitIgnoreTime", this._Row.LowLimitIgnoreTime, (IsHigh) ?"" : C);
                    Item.Add(this._Row, "HighLimitIgnoreTime", this._Row.HighLimitIgnoreTime, (IsHigh) ?C : "");
                }
                else
                {
                    // The check box hasn't been changed, we need to change the limit that was previously visible.
                    C = this.comboAction.Text.Trim();
                    // The stored value on the same side as the radio choice. This matches the
                    // value the constructor loaded into the controls.
                    var C2 = (this.checkHighLimit.Checked) ? this._Row.HighLimitAction : this._Row.LowLimitAction;
                    if (C != C2)
                    {
                        Changed = true;
                        if (this.checkHighLimit.Checked)
                        {
                            Item.Add(this._Row, "HighLimitAction", this._Row.HighLimitAction, C);
                        }
                        else
                        {
                            Item.Add(this._Row, "LowLimitAction", this._Row.LowLimitAction, C);
                        }
                    }

                    C = this.editIgnoreTime.Text.Trim();
                    C2 = (this.checkHighLimit.Checked) ? this._Row.HighLimitIgnoreTime : this._Row.LowLimitIgnoreTime;
                    if (C != C2)
                    {
                        Changed = true;
                        if (this.checkHighLimit.Checked)
                        {
                            Item.Add(this._Row, "HighLimitIgnoreTime", this._Row.HighLimitIgnoreTime, C);
                        }
                        else
                        {
                            Item.Add(this._Row, "LowLimitIgnoreTime", this._Row.LowLimitIgnoreTime, C);
                        }
                    }
                }
            }

            // Warning limit actions are currently not used, so they are reset whenever something changed.
            if (Changed)
            {
                // Warning actions are cleared only when they hold a value, so no change is
                // recorded for an action that is already empty.
                if (false == string.IsNullOrEmpty(this._Row.LowWarningAction))
                {
                    Item.Add(this._Row, "LowWarningAction", this._Row.LowWarningAction, "");
                }
                if (false == string.IsNullOrEmpty(this._Row.HighWarningAction))
                {
                    Item.Add(this._Row, "HighWarningAction", this._Row.HighWarningAction, "");
                }
            }

            if (false == Changed)
            {
                return null;
            }
            return Item;
        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from the resource file. Making low and high radio styles with a
        /// shared group index keeps the two choices mutually exclusive.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgLimitEditor));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelChannelName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelAlias = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelUnits = new DevExpress.XtraEditors.LabelControl();
            this.checkActive = new DevExpress.XtraEditors.CheckEdit();
            this.labelDelayTime = new DevExpress.XtraEditors.LabelControl();
            this.editDelayTime = new DevExpress.XtraEditors.TextEdit();
            this.checkLowLimit = new DevExpress.XtraEditors.CheckEdit();
            this.checkHighLimit = new DevExpress.XtraEditors.CheckEdit();
            this.editIgnoreTime = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelIgnoreTime = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.comboAction = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDelayTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLowLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHighLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editIgnoreTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboAction.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelChannelName
            // 
            resources.ApplyResources(this.labelChannelName, "labelChannelName");
            this.labelChannelName.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelChannelName.Name = "labelChannelName";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelAlias
            // 
            resources.ApplyResources(this.labelAlias, "labelAlias");
            this.labelAlias.Name = "labelAlias";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            // 
            // checkActive
            // 
            resources.ApplyResources(this.checkActive, "checkActive");
            this.checkActive.Name = "checkActive";
            this.checkActive.Properties.Caption = resources.GetString("checkActive.Properties.Caption");
            // 
            // labelDelayTime
            // 
            this.labelDelayTime.Appearance.Options.UseTextOptions = true;
            this.labelDelayTime.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelDelayTime, "labelDelayTime");
            this.labelDelayTime.Name = "labelDelayTime";
            // 
            // editDelayTime
            // 
            resources.ApplyResources(this.editDelayTime, "editDelayTime");
            this.editDelayTime.Name = "editDelayTime";
            // 
            // checkLowLimit
            // 
            resources.ApplyResources(this.checkLowLimit, "checkLowLimit");
            this.checkLowLimit.Name = "checkLowLimit";
            this.checkLowLimit.Properties.Caption = resources.GetString("checkLowLimit.Properties.Caption");
            this.checkLowLimit.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this.checkLowLimit.Properties.RadioGroupIndex = 1;
            this.checkLowLimit.TabStop = false;
            // 
            // checkHighLimit
            // 
            resources.ApplyResources(this.checkHighLimit, "checkHighLimit");
            this.checkHighLimit.Name = "checkHighLimit";
            this.checkHighLimit.Properties.Caption = resources.GetString("checkHighLimit.Properties.Caption");
            this.checkHighLimit.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this.checkHighLimit.Properties.RadioGroupIndex = 1;
            this.checkHighLimit.TabStop = false;
            // 
            // editIgnoreTime
            // 
            resources.ApplyResources(this.editIgnoreTime, "editIgnoreTime");
            this.editIgnoreTime.Name = "editIgnoreTime";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelIgnoreTime
            // 
            resources.ApplyResources(this.labelIgnoreTime, "labelIgnoreTime");
            this.labelIgnoreTime.Name = "labelIgnoreTime";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // comboAction
            // 
            resources.ApplyResources(this.comboAction, "comboAction");
            this.comboAction.Name = "comboAction";
            this.comboAction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboAction.Properties.Buttons"))))});
            this.comboAction.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // DlgDigitalLimit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboAction);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelIgnoreTime);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.editIgnoreTime);
            this.Controls.Add(this.checkHighLimit);
            this.Controls.Add(this.checkLowLimit);
            this.Controls.Add(this.editDelayTime);
            this.Controls.Add(this.labelDelayTime);
            this.Controls.Add(this.checkActive);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelAlias);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelChannelName);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDigitalLimit";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.checkActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editDelayTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLowLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkHighLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editIgnoreTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboAction.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

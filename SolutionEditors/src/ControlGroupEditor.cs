/*
 * A user control that edits one ControlGroup's PID settings through WinForms data bindings,
 * recording each edit as an UndoPropertyChange in the group's UndoManager. Setting Item loads a
 * group: it fills each channel combo from RDB.ChannelNames, filtered by channel type, binds each
 * editor to a group property and attaches validation or change handlers the first time. The
 * _SettingItem flag stays true during that load, so change handlers do not record undo entries or
 * overwrite the setpoint range. The "..." buttons open the channel selector and push the chosen
 * name through validation, which records the undo entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Console.Shared;
using SolutionData;
using System.ComponentModel;

namespace SolutionEditors {
    public partial class ControlGroupEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor {

        private SolutionData.ControlGroup _ControlGroup;
        private UndoManager _UndoManager;

        public ControlGroupEditor() {
            InitializeComponent();
            // Runs after InitializeComponent so that the controls it walks already exist.
            EnumControls(this);
            // Focusing the right-clicked control first means the popup's cut, copy and paste,
            // which message the focused window, act on that control.
            barManager1.QueryShowPopupMenu += BarManager1_QueryShowPopupMenu;
        }

        /// <summary>
        /// Walks the control tree recursively and registers popupMenu1 as the context menu of
        /// editor controls, descending into containers such as groupBox1.
        /// </summary>
        private void EnumControls(System.Windows.Forms.Control c) {
            foreach (System.Windows.Forms.Control cc in c.Controls) {
                BaseEdit be = c as BaseEdit;
                if (be != null) {
                    barManager1.SetPopupContextMenu(c, popupMenu1);
                } else {
                    EnumControls(cc);
                }
            }
        }

        private void BarManager1_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e) {
            e.Control.Focus();
        }

        /// <summary>
        /// Rebuilds a combo's list from RDB.ChannelNames. An empty channelTypes keeps every
        /// channel; otherwise channelTypes is a tab-separated list of type names, and a channel is
        /// kept only when its type read succeeds (returns 0) and the type name occurs anywhere in
        /// that string. For example, with "Analog Output\tVirtual Input\tVirtual Output", a channel
        /// whose type is "Virtual Input" is added.
        /// </summary>
        private void FillComboBoxChannels(ComboBoxEdit cmb, string channelTypes = "") {

            cmb.Properties.Sorted = true;
            // BeginUpdate and EndUpdate bracket the clear and refill so the list is repainted once
            // rather than per item.
            cmb.Properties.Items.BeginUpdate();
            cmb.Properties.Items.Clear();
            // Capacity is sized for the unfiltered case, the largest the list can become.
            cmb.Properties.Items.Capacity = RDB.ChannelNames.Length;

            if (channelTypes == "") {
                foreach (string channel in RDB.ChannelNames) {
                    cmb.Properties.Items.Add(channel);
                }
            } else {
                foreach (string channel in RDB.ChannelNames) {
                    short chType = 0;
                    if (RDB.RDBGetHandleRead(channel, "Channel Type", ref chType) == 0) {
                        string type = RDB.GetChanType(chType);
                        if (channelTypes.IndexOf(type) >= 0) {
                            cmb.Properties.Items.Add(channel);
                        }
                    }
                }
            }
            cmb.Properties.Items.EndUpdate();
        }

        // Store and return the properties we have bound
        private Dictionary<object, List<string>> _ObjectProperties;

        /// <summary>
        /// Returns the list of property names recorded for the object, or null when none were
        /// recorded.
        /// </summary>
        protected List<string> GetObjectProperties(object Object) {
            bool found = _ObjectProperties.TryGetValue(Object, out List<string> Props);
			if (!found) {
				Props =null;
			}
			return Props;
        }

        /// <summary>
        /// Records that Name is bound on Object, creating the object's list on first use and
        /// skipping a name already present. Nothing is recorded while the dictionary is null.
        /// </summary>
        protected void SaveObjectProperty(object Object, string Name) {

            if (_ObjectProperties == null) {
                return;
            }

            List<string> Props = null;
            bool found = _ObjectProperties.TryGetValue(Object, out Props);
            if (!found) {
                Props = new List<string>();
                _ObjectProperties.Add(Object, Props);
            }

            if (!Props.Contains(Name)) {
                Props.Add(Name);
            }
        }

        /// <summary>
        /// Handles Validating for bound text and combo editors: when the value differs from the one
        /// the editor held before, it records an undo entry holding the old and new values for the
        /// first binding's source object and field.
        /// </summary>
        private void TextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e) {

            if (!(sender is BaseEdit be)) {
                return;
            }

            object value = be.EditValue;
            object oldvalue = be.OldEditValue;

            // This compares references, so the same object as before records nothing.
            if (value == oldvalue) {
                return;
            }

            object o = ((Control)sender).DataBindings[0].DataSource;
            string field = ((Control)sender).DataBindings[0].BindingMemberInfo.BindingField;

            // Recording the field before adding the undo entry keeps the bound-property list in
            // step with edits.
            SaveObjectProperty(o, field);
            _UndoManager?.Add(new UndoPropertyChange(o, field, oldvalue, value));
        }

        /// <summary>
        /// Handles Modified on a bound check box. The old value is taken as the negation of the
        /// current Checked state, since a check box toggle only flips between the two states.
        /// </summary>
        private void CheckEdit_Modified(object sender, EventArgs e) {
            // Skips recording while the undo manager is itself applying a change, so undoing does
            // not create new undo entries.
            if (_UndoManager.IsUndoing) {
                return;
            }

            CheckEdit cb = sender as CheckEdit;

            object o = cb.DataBindings[0].DataSource;
            string field = cb.DataBindings[0].BindingMemberInfo.BindingField;
            // Writes to the source now so the property already holds the new value when the undo
            // entry is added.
            cb.DataBindings[0].WriteValue();    // enable Undo

            _UndoManager.Add(new UndoPropertyChange(o, field, !cb.Checked, cb.Checked));

        }

        private void LookupEdit_EditValueChanged(object sender, EventArgs e) {
            HandleLookUpEditChanged(sender, e);
        }

        /// <summary>
        /// Handle EditValueChanged on a LookUpEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected bool HandleLookUpEditChanged(object sender, EventArgs e) {
            // Loading a group or applying an undo both change EditValue, and neither must create
            // an undo entry.
            if (_SettingItem || _UndoManager.IsUndoing) {
                return false;
            }

            if (!(sender is BaseEdit le)) {
                return false;
            }

            object value = le.EditValue;
            object oldvalue = le.OldEditValue;

            if (value == oldvalue) {
                return false;
            }

            // If there is no binding, we can't support undo
            if (le.DataBindings.Count >= 1) {
                object o = le.DataBindings[0].DataSource;
                string field = le.DataBindings[0].BindingMemberInfo.BindingField;
                _UndoManager?.Add(new UndoPropertyChange(o, field, oldvalue, value));
            }

            // True means a real change passed the guards, whether or not an undo entry could be
            // added.
            return true;
        }

        /// <summary>
        /// Binds EditValue to PropName on Object. Also used for the combo editors, which derive
        /// from TextEdit.
        /// </summary>
        protected void BindEdit(TextEdit edit, object Object, string PropName) {
            // Checked before clearing: an editor that already had a binding has its Validating
            // handler, so rebinding for a new group does not attach a second one.
            bool AddHandlers = (edit.DataBindings.Count == 0);

            // Need to clear previous bindings - they are on DataSource
            edit.DataBindings.Clear();
            edit.DataBindings.Add("EditValue", Object, PropName);

            if (AddHandlers) {
                edit.Validating += new CancelEventHandler(TextEdit_Validating);
            }
            SaveObjectProperty(Object, PropName);
        }

        /// <summary>
        /// Same pattern as the text overload, but binds Checked and records undo on Modified.
        /// </summary>
        protected void BindEdit(CheckEdit edit, object Object, string PropName) {
            bool AddHandlers = (edit.DataBindings.Count == 0);

            // Need to clear previous bindings - they are on DataSource
            edit.DataBindings.Clear();
            edit.DataBindings.Add("Checked", Object, PropName);

            if (AddHandlers) {
                edit.Modified += new EventHandler(CheckEdit_Modified);
            }
            SaveObjectProperty(Object, PropName);
        }

        /// <summary>
        /// Configure a LookUpEdit
        /// </summary>
        /// <param name="edit"></param>
        /// <param name="Object"></param>
        /// <param name="PropName"> name of the bound property</param>
        /// <param name="Values"></param>
        /// <param name="SupportUndo"></param>
        protected void BindLookUpEdit(LookUpEdit edit, object Object, string PropName, IList<LookUpEditValue> Values, bool SupportUndo = true) {
            // Like the other binders, the handler is attached only on the first bind, detected by
            // having no existing binding.
            bool AddHandlers = (edit.DataBindings.Count == 0);

            edit.Properties.DataSource = Values;
            edit.Properties.ValueMember = "Value";
            edit.Properties.DisplayMember = "Display";
            edit.Properties.ShowHeader = false;
            edit.Properties.ShowFooter = false;
            edit.Properties.Columns.Clear();
            edit.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Display"));
            // Showing one row per value means the drop-down never needs to scroll, e.g. six rows
            // for PIDTypeValues.
            edit.Properties.DropDownRows = Values.Count;
            // Keeps the popup at least as wide as the editor.
            edit.Properties.PopupFormMinSize = new System.Drawing.Size(edit.Width, 0);

            edit.DataBindings.Clear();
            edit.DataBindings.Add("EditValue", Object, PropName);


            if (SupportUndo & AddHandlers) {
                // NOTE: modified only gets called when the value is applied.  Use
                // Editvalue changed, or in more complex cases CloseUp
                edit.EditValueChanged += new EventHandler(LookupEdit_EditValueChanged);
            }
            SaveObjectProperty(Object, PropName);
        }

        /// <summary>
        /// Binds one windup combo to PropertyName on the current group. The button's Tag doubles as
        /// a first-time marker: when null, the button is linked to its combo, the click handler and
        /// Validating handler are attached and the list is filled with Virtual Output channels, so
        /// later loads only rebind.
        /// </summary>
        private void ConfigureWindup(string PropertyName, ComboBoxEdit edit, SimpleButton btn) {

            if (btn.Tag == null) {
                btn.Tag = edit;
                btn.Click += new EventHandler(Btn_Click);
                FillComboBoxChannels(edit, "Virtual Output");
                edit.Validating += new CancelEventHandler(TextEdit_Validating);
            }

            // Clears the binding to the previous group before binding to the new one.
            edit.DataBindings.Clear();

            edit.DataBindings.Add("EditValue", _ControlGroup, PropertyName);
        }

        /// <summary>
        /// Apply a selected channel to the edit.
        /// </summary>
        private void SaveSelectChannel(ComboBoxEdit edit, string NewValue) {

            edit.EditValue = NewValue;
            edit.IsModified = true;
            edit.DoValidate(PopupCloseMode.Immediate);
        }

        /// <summary>
        /// Click handler shared by the twelve windup buttons; the target combo comes from the
        /// button's Tag set by ConfigureWindup. The selector starts with no channel, and a
        /// cancelled or empty result leaves the combo unchanged.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e) {
            string s = SelectChannel("");

            if (!String.IsNullOrEmpty(s)) {
                ComboBoxEdit b = ((SimpleButton)sender).Tag as ComboBoxEdit;
                SaveSelectChannel(b, s);
            }
        }

        /// <summary>
        /// True only while the Item setter is loading a group; read by the lookup and feedback
        /// change handlers.
        /// </summary>
        private bool _SettingItem = false;

        // Must implement
        public object Item {
            get {
                return _ControlGroup;
            }
            set {
                // Set before any binding, because binding raises EditValueChanged on cmbPIDType
                // and cmbFeedback.
                _SettingItem = true;

                _ControlGroup = value as SolutionData.ControlGroup;

                System.Windows.Forms.Application.UseWaitCursor = true;

                // Assigned directly rather than bound, so this read-only box gets no undo handler.
                txtPIDName.Text = _ControlGroup.PIDName;

                // set so we can edit in mixed mode
                BindEdit(txtModeName, _ControlGroup, "Name");

                BindLookUpEdit(cmbPIDType, _ControlGroup, "PIDType", PIDTypeValues);

                // Frequency
                cmbFrequency.Properties.Items.Clear();

                // The 1000 Hz choice is offered only when the INI setting enables it; the list is
                // rebuilt on every load so it follows that setting.
                if (Console.Shared.INI.IsEnable1KHz()) {
                    cmbFrequency.Properties.Items.AddRange(new object[] { "1000", "100", "50", "10", "5", "2", "1" });
                } else {
                    cmbFrequency.Properties.Items.AddRange(new object[] { "100", "50", "10", "5", "2", "1" });
                }
                BindEdit(cmbFrequency, _ControlGroup, "FrequencyHz");

                BindEdit(chkReverseActing, _ControlGroup, "ReverseActing");

                FillComboBoxChannels(cmbLoopSetpoint);

                BindEdit(cmbLoopSetpoint, _ControlGroup, "LoopSetpoint");

                // Loop setpoint range
                FillComboBoxChannels(cmbLoopSetpointMin, channelTypes: "Virtual Output");
                BindEdit(cmbLoopSetpointMin, _ControlGroup, "SPMin");

                FillComboBoxChannels(cmbLoopSetpointMax, channelTypes: "Virtual Output");
                BindEdit(cmbLoopSetpointMax, _ControlGroup, "SPMax");

                // Feedback
                FillComboBoxChannels(cmbFeedback, "Temperature\tAnalog Input\tAnalog Output\tFrequency\tTotalize\tGated Totalize\tPeriod\tVirtual Input\tVirtual Output\t");
                BindEdit(cmbFeedback, _ControlGroup, "Feedback");

                // Output 
                FillComboBoxChannels(cmbOutput, "Analog Output\tVirtual Input\tVirtual Output");
                BindEdit(cmbOutput, _ControlGroup, "Output");

                // Feedforward
                FillComboBoxChannels(cmbFeedforward, "Virtual Input\tVirtual Output");
                // Added after filling, so these two entries join the channel names in the sorted
                // list.
                cmbFeedforward.Properties.Items.Add("");    // empty
                cmbFeedforward.Properties.Items.Add("DONOTUSE");    // unused

                BindEdit(cmbFeedforward, _ControlGroup, "Feedforward");

                // P
                FillComboBoxChannels(cmbP, "Virtual Output");
                BindEdit(cmbP, _ControlGroup, "P");

                FillComboBoxChannels(cmbI, "Virtual Output");
                BindEdit(cmbI, _ControlGroup, "I");

                FillComboBoxChannels(cmbD, "Virtual Output");
                BindEdit(cmbD, _ControlGroup, "D");


                // Each call pairs a group property with its combo and "..." button;
                // cmbPIDType_EditValueChanged later enables or disables these pairs as a set.
                ConfigureWindup("EnablePID", comboBoxEdit1, simpleButton1);
                ConfigureWindup("Follow", comboBoxEdit2, simpleButton2);
                ConfigureWindup("Foldback", comboBoxEdit3, simpleButton3);
                ConfigureWindup("FoldbackReset", comboBoxEdit4, simpleButton4);
                ConfigureWindup("FoldbackStatus", comboBoxEdit5, simpleButton5);
                ConfigureWindup("PIDError", comboBoxEdit6, simpleButton6);
                ConfigureWindup("KpTotal", comboBoxEdit7, simpleButton7);
                ConfigureWindup("KiTotal", comboBoxEdit8, simpleButton8);
                ConfigureWindup("KdTotal", comboBoxEdit9, simpleButton9);
                ConfigureWindup("PIDTotal", comboBoxEdit10, simpleButton10);
                ConfigureWindup("PIDMinOutput", comboBoxEdit11, simpleButton11);
                ConfigureWindup("PIDMaxOutput", comboBoxEdit12, simpleButton12);

                // The undo manager is switched to the new group's only after all bindings are in
                // place.
                _UndoManager = _ControlGroup.UndoManager;
                Application.UseWaitCursor = false;
                // Cleared last so handlers resume normal behaviour only once the whole group is
                // loaded.
                _SettingItem = false;
            }
        }



        // Must implement
        public FindItem FindItem {
            set {
            }
        }

        // Handle copy/cut/paste where applicable
        private void HandleHotKey(int Message) {
            // GetFocus and SendMessage here are the extension wrappers for the Win32 calls.
            IntPtr focus = System.Windows.Forms.Extensions.GetFocus();     // From Win32
            // With no focused window there is nothing to send the message to.
            if (IntPtr.Zero != focus) {
                focus.SendMessage(Message, IntPtr.Zero, IntPtr.Zero);  // From Win32
            }
        }

        private void btnCut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            HandleHotKey(768);
        }

        private void btnCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            HandleHotKey(769);
        }

        private void btnPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            HandleHotKey(770);
        }

        // Select a channel by launching the channel selector
        private string SelectChannel(string channel) {
            // The selector writes the chosen name into this 256-character buffer; its size matches
            // the length argument passed with it.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            // Only a return of 1 takes the buffer's text; any other result returns the channel
            // passed in unchanged.
            if ((Console.Shared.Displays.SelectChannelNameEx(channel, sb, 256, 0, Console.Shared.INI.IsSolutionBcTS(), "") == 1)) {
                channel = sb.ToString();
            }
            return channel;
        }

        /// <summary>
        /// Opens the selector at the combo's current channel. Because a cancelled selection returns
        /// that same channel, it is applied again and validated; an empty result is ignored.
        /// </summary>
        private void HandleChannelsClick(ComboBoxEdit cmb) {
            string channel = cmb.EditValue as string;
            string result = SelectChannel(channel);
            if (!String.IsNullOrEmpty(result)) {
                SaveSelectChannel(cmb, result);
            }
        }

        /// <summary>
        /// The string values "1" to "6" are what cmbPIDType's EditValue holds, and
        /// cmbPIDType_EditValueChanged tests for "2", "3" and "6".
        /// </summary>
        public static LookUpEditValue[] PIDTypeValues = {
                new LookUpEditValue("1", Properties.Resources.PIDTYPE_CLOSED_LOOP),
                new LookUpEditValue("2", Properties.Resources.PIDTYPE_OPEN_LOOP_PERCENT),
                new LookUpEditValue("3", Properties.Resources.PIDTYPE_OPEN_LOOP_EU),
                new LookUpEditValue("4", Properties.Resources.PIDTYPE_ADAPT_PID),
                new LookUpEditValue("5", Properties.Resources.PIDTYPE_ADAPT_MOTORING),
                new LookUpEditValue("6", Properties.Resources.PIDTYPE_WINDUP_CLAMPING)
                };

        private void btnLoopSetpoint_Click(object sender, EventArgs e) {
            HandleChannelsClick(cmbLoopSetpoint);
        }

        private void btnFeedback_Click(object sender, EventArgs e) {
            HandleChannelsClick(cmbFeedback);
        }

        private void btnOutput_Click(object sender, EventArgs e) {
            HandleChannelsClick(cmbOutput);
        }

        private void btnFeedforward_Click(object sender, EventArgs e) {
            HandleChannelsClick(cmbFeedforward);
        }


        /// <summary>
        /// Shows the selected output channel's Low Rail and High Rail values, or "????" when a read
        /// returns a negative error code.
        /// </summary>
        private void cmbOutput_EditValueChanged(object sender, EventArgs e) {
            string c = cmbOutput.SelectedItem as string;
            float Min = -1;
            short err = RDB.RDBGetHandleRead(c, "Low Rail", ref Min);
            txtOutputMin.Text = (err < 0) ? "????" : Min.ToString();
            float Max = -1;
            err = RDB.RDBGetHandleRead(c, "High Rail", ref Max);
            txtOutputMax.Text = (err < 0) ? "????" : Max.ToString();

        }

        /// <summary>
        /// Shows the selected feedback channel's Low EU and High EU values in the read-only boxes,
        /// "????" when a read fails.
        /// </summary>
        private void cmbFeedback_EditValueChanged(object sender, EventArgs e) {
            string c = cmbFeedback.SelectedItem as string;
            float Min = -1;
            short err = RDB.RDBGetHandleRead(c, "Low EU", ref Min);
            txtFeedbackMin.Text = (err < 0) ? "????" : Min.ToString();
            // After loading, a new feedback channel copies its EU range into SPMin and SPMax. The
            // combo is unbound before the property is set and rebound after, so it displays the
            // new value; a failed read copies "????".
            if (!_SettingItem) {
                cmbLoopSetpointMin.DataBindings.Clear();
                _ControlGroup.SPMin = txtFeedbackMin.Text;
                BindEdit(cmbLoopSetpointMin, _ControlGroup, "SPMin");
            }

            float Max = -1;
            err = RDB.RDBGetHandleRead(c, "High EU", ref Max);
            txtFeedbackMax.Text = (err < 0) ? "????" : Max.ToString();

            if (!_SettingItem) {
                cmbLoopSetpointMax.DataBindings.Clear();
                _ControlGroup.SPMax = txtFeedbackMax.Text;
                BindEdit(cmbLoopSetpointMax, _ControlGroup, "SPMax");
            }

        }
        // Set disabled state for various items based on the PID Type
        private void cmbPIDType_EditValueChanged(object sender, EventArgs e) {
            // Enables controls by PID type. For example, type "1" leaves P, I, D and Reverse
            // Acting enabled and disables all windup rows, while type "6" enables the windup rows
            // and disables Reverse Acting.
            string type = cmbPIDType.EditValue as string;

            bool enable = true;
            // For the open loop modes, the P, I and D values are not used
            if (type == "3" || type == "2") {
                enable = false;
            }
            cmbP.Enabled = enable;
            cmbI.Enabled = enable;
            cmbD.Enabled = enable;

            // For one mode - windup clamping, the windup channels are used
            var ctrls = new SimpleButton[] { simpleButton1, simpleButton2, simpleButton3, simpleButton4, simpleButton5, simpleButton6, simpleButton7, simpleButton8, simpleButton9, simpleButton10, simpleButton11, simpleButton12 };
            bool winduponly = "6" == type;
            foreach (SimpleButton b in ctrls) {
                Control c = b as Control;
                c.Enabled = winduponly;
                // A button not yet set up by ConfigureWindup has no Tag, so only the button itself
                // is toggled.
                Control edit = c.Tag as Control;
                if (null != edit) {
                    edit.Enabled = winduponly;
                }
            }
            chkReverseActing.Enabled = !winduponly;
        }
    }
}

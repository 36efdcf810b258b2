/*
 * Edits up to three actions, each a destination paired with a message, in a dialog with OK and
 * Cancel. The constructor loads a map from destination names to known messages and lists those
 * names in every destination combo. Picking a destination refills the message choices on its row.
 * Actions turns the rows into one string and parses such a string back into the rows. http
 * destinations join their message with "?" and all other destinations use ">>".
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SolutionEditors
{
    public class DataLogActionsForm : XtraForm
    {
        /// <summary>
        /// Matches the three destination and message row pairs; indexes outside 0..2 read as "" and
        /// writes to them are ignored.
        /// </summary>
        private const int NumberActions = 3;
        /// <summary>
        /// Keys are matched ignoring case under the current culture, so a selected destination
        /// finds its message list whatever its casing.
        /// </summary>
        private Dictionary<string, StringCollection> _MapMailslotToMessages = new Dictionary<string, StringCollection>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// A destination "httpA" with message "m" gives "httpA?m", or just "httpA" when the message
        /// is empty. A destination "D" with message "M" gives "D&gt;&gt;M". An empty destination
        /// returns the message alone, and an empty row returns "", which ends the Actions getter.
        /// </summary>
        private string GetDestinationAndMessage(int i)
        {
            string sDest = GetDestination(i);
            string sMessage = GetMessage(i);
            string sDestMessage = sMessage;
            if (sDest.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                sDestMessage = sDest;
                if (!string.IsNullOrEmpty(sMessage))
                {
                    sDestMessage = sDestMessage + "?";
                    sDestMessage = sDestMessage + sMessage;
                }
            }
            else if (!string.IsNullOrEmpty(sDest))
            {
                sDestMessage = string.Format("{0}>>{1}", sDest, sMessage);
            }
            return sDestMessage;
        }

        /// <summary>
        /// Reverses GetDestinationAndMessage by splitting at the first separator. For example,
        /// "D&gt;&gt;M&gt;&gt;N" gives destination "D" and message "M&gt;&gt;N", and text with no
        /// separator becomes the destination with an empty message.
        /// </summary>
        private void SetDestinationAndMessage(int i, string sDestMessage)
        {
            int iDest = -1;
            string sDestMessageSeperator = @"?";
            if (sDestMessage.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                iDest = sDestMessage.IndexOf(sDestMessageSeperator);
            }
            else
            {
                sDestMessageSeperator = ">>";
                iDest = sDestMessage.IndexOf(">>");
            }
            if (-1 != iDest)
            {
                // The destination must be set before the message because SetDestination runs the
                // selection handler, which clears the message combo's selection; the message
                // written afterwards survives.
                SetDestination(i, sDestMessage.Substring(0, iDest));
                SetMessage(i, sDestMessage.Substring(iDest + sDestMessageSeperator.Length));
            }
            else
            {
                SetDestination(i, sDestMessage);
                SetMessage(i, "");
            }
        }

        /// <summary>
        /// Reads the destination combo of row i, or "" when i is outside 0..2.
        /// </summary>
        private string GetDestination(int i)
        {
            string sDest = "";
            switch (i)
            {
                case 0:
                    {
                        sDest = cmbDestination1.Text;
                        break;
                    }
                case 1:
                    {
                        sDest = cmbDestination2.Text;
                        break;
                    }
                case 2:
                    {
                        sDest = cmbDestination3.Text;
                        break;
                    }
                default:
                    {
                        sDest = "";
                        break;
                    }
            }
            return sDest;
        }
        /// <summary>
        /// The selection is cleared first so that the new text stands on its own rather than as a
        /// chosen list item.
        /// </summary>
        private void SetDestination(int i, string value)
        {
            ComboBoxEdit cmbDest = null;
            switch (i)
            {
                case 0:
                    {
                        cmbDest = cmbDestination1;
                        break;
                    }
                case 1:
                    {
                        cmbDest = cmbDestination2;
                        break;
                    }
                case 2:
                    {
                        cmbDest = cmbDestination3;
                        break;
                    }
                default:
                    {
                        cmbDest = null;
                        break;
                    }
            }
            if (null != cmbDest)
            {
                cmbDest.SelectedItem = null;
                cmbDest.Text = value;
                // The handler is called directly so the paired message combo is reset, just as
                // after a user selection.
                cmbDestination_SelectedIndexChanged(cmbDest, new EventArgs());
            }
        }

        /// <summary>
        /// Reads the message combo of row i, or "" when i is outside 0..2.
        /// </summary>
        private string GetMessage(int i)
        {
            string sMessage = "";
            switch (i)
            {
                case 0:
                    {
                        sMessage = cmbMessage1.Text;
                        break;
                    }
                case 1:
                    {
                        sMessage = cmbMessage2.Text;
                        break;
                    }
                case 2:
                    {
                        sMessage = cmbMessage3.Text;
                        break;
                    }
                default:
                    {
                        sMessage = "";
                        break;
                    }
            }
            return sMessage;
        }
        /// <summary>
        /// Unlike SetDestination, this calls no handler, so the message list of the row is left as
        /// it is.
        /// </summary>
        private void SetMessage(int i, string value)
        {
            ComboBoxEdit cmbMsg = null;
            switch (i)
            {
                case 0:
                    {
                        cmbMsg = cmbMessage1;
                        break;
                    }
                case 1:
                    {
                        cmbMsg = cmbMessage2;
                        break;
                    }
                case 2:
                    {
                        cmbMsg = cmbMessage3;
                        break;
                    }
                default:
                    {
                        cmbMsg = null;
                        break;
                    }
            }
            if (null != cmbMsg)
            {
                cmbMsg.SelectedItem = null;
                cmbMsg.Text = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the combos that the following
        /// lines fill and wire.
        /// </summary>
        public DataLogActionsForm()
        {
            InitializeComponent();
            // The map is passed by ref, so ReadCommandList can fill or replace the field before
            // its keys are copied into the three destination lists.
            Console.Shared.MessageForm.ReadCommandList(ref _MapMailslotToMessages);
            cmbDestination1.SelectedIndexChanged += cmbDestination_SelectedIndexChanged;
            cmbDestination1.Properties.Items.AddRange(this._MapMailslotToMessages.Keys.ToArray());
            cmbDestination2.SelectedIndexChanged += cmbDestination_SelectedIndexChanged;
            cmbDestination2.Properties.Items.AddRange(this._MapMailslotToMessages.Keys.ToArray());
            cmbDestination3.SelectedIndexChanged += cmbDestination_SelectedIndexChanged;
            cmbDestination3.Properties.Items.AddRange(this._MapMailslotToMessages.Keys.ToArray());
        }

        /// <summary>
        /// Finds the message combo on the sender's row. The message list is replaced only when a
        /// selected destination is a key of the map; otherwise the previous list stays.
        /// </summary>
        private void cmbDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxEdit cmbDestination = (ComboBoxEdit)sender;
            ComboBoxEdit cmbMessageForDest = null;
            if (cmbDestination == cmbDestination1)
            {
                cmbMessageForDest = cmbMessage1;
            }
            else if (cmbDestination == cmbDestination2)
            {
                cmbMessageForDest = cmbMessage2;
            }
            else if (cmbDestination == cmbDestination3)
            {
                cmbMessageForDest = cmbMessage3;
            }
            StringCollection sc = new StringCollection();
            if (null != cmbDestination.SelectedItem)
            {
                string sDestName = (string)cmbDestination.SelectedItem;
                if (_MapMailslotToMessages.ContainsKey(sDestName))
                {
                    sc = _MapMailslotToMessages[sDestName];
                    cmbMessageForDest.Properties.Items.Clear();
                    cmbMessageForDest.Properties.Items.AddRange(sc);
                }
            }
            // The message selection is cleared on every call, even when the list was not replaced.
            cmbMessageForDest.SelectedItem = null;
        }

        private void DataLogActionsForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The row strings are joined in order with no separator, so parsing them back relies on
        /// each non-http destination starting with "\\".
        /// </summary>
        public string Actions
        {
            get
            {
                string actions = "";
                for (int iAction = 0; iAction < NumberActions; iAction++)
                {
                    string sValue = GetDestinationAndMessage(iAction);
                    if (string.IsNullOrEmpty(sValue))
                    {
                        // A blank row ends the list, so rows after the first blank one are
                        // dropped; with rows "\\a>>m", "", "\\b>>n" the result is "\\a>>m".
                        break; // done
                    }
                    actions = actions + sValue;
                }
                return actions;
            }
            set
            {
                // Each action is expected to begin with "\\", so the text is split on that and the
                // prefix is put back on every piece except a leading http action; empty pieces,
                // including the one before the first prefix, are skipped without using up a slot.
                string[] sDestMessages = value.Split(new [] {@"\\"}, StringSplitOptions.None);

                // For example, "\\a>>m\\b>>n" splits into "", "a>>m" and "b>>n", which fill rows 0
                // and 1 with "\\a>>m" and "\\b>>n". Pieces past the third fall on indexes the
                // setters ignore, and rows that get no piece keep their old text.
                int idx = 0;
                bool bAfterPrefix = false;
                foreach (string sDestMessage in sDestMessages)
                {
                    if (!string.IsNullOrEmpty(sDestMessage))
                    {
                        string sValue = (!bAfterPrefix && sDestMessage.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                            ? sDestMessage : @"\\" + sDestMessage;
                        SetDestinationAndMessage(idx, sValue);
                        idx++;
                    }
                    bAfterPrefix = true;
                }
            }
        }

        /// <summary>
        /// Stays null unless components are added to it; Dispose releases it only when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the three rows with labels above them. The DialogResult values on OK and Cancel
        /// close a modal dialog with that result. The message combos are sorted and do not
        /// auto-complete.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbDestination1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbMessage1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbMessage2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbDestination2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbMessage3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbDestination3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination3.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbDestination1
            // 
            this.cmbDestination1.Location = new System.Drawing.Point(13, 48);
            this.cmbDestination1.Name = "cmbDestination1";
            this.cmbDestination1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDestination1.Size = new System.Drawing.Size(172, 20);
            this.cmbDestination1.TabIndex = 0;
            // 
            // cmbMessage1
            // 
            this.cmbMessage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMessage1.Location = new System.Drawing.Point(191, 48);
            this.cmbMessage1.Name = "cmbMessage1";
            this.cmbMessage1.Properties.AutoComplete = false;
            this.cmbMessage1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbMessage1.Properties.Sorted = true;
            this.cmbMessage1.Size = new System.Drawing.Size(358, 20);
            this.cmbMessage1.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(369, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(460, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            // 
            // cmbMessage2
            // 
            this.cmbMessage2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMessage2.Location = new System.Drawing.Point(191, 80);
            this.cmbMessage2.Name = "cmbMessage2";
            this.cmbMessage2.Properties.AutoComplete = false;
            this.cmbMessage2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbMessage2.Properties.Sorted = true;
            this.cmbMessage2.Size = new System.Drawing.Size(358, 20);
            this.cmbMessage2.TabIndex = 5;
            // 
            // cmbDestination2
            // 
            this.cmbDestination2.Location = new System.Drawing.Point(13, 80);
            this.cmbDestination2.Name = "cmbDestination2";
            this.cmbDestination2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDestination2.Size = new System.Drawing.Size(172, 20);
            this.cmbDestination2.TabIndex = 4;
            // 
            // cmbMessage3
            // 
            this.cmbMessage3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMessage3.Location = new System.Drawing.Point(191, 112);
            this.cmbMessage3.Name = "cmbMessage3";
            this.cmbMessage3.Properties.AutoComplete = false;
            this.cmbMessage3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbMessage3.Properties.Sorted = true;
            this.cmbMessage3.Size = new System.Drawing.Size(358, 20);
            this.cmbMessage3.TabIndex = 7;
            // 
            // cmbDestination3
            // 
            this.cmbDestination3.Location = new System.Drawing.Point(13, 112);
            this.cmbDestination3.Name = "cmbDestination3";
            this.cmbDestination3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDestination3.Size = new System.Drawing.Size(172, 20);
            this.cmbDestination3.TabIndex = 6;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 21);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(99, 13);
            this.labelControl1.TabIndex = 8;
            this.labelControl1.Text = "Message Destination";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(191, 21);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(42, 13);
            this.labelControl2.TabIndex = 9;
            this.labelControl2.Text = "Message";
            // 
            // DataLogActionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 195);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cmbMessage3);
            this.Controls.Add(this.cmbDestination3);
            this.Controls.Add(this.cmbMessage2);
            this.Controls.Add(this.cmbDestination2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbMessage1);
            this.Controls.Add(this.cmbDestination1);
            this.IconOptions.ShowIcon = false;
            this.MinimumSize = new System.Drawing.Size(300, 227);
            this.Name = "DataLogActionsForm";
            this.Text = "Actions";
            this.Load += new System.EventHandler(this.DataLogActionsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMessage3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestination3.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Row i uses cmbDestination(i+1) with cmbMessage(i+1), and the switches above and the
        /// selection handler depend on this pairing.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit cmbDestination1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbMessage1;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ComboBoxEdit cmbMessage2;
        private DevExpress.XtraEditors.ComboBoxEdit cmbDestination2;
        private DevExpress.XtraEditors.ComboBoxEdit cmbMessage3;
        private DevExpress.XtraEditors.ComboBoxEdit cmbDestination3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
    }
}

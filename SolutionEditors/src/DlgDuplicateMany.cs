/*
 * Lets the user choose a start index and a copy count for duplicating a channel many times, and
 * previews the first and last generated names. The caller sets Undo before the form's handle is
 * created. From then on, each text change revalidates both fields and, when they are valid, writes
 * them into Undo so that its GetChannelName reflects the current choice. Closing with OK re-runs
 * validation with messages. The form then refuses to close if any generated name matches an
 * existing channel name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using SolutionData;

namespace SolutionEditors
{
    public class DlgDuplicateMany : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the duplication settings and produces the generated names. It is read when the
        /// handle is created, so it must be assigned before the form is shown.
        /// </summary>
        public DBFile.UndoAddChan Undo;

        private IContainer components = null;

        public DlgDuplicateMany()
        {
            InitializeComponent();
            this.FormClosing += DlgDuplicateMany_FormClosing;
            HandleCreated += DlgDuplicateMany_HandleCreated;
            // The defaults are set before the TextChanged handlers are attached, so no validation
            // runs in the constructor while Undo may still be unassigned.
            editStartIndex.Text = "1";
            editNumCopies.Text = "10";

            editStartIndex.TextChanged += Text_Changed;
            editNumCopies.TextChanged += Text_Changed;
        }

        private void Text_Changed(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void DlgDuplicateMany_HandleCreated(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void DlgDuplicateMany_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel or any other result closes the form without checks.
            if (DialogResult.OK != this.DialogResult)
                return;

            if (!ValidateFields(true))
            {
                e.Cancel = true;
                return;
            }


            // Check for conflicting names
            HashSet<string> newNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The set uses Undo's current NumCopies and StartIndex, which UpdateFields committed
            // on the last valid edit. With start 1 and 10 copies it holds the names for indices 0
            // to 9.
            for (int i = 0; i < Undo.NumCopies; i++)
            {
                newNames.Add(Undo.GetChannelName(i));
            }

            StringBuilder existingName = new StringBuilder(256);
            // Stops at the first existing channel whose name is in the set. This keeps the dialog
            // open and names that channel in the message.
            for (int i = 0; i < Undo.DBFile.GetNumChannels(); i++)
            {
                Undo.DBFile.GetChannelName(i, existingName);

                
                if (newNames.Contains(existingName.ToString()))
                {
                    e.Cancel = true;
                    Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_DUPLICATEMANY_NAME_EXISTS, existingName.ToString()), MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }
            }
        }

        /// <summary>
        /// Checks that the start index is a non-negative integer and the copy count is an integer
        /// from 2 to 1000. It then checks that the name for the last copy fits MAX_CHANNAME_CHARS.
        /// ShowMsg chooses whether a failure is reported to the user or only returned.
        /// </summary>
        private bool ValidateFields(bool ShowMsg)
        {
            int startIndex = -1;
            int numCopies = -1;

            if (!int.TryParse(editStartIndex.Text, out startIndex) || startIndex < 0)
            {
                if (ShowMsg)
                    Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_DUPLICATEMANY_INVALID_STARTINDEX), MessageBoxButtons.OK, MessageBoxIcon.None);

                return false;
            }

            if (!int.TryParse(editNumCopies.Text, out numCopies) || numCopies <= 1 || numCopies > 1000)
            {
                if (ShowMsg)
                    Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_DUPLICATEMANY_INVALID_NUMCOPIES, 1000), MessageBoxButtons.OK, MessageBoxIcon.None);

                return false;
            }

            // Undo is switched to the candidate values only to build the last name and is restored
            // right after, so this check never changes Undo's stored settings.
            int oldNumCopies = Undo.NumCopies;
            int oldStartIndex = Undo.StartIndex;
            Undo.NumCopies = numCopies;
            Undo.StartIndex = startIndex;
            string lastName = Undo.GetChannelName(numCopies - 1);
            Undo.NumCopies = oldNumCopies;
            Undo.StartIndex = oldStartIndex;
            int maxLen = Console.Shared.calneNixLimits.MAX_CHANNAME_CHARS;
            if (lastName.Length > maxLen)
            {
                if (ShowMsg)
                    Solution.MsgBox(string.Format(SolutionEditors.Properties.Resources.ERR_DUPLICATEMANY_NAME_TOO_LONG, maxLen), MessageBoxButtons.OK, MessageBoxIcon.None);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the preview labels; with the texts "1" and "10" they show the names for
        /// indices 0 and 9. Invalid input blanks both labels and leaves Undo holding the last valid
        /// values.
        /// </summary>
        private void UpdateFields()
        {
            string first = "";
            string last = "";

            if (ValidateFields(false))
            {
                // Parsing cannot fail here, because ValidateFields has just accepted the same
                // text.
                Undo.NumCopies = int.Parse(editNumCopies.Text);
                Undo.StartIndex = int.Parse(editStartIndex.Text);
                first = Undo.GetChannelName(0);
                last = Undo.GetChannelName(Undo.NumCopies - 1);
            }

            labelFirst.Text = first;
            labelLast.Text = last;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgDuplicateMany));
            simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            editStartIndex = new DevExpress.XtraEditors.TextEdit();
            editNumCopies = new DevExpress.XtraEditors.TextEdit();
            labelFirst = new DevExpress.XtraEditors.LabelControl();
            labelLast = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(editStartIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(editNumCopies.Properties)).BeginInit();
            SuspendLayout();
            // 
            // simpleButton1
            // 
            resources.ApplyResources(simpleButton1, "simpleButton1");
            simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            simpleButton1.Name = "simpleButton1";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Name = "btnOK";
            // 
            // labelControl1
            // 
            labelControl1.Appearance.Options.UseTextOptions = true;
            labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // editStartIndex
            // 
            resources.ApplyResources(editStartIndex, "editStartIndex");
            editStartIndex.Name = "editStartIndex";
            editStartIndex.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // editNumCopies
            // 
            resources.ApplyResources(editNumCopies, "editNumCopies");
            editNumCopies.Name = "editNumCopies";
            editNumCopies.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // labelFirst
            // 
            resources.ApplyResources(labelFirst, "labelFirst");
            labelFirst.Name = "labelFirst";
            // 
            // labelLast
            // 
            resources.ApplyResources(labelLast, "labelLast");
            labelLast.Name = "labelLast";
            // 
            // DlgDuplicateMany
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelLast);
            Controls.Add(labelFirst);
            Controls.Add(editNumCopies);
            Controls.Add(editStartIndex);
            Controls.Add(labelControl3);
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(btnOK);
            Controls.Add(simpleButton1);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgDuplicateMany";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(editStartIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(editNumCopies.Properties)).EndInit();
            ResumeLayout(false);

        }
        private SimpleButton simpleButton1;
        private SimpleButton btnOK;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private TextEdit editStartIndex;
        private TextEdit editNumCopies;
        private LabelControl labelFirst;
        private LabelControl labelLast;


        #endregion
    }
}

/*
 * Collects six text values for a quick data log in a fixed dialog and closes with OK only once the
 * name and file pass their checks. The properties read and write the editors directly, trimmed on
 * read except the type, so a caller sets them before showing the dialog and reads them after it
 * returns OK. Cancel closes through the button's DialogResult with no checks.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Panels.Tools
{
    /// <summary>
    /// Dialog of the quick (temporary) data log: name, type, rate, duration, order list and file.
    /// The Data Log Status panel fills it, and sends "LOG ADD" to the data engine from its values
    /// when it closes with OK.
    /// </summary>
    public class QuickLogForm : XtraForm
    {
        public QuickLogForm()
        {
            InitializeComponent();
            Icon = Properties.Resources.DialogIcon;
        }

        /// <summary>
        /// Trimmed on read, so a name of only blanks reads as empty and is refused in btnOK_Click.
        /// </summary>
        public string LogName { get { return textName.Text.Trim(); } set { textName.Text = value; } }
        /// <summary>Snapshot or Transient; the data engine takes the first letter.</summary>
        public string LogType { get { return comboType.Text; } set { comboType.Text = value; } }
        public string LogRate { get { return textRate.Text.Trim(); } set { textRate.Text = value; } }
        public string LogDuration { get { return textDuration.Text.Trim(); } set { textDuration.Text = value; } }
        public string LogOrderList { get { return textOrderList.Text.Trim(); } set { textOrderList.Text = value; } }
        public string LogFile { get { return textFile.Text.Trim(); } set { textFile.Text = value; } }

        /// <summary>
        /// Each refusal returns without setting DialogResult, which keeps the dialog open for the
        /// user to correct the field.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The fields go tab-separated into one command, so a name holds no white space.
            if (LogName.Length == 0 || LogName.IndexOfAny(new char[] { ' ', '\t' }) != -1)
            {
                XtraMessageBox.Show(this, Properties.Resources.DATA_LOG_STATUS_QUICK_BAD_NAME, Text);
                return;
            }
            // Unlike the name, the file may hold spaces; a tab is refused on its own check because
            // it would split the command's fields.
            if (LogFile.Length == 0 || LogFile.IndexOfAny(Path.GetInvalidPathChars()) != -1 || LogFile.IndexOf('\t') != -1)
            {
                XtraMessageBox.Show(this, Properties.Resources.DATA_LOG_STATUS_QUICK_BAD_FILE, Text);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private LabelControl labelInfo;
        private TextEdit textName;
        private ComboBoxEdit comboType;
        private TextEdit textRate;
        private TextEdit textDuration;
        private TextEdit textOrderList;
        private TextEdit textFile;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        /// <summary>
        /// Row i of the caption loop puts its editor at y = 40 + i * 28, so File (i = 5) sits at
        /// 180, and gives tab indexes 0 to 5 in caption order before OK (6) and Cancel (7).
        /// AcceptButton routes Enter through btnOK_Click, so its checks still apply.
        /// </summary>
        private void InitializeComponent()
        {
            labelInfo = new LabelControl();
            textName = new TextEdit();
            comboType = new ComboBoxEdit();
            textRate = new TextEdit();
            textDuration = new TextEdit();
            textOrderList = new TextEdit();
            textFile = new TextEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();

            labelInfo.Location = new System.Drawing.Point(12, 12);
            labelInfo.Text = Properties.Resources.QUICKLOGFORM_TOOL_CREATES_DATA_LOG;
            Controls.Add(labelInfo);

            comboType.Properties.Items.AddRange(new object[] { "Snapshot", "Transient" });
            comboType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            string[] captions = { "Name", "Type", "Rate (Hz)", "Duration (s)", "Order List", "File" };
            Control[] edits = { textName, comboType, textRate, textDuration, textOrderList, textFile };
            for (int i = 0; i < edits.Length; i++)
            {
                LabelControl label = new LabelControl();
                label.Text = captions[i];
                label.Location = new System.Drawing.Point(12, 43 + i * 28);
                edits[i].Location = new System.Drawing.Point(100, 40 + i * 28);
                edits[i].Size = new System.Drawing.Size(220, 20);
                edits[i].TabIndex = i;
                Controls.Add(label);
                Controls.Add(edits[i]);
            }

            btnOK.Text = "OK";
            btnOK.Location = new System.Drawing.Point(164, 215);
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 6;
            btnOK.Click += btnOK_Click;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(245, 215);
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(334, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Quick Log";
            ResumeLayout(false);
        }

        #endregion
    }
}

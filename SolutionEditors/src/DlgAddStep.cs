/*
 * Asks for a count, or for a page name, in a modal dialog whose mode the caller sets through the
 * public fields before ShowDialog. Load picks the title, prompt and starting text from those
 * fields. Rename takes precedence over many-columns, which takes precedence over add/insert. OK
 * checks the input, stores it in numSteps or strPageNameNew and closes with OK. Bad input shows a
 * message box and leaves the dialog open.
 */
using System;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// Asks how many steps (rows) or columns to add or insert, or the new name of a schedule page
    /// (bRenamePage). numSteps and strPageNameNew hold the answer after OK.
    /// </summary>
    public class DlgAddStep : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Only the title and prompt wording depend on this; the count checks are the same for add
        /// and insert.
        /// </summary>
        public bool bAdd = true;
        public bool bAddManyColumns = false;
        public bool bRenamePage = false;
        /// <summary>
        /// The upper bound checked on OK; the default leaves only what int.TryParse accepts.
        /// </summary>
        public int iMaxAllowToAdd = int.MaxValue;
        public int numSteps = 0;
        public string strPageNameOld = "";
        public string strPageNameNew = "";

        Label lblPrompt;
        TextBox txtValue;
        Button btnOK;
        Button btnCancel;

        public DlgAddStep()
        {
            lblPrompt = new Label { Left = 12, Top = 12, Width = 300, Height = 32 };
            txtValue = new TextBox { Left = 12, Top = 48, Width = 300 };
            btnOK = new Button { Left = 156, Top = 80, Width = 75, Text = "OK" };
            btnCancel = new Button { Left = 237, Top = 80, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lblPrompt, txtValue, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 114);
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // The texts are set on Load rather than in the constructor, so fields assigned after
            // construction but before ShowDialog take effect.
            Load += DlgAddStep_Load;
        }

        void DlgAddStep_Load(object sender, EventArgs e)
        {
            if (bRenamePage)
            {
                Text = Properties.Resources.SCHEDULE_EDITOR_RENAME_PAGE;
                lblPrompt.Text = Properties.Resources.SCHEDULE_EDITOR_RENAME_PAGE_DESCR;
                txtValue.Text = strPageNameOld;
            }
            else if (bAddManyColumns)
            {
                Text = Properties.Resources.ADD_COLUMNS;
                lblPrompt.Text = Properties.Resources.COLUMNS_TO_ADD;
                txtValue.Text = "1";
            }
            else
            {
                Text = bAdd ? Properties.Resources.SCHEDULE_EDITOR_TITLE_ADD_STEPS : Properties.Resources.SCHEDULE_EDITOR_TITLE_INSERT_STEPS;
                lblPrompt.Text = bAdd ? Properties.Resources.SCHEDULE_EDITOR_ADD_STEPS : Properties.Resources.SCHEDULE_EDITOR_INSERT_STEPS;
                txtValue.Text = "1";
            }
            // Selecting the default "1" or the old page name lets typing replace it outright.
            txtValue.SelectAll();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            if (bRenamePage)
            {
                // The page name is taken exactly as typed, with no trimming and no empty check.
                strPageNameNew = txtValue.Text;
                DialogResult = DialogResult.OK;
                return;
            }

            // The text is trimmed first, so " 3 " is accepted as 3, while an empty or blank box
            // gets its own message.
            string s = txtValue.Text.Trim();
            if (s.Length == 0)
            {
                Solution_MsgBox(string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_CANOT_EMPTY, Text, lblPrompt.Text));
                return;
            }
            int n;
            // Zero passes; "-1" or "abc" shows the numeric message, with the title and prompt
            // filled into the format.
            if (!int.TryParse(s, out n) || n < 0)
            {
                Solution_MsgBox(string.Format(Properties.Resources.SCHEDULE_EDITOR_NUM_NUMERIC, Text, lblPrompt.Text));
                return;
            }
            // For example, with iMaxAllowToAdd 10 an entry of 12 shows the limit message with 10
            // and the dialog stays open.
            if (n > iMaxAllowToAdd)
            {
                Solution_MsgBox(string.Format(Properties.Resources.SCHEDULE_EDITOR_NUMSETP_ADD, iMaxAllowToAdd));
                return;
            }
            numSteps = n;
            // Setting DialogResult closes the modal dialog, and the caller sees OK.
            DialogResult = DialogResult.OK;
        }

        static void Solution_MsgBox(string msg)
        {
            SolutionData.Solution.MsgBox(msg, MessageBoxButtons.OK);
        }
    }
}

/*
 * Asks for a battery type and a new battery name, then works out the file paths for both. On load,
 * the type combo is filled from the solution's battery types, the first type is preselected, and a
 * unique name is proposed. On OK, the input is validated; then BattSrcFile, BattFile and Value are
 * set, and the dialog closes with OK. The caller sets FolderName before showing the dialog and
 * reads the three results afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolutionEditors
{
    public partial class DlgNewBattery : DevExpress.XtraEditors.XtraForm
    {
        public string FolderName = "";
        public string BattFile = "";
        public string BattSrcFile = "";
        public string strBattTypePath = "";

        public string Value;
        public DlgNewBattery()
        {
            InitializeComponent();
        }

        private void DlgNewBattery_Load(object sender, EventArgs e)
        {
            // Removes the placeholder items "1" to "10" that the designer added.
            cboBatteryType.Properties.Items.Clear();
            BindingList<SolutionData.Schedule> bindList = SolutionData.Solution.BatteryTypes.Items as BindingList<SolutionData.Schedule>;
            foreach( SolutionData.Schedule item in bindList)
            {
                cboBatteryType.Properties.Items.Add(item.Name);
                // Only the first type's directory is kept. The source path built on OK uses that
                // one directory for whichever type is chosen.
                if (strBattTypePath == "")
                    strBattTypePath = System.IO.Path.GetDirectoryName(item.FilePath);
            }
            cboBatteryType.SelectedIndex = 0;
            txtNewBattName.Text = SolutionData.Solution.Batteries.GetUniqueName("");
            CenterToParent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidateNewBattery())
                return;

            BattSrcFile = strBattTypePath + "\\" + cboBatteryType.Text + ".sc2";
            BattFile = SolutionData.Solution.Dir + "\\Specimen\\" + FolderName + "\\" + txtNewBattName.Text.Trim() + ".sc2";
            // Doubled backslashes collapse to one, so an empty FolderName gives
            // "C:\Data\Specimen\B1.sc2" rather than "Specimen\\B1.sc2". A UNC Dir such as
            // "\\srv\d" would also collapse, so one backslash is put back in front.
            BattFile = (BattFile.StartsWith("\\\\") ? "\\" : "") + BattFile.Replace("\\\\", "\\");
            Value = txtNewBattName.Text.Trim();
            // btnOK has no designer DialogResult, so the dialog closes only here, after validation
            // passes.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Checks run in order and stop at the first failure with its own message. The name is
        /// trimmed for checking, and btnOK uses the trimmed text as well.
        /// </summary>
        private bool ValidateNewBattery()
        {
            if (cboBatteryType.Text.Length == 0)
            {
                SolutionData.Solution.MsgBox(Properties.Resources.NEWBATT_ERR_NO_BATTTYPE, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            string strNewName = txtNewBattName.Text.Trim();
            if (string.IsNullOrEmpty(strNewName))
            {
                SolutionData.Solution.MsgBox(Properties.Resources.NEWBATT_ERR_NO_NAME, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            // Space, '.' and '-' are in the list, so names like "Cell 1" or "B.1" are rejected.
            char[] anInvalidCharacters = new char[] { '#', '%', ';', '/', '\\', '-', '&', '(', ')', ' ', '.', '@', '$', '~', '!', ',', '^', '+', '=', '{', '}', '[', ']', '<', '>', '?', '`', '\t', '*', '\'', '|', '"', ':' };
            if (strNewName.IndexOfAny(anInvalidCharacters) != -1)
            {
                SolutionData.Solution.MsgBox(Properties.Resources.NEWBATT_ERR_INVALID_NAME, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            // Any non-null match by name means the name is already taken.
            if (SolutionData.Solution.Batteries.FindItem(strNewName, SolutionData.FindItemReason.ByName) != null)
            {
                SolutionData.Solution.MsgBox(Properties.Resources.NEWBATT_ERR_NAME_EXISTS, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            return true;
        }
    }
}

using System.Windows.Forms;

namespace Console
{
    /// <summary>Asks for the name under which the master schedule is saved as a copy.</summary>
    public class MasterScheduleDuplicateDlg : PanelDialogBase
    {
        readonly TextBox textName = new TextBox();

        public MasterScheduleDuplicateDlg()
        {
            Title = PanelsResources.MASTER_SCHEDULE_PANEL;
            Caption = PanelsResources.MASTER_SCHEDULE_DUPLICATE_NAME;
            ClientSize = new System.Drawing.Size(380, 110);
            AddBody(textName, DockStyle.Top);
            FormClosing += (s, e) => {
                if (DialogResult == DialogResult.OK && string.IsNullOrWhiteSpace(textName.Text))
                    e.Cancel = true;
            };
        }

        /// <summary>The new master schedule name.</summary>
        public string NewName { get { return textName.Text.Trim(); } }
    }
}

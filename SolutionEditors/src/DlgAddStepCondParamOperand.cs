/*
 * Asks for the label and channel of a new step-condition parameter or operand; bParam, set before
 * showing, picks the title and description on Load. OK trims both boxes into the public fields and
 * closes with OK only when both are non-empty. Otherwise the click does nothing visible and the
 * dialog stays open.
 */
using System;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// Asks for a new step-condition parameter (bParam) or operand: its label and the channel it
    /// stands for (strNewChanLabel, strNewChanName).
    /// </summary>
    public class DlgAddStepCondParamOperand : DevExpress.XtraEditors.XtraForm
    {
        public bool bParam = true;
        public string strNewChanLabel = "";
        public string strNewChanName = "";

        Label lblDesc;
        TextBox txtLabel;
        TextBox txtChan;

        public DlgAddStepCondParamOperand()
        {
            lblDesc = new Label { Left = 12, Top = 8, Width = 300, Height = 32 };
            Label lblLabel = new Label { Left = 12, Top = 46, Width = 90, Text = "Label" };
            txtLabel = new TextBox { Left = 104, Top = 44, Width = 208 };
            Label lblChan = new Label { Left = 12, Top = 74, Width = 90, Text = "Channel" };
            txtChan = new TextBox { Left = 104, Top = 72, Width = 208 };
            Button btnOK = new Button { Left = 156, Top = 106, Width = 75, Text = "OK" };
            Button btnCancel = new Button { Left = 237, Top = 106, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lblDesc, lblLabel, txtLabel, lblChan, txtChan, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 140);
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // This runs on Load so that bParam, assigned after construction, is honoured.
            Load += (s, e) =>
            {
                Text = bParam ? Properties.Resources.ADDSTEPCOND_PARAM : Properties.Resources.ADDSTEPCOND_OPERAND;
                lblDesc.Text = bParam ? Properties.Resources.ADDSTEPCOND_PARAM_DESC : Properties.Resources.ADDSTEPCOND_OPERAND_DESC;
            };
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Both fields are written before the check, so after a rejected OK they hold the
            // partial input; read them only when ShowDialog returns OK.
            strNewChanLabel = txtLabel.Text.Trim();
            strNewChanName = txtChan.Text.Trim();
            if (strNewChanLabel.Length == 0 || strNewChanName.Length == 0)
                return;
            DialogResult = DialogResult.OK;
        }
    }
}

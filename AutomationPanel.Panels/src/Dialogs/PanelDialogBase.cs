using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console
{
    /// <summary>
    /// The frame the small panel dialogs share: a fixed dialog with a caption line on top, the
    /// dialog's own controls in the middle and OK / Cancel at the bottom.
    /// </summary>
    public class PanelDialogBase : XtraForm
    {
        protected readonly Label labelCaption = new Label();
        protected readonly Panel panelBody = new Panel();
        protected readonly Button btnOK = new Button();
        protected readonly Button btnCancel = new Button();

        public PanelDialogBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 260);
            labelCaption.Dock = DockStyle.Top;
            labelCaption.Height = 36;
            labelCaption.Padding = new Padding(8, 8, 8, 0);
            panelBody.Dock = DockStyle.Fill;
            panelBody.Padding = new Padding(8);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            btnOK.Text = Shared.Resources.OK ?? "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Text = Shared.Resources.CANCEL ?? "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(panelBody);
            Controls.Add(labelCaption);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>The line of text above the dialog's controls.</summary>
        public string Caption
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }

        /// <summary>The window title.</summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>Adds a control filling the dialog's middle.</summary>
        protected T AddBody<T>(T c, DockStyle dock = DockStyle.Fill) where T : Control
        {
            c.Dock = dock;
            panelBody.Controls.Add(c);
            c.BringToFront();
            return c;
        }
    }
}

using System.Windows.Forms;

namespace Console
{
    /// <summary>Asks for one line of text (a tab's channel-name substring, a separator's name).</summary>
    public class PromptStringDlg : PanelDialogBase
    {
        readonly TextBox textBox = new TextBox();

        public PromptStringDlg(string Title, string Caption, string Default)
        {
            this.Title = Title;
            this.Caption = Caption;
            ClientSize = new System.Drawing.Size(380, 110);
            textBox.Text = Default ?? "";
            AddBody(textBox, DockStyle.Top);
        }

        /// <summary>The text entered.</summary>
        public string TextResult { get { return textBox.Text; } }
    }
}

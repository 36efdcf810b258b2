/*
 * Edits one line of capacity settings text. The caller sets strSettings before showing, Load
 * copies it into the box, and OK writes the trimmed text back and closes with OK. Cancel leaves
 * strSettings as it was given.
 */
using System;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// Edits the setting text of a schedule capacity cell; strSettings holds it in and out.
    /// </summary>
    public class DlgCapacity : DevExpress.XtraEditors.XtraForm
    {
        public string strSettings = "";

        TextBox txtSettings;

        public DlgCapacity()
        {
            Text = "Capacity";
            txtSettings = new TextBox { Left = 12, Top = 12, Width = 300 };
            Button btnOK = new Button { Left = 156, Top = 44, Width = 75, Text = "OK" };
            Button btnCancel = new Button { Left = 237, Top = 44, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Any text is accepted, including empty; only leading and trailing whitespace is
            // removed.
            btnOK.Click += (s, e) => { strSettings = txtSettings.Text.Trim(); DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { txtSettings, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 78);
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += (s, e) => txtSettings.Text = strSettings;
        }
    }
}

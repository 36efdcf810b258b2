/*
 * A modeless progress window with a title line and a bar from 0 to max. The caller sets max, shows
 * the window, then calls SetTitle and SetValue while it works, and finally calls CloseProgressBar.
 * Each setter calls Refresh so the change paints at once. The window has no control box, so the
 * user cannot close it.
 */
using System;
using System.Windows.Forms;

namespace SolutionEditors
{
    /// <summary>
    /// A modeless progress window for long grid operations: a title line and a bar from 0 to max.
    /// </summary>
    public class DlgProgress : DevExpress.XtraEditors.XtraForm
    {
        public int max = 100;

        Label lblTitle;
        ProgressBar progressBar;

        public DlgProgress()
        {
            lblTitle = new Label { Left = 12, Top = 10, Width = 330, Height = 20 };
            progressBar = new ProgressBar { Left = 12, Top = 34, Width = 330, Height = 20, Minimum = 0 };
            Controls.Add(lblTitle);
            Controls.Add(progressBar);
            ClientSize = new System.Drawing.Size(354, 66);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
        }

        public void SetTitle(string strTitle)
        {
            lblTitle.Text = strTitle;
            lblTitle.Refresh();
        }

        public void SetValue(int iValue)
        {
            // Maximum is reapplied on every call, so a change to max takes effect at the next
            // value, and it is never below 1.
            progressBar.Maximum = Math.Max(1, max);
            // Out-of-range values are clamped rather than thrown: with max 100, 150 shows as 100
            // and -5 as 0.
            progressBar.Value = Math.Max(0, Math.Min(iValue, progressBar.Maximum));
            progressBar.Refresh();
        }

        public void CloseProgressBar()
        {
            Close();
        }
    }
}

/*
 * Shows a remote text file in a read-only, monospaced, non-wrapping text box. Init must be called
 * after construction: it stores the app, target index and path, reads the file once, and then
 * starts a one-second timer. Each tick reads the file again with cat through App.RunCmd. Closing
 * the form stops the timer.
 */
using System;
using System.Windows.Forms;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Shows a text file of the target (a running program's status file) and reads it again every
    /// second while open.
    /// </summary>
    public class TextViewer : Form
    {
        private App m_App;
        private int m_TargetIdx;
        private string m_remoteFile;

        private TextBox tbText;
        private Timer tmrRefresh;
        private System.ComponentModel.IContainer components = null;

        public TextViewer()
        {
            InitializeComponent();
        }

        public void Init(App app, int targetIdx, string remoteFile, string title)
        {
            m_App = app;
            m_TargetIdx = targetIdx;
            m_remoteFile = remoteFile;
            Text = title;
            ReadText();
            // The timer starts only after the first read, so the text is visible before any tick.
            tmrRefresh.Enabled = true;
        }

        private void ReadText()
        {
            // The path goes inside single quotes, and each quote inside it becomes '\''. For
            // example, a file named a'b is sent as 'a'\''b'.
            string[] lines = m_App.RunCmd(m_TargetIdx, "cat '" + m_remoteFile.Replace("'", "'\\''") + "'");
            string text = string.Join(Environment.NewLine, lines);
            // The text is assigned only when it changed, so an unchanged file does not reset the
            // box's scroll position every second.
            if (tbText.Text != text)
                tbText.Text = text;
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            ReadText();
        }

        private void TextViewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops further cat calls once the window is gone.
            tmrRefresh.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbText = new System.Windows.Forms.TextBox();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.ReadOnly = true;
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbText.WordWrap = false;
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 1000;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // TextViewer
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tbText);
            this.Name = "TextViewer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TextViewer_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

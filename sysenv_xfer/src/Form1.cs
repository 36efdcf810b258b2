/*
 * Presents a fixed-size window where the user picks a local folder and types a host address, then
 * starts a transfer. The folder button fills the folder box from a folder browser. The Xfer button
 * copies the address into shared fields of mdlMain and opens a log file in the chosen folder. It
 * then calls CreateXferList with that folder, then XferFiles, and closes the log. Both buttons get
 * their Click handlers through the property setters rather than by direct wiring.
 */
namespace sysenv_xfer
{
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;

    [DesignerGenerated]
    public class Form1 : Form
    {
        private IContainer components;
        [AccessedThroughProperty("txtXferFolder")]
        private TextBox _txtXferFolder;
        [AccessedThroughProperty("btnFolderSelect")]
        private Button _btnFolderSelect;
        [AccessedThroughProperty("btnXfer")]
        private Button _btnXfer;
        [AccessedThroughProperty("txtIPAddr")]
        private TextBox _txtIPAddr;

        [DebuggerNonUserCode]
        public Form1()
        {
            this.InitializeComponent();
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even when disposing the component container
            // throws.
            try
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Each of the four control assignments below goes through its property setter, and that is
        /// what attaches the Click handlers of both buttons. Layout is suspended while positions
        /// and sizes are set and performed once at the end. Tab order runs folder box, folder
        /// button, Xfer button, address box.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.txtXferFolder = new TextBox();
            this.btnFolderSelect = new Button();
            this.btnXfer = new Button();
            this.txtIPAddr = new TextBox();
            this.SuspendLayout();
            TextBox textBox1 = this.txtXferFolder;
            Point point1 = new Point(12, 12);
            textBox1.Location = point1;
            this.txtXferFolder.Name = "txtXferFolder";
            TextBox textBox2 = this.txtXferFolder;
            Size size1 = new Size(340, 0x13);
            textBox2.Size = size1;
            this.txtXferFolder.TabIndex = 0;
            Button button1 = this.btnFolderSelect;
            point1 = new Point(0x166, 10);
            button1.Location = point1;
            this.btnFolderSelect.Name = "btnFolderSelect";
            Button button2 = this.btnFolderSelect;
            size1 = new Size(0x20, 0x17);
            button2.Size = size1;
            this.btnFolderSelect.TabIndex = 1;
            this.btnFolderSelect.Text = "...";
            this.btnFolderSelect.UseVisualStyleBackColor = true;
            Button button3 = this.btnXfer;
            point1 = new Point(0x106, 0x2f);
            button3.Location = point1;
            this.btnXfer.Name = "btnXfer";
            Button button4 = this.btnXfer;
            size1 = new Size(90, 0x1a);
            button4.Size = size1;
            this.btnXfer.TabIndex = 2;
            this.btnXfer.Text = "Xfer";
            this.btnXfer.UseVisualStyleBackColor = true;
            TextBox textBox3 = this.txtIPAddr;
            point1 = new Point(0x9b, 0x33);
            textBox3.Location = point1;
            this.txtIPAddr.Name = "txtIPAddr";
            TextBox textBox4 = this.txtIPAddr;
            size1 = new Size(0x65, 0x13);
            textBox4.Size = size1;
            this.txtIPAddr.TabIndex = 3;
            this.txtIPAddr.Text = "172.16.200.181";
            this.txtIPAddr.TextAlign = HorizontalAlignment.Center;
            SizeF ef1 = new SizeF(6F, 12F);
            this.AutoScaleDimensions = ef1;
            this.AutoScaleMode = AutoScaleMode.Font;
            Size size2 = new Size(0x192, 0x53);
            this.ClientSize = size2;
            this.Controls.Add(this.txtIPAddr);
            this.Controls.Add(this.btnXfer);
            this.Controls.Add(this.btnFolderSelect);
            this.Controls.Add(this.txtXferFolder);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "SysEnv Xfer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        internal virtual TextBox txtXferFolder
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtXferFolder;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtXferFolder = value;
            }
        }

        internal virtual Button btnFolderSelect
        {
            [DebuggerNonUserCode]
            get
            {
                return this._btnFolderSelect;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                // A fresh delegate to the same method on the same form compares equal to the one
                // added earlier, so the -= below detaches it from the old button before the new
                // button is wired; a null value leaves no button wired.
                System.EventHandler handler = new System.EventHandler(this.btnFolderSelect_Click);
                if (this._btnFolderSelect != null)
                {
                    this._btnFolderSelect.Click -= handler;
                }
                this._btnFolderSelect = value;
                if (this._btnFolderSelect != null)
                {
                    this._btnFolderSelect.Click += handler;
                }
            }
        }

        internal virtual Button btnXfer
        {
            [DebuggerNonUserCode]
            get
            {
                return this._btnXfer;
            }
            [MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
            set
            {
                System.EventHandler handler = new System.EventHandler(this.btnXfer_Click);
                if (this._btnXfer != null)
                {
                    this._btnXfer.Click -= handler;
                }
                this._btnXfer = value;
                if (this._btnXfer != null)
                {
                    this._btnXfer.Click += handler;
                }
            }
        }

        internal virtual TextBox txtIPAddr
        {
            [DebuggerNonUserCode]
            get
            {
                return this._txtIPAddr;
            }
            [DebuggerNonUserCode, MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtIPAddr = value;
            }
        }

        private void btnFolderSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.Description = "";
            dlg.RootFolder = System.Environment.SpecialFolder.Desktop;
            dlg.ShowNewFolderButton = true;

            // Only an OK result updates the folder box; cancelling leaves its previous text
            // unchanged.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                this.txtXferFolder.Text = dlg.SelectedPath;
            }
        }

        private void btnXfer_Click(object sender, EventArgs e)
        {
            mdlMain.ipaddr = this.txtIPAddr.Text;
            mdlMain.rtmodulePath = "/home/rtuser/rtmodule";
            // The log lies in the chosen folder. Passing false for append overwrites any earlier
            // log, and the text is written as Shift_JIS.
            mdlMain.log_writer = Microsoft.VisualBasic.FileIO.FileSystem.OpenTextFileWriter(System.IO.Path.Combine(this.txtXferFolder.Text, "sysenv_xfer.log"),false,Encoding.GetEncoding("shift_jis"));
            // CreateXferList gets the same folder text used for the log path; if the box is empty,
            // Path.Combine returns the bare file name, so the log is created relative to the
            // current directory.
            mdlMain.CreateXferList(this.txtXferFolder.Text);
            mdlMain.XferFiles();
            // The writer is closed only after XferFiles returns.
            mdlMain.log_writer.Close();


        }
    }
}

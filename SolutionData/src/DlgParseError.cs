/*
 * Dialog that shows error text in a rich text box and closes with OK through "Save Anyway" or
 * Cancel through "Abort Save". Callers set strErr, and optionally bFromDynaCalcCell, before it
 * loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolutionData
{
    public class DlgParseError : Form
    {
        public String strErr = "";
        public Boolean bFromDynaCalcCell = false;

        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private RichTextBox txtErrors;
        private Button btnSave;
        private Button btnAbort;

        public DlgParseError()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the Load event, so both public fields must be set before the form is shown; the
        /// flag leaves a single button, relabelled OK.
        /// </summary>
        private void DlgParseError_Load(object sender, EventArgs e)
        {
            txtErrors.Text = strErr;

            if (bFromDynaCalcCell)
            {
                btnSave.Visible = false;
                btnAbort.Text = "OK";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.txtErrors = new RichTextBox();
            this.btnSave = new Button();
            this.btnAbort = new Button();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(61, 4);
            // 
            // txtErrors
            // 
            this.txtErrors.Location = new Point(12, 12);
            this.txtErrors.Name = "txtErrors";
            this.txtErrors.Size = new Size(773, 389);
            this.txtErrors.TabIndex = 2;
            this.txtErrors.Text = "";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = DialogResult.OK;
            this.btnSave.Location = new Point(192, 415);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(110, 30);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save Anyway";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnAbort
            // 
            this.btnAbort.DialogResult = DialogResult.Cancel;
            this.btnAbort.Location = new Point(466, 415);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new Size(110, 30);
            this.btnAbort.TabIndex = 4;
            this.btnAbort.Text = "Abort Save";
            this.btnAbort.UseVisualStyleBackColor = true;
            // 
            // DlgParseError
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(797, 455);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtErrors);
            this.Name = "DlgParseError";
            this.Text = "Error Parsing Tests";
            this.Load += new EventHandler(this.DlgParseError_Load);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Lets the user pick one of the Dynamic Calculation VCL functions listed by DynamicCalc and hands
 * its prototype back to the caller. Choosing a name shows its description. Clicking the insert
 * button stores the prototype in strSelectedFuncPrototype before the dialog closes with OK.
 */
using SolutionData;
using System;
using System.Windows.Forms;

namespace SolutionEditors
{
    public class DlgDynaCalcFunctions : DevExpress.XtraEditors.XtraForm
    {
        #region Public Fields 

        /// <summary>
        /// Stays empty unless the insert button was clicked, so callers should read it only after
        /// an OK result.
        /// </summary>
        public string strSelectedFuncPrototype = "";

        #endregion Public Fields 

        #region Public Constructors (1) 

        public DlgDynaCalcFunctions()
        {
            InitializeComponent();
        }

        #endregion Public Constructors 

        #region Private Methods (3) 

        private void DlgDynaCalcFunctions_Load(object sender, EventArgs e)
        {
            for (int i = 0; i < DynamicCalc.lstDynCalcVCLFunctions.Count; i++)
            {
                cboFunc.Items.Add(DynamicCalc.lstDynCalcVCLFunctions[i].Name);
            }
            // The combo box is sorted, so index 0 is the alphabetically first name. Selecting it
            // fires SelectedIndexChanged and fills the description. An empty function list makes
            // this assignment throw.
            cboFunc.SelectedIndex = 0;            
        }

        private void cboFunc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The description and the prototype are both looked up by the displayed name, not by
            // list position, because sorting reorders the items.
            txtFuncDescr.Text = DynamicCalc.GetVCLFuncDescription(cboFunc.Text);
            
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            strSelectedFuncPrototype = DynamicCalc.GetVCLFuncPrototype(cboFunc.Text);
        }

        #endregion Private Methods 

        #region Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods 
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtFuncDescr = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cboFunc = new System.Windows.Forms.ComboBox();
            this.schGridBackgroundWorker1 = new SolutionEditors.SchGridBackgroundWorker();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(326, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select a funcction from list to insert to Dynamic Calculation formula";
            // 
            // txtFuncDescr
            // 
            this.txtFuncDescr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFuncDescr.Location = new System.Drawing.Point(15, 62);
            this.txtFuncDescr.Multiline = true;
            this.txtFuncDescr.Name = "txtFuncDescr";
            this.txtFuncDescr.ReadOnly = true;
            this.txtFuncDescr.Size = new System.Drawing.Size(314, 72);
            this.txtFuncDescr.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(59, 153);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "Insert Function";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(203, 153);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(78, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // cboFunc
            // 
            this.cboFunc.FormattingEnabled = true;
            this.cboFunc.Location = new System.Drawing.Point(15, 35);
            this.cboFunc.MaxDropDownItems = 20;
            this.cboFunc.Name = "cboFunc";
            this.cboFunc.Size = new System.Drawing.Size(314, 21);
            this.cboFunc.Sorted = true;
            this.cboFunc.TabIndex = 6;
            this.cboFunc.SelectedIndexChanged += new System.EventHandler(this.cboFunc_SelectedIndexChanged);
            // 
            // schGridBackgroundWorker1
            // 
            this.schGridBackgroundWorker1.WorkerReportsProgress = true;
            // 
            // DlgDynaCalcFunctions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(343, 191);
            this.Controls.Add(this.cboFunc);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtFuncDescr);
            this.Controls.Add(this.label1);
            this.Name = "DlgDynaCalcFunctions";
            this.Text = "Dynamic Calculation VCL Functions";
            this.Load += new System.EventHandler(this.DlgDynaCalcFunctions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Private Fields 

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private SchGridBackgroundWorker schGridBackgroundWorker1;
        private System.Windows.Forms.TextBox txtFuncDescr;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cboFunc;

        #endregion Private Fields    
    }
}

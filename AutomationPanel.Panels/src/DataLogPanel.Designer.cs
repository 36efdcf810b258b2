using Console.Shared;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Console
{
    partial class DataLogPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataLogPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.btnSelectFile = new DevExpress.XtraEditors.SimpleButton();
			this.labelFile = new DevExpress.XtraEditors.LabelControl();
			this.checkShowLast = new DevExpress.XtraEditors.CheckEdit();
			this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.checkShowLast.Properties)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnSelectFile
			// 
			resources.ApplyResources(this.btnSelectFile, "btnSelectFile");
			this.btnSelectFile.Name = "btnSelectFile";
			// 
			// labelFile
			// 
			resources.ApplyResources(this.labelFile, "labelFile");
			this.labelFile.AutoEllipsis = true;
			this.labelFile.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Sunken;
			this.labelFile.Name = "labelFile";
			// 
			// checkShowLast
			// 
			resources.ApplyResources(this.checkShowLast, "checkShowLast");
			this.checkShowLast.Name = "checkShowLast";
			this.checkShowLast.Properties.Caption = resources.GetString("checkShowLast.Properties.Caption");
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.btnSelectFile, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelFile, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnRefresh, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.checkShowLast, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// DataLogPanel
			// 
			this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("DataLogPanel.Appearance.Font")));
			this.Appearance.Options.UseFont = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.label1);
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "DataLogPanel";
			((System.ComponentModel.ISupportInitialize)(this.checkShowLast.Properties)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton btnSelectFile;
		private DevExpress.XtraEditors.LabelControl labelFile;
		private DevExpress.XtraEditors.CheckEdit checkShowLast;
		private DevExpress.XtraEditors.SimpleButton btnRefresh;
		private TableLayoutPanel tableLayoutPanel1;
	}
}

/*
 * Asks the user to pick one of three options. Their labels and values come from resources. When
 * the form closes, the selected value is kept as the Action string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace SolutionBuilder
{
	public class UpgradeOptionsDlg : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.RadioGroup radioGroup1;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public UpgradeOptionsDlg()
		{
			InitializeComponent();
			
			FormClosing += new FormClosingEventHandler(UpgradeOptionsDlg_FormClosing);
			
			// With the first item preselected, EditValue holds a value when closing reads it.
			radioGroup1.SelectedIndex = 0;
		}
		
		void UpgradeOptionsDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Action is captured even when the dialog is cancelled, so it does not by itself show
			// that the user confirmed.
			_Action = radioGroup1.EditValue.ToString();
		}
		
		private string _Action = "";
		public string Action
		{
			get { return _Action; }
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UpgradeOptionsDlg));
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.radioGroup1 = new DevExpress.XtraEditors.RadioGroup();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((ISupportInitialize)(this.radioGroup1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			// 
			// radioGroup1
			// 
			resources.ApplyResources(this.radioGroup1, "radioGroup1");
			this.radioGroup1.Name = "radioGroup1";
			this.radioGroup1.Properties.Appearance.BackColor = Color.Transparent;
			this.radioGroup1.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroup1.Properties.BorderStyle = BorderStyles.NoBorder;
			this.radioGroup1.Properties.Items.AddRange(new RadioGroupItem[] {
				new RadioGroupItem(resources.GetString("radioGroup1.Properties.Items"), resources.GetString("radioGroup1.Properties.Items1")),
				new RadioGroupItem(resources.GetString("radioGroup1.Properties.Items2"), resources.GetString("radioGroup1.Properties.Items3")),
				new RadioGroupItem(resources.GetString("radioGroup1.Properties.Items4"), resources.GetString("radioGroup1.Properties.Items5"))});
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// UpgradeOptionsDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.radioGroup1);
			this.Controls.Add(this.btnOK);
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpgradeOptionsDlg";
			this.SizeGripStyle = SizeGripStyle.Hide;
			((ISupportInitialize)(this.radioGroup1.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}

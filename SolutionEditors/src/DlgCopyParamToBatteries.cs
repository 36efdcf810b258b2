/*
 * Fills a checklist with the relative names of all .sc2 files found recursively under the specimen
 * directory read through INI.Read, optionally checks or clears every entry at once, and on OK
 * appends the checked entries to lstSelectedBatts. The OK button also sets DialogResult.OK, so the
 * caller can read lstSelectedBatts after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Console.Shared;
using System.IO;
namespace SolutionEditors
{
	/// <summary>
	/// Dialog to copy test parameters to other specimens
	/// </summary>
	public class DlgCopyParamToBatteries : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.CheckedListBoxControl lstBatteries;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.CheckEdit chkAll;
		/// <summary>
		/// Never cleared by this class, so each OK click appends to whatever an earlier click
		/// already added.
		/// </summary>
		public List<string> lstSelectedBatts = new List<string>();
		
		public DlgCopyParamToBatteries()
		{
			InitializeComponent();
		}
		
		
		private void DlgCopyParamToBatteries_Load(object sender, EventArgs e)
		{
			string specimenDir = INI.Read("", "$SUPPORTDIR\\Specimen\\", "");
			// The directory's length is used to cut it off the front of each full path, which only
			// works if every returned path begins with exactly this string.
			int len = specimenDir.Length;
			
			string[] files = Directory.GetFiles(specimenDir, "*.sc2", SearchOption.AllDirectories);
			string battName = "";
			for (int i = 0; i < files.Length; i++)
			{
				battName = files[i];
				//chop path
				battName = battName.Substring(len);
				// Drops the four characters of ".sc2", so a file in a subfolder "A" named "b.sc2"
				// becomes "A\b".
				battName = battName.Substring(0, battName.Length - 4);
				lstBatteries.Items.Add(battName);
			}
		}
		
		
		void ChkAll_CheckedChanged(object sender, EventArgs e)
		{
			// Applies the state of the "Check All" box to every item, clearing all of them when it
			// is unchecked.
			for (int i = 0; i < lstBatteries.Items.Count; i++)
			{
				lstBatteries.SetItemChecked(i, chkAll.Checked);
			}
		}
		
		
		void BtnOK_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < lstBatteries.Items.Count; i++)
			{
				if (lstBatteries.GetItemChecked(i))
				{
					lstSelectedBatts.Add(lstBatteries.GetItemText(i));
				}
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
			}
		}
		base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support. Do not change the
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lstBatteries = new DevExpress.XtraEditors.CheckedListBoxControl();
			btnOK = new DevExpress.XtraEditors.SimpleButton();
			btnCancel = new DevExpress.XtraEditors.SimpleButton();
			labelControl1 = new DevExpress.XtraEditors.LabelControl();
			chkAll = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(lstBatteries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(chkAll.Properties)).BeginInit();
			SuspendLayout();
			//
			//lstBatteries
			//
			lstBatteries.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lstBatteries.Location = new System.Drawing.Point(12, 66);
			lstBatteries.LookAndFeel.SkinName = "VS2010";
			lstBatteries.LookAndFeel.UseDefaultLookAndFeel = false;
			lstBatteries.Name = "lstBatteries";
			lstBatteries.Size = new System.Drawing.Size(330, 356);
			lstBatteries.TabIndex = 17;
			//
			//btnOK
			//
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(59, 437);
			btnOK.Margin = new Padding(0, 0, 10, 0);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(73, 27);
			btnOK.TabIndex = 19;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(BtnOK_Click);
			//
			//btnCancel
			//
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(189, 437);
			btnCancel.Margin = new Padding(0);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(73, 27);
			btnCancel.TabIndex = 18;
			btnCancel.Text = "Cancel";
			//
			//labelControl1
			//
			labelControl1.Location = new System.Drawing.Point(12, 12);
			labelControl1.Name = "labelControl1";
			labelControl1.Size = new System.Drawing.Size(281, 13);
			labelControl1.TabIndex = 20;
			labelControl1.Text = "Apply battery type Test parameters to selected specimens";
			//
			//chkAll
			//
			chkAll.Location = new System.Drawing.Point(12, 39);
			chkAll.Name = "chkAll";
			chkAll.Properties.Caption = "Check All";
			chkAll.Size = new System.Drawing.Size(170, 20);
			chkAll.TabIndex = 21;
			chkAll.CheckedChanged += new System.EventHandler(ChkAll_CheckedChanged);
			//
			//DlgCopyParamToBatteries
			//
			AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(354, 473);
			Controls.Add(chkAll);
			Controls.Add(labelControl1);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			Controls.Add(lstBatteries);
			Name = "DlgCopyParamToBatteries";
			Text = "Copy Test Parameters to Specimens";
			this.Load += new EventHandler(DlgCopyParamToBatteries_Load);
			((System.ComponentModel.ISupportInitialize)(lstBatteries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(chkAll.Properties)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}

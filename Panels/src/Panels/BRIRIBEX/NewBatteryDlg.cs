/*
 * Creates a new battery file by copying a chosen battery-type template (.sc2) from the
 * BatteryTypes support folder into the Specimen support folder under a name the user gives. On
 * load, the dialog fills the type list from the template folder, records the names of existing
 * specimens, and proposes the first free "NewBatteryN" name. Pressing OK checks the type, the
 * name, its characters and its uniqueness against those recorded names, then copies the file.
 * strBattName holds the final name.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Panels.BRIRIBEX
{
	public class NewBatteryDlg : XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private SimpleButton simpleButton1;
		private SimpleButton BtnOK;
		private LabelControl labelControl1;
		private SimpleButton simpleButton3;
		private LabelControl labelControl2;
		private LabelControl labelControl3;
		private ComboBoxEdit cboBatteryType;
		private LabelControl labelControl4;
		private TextEdit txtBatteryName;

		/// <summary>
		/// Existing specimen names without their extension, filled on load; both the default-name
		/// search and OK's uniqueness check compare against this list, ignoring case.
		/// </summary>
		System.Collections.Generic.List<string> aryBattNames = new System.Collections.Generic.List<string>();
		public string strBattName = "";

		public NewBatteryDlg()
			: base()
		{
			//设计器支持所必需的
			InitializeComponent();
		}
		private void NewBatteryDlg_Load(Object sender, EventArgs e)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(Console.Shared.INI.Read("", "$SUPPORTDIR\\BatteryTypes\\", ""));
			ComboBoxItemCollection items = cboBatteryType.Properties.Items;
			items.Clear();

			String sFileName = "";
			FileInfo[] foundFiles = dirInfo.GetFiles("*.sc2");
			foreach (FileInfo f in foundFiles)
			{
				sFileName = f.Name;
				// The extension is stripped only when the name really ends in ".sc2" in any case,
				// so "Li.SC2" is listed as "Li".
				if (sFileName.Length > 4 && (sFileName.Substring(sFileName.Length - 4)).ToLower() == ".sc2")
				{
					sFileName = sFileName.Substring(0, sFileName.Length - 4);
				}
				items.Add(sFileName);
			}
			// Preselects the first template so that OK's type check passes without the user
			// choosing one.
			cboBatteryType.SelectedIndex = 0;

			DirectoryInfo dirInfo2 = new DirectoryInfo(Console.Shared.INI.Read("", "$SUPPORTDIR\\Specimen\\", ""));
			FileInfo[] foundFiles2 = dirInfo2.GetFiles("*.sc2");
			foreach (FileInfo f in foundFiles2)
			{
				sFileName = f.Name;
				if (sFileName.Length > 4 && (sFileName.Substring(sFileName.Length - 4)).ToLower() == ".sc2")
				{
					sFileName = sFileName.Substring(0, sFileName.Length - 4);
				}
				aryBattNames.Add(sFileName);
			}

			// find an available name
			int i = 2;
			strBattName = "NewBattery1";
			// Example: if NewBattery1 and newbattery2 exist, the loop tries 1, then 2 (matched
			// ignoring case), and settles on NewBattery3; it ends because the list is finite.
			while (true)
			{
				bool bFound = false;
				foreach (String s in aryBattNames)
				{
					if(String.Compare(s,strBattName,true)==0)
					{
						bFound = true;
						break;
					}
				}
				if(bFound == false)
				{
					// failed to find an existing name, use current one
					break;
				}

				strBattName = "NewBattery" + i.ToString();
				i++;
			}
			txtBatteryName.Text = strBattName;
		}
		private void BtnOK_Click(Object sender, EventArgs e)
		{
			String sBtType = cboBatteryType.Text.Trim();
			if (sBtType.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("Must select a battery type.");
				cboBatteryType.Focus();
				return;
			}

			strBattName = txtBatteryName.Text.Trim();
			if (strBattName.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("Must enter a name for new battery.");
				txtBatteryName.Focus();
				return;
			}

			// Rejects the characters listed here, including space, dot and hyphen, so the name
			// stays a plain file stem before ".sc2" is appended.
			char[] invalidChars = "#%;/\\-&() .@$~!,^+={}[]<>?`\t*'|\":".ToCharArray();
			if (strBattName.IndexOfAny(invalidChars, 0) != -1)
			{
				System.Windows.Forms.MessageBox.Show("Invalid character in new battery name.");
				txtBatteryName.SelectAll();
				txtBatteryName.Focus();
				return;
			}

			bool bExist = false;
			foreach (String s in aryBattNames)
			{
				if(String.Compare(s,strBattName,true)==0)
				{
					bExist = true;
					break;
				}
			}
			if(bExist)
			{
				System.Windows.Forms.MessageBox.Show("New battery name exists already.");
				txtBatteryName.SelectAll();
				txtBatteryName.Focus();
				return;
			}

			String srcFile = Console.Shared.INI.Read("", "$SUPPORTDIR\\BatteryTypes\\", "")+sBtType+".sc2";
			String dstFile = Console.Shared.INI.Read("", "$SUPPORTDIR\\Specimen\\", "")+strBattName+".sc2";
			// The result is set before the copy so that success closes with OK; File.Copy without
			// overwrite also throws if the destination exists, and that failure turns the result
			// into Cancel.
			this.DialogResult = DialogResult.OK;
			try
			{
				System.IO.File.Copy(srcFile, dstFile);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Failed to generate battery file from the battery type file.");
				this.DialogResult = DialogResult.Cancel;
			}

			this.Close();
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Cancel closes the dialog through its DialogResult alone, while OK goes through
		/// BtnOK_Click; the Load handler is wired here too.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.BtnOK = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.cboBatteryType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.txtBatteryName = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.cboBatteryType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBatteryName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// simpleButton1
			// 
			this.simpleButton1.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right;
			this.simpleButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButton1.Location = new System.Drawing.Point(220, 176);
			this.simpleButton1.Margin = new System.Windows.Forms.Padding(0);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(73, 27);
			this.simpleButton1.TabIndex = 11;
			this.simpleButton1.Text = "Cancel";
			// 
			// BtnOK
			// 
			this.BtnOK.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right;
			this.BtnOK.Location = new System.Drawing.Point(106, 176);
			this.BtnOK.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(73, 27);
			this.BtnOK.TabIndex = 10;
			this.BtnOK.Text = "OK";
			this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(82, 14);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(242, 13);
			this.labelControl1.TabIndex = 12;
			this.labelControl1.Text = "Create a new battery  by selecting a Battery Type";
			// 
			// simpleButton3
			// 
			this.simpleButton3.Appearance.BackColor = System.Drawing.SystemColors.Control;
			this.simpleButton3.Appearance.Options.UseBackColor = true;
			this.simpleButton3.Image =  Panels.BRIRIBEX.Resource1.Battery;
			this.simpleButton3.Location = new System.Drawing.Point(23, 9);
			this.simpleButton3.Name = "simpleButton3";
			this.simpleButton3.Size = new System.Drawing.Size(26, 23);
			this.simpleButton3.TabIndex = 13;
			// 
			// labelControl2
			// 
			this.labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
			this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.labelControl2.Location = new System.Drawing.Point(-5, 43);
			this.labelControl2.MinimumSize = new System.Drawing.Size(1, 2);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(416, 2);
			this.labelControl2.TabIndex = 14;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(41, 73);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(63, 13);
			this.labelControl3.TabIndex = 15;
			this.labelControl3.Text = "Battery Type";
			// 
			// cboBatteryType
			// 
			this.cboBatteryType.Location = new System.Drawing.Point(159, 67);
			this.cboBatteryType.Name = "cboBatteryType";
			this.cboBatteryType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboBatteryType.Size = new System.Drawing.Size(187, 20);
			this.cboBatteryType.TabIndex = 16;
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(43, 107);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(90, 13);
			this.labelControl4.TabIndex = 17;
			this.labelControl4.Text = "New Battery Name";
			// 
			// txtBatteryName
			// 
			this.txtBatteryName.Location = new System.Drawing.Point(159, 104);
			this.txtBatteryName.Name = "txtBatteryName";
			this.txtBatteryName.Size = new System.Drawing.Size(186, 20);
			this.txtBatteryName.TabIndex = 18;
			// 
			// NewBatteryDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(410, 224);
			this.Controls.Add(this.txtBatteryName);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.cboBatteryType);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.simpleButton3);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.BtnOK);
			this.Name = "NewBatteryDlg";
			this.Text = "New Battery";
			this.Load += new System.EventHandler(this.NewBatteryDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.cboBatteryType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBatteryName.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

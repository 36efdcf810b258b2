/*
 * A dialog that collects an Excel file path, worksheet name, comma-separated cell list and
 * comma-separated value list, then calls WriteExcel. The inputs come either from the text boxes or
 * from the process command line. Each text box change handler copies its text into a member field
 * and calls flgDirty(true), which enables Apply. OK writes and closes, Apply writes and disables
 * itself again, and Cancel closes without writing. When the command line carries the -f, -s or -c
 * switches, dlgMain_Load parses the fields from it and then closes the form.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ExcelWrite
{
	public partial class dlgMain : Form
	{
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The attribute links each private field to the property of the same name without the
		/// underscore; code uses the properties so that event wiring happens on assignment.
		/// </summary>
		[AccessedThroughProperty("btnOK")]
		private Button _btnOK;
		[AccessedThroughProperty("btnCancel")]
		private Button _btnCancel;
		[AccessedThroughProperty("Label2")]
		private Label _Label2;
		[AccessedThroughProperty("Label3")]
		private Label _Label3;
		[AccessedThroughProperty("Label4")]
		private Label _Label4;
		[AccessedThroughProperty("btnBrowse")]
		private Button _btnBrowse;
		[AccessedThroughProperty("txtValue")]
		private TextBox _txtValue;
		[AccessedThroughProperty("txtFilePath")]
		private TextBox _txtFilePath;
		[AccessedThroughProperty("OpenFileDialog1")]
		private OpenFileDialog _OpenFileDialog1;
		[AccessedThroughProperty("PictureBox1")]
		private PictureBox _PictureBox1;
		[AccessedThroughProperty("btnApply")]
		private Button _btnApply;
		[AccessedThroughProperty("lblSheet")]
		private Label _lblSheet;
		[AccessedThroughProperty("txtSheet")]
		private TextBox _txtSheet;
		[AccessedThroughProperty("GroupBox1")]
		private GroupBox _GroupBox1;
		[AccessedThroughProperty("txtCoord")]
		private TextBox _txtCoord;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgMain));
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.txtCoord = new TextBox();
			this.txtValue = new TextBox();
			this.Label2 = new Label();
			this.Label3 = new Label();
			this.Label4 = new Label();
			this.txtFilePath = new TextBox();
			this.btnBrowse = new Button();
			this.OpenFileDialog1 = new OpenFileDialog();
			this.PictureBox1 = new PictureBox();
			this.btnApply = new Button();
			this.lblSheet = new Label();
			this.txtSheet = new TextBox();
			this.GroupBox1 = new GroupBox();
			this.SuspendLayout();
			//
			//btnOK
			//
			this.btnOK.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.btnOK.Location = new System.Drawing.Point(96, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			//
			//btnCancel
			//
			this.btnCancel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.btnCancel.Location = new System.Drawing.Point(200, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			//
			//txtCoord
			//
			this.txtCoord.AutoSize = false;
			this.txtCoord.Location = new System.Drawing.Point(136, 136);
			this.txtCoord.Name = "txtCoord";
			this.txtCoord.Size = new System.Drawing.Size(248, 20);
			this.txtCoord.TabIndex = 4;
			this.txtCoord.Text = "";
			this.txtCoord.WordWrap = false;
			//
			//txtValue
			//
			this.txtValue.AllowDrop = true;
			this.txtValue.AutoSize = false;
			this.txtValue.Location = new System.Drawing.Point(136, 168);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(248, 20);
			this.txtValue.TabIndex = 5;
			this.txtValue.Text = "";
			this.txtValue.WordWrap = false;
			//
			//Label2
			//
			this.Label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Label2.Location = new System.Drawing.Point(24, 136);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(112, 24);
			this.Label2.TabIndex = 0;
			this.Label2.Text = "Excel Cells (Comma Separated):";
			this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//Label3
			//
			this.Label3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Label3.Location = new System.Drawing.Point(24, 168);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(112, 24);
			this.Label3.TabIndex = 0;
			this.Label3.Text = "Value Entry (Comma Separated):";
			this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//Label4
			//
			this.Label4.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Label4.Location = new System.Drawing.Point(24, 72);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(80, 24);
			this.Label4.TabIndex = 0;
			this.Label4.Text = "File:";
			this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//txtFilePath
			//
			this.txtFilePath.AllowDrop = true;
			this.txtFilePath.AutoSize = false;
			this.txtFilePath.Location = new System.Drawing.Point(136, 72);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(248, 20);
			this.txtFilePath.TabIndex = 1;
			this.txtFilePath.Text = "";
			this.txtFilePath.WordWrap = false;
			//
			//btnBrowse
			//
			this.btnBrowse.Location = new System.Drawing.Point(392, 72);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(56, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "Browse";
			//
			//OpenFileDialog1
			//
			this.OpenFileDialog1.Filter = "Excel files  *.xls|*.xls";
			this.OpenFileDialog1.Title = "Browse for File";
			//
			//PictureBox1
			//
			this.PictureBox1.Image = (System.Drawing.Image)resources.GetObject("PictureBox1.Image");
			this.PictureBox1.Location = new System.Drawing.Point(336, 8);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new System.Drawing.Size(112, 48);
			this.PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.PictureBox1.TabIndex = 11;
			this.PictureBox1.TabStop = false;
			//
			//btnApply
			//
			this.btnApply.BackColor = System.Drawing.SystemColors.ControlLight;
			this.btnApply.Enabled = false;
			this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.btnApply.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnApply.Location = new System.Drawing.Point(304, 256);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 9;
			this.btnApply.Text = "Apply";
			//
			//lblSheet
			//
			this.lblSheet.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblSheet.Location = new System.Drawing.Point(24, 104);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(80, 24);
			this.lblSheet.TabIndex = 0;
			this.lblSheet.Text = "WorkSheet:";
			this.lblSheet.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//txtSheet
			//
			this.txtSheet.AllowDrop = true;
			this.txtSheet.AutoSize = false;
			this.txtSheet.Location = new System.Drawing.Point(136, 104);
			this.txtSheet.Name = "txtSheet";
			this.txtSheet.Size = new System.Drawing.Size(248, 20);
			this.txtSheet.TabIndex = 3;
			this.txtSheet.Text = "";
			this.txtSheet.WordWrap = false;
			//
			//GroupBox1
			//
			this.GroupBox1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.GroupBox1.Location = new System.Drawing.Point(8, 56);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(456, 192);
			this.GroupBox1.TabIndex = 0;
			this.GroupBox1.TabStop = false;
			//
			//dlgMain
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 286);
			this.Controls.Add(this.lblSheet);
			this.Controls.Add(this.txtSheet);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.PictureBox1);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.Label4);
			this.Controls.Add(this.txtFilePath);
			this.Controls.Add(this.Label3);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.txtValue);
			this.Controls.Add(this.txtCoord);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.GroupBox1);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(480, 320);
			this.Name = "dlgMain";
			this.Text = "TORTAZO Excel Writer";
			this.ResumeLayout(false);
		}

		internal virtual Button btnOK {
			get { return _btnOK; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// InitializeComponent assigns the button through this setter, so the Click handler
				// is attached here. The handler is detached from any previous button first, so
				// replacing the control never leaves it wired twice.
				System.EventHandler value1 = btnOK_Click;
				Button temp_btnOK = _btnOK;
				if (temp_btnOK != null) {
					temp_btnOK.Click -= value1;
				}
				_btnOK = value;
				temp_btnOK = _btnOK;
				if (temp_btnOK != null) {
					temp_btnOK.Click += value1;
				}
			}
		}
		internal virtual Button btnCancel {
			get { return _btnCancel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value1 = btnCancel_Click;
				Button temp_btnCancel = _btnCancel;
				if (temp_btnCancel != null) {
					temp_btnCancel.Click -= value1;
				}
				_btnCancel = value;
				temp_btnCancel = _btnCancel;
				if (temp_btnCancel != null) {
					temp_btnCancel.Click += value1;
				}
			}
		}
		internal virtual Label Label2 {
			get { return _Label2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label2 = value;
			}
		}
		internal virtual Label Label3 {
			get { return _Label3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label3 = value;
			}
		}
		internal virtual Label Label4 {
			get { return _Label4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_Label4 = value;
			}
		}
		internal virtual Button btnBrowse {
			get { return _btnBrowse; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value1 = btnBrowse_Click;
				Button temp_btnBrowse = _btnBrowse;
				if (temp_btnBrowse != null) {
					temp_btnBrowse.Click -= value1;
				}
				_btnBrowse = value;
				temp_btnBrowse = _btnBrowse;
				if (temp_btnBrowse != null) {
					temp_btnBrowse.Click += value1;
				}
			}
		}
		/// <summary>
		/// Same pattern for TextChanged: every edit of txtValue reaches txtValue_TextChanged
		/// because the handler is hooked when the control is assigned.
		/// </summary>
		internal virtual TextBox txtValue {
			get { return _txtValue; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value1 = txtValue_TextChanged;
				TextBox temp_txtValue = _txtValue;
				if (temp_txtValue != null) {
					temp_txtValue.TextChanged -= value1;
				}
				_txtValue = value;
				temp_txtValue = _txtValue;
				if (temp_txtValue != null) {
					temp_txtValue.TextChanged += value1;
				}
			}
		}
		internal virtual TextBox txtFilePath {
			get { return _txtFilePath; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value1 = txtFilePath_TextChanged;
				TextBox temp_txtFilePath = _txtFilePath;
				if (temp_txtFilePath != null) {
					temp_txtFilePath.TextChanged -= value1;
				}
				_txtFilePath = value;
				temp_txtFilePath = _txtFilePath;
				if (temp_txtFilePath != null) {
					temp_txtFilePath.TextChanged += value1;
				}
			}
		}
		internal virtual OpenFileDialog OpenFileDialog1 {
			get { return _OpenFileDialog1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_OpenFileDialog1 = value;
			}
		}
		internal virtual PictureBox PictureBox1 {
			get { return _PictureBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_PictureBox1 = value;
			}
		}
		/// <summary>
		/// Apply starts disabled from the designer; only flgDirty turns it on or off.
		/// </summary>
		internal virtual Button btnApply {
			get { return _btnApply; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler value1 = btnApply_Click;
				Button temp_btnApply = _btnApply;
				if (temp_btnApply != null) {
					temp_btnApply.Click -= value1;
				}
				_btnApply = value;
				temp_btnApply = _btnApply;
				if (temp_btnApply != null) {
					temp_btnApply.Click += value1;
				}
			}
		}
		internal virtual Label lblSheet {
			get { return _lblSheet; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_lblSheet = value;
			}
		}
		internal virtual TextBox txtSheet {
			get { return _txtSheet; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value1 = txtSheet_TextChanged;
				TextBox temp_txtSheet = _txtSheet;
				if (temp_txtSheet != null) {
					temp_txtSheet.TextChanged -= value1;
				}
				_txtSheet = value;
				temp_txtSheet = _txtSheet;
				if (temp_txtSheet != null) {
					temp_txtSheet.TextChanged += value1;
				}
			}
		}
		internal virtual GroupBox GroupBox1 {
			get { return _GroupBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_GroupBox1 = value;
			}
		}
		internal virtual TextBox txtCoord {
			get { return _txtCoord; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler value1 = txtCoord_TextChanged;
				TextBox temp_txtCoord = _txtCoord;
				if (temp_txtCoord != null) {
					temp_txtCoord.TextChanged -= value1;
				}
				_txtCoord = value;
				temp_txtCoord = _txtCoord;
				if (temp_txtCoord != null) {
					temp_txtCoord.TextChanged += value1;
				}
			}
		}

		[STAThread]
		public static void Main()
		{
			// Runs the message loop on the form instance from My.MyProject.Forms until that form
			// closes.
			Application.Run(ExcelWrite.My.MyProject.Forms.dlgMain);
		}

		public dlgMain()
		{
			// Load is hooked before InitializeComponent, so command-line handling runs once the
			// form is about to be shown. m_strCoords, m_strValues and m_strSheet stay null until a
			// text box changes or the command line is parsed.
			this.Load += new System.EventHandler(this.dlgMain_Load);
			this.InitializeComponent();

			this.m_strFilePath = "";
			this.m_strErrDesc = "";
			this.m_intErrCode = 0;
			this.m_blnFlgCmdLine = false;
			this.m_blnFlgDirty = false;
		}

		#region Member Data

		private object m_ApExcel;
		private object m_ApSheet;
		/// <summary>
		/// Inputs for WriteExcel, filled either by the TextChanged handlers or by the parsing in
		/// dlgMain_Load.
		/// </summary>
		private string m_strCoords;
		private string m_strValues;
		private string m_strFilePath;
		private string m_strSheet;
		private string m_strCmdValue;
		private string m_strErrDesc;
		/// <summary>
		/// Set to 0 in the constructor and again after each Apply.
		/// </summary>
		private decimal m_intErrCode;
		/// <summary>
		/// Becomes true as soon as any of the switches appears on the command line.
		/// </summary>
		private bool m_blnFlgCmdLine;
		private bool m_blnFlgDirty;
		#endregion

		#region Events
		/// <summary>
		/// Writes the current field values even when nothing was edited, then closes.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			WriteExcel();
			Close();
        }

		/// <summary>
		/// Also reached by Esc, because this button is the form's CancelButton.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void dlgMain_Load(object sender, EventArgs e)
		{
			m_strCmdValue = Environment.CommandLine;
			// InStr returns 0 when a switch is missing, so OR-ing the three positions is nonzero
			// exactly when at least one switch is present.
			if ((Strings.InStr(m_strCmdValue, " -f ", CompareMethod.Binary) | Strings.InStr(m_strCmdValue, " -s ", CompareMethod.Binary) | Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary)) != 0) {
				m_blnFlgCmdLine = true;

				// when Command Line Arguments are properly specified
				if (Strings.InStr(m_strCmdValue, " -f", CompareMethod.Binary) != 0 && Strings.InStr(m_strCmdValue, " -s", CompareMethod.Binary) != 0 && Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary) != 0 && Strings.InStr(m_strCmdValue, " -f", CompareMethod.Binary) < Strings.InStr(m_strCmdValue, " -s", CompareMethod.Binary) && Strings.InStr(m_strCmdValue, " -s ", CompareMethod.Binary) < Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary)) {

					// The file path runs from just after " -f " up to " -s". For app.exe -f a.xls
					// -s S1 -c A1 5, " -f " is at 8, so the start is 12. The length is 17 - (8 +
					// 3) = 6, which gives "a.xls " and trims to "a.xls".
					m_strFilePath = Strings.Trim(Strings.Mid(m_strCmdValue, checked(Strings.InStr(m_strCmdValue, " -f ", CompareMethod.Binary) + 4), (Strings.InStr(m_strCmdValue, " -s", CompareMethod.Binary) - (Strings.InStr(m_strCmdValue, " -f", CompareMethod.Binary) + 3))));
					// Same example: " -s " is at 17, so the start is 21. The length is 23 - 20 =
					// 3, which gives "S1 " and trims to "S1".
					m_strSheet = Strings.Trim(Strings.Mid(m_strCmdValue, checked(Strings.InStr(m_strCmdValue, " -s ", CompareMethod.Binary) + 4), (Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary) - (Strings.InStr(m_strCmdValue, " -s ", CompareMethod.Binary) + 3))));

					// Takes everything after " -c". With a length of 30, Right(30 - 23 - 2 = 5)
					// gives " A1 5", which trims to "A1 5". The first space in that text splits
					// the cell list from the values, so neither list may contain spaces.
					string strTmpArgs = Strings.Trim(Strings.Right(m_strCmdValue, checked((Strings.Len(m_strCmdValue) - Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary) - 2))));
					int intTmpMxCrds = Strings.InStr(strTmpArgs, " ", CompareMethod.Binary);
					// With no space there are no values, so the whole remainder is treated as
					// coordinates.
					if (intTmpMxCrds <= 0) {
						intTmpMxCrds = Strings.Len(strTmpArgs);
					}

					// Mid(cmd, 27, 3) gives "A1 ", which trims to "A1".
					m_strCoords = Strings.Trim(Strings.Mid(m_strCmdValue, (Strings.InStr(m_strCmdValue, " -c ", CompareMethod.Binary) + 4), intTmpMxCrds));
					// Right(30 - 23 - (3 + 3) = 1) gives "5", the value list.
					m_strValues = Strings.Trim(Strings.Right(m_strCmdValue, checked((Strings.Len(m_strCmdValue) - Strings.InStr(m_strCmdValue, " -c", CompareMethod.Binary) - (intTmpMxCrds + 3)))));

					WriteExcel();
					Close();
				}

				// Reached whenever any switch was seen, so a command line that fails the order
				// check also closes the form without writing.
				Close();
			}

			// Clears the flag field only; the Apply button keeps the disabled state it was given
			// by InitializeComponent.
			if (m_blnFlgDirty) {
				m_blnFlgDirty = false;
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// The chosen file name is copied even when the dialog is cancelled. Setting the text
			// raises txtFilePath_TextChanged, which updates m_strFilePath and marks the form
			// dirty.
			btnBrowse.DialogResult = OpenFileDialog1.ShowDialog();
			txtFilePath.Text = OpenFileDialog1.FileName;
		}

		private void txtCoord_TextChanged(object sender, EventArgs e)
		{
			m_strCoords = txtCoord.Text;
			flgDirty(true);
		}

		private void txtValue_TextChanged(object sender, EventArgs e)
		{
			m_strValues = txtValue.Text;
			flgDirty(true);
		}

		private void txtFilePath_TextChanged(object sender, EventArgs e)
		{
			m_strFilePath = txtFilePath.Text;
			flgDirty(true);
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// After writing, Apply is disabled until the next edit, and the error code is reset to
			// 0.
			WriteExcel();
			flgDirty(false);
			this.m_intErrCode = 0;
		}

		private void txtSheet_TextChanged(object sender, EventArgs e)
		{
			m_strSheet = txtSheet.Text;
			flgDirty(true);
		}
		#endregion

		#region Methods

		/// <summary>
		/// true enables Apply with black text, false disables it with gray text. The flag and the
		/// button are always changed together here.
		/// </summary>
		private void flgDirty(bool OnOff)
		{
			if (OnOff == true) {
				this.m_blnFlgDirty = true;
				btnApply.Enabled = true;
				btnApply.ForeColor = System.Drawing.Color.Black;
			} else {
				this.m_blnFlgDirty = false;
				btnApply.Enabled = false;
				btnApply.ForeColor = System.Drawing.Color.Gray;
			}
		}
		#endregion
	}
}

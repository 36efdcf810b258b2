/*
 * Gathers a destination folder, a new module name, a comment and a LabCentral flag for exporting
 * one module, and checks them as the dialog closes. Init must run before the dialog is shown: it
 * stores the module, fills in the name and suggests the solution's parent folder, and the closing
 * check depends on that stored module. The checks run in order. A module whose source is locked in
 * the module manager turns OK into Cancel and lets the form close. A blank folder or an invalid
 * name keeps the dialog open. An existing target folder needs a Yes before the dialog closes.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Asks where and under which name a module is exported, with a comment, and whether it also
	/// goes to the LabCentral server. A locked module is not exported; an existing export (a module
	/// folder of that name) is only replaced when the user agrees.
	/// </summary>
	public class DlgExportModule : XtraForm
	{
		private TextEdit _Dst = new TextEdit();
		private TextEdit _Name = new TextEdit();
		private MemoEdit _Comment = new MemoEdit();
		private CheckEdit _iCentral = new CheckEdit();
		private Module _Module;

		/// <summary>
		/// The folder that holds the module's file; only Init sets it.
		/// </summary>
		public string SrcPath { get; private set; }
		/// <summary>
		/// DstPath and NewName are trimmed on every read, so surrounding spaces never reach the
		/// path checks.
		/// </summary>
		public string DstPath { get { return _Dst.Text.Trim(); } }
		public string NewName { get { return _Name.Text.Trim(); } }
		public string Comment { get { return _Comment.Text; } }
		public bool iCentral { get { return _iCentral.Checked; } }

		public DlgExportModule()
		{
			Text = Resources.EXPORT_MODULE;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 230);

			Controls.Add(new LabelControl() { Text = "Export folder:", Location = new Point(12, 15) });
			_Dst.Bounds = new Rectangle(110, 12, 298, 20);
			Controls.Add(_Dst);
			Controls.Add(new LabelControl() { Text = "File name:", Location = new Point(12, 45) });
			_Name.Bounds = new Rectangle(110, 42, 298, 20);
			Controls.Add(_Name);
			Controls.Add(new LabelControl() { Text = Resources.EXPORT_COMMENT + ":", Location = new Point(12, 75) });
			_Comment.Bounds = new Rectangle(110, 72, 298, 80);
			Controls.Add(_Comment);
			_iCentral.Text = string.Format(Resources.EXPORT_TO_LABCENTRAL, "module");
			_iCentral.Bounds = new Rectangle(110, 160, 298, 20);
			Controls.Add(_iCentral);

			SimpleButton ok = new SimpleButton() { Text = Resources.EXPORT, DialogResult = DialogResult.OK, Location = new Point(252, 196) };
			SimpleButton cancel = new SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 196) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			FormClosing += DlgExportModule_FormClosing;
		}

		public void Init(Module Mod)
		{
			_Module = Mod;
			SrcPath = Path.GetDirectoryName(Mod.FilePath);
			_Name.Text = Mod.ModuleName;
			// The default destination is the folder above the solution directory.
			_Dst.Text = Path.GetDirectoryName(Solution.Dir);
		}

		private void DlgExportModule_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel, or closing the window, skips every check.
			if (DialogResult != DialogResult.OK)
				return;
			string Locked, Revision;
			// GetInfo is called only when the module has a source and a module manager exists. A
			// non-empty Locked value from it counts as locked.
			if (!string.IsNullOrEmpty(_Module.Source) && Solution.Modules.ModuleMgr != null
				&& Solution.Modules.ModuleMgr.GetInfo(_Module.Source, out Locked, out Revision) && !string.IsNullOrEmpty(Locked))
			{
				MsgBox.Show(Resources.EXPORT_MODULE_LOCKED, MessageBoxButtons.OK);
				// Setting DialogResult to Cancel, instead of setting e.Cancel, lets the form
				// close, so the caller sees Cancel.
				DialogResult = DialogResult.Cancel;
				return;
			}
			if (DstPath.Length == 0 || !Module.ValidateName(NewName))
			{
				e.Cancel = true;
				return;
			}
			// Example: exporting MyModule to D:\Export asks first when the folder
			// D:\Export\MyModule already exists, and any answer but Yes keeps the dialog open.
			if (Directory.Exists(Path.Combine(DstPath, NewName))
				&& MsgBox.Show(string.Format(Resources.EXPORT_MODULE_EXISTS, DstPath), MessageBoxButtons.YesNo) != DialogResult.Yes)
				e.Cancel = true;
		}
	}
}

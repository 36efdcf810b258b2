using System.IO;
using System.Windows.Forms;
using Console.Shared;

namespace SolutionBuilder
{
	/// <summary>
	/// Asks for a new name for the file of the open editor. The file keeps its folder and
	/// extension; NewPath is the full path of the new file. An existing file is only taken when
	/// AllowOverwrite is set.
	/// </summary>
	public class DlgSaveAsEditor : DlgText
	{
		private string _Dir;
		private string _Ext;
		private bool _AllowOverwrite;

		public string NewPath { get; private set; }

		public DlgSaveAsEditor(string FilePath, bool AllowOverwrite)
			: base(Resources.SAVEAS, Resources.SAVEAS_DESCRIPTION, Path.GetFileNameWithoutExtension(FilePath))
		{
			_Dir = Path.GetDirectoryName(FilePath);
			_Ext = Path.GetExtension(FilePath);
			_AllowOverwrite = AllowOverwrite;
			CheckInvalidFileNameChars = true;
			FormClosing += DlgSaveAsEditor_FormClosing;
		}

		private void DlgSaveAsEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.Cancel || DialogResult != DialogResult.OK)
				return;
			string name = Value.Trim();
			if (name.Length == 0)
			{
				e.Cancel = true;
				return;
			}
			string path = Path.Combine(_Dir, name + _Ext);
			if (File.Exists(path) && !_AllowOverwrite)
			{
				MsgBox.Show(string.Format(Resources.SAVEAS_EXISTS, name + _Ext), MessageBoxButtons.OK);
				e.Cancel = true;
				return;
			}
			NewPath = path;
		}
	}
}

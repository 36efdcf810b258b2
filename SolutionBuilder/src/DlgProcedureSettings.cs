/*
 * Shows three drop-down lists, each offering every procedure name in the collection and preset to
 * the stored auto start, soft stop and exit phase. Clicking OK runs Store before the dialog
 * closes, which copies the three texts back. Cancel leaves the collection untouched.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// The procedure settings of the solution: which procedure runs as the auto start, soft stop
	/// and exit phase. OK stores them in the collection, which saves them with the solution.
	/// </summary>
	public class DlgProcedureSettings : XtraForm
	{
		private VCLScriptCollection _Collection;
		private ComboBoxEdit _AutoStart = new ComboBoxEdit();
		private ComboBoxEdit _SoftStop = new ComboBoxEdit();
		private ComboBoxEdit _Exit = new ComboBoxEdit();

		public DlgProcedureSettings(VCLScriptCollection Collection)
		{
			_Collection = Collection;
			Text = "Procedure Settings";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 140);

			// A blank entry comes first so that a phase can be left without a procedure; the same
			// array fills all three lists.
			string[] names = new[] { "" }.Concat(Collection.List.Select(x => x.Name)).ToArray();
			AddRow("Auto start phase:", _AutoStart, 12, names, Collection.AutoStartPhase);
			AddRow("Soft stop phase:", _SoftStop, 42, names, Collection.SoftStopPhase);
			AddRow("Exit phase:", _Exit, 72, names, Collection.ExitPhase);

			SimpleButton ok = new SimpleButton() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 106) };
			SimpleButton cancel = new SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 106) };
			ok.Click += (s, e) => Store();
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// Lays out one label and list pair at row offset y. The label sits 3 pixels lower so that
		/// it lines up with the text in the list.
		/// </summary>
		private void AddRow(string Label, ComboBoxEdit Edit, int y, string[] Names, string Value)
		{
			Controls.Add(new LabelControl() { Text = Label, Location = new Point(12, y + 3) });
			Edit.Bounds = new Rectangle(130, y, 218, 20);
			Edit.Properties.Items.AddRange(Names);
			Edit.Text = Value;
			Controls.Add(Edit);
		}

		private void Store()
		{
			// All three values are written together, and IsDirty is set only when at least one of
			// them differs, so pressing OK without a change does not mark the collection dirty.
			if (_Collection.AutoStartPhase != _AutoStart.Text || _Collection.SoftStopPhase != _SoftStop.Text || _Collection.ExitPhase != _Exit.Text)
			{
				_Collection.AutoStartPhase = _AutoStart.Text;
				_Collection.SoftStopPhase = _SoftStop.Text;
				_Collection.ExitPhase = _Exit.Text;
				_Collection.IsDirty = true;
			}
		}
	}
}

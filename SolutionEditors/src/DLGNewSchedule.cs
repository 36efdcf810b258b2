/*
 * Shows a list of new schedule type names for the user to pick from. Schedule.GetNewScheduleNames
 * fills a private list, which is then bound to the list box. When the form closes, the selected
 * name is copied into Value; with nothing selected, a message is shown and the close is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SolutionData;


namespace SolutionEditors
{
	public partial class DlgNewSchedule : DevExpress.XtraEditors.XtraForm
	{
		#region Instance Variables
		private List<string> _NewSchedules = new List<string>();
		public string Value;
		#endregion

		#region Constructors
		public DlgNewSchedule()
		{
			InitializeComponent();
			// The list must be filled before it becomes the DataSource.
			Schedule.GetNewScheduleNames(Schedule.NewScheduleType.Schedule, _NewSchedules);
			
			listBoxControl1.DataSource = _NewSchedules;

			this.FormClosing += new FormClosingEventHandler(DlgNewSchedule_FormClosing);
		}
		private void DlgNewSchedule_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The "as string" cast gives null when no item is selected, and that null is what the
			// check tests.
			this.Value = listBoxControl1.SelectedItem as string;
			if (this.Value == null)
			{
				SolutionData.Solution.MsgBox(Properties.Resources.ERR_NEWSCHEDULE_NOT_SELECTED, MessageBoxButtons.OK, MessageBoxIcon.None, null);
				e.Cancel = true;
				return;
			}
		}
		#endregion

		#region Events
		private void DlgNewSchedule_Load(object sender, EventArgs e)
		{
			CenterToParent();
		}
		#endregion

	}
}

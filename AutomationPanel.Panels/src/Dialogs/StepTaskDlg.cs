/*
 * Shows a step task's condition, action and argument in three editors and writes them into the
 * task only when the dialog closes with OK. The condition combo lists the names in
 * MasterScheduleData.Conditions but also accepts free text. A Procedure action is checked through
 * GetProcedureLines before anything is written. With a null task the dialog shows empty fields and
 * writes nothing.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console
{
    /// <summary>
    /// Edits a master schedule step's task: the end-of-step condition (a named condition or an
    /// expression typed in), the action taken when it is met and the action's argument.
    /// </summary>
    public class StepTaskDlg : PanelDialogBase
    {
        // the solution's procedure reader, handed in by SolutionData, that a procedure action is checked with
        public static Console.Shared.ConsoleNativeUtil.GetProcedureLinesCallback GetProcedureLines;

        readonly MasterScheduleData _data;
        readonly MasterScheduleData.StepTask _task;
        readonly ComboBoxEdit comboCondition = new ComboBoxEdit();
        readonly ComboBoxEdit comboAction = new ComboBoxEdit();
        readonly TextBox textArgs = new TextBox();

        public StepTaskDlg(MasterScheduleData data, MasterScheduleData.StepTask task)
        {
            _data = data;
            _task = task;
            Title = PanelsResources.MASTER_SCHEDULE_PANEL;
            ClientSize = new System.Drawing.Size(380, 160);
            foreach (var c in MasterScheduleData.Conditions.Values)
                comboCondition.Properties.Items.Add(c.name);
            foreach (MasterScheduleData.StepTask.ACTION_TYPE a in Enum.GetValues(typeof(MasterScheduleData.StepTask.ACTION_TYPE)))
                comboAction.Properties.Items.Add(a);
            AddBody(textArgs, DockStyle.Top);
            AddBody(comboAction, DockStyle.Top);
            AddBody(comboCondition, DockStyle.Top);
            if (task != null)
            {
                comboCondition.Text = task.condition?.name ?? "";
                comboAction.EditValue = task.action;
                textArgs.Text = task.args ?? "";
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK || _task == null)
                return;
            // The check runs only when a procedure reader has been supplied and Procedure is the
            // chosen action; any other action keeps its argument unchecked.
            if (GetProcedureLines != null && MasterScheduleData.StepTask.ACTION_TYPE.Procedure.Equals(comboAction.EditValue))
            {
                StringBuilder err = new StringBuilder(1024);
                if (Console.Shared.ConsoleNativeUtil.ValidateStartProcedure(GetProcedureLines, textArgs.Text, err) != 0)
                {
                    XtraMessageBox.Show(this, err.ToString());
                    // Cancelling the close keeps the dialog open with what was typed, so the
                    // argument can be corrected.
                    e.Cancel = true;
                    return;
                }
            }
            string cond = comboCondition.Text.Trim();
            MasterScheduleData.Condition c;
            // A known name reuses that condition object; any other text, an empty one included,
            // becomes a new condition whose expression is the text, e.g. "T1 > 50" when no
            // condition has that name.
            if (!MasterScheduleData.Conditions.TryGetValue(cond, out c))
                c = new MasterScheduleData.Condition { expression = cond };
            _task.condition = c;
            // With no action selected, EditValue is not an ACTION_TYPE and the task keeps its
            // former action.
            if (comboAction.EditValue is MasterScheduleData.StepTask.ACTION_TYPE)
                _task.action = (MasterScheduleData.StepTask.ACTION_TYPE)comboAction.EditValue;
            _task.args = textArgs.Text;
        }
    }
}

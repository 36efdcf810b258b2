/*
 * Shows a modal choice between restarting and several ways of resuming, and reports the pick both
 * as a RestartResult and as a numeric code written to a channel when the form closes. The
 * constructor preselects Restart, hides the schedule panel unless the step type is "Schedule", and
 * shows the previous/next options only when the INI flag is set and INI.IsSolutionBcTS() is false.
 * The five check edits act as one exclusive group through check_Click. Callers set ShowApplyAll
 * before showing the form and read Result and ApplyAll after it closes.
 */
using System;
using System.Windows.Forms;

using Console.Shared;

namespace Console
{
    public partial class MasterScheduleRestartDlg : DevExpress.XtraEditors.XtraForm
    {
        public MasterScheduleRestartDlg(string StepType)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.CenterScreen;
            // Both results start as Cancel, so closing before any OK click reports a cancel.
            DialogResult = DialogResult.Cancel;
            Result = RestartResult.Cancel;
            btnRestart.Checked = true;

            btnRestart.Click += new EventHandler(check_Click);
            btnResumeMasterSchedule.Click += new EventHandler(check_Click);
            btnResumeSchedule.Click += new EventHandler(check_Click);
            btnResumeNext.Click += new EventHandler(check_Click);
            btnResumePrev.Click += new EventHandler(check_Click);
            panelMasterSchAdvOptions.Visible = Convert.ToBoolean(INI.INIReadBOOL("", "MasterScheduleResumeShowAdvOption", "FALSE", null)) && !INI.IsSolutionBcTS();

            // The comparison ignores case, so "schedule" also keeps the panel visible.
            if (String.Compare(StepType, "Schedule", true) != 0)
            {
                panelResumeSchedule.Visible = false;
            }

            btnOK.Click += new EventHandler(btn_Click);
            btnCancel.Click += new EventHandler(btn_Click);

            FormClosed += new FormClosedEventHandler(MasterScheduleRestartDlg_FormClosed);

            UpdateApplyAll();
        }

        private void check_Click(object sender, EventArgs e)
        {
            foreach (DevExpress.XtraEditors.CheckEdit c in new[] { btnRestart, btnResumeMasterSchedule, btnResumeSchedule, btnResumePrev, btnResumeNext })
            {
                // Each click leaves only the clicked box checked, because every other box in the
                // list is cleared.
                c.Checked = (c == sender);
            }
            UpdateApplyAll();
        }

        public enum RestartResult
        {
            Prompt,
            Restart,
            ResumeMasterSchedule,
            ResumeSchedule,
            Cancel,
            ResumeMasterSchedulePrevStep,
            ResumeMasterScheduleNextStep
        };

        public RestartResult Result { get; set; }

        private bool _ShowApplyAll;
        private void UpdateApplyAll()
        {
            // Apply-all is hidden and unchecked whenever Restart is not selected, so a stale tick
            // cannot carry over to another choice.
            btnApplyAll.Visible = _ShowApplyAll && btnRestart.Checked;
            if (!btnApplyAll.Visible)
                btnApplyAll.Checked = false;
        }

        private void btn_Click(object sender, EventArgs e)
        {
            Close();
        }

        public bool ApplyAll
        {
            get
            {
                if (!_ShowApplyAll) return false;
                return btnRestart.Checked && btnApplyAll.Checked;
            }
        }

        public bool ShowApplyAll
        {
            set
            {
                _ShowApplyAll = value;
                UpdateApplyAll();
            }
        }
        /// <summary>
        /// Returning null or an empty name from an override skips the channel write in the close
        /// handler.
        /// </summary>
        public virtual string GetPromptChannelName()
        {
            return ("MasterSchedulePromptChoice");
        }
        private void MasterScheduleRestartDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The default 1.0 is written when the dialog is cancelled, closed another way, or
            // somehow has no box checked; for example, OK with Resume Prev checked writes 6.0.
            double iValue = 1.0;
            Result = RestartResult.Cancel;

            // The OK button's DialogResult sets the form's result, and Close() from btn_Click
            // counts as a user close.
            if ((e.CloseReason == CloseReason.UserClosing) &&
                (DialogResult.OK == DialogResult))
            {
                if (btnResumeMasterSchedule.Checked)
                {
                    Result = RestartResult.ResumeMasterSchedule;
                    iValue = 2.0;
                }
                else if (btnRestart.Checked)
                {
                    Result = RestartResult.Restart;
                    iValue = 3.0;
                }
                else if (btnResumeSchedule.Checked)
                {
                    Result = RestartResult.ResumeSchedule;
                    iValue = 5.0;
                }
                else if (btnResumePrev.Checked)
                {
                    Result = RestartResult.ResumeMasterSchedulePrevStep;
                    iValue = 6.0;
                }
                else if (btnResumeNext.Checked)
                {
                    Result = RestartResult.ResumeMasterScheduleNextStep;
                    iValue = 7.0;
                }
            }
            string ChannelName = GetPromptChannelName();
            if (!String.IsNullOrEmpty(ChannelName)) RDB.RDBGetHandleWriteDouble(ChannelName, iValue);
        }
    }
}

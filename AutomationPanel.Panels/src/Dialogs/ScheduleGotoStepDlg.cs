namespace Console
{
    /// <summary>Asks before the schedule viewer starts the go-to-step script of the data engine.</summary>
    public class ScheduleGotoStepDlg : PanelDialogBase
    {
        public ScheduleGotoStepDlg()
        {
            Title = "Go to step";
            ClientSize = new System.Drawing.Size(380, 110);
        }
    }
}

using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>The master schedule restart question for one circuit: the answer goes to the circuit's prompt channel element.</summary>
    public class CircuitMasterScheduleRestartDlg : Console.MasterScheduleRestartDlg
    {
        public int CircuitIndex { get; set; }

        public CircuitMasterScheduleRestartDlg(string StepType) : base(StepType) { }

        public override string GetPromptChannelName()
        {
            return BcTS.FormatCirAryChanName(base.GetPromptChannelName(), CircuitIndex);
        }
    }
}

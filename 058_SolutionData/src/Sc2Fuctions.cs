using System;

namespace SolutionData
{
    /// <summary>Checks on schedule step condition values.</summary>
    public static class Sc2Fuctions
    {
        /// <summary>True for the step condition actions that jump to a step ("GotoStep", "PauseGotoStep"), whose EOSGoTo cell holds a step number.</summary>
        public static bool IsStepCondGotoStepAction(string ActionName)
        {
            return string.Compare(ActionName, "GotoStep", true) == 0 || string.Compare(ActionName, "PauseGotoStep", true) == 0;
        }
    }
}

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

        /// <summary>
        /// True when a step condition (parameter or operand) or a cell of a schedule page other than the
        /// battery pages that define the aliases names the alias.
        /// </summary>
        public static bool IsAliasUsedByScheduleAndStepCond(string Alias)
        {
            if (string.IsNullOrEmpty(Alias))
                return false;
            foreach (StepCondition sc in Solution.StepConditions.List)
                foreach (StepCondRow row in sc.Rows)
                    if (string.Compare(row.Parameter, Alias, true) == 0 || string.Compare(row.Operand, Alias, true) == 0)
                        return true;
            foreach (Schedule sch in Solution.Schedules.List)
            {
                if (!sch.Load(null))
                    continue;
                foreach (SchedulePage page in sch.aryPages)
                {
                    if (page.gridData == null || sch.IsBatteryTestPage(page.PageName) || sch.IsBatteryTypeTestPage(page.PageName))
                        continue;
                    foreach (System.Data.DataRow r in page.gridData.Rows)
                        foreach (object cell in r.ItemArray)
                            if (string.Compare(Convert.ToString(cell), Alias, true) == 0)
                                return true;
                }
            }
            return false;
        }
    }
}

using System;

namespace TorveVia.Interface.Enum.MetaInfo
{
    /// <summary>
    /// Backed by Int32 so the values match the 0 and 1 stored elsewhere.
    /// </summary>
    public enum TaskType : Int32
    {
        eTimerDriven = 0,
        eEventDriven = 1,

        // names used by the task info: a task with a period runs on the timer
        PeriodicSync = eTimerDriven,
        Unknown = eEventDriven
    }
}

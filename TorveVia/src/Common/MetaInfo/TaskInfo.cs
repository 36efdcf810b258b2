/*
 * Immutable task description: name and period are fixed at construction, and the task type is
 * derived from the period.
 */
using System;

using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.MetaInfo;

namespace TorveVia.Implementation.TestBench.Common.MetaInfo
{
    public class TaskInfo : ITaskInfo
    {
        public string Name { get; }
        public double Period { get; }
        public TaskType Type { get; }
        public TaskInfo(string name, double period)
        {
            Name = name;
            Period = period;
            // A period of 0.01 gives PeriodicSync, while 0 or a negative period gives Unknown.
            Type = (period > 0) ? TaskType.PeriodicSync : TaskType.Unknown;
        }
    }
}

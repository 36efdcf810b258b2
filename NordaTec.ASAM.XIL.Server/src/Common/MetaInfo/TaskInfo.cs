/*
 * Holds a task's name, period and type for port meta info, with the type derived from the period.
 */
namespace NordaTec.ASAM.XIL.Server.Common.MetaInfo
{
    using System;

    using PortMetaInfo = global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;

    class TaskInfo : PortMetaInfo.ITaskInfo
    {
        #region Properties
        public string Name { get; set; }
        public double Period { get; set; }
        public PortMetaInfo.Enum.TaskType Type { get; set; }

        #endregion Properties

        #region CTor

        public TaskInfo() { }

        public TaskInfo(string name, double period)
        {
            this.Name = name;
            this.Period = period;

            // A positive period marks the task cyclic; zero or negative marks it reactive, e.g.
            // 0.01 gives Cyclic and 0 gives Reactive.
            this.Type = period > 0 ? PortMetaInfo.Enum.TaskType.Cyclic : PortMetaInfo.Enum.TaskType.Reactive;
        }

        #endregion CTor
    }
}

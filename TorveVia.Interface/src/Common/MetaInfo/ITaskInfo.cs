/*
 * Read-only description of a model task: name, period, timer- or event-driven.
 */
using TorveVia.Interface.Enum.MetaInfo;

namespace TorveVia.Interface.Common.MetaInfo
{
    public interface ITaskInfo
    {
        string Name { get; }

        double Period { get; }

        TaskType Type { get; }
    }
}

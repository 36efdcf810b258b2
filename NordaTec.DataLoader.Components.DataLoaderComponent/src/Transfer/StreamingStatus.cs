/*
 * Holds one snapshot of streaming state for a user: target-side counters, host-side buffer
 * counters and the RT module state. GetStreamingStatus fills every field. GetTargetStreamingStatus
 * fills only the target fields and leaves the rest at their defaults.
 */
using System.Threading.Tasks;

namespace NordaTec.DataLoader.Components.DataLoaderComponent.Transfer
{
    internal class StreamingStatus
    {
        internal int ErrorNum { get; set; }
        internal DLLib.enStreamingTaskStatus TaskStatus { get; set; }
        internal bool ReadEnable { get; set; }
        internal bool PlayEnd { get; set; }
        internal long EmptyCount { get; set; }
        internal long TargetReadCount { get; set; }
        internal int FreeSpace { get; set; }
        internal int FreeSpaceMax { get; set; }
        internal int BufferSize { get; set; }
        internal bool TxEnd { get; set; }
        internal long LocalReadCount { get; set; }
        internal DLLib.enRtmoduleStatus RtModuleStatus { get; set; }
    }
}

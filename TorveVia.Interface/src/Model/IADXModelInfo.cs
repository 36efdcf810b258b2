/*
 * Describes one model item: name, remote type and index, starting index, length, time-history
 * flag, map status, data type string and unit, several of them settable.
 */
using TorveVia.Interface.Enum.Model;

namespace TorveVia.Interface.Model
{
    public interface IADXModelInfo
    {
        string Name { get; }

        eRemoteType Type { get; }

        int RemoteIndex { get; set; }

        int StartingIndex { get; }

        string Dimensions { get; } // returns string in "5 x 5" format.

        int Length { get; set; }

        bool TimeHistory { get; set; }

        MapStatusEnum MapStatus { get; }

        string ModelDataType { get; set; }

        string Unit { get; set; }
    }
}

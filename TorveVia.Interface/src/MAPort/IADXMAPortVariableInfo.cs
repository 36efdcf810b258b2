/*
 * Extends variable metadata with read and write access that depends on port state, the tasks the
 * variable is available in, and type details.
 */
using System.Collections.Generic;

using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.MAPort;

namespace TorveVia.Interface.MAPort
{
    public interface IADXMAPortVariableInfo : IVariableInfo
    {
        bool IsReadable(MAPortState state);
        bool IsWriteable(MAPortState state);
        IList<string> AvailableTasks { get; }
        IDataTypeInfo DataTypeInfo { get; }
    }
}

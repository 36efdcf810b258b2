/*
 * Describes one MA port variable, adding the tasks it is available in, its data type and its unit
 * to the base variable info. In ADXMAPORT_RUNNING_CLOSELOOP, IsReadable and IsWriteable both
 * report false, whatever the base Readable and Writeable flags say. In any other state they return
 * those flags unchanged.
 */
using System.Collections.Generic;
using TorveVia.Implementation.TestBench.Common.MetaInfo;
using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;

namespace TorveVia.MAPort
{
    public class MAPortVariableInfo : VariableInfo, IADXMAPortVariableInfo
    {
        public MAPortVariableInfo(IList<string> availableTasks)
        {
            // Only the list reference is stored, so later changes the caller makes to the list
            // show through AvailableTasks, and a null list stays null.
            AvailableTasks = availableTasks;
        }

        public IList<string> AvailableTasks { get; }

        public IDataTypeInfo DataTypeInfo { get; set; }

        public UnitInfo UnitInfo { get; set; }

        public bool IsReadable(MAPortState state)
        {
            if (state == MAPortState.ADXMAPORT_RUNNING_CLOSELOOP)
            {
                return false;
            }
            return Readable;
        }

        public bool IsWriteable(MAPortState state)
        {
            if (state == MAPortState.ADXMAPORT_RUNNING_CLOSELOOP)
            {
                return false;
            }
            return Writeable;
        }
    }
}

/*
 * Holds the per-item settings for the ECUC port: a read flag, a write flag, the x and y lengths,
 * and an optional value container. The constructor sets every field except the value, which it
 * leaves null so that a value can be assigned later.
 */
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Implementation.Testbench.MAPort.ValueContainer;

using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.TransferFailureError;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.ValueContainer;

using Model;

using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.ASAM.XIL.Server.Common;



namespace NordaTec.ASAM.XIL.Server.ECUCPort
{
    public struct sECUC_PORT_CONFIG
    {
        public bool isReadable;
        public bool isWriteable;
        public long xLength;
        public long yLength;
        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue data;

        public sECUC_PORT_CONFIG(bool readable, bool writeable, long x, long y)
        {
            isReadable = readable;
            isWriteable = writeable;
            xLength = x;
            yLength = y;
            data = null;
        }
    }
}

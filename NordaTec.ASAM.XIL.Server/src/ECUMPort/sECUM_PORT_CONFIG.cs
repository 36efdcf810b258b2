/*
 * Holds the per-item settings for the ECUM port. Unlike the ECUC variant it carries only a read
 * flag, no write flag, along with the x and y lengths and an optional value. The constructor
 * leaves that value null.
 */
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.ValueContainer;
using NordaTec.ASAM.XIL.Server.Common;
using NordaTec.ASAM.XIL.Server.MAPort;
using Model;
using ASAM.XIL.Implementation.Testbench.MAPort.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.TransferFailureError;

namespace NordaTec.ASAM.XIL.Server.ECUMPort
{
    public struct sECUM_PORT_CONFIG
    {
        public bool isReadable;
        public long xLength;
        public long yLength;
        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue data;

        public sECUM_PORT_CONFIG(bool readable, long x, long y)
        {
            isReadable = readable;
            xLength = x;
            yLength = y;
            data = null;
        }
    }
}

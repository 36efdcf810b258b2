/*
 * Creates ECUM ports by name; each CreateECUMPort call constructs and returns a new ECUMPort, with
 * no caching or reuse of earlier instances.
 */
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.ECUMPort;
using ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;

namespace NordaTec.ASAM.XIL.Server.ECUMPort
{
    public class ECUMPortFactory : IECUMPortFactory
    {
        public IECUMPort CreateECUMPort(string name)
        {
            return new ECUMPort(name);
        }
    }
}

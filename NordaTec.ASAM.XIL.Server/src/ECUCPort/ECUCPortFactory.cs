using ASAM.XIL.Interfaces.Testbench.ECUCPort;
using IECUCPortFactory = ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortFactory;

namespace NordaTec.ASAM.XIL.Server.ECUCPort
{
    /// <summary>
    /// Factory for creating mock ECU-C ports.
    /// </summary>
    public class ECUCPortFactory : IECUCPortFactory
    {
        /// <inheritdoc />
        public IECUCPort CreateECUCPort(string name)
        {
            // Each call gives a new port in INITIALISED with no variables; Configure must run
            // before any reads.
            return new ECUCPort(name);
        }
    }
}

/*
 * Port configuration for the ECUM port: the shared PortConfig settings plus an A2LFile path
 * string, exposed through IECUMPortConfig.
 */
using System.Xml.Serialization;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.ECUMPort;
using ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;

namespace NordaTec.ASAM.XIL.Server.ECUMPort
{
    public class ECUMPortConfig : PortConfig, IECUMPortConfig
    {
        public string A2LFile { get; set; }
    }
}

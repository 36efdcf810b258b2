/*
 * Connects one model access port on a testbench. The port is created under the definition's
 * instance name, its configuration file is loaded and applied, and the port is stored as
 * PortInstance. Read, Write and the size queries then cast PortInstance back to the MA port
 * interfaces and delegate to them by testbench label, so they need Connect to have run first.
 */
using ASAM.XIL.Implementation.XILSupportLibrary.Resolver;
using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using IxbeMex.Configuration;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;

namespace IxbeMex.PortConnectors
{
    internal class MAPortConnector : PortConnector
    {
        #region field Declaration

        private ITestbench m_testbench = null;
        #endregion

        #region Construction

        public MAPortConnector(ITestbench testbench) : base()
        {
            m_testbench = testbench;
        }
        #endregion

        /// <summary>
        /// The cast throws for definitions that are not MAPortDefinition. PortConfigurationFile is
        /// the path as resolved by the configuration loader.
        /// </summary>
        public override void Connect(IPortDef portDefinition)
        {
            MAPortDefinition MAportDefinition = (MAPortDefinition)portDefinition;
            IMAPort port = m_testbench.MAPortFactory.CreateMAPort(MAportDefinition.PortInstanceName);
            IMAPortConfig config = port.LoadConfiguration(MAportDefinition.PortConfigurationFile);
            port.Configure(config, false);
            PortInstance = (IPort)port;
        }

        /// <summary>
        /// The port is disconnected before it is disposed. Calling this before Connect fails,
        /// because PortInstance is not set yet.
        /// </summary>
        public override void Disconnect()
        {
            PortInstance.Disconnect();
            PortInstance.Dispose();
        }

        public override IBaseValue Read(string testbenchLabel)
        {
            return ((IMAPort)PortInstance).Read(testbenchLabel);
        }

        public override void Write(string testbenchLabel, IBaseValue inValue)
        {
            ((IMAPort)PortInstance).Write(testbenchLabel, inValue);
        }

        /// <summary>
        /// XSize and YSize come from the variable info that the port returns for the label.
        /// </summary>
        public override ulong GetXSize(string testbenchLabel)
        {
            return ((IVariableInfo)((IMAPort)PortInstance).GetVariableInfo(testbenchLabel)).XSize;
        }

        public override ulong GetYSize(string testbenchLabel)
        {
            return ((IVariableInfo)((IMAPort)PortInstance).GetVariableInfo(testbenchLabel)).YSize;
        }

        /// <summary>
        /// Framework.Init calls this only after Connect, when the definition's target state is
        /// eSIMULATION_RUNNING.
        /// </summary>
        public void StartSimulation()
        {
            ((IMAPort)PortInstance).StartSimulation();
        }
    }
}

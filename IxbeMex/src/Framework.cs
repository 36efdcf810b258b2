/*
 * Implements the XIL framework on top of model access ports. LoadConfiguration reads the
 * configuration file and builds the smart-access mapping object and quantity factory from its
 * first mapping file. Init then shuts down any earlier session, creates a vendor testbench for
 * each MA port definition, connects a port connector for it and optionally starts the simulation.
 * Connectors are kept by port instance name. CreateVariable uses the mapping to find a variable's
 * type and port and hands creation to the smart-access object. Shutdown disconnects every
 * connector and clears the session state. Acquisition, stimulation and the watcher, symbol and
 * signal factories are not supported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using IxbeMex.Configuration;
using IxbeMex.PortConnectors;
using ASAM.XIL.Interfaces.Framework;
using ASAM.XIL.Interfaces.Framework.Common.Symbol;
using ASAM.XIL.Interfaces.Framework.Common.Watcher;
using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Framework.MappingInfoAPI;
using ASAM.XIL.Interfaces.Framework.MappingInfoAPI.Enum;
using ASAM.XIL.Interfaces.Framework.Measuring;
using ASAM.XIL.Interfaces.Framework.Stimulation;
using ASAM.XIL.Interfaces.Framework.Stimulation.Signal;
using ASAM.XIL.Interfaces.Framework.Variables;
using ASAM.XIL.Interfaces.Framework.Variables.Quantities;
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Implementation.XILSupportLibrary;
using ASAM.XIL.Implementation.XILSupportLibrary.Framework.MappingInfoAPI;
using ASAM.XIL.Implementation.XILSupportLibrary.Framework.Variables.Quantities;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using ASAM.XIL.Implementation.XILSupportLibrary.MappingObjectProvider;
using ASAM.XIL.Implementation.XILSupportLibrary.Reader;
using ASAM.XIL.Implementation.XILSupportLibrary.Resolver;
using ASAM.XIL.Implementation.Framework.Error;
using ASAM.XIL.Implementation.TestbenchFactory.Testbench;

namespace IxbeMex
{
    /// <summary>
    /// State is split in two: LoadConfiguration sets m_smartAccess and m_quantityFactory, while
    /// Init and Shutdown own the connectors, testbench and active configuration. Shutdown does not
    /// reset the mapping objects.
    /// </summary>
    internal class Framework : ASAM.XIL.Interfaces.Framework.IFramework
    {
        #region fleld Declaration

        /// <summary>
        /// When the first mapping file's path contains this text, no XML mapping source is created.
        /// </summary>
        private const string k_fileName_modelsetting = "Model.setting";

        /// <summary>
        /// Keyed by PortInstanceName; Dictionary.Add makes a duplicate name throw during Init,
        /// which ends up as an init error.
        /// </summary>
        private Dictionary<string, PortConnector> m_portConnectors = new Dictionary<string, PortConnector>();
        /// <summary>
        /// Holds the testbench created for the last MA port that Init processed, because each MA
        /// definition overwrites it.
        /// </summary>
        private ITestbench m_testbench = null;
        private IFrameworkConfig m_actualFrameworkConfig = null;

        private IQuantityFactory m_quantityFactory = null;
        private SmartAccess m_smartAccess = null;
        #endregion

        #region Porperty Implementation

        /// <summary>
        /// Asks the smart-access object for the variable's type, then calls the matching typed
        /// factory method, passing this framework, the testbench and the connector for the
        /// variable's port. It needs LoadConfiguration to have set m_smartAccess. The connector may
        /// be null when the mapped port has not been connected by Init.
        /// </summary>
        public ASAM.XIL.Interfaces.Framework.Variables.IFrameworkVariable CreateVariable(string abstractidentifier)
        {
            FrameworkVariableType type = m_smartAccess.GetFrameworkVariableType(abstractidentifier);
            PortConnector connector = this.GetPortConnector(abstractidentifier);
            switch (type)
            {
                case FrameworkVariableType.UINT:
                    return m_smartAccess.CreateUIntVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.INT:
                    return m_smartAccess.CreateIntVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOAT:
                    return m_smartAccess.CreateFloatVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.BOOL:
                    return m_smartAccess.CreateBoolVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRING:
                    return m_smartAccess.CreateStringVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.UINTVECTOR:
                    return m_smartAccess.CreateUIntVectorVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.INTVECTOR:
                    return m_smartAccess.CreateIntVectorVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATVECTOR:
                    return m_smartAccess.CreateFloatVectorVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.BOOLVECTOR:
                    return m_smartAccess.CreateBoolVectorVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGVECTOR:
                    return m_smartAccess.CreateStringVectorVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.UINTMATRIX:
                    return m_smartAccess.CreateUIntMatrixVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.INTMATRIX:
                    return m_smartAccess.CreateIntMatrixVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATMATRIX:
                    return m_smartAccess.CreateFloatMatrixVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.BOOLMATRIX:
                    return m_smartAccess.CreateBoolMatrixVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGMATRIX:
                    return m_smartAccess.CreateStringMatrixVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATINTCURVE:
                    return m_smartAccess.CreateFloatIntCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATFLOATCURVE:
                    return m_smartAccess.CreateFloatFloatCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATBOOLCURVE:
                    return m_smartAccess.CreateFloatBoolCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATSTRINGCURVE:
                    return m_smartAccess.CreateFloatStringCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGINTCURVE:
                    return m_smartAccess.CreateStringIntCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGFLOATCURVE:
                    return m_smartAccess.CreateStringFloatCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGBOOLCURVE:
                    return m_smartAccess.CreateStringBoolCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGSTRINGCURVE:
                    return m_smartAccess.CreateStringStringCurveVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATFLOATINTMAP:
                    return m_smartAccess.CreateFloatFloatIntMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATFLOATFLOATMAP:
                    return m_smartAccess.CreateFloatFloatFloatMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATFLOATBOOLMAP:
                    return m_smartAccess.CreateFloatFloatBoolMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATFLOATSTRINGMAP:
                    return m_smartAccess.CreateFloatFloatStringMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATSTRINGINTMAP:
                    return m_smartAccess.CreateFloatStringIntMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATSTRINGFLOATMAP:
                    return m_smartAccess.CreateFloatStringFloatMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATSTRINGBOOLMAP:
                    return m_smartAccess.CreateFloatStringBoolMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.FLOATSTRINGSTRINGMAP:
                    return m_smartAccess.CreateFloatStringStringMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGFLOATINTMAP:
                    return m_smartAccess.CreateStringFloatIntMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGFLOATFLOATMAP:
                    return m_smartAccess.CreateStringFloatFloatMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGFLOATBOOLMAP:
                    return m_smartAccess.CreateStringFloatBoolMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGFLOATSTRINGMAP:
                    return m_smartAccess.CreateStringFloatStringMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGSTRINGINTMAP:
                    return m_smartAccess.CreateStringStringIntMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGSTRINGFLOATMAP:
                    return m_smartAccess.CreateStringStringFloatMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGSTRINGBOOLMAP:
                    return m_smartAccess.CreateStringStringBoolMapVariable(abstractidentifier, this, m_testbench, connector);
                case FrameworkVariableType.STRINGSTRINGSTRINGMAP:
                    return m_smartAccess.CreateStringStringStringMapVariable(abstractidentifier, this, m_testbench, connector);
                // A type not listed above makes the method return null rather than throw.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Acquisition, stimulation and the three factories below throw NotSupportedException
        /// whenever they are read.
        /// </summary>
        public IAcquisition Acquisition => throw new NotSupportedException();

        public IStimulation Stimulation => throw new NotSupportedException();

        public IFrameworkConfig Configuration => m_actualFrameworkConfig;

        /// <summary>
        /// Reads through the active configuration, so it needs a successful Init; before Init or
        /// after Shutdown the configuration is null.
        /// </summary>
        public IFrameworkMapping Mapping => m_actualFrameworkConfig.Mapping;

        /// <summary>
        /// Builds a new list on each read, holding one port per connector in dictionary enumeration
        /// order; it is empty when no ports are connected.
        /// </summary>
        public IList<ASAM.XIL.Interfaces.Testbench.IPort> Ports
        {
            get
            {
                IList<ASAM.XIL.Interfaces.Testbench.IPort> ports = new List<ASAM.XIL.Interfaces.Testbench.IPort>();
                foreach (PortConnector connector in m_portConnectors.Values)
                {
                    ports.Add(connector.PortInstance);
                }
                return ports;
            }
        }

        /// <summary>
        /// Looks the port up by instance name and returns null instead of throwing when no
        /// connector has that name.
        /// </summary>
        public ASAM.XIL.Interfaces.Testbench.IPort GetPort(string name)
        {
            PortConnector connector = null;
            if (m_portConnectors.TryGetValue(name, out connector))
            {
                return connector.PortInstance;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Initializes the Framework with the specified configuration.
        /// @platform
        /// </summary>
        /// <param name="config">Configuration for Framework.</param>
        /// <exception cref="VariableLib.APIException">
        /// <list type="bullet">
        /// <item><see cref="ErrorCodes.eCONTROL_INIT_FAILED"/></item>
        /// </list>
        /// </exception>
        public void Init(IFrameworkConfig config)
        {
            // Shutdown runs first, so any earlier session's ports are disconnected and the active
            // configuration is cleared before new ports are opened.
            Shutdown();
            try
            {
                // Each entry is cast to PortDef, so a definition of another type raises an
                // exception that is reported as an init error. Definitions other than MA ports are
                // skipped.
                foreach (PortDef potPortConfiguration in config.PortDefs)
                {
                    MAPortDefinition MAConfiguration = potPortConfiguration as MAPortDefinition;
                    if (MAConfiguration != null) //port is MA Port
                    {
                        try
                        {
                            // A new factory is created for each MA definition, and its testbench
                            // is looked up by the vendor, product and version in that definition.
                            ITestbenchFactory factory = new TestbenchFactory();
                            factory.GetAvailableTestbenches();
                            m_testbench = factory.CreateVendorSpecificTestbench(MAConfiguration.VendorName, MAConfiguration.ProductName, MAConfiguration.ProductVersion);
                        }
                        catch (Exception e)
                        {
                            throw ControlExceptionFactory.Create_eCONTROL_INIT_FAILED(e);
                        }
                        // The connector is connected before it is registered, so a failing Connect
                        // leaves it out of m_portConnectors.
                        MAPortConnector connector = new MAPortConnector(m_testbench);
                        connector.Connect(MAConfiguration);
                        m_portConnectors.Add(MAConfiguration.PortInstanceName, connector);
                        // The simulation is started only when the definition asks for
                        // eSIMULATION_RUNNING; otherwise the port stays in the state that
                        // Configure left it in.
                        if (MAConfiguration.TargetState == ASAM.XIL.Interfaces.Testbench.MAPort.Enum.MAPortState.eSIMULATION_RUNNING)
                        {
                            connector.StartSimulation();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Every failure, including the init error thrown by the inner catch, is wrapped
                // again as eCONTROL_INIT_FAILED. Ports connected before the failure stay
                // registered.
                throw ControlExceptionFactory.Create_eCONTROL_INIT_FAILED(e);
            }

            // Set only after all ports have connected, so Configuration and Mapping see the new
            // configuration only when Init succeeds.
            m_actualFrameworkConfig = config;
        }

        /// <summary>
        /// Loads a configuration.
        /// @preconditions XIL API must be initialized.
        /// @platform
        /// </summary>
        /// <param name="filename">Name of configuration file.</param>
        /// <returns>Configuration that may be used with <code>Framework.Init()</code>.</returns>
        /// <exception cref="VariableLib.APIException">
        /// <list type="bullet">
        /// <item><see cref="ErrorCodes.eCONTROL_LOAD_CONFIGURATION_FAILED"/></item>
        /// </list>
        /// </exception>
        public IFrameworkConfig LoadConfiguration(string filename)
        {
            try
            {
                // Besides returning the configuration, this method replaces the framework's
                // smart-access object and quantity factory, which later CreateVariable and
                // QuantityFactory calls use.
                FrameworkConfiguration config = FrameworkConfiguration.LoadFrameworkConfiguration(filename) as FrameworkConfiguration;
                // Only the first mapping file is used; an empty list makes this index throw, which
                // is reported as a load-configuration error.
                MappingFile mappingFile = (MappingFile)config.MappingFileNames[0];
                Mapping mapping = null;
                // A path that contains the text "Model.setting" leaves mapping null, and that null
                // is what gets passed to the smart-access lookup below.
                if (!mappingFile.Path.Contains(k_fileName_modelsetting))
                {
                    mapping = XMLMappingSource.CreateMappingDataSource(mappingFile.Path);
                }
                // The same smart-access object backs the configuration's mapping, the quantity
                // factory and CreateVariable.
                m_smartAccess = XMLMappingSource.GetSmartAccessFromMappingSource(mapping);
                config.Mapping = new FrameworkMapping(m_smartAccess);
                m_quantityFactory = new QuantityFactory(m_smartAccess);
                return config;
            }
            catch (Exception e)
            {
                throw ControlExceptionFactory.Create_eCONTROL_LOAD_CONFIGURATION_FAILED(e);
            }
        }

        /// <summary>
        /// Shuts down the Framework.
        /// @platform
        /// </summary>
        /// <exception cref="VariableLib.APIException">
        /// <list type="bullet">
        /// <item><see cref="ErrorCodes.eCONTROL_SHUTDOWN_FAILED"/></item>
        /// </list>
        /// </exception>
        public void Shutdown(bool force = false)
        {
            // Connectors are disconnected in dictionary order. The first exception is rethrown at
            // once as eCONTROL_SHUTDOWN_FAILED, so the remaining connectors are not disconnected
            // and the clearing below does not run.
            foreach (KeyValuePair<string, PortConnector> connector in m_portConnectors)
            {
                try
                {
                    connector.Value.Disconnect();

                }
                catch (Exception e)
                {
                    throw ControlExceptionFactory.Create_eCONTROL_SHUTDOWN_FAILED(e);
                }
            }

            // Clearing the dictionary lets a later Init add the same port names again without a
            // duplicate-key error.
            m_portConnectors.Clear();
            m_actualFrameworkConfig = null;
            m_testbench = null;
        }

        /// <summary>
        /// Gets the build number of this Framework module.
        /// @platform
        /// </summary>
        /// <value>String with the build part of the file version.</value>
        public string BuildNumber => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileBuildPart.ToString();

        public IFWWatcherFactory WatcherFactory => throw new NotSupportedException();

        public IFWSymbolFactory SymbolFactory => throw new NotSupportedException();

        public IFWSignalFactory SignalFactory => throw new NotSupportedException();

        /// <summary>
        /// Gets the build number of this Framework module.
        /// @platform
        /// </summary>
        /// <value>ULONGLONG representing the major build number.</value>
        public ulong MajorNumber => (uint)FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart;

        /// <summary>
        /// Gets the build number of this Framework module.
        /// @platform
        /// </summary>
        /// <value>ULONGLONG representing the minor build number.</value>
        public ulong MinorNumber => (uint)FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart;

        /// <summary>
        /// Version of the product this Framework module belongs to.
        /// @platform
        /// </summary>
        /// <value>String version of the product.</value>
        public string ProductVersion => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;

        /// <summary>
        /// Name of the vendor of this Framework module.
        /// @platform
        /// </summary>
        /// <value>String vendor name</value>
        public string VendorName => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).CompanyName;

        /// <summary>
        /// Null until LoadConfiguration has succeeded once.
        /// </summary>
        public IQuantityFactory QuantityFactory => m_quantityFactory;
        public ulong RevisionNumber
        {
            get
            {
                string[] split = ProductVersion.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                uint revision;
                if (split.Length > 0)
                {
                    if (uint.TryParse(split[split.Length - 1], out revision))
                    {
                        return revision;
                    }
                }

                return 0;
            }
        }
        #endregion

        #region Support Method

        private PortConnector GetPortConnector(string abstractIdentifier)
        {
            // The mapping gives the port instance name for the identifier. The result is null when
            // no connector is registered under that name, and CreateVariable passes that null on.
            string portInstanceName = m_smartAccess.GetPortInstanceName(abstractIdentifier);
            if (m_portConnectors.ContainsKey(portInstanceName)) return m_portConnectors[portInstanceName];
            return null;
        }
        #endregion

    }
}

// Stand-in for the ASAM XIL support library: mapping access (SmartAccess), framework variables over a
// port connector, the mapping-file reader, and the framework error factory.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using ASAM.XIL.Implementation.XILSupportLibrary.Resolver;
using ASAM.XIL.Interfaces.Framework;
using ASAM.XIL.Interfaces.Framework.Configuration;
using ASAM.XIL.Interfaces.Framework.MappingInfoAPI.Enum;
using ASAM.XIL.Interfaces.Framework.Variables;
using ASAM.XIL.Interfaces.Framework.Variables.Quantities;
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace ASAM.XIL.Implementation.XILSupportLibrary.Resolver
{
    /// <summary>Connection of the framework to one port: reads and writes testbench labels.</summary>
    public abstract class PortConnector
    {
        protected PortConnector() { }

        public IPort PortInstance { get; protected set; }

        public abstract void Connect(IPortDef portDefinition);
        public abstract void Disconnect();
        public abstract IBaseValue Read(string testbenchLabel);
        public abstract void Write(string testbenchLabel, IBaseValue inValue);
        public abstract ulong GetXSize(string testbenchLabel);
        public abstract ulong GetYSize(string testbenchLabel);
    }
}

namespace ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess
{
    /// <summary>
    /// Access to a mapping: finds the framework label of an abstract identifier, its type, and the
    /// testbench label and port it is mapped to, and creates framework variables over a connector.
    /// </summary>
    public class SmartAccess
    {
        public SmartAccess(Mapping mapping)
        {
            MappingSource = mapping;
        }

        public Mapping MappingSource { get; }

        public MappingFrameworkLabelListFrameworkLabel GetFrameworkLabel(string abstractIdentifier)
        {
            MappingFrameworkLabelListFrameworkLabel label = MappingSource?.FrameworkLabelList?
                .SelectMany(l => l.FrameworkLabel ?? new MappingFrameworkLabelListFrameworkLabel[0])
                .FirstOrDefault(l => l.Id == abstractIdentifier);
            if (label == null)
                throw new ArgumentException(string.Format("The framework label {0} is not defined in the mapping.", abstractIdentifier));
            return label;
        }

        public MappingMappingTableLabelMappingTestbenchLabelReference GetTestbenchLabelReference(string abstractIdentifier)
        {
            MappingMappingTableLabelMapping mapping = MappingSource?.MappingTable?
                .SelectMany(t => t.LabelMappingList ?? new MappingMappingTableLabelMapping[0])
                .FirstOrDefault(m => m.FrameworkLabelReference?.LabelId == abstractIdentifier);
            if (mapping?.TestbenchLabelReference == null)
                throw new ArgumentException(string.Format("The framework label {0} is not mapped to a testbench label.", abstractIdentifier));
            return mapping.TestbenchLabelReference;
        }

        public FrameworkVariableType GetFrameworkVariableType(string abstractIdentifier)
        {
            return (FrameworkVariableType)(int)GetFrameworkLabel(abstractIdentifier).Type;
        }

        /// <summary>
        /// The port of the reference; a reference without one (the configurator's label mapping
        /// dialog writes none) is on the port of the testbench label list that defines its label.
        /// </summary>
        public string GetPortInstanceName(string abstractIdentifier)
        {
            MappingMappingTableLabelMappingTestbenchLabelReference reference = GetTestbenchLabelReference(abstractIdentifier);
            return reference.PortId ?? MappingSource.TestbenchLabelList?
                .FirstOrDefault(l => l.TestbenchLabel != null && l.TestbenchLabel.Any(t => t.Id == reference.LabelId))?.PortId;
        }

        public string GetTestbenchLabel(string abstractIdentifier)
        {
            return GetTestbenchLabelReference(abstractIdentifier).LabelId;
        }

        public IFrameworkVariable CreateUIntVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.UINT, connector);
        public IFrameworkVariable CreateIntVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.INT, connector);
        public IFrameworkVariable CreateFloatVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOAT, connector);
        public IFrameworkVariable CreateBoolVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.BOOL, connector);
        public IFrameworkVariable CreateStringVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRING, connector);
        public IFrameworkVariable CreateUIntVectorVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.UINTVECTOR, connector);
        public IFrameworkVariable CreateIntVectorVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.INTVECTOR, connector);
        public IFrameworkVariable CreateFloatVectorVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATVECTOR, connector);
        public IFrameworkVariable CreateBoolVectorVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.BOOLVECTOR, connector);
        public IFrameworkVariable CreateStringVectorVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGVECTOR, connector);
        public IFrameworkVariable CreateUIntMatrixVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.UINTMATRIX, connector);
        public IFrameworkVariable CreateIntMatrixVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.INTMATRIX, connector);
        public IFrameworkVariable CreateFloatMatrixVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATMATRIX, connector);
        public IFrameworkVariable CreateBoolMatrixVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.BOOLMATRIX, connector);
        public IFrameworkVariable CreateStringMatrixVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGMATRIX, connector);
        public IFrameworkVariable CreateFloatIntCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATINTCURVE, connector);
        public IFrameworkVariable CreateFloatFloatCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATFLOATCURVE, connector);
        public IFrameworkVariable CreateFloatBoolCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATBOOLCURVE, connector);
        public IFrameworkVariable CreateFloatStringCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATSTRINGCURVE, connector);
        public IFrameworkVariable CreateStringIntCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGINTCURVE, connector);
        public IFrameworkVariable CreateStringFloatCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGFLOATCURVE, connector);
        public IFrameworkVariable CreateStringBoolCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGBOOLCURVE, connector);
        public IFrameworkVariable CreateStringStringCurveVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGSTRINGCURVE, connector);
        public IFrameworkVariable CreateFloatFloatIntMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATFLOATINTMAP, connector);
        public IFrameworkVariable CreateFloatFloatFloatMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATFLOATFLOATMAP, connector);
        public IFrameworkVariable CreateFloatFloatBoolMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATFLOATBOOLMAP, connector);
        public IFrameworkVariable CreateFloatFloatStringMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATFLOATSTRINGMAP, connector);
        public IFrameworkVariable CreateFloatStringIntMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATSTRINGINTMAP, connector);
        public IFrameworkVariable CreateFloatStringFloatMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATSTRINGFLOATMAP, connector);
        public IFrameworkVariable CreateFloatStringBoolMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATSTRINGBOOLMAP, connector);
        public IFrameworkVariable CreateFloatStringStringMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.FLOATSTRINGSTRINGMAP, connector);
        public IFrameworkVariable CreateStringFloatIntMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGFLOATINTMAP, connector);
        public IFrameworkVariable CreateStringFloatFloatMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGFLOATFLOATMAP, connector);
        public IFrameworkVariable CreateStringFloatBoolMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGFLOATBOOLMAP, connector);
        public IFrameworkVariable CreateStringFloatStringMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGFLOATSTRINGMAP, connector);
        public IFrameworkVariable CreateStringStringIntMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGSTRINGINTMAP, connector);
        public IFrameworkVariable CreateStringStringFloatMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGSTRINGFLOATMAP, connector);
        public IFrameworkVariable CreateStringStringBoolMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGSTRINGBOOLMAP, connector);
        public IFrameworkVariable CreateStringStringStringMapVariable(string abstractIdentifier, IFramework framework, ITestbench testbench, PortConnector connector) => CreateVariable(abstractIdentifier, FrameworkVariableType.STRINGSTRINGSTRINGMAP, connector);

        private IFrameworkVariable CreateVariable(string abstractIdentifier, FrameworkVariableType type, PortConnector connector)
        {
            FrameworkVariableType mappedType = GetFrameworkVariableType(abstractIdentifier);
            if (mappedType != type)
                throw new ArgumentException(string.Format("The framework label {0} is of type {1}, not {2}.", abstractIdentifier, mappedType, type));
            if (connector == null)
                throw new InvalidOperationException(string.Format("The port {0} of framework label {1} is not connected.", GetPortInstanceName(abstractIdentifier), abstractIdentifier));
            return new FrameworkVariable(abstractIdentifier, type, GetTestbenchLabel(abstractIdentifier), connector);
        }
    }

    /// <summary>A framework label bound to its testbench label on a connected port.</summary>
    public class FrameworkVariable : IFrameworkVariable
    {
        private readonly PortConnector m_connector;

        public FrameworkVariable(string abstractIdentifier, FrameworkVariableType type, string testbenchLabel, PortConnector connector)
        {
            AbstractIdentifier = abstractIdentifier;
            Type = type;
            TestbenchLabel = testbenchLabel;
            m_connector = connector;
        }

        public string AbstractIdentifier { get; }
        public FrameworkVariableType Type { get; }
        public string TestbenchLabel { get; }

        public IBaseValue Read() => m_connector.Read(TestbenchLabel);

        public void Write(IBaseValue value) => m_connector.Write(TestbenchLabel, value);
    }
}

namespace ASAM.XIL.Implementation.XILSupportLibrary.Reader
{
    public static class XMLMappingSource
    {
        public static Mapping CreateMappingDataSource(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Mapping));
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                return (Mapping)serializer.Deserialize(reader);
            }
        }

        public static SmartAccess GetSmartAccessFromMappingSource(Mapping mapping)
        {
            return new SmartAccess(mapping);
        }
    }
}

namespace ASAM.XIL.Implementation.XILSupportLibrary.Framework.MappingInfoAPI
{
    public class FrameworkMapping : IFrameworkMapping
    {
        public FrameworkMapping(SmartAccess smartAccess)
        {
            SmartAccess = smartAccess;
        }

        public SmartAccess SmartAccess { get; }
    }
}

namespace ASAM.XIL.Implementation.XILSupportLibrary.Framework.Variables.Quantities
{
    public class QuantityFactory : IQuantityFactory
    {
        public QuantityFactory(SmartAccess smartAccess)
        {
            SmartAccess = smartAccess;
        }

        public SmartAccess SmartAccess { get; }
    }
}

namespace ASAM.XIL.Implementation.Framework.Error
{
    /// <summary>Error of the framework control functions (init, load configuration, shutdown).</summary>
    public class ControlException : Exception
    {
        public ControlException(ulong code, string message, Exception innerException) : base(message, innerException)
        {
            Code = code;
        }

        public ulong Code { get; }
    }

    public static class ControlExceptionFactory
    {
        public static ControlException Create_eCONTROL_INIT_FAILED(Exception innerException) =>
            new ControlException(1, "Initialization of the framework failed: " + innerException?.Message, innerException);

        public static ControlException Create_eCONTROL_LOAD_CONFIGURATION_FAILED(Exception innerException) =>
            new ControlException(2, "Loading the framework configuration failed: " + innerException?.Message, innerException);

        public static ControlException Create_eCONTROL_SHUTDOWN_FAILED(Exception innerException) =>
            new ControlException(3, "Shutdown of the framework failed: " + innerException?.Message, innerException);
    }
}

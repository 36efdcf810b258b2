/*
 * Declares the ASAM XIL framework and testbench interfaces and enums that the rest of the program
 * compiles against. These types hold no behaviour, only member signatures and enum values. The
 * ports, factories and value containers are reached from ITestbench and IFramework through their
 * factory properties. Several factory, marker and enum types are declared with no members at all.
 */
namespace ASAM.XIL.Interfaces.Framework
{
    public interface IFramework
    {
        ASAM.XIL.Interfaces.Framework.Common.Symbol.IFWSymbolFactory SymbolFactory { get; }
        ASAM.XIL.Interfaces.Framework.Common.Watcher.IFWWatcherFactory WatcherFactory { get; }
        ASAM.XIL.Interfaces.Framework.Configuration.IFrameworkConfig Configuration { get; }
        ASAM.XIL.Interfaces.Framework.Configuration.IFrameworkConfig LoadConfiguration(string filename);
        ASAM.XIL.Interfaces.Framework.Configuration.IFrameworkMapping Mapping { get; }
        ASAM.XIL.Interfaces.Framework.Measuring.IAcquisition Acquisition { get; }
        ASAM.XIL.Interfaces.Framework.Stimulation.IStimulation Stimulation { get; }
        ASAM.XIL.Interfaces.Framework.Stimulation.Signal.IFWSignalFactory SignalFactory { get; }
        ASAM.XIL.Interfaces.Framework.Variables.IFrameworkVariable CreateVariable(string abstractidentifier);
        ASAM.XIL.Interfaces.Framework.Variables.Quantities.IQuantityFactory QuantityFactory { get; }
        ASAM.XIL.Interfaces.Testbench.IPort GetPort(string name);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.IPort> Ports { get; }
        string BuildNumber { get; }
        string ProductVersion { get; }
        string VendorName { get; }
        ulong MajorNumber { get; }
        ulong MinorNumber { get; }
        ulong RevisionNumber { get; }
        void Init(ASAM.XIL.Interfaces.Framework.Configuration.IFrameworkConfig config);
        void Shutdown(bool force = false);
    }
}
namespace ASAM.XIL.Interfaces.Framework.Common.Symbol
{
    /// <summary>
    /// Declared with no members in this stub, so no symbol can be created through the framework's
    /// symbol factory; the library's factory interface carries creation methods.
    /// </summary>
    public interface IFWSymbolFactory { }
}
namespace ASAM.XIL.Interfaces.Framework.Common.Watcher
{
    /// <summary>
    /// Has no members here, so nothing can be asked of this watcher factory; the library's
    /// framework watcher factory declares methods that create watchers.
    /// </summary>
    public interface IFWWatcherFactory { }
}
namespace ASAM.XIL.Interfaces.Framework.Configuration
{
    public interface IFrameworkConfig
    {
        ASAM.XIL.Interfaces.Framework.Configuration.IFrameworkMapping Mapping { get; set; }
        ASAM.XIL.Interfaces.Framework.Configuration.IPortDef GetPortDef(string portName);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Framework.Configuration.IMappingFileInfo> MappingFileNames { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Framework.Configuration.IPortDef> PortDefs { get; }
        string ConfigFileName { get; }
    }
    public interface IFrameworkMapping { }
    public interface IMAPortDef : ASAM.XIL.Interfaces.Framework.Configuration.IPortDef
    {
        ASAM.XIL.Interfaces.Testbench.MAPort.Enum.MAPortState TargetState { get; set; }
    }
    public interface IMappingFileInfo
    {
        string Name { get; set; }
        string Path { get; set; }
    }
    public interface IPortDef
    {
        bool Equals(ASAM.XIL.Interfaces.Framework.Configuration.IPortDef other);
        ASAM.XIL.Interfaces.Framework.Configuration.Enum.PortType PortType { get; set; }
        long InitOrder { get; set; }
        long ShutdownOrder { get; set; }
        string ClassName { get; set; }
        string PortConfigurationFile { get; set; }
        string PortInstanceName { get; set; }
        string ProductName { get; set; }
        string ProductVersion { get; set; }
        string VendorName { get; set; }
    }
}
namespace ASAM.XIL.Interfaces.Framework.Configuration.Enum
{
    public enum PortType { XIL_PORT_MA_PORT, MAP1 }
}
namespace ASAM.XIL.Interfaces.Framework.MappingInfoAPI.Enum
{
    public enum FrameworkVariableType { UINT, INT, FLOAT, BOOL, STRING, UINTVECTOR, INTVECTOR, FLOATVECTOR, BOOLVECTOR, STRINGVECTOR, UINTMATRIX, INTMATRIX, FLOATMATRIX, BOOLMATRIX, STRINGMATRIX, FLOATINTCURVE, FLOATFLOATCURVE, FLOATBOOLCURVE, FLOATSTRINGCURVE, STRINGINTCURVE, STRINGFLOATCURVE, STRINGBOOLCURVE, STRINGSTRINGCURVE, FLOATFLOATINTMAP, FLOATFLOATFLOATMAP, FLOATFLOATBOOLMAP, FLOATFLOATSTRINGMAP, FLOATSTRINGINTMAP, FLOATSTRINGFLOATMAP, FLOATSTRINGBOOLMAP, FLOATSTRINGSTRINGMAP, STRINGFLOATINTMAP, STRINGFLOATFLOATMAP, STRINGFLOATBOOLMAP, STRINGFLOATSTRINGMAP, STRINGSTRINGINTMAP, STRINGSTRINGFLOATMAP, STRINGSTRINGBOOLMAP, STRINGSTRINGSTRINGMAP }
}
namespace ASAM.XIL.Interfaces.Framework.Measuring
{
    /// <summary>
    /// Declared empty in this stub, so a measurement cannot be configured, started or stopped
    /// through Acquisition; the library's framework acquisition interface carries the members that
    /// drive a measurement.
    /// </summary>
    public interface IAcquisition { }
}
namespace ASAM.XIL.Interfaces.Framework.Stimulation
{
    /// <summary>
    /// Declared empty in this stub, so no stimulus can be set up or run through Stimulation; the
    /// library's framework stimulation interface carries the members that control a stimulus.
    /// </summary>
    public interface IStimulation { }
}
namespace ASAM.XIL.Interfaces.Framework.Stimulation.Signal
{
    /// <summary>
    /// Has no members in this stub, so the framework's signal factory creates nothing; the
    /// library's interface declares methods that build signal descriptions and segments.
    /// </summary>
    public interface IFWSignalFactory { }
}
namespace ASAM.XIL.Interfaces.Framework.Variables
{
    /// <summary>A framework variable: a framework label read and written through the testbench label it is mapped to.</summary>
    public interface IFrameworkVariable
    {
        string AbstractIdentifier { get; }
        ASAM.XIL.Interfaces.Framework.MappingInfoAPI.Enum.FrameworkVariableType Type { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read();
        void Write(ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue value);
    }
}
namespace ASAM.XIL.Interfaces.Framework.Variables.Quantities
{
    /// <summary>
    /// Empty in this stub, so no quantity can be built through QuantityFactory; the library's
    /// quantity factory declares creation methods.
    /// </summary>
    public interface IQuantityFactory { }
}
namespace ASAM.XIL.Interfaces.Testbench
{
    public interface IPort : System.IDisposable
    {
        string Name { get; }
        void Disconnect();
    }
    public interface IPortConfig
    {
        ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration VendorSpecificConfiguration { get; set; }
    }
    public interface ITestbench
    {
        ASAM.XIL.Interfaces.Testbench.Common.Capturing.ICapturingFactory CapturingFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDurationFactory DurationFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IWatcherFactory WatcherFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalFactory SignalFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorFactory SignalGeneratorFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbolFactory SymbolFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.TargetScript.ITargetScriptFactory TargetScriptFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IValueFactory ValueFactory { get; }
        ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRefFactory VariableRefFactory { get; }
        ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortFactory ECUCPortFactory { get; }
        ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortFactory ECUMPortFactory { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESPortFactory EESPortFactory { get; }
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortFactory MAPortFactory { get; }
        System.Collections.Generic.IList<System.Type> AvailablePortTypes { get; }
        string BuildNumber { get; }
        string ProductName { get; }
        string ProductVersion { get; }
        string VendorName { get; }
        ulong MajorNumber { get; }
        ulong MinorNumber { get; }
        ulong RevisionNumber { get; }
    }
    public interface ITestbenchFactory
    {
        System.Collections.Generic.IList<string> GetAvailableTestbenches();
        ITestbench CreateVendorSpecificTestbench(string vendorName, string productName, string productVersion);
    }
    public interface IVendorSpecificConfiguration { }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.CaptureResult
{
    public interface ICaptureEvent { }
    public interface ICaptureResult
    {
        double CaptureStartTime { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalGroupValue GetSignalGroupValue(string signalGroupName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue ExtractSignalValue(string signalGroupName, string variableName);
        System.Collections.Generic.IDictionary<string, string> MetaData { get; set; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureEvent> Events { get; }
        System.Collections.Generic.IList<string> GetVariableNames(string signalGroupName);
        System.Collections.Generic.IList<string> SignalGroupNames { get; }
        void Open(ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultReader reader);
        void Save(ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultWriter writer);
    }
    public interface ICaptureResultMDFReader { }
    public interface ICaptureResultMDFWriter : ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultWriter
    {
        bool Overwrite { get; set; }
        string FileName { get; set; }
        string Version { get; set; }
    }
    public interface ICaptureResultMemoryWriter : ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultWriter { }
    public interface ICaptureResultReader
    {
        double LastDataTime { get; set; }
        double StartDataTime { get; }
        string FilePath { get; }
        void Load(out ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult captureResult);
    }
    public interface ICaptureResultWriter
    {
        void Save(ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult captureResult);
    }
    public interface ICaptureSignalGroup
    {
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureSignalGroup GetSliceByIndexRange(long startIndex, long endIndex);
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureSignalGroup GetSliceByTimeRange(double startTime, double endTime);
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.CompuMethod.ICompuMethod TimestampCompuMethod { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.PrimitiveDataType GetTimestampDataType(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation representation);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IVectorValue GetScalarSignalValues(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IVectorValue GetTimestamps(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation representation);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IVariableInfo> SignalInfos { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> GetSignalValues(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef);
        System.Collections.Generic.IReadOnlyList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> VariableRefs { get; }
        string Name { get; }
        string TimestampUnit { get; }
        ulong Length { get; }
        void AddSample(double time, System.Collections.Generic.IDictionary<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IScalarValue> values);
    }
    public interface IDocumentManager { }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Capturing
{
    public interface ICapture
    {
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult CaptureResult { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum.CaptureState State { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum.DurationUnit DurationUnit { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration StartTriggerDelay { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration StopTriggerDelay { get; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StartTriggerWatcher { get; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTriggerWatcher { get; }
        System.Collections.Generic.IList<string> Variables { get; set; }
        long MinBufferSize { get; set; }
        long Retriggering { get; set; }
        long StartTriggerCount { get; }
        ulong Downsampling { get; set; }
        void ClearConfiguration();
        void Dispose();
        void SetStartTrigger(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher watcher, ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration delay);
        void SetStartTriggerCondition(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher triggerDefinition, double delay = 0);
        void SetStopTrigger(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher watcher, ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration delay);
        void SetStopTriggerCondition(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher triggerDefinition, double delay = 0);
        void Start(ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultWriter writer);
        void Stop();
        void TriggerClientEvent(ulong eventId, string description);
    }
    public interface ICapturingFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult CreateCaptureResult();
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultMDFReader CreateCaptureResultMDFReader();
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultMDFReader CreateCaptureResultMDFReaderByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultMDFWriter CreateCaptureResultMDFWriter();
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultMDFWriter CreateCaptureResultMDFWriterByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultMemoryWriter CreateCaptureResultMemoryWriter();
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultReader CreateCaptureResultReaderByName(string proprietaryName);
        ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResultWriter CreateCaptureResultWriterByName(string proprietaryName);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum
{
    public enum CaptureState { INITIALIZED = 0, eIDLE = 0, CONFIGURED = 1, eARMED = 1, STARTED = 2, eRUNNING = 2, STOPPED = 3, eFINISHED = 3 }
    /// <summary>
    /// Has no members in this stub, so a capture's DurationUnit can only hold the default zero
    /// value or an unnamed cast number; the library's enum names its units.
    /// </summary>
    public enum DurationUnit {  }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Duration
{
    public interface IDuration { }
    public interface IDurationFactory
    {
        ITimeSpanDuration CreateTimeSpanDuration(double timeSpan);
    }
    public interface IDurationWatcher : ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher
    {
        double Duration { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration Duration2 { get; }
    }
    public interface ITimeSpanDuration : ASAM.XIL.Interfaces.Testbench.Common.Duration.IDuration
    {
        double TimeSpan { get; set; }
    }
    public interface IWatcherFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDurationWatcher CreateDurationWatcher(double duration);
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDurationWatcher CreateDurationWatcherByCycleNumber(long cycleNumber);
        ASAM.XIL.Interfaces.Testbench.Common.Duration.IDurationWatcher CreateDurationWatcherByTimeSpan(double timeSpan);
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IConditionWatcher CreateConditionWatcher(string condition, System.Collections.Generic.IDictionary<string, string> defines);
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IConditionWatcher CreateConditionWatcher2(string condition, System.Collections.Generic.IDictionary<string, ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> defines);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Error
{
    public interface IErrorInfo
    {
        System.Exception InnerException { get; }
        string CodeDescription { get; }
        string VendorCodeDescription { get; }
        ulong Code { get; }
        ulong VendorCode { get; }
    }
    /// <summary>Error raised by a testbench port: the ASAM code and the vendor's code with their texts.</summary>
    public abstract class TestbenchPortException : System.Exception, IErrorInfo
    {
        protected TestbenchPortException(string message, System.Exception innerException) : base(message, innerException) { }
        public ulong Code { get; protected set; }
        public string CodeDescription => Message;
        public ulong VendorCode { get; protected set; }
        public string VendorCodeDescription { get; protected set; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.MetaInfo
{
    public interface ICompuMethodInfo { }
    public interface IDataTypeInfo
    {
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.ContainerDataType ContainerType { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.PrimitiveDataType ElementType { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.PrimitiveDataType GetAxisElementType(ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum.Dimension dimension);
        ulong GetSize(ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum.Dimension dimension);
    }
    public interface ITaskInfo
    {
        double Period { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum.TaskType Type { get; set; }
        string Name { get; set; }
    }
    public interface IUnitInfo
    {
        string ElementUnit { get; set; }
        string GetAxisElementUnit(ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum.Dimension dimension);
    }
    public interface IVariableInfo
    {
        bool Readable { get; set; }
        bool Writeable { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ICompuMethodInfo CompuMethodInfo { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IDataTypeInfo GetDataTypeInfo(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation representation);
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IUnitInfo UnitInfo { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType DataType { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Data { get; set; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation> AvailableRepresentations { get; set; }
        string Description { get; set; }
        string Name { get; set; }
        ulong XSize { get; set; }
        ulong YSize { get; set; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.CompuMethod
{
    public interface ICompuMethod { }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum
{
    public enum Dimension { X, Y }
    public enum TaskType { Acyclic, Cyclic, Reactive }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Script
{
    public interface IScript
    {
        double ElapsedTime { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo CheckConsistency();
        ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo StopInfo { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState ScriptState { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState WaitForState(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState> states, double timeout);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet SignalDescriptionSet { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.Enum.SignalGeneratorState State { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue GetParameterValue(string Name);
        System.Collections.Generic.IDictionary<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string> Assignments2 { get; set; }
        System.Collections.Generic.IDictionary<string, ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> AliasDefinitions { get; set; }
        System.Collections.Generic.IDictionary<string, string> Assignments { get; set; }
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; set; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Script.IScriptParameterInfo> ParameterInfos { get; }
        void Dispose();
        void Load(ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorReader reader);
        void LoadToTarget();
        void Pause();
        void Save(ASAM.XIL.Interfaces.Testbench.Common.Script.ISignalGeneratorWriter writer);
        void Start();
        void Stop();
    }
    public interface IScriptParameterInfo
    {
        string Name { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptParameterType Type { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue DefaultValue { get; }
    }
    public interface ISignalGeneratorWriter { }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Script.Enum
{
    public enum ScriptParameterType { Input = 0, enumINPUT = 0, Output = 1, InputOutput = 2 }
    public enum ScriptState { CONFIGURATION = 0, READY = 1, Loaded = 1, RUNNING = 2, Running = 2, PAUSED = 3, Paused = 3, STOPPED = 4, Stopped = 4, FINISHED = 5, Finished = 5, Stopping = 6 }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Signal
{
    public interface IConstSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Value { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface IDataFileSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes Interpolation { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol Start { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
        string ChannelPath { get; set; }
        string ChannelSource { get; set; }
        string DataVectorName { get; set; }
        string FileName { get; set; }
        string GroupName { get; set; }
        string GroupPath { get; set; }
        string GroupSource { get; set; }
        string TimeVectorName { get; set; }
    }
    public interface IExpSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Start { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Stop { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Tau { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface IIdleSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface ILoopSegment { }
    public interface INoiseSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol Seed { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Mean { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Sigma { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
        void InitRandomGenerator();
    }
    public interface IOperationSegment { }
    public interface IOperationSignalDescription { }
    public interface IPulseSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Amplitude { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol DutyCycle { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Offset { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Period { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Phase { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface IRampSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Start { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Stop { get; set; }
    }
    public interface IRampSlopeSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Offset { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Slope { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface ISawSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Amplitude { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol DutyCycle { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Offset { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Period { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Phase { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
    public interface ISegmentSignalDescription : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription, System.Collections.Generic.IEnumerable<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment>
    {
        double Duration { get; }
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters, System.Collections.Generic.IDictionary<string, double> aliasValues);
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment GetByIndex(ulong index);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment RemoveByIndex(ulong index);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue CreateSignalValue(double sampleRate);
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; set; }
        System.Collections.Generic.IEnumerator<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment> GetEnumerator();
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Symbol.IStringSymbol> AllLinks { get; }
        string Comment { get; set; }
        string Name { get; set; }
        ulong Count { get; }
        ulong LoopCount { get; set; }
        void Add(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment segment);
        void Insert(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment item, ulong index);
        void RemoveAll();
    }
    public interface ISignalDescription
    {
        double Duration { get; }
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters, System.Collections.Generic.IDictionary<string, double> aliasValues);
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue CreateSignalValue(double sampleRate);
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; set; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Symbol.IStringSymbol> AllLinks { get; }
        string Comment { get; set; }
        string Name { get; set; }
    }
    public interface ISignalDescriptionParameter
    {
        double getDefaultValue();
        ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IDataTypeInfo DataTypeInfo { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptParameterType Type { get; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType DataType { get; }
        string Description { get; set; }
        string Name { get; set; }
        ulong XSize { get; }
        ulong YSize { get; }
    }
    public interface ISignalDescriptionSet : System.Collections.Generic.IEnumerable<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription>
    {
        bool Contains(string name);
        ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo CheckConsistency();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription GetByIndex(ulong index);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription GetByName(string name);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription RemoveByIndex(ulong index);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription RemoveByName(string name);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalGroupValue CreateSignalGroupValue(double sampleRate);
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; set; }
        System.Collections.Generic.IEnumerator<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription> GetEnumerator();
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> Parameters { get; set; }
        System.Collections.Generic.IList<string> Names { get; }
        string Comment { get; set; }
        ulong Count { get; }
        void Add(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription signal);
        void Insert(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription item, ulong index);
        void Load(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetReader reader);
        void RemoveAll();
        void Save(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetWriter writer);
    }
    public interface ISignalDescriptionSetReader { }
    public interface ISignalDescriptionSetSTIReader { }
    public interface ISignalDescriptionSetSTIWriter { }
    public interface ISignalDescriptionSetSTZReader { }
    public interface ISignalDescriptionSetSTZWriter { }
    public interface ISignalDescriptionSetWriter { }
    public interface ISignalFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IConstSegment CreateConstSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IConstSegment CreateConstSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol value);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IDataFileSegment CreateDataFileSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IDataFileSegment CreateDataFileSegmentByParameters(string fileName, string timeVectorName, string dataVectorName, string channelSource, string channelPath, string groupName, string groupSource, string groupPath, ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes interpolation, ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol start, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IExpSegment CreateExpSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IExpSegment CreateExpSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol start, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol stop, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol tau);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IIdleSegment CreateIdleSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IIdleSegment CreateIdleSegmentByDuration(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ILoopSegment CreateLoopSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ILoopSegment CreateLoopSegmentByLoopCount(ulong loopCount);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.INoiseSegment CreateNoiseSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.INoiseSegment CreateNoiseSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol mean, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol sigma, ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol seed, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IOperationSegment CreateOperationSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IOperationSegment CreateOperationSegmentBySignalSegmentsAndOperationTypes(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment leftSegment, ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment rightSegment, ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.OperationTypes operation);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IOperationSignalDescription CreateOperationSignalDescription();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IOperationSignalDescription CreateOperationSignalDescriptionBySignalDescriptionAndOperationTypes(string name, ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription leftsignal, ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescription rightsignal, ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.OperationTypes operation);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IPulseSegment CreatePulseSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IPulseSegment CreatePulseSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol offset, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol amplitude, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol period, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol dutyCycle, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol phase, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IRampSegment CreateRampSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IRampSegment CreateRampSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol start, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol stop);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IRampSlopeSegment CreateRampSlopeSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.IRampSlopeSegment CreateRampSlopeSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol offset, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol slope, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISawSegment CreateSawSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISawSegment CreateSawSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol offset, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol amplitude, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol period, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol dutyCycle, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol phase, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISegmentSignalDescription CreateSegmentSignalDescription();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISegmentSignalDescription CreateSegmentSignalDescriptionByName(string name);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter CreateSignalDescriptionParameter(string name, string description, double defaultValue);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet CreateSignalDescriptionSet();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet CreateSignalDescriptionSetByReader(ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetReader reader);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetSTIReader CreateSignalDescriptionSetSTIReaderByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetSTIWriter CreateSignalDescriptionSetSTIWriterByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetSTZReader CreateSignalDescriptionSetSTZReaderByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSetSTZWriter CreateSignalDescriptionSetSTZWriterByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalValueSegment CreateSignalValueSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalValueSegment CreateSignalValueSegmentByValueAndInterpolation(ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue value, ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes interpolation);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISineSegment CreateSineSegment();
        ASAM.XIL.Interfaces.Testbench.Common.Signal.ISineSegment CreateSineSegmentBySymbols(ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol offset, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol amplitude, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol period, ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol phase, ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger);
    }
    public interface ISignalSegment
    {
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters, System.Collections.Generic.IDictionary<string, double> aliasValues);
        double GetValueAt(double timestamp, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters);
        ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.SegmentTypes Type { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol Duration { get; set; }
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; set; }
        string Comment { get; set; }
    }
    public interface ISignalValueSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes Interpolation { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue SignalValue { get; set; }
    }
    public interface ISineSegment : ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalSegment
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Amplitude { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Offset { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Period { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Phase { get; set; }
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum
{
    public enum InterpolationTypes
    {
        enumHOLD = 0, FORWARD = 0, Forward = 0, forward = 0, ForwardInterpolation = 0,
        enumSTEP = 1, BACKWARD = 1, Backward = 1, backward = 1,
        enumLINEAR = 2, LINEAR = 2, Linear = 2, BilinearInterpolation = 2,
        constant = 3,
        Default = 4
    }
    /// <summary>
    /// Empty here, so CreateOperationSegmentBySignalSegmentsAndOperationTypes and the operation
    /// signal description can only be passed the default zero value; the library's enum names the
    /// operations that combine two signals.
    /// </summary>
    public enum OperationTypes {  }
    public enum SegmentTypes { STT_CONST, STT_RAMP, enumRAMPSLOPE, STT_SINE, STT_SAW, STT_PULSE, EXP, STT_NOISE, IDLE, STT_DATAFILE, enumSIGNALVALUE, STT_OPERATION, STT_LOOP }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator
{
    public interface ISignalGenerator : ASAM.XIL.Interfaces.Testbench.Common.Script.IScript { }
    public interface ISignalGeneratorFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator CreateSignalGenerator();
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIReader CreateSignalGeneratorSTIReader();
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIReader CreateSignalGeneratorSTIReaderByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIWriter CreateSignalGeneratorSTIWriter();
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTIWriter CreateSignalGeneratorSTIWriterByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZReader CreateSignalGeneratorSTZReader();
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZReader CreateSignalGeneratorSTZReaderByFileName(string fileName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZWriter CreateSignalGeneratorSTZWriter();
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorSTZWriter CreateSignalGeneratorSTZWriterByFileName(string fileName);
    }
    public interface ISignalGeneratorReader
    {
        void Load(ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
        void Load(out ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
    }
    public interface ISignalGeneratorSTIReader
    {
        string FileName { get; set; }
        void Load(ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
        void Load(out ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
    }
    public interface ISignalGeneratorSTIWriter { }
    public interface ISignalGeneratorSTZReader
    {
        string FileName { get; set; }
        void Load(ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
        void Load(out ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator signalGenerator);
    }
    public interface ISignalGeneratorSTZWriter { }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.Enum
{
    /// <summary>
    /// Empty in this stub, so a script's State can only report an unnamed zero value; the library's
    /// enum names the signal generator's states.
    /// </summary>
    public enum SignalGeneratorState {  }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.Symbol
{
    public interface IConstSymbol : ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol
    {
        double Value { get; set; }
        string Expression { get; set; }
    }
    public interface IStringSymbol : ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol
    {
        string Value { get; set; }
    }
    public interface ISymbol { }
    public interface ISymbolFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol CreateConstSymbol();
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol CreateConstSymbolByExpression(string expression);
        ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol CreateConstSymbolByValue(double value);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.TargetScript
{
    public interface ITargetScript
    {
        ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo StopInfo { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState ScriptState { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState WaitForState(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState> states, double timeout);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue GetParameterValue(string name);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.Script.IScriptParameterInfo> ParameterInfos { get; }
        void Dispose();
        void Load(ASAM.XIL.Interfaces.Testbench.Common.TargetScript.ITargetScriptFileReader reader);
        void LoadToTarget();
        void Pause();
        void Stop();
    }
    public interface ITargetScriptFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.TargetScript.ITargetScriptFileReader CreateTargetScriptFileReaderByFileName(string filename);
    }
    public interface ITargetScriptFileReader
    {
        string FileName { get; set; }
        string GetScriptCode();
        void Load(out ASAM.XIL.Interfaces.Testbench.Common.TargetScript.ITargetScript targetScript);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.ValueContainer
{
    using System.Collections.Generic;
    using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

    public interface IAttributes
    {
        string Name { get; set; }
        string Description { get; set; }
        string Unit { get; set; }
    }
    public interface IBaseValue
    {
        IAttributes Attributes { get; set; }
        DataType Type { get; }
        ContainerDataType ContainerType { get; }
        PrimitiveDataType ElementType { get; }
    }
    public interface IScalarValue : IBaseValue { }
    public interface IFloatValue : IScalarValue { double Value { get; set; } }
    public interface IIntValue : IScalarValue { long Value { get; set; } }
    public interface IUintValue : IScalarValue { ulong Value { get; set; } }
    public interface IBooleanValue : IScalarValue { bool Value { get; set; } }
    public interface IStringValue : IScalarValue { string Value { get; set; } }
    public interface IVectorValue : IBaseValue { long Count { get; } }
    public interface IFloatVectorValue : IVectorValue { IList<double> Value { get; set; } }
    public interface IIntVectorValue : IVectorValue { IList<long> Value { get; set; } }
    public interface IUintVectorValue : IVectorValue { IList<ulong> Value { get; set; } }
    public interface IBooleanVectorValue : IVectorValue { IList<bool> Value { get; set; } }
    public interface IStringVectorValue : IVectorValue { IList<string> Value { get; set; } }
    public interface IMatrixValue : IBaseValue
    {
        long RowCount { get; }
        long ColumnCount { get; }
    }
    public interface IFloatMatrixValue : IMatrixValue { IList<IList<double>> Value { get; set; } }
    public interface IIntMatrixValue : IMatrixValue { IList<IList<long>> Value { get; set; } }
    public interface IUintMatrixValue : IMatrixValue { IList<IList<ulong>> Value { get; set; } }
    public interface IBooleanMatrixValue : IMatrixValue { IList<IList<bool>> Value { get; set; } }
    public interface IStringMatrixValue : IMatrixValue { IList<IList<string>> Value { get; set; } }
    public interface IXYValue
    {
        IVectorValue XVector { get; }
        IVectorValue FcnValues { get; }
    }
    public interface ICurveValue : IXYValue, IBaseValue { }
    public interface IMapValue : IBaseValue
    {
        IVectorValue XVector { get; }
        IVectorValue YVector { get; }
        IMatrixValue FcnValues { get; }
    }
    public interface ISignalValue : IXYValue
    {
        long Length { get; }
    }
    public interface ISignalGroupValue : IBaseValue
    {
        IVectorValue XVector { get; }
        IList<IVectorValue> FcnValues { get; }
        IList<string> VariableNames { get; }
        ISignalValue ExtractSignalValue(string variableName);
    }
    public interface IValueFactory
    {
        IAttributes CreateAttributes();
        IFloatValue CreateFloatValue(double value);
        IIntValue CreateIntValue(long value);
        IUintValue CreateUintValue(ulong value);
        IBooleanValue CreateBooleanValue(bool value);
        IStringValue CreateStringValue(string value);
        IFloatVectorValue CreateFloatVectorValue(IList<double> value);
        IIntVectorValue CreateIntVectorValue(IList<long> value);
        IUintVectorValue CreateUintVectorValue(IList<ulong> value);
        IBooleanVectorValue CreateBooleanVectorValue(IList<bool> value);
        IStringVectorValue CreateStringVectorValue(IList<string> value);
        IFloatMatrixValue CreateFloatMatrixValue(IList<IList<double>> value);
        IIntMatrixValue CreateIntMatrixValue(IList<IList<long>> value);
        IUintMatrixValue CreateUintMatrixValue(IList<IList<ulong>> value);
        IBooleanMatrixValue CreateBooleanMatrixValue(IList<IList<bool>> value);
        IStringMatrixValue CreateStringMatrixValue(IList<IList<string>> value);
        ICurveValue CreateCurveValue(IVectorValue xVector, IVectorValue fcnValues);
        IMapValue CreateMapValue(IVectorValue xVector, IVectorValue yVector, IMatrixValue fcnValues);
        ISignalValue CreateSignalValue(IVectorValue xVector, IVectorValue fcnValues);
        ISignalGroupValue CreateSignalGroupValue(IVectorValue xVector, IList<IVectorValue> fcnValues);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum
{
    public enum ContainerDataType { eSCALAR = 0, enumVALUE = 0, eVECTOR, eMATRIX, eCURVE, eMAP, eSIGNAL, eSIGNAL_GROUP }
    /// <summary>Numbered as the suite's TorveVia test-bench DataType, which the server casts to it.</summary>
    public enum DataType
    {
        eNO_TYPE = 0,
        eBOOLEAN = 1, eINT = 2, eUINT = 3, eFLOAT = 4, enumFLOAT64 = eFLOAT, eSTRING = 5,
        eINT_VECTOR = 6, eFLOAT_VECTOR = 7, eSTRING_VECTOR = 8, eBOOLEAN_VECTOR = 9,
        eINT_MATRIX = 10, eFLOAT_MATRIX = 11, eSTRING_MATRIX = 12, eBOOLEAN_MATRIX = 13,
        eMAP = 14, eCURVE = 15, eXYVALUE = 16, eUINT_VECTOR = 17, eUINT_MATRIX = 18,
        eSIGNALVALUE = 19, eSIGNAL = eSIGNALVALUE, eSIGNALGROUPVALUE = 20, eSIGNAL_GROUP = eSIGNALGROUPVALUE
    }
    public enum LoadingType {  }
    public enum PrimitiveDataType { eBOOLEAN, eFLOAT, enumFLOAT64 = eFLOAT, eINTEGER, eUNSIGNEDINTEGER, eSTRING }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.VariableRef
{
    public interface IGenericVariableRef : ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef { }
    public interface IVariableRef
    {
        string VariableName { get; }
        ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation ValueRepresentation { get; }
    }
    public interface IVariableRefFactory
    {
        ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IGenericVariableRef CreateGenericVariableRef(string variableName, ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation representation);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IGenericVariableRef> CreateGenericVariableRefs(System.Collections.Generic.IList<string> variableNames, ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation representation);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum
{
    // physical first: the capture result reader asks for the default representation
    public enum ValueRepresentation { ePhysicalValue, Raw, UNKNOWN }
}
namespace ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling
{
    public interface IConditionWatcher : ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher
    {
        double TimeOut { get; set; }
        System.Collections.Generic.IDictionary<string, ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> Defines2 { get; set; }
        System.Collections.Generic.IDictionary<string, string> Defines { get; set; }
        string Condition { get; set; }
    }
    public interface IWatcher { }
}
namespace ASAM.XIL.Interfaces.Testbench.ECUCPort
{
    public interface IECUCPort : ASAM.XIL.Interfaces.Testbench.IPort
    {
        bool IsReadable(string variableName);
        bool IsWriteable(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator CreateSignalGenerator();
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType GetDataType(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read2(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef);
        ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum.ECUCPortState State { get; }
        ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortConfig Configuration { get; }
        ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortConfig LoadConfiguration(string filepath);
        ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortVariableInfo GetVariableInfo(string variableName);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> CheckVariableRefs(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefs);
        System.Collections.Generic.IList<string> CheckVariableNames(System.Collections.Generic.IList<string> variableNames);
        System.Collections.Generic.IList<string> GetCustomMethods();
        System.Collections.Generic.IList<string> VariableNames { get; }
        string CEcho(string message);
        ulong CalculateRefPageCRC();
        ulong CalculateWorkPageCRC();
        ulong NumberOfPages();
        void Configure(ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortConfig config);
        void Dispose();
        void StartOnlineCalibration(ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.LoadingType LoadingType);
        void StopOnlineCalibration();
        void SwitchToRefPage();
        void SwitchToWorkPage();
        void Write(string variableName, ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue value);
        void Write2(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef, ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue value);
    }
    public interface IECUCPortConfig
    {
        ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration VendorSpecificConfiguration { get; set; }
        string A2LFile { get; set; }
        string ImageFile { get; set; }
    }
    public interface IECUCPortFactory
    {
        ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPort CreateECUCPort(string name);
    }
    public interface IECUCPortVariableInfo : ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IVariableInfo
    {
        bool IsReadable(ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum.ECUCPortState state);
        bool IsWriteable(ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum.ECUCPortState state);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum
{
    public enum ECUCPortState { CONFIGURED, Created, INITIALISED, ONLINECAL }
}
namespace ASAM.XIL.Interfaces.Testbench.ECUMPort
{
    public interface IECUMPort : ASAM.XIL.Interfaces.Testbench.IPort
    {
        bool IsReadable(string variableName);
        double DAQClock { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Capturing.ICapture CreateCapture(string taskName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator CreateSignalGenerator();
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType GetDataType(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read2(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef);
        ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum.ECUMPortState State { get; }
        ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortConfig Configuration { get; }
        ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortConfig LoadConfiguration(string filepath);
        ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortVariableInfo GetVariableInfo(string variableName);
        System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>> MeasuringVariables2 { get; set; }
        System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> GetMeasuringVariables();
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ITaskInfo> TaskInfos { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> CheckVariableRefs(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefs);
        System.Collections.Generic.IList<string> CheckVariableNames(System.Collections.Generic.IList<string> variableNames);
        System.Collections.Generic.IList<string> GetCustomMethods();
        System.Collections.Generic.IList<string> TaskNames { get; }
        System.Collections.Generic.IList<string> VariableNames { get; }
        string MEcho(string message);
        void Configure(ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortConfig config);
        void Dispose();
        void SetMeasuringVariables(System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>> variables);
        void StartMeasurement();
        void StopMeasurement();
    }
    public interface IECUMPortConfig
    {
        ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration VendorSpecificConfiguration { get; set; }
        string A2LFile { get; set; }
    }
    public interface IECUMPortFactory
    {
        ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPort CreateECUMPort(string name);
    }
    public interface IECUMPortVariableInfo : ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IVariableInfo
    {
        bool IsReadable(ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum.ECUMPortState state);
        bool IsWriteable(ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum.ECUMPortState state);
        System.Collections.Generic.IList<string> AvailableTasks { get; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum
{
    public enum ECUMPortState { Created, Dead, MeasurementRunning, ReadyForMeasurement }
}
namespace ASAM.XIL.Interfaces.Testbench.EESPort
{
    public interface IEESConfigurationFileReader { }
    public interface IEESConfigurationFileWriter { }
    public interface IEESConfigurationReader { }
    public interface IEESConfigurationWriter { }
    public interface IEESPort : ASAM.XIL.Interfaces.Testbench.IPort
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.Enum.EESPortState State { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESPortConfig Configuration { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESPortConfig LoadConfiguration(string filepath);
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorConfiguration ErrorConfiguration { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet GetActiveErrorSet();
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.IEESPotentialInfo> PotentialInfos { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.IEESSignalInfo> SignalInfos { get; }
        System.Collections.Generic.IList<string> GetCustomMethods();
        string Echo(string message);
        void Activate();
        void Configure(ASAM.XIL.Interfaces.Testbench.EESPort.IEESPortConfig config);
        void Deactivate();
        void Dispose();
        void Download();
        void SetErrorConfiguration(ASAM.XIL.Interfaces.Testbench.EESPort.IErrorConfiguration configuration);
        void Trigger();
        void Unload();
        void Update();
        void WaitForTrigger(long timeout);
        void WaitForTrigger2(double timeout);
    }
    public interface IEESPortConfig
    {
        ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration VendorSpecificConfiguration { get; set; }
        string ConfigPath { get; set; }
    }
    public interface IEESPortFactory
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESPort CreateEESPort(string name);
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorConfiguration CreateErrorConfiguration(string name);
    }
    public interface IEESPotentialInfo
    {
        string Name { get; }
        long PotentialType { get; }
    }
    public interface IEESSignalInfo
    {
        string Name { get; }
    }
    public interface IErrorConfiguration
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESConfigurationFileReader CreateEESConfigurationFileReader(string fileName);
        ASAM.XIL.Interfaces.Testbench.EESPort.IEESConfigurationFileWriter CreateEESConfigurationFileWriter(string fileName);
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorFactory GetErrorFactory();
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet CreateErrorSet(string name, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.TriggerType triggerType);
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet> ErrorSets { get; }
        long Count { get; }
        string Name { get; }
        void AddErrorSet(ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet errorSet);
        void AddErrorSets(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet> errorSets);
        void Clear();
        void Load(ASAM.XIL.Interfaces.Testbench.EESPort.IEESConfigurationReader reader);
        void RemoveAt(long index);
        void Save(ASAM.XIL.Interfaces.Testbench.EESPort.IEESConfigurationWriter writer);
    }
    public interface IErrorFactory
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder.IBaseErrorBuilder CreateErrorInterchangedPins(string signal1, string signal2);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorMultiToGround(System.Collections.Generic.IList<string> signals, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType> loads);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorMultiToPotential(long potentialType, System.Collections.Generic.IList<string> signals, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType> loads);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorMultiToUbatt(System.Collections.Generic.IList<string> signals, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType> loads);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorPin2Pin(string signal1, string signal2, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType load1, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType load2);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorToGround(string signal, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType load);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorToPotential(long potentialType, string signal, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType load);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateErrorToUbatt(string signal, ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType load);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateInterruptAtPositionError(string signal, string position);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory CreateInterruptError(string signal);
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory.ISpecificErrorFactory2 CreateErrorMultiPin2Pin(System.Collections.Generic.IList<string> signals, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType> loads);
    }
    public interface IErrorSet
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.Enum.TriggerType TriggerType { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.IErrorSet Copy(string newErrorSetName);
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError> Errors { get; }
        long Count { get; }
        string Name { get; }
        void AddError(ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError error);
        void AddErrors(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError> errors);
        void Clear();
        void RemoveAt(long index);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.EESPort.Enum
{
    public enum EESPortState { PORT_ACTIVATED, PORT_CONFIGURED, PORT_DOWNLOADED, PORT_UNLOADED }
    public enum ErrorCategory { EC_Interrupt, EC_ToGnd, EC_ToBatt, EC_ToPotential, EC_Pin2Pin, EC_InterchangedPins, EC_MultiToGnd, EC_MultiToBatt, EC_MultiToPotential, EC_MultiPin2Pin }
    /// <summary>
    /// Empty in this stub, so IBaseError.ErrorType can only hold the default zero value; the
    /// library's enum names the kinds of electrical error.
    /// </summary>
    public enum ErrorType {  }
    /// <summary>
    /// Has no members here, so every load passed to the error factory methods can only be the
    /// default zero value; the library's enum names the load choices.
    /// </summary>
    public enum LoadType {  }
    /// <summary>
    /// Empty in this stub, so CreateErrorSet can only be given the default zero trigger type; the
    /// library's enum names how an error set is triggered.
    /// </summary>
    public enum TriggerType {  }
}
namespace ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder
{
    public interface IBaseErrorBuilder
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError Create();
    }
    public interface IDynamicErrorBuilder2 : IBaseErrorBuilder { }
}
namespace ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory
{
    public interface ISpecificErrorFactory
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder.IBaseErrorBuilder AsSimple();
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder.IDynamicErrorBuilder2 AsDynamic(long duration);
    }
    public interface ISpecificErrorFactory2
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder.IBaseErrorBuilder AsSimple();
        ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder.IDynamicErrorBuilder2 AsDynamic(long duration);
    }
}
namespace ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects
{
    public interface IBaseError
    {
        ASAM.XIL.Interfaces.Testbench.EESPort.Enum.ErrorCategory ErrorCategory { get; }
        ASAM.XIL.Interfaces.Testbench.EESPort.Enum.ErrorType ErrorType { get; }
        System.Collections.Generic.IDictionary<string, string> CustomProperties { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.EESPort.Enum.LoadType> LoadTypeList { get; }
        System.Collections.Generic.IList<string> SignalList { get; }
        long PotentialType { get; }
        string InterruptPosition { get; }
    }
    public interface IDynamicError : ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError
    {
        long Duration { get; }
    }
    public interface IDynamicResistorError : ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError
    {
        double Resistor { get; }
        long Duration { get; }
    }
    public interface ILooseContactError : ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError
    {
        double DutyCycle { get; }
        double Frequency { get; }
        long Duration { get; }
    }
    public interface ILooseContactResistorError : ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects.IBaseError
    {
        double DutyCycle { get; }
        double Frequency { get; }
        double Resistor { get; }
        long Duration { get; }
    }
    public interface IResistorError
    {
        double Resistor { get; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.MAPort
{
    public interface IMAPort : ASAM.XIL.Interfaces.Testbench.IPort
    {
        bool IsReadable(string variableName);
        bool IsWritable(string variableName);
        double DAQClock { get; }
        double SimulationStepSize { get; }
        ASAM.XIL.Interfaces.Testbench.Common.Capturing.ICapture CreateCapture(string taskName);
        ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator CreateSignalGenerator();
        ASAM.XIL.Interfaces.Testbench.Common.TargetScript.ITargetScript CreateTargetScript();
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType GetDataType(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read(string variableName);
        ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue Read2(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef);
        ASAM.XIL.Interfaces.Testbench.MAPort.Enum.MAPortState State { get; }
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortBreakpoint Breakpoint { get; set; }
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortConfig Configuration { get; }
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortConfig LoadConfiguration(string filepath);
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortVariableInfo GetVariableInfo(string variableName);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.ITaskInfo> TaskInfos { get; }
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> ReadSimultaneously(System.Collections.Generic.IList<string> variableNames, string taskName);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> ReadSimultaneously2(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefs, string taskName);
        System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> CheckVariableRefs(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefs);
        System.Collections.Generic.IList<string> CheckVariableNames(System.Collections.Generic.IList<string> variableNames);
        System.Collections.Generic.IList<string> TaskNames { get; }
        System.Collections.Generic.IList<string> VariableNames { get; }
        void Configure(ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortConfig config, bool forceConfig);
        void Dispose();
        void DownloadParameterSets(System.Collections.Generic.IList<string> filepaths);
        void PauseSimulation();
        void StartSimulation();
        void StopSimulation();
        void WaitForBreakpoint(double timeout);
        void Write(string variableName, ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue value);
        void Write2(ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef variableRef, ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue value);
        void WriteSimultaneously(System.Collections.Generic.IList<string> variableNames, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> values, string taskName);
        void WriteSimultaneously2(System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefs, System.Collections.Generic.IList<ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue> values, string taskName);
    }
    public interface IMAPortBreakpoint
    {
        ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher Watcher { get; set; }
        ASAM.XIL.Interfaces.Testbench.MAPort.Enum.BreakpointAction Action { get; set; }
    }
    public interface IMAPortConfig
    {
        ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration VendorSpecificConfiguration { get; set; }
        string ModelFile { get; set; }
        void Save(string path);
    }
    public interface IMAPortFactory
    {
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPort CreateMAPort(string name);
        ASAM.XIL.Interfaces.Testbench.MAPort.IMAPortBreakpoint CreateMAPortBreakpoint2(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher watcher, ASAM.XIL.Interfaces.Testbench.MAPort.Enum.BreakpointAction action);
        int CreateMAPortBreakpoint(ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher watcher, ASAM.XIL.Interfaces.Testbench.MAPort.Enum.BreakpointAction action);
    }
    public interface IMAPortVariableInfo : ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IVariableInfo
    {
        bool IsReadable(ASAM.XIL.Interfaces.Testbench.MAPort.Enum.MAPortState state);
        bool IsWriteable(ASAM.XIL.Interfaces.Testbench.MAPort.Enum.MAPortState state);
        System.Collections.Generic.IList<string> AvailableTasks { get; }
    }
}
namespace ASAM.XIL.Interfaces.Testbench.MAPort.Enum
{
    /// <summary>
    /// Empty in this stub, so a breakpoint's Action can only be the default zero value; the
    /// library's enum names what the simulation does when a breakpoint is hit.
    /// </summary>
    public enum BreakpointAction {  }
    /// <summary>Numbered as the suite's TorveVia MAPortState, which the server casts to it.</summary>
    public enum MAPortState { eSIMULATION_STOPPED = 0, eSIMULATION_RUNNING = 1, eDISCONNECTED = 2, eSIMULATION_PAUSED = 3, Dead = 4 }
}
namespace ASAM.XIL.Implementation.Testbench.Common.DocumentHandling { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.Testbench.Common.Port { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.Testbench.Common.Signal { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.Testbench.Common.SignalGenerator.Interfaces { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.Testbench.Common.WatcherHandling { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.Testbench.MAPort.ValueContainer { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.XILSupportLibrary { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Implementation.XILSupportLibrary.MappingObjectProvider { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Error { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Framework.MappingInfoAPI { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.Common { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.Common.DocumentHandling { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.Common.TransferFailureError { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.MAPort.MetaInfo { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.MAPort.ValueContainer { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.TestbenchFactory { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Server.EESPort.ErrorBuilder { internal static class NamespaceDoc { } }
namespace ASAM.XIL.Interfaces.Testbench.NetworkPort
{
    public interface INetworkPortFactory { }
}
namespace ASAM.XIL.Interfaces.Testbench.DiagPort
{
    public interface IDiagPortFactory { }
}

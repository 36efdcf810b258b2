/*
 * Simulates an ECU calibration port that keeps named variables in memory and lets clients read and
 * write them through the XIL port interfaces. A port moves through a small state machine: it
 * starts INITIALISED, Configure fills the variable table with fixed defaults and moves it to
 * CONFIGURED, StartOnlineCalibration and StopOnlineCalibration switch between CONFIGURED and
 * ONLINECAL, and Disconnect returns it to INITIALISED. Most members first call CheckState, which
 * throws the standard invalid-state error when the current state is not among the allowed ones.
 * Reads and writes go straight to one shared dictionary, so a written value is what the next read
 * returns until the port is configured again.
 */
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.ECUCPort;
using ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using System.Diagnostics;
using System.ComponentModel;

namespace NordaTec.ASAM.XIL.Server.ECUCPort
{
    /// <summary>
    /// Represents the class of a test bench ECUC port that simulates an ECU.
    /// Besides standard-compliant variables of different data types this class provides some custom variables of non-standard data types.
    /// Furthermore, one custom method for testing ECU remote procedure calls is provided.
    /// </summary>
    public class ECUCPort : IECUCPort, Common.Capturing.ICapturablePort
    {
        /// <summary>
        /// The single store of variable values, keyed by variable name with the default
        /// case-sensitive string comparison; Configure rebuilds it, and Read2, Write2,
        /// GetVariableInfo and VariableNames all work on it.
        /// </summary>
        protected Dictionary<string, ECUCPortVariableInfo> testbenchVariables = new Dictionary<string, ECUCPortVariableInfo>();

        /// <summary>
        /// Constructor initializing the port name and port state.
        /// </summary>
        /// <param name="name">The port name</param>
        public ECUCPort(string name)
        {
            Name = name;
            // Configuration stays null until Configure runs, and Configure only succeeds from this
            // state.
            State = ECUCPortState.INITIALISED;
        }

        #region IDisposable implementation

        /// <inheritdoc />
        public void Dispose()
        {
            // Subclasses release resources by overriding Dispose(bool); suppressing finalization
            // afterwards keeps a finalizer from repeating that work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method for the ECUC port, currently it does not need to release any resources
        /// </summary>
        /// <param name="disposing">If true, the method has been called directly or indirectly by a user's code.</param>
        /// <remarks>This method is invoked by the public <see cref="Dispose()" /> method.</remarks>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        /// <inheritdoc />
        public IECUCPortConfig Configuration { get; private set; }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public ECUCPortState State { get; private set; }

        public virtual IList<string> VariableNames
        {
            get
            {
                // Throws the invalid-state error in INITIALISED, before Configure has filled the
                // table.
                CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
                // ToList builds a new list on each call, so callers can change the result without
                // touching the variable table.
                return testbenchVariables.Keys.ToList<string>();
            }
        }

        /// <inheritdoc />
        public IECUCPortConfig LoadConfiguration(string filepath)
        {
            // Neither opens nor parses the file and checks no state: it only stores the path in
            // A2LFile, and Configure accepts whatever config it is handed.
            return new ECUCPortConfig() { A2LFile = filepath };
        }

        /// <summary>
        /// Initializes the variables of the mock implementation.
        /// </summary>
        protected virtual void InitVariables()
        {
            // Every entry gets a fixed initial value with both flags set to true; Add throws on a
            // duplicate name, which is why Configure clears the table before calling this.
            ECUCPortVariableInfo info = new ECUCPortVariableInfo("INT", new IntValue(-1), true, true);
            testbenchVariables.Add(info.Name, info);
            info = new ECUCPortVariableInfo("BOOLEAN", new BooleanValue(false), true, true);
            testbenchVariables.Add(info.Name, info);
            info = new ECUCPortVariableInfo("FLOAT", new FloatValue(0.1), true, true);
            testbenchVariables.Add(info.Name, info);
            // Unlike the others, this entry also carries a description and a unit of Nm in its
            // metadata.
            info = new ECUCPortVariableInfo("TORQUE_FLOAT", new FloatValue(0.1), true, true)
            {
                Description = "Double precision torque ECU variable.",
                UnitInfo = new Common.MetaInfo.UnitInfo {ElementUnit = "Nm"}
            };
            testbenchVariables.Add(info.Name, info);
            info = new ECUCPortVariableInfo("STRING", new StringValue("abc"), true, true);
            testbenchVariables.Add(info.Name, info);
            info = new ECUCPortVariableInfo("UINT", new UintValue(1), true, true);
            testbenchVariables.Add(info.Name, info);
            
            // Each matrix is built from four rows that are the same list object, giving a 4x4
            // value with identical rows; for example, every row of MATRIX_INT reads -2, -1, 1, 2.
            List<Int64> intcol = new List<Int64> { -2, -1, 1, 2 };
            IMatrixValue mValIntValue = new IntMatrixValue(new List<IList<Int64>> { intcol, intcol, intcol, intcol });
            info = new ECUCPortVariableInfo("MATRIX_INT", mValIntValue, true, true);
            testbenchVariables.Add(info.Name, info);
            List<string> strcol = new List<string> { "a", "b", "c", "d" };
            IStringMatrixValue mValStrValue = new StringMatrixValue(new List<IList<string>> { strcol, strcol, strcol, strcol });
            info = new ECUCPortVariableInfo("MATRIX_STRING", mValStrValue, true, true);
            testbenchVariables.Add(info.Name, info);
            List<double> floatcol = new List<double> { 0.1, 1.1, 2.1, 3.1 };
            IFloatMatrixValue mValFloatValue = new FloatMatrixValue(new List<IList<double>> { floatcol, floatcol, floatcol, floatcol });
            info = new ECUCPortVariableInfo("MATRIX_FLOAT", mValFloatValue, true, true);
            testbenchVariables.Add(info.Name, info);
            List<bool> boolcol = new List<bool> { true, false, true, false };
            IBooleanMatrixValue mValBoolValue = new BooleanMatrixValue(new List<IList<bool>> { boolcol, boolcol, boolcol, boolcol });
            info = new ECUCPortVariableInfo("MATRIX_BOOLEAN", mValBoolValue, true, true);
            testbenchVariables.Add(info.Name, info);
            List<ulong> uintcol = new List<ulong> { 0, 1, 2, 3 };
            IUintMatrixValue mValUintValue = new UintMatrixValue(new List<IList<ulong>> { uintcol, uintcol, uintcol, uintcol });
            info = new ECUCPortVariableInfo("MATRIX_UINT", mValUintValue, true, true);
            testbenchVariables.Add(info.Name, info);

            IIntVectorValue vIntValue = new IntVectorValue(new List<Int64> { -2, -1, 1, 2, 3 });
            info = new ECUCPortVariableInfo("VECTOR_INT", vIntValue, true, true);
            testbenchVariables.Add(info.Name, info);
            IUintVectorValue vUintValue = new UintVectorValue(new List<ulong> { 0, 1, 2, 3 });
            info = new ECUCPortVariableInfo("VECTOR_UINT", vUintValue, true, true);
            testbenchVariables.Add(info.Name, info);
            IBooleanVectorValue vBoolValue = new BooleanVectorValue(new List<bool> { true, false, true, false });
            info = new ECUCPortVariableInfo("VECTOR_BOOLEAN", vBoolValue, true, true);
            testbenchVariables.Add(info.Name, info);
            IFloatVectorValue vFloatValue = new FloatVectorValue(new List<double> { 0.1, 1.1, 2.1, 3.1 });
            info = new ECUCPortVariableInfo("VECTOR_FLOAT", vFloatValue, true, true);
            testbenchVariables.Add(info.Name, info);
            IStringVectorValue vStrValue = new StringVectorValue(new List<string> { "a", "b", "c", "d" });
            info = new ECUCPortVariableInfo("VECTOR_STRING", vStrValue, true, true);
            testbenchVariables.Add(info.Name, info);

            // The curve pairs sixteen x points, 0 to 15, with sixteen distribution values, 0 to
            // 15, held in two separate vector objects.
            UintVectorValue xValue = new UintVectorValue(new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });
            IVectorValue distribValue = new UintVectorValue(new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });
            ICurveValue curveValue = new CurveValue(xValue, distribValue);
            info = new ECUCPortVariableInfo("CURVE", curveValue, true, true);
            testbenchVariables.Add(info.Name, info);

            // The map has sixteen x points and three y points, so the distribution has three rows
            // of sixteen entries: one row per y point and one entry per x point.
            xValue = new UintVectorValue(new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });
            IVectorValue yValue = new UintVectorValue(new List<ulong> { 0, 1, 2});
            IMatrixValue distributionValue = new UintMatrixValue(new List<IList<ulong>> { new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, new List<ulong> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 } });
            IMapValue mapValue = new MapValue(xValue, yValue, distributionValue);
            info = new ECUCPortVariableInfo("MAP", mapValue, true, true);
            testbenchVariables.Add(info.Name, info);
        }

        /// <summary>
        /// Checks if the current port state is within the provided list of valid states.
        /// </summary>
        /// <param name="validStates">List of valid states</param>
        protected void CheckState(params ECUCPortState[] validStates)
        {
            // Example: Read2 allows CONFIGURED and ONLINECAL, so calling it on a freshly
            // constructed port, which is still INITIALISED, throws here.
            if (!validStates.Contains(State))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
            }
        }

        #region IPort

        /// <inheritdoc />
        public void Configure(IECUCPortConfig config)
        {
            CheckState(ECUCPortState.INITIALISED);
            // Because this is only allowed from INITIALISED, clearing and then rebuilding resets
            // every variable to its default and discards values written before Disconnect.
            testbenchVariables.Clear();
            InitVariables();
            // The config and state are set only after InitVariables returns, so if an override
            // throws, the port stays INITIALISED and Configure can be called again.
            Configuration = config;
            State = ECUCPortState.CONFIGURED;
        }

        /// <inheritdoc />
        public void Disconnect()
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            // Only the state changes; the variable table and Configuration keep their contents
            // until the next Configure.
            State = ECUCPortState.INITIALISED;
        }

        /// <inheritdoc />
        public ISignalGenerator CreateSignalGenerator()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IVariableIO
        /// <inheritdoc />
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public virtual DataType GetDataType(string variableName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public virtual bool IsReadable(string variableName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public virtual bool IsWriteable(string variableName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public virtual IBaseValue Read(string variableName)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public virtual IBaseValue Read2(IVariableRef variableRef)
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            // Only the variable name of the reference is used; an unknown name makes the
            // dictionary indexer throw KeyNotFoundException rather than an XIL error.
            return testbenchVariables[variableRef.VariableName].Data;
        }

        /// <inheritdoc />
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public virtual void Write(string variableName, IBaseValue value)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public virtual void Write2(IVariableRef variableRef, IBaseValue value)
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            // Fetching the entry first makes an unknown name throw, so Write2 never adds
            // variables; the new value is stored without comparing its type with the old one.
            ECUCPortVariableInfo info = testbenchVariables[variableRef.VariableName];
            info.Data = value;
            // Stores the updated entry under the same key, so later Read2 and GetVariableInfo
            // calls see the new value.
            testbenchVariables[variableRef.VariableName] = info;
        }
        #endregion

        /// <inheritdoc />
        IVariableInfo Common.Capturing.ICapturablePort.GetVariableInfo(string variableName)
        {
            // Forwards to the public virtual overload, so a subclass override also applies on the
            // capturing path.
            return GetVariableInfo(variableName);
        }

        /// <inheritdoc />
        public virtual IECUCPortVariableInfo GetVariableInfo(string variableName)
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            // Returns the stored entry, including the latest value written by Write2; unknown
            // names throw KeyNotFoundException.
            return testbenchVariables[variableName];
        }
        #region IOnlineCalibration
        /// <inheritdoc />
        public void SwitchToRefPage()
        {
            // Only the state is validated, and nothing else changes.
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
        }

        /// <inheritdoc />
        public void SwitchToWorkPage()
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
        }

        /// <inheritdoc />
        public virtual void StartOnlineCalibration(LoadingType LoadingType)
        {
            // Online calibration can only start from CONFIGURED, so a second start throws; the
            // loading type does not affect the transition.
            CheckState(ECUCPortState.CONFIGURED);
            State = ECUCPortState.ONLINECAL;
        }

        /// <inheritdoc />
        public void StopOnlineCalibration()
        {
            // Only valid in ONLINECAL; returns the port to CONFIGURED and leaves its variables
            // unchanged.
            CheckState(ECUCPortState.ONLINECAL);
            State = ECUCPortState.CONFIGURED;
        }

        /// <inheritdoc />
        public UInt64 CalculateRefPageCRC()
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            return 5;
        }

        /// <inheritdoc />
        public ulong CalculateWorkPageCRC()
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            return 5;
        }

        /// <inheritdoc />
        public UInt64 NumberOfPages()
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            return 5;
        }
        #endregion

        /// <inheritdoc />
        public IList<string> CheckVariableNames(IList<string> variableNames)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public IList<IVariableRef> CheckVariableRefs(IList<IVariableRef> variableRefs)
        {
            CheckState(ECUCPortState.CONFIGURED, ECUCPortState.ONLINECAL);
            throw new NotImplementedException();
        }

        public virtual IList<string> GetCustomMethods()
        {
            // The single name returned matches the CEcho method of this class.
            return new string[] { "CEcho" };
        }

        /// <summary>
        /// Custom echo function
        /// </summary>
        /// <param name="message">Message to be echoed</param>
        /// <returns>Message given as parameter</returns>
        [Description("Writes a message to the log and returns it.")]
        public string CEcho([Description("Message to be echoed.")] string message)
        {
            // The message is written to the trace listeners as an information entry and then
            // returned unchanged.
            Trace.TraceInformation("ECU-C port: {0}", message);
            return message;
        }
    }
}

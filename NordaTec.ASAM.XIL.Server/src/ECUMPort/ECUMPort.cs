/*
 * Simulates an ECU measurement port over a fixed in-memory set of variables, driven by a state
 * machine held in State. A port starts in Created. Configure fills the variable table through
 * InitVariables and moves to ReadyForMeasurement, and StartMeasurement and StopMeasurement then
 * switch between ReadyForMeasurement and MeasurementRunning. State-dependent members go through
 * CheckState, which throws the XIL invalid-state error when State is outside the allowed set.
 * Reads return the stored value objects, and the measuring-variable map is validated against the
 * same table before it is stored. GetCustomMethods advertises MEcho, which logs a message and
 * echoes it back.
 */
namespace NordaTec.ASAM.XIL.Server.ECUMPort
{
    #region using

    using NordaTec.ASAM.XIL.Server.Common.Capturing;
    using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
    using NordaTec.ASAM.XIL.Server.Common.VariableRef;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Capturing;
    using global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
    using global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum;
    using global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
    using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
    using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
    using global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
    using global::ASAM.XIL.Interfaces.Testbench.ECUMPort;
    using global::ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum;
    using global::ASAM.XIL.Implementation.Testbench.Common.Error;
    using global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer;

    #endregion

    public class ECUMPort : IECUMPort, ICapturablePort
    {
        #region Fields
        
        /// <summary>
        /// Variable table keyed by variable name; it is empty until Configure runs InitVariables,
        /// and every name lookup, name listing and measuring-variable check in this class uses it.
        /// </summary>
        protected readonly Dictionary<string, IECUMPortVariableInfo> testbenchVariables = new Dictionary<string, IECUMPortVariableInfo>();
        private readonly double simulationTime;
        private readonly Dictionary<string, Capture> captures = new Dictionary<string, Capture>
            {
            };
        /// <summary>
        /// Fixed task list reported by TaskInfos; 1.0 / 10 gives a period of 0.1 and 1.0 / 20 gives
        /// 0.05.
        /// </summary>
        private readonly List<ITaskInfo> taskInfos = new List<ITaskInfo>
            {
                new TaskInfo { Name = "Task_100ms", Period = 1.0 / 10, Type = TaskType.Cyclic },
                new TaskInfo { Name = "Task_50ms", Period = 1.0 / 20, Type = TaskType.Acyclic }
            };
        
        /// <summary>
        /// Map from task name to variable references, set through MeasuringVariables2; it starts
        /// empty and the setter replaces it wholesale rather than merging.
        /// </summary>
        protected IDictionary<string, IList<IVariableRef>> measuringVariables = new Dictionary<string, IList<IVariableRef>>();
        
        #endregion

        #region Construction

        /// <summary>
        /// New ports start in Created, so Configure and then StartMeasurement must run before Read
        /// can succeed.
        /// </summary>
        public ECUMPort(string name)
        {
            this.Name = name;
            this.State = ECUMPortState.Created;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Dispose(true) routes cleanup through the virtual overload, and GC.SuppressFinalize skips
        /// finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty hook; subclasses override it to release their own resources, with disposing true
        /// when it is called from Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }
        #endregion

        #region Properties

        public IECUMPortConfig Configuration { get; private set; }

        // ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPort
        public double DAQClock
        {
            get
            {
                return this.simulationTime;
            }
        }

        public virtual IDictionary<string, IList<IVariableRef>> MeasuringVariables2
        {
            get
            {
                // Allowed only when State is the enum's zero value or MeasurementRunning; any
                // other state throws the invalid-state error.
                this.CheckState(default(ECUMPortState), ECUMPortState.MeasurementRunning);
                return this.measuringVariables;
            }

            set
            {
                // Setting is accepted only in the enum's zero-value state, not while measuring.
                this.CheckState(default(ECUMPortState));

                // Flattens the reference lists of all tasks and picks the first reference whose
                // name is missing from testbenchVariables; for example, {"T1": [INT, FOO]} stops
                // at FOO and throws an error naming it, while an empty map passes. A null map
                // makes SelectMany throw ArgumentNullException.
                var vref = value.SelectMany(i => i.Value).FirstOrDefault(i => !testbenchVariables.ContainsKey(i.VariableName));
                if (vref != null)
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_VARIABLE_NOT_FOUND(vref.VariableName);

                // The caller's dictionary reference is stored as is, so later changes the caller
                // makes to it show through the getter.
                this.measuringVariables = value;
            }
        }

        public string Name { get; private set; }

        public ECUMPortState State { get; private set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public IList<string> TaskNames 
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IList<ITaskInfo> TaskInfos
        {
            get
            {
                // Returns the field's list instance itself, so changes made through the returned
                // list alter the port's task list.
                return this.taskInfos;
            }
        }

        public virtual IList<string> VariableNames
        {
            get
            {
                this.CheckState(default(ECUMPortState), ECUMPortState.MeasurementRunning);
                // ToList copies the keys, so each call gets a new list the caller can change
                // without touching the table; before Configure the list is empty.
                return this.testbenchVariables.Keys.ToList();
            }
        }

        public IECUMPortConfig LoadConfiguration(String filepath)
        {
            // Builds a config holding the path as A2LFile without opening or checking the file and
            // without touching State; the result can be passed to Configure.
            return new ECUMPortConfig() { A2LFile = filepath };
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds 15 sample variables (five scalars, five 4x4 matrices and five vectors), all
        /// readable and writeable. Dictionary.Add throws ArgumentException on a repeated name, so
        /// this may run only once per instance; Configure ensures that by allowing only the Created
        /// state, which it then leaves.
        /// </summary>
        protected virtual void InitVariables()
        {
            IECUMPortVariableInfo variable = new ECUMPortVariableInfo("INT", new IntValue(-1), true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            variable = new ECUMPortVariableInfo("BOOLEAN", new BooleanValue(false), true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            variable = new ECUMPortVariableInfo("FLOAT", new FloatValue(0.1), true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            variable = new ECUMPortVariableInfo("STRING", new StringValue("abc"), true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            variable = new ECUMPortVariableInfo("UINT", new UintValue(1), true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            List<long> intVector = new List<long>() { -2, -1, 1, 2 };
            // The same row list is passed four times, giving a 4x4 matrix whose four rows are one
            // list object.
            IMatrixValue intMatrixValue = new IntMatrixValue(new List<IList<long>>() { intVector, intVector, intVector, intVector });
            variable = new ECUMPortVariableInfo("MATRIX_INT", intMatrixValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            List<string> stringVector = new List<string>() { "a", "b", "c", "d" };
            IStringMatrixValue stringMatrixValue = new StringMatrixValue(new List<IList<string>>() { stringVector, stringVector, stringVector, stringVector });
            variable = new ECUMPortVariableInfo("MATRIX_STRING", stringMatrixValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            List<double> floatVector = new List<double>() { 0.1, 1.1, 2.1, 3.1 };
            IFloatMatrixValue floatMatrixValue = new FloatMatrixValue(new List<IList<double>>() { floatVector, floatVector, floatVector, floatVector });
            variable = new ECUMPortVariableInfo("MATRIX_FLOAT", floatMatrixValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            List<bool> boolVector = new List<bool>() { true, false, true, false };
            IBooleanMatrixValue boolMatrixValue = new BooleanMatrixValue(new List<IList<bool>>() { boolVector, boolVector, boolVector, boolVector });
            variable = new ECUMPortVariableInfo("MATRIX_BOOLEAN", boolMatrixValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            List<ulong> uintVector = new List<ulong>() { 0, 1, 2, 3 };
            IUintMatrixValue uintMatrixValue = new UintMatrixValue(new List<IList<ulong>>() { uintVector, uintVector, uintVector, uintVector });
            variable = new ECUMPortVariableInfo("MATRIX_UINT", uintMatrixValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            // Unlike the other vectors, this one has five elements.
            IIntVectorValue intVectorValue = new IntVectorValue(new List<long>() { -2, -1, 1, 2, 3 });
            variable = new ECUMPortVariableInfo("VECTOR_INT", intVectorValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            IUintVectorValue uintVectorValue = new UintVectorValue(new List<ulong>() { 0, 1, 2, 3 });
            variable = new ECUMPortVariableInfo("VECTOR_UINT", uintVectorValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            IBooleanVectorValue boolVectorValue = new BooleanVectorValue(new List<bool>() { true, false, true, false });
            variable = new ECUMPortVariableInfo("VECTOR_BOOLEAN", boolVectorValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            IFloatVectorValue floatVectorValue = new FloatVectorValue(new List<double>() { 0.1, 1.1, 2.1, 3.1 });
            variable = new ECUMPortVariableInfo("VECTOR_FLOAT", floatVectorValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);

            IStringVectorValue stringVectorValue = new StringVectorValue(new List<string>() { "a", "b", "c", "d" });
            variable = new ECUMPortVariableInfo("VECTOR_STRING", stringVectorValue, true, true);
            this.testbenchVariables.Add(variable.Name, variable);
        }

        /// <summary>
        /// Throws unless State is one of the listed states; called with no arguments it always
        /// throws.
        /// </summary>
        protected void CheckState(params ECUMPortState[] validStates)
        {
            if (!validStates.Contains(this.State))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
            }
        }
        #endregion

        public void Configure(IECUMPortConfig config)
        {
            // The state check comes first, so a second Configure throws before InitVariables could
            // hit duplicate keys; if InitVariables throws, State stays Created.
            CheckState(ECUMPortState.Created);
            InitVariables();
            // The config is stored without a null check or validation.
            this.Configuration = config;
            this.State = ECUMPortState.ReadyForMeasurement;
        }

        public ICapture CreateCapture(string taskName)
        {
            throw new NotImplementedException();
        }

        #region signal generator

        public ISignalGenerator CreateSignalGenerator()
        {
            throw new NotImplementedException();
        }
        #endregion

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public virtual DataType GetDataType(string variableName)
        {
            throw new NotImplementedException();
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public virtual bool IsReadable(string variableName)
        {
            throw new NotImplementedException();
        }

        public virtual IBaseValue Read(string variableName)
        {
            // Wraps the plain name in a GenericVariableRef so name-based and reference-based reads
            // share one path and one state check.
            return Read2(new GenericVariableRef(variableName));
        }

        public virtual IBaseValue Read2(IVariableRef variableRef)
        {
            this.CheckState(ECUMPortState.MeasurementRunning);

            // An unknown name makes the dictionary indexer throw KeyNotFoundException rather than
            // an XIL error, and the cast requires every table entry to be a VariableInfo.
            VariableInfo variable = (VariableInfo)this.testbenchVariables[variableRef.VariableName];
            // Returns the stored value object itself, not a fresh container.
            return variable.Data;
        }

        IVariableInfo ICapturablePort.GetVariableInfo(string variableName)
        {
            // Forwards to the public overload so the capture interface gets the same state check
            // and lookup.
            return this.GetVariableInfo(variableName);
        }

        public virtual IECUMPortVariableInfo GetVariableInfo(string variableName)
        {
            this.CheckState(default(ECUMPortState), ECUMPortState.MeasurementRunning);
            // An unknown name throws KeyNotFoundException from the indexer.
            return this.testbenchVariables[variableName];
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public virtual IDictionary<string, IList<string>> GetMeasuringVariables()
        {
            throw new NotImplementedException();
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public virtual void SetMeasuringVariables(IDictionary<string, IList<string>> variables)
        {
            throw new NotImplementedException();
        }

        public virtual void StartMeasurement()
        {
            // Only ReadyForMeasurement may start, so starting twice or before Configure throws the
            // invalid-state error.
            this.CheckState(ECUMPortState.ReadyForMeasurement);
            this.State = ECUMPortState.MeasurementRunning;
        }

        public virtual void StopMeasurement()
        {
            // Stopping returns to ReadyForMeasurement, from which StartMeasurement can run again;
            // nothing here moves State back to Created.
            this.CheckState(ECUMPortState.MeasurementRunning);
            this.State = ECUMPortState.ReadyForMeasurement;
        }

        public void Disconnect()
        {
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public IList<string> CheckVariableNames(IList<string> variableNames)
        {
            throw new NotImplementedException();
        }

        public IList<IVariableRef> CheckVariableRefs(IList<IVariableRef> variableRefs)
        {
            this.CheckState(default(ECUMPortState), ECUMPortState.MeasurementRunning);
            throw new NotImplementedException();
        }

        #region Custom 

        public IList<string> GetCustomMethods()
        {
            // Lists the single custom method, whose name matches MEcho below; a string array is
            // fixed size, so Add or Remove on the result throws NotSupportedException.
            return new string[] { "MEcho" };
        }
        #endregion

        /// <summary>
        /// Writes a message to the log and returns it.
        /// </summary>
        /// <param name="message">Message to be echoed.</param>
        [Description("Writes a message to the log and returns it.")]
        public string MEcho([Description("Message to be echoed.")]string message)
        {
            // Trace.TraceInformation sends the message with an ECU-M prefix to the configured
            // trace listeners, and the input is then returned unchanged.
            Trace.TraceInformation("ECU-M port: {0}", message);
            return message;
        }
    }
}

/*
 * Runs a signal generator through the script states. Descriptions and variable assignments are
 * configured first; LoadToTarget then has the data loader manager convert them into transfer
 * arguments and blocks until every segment's pre-transfer has reported. Start begins play, and
 * Stop halts every transfer. Two busy lists of transfer indexes are shared with the EndPreTransfer
 * and EndPlay handlers, which remove indexes as events arrive and move the state to FINISHED or
 * STOPPED. Calls must follow the order configure, LoadToTarget, Start, Stop, each guarded by
 * CheckState.
 */
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.DataLoader.Components.DataLoaderComponent;
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    public class SignalGenerator : global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGenerator, global::ASAM.XIL.Interfaces.Testbench.Common.Script.IScript, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one log, and each three-argument constructor replaces
        /// it for all generators.
        /// </summary>
        internal static TorveVia.Interface.Common.ILog m_log;

        #region FIELD

        private NordaTec.ASAM.XIL.Server.MAPort.MAPort m_maPort;
        private DataLoaderManager m_dataLoaderManager;
        /// <summary>
        /// Transfer indexes whose pre-transfer has not yet reported; StartTransfer fills it and
        /// polls its count, and the EndPreTransfer handler drains it.
        /// </summary>
        private List<int> m_busyTransferList;
        /// <summary>
        /// Set by the EndPreTransfer handler on a negative error number, and reset to null at the
        /// start of each transfer.
        /// </summary>
        private string m_transferError;
        /// <summary>
        /// Holds every segment's transfer index from StartPlay, with one removed per EndPlay event;
        /// an empty list means play has ended.
        /// </summary>
        private List<int> m_busyPlayList;
        /// <summary>
        /// Per signal description, the transfer arguments the manager produced in LoadToTarget;
        /// TransferList flattens them.
        /// </summary>
        private Dictionary<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISegmentSignalDescription, List<StartTransferArg2>> m_transferDict;
        /// <summary>
        /// The two event handlers use separate locks, so a pre-transfer event and a play event do
        /// not wait on each other.
        /// </summary>
        private object m_lockEndPlayEvent;
        private object m_lockEndPreTransfer;
        /// <summary>
        /// Maps each variable reference to its alias string, and is the shared backing store of
        /// both assignment properties.
        /// </summary>
        private IDictionary<global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string> _assignments;
        private double _elapsedTime;
        private global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet _signalDescriptionSet;
        private IList<global::ASAM.XIL.Interfaces.Testbench.Common.Script.IScriptParameterInfo> _parameterInfos;
        private global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState _state;
        private global::ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo _stopInfo;

        #endregion

        #region Public Constructor

        public SignalGenerator()
        {
            // Goes through the Assignments2 setter, so construction itself passes through
            // CheckState and only succeeds when the initial state value satisfies the
            // CONFIGURATION check.
            Assignments2 = new Dictionary<global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string>();
            AliasDefinitions = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
            CustomProperties = new Dictionary<string, string>();

            m_busyTransferList = new List<int>();
            m_busyPlayList = new List<int>();
            m_transferDict = new Dictionary<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISegmentSignalDescription, List<StartTransferArg2>>();
            m_lockEndPlayEvent = new object();
            m_lockEndPreTransfer = new object();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the collections and locks exist before
        /// the port, manager and shared log are set.
        /// </summary>
        public SignalGenerator(ILog log, MAPort.MAPort maPort, DataLoaderManager dataLoaderManager) : this()
        {
            m_log = log;
            m_maPort = maPort;
            m_dataLoaderManager = dataLoaderManager;
        }

        #endregion

        #region Public Property
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public IDictionary<string, string> Assignments
        {
            get
            {
                // With no assignments, an empty dictionary is returned instead of null.
                if (_assignments == null)
                {
                    return new Dictionary<string, string>();
                }
                // Inverts the map into alias to variable name; a reference named X assigned "a"
                // comes back as "a" to "X". Two references sharing one alias make ToDictionary
                // throw.
                return _assignments.ToDictionary(
                     (pair) => pair.Value,
                     (pair) => pair.Key.VariableName);
            }
            set
            {
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);

                // Null clears the assignments, so Assignments2 also returns null afterwards.
                if (value == null)
                {
                    _assignments = null;
                    return;
                }

                Dictionary<global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string> dictionary =
                    new Dictionary<global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string>();

                // Each key is the alias and each value the variable name; the name becomes a
                // generic reference with UNKNOWN representation.
                foreach (KeyValuePair<string, string> p in value)
                {
                    VariableRef.GenericVariableRef v = new VariableRef.GenericVariableRef(p.Value, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum.ValueRepresentation.UNKNOWN);
                    dictionary[v] = p.Key;
                }

                // Replaces the whole map, so earlier entries are dropped rather than merged.
                _assignments = dictionary;
            }
        }

        public IDictionary<global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef, string> Assignments2
        {
            get
            {
                // Returns the stored dictionary itself, so changes made through it bypass the
                // setter's CONFIGURATION check.
                return this._assignments;
            }
            set
            {
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);
                this._assignments = value;
            }
        }

        public IDictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> AliasDefinitions
        {
            get;set;
        }

        public IDictionary<string, string> CustomProperties
        {
            get;set;
        }


        public double ElapsedTime
        {
            get
            {
                return _elapsedTime;
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet SignalDescriptionSet
        {
            get { return _signalDescriptionSet; }
            set
            {
                // Readers called from Load set the description set through here, so a file cannot
                // be loaded once the state has left CONFIGURATION.
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);
                _signalDescriptionSet = value;
            }
        }
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.Enum.SignalGeneratorState State
        {
            // Converted by the enum's underlying numeric value, so the result reads correctly only
            // where the members of the two enums line up.
            get { return (global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.Enum.SignalGeneratorState)_state; }
        }

        public IList<global::ASAM.XIL.Interfaces.Testbench.Common.Script.IScriptParameterInfo> ParameterInfos
        {
            get
            {
                return _parameterInfos;
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState ScriptState
        {
            get
            {
                return _state;
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo StopInfo
        {
            // Only readable after Stop or a play error; in any other state CheckState throws an
            // invalid-state error.
            get
            {
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.STOPPED);
                return _stopInfo;
            }
        }

        /// <summary>
        /// Builds a new flat list from all per-description lists on every read; a null dictionary
        /// gives an empty list.
        /// </summary>
        internal List<StartTransferArg2> TransferList
        {
            get
            {
                if (m_transferDict == null)
                {
                    return new List<StartTransferArg2>();
                }
                else
                {
                    List<StartTransferArg2> re = new List<StartTransferArg2>();
                    
                    foreach (List<StartTransferArg2> o in m_transferDict.Values)
                    {
                        re.AddRange(o);
                    }

                    return re;
                }
            }


        }
        #endregion

        #region Public Method

        public global::ASAM.XIL.Interfaces.Testbench.Common.Error.IErrorInfo CheckConsistency()
        {
            try
            {
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);
                throw new NotImplementedException("Not Implemented");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IBaseValue GetParameterValue(string Name)
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.GetParameterValue");
                throw new NotImplementedException("Not Implemented");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void Load(global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.ISignalGeneratorReader reader)
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.Load");
                // The reader must derive from SignalGeneratorReader or the cast that follows
                // fails; the reader then writes its result back into this generator, for example
                // through the SignalDescriptionSet setter.
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);

                ((SignalGeneratorReader)reader).Load(this);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void LoadToTarget()
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.LoadToTarget");
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.CONFIGURATION);

                // Handlers are attached before the transfer starts so that no end-of-transfer
                // event is missed; they are added again on every call and detached only in
                // Dispose.
                m_dataLoaderManager.EndPlay += M_dataLoaderComponent_EndPlay;
                m_dataLoaderManager.EndPreTransfer += M_dataLoaderComponent_EndPreTransfer;

                // The converted arguments replace any from an earlier load, and TransferList reads
                // them back flattened for the blocking transfer.
                m_transferDict = m_dataLoaderManager.ConvertToStartTransferArgs2(SignalDescriptionSet, Assignments2);
                StartTransfer(TransferList);

                // Reached only after every index has reported without error; a failed transfer
                // throws first and leaves the state unchanged.
                _state = global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.READY;
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void Pause()
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.Pause");
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.RUNNING);
                throw new NotImplementedException("Not Implemented");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void Save(global::ASAM.XIL.Interfaces.Testbench.Common.Script.ISignalGeneratorWriter writer)
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.Save");
                throw new NotImplementedException("Not Implemented");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void Start()
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.Start");
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.READY);
                // RUNNING before the loader starts, so the end-play event of the last segment can
                // switch it to FINISHED.
                _state = global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.RUNNING;
                // Starts only the first segment of each transfer argument; see StartPlay.
                StartPlay();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw;
            }
        }

        public void Stop()
        {
            try
            {
                m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.Stop");
                CheckState(global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.RUNNING, global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.PAUSED);
                // STOPPED is set before the transfers are halted, so an EndPlay event arriving in
                // the meantime cannot switch the state to FINISHED.
                _state = global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.STOPPED;

                List<int> transferIndexList = new List<int>();

                // Gathers the transfer index of every segment in every argument; for example,
                // arguments with 3 and 2 segments give 5 indexes.
                foreach (StartTransferArg2 args in TransferList)
                {
                    var transferIndexes = args.SegmentList.Select(x => x.TransferIndex);
                    transferIndexList.AddRange(transferIndexes);
                }

                foreach (int transferIndex in transferIndexList)
                {
                    m_dataLoaderManager.StopTransfer(transferIndex);

                    // Clearing the busy lists makes both handlers ignore any later event for these
                    // indexes; after the first pass both lists are already empty.
                    m_busyTransferList.Clear();
                    m_busyPlayList.Clear();
                    m_dataLoaderManager.RemoveBusyTransferIndex(transferIndex);
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                // Every failure, including a failed state check, is rethrown as a stop-failed
                // error carrying the original message.
                throw TestbenchPortExceptionFactory.Create_eCOMMON_STOP_FAILED(ex.Message);
            }

        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState WaitForState(IList<global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState> states, double timeout)
        {
            try
            {
                throw new NotImplementedException("Not Implemented");
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, ex.ToString());
                throw TestbenchPortExceptionFactory.Create_eCOMMON_STOP_FAILED(ex.Message);
            }
        }
        #endregion

        #region Private Method

        private void CheckState(params global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState[] validStates)
        {
            // Passes when the current state is any one of those listed; an empty list always
            // throws.
            if (!validStates.Contains(ScriptState))
            {
                // The message names the state through the deprecated State conversion.
                string message = "It is invalid operation in this state: " + State.ToString();
                m_log?.LogMessage(LogLevel.Warn, message);
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
            }
        }

        private void StartTransfer(List<StartTransferArg2> args)
        {
            m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.StartTransfer");

            foreach (var x in args)
            {
                foreach (var y in x.SegmentList)
                {
                    // Indexes are registered before the manager starts, so an event arriving
                    // during StartTransfer already finds its index; an index listed twice needs
                    // two events to clear.
                    m_busyTransferList.Add(y.TransferIndex);
                }
            }

            // Cleared first so that an error from an earlier load is not reported again.
            m_transferError = null;
            m_dataLoaderManager.StartTransfer(args);

            // Polls every 100 ms with no timeout; a transfer index that never reports keeps this
            // waiting forever. An error code reported by the handler is thrown once all indexes report.
            while (m_busyTransferList.Count > 0)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (m_transferError != null)
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_LOADTOTARGET_FAILED(m_transferError);
            }

        }

        private void StartPlay()
        {
            m_log?.LogMessage(LogLevel.Method, "Call SignalGenerator.StartPlay");
            var validIndexList = new List<SegmentInfo>();
            var firstSegmentList = new List<SegmentInfo>();


            foreach (var x in TransferList)
            {
                // Only the first segment of each argument is handed to the manager to start; the
                // remaining segments are still waited for through EndPlay.
                var firstSegment = x.SegmentList.FirstOrDefault();

                validIndexList.AddRange(x.SegmentList);
                firstSegmentList.Add(firstSegment);
            }

            // For two arguments with 3 and 2 segments, this gives 5 indexes to wait for and 2
            // indexes to start.
            var transferIndexList2 = validIndexList.Select(x => x.TransferIndex).ToList();
            var firstTransferIndexList = firstSegmentList.Select(x => x.TransferIndex).ToList();

            foreach (int transferIndex in transferIndexList2)
            {
                // Busy entries are added before play starts so that early EndPlay events are
                // matched.
                m_busyPlayList.Add(transferIndex);
            }

            m_dataLoaderManager.StartPlay(firstTransferIndexList);

        }

        private void M_dataLoaderComponent_EndPlay(object sender, EndPlayEventArgs e)
        {
            // The lock keeps concurrent play events from updating the busy list and the state at
            // the same time.
            lock (m_lockEndPlayEvent)
            {
                m_log?.LogMessage(LogLevel.Method, string.Format("SignalGenerator.EndPlay Index:{0} ErrorNum:{1}", e.TransferIndex, e.ErrNum));

                // Indexes not started by this generator, or already cleared by Stop, are ignored.
                if (!m_busyPlayList.Contains(e.TransferIndex))
                {
                    return;
                }

                // A negative error number stops the generator, and StopInfo carries the error; a
                // later end-play event then cannot switch it to FINISHED.
                if (e.ErrNum < 0)
                {
                    m_log?.LogMessage(LogLevel.Error, "Play Error Code:" + e.ErrNum.ToString());
                    _stopInfo = TestbenchPortExceptionFactory.Create_eCOMMON_START_FAILED("Play Error Code:" + e.ErrNum.ToString());
                    _state = global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.STOPPED;
                }
                m_busyPlayList.Remove(e.TransferIndex);

                // The last index to report ends play; only a generator still RUNNING becomes
                // FINISHED, so a STOPPED state from an error or from Stop stays.
                if (m_busyPlayList.Count == 0)
                {
                    if (_state == global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.RUNNING)
                    {
                        _state = global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptState.FINISHED;
                    }
                }
            }
        }

        private void M_dataLoaderComponent_EndPreTransfer(object sender, EndPreTransferEventArgs e)
        {
            lock (m_lockEndPreTransfer)
            {
                // Ignores indexes not registered by StartTransfer, including repeats after an
                // index has already been removed.
                if (!m_busyTransferList.Contains(e.TransferIndex))
                {
                    return;
                }

                m_log?.LogMessage(LogLevel.Method, string.Format("SignalGenerator.EndPreTransfer Index:{0} ErrorNum:{1}", e.TransferIndex, e.ErrNum));

                // On a negative error the error is recorded and the index is released, so
                // StartTransfer stops polling and reports it.
                if (e.ErrNum < 0)
                {
                    m_log?.LogMessage(LogLevel.Error, "Transfer Error Code:" + e.ErrNum.ToString());
                    m_transferError = "Transfer Error Code:" + e.ErrNum.ToString();
                    m_busyTransferList.Remove(e.TransferIndex);
                    // The exception goes back to the code that raised the event, not to
                    // StartTransfer, which reports the stored error instead.
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_LOADTOTARGET_FAILED("Transfer Error Code:" + e.ErrNum.ToString());
                }
                // A successful report releases the index; once all indexes are released,
                // StartTransfer stops waiting.
                m_busyTransferList.Remove(e.TransferIndex);
            }
        }

        #endregion

        #region IDsiposable
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Only detaches the event handlers; the manager itself is not disposed because this class
        /// does not own it. A generator made without a manager has none to detach.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second call finds the flag already set and does nothing.
            if (!disposedValue)
            {
                if (disposing && m_dataLoaderManager != null)
                {
                    // Each statement removes one subscription, so handlers added by several
                    // LoadToTarget calls leave the extra subscriptions attached.
                    m_dataLoaderManager.EndPlay -= M_dataLoaderComponent_EndPlay;
                    m_dataLoaderManager.EndPreTransfer -= M_dataLoaderComponent_EndPreTransfer;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }


        #endregion
    }
}

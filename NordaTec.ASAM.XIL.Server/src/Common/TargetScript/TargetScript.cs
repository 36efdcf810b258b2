using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.TargetScript;
using ASAM.XIL.Interfaces.Testbench.Common.Script;
using ASAM.XIL.Interfaces.Testbench.Common.Script.Enum;

using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;

using NordaTec.ASAM.XIL.Server.Common.Script;

namespace NordaTec.ASAM.XIL.Server.Common.TargetScript
{
    /// <summary>
    /// This class implements the ITargetScript interface.
    /// </summary>
    public class TargetScript : ITargetScript
    {
        /// <summary>
        /// The script stays empty until Load copies in the reader's code, and Dispose empties it
        /// again.
        /// </summary>
        private string scriptCode = string.Empty;

        /// <remarks>
        /// This is a static list.
        /// Through your platform specific interface you may request the current run time 
        /// flags required and then dynamically create the value list required.
        /// </remarks>
        private static readonly List<ScriptParameterInfo> parameterInfos = new List<ScriptParameterInfo>
        {
            new ScriptParameterInfo("load1", ScriptParameterType.Input, new BooleanValue(false)),
            new ScriptParameterInfo("load2", ScriptParameterType.Input, new IntValue(0)),
            new ScriptParameterInfo("start1",ScriptParameterType.InputOutput, new StringValue(string.Empty)),
            new ScriptParameterInfo("out_from_load2", ScriptParameterType.Output, new IntValue(0)),
            new ScriptParameterInfo("out", ScriptParameterType.Output, new FloatValue(0.0)),
        };

        /// <summary>
        /// These are the current values for the declared parameters. Each instance owns its own
        /// copy, while the parameter descriptions above are shared by all instances.
        /// </summary>
        private readonly Dictionary<string, IBaseValue> parameters
            = new Dictionary<string, IBaseValue>
            {
                { "load1", new BooleanValue(true) },
                { "load2", new IntValue(123) },
                { "start1", new StringValue("Hello XIL.") },
                { "out_from_load2", new IntValue(0) },
                { "out", new FloatValue(1.23) },
            };

        private int scriptRunDuration = 1000;

        private bool isDisposed;
        private ScriptState state;


        #region ITargetScript Members

        public IList<IScriptParameterInfo> ParameterInfos
        {
            // A new list is returned each time, so callers cannot change the shared static
            // descriptions.
            get { return parameterInfos.ToList<IScriptParameterInfo>(); }
        }

        public ScriptState ScriptState
        {
            get { return state; }
        }

        public IErrorInfo StopInfo
        {
            get
            {
                // Every read returns a fresh error info, so no stop reason is kept between reads.
                return new Error.ErrorInfo();
            }
        }
        #endregion


        public IBaseValue GetParameterValue(string name)
        {
            // Names match exactly and are case sensitive. An unknown name raises the standard
            // name-not-found error rather than returning null.
            if (!parameters.ContainsKey(name)) 
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NAME_NOT_FOUND(name);
            return parameters[name];
        }

        /// <summary>
        /// This method loads according to the type of reader the corresponding 
        /// data into the targetScript.
        /// </summary>
        /// <param name="reader">The reading instance.</param>
        public void Load(ITargetScriptFileReader reader)
        {
            // The state is checked before the reader, so a call in the wrong state reports an
            // invalid state even when the reader is null.
            CheckState(ScriptState.Loaded);

            if (reader == null) throw TestbenchPortExceptionFactory.Create_eCOMMON_ARGUMENT_NULL("reader");
            var scriptReader = reader as TargetScriptFileReader;
            // Only this server's reader type can supply the script code, so other implementations
            // of the interface fail with a load error.
            if (scriptReader == null) throw TestbenchPortExceptionFactory.Create_eCOMMON_LOAD_FAILED("reader is not of type TargetScriptFileReader");
            scriptCode = scriptReader.GetScriptCode();
        }

        /// <summary>
        /// This method performs the script build processing.
        /// </summary>
        public void LoadToTarget()
        {
            CheckState(ScriptState.Loaded);

            System.Console.WriteLine("Loading script code onto target...");
            // A successful load to the target moves the script from Loaded to Stopped.
            state = ScriptState.Stopped;
        }

        /// <summary>
        /// This method pauses the execution of this script.
        /// </summary>
        public void Pause()
        {
            CheckState(ScriptState.Running);

            System.Console.WriteLine("Pausing the script execution...");
            // The call blocks for twice the run duration, 2 seconds with the default of 1000 ms,
            // before it reports Paused.
            Thread.Sleep(2 * scriptRunDuration); // wait for a while before switching to Paused state
            state = ScriptState.Paused;
        }

        /// <summary>
        /// This method stops the execution of this script.
        /// </summary>
        public void Stop()
        {
            CheckState(ScriptState.Running, ScriptState.Paused);

            System.Console.WriteLine("Stopping the script execution...");
            // Stop passes through the Stopping state and then reports Stopped.
            state = ScriptState.Stopping;
            state = ScriptState.Stopped;
        }

        private ScriptState? CheckForStateIn(IList<ScriptState> states)
        {
            ScriptState actualState = state;
            return states.Contains(actualState) ? actualState : (ScriptState?)null;
        }

        public ScriptState WaitForState(IList<ScriptState> states, double timeout)
        {
            // Only zero, a positive number of seconds, or -1 for no limit is accepted. NaN fails
            // this test as well.
            if (!(timeout >= 0 || timeout == -1))
                throw TestbenchPortExceptionFactory.Create_eCOMMON_ARGUMENT_OUT_OF_RANGE("timeout", ">=0");

            System.Console.WriteLine("Waiting for the script execution to reach one of the states...");

            // The value -1 maps to the largest DateTime so that the deadline is never reached.
            DateTime stopTime = timeout == -1 ? DateTime.MaxValue : DateTime.Now + TimeSpan.FromSeconds(timeout);
            bool firstRound = true;
            // The first pass always runs, so a timeout of 0 still checks the state once before
            // timing out.
            while (DateTime.Now < stopTime || firstRound)
            {
                ScriptState? checkForStateIn = CheckForStateIn(states);
                if (checkForStateIn.HasValue)
                    return checkForStateIn.Value;

                // The state is polled every 50 ms, so a state change is seen up to 50 ms late.
                Thread.Sleep(50);

                firstRound = false;
            }

            throw TestbenchPortExceptionFactory.Create_eCOMMON_TIMEOUT_OCCURED();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls to Dispose have no effect.
            if (isDisposed) return;

            if (disposing)
            {
                scriptCode = string.Empty;
            }

            isDisposed = true;
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        #region Helpers
        /// <summary>
        /// This method checks if the current state is one of the valid ones.
        /// </summary>
        /// <param name="validStates">The list of possible valid states.</param>
        /// <exception cref="TestbenchAdapterException">Thrown when the current state isn't one of the valid states.</exception>
        private void CheckState(params ScriptState[] validStates)
        {
            if (!validStates.Contains(state))
            {
                var st = new StackTrace();
                // Frame 1 is the public method that called CheckState, so the log names the method
                // that was rejected.
                var methodName = st.GetFrame(1).GetMethod().Name; // 0 would be this CheckState() method itself

                string format = "Method \"{0}\" cannot be called in this state (current: {1}, valid: {2})";
                Trace.TraceError(format, methodName, state, string.Join(", ", validStates));

                // The details go only to the trace log. The exception the caller receives carries
                // no state information.
                throw TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE();
            }
        }

        private void ExecuteScript(object stateInfo)
        {
            // The output parameter mirrors the input load2 before the run. Both names then refer
            // to the same value object.
            parameters["out_from_load2"] = parameters["load2"];
            Thread.Sleep(scriptRunDuration); // execute the script
            // After one run duration the script reports Finished, unless it was stopped meanwhile.
            if (state != ScriptState.Stopped)
                state = ScriptState.Finished;
        }
        #endregion
    }
}

/*
 * Creates condition and duration watchers for the MA port. Condition watchers validate their
 * condition in the constructor, so an unsupported syntax throws from the create call itself; the
 * obsolete overload first turns each define's variable name into a GenericVariableRef. Duration
 * watchers are time-span based only, built through the duration factory supplied at construction.
 */
using System;
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Duration;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System.Linq;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortWatcherFactory : IWatcherFactory
    {
        /// <summary>
        /// Used for every time-span watcher; a null factory shows up only when
        /// CreateDurationWatcherByTimeSpan runs.
        /// </summary>
        private readonly IDurationFactory m_durationFactory;

        public MAPortWatcherFactory(IDurationFactory durationFactory)
        {
            m_durationFactory = durationFactory;
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public IConditionWatcher CreateConditionWatcher(string condition, IDictionary<string, string> defines)
        {
            // A null defines dictionary throws from ToDictionary before the condition is checked.
            return new MAPortConditionWatcher(condition, defines.ToDictionary(pair => pair.Key, pair => (IVariableRef)new GenericVariableRef(pair.Value)));
        }

        public IConditionWatcher CreateConditionWatcher2(string condition, IDictionary<string, IVariableRef> defines)
        {
            // The defines dictionary is kept as given, not copied, so later changes by the caller
            // show in the watcher's Defines2.
            return new MAPortConditionWatcher(condition, defines);
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public IDurationWatcher CreateDurationWatcher(double duration)
        {
            return CreateDurationWatcherByTimeSpan(duration);
        }

        public IDurationWatcher CreateDurationWatcherByCycleNumber(long cycleNumber)
        {
            // Cycle-count durations are not supported; only the time-span variants create
            // watchers.
            throw new NotSupportedException();
        }

        public IDurationWatcher CreateDurationWatcherByTimeSpan(double timeSpan)
        {
            return new MAPortDurationWatcher(m_durationFactory.CreateTimeSpanDuration(timeSpan));
        }
    }
}

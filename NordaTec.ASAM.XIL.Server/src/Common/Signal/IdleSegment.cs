/*
 * Describes an idle segment, typed as IDLE, whose only data of its own is an optional stop
 * trigger. Evaluating it yields NaN for every timestamp and parameter list, so it never
 * contributes a value of its own.
 */
using System.Collections.Generic;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class IdleSegment : SignalSegment, global::ASAM.XIL.Interfaces.Testbench.Common.Signal.IIdleSegment
    {

        #region Public Property

        public global::ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }
        #endregion

        #region Virtual Method

        public override global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol Duration { get; set; }

        public override global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.SegmentTypes Type
        {
            get { return global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.SegmentTypes.IDLE; }
        }

        /// <summary>
        /// Neither the timestamp nor the parameters are read.
        /// </summary>
        public override double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters)
        {
            return double.NaN;
        }
        #endregion

    }
}

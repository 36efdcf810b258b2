using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    /// <summary>
    /// Common base for all segment kinds; concrete segments evaluate a time that is local to the
    /// segment, starting at zero.
    /// </summary>
    public abstract class SignalSegment : ISignalSegment
    {
        protected SignalSegment() : base()
        {
        }

        public string Comment { get; set; }

        public IDictionary<string, string> CustomProperties { get; set; }

        public abstract IConstSymbol Duration { get; set; }

        public abstract SegmentTypes Type { get; }

        public abstract double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters);

        /// <summary>
        /// Return the Value of the segment for a given time <paramref name="timestamp"/>.
        /// </summary>
        /// <param name="timestamp">Time in seconds for which the signal value should be returned.</param>
        /// <param name="parameters">List of parameters for this signal (please refer to <see cref="ISignalDescription.Parameters"/>)</param>
        /// <param name="aliasValues">The dictionary which is used to get access to ALIAS signals.</param>
        /// <returns>the segment value for a given time <paramref name="timestamp"/></returns>
        public virtual double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters, IDictionary<string, double> aliasValues)
        {
            return GetValueAt(timestamp, parameters);
        }
    }
}

/*
 * Computes a linear ramp that runs from the Start value at time 0 to the Stop value at the end of
 * Duration. All three are parsed with the signal parameters on every call.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class RampSegment : SignalSegment, IRampSegment
    {
        public RampSegment() : base()
        {
        }

        public RampSegment(IConstSymbol duration, ISymbol start, ISymbol stop)
        {
            Duration = duration;
            Start = start;
            Stop = stop;
        }

        public override IConstSymbol Duration { get; set; }

        public ISymbol Start { get; set; }

        public ISymbol Stop { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_RAMP;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0d)
            {
                return double.NaN;
            }

            if (Start is ConstSymbol startConstSymbol && Stop is ConstSymbol stopConstSymbol)
            {
                // The ramp's slope depends on its own duration, so Duration must be set and must
                // parse to a number or name a parameter.
                var duration = ConstSymbolExpressionParser.Parse(this.Duration.Expression, parameters);
                var start = ConstSymbolExpressionParser.Parse(startConstSymbol.Expression, parameters);
                var stop = ConstSymbolExpressionParser.Parse(stopConstSymbol.Expression, parameters);

                // Times after the duration have no ramp value. The end point itself is included
                // and yields stop.
                if (timestamp > duration)
                {
                    return double.NaN;
                }

                // Linear interpolation: start 0, stop 10, duration 5 and timestamp 2 give 0 + 10 *
                // 0.4 = 4.
                return start + (stop - start) * (timestamp / duration);
            }
            throw new NotImplementedException();
        }
    }
}

/*
 * Computes a sine wave as offset plus amplitude times the sine of the elapsed time measured in
 * periods plus a phase. Amplitude, offset, period and phase are parsed with the signal parameters
 * on every call. Duration and StopTrigger are stored but not read, so the wave is defined for any
 * non-negative time.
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
    public class SineSegment : SignalSegment, ISineSegment
    {
        public SineSegment() : base()
        { 
        }

        public SineSegment(
            IConstSymbol duration, 
            ISymbol offset,
            ISymbol amplitude,
            ISymbol period,
            ISymbol phase,
            IWatcher stopTrigger)
        {
            Duration = duration;
            Offset = offset;
            Amplitude = amplitude;
            Period = period;
            Phase = phase;
            StopTrigger = stopTrigger;
        }

        public ISymbol Amplitude { get; set; }

        public ISymbol Offset { get; set; }

        public ISymbol Period { get; set; }

        public ISymbol Phase { get; set; }

        public IWatcher StopTrigger { get; set; }

        public override IConstSymbol Duration { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_SINE;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0d)
            {
                return double.NaN;
            }

            // All four shape symbols must be ConstSymbol instances for a value to be computed.
            if (Amplitude is ConstSymbol amplitudeConstSymbol && Offset is ConstSymbol offsetConstSymbol &&
                Period is ConstSymbol periodConstSymbol && Phase is ConstSymbol phaseConstSymbol)
            {
                var amplitude = ConstSymbolExpressionParser.Parse(amplitudeConstSymbol.Expression, parameters);
                var offset = ConstSymbolExpressionParser.Parse(offsetConstSymbol.Expression, parameters);
                var period = ConstSymbolExpressionParser.Parse(periodConstSymbol.Expression, parameters);
                var phase = ConstSymbolExpressionParser.Parse(phaseConstSymbol.Expression, parameters);

                // Phase is measured in periods, not radians. With period 4 and phase 0.25, t=0
                // gives offset + amplitude because sin(0.25 * 2π) = 1, and t=1 gives offset
                // because the angle is π.
                return offset + amplitude * System.Math.Sin((timestamp / period + phase) * 2 * System.Math.PI);
            }
            throw new NotImplementedException();
        }
    }
}

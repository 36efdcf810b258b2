/*
 * Computes a rectangular pulse wave: the value is offset plus amplitude during the on part of each
 * period and offset alone for the rest. Amplitude, duty cycle, offset, period and phase are each
 * parsed on every call with the signal parameters, so any of them may name a parameter. Duration
 * and StopTrigger are stored but not read when a value is computed.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System.Collections.Generic;
using System.Xml.Serialization;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class PulseSegment : SignalSegment, IPulseSegment
    {
        public PulseSegment() : base()
        {
        }

        public PulseSegment(
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration,
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol offset,
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol amplitude,
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol period,
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol dutyCycle,
            global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol phase,
            global::ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger)
        {
            Duration = duration;
            Offset = offset;
            Amplitude = amplitude;
            Period = period;
            DutyCycle = dutyCycle;
            Phase = phase;
            StopTrigger = stopTrigger;
        }

        public ISymbol Amplitude { get; set; }

        public ISymbol DutyCycle { get; set; }

        public ISymbol Offset { get; set; }

        public ISymbol Period { get; set; }

        public ISymbol Phase { get; set; }

        public IWatcher StopTrigger { get; set; }

        public override IConstSymbol Duration { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_PULSE;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0d)
            {
                return double.NaN;
            }

            // All five shape symbols must be ConstSymbol instances for a value to be computed.
            if (Amplitude is ConstSymbol amplitudeConstSymbol && DutyCycle is ConstSymbol dutyCycleConstSymbol &&
                Offset is ConstSymbol offsetConstSymbol && Period is ConstSymbol periodConstSymbol &&
                Phase is ConstSymbol phaseConstSymbol)
            {
                var amplitude = ConstSymbolExpressionParser.Parse(amplitudeConstSymbol.Expression, parameters);
                var dutyCycle = ConstSymbolExpressionParser.Parse(dutyCycleConstSymbol.Expression,parameters);
                var offset = ConstSymbolExpressionParser.Parse(offsetConstSymbol.Expression, parameters);
                var period = ConstSymbolExpressionParser.Parse(periodConstSymbol.Expression, parameters);
                var phase = ConstSymbolExpressionParser.Parse(phaseConstSymbol.Expression, parameters);

                // The duty cycle is a fraction of the period, so period 2 with duty cycle 0.25
                // gives an on time of 0.5.
                var periodOn = period * (dutyCycle);
                // Phase is also a fraction of the period. With period 2, duty cycle 0.25 and phase
                // 0.5, t=0.3 gives (0.3+1)%2 = 1.3, which is off and returns the offset. t=1.2
                // gives 2.2%2 = 0.2, which is on and returns amplitude plus offset.
                var localTime = (timestamp + phase * period) % period;

                // The lower bound is inclusive, so the pulse is high at the start of each period.
                // A duty cycle of 0 never takes this branch, and a duty cycle of 1 always does.
                if ((0d <= localTime) && (localTime < periodOn))
                {
                    return amplitude + offset;
                }
                else
                {
                    return offset;
                }
            }

            throw new NotImplementedException();
        }
    }
}

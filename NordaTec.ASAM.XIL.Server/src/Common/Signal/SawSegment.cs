/*
 * Computes a sawtooth or triangle wave. Within each period the value rises linearly from offset to
 * offset plus amplitude over the duty-cycle fraction of the period, then falls back linearly over
 * the rest. The five shape symbols are parsed with the signal parameters on every call, while
 * Duration and StopTrigger are stored but not read when a value is computed.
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
    public class SawSegment : SignalSegment, ISawSegment
    {
        public SawSegment() : base()
        {
        }

        public SawSegment(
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

        public override SegmentTypes Type => SegmentTypes.STT_SAW;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0d)
            {
                return double.NaN;
            }

            if (Amplitude is ConstSymbol amplitudeConstSymbol && DutyCycle is ConstSymbol dutyCycleConstSymbol &&
                Offset is ConstSymbol offsetConstSymbol && Period is ConstSymbol periodConstSymbol &&
                Phase is ConstSymbol phaseConstSymbol)
            {
                var amplitude = ConstSymbolExpressionParser.Parse(amplitudeConstSymbol.Expression, parameters);
                var dutyCycle = ConstSymbolExpressionParser.Parse(dutyCycleConstSymbol.Expression, parameters);
                var offset = ConstSymbolExpressionParser.Parse(offsetConstSymbol.Expression, parameters);
                var period = ConstSymbolExpressionParser.Parse(periodConstSymbol.Expression, parameters);
                var phase = ConstSymbolExpressionParser.Parse(phaseConstSymbol.Expression, parameters);

                // Period 2 with duty cycle 0.5 gives one second rising and one second falling.
                // Duty cycle 1 leaves no falling part, which gives a pure rising sawtooth.
                double periodOn = period * (dutyCycle);
                double periodOff = period - periodOn;
                // As in PulseSegment, phase is a fraction of the period, and the remainder maps a
                // non-negative shifted time into one period.
                double localTime = (timestamp + phase * period) % period;

                // With a duty cycle of 0, the falling formula would give amplitude plus offset at
                // the start of a period. This check returns offset instead, so every period begins
                // at offset.
                if (0d == localTime)
                {
                    return offset;
                }
                else if ((0d < localTime) && (localTime < periodOn))
                {
                    // Rising part: amplitude 4, offset 1, period 2 and duty cycle 0.5 at localTime
                    // 0.5 give 4/1*0.5 + 1 = 3.
                    return amplitude / periodOn * localTime + offset;
                }
                else
                {
                    // The falling part starts at amplitude plus offset when localTime equals
                    // periodOn. With the same numbers, localTime 1.5 gives 4 - 4*0.5 + 1 = 3.
                    return amplitude - amplitude / periodOff * (localTime - periodOn) + offset;
                }
            }

            throw new NotImplementedException();
        }
    }
}

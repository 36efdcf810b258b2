/*
 * Describes one exponential signal segment and evaluates it at a time offset. When Start, Stop and
 * Tau are all constant symbols, their expressions are parsed against the supplied parameters. The
 * results are combined into a curve that starts at start and approaches stop with time constant
 * tau. Any other combination of symbol types ends in an exception.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class ExpSegment :  SignalSegment, global::ASAM.XIL.Interfaces.Testbench.Common.Signal.IExpSegment
    {

        #region Public Constructor

        public ExpSegment()
        {
        }

        /// <summary>
        /// Stores the five values exactly as given, with no null checks; the parameterless
        /// constructor leaves every one of them null so that a reader can fill them in later.
        /// </summary>
        public ExpSegment(global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol duration, global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol start, global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol stop, global::ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher stopTrigger, global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol tau)
        {
            this.Duration = duration;
            this.Start = start;
            this.Stop = stop;
            this.StopTrigger = stopTrigger;
            this.Tau = tau;
        }
        #endregion

        #region Public Property

        public global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Start { get; set; }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Stop { get; set; }

        public global::ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling.IWatcher StopTrigger { get; set; }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol Tau { get; set; }

        #endregion

        #region Virtual Method

        public override global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.IConstSymbol Duration { get; set; }

        public override global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.SegmentTypes Type
        {
            get { return global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.SegmentTypes.EXP; }
        }

        public override double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters)
        {
            // Negative offsets lie before the segment and give NaN rather than an exception.
            if (timestamp < 0)
            {
                return double.NaN;
            }

            if (Start is Symbol.ConstSymbol)
            {
                if (Stop is Symbol.ConstSymbol)
                {
                    if (Tau is Symbol.ConstSymbol)
                    {

                        ConstSymbolExpressionParser.Parse(Duration.Expression, parameters);

                        double start = ConstSymbolExpressionParser.Parse(((Symbol.ConstSymbol)Start).Expression, parameters);
                        double stop = ConstSymbolExpressionParser.Parse(((Symbol.ConstSymbol)Stop).Expression, parameters);
                        double tau = ConstSymbolExpressionParser.Parse(((Symbol.ConstSymbol)Tau).Expression, parameters);

                        // Zero is rejected after parsing because the exponent divides the
                        // timestamp by tau.
                        if (tau == 0)
                        {
                            throw new ArgumentException("Tau should not be zero.");
                        }

                        // At timestamp 0 the result is exactly start, and it moves toward stop as
                        // time grows; for start 0, stop 10, tau 2 and timestamp 2 it gives 10 * (1
                        // - e^-1), about 6.32.
                        return start + (stop - start) * (1 - Math.Exp(-timestamp / tau));
                    }
                }
            }


            throw new NotImplementedException();
        }
        #endregion

    }

}

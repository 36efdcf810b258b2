/*
 * Models a signal segment whose value is a straight line through time, offset plus slope times the
 * timestamp, for timestamps from 0 up to the duration. The constructors only store the symbols.
 * GetValueAt resolves duration, offset and slope against the caller's parameter list on every
 * call, so changed parameter values take effect on the next evaluation.
 */
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class RampSlopeSegment : SignalSegment, global::ASAM.XIL.Interfaces.Testbench.Common.Signal.IRampSlopeSegment
    {
       
        public RampSlopeSegment() { }
        /// <summary>
        /// Stores the symbols as given without checking them; nothing is evaluated until
        /// GetValueAt.
        /// </summary>
        public RampSlopeSegment(IConstSymbol duration, ISymbol offset, ISymbol slope, IWatcher stopTrigger)
        {
            Duration = duration;
            Offset = offset;
            Slope = slope;
            StopTrigger = stopTrigger;
        }

        #region IRampSlopeSegment Members

        public ISymbol Offset { get; set; }

        public ISymbol Slope { get; set; }

        public IWatcher StopTrigger { get; set; }

        #endregion

        public override IConstSymbol Duration { get; set; }

        public override SegmentTypes Type
        {
            get { return SegmentTypes.enumRAMPSLOPE; }
        }

        public override double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters)
        {
            // Times before the segment start have no value, and NaN marks them.
            if (timestamp < 0)
            {
                return Double.NaN;
            }
            else if (this.Offset is NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol &&
               this.Slope is NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol)
            {
                // The expressions are parsed again on each call, so values that come from
                // parameters always reflect the list passed in.
                double duration = NordaTec.ASAM.XIL.Server.Common.Signal.ConstSymbolExpressionParser.Parse(this.Duration.Expression, parameters);
                double offset = NordaTec.ASAM.XIL.Server.Common.Signal.ConstSymbolExpressionParser.Parse((this.Offset as NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol).Expression, parameters);
                double slope = NordaTec.ASAM.XIL.Server.Common.Signal.ConstSymbolExpressionParser.Parse((this.Slope as NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol).Expression, parameters);
                // The end point is inclusive: with duration 10, t = 10 still yields a value and
                // only t greater than 10 gives NaN.
                if (timestamp > duration)
                {
                    return Double.NaN;
                }
				else
                {
                    // Example: offset 2, slope 0.5 and t = 4 give 2 + 0.5 * 4 = 4.
                    return offset + slope * timestamp;
                }
            }
            throw new NotImplementedException();
        }

    }
} //namespace

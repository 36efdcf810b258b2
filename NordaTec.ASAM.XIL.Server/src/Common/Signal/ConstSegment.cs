/*
 * Describes a signal segment that holds one constant value for its duration. The constructor or
 * the setters fill Duration, StopTrigger and Value, and GetValueAt reads only Value, parsing it
 * again through ConstSymbolExpressionParser on each call, so an expression that names a signal
 * parameter yields that parameter's default value.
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
    public class ConstSegment : SignalSegment, IConstSegment
    {
        public ConstSegment() : base()
        {
        }

        public ConstSegment(IConstSymbol duration, IWatcher stopTrigger, ISymbol value)
        {
            Duration = duration;
            StopTrigger = stopTrigger;
            Value = value;
        }

        public override IConstSymbol Duration { get; set; }

        public IWatcher StopTrigger { get; set; }

        public ISymbol Value { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_CONST;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            // The timestamp is not used and is not range-checked, so every time, including a
            // negative one, gets the same parsed number; for example, the expression "2.5" gives
            // 2.5.
            if (Value is ConstSymbol sequenceConstSymbol)
            {
                return ConstSymbolExpressionParser.Parse(sequenceConstSymbol.Expression, parameters);
            }

            throw new NotImplementedException();
        }
    }
}

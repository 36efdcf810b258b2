/*
 * Evaluates a signal given as sampled points, a time vector and a data vector taken from a stored
 * signal value, with step, hold or linear interpolation between samples. GetValueAt copies both
 * vectors to arrays on every call. It then scans the time vector for the sample at or just before
 * the requested time and applies the chosen interpolation. It relies on the time vector being
 * ascending and on the data vector being at least as long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class SignalValueSegment : SignalSegment, global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalValueSegment
    {
        public SignalValueSegment()
        {
        }

        public SignalValueSegment(global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue value, InterpolationTypes interpolation)
        {
            this.SignalValue = value;
            this.Interpolation = interpolation;
        }

        #region ISignalValueSegment Members

        public override IConstSymbol Duration { get; set; }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes Interpolation { get; set; }

        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.ISignalValue SignalValue { get; set; }

        public override SegmentTypes Type
        {
            get { return SegmentTypes.enumSIGNALVALUE; }
        }

        public override double GetValueAt(double timestamp, IList<global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter> parameters)
        {
            if (timestamp < 0)
            {
                return Double.NaN;
            }
            // Only float vectors are accepted on both axes; any other vector kind raises
            // FormatException instead of being converted.
            if (!(this.SignalValue.XVector is IFloatVectorValue))
            {
                throw new FormatException("XVector is not IFloatVectorValue.");
            }
            if (!(this.SignalValue.FcnValues is IFloatVectorValue))
            {
                throw new FormatException("FcnValues is not IFloatVectorValue.");
            }
            double[] timeVector = ((IFloatVectorValue)this.SignalValue.XVector).Value.ToArray();
            double[] dataVector = ((IFloatVectorValue)this.SignalValue.FcnValues).Value.ToArray();
            int lastIndex = -1;
            // An exact match selects that sample, and otherwise the first larger time selects the
            // sample before it. Example: times 0, 1, 2 and timestamp 1.5 give lastIndex 1.
            for (int i = 0; i < timeVector.Length; i++)
            {
                if (timeVector[i] == timestamp)
                {
                    lastIndex = i;
                    break;
                }
                else if (timeVector[i] > timestamp)
                {
                    lastIndex = i - 1;
                    break;
                }
            }
            // -1 covers three cases: a timestamp before the first time (i - 1 with i = 0), one
            // after the last time (the loop never breaks), or an empty time vector.
            if (lastIndex == -1)
            {
                return Double.NaN;
            }

            switch (this.Interpolation)
            {
                case global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.enumSTEP:
                    // Between samples, step takes the next sample's value: times 0, 1, 2 with data
                    // 10, 20, 30 and t = 1.5 give 30. Index lastIndex + 1 exists here because it
                    // was the larger sample found by the scan.
                    if (timeVector[lastIndex] == timestamp)
                    {
                        return dataVector[lastIndex];
                    }
                    return dataVector[lastIndex + 1];
                case global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.enumHOLD:
                    // Hold keeps the earlier sample, so the same example gives 20.
                    return dataVector[lastIndex];
                case global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.enumLINEAR:
                    // An exact hit on the final sample has no next point to interpolate toward.
                    if (lastIndex == timeVector.Length - 1)
                    {
                        return dataVector[lastIndex];
                    }
                    // Same example: slope (30 - 20) / (2 - 1) = 10, so t = 1.5 gives 20 + 10 * 0.5
                    // = 25.
                    double slope = (dataVector[lastIndex + 1] - dataVector[lastIndex]) / (timeVector[lastIndex + 1] - timeVector[lastIndex]);
                    return dataVector[lastIndex] + slope * (timestamp - timeVector[lastIndex]);
                default:
                    // Any other interpolation setting yields NaN instead of a value.
                    return Double.NaN;
            }
        }

        #endregion
    }
} //namespace

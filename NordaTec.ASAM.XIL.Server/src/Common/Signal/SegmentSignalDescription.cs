/*
 * Represents a signal made of an ordered list of segments played one after another, with
 * list-style methods to add, insert, read and remove them by index. Each segment's start time is
 * the sum of the parsed Duration expressions before it, and the total duration is the sum over all
 * of them. Evaluating a timestamp finds the segment that covers it and delegates to that segment
 * with a time relative to the segment's start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveVia.Interface.Common;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.Common;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class SegmentSignalDescription : SignalDescription, ISegmentSignalDescription
    {
        private ILog m_log;
        private IList<ISignalSegment> m_signalSegments;

        public SegmentSignalDescription() : base()
        {
            this.m_log = NordaTec.ASAM.XIL.Server.Common.SignalGenerator.SignalGenerator.m_log;
            m_signalSegments = new List<ISignalSegment>();
        }

        public SegmentSignalDescription(string name) : this()
        {
            this.Name = name;
        }

        public ulong Count => Convert.ToUInt64(this.m_signalSegments.Count);

        public ulong LoopCount { get; set; }

        public override double Duration
        {
            get
            {
                // Sums only SignalSegment entries and skips other ISignalSegment implementations.
                // Durations are parsed without the signal parameters, so only literal numbers and
                // the INF keywords are read as numbers here.
                double duration = 0;
                foreach (var segment in this.m_signalSegments)
                {
                    if (segment is SignalSegment signalSegment)
                    {
                        var durationExpression = signalSegment.Duration.Expression;
                        duration += ConstSymbolExpressionParser.Parse(durationExpression);
                    }
                }

                return duration;
            }
        }

        public void Add(ISignalSegment segment)
        {
            this.m_signalSegments.Add(segment);
        }

        public override ISignalValue CreateSignalValue(double sampleRate)
        {
            throw new NotImplementedException();
        }

        public ISignalSegment GetByIndex(ulong index)
        {
            return this.m_signalSegments[(int)index];
        }

        public IEnumerator<ISignalSegment> GetEnumerator()
        {
            return this.m_signalSegments.GetEnumerator();
        }

        /// <summary>
        /// Return the value of the segment signal for a given time <paramref name="timestamp"/>.
        /// </summary>
        /// <param name="timestamp">Time in seconds for which the signal value should be returned.</param>
        /// <param name="parameters">List of parameters for this signal (please refer to <see cref="ISignalDescription.Parameters"/>)</param>
        /// <returns>the value of the segment signal for a given time <paramref name="timestamp"/>.</returns>
        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            // Supplies an empty alias dictionary because the caller gives none. The segments in
            // this document inherit the base overload, which passes the call on without the
            // aliases.
            return GetValueAt(timestamp, parameters, new Dictionary<string, double>());
        }

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters, IDictionary<string, double> aliasValues)
        {
            if ((timestamp < 0d) || (m_signalSegments.Count == 0))
            {
                return double.NaN;
            }

            double timestampSum = 0;

            // Walks the segments in list order, keeping the start time of the current segment in
            // timestampSum. Entries that are not SignalSegment are skipped and take up no time.
            foreach (var signal in m_signalSegments)
            {
                if (signal is SignalSegment signalSegment)
                {
                    double segmentDuration = ConstSymbolExpressionParser.Parse(signalSegment.Duration.Expression, parameters);

                    // The comparison is strictly greater, so a boundary belongs to the next
                    // segment. With durations 2 and 3, timestamp 2 goes to the second segment at
                    // local time 0, and timestamp 2.5 goes to it at local time 0.5.
                    if (timestampSum + segmentDuration > timestamp)
                    {
                        var segmentTimestamp = timestamp - timestampSum;
                        // The result is rounded to four decimals with midpoints rounded away from
                        // zero, so 1.23456 becomes 1.2346.
                        return Math.Round(signalSegment.GetValueAt(segmentTimestamp, parameters, aliasValues), 4,
                            MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        timestampSum += segmentDuration;
                    }
                }
            }

            // You are quasi outside the max of legal timestamp
            // Take the last element and call GetValueAt with the max of the signal
            // It means that the signal can have 2 values at transition between signals
            // max of last segment and min of the segment
            var lastSignal = (SignalSegment)m_signalSegments.Last();
            // Timestamps at or past the total duration are answered by the last segment at its own
            // end time. With durations 2 and 3, timestamp 7 returns the second segment's value at
            // 3, and this result is not rounded.
            var segmentFinalDuration = ConstSymbolExpressionParser.Parse(lastSignal.Duration.Expression, parameters);

            return lastSignal.GetValueAt(segmentFinalDuration, parameters, aliasValues);
        }

        public void Insert(ISignalSegment item, ulong index)
        {
            // The ulong index is cast to int. List.Insert accepts 0 through Count, so an index
            // equal to Count appends the item.
            this.m_signalSegments.Insert((int)index, item);
        }

        public void RemoveAll()
        {
            this.m_signalSegments.Clear();
        }

        public ISignalSegment RemoveByIndex(ulong index)
        {
            // The item is read before removal so it can be returned. An index outside the list
            // throws ArgumentOutOfRangeException from the list.
            var item = this.m_signalSegments[(int)index];
            this.m_signalSegments.RemoveAt((int)index);
            return item;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
    }
}

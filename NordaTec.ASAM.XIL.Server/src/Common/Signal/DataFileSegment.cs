/*
 * Holds the settings of a signal segment whose samples come from a data file: the file name, the
 * time and data vector names, channel and group identifiers, a duration, an interpolation type, a
 * start symbol and a stop trigger. The values are kept exactly as given through the constructor or
 * the setters, and the segment reports its kind as STT_DATAFILE.
 */
using System;
using System.Collections.Generic;

using ASAM.XIL.Interfaces.Testbench.Common;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;


namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    /// <summary>
    /// <list type="bullet">
    /// <listheader>
    /// <para>
    /// <term>Version info</term>
    /// <description>supported since v3.0. Reduced since v4.0 to general <see cref="IDataFileInformation"/>.</description>
    /// </para>
    /// </listheader>
    /// </list>
    /// </summary>
    public class DataFileSegment : SignalSegment, IDataFileSegment
    {
        public DataFileSegment() : base()
        {
        }

        /// <summary>
        /// Each argument is assigned unchanged to the property of the same name. No argument is
        /// checked for null or emptiness, so a segment can be built with any of them left unset.
        /// </summary>
        public DataFileSegment(
            string fileName,
            string timeVectorName,
            string dataVectorName,
            string channelSource,
            string channelPath,
            string groupName,
            string groupSource,
            string groupPath,
            IConstSymbol duration,
            InterpolationTypes interpolation,
            IConstSymbol start,
            IWatcher stopTrigger)
        {
            FileName = fileName;
            TimeVectorName = timeVectorName;
            DataVectorName = dataVectorName;
            ChannelSource = channelSource;
            ChannelPath = channelPath;
            GroupName = groupName;
            GroupSource = groupSource;
            GroupPath = groupPath;
            Duration = duration;
            Interpolation = interpolation;
            Start = start;
            StopTrigger = stopTrigger;
    }

        public string ChannelPath { get; set; }

        public string ChannelSource { get; set; }

        public string DataVectorName { get; set; }

        /// <summary>
        /// Overrides the abstract Duration of SignalSegment. SegmentSignalDescription reads its
        /// Expression to place this segment on the time axis, so it must be non-null before the
        /// segment is part of an evaluated sequence.
        /// </summary>
        public override IConstSymbol Duration { get; set; }

        public string FileName { get; set; }

        public string GroupName { get; set; }

        public string GroupPath { get; set; }

        public string GroupSource { get; set; }

        public InterpolationTypes Interpolation { get; set; }

        public IConstSymbol Start { get; set; }

        public IWatcher StopTrigger { get; set; }

        public string TimeVectorName { get; set; }

        public override SegmentTypes Type => SegmentTypes.STT_DATAFILE;

        public override double GetValueAt(double timestamp, IList<ISignalDescriptionParameter> parameters)
        {
            throw new NotImplementedException();
        }
    }
}

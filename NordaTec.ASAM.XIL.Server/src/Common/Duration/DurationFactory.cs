using ASAM.XIL.Interfaces.Testbench.Common.Duration;

namespace NordaTec.ASAM.XIL.Server.Common.Duration
{
    /// <summary>
    /// This class implements the IDurationFactory interface; only time-span durations exist.
    /// </summary>
    public class DurationFactory : IDurationFactory
    {
        public ITimeSpanDuration CreateTimeSpanDuration(double timeSpan)
        {
            return new TimeSpanDuration(timeSpan);
        }
    }

    /// <summary>
    /// A duration given as a time span, in the unit of the double passed in.
    /// </summary>
    public class TimeSpanDuration : ITimeSpanDuration
    {
        public TimeSpanDuration(double timeSpan)
        {
            this.TimeSpan = timeSpan;
        }

        public double TimeSpan { get; set; }
    }
}

/*
 * Wraps an IDuration for the watcher interface; the legacy numeric Duration works only when the
 * wrapped duration is a time span, and reading or writing it otherwise, including for a null
 * duration, throws InvalidOperationException.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common.Duration;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortDurationWatcher : IDurationWatcher
    {
        private const string ErrorMessage = "Accessing IDurationWatcher.Duration is only valid for IDuration instances of type ITimeSpanDuration.";

        public MAPortDurationWatcher(IDuration duration)
        {
            Duration2 = duration;
        }

        public double Duration
        {
            get
            {
                if (!(Duration2 is ITimeSpanDuration timeSpanDuration))
                {
                    throw new InvalidOperationException(ErrorMessage);
                }

                return timeSpanDuration.TimeSpan;
            }

            set
            {
                if (!(Duration2 is ITimeSpanDuration timeSpanDuration))
                {
                    throw new InvalidOperationException(ErrorMessage);
                }

                // Writes through to the wrapped object, so anyone holding the same IDuration sees
                // the new span.
                timeSpanDuration.TimeSpan = value;
            }
        }

        public IDuration Duration2 { get; private set; }
    }
}

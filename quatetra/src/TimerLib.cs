/*
 * Declares shared timer types: a callback delegate taking a state object, one-shot or periodic
 * modes, period limits, and a start-failure exception.
 */
using System;

namespace quatetra
{
    // for Timer Control
    public delegate void TimerCallback(Object state);

    public enum TimerMode
    {
        OneShot = 0,
        Periodic = 1,
    }

    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    public class TimerStartException : ApplicationException
    {
        public TimerStartException(String message)
            : base(message)
        {
        }
    }
}

using System;

namespace Multimedia
{
    /// <summary>
    /// Exception raised when a timer cannot be started.
    /// </summary>
    public class TimerStartException : ApplicationException
    {
        /// <summary>
        /// Passes the message through to ApplicationException unchanged.
        /// </summary>
        public TimerStartException(string message) : base(message)
        {
        }
    }
}

namespace Multimedia
{
    /// <summary>
    /// The minimum and maximum period supported by the timer.
    /// </summary>
    public struct TimerCaps
    {
        /// <summary>
        /// Two sequential ints give this struct a fixed layout of eight bytes.
        /// </summary>
        public int periodMin;
        public int periodMax;
    }
}

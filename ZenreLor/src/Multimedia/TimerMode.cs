namespace Multimedia
{
    /// <summary>
    /// The modes of the timer.
    /// </summary>
    public enum TimerMode
    {
        /// <summary>
        /// OneShot is 0, so the default TimerMode is OneShot.
        /// </summary>
        OneShot = 0,
        Periodic = 1,
    }
}

/*
 * Enumerates two timer modes: one-shot and periodic.
 */
namespace Multimedia {
    public enum TimerMode {
        /// <summary>
        /// Value zero, so a default TimerMode is OneShot.
        /// </summary>
        OneShot,
        Periodic
    }
}

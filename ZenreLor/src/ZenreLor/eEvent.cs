/*
 * Lists the events the measurement system reports, such as measurement start and stop, file save
 * and load, remote on and off, and their resets.
 */
namespace ZenreLor
{
    /// <summary>
    /// The events reported by the measurement system.
    /// </summary>
    public enum eEvent
    {
        eEventError = 0,
        eEventMeasStarted = 1,
        eEventMeasStopped = 2,
        eEventFinalCalcDone = 3,
        eEventFileSaveDone = 4,
        eEventMeasReady = 5,
        eEventLoadFileDone = 6,
        eEventSecondStepDone = 7,
        eEventLastFilePath = 8,
        eEventRemoteOn = 9,
        eEventRemoteOff = 10,
        eEventSetParameterDone = 11,
        /// <summary>
        /// The reset events are numbered from 100, apart from the 0 to 11 range.
        /// </summary>
        eEventResetAll = 100,
        eEventResetLoadFileDone = 101,
        eEventResetFileSaveDone = 102,
    }
}

/*
 * Declares plain enums for data types, run modes, channel types, access selectors, result groups
 * and events, several with explicit integer values.
 */
using INDICOMAUTOMATIONLib;
using Multimedia;
using System;

namespace ZenreLor
{
    public enum DataTypeEnum { Real, String };
    public enum ExecuteMode { Start, Pause, Stop };
    /// <summary>
    /// Undefined is -1, so Temperature is 0 and each later member counts up by one, ending with
    /// VirtualOutputArray at 14.
    /// </summary>
    public enum RDBChannelType { Undefined = -1, Temperature, AnalogInput, AnalogOutput, Frequency, Period, DigitalInput, DigitalOutput, VirtualInput, VirtualOutput, VirtualTimer, Tachometer, VirtualString, Totalize, Array, VirtualOutputArray };
    /// <summary>
    /// ReadWrite equals Read | Write (1 | 2 = 3), though the enum has no Flags attribute.
    /// </summary>
    public enum RDBSelector { Read = 1, Write = 2, ReadWrite = 3 };
    public enum RemoteChannels { During = 0, After = 1, SecondStep = 2 };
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
        /// Values from 100 form a separate reset group, apart from the event codes 0 to 11.
        /// </summary>
        eEventResetAll = 100,
        eEventResetLoadFileDone = 101,
        eEventResetFileSaveDone = 102,
    }
}

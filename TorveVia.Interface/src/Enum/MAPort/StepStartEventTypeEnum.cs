namespace TorveVia.Interface.Enum.MAPort
{
    /// <summary>
    /// Selects which event drives each model step.
    /// </summary>
    public enum StepStartEventTypeEnum
    {
        /// <summary>
        /// ADX Sampling clock.
        /// </summary>
        SamplingClock = 0,
        /// <summary>
        /// ADX Sampling timer.
        /// </summary>
        Timer = 1,
        /// <summary>
        /// Host sampling command.
        /// </summary>
        HostCommand = 2,
        /// <summary>
        /// Host continuous sampling.
        /// </summary>
        FreeRun = 3,

        // the names the calneNix configuration (FRONT, REAR) and the port default use
        FRONT = 4,
        REAR = 5,
        StepOutput = 6
    }
}

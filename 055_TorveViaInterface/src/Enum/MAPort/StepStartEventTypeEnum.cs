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
        FreeRun = 3
    }
}

namespace TorveVia.Interface.Enum.MAPort
{
    /// <summary>
    /// Stop propagates the fault; Ignore skips the step and carries on.
    /// </summary>
    public enum ErrorProcessTypeEnum
    {
        Stop = 0,
        Ignore = 1,

        // the name the calneNix configuration uses: the run ends on the error
        AbnormalEnd = Stop
    }
}

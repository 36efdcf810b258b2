namespace ADXPRTSComm
{
    /// <summary>
    /// Texts shared by the code-analysis suppressions of the driver.
    /// </summary>
    internal static class ResourceConst
    {
        internal const string CHECHSTYLUE_CA1031 = "CA1031:DoNotCatchGeneralExceptionTypes";
    }
}

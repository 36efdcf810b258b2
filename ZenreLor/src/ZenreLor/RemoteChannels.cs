namespace ZenreLor
{
    /// <summary>
    /// The phase in which remote channels are handled.
    /// </summary>
    public enum RemoteChannels
    {
        /// <summary>
        /// The explicit values keep each phase's numeric code fixed.
        /// </summary>
        During = 0,
        After = 1,
        SecondStep = 2,
    }
}

namespace ZenreLor
{
    /// <summary>
    /// The access direction of a remote data base channel.
    /// </summary>
    public enum RDBSelector
    {
        /// <summary>
        /// ReadWrite equals Read | Write, so the values can be tested as bit flags.
        /// </summary>
        Read = 1,
        Write = 2,
        ReadWrite = 3,
    }
}

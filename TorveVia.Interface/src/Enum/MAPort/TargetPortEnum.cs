namespace TorveVia.Interface.Enum.MAPort
{
    /// <summary>
    /// Values start at 2; do not rely on zero being a valid port.
    /// </summary>
    public enum TargetPortEnum
    {
        /// <summary>
        /// INCA Test
        /// </summary>
        eCalneNix = 2,
        /// <summary>
        /// INCA XIL-API
        /// </summary>
        eXILAPI = 3,
        /// <summary>
        /// ADX Deployment Control in Model Access
        /// </summary>
        eOther = 4,
        // the XIL server's MA port
        MAPort = eXILAPI
    }
}

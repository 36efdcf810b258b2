namespace ZenreLor
{
    /// <summary>
    /// The execution modes of the simulation.
    /// </summary>
    public enum ExecuteMode
    {
        /// <summary>
        /// Explicit values keep the numeric codes stable if members are reordered.
        /// </summary>
        Start = 0,
        Pause = 1,
        Stop = 2,
    }
}

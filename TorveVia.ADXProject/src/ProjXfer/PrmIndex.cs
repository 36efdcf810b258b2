namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Indexes of the system code parameters that carry the model step and the sampling decimation.
    /// </summary>
    internal enum PrmIndex
    {
        INDEX_MODELSTEP = 1034701003,
        INDEX_MODELSTEP2 = 1034021009,
        INDEX_TIMEMAGNIFICATION = 1031701002,
    }
}

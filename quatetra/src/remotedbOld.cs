namespace quatetra
{
    /// <summary>
    /// The "ADAPT" back end: the old ADAPT DataEngine, reached through the same client as
    /// remotedba (which is based on the old DataEngine).
    /// </summary>
    public class remotedbOld : remotedba
    {
    }
}

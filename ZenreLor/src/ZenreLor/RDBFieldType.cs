namespace ZenreLor
{
    /// <summary>
    /// The field types the remote data base returns with a channel handle.
    /// </summary>
    public enum RDBFieldType
    {
        None = 0,
        Int16 = 1,
        Int = 2,
        String = 3,
        Float = 4,
        Double = 5
    }
}

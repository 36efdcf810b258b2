namespace ZenreLor
{
    /// <summary>
    /// The type of a value exchanged with the remote data base.
    /// </summary>
    public enum DataTypeEnum
    {
        /// <summary>
        /// The numeric values are explicit, so existing codes keep their meaning.
        /// </summary>
        Real = 0,
        String = 1,
    }
}

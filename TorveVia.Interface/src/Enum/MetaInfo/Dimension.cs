/*
 * Two values, X and Y, numbered 0 and 1 by default.
 */
namespace TorveVia.Interface.Enum.MetaInfo
{
    public enum Dimension
    {
        X,
        Y
    }
}

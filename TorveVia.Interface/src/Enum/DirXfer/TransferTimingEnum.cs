/*
 * Two points at which a directory transfer can run; XmlEnum writes them as "0" and "1".
 */
using System.Xml.Serialization;

namespace TorveVia.Interface.Enum.DirXfer
{
    [System.Serializable]
    public enum TransferTimingEnum
    {
        [XmlEnum("0")]
        BeforeLoading = 0,
        [XmlEnum("1")]
        BeforeExecuting = 1,
    }
}

/*
 * Value-type key of three integer indexes plus an identifier string.
 */
namespace Model
{
    internal struct SignalInfoRowKey
    {
        public int SysIdx { get; set; }
        public int BlkIdx { get; set; }
        public int PortIdx { get; set; }
        public string Identifier { get; set; }
    }
}

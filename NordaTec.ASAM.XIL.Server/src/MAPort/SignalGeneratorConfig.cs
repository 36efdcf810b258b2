/*
 * Holds the signal generator buffer size, defaulting to 12000000.
 */
using TorveVia.Interface;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class SignalGeneratorConfig
    {
        public int BufferSize { get; set; } = 12000000;
    }
}

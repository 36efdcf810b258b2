/*
 * Base for signal generator readers: a subclass implements loading into a given generator, and the
 * out overload creates a fresh SignalGenerator and fills it through that abstract Load.
 */
using ASAM.XIL.Implementation.Testbench.Common.DocumentHandling;
using ASAM.XIL.Interfaces.Testbench.Common.DocumentHandling;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.Helper;
using System.IO.Compression;



namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    /// <summary>
    /// 信号生成器情報読み込みクラス
    /// </summary>
    public abstract class SignalGeneratorReader : ISignalGeneratorReader
    {
        public abstract void Load(ISignalGenerator signalGenerator);

        public void Load(out ISignalGenerator signalGenerator)
        {
            signalGenerator = new SignalGenerator();
            // Dispatches virtually, so the subclass override does the reading.
            this.Load(signalGenerator);
        }
    }
}

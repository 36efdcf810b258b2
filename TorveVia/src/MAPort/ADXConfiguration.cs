/*
 * Abstract holder for the IADXConfiguration values and their defaults; derived classes fill most
 * values through protected setters, while the sampling interval, step-start event type and
 * decimation count can be set by any caller.
 */
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.MAPort;

namespace TorveVia.MAPort
{
    abstract class ADXConfiguration : IADXConfiguration
    {
        /// <summary>
        /// No initializer, so this holds the enum's default value until a derived class sets it.
        /// </summary>
        public TargetPortEnum PortNum { get; protected set; }
       

        public string LocalRTModuleFilePath { get; protected set; } = string.Empty;

        public string RemoteServer { get; protected set; } = string.Empty;

        /// <summary>
        /// Publicly settable, unlike most of the neighbouring properties.
        /// </summary>
        public double SamplingInterval { get; set; } = 1e-3;

        public bool IOConfigEnable { get; protected set; } = false;

        public string LocalIOFolderPath { get; protected set; } = string.Empty;

        public bool AutoReconnect { get; protected set; } = false;

        public int ReconnectNumberTries { get; protected set; } = -1;

        public int ReconnectRetryIntervalSeconds { get; protected set; } = 60;

        public bool Silent { get; protected set; } = false;

        public StepStartEventTypeEnum StepStartEventType { get; set; } = StepStartEventTypeEnum.StepOutput;

        /// <summary>
        /// モニタ変数の間引き(実験値)指定
        /// </summary>
        public long MonitorTHDataDecimationCount { get; set; } = 0;
    }
}

using TorveVia.Interface.Enum.MAPort;

namespace TorveVia.Interface.MAPort
{
    /// <summary>
    /// Holds the target connection settings and the run-time stepping parameters. Paths and names
    /// are read-only here; SamplingInterval, StepStartEventType, the decimation counts, the error
    /// handling choices and THMonitorInterval are settable so they can be changed between runs.
    /// ReconnectNumberTries and ReconnectRetryIntervalSeconds only matter when AutoReconnect is
    /// set. The decimation counts select every nth sample, so 1 takes every sample and 10 takes one
    /// in ten.
    /// </summary>
    public interface IADXConfiguration
    {
        /// <summary>
        /// Name of the interface driver
        /// </summary>
        string DriverName { get; }

        /// <summary>
        /// Path for drivers used in configuration editor
        /// </summary>
        string ConfigDrvPath { get; }

        /// <summary>
        /// Path for model file used when loading VCR and running on PC as Port host
        /// </summary>
        string LocalModelFolderPath { get; }

        /// <summary>
        /// Model file name when running on real-time module
        /// </summary>
        string RTModuleName { get; }

        /// <summary>
        /// Network name of server
        /// </summary>
        string RemoteServer { get; }

        /// <summary>
        /// Simulation step size
        /// </summary>
        double SamplingInterval { get; set; }

        /// <summary>
        /// Flag indicating if the port should address ADX IO modules
        /// </summary>
        bool IOConfigEnable { get; }

        /// <summary>
        /// Path to files describing ADX IO modules
        /// </summary>
        string LocalIOFolderPath { get; }


        /// <summary>
        /// ADX target port enum
        /// </summary>
        TargetPortEnum PortNum { get; }

        /// <summary>
        /// Flag indicating that the port can attempt reconnect in case connection lost
        /// </summary>
        bool AutoReconnect { get; }

        /// <summary>
        /// Number of attempts to reconnect before giving up
        /// </summary>
        int ReconnectNumberTries { get; }

        /// <summary>
        /// Wait time between reconnects
        /// </summary>
        int ReconnectRetryIntervalSeconds { get; }

        /// <summary>
        /// Flag indicating that the port is using an ADX system rather then IXK
        /// </summary>
        bool IsADXSystem { get; }

        /// <summary>
        /// don't display any dialog boxes even if they are set
        /// </summary>
        bool Silent { get; }

        /// <summary>
        /// Run-time parameters - at which point in the executive cycle
        /// to drive model step.
        /// </summary>
        StepStartEventTypeEnum StepStartEventType { get; set; }

        /// <summary>
        /// Run-time parameter - every (step start not an ADX sampling clock), every
        /// nth tick of step start timer, read all port data as one scan batch read.
        /// </summary>
        long MonitorTHDataDecimationCount { get; set; }

        /// <summary>
        /// Run-time parameter - if set to ignore, host command based step start
        /// will ignore event trigger count fault, and the executing task step
        /// will be skipped. If Stop, execution error will propagate.
        /// </summary>
        ErrorProcessTypeEnum OverrunErrorProcessType { get; set; }

        /// <summary>
        /// Run-time parameter - not currently used in Model Access
        /// </summary>
        ErrorProcessTypeEnum BufferOverrunErrorProcessType { get; set; }

        /// <summary>
        /// Run-time parameter - fetch raw values from ADX then apply sampling decimation
        /// count to select output values
        /// </summary>
        long SamplingDecimationCount { get; set; }

        /// <summary>
        /// Run-time parameter - not currently used in Model Access
        /// </summary>
        double THMonitorInterval { get; set; }

        /// <summary>
        /// Flag indicating that previous runs have run k:NTest in emulated mode,
        /// therefore the MonitorTHData still may be storing data
        /// </summary>
        bool IsVMOnly { get; }

        /// <summary>
        /// Number of the target's system log lines kept with the target information (0: all)
        /// </summary>
        long MaxLogJournalLines { get; }
    }
}

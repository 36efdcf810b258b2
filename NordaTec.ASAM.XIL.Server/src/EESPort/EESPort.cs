/*
 * Models one electrical error simulation port as a state field that each lifecycle call
 * overwrites, plus an index that steps through the error sets of an attached error configuration.
 * LoadConfiguration only wraps a file path. Configure parses that file into signal and potential
 * lists and marks the port configured. Download, Activate, Deactivate, Unload and Disconnect each
 * set a fixed state without checking the current one, so any call order is accepted.
 * SetErrorConfiguration must come before Trigger or GetActiveErrorSet, and Activate must come
 * before the first Trigger so that it activates the set at index 0.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {

  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;

  public class EESPort : IEESPort {
    private EESPortState state = EESPortState.PORT_UNLOADED;
    private IEESPortConfig m_portConfig;
    private IErrorConfiguration m_errorConfig;
    private String m_name;
    /// <summary>
    /// Index into m_errorConfig.ErrorSets of the set last triggered. It starts at 0, and Activate
    /// sets it to -1 so that the first Trigger lands on 0.
    /// </summary>
    private int m_activeErrorSet;

    private IList<IEESSignalInfo> m_signalInfos;
    private IList<IEESPotentialInfo> m_potentialInfos;


    public EESPort(String name) {
      Console.WriteLine("EESPort.Constructor");
      this.m_name = name;
    }

    public IEESPortConfig Configuration {
      get {
        Console.WriteLine("EESPort.Configuration");
        return m_portConfig;
      }
    }

    public IErrorConfiguration ErrorConfiguration {
      get {
        Console.WriteLine("EESPort.ErrorConfiguration");
        return m_errorConfig;
      }
    }

    public EESPortState State {
      get {
        Console.WriteLine("EESPort.State");
        return state;
      }
    }

    public string Name {
      get {
        return m_name;
      }
    }

    public IList<IEESSignalInfo> SignalInfos => this.m_signalInfos;

    public IList<IEESPotentialInfo> PotentialInfos => this.m_potentialInfos;

    public void Activate() {
      Console.WriteLine("EESPort.Activate");
      state = EESPortState.PORT_ACTIVATED;
      m_activeErrorSet = -1;
    }

    public void Configure(IEESPortConfig config) {
      Console.WriteLine("EESPort.Configure");
      // The cast throws InvalidCastException for any IEESPortConfig that is not an EESPortConfig.
      // Because it sits outside the try, such a config leaves m_portConfig and the state
      // unchanged.
      m_portConfig = (EESPortConfig)config;

      var configParser = new ConfigParser.ConfigParser();
      try {
        var configPath = ((EESPortConfig)config).ConfigPath;
        configParser.ParseFile(
          configPath,
          out m_signalInfos,
          out m_potentialInfos);
      } catch (Exception) {
        // Any parse failure leaves both lists null, so SignalInfos and PotentialInfos return null,
        // but the port still becomes configured below.
        Trace.TraceWarning("Unable to parse Signals and Potentials from portconfig file. Online Query will not be available for the client process.");
        m_signalInfos = null;
        m_potentialInfos = null;
      }

      state = EESPortState.PORT_CONFIGURED;
    }

    public void Deactivate() {
      Console.WriteLine("EESPort.Deactivate");
      state = EESPortState.PORT_DOWNLOADED;
    }

    public void Download() {
      Console.WriteLine("EESPort.Download");
      state = EESPortState.PORT_DOWNLOADED;
    }

    public IErrorSet GetActiveErrorSet() {
      // Reads the set at the current index. Right after Activate the index is -1, and after
      // stepping past the last set it equals Count; with ErrorConfiguration's List both cases
      // throw ArgumentOutOfRangeException.
      Console.WriteLine("Active ErrorSet: " + m_errorConfig.ErrorSets[m_activeErrorSet].Name);
      return m_errorConfig.ErrorSets[m_activeErrorSet];
    }

    /// <summary>
    /// Does not open the file: the returned config only carries the path, which Configure later
    /// parses.
    /// </summary>
    public IEESPortConfig LoadConfiguration(String filepath) {
      Console.WriteLine("EESPort.LoadConfiguration");
      EESPortConfig config = new EESPortConfig();
      config.ConfigPath = filepath;
      return config;
    }

    public void SetErrorConfiguration(IErrorConfiguration configuration) {
      Console.WriteLine("EESPort.SetErrorConfiguration");
      m_errorConfig = configuration;
    }

    public void Trigger() {
      Console.WriteLine("EESPort.Trigger");
      // Example with two sets: after Activate the index is -1, and Trigger moves it to 0 and then
      // to 1. A third Trigger raises it to 2, the lookup throws, and the index stays at 2.
      m_activeErrorSet++;
      Console.WriteLine("Activate ErrorSet: " + GetActiveErrorSet().Name);
    }

    public void Unload() {
      Console.WriteLine("EESPort.Unload");
      state = EESPortState.PORT_CONFIGURED;
    }

    public void Update() {
      Console.WriteLine("EESPort.Update");
    }

    [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
    public void WaitForTrigger(Int64 timeout) {
      throw new System.NotImplementedException();
    }

    public void WaitForTrigger2(Double timeout) {
      throw new NotImplementedException();
    }

    public void Disconnect() {
      Console.WriteLine("EESPort.Disconnect");
      state = EESPortState.PORT_UNLOADED;
    }

    public void Dispose() {
      Console.WriteLine("EESPort.Dispose");
    }

    /// <summary>
    /// The single name returned matches the Echo method below.
    /// </summary>
    public IList<String> GetCustomMethods() {
      return new String[] { "Echo" };
    }

    [Description("Writes a message to the log and returns it.")]
    public String Echo([Description("Message to be echoed.")] String message) {
      Trace.TraceInformation("EES port: {0}", message);
      return message;
    }

  }
}

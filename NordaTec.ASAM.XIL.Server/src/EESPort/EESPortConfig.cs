/*
 * Carries the file path that LoadConfiguration stores and EESPort.Configure passes to the config
 * parser.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;

  public class EESPortConfig : PortConfig, IEESPortConfig {
    private string m_config;
    public string ConfigPath { get => m_config; set => m_config = value; }
  }
}

/*
 * Creates ports and error configurations, handing the caller's name straight to each constructor
 * and keeping no reference, so every call yields a new object.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;

  public class EESPortFactory : IEESPortFactory {

    public IEESPort CreateEESPort(string name) {
      return new NordaTec.ASAM.XIL.Server.EESPort.EESPort(name);
    }

    public IErrorConfiguration CreateErrorConfiguration(string name) {
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorConfiguration(name);
    }

  }
}

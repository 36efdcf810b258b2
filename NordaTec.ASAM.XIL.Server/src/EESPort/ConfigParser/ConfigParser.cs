namespace NordaTec.ASAM.XIL.Server.EESPort.ConfigParser {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Linq;

  /// <summary>
  /// Reads the signals and potentials of an EES port configuration file: every Signal element
  /// (attribute Name) and every Potential element (attributes Name and Type, the potential
  /// number used by the ToPotential errors), wherever they stand in the XML file.
  /// </summary>
  internal class ConfigParser {
    public void ParseFile(string path, out IList<IEESSignalInfo> signalInfos, out IList<IEESPotentialInfo> potentialInfos) {
      XDocument doc = XDocument.Load(path);
      signalInfos = doc.Descendants("Signal")
        .Select(e => (IEESSignalInfo)new EESSignalInfo((string)e.Attribute("Name")))
        .ToList();
      potentialInfos = doc.Descendants("Potential")
        .Select(e => (IEESPotentialInfo)new EESPotentialInfo((string)e.Attribute("Name"), long.Parse((string)e.Attribute("Type") ?? "0", CultureInfo.InvariantCulture)))
        .ToList();
    }
  }

  internal class EESSignalInfo : IEESSignalInfo {
    public EESSignalInfo(string name) {
      Name = name;
    }

    public string Name { get; }
  }

  internal class EESPotentialInfo : IEESPotentialInfo {
    public EESPotentialInfo(string name, long potentialType) {
      Name = name;
      PotentialType = potentialType;
    }

    public string Name { get; }

    public long PotentialType { get; }
  }
}

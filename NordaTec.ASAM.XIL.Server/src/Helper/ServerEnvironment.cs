namespace NordaTec.ASAM.XIL.Server.Helper {

  using System.IO;

  /// <summary>
  /// Paths under the user temp folder where the server keeps its working files.
  /// </summary>
  internal static class ServerEnvironment {
    public const string TempXILServerDirName = "NordaTec.ASAM.XIL.Server";
    public const string StimulationDirName = "Stimulation";

    public static string TempXILServerDirPath {
      // Path.GetTempPath returns a path ending in a separator, so plain concatenation yields
      // "<temp>\NordaTec.ASAM.XIL.Server".
      get { return Path.GetTempPath() + TempXILServerDirName; }
    }

    public static string StimulationDirPath {
      // joined with this platform's separator: libmatio opens the pattern files under it as named
      get { return Path.Combine(TempXILServerDirPath, StimulationDirName); }
    }
  }
}

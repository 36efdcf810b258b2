/*
 * Settable container that hands a log and the concurrent signal and parameter MonitorInfo maps to
 * a worker; the constructor sets none of them.
 */
using TorveVia.Interface.Common;
using Model;
using System.Collections.Concurrent;

namespace BrariVan
{
  /// <summary>
  /// 
  /// </summary>
  /// <remarks></remarks>
  public class MainThreadArgs
  {
    public ILog Log { get; set; }
    public ConcurrentDictionary<string, MonitorInfo> MonitorSignals { get; set; }
    public ConcurrentDictionary<string, MonitorInfo> MonitorParameters { get; set; }

    public MainThreadArgs()
    {
    }
  }
}

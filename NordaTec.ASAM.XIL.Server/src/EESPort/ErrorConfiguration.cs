/*
 * Keeps a named, ordered list of error sets and hands out the helpers used to build them:
 * CreateErrorSet makes a detached ErrorSet and GetErrorFactory a fresh ErrorFactory, and neither
 * touches the list. Sets join the list only through AddErrorSet or AddErrorSets and leave it
 * through RemoveAt or Clear. EESPort reads the list by index, so list order is the order in which
 * Trigger activates the sets.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using System;
  using System.Collections.Generic;

  public class ErrorConfiguration : IErrorConfiguration {
    /// <summary>
    /// No check is made on add, so duplicate and null entries are kept as given.
    /// </summary>
    private IList<IErrorSet> m_errorSets = new List<IErrorSet>();
    private string m_name;

    public ErrorConfiguration(string name) {
      Console.WriteLine("ErrorConfiguration.ErrorConfiguration");
      this.m_name = name;
    }

    public Int64 Count {
      get {
        Console.WriteLine("ErrorConfiguration.Count");
        return m_errorSets.Count;
      }
    }

    public IDictionary<string, string> CustomProperties {
      get {
        throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Returns the live list, so edits made by callers change this configuration directly.
    /// </summary>
    public IList<IErrorSet> ErrorSets {
      get {
        Console.WriteLine("ErrorConfiguration.ErrorSets");
        return m_errorSets;
      }
    }

    public string Name {
      get {
        Console.WriteLine("ErrorConfiguration.Name");
        return m_name;
      }
    }

    public void AddErrorSet(IErrorSet errorSet) {
      Console.WriteLine("ErrorConfiguration.AddErrorSet");
      m_errorSets.Add(errorSet);
    }

    /// <summary>
    /// Appends in the input's order. A null argument throws NullReferenceException from the foreach
    /// before anything is added.
    /// </summary>
    public void AddErrorSets(IList<IErrorSet> errorSets) {
      Console.WriteLine("ErrorConfiguration.AddErrorSets");
      foreach (var es in errorSets) {
        m_errorSets.Add(es);
      }
    }

    public void Clear() {
      Console.WriteLine("ErrorConfiguration.Clear");
      m_errorSets.Clear();
    }

    public IEESConfigurationFileReader CreateEESConfigurationFileReader(string fileName) {
      Console.WriteLine("ErrorConfiguration.CreateEESConfigurationFileReader");
      throw new NotImplementedException();
    }

    public IEESConfigurationFileWriter CreateEESConfigurationFileWriter(string fileName) {
      Console.WriteLine("ErrorConfiguration.CreateEESConfigurationFileWriter");
      throw new NotImplementedException();
    }

    /// <summary>
    /// The new set is not added to this configuration; the caller must pass it to AddErrorSet.
    /// </summary>
    public IErrorSet CreateErrorSet(string name, TriggerType triggerType) {
      Console.WriteLine("ErrorConfiguration.CreateErrorSet");
      return new ErrorSet(name, triggerType);
    }

    public IErrorFactory GetErrorFactory() {
      Console.WriteLine("ErrorConfiguration.GetErrorFactory");
      return new ErrorFactory();
    }

    public void Load(IEESConfigurationReader reader) {
      Console.WriteLine("ErrorConfiguration.Load");
      throw new NotImplementedException();
    }

    /// <summary>
    /// Removing a set shifts every later set down by one, so a port's next Trigger can land on a
    /// different set. An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public void RemoveAt(Int64 index) {
      Console.WriteLine("ErrorConfiguration.RemoveAt");
      m_errorSets.RemoveAt((int)index);
    }

    public void Save(IEESConfigurationWriter writer) {
      Console.WriteLine("ErrorConfiguration.Save");
      throw new NotImplementedException();
    }
  }
}

/*
 * Holds a named, ordered list of error objects together with a trigger type fixed at construction.
 * Errors are appended with AddError or AddErrors and removed with RemoveAt or Clear, and the
 * Errors getter hands out the live list itself. Copy builds a second set with the same trigger
 * type from this one's entries.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using System;
  using System.Collections.Generic;

  internal class ErrorSet : IErrorSet {
    private IList<IBaseError> m_errors = new List<IBaseError>();
    private string m_name;
    private TriggerType m_triggerType;

    public ErrorSet(string name, TriggerType triggerType) {
      this.m_name = name;
      this.m_triggerType = triggerType;
    }

    public Int64 Count {
      get {
        Console.WriteLine("ErrorSet.Count");
        return m_errors.Count;
      }
    }

    public IList<IBaseError> Errors {
      get {
        Console.WriteLine("ErrorSet.Errors");
        return m_errors;
      }
    }

    public string Name {
      get {
        Console.WriteLine("ErrorSet.Name");
        return m_name;
      }
    }

    public TriggerType TriggerType {
      get {
        Console.WriteLine("ErrorSet.Name");
        return m_triggerType;
      }
    }

    public IDictionary<string, string> CustomProperties {
      get {
        throw new NotImplementedException();
      }
    }

    public void AddError(IBaseError error) {
      Console.WriteLine("ErrorSet.AddError");
      m_errors.Add(error);
    }

    /// <summary>
    /// Passing this set's own Errors list would throw InvalidOperationException, because the list
    /// changes while it is being enumerated. Copy avoids this by calling AddErrors on the new set.
    /// </summary>
    public void AddErrors(IList<IBaseError> errors) {
      Console.WriteLine("ErrorSet.AddErrors");
      foreach (var e in errors) {
        m_errors.Add(e);
      }
    }

    public void Clear() {
      Console.WriteLine("ErrorSet.Clear");
      m_errors.Clear();
    }

    /// <summary>
    /// The copy gets its own list but holds the same error objects. Removing an entry from one set
    /// leaves the other intact, while state inside a shared error object, such as its signal list,
    /// is seen by both.
    /// </summary>
    public IErrorSet Copy(string newErrorSetName) {
      Console.WriteLine("ErrorSet.Copy");
      ErrorSet eSet = new ErrorSet(newErrorSetName, this.m_triggerType);
      eSet.AddErrors(this.m_errors);
      return eSet;
    }

    /// <summary>
    /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException, and later entries shift
    /// down by one.
    /// </summary>
    public void RemoveAt(Int64 index) {
      Console.WriteLine("ErrorSet.RemoveAt");
      m_errors.RemoveAt((int)index);
    }
  }
}

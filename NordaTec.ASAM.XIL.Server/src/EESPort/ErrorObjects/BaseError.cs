/*
 * Holds the data shared by the concrete error objects: category, signal list, load list and
 * potential type, kept in protected fields that subclass constructors fill in. The getters return
 * the stored list references as given, so changes made through SignalList or LoadTypeList, or
 * through the caller's original lists, show up in the error. A subclass constructor that never
 * sets the potential type leaves it at 0.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System;
  using System.Collections.Generic;

  internal abstract class BaseError : IBaseError {
    protected ErrorCategory m_errorCategory;
    protected IList<string> m_signals;
    protected IList<LoadType> m_loads;
    protected Int64 m_potentialType;

    public ErrorCategory ErrorCategory {
      get {
        return m_errorCategory;
      }
    }

    public ErrorType ErrorType {
      get {
        throw new NotImplementedException();
      }
    }

    public string InterruptPosition {
      get {
        throw new NotImplementedException();
      }
    }

    public IList<LoadType> LoadTypeList {
      get {
        return m_loads;
      }
    }

    public Int64 PotentialType {
      get {
        return m_potentialType;
      }
    }

    public IList<string> SignalList {
      get {
        return m_signals;
      }
    }

    public IDictionary<string, string> CustomProperties {
      get {
        throw new NotImplementedException();
      }
    }
  }
}

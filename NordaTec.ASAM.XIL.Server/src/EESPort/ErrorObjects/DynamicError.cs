namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Error that lasts for a given duration. The duration is stored as given, without any range
  /// check.
  /// </summary>
  internal class DynamicError : BaseError, IDynamicError {
    protected Int64 m_duration;

    /// <summary>
    /// ErrorCategory Dynamic
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    public DynamicError(IList<string> signals, ErrorCategory errorCategory, Int64 duration, IList<LoadType> loads) {
      // This overload leaves m_potentialType at 0.
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_duration = duration;
      m_loads = loads;
    }

    /// <summary>
    /// ErrorCategory Dynamic
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public DynamicError(IList<string> signals, ErrorCategory errorCategory, Int64 duration, IList<LoadType> loads, Int64 potentialType) {
      // Same as the overload above, but it also records the potential for the ToPotential
      // categories.
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_duration = duration;
      m_loads = loads;
      m_potentialType = potentialType;
    }

    public Int64 Duration {
      get {
        return m_duration;
      }
    }
  }
}

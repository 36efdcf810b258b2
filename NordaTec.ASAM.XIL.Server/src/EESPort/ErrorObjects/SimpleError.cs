namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using System.Collections.Generic;

  /// <summary>
  /// Static error that stays active for as long as its error set is active.
  /// </summary>
  internal class SimpleError : BaseError {
    /// <summary>
    /// ErrorCategory Simple
    /// </summary>
    /// <param name="signals">signals of the error</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="loads">loads of the signals</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public SimpleError(IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads, long potentialType) {
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_loads = loads;
      m_potentialType = potentialType;
    }
  }
}

namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System.Collections.Generic;

  /// <summary>
  /// Dynamic error with a frequency and a duty cycle. Both read 0 when the shorter constructor is
  /// used.
  /// </summary>
  internal class LooseContactError : DynamicError, ILooseContactError {
    protected double m_dutyCycle;
    protected double m_frequency;

    /// <summary>
    /// ErrorCategory LooseContact
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public LooseContactError(IList<string> signals, ErrorCategory errorCategory, long duration, IList<LoadType> loads, long potentialType) : base(signals, errorCategory, duration, loads, potentialType) {
    }

    /// <summary>
    /// ErrorCategory LooseContact
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public LooseContactError(IList<string> signals, ErrorCategory errorCategory, long duration, double frequency, double dutyCycle, IList<LoadType> loads, long potentialType) : this(signals, errorCategory, duration, loads, potentialType) {
      // The chained constructor has already set signals, category, duration, loads and potential,
      // so only the two pulse values remain.
      m_frequency = frequency;
      m_dutyCycle = dutyCycle;
    }

    public double DutyCycle {
      get {
        return m_dutyCycle;
      }
    }

    public double Frequency {
      get {
        return m_frequency;
      }
    }
  }
}

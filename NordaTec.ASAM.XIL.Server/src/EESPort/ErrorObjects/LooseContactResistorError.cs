namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System.Collections.Generic;

  internal class LooseContactResistorError : LooseContactError, ILooseContactResistorError {
    /// <summary>
    /// A value of -1.0 marks that no resistor was given, which happens when the constructor without
    /// a resistor is used.
    /// </summary>
    private double m_resistor = -1.0;

    /// <summary>
    /// ErrorCategory LooseContactResistor
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to be interrupted</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public LooseContactResistorError(IList<string> signals, ErrorCategory errorCategory, long duration, IList<LoadType> loads, long potentialType) : base(signals, errorCategory, duration, loads, potentialType) {
    }

    /// <summary>
    /// ErrorCategory LooseContact
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public LooseContactResistorError(IList<string> signals, ErrorCategory errorCategory, long duration, double resistor, double frequency, double dutyCycle, IList<LoadType> loads, long potentialType) : base(signals, errorCategory, duration, frequency, dutyCycle, loads, potentialType) {
      // This overload chains to the frequency/duty-cycle base constructor, so every field is set.
      m_resistor = resistor;
    }

    /// <summary>
    /// Resistor value by which the signal is pulled up/ down to a potential or to ground
    /// </summary>
    public double Resistor {
      get {
        return m_resistor;
      }
    }
  }
}

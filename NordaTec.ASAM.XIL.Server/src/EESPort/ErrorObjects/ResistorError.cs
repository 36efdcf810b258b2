namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System.Collections.Generic;

  /// <summary>
  /// Simple error with a resistor value. The signals, category, loads and potential are set by the
  /// SimpleError base constructor.
  /// </summary>
  internal class ResistorError : SimpleError, IResistorError {
    private double m_resistor;
    /// <summary>
    /// ErrorCategory Resistor
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="resistor">Resistor value by which the signal is pulled up/ down to a potential or to ground</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public ResistorError(IList<string> signals, ErrorCategory errorCategory, double resistor, IList<LoadType> loads, long potentialType) : base(signals, errorCategory, loads, potentialType) {
      // The resistor value is stored as given, without any sign or range check.
      m_resistor = resistor;
    }

    public double Resistor {
      get {
        return m_resistor;
      }
    }
  }
}

namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Dynamic error that also carries a resistor value.
  /// </summary>
  internal class DynamicResistorError : DynamicError, IDynamicResistorError {
    private double m_resistor;

    /// <summary>
    /// ErrorCategory Dynamic
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public DynamicResistorError(IList<string> signals, ErrorCategory errorCategory, Int64 duration, IList<LoadType> loads, Int64 potentialType) : base(signals, errorCategory, duration, loads, potentialType) {
      // This overload leaves m_resistor at 0.0, so Resistor reads 0 when none was given.
      Console.WriteLine("DynamicResistorError.DynamicResistorError no resistor");
    }

    /// <summary>
    /// ErrorCategory Dynamic
    /// </summary>
    /// <param name="signals">signal to interrupt</param>
    /// <param name="errorCategory">the ErrorCategory of the Error</param>
    /// <param name="duration">duration of pulse to interrupt</param>
    /// <param name="resistor">Resistor value by which the signal is pulled up/ down to a potential or to ground</param>
    /// <param name="potentialType">potential PIN (used in CreateErrorMultiToPotential)</param>
    public DynamicResistorError(IList<string> signals, ErrorCategory errorCategory, Int64 duration, double resistor, IList<LoadType> loads, Int64 potentialType) : this(signals, errorCategory, duration, loads, potentialType) {
      // The chained constructor has already set these fields to the same values, so only
      // m_resistor is new here; loads and potentialType come from the chained call.
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_duration = duration;
      m_resistor = resistor;
      Console.WriteLine("DynamicResistorError.DynamicResistorError with resistor");
    }

    public double Resistor {
      get {
        return m_resistor;
      }
    }
  }
}

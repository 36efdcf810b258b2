/*
 * Holds the signals, category and loads chosen by ErrorFactory.CreateErrorMultiPin2Pin until the
 * caller picks the error's form. AsSimple passes them to a SimpleErrorBuilder, and AsDynamic
 * passes them to a DynamicErrorBuilder2 along with a duration. Either method can be called any
 * number of times, and each call makes a new builder that shares the same stored lists.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory;
  using ASAM.XIL.Server.EESPort.ErrorBuilder;
  using System;
  using System.Collections.Generic;

  internal class SpecificErrorFactory2 : ISpecificErrorFactory2 {
    private ErrorCategory m_errorCategory;
    private IList<LoadType> m_loads;
    private IList<string> m_signals;

    public SpecificErrorFactory2(IList<String> signals, ErrorCategory errorCategory, IList<LoadType> loads) {
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_loads = loads;
      Console.WriteLine("SpecificErrorFactory2.SpecificErrorFactory2");
    }

    public IDynamicErrorBuilder2 AsDynamic(long duration) {
      Console.WriteLine("SpecificErrorFactory2.AsDynamic");
      return new DynamicErrorBuilder2(m_signals, m_errorCategory, duration, m_loads);
    }

    public IBaseErrorBuilder AsSimple() {
      Console.WriteLine("SpecificErrorFactory2.AsSimple");
      return new SimpleErrorBuilder(m_signals, m_errorCategory, m_loads);
    }
  }
}

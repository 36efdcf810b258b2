/*
 * Collects the description of one error, given in one of several constructor shapes, and hands it
 * on to a builder. AsSimple returns a SimpleErrorBuilder, and AsDynamic returns a
 * DynamicErrorBuilder2 using the duration passed at that point. Constructors without a potential
 * type leave it at 0. The lists are passed on by reference, so every builder made from one factory
 * shares them.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory;
  using NordaTec.ASAM.XIL.Server.EESPort.ErrorBuilder;
  using System.Collections.Generic;

  /// <summary>
  /// Holds the signals, loads, category and potential of one error until the caller picks a simple
  /// or a dynamic builder. Signals without a load get an empty load list.
  /// </summary>
  internal class SpecificErrorFactory : ISpecificErrorFactory {
    private IList<string> m_signals;
    private ErrorCategory m_errorCategory;
    private IList<LoadType> m_loads;
    /// <summary>
    /// This stays 0 unless a constructor taking a potential type sets it.
    /// </summary>
    private long m_potentialType;

    public SpecificErrorFactory(IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads) {
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_loads = loads;
    }

    /// <summary>
    /// The chained constructor runs first and stores the signals, category and loads. Only after it
    /// returns is the potential type set.
    /// </summary>
    public SpecificErrorFactory(long potentialType, IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads)
      : this(signals, errorCategory, loads) {
      m_potentialType = potentialType;
    }

    /// <summary>
    /// Loads pair with signals by position: load1 goes with signal1 and load2 with signal2.
    /// </summary>
    public SpecificErrorFactory(string signal1, string signal2, ErrorCategory errorCategory, LoadType load1, LoadType load2)
      : this(new List<string> { signal1, signal2 }, errorCategory, new List<LoadType> { load1, load2 }) {
    }

    public SpecificErrorFactory(string signal, ErrorCategory errorCategory, LoadType load)
      : this(new List<string> { signal }, errorCategory, new List<LoadType> { load }) {
    }

    public SpecificErrorFactory(long potentialType, string signal, ErrorCategory errorCategory, LoadType load)
      : this(potentialType, new List<string> { signal }, errorCategory, new List<LoadType> { load }) {
    }

    public SpecificErrorFactory(string signal, ErrorCategory errorCategory)
      : this(new List<string> { signal }, errorCategory, new List<LoadType>()) {
    }

    /// <summary>
    /// Each call returns a new builder that holds the same signal and load lists.
    /// </summary>
    public IBaseErrorBuilder AsSimple() {
      return new SimpleErrorBuilder(m_signals, m_errorCategory, m_loads, m_potentialType);
    }

    /// <summary>
    /// The duration is given only here, so one factory can produce dynamic builders with different
    /// durations.
    /// </summary>
    public IDynamicErrorBuilder2 AsDynamic(long duration) {
      return new DynamicErrorBuilder2(m_signals, m_errorCategory, duration, m_loads, m_potentialType);
    }
  }
}

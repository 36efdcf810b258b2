/*
 * Builders that turn a stored set of signals, error category, loads and potential type into an
 * error object when Create is called. BaseErrorBuilder keeps these values in protected fields that
 * the subclasses reuse. SimpleErrorBuilder only adds constructors, while DynamicErrorBuilder2 adds
 * a duration and overrides Create to produce a DynamicError instead of a SimpleError. Every value
 * is fixed at construction, so Create can be called any number of times.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort.ErrorBuilder {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorObjects;
  using NordaTec.ASAM.XIL.Server.EESPort.ErrorObjects;
  using System.Collections.Generic;

  /// <summary>
  /// Builds a simple error from the signals, category, loads and potential it was given.
  /// </summary>
  internal class BaseErrorBuilder : IBaseErrorBuilder {
    /// <summary>
    /// The builder keeps the caller's list instances, not copies. Changes the caller makes to them
    /// before Create are seen by the error being built.
    /// </summary>
    protected IList<string> m_signals;
    protected ErrorCategory m_errorCategory;
    protected IList<LoadType> m_loads;
    /// <summary>
    /// This is 0 whenever a constructor takes no potential type.
    /// </summary>
    protected long m_potentialType;

    public BaseErrorBuilder(IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads, long potentialType) {
      m_signals = signals;
      m_errorCategory = errorCategory;
      m_loads = loads;
      m_potentialType = potentialType;
    }

    /// <summary>
    /// Two signals without loads, as for interchanged pins.
    /// </summary>
    public BaseErrorBuilder(string signal1, string signal2, ErrorCategory errorCategory)
      : this(new List<string> { signal1, signal2 }, errorCategory, new List<LoadType>(), 0) {
    }

    /// <summary>
    /// Each call builds a new SimpleError from the fields, passing the same list instances every
    /// time.
    /// </summary>
    public virtual IBaseError Create() {
      return new SimpleError(m_signals, m_errorCategory, m_loads, m_potentialType);
    }
  }

  internal class SimpleErrorBuilder : BaseErrorBuilder {
    public SimpleErrorBuilder(IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads)
      : base(signals, errorCategory, loads, 0) {
    }

    public SimpleErrorBuilder(IList<string> signals, ErrorCategory errorCategory, IList<LoadType> loads, long potentialType)
      : base(signals, errorCategory, loads, potentialType) {
    }
  }

  /// <summary>
  /// Builds a dynamic error lasting the given duration.
  /// </summary>
  internal class DynamicErrorBuilder2 : BaseErrorBuilder, IDynamicErrorBuilder2 {
    private long m_duration;

    /// <summary>
    /// This overload chains to the full constructor with potential type 0.
    /// </summary>
    public DynamicErrorBuilder2(IList<string> signals, ErrorCategory errorCategory, long duration, IList<LoadType> loads)
      : this(signals, errorCategory, duration, loads, 0) {
    }

    public DynamicErrorBuilder2(IList<string> signals, ErrorCategory errorCategory, long duration, IList<LoadType> loads, long potentialType)
      : base(signals, errorCategory, loads, potentialType) {
      m_duration = duration;
    }

    /// <summary>
    /// It uses the same fields as the base plus m_duration, so the base Create is never reached for
    /// this builder.
    /// </summary>
    public override IBaseError Create() {
      return new DynamicError(m_signals, m_errorCategory, m_duration, m_loads, m_potentialType);
    }
  }
}

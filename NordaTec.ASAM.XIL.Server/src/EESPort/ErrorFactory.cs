/*
 * Turns a fault request on named signals into the next step of a builder chain, logging the method
 * name first. Single-signal methods take one signal and one load, and multi-signal methods take
 * lists of each. The ToPotential variants also pass the potential type through. The methods
 * otherwise differ mainly in the ErrorCategory they pass, which, for example, is the only
 * difference between the ToGround and ToUbatt calls shown. The class holds no fields, so one
 * instance from ErrorConfiguration.GetErrorFactory can be reused.
 */
namespace NordaTec.ASAM.XIL.Server.EESPort {
  using global::ASAM.XIL.Interfaces.Testbench.EESPort;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorBuilder;
  using global::ASAM.XIL.Interfaces.Testbench.EESPort.ErrorFactory;
  using System;
  using System.Collections.Generic;

  internal class ErrorFactory : IErrorFactory {

    /// <summary>
    /// This is the only method that returns a base builder directly, skipping the step where a
    /// caller picks a simple or dynamic form.
    /// </summary>
    public IBaseErrorBuilder CreateErrorInterchangedPins(string signal1, string signal2) {
      Console.WriteLine("ErrorFactory.CreateErrorInterchangedPins");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorBuilder.BaseErrorBuilder(signal1, signal2, ErrorCategory.EC_InterchangedPins);
    }

    /// <summary>
    /// This is the only method that returns SpecificErrorFactory2. That class stores both lists by
    /// reference, so later changes to them by the caller show up in what it builds.
    /// </summary>
    public ISpecificErrorFactory2 CreateErrorMultiPin2Pin(IList<string> signals, IList<LoadType> loads) {
      Console.WriteLine("ErrorFactory.CreateErrorMultiPin2Pin");
      return new SpecificErrorFactory2(signals, ErrorCategory.EC_MultiPin2Pin, loads);
    }

    public ISpecificErrorFactory CreateErrorMultiToGround(IList<String> signals, IList<LoadType> loads) {
      Console.WriteLine("ErrorFactory.CreateErrorMultiToGround");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signals, ErrorCategory.EC_MultiToGnd, loads);
    }

    /// <summary>
    /// The potential type goes in as the first constructor argument, ahead of the signals.
    /// </summary>
    public ISpecificErrorFactory CreateErrorMultiToPotential(long potentialType, IList<string> signals, IList<LoadType> loads) {
      Console.WriteLine("ErrorFactory.CreateErrorMultiToPotential");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(potentialType, signals, ErrorCategory.EC_MultiToPotential, loads);
    }

    public ISpecificErrorFactory CreateErrorMultiToUbatt(IList<string> signals, IList<LoadType> loads) {
      Console.WriteLine("ErrorFactory.CreateErrorMultiToUbatt");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signals, ErrorCategory.EC_MultiToBatt, loads);
    }

    /// <summary>
    /// Takes a separate load for each of the two pins, unlike the multi-pin variants, which take
    /// one list of loads.
    /// </summary>
    public ISpecificErrorFactory CreateErrorPin2Pin(string signal1, string signal2, LoadType load1, LoadType load2) {
      Console.WriteLine("ErrorFactory.CreateErrorPin2Pin");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signal1, signal2, ErrorCategory.EC_Pin2Pin, load1, load2);
    }

    public ISpecificErrorFactory CreateErrorToGround(string signal, LoadType load) {
      Console.WriteLine("ErrorFactory.CreateErrorToGround");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signal, ErrorCategory.EC_ToGnd, load);
    }

    public ISpecificErrorFactory CreateErrorToPotential(long potentialType, string signal, LoadType load) {
      Console.WriteLine("ErrorFactory.CreateErrorToPotential");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(potentialType, signal, ErrorCategory.EC_ToPotential, load);
    }

    public ISpecificErrorFactory CreateErrorToUbatt(string signal, LoadType load) {
      Console.WriteLine("ErrorFactory.CreateErrorToUbatt");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signal, ErrorCategory.EC_ToBatt, load);
    }

    public ISpecificErrorFactory CreateInterruptAtPositionError(string signal, string position) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Takes no load, unlike the other single-signal methods.
    /// </summary>
    public ISpecificErrorFactory CreateInterruptError(string signal) {
      Console.WriteLine("ErrorFactory.CreateInterruptError");
      return new NordaTec.ASAM.XIL.Server.EESPort.ErrorFactoryImpl.SpecificErrorFactory(signal, ErrorCategory.EC_Interrupt);
    }

  }
}

/*
 * Creates the objects of the signal interface set, which are segments, signal descriptions,
 * parameters and description sets. Each creator returns either an empty object from a
 * parameterless constructor or one filled from the given symbols and settings. The filled variants
 * pass their arguments straight to the matching constructor in the same order, so adding or
 * reordering a constructor parameter means changing the factory method as well. Parameter creation
 * is the only method here that catches a construction failure and reports it as an identifier
 * syntax error.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class SignalFactory : global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalFactory
    {
        #region ISignalFactory Members

        public IConstSegment CreateConstSegment()
        {
            return new ConstSegment();
        }

        /// <summary>
        /// The constant value is the last argument, after the stop trigger, in both this method and
        /// the constructor.
        /// </summary>
        public IConstSegment CreateConstSegmentBySymbols(IConstSymbol duration, IWatcher stopTrigger, ISymbol value)
        {
            return new ConstSegment(duration, stopTrigger, value);
        }

        public IDataFileSegment CreateDataFileSegment()
        {
            return new DataFileSegment();
        }

        public IDataFileSegment CreateDataFileSegmentByParameters(string fileName, string timeVectorName, string dataVectorName, string channelSource, string channelPath, string groupName, string groupSource, string groupPath, IConstSymbol duration, InterpolationTypes interpolation, IConstSymbol start, IWatcher stopTrigger)
        {
            // Twelve arguments are forwarded by position, and eight of them are strings, so
            // swapping two of them, such as a group and a channel name, still compiles but changes
            // their meaning; keep this order aligned with the DataFileSegment constructor.
            return new DataFileSegment(fileName, timeVectorName, dataVectorName, channelSource, channelPath, groupName,
                groupSource, groupPath, duration, interpolation, start, stopTrigger);
        }

        public IExpSegment CreateExpSegment()
        {
            return new ExpSegment();
        }

        public IExpSegment CreateExpSegmentBySymbols(IConstSymbol duration, ISymbol start, ISymbol stop, IWatcher stopTrigger, ISymbol tau)
        {
            // Start, stop and tau are plain symbols, so swapping them compiles silently; tau is
            // the last argument in both this method and the constructor.
            return new ExpSegment(duration, start, stop, stopTrigger, tau);
        }

        public IIdleSegment CreateIdleSegment()
        {
            throw new NotImplementedException();
        }

        public IIdleSegment CreateIdleSegmentByDuration(IConstSymbol duration, IWatcher stopTrigger)
        {
            throw new NotImplementedException();
        }

        public ILoopSegment CreateLoopSegment()
        {
            throw new NotImplementedException();
        }

        public ILoopSegment CreateLoopSegmentByLoopCount(ulong loopCount)
        {
            throw new NotImplementedException();
        }

        public INoiseSegment CreateNoiseSegment()
        {
            return new NoiseSegment();
        }

        public INoiseSegment CreateNoiseSegmentBySymbols(IConstSymbol duration, ISymbol mean, ISymbol sigma, IConstSymbol seed, IWatcher stopTrigger)
        {
            // The seed must be a constant symbol, whereas mean and sigma may be any symbol.
            return new NoiseSegment(duration, mean, sigma, seed, stopTrigger);
        }

        public IOperationSegment CreateOperationSegment()
        {
            throw new NotImplementedException();
        }

        public IOperationSegment CreateOperationSegmentBySignalSegmentsAndOperationTypes(ISignalSegment leftSegment, ISignalSegment rightSegment, OperationTypes operation)
        {
            throw new NotImplementedException();
        }

        public IOperationSignalDescription CreateOperationSignalDescription()
        {
            throw new NotImplementedException();
        }

        public IOperationSignalDescription CreateOperationSignalDescriptionBySignalDescriptionAndOperationTypes(string name, ISignalDescription leftsignal, ISignalDescription rightsignal, OperationTypes operation)
        {
            throw new NotImplementedException();
        }

        public IPulseSegment CreatePulseSegment()
        {
            return new PulseSegment();
        }

        public IPulseSegment CreatePulseSegmentBySymbols(IConstSymbol duration, ISymbol offset, ISymbol amplitude, ISymbol period, ISymbol dutyCycle, ISymbol phase, IWatcher stopTrigger)
        {
            // Offset, amplitude, period, duty cycle and phase are all ISymbol, so a mix-up in
            // their order compiles silently; the order here must match the PulseSegment
            // constructor.
            return new PulseSegment(duration, offset, amplitude, period, dutyCycle, phase, stopTrigger);
        }

        public IRampSegment CreateRampSegment()
        {
            return new RampSegment();
        }

        public IRampSegment CreateRampSegmentBySymbols(IConstSymbol duration, ISymbol start, ISymbol stop)
        {
            // Unlike the slope variant below, this ramp takes only duration, start and stop, and
            // no stop trigger.
            return new RampSegment(duration, start, stop);
        }

        public IRampSlopeSegment CreateRampSlopeSegment()
        {
            return new RampSlopeSegment();
        }

        public IRampSlopeSegment CreateRampSlopeSegmentBySymbols(IConstSymbol duration, ISymbol offset, ISymbol slope, IWatcher stopTrigger)
        {
            // The resulting segment evaluates to offset plus slope times the timestamp up to its
            // duration, using constant symbols only.
            return new RampSlopeSegment(duration, offset, slope, stopTrigger);
        }

        public ISawSegment CreateSawSegment()
        {
            return new SawSegment();
        }

        public ISawSegment CreateSawSegmentBySymbols(IConstSymbol duration, ISymbol offset, ISymbol amplitude, ISymbol period, ISymbol dutyCycle, ISymbol phase, IWatcher stopTrigger)
        {
            // Same argument shape as the pulse creator, with the same risk that swapped ISymbol
            // arguments compile unnoticed.
            return new SawSegment(duration, offset, amplitude, period, dutyCycle, phase, stopTrigger);
        }

        public ISegmentSignalDescription CreateSegmentSignalDescription()
        {
            return new SegmentSignalDescription();
        }

        public ISegmentSignalDescription CreateSegmentSignalDescriptionByName(string name)
        {
            return new SegmentSignalDescription(name);
        }

        public ISignalDescriptionParameter CreateSignalDescriptionParameter(string name, string description, double defaultValue)
        {
            // Any exception from the constructor chain is turned into the testbench's identifier
            // syntax error for the given name; the original exception is not kept.
            try
            {
                return new SignalDescriptionParameter(name, description, defaultValue);
            }
            catch
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_IDENTIFIER_SYNTAX_ERROR(name);
            }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionSet CreateSignalDescriptionSet()
        {
            // The new set starts with no descriptions, an empty custom-property dictionary and an
            // empty parameter list.
            return new SignalDescriptionSet();
        }

        public ISignalDescriptionSet CreateSignalDescriptionSetByReader(ISignalDescriptionSetReader reader)
        {
            throw new NotImplementedException();
        }

        public ISignalDescriptionSetSTIReader CreateSignalDescriptionSetSTIReaderByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public ISignalDescriptionSetSTIWriter CreateSignalDescriptionSetSTIWriterByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public ISignalDescriptionSetSTZReader CreateSignalDescriptionSetSTZReaderByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public ISignalDescriptionSetSTZWriter CreateSignalDescriptionSetSTZWriterByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public ISignalValueSegment CreateSignalValueSegment()
        {
            return new SignalValueSegment();
        }

        public ISignalValueSegment CreateSignalValueSegmentByValueAndInterpolation(ISignalValue value, InterpolationTypes interpolation)
        {
            // Only the value and the interpolation are stored; this constructor leaves Duration
            // unset.
            return new SignalValueSegment(value, interpolation);
        }

        public ISineSegment CreateSineSegment()
        {
            return new SineSegment();
        }

        public ISineSegment CreateSineSegmentBySymbols(IConstSymbol duration, ISymbol offset, ISymbol amplitude, ISymbol period, ISymbol phase, IWatcher stopTrigger)
        {
            // The sine takes no duty cycle, so it has one symbol fewer than the pulse and saw
            // creators.
            return new SineSegment(duration, offset, amplitude, period, phase, stopTrigger);
        }

        #endregion
    }
} //namespace

/*
 * Provides the testbench entry point, which hands out factories for ports, values, variable
 * references, watchers, capturing, signals, symbols, target scripts and durations. Construction
 * first adds a DLL directory, then stops unless a license query passes. Every supported factory
 * property builds a fresh object on each read, so nothing is cached or shared between calls. The
 * network and diagnostic port factories, along with the vendor, product, version and build
 * properties, throw NotSupportedException.
 */
namespace NordaTec.ASAM.XIL.Server
{
    using global::ASAM.XIL.Interfaces.Testbench;
    using global::ASAM.XIL.Interfaces.Testbench.MAPort;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Capturing;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Duration;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Error;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Signal;
    using global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Symbol;
    using global::ASAM.XIL.Interfaces.Testbench.Common.TargetScript;
    using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
    using global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
    using global::ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
    using NordaTec.ASAM.XIL.Server.Common.Capturing;
    using NordaTec.ASAM.XIL.Server.Common.Duration;
    using NordaTec.ASAM.XIL.Server.Common.Error;
    using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
    using NordaTec.ASAM.XIL.Server.Common.Signal;
    using NordaTec.ASAM.XIL.Server.Common.SignalGenerator;
    using NordaTec.ASAM.XIL.Server.Common.Symbol;
    using NordaTec.ASAM.XIL.Server.Common.TargetScript;
    using NordaTec.ASAM.XIL.Server.Common.ValueContainer;
    using NordaTec.ASAM.XIL.Server.Common.VariableRef;
    using NordaTec.ASAM.XIL.Server.EESPort;
    using NordaTec.ASAM.XIL.Server.Helper;
    using NordaTec.ASAM.XIL.Server.MAPort;
    using System;
    using System.Collections.Generic;

    public class Testbench : ITestbench
    {
        public Testbench()
        {
            // This call comes before the license query, so the check only runs after the DLL
            // directory has been added.
            NativeMethod.AddDllDir();

            if (!NativeMethod.XILAPILicensed())
            {
                string messageText = "Does not contain a valid license. The following valid licenses must be included: calneNix.DC.Option.XILAPI";
                // A failed check aborts the constructor, so no Testbench instance exists without a
                // passing license; the error code comes from the eCOMMON_INSTANCE_ERROR factory
                // method.
                throw new TorveViaPortException(global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_INSTANCE_ERROR(), messageText);
            }
        }

        /// <summary>
        /// This is an expression-bodied property like the other factories, so each access returns a
        /// new instance and two reads never give the same object.
        /// </summary>
        public IMAPortFactory MAPortFactory => new MAPortFactory();

        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IValueFactory ValueFactory => new global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.ValueFactory();

        public IVariableRefFactory VariableRefFactory => new VariableRefFactory();

        /// <summary>
        /// Each read also creates a new DurationFactory, through the property below, for the
        /// watcher factory to use.
        /// </summary>
        public IWatcherFactory WatcherFactory => new MAPortWatcherFactory(DurationFactory);

        public string BuildNumber => throw new NotSupportedException();

        public ICapturingFactory CapturingFactory => new CapturingFactory();

        public global::ASAM.XIL.Interfaces.Testbench.EESPort.IEESPortFactory EESPortFactory => new EESPortFactory();

        public global::ASAM.XIL.Interfaces.Testbench.NetworkPort.INetworkPortFactory NetworkPortFactory => throw new NotSupportedException();

        public global::ASAM.XIL.Interfaces.Testbench.DiagPort.IDiagPortFactory DiagPortFactory => throw new NotSupportedException();

        public global::ASAM.XIL.Interfaces.Testbench.ECUCPort.IECUCPortFactory ECUCPortFactory => new ECUCPort.ECUCPortFactory();

        public global::ASAM.XIL.Interfaces.Testbench.ECUMPort.IECUMPortFactory ECUMPortFactory => new ECUMPort.ECUMPortFactory();

        public ISignalGeneratorFactory SignalGeneratorFactory => new SignalGeneratorFactory();

        public ulong MajorNumber => throw new NotSupportedException();

        public string VendorName => throw new NotSupportedException();

        public string ProductName => throw new NotSupportedException();

        public string ProductVersion => throw new NotSupportedException();

        /// <summary>
        /// Lists only IMAPort, even though this class also returns EES, ECUC and ECUM port
        /// factories. A new list is built on every read, so changes a caller makes to it are not
        /// seen later.
        /// </summary>
        public IList<Type> AvailablePortTypes => new List<Type>
        {
            typeof(global::ASAM.XIL.Interfaces.Testbench.MAPort.IMAPort)
        };

        public ulong MinorNumber => throw new NotSupportedException();

        public ulong RevisionNumber => throw new NotSupportedException();

        public ISignalFactory SignalFactory => new SignalFactory();

        public ISymbolFactory SymbolFactory => new SymbolFactory();

        public ITargetScriptFactory TargetScriptFactory => new TargetScriptFactory();

        public IDurationFactory DurationFactory => new DurationFactory();
    }
}

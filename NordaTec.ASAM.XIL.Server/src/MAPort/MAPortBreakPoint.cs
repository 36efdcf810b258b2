/*
 * Pairs a watcher with the action to take when it fires, as built by
 * MAPortFactory.CreateMAPortBreakpoint2. Both values are stored as given, without validation, and
 * stay replaceable through the public setters.
 */
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System;
using TorveVia.Interface.Enum.MAPort;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortBreakPoint : IMAPortBreakpoint
    {
        public MAPortBreakPoint(IWatcher watcher, BreakpointAction breakPointAction)
        {
            Watcher = watcher;
            Action = breakPointAction;
        }

        public IWatcher Watcher { get; set; }

        public BreakpointAction Action { get; set; }
    }
}

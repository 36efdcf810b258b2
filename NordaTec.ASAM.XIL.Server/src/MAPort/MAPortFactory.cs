/*
 * Creates MA ports and breakpoints: CreateMAPort returns a new MAPort for the given name on each
 * call, the obsolete integer-returning breakpoint method always throws NotSupportedException, and
 * CreateMAPortBreakpoint2 wraps watcher and action in a new MAPortBreakPoint without checking
 * either.
 */
using System;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortFactory : IMAPortFactory
    {
        public IMAPort CreateMAPort(string name)
        {
            return new MAPort(name);
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public int CreateMAPortBreakpoint(IWatcher watcher, BreakpointAction action)
        {
            throw new NotSupportedException();
        }

        public IMAPortBreakpoint CreateMAPortBreakpoint2(IWatcher watcher, BreakpointAction action)
        {
            return new MAPortBreakPoint(watcher, action);
        }
    }
}

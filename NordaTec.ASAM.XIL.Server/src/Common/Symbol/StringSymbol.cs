/*
 * Holds a single settable string value for the string symbol interface.
 */
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;

namespace NordaTec.ASAM.XIL.Server.Common.Symbol 
{
    public class StringSymbol : IStringSymbol
    {
        public string Value { get; set; }
    }
}

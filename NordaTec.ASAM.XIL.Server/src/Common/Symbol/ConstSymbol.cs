using System;

using ASAM.XIL.Interfaces.Testbench.Common.Symbol;

namespace NordaTec.ASAM.XIL.Server.Common.Symbol
{
    /// <summary>
    /// This class implements the IConstSymbol interface for representing a symbol.
    /// </summary>
    public class ConstSymbol : IConstSymbol
    {
        public ConstSymbol()
        {
        }

        /// <param name="expression">The symbol itself.</param>
        public ConstSymbol(string expression)
        {
            // Only the expression is set here, and Value keeps its default of 0.
            this.Expression = expression;
        }

        /// <param name="value">The numeric value of this symbol.</param>
        public ConstSymbol(double value)
        {
            // Only the numeric value is set here, and Expression stays null.
            this.Value = value;
        }

        public string Expression { get; set; }

        /// <summary>
        /// The property is kept for clients of the standard that still use it, and only a compiler
        /// warning is raised.
        /// </summary>
        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public double Value { get; set; }
    }
}

/*
 * Builds constant symbols for the symbol factory interface by handing each argument straight to
 * the matching ConstSymbol constructor. No argument is checked here, so a null expression is
 * stored as given.
 */
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;

namespace NordaTec.ASAM.XIL.Server.Common.Symbol
{
    /// <summary>
    /// This class implements methods to generate symbolic constants and symbols.
    /// </summary>
    public class SymbolFactory : ISymbolFactory
    {
        /// <summary>
        /// Expression stays null and Value stays 0, since neither is set.
        /// </summary>
        public IConstSymbol CreateConstSymbol()
        {
            return new ConstSymbol();
        }

        public IConstSymbol CreateConstSymbolByExpression(string expression)
        {
            return new ConstSymbol(expression);
        }

        /// <summary>
        /// Only the obsolete Value property is filled; Expression is left null.
        /// </summary>
        public IConstSymbol CreateConstSymbolByValue(double value)
        {
            return new ConstSymbol(value);
        }
    }
}

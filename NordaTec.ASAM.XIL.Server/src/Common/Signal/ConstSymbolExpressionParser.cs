/*
 * Turns a symbol's text expression into a double. It first tries a number or an infinity keyword,
 * and then, in the overload that takes parameters, the name of a signal parameter whose default
 * value is used. The single-argument Parse never throws and reports failure as NaN, which the
 * two-argument Parse uses as its cue to try the parameter lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class ConstSymbolExpressionParser
    {
        private const string k_posInfinity_1 = "INF";
        private const string k_posInfinity_2 = "+INF";
        private const string k_negInfinity = "-INF";
        
        public static double Parse(string expression)
        {
            try
            {
                // The comparison is exact and case-sensitive, and both "INF" and "+INF" give
                // positive infinity.
                if (expression == k_posInfinity_1 || expression == k_posInfinity_2)
                {
                    return Double.PositiveInfinity;
                }

                if (expression == k_negInfinity)
                {
                    return Double.NegativeInfinity;
                }

                // The current culture is tried first. If it rejects the text, the invariant
                // culture is tried, so "1.5" still parses under a culture whose decimal separator
                // is a comma.
                if (Double.TryParse(expression, NumberStyles.Float, CultureInfo.CurrentCulture, out var number))
                {
                    return number;
                }

                return Double.Parse(expression, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return Double.NaN;
            }
        }

        public static double Parse(string expression, IList<ISignalDescriptionParameter> parameters)
        {
            var result = Parse(expression);

            if (Double.IsNaN(result))
            {
                // no direct parsable number please look for signal parameter
                var param = parameters.Where(x => x.Name == expression).FirstOrDefault();

                if (param != null)
                {
                    result = param.getDefaultValue();
                }
                else
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_TRIGGER_SYNTAX_ERROR($"XIL Server doesn't support this syntax:" +
                        $"{expression}");
                }

            }

            return result;
        }
    }
}

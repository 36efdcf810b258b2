/*
 * Accepts a trigger condition in one of two simple forms, a comparison such as "x > 0.5" or an
 * edge function such as "strictposedge(x,0.75)", and rejects anything else with a trigger syntax
 * error whenever Condition is assigned. GetSimpleSyntaxResult later re-parses the condition into a
 * variable path, a numeric level and a direction flag, resolving the path through Defines2 when it
 * names a define. Defines2 maps define names to variable references; the obsolete Defines property
 * converts to and from plain variable names.
 */
using System.Collections.Generic;
using System.Globalization;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Capture.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortConditionWatcher : IConditionWatcher
    {
        private string _condition = string.Empty;

        /// <summary>
        /// These strings must match the named groups in both patterns, because the groups are
        /// looked up through these constants.
        /// </summary>
        private const string k_keyword_fullpath = "FULLPATH";
        private const string k_keyword_value = "VALUE";
        private const string k_keyword_sign = "SIGN";
        private const string k_keyword_function = "FUNCTION";

        private const string k_sign_bigger = ">";
        private const string k_sign_smaller = "<";

        private const string k_func_strictposedge = "strictposedge";
        private const string k_func_strictnegedge = "strictnegedge";

        //For Condition="FullPath(DEFINE_1) > Value1" type condition 
        private const string k_conditionPattern1 = @"^\s*""?(?<FULLPATH>.*?)""?\s*(?<SIGN>(<|>))\s*(?<VALUE>[+-]?\d+(?:\.\d+)?)$";

        //For Condition="strictposedge(FullPath(DEFINE_1),Value1)" type condition 
        private const string k_conditionPattern2 = @"^(?<FUNCTION>(strictposedge|strictnegedge))\(""?(?<FULLPATH>.*?)""?,(?<VALUE>[+-]?\d+(?:\.\d+)?)\)$";

        /// <summary>
        /// Condition is assigned first, so an unsupported condition throws before Defines2 is set.
        /// </summary>
        public MAPortConditionWatcher(string condition, IDictionary<string, IVariableRef> defines)
        {
            Condition = condition;
            Defines2 = defines;
        }

        public string Condition
        {
            get => _condition;
            set
            {
                CheckCondition(value);
                _condition = value;
            }
        }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.")]
        public IDictionary<string, string> Defines
        {
            // Each get builds a new dictionary of variable names, so changes to the returned
            // dictionary do not reach Defines2.
            get => Defines2.ToDictionary(pair => pair.Key, pair => pair.Value.VariableName);
            // The setter replaces Defines2 with a fresh dictionary, wrapping each name in a
            // GenericVariableRef.
            set => Defines2 = value.ToDictionary(pair => pair.Key, pair => (IVariableRef)new GenericVariableRef(pair.Value));
        }

        public IDictionary<string, IVariableRef> Defines2 { get; set; }

        public double TimeOut { get; set; }

        private void CheckCondition(string condition)
        {
            // The second pattern allows no spaces, so "strictposedge(x, 0.75)" is rejected while
            // "x>0.5" and " x > 0.5" pass; the value needs digits on both sides of a decimal
            // point, so ".5" fails. A null condition makes Regex.IsMatch throw
            // ArgumentNullException rather than the syntax error.
            if (!(Regex.IsMatch(condition, k_conditionPattern1) || Regex.IsMatch(condition, k_conditionPattern2)))
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_TRIGGER_SYNTAX_ERROR(string.Format("XIL Server doesn't support this syntax:{0}", condition));
            }
        }

        public static void GetSimpleSyntaxResult(IConditionWatcher conditionWatcher, out string fullPath, out double level, out bool lower)
        {
            // lower stays true for "<" and strictnegedge; only ">" and strictposedge clear it.
            lower = true;

            try
            {
                // ex. Condition = "RampFTGen__H.RampFTFlg_D > 0.5"
                Match m1 = Regex.Match(conditionWatcher.Condition, k_conditionPattern1);
                if (m1.Success)
                {
                    fullPath = m1.Groups[k_keyword_fullpath].Value;
                    string sign = m1.Groups[k_keyword_sign].Value;
                    // InvariantCulture keeps the period as decimal separator, matching the
                    // pattern, whatever the server culture.
                    level = double.Parse(m1.Groups[k_keyword_value].Value, CultureInfo.InvariantCulture);

                    // If the captured path is a define key it is replaced by that define's
                    // variable name, otherwise the text itself is the path; with DEFINE_1 mapped
                    // to Model.Signal, "DEFINE_1 > 2" gives fullPath Model.Signal, level 2, lower
                    // false.
                    if (conditionWatcher.Defines2.TryGetValue(fullPath, out var output1))
                    {
                        fullPath = output1.VariableName;
                    }

                    if (string.Equals(sign, k_sign_bigger))
                    {
                        lower = false;
                    }
                }
                else
                {
                    // ex. Condition = "strictposedge(RampFTGen__H.RampFTFlg_D,0.75)"
                    Match m2 = Regex.Match(conditionWatcher.Condition, k_conditionPattern2);
                    if (m2.Success)
                    {
                        fullPath = m2.Groups[k_keyword_fullpath].Value;
                        string func = m2.Groups[k_keyword_function].Value;
                        level = double.Parse(m2.Groups[k_keyword_value].Value, CultureInfo.InvariantCulture);

                        if (conditionWatcher.Defines2.TryGetValue(fullPath, out var output2))
                        {
                            fullPath = output2.VariableName;
                        }

                        if (string.Equals(func, k_func_strictposedge))
                        {
                            lower = false;
                        }
                    }
                    else
                    {
                        // A condition matching neither pattern ends here; the catch below turns
                        // this into the trigger syntax error.
                        throw new ArgumentException();
                    }
                }
            }
            catch ( Exception )
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_TRIGGER_SYNTAX_ERROR(string.Format("XIL Server doesn't support this syntax:{0}", conditionWatcher.Condition));
            }
        }
    }
}

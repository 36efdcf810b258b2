/*
 * Builds a display name from a macro string: the string is split on "+" into items, and each item
 * is either literal text or a "$" keyword. A keyword may carry optional "(front;back)" delimiters.
 * GetCustomizedName resolves $MID from the Core itself and passes every other keyword to
 * GetSpecialStr. GetSpecialStr reads the block path, the array settings or the signal's parameter
 * row. Escapes are swapped for placeholders before splitting, and back to literal text only in the
 * literal branch.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Model
{
    internal static class CustomizedName
    {
        private const string k_macro_Keyword = "keyword";
        private const string k_macro_Delimiter = "delim";
        private const string k_macro_spliter = "+";
        private const char k_macro_question = '?';
        /// <summary>
        /// Keyword must start the item with "$"; delimiters sit inside the last "(...)", and any
        /// text after the last ")" is dropped. For example, "$BLK(_;)" gives keyword "$BLK" and
        /// delimiters "_" and "".
        /// </summary>
        private const string k_macroFormat = @"(?<keyword>^\$.*)\((?<delim>.*)\)";
        private const string k_special_Prefix = "$";
        private const string k_special_BlockName = "$BLK";
        private const string k_special_SubSystemName = "$SSYS";
        private const string k_special_ModuleID = "$MID";
        private const string k_special_ArrayNum = "$ARYNUM";
        private const string k_special_ArrayNumExist = "$?ARYNUM";
        private const string k_special_IDWihoutArray = "$IDWOARY";
        private const string k_special_IDWithoutArrayPPFX0 = "$IDWOARYPPFX0";
        private const string k_special_IDWithoutArrayPPFX = "$IDWOARYPPFX";

        /// <summary>
        /// Placeholders that hide the escapes "$$?", "$$" and "$+", so they are neither split on
        /// "+" nor taken as keywords.
        /// </summary>
        private const string k_rep_prefixPrefixQ = "%>prprq<%";
        private const string k_rep_prefixPrefix = "%>prpr<%";
        private const string k_rep_prefixSpliter = "%>prsp<%";

        internal static string GetCustomizedName(Core modelCore, string defaultMacro, SettingInfo settingInfo)
        {
            System.Text.StringBuilder resultBuilder = new System.Text.StringBuilder(64);
            // "$$?" must be replaced before "$$", or its "$$" part would be consumed first.
            defaultMacro = defaultMacro.Replace("$$?", k_rep_prefixPrefixQ);
            defaultMacro = defaultMacro.Replace("$$", k_rep_prefixPrefix);
            defaultMacro = defaultMacro.Replace("$+", k_rep_prefixSpliter);
            // Empty items from leading, trailing or doubled "+" are discarded.
            foreach (var macroItem in defaultMacro.Split(new string[] { k_macro_spliter }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string macro = macroItem;
                string delim_front = string.Empty;
                string delim_back = string.Empty;
                // Without a delimiter match, the whole item is the macro, and both delimiters stay
                // empty.
                Regex regex = new Regex(k_macroFormat);
                Match matchResult = regex.Match(macroItem);
                if (matchResult.Success)
                {
                    macro = matchResult.Groups[k_macro_Keyword].Value;
                    string[] spliters = matchResult.Groups[k_macro_Delimiter].Value.Split(new string[] { ";" }, System.StringSplitOptions.None);
                    if (spliters.Length > 0)
                    {
                        delim_front = spliters[0];
                    }
                    if (spliters.Length > 1)
                    {
                        delim_back = spliters[1];
                    }
                }
                // Escaped text no longer starts with "$", so only real keywords reach this branch.
                if (macro.StartsWith(k_special_Prefix))
                {
                    string specialValue = string.Empty;
                    if (macro.Equals(k_special_ModuleID, StringComparison.CurrentCultureIgnoreCase))
                    {
                        specialValue = modelCore.ModuleID;
                    }
                    else
                    {
                        specialValue = GetSpecialStr(modelCore.ModelBasicInfo,
                            settingInfo,
                            macro);
                    }
                    // An empty value drops the delimiters too, so "$?ARYNUM(_;)" adds nothing for
                    // a non-array signal.
                    if (!string.IsNullOrEmpty(specialValue))
                    {
                        resultBuilder.Append(delim_front + specialValue + delim_back);
                    }
                }
                else
                {
                    // The placeholders are replaced with literal text here, after splitting is
                    // done.
                    macro = macro.Replace(k_rep_prefixSpliter, k_macro_spliter);
                    macro = macro.Replace(k_rep_prefixPrefix, k_special_Prefix);
                    macro = macro.Replace(k_rep_prefixPrefixQ, "$+");
                    resultBuilder.Append(macro);
                }
            }
            return resultBuilder.ToString();
        }

        /// <summary>
        /// Resolves one keyword case-insensitively, except that the generic column fallback uses
        /// the name as written. Any exception yields an empty string, which the caller treats as
        /// "append nothing".
        /// </summary>
        private static string GetSpecialStr(ModelBasicInfo modelBasicInfo, SettingInfo info, string keyWord)
        {
            string result = string.Empty;
            try
            {
                if (keyWord.Equals(k_special_BlockName, StringComparison.CurrentCultureIgnoreCase))
                {
                    string[] arrays = ModelBasicInfo.GetBlockArray(info.Name);
                    // The second-to-last path element; a path with fewer than two elements throws
                    // and ends up as an empty result.
                    result = arrays[arrays.Length - 2];
                }
                else if (keyWord.StartsWith(k_special_SubSystemName, StringComparison.CurrentCultureIgnoreCase))
                {
                    string[] arrays = ModelBasicInfo.GetBlockArray(info.Name);
                    var numbMatch = Regex.Match(keyWord, @"\d+$");
                    // "$SSYS" takes the third element from the end, and a trailing number N moves
                    // it N further up. For example, "$SSYS2" on a path of six elements reads
                    // arrays[1].
                    int subIndex = 3;
                    if (numbMatch.Success)
                    {
                        subIndex += int.Parse(numbMatch.Value);
                    }
                    // The strict check leaves the result empty when the path is too short.
                    if (subIndex < arrays.Length)
                    {
                        result = arrays[arrays.Length - subIndex];
                    }
                }
                else
                {
                    if (keyWord.Equals(k_special_ArrayNum, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = info.StartingIndex.ToString();
                    }
                    else if (keyWord.Equals(k_special_ArrayNumExist, StringComparison.CurrentCultureIgnoreCase)) 
                    {
                        // The index is emitted only when the signal's array size exceeds one.
                        if (info.GetArraySize() > 1)
                        {
                            result = info.StartingIndex.ToString();
                        }
                    }
                    else if (keyWord.Equals(k_special_IDWihoutArray, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = modelBasicInfo.GetSignalParamDataRow(info)["Identifier"].ToString();
                        result = ModelBasicInfo.GetNameExcludeArrayIndex(result);
                    }
                    else if (keyWord.Equals(k_special_IDWithoutArrayPPFX0, StringComparison.CurrentCultureIgnoreCase))
                    {
                        System.Data.DataRow paramRow = modelBasicInfo.GetSignalParamDataRow(info);
                        result = paramRow["Identifier"].ToString();
                        result = ModelBasicInfo.GetNameExcludeArrayIndex(result);
                        if (!modelBasicInfo.IsMultiPort(paramRow))
                        {
                            // Strips every "/o0" occurrence, and only for rows that are not
                            // multi-port.
                            result = result.Replace("/o0", string.Empty);
                        }
                    }
                    else if (keyWord.Equals(k_special_IDWithoutArrayPPFX, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = modelBasicInfo.GetSignalParamDataRow(info)["Identifier"].ToString();
                        result = ModelBasicInfo.GetNameExcludeArrayIndex(result);

                        // The trailing "/oN" is found by the regex, but Replace then removes every
                        // occurrence of that matched text.
                        Regex reg = new Regex(@"/o\d+$");
                        Match mth = reg.Match(result);

                        if (mth.Success)
                        {
                            result = result.Replace(mth.Value, string.Empty);
                        }

                    }
                    else if (keyWord.StartsWith(k_special_Prefix))
                    {
                        System.Data.DataRow paramRow = modelBasicInfo.GetSignalParamDataRow(info);
                        // Any other keyword names a column of the parameter row, e.g. "$Unit"
                        // reads column "Unit"; a missing column throws and yields an empty result.
                        keyWord = keyWord.Substring(1);
                        result = paramRow[keyWord].ToString();
                    }
                }
            }
            catch (Exception)
            { }
            return result;
        }
    }
}

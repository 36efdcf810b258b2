/*
 * Validates and converts step conditions, which are tables of rows holding a parameter, an
 * operator, an operand and a logic word, against the channel database reached through
 * Console.Shared.RDB. Validate walks the rows and hands each parameter and operand to
 * IsStepCondParameterValid, which passes non-blank text to IsSimpleExpressionValid for channel
 * lookups, type checks and attribute-flag checks. The BindingList overloads turn StepCondRow lists
 * into a DataTable through ConvertToDataTable and reuse the DataTable versions. Other methods
 * build display and VCL expression text from a table, read such text back into rows, list eligible
 * channels, and carry a condition rename into schedules, user VCL scripts and master schedules.
 * The static Solution collections and flags such as BatteryAppUsesArrays are the shared state
 * every lookup depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace SolutionData
{
    /// <summary>
    /// The class has no fields; its methods read the static Solution members and the channel
    /// database through Console.Shared.RDB.
    /// </summary>
    public static class StepConditionHelper
    {
        /// <summary>
        /// Imported from schedulesupp.dll with ANSI strings and the cdecl convention; besides its
        /// return value it can write Invalid through the reference, which the caller reads together
        /// with the result.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("schedulesupp.dll", EntryPoint = "CEOSDlg_IsIndexedChan", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern bool IsIndexedChan(string ChanName, ref bool Invalid);
        /// <summary>Checks if a given step condition parameter or operand is valid
        /// <para>true for a valid parameter or operand</para>
        /// </summary>
        public static bool IsStepCondParameterValid(string strParam, int mode, string strSchName, string strPageName, out string strErr)
        {
            strErr = "";
            // Blank or whitespace-only input is rejected here, although IsSimpleExpressionValid
            // would accept an empty string; the message includes schedule and page only when a
            // schedule name is given.
            if (strParam.Trim() == "")
            {
                if (mode == Console.Shared.StepCondDef.OPERAND)
                {
                    if (strSchName.Length > 0)
                    {
                        strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_NEED_OPERAND, strSchName, strPageName);
                    }
                    else
                    {
                        strErr = Properties.Resources.ERR_NEED_OPERAND;
                    }

                }
                else
                {
                    if (strSchName.Length > 0)
                    {
                        strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_NEED_PARAMETER, strSchName, strPageName);
                    }
                    else
                    {
                        strErr = Properties.Resources.ERR_NEED_PARAMETER;
                    }
                }
                return false;
            }

            // The prefix starts each error message and also acts as a switch:
            // IsSimpleExpressionValid tests whether it begins with "Parameter" or "Operand" to
            // choose which channel attribute flag is required.
            string strType = "Parameter: ";

            if (mode == Console.Shared.StepCondDef.OPERAND)
                strType = "Operand: ";
            return IsSimpleExpressionValid(strParam, strType, out strErr);
        }
        public static bool IsSimpleExpressionValid(string strExp, string strExpType, out string strErr)
        {
            strErr = "";
            // Only the exact empty string is accepted here; text made only of spaces fails the
            // space check below.
            if (strExp == "")
            {
                strErr = "";
                return true;
            }
            double num = 0;
            // Plain numbers, including a leading minus such as "-5", parse here and skip every
            // channel check, ending at the final true.
            if (!double.TryParse(strExp, out num))
            {
                if (strExp.IndexOf(" ") != -1)
                {
                    strErr = strExpType + Properties.Resources.ERR_SPACES_NOT_ALLOWED;
                    return false;
                }
                bool bOprand = false;
                List<string> lstOprands = new List<string>();
                string strTempExpression = strExp;

                bool bMath = false;
                // An operator in first position is refused, so "-A" fails here, while "-5" never
                // gets this far because it parsed as a number.
                if (strExp.IndexOfAny("+-/*".ToCharArray()) == 0)
                {
                    strErr = strExpType + Properties.Resources.ERR_BEGIN_OPERATOR;
                    return false;
                }
                // Each of the four operator characters becomes ';' so one Split yields the terms;
                // more than two terms means more than one operator. For "A+B" the terms are "A"
                // and "B".
                if (-1 != strExp.IndexOfAny("+-/*".ToCharArray()))
                {
                    bMath = true;
                    strExp = strExp.Replace("+", ";");
                    strExp = strExp.Replace("-", ";");
                    strExp = strExp.Replace("*", ";");
                    strExp = strExp.Replace("/", ";");
                    string[] strExps = strExp.Split(';');
                    if (strExps.Length > 2)
                    {
                        // The one-operator message is set first so that each early return below
                        // carries it.
                        strErr = strExpType + Properties.Resources.ERR_ONE_OPERATOR;
                        // Allow negative numbers in math operations
                        int index = strTempExpression.IndexOf("-");
                        // Retry with '-' kept inside a term: the first '-' must be followed by a
                        // digit. For "A*-5" the split gives "A", "" and "5"; the '-' at index 2 is
                        // followed by '5', so the re-split of "A;-5" yields "A" and "-5". "A-B-C"
                        // fails because 'B' follows the first '-'.
                        if (index == -1 || index >= strTempExpression.Length - 1)
                            return false;
                        int val;
                        if (!int.TryParse(strTempExpression.Substring(index + 1, 1), out val))
                            return false;
                        strExp = strTempExpression;
                        strExp = strExp.Replace("+", ";");
                        strExp = strExp.Replace("*", ";");
                        strExp = strExp.Replace("/", ";");
                        strExps = strExp.Split(';');
                    }
                    foreach (string strOp in strExps)
                    {
                        // An empty term comes from two adjacent operators or a trailing one, as in
                        // "A+", which splits into "A" and "".
                        if (strOp.Length == 0)
                        {
                            strErr = strExpType + Properties.Resources.ERR_INVALID_EXPR;
                            return false;
                        }
                        // Numeric terms need no lookup; only the others are collected as channel
                        // references for the checks below.
                        if (!double.TryParse(strOp, out num))
                        {
                            bOprand = true;
                            lstOprands.Add(strOp);
                        }
                    }
                }
                else
                {
                    // Without an operator the whole text is one channel reference.
                    bOprand = true;
                    lstOprands.Add(strExp);
                }

                if (bOprand)
                {
                    bool bRet = true;
                    // Each collected term must name an existing channel. Most failures only clear
                    // bRet and keep looping, so strErr ends with the message of the last failing
                    // term, while an indexed-channel failure stops the loop at once.
                    for (int i = 0; i < lstOprands.Count; i++)
                    {
                        short s = 0;
                        int n = 0;
                        bool bopFailed = true;
                        string chanName = null; 
                        // Outside array apps the text is first resolved as an alias, and a
                        // non-empty result counts as found without a database lookup. Otherwise it
                        // is looked up as a channel name, where a non-zero return from
                        // RDBGetHandle means not found.
                        if (Solution.BatteryAppUsesArrays == false)
                        {
                            chanName = Solution.GetChannelFromAlias(lstOprands[i]);
                        }
                        if (!string.IsNullOrEmpty(chanName))
                        {
                            bopFailed = false;
                        }
                        else
                        {
                            chanName = lstOprands[i];
                            bopFailed = Console.Shared.RDB.RDBGetHandle(chanName, "Channel Name", ref s, ref n) != 0;
                        }
                        if (bopFailed)
                        {
                            strErr = strExpType + Properties.Resources.ERR_CHAN_NOT_EXIST.Replace("{0}", lstOprands[i]);
                            bRet = false;
                        }
                        else
                        {
                            double d = 0;
                            int chType = Console.Shared.RDB.GetChannelType(chanName);
                            string sType = "";
                            // -1 means the type could not be found; sType then stays empty and
                            // matches none of the type checks below.
                            if (-1 != chType)
                            {
                                sType = Console.Shared.RDB.GetChanType(chType);
                            }
                            // String channels cannot be used in a step condition; continue skips
                            // the remaining checks for this term but still checks the other terms.
                            if ((sType == "Virtual String") || (sType == "Virtual String Array"))
                            {
                                // A ", " prefix selects the expression form of the message; an
                                // empty prefix leaves strErr as it was while the term still fails.
                                if (strExpType == ", ")
                                {
                                    strErr = strExpType + string.Format(Properties.Resources.ERR_SCH_EXPRESSION_VS_CHAN, sType, chanName);
                                }
                                else if (strExpType.Length > 0)
                                {
                                    strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_VS_CHAN, strExpType, sType, chanName);
                                }
                                bRet = false;
                                continue;
                            }
                            bool isOutputArray = "Virtual Output Array" == sType;

                            // Check Indexed channel is not used as parameter.
                            bool invalid = true;
                            // invalid starts as true and matters only when the call also reports
                            // an indexed channel; the native code decides both values.
                            bool isIndexedChan = IsIndexedChan(chanName, ref invalid);
                            if (isIndexedChan && invalid)
                            {
                                strErr = string.Format(Resources.ERR_SCH_STEPCOND_INVALID_INDEX, chanName);
                                bRet = false;
                                break;
                            }
                            //The channel is not a Voa
                            if (!Solution.BatteryAppUsesArrays)
                            {
                                // Outside array apps an indexed channel is accepted only when it
                                // is a Virtual Output Array; in array apps this check is skipped.
                                if (isIndexedChan && !isOutputArray)
                                {
                                    strErr = string.Format(Resources.ERR_SCH_STEPCOND_INDEXED_NOT_VOA, chanName);
                                    bRet = false;
                                    break;
                                }
                            }
                            // Attribute flags are checked only for a single-term reference; when
                            // an operator is present, any existing non-string channel is accepted
                            // on either side.
                            if (!bMath)
                            {
                                float fChanAttributes = 0;
                                // "User Defined1" holds bit flags stored as a float, converted to
                                // an int before masking. If the read fails, the term passes
                                // without the flag check.
                                if (0 == Console.Shared.RDB.RDBGetHandleRead(chanName, "User Defined1", ref fChanAttributes))
                                {
                                    int chanAttributes = System.Convert.ToInt32(fChanAttributes);
                                    bool isParam = (chanAttributes & Console.Shared.CHAN_ATTRIBUTE.EOSPARAM) == Console.Shared.CHAN_ATTRIBUTE.EOSPARAM;
                                    bool isOp = (chanAttributes & Console.Shared.CHAN_ATTRIBUTE.EOSOPERAND) == Console.Shared.CHAN_ATTRIBUTE.EOSOPERAND;

                                    // A channel carrying both flags passes either way, and a
                                    // prefix starting with neither word skips the flag check.
                                    if (strExpType.IndexOf("Parameter") == 0 && !isParam)
                                    {
                                        strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_INVALID_PARAMETER, chanName);
                                        bRet = false;
                                    }
                                    else if (strExpType.IndexOf("Operand") == 0 && !isOp)
                                    {
                                        strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_INVALID_OPERAND, chanName);
                                        bRet = false;
                                    }
                                }
                            }
                        }
                    }
                    return bRet;
                }
            }
            // Reached by numeric input, or by an arithmetic expression whose terms are all
            // numbers, such as "2*3".
            strErr = "";
            return true;            
        }
        /*
         * @brief:  This funcion is providing builtin expression and mapping table for channel names.
         * @param:  data - param data,  BuiltInExpr - General expresion with Alias name, BuiltInVCLExpr - Expression with Invariant name,  mapChanNames - Mapping alias to invariant name. 
         */
        public static void GetExpressions(ref System.Data.DataTable data, ref string BuiltInExpr, ref string BuiltInVCLExpr, ref Dictionary<string, string> mapChanNames)
        {
            int rowCount = data.Rows.Count;
            int colCount = data.Columns.Count;
            // Both strings are appended to, not reset, so the caller's starting text stays in
            // front. Cells are read by position, and each non-empty row contributes every column,
            // empty cells included.
            for (int j = 0; j < rowCount; j++)
            {
                if (IsRowEmpty(data.Rows[j]))
                {     // on empty row
                    continue;
                }
                else
                {
                    string str;
                    for (int i = 0; i < colCount; i++)
                    {
                        // Example with map {Temp: T1} and row Temp, >, 5, AND: BuiltInExpr gains
                        // "Temp > 5 AND " and BuiltInVCLExpr gains "T1 > 5  & ", because the logic
                        // symbol already carries its own spaces.
                        str = data.Rows[j].ItemArray[i].ToString();

                        BuiltInExpr += str + " ";
                        if (str == "AND")
                        {
                            BuiltInVCLExpr += " & ";
                        }
                        else if (str == "OR")
                        {
                            BuiltInVCLExpr += " | ";
                        }
                        else
                        {
                            // Any cell matching a key is swapped for the mapped name, whatever its
                            // column; unmatched text such as operators and numbers is copied
                            // unchanged.
                            if (mapChanNames.ContainsKey(str))
                            {
                                BuiltInVCLExpr += mapChanNames[str];
                            }
                            else
                            {
                                BuiltInVCLExpr += str;
                            }
                            BuiltInVCLExpr += " ";
                        }
                    }
                }
            }
        }
        public static void GetExpressions(ref System.ComponentModel.BindingList<StepCondRow> Rows, ref string BuiltInExpr, ref string BuiltInVCLExpr, ref Dictionary<string, string> mapChanNames)
        {
            // Columns come from the StepCondRow public properties other than Parent, in the order
            // TypeDescriptor returns them; the positional reads in the DataTable overload depend
            // on that order.
            var table = ConvertToDataTable(Rows);
            GetExpressions(ref table, ref BuiltInExpr, ref BuiltInVCLExpr, ref mapChanNames);
        }
        public static string GenerateAutoDescription(ref System.Data.DataTable data)
        {
            string strRet = "";
            int rowCount = data.Rows.Count;
            // Fewer than four columns or no rows yields an empty description.
            if (data.Columns.Count < 4 || rowCount < 1)
            {
                return "";
            }

            // Cells are joined without spaces and only the first two rows are used: rows Temp, >,
            // 5, AND and Volt, <, 3 give "Temp>5 AND Volt<3". Row 0 is read even when it is empty.
            strRet = data.Rows[0].ItemArray[0].ToString();// Parameter
            strRet += data.Rows[0].ItemArray[1].ToString();  // Operator
            strRet += data.Rows[0].ItemArray[2].ToString();  // Operand
            // The logic word of row 0 and the second condition are added only when row 1 has a
            // non-blank cell.
            if (rowCount > 1 && IsRowEmpty(data.Rows[1]) == false)
            {
                strRet += " " + data.Rows[0].ItemArray[3].ToString() + " ";  // Logic
                strRet += data.Rows[1].ItemArray[0].ToString();    // Parameter2
                strRet += data.Rows[1].ItemArray[1].ToString();    // Operator2
                strRet += data.Rows[1].ItemArray[2].ToString();    // Operand2
            }
            return strRet;
        }
        public static bool IsRowEmpty(System.Data.DataRow row)
        {
            bool retVal = true;
            // A row counts as empty when every cell's text trims to nothing; DBNull cells print as
            // empty, and a row with no cells is empty.
            for (int i = 0; i < row.ItemArray.Length; i++)
            {
                if (row.ItemArray[i].ToString().Trim() != "")
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>Validates step condition, checking parameters, operands operators and logics</summary>
        /// <param name="strSchName">The Schedule file name is used to indetify the file in which error has been found to show in message box</param> 
        public static bool Validate(ref System.Data.DataTable data, string strSchName, string strPageName, out string strErr)
        {
            // nLastRow ends as the index of the last non-empty row for the second pass; if every
            // row is empty it stays 0, row 0 is skipped, and the method returns true.
            int nLastRow = 0;
            string strVal = "", strCond = "";
            strErr = "";
            int rowCount = data.Rows.Count;
            // Fewer than four columns fails with strErr left empty.
            if (data.Columns.Count < 4)
            {
                return false;
            }
            // First pass: each non-empty row needs a parameter, an operator and an operand,
            // checked in that order; the first error returns with a 1-based row number added.
            // Empty rows in between are skipped, not rejected.
            for (int i = 0; i < rowCount; i++)
            {
                if (!IsRowEmpty(data.Rows[i]))
                {
                    nLastRow = i;

                    //check parameter
                    strVal = data.Rows[i].ItemArray[0].ToString();
                    if (!IsStepCondParameterValid(strVal, Console.Shared.StepCondDef.PARAMETER, strSchName, strPageName, out strErr))
                    {
                        strErr += String.Format(Properties.Resources.ERR_AT_ROW, (i + 1).ToString());
                        return false;
                    }


                    //check operator
                    strVal = data.Rows[i].ItemArray[1].ToString();
                    // Only the empty string counts as missing; the operator text is not compared
                    // against any list.
                    if (strVal == "")
                    {
                        if (strSchName.Length > 0)
                        {
                            strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_NO_OPERATOR, strSchName, strPageName, (i + 1).ToString());
                        }
                        else
                        {
                            strErr = Properties.Resources.ERR_STEPCOND_NO_OPERATOR.Replace("{0}", (i + 1).ToString());
                        }
                        return false;
                    }

                    //check operand
                    strVal = data.Rows[i].ItemArray[2].ToString();
                    if (!IsStepCondParameterValid(strVal, Console.Shared.StepCondDef.OPERAND, strSchName, strPageName, out strErr))
                    {
                        strErr += String.Format(Properties.Resources.ERR_AT_ROW, (i + 1).ToString());
                        return false;
                    }
                }
            }
            // The second pass runs once nLastRow is known: every non-empty row except the last
            // must have a logic word, and the last must have none. With rows 0 and 2 filled and
            // row 1 empty, row 0 needs logic and row 2 must have none.
            for (int i = 0; i < rowCount; i++)
            {
                if (!IsRowEmpty(data.Rows[i]))
                {
                    // Any non-empty text counts as a logic word here; it is not compared with AND
                    // or OR.
                    strVal = data.Rows[i].ItemArray[3].ToString();
                    if (i == nLastRow)
                    {
                        //check no logic on last line
                        if (strVal.Length > 0)
                        {
                            if (strSchName.Length > 0)
                            {
                                strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_LOGIC_LASTROW, strSchName, strPageName, (i + 1).ToString());
                            }
                            else
                            {
                                strErr = Properties.Resources.ERR_STEPCOND_LOGIC_LASTROW.Replace("{0}", (i + 1).ToString());
                            }
                            return false;
                        }
                    }
                    else
                    {
                        //check logic
                        if (strVal.Length == 0)
                        {
                            if (strSchName.Length > 0)
                            {
                                strErr = string.Format(Properties.Resources.ERR_SCH_STEPCOND_NO_LOGIC, strSchName, strPageName, (i + 1).ToString());
                            }
                            else
                            {
                                strErr = Properties.Resources.ERR_STEPCOND_NO_LOGIC.Replace("{0}", (i + 1).ToString());
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        public static bool Validate(ref System.ComponentModel.BindingList<StepCondRow> Rows, out string strErr)
        {
            var table = ConvertToDataTable(Rows);
            // Empty schedule and page names make every message take its plain form.
            return Validate(ref table, "", "", out strErr);
        }
        /// <summary>
        /// Columns follow the public properties of T except "Parent"; nullable types are stored as
        /// their underlying type and null values become DBNull.
        /// </summary>
        /// <summary>The table as text for the log: one line a row, the cells separated by tabs.</summary>
        public static string ConvertToString(ref System.Data.DataTable data)
        {
            var sb = new System.Text.StringBuilder();
            foreach (System.Data.DataRow row in data.Rows)
                sb.AppendLine(string.Join("\t", row.ItemArray));
            return sb.ToString();
        }

        public static System.Data.DataTable ConvertToDataTable<T>(IList<T> data)
        {
            // The same property collection builds the columns and fills each row, so cells land in
            // matching columns.
            var properties = System.ComponentModel.TypeDescriptor.GetProperties(typeof(T));
            var datatable = new System.Data.DataTable();
            foreach (System.ComponentModel.PropertyDescriptor prop in properties)
            {
                // Parent is left out of both the columns and the cell values.
                if (prop.Name != "Parent")
                {
                    datatable.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                }
            }
            foreach (T item in data)
            {
                var row = datatable.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                {
                    if (prop.Name != "Parent")
                    {
                        row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                    }
                }
                datatable.Rows.Add(row);
            }

            return datatable;
        }

        /*
         * Propagate any changes to the custom step conditions
         * Read in any schedule and vcl files that are using the step condition and change the names
         */
        public static void PropagateStepConditionNameChange(string strOld, string strNew, bool bLabel, string strFileName = "")
        {
            // The wait cursor stays up while every schedule, script and master schedule is
            // processed and is set back to the default at the end.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor; // Show Wait Cursor
            System.ComponentModel.BindingList<Schedule> arrRef = Solution.Schedules.Items as System.ComponentModel.BindingList<Schedule>;

            for (int i = 0; i < arrRef.Count; ++i)
            {
                // Every schedule in the solution has the old text replaced in place.
                arrRef[i].ReplaceText(strOld, strNew, true);
            }
            System.ComponentModel.BindingList<Script> scripts = Solution.VCLScripts.Items as System.ComponentModel.BindingList<Script>;
            for (int i = 0; i < scripts.Count; ++i)
            {
                Script script = scripts[i];
                string path = script.FilePath.ToLower();
                // Only scripts whose lower-cased path contains one of these folder names are
                // rewritten; the last pattern has no closing backslash, so any folder name
                // starting with usermodes matches too. A script is marked dirty and saved only
                // when ReplaceStringText reports a change.
                if (path.IndexOf("\\user\\") != -1 || path.IndexOf("\\usercellbalance\\") != -1 || path.IndexOf("\\userchargetaper\\") != -1 || path.IndexOf("\\usermodes") != -1)
                {
                    // Changes in user scripts are wanted but do not require a rebuild e.g. name change on IsMostRepRestTime params
                    bool bChgDone;
                    script.Text = StepConditionHelper.ReplaceStringText(script.Text, strOld, strNew, out bChgDone);
                    if (bChgDone)
                    {
                        script.IsDirty = true;
                        script.Save(script.FilePath);
                    }
                }
            }
            // AutoNameConditions defaults to false; when it is true, label changes are not pushed
            // into master schedules.
            bool bAuto = Console.Shared.INI.ReadBOOL("AutoNameConditions", false, "");

            System.ComponentModel.BindingList<MasterSchedule> arrMSch = Solution.MasterSchedules.Items as System.ComponentModel.BindingList<MasterSchedule>;
            for (int i = 0; i < arrMSch.Count; ++i)
            {
                MasterSchedule sch = arrMSch[i];
                // Each master schedule is loaded before it is searched. With bLabel set only the
                // label is propagated, with strFileName passed along; otherwise the name is
                // propagated and the file is marked dirty and saved only when that call returns
                // true.
                sch.Load(null);
                if (bLabel)
                {
                    if (bAuto == false) // Conditions automatically get the description, so don't change them.
                        sch.PropageStepConditionLabelChange(strOld, strNew, strFileName);
                }
                else if (sch.PropagateStepConditionNameChange(strOld, strNew))
                {
                    sch.IsDirty = true;
                    sch.Save(sch.FilePath);
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default; // Show Normal Cursor
        }
        // It ignores the case, which is desired when changing a step condition name (case sensitive in vcl)
        public static string ReplaceStringText(string strOrg, string strOld, string strNew, out bool bChanged)
        {
            string strRet = "";
            // Matches are found in lower-cased copies while the output text is copied from strOrg,
            // so unmatched text keeps its casing; indices found in the copies are used to slice
            // strOrg.
            string strSrc = strOrg.ToLower();
            string strLook = strOld.ToLower();
            int startIndex = 0;
            int lookInIndex = strSrc.IndexOf(strLook, startIndex);
            int nOldLen = strOld.Length;
            bChanged = false;

            // A hit is replaced only when the characters on both sides, where present, are not
            // valid channel-name characters, so a name inside a longer name is left alone.
            // Replacing Cond1 in "x=Cond1;y=Cond12" changes the first hit; the second stays if
            // RDBIsCharValidForChanName accepts the following '2'.
            while (-1 != lookInIndex)
            {
                bool bValidChanBefore = false;  // check before strOld string
                bool bValidChan = false;        // check after strOld string
                
                if (lookInIndex > 0)
                {
                    bValidChanBefore = Console.Shared.RDB.RDBIsCharValidForChanName(System.Convert.ToChar(strSrc.Substring(lookInIndex - 1, 1)));
                }
                if ((lookInIndex + nOldLen) < strSrc.Length)
                {
                    bValidChan = Console.Shared.RDB.RDBIsCharValidForChanName(System.Convert.ToChar(strSrc.Substring(lookInIndex + nOldLen, 1)));
                }
                strRet += strOrg.Substring(startIndex, (lookInIndex - startIndex));
                //if the label found is not part of another label, then we update the file!
                if ((true != bValidChanBefore) && (true != bValidChan))
                {
                    strRet += strNew;
                    bChanged = true;
                }
                else
                {
                    // A skipped hit is written back as strOld, with the caller's casing, which can
                    // differ from the casing in strOrg.
                    strRet += strOld;
                }
                // The search resumes after the whole hit, so hits never overlap.
                startIndex = lookInIndex + nOldLen;
                lookInIndex = strSrc.IndexOf(strLook, startIndex);
            }
            // The text after the last hit, or all of strOrg when nothing was found, is appended.
            strRet += strOrg.Substring(startIndex);
            return strRet;
        }
        public static bool IsStepConditionUsed(string condName, string condLabel, out string strUsedby)
        {
            // strUsedby gets one relative path per line for each schedule or user script that uses
            // the condition; the result is true when any was found.
            strUsedby = "";
            
            System.ComponentModel.BindingList<Schedule> arrRef = Solution.Schedules.Items as System.ComponentModel.BindingList<Schedule>;
            for (int i = 0; i < arrRef.Count; ++i)
            {
                Schedule sch = arrRef[i];
                // Schedules are checked with both name and label, while scripts below are searched
                // for the name only.
                if (sch.StepConditionUsed(condName, condLabel))
                {
                    strUsedby += sch.RelativeFilePath + "\n";
                }
            }
            System.ComponentModel.BindingList<Script> scripts = Solution.VCLScripts.Items as System.ComponentModel.BindingList<Script>;
            for (int i = 0; i < scripts.Count; ++i)
            {
                Script script = scripts[i];
                string path = script.FilePath.ToLower();
                // Same user-folder filter as in PropagateStepConditionNameChange.
                if (path.IndexOf("\\user\\") != -1 || path.IndexOf("\\usercellbalance\\") != -1 || path.IndexOf("\\userchargetaper\\") != -1 || path.IndexOf("\\usermodes") != -1)
                {
                    // find variable sCondition = "NcColdWorkTimeHigherT1_EOD_73"; 
                    bool bFound = false;
                    int condlen = condName.Length;
                    int orglen = script.Text.Length;
                    bool bValidChanBefore = false;
                    bool bValidChan = false;
                    // Unlike the rename, this search is case-sensitive; each hit in a script is
                    // checked until a whole-word use is found.
                    int index = script.Text.IndexOf(condName);
                    // The loop ends at the first whole-word hit, so a script is listed once
                    // however often it uses the name.
                    while (index != -1 && !bFound)
                    {
                        bValidChanBefore = false;
                        bValidChan = false;
                        if (index > 0)
                        {
                            bValidChanBefore = Console.Shared.RDB.RDBIsCharValidForChanName(System.Convert.ToChar(script.Text.Substring(index - 1, 1)));
                        }
                        if ((index + condlen) < orglen)
                        {
                            bValidChan = Console.Shared.RDB.RDBIsCharValidForChanName(System.Convert.ToChar(script.Text.Substring(index + condlen, 1)));
                        }
                        if ((true != bValidChanBefore) && (true != bValidChan))
                        {
                            bFound = true;
                        }

                        if (bFound == true)
                        {
                            strUsedby += script.RelativeFilePath + "\n";
                        }
                        // The next search starts one character after the hit, so overlapping hits
                        // are tried as well.
                        index = (index < orglen) ? script.Text.IndexOf(condName, index + 1) : -1;
                    }
                }
            }
            return (strUsedby.Length > 0);
        }
    
        public static void GetStepCondParamsAndOperands(ref List<string> lstParams, ref List<string> lstOperands, ref Dictionary<string,string> mapChanNames)
        {
            // Fills lstParams and lstOperands with display labels of channels flagged as
            // step-condition parameters or operands, and maps each label to its channel name in
            // mapChanNames. The lists and the map are appended to, not cleared.
            float f = 0;
            string channel;
            bool isParam;
            bool isOp;
            string label;
            System.Text.StringBuilder buffAlias = new System.Text.StringBuilder(512);

            // The label field used for lists depends on the application: array BRIRIBEX apps use
            // channel names, other BRIRIBEX apps use aliases, and the rest follow
            // voSysDisplayLabelType.
            bool bUseCA = Solution.BatteryAppUsesArrays;
            bool bBIO = Solution.IsBRIRIBEX; // ie. BRIRIBEX application
            string strLabel;
            if (bBIO)
            {
                if (bUseCA)
                {
                    strLabel = "Channel Name";
                }
                else
                {
                    strLabel = "Alias"; // Batt BIO as no invariant names in them
                }
            }
            else // Batt Prod - use CustomerName != ChannelName
            {
                // on Arrays, new XP2 and XP1 can contain both invariant and customer names.
                float f1 = 0;

                // If voSysDisplayLabelType cannot be read, the method returns before any channel
                // is added. Its EU value picks the label field: 2 gives Customer Name, 3 gives
                // Module Name, and any other value gives Channel Name.
                if (Console.Shared.RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref f1) != 0)
                {
                    return;
                }
                if (f1 == 2)
                {
                    strLabel = "Customer Name";
                }
                else if (f1 == 3)
                {
                    strLabel = "Module Name";
                }
                else
                {
                    strLabel = "Channel Name";
                }
            }
            // Fetched once before the loop and reused for every channel.
            string[] ParameterDBFiles = Console.Shared.BcTS.GetBRIRIBEXParameterDBFiles(false);      // Get all BRIRIBEX parameter files.
 
            for (int i = 0; i < Console.Shared.RDB.ChannelNames.Length; i++)
            {
                channel = Console.Shared.RDB.ChannelNames[i];

                if(bBIO)
                {
                    //Validate that channel belongs to a param file, by checking the dbfile property (intended parameters only come from param files).
                    string strdbfile;
                    // In BRIRIBEX apps, only channels from cct, userdefined, p_cct, can or a BRIRIBEX
                    // parameter file are offered.
                    if (0 != Console.Shared.RDB.RDBGetDBFile(channel, out strdbfile))
                    {
                        continue;
                    }
                    // The file name without extension is compared with the fixed names and the
                    // parameter files, all ignoring case.
                    strdbfile = System.IO.Path.GetFileNameWithoutExtension(strdbfile).ToLower();
                    if ((string.Compare(strdbfile, "cct", true) != 0) && (string.Compare(strdbfile, "userdefined", true) != 0) && (string.Compare(strdbfile, "p_cct", true) != 0) && (string.Compare(strdbfile, "can", true) != 0) && (!ParameterDBFiles.Contains(strdbfile, StringComparer.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                }

                // Channels whose User Defined1 attribute cannot be read are skipped; a channel
                // flagged both ways goes into both lists.
                if (0 == Console.Shared.RDB.RDBGetHandleRead(channel, "User Defined1", ref f))
                {
                    int chanAttributes = Convert.ToInt32(f);
                    isParam = (chanAttributes & Console.Shared.CHAN_ATTRIBUTE.EOSPARAM) == Console.Shared.CHAN_ATTRIBUTE.EOSPARAM;
                    isOp = (chanAttributes & Console.Shared.CHAN_ATTRIBUTE.EOSOPERAND) == Console.Shared.CHAN_ATTRIBUTE.EOSOPERAND;
                    if (isParam || isOp)
                    {
                        Console.Shared.RDB.RDBGetHandleRead(channel, strLabel, buffAlias);
                        label = buffAlias.ToString();
                        // An empty label falls back to the channel name, so every listed channel
                        // has some text.
                        if (label.Length == 0)
                        {
                            label = channel;
                        }
                        if (isParam)
                        {
                            lstParams.Add(label);
                        }
                        if (isOp)
                        {
                            lstOperands.Add(label);
                        }
                        // When two channels share a label, the first one found keeps the mapping,
                        // while the label appears twice in the list.
                        if(false == mapChanNames.ContainsKey(label))
                        {
                            mapChanNames.Add(label, channel);
                        }
                    }
                }
            }
            // Both lists are sorted with the default string comparer.
            lstParams.Sort(); lstOperands.Sort();
        }

        public static void ReadStepConditionIntoDataTable(ref System.Data.DataTable data, string strCond)
        {
            // The four standard columns are added only to a table that has none; an existing
            // layout is filled by position.
            if (data.Columns.Count == 0)
            {
                data.Columns.Add("Parameter");
                data.Columns.Add("Operator");
                data.Columns.Add("Operand");
                data.Columns.Add("Logic");
            }
            // j runs across rows, so tokens fill the table row by row: "Temp > 5 AND Volt < 3"
            // gives Temp, >, 5, AND in row 0 and Volt, <, 3, "" in row 1. This matches the
            // BuiltInExpr text from GetExpressions, which puts one space after each cell.
            int j = 0, nColCnt = data.Columns.Count;
            // Splitting on each single space means doubled spaces yield empty tokens that take up
            // a cell, and a cell value containing a space comes back split across cells.
            string[] strVals = strCond.Split((char)' ');
            // Exactly MaxRows rows are appended after any existing rows; tokens beyond MaxRows
            // times the column count are dropped, and missing ones become empty strings.
            for (int k = 0; k < Console.Shared.FailConditionTab.MaxRows; k++)
            {
                System.Data.DataRow dr = data.NewRow();
                for (int i = 0; i < nColCnt; i++)
                {
                    if (j < strVals.Length)
                    {
                        dr.SetField<string>(data.Columns[i], strVals[j]);
                    }
                    else
                    {
                        dr.SetField<string>(data.Columns[i], "");
                    }
                    j++;
                }
                data.Rows.Add(dr);
            }
        }
    }
}

/*
 * Keeps a list of rows, each pairing a customer name with a formula, and moves them between a
 * procedure text file and the rows. Load parses "+0.0 SET name formula" lines, some wrapped in
 * #if/#else/#endif blocks, and skips #line directives. Save checks the rows, writes a temporary
 * procedure file, has Solution.ParseProcedureFile accept it, and copies it over the target. It
 * then writes a companion XML file built from the same rows. A static list of formula functions is
 * read once from the system directory and shared by all instances, and GetVCLFuncDescription and
 * GetVCLFuncPrototype read from it, so a Load must run before either is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SolutionData
{
    [Serializable]
    public class DynamicCalc : ListSolutionFile<DynamicCalcRow>
    {
        #region Variables

        /// <summary>
        /// These are the type names that IsValidDynamicCalcChannel accepts. They are compared as
        /// exact strings against the text returned by RDB.GetChanType.
        /// </summary>
        private static List<String> _DynamicCalcChanTypes = new List<String> {
            "Virtual Output",
            "Analog Output",
            "Analog Input",
            "Digital Output",
            "PWM Output"
        };

        /// <summary>
        /// AdjustFormulaString inserts a qualifying prefix before a call to any of these functions
        /// when it writes the XML file. A call is matched case-insensitively as the name followed
        /// directly by "(".
        /// </summary>
        private static List<string> _VCLFuncsForLabCalc = new List<string>
        {
            "atan", "cos", "exp","log","log10","sin","tan","abs","boxcar","inrange",
            "inv","max", "min", "mod", "pct2value","round","sepdec","sepint", "stddev",
            "tc_j","tc_k","tc_s","tc_t","trunc","value2pct"
        }; 

        // list of vcl functions
        public static List<DynCalcVCLFunc> lstDynCalcVCLFunctions = null;

        private bool _Active;
        /// <summary>
        /// Holds the path of an XML file that the next Save deletes. It is set by
        /// RecordOrgLabCalcFile, and while it is empty nothing is deleted.
        /// </summary>
        private string _OrgLabCalcFile = "";

        #endregion Variables

        #region Properties

        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                _Active = value;
            }
        }

        #endregion Properties

        #region Constructors/Destructors

        public DynamicCalc()
        { }

        /// <summary>
        /// This constructor is used for deserialization and hands both arguments to the base list
        /// so the stored rows are restored.
        /// </summary>
        public DynamicCalc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        #endregion Constructors/Destructors

        #region Methods

        /// <summary>
        /// Delegates the search to every row in order, and each row appends its own matches to
        /// Found.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            foreach (var Row in Rows)
            {
                Row.Find (Params, Found);
            }
        }

        /// <summary>
        /// Returns true right away when the file is already loaded. A null path falls back to
        /// FilePath.
        /// </summary>
        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
                return true;    // Already loaded

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            // A new binding list replaces any earlier rows. AllowNew together with the AddingNew
            // handler lets a bound grid create rows through CalcRows_AddingNew.
            _Rows = new System.ComponentModel.BindingList<DynamicCalcRow>();
            _Rows.AllowNew = true;
            _Rows.AddingNew += new System.ComponentModel.AddingNewEventHandler(CalcRows_AddingNew);

            // The file does not exist
            if (!File.Exists(LoadFilePath) && IsLoaded && IsDirty)
                return true;    // Act as if file was loaded if it does not exist and user has added a channel

            StreamReader reader = new StreamReader(LoadFilePath);
            if (reader == null)
            {
                return false;
            }

            // These two lists run in parallel, so the name at index i belongs to the formula at
            // index i. Every branch that adds to one list also adds to the other, which keeps them
            // the same length for the loop that builds rows.
            List<String> _customerNames = new List<String>();
            List<String> _formulas = new List<String>();
            String strThisLine = "";
            int iPos = 0;
            // Each pass handles one statement: either a plain SET line, or an #if block spread
            // over several lines that the inner reads consume.
            while (!reader.EndOfStream)
            {
                strThisLine = reader.ReadLine().Trim();
                if (IsLineNumberLine(strThisLine))
                    continue;

                // A block starts only when the line begins with "#if". The condition is everything
                // after those three characters, leading space included, so "#if (A>1)" gives "
                // (A>1)". That lets "#if" + condition rebuild the original line later.
                iPos = strThisLine.IndexOf("#if");
                if (iPos == 0)
                {
                    String strCondition = "";
                    String strCustName = "";
                    String strFormula1 = "";
                    String strFormula2 = "";

                    // Get the Condition
                    strCondition = strThisLine.Substring(iPos + 3);
                    // Reaching the end of the stream inside a block stops all parsing. The rows
                    // collected before that point are still built after the loop.
                    if (reader.EndOfStream)
                        break;
                    strThisLine = reader.ReadLine().Trim();
                    // Between two lines of a block, at most one #line directive is skipped.
                    if (IsLineNumberLine(strThisLine))
                    {
                        if (reader.EndOfStream)
                            break;
                        strThisLine = reader.ReadLine().Trim();
                    }
                    // Inside a block the SET text may sit anywhere on the line. The name runs from
                    // after the 9-character "+0.0 SET " up to the first space, and the formula is
                    // the rest. For example, "+0.0 SET Out1 A+B" gives name "Out1" and formula
                    // "A+B".
                    iPos = strThisLine.IndexOf("+0.0 SET ");
                    if (iPos == -1)
                    {
                        // An #if followed straight by #endif holds no formula, so the block is
                        // dropped without adding a row.
                        if (strThisLine.IndexOf("#endif") != -1)
                            continue;
                    }
                    else
                    {
                        strThisLine = strThisLine.Substring(iPos + 9);
                        iPos = strThisLine.IndexOf(" ");
                        if (iPos == -1)
                        {
                            // A SET line with no space after the name ends parsing of the whole
                            // file.
                            break;
                        }
                        strCustName = strThisLine.Substring(0, iPos);
                        strFormula1 = strThisLine.Substring(iPos + 1);
                        if (reader.EndOfStream)
                            break;

                        strThisLine = reader.ReadLine().Trim();
                        if (IsLineNumberLine(strThisLine))
                        {
                            if (reader.EndOfStream)
                                break;
                            strThisLine = reader.ReadLine().Trim();
                        }
                    }

                    // After the first branch the next line has to be #else or #endif. Any other
                    // line ends parsing.
                    if (-1 == strThisLine.IndexOf("#else"))
                    {
                        if (-1 == strThisLine.IndexOf("#endif"))
                            break;
                        _customerNames.Add(strCustName);
                        strCondition = strCondition.TrimEnd();
                        strFormula1 = strFormula1.Trim();
                        // The stored formula keeps its block form, joined with CRLF, for example
                        // "#if (A>1)\r\nA+B\r\n#endif". Save later splits on exactly these CRLFs.
                        _formulas.Add("#if" + strCondition + "\r\n" + strFormula1 + "\r\n#endif");

                    }
                    else
                    {
                        if (reader.EndOfStream)
                            break;

                        strThisLine = reader.ReadLine().Trim();
                        if (IsLineNumberLine(strThisLine))
                        {
                            if (reader.EndOfStream)
                                break;
                            strThisLine = reader.ReadLine().Trim();
                        }

                        // If #else is followed directly by #endif, the else formula stays empty.
                        // In that case the #endif line has already been consumed here. If instead
                        // the else branch has a SET line, the #endif that follows it is read by
                        // the outer loop, which ignores it.
                        if (strThisLine.IndexOf("#endif") == -1)
                        {
                            iPos = strThisLine.IndexOf("+0.0 SET ");
                            if (iPos == -1)
                                break;
                            strThisLine = strThisLine.Substring(iPos + 9);
                            iPos = strThisLine.IndexOf(" ");
                            if (iPos == -1)
                                break;
                            // The name on the else branch's SET line replaces the name taken from
                            // the #if branch.
                            strCustName = strThisLine.Substring(0, iPos);
                            strFormula2 = strThisLine.Substring(iPos + 1);
                        }
                        _customerNames.Add(strCustName);
                        strCondition = strCondition.TrimEnd();
                        strFormula1 = strFormula1.Trim();
                        strFormula2 = strFormula2.Trim();
                        String strCondMin = "#if" + strCondition + "\r\n" + strFormula1 + "\r\n#else" + "\r\n" + strFormula2 + "\r\n#endif";
                        // This removes the blank line left behind when a branch formula is empty.
                        // For example, "#if c\r\n\r\n#else\r\nB\r\n#endif" becomes "#if
                        // c\r\n#else\r\nB\r\n#endif".
                        strCondMin = strCondMin.Replace("\r\n\r\n", "\r\n");
                        _formulas.Add(strCondMin);
                    }
                }
                else
                {
                    // Outside a block, a row is created only when "+0.0 SET " starts the line
                    // exactly. Header, footer and stray directive lines fall through and are
                    // ignored.
                    iPos = strThisLine.IndexOf("+0.0 SET ");
                    if (iPos == 0)
                    {
                        strThisLine = strThisLine.Substring(9);
                        iPos = strThisLine.IndexOf(" ");
                        if (iPos != -1)
                        {
                            _customerNames.Add(strThisLine.Substring(0, iPos));
                            _formulas.Add(strThisLine.Substring(iPos + 1).Trim());
                        }
                    }
                }
            }
            reader.Close();

            // BindingList.Add does not raise AddingNew, so these rows keep the parsed name and
            // formula rather than being replaced by empty ones.
            for (int i = 0; i < _customerNames.Count; i++)
            {
                DynamicCalcRow row = new DynamicCalcRow(this, _customerNames[i], _formulas[i]);
                _Rows.Add(row);
            }

            // The function list is static and is loaded only by the first Load that finds it null.
            // Every later instance reuses it.
            if (lstDynCalcVCLFunctions == null)
                LoadDynamicCalcVCLFunctionList();

            return true;
        }

        /// <summary>
        /// Searches linearly for an exact, case-sensitive name and returns an empty string when no
        /// entry matches. The list must already have been filled by a Load.
        /// </summary>
        public static string GetVCLFuncDescription(string strFuncName)
        {
            for (int i = 0; i < lstDynCalcVCLFunctions.Count; i++)
            {
                if (lstDynCalcVCLFunctions[i].Name == strFuncName)
                    return lstDynCalcVCLFunctions[i].Description;
            }

            return "";
        }

        /// <summary>
        /// Works the same way as GetVCLFuncDescription but returns the prototype. If a name appears
        /// more than once, the first entry wins.
        /// </summary>
        public static string GetVCLFuncPrototype(string strFuncName)
        {
            for (int i = 0; i < lstDynCalcVCLFunctions.Count; i++)
            {
                if (lstDynCalcVCLFunctions[i].Name == strFuncName)
                {
                    return lstDynCalcVCLFunctions[i].Prototype;
                }
            }

            return "";
        }
    
        /// <summary>
        /// Each line of the file holds a name, a prototype and a description, separated by tabs.
        /// Blank lines and lines starting with '*' are skipped. A missing file leaves the list
        /// empty but not null, so later Loads do not try to read it again.
        /// </summary>
        private void LoadDynamicCalcVCLFunctionList()
        {
            lstDynCalcVCLFunctions = new List<DynCalcVCLFunc>();

            // The folder is read from the $SYSTEMDIR INI value, and the file name
            // FormulaFunctions.txt is appended to it.
            string strFile = Path.Combine(Console.Shared.INI.Read(null, "$SYSTEMDIR", ""), "FormulaFunctions.txt");

            if (!File.Exists(strFile))
            {
                return;
            }

            StreamReader reader = new StreamReader(strFile);

            while (!reader.EndOfStream)
            {
                string strLoc = reader.ReadLine().Trim();
                if (strLoc.Length == 0 || strLoc[0] == '*')
                    continue;

                string[] strLocs = strLoc.Split(new char[] { '\t' });
                if (strLocs.Length == 0)
                    return;

                string strFuncName = "";
                string strProto = "";
                string strDesc = "";

                strFuncName = strLocs[0];
                
                if (strLocs.Length > 1)
                    strProto = strLocs[1].Replace("\\n", "\n");

                if (strLocs.Length > 2)
                    strDesc = strLocs[2];

                DynCalcVCLFunc func = new DynCalcVCLFunc(strFuncName, strProto, strDesc);
                lstDynCalcVCLFunctions.Add(func);
            }

            reader.Close();
        }

        /// <summary>
        /// A row added from a bound grid starts with an empty name and formula and is tied to this
        /// calc.
        /// </summary>
        private void CalcRows_AddingNew(Object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            e.NewObject = new DynamicCalcRow(this, "", "");
        }

        /// <summary>
        /// Collects the customer names of all RDB channels whose type passes
        /// IsValidDynamicCalcChannel, with no message boxes shown, and returns them sorted with
        /// SortHelper.CompareNatural.
        /// </summary>
        public string[] GetDynamicCalcChannels()
        {
            List<String> _dynamicCalcChannels = new List<String>();

            // Get all the channels
            var customerNames = new StringBuilder(512);
            foreach (String strChan in Console.Shared.RDB.ChannelNames)
            {
                // Only want these channel types
                if (IsValidDynamicCalcChannel(strChan, false))
                {
                    Console.Shared.RDB.RDBGetHandleRead(strChan, "Customer Name", customerNames);
                    _dynamicCalcChannels.Add(customerNames.ToString());
                }
            }

            _dynamicCalcChannels.Sort(Console.Shared.SortHelper.CompareNatural);

            return _dynamicCalcChannels.ToArray();
        }

        /// <summary>
        /// Reads the numeric "Channel Type" of the channel from the RDB, turns it into a type name,
        /// and checks that name against _DynamicCalcChanTypes. When bShowMsg is true and the check
        /// fails, a message naming the type is shown.
        /// </summary>
        public bool IsValidDynamicCalcChannel(string strChan, bool bShowMsg)
        {
            short iChanType = 0;


            Console.Shared.RDB.RDBGetHandleRead(strChan, "Channel Type", ref iChanType);
            string type = Console.Shared.RDB.GetChanType(iChanType);

            if (_DynamicCalcChanTypes.Contains(type))
                return true;

            if (bShowMsg)
                Solution.MsgBox(String.Format(Resources.DYNACALC_INVALID_CHAN_TYPE, type));

            return false;
        }

        private bool IsLineNumberLine(String line)
        {
            // Callers trim the line first, so a directive counts only when "#line" opens the line.
            if (line.IndexOf("#line") == 0)
                return true;

            return false;
        }

        #region Save methods

        /// <summary>
        /// Checks run in this order: the row limit, the formula count of each row, the checks made
        /// while writing the temp file, and finally the parse. Each failure returns false before
        /// the target file is touched. Only after all of them pass are the target and the XML file
        /// rewritten.
        /// </summary>
        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
                NewFilePath = FilePath;

            // check how many rows are in the calc
            if (_Rows.Count > (Console.Shared.calneNixLimits.MAX_DYNCALC_LINES))
            {
                Solution.MsgBox(String.Format(Resources.DYNACALC_EXCEED_MAX_ROWS, Name, _Rows.Count, Console.Shared.calneNixLimits.MAX_DYNCALC_LINES));
                return false;
            }

            // check each row has only one formula not including
            // the case with #if, #else.
            for (int i = 0; i < _Rows.Count; i++)
            { 
                // A formula may hold literal "\n" escapes from a one-line editor. Turning them
                // into CRLF lets CheckNumOfFormula count separate lines. Row numbers in messages
                // start at 1.
                String strFormula = _Rows[i].Formula.Replace("\\n", "\r\n");
                if (!CheckNumOfFormula(strFormula, i + 1))
                {
                    return false;
                }
            }
            // create temp file.
            String strTempFilePath = NewFilePath + ".tmp";
            // Any partly written temp file is deleted on failure, so a failed Save leaves only the
            // files that existed before it.
            if (!GenerateDynamicCalcTempFile(strTempFilePath))
            {
                File.Delete(strTempFilePath);
                return false;
            }
            // Do a test compile on the thing
            if (!Solution.ParseProcedureFile(strTempFilePath, false))
            {
                File.Delete(strTempFilePath);
                return false;
            }

            // The existing target file is overwritten only after the parse has accepted the temp
            // file.
            File.Copy(strTempFilePath, NewFilePath, true);
            File.Delete(strTempFilePath);

            // delete the old labcalc file if name changed....
            if (_OrgLabCalcFile.Length > 0 && File.Exists(_OrgLabCalcFile))
                File.Delete(_OrgLabCalcFile);

            // generate labcalc file from dynamic calc file....
            GenerateLabCalcFile(NewFilePath);

            return true;
        }

        /// <summary>
        /// Counts the lines that are not empty and do not start with '#'. At most one such line is
        /// allowed, or two when the formula holds both "#if" and "#else". For example, "#if
        /// (A=1)\r\nB\r\n#else\r\nC\r\n#endif" has two formula lines and passes, while "B\r\nC" has
        /// two lines with no #if and fails. The directive checks use the formula's original casing.
        /// </summary>
        public bool CheckNumOfFormula(string strFormula, int iRow)
        {
            // Splitting on '\n' and then removing '\r' handles both LF and CRLF line endings.
            String[] strFormulas = strFormula.ToLower().Split('\n');
            int iNumFormula = 0;
            foreach(String str in strFormulas)
            {
                String strTemp = str.Trim().Replace("\r", "");
                if (strTemp.Length > 0 && strTemp.Substring(0, 1) != "#")
                    iNumFormula++;
            }   

            int iMaxFormula = 0;
            if (strFormula.IndexOf("#if") == -1) // no condition statement
                iMaxFormula = 1;
            else if (strFormula.IndexOf("#else") == -1) // #if..., no else
                iMaxFormula = 1;
            else
                iMaxFormula = 2; // if...else...
            if (iNumFormula > iMaxFormula)
            {
                if (strFormula.IndexOf("#if") == -1)
                {
                    Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_ONE_FORMULA, iRow));
                }
                else
                { 
                    Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_ONE_FORMULA_CONDITION, iRow));
                }
                return false;
            }
            return true;
        }
                
        private bool GenerateDynamicCalcTempFile(string strFile)
        {
            StreamWriter writer;

            writer = new StreamWriter(strFile);
            writer.WriteLine("$PROCEDURE " + Name + " level=0");
            writer.WriteLine("#line 2 \"" + Name + "\"");

            for (int i = 0; i < _Rows.Count; i++)
            {
                String strCustName = _Rows[i].CustomerName;
                String strFormula = _Rows[i].Formula.Trim();
                if (strCustName.Length == 0)
                {
                    writer.Close();
                    Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_CUSTNAME_EMPTY, i + 1));
                    return false;
                }
                if (strFormula.IndexOf("#elseif") != -1)
                {
                    writer.Close();
                    Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_ELSEIF_ATROW, i + 1));
                    return false;
                }

                // check more than one #if are in the formula.
                int iPos = strFormula.IndexOf("#if");
                if (iPos != -1)
                {
                    if (strFormula.IndexOf("#if", iPos + 1) != -1)
                    {
                        writer.Close();
                        Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_MULTI_IFS_ATROW, i + 1));
                        return false;
                    }
                }

                iPos = strFormula.IndexOf("#if");
                int iErrorLevel = 0;
                if (iPos != -1)
                {
                    // A conditional formula without CRLF is in single-line form, with literal "\n"
                    // escapes, and goes to SaveFormulaLine. A multi-line conditional goes to
                    // SaveFormulaLineWithSlashN with bIncLineNum false, so no #line directive is
                    // written for that row.
                    if (strFormula.IndexOf("\r\n") == -1)
                    {
                        writer.WriteLine("#line " + (i + 2).ToString());
                        iErrorLevel = SaveFormulaLine(ref writer, strCustName, strFormula);
                    }
                    else
                    {
                        iErrorLevel = SaveFormulaLineWithSlashN(ref writer, strCustName, strFormula, (i + 2), false);
                    }
                }
                else
                {
                    writer.WriteLine("#line " + (i + 2).ToString());
                    writer.WriteLine("+0.0 SET " + strCustName + " " + strFormula);
                }

                // Code -1 means no SET line came before #else or the end of the formula. Code -2
                // means an #else was found with no SET line after it. Only
                // SaveFormulaLineWithSlashN returns these codes.
                if (iErrorLevel == -1 || iErrorLevel == -2)
                {
                    writer.Close();
                    if (iErrorLevel == -1)
                    {
                        Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_NO_CALCULATION_ATROW, Name, i + 1));
                    }
                    else
                    {
                        Solution.MsgBox(String.Format(Resources.ERR_DYNACALC_NO_ELSE_CALCULATION_ATROW, Name, i + 1));
                    }
                    return false;
                }
            }
            // Load skips this closing line because it does not start with "+0.0 SET ".
            writer.WriteLine("$END-PROCEDURE");

            writer.Close();
            return true;
        }
        /*
        // save dyncalc formulas as:
        //   #if condition
        //      +0.0 SET <Cust Name> <Formula Line #1>
        //   #else
        //      +0.0 SET <Cust Name> <Formula Line #n>
        //   #endif
        // or
        //   #if condition
        //      +0.0 SET <Cust Name> <Formula Line #1>
        //   #endif
        */
        public int SaveFormulaLine(ref StreamWriter writer, String strCustName, String strFormula)
        {
            int iRet = 0;
            int iPos = strFormula.IndexOf("#if");
            if (iPos != -1)
            {
                String strCondition = "", strFormula1, strFormula2;
                // The condition ends at the last ')' before the first "\n" escape. For "
                // (A>1)\nB\n#else\nC\n#endif", the escape is at index 6 and the ')' at index 5, so
                // the condition is " (A>1)" and the remaining text starts at the escape.
                String strLeftMatch = strFormula.Substring(iPos + 3);
                int iCondEnd = strLeftMatch.IndexOf("\\n");
                iPos = (iCondEnd == -1) ? strLeftMatch.LastIndexOf(')') : strLeftMatch.LastIndexOf(')', iCondEnd);
                if (iPos != -1)
                {
                    strCondition = strLeftMatch.Substring(0, iPos + 1);
                    strLeftMatch = strLeftMatch.Substring(iPos + 1);
                }
                else
                {
                    // When the condition has no parentheses, it runs up to the first "\n" escape.
                    // The two-character escape itself is skipped.
                    iPos = strLeftMatch.IndexOf("\\n");
                    if (iPos == -1)
                    {
                        strCondition = strLeftMatch;
                    }
                    else
                    {
                        strCondition = strLeftMatch.Substring(0, iPos);
                        strLeftMatch = strLeftMatch.Substring(iPos + 2);
                    }
                }
                iPos = strLeftMatch.IndexOf("#else");
                if (iPos != -1)
                {
                    // Two condition case
                    strFormula1 = strLeftMatch.Substring(0, iPos);
                    strLeftMatch = strLeftMatch.Substring(iPos + 5);
                    iPos = strLeftMatch.IndexOf("#endif");
                    // If #endif is missing, iPos ends up as -1. The check below then writes the
                    // whole formula as a single plain SET line.
                    if (iPos != -1)
                    {
                        strFormula2 = strLeftMatch.Substring(0, iPos);
                        writer.WriteLine("#if " + strCondition.Trim());
                        writer.WriteLine("+0.0 SET " + strCustName + " " + strFormula1.Replace("\\n", "").Trim());
                        writer.WriteLine("#else");
                        writer.WriteLine("+0.0 SET " + strCustName + " " + strFormula2.Replace("\\n", "").Trim());
                        writer.WriteLine("#endif");
                    }
                }
                else
                {
                    // one condition case
                    iPos = strLeftMatch.IndexOf("#endif");
                    if (iPos != -1)
                    {
                        strFormula1 = strLeftMatch.Substring(0, iPos);
                        writer.WriteLine("#if " + strCondition.Trim());
                        writer.WriteLine("+0.0 SET " + strCustName + " " + strFormula1.Replace("\\n", "").Trim());
                        writer.WriteLine("#endif");
                    }
                }
            }
            // This also covers a formula that contains no "#if" at all.
            if (iPos == -1)
                writer.WriteLine("+0.0 SET " + strCustName + " " + strFormula);
            return iRet;
        }

        /// <summary>
        /// Splits the formula on CRLF. Lines that start with '#' are written unchanged, and every
        /// other line becomes a SET line for strCustName. The flags record a SET line before any
        /// #else (bFormulaIf) and a SET line after an #else (bFormulaEXIf). For example, "#if
        /// (A=1)\r\nB\r\n#endif" writes "#if (A=1)", "+0.0 SET name B" and "#endif", and returns 0.
        /// </summary>
        public int SaveFormulaLineWithSlashN(ref StreamWriter writer, String strCustName, String strFormula, int iLine, bool bIncLineNum)
        {
            int iPos;
            int iLineNum = 0;
            int iErrorLevel = 0;
            bool bFormulaIf = false;
            bool bFormulaElse = false;
            bool bFormulaEXIf = false;
            iPos = strFormula.IndexOf("\r\n");
            while (iPos != -1)
            {
                String strLeftMatch = strFormula.Substring(0, iPos);
                if (bIncLineNum)
                    writer.WriteLine("#line " + (iLine + iLineNum).ToString());
                if (strLeftMatch.Length > 0 && (strLeftMatch.Substring(0, 1) == "#")) // must be #if, #else, #endif, must don't add +0.0 SET
                {
                    writer.WriteLine(strLeftMatch);
                    if (strLeftMatch.IndexOf("#else") == 0)
                        bFormulaElse = true;
                }
                else
                {
                    writer.WriteLine("+0.0 SET " + strCustName + " " + strLeftMatch);
                    if (bFormulaElse)
                        bFormulaEXIf = true;
                    else
                        bFormulaIf = true;
                }
                // Every segment after the first is trimmed. The first segment depends on the
                // caller having trimmed the formula.
                strFormula = strFormula.Substring(iPos + 2).Trim();
                iPos = strFormula.IndexOf("\r\n");
                if (bIncLineNum)
                    iLineNum++;
            }
            // The text after the last CRLF is written as it is and never becomes a SET line, so it
            // is expected to be the closing #endif.
            writer.WriteLine(strFormula);

            if (!bFormulaIf)
                iErrorLevel = -1;
            else if (bFormulaElse && !bFormulaEXIf)
                iErrorLevel = -2;

            return iErrorLevel;
        }
        #endregion Save methos

        /// <summary>
        /// Writes an XML file describing the same rows. The calc and output lists each row as
        /// "Slice:" plus its name. The Slice section declares the input channels with their units,
        /// followed by one ch element per row. Each row's formula is rewritten by
        /// AdjustFormulaString, escaped for XML, and split into cond elements.
        /// </summary>
        private void GenerateLabCalcFile(string SavePath)
        {
            StreamWriter writer;

            // Replaces the last three characters of the saved file path, assuming a three-letter extension.
            // "calc.prc" becomes "calc.xml".
            writer = new StreamWriter(SavePath.Substring(0, SavePath.Length - 3) + "xml");
            if (writer == null)
            {
                Solution.MsgBox(String.Format(Resources.DYNACALC_ERROR_OPEN_LABCALC_FILE, Name));
                return;
            }
            // Uses local time in a 12-hour format with an AM/PM marker.
            String strTime = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt");
            writer.WriteLine("<csd auth=\" \" major=\"1\" minor=\"0\" rev=\"" + Name + "\" time=\"" + strTime + "\">");
            writer.WriteLine("\t<desc />");
            writer.WriteLine("\t<revs />");
            writer.WriteLine("\t<calc>");
            for (int i = 0; i < _Rows.Count; i++)
            {
                writer.WriteLine("\t\t<ch name=\"Slice:" + _Rows[i].CustomerName + "\" dtype=\"Double\" unit=\"\" />");
            }
            writer.WriteLine("\t</calc>");

            writer.WriteLine("\t<output>");
            for (int i = 0; i < _Rows.Count; i++)
            {
                writer.WriteLine("\t\t<ch name=\"Slice:" + _Rows[i].CustomerName + "\" dtype=\"Double\" unit=\"\" />");
            }
            writer.WriteLine("\t</output>");

            writer.WriteLine("\t<sect name=\"Slice\" scv=\"\">");
            writer.WriteLine("\t\t<desc />");
            List<String> strChans = new List<string>();
            List<String> strChanUnits = new List<string>();
            // Passing false leaves out variables that are row names, so only channels from outside
            // this calc are declared as inputs.
            GetFormulaChannels(ref strChans, ref strChanUnits, false);
            for (int j = 0; j < strChans.Count; j++)
            {
                writer.WriteLine("\t\t<ch name=\"" + strChans[j] + "\" dtype=\"Double\" unit=\"" + strChanUnits[j] + "\" tag=\"\">");
                writer.WriteLine("\t\t\t<desc />");
                writer.WriteLine("\t\t</ch>");
            }

            List<String> formulaStrChans = new List<string>();
            List<String> formulaStrChanUnits = new List<string>();
            // Passing true keeps row names in the list, so AdjustFormulaString also prefixes
            // references to other rows' outputs with "Slice:".
            GetFormulaChannels(ref formulaStrChans, ref formulaStrChanUnits, true);
            for (int i = 0; i < _Rows.Count; i++)
            {
                String strFormula = AdjustFormulaString(_Rows[i].Formula, ref formulaStrChans);

                writer.WriteLine("\t\t<ch name=\"" + _Rows[i].CustomerName + "\" dtype=\"Double\" unit=\"" + _Rows[i].Units + "\" tag=\"\">");
                writer.WriteLine("\t\t\t<desc />");

                int iPos = strFormula.IndexOf("#if");
                // The ampersand is replaced first so that the ampersands added by the later entity
                // replacements are not escaped a second time.
                strFormula = strFormula.Replace("&", "&amp;");
                strFormula = strFormula.Replace("<", "&lt;");
                strFormula = strFormula.Replace(">", "&gt;");
                strFormula = strFormula.Replace("\"", "&quot;");
                strFormula = strFormula.Replace("'", "&apos;");

                if (iPos == -1)
                {
                    // A formula with no condition becomes a single cond element whose Exp is
                    // "Else".
                    writer.WriteLine("\t\t\t<cond name=\"Condition\" Exp=\"Else\" link=\"\">" + strFormula + "</cond>");
                }
                else
                {
                    // AdjustFormulaString turned the escapes into CRLF, so each piece ends with
                    // '\r', and Trim removes it.
                    String[] strFormulas = strFormula.Split('\n');
                    int iLen = strFormulas.Length;
                    int i1 = 0;
                    String strTemp = "";
                    while (i1 < iLen)
                    {
                        strTemp = strFormulas[i1].Trim();
                        if (strTemp.Length == 0 || strTemp.IndexOf("#endif") == 0)
                        {
                            i1++;
                            continue;
                        }

                        if (strTemp.IndexOf("#if") == 0)
                        {
                            // A condition with no '=' gets "=1" added, so "#if Run" becomes
                            // "(Run=1)".
                            strTemp = strTemp.Replace("#if", "").Trim();
                            if (strTemp.IndexOf("=") == -1)
                                strTemp = "(" + strTemp + "=1)";
                            writer.WriteLine("\t\t\t<cond name=\"Condition\" Exp=\"" + strTemp + "\" link=\"\">");
                            // The line straight after the #if line is that branch's formula and
                            // closes the cond element. On the next pass that formula line reaches
                            // the final else branch and is skipped.
                            if (i1 < iLen - 1)
                            {
                                i1 = i1 + 1;
                                writer.WriteLine("\t\t\t\t<desc />" + strFormulas[i1].Trim() + "</cond>");
                            }
                        }
                        else if (strTemp.IndexOf("#else") != -1)
                        {
                            // The line after #else is written as the formula of an "Else" cond
                            // element.
                            if (i1 < iLen - 1)
                            {
                                i1 = i1 + 1;
                                writer.WriteLine("\t\t\t<cond name=\"Else\" Exp=\"Else\" link=\"\">");
                                writer.WriteLine("\t\t\t\t<desc />" + strFormulas[i1].Trim() + "</cond>");
                            }
                        }
                        else
                        {
                            i1++;
                        }
                    }
                }

                writer.WriteLine("\t\t</ch>");
            }

            writer.WriteLine("\t</sect>");
            writer.WriteLine("</csd>");
            writer.Close();
        }

        // Convert uppercase channel into vcl supported format, change dynamic
        // calcualtion for labcalc file and .proc file. 
        private string AdjustFormulaString(String strFormula, ref List<String> lstFormulaVars)
        {
            strFormula = strFormula.Replace("\\n", "\r\n"); // do this to make all in one line format in one procedure
            String strOutput = "";
            String strTemp = "";
            // trim (), ) remove the blank 
            int iPos = strFormula.IndexOf("(");
            // Normalizes argument lists inside parentheses. When whitespace separates the
            // arguments, they are joined with commas, so "max(A  B)" becomes "max(A,B)". When the
            // arguments split on spaces into only one piece, for example "max(A, B)", the original
            // text is kept. A '(' that follows only "#if" at the start of the formula is skipped.
            while (iPos != -1)
            {
                int i = strFormula.IndexOf(")", iPos);
                if (i != -1)
                {
                    if (strFormula.Substring(0, iPos).Trim() == "#if")
                    {
                        iPos = strFormula.IndexOf("(", iPos + 1);
                        continue;
                    }
                    strTemp = strFormula.Substring(iPos + 1, i - iPos - 1).Trim();
                    // replace the tab and space
                    strTemp = strTemp.Replace("\t", " ");
                    strTemp = System.Text.RegularExpressions.Regex.Replace(strTemp, @"\s+", " ");
                    strTemp = strTemp.Replace(", ", ",");
                    String[] strFormulas = strTemp.Split(' ');
                    int iLen = strFormulas.Length;
                    if (iLen > 1)
                    {
                        strOutput = strFormula.Substring(0, iPos + 1);
                        for (int j = 0; j < iLen - 1; j++)
                            strOutput = strOutput + strFormulas[j] + ",";

                        strOutput = strOutput + strFormulas[iLen - 1];
                        // The search moves on past the rebuilt argument list, so the same
                        // parentheses are not processed again.
                        iPos = strOutput.Length;
                        strOutput = strOutput + strFormula.Substring(i);
                        strFormula = strOutput;
                    }
                }
                iPos = strFormula.IndexOf("(", iPos + 1);
            }

            // The prefix is inserted only when the character before the function name could not be
            // part of a channel name. This way a longer name that merely ends in a function name
            // is left alone. The inserted name takes the lowercase spelling from the list.
            String strAdd = "BRARANIX.LabCalc.Equation.Math.Custom.calneNixFunctions.";
            for (int i = 0; i < _VCLFuncsForLabCalc.Count; i++)
            {
                strTemp = strFormula.ToLower();
                strOutput = "";
                String strFind = _VCLFuncsForLabCalc[i] + "(";
                int iNext = 0;
                int iPosition = strTemp.IndexOf(strFind, iNext);
                if (iPosition != -1)
                {
                    while (iPosition != -1)
                    {
                        bool bRightMatch = true;
                        if (iPosition > 0)
                        {
                            bRightMatch = !Console.Shared.RDB.RDBIsCharValidForChanName(strTemp[iPosition - 1], -1);
                        }
                        if (bRightMatch)
                        {
                            strOutput = strOutput + strFormula.Substring(0, iPosition);
                            strOutput = strOutput + strAdd + strFind;
                            strFormula = strOutput + strFormula.Substring(iPosition + strFind.Length);
                            strTemp = strFormula.ToLower();

                            strOutput = "";
                            // Skips past both the inserted prefix and the function name, so the
                            // same call is not matched a second time.
                            iNext = iPosition + strFind.Length + strAdd.Length;
                        }
                        else
                        {
                            iNext = iPosition + strFind.Length;
                        }
                        iPosition = strTemp.IndexOf(strFind, iNext);
                    }
                }
            }

            // Each variable is replaced in turn across the whole formula. The prefix is added only
            // where the match is not joined to other channel-name characters.
            for (int i = 0; i < lstFormulaVars.Count; i++)
            {
                // Only whole names are prefixed: a match touching another channel-name character
                // is left alone.
                String strIn = strFormula;
                strFormula = System.Text.RegularExpressions.Regex.Replace(strIn, System.Text.RegularExpressions.Regex.Escape(lstFormulaVars[i]), m =>
                    ((m.Index > 0 && Console.Shared.RDB.RDBIsCharValidForChanName(strIn[m.Index - 1], -1)) ||
                     (m.Index + m.Length < strIn.Length && Console.Shared.RDB.RDBIsCharValidForChanName(strIn[m.Index + m.Length], -1)))
                        ? m.Value : "Slice:" + m.Value);
            }

            return strFormula;
        }

        /// <summary>
        /// The formula's CRLF breaks are turned back into literal "\n" escapes before
        /// GetFormulaVariables reads it. A variable is kept only when reading its "Units Label"
        /// from the RDB returns 0. Duplicates are dropped in first-seen order, and lstChanUnits
        /// stays parallel to lstChans. The method returns true in every case.
        /// </summary>
        private bool GetFormulaChannels(ref List<String> lstChans, ref List<String> lstChanUnits, bool bIncludeLeftChan)
        {
            for (int i = 0; i < _Rows.Count; i++)
            {
                String[] strVariables;

                strVariables = Console.Shared.Displays.GetFormulaVariables(_Rows[i].Formula.Replace("\r\n", "\\n"));

                if (strVariables != null)
                {
                    var sb = new System.Text.StringBuilder(64);

                    for (int j = 0; j < strVariables.Length; j++)
                    {
                        bool bAddIt = true;
                        String strVar = strVariables[j];
                        String strUnit = "";

                        if (Console.Shared.RDB.RDBGetHandleRead(strVar, "Units Label", sb) == 0)
                        {
                            strUnit = sb.ToString();
   
                            // check if its on the left of this formula row, on the left of the previous row, or
                            // the left of the next row....
                            if (!bIncludeLeftChan)
                            {
                                // The scan checks the variable against every row's customer name,
                                // not only the neighbouring rows.
                                for (int k = 0; k < _Rows.Count; k++)
                                {
                                    if (strVar == _Rows[k].CustomerName)
                                    {
                                        bAddIt = false;
                                        break;
                                    }
                                }
                            }

                            if (bAddIt)
                            {
                                if (lstChans.Contains(strVar))
                                    bAddIt = false;
                            }

                            if (bAddIt)
                            {
                                lstChans.Add(strVar);
                                lstChanUnits.Add(strUnit);
                            }
                        }
                    }
                }
            }

            return true;
        }

        // if formual file name changed, dyncalc file name changed. file name changed. or remove file
        // this file need to delete.... so record, then remove in save file time...
        public void RecordOrgLabCalcFile(string strOldName, string strNewName)
        {
            // Only the first call sets the path, which is the XML file named after strOldName in
            // the folder of FilePath. Save deletes that file if it exists.
            if (_OrgLabCalcFile == "")
            {
                string strDir = System.IO.Path.GetDirectoryName(FilePath);
                _OrgLabCalcFile = strDir + "\\" + strOldName + ".xml";
            }
        }


        #endregion Methods
    }
}

/*
 * Builds and validates the internal-variable list, which can be spread over several files. When
 * the solution is modular, GetFiles gathers the copy in the solution folder plus one per module
 * folder; otherwise it takes the single file in the solution directory. Save writes the
 * collection's files first and then calls MergeFiles with the solution-directory path. Each
 * InterVarScript checks its text before writing: a bad name, a repeated name, or a name already
 * known to the RDB blocks the save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SolutionData
{
    #region InterVarCollection
    public class InterVarCollection : SolutionFileCollection<InterVarScript>
    {
        /// <summary>
        /// The SubDir, Pattern, Recurse and CheckExternal arguments are ignored; the locations
        /// depend only on Solution.Modularity and BaseName.
        /// </summary>
        protected override string[] GetFiles(string SubDir, string Pattern, bool Recurse, bool CheckExternal)
        {
            List<string> aFile = new List<string>();

            if (!Solution.Modularity)
            {
                // This path is added without an existence check, so the non-modular result always
                // holds exactly one entry.
                var FilePath = Path.Combine(Solution.Dir, BaseName);
                aFile.Add(FilePath);
            }
            else
            {
                var FilePath = System.IO.Path.Combine(Solution.Dir, "Solution", BaseName);
                if (File.Exists(FilePath))
                    aFile.Add(FilePath);

                // Only module folders that actually contain the file are included, so a modular
                // solution with no copies at all yields an empty array.
                foreach (Module module in Solution.Modules.List)
                {
                    FilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(module.FilePath), BaseName);
                    if (File.Exists(FilePath))
                        aFile.Add(FilePath);
                }
            }

            return aFile.ToArray();
        }

        public override bool Save()
        {
            bool retVal = base.Save();
            if (retVal)
            {
                string BasePath = System.IO.Path.Combine(Solution.Dir, BaseName);
                string File = BaseName;
                // The merge runs only after base.Save succeeded, and its result becomes the
                // method's result, so a failed merge also reports the save as failed.
                retVal = SolutionFileCollection<InterVarScript>.MergeFiles(BasePath, File);
            }

            return retVal;
        }

        public InterVarCollection()
            : base("",
            "intervar.dat", "InterVar.dat")
        {
        }
    }
    #endregion

    #region InterVarScript
    [Serializable]
    public class InterVarScript : Script
    {
        public InterVarScript()
        {
        }

        public override string DisplayName
        {
            get
            {
                return Resources.INTERNAL_VARIABLES;
            }
        }


        public override bool Save(string NewFilePath)
        {
            // On failure ValidateInterVars has already shown its message box, and nothing is
            // written.
            if (!ValidateInterVars())
                return false;

            return base.Save(NewFilePath);
        }

        /// <summary>
        /// Checks the first column of each line: blank lines and lines starting with '*' are
        /// skipped, and a line starting with '!' fails at once. Names repeated within the text go
        /// to one report. Names found as an RDB "Channel Name" go to another, tagged with whichever
        /// RDB field (Customer or Module Name) matches. Only one message is shown, and config
        /// clashes take priority.
        /// </summary>
        private bool ValidateInterVars()
        {
            string[] Lines;

            Lines = base.Text.Split('\n');

            string strDuplicateNamesInConfigError = "";
            string strDuplicateNamesInOtherVarsError = "";

            List<string> allVarNames = new List<string>();
            List<string> varsWithErrors = new List<string>();

            foreach (string strLine in Lines)
            {
                // Trim also strips the '\r' left over from splitting CRLF text on '\n'.
                string strVarName = strLine.Trim();
                if (strVarName.Length == 0)
                    continue;
                if (strVarName.IndexOf("*") == 0)
                    continue;
                if (strVarName.IndexOf("!") == 0)
                {
                    Solution.MsgBox(String.Format(Properties.Resources.ERR_INTERVAR_NAME_INVALID, strVarName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // For example "  Speed\t1.0 rpm" becomes "Speed 1.0 rpm", and the cut at the first
                // space leaves "Speed".
                strVarName = strVarName.Replace("\t", " ").Trim(); // Replace to column seperator with space and trim
                int GapIndex = strVarName.IndexOf(" ");
                if (GapIndex != -1)
                {
                    strVarName = strVarName.Substring(0, GapIndex).Trim();
                }

                if (allVarNames.Contains(strVarName))
                {
                    if (!varsWithErrors.Contains(strVarName))
                    {
                        if (strDuplicateNamesInOtherVarsError.Length > 0)
                            strDuplicateNamesInOtherVarsError += "\n";
                        strDuplicateNamesInOtherVarsError += "\t" + strVarName;
                    }
                    // A repeated name goes no further, so it is never looked up in the RDB a
                    // second time.
                    continue;
                }
                allVarNames.Add(strVarName); // Keep track of duplicate entries for error report

                short DBType = -1;
                int Handle = -1;

                Console.Shared.RDB.RDBGetHandle(strVarName, "Channel Name", ref DBType, ref Handle);
                // A valid handle means the name already exists in the configuration, so it is
                // always reported here, whatever the field lookups below find.
                if (Handle != -1)
                {

                    if (strDuplicateNamesInConfigError.Length > 0)
                        strDuplicateNamesInConfigError += "\n";
                    strDuplicateNamesInConfigError += "\t" + strVarName;

                    string ShortName = null;
                    Console.Shared.RDB.RDBRead(Handle, ref ShortName);
                    // When the channel record's stored text differs from the name, the same Handle
                    // variable is reused to query the Customer Name and then the Module Name
                    // fields. A suffix is appended only when the read succeeds (returns 0) and the
                    // text matches.
                    if (ShortName != strVarName)
                    {
                        Console.Shared.RDB.RDBGetHandle(strVarName, "Customer Name", ref DBType, ref Handle);
                        if ((Handle != -1) && (Console.Shared.RDB.RDBRead(Handle, ref ShortName) == 0))
                        {
                            if (strVarName == ShortName)
                            {
                                strDuplicateNamesInConfigError += " (Customer Name)";
                            }
                            else
                            {
                                Console.Shared.RDB.RDBGetHandle(strVarName, "Module Name", ref DBType, ref Handle);
                                if ((Handle != -1) && (Console.Shared.RDB.RDBRead(Handle, ref ShortName) == 0))
                                {
                                    if (strVarName == ShortName)
                                        strDuplicateNamesInConfigError += " (Module Name)";
                                }
                            }
                        }
                    }
                }
            }

            if (strDuplicateNamesInConfigError.Length > 0)
            {
                Solution.MsgBox(Resources.ERR_INTERVAR_DUP_CHANNAME + "\n" + strDuplicateNamesInConfigError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (strDuplicateNamesInOtherVarsError.Length > 0)
            {
                Solution.MsgBox(Resources.ERR_INTERVAR_DUP_INTERVARS + "\n" + strDuplicateNamesInOtherVarsError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
    }
    #endregion
}

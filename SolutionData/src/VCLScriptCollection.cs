/*
 * Manages test procedure scripts (*.tsc) and the folder settings around them. Two lists hold
 * subfolder names in the form "\name\": _AllowedSubDirs, the Common Test Group read from the INI
 * key "CommonTestGroup" and written back on Save, and _AllProcSubDirs, the Test subfolders that
 * IgnoreFile uses to decide which procedures are listed. Three phase names are read from the INI
 * only when first used and written back only when changed. Load marks scripts as user or
 * read-only, and AddNew seeds a header. FindItem adds a name clash check across other script
 * folders, and GetHierarchy lists the Execute and Spawn calls found in a procedure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace SolutionData
{
    #region VCLScriptCollection
    public class VCLScriptCollection : SolutionFileCollection<Script>
    {
        /// <summary>
        /// Caches one INI value. A null _Value means it has not been read yet, so both the getter
        /// and the setter load it first. _ValueOld then holds the stored text that IsDirty compares
        /// against.
        /// </summary>
        private class INIString
        {
            string _Name;
            string _Default;
            string _Value;
            string _ValueOld;

            public INIString(string Name, string Default = "")
            {
                _Name = Name;
                _Default = Default;
            }

            private void Load()
            {
                _Value = Console.Shared.INI.Read(_Name, _Default);
                _ValueOld = _Value;
            }

            public string Value
            {
                set
                {
                    if (null == _Value)
                        Load();
                    _Value = value;
                }

                get
                {
                    if (null == _Value)
                        Load();
                    return _Value;
                }
            }

            public bool IsDirty
            {
                get
                {
                    if (null == _Value)
                        return false;
                    // The comparison ignores case, so changing only the letter case does not count
                    // as a change and is not saved.
                    return String.Compare(_Value, _ValueOld, true)!= 0;
                }
            }

            public void Save()
            {
                Console.Shared.INI.Write(null, _Name, _Value);
                _ValueOld = _Value;
            }
        }

        INIString _AutoStartPhase = new INIString("AutoStartPhase");
        INIString _SoftStopPhase = new INIString("SoftStopPhase");
        INIString _ExitPhase = new INIString("ExitPhase");
        HashSet<string> _BRIRIBEXSubDirs;

        /// <summary>
        /// The include directories for Common Test Group
        /// </summary>
        protected List<string> _AllowedSubDirs;
        protected List<string> _AllProcSubDirs;

        public VCLScriptCollection() : base("Test", "*.tsc", "NewProcedure", true, false, false, true, true, -1, !Solution.IsBRIRIBEX, Console.Shared.calneNixLimits.MAX_PROCEDURE_NAME_CHARS)
        {
            // Reading the property fills the BRIRIBEXSubDirs cache at construction; the local is not
            // used.
            var n = BRIRIBEXSubDirs;
            // Both lists are filled during construction, so IgnoreFile and IsFolderIndcluded see
            // them from the first call.
            foreach (var SubDir in CommonTestGroups)
            {
                AddAllowedSubDir(SubDir);
            }
            var a = GetAllProcSubDirs();

            if (Solution.ProcedureFolders.Count == 0)
            {
                foreach (var s in a)
                {
                    AddAllProcSubDir(s);
                }
            }
            else
            {
                // Backslashes are removed so that an entry like "\User1\" compares equal to the
                // bare folder name "User1" returned by GetAllProcSubDirs, ignoring case.
                List<string> lstProcSubDirs = new List<string>();
                foreach (string directory in Solution.ProcedureFolders)
                {
                    lstProcSubDirs.Add(directory.Replace(@"\", ""));
                }
                foreach (var s in a)
                {
                    if (lstProcSubDirs.Contains(s, StringComparer.OrdinalIgnoreCase))
                    {
                        AddAllProcSubDir(s);
                    }
                }
            }

        }
        /// <summary>
        /// Get the set of all subdarctories in Test folder
        /// </summary>
        /// <returns></returns>
        private List<string> GetAllProcSubDirs()
        {
            List<string> allSubDirs = new List<string>();

            // Only the last path segment of each directory is kept. When HideSystemProcs is set,
            // only folders whose names start with "User" (ignoring case) are kept.
            // Directory.GetDirectories throws if the path read from the INI does not exist, and
            // nothing here catches it.
            foreach (var SubDir in Directory.GetDirectories(Console.Shared.INI.Read("", "$SUPPORTDIR\\Test", "")))
            {
                string fileName = SubDir;
                int index = SubDir.LastIndexOfAny(new[] { '\\', '/' });


                if (index != -1)
                {
                    fileName = SubDir.Substring(index + 1);
                }

                if (!Solution.HideSystemProcs || fileName.StartsWith("User", StringComparison.OrdinalIgnoreCase))
                {
                    allSubDirs.Add(fileName);
                }

            }
            return allSubDirs;
        }


        /// <summary>
        /// Checks if a Test folder is included in the set of Include directories for the Common Test Group.
        /// </summary>
        /// <param name="strFolderName">name of the directory</param>
        /// <returns>flag indicating is the folder is included or not</returns>
        public bool IsFolderIndcluded(string strFolderName)
        {
            if (_AllowedSubDirs == null) // No include directories
            {
                return false;
            }

            foreach (string strDirName in _AllowedSubDirs)
            {
                if ((strDirName.ToLower()) == ("\\" + strFolderName.ToLower() + "\\"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Get the list of folders that are already added as CommonTestGroups
        /// </summary>
        /// <returns></returns>
        private List<string> CommonTestGroups
        {
            get
            {
                List<string> lstFolderNames = new List<string>();
                // The value is comma-separated, and each entry is cut to the text after its last
                // backslash. For example "A,Doc\B" gives "A" and "B", and an entry ending in a
                // backslash gives an empty name, which AddAllowedSubDir drops.
                string kind = Console.Shared.INI.Read("CommonTestGroup", "").Trim();

                if (!String.IsNullOrEmpty(kind))
                {
                    string[] dirnames = kind.Split(new char[] { ',' });
                    if (dirnames.Length > 0) // Non empty DOC
                    {
                        // Iterator to all Doc directories
                        foreach (string strTestDir in dirnames)
                        {
                            string name = strTestDir;
                            int i = strTestDir.LastIndexOf('\\');
                            if (i >= 0)
                            {
                                name = strTestDir.Substring(i + 1);
                            }

                            lstFolderNames.Add(name);
                        }
                    }
                }

                return lstFolderNames;
            }
        }


        public string AutoStartPhase
        {
            set { _AutoStartPhase.Value = value; }
            get { return _AutoStartPhase.Value; }
        }
        public string SoftStopPhase
        {
            set { _SoftStopPhase.Value = value; }
            get { return _SoftStopPhase.Value; }
        }
        public string ExitPhase
        {
            set { _ExitPhase.Value = value; }
            get { return _ExitPhase.Value; }
        }

        public HashSet<string> BRIRIBEXSubDirs
        {
            get
            {
                // Built once on first read and never reset in this class, so later changes to the
                // INI value or to HideSystemProcs are not reflected. The set ignores case.
                if (null == _BRIRIBEXSubDirs)
                {
                    _BRIRIBEXSubDirs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var SubDir in CommonTestGroups)
                    {
                        if(!Solution.HideSystemProcs || SubDir.StartsWith("User", StringComparison.OrdinalIgnoreCase))
                            _BRIRIBEXSubDirs.Add(SubDir);
                    }
                }
                return _BRIRIBEXSubDirs;
            }
        }

        void SaveCommonTestGroupSetting()
        {
            // A null list means no group was ever set, so the stored INI value stays as it is. An
            // empty list writes an empty string.
            if (_AllowedSubDirs == null)
            {
                return;
            }
            string DOCDirs = "";
            foreach (string DOCDir in _AllowedSubDirs)
            {
                // All backslashes are removed and the names are joined with commas. For example
                // "\A\" and "\B\" are written as "A,B", the same form that CommonTestGroups reads
                // back.
                DOCDirs += DOCDir.Replace("\\", "") + ",";
            }
            if (DOCDirs.Length > 0) // Remove comma which was added after the last USR dir name
            {
                DOCDirs = DOCDirs.Substring(0, DOCDirs.Length - 1);
            }

            Console.Shared.INI.Write(null, "CommonTestGroup", DOCDirs);
        }

        /// <summary>
        /// To add a DOC folder to the set of included directories for doc procedures
        /// </summary>
        /// <param name="SubDir"></param>
        public void AddAllowedSubDir(string SubDir)
        {
            // Normalises the name to "\name\", so "User1" and "\User1\" are stored as the same
            // entry. Duplicates are ignored regardless of case, and the list is created on first
            // use.
            SubDir = SubDir.Trim();

            if (string.IsNullOrEmpty(SubDir))
            {
                return;
            }

            if ('\\' != SubDir[0])
                SubDir = "\\" + SubDir;

            if ('\\' != SubDir[SubDir.Length - 1])
                SubDir = SubDir + "\\";

            if (_AllowedSubDirs is null)
            { _AllowedSubDirs = new List<string>(); }

            if (!_AllowedSubDirs.Contains(SubDir, StringComparer.OrdinalIgnoreCase))
            {
                _AllowedSubDirs.Add(SubDir);

            }
        }

        public void AddAllProcSubDir(string SubDir)
        {
            // Uses the same "\name\" normalisation as AddAllowedSubDir, but for _AllProcSubDirs.
            // IgnoreFile relies on this form when it searches for "\name\" inside file paths.
            SubDir = SubDir.Trim();

            if (string.IsNullOrEmpty(SubDir))
            { return; }

            if ('\\' != SubDir[0])
                SubDir = "\\" + SubDir;
            if ('\\' != SubDir[SubDir.Length - 1])
                SubDir = SubDir + '\\';
            if (_AllProcSubDirs is null)
                _AllProcSubDirs = new List<string>();
            if (!_AllProcSubDirs.Contains(SubDir, StringComparer.OrdinalIgnoreCase))
                _AllProcSubDirs.Add(SubDir);

        }

        /// <summary>
        /// To remove a procedure folder from the set of included dir names
        /// </summary>
        /// <param name="SubDir"></param>
        public void RemoveAllowedSubDir(string SubDir)
        {
            if (_AllowedSubDirs == null || _AllowedSubDirs.Count == 0)
            {
                return;
            }

            SubDir = SubDir.Trim();
            if (SubDir.Length == 0)
                return;
            // Backslashes are always added here, so callers must pass the bare name. Every match
            // is removed, and the i-- keeps the index on the element that moves into the removed
            // slot.
            SubDir = "\\" + SubDir + "\\";
            for (int i = 0; i < _AllowedSubDirs.Count; i++)
            {
                if (StringComparer.OrdinalIgnoreCase.Compare(_AllowedSubDirs[i], SubDir) == 0)
                {
                    _AllowedSubDirs.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Decides whether a procedure file is left out of the collection
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public override bool IgnoreFile(string FilePath)
        {
            // A BcTS solution with no procedure subfolders lists no procedure files at all.
            if (_AllProcSubDirs == null || _AllProcSubDirs.Count == 0)
            {
                if (Console.Shared.INI.IsSolutionBcTS())
                {
                    return true;
                }
            }

            if (_AllProcSubDirs != null && _AllProcSubDirs.Count != 0)
            {
                bool b = true;
                foreach (string s in _AllProcSubDirs)
                {
                    // This is a substring search over the whole path with slashes converted. For
                    // example, ".../Test/User1/a.tsc" contains "\User1\" and is kept.
                    if (FilePath.Replace('/', '\\').IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        b = false;
                        break;
                    }
                }
                if (b)
                {
                    // A file outside every listed subfolder is still kept when it sits directly in
                    // the collection folder.
                    return (IsProcInSubFolder(FilePath));
                }
            }
            else if (IsProcInSubFolder(FilePath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if the procedure file in a in a subfolder of Test folder?
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        private bool IsProcInSubFolder(string FilePath)
        {
            // Returns false only for a file directly inside _dirName. For example, with _dirName
            // "Test", "Test\a.tsc" gives false and "Test\User1\a.tsc" gives true. Any path outside
            // that folder also gives true.
            string s = Solution.GetRelativePath(FilePath).Replace('/', '\\');
            string paramTestDirPath = _dirName + "\\";
            if (s.StartsWith(paramTestDirPath, StringComparison.OrdinalIgnoreCase))
            {
                if (s.IndexOf('\\', paramTestDirPath.Length) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void Load()
        {
            // IsLoaded is captured before base.Load so the marking below runs only on the first
            // load.
            bool alreadyLoaded = IsLoaded;

            base.Load();

            if (alreadyLoaded)
            { return; }

            HashSet<string> helpParam = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            // "ReadOnlyFiles" is a comma-separated list of script names; matching scripts are
            // flagged IsUser, ignoring case.
            foreach (var s in Console.Shared.INI.Read("ReadOnlyFiles", "").Split(','))
            {
                string step = s.Trim();
                if (!string.IsNullOrEmpty(step))
                {
                    helpParam.Add(step);
                }
            }
            foreach (Script script in _Items)
            {
                if (script == null)
                    continue;
                if (helpParam.Contains(script.Name))
                {
                    script.IsUser = true;
                }
                if (!Console.Shared.SolutionBuilderLock.AllowDevelopmentFeatures)
                {
                    if (script.FilePath.Replace('/', '\\').IndexOf("\\user", StringComparison.CurrentCultureIgnoreCase) == -1)
                        script.ReadOnly = true;

                }
            }
        }

        public override bool Save()
        {
            // A collection that was never loaded has nothing to write, and the INI settings are
            // left alone too.
            if (!IsLoaded)
                return true; // Not modified. no point saving

            if (!base.Save())
                return false;

            // The phase settings and the Common Test Group are written only after base.Save
            // succeeds.
            if (_AutoStartPhase.IsDirty)
                _AutoStartPhase.Save();
            if (_SoftStopPhase.IsDirty)
                _SoftStopPhase.Save();
            if (_ExitPhase.IsDirty)
                _ExitPhase.Save();

            SaveCommonTestGroupSetting();
            return true;
        }

        public override object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            if (FindItemReason.NameInUse == Reason)
            {
                // A clash in another folder is returned as an Exception object describing it, not
                // thrown; otherwise the base search runs.
                var o = IsTSCNameInUse(SubDirAndName);
                if (o != null)
                    return o;
            }
            return base.FindItem(SubDirAndName, Reason);
        }

        bool _InIsTSCNameInUse;

        /// <summary>
        /// Returns an Exception carrying a message for the first clash found, or null. The guard
        /// flag makes any re-entrant call return null at once, and the finally block clears it on
        /// every exit, including the early returns.
        /// </summary>
        public object IsTSCNameInUse(string SubDirAndName)
        {
            if (_InIsTSCNameInUse)
                return null; // avoid recursion

            try
            {
                _InIsTSCNameInUse = true; // avoid recursion
                string Name;
                {
                    // Only the part after the last backslash is checked. For example "User1\Foo"
                    // checks "Foo".
                    int i = SubDirAndName.LastIndexOf('\\');
                    if (i >= 0)
                        Name = SubDirAndName.Substring(i + 1);
                    else
                        Name = SubDirAndName;
                }

                // Entries come in triples of folder, extension and message format. For example the
                // first triple tests Solution.Dir\TestFormula\Foo.tsc.
                string[] aFolderExt2Error = new string[] {
                "TestFormula", ".tsc", Resources.ERR_RENAME_NAME_IN_USE_TESTFORMULA,
                "Sequences", ".tsc", Resources.ERR_RENAME_NAME_IN_USE_SEQUENCE,
                "StatesAndMacros", ".tsc", Resources.ERR_RENAME_NAME_IN_USE_MACRO,
                "StatesAndMacros", ".st",  Resources.ERR_RENAME_NAME_IN_USE_STATE
                };
                for (int i = 0; i < aFolderExt2Error.Length; i += 3)
                {
                    try
                    {
                        if (File.Exists(Path.Combine(Solution.Dir, aFolderExt2Error[i], Name + aFolderExt2Error[i + 1])))
                            return new Exception(string.Format(aFolderExt2Error[i + 2], Name));
                    }
                    catch (Exception)
                    {
                    }
                }
                if (null != Solution.SetValueTables.FindItem(Name))
                    return new Exception(String.Format(
                        Resources.ERR_RENAME_NAME_IN_USE_SETVALUE, Name));
            }
            finally
            {
                _InIsTSCNameInUse = false;
            }
            return null;
        }

        protected override void DirectoryCreated(String Dir)
        {
        }

        /// <summary>
        /// Only the last path segment is passed on, matching the bare-name form that
        /// RemoveAllowedSubDir expects.
        /// </summary>
        protected override void DirectoryDeleted(String Dir)
        {
            string dirName = Path.GetFileName(Dir);

            RemoveFromCommonTestGroup(dirName);
            RemoveAllowedSubDir(dirName);
        }
        /// <summary>
        /// To add a new .tsc file. add the test header stuff by default
        /// </summary>
        /// <param name="SubDir"></param>
        /// <param name="Clone"></param>
        /// <returns></returns>
        public override object AddNew(string SubDir, object Clone)
        {
            // The limit is checked before anything is created, so at the maximum the user gets a
            // message and null.
            if (_Items.Count >= Console.Shared.calneNixLimits.MAX_DEFINED_PROCEDURES)
            {
                Solution.MsgBox(string.Format(Properties.Resources.MAX_NUM_PROCEDURES, _Items.Count, Console.Shared.calneNixLimits.MAX_DEFINED_PROCEDURES));
                return null;
            }
            object NewSrc = base.AddNew(SubDir, Clone);
            Script NewScript = NewSrc as Script;
            // A header is added only to a new script whose text is empty. A clone that brings its
            // own text keeps it unchanged.
            if (NewScript != null && String.IsNullOrEmpty(NewScript.Text))
            {
                // Test Header
                List<string> header = new List<string>();
                var header_file = Console.Shared.INI.Read("ProcHeaderFile", "");
                if (!string.IsNullOrEmpty(header_file) && File.Exists(header_file))
                {
                    try
                    {
                        // A header file that cannot be read is skipped silently, leaving only the
                        // automatic message lines, if any.
                        header.AddRange(File.ReadLines(header_file).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
                // Unless AutoMessage is on, the header is framed by a begin MESSAGE line at time
                // 0.0 and an end MESSAGE line at +0.01, both naming the procedure. With
                // AutoMessage on and no header file, the text stays empty.
                if (!Console.Shared.INI.ReadBOOL("AutoMessage", false))
                {
                    string Name = NewScript.Name;
                    header.Insert(0, "* Begin test message");
                    header.Insert(1, string.Format("0.0 MESSAGE \"\\\\.\\mailslot\\Softpanel>>Begin procedure {0}\"", Name));
                    header.Add("");
                    header.Add("* End test message");
                    header.Add(string.Format("+0.01 MESSAGE \"\\\\.\\mailslot\\Softpanel>>End procedure {0}\"", Name));
                }
                if (header.Count > 0)
                {
                    NewScript.Text = String.Join("\n", header);
                }
            }
            return NewSrc;
        }

        /// <summary>
        /// Returns true for Execute and Spawn command lines and puts the called name in Name. For
        /// example "0.5\tEXECUTE Sub1(3)" has its time token "0.5" dropped, gives Cmd "EXECUTE",
        /// sets IsExecute to true, and is cut at '(' to give "Sub1". Comments, blank lines and
        /// commands without an argument return false.
        /// </summary>
        private bool IsLineExecute(String Line, ref bool IsExecute, ref string Name)
        {
            Line = Line.Trim();
            if (string.IsNullOrEmpty(Line))
                return false;

            if ('*' == Line[0])
                return false; // comment line

            Line = Line.Replace('\t', ' ');

            // A leading token that starts with '+', a digit or '.' is treated as a time stamp and
            // skipped before the command is read.
            if ('+' == Line[0] || Char.IsDigit(Line[0]) || '.' == Line[0])
            {
                int i = Line.IndexOf(' ');
                if (i < 0)
                    return false;
                Line = Line.Substring(i + 1).Trim();
                if (String.IsNullOrEmpty(Line))
                    return false;
            }

            int j = Line.IndexOf(' ');
            if (j < 0) return false;

            string Cmd = Line.Substring(0, j);

            IsExecute = (0 == String.Compare(Cmd, "Execute", true));
            if (!IsExecute && 0 != String.Compare(Cmd, "Spawn", true))
                return false;

            Line = Line.Substring(j).Trim();
            if (String.IsNullOrEmpty(Line))
                return false;

            j = Line.IndexOfAny(new char[] { ' ', '(' });
            if (j >= 0)
                Line = Line.Substring(0, j).Trim();

            Name = Line;
            return true;
        }

        /// <summary>
        /// Parallel lists: Type[i] ("EXECUTE" or "SPAWN") belongs to Name[i], in the order the
        /// calls appear in the text.
        /// </summary>
        public class CallInfo
        {
            public List<string> Type;
            public List<string> Name;

            public CallInfo()
            {
                Type = new List<string>();
                Name = new List<string>();
            }
        }

        public void GetHierarchy(string Name, ref CallInfo info)
        {
            // info stays null when no script is found. Because FindItem runs IsTSCNameInUse first,
            // a name that clashes with another folder returns an Exception, the cast gives null,
            // and info also stays null. An existing script with empty text yields an empty
            // CallInfo.
            info = null;

            string text = null;

            var s = (FindItem(Name, FindItemReason.NameInUse) as Script);
            if (null != s)
            {
                info = new CallInfo();
                text = s.Text;
            }

            if (String.IsNullOrEmpty(text))
                return;

            var Lines = text.Split('\n');
            foreach (var Line in Lines)
            {
                bool IsExecute = false;
                string name = "";
                if (IsLineExecute(Line, ref IsExecute, ref name))
                {
                    info.Type.Add(IsExecute ? "EXECUTE" : "SPAWN");
                    info.Name.Add(name);
                }
            }
        }                
        public void RenameAllowedSubDir(string strOldName, string strNewName)
        {
            // Only the first match is renamed; a null _AllowedSubDirs (no Common Test Group set) has none.
            if (_AllowedSubDirs == null)
                return;
            for (int j = 0; j < _AllowedSubDirs.Count; j++)
            {
                if (_AllowedSubDirs[j].ToLower() == ("\\" + strOldName.ToLower() + "\\"))
                {
                    // The new name is stored with backslashes added and its letter case kept as
                    // passed.
                    _AllowedSubDirs[j] = "\\" + strNewName + "\\";
                    break;
                }
            }
        }
        public string GetProcedurePathName(string strProcName)
        {
            // Any argument list is removed first. For example "Sub1(3)" is looked up as "Sub1",
            // ignoring case, and the first match's FilePath is returned, or "" when nothing
            // matches.
            int index = strProcName.IndexOf("(");
            if (index != -1)
                strProcName = strProcName.Substring(0, index);

            for (int i = 0; i < List.Count; i++)
            {
                Script s = List[i];
                if (s != null && 0 == String.Compare(s.Name, strProcName, true))
                    return s.FilePath;
            }

            return "";

        }

        /// <summary>
        /// Native entry points with the Cdecl calling convention; DirectoryDeleted calls
        /// RemoveFromCommonTestGroup with the deleted folder's bare name.
        /// </summary>
        [DllImport("torsanor.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool AddToCommonTestGroup(string Name, string SupportDir);
        [DllImport("torsanor.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool RemoveFromCommonTestGroup(string SubDir);
    }
    #endregion
}

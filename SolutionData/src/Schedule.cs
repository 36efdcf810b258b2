using static Console.MasterScheduleData;
using Console.Shared;
using SolutionData.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static Console.Shared.RDB;


namespace SolutionData
{  
   
    /// <summary>
    /// Holds one loaded schedule: its pages in aryPages, the verbatim header lines, the built-in
    /// step conditions and flags read from the file or INI. IsLoaded is derived from whether any
    /// page exists, so an empty page list means not loaded.
    /// </summary>
    [Serializable()]    
    public class Schedule : SolutionFile
    {
        /// <summary>
        /// Value of the definitiontype= header line; ReadHeader compares it with BATTERY and
        /// BATTERYTYPE, ignoring case, to set the battery flags, and CleanUp resets it to an empty
        /// string.
        /// </summary>
        public string ScheduleType;
        /// <summary>
        /// Value of the definitionname= header line, trimmed by GetFieldValue; CleanUp resets it.
        /// </summary>
        public string ScheduleDefName;
        public object ScheduleEditor;


        /// <summary>
        /// Pages in file order. WritePageDefinitions numbers them [PAGE1], [PAGE2] and so on from
        /// this order, and a non-empty list is what IsLoaded reports as loaded.
        /// </summary>
        public List<SchedulePage> aryPages = new List<SchedulePage>();

        /// <summary>
        /// Step status channel: taken from the ScheduleStatusChannel entry of a list page while
        /// loading, then rewritten by UpdateCircuitChannelNames to an indexed or unindexed channel
        /// name.
        /// </summary>
        public string strStepChan = "";
        /// <summary>
        /// Active schedule name channel for the circuit, filled by UpdateCircuitChannelNames from
        /// DisplayUtil.
        /// </summary>
        public string strSchNameChan = "";

        /// <summary>
        /// Step conditions stored inside the file between [STARTEOSCONDITIONS] and
        /// [ENDEOSCONDITIONS], each with Name, Label and Expression; new names follow the
        /// ScheduleName_EOSn pattern that GetUnitBuiltinCondName produces.
        /// </summary>
        public List<SchStepCondition> aryBuiltinStepConds = new List<SchStepCondition>();
        /// <summary>
        /// Every line of the definition section before the first [PAGE marker, kept verbatim so
        /// Save can write it back; only the pagecount= line is regenerated.
        /// </summary>
        private List<string> aryDefHdrLines = new List<string>();

        /// <summary>
        /// Column indexes from the freezecol= and firstcol= header lines; -1 means the line was
        /// absent, and CleanUp restores -1.
        /// </summary>
        public int iFreezeCol = -1;
        public int iFirstCol = -1;
        /// <summary>
        /// Row counts that LoadSchedule reads from INI only in a BcTS solution: battery and battery
        /// type schedules read BatteryTestPageRequiredRows with 9 as the default, others read the
        /// locked and required test spec rows with 2 and 5 as defaults.
        /// </summary>
        public int iBattLockedRows = 0;
        public int iBattRequiredRows = 0;
        public int iBattTestPageRequiredRows = 9;
        /// <summary>
        /// Overwritten on every load from Solution.BatteryAppUsesArrays. It gates the
        /// setpoint-options column rules and decides whether battery test channel lists hold
        /// channel names or aliases.
        /// </summary>
        public bool bBattUseArray = true;
        /// <summary>
        /// Set from the definitiontype header or from a file path containing \specimen\ or
        /// \batterytypes\; PrepareForExport uses them to choose the export folder.
        /// </summary>
        public bool bBattery = false;
        public bool bBatteryType = false;
        /// <summary>
        /// Read from INI on each load before CheckColumns, which then requires an EOSIGNORETIME
        /// column four places to the right of every EOS column.
        /// </summary>
        public bool bSupportStepCondIgnoreTime = false;

        /// <summary>
        /// Category passed straight to the native name query in GetNewScheduleNames, so the numeric
        /// values are part of that call.
        /// </summary>
        public enum NewScheduleType
        {
            Schedule = 1,
            SysTable = 2,
            Table = 3,
            BatteryType = 4
        }

        /// <summary>
        /// Native query used twice by GetNewScheduleNames: first with a null buffer and -1 length
        /// to learn the needed length, then with a buffer of that capacity to receive the names
        /// joined by the delimiter.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", EntryPoint = "GetNewScheduleNames", CallingConvention = CallingConvention.Cdecl)]

        private static extern int _GetNewScheduleNames(NewScheduleType NewType, string Delimiter, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbNames, int iNamesLen);

        /// <summary>
        /// Native export that takes a schedule name and a target file path and returns a bool.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]

        public static extern bool GetNewSchedule(string Name, string FilePath);

        /// <summary>
        /// When false, a failed load returns false without the not-found mailbox message or the
        /// column-check message boxes; ReplaceText and StepConditionUsed turn it off around their
        /// implicit Load.
        /// </summary>
        private bool bShowErrMsgAtLoad = true;

        /// <summary>
        /// Encoding detected from the file's byte order mark at load and reused by Save, so a file
        /// is written back in the encoding it was read with; Encoding.Default until a file is
        /// loaded.
        /// </summary>
        private Encoding Sc2FileEncoding = Encoding.Default;
        /// <summary>
        /// Creates an empty, unloaded schedule; Load or LoadSchedule fills it.
        /// </summary>
        public Schedule()
        {
        }

        /// <summary>
        /// Deserialization constructor that hands the serialized data to the base class.
        /// </summary>
        public Schedule(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Dirty when the base flag is set or any page editor reports Modified; the editor is held
        /// as object, so the property is read by reflection.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The base flag wins: editors are only queried when it is clear.
                bool result = base.IsDirty;
                if (!result)
                { 
                    foreach (SchedulePage page in aryPages)
                    {
                        if (page.Editor != null)
                        {
                            Control ctrl = page.Editor as Control;
                            if (ctrl != null)
                            {
                                // An editor control whose window is not yet created ends the scan
                                // and reports clean, even if later pages have editors.
                                if (!ctrl.Created)
                                    return false;
                                // Controls that need Invoke are skipped, so only editors owned by
                                // the calling thread are read.
                                if (!ctrl.InvokeRequired)
                                {
                                    PropertyInfo memberInfo = page.Editor?.GetType()?.GetProperty("Modified"); // Console.ConsoleForm.SchEditor.Modified
                                    try
                                    {
                                        // A missing Modified property counts as unmodified; a
                                        // getter that throws leaves result unchanged, which is
                                        // false at this point.
                                        result = (memberInfo != null) ? (bool)memberInfo.GetValue(page.Editor, null) : false;
                                    }
                                    catch (Exception)
                                    { }
                                    // Stops at the first modified editor, since one is enough to
                                    // make the schedule dirty.
                                    if (result)
                                        break;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            set
            {
                // Setting false marks each reachable editor's current state as its save point
                // through SetSavePoint; setting true leaves editors alone and only sets the base
                // flag.
                if (value == false)  // only clear editor modified flag 
                {
                    foreach (SchedulePage page in aryPages)
                    {
                        if (page.Editor != null)
                        {
                            Control ctrl = page.Editor as Control;
                            if (ctrl != null && ctrl.Created && !ctrl.InvokeRequired)
                            {
                                MethodInfo methodInfo = page.Editor?.GetType()?.GetMethod("SetSavePoint"); // Console.ConsoleForm.SchEditor.SetSavePoint
                                try
                                {
                                    // A missing SetSavePoint method is passed over by the
                                    // null-conditional call; only InvalidCastException is caught
                                    // here.
                                    methodInfo?.Invoke(page.Editor, null);
                                }
                                catch (InvalidCastException)
                                { }
                            }
                        }
                    }
                }
                base.IsDirty = value;
            }
        }
       
        /// <summary>
        /// Returns at once when pages already exist. Otherwise it loads from the given path, or
        /// from FilePath when null, with no circuit index and no schedule type, so a bare file name
        /// is looked up in the schedules folder rather than the specimen folder.
        /// </summary>
        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
                return true;
            if (LoadFilePath == null)
                LoadFilePath = FilePath;
            return LoadSchedule(LoadFilePath, -1, "");
        }

        /// <summary>
        ///  Returns the encoding of the given file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Encoding GetEncoding(string filename)
        {
            // Read the BOM
            var bom = new byte[4];
            // Only the first four bytes are read; a shorter file leaves the remaining array
            // entries at zero. The stream is closed before LoadSchedule opens the same file again.
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
                file.Close();
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;

            // A file with none of the recognized marks falls back to the system default code page,
            // which Save then also uses for that file.
            return Encoding.Default;
        }

        /// <summary>
        /// Reads one .sc2 file into this object. It returns false when the name is empty or None,
        /// when the file is missing, or when the column checks fail. iCircuitIdx selects
        /// circuit-indexed status channels, with -1 meaning none, and a strScheduleType of Battery
        /// makes a bare name resolve under the solution's Specimen folder.
        /// </summary>
        public bool LoadSchedule(string strScheduleFile, int iCircuitIdx, string strScheduleType)
        {           
            if (IsLoaded)
                return true;
            // An empty name or None, in any case, means no schedule is assigned.
            if (strScheduleFile == "" || string.Compare(strScheduleFile, "None", true) == 0)
                return false;
            // Only names without any slash are treated as bare and given a folder; a path
            // containing \ or / is used as given.
            if (strScheduleFile.IndexOf("\\") == -1 && strScheduleFile.IndexOf('/') == -1)
            {
                if (strScheduleType == "Battery")
                {
                    strScheduleFile = System.IO.Path.Combine(Solution.Dir, "Specimen\\" + strScheduleFile);
                }
                else
                {
                    // Bare names that are not battery schedules are prefixed with the
                    // TableFilePath INI value, with the schedules support folder passed as its
                    // default. The prefix is joined by plain concatenation, so it has to end in a
                    // separator.
                    strScheduleFile = INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\", null) + strScheduleFile;
                 }
            }
            if (!File.Exists(strScheduleFile))
            {
                // When the file is missing, .sc2 is appended unless already present and the second
                // check decides; names of four characters or fewer are retried unchanged.
                if (strScheduleFile.Length > 4)
                {
                    if (strScheduleFile.Substring(strScheduleFile.Length - 4).ToLower() != ".sc2")
                        strScheduleFile += ".sc2";
                }
                if (!File.Exists(strScheduleFile))
                {
                    if (bShowErrMsgAtLoad)
                        Mailbox.Send("", "Softpanel", "File: " + strScheduleFile + " not found");
                    return false;
                }
            }

            // The encoding is remembered for Save; the reader is still allowed to switch encodings
            // if it detects a byte order mark.
            Sc2FileEncoding = GetEncoding(strScheduleFile);
            StreamReader sr = new StreamReader(strScheduleFile, Sc2FileEncoding, true);
            if (sr == null)
                return false;
            // Parser state: bInDefinition routes lines to ReadHeader and bInPage routes them to
            // ReadPage. tempPage collects the page being defined until the next [PAGE marker or
            // [ENDDEFINITION] adds it to aryPages.
            bool bInDefinition = false;
            bool bInPage = false;
            SchedulePage tempPage = null;
            while (!sr.EndOfStream)
            {
                string strLine = sr.ReadLine();
                // Only exact marker lines switch the parser state. Lines inside a definition go to
                // ReadHeader and lines inside a page go to ReadPage.
                if (strLine == "[STARTDEFINITION]")
                {
                    bInDefinition = true;
                    bInPage = false;
                    // the marker itself is no header line: Save writes it before the header lines
                    continue;
                }
                else if (strLine == "[ENDDEFINITION]")
                {
                    bInDefinition = false;
                    bInPage = false;
                    // Adds the last page defined. [ENDDEFINITION] then falls through to the checks
                    // below, which do nothing since both flags are now false.
                    if (tempPage != null)
                        aryPages.Add(tempPage);
                }

                else if (strLine.StartsWith("[PAGE"))
                {
                    bInDefinition = false;
                    bInPage = true;
                    // A new [PAGEn] marker closes the previous page. The number in the marker is
                    // not read, so page order comes only from the order of the blocks in the file.
                    if (tempPage != null)
                        aryPages.Add(tempPage);
                    tempPage = new SchedulePage();
                    continue;
                }
                else if (strLine.StartsWith("[STARTCONTENTS]"))
                {
                    bInDefinition = false;
                    bInPage = false;
                    // ReadData consumes the whole contents section itself, up to [ENDCONTENTS],
                    // and matches each [name] header to a page defined earlier, so the definition
                    // section has to come first in the file.
                    ReadData(ref sr);
                    continue;
                }
                else if (strLine.StartsWith("[STARTEOSCONDITIONS]"))
                {
                    // The built-in condition section is read up to its end marker by
                    // ReadStepConditionSection.
                    ReadStepConditionSection(ref sr);
                    continue;
                }
                if (bInDefinition)
                    ReadHeader(strLine);
                if (bInPage)
                    ReadPage(strLine, ref tempPage);
            }
            sr.Close();

            // Both flags are set after parsing and before CheckColumns, which reads them.
            bSupportStepCondIgnoreTime = INI.ReadBOOL("SupportStepConditionIgnoreTime", false, "");
            bBattUseArray = Solution.BatteryAppUsesArrays;
            // A layout error discards all loaded data, so IsLoaded goes back to false and a later
            // Load parses the file again.
            if (!CheckColumns(strScheduleFile))
            {
                CleanUp();
                Cursor.Current = Cursors.Arrow;
                return false;
            }           
            // Battery and battery type schedules read the test page row count; all other schedules
            // read the locked and required row counts.
            if (INI.IsSolutionBcTS())
            {
                if (bBattery || bBatteryType)
                    INI.INIReadLong("", "BatteryTestPageRequiredRows", 9, ref iBattTestPageRequiredRows);
                else
                {
                    INI.INIReadLong("", "TestSpecLockedRows", 2, ref iBattLockedRows);
                    INI.INIReadLong("", "TestSpecRequiredRows", 5, ref iBattRequiredRows);
                }
            }
            // Status and name channels are fixed up only after the list pages are read, since
            // strStepChan may come from a ScheduleStatusChannel entry.
            UpdateCircuitChannelNames(iCircuitIdx);

            // For an internal runner with array batteries, the first matrix page named Data,
            // ignoring case, gets a SETPOINTOPTIONS column when its fifth column is ResetAhWh;
            // other pages are left as read.
            if (IsInternalScheduleRunner() && bBattUseArray)
            {
                for (int i = 0; i < aryPages.Count; i++)
                {
                    tempPage = aryPages[i];
                    if (tempPage.PageType == SchedulePageType.MATRIX
                        && string.Compare(tempPage.PageName, "Data", true) == 0)
                    {
                        AddSetpointOptionsColumn(tempPage);
                        break;
                    }
                }
            }
           
            return true;
        }

        /// <summary>
        /// For old formated battery SC2 files, add a column "Setpoint Options" before the last column "ResetAhWh" on "Data" page. 
        /// </summary>
        /// <param name="page"></param>
        private void AddSetpointOptionsColumn(SchedulePage page)
        {
            // Only a page whose fifth column (index 4) is ResetAhWh is changed. Once the column is
            // inserted, ResetAhWh sits at index 5, so calling this again leaves the page alone.
            if (page.aryCols.Count < 5)
                return;
            if (page.aryCols[4].Description != "ResetAhWh")
                return;
            // The first ten entries follow the ColumnDefFields order that WritePageDefinition
            // writes: channel None, the type, not required, ? as default, the description, shown
            // at runtime, locked, editable, not hidden and width 13. AddColumn inserts the column
            // at index 4.
            List<string> aryColPars = new List<string>();
            aryColPars.Add("None");
            aryColPars.Add(ScheduleColType.SETPOINTOPTIONS);
            aryColPars.Add("false");
            aryColPars.Add("?");
            aryColPars.Add("Setpoint Options");
            aryColPars.Add("true");
            aryColPars.Add("true");
            aryColPars.Add("true");
            aryColPars.Add("false");
            aryColPars.Add("13");
            aryColPars.Add("None");
            aryColPars.Add(""); // unity
            aryColPars.Add(""); // value
            page.AddColumn(aryColPars.ToArray(), 4, false);
        }

        /// <summary>
        /// Checks column layout rules on matrix pages after loading. The first violation shows a
        /// message box naming the schedule and the page, unless load messages are turned off.
        /// </summary>
        private bool CheckColumns(string strSc2File)
        {
           
            bool bScheduleRunnerInternal = IsScheduleRunnerInteral();
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType != SchedulePageType.MATRIX)
                    continue;
                if (bSupportStepCondIgnoreTime)
                {
                    for (int k = 0; k < page.aryCols.Count; k++)
                    {
                        if (page.aryCols[k].Type == ScheduleColType.EOS)
                        {
                            // Each EOS column must have EOSIGNORETIME exactly four columns to its
                            // right; the test k > Count-5 catches an EOS too near the end for k+4
                            // to exist. Example: with 8 columns an EOS at index 3 needs index 7 to
                            // be EOSIGNORETIME, while one at index 4 fails at once.
                            if (k > page.aryCols.Count - 5 || page.aryCols[k + 4].Type != ScheduleColType.EOSIGNORETIME)
                            {
                                if (bShowErrMsgAtLoad)
                                    Solution.MsgBox(string.Format(Resources.SCHEDULE_INVALID_SC2_FILE, Name, page.PageName));
                                return false;
                            }
                        }
                    }
                }
                // On the Data page of an internal runner with array batteries, every ResetAhWh
                // column must be directly preceded by a SETPOINTOPTIONS column; one in the first
                // position always fails.
                if (bScheduleRunnerInternal && bBattUseArray && string.Compare(page.PageName, "Data", true) == 0)
                {
                    for (int l = 0; l < page.aryCols.Count; l++)
                    {
                        if (page.aryCols[l].Description == "ResetAhWh")
                        {
                            if (l == 0 || page.aryCols[l - 1].Type != ScheduleColType.SETPOINTOPTIONS)
                            {
                                if (bShowErrMsgAtLoad)
                                    Solution.MsgBox(string.Format(Resources.SCHEDULE_INVALID_SC2_FILE_2, Name, page.PageName));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Loaded means at least one page exists, so a file with no pages never counts as loaded
        /// and Load parses it again on each call.
        /// </summary>
        public override bool IsLoaded
        {
            get { return aryPages.Count == 0 ? false : true; }
            // Assigning true does nothing; assigning false to a loaded schedule empties it through
            // CleanUp.
            set
            {
                if (value)
                    return;
                if (!IsLoaded)
                    return;
                CleanUp();
            }
        }

        /// <summary>
        /// Renames each built-in condition whose prefix before _EOS differs, ignoring case, from
        /// the current schedule Name, and rewrites every EOSCONDITION cell that held the old name.
        /// Example: with Name New and a condition Old_EOS1, the condition becomes New_EOSn with the
        /// lowest free n, and matching cells on all matrix pages follow it.
        /// </summary>
        private void UpdateBuiltinStepConditionNames()
        {
            // Update built-in step conditions
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                string strSchName = aryBuiltinStepConds[i].Name;
                // Names without _EOS are left as they are.
                int index = strSchName.IndexOf("_EOS");
                if (index != -1)
                {
                    strSchName = strSchName.Substring(0, index);
                    if (string.Compare(strSchName, Name, true) != 0)
                    {
                        string strOldName = aryBuiltinStepConds[i].Name;
                        string strNewName = GetUnitBuiltinCondName();
                        aryBuiltinStepConds[i].Name = strNewName;
                        for (int j = 0; j < aryPages.Count; j++)
                        {
                            SchedulePage page = aryPages[j];
                            if (page.PageType == SchedulePageType.MATRIX)
                            {
                                for (int k = 0; k < page.aryCols.Count; k++)
                                {
                                    if (page.aryCols[k].Type == ScheduleColType.EOSCONDITION)
                                    {
                                        for (int m = 0; m < page.gridData.Rows.Count; m++)
                                        {
                                            // Cells are compared after trimming, so a cell with
                                            // surrounding spaces still matches; the new name is
                                            // written without those spaces.
                                            if (page.gridData.Rows[m].ItemArray[k].ToString().Trim() == strOldName)
                                                page.gridData.Rows[m][k] = strNewName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites the first header line that starts with exactly "pagecount= " to the current
        /// page count, such as "pagecount= 4"; when the file had no such line, none is added.
        /// </summary>
        public void UpdatePageCountHeaderLine()
        {
            for (int j = 0; j < aryDefHdrLines.Count; j++)
            {
                string strLine = aryDefHdrLines[j];
                if (strLine.IndexOf("pagecount= ") == 0)
                {
                    strLine = "pagecount= " + aryPages.Count.ToString();
                    aryDefHdrLines[j] = strLine;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the schedule to NewFilePath, or to FilePath when null, after validation and a
        /// lock check. It returns false on a failed check or on any exception while writing, and
        /// the cursor goes back to the arrow on every path.
        /// </summary>
        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
                NewFilePath = FilePath;
            Cursor.Current = Cursors.WaitCursor;
            // Validation shows its own message, so nothing more is reported here.
            if (!ValidateSc2Data())
            {
                Cursor.Current = Cursors.Arrow;
                return false;
            }
            if (IsLocked(NewFilePath, "Schedules"))
            {
                Cursor.Current = Cursors.Arrow;
                Solution.MsgBox(string.Format(Resources.SCHEDULE_LOCKED, NewFilePath));
                return false;
            }
            // Header lines and condition names are brought up to date first, because both sections
            // are written from these in-memory lists.
            UpdatePageCountHeaderLine();
            UpdateBuiltinStepConditionNames();
            try
            {
                string strDir = System.IO.Path.GetDirectoryName(NewFilePath);
                // Missing folders are created, so a path into a new folder can be saved.
                if (!Directory.Exists(strDir))
                    Directory.CreateDirectory(strDir);
                // FileMode.Create truncates an existing file. The three sections are written in
                // this order because LoadSchedule expects the definitions before the contents.
                FileStream fstream = new FileStream(NewFilePath, FileMode.Create);
                StreamWriter sw = new StreamWriter(fstream, Sc2FileEncoding);
                WritePageDefinitions(ref sw);
                WritePageContents(ref sw);
                WritePageBuiltinStepConditions(ref sw);
                sw.Close();
                fstream.Close();
            }
            catch (Exception)
            {
                Cursor.Current = Cursors.Arrow;
                return false;
            }
            Cursor.Current = Cursors.Arrow;
            return true;
        }

        /// <summary>
        /// Writes the definition section: the stored header lines, then one [PAGEn] block per page,
        /// numbered from 1 in list order, between the start and end markers.
        /// </summary>
        private void WritePageDefinitions(ref StreamWriter writer)
        {
            writer.WriteLine("[STARTDEFINITION]");
            int iLineCounter = 0;
            for (; iLineCounter < aryDefHdrLines.Count; iLineCounter++)
                writer.WriteLine(aryDefHdrLines[iLineCounter]);
            for (int iPageCnt = 0; iPageCnt < aryPages.Count; iPageCnt++)
            {
                SchedulePage page = aryPages[iPageCnt];
                writer.WriteLine("[PAGE" + (iPageCnt + 1).ToString() + "]");
                // List and matrix pages are rebuilt from aryCols and note pages get only their
                // type and name. Any other page type is written back from the lines ReadPage
                // captured, including that page's own pagetype= and name= lines.
                if (page.PageType == SchedulePageType.LIST)
                    WritePageDefinition(ref writer, ref page, true);
                else if (page.PageType == SchedulePageType.MATRIX)
                    WritePageDefinition(ref writer, ref page, false);
                else if (page.PageType == SchedulePageType.NOTE)
                {
                    writer.WriteLine("pagetype= " + page.PageType);
                    writer.WriteLine("name= " + page.PageName);
                }
                else
                {
                    iLineCounter = 0;
                    for (; iLineCounter < page.aryPageDefLines.Count; iLineCounter++)
                        writer.WriteLine(page.aryPageDefLines[iLineCounter]);
                }
            }
            writer.WriteLine("[ENDDEFINITION]");
        }
        /// <summary>
        /// Writes one page's type, name and column count, then one line per column in the
        /// ColumnDefFields order, in the form ReadColumn parses. Example: Column.1= "chVolt"
        /// SETPOINT&lt;Volts&gt; 1 ? "Voltage" 1 0 1 0 12.
        /// </summary>
        private void WritePageDefinition(ref StreamWriter writer, ref SchedulePage page, bool bListPage)
        {
            writer.WriteLine("pagetype= " + page.PageType);
            writer.WriteLine("name= " + page.PageName);
            // List pages count their entries as Parameters and name them Parameter.n; matrix pages
            // use Columns and Column.n.
            if (bListPage)
                writer.WriteLine("Parameters=" + page.aryCols.Count.ToString());
            else
                writer.WriteLine("Columns=" + page.aryCols.Count.ToString());
            writer.WriteLine("ColumnDefFields= Channel, Type, Required, Default, Description, Runtime Show, Lock Column, Allow Edit, TM Hide, Col Width");
            string line;
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                if (bListPage)
                    line = "Parameter." + (i + 1).ToString() + "= ";
                else
                    line = "Column." + (i + 1).ToString() + "= ";
                line += "\"" + page.aryCols[i].Channel + "\" ";
                line += page.aryCols[i].Type;
                // Angle brackets are written when there is a type value, and always for the three
                // list-style types even when the value is empty, such as USERLIST<>.
                if (page.aryCols[i].TypeValue.Length > 0 || page.aryCols[i].Type == ScheduleColType.PROCEDURELIST
                    || page.aryCols[i].Type == ScheduleColType.USERLIST || page.aryCols[i].Type == ScheduleColType.FILELIST)
                    line += "<" + page.aryCols[i].TypeValue + ">";
                line += " ";
                // Flags are written as 0 or 1, the form GetColumnFieldBool reads back.
                line += Convert.ToInt32(page.aryCols[i].bRequired).ToString() + " ";
                // An empty default is written as ?, which ReadColumn turns back into an empty
                // string; this keeps the number of space-separated fields fixed.
                if (page.aryCols[i].Default == "")
                    line += "? ";
                else
                    line += page.aryCols[i].Default + " ";
                line += "\"" + page.aryCols[i].Description + "\" ";
                line += Convert.ToInt32(page.aryCols[i].bRuntimeShow).ToString() + " ";
                line += Convert.ToInt32(page.aryCols[i].bLock).ToString() + " ";
                line += Convert.ToInt32(page.aryCols[i].bAllowEdit).ToString() + " ";
                line += Convert.ToInt32(page.aryCols[i].bTMHide).ToString() + " ";
                line += page.aryCols[i].iColWidth.ToString();
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// Writes [STARTCONTENTS], then each page's data under a [PageName] header in the form
        /// ReadDataSection reads, then [ENDCONTENTS].
        /// </summary>
        private void WritePageContents(ref StreamWriter writer)
        {
            writer.WriteLine("[STARTCONTENTS]");
            for (int i = 0; i < aryPages.Count; i++)
            {
                int j;
                string line, cellvalue;
                SchedulePage page = aryPages[i];
                writer.WriteLine("[" + page.PageName + "]");
                if (page.PageType == SchedulePageType.MATRIX)
                {
                    int iNumOfCols = page.gridData.Columns.Count;
                    if (iNumOfCols > 0)
                    {
                        // Maps each step label to its grid row index so jump cells can be written
                        // back as step numbers; row 0 is the units row, so the first step is 1.
                        Dictionary<string, int> StepLabels = new Dictionary<string, int>();
                        // The label-column flag is recomputed here from the type of the first
                        // column rather than taken from load.
                        page.bHasStepLabelCol = page.aryCols[0].Type == ScheduleColType.STEPLABEL;
                        int iNumOfRows = page.gridData.Rows.Count;
                        if (page.bHasStepLabelCol)
                        {
                            // store the step labels
                            for (int m = 1; m < iNumOfRows; m++)
                            {
                                string strStepLabel = page.gridData.Rows[m][0].ToString().Trim();
                                if (strStepLabel.Length > 0)
                                    StepLabels.Add(strStepLabel, m);
                            }
                        }
                        line = "";
                        j = 0;
                        // The first line holds the column captions separated by tabs, which
                        // ReadDataSection reads back as ColTitle.
                        for (; j < iNumOfCols; j++)
                        {
                            if (j == iNumOfCols - 1)
                                line += page.gridData.Columns[j].Caption;
                            else
                                line += page.gridData.Columns[j].Caption + "\t";
                        }
                        writer.WriteLine(line);
                        for (int iRowIndex = 0; iRowIndex < iNumOfRows; iRowIndex++)
                        {
                            line = "";
                            j = 0;
                            for (; j < iNumOfCols; j++)
                            {
                                cellvalue = page.gridData.Rows[iRowIndex].ItemArray[j].ToString().Trim();
                                if (iRowIndex > 0)  // skip 1st row units or  description
                                {
                                    // Time cells go back to plain seconds; for example, 1:02:05.5
                                    // is written as 3725.5.
                                    if (ScheduleColDef.IsTimeColumn(page.aryCols[j].Type))
                                        cellvalue = GetTimeCellValueInSeconds(cellvalue);
                                    else if (page.aryCols[j].Type == ScheduleColType.JUMPTO || page.aryCols[j].Type == ScheduleColType.EOSGOTO)
                                    {
                                        // A jump cell holding a known label becomes that step's
                                        // row number; numbers and unknown text are written
                                        // unchanged.
                                        if (StepLabels.ContainsKey(cellvalue))
                                            cellvalue = StepLabels[cellvalue].ToString();
                                    }
                                }
                                if (j == iNumOfCols - 1)
                                    line += cellvalue;
                                else
                                    line += cellvalue + "\t";
                            }
                            writer.WriteLine(line);
                        }
                    }
                }
                else if (page.PageType == SchedulePageType.LIST)
                {
                    // List rows are written as Channel= value. The time-type lookup uses
                    // aryCols[k], which relies on row k belonging to parameter k, as
                    // ReadDataSection builds the rows.
                    for (int k = 0; k < page.gridData.Rows.Count; k++)
                    {
                        cellvalue = page.gridData.Rows[k].ItemArray[1].ToString().Trim();
                        if (ScheduleColDef.IsTimeColumn(page.aryCols[k].Type))
                            cellvalue = GetTimeCellValueInSeconds(cellvalue);
                        line = page.gridData.Rows[k].ItemArray[0].ToString() + "= " + cellvalue;
                        writer.WriteLine(line);
                    }
                }
                else if (page.PageType == SchedulePageType.FAILCONDITION)
                {
                    string colOperand = "", colParameter = "";
                    List<string> paramNames = new List<string>();
                    List<string> operandNames = new List<string>();
                    Dictionary<string, string> operandValueSources = new Dictionary<string, string>();
                    // A fail condition page is stored as one line: the operand expression and the
                    // parameter expression separated by ;, both built by StepConditionHelper from
                    // the grid. ReadDataSection reads back only the part before the first ;.
                    StepConditionHelper.GetStepCondParamsAndOperands(ref paramNames, ref operandNames, ref operandValueSources);
                    StepConditionHelper.GetExpressions(ref page.gridData, ref colOperand, ref colParameter, ref operandValueSources);

                    writer.WriteLine(colOperand + ";" + colParameter);
                }
                else if (page.PageType == SchedulePageType.NOTE)
                {
                    for (int m = 0; m < page.aryNotesLines.Count; m++)
                    {
                        writer.WriteLine(page.aryNotesLines[m]);
                    }
                }
            }
            writer.WriteLine("[ENDCONTENTS]");
        }
        /// <summary>
        /// True when any EOSCONDITION cell on any matrix page, after trimming, equals strName
        /// exactly; the units row is searched as well.
        /// </summary>
        private bool IsBuiltinStepConditionReferenced(string strName)
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.MATRIX)
                {
                    for (int j = 0; j < page.aryCols.Count; j++)
                    {
                        if (page.aryCols[j].Type == ScheduleColType.EOSCONDITION)
                        {
                            for (int k = 0; k < page.gridData.Rows.Count; k++)
                            {
                                if (page.gridData.Rows[k].ItemArray[j].ToString().Trim() == strName)
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Writes the built-in conditions section in Name;Label;Expression form, skipping
        /// conditions that no EOSCONDITION cell refers to; skipped ones drop out of the file but
        /// stay in memory. Nothing is written when the list is empty, and when none are referenced
        /// only the two markers are written.
        /// </summary>
        private void WritePageBuiltinStepConditions(ref StreamWriter writer)
        {
            if (aryBuiltinStepConds.Count == 0)
                return;

            bool sol = Solution.IsActive;
            writer.WriteLine("[STARTEOSCONDITIONS]");
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                SchStepCondition cond = aryBuiltinStepConds[i];
                if (IsBuiltinStepConditionReferenced(cond.Name))
                {
                    writer.WriteLine(cond.Name + ";" + cond.Label + ";" + cond.Expression);
                    // While the solution is active, each written condition is also sent to the
                    // Data_Engine mailbox as an update message.
                    if (sol)
                    {
                        string msg = "Update EOS " + cond.Name + " " + cond.Expression;
                        Mailbox.Send("", "Data_Engine", msg);
                    }
                }
            }
            writer.WriteLine("[ENDEOSCONDITIONS]");
        }
        /// <summary>
        /// Recomputes the battery flags from FilePath alone, ignoring case. A path containing
        /// \specimen\ wins over \batterytypes\, and any other path leaves both flags cleared.
        /// </summary>
        public void UpdateScheduleFileTypeFlag()
        {
            bBattery = false;
            bBatteryType = false;
            if (FilePath.ToLower().IndexOf("\\specimen\\") != -1)
            {
                bBattery = true;
                return;
            }
            else if (FilePath.ToLower().IndexOf("\\batterytypes\\") != -1)
            {
                bBatteryType = true;
                return;
            }
        }
        /// <summary>
        /// Interprets the known definition header lines and stores every line, known or not, in
        /// aryDefHdrLines for Save.
        /// </summary>
        private void ReadHeader(string strLine)
        {
            if (strLine.StartsWith("definitiontype="))
            {
                ScheduleType = GetFieldValue(strLine);
                // A type of BATTERY, or a path under \specimen\ when RelativeFilePath is set,
                // marks a battery schedule; otherwise BATTERYTYPE or a \batterytypes\ path marks a
                // battery type. These flags are only ever set here, never cleared.
                if (string.Compare(ScheduleType, "BATTERY", true) == 0
                    || (RelativeFilePath != null && FilePath.ToLower().IndexOf("\\specimen\\") != -1))
                {
                    bBattery = true;
                }
                else if (string.Compare(ScheduleType, "BATTERYTYPE", true) == 0
                    || (RelativeFilePath != null && FilePath.ToLower().IndexOf("\\batterytypes\\") != -1))
                {
                    bBatteryType = true;
                }
            }
            else if (strLine.StartsWith("definitionname="))
                ScheduleDefName = GetFieldValue(strLine);
            else if (strLine.StartsWith("freezecol="))
                int.TryParse(GetFieldValue(strLine), out iFreezeCol);
            else if (strLine.StartsWith("firstcol"))
                int.TryParse(GetFieldValue(strLine), out iFirstCol);

            aryDefHdrLines.Add(strLine);
        }
        
        /// <summary>
        /// Applies a page definition line to the page being built and records the line in
        /// aryPageDefLines, which Save writes back for page types it does not regenerate.
        /// </summary>
        private void ReadPage(string strLine, ref SchedulePage page)
        {
            if (strLine.StartsWith("pagetype="))
                page.PageType = GetFieldValue(strLine);
            else if (strLine.StartsWith("name="))
                page.PageName = GetFieldValue(strLine);
            else if (strLine.StartsWith("Column.") || strLine.StartsWith("Parameter."))
                ReadColumn(strLine, ref page);
            page.aryPageDefLines.Add(strLine);
        }
        /// <summary>
        /// Decimal places for a column's numeric display. The result is the channel's Decimal Point
        /// property when the RDB read succeeds and -1 when it fails, but always 2 for SETPOINT,
        /// RAMPVALUE and LOGSTART columns. A result of -1 makes GetFormattedNumericValue leave the
        /// value as typed.
        /// </summary>
        public static int GetColumnDecimalPoints(string strColType, string strColChannel)
        {
            int iDecimalPoint = 0;
            if (ScheduleColDef.IsNumericColumn(strColType))
                iDecimalPoint = 2;

            // the default decimal points is 2, because no decimal point is determined if the channel cannot be found.
            float fDecimalPoint = 0;
            if (RDB.RDBGetHandleRead(strColChannel, "Decimal Point", ref fDecimalPoint) == 0)
            {
                try{
                    // A float that cannot be converted leaves the earlier value: 2 for numeric
                    // types and 0 otherwise.
                    iDecimalPoint = Convert.ToInt32(fDecimalPoint); 
                }                    
                catch (Exception) {}
            }
            else  // indicate not channel referenced.
                iDecimalPoint = -1;

            if (strColType == ScheduleColType.SETPOINT || strColType == ScheduleColType.RAMPVALUE
                    || strColType == ScheduleColType.LOGSTART)
                    iDecimalPoint = 2;
            return iDecimalPoint;
        }

        /// <summary>
        /// Parses one Column.n= or Parameter.n= line field by field with GetColumnField, in the
        /// order WritePageDefinition writes, and appends the column. Example: "chVolt"
        /// SETPOINT&lt;Volts&gt; 1 ? "Voltage" 1 0 1 0 12 gives channel chVolt, type SETPOINT with
        /// value Volts, required, empty default, description Voltage, shown at runtime, not locked,
        /// editable, not hidden and width 12.
        /// </summary>
        private void ReadColumn(string strLine, ref SchedulePage page)
        {
            ScheduleColumn col = new ScheduleColumn();
            strLine = GetFieldValue(strLine);
            col.Channel = GetColumnField(ref strLine);
            string strFullColType = GetColumnField(ref strLine);
            // When the type field carries a <$ORGTYPE: marker, the type is the text after the
            // ten-character marker without its last character. Example:
            // X<$ORGTYPE:PICKLIST<Colors>> becomes PICKLIST<Colors>, which the code below splits
            // into type PICKLIST and value Colors.
            int index = strFullColType.IndexOf("<$ORGTYPE:");
            if (index != -1)
            {
                strFullColType = strFullColType.Substring(index + 10);
                strFullColType = strFullColType.Substring(0, strFullColType.Length - 1);
            }
            index = strFullColType.IndexOf("<");
            if (index == -1)
            {
                col.TypeValue = "";
                col.Type = strFullColType;
            }
            else
            {
                col.Type = strFullColType.Substring(0, index);
                strFullColType = strFullColType.Substring(index + 1);
                // The value runs to the last >, so a value that itself contains > is kept whole;
                // without a closing >, the rest of the field is the value.
                index = strFullColType.LastIndexOf(">");
                if (index == -1)
                    col.TypeValue = strFullColType;
                else
                    col.TypeValue = strFullColType.Substring(0, index);
            }
            col.bRequired = GetColumnFieldBool(ref strLine);
            col.Default = GetColumnField(ref strLine);
            if (col.Default == "?")  // Shell schedule uses "?"
                col.Default = "";
            col.Description = GetColumnField(ref strLine);
            col.bRuntimeShow = GetColumnFieldBool(ref strLine);
            col.bLock = GetColumnFieldBool(ref strLine);
            // When nothing follows the allow-edit field, the column is editable whatever that
            // field held, and the missing hidden flag and width come out as false and 16.
            col.bAllowEdit = GetColumnFieldBool(ref strLine) || (strLine == "");
            col.bTMHide = GetColumnFieldBool(ref strLine);
            if (strLine == "")
                col.iColWidth = 16;
            else
                col.iColWidth = Convert.ToInt32(Convert.ToDouble(GetColumnField(ref strLine)));
            col.iDecimalPoints = GetColumnDecimalPoints(col.Type, col.Channel);
            page.aryCols.Add(col);
        }
        /// <summary>
        /// Reads the contents section up to [ENDCONTENTS]. Each [name] line is matched to a page,
        /// ignoring case, and ReadDataSection reads that page's data and returns the next header it
        /// met. That header is matched again without reading a new line; an empty return or an
        /// unmatched header sends the loop back to read the next line.
        /// </summary>
        private void ReadData(ref StreamReader reader)
        {
            string strLine;
            int i = 0;
            while (!reader.EndOfStream)
            {
                strLine = reader.ReadLine();
                if (strLine.StartsWith("[ENDCONTENTS]"))
                    break;
                while (strLine != "" && strLine != "[ENDCONTENTS]")
                {
                    for (i = 0; i < aryPages.Count; i++)
                    {
                        if (string.Compare("[" + aryPages[i].PageName + "]", strLine, true) == 0)
                        {
                            SchedulePage page = aryPages[i];
                            strLine = ReadDataSection(ref reader, ref page);
                            break;
                        }
                    }
                    if (i == aryPages.Count)
                        break;
                }
                if (strLine.StartsWith("[ENDCONTENTS]"))
                    break;
            }
        }
        
        /// <summary>
        /// Fills a new page.gridData from the lines after the page's header. It returns the [ line
        /// that ended the section, or an empty string when the stream ends, and always an empty
        /// string for fail condition pages, which read exactly one line.
        /// </summary>
        private string ReadDataSection(ref StreamReader reader, ref SchedulePage page)
        {
            string strText = "";
            page.gridData = new DataTable();
            if (page.PageType == SchedulePageType.MATRIX)
            {
                Dictionary<int, string> stepLabelsLines = new Dictionary<int, string>();
                // Matrix layout: a line of captions separated by tabs, a units line that becomes
                // row 0, then one line per step.
                strText = reader.ReadLine();    // headings
               
                for (int i = 0; i < page.aryCols.Count; i++)
                {
                    // Grid columns are named Column1, Column2 and so on, one per defined column,
                    // with the file caption as Caption; missing trailing captions come out empty.
                    page.aryCols[i].ColTitle = GetFirstTablField(ref strText);
                    string strCol = "Column" + (i + 1).ToString();
                    page.gridData.Columns.Add(strCol);
                    page.gridData.Columns[i].Caption = page.aryCols[i].ColTitle;
                }
                strText = reader.ReadLine();    // units
                DataRow row = page.gridData.NewRow();
                for (int i = 0; i < page.aryCols.Count; i++)
                {
                    page.aryCols[i].ColUnits = GetFirstTablField(ref strText);
                    row.SetField<string>( page.gridData.Columns[i], page.aryCols[i].ColUnits);
                }
                page.gridData.Rows.Add(row);
                // A first column of type STEPLABEL marks the page as using step labels, which
                // turns on the conversion between labels and step numbers in both directions.
                if (page.aryCols.Count > 0 && page.aryCols[0].Type == ScheduleColType.STEPLABEL)
                    page.bHasStepLabelCol = true;
                while (!reader.EndOfStream)
                {
                    strText = reader.ReadLine();
                    // Blank lines between steps are skipped.
                    if (strText.Length == 0)
                        continue;
                    // The next section header ends the page. Jump cells are converted only then,
                    // because the labels of later rows must be known first.
                    if (strText.Substring(0, 1) == "[")
                    {
                        // convert the line numbers to step labels in the JUMPTO and EOSGOTO cells in the data rows.
                        if (page.bHasStepLabelCol)
                        {
                            // Step numbers in JUMPTO cells, and in EOSGOTO cells whose left
                            // neighbour holds a goto-step action, are replaced by the label of
                            // that row. Example: a row at grid index 3 labelled Loop turns a jump
                            // cell holding 3 into Loop; a number whose row has no label stays a
                            // number.
                            for (int m = 1; m < page.aryCols.Count; m++)
                            {
                                if (page.aryCols[m].Type == ScheduleColType.JUMPTO || page.aryCols[m].Type == ScheduleColType.EOSGOTO)
                                {
                                    for (int n = 0; n < page.gridData.Rows.Count; n++)
                                    {
                                        if (page.aryCols[m].Type == ScheduleColType.EOSGOTO &&
                                            !Sc2Fuctions.IsStepCondGotoStepAction(page.gridData.Rows[n][m - 1].ToString()))
                                            continue;
                                        string linenum = page.gridData.Rows[n].ItemArray[m].ToString().Trim();
                                        int ilinenum;
                                        if (linenum.Length > 0 && int.TryParse(linenum, out ilinenum) && stepLabelsLines.ContainsKey(ilinenum))
                                        {
                                            page.gridData.Rows[n][m] = stepLabelsLines[ilinenum];
                                        }
                                    }
                                }
                            }
                        }
                        return strText;
                    }
                    row = page.gridData.NewRow();
                    for (int j = 0; j < page.aryCols.Count; j++)
                    {
                        string strCol = GetFirstTablField(ref strText);
                        // Cells are stored as display text: time columns in h:mm:ss form and
                        // numeric columns rounded to the column's decimal places.
                        if (ScheduleColDef.IsTimeColumn(page.aryCols[j].Type))
                            row.SetField<string>(page.gridData.Columns[j], GetFormattedTimeText(strCol, page.aryCols[j].Type));
                        else if (ScheduleColDef.IsNumericColumn(page.aryCols[j].Type))
                            row.SetField<string>(page.gridData.Columns[j], GetFormattedNumericValue(strCol, page.aryCols[j].iDecimalPoints));
                        else
                            row.SetField<string>(page.gridData.Columns[j], strCol);
                        if (page.bHasStepLabelCol && j == 0 && strCol.Trim().Length > 0)
                            stepLabelsLines.Add(page.gridData.Rows.Count, strCol);
                    }
                    page.gridData.Rows.Add(row);
                }
            }
            else if (page.PageType == SchedulePageType.LIST)
            {
                // List layout: three grid columns, with one row per defined parameter created up
                // front with an empty value.
                page.gridData.Columns.Add("Channel");
                page.gridData.Columns.Add("Value");
                page.gridData.Columns.Add("Description");

                int i = 0;
                i = 0;
                for (; i < page.aryCols.Count; i++)
                {
                    // Initialize 3 columns: channel, value, description
                    DataRow row1 = page.gridData.NewRow();
                    row1.SetField<string>(page.gridData.Columns[0], page.aryCols[i].Channel);
                    row1.SetField<string>(page.gridData.Columns[1], "");
                    row1.SetField<string>(page.gridData.Columns[2], page.aryCols[i].Description);
                    page.gridData.Rows.Add(row1);
                }
                // i counts key=value lines and serves as the parameter index for formatting. The
                // n-th value line is formatted by the n-th column definition, while its text goes
                // into the row whose channel equals its key.
                i = 0;
                while (!reader.EndOfStream)
                {
                    strText = reader.ReadLine().Trim();
                    if (strText.Length > 0 && strText.Substring(0, 1) == "[")
                        return strText;
                    int index = strText.IndexOf("=");
                    if (index != -1)
                    {
                        string strField = strText.Substring(0, index);
                        string strCol = strText.Substring(index + 1).Trim();
                        if (i >= page.aryCols.Count) // for example, "Test and "Startup" pages, there is no column definitions for declaring controls
                        {
                            // Just edit it as a text box,
                            ScheduleColumn col = new ScheduleColumn();
                            // Lines beyond the definitions get a plain editable TEXT column and a
                            // matching grid row, which keeps aryCols and the rows the same length.
                            col.Channel = strField;
                            col.ColTitle = null;
                            col.ColUnits = null;
                            col.ColValue = null;
                            col.Default = "";
                            col.Description = "";
                            col.Type = "TEXT";
                            col.TypeValue = "";
                            col.bRequired = false;
                            col.bAllowEdit = true;
                            col.bLock = false;
                            col.bRuntimeShow = true;
                            col.bTMHide = false;
                            col.editor = null;
                            col.iColWidth = 16;
                            col.iDecimalPoints = 0;
                            page.aryCols.Add(col);
                            //Add the new column to the grid
                            DataRow row1 = page.gridData.NewRow();
                            row1.SetField<string>(page.gridData.Columns[0], col.Channel);
                            row1.SetField<string>(page.gridData.Columns[1], "");
                            row1.SetField<string>(page.gridData.Columns[2], col.Description);
                            page.gridData.Rows.Add(row1);
                        }
                        if (ScheduleColDef.IsTimeColumn(page.aryCols[i].Type))
                            strCol = GetFormattedTimeText(strCol, page.aryCols[i].Type);
                        else if (ScheduleColDef.IsNumericColumn(page.aryCols[i].Type))
                            strCol = GetFormattedNumericValue(strCol, page.aryCols[i].iDecimalPoints);

                        // Only the first row with an exactly equal channel is filled; a key that
                        // matches no row is dropped from the grid but still advances i.
                        for (int k = 0; k < page.gridData.Rows.Count; k++)
                        {
                            if (page.gridData.Rows[k].ItemArray[0].ToString() == strField)
                            {
                                page.gridData.Rows[k][1] = strCol;
                                break;
                            }
                        }
                        // The schedule status channel is taken from this list entry and later
                        // normalized by UpdateCircuitChannelNames.
                        if (strField == "ScheduleStatusChannel")
                            strStepChan = strCol;
                        i++;
                    }
                }
            }
            else if (page.PageType == SchedulePageType.NOTE)
            {
                // Note lines are kept raw, blank ones included, until a line that starts with [.
                page.aryNotesLines = new List<string>();
                while (!reader.EndOfStream)
                {
                    strText = reader.ReadLine();
                    if (strText.Length > 0 && strText.Substring(0, 1) == "[")
                        return strText;
                    else
                        page.aryNotesLines.Add(strText);
                }
            }
            else if (page.PageType == SchedulePageType.FAILCONDITION)
            {
                // Only the text before the first ; is used.
                strText = reader.ReadLine();
                int index = strText.IndexOf(";");
                if (index != -1) strText = strText.Substring(0, index);
                StepConditionHelper.ReadStepConditionIntoDataTable(ref page.gridData, strText);
            }
            return "";
        }
        /// <summary>
        /// Formats a number to numDecimalPoints places with the n format and strips comma group
        /// separators. Example: 1234.5 with 2 places gives 1,234.50 and then 1234.50. Text that is
        /// not a number only has its commas removed, and -1 returns the input unchanged.
        /// </summary>
        public string GetFormattedNumericValue(string strValue, int numDecimalPoints)
        {
            if (numDecimalPoints == -1) // no decimal point is required
                return strValue;
            double val = 0;
            if (double.TryParse(strValue, out val))
                strValue = val.ToString("n" + numDecimalPoints.ToString());
            strValue = strValue.Replace(",", "");
            return strValue;
        }
        /// <summary>
        /// Turns a value in seconds into display text: TIME as hh:mm:ss, TIMETEXTFULL and STEPTIME
        /// as hhh:mm:ss plus two fraction digits, and other time types with leading zero units
        /// dropped. Empty text counts as 0, and text that is not a number gives an empty string.
        /// </summary>
        public string GetFormattedTimeText(string strTime, string strType)
        {
            string strFormatted = "";
            double dTime = 0;
            strTime = strTime.Trim();
            if (strTime.Length == 0)
                strTime = "0";
            if (!double.TryParse(strTime, out dTime))
                return "";
            bool bNegative = false;
            // Negative step times are clamped to 0; other negative times are formatted from their
            // absolute value and get a leading minus at the end.
            if (dTime < 0)
            {
                if (strType == ScheduleColType.STEPTIME)
                    dTime = 0;
                else
                {
                    dTime = Math.Abs(dTime);
                    bNegative = true;
                }
            }
            // Larger values are clamped, and the fraction below is then read from the text of the
            // clamped value.
            if (dTime > 7730941129200.0d) // max DD:HH:MM:SS: see limits in vmij_s.es and vlmtsuys.h
            {
                dTime = 7730941129200.0d;
                strTime = dTime.ToString();
            }
            // Whole hours, minutes and seconds come from the number. Example: 3725.5 gives 1 hour,
            // 2 minutes and 5 seconds.
            int iHours = Convert.ToInt32(Math.Floor(dTime / 3600));
            int iMins = Convert.ToInt32(Math.Floor((dTime - iHours * 3600.0) / 60));
            int iSeconds = Convert.ToInt32(Math.Floor(dTime) - iHours * 3600.0 - iMins * 60.0);
            int iMils, iDots;
            // The fraction comes from the text, not the number: iMils is the tenths digit and
            // iDots the rounded hundredths digit. Example: .5 gives 5 and 0, .25 gives 2 and 5,
            // and .05 gives 0 and 5.
            int index = strTime.IndexOf(".");
            if (index != -1)
            {
                dTime = Convert.ToDouble(strTime.Substring(index));
                iMils = (int)(dTime * 10);
                iDots = (int)((dTime - iMils / 10.0 + 0.005) * 100); // round
            }
            else
            {
                iMils = 0;
                iDots = 0;
            }
            
            // Example for 3725.5: TIME gives 01:02:05, TIMETEXTFULL gives 001:02:05.50, and the
            // variable form below gives 1:02:05.5.
            if (strType == ScheduleColType.TIME)
                strFormatted = iHours.ToString("00") + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00");
            else if (strType == ScheduleColType.TIMETEXTFULL || strType == ScheduleColType.STEPTIME)
                strFormatted = iHours.ToString("000") + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00") + "." + iMils.ToString() + iDots.ToString();
            else  // non-fixed width
            {
                // The variable form shows only the units that are needed. Example: 65.25 gives
                // 1:05.25, 7.05 gives 7.05 and 7 gives 7.
                if (iHours > 0)
                {
                    if (iMils > 0)
                    {
                        if (iDots > 0)
                            strFormatted = iHours.ToString() + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00") + "." + iMils.ToString() + iDots.ToString();
                        else
                            strFormatted = iHours.ToString() + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00") + "." + iMils.ToString();
                    }
                    else if (iDots > 0)
                        strFormatted = iHours.ToString() + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00") + "." + iDots.ToString("00");
                    else
                        strFormatted = iHours.ToString() + ":" + iMins.ToString("00") + ":" + iSeconds.ToString("00");
                }
                else if (iMins > 0)
                {
                    if (iMils > 0)
                    {
                        if (iDots > 0)
                            strFormatted = iMins.ToString() + ":" + iSeconds.ToString("00") + "." + iMils.ToString() + iDots.ToString();
                        else
                            strFormatted = iMins.ToString() + ":" + iSeconds.ToString("00") + "." + iMils.ToString();
                    }
                    else if (iDots > 0)
                        strFormatted = iMins.ToString() + ":" + iSeconds.ToString("00") + "." + iDots.ToString("00");
                    else
                        strFormatted = iMins.ToString() + ":" + iSeconds.ToString("00");
                }
                else if (iMils > 0)
                {
                    if (iDots > 0)
                        strFormatted = iSeconds.ToString() + "." + iMils.ToString() + iDots.ToString();
                    else
                        strFormatted = iSeconds.ToString() + "." + iMils.ToString();
                }
                else if (iDots > 0)
                    strFormatted = iSeconds.ToString() + ".0" + iDots.ToString();
                else
                    strFormatted = iSeconds.ToString();
            }
            if (bNegative)
                strFormatted = "-" + strFormatted;
            return strFormatted;
        }
        /// <summary>
        /// Inverse of GetFormattedTimeText: parses text of the form [-][[h:]m:]s[.f] into total
        /// seconds, returned as a string. Example: 1:02:05.5 gives 3600+120+5+0.5 = 3725.5, and
        /// -1:00 gives -60. Parts that do not parse count as 0, so empty text gives 0.
        /// </summary>
        public string GetTimeCellValueInSeconds(string strTime)
        {
            bool bMiliSecondChanTwoDigis = true;

            bool bNegative = false;
            strTime = strTime.Trim();        
            if (strTime.IndexOf("-") == 0)
            {
                strTime = strTime.Substring(1).Trim();
                bNegative = true;
            }

            string strSecondsValue = "";

            double dSeconds = 0, dMinutes = 0, dHours = 0, dMiliSeconds = 0;

            int index = strTime.LastIndexOf(".");
            if (index != -1)
            {
                // With the flag set, the fraction is parsed with its leading point, so .5 becomes
                // 0.5, and is rounded to two places, making hundredths the finest step kept.
                if (bMiliSecondChanTwoDigis)
                    double.TryParse(strTime.Substring(index), out dMiliSeconds);
                else
                    double.TryParse(strTime.Substring(index + 1), out dMiliSeconds);
                strTime = strTime.Substring(0, index);
                if (bMiliSecondChanTwoDigis)
                    double.TryParse(dMiliSeconds.ToString("F2"), out dMiliSeconds);
            }

            // Colons are split from the right: the last part is seconds, the one before it
            // minutes, and everything before that hours.
            index = strTime.LastIndexOf(":");
            if (index == -1)
                double.TryParse(strTime, out dSeconds);
            else
            {
                double.TryParse(strTime.Substring(index + 1), out dSeconds);
                strTime = strTime.Substring(0, index);
                index = strTime.LastIndexOf(":");
                if (index == -1)
                    double.TryParse(strTime, out dMinutes);
                else
                {
                    double.TryParse(strTime.Substring(index + 1), out dMinutes);
                    strTime = strTime.Substring(0, index);
                    double.TryParse(strTime, out dHours);
                }
            }
            if (!bMiliSecondChanTwoDigis)
            {
                int iLength = dMiliSeconds.ToString().Length;
                dMiliSeconds = dMiliSeconds / Math.Pow(10, iLength);
            }
            
            strSecondsValue = (dHours * 3600 + dMinutes * 60 + dSeconds + dMiliSeconds).ToString();
            if (bNegative)
                strSecondsValue = "-" + strSecondsValue;
            return strSecondsValue;
        }
        /// <summary>
        /// Reads Name;Label;Expression lines up to [ENDEOSCONDITIONS]. Lines that do not split into
        /// exactly three fields, including any whose expression contains a ;, are skipped.
        /// </summary>
        private void ReadStepConditionSection(ref StreamReader reader)
        {
            string line = "";
            while (!reader.EndOfStream)
            {
                line = reader.ReadLine();
                if (line.StartsWith("[ENDEOSCONDITIONS]"))
                    return;
                string[] fields = line.Split(new char[] { ';' });
                if (fields.Length == 3)
                {
                    SchStepCondition cond = new SchStepCondition();
                    cond.Name = fields[0];
                    cond.Label = fields[1];
                    cond.Expression = fields[2];
                    aryBuiltinStepConds.Add(cond);
                }
            }
        }
        /// <summary>
        /// Removes and returns the text up to the first tab. Without a tab the whole rest is
        /// returned and str becomes empty, so further calls return empty strings.
        /// </summary>
        private string GetFirstTablField(ref string str)
        {
            string colstr = str;
            int index = str.IndexOf("\t");
            if (index != -1)
            {
                colstr = str.Substring(0, index);
                str = str.Substring(index + 1);
            }
            else
                str = "";
            return colstr;
        }
        /// <summary>
        /// Returns the trimmed text after the first =, or an empty string when there is none; for
        /// example, "name= Data" gives Data.
        /// </summary>
        private string GetFieldValue(string str)
        {
            int index = str.IndexOf("=");
            if (index == -1)
                return "";
            else
                return str.Substring(index + 1).Trim();
        }
        /// <summary>
        /// Removes and returns the next field of a column definition. A field in double quotes is
        /// returned without the quotes. A field that starts with one of the listed list types and
        /// &lt; runs to the first &gt;, so a value containing spaces stays whole. Anything else
        /// ends at the next space, and the remainder is trimmed.
        /// </summary>
        private string GetColumnField(ref string str)
        {
            if (str.Length == 0)
                return "";
            int index = -1;
            string strField = str;
            if (str.Substring(0, 1) == "\"")
            {
                index = str.IndexOf("\"", 1);
                // An unclosed quote leaves str unchanged and returns the whole rest, opening quote
                // included.
                if (index != -1)
                {
                    strField = str.Substring(1, index - 1);
                    str = str.Substring(index + 1).Trim();
                }
            }
            else
            {
                string[] arrStr = { "USERLIST", "FILELIST", "PROCEDURELIST", "PICKLIST", "EPICKLIST", "SETPOINT", "ECHANNEL_PKL", "JUMPCOUNTER" };
                bool handled = false;
                foreach (string s in arrStr)
                {
                    if (str.StartsWith(s + "<"))
                    {
                        handled = true;
                        index = str.IndexOf(">");
                        // Without a closing >, the whole rest is returned and str is left
                        // unchanged.
                        if (index == -1)
                            break;
                        strField = str.Substring(0, index + 1);
                        str = str.Substring(index + 1).Trim();
                        break;
                    }
                }
                if (!handled)
                {
                    index = str.IndexOf(" ");
                    if (index != -1)
                    {
                        strField = str.Substring(0, index);
                        str = str.Substring(index + 1).Trim();
                    }
                    else
                    {
                        strField = str.Trim();
                        str = "";
                    }
                }
            }
            return strField;
        }
        /// <summary>
        /// Only the exact text 1 is true; 0, an empty field or anything else is false.
        /// </summary>
        private bool GetColumnFieldBool(ref string strLine)
        {
            if (GetColumnField(ref strLine) == "1")
                return true;
            return false;
        }

        /// <summary>
        /// Empties the schedule so that IsLoaded becomes false. Columns and pages are nulled and
        /// removed, header lines and built-in conditions cleared, and names, channels, column
        /// indexes and the locked and required row counts reset. The battery flags and
        /// bBattTestPageRequiredRows keep their values.
        /// </summary>
        public void CleanUp()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                int j = aryPages[i].aryCols.Count;
                for (int k = 0; k < j; k++)
                {
                    aryPages[i].aryCols[k] = null;
                }
                for (int k = 0; k < j; k++)
                {
                    aryPages[i].aryCols.RemoveAt(0);
                }
                aryPages[i] = null;
            }
            {
                int count = aryPages.Count;
                int i = 0;
                for (; i < count; i++)
                    aryPages.RemoveAt(0);
            }
            aryDefHdrLines.Clear();
            aryBuiltinStepConds.Clear();
            ScheduleDefName = "";
            ScheduleType = "";
            strStepChan = "";
            strSchNameChan = "";
            iFreezeCol = -1;
            iFirstCol = -1;
            iBattLockedRows = 0;
            iBattRequiredRows = 0;
        }
        /// <summary>
        /// Sets strStepChan from the circuit index. With an index it is always
        /// numSysSchBlueBar[index]. Without one (-1), an empty value becomes numSysSchBlueBar, and
        /// a value read from the file keeps only its part before [. Example: stepChan[2] with index
        /// -1 becomes stepChan.
        /// </summary>
        public void UpdateCircuitChannelNames(int iCircuitIdx)
        {
            if (strStepChan == "" && iCircuitIdx != -1)
                strStepChan = string.Format("numSysSchBlueBar[{0}]", iCircuitIdx);
            if (strStepChan == "")
            {
                if (iCircuitIdx == -1)
                    strStepChan = "numSysSchBlueBar";
                else
                    strStepChan = string.Format("numSysSchBlueBar[{0}]", iCircuitIdx);
            }
            else
            {
                int index = strStepChan.IndexOf("[");
                if (index != -1)
                    strStepChan = strStepChan.Substring(0, index);
                if (iCircuitIdx != -1)
                    strStepChan = "numSysSchBlueBar[" + iCircuitIdx.ToString() + "]";

            }
            strSchNameChan = Console.Shared.DisplayUtil.GetActiveScheduleNameChannel(iCircuitIdx);
        }
        /// <summary>
        /// Builds a multi-line tooltip from comma-separated key=value pairs. The keys N, IG, R and
        /// A each give one line; other keys and parts without = are ignored, and IG shows Yes only
        /// for 1.
        /// </summary>
        public string GetCapacityCellToolTips(string strCell)
        {
            string strTT = "";
            // N=5,IG=1,R=2,A=Continue
            string[] fields = strCell.Split(new char[] { ',' });
            for (int i = 0; i < fields.Length; i++)
            {
                int index = fields[i].IndexOf("=");
                if (index != -1)
                {
                    string fieldname = fields[i].Substring(0, index);
                    string fieldvalue = fields[i].Substring(index + 1);

                    if (fieldname == "N")
                        strTT += "Number of samples to average: " + fieldvalue + "\n";
                    else if (fieldname == "IG")
                    {
                        if (fieldvalue == "1")
                            strTT += "Ignore first capture: Yes\n";
                        else
                            strTT += "Ignore first capture: No\n";
                    }
                    else if (fieldname == "R")
                        strTT += "Stability range (%): " + fieldvalue + "\n";
                    else if (fieldname == "A")
                        strTT += "Action if unstable: " + fieldvalue + "\n";
                }
            }
            return strTT;
        }
        /// <summary>
        /// Looks the name up among the built-in conditions first and returns that condition's
        /// Label. When none matches or the label is empty, it searches the solution's EOSConditions
        /// folder for &lt;name&gt;.eos and uses the text after the prefix on the last *Condition:
        /// line. The result is trimmed, and empty when nothing is found.
        /// </summary>
        public string GetStepConditionExpression(string strStepCondName)
        {
            string strCondExpr = "";
            // Find it among builtin conditions
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                if (aryBuiltinStepConds[i].Name == strStepCondName)
                {
                    strCondExpr = aryBuiltinStepConds[i].Label;
                    break;
                }
            }
            if (strCondExpr == "")
            {
                string EOSDir = System.IO.Path.Combine(Solution.Dir, "EOSConditions");
                if (Directory.Exists(EOSDir))
                {
                    string[] strFilePaths = Directory.GetFiles(EOSDir, "*.eos");
                    for (int i = 0; i < strFilePaths.Length; i++)
                    {
                        string strName = strFilePaths[i]; ;
                        int index = strName.LastIndexOf('\\');
                        if (index != -1)
                            strName = strName.Substring(index + 1);

                        // File names are compared exactly once the extension is dropped, so case
                        // matters here.
                        if (strName.Length > 4 && (strName.Substring(strName.Length - 4)).ToLower() == ".eos")
                            strName = strName.Substring(0, strName.Length - 4);
                        if (strName == strStepCondName)
                        {
                            StreamReader sr = new StreamReader(strFilePaths[i]);
                            while (!sr.EndOfStream)
                            {
                                string strLine = sr.ReadLine();
                                if (strLine.StartsWith("*Condition: "))
                                    strCondExpr = strLine.Substring(12);
                            }
                            sr.Close();
                            break;
                        }
                    }
                }
            }
            return strCondExpr.Trim();
        }
        /// <summary>
        /// Returns the drop-down choices for a column type, where strListName is the column's type
        /// value. Types not handled below return the single placeholder entry.
        /// </summary>
        public string[] GetCboColumnChoiceList(string strType, string strListName)
        {
            string[] names = { "To be implemented" };
            // Picklist-like types show labels; SETPOINT asks GetPickListItems for the value column
            // instead.
            if (strType == ScheduleColType.PICKLIST ||
               strType == ScheduleColType.EPICKLIST ||
               strType == ScheduleColType.JUMPCOUNTER)
                return GetPickListItems(strListName, 0);
            else if (strType == ScheduleColType.SETPOINT)
                return GetPickListItems(strListName, 1);
            else if (strType == ScheduleColType.MODES)
                return GetModeList();
            else if (strType == ScheduleColType.LIMITS)
            {
                List<string> limits = Solution.Limits.List.Select(x => x.Name).ToList();
                limits.Insert(0, "<none>");
                return limits.ToArray();
            }
            else if (strType == ScheduleColType.LOGS)
                return GetLogsList();
            else if (strType == ScheduleColType.RAMPTYPE)
            {
                Array.Resize(ref names, 2);
                names[0] = "Rate";
                names[1] = "Time";
            }
            else if (strType == ScheduleColType.RAMPVALUE)
                return GetRampValueChannels();
            else if (strType == ScheduleColType.FILELIST)
            {
                if (strListName.IndexOf("\\") == -1)
                {
                    strListName = "$SUPPORTDIR\\Test\\" + strListName;
                }
                string[] filepaths = Solution.GetFiles(strListName, null, false, false, null);
                names = new string[filepaths.Length + 1];
                names[0] = "<none>";
                for (int i = 0; i < filepaths.Length; i++)
                    names[i + 1] = System.IO.Path.GetFileName(filepaths[i]);
            }
            else if (strType == ScheduleColType.PROCEDURELIST)
            {
                List<string> lstFiles = new List<string>();
                if (strListName.Length == 0)
                    return lstFiles.ToArray();

                string[] folders = strListName.Split(new char[] { ';' });
                for (int i = 0; i < folders.Length; i++)
                {
                    string strFolder = "";
                    string strMask = "";
                    if (folders[i].ToLower() == "none")
                        lstFiles.Insert(0, "<none>");
                    else
                    {
                        // Entries without a backslash are prefixed with the Test support folder as
                        // INI.Read resolves it.
                        if (folders[i].IndexOf("\\") == -1)
                            folders[i] = INI.Read("", "$SUPPORTDIR\\Test\\", "") + folders[i];

                        // An existing folder is searched whole; otherwise the part after the last
                        // backslash is the file mask.
                        if (Directory.Exists(folders[i]))
                            strFolder = folders[i];
                        else
                        {
                            int index = folders[i].LastIndexOf("\\");
                            if (index == -1)
                                strMask = folders[i];
                            else
                            {
                                strFolder = folders[i].Substring(0, index);
                                strMask = folders[i].Substring(index + 1);
                            }
                        }
                        string[] strFiles = Solution.GetProcedureFiles(strFolder, strMask, false, true, true, null);
                        lstFiles = strFiles.ToList<string>();
                    }
                }
                names = new string[lstFiles.Count];
                List<string> displayStrings = new List<string>();
                for (int i = 0; i < lstFiles.Count; i++)
                {
                    if (lstFiles[i] == "<none>")
                    {
                        displayStrings.Add("<none>");
                        continue;
                    }

                    // A procedure open in an editor with unsaved changes is described from its
                    // current text rather than from the file, so the argument list reflects the
                    // edits.
                    Script script = Solution.VCLScripts.List.SingleOrDefault(x => string.Compare(x.FilePath, lstFiles[i], true) == 0);
                    string[] lines = null;
                    if (script != null && script.IsDirty)
                    {
                        lines = script.Text.Split(new char[] { '\n' });
                    }

                    MasterScheduleFile procMsf = new MasterScheduleFile();
                    procMsf.Name = Path.GetFileNameWithoutExtension( lstFiles[i]);
                    procMsf.SetPath(lstFiles[i], lines, null);
                    // Each entry is shown as the name with arguments that MasterScheduleFile
                    // builds from the procedure's path and lines.
                    displayStrings.Add(procMsf.NameWithArgs);
                }
                // We need to do our own alpha sorting here because MSF files don't sort
                // well, being case sensitive and everything.
                displayStrings.Sort(StringComparer.OrdinalIgnoreCase);
                names = displayStrings.ToArray();
            }
            else if (strType == ScheduleColType.TESTS)
                names = GetTests(true);
            else if (strType == ScheduleColType.ECHANNEL_PKL)
                names = GetEChannkPklList(true, strListName);
            return names;
        }

        public static string[] GetTests(bool bAddNone)
        {
            List<string> lstFiles = new List<string>();
            TORSANORUtil.FindSupportFiles("Test", "*.tsc", lstFiles);
            string[] groups = INI.Read("CommonTestGroup", "", "").Split(new char[] { ',' });
            for (int i = 0; i < groups.Length; i++)
            {
                if (groups[i].Trim().Length == 0)
                    continue;
                TORSANORUtil.FindSupportFiles("Test" + "\\" + groups[i].Trim(), "*.tsc", lstFiles);
            }
            for (int i = 0; i < lstFiles.Count; i++)
                lstFiles[i] = Path.GetFileNameWithoutExtension(lstFiles[i]);
            lstFiles.Sort();
            if (bAddNone)
                lstFiles.Insert(0, "<none>");
            return lstFiles.ToArray();
        }
        /// <summary>
        /// Turns a * wildcard into an anchored regex in which every other character is literal.
        /// Example: *.sc2 becomes ^.*\.sc2$.
        /// </summary>
        public static string WildCardToRegular(string value)
        {
            return "^" + Regex.Escape(value).Replace("\\*", ".*") + "$";
        }
        /// <summary>
        /// Lists channel names from the active DB files that match strDBFile. A folder part before
        /// the last backslash replaces the default DB support folder, a .fil extension is dropped,
        /// and * in the name matches any text. The folder must occur in the file path and the name
        /// must match, both ignoring case, and the result is sorted.
        /// </summary>
        public static string[] GetEChannkPklList(bool aAddNone, string strDBFile)
        {
            List<string> lstFiles = new List<string>();
            int index = strDBFile.LastIndexOf("\\");
            string DBDir = "$SUPPORTDIR\\DB";
            if (index != -1)
            {
                DBDir = strDBFile.Substring(0, index);
                strDBFile = strDBFile.Substring(index + 1);
            }
            DBDir = INI.Read("", DBDir, "");

            if (strDBFile.Length > 4 && (strDBFile.Substring(strDBFile.Length - 4)).ToLower() == ".fil")
                strDBFile = strDBFile.Substring(0, strDBFile.Length - 4);
            for (int i = 0; i < Solution.DBFiles.List.Count; i++)
            {
                DBFile file = Solution.DBFiles.List[i];
                if (file.FilePath.ToLower().IndexOf(DBDir.ToLower()) != -1
                    && file.Active == true
                    && System.Text.RegularExpressions.Regex.IsMatch(file.Name, "^" + strDBFile.Replace("*", ".*") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                { 
                    // Each matching file is loaded before its channels are read.
                    file.Load(file.FilePath);
                    StringBuilder sbName = new StringBuilder(128);
                    int sz = file.GetNumChannels();
                    for (int j = 0; j < sz; j++)
                    {
                        if (file.GetChannelName(j, sbName))
                            lstFiles.Add(sbName.ToString());
                    }
                }
            }
            lstFiles.Sort();
            return lstFiles.ToArray();
        }
        public static string[] GetRampValueChannels()
        {
            // Return Softpanel Virtual Outputs
            List<string> lstValue = new List<string>();
            StringBuilder sbName = new StringBuilder(128);
            int iVOType = RDB.RDBGetChanTypeNum("Virtual Output");
           
            // Keeps channels whose Channel Type reads as the Virtual Output type number, except
            // names that start with voSys; the order follows RDB.ChannelNames.
            foreach (string strName in RDB.ChannelNames)
            {
                short iType = 0;
                if (RDB.RDBGetHandleRead(strName, "Channel Type", ref iType) == 0
                    && iType == iVOType && strName.IndexOf("voSys") != 0)
                    lstValue.Add(strName);
            }
            return lstValue.ToArray();
        }
        /// <summary>
        /// Returns a picklist's labels (iCol 0) or values (iCol 1). Text from ; onward is dropped
        /// from the list name, BatteryTestChanList is built from channels, and an unknown list
        /// gives an empty array.
        /// </summary>
        public string[] GetPickListItems(string strPklList, int iCol)
        {
            // the strPklList could be "listname; CH ...." if information comes from Schedule
            int index = strPklList.IndexOf(";");
            if (index != -1)
                strPklList = strPklList.Substring(0, index).Trim();

            string[] values = new string[0];
            if (string.Compare(strPklList, "BatteryTestChanList", true) == 0)  // Specimen and Batterytype Schedules
                values = GetBatteryTypeTestChanList();
            else
            {
                Picklist list = (Picklist)(Solution.Picklists.FindItem(strPklList, FindItemReason.Find));
                if (list == null)
                    return values;
                Array.Resize(ref values, list.Rows.Count);
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    if (iCol == 1)
                        values[i] = list.Rows[i].Value;
                    else
                        values[i] = list.Rows[i].Label;
                }
                // When every value is blank, the labels are returned for the value column instead,
                // so lists without values still give usable values.
                if (iCol == 1)  // Value column. 
                {
                    //If there are values defined return array of values
                    bool bValueFound = false;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i].Trim().Length > 0)
                        {
                            bValueFound = true;
                            break;
                        }
                    }
                    if (!bValueFound)  // Assume picklist type which does not use Label/Value
                    {
                        //Return the Label as the value too
                        for (int i = 0; i < list.Rows.Count; i++)
                            values[i] = list.Rows[i].Label;
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Collects channels defined in the cct, userdefined or p_cct DB files whose User Defined1
        /// word has any of the LINE1, EOSOPERAND, VOLTAGE, CURRENT or POWER attribute bits. With
        /// arrays it returns channel names; otherwise each channel's alias, or its name when the
        /// alias is empty.
        /// </summary>
        private string[] GetBatteryTypeTestChanList()
        {
            List<string> lstValue = new List<string>();
            string strChan, strDBFile;
            float fVal = 0;
            bool bLine1   = false, bEOS = false, bVolt = false, bCur = false, bPwr = false;
            StringBuilder sb = new StringBuilder(512);
            for (int i = 0; i < RDB.ChannelNames.Length; i++)
            {
                strChan = RDB.ChannelNames[i];
                if (RDB.RDBGetDBFile(strChan, out strDBFile) == 0)
                {
                    strDBFile = Path.GetFileNameWithoutExtension(strDBFile).ToLower();
                    if (strDBFile != "cct" && strDBFile != "userdefined" && strDBFile != "p_cct")
                        continue;
                    if (RDB.RDBGetHandleRead(strChan, "User Defined1", ref fVal) == 0)
                    {
                        // The attribute word is read as a float and converted to an int before
                        // masking.
                        int iVal = Convert.ToInt32(fVal);
                        bLine1 = ((iVal & CHAN_ATTRIBUTE.LINE1) == CHAN_ATTRIBUTE.LINE1);
                        bEOS = ((iVal & CHAN_ATTRIBUTE.EOSOPERAND) == CHAN_ATTRIBUTE.EOSOPERAND);
                        bVolt = ((iVal & CHAN_ATTRIBUTE.VOLTAGE) == CHAN_ATTRIBUTE.VOLTAGE);
                        bCur = ((iVal & CHAN_ATTRIBUTE.CURRENT) == CHAN_ATTRIBUTE.CURRENT);
                        bPwr = ((iVal & CHAN_ATTRIBUTE.POWER) == CHAN_ATTRIBUTE.POWER);
                        if (bLine1 || bEOS || bVolt || bCur || bPwr)
                        {
                            if (bBattUseArray)
                                lstValue.Add(strChan);
                            else
                            {
                                RDB.RDBGetHandleRead(strChan, "Alias", sb);
                                string strAlias = sb.ToString();
                                if (strAlias.Length == 0)
                                    strAlias = strChan;
                                lstValue.Add(strAlias);
                            }
                        }
                    }
                }
            }
            // sequence defined in the DBxx.fil decides the sequence in the picklist.
            return lstValue.ToArray();
        }

        /// <summary>
        /// Mode switch procedures of the first control modes list in the solution, one per row;
        /// without such a list the result is an empty array.
        /// </summary>
        public string[] GetModeList()
        {
            ControlModes controlModeList = Solution.ControlModes.List.FirstOrDefault();
            if (controlModeList == null)
                return new string[0];

            return controlModeList.Rows.Select(x => x.ModeSwitchProcedure).ToArray();
            }

        //Return a flat list of machine level log names
        public string[] GetLogsList()
        {
            List<string> names = new List<string>();
            foreach (DataLogs datalogs in Solution.DataLogs.List)
            {
                names.AddRange(datalogs.Rows.Select(x => x.Name));
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            names.Insert(0, "<none>");
            return names.ToArray();
        }
        /// <summary>
        /// Type of column iCol on the first page with exactly this name that has that many columns;
        /// an empty string otherwise.
        /// </summary>
        public string GetColumnType(string strPageName, int iCol)
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageName == strPageName && iCol < page.aryCols.Count)
                    return page.aryCols[iCol].Type;
            }
            return "";
        }
        /// <summary>
        /// Lookup by index with both indexes range-checked; an index out of range gives an empty
        /// string.
        /// </summary>
        public string GetColumnType(int iPage, int iCol)
        {
            if (iPage < 0 || iPage >= aryPages.Count)
                return "";
            if (iCol < 0 || iCol >= aryPages[iPage].aryCols.Count)
                return "";
            return aryPages[iPage].aryCols[iCol].Type;
        }
        /// <summary>
        /// Same lookup by name as GetColumnType, returning the type value instead of the type.
        /// </summary>
        public string GetColumnTypeValue(string strPageName, int iCol)
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageName == strPageName && iCol < page.aryCols.Count)
                    return page.aryCols[iCol].TypeValue;
            }
            return "";
        }
        /// <summary>
        /// Decides from the first list row whose channel or description is ScheduleRunner, ignoring
        /// case, and is true only when its value is exactly Internal with that case.
        /// IsInternalScheduleRunner differs: it matches the channel only, compares the value
        /// ignoring case and keeps looking past a row that is not internal.
        /// </summary>
        public bool IsScheduleRunnerInteral()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.LIST)
                {
                    for (int j = 0; j < page.gridData.Rows.Count; j++)
                    {
                        if (string.Compare(page.gridData.Rows[j].ItemArray[0].ToString(), "ScheduleRunner", true) == 0
                            || string.Compare(page.gridData.Rows[j].ItemArray[2].ToString(), "ScheduleRunner", true) == 0) // use of label
                        {
                            if (string.Compare(page.gridData.Rows[j].ItemArray[1].ToString(), "Internal") == 0)
                                return true;
                            else
                                return false;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// First page whose name matches exactly, or null.
        /// </summary>
        public SchedulePage GetPage(string pageName)
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageName == pageName)
                    return page;
            }
            return null;
        }

        /// <summary>
        /// True only in a BcTS solution, for a battery type schedule's page named Test, ignoring
        /// case.
        /// </summary>
        public bool IsBatteryTypeTestPage(string pagename)
        {
            if (INI.IsSolutionBcTS() && bBatteryType && string.Compare(pagename, "Test", true) == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// True only in a BcTS solution, for a battery schedule's page named Test, ignoring case.
        /// </summary>
        public bool IsBatteryTestPage(string pagename)
        {
            if (INI.IsSolutionBcTS() && bBattery && string.Compare(pagename, "Test", true) == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// A path check, unlike the bBattery flag: true in a BcTS solution when FilePath contains
        /// \specimen\ in any case.
        /// </summary>
        public bool IsBatterySC2()
        {
            if (!INI.IsSolutionBcTS())
                return false;
            return (FilePath.ToLower().IndexOf("\\specimen\\") != -1);
        }
        /// <summary>
        /// A path check, unlike the bBatteryType flag: true in a BcTS solution when FilePath
        /// contains \batterytypes\ in any case.
        /// </summary>
        public bool IsBatteryTypeSC2()
        {
            if (!INI.IsSolutionBcTS())
                return false;
            return (FilePath.ToLower().IndexOf("\\batterytypes\\") != -1);
        }        
        /// <summary>
        /// Row count minus the units row for the first page with that name; 0 when no page matches.
        /// </summary>
        public int GetPageNumOfSteps(string pageName)
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageName == pageName)
                    return page.gridData.Rows.Count - 1;
            }
            return 0;
        }
        /// <summary>
        /// First note page, or null.
        /// </summary>
        public SchedulePage GetNotePage()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.NOTE)
                    return page;
            }
            return null;
        }
        /// <summary>
        /// Type of the page at that index, or an empty string when the index is out of range.
        /// </summary>
        public string GetPageType(int iPage)
        {
            if (iPage >= 0 && iPage < aryPages.Count)
                return aryPages[iPage].PageType;
            return "";
        }
        /// <summary>
        /// True only for names that end in a digit, contain _EOS and match a built-in condition
        /// exactly, such as Sch_EOS2; an empty name is false.
        /// </summary>
        public bool IsBuiltInEOS(string strCond)
        {
            if (strCond.Length == 0)
                return false;

            // Some users use built-in condition but move its definitin into a DB file. This VCL conditions will still be defined in sc2:[STARTEOSCONDITIONS]
            // In such case, step conditions should be broken down so that they are maintainable.
            int iVal = 0;
            if (!int.TryParse(strCond.Substring(strCond.Length - 1), out iVal))
                return false;
            if (strCond.IndexOf("_EOS") == -1)
                return false;
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                if (aryBuiltinStepConds[i].Name == strCond)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the matching built-in condition's Label, or an empty string when none matches.
        /// </summary>
        public string GetBuiltInEOSEquationString(string strCond)
        {
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                if (aryBuiltinStepConds[i].Name == strCond)
                    return aryBuiltinStepConds[i].Label;
            }
            return "";
        }
        /// <summary>
        /// Returns the matching condition in the same Name;Label;Expression form the file section
        /// uses, or an empty string.
        /// </summary>
        public string GetBuiltInEOSString(string strCondName)
        {
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                if (aryBuiltinStepConds[i].Name == strCondName)
                    return aryBuiltinStepConds[i].Name + ";" + aryBuiltinStepConds[i].Label + ";" + aryBuiltinStepConds[i].Expression;
            }
            return "";
        }
        /// <summary>
        /// Builds a tooltip from a cell and its neighbours; it is empty when the row is out of
        /// range or the cell is empty. Jump tooltips expect the JUMPTO, JUMPS and JUMPCOUNTER
        /// columns side by side in that order. An EOS tooltip reads the three columns to its right
        /// and looks up the expression of the condition named in the first of them.
        /// </summary>
        public string GetCellTooltip(int iPage, int iRow, int iCol)
        {
            SchedulePage page = aryPages[iPage];
            if (iRow >= page.gridData.Rows.Count)
                return "";
            DataRow row = page.gridData.Rows[iRow];
            if (row == null)
                return "";

            string strCell = iCol < row.ItemArray.Length ? row.ItemArray[iCol].ToString() : "";
            if (strCell == "")
                return "";

            string strTT = "";

            string strType = GetColumnType(iPage, iCol);
            if (strType == ScheduleColType.JUMPTO)
                strTT =  "Jump to " + strCell + "\n" + row.ItemArray[iCol + 1].ToString() + " Jumps\n" + row.ItemArray[iCol + 2].ToString();
            else if (strType == ScheduleColType.JUMPS)
                strTT =  "Jump to " + row.ItemArray[iCol - 1].ToString() + "\n" + strCell + " Jumps\n" + row.ItemArray[iCol + 1].ToString();
            else if (strType == ScheduleColType.JUMPCOUNTER)
                strTT =  "Jump to " + row.ItemArray[iCol - 2].ToString() + "\n" + row.ItemArray[iCol - 1].ToString() + " Jumps\n" + strCell;
            else if (strType == ScheduleColType.EOS)
            {
                strTT =  strCell + "\n";
                strTT += GetStepConditionExpression(row.ItemArray[iCol + 1].ToString()) + "\n";
                strTT += row.ItemArray[iCol + 2].ToString() + "\n";
                strTT += row.ItemArray[iCol + 3].ToString();
            }
            else if (strType == ScheduleColType.CAPACITY)
                strTT = GetCapacityCellToolTips(strCell);
            return strTT;
        }

        /// <summary>
        /// Returns Name_EOSn for the smallest n from 1 that no built-in condition uses, compared
        /// exactly. Example: with Sch_EOS1 and Sch_EOS3 present, the result is Sch_EOS2.
        /// </summary>
        public string GetUnitBuiltinCondName()
        {
            int i = 1;
            string strVCLCondName;
            while (true)
            {
                strVCLCondName = Name + "_EOS" + i.ToString();
                bool b = false;
                foreach (SchStepCondition cond in aryBuiltinStepConds)
                {
                    if (cond.Name == strVCLCondName)
                    {
                        b = true;
                        break;
                    }
                }
                if (!b)
                    break;
                i++;
            }
            return strVCLCondName;
        }
        /// <summary>
        /// First condition with exactly this name, or null.
        /// </summary>
        public SchStepCondition GetBuiltInStepCondition(string strName)
        {
            foreach (SchStepCondition cond in aryBuiltinStepConds)
            {
                if (cond.Name == strName)
                    return cond;
            }
            return null;
        }
        /// <summary>
        /// Removes only the first match. The loop has to stop right after Remove, because
        /// continuing a foreach over a list that was changed throws.
        /// </summary>
        public void RemoveBuiltInStepCondition(string strName)
        {
            foreach (SchStepCondition cond in aryBuiltinStepConds)
            {
                if (cond.Name == strName)
                {
                    aryBuiltinStepConds.Remove(cond);
                    break;
                }
            }
        }
        /// <summary>
        /// Appends without checking for an existing name; GetUnitBuiltinCondName can supply a free
        /// one.
        /// </summary>
        public void AddNewBuiltinStepCondition(string strNewName, string Label, string Expression)
        {
            SchStepCondition condNew = new SchStepCondition();
            condNew.Name = strNewName;
            condNew.Label = Label;
            condNew.Expression = Expression;
            aryBuiltinStepConds.Add(condNew);
        }
        
        // Validate the .sc2 contents
        public bool ValidateSc2Data()
        {
            // check labels
            if (!AreStepLabelsValid()) return false;

            // Each check shows its own message and the first failure stops the rest; the runner
            // layout check applies only when the schedule uses an internal runner.
            if (!AreProcedureListCellsValid()) return false;

            // internal schedule runner check
            if (IsInternalScheduleRunner() && !IsValidForScheduleRunner()) return false;

            //Battery Type Test page
            if (!IsValidBatteryTypeTestPage()) return false;

            //Modes Vs Currents
            if (!AreModeValuesValid()) return false;

            // RampValue
            if (!AreRampValuesValid()) return false;

            // proactively expand step conditions to report invalid vcl functions/operands error and TestLimit Error.
            if (!PrepareSchedule()) return false;

            // Fail condition pages are checked last, by StepConditionHelper.
            if (!ValidateFailConditionTab()) return false;
            return true;
        }
        
        /// <summary>
        /// True when any list page row has channel schedulerunner and value internal, both compared
        /// ignoring case; rows with fewer than two cells are skipped.
        /// </summary>
        private bool IsInternalScheduleRunner()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.LIST)
                {
                    for (int j = 0; j < page.gridData.Rows.Count; j++)
                    {
                        if (page.gridData.Rows[j].ItemArray.Length < 2)
                            continue;
                        if (page.gridData.Rows[j].ItemArray[0].ToString().ToLower() == "schedulerunner"
                            && page.gridData.Rows[j].ItemArray[1].ToString().ToLower() == "internal")
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Value of the first testtype row on any list page, as stored; an empty string when there
        /// is none.
        /// </summary>
        public string GetScheduleTestType()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.LIST)
                {
                    for (int j = 0; j < page.gridData.Rows.Count; j++)
                    {
                        if (page.gridData.Rows[j].ItemArray.Length < 2)
                            continue;
                        if (page.gridData.Rows[j].ItemArray[0].ToString().ToLower() == "testtype")
                        {
                            return page.gridData.Rows[j].ItemArray[1].ToString();
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Checks a matrix page against ScheduleColDef. No column type may appear more often than
        /// its MaxCount, every type must be known, and a type that needs a particular type directly
        /// to its right or left must have it. The first problem shows a message.
        /// </summary>
        private bool ValidateMatrixPageScheduleRunner(SchedulePage page)
        {
            for (int i = 0; i < ScheduleColDef.Columns.Count; i++)
            {
                string strColType = ScheduleColDef.Columns[i].Type;
                int maxCol = ScheduleColDef.Columns[i].MaxCount;
                int count = 0;
                string unusedCols = "";
                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    if (page.aryCols[j].Type == strColType)
                    {
                        count++;
                        unusedCols += page.aryCols[j].Description + "\n";
                    }
                }
                // Example: with MaxCount 2 and three columns of that type, the message reports 3
                // found and 1 over.
                if (count > maxCol)
                {
                    Solution.MsgBox(string.Format(Resources.SCHEDULE_EXCEED_MAX_COLUMN, Name, page.PageName, strColType, maxCol.ToString(), count.ToString(), (count - maxCol).ToString()));
                    return false;
                }
            }
            for (int i = 0; i < page.aryCols.Count; i++)
            {
                bool bFound = false;
                for (int j = 0; j < ScheduleColDef.Columns.Count; j++)
                {
                    if (page.aryCols[i].Type == ScheduleColDef.Columns[j].Type)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    Solution.MsgBox(string.Format(Resources.SCHEDULE_UNKNOWN_COL_TYPE, Name, page.PageName, page.aryCols[i].Type, page.aryCols[i].Description));
                    return false;
                }
                string strRightType = ScheduleColDef.ReqOnRight(page.aryCols[i].Type);
                if (strRightType.Length > 0)
                {
                    // A column that needs a right neighbour fails when it is last; one that needs
                    // a left neighbour fails when it is first.
                    if (i == page.aryCols.Count - 1 || page.aryCols[i + 1].Type != strRightType)
                    {
                        Solution.MsgBox(string.Format(Resources.SCHEDULE_COL_RIGHT, Name, page.PageName, page.aryCols[i].Description, page.aryCols[i].Type, strRightType));
                        return false;
                    }
                }
                string strLeftType = ScheduleColDef.ReqOnLeft(page.aryCols[i].Type);
                if (strLeftType.Length > 0)
                {
                    if (i == 0 || page.aryCols[i - 1].Type != strLeftType)
                    {
                        Solution.MsgBox(string.Format(Resources.SCHEDULE_COL_LEFT, Name, page.PageName, page.aryCols[i].Description, page.aryCols[i].Type, strLeftType));
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// The log-on-change entries, matched after removing spaces and ignoring case, must hold a
        /// number or the name of a Virtual Output Array channel; the message gives the 1-based row.
        /// </summary>
        private bool ValidateListPageScheduleRunner(SchedulePage page)
        {
            string strKey, strVal;
            double dVal;
            short chantype = 0;
            int chantype2 = RDB.RDBGetChanTypeNum("Virtual Output Array");
            for (int j = 0; j < page.gridData.Rows.Count; j++)
            {
                strKey = page.gridData.Rows[j].ItemArray[0].ToString();
                strVal = page.gridData.Rows[j].ItemArray[1].ToString().Trim();  // "" is OK.
                strKey = strKey.Replace(" ", "").ToLower();
                if (strKey == "logonvoltagechange"
                    || strKey == "logoncurrentchange"
                    || strKey == "logontemperaturechange")
                {
                    if (!double.TryParse(strVal, out dVal))
                    {
                        if (RDB.RDBGetHandleRead(strVal, "Channel Type", ref chantype) != 0
                            || chantype != chantype2)
                        {
                            Solution.MsgBox(string.Format(Resources.ERR_LOG_ON_CHANGE, Name, page.PageName, page.gridData.Rows[j].ItemArray[0], j + 1));
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Validates every list and matrix page, then requires at least one page named exactly
        /// Data, Startup or Shutdown.
        /// </summary>
        private bool IsValidForScheduleRunner()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];

                if (page.PageType == SchedulePageType.LIST)
                {
                    if (!(ValidateListPageScheduleRunner(page)))
                        return false;
                }
                else if (page.PageType == SchedulePageType.MATRIX)
                {
                    if (!ValidateMatrixPageScheduleRunner(page))
                        return false;
                }
            }
            bool bDataPage = false;
            for (int i = 0; i < aryPages.Count; i++)
            {
                if (aryPages[i].PageName == "Data" || aryPages[i].PageName == "Startup" || aryPages[i].PageName == "Shutdown")
                {
                    bDataPage = true;
                    break;
                }
            }
            if (!bDataPage)
            {
                Solution.MsgBox(Resources.SCHEDULE_NO_DATA_PAGE.Replace("{0}", Name));
                return false;
            }
            return true;
        }
        /// <summary>
        /// Outside a BcTS solution this check always passes; otherwise it checks the Test page of a
        /// battery type schedule.
        /// </summary>
        private bool IsValidBatteryTypeTestPage()
        {
            if (!INI.IsSolutionBcTS())
                return true;
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (IsBatteryTypeTestPage(page.PageName))
                {
                    // Data rows start at 1, after the units row, and each needs a channel name in
                    // its first cell.
                    for (int j = 1; j < page.gridData.Rows.Count; j++)
                    {
                        if (page.gridData.Rows[j].ItemArray.Length == 0)
                            continue;
                        if (page.gridData.Rows[j].ItemArray[0].ToString() == "")
                        {
                            Solution.MsgBox(string.Format(Resources.BATTERYTYPE_NO_CHAN_NAME, Name, page.PageName, j.ToString()));
                            return false;
                        }
                    }

                    if (page.gridData.Rows.Count > 1)
                    {
                        double dv1, dv2;
                        bool bok1, bok2;
                        // The values in row 1 from column 1 onward must all be numbers in
                        // non-decreasing order. Example: 1, 2, 2, 5 passes, while 1, 3, 2 fails at
                        // columns 2 and 3. A value that did not parse shows as 0 in the message.
                        for (int j = 1; j < page.gridData.Rows[1].ItemArray.Length - 1; j++)
                        {
                            bok1 = double.TryParse(page.gridData.Rows[1].ItemArray[j].ToString(), out dv1);
                            bok2 = double.TryParse(page.gridData.Rows[1].ItemArray[j + 1].ToString(), out dv2);
                            if (!bok1 || !bok2 || dv1 > dv2)
                            {
                                Solution.MsgBox(string.Format(Resources.BATTERYTYPE_VALUE_NOT_ASCENDING, Name, page.PageName, j.ToString(), dv1.ToString(), (j + 1).ToString(), dv2.ToString()));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Works on matrix pages with a column described as Mode. Each step whose mode reads as
        /// charge or discharge must not have a Current, Voltage or Power cell that reads as the
        /// opposite, ignoring case. A cell reads as discharge if it contains discharge or dischg,
        /// and as charge if it contains charge but not discharge. Example: mode Charge with current
        /// Dischg 5A is reported.
        /// </summary>
        private bool AreModeValuesValid()
        {
            string strError;
            bool bOK = true;
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType != SchedulePageType.MATRIX)
                    continue;

                int iMode = -1, iCurrent = -1, iVoltage = -1, iPower = -1;
                int nCols = page.gridData.Columns.Count;
                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    // Columns are matched by description, and only within the grid's actual width.
                    if (j >= nCols)
                        break;
                    if (page.aryCols[j].Description == "Mode")
                        iMode = j;
                    else if (page.aryCols[j].Description == "Current")
                        iCurrent = j;
                    else if (page.aryCols[j].Description == "Voltage")
                        iVoltage = j;
                    else if (page.aryCols[j].Description == "Power")
                        iPower = j;
                }
                if (iMode == -1)
                    continue;

                strError = "";
                //Account for possible header and units rows
                for (int j = 1; j < page.gridData.Rows.Count; j++)
                {
                    string strMode = page.gridData.Rows[j].ItemArray[iMode].ToString().ToLower();
                    bool bCharge = (strMode.IndexOf("charge") != -1 && strMode.IndexOf("discharge") == -1);
                    bool bDischarge = (strMode.IndexOf("dischg") != -1 || (strMode.IndexOf("discharge") != -1));
                    if (bCharge || bDischarge)
                    {
                        string strCurrent = "", strVoltage = "", strPower = "";
                        if (iCurrent != -1)
                            strCurrent = page.gridData.Rows[j].ItemArray[iCurrent].ToString().ToLower();
                        if (iVoltage != -1)
                            strVoltage = page.gridData.Rows[j].ItemArray[iVoltage].ToString().ToLower();
                        if (iPower != -1)
                            strPower = page.gridData.Rows[j].ItemArray[iPower].ToString().ToLower();
                        if ((bCharge && (strCurrent.IndexOf("discharge") != -1 || strCurrent.IndexOf("dischg") != -1))
                            || (bDischarge && strCurrent.IndexOf("charge") != -1 && strCurrent.IndexOf("discharge") == -1))
                            strError = string.Format(Properties.Resources.ERR_MODE_NOT_MATCH, "Current",
                                page.gridData.Rows[j].ItemArray[iCurrent].ToString(),
                                page.gridData.Rows[j].ItemArray[iMode].ToString(), j, Name, page.PageName);
                        else if ((bCharge && (strVoltage.IndexOf("discharge") != -1 || strVoltage.IndexOf("dischg") != -1))
                            || (bDischarge && strVoltage.IndexOf("charge") != -1 && strVoltage.IndexOf("discharge") == -1))
                            strError = string.Format(Properties.Resources.ERR_MODE_NOT_MATCH, "Voltage",
                                page.gridData.Rows[j].ItemArray[iVoltage].ToString(),
                                page.gridData.Rows[j].ItemArray[iMode].ToString(), j, Name, page.PageName);
                        else if ((bCharge && (strPower.IndexOf("discharge") != -1 || strPower.IndexOf("dischg") != -1))
                           || (bDischarge && strPower.IndexOf("charge") != -1 && strPower.IndexOf("discharge") == -1))
                            strError = string.Format(Properties.Resources.ERR_MODE_NOT_MATCH, "Power",
                               page.gridData.Rows[j].ItemArray[iPower].ToString(),
                               page.gridData.Rows[j].ItemArray[iMode].ToString(), j, Name, page.PageName);
                        // The first mismatch on a page shows a message and ends that page. Later
                        // pages are still checked, so several messages can appear before false is
                        // returned.
                        if (strError.Length > 0)
                        {
                            Solution.MsgBox(strError);
                            bOK = false;
                            break;
                        }
                    }
                }
            }
            return bOK;
        }
        /// <summary>
        /// Each step cell of a RAMPVALUE column must be a number or a Virtual Output channel; the
        /// first other value is reported and stops the check.
        /// </summary>
        private bool AreRampValuesValid()
        {
            int iVOType = RDB.RDBGetChanTypeNum("Virtual Output");
            double dVal = 0.0;
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType != SchedulePageType.MATRIX)
                    continue;

                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    if (page.aryCols[j].Type != ScheduleColType.RAMPVALUE)
                        continue;
                    for (int k = 1; k < page.gridData.Rows.Count; k++)
                    {
                        string strVal = page.gridData.Rows[k].ItemArray[j].ToString();
                        if (!double.TryParse(strVal, out dVal))
                        {
                            if (RDB.GetChannelType(strVal) != iVOType)
                            {
                                Solution.MsgBox(string.Format(Properties.Resources.ERR_INVALID_RAMPVALUE, strVal));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Each fail condition page's grid is checked by StepConditionHelper, which supplies the
        /// message for the first failure.
        /// </summary>
        private bool ValidateFailConditionTab()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType != SchedulePageType.FAILCONDITION)
                    continue;
                string strMsg = "";
                if (!StepConditionHelper.Validate(ref page.gridData, this.DisplayName, page.PageName, out strMsg))
                {
                    Solution.MsgBox(strMsg);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Collects every problem it finds on all pages into one list and shows them together in a
        /// single message box, returning false when there are any. Matrix pages check their column
        /// channels and each step's ramp, log, time, setpoint expression and mode procedure cells.
        /// List pages check the runner, test type, step time and limits entries.
        /// </summary>
        private bool PrepareSchedule() 
        {
            string strError = "";
            List<string> lstError = new List<string>();
            string strVal;
            short chantype = 0;
            int chantype2 = RDB.RDBGetChanTypeNum("Virtual Output Array");
            foreach (SchedulePage page in aryPages)
            {
                if (page.PageType == SchedulePageType.MATRIX)
                {
                    int iColRampType = -1, iColRampValue = -1, iColLogs = -1, iColLogValue = -1, iColTime = -1, iColModeProc = -1;
                    List<int> lstSetpointCol = new List<int>();
                    // Special columns are found by type, and the mode procedure column by the
                    // sysmodes_h type value. A later column of the same type replaces an earlier
                    // index, except setpoint columns, which are all kept.
                    for (int j = 0; j < page.gridData.Columns.Count; j++)
                    {
                        if (page.aryCols[j].Type == ScheduleColType.RAMPTYPE)
                            iColRampType = j;
                        else if (page.aryCols[j].Type == ScheduleColType.RAMPVALUE)
                            iColRampValue = j;
                        else if (page.aryCols[j].Type == ScheduleColType.LOGS)
                            iColLogs = j;
                        else if (page.aryCols[j].Type == ScheduleColType.LOGSTART)
                            iColLogValue = j;
                        else if (page.aryCols[j].Type == ScheduleColType.STEPTIME)
                            iColTime = j;
                        else if (page.aryCols[j].Type == ScheduleColType.SETPOINT)
                            lstSetpointCol.Add(j);
                        else if (string.Compare(page.aryCols[j].TypeValue, "sysmodes_h", true) == 0)
                            iColModeProc = j;
                        if (ScheduleColDef.IsColumnTypeChannelRequired(page.aryCols[j].Type))
                        {
                            // A channel the RDB cannot find is reported with the column's
                            // translated description.
                            if (RDBGetHandle(page.aryCols[j].Channel, "Channel Name", ref chantype, ref chantype2) == -1)
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_COL_PREFIX_FMT, Name, page.PageName) + string.Format(Properties.Resources.ERR_SCHEDULE_COLCHAN_FMT, page.aryCols[j].Channel, GetTranslatedCaptionForMessage(page.aryCols[j].Description));
                                lstError.Add(strError);
                            }
                            else
                            {
                                string strChanTypeRequired = ScheduleColDef.RequiredChannelType(page.aryCols[j].Type);
                                // The channel's type name has Array removed before comparing, so
                                // an array channel satisfies the plain type. It passes when it
                                // equals the required type or appears in it followed by a comma,
                                // as Virtual Output does in a list such as Virtual Output,Input.
                                string strColChanType = RDB.GetChanType(RDB.GetChannelType(page.aryCols[j].Channel)).Replace("Array", "").Trim();
                                if (strColChanType != strChanTypeRequired && strChanTypeRequired.IndexOf(strColChanType + ",") == -1)
                                {
                                    strError = string.Format(Properties.Resources.ERR_SCHEDULE_COL_PREFIX_FMT, Name, page.PageName) + string.Format(Properties.Resources.ERR_SCHEDULE_COLCHAN_TYPE_FMT, page.aryCols[j].Description, strChanTypeRequired);
                                    lstError.Add(strError);
                                }
                            }
                        }
                    }
                    for (int j = 1; j < page.gridData.Rows.Count; j++)
                    {
                        string strRampType = "";
                        string strRampValue = "";
                        string strLogChan = "";
                        // Steps start at row 1; the ramp type and ramp value must not be empty
                        // when their columns exist.
                        if (iColRampType != -1)
                        {
                            strRampType = page.gridData.Rows[j][iColRampType].ToString();
                            if (strRampType == "")
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += string.Format(Properties.Resources.ERR_SCHEDULE_RAMPTYPE_FMT, GetTranslatedCaptionForMessage(page.aryCols[iColRampType].Description));
                                lstError.Add(strError);
                            }
                        }
                        if (iColRampValue != -1)
                        {
                            strRampValue = page.gridData.Rows[j][iColRampValue].ToString();
                            if (strRampValue == "")
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += string.Format(Properties.Resources.ERR_SCHEDULE_RAMPVALUE_FMT, GetTranslatedCaptionForMessage(page.aryCols[iColRampValue].Description));
                                lstError.Add(strError);
                            }
                        }
                        // Log Chan and Log on change cannot be mutually exclusive.
                        if (iColLogs != -1 && iColLogValue != -1)
                        {
                            strLogChan = page.gridData.Rows[j][iColLogs].ToString().ToLower();
                            bool bLogChanNone = (strLogChan.Length == 0 || strLogChan == "<none>");
                            string strLogOnChange = page.gridData.Rows[j][iColLogValue].ToString();
                            if ((bLogChanNone && strLogOnChange.Length > 0)
                                || (!bLogChanNone && strLogOnChange.Length == 0))
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += string.Format(Properties.Resources.ERR_SCHEDULE_LOG_FMT, page.aryCols[iColLogs].Description, page.aryCols[iColLogValue].Description);
                                lstError.Add(strError);
                            }
                        }
                        double dLogOnChange, dTime;
                        // A numeric log start must lie within plus or minus the step time in
                        // seconds. Example: a step time of 1:00 allows -60 to 60.
                        if (iColLogValue != -1 && iColTime != -1)
                        {
                            strLogChan = page.gridData.Rows[j][iColLogValue].ToString();
                            if (double.TryParse(strLogChan, out dLogOnChange)
                                && double.TryParse(GetTimeCellValueInSeconds(page.gridData.Rows[j][iColTime].ToString()), out dTime))
                            {
                                if (dLogOnChange > dTime || dLogOnChange < dTime * -1)
                                {
                                    strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j); ;
                                    strError += string.Format(Properties.Resources.ERR_SCHEDULE_LOGTIME_FMT, page.aryCols[iColLogValue].Description, page.aryCols[iColTime].Description, dTime.ToString());
                                    lstError.Add(strError);
                                }
                            }
                        }
                        string strTime = "";
                        if (iColTime != -1)
                            strTime = page.gridData.Rows[j][iColTime].ToString();
                        double dRampTime, dTotalTime;
                        // For Time ramps the ramp time must not be negative and, when the step
                        // time is positive, must not exceed it; cells that do not parse skip this
                        // check. Example: a ramp of 90 with a step time of 1:00 (60 s) is
                        // reported.
                        if (strRampType == "Time" && strRampValue != "" && strTime != "" && double.TryParse(strRampValue, out dRampTime) && double.TryParse(GetTimeCellValueInSeconds(strTime), out dTotalTime))
                        {
                            if (dRampTime < 0)
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += Properties.Resources.ERR_SCHEDULE_RAMPTIME_NEGATIVE;
                                lstError.Add(strError);
                            }
                            else if (dRampTime > dTotalTime && dTotalTime > 0)
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += string.Format(Properties.Resources.ERR_SCHEDULE_RAMPTIME, strRampValue, strTime);
                                lstError.Add(strError);
                            }
                        }
                        // parameter expression
                        for (int k = 0; k < lstSetpointCol.Count; k++)
                        {
                            // Every setpoint cell must be a simple expression that
                            // StepConditionHelper accepts.
                            int iCol = lstSetpointCol[k];
                            string strCondition = page.gridData.Rows[j][iCol].ToString();
                            string strExprError;
                            if (!(StepConditionHelper.IsSimpleExpressionValid(strCondition, ", ", out strExprError)))
                            {
                                strError = string.Format(Properties.Resources.ERR_SCHEDULE_PREFIX_FMT, Name, page.PageName, j);
                                strError += page.aryCols[iCol].Description + strExprError;
                                lstError.Add(strError);
                            }
                        }
                        // Ramp/Soak with procedure
                        if (iColModeProc != -1)
                        {
                            // A mode procedure cell of the form Name(args) must name a known test,
                            // compared ignoring case; cells without ( or starting with it are not
                            // checked.
                            string strMatrixVal = page.gridData.Rows[j][iColModeProc].ToString();
                            int dotpos = strMatrixVal.IndexOf("(");
                            bool bProcExist = false;
                            string strProcItem = "";
                            if (dotpos > 0)
                            {
                                strProcItem = strMatrixVal.Substring(0, dotpos);
                                string[] lstProcs = GetTests(false);
                                foreach (string value in lstProcs)
                                {
                                    if (string.Compare(value, strProcItem, true) == 0)
                                    {
                                        bProcExist = true;
                                        break;
                                    }
                                }
                                if (!bProcExist)
                                {
                                    strError = string.Format(Properties.Resources.ERR_SCHEDULE_MODEPROC_NOT_FOUND, Name, page.PageName, j, strProcItem);
                                    lstError.Add(strError);
                                }
                            }
                        }
                    }
                }
                else if (page.PageType == SchedulePageType.LIST)
                {
                    // ScheduleRunner must be internal if testtype = 'transient'; and steptime must be defined. 
                    bool bTestTypeTransient = false;
                    bool bExistStepTime = false;
                    bool bExistLimits = false;
                    bool bRunnerInternal = false;
                    // Only the presence of steptime and limits rows is checked, not their values.
                    // bRunnerInternal is set by a schedulerunner row whose value is anything but
                    // internal, and it raises the need-internal error.
                    for (int i = 0; i < page.gridData.Rows.Count; i++)
                    {
                        string strParam = page.gridData.Rows[i][0].ToString().ToLower();
                        string strParamValue = page.gridData.Rows[i][1].ToString().ToLower();
                        if (strParam == "testtype" && strParamValue == "transient")
                            bTestTypeTransient = true;
                        else if (strParam == "schedulerunner" && strParamValue != "internal")
                            bRunnerInternal = true;
                        else if (strParam == "steptime")
                            bExistStepTime = true;
                        else if (strParam == "limits")
                            bExistLimits = true;
                    }
                    if (bRunnerInternal)
                    {
                        strError = string.Format(Properties.Resources.ERR_SCHEDULE_COL_PREFIX_FMT, Name, page.PageName) + Properties.Resources.ERR_SCHEDULE_NEED_INTERNAL;
                        lstError.Add(strError);
                    }
                    if (bTestTypeTransient)
                    {
                        if (!bExistStepTime)
                        {
                            strError = string.Format(Properties.Resources.ERR_SCHEDULE_COL_PREFIX_FMT, Name, page.PageName) + Properties.Resources.ERR_SCHEDULE_NEED_STEPTIME;
                            lstError.Add(strError);
                        }
                        if (!bExistLimits)
                        {
                            strError = string.Format(Properties.Resources.ERR_SCHEDULE_COL_PREFIX_FMT, Name, page.PageName) + Properties.Resources.ERR_SCHEDULE_NEED_LIMITS;
                            lstError.Add(strError);
                        }
                    }
                }
            }
            if (lstError.Count > 0)
            {
                strError = "";
                foreach (string value in lstError)
                    strError += value + "\n";
                Solution.MsgBox(strError);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Works on matrix pages with a label column. Each step label must be a valid channel name
        /// that does not start with a digit; a name rejected only as too long passes when its
        /// length does not exceed MAX_CHANNAME_BYTES_TM. Labels must be unique, ignoring case. Then
        /// EOSGOTO text used with a goto-step action must name an existing label.
        /// </summary>
        private bool AreStepLabelsValid()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType != SchedulePageType.MATRIX || page.bHasStepLabelCol == false || page.aryCols.Count == 0)
                    continue;
                Dictionary<string, int> dicLabels = new Dictionary<string, int>();
                string strLabel;
                for (int j = 1; j < page.gridData.Rows.Count; j++)
                {
                    strLabel = page.gridData.Rows[j][0].ToString().Trim();
                    if (strLabel.Length > 0)
                    {
                        ValidChanNameResult result = RDB.IsValidChanName(strLabel, false);
                        bool bInvalidLabel = false;
                        if (Char.IsDigit(strLabel[0]))
                            bInvalidLabel = true;
                        if (result != ValidChanNameResult.OK)
                        {
                            if (result != ValidChanNameResult.TOO_LONG_NAME || strLabel.Length > calneNixLimits.MAX_CHANNAME_BYTES_TM)
                                bInvalidLabel = true;
                        }

                        if (bInvalidLabel)
                        {
                            MessageBox.Show(string.Format(Resources.ERR_INVALID_STEPLABEL, strLabel, calneNixLimits.MAX_CHANNAME_BYTES_TM));
                            return false;
                        }
                        // Each label is compared with all later rows, so dicLabels.Add below never
                        // sees a repeat; the message gives both row numbers.
                        for (int k = j + 1; k < page.gridData.Rows.Count; k++)
                        {
                            string strLabel2 = page.gridData.Rows[k][0].ToString().Trim();
                            if (string.Compare(strLabel, strLabel2, true) == 0)
                            {
                                MessageBox.Show(string.Format(Resources.ERR_DUPLICATE_STEPLABEL, strLabel, j, k));
                                return false;
                            }
                        }
                        dicLabels.Add(strLabel, j);
                    }
                }
                // from 2nd column, check if any cells for jump to and goto
                string strColType;
                int linenum;
                bool bCondOpsetLabel, bActOpsetLabel;
                for (int j = 1; j < page.aryCols.Count; j++)
                {
                    strColType = page.aryCols[j].Type.ToUpper();
                    if (strColType != "JUMPTO" && strColType != "EOSGOTO")
                        continue;
                    for (int k = 1; k < page.gridData.Rows.Count; k++)
                    {
                                          
                        strLabel = page.gridData.Rows[k][j].ToString().Trim();
                        if (strLabel.Length == 0)   // not a step label either.
                            continue;
                        // Numbers are step numbers and need no label. Only text in an EOSGOTO cell
                        // whose left neighbour is a goto-step action must match a label exactly,
                        // so JUMPTO text is not rejected here.
                        if (strLabel.Length > 0 && !int.TryParse(strLabel, out linenum)) // it is step label 
                        {
                          bCondOpsetLabel = dicLabels.ContainsKey(strLabel); 
                            bActOpsetLabel = false;
                            if (strColType == "EOSGOTO" && j > 0 && Sc2Fuctions.IsStepCondGotoStepAction(page.gridData.Rows[k][j-1].ToString().Trim()))
                                bActOpsetLabel = true;
                            if (bActOpsetLabel && !bCondOpsetLabel)
                            {
                                MessageBox.Show(string.Format(Resources.ERR_STEPLABEL_NOT_FOUND, strLabel, k, page.aryCols[j].Description));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Checks every non-empty PROCEDURELIST value with the native procedure validator, which
        /// reads procedure text through Solution.GetProcedureLines; the first failure shows its
        /// message.
        /// </summary>
        private bool AreProcedureListCellsValid()
        {
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.NOTE   || page.aryCols.Count == 0)
                    continue;
                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    if (page.aryCols[j].Type != ScheduleColType.PROCEDURELIST)
                        continue;
                    if (page.PageType == SchedulePageType.MATRIX)
                    {
                        for (int k = 1; k < page.gridData.Rows.Count; k++)
                        {
                            string strProc = page.gridData.Rows[k][j].ToString().Trim();
                            if (strProc.Length > 0)
                            {
                                StringBuilder msg = new StringBuilder(1024);
                                int rc = ConsoleNativeUtil.ValidateStartProcedure(new ConsoleNativeUtil.GetProcedureLinesCallback(Solution.GetProcedureLines), strProc, msg);
                                if (rc != 0)
                                {
                                    Solution.MsgBox(string.Format(Resources.SCHEDULE_PROCEDURE_INVALID_SYNTAX, Name, page.PageName, page.aryCols[j].Description, k, msg.ToString()));
                                    return false;
                                }
                            }
                        }
                    }
                    else  // List page
                    {
                        // On list pages the column index doubles as the row index, because list
                        // pages hold one row per parameter in definition order; the message gives
                        // the 1-based row.
                        string strProc = page.gridData.Rows[j][1].ToString().Trim();
                        if (strProc.Length > 0)
                        {
                            StringBuilder msg = new StringBuilder(1024);
                            int rc = ConsoleNativeUtil.ValidateStartProcedure(new ConsoleNativeUtil.GetProcedureLinesCallback(Solution.GetProcedureLines), strProc, msg);
                            if (rc != 0)
                            {
                                Solution.MsgBox(string.Format(Resources.SCHEDULE_PROCEDURE_INVALID_SYNTAX, Name, page.PageName, page.gridData.Columns[1].Caption, j + 1, msg.ToString()));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the schedule if needed, lets each page search its own cells, then searches the
        /// built-in conditions. When replacing, both Expression and Label are rewritten but only
        /// the Expression replacements are counted; when finding, only Expression hits are
        /// reported.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);
            foreach (SchedulePage page in aryPages)
            {
                page.Find(this, Params, Found);
            }
            string strLine = "";
            foreach (string strSearchText in Params.SearchText)
            {
                for (int j = 0; j < aryBuiltinStepConds.Count; j++)
                {
                    List<int> iColList1 = FindHelper.FindChanInLine(aryBuiltinStepConds[j].Expression, strSearchText, Params.FindType);
                    List<int> iColList2 = FindHelper.FindChanInLine(aryBuiltinStepConds[j].Label, strSearchText, Params.FindType);
                    if (Params.IsReplacing)
                    {
                        if (iColList1 != null)
                        {
                            strLine = aryBuiltinStepConds[j].Expression;
                            FindHelper.ReplaceChanInLine(ref strLine, strSearchText, Params.ReplaceText, iColList1);
                            aryBuiltinStepConds[j].Expression = strLine;
                            Params.ReplaceCount += iColList1.Count;
                        }
                        if (iColList2 != null)
                        {
                            strLine = aryBuiltinStepConds[j].Label;
                            FindHelper.ReplaceChanInLine(ref strLine, strSearchText, Params.ReplaceText, iColList2);
                            aryBuiltinStepConds[j].Label = strLine;
                        }
                    }
                    else if (iColList1 != null && iColList1.Count > 0)
                    {
                        FindItem item = new FindItem();
                        item.Item = this;
                        item.Text = aryBuiltinStepConds[j].Expression;
                        item.Description = string.Format(Resources.SCHEDULE_FIND_STEPCOND, Name, aryBuiltinStepConds[j].Name, TypeName);
                        Found.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Display type chosen by the solution collection that holds this schedule: batteries,
        /// battery types, or plain schedules for any other collection.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (Collection == Solution.Batteries)
                    return Resources.SCHEDULE_TYPENAME_BATTERYSPECIMEN;
                else if (Collection == Solution.BatteryTypes)
                    return Resources.SCHEDULE_TYPENAME_BATTERYTYPE;
                else
                    return Resources.SCHEDULE_TYPENAME_SCHEDULE;
            }
        }

        public bool ShowErrMessageAtLoad
        {
            get { return bShowErrMsgAtLoad; }
            set { bShowErrMsgAtLoad = value; }
        }
        /// <summary>
        /// Loads quietly if needed, replaces the text on every page, and saves to FilePath only
        /// when something changed and saving was asked for.
        /// </summary>
        public void ReplaceText(string strOld, string strNew, bool bSaveAfterReplace)
        {
            if (!IsLoaded)
            {
                bShowErrMsgAtLoad = false;
                Load(FilePath);
                bShowErrMsgAtLoad = true;
            }
            bool bReplaced = false;
            foreach (SchedulePage page in aryPages)
            {
                if (page.ReplaceText(strOld, strNew))
                    bReplaced = true;
            }
            if (bReplaced & bSaveAfterReplace)
            {
                IsDirty = true;
                Save(FilePath);
            }
        }

        /// <summary>
        /// Returning true if stepcondition named strName is referenced with label strLabel on any page. Works on external schedules.
        /// Lable is used to find statscondition referenced in any column of type EOS.
        /// strName is a reference to name of stepcondition referenced in ay column of type EOSCONDITION
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strLabel"></param>
        /// <returns></returns>
        public bool StepConditionUsed(string strName, string strLabel)
        {
            // The load message is turned off for this implicit load. Both matches are tracked
            // across all matrix pages, so the EOS label and the EOSCONDITION name can be found on
            // different pages or in different columns; units rows are skipped.
            if (!IsLoaded)
            {
                bShowErrMsgAtLoad = false;
                Load(FilePath);
                bShowErrMsgAtLoad = true;
            }
            bool bFoundEOS = false;
            bool bFoundEOSCond = false;
            for (int i = 0; i < aryPages.Count; i++)
            {
                SchedulePage page = aryPages[i];
                if (page.PageType == SchedulePageType.MATRIX)
                {
                    // Look for one column with type EOS with cell value == strLabel. Label can be for builtin step condition.
                    for (int j = 0; j < page.aryCols.Count; j++)
                    {
                        if (page.aryCols[j].Type == ScheduleColType.EOS)                           
                        {
                            for (int k = 1; k < page.gridData.Rows.Count; k++)
                            {
                                if (page.gridData.Rows[k].ItemArray[j].ToString() == strLabel)
                                {
                                    bFoundEOS = true;
                                    break;
                                }
                            }
                        }
                        else if (page.aryCols[j].Type == ScheduleColType.EOSCONDITION)
                        {
                            for (int k = 1; k < page.gridData.Rows.Count; k++)
                            {
                                if (page.gridData.Rows[k].ItemArray[j].ToString() == strName)
                                {
                                    bFoundEOSCond = true;
                                    break;
                                }
                            }
                        }
                        if (bFoundEOS & bFoundEOSCond)
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Loads Params.TempFilePath into a fresh Schedule, inlines external references there and
        /// saves it back only when something changed. The remote folder is Battery, BatteryType or
        /// Schedule according to the exported item's flags, followed by its SubDir when it has one.
        /// </summary>
        public override bool PrepareForExport(ExportParams Params)
        {
            // Add user list to export pickfiles that appear in choice boxes.
            // Save VCLConditions (for built-in step conditions) to the schedule file.
            Schedule tmpsch = new Schedule();   // load it again to avoid change in orginal
            tmpsch.Load(Params.TempFilePath);
            if (ConvertSchExternalReferences(tmpsch) == true)
                tmpsch.Save(Params.TempFilePath);
            Schedule sch = Params.Item as Schedule;
            string foldername = "Schedule";
            if (sch.bBattery)
                foldername = "Battery";
            else if (sch.bBatteryType)
                foldername = "BatteryType";
            if (sch.SubDir == "")
                Params.RemoteFolder = foldername;
            else
                Params.RemoteFolder = foldername + "\\" + sch.SubDir;
            return true;
        }
        /// <summary>
        /// Replaces columns whose choices come from solution data (picklists, modes, logs, limits,
        /// tests) with USERLIST columns holding the current choices joined by ;, and keeps the
        /// original type after a &lt;$ORGTYPE: marker. Example: PICKLIST with value Colors and
        /// labels Red and Blue becomes type USERLIST with value
        /// Red;Blue&gt;&lt;$ORGTYPE:PICKLIST&lt;Colors&gt;, written as
        /// USERLIST&lt;Red;Blue&gt;&lt;$ORGTYPE:PICKLIST&lt;Colors&gt;&gt;.
        /// </summary>
        public bool ConvertSchExternalReferences(Schedule tmpsch) // returning true if it is modified.
        {
            string strListName, strValue;
            bool bModified = false;
            bool bHasEOSColumn = false;
            List<string> unknown_col_types = new List<string>();
            unknown_col_types.Add(ScheduleColType.PICKLIST);
            unknown_col_types.Add(ScheduleColType.EPICKLIST);
            unknown_col_types.Add(ScheduleColType.MODES);
            unknown_col_types.Add(ScheduleColType.LOGS);
            unknown_col_types.Add(ScheduleColType.LIMITS);
            unknown_col_types.Add(ScheduleColType.TESTS);
           

            // Find external references to controlmode, log, limit, test, picklist and epicklists and convert them to User Lists with names and values included
            for (int i = 0; i < tmpsch.aryPages.Count; i++)
            {
                SchedulePage page = tmpsch.aryPages[i];
                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    string strType = page.aryCols[j].Type;
                    if (unknown_col_types.Contains(strType))
                    {
                        string[] names = tmpsch.GetCboColumnChoiceList(strType, page.aryCols[j].TypeValue);
                        strListName = "";
                        for (int k = 0; k < names.Length; k++)
                        {
                            if (k == 0)
                                strListName += names[k];
                            else
                                strListName += ";" + names[k];
                        }
                        string oldType = "<$ORGTYPE:" + strType + "<" + page.aryCols[j].TypeValue + ">";
                        page.aryCols[j].Type = "USERLIST";
                        page.aryCols[j].TypeValue = strListName + ">" + oldType;
                        bModified = true;
                    }
                    else if (strType == ScheduleColType.EOS)
                        bHasEOSColumn = true;
                }
            }
            // External step conditions are inlined only when some page has an EOS column.
            if (bHasEOSColumn && ConvertExternalStepConditions(tmpsch)) 
                bModified = true;
            return bModified;
        }
        /// <summary>
        /// For each EOS cell with text, the next column holds a condition name. A name that is not
        /// built-in but exists among the solution's step conditions is copied into the schedule
        /// under the next free Name_EOSn, and both cells are rewritten to the copy's label and new
        /// name.
        /// </summary>
        private bool ConvertExternalStepConditions(Schedule tmpsch)
        {
            bool bModified = false;
            for (int i = 0; i < tmpsch.aryPages.Count; i++)
            {
                SchedulePage page = tmpsch.aryPages[i];
                if (page.PageType != SchedulePageType.MATRIX)
                    continue;
                for (int j = 0; j < page.aryCols.Count; j++)
                {
                    if (page.aryCols[j].Type == ScheduleColType.EOS)
                    {
                        for (int k = 1; k < page.gridData.Rows.Count; k++)
                        {
                            if (page.gridData.Rows[k][j].ToString().Length > 0)  // EOS name
                            {
                                string strEOSValue = page.gridData.Rows[k][j + 1].ToString(); // EOS value
                                if (strEOSValue.Length > 0 && !(tmpsch.IsBuiltInEOS(strEOSValue)))
                                {
                                    StepCondition cond = Solution.StepConditions.FindItem(strEOSValue, FindItemReason.Find) as StepCondition;
                                    if (cond != null)
                                    {
                                        cond.Load(null);
                                        SchStepCondition newCond = new SchStepCondition();
                                        
                                        newCond.Name = tmpsch.GetUnitBuiltinCondName();

                                        newCond.Label = cond.Label;
                                        newCond.Expression = cond.VCLExpression;
                                        tmpsch.aryBuiltinStepConds.Add(newCond);
                                        
                                        page.gridData.Rows[k][j] = newCond.Label;
                                        page.gridData.Rows[k][j + 1] = newCond.Name;
                                        bModified = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return bModified;
        }
       
        /// <summary>
        /// Gets the names for a schedule category from the native library in two calls: the first,
        /// with no buffer, returns the needed length, and the second fills a buffer of that size.
        /// The tab-separated names are appended to Names and the whole list is then sorted; a first
        /// result of zero or less, or a negative second result, adds nothing.
        /// </summary>
        public static void GetNewScheduleNames(NewScheduleType NewType, List<string> Names)
        {
            string Delimiter = "\t";
            int Length = _GetNewScheduleNames(NewType, Delimiter, null, -1);
            if (Length <= 0)
                return;
            StringBuilder sbNames = new StringBuilder(Length);
            Length = _GetNewScheduleNames(NewType, Delimiter, sbNames, sbNames.Capacity);
            if (Length < 0)
                return;
            Names.AddRange(sbNames.ToString().Split(new char[] { Delimiter[0] }));
            Names.Sort();
        }

        /// <summary>
        /// Preview is offered only in a BcTS solution, for a matrix page with a column described as
        /// Mode and a STEPTIME column, and only when no step uses a profilelow, profilemid or
        /// profilehi mode.
        /// </summary>
        public bool CanPreview(string PageName)
        {
            if (!INI.IsSolutionBcTS())
                return false;

            SchedulePage page = GetPage(PageName);
            if (page.PageType != SchedulePageType.MATRIX)
                return false;

            int Mode = -1;
            int Time = -1;
            for (int j = 0; j < page.aryCols.Count; j++)
            {
                if (page.aryCols[j].Description == "Mode")
                    Mode = j;
                if (page.aryCols[j].Type == ScheduleColType.STEPTIME)
                    Time = j;
            }
            if (Mode == -1 || Time == -1)
                return false;

            for (int i = 1; i < page.gridData.Rows.Count; i++)
            {
                string Value = page.gridData.Rows[i][Mode].ToString().ToLower();
                if (Value == "profilelow" || Value == "profilemid" || Value == "profilehi")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks up {Schedule_&lt;description without spaces&gt;}; when the translation comes back
        /// unchanged, the description itself is used. Example: Step Time looks up
        /// {Schedule_StepTime}.
        /// </summary>
        public static string GetTranslatedColumnCaption(string colDescription)
        {
            string resourceKey = "{Schedule_" + colDescription.Replace(" ", "") + "}";
            string newCaption = Translate.TranslateString(resourceKey);
            if (newCaption == resourceKey)
                return colDescription;
            return newCaption;
        }
        /// <summary>
        /// When a translation exists, the original follows it in brackets with a trailing space, so
        /// messages show both names.
        /// </summary>
        public static string GetTranslatedCaptionForMessage(string strCaption)
        {
            string strTranslated = GetTranslatedColumnCaption(strCaption);
            if (strTranslated != strCaption)
                strTranslated = strTranslated + " (" + strCaption + ") ";
            return strTranslated;
        }
        /// <summary>
        /// Builds a copy of the named page: cloned column definitions, a grid with the same layout
        /// ReadDataSection creates, and the row values copied over. The copy is returned without a
        /// PageName, without page definition or note lines, and without being added to aryPages.
        /// </summary>
        public SchedulePage DuplicateSchedulePage(string strPageName)
        {
            SchedulePage srcPage = GetPage(strPageName);
            SchedulePage newPage = new SchedulePage();
            newPage.PageType = srcPage.PageType;
            newPage.gridData = new DataTable();
            for (int i = 0; i < srcPage.aryCols.Count; i++)
            {
                ScheduleColumn col = Console.Shared.Clonable.Clone<ScheduleColumn>(srcPage.aryCols[i]);
                newPage.aryCols.Add(col);
            }
            if (newPage.PageType == SchedulePageType.MATRIX)
            {
                for (int i = 0; i < srcPage.gridData.Columns.Count; i++)
                {
                    string strCol = "Column" + (i + 1).ToString();
                    newPage.gridData.Columns.Add(strCol);
                    newPage.gridData.Columns[i].Caption = newPage.aryCols[i].ColTitle;
                }
            }
            else if (newPage.PageType == SchedulePageType.LIST)
            {
                newPage.gridData.Columns.Add("Channel");
                newPage.gridData.Columns.Add("Value");
                newPage.gridData.Columns.Add("Description");
            }
            for (int i = 0; i < srcPage.gridData.Rows.Count; i++)
            {
                DataRow row = newPage.gridData.NewRow();
                DataRow srcRow = srcPage.gridData.Rows[i];
                row.ItemArray = srcRow.ItemArray;
                newPage.gridData.Rows.Add(row);
            }
            return newPage;
        }
    }
}

/*
 * Loads a schedule definition text file into memory as pages of columns and prepares per-cell
 * tooltip text for display. LoadSchedule resolves the file path and reads the file line by line.
 * The header and page blocks declare each page's name, type and column layout, and the contents
 * block then fills those pages with titles, units and row values. A step-condition block adds
 * built-in conditions, which later expression lookups search first. After parsing, the tooltip
 * builders and the circuit channel naming run over the filled pages, so their results depend on
 * the whole file having been read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraEditors.Controls;

namespace Console
{
    /// <summary>
    /// Holds one loaded schedule. LoadSchedule appends to aryPages and does not empty it first, so
    /// CleanUp empties the pages before the same instance loads another file.
    /// </summary>
    internal class ScheduleData
    {
        /// <summary>
        /// Pages in file order; each page is added when the next [PAGE line or [ENDDEFINITION] is
        /// met.
        /// </summary>
        public List<SchedulePage> aryPages = new List<SchedulePage>();
        /// <summary>
        /// Set from the header's definitiontype= line.
        /// </summary>
        public string ScheduleType;
        /// <summary>
        /// Set from the header's definitionname= line, which can differ from the file name.
        /// </summary>
        public string ScheduleName;
        /// <summary>
        /// File name with its directory and a trailing .sc2 removed, as GetScheduleName computes
        /// it.
        /// </summary>
        public string ScheduleFileName;
        /// <summary>
        /// Full resolved path of the file that was actually opened.
        /// </summary>
        public string ScheduleFilePathName;
        /// <summary>
        /// Status channel name, first taken from a LIST page's ScheduleStatusChannel entry and then
        /// rewritten by UpdateCircuitChannelNames.
        /// </summary>
        public string strStepChan = "";
        /// <summary>
        /// Set only by UpdateCircuitChannelNames, from DisplayUtil for the given circuit index.
        /// </summary>
        public string strSchNameChan = "";
        public List<StepCondition> aryBuiltinStepConds = new List<StepCondition>();      // built-in Step Conidtions in Schedule file

		
        /// <summary>
        /// Turns a bare name or relative path into a full path, using the directory string INI.Read
        /// gives for the schedule type, and ensures a .sc2 ending. For example, with a Schedules
        /// directory of D:\S\ the bare name "Cycle" becomes "D:\S\Cycle.sc2". A rooted path keeps
        /// its directory and only gets the extension check.
        /// </summary>
        public string GetScheduleFilePath(string strScheduleFile, string strScheduleType)
        {
            // The test is only for a backslash, so a name written with forward slashes is treated
            // as a bare file name.
            if (strScheduleFile.IndexOf("\\") == -1)//only file name
            {
                if (strScheduleType == "Battery")
                {
                    // Battery schedules resolve against the Specimen directory; every other type
                    // resolves against the Schedules directory.
                    strScheduleFile = INI.Read("", "$SUPPORTDIR\\Specimen\\", (string)null) + strScheduleFile;
                }
                else
                {
                    strScheduleFile = INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\", (string)null) + strScheduleFile;
                }
            }
            else//relative file path
            {
                // A backslash path that is not rooted, such as "Sub\Cycle", is joined onto the
                // same type-specific directory as a bare name.
                if (!Path.IsPathRooted(strScheduleFile))//relative path
                {
                    string strSchDir = INI.Read("TableFilePath", "$SUPPORTDIR\\Schedules\\", (string)null);
                    if (strScheduleType == "Battery")
                    {
                        strSchDir = INI.Read("", "$SUPPORTDIR\\Specimen\\", (string)null);
                    }
                    strScheduleFile = strSchDir + strScheduleFile;
                }
            }

            // The extension check is case-insensitive, so "X.SC2" is kept as it is. A result of
            // four characters or fewer gets no extension.
            if (strScheduleFile.Length > 4)
            {
                if (strScheduleFile.Substring(strScheduleFile.Length - 4).ToLower() != ".sc2")
                {
                    strScheduleFile = strScheduleFile + ".sc2";
                }
            }

            return strScheduleFile;
        }

        /// <summary>
        /// Returns false for an empty name, for "None" (case-insensitive), for a missing file, or
        /// for any exception while parsing. Returns true only after the file is parsed and all
        /// tooltips and channel names are built. Sections are handled in the order they appear, and
        /// the flags bInHeader and bInPage route each plain line to the header or current-page
        /// reader.
        /// </summary>
        public bool LoadSchedule(string strScheduleFile, int iCircuitIdx, string strScheduleType)
        {
            //strScheduleFile maybe a single filename only
            //may have a specific path
            //or may be a relative path from the SUPPORT FILES DIRECTORY
            //if relative path, the path is taken to be relative to either the root Schedules dir or the Battery Specimen dir
             
            if (strScheduleFile == "" || (String.Compare(strScheduleFile, "None", true) == 0))
            {
                return false;
            }

			// The unresolved string is kept because the fallback MasterSchedules lookup is built
			// from it, not from the resolved .sc2 path.
			string strScheduleOrgFile = strScheduleFile;        // save original file string
            strScheduleFile = GetScheduleFilePath(strScheduleFile, strScheduleType);

            if (!File.Exists(strScheduleFile))
            {
                // The fallback path is <support dir>\MasterSchedules\<original>.msf. It only
                // decides whether a not-found message is sent.
                strScheduleFile = string.Format("{0}\\MasterSchedules\\{1}.msf", INI.Read((string)null, "$SUPPORTDIR\\", ""), strScheduleOrgFile);


                if (!File.Exists(strScheduleFile))
                {
					Mailbox.Send("", "Softpanel", "File: " + strScheduleFile + " not found");                    
                }

				// The method returns false here whether or not the .msf fallback exists.
				return false;
			}

            //new file exists
            ScheduleFileName = GetScheduleName(strScheduleFile);
            ScheduleFilePathName = strScheduleFile;

            try
            {
                // Any exception from here through the tooltip and channel steps lands in the catch
                // below and makes the load report false.
                StreamReader reader = new StreamReader(strScheduleFile , Encoding.Default);    //always read this with the default code page
                if (reader == null)
                {
                    return false;
                }


                // bInHeader and bInPage are never both true; each section marker sets them.
                // [STARTEOSCONDITIONS] is the one marker that leaves them unchanged.
                bool bInHeader = false;
                bool bInPage = false;
                string strLine;
                SchedulePage page = null;

                while (!reader.EndOfStream)
                {
                    strLine = reader.ReadLine();
                    // Markers are matched exactly and are case-sensitive. A marker with
                    // surrounding spaces falls through to the header or page readers as ordinary
                    // text.
                    if (strLine == "[STARTDEFINITION]")
                    {
                        bInHeader = true;
                        bInPage = false;
                        continue;
                    }
                    // [ENDDEFINITION] stores the last open page. The contents block matches page
                    // names against aryPages, so it has to come after this marker for the final
                    // page to receive data.
                    if (strLine == "[ENDDEFINITION]")
                    {
                        bInHeader = false;
                        bInPage = false;
                        if (page != null)
                        {
                            aryPages.Add(page);
                        }
                        continue;
                    }
                    // Starting a new page first stores the previous one. This is why a page is
                    // only added once its full column list has been read.
                    if (strLine.StartsWith("[PAGE"))
                    {
                        bInHeader = false;
                        bInPage = true;
                        if (page != null)
                        {
                            aryPages.Add(page);
                        }
                        page = new SchedulePage();
                        continue;
                    }
                    // ReadData consumes every line up to [ENDCONTENTS], so the outer loop resumes
                    // after the contents block.
                    if (strLine.StartsWith("[STARTCONTENTS]"))
                    {
                        bInHeader = false;
                        bInPage = false;
                        ReadData(ref reader);
                        continue;
                    }
                    // Conditions read here are what GetStepConditionExpress searches first, so the
                    // block must be parsed before the tooltips are built below.
                    if (strLine.StartsWith("[STARTEOSCONDITIONS]"))
                    {
                        ReadStepConditionSection(ref reader);
                        continue;
                    }

                    //process the line
                    //if we fall out of the string processing then it's in the Header
                    if (bInHeader)
                    {
                        // Only definitiontype= and definitionname= lines change anything; other
                        // header lines are ignored.
                        ReadHeader(strLine);
                    }
                    if (bInPage)
                    {
                        ReadPage(strLine, ref page);
                    }
                }
                // The tooltip builders run only after the whole file is read, because they read
                // neighbouring columns and the built-in conditions list.
                reader.Close();

                //now create the tool tips based on the captured data
                CreatStepConditionToolTips();
                // Runs after the EOS tooltips and before the capacity tooltips. Each builder only
                // appends to the tooltip lists of its own column types.
                CreateJumpsToolTips();
                CreateCapacityToolTips();

                // Run last, so a ScheduleStatusChannel value read from a LIST page can be replaced
                // or trimmed for the given circuit.
                UpdateCircuitChannelNames(iCircuitIdx);
            }
            catch
            {
                // A parse failure can leave aryPages partly filled, so callers use CleanUp before
                // reusing the instance.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scans MATRIX pages in order and returns true once one has both a column described "Mode"
        /// and a STEPTIME column. The first MATRIX page that lacks either column ends the whole
        /// scan, so a later page is never checked. For example, pages [MATRIX without Mode, MATRIX
        /// with both] give false.
        /// </summary>
        public bool CanPreview()
        {
            bool bPreviewable = false;


            for (int iPage = 0; (iPage < aryPages.Count); iPage++)
            {

                
                // Pages of other types are skipped and do not stop the scan.
                if (aryPages[iPage].PageType == SchedulePageType.MATRIX)
                {
                    int iModeCol = -1;
                    int iStepTimeCol = -1;

                    //look for the Mode, STEPTIME columns
                    for (int iCol = 0; (iCol < aryPages[iPage].aryCols.Count); iCol++)
                    {
                        if (aryPages[iPage].aryCols[iCol].Description == "Mode")
                        {
                            iModeCol = iCol;
                            //look for the valid preview mode settings
                        }
                        else if (aryPages[iPage].aryCols[iCol].Type == ScheduleColType.STEPTIME)
                        {
                            iStepTimeCol = iCol;
                        }
                    }

                    // This break leaves the page loop, not just this page, and keeps whatever
                    // result earlier pages set.
                    if ((iModeCol == -1) || (iStepTimeCol == -1))
                    {
                        break;
                    }

                    for (int iRow = 1; (iRow < aryPages[iPage].aryCols[iModeCol].values.Count); iRow++)
                    {
                        string strMode = aryPages[iPage].aryCols[iModeCol ].values[iRow].ToString().ToLower();
                        if ((strMode == "profilelow") || (strMode == "profilemid") || (strMode == "profilehi"))
                        {
                            //profile found
                            break;
                        }
                    }

                    // The result is set whatever the profile scan above found.
                    bPreviewable = true;
                }
            }

            return bPreviewable;
        }

        /// <summary>
        /// Returns the first MATRIX page that has both a "Mode" column and a STEPTIME column, and
        /// hands back the indexes of those columns and of the JUMPTO and JUMPS columns. An index is
        /// -1 if that column is absent. If no page qualifies, the result is null and the ref values
        /// hold what the last MATRIX page scanned produced, or stay unchanged if there were no
        /// MATRIX pages.
        /// </summary>
        public SchedulePage GetPreviewPage(ref int iModeCol, ref int iStepTimeCol, ref int iJumpToCol, ref int iJumpsCol)
        {
            //find the first schedule page to show the preview
            SchedulePage downLoadPage = null;

            for (int iPage = 0; (iPage < aryPages.Count); iPage++)
            {
                if (aryPages[iPage].PageType == SchedulePageType.MATRIX)
                {
                    // The indexes are reset for each MATRIX page, so a failed page does not leak
                    // its columns into the next candidate.
                    iModeCol = -1;
                    iStepTimeCol = -1;
                    iJumpToCol = -1;
                    iJumpsCol = -1;

                    //look for the Mode, STEPTIME columns
                    for (int iCol = 0; (iCol < aryPages[iPage].aryCols.Count); iCol++)
                    {
                        if (aryPages[iPage].aryCols[iCol].Description == "Mode")
                        {
                            iModeCol = iCol;
                        }
                        else if (aryPages[iPage].aryCols[iCol].Type == ScheduleColType.STEPTIME)
                        {
                            iStepTimeCol = iCol;
                        }
                        else if (aryPages[iPage].aryCols[iCol].Type == ScheduleColType.JUMPTO)
                        {
                            iJumpToCol = iCol;
                        }
                        else if (aryPages[iPage].aryCols[iCol].Type == ScheduleColType.JUMPS)
                        {
                            iJumpsCol = iCol;
                        }
                    }

                    // JUMPTO and JUMPS are optional; only Mode and STEPTIME decide which page is
                    // chosen.
                    if ((iModeCol != -1) && (iStepTimeCol != -1))
                    {
                        //found it
                        downLoadPage = aryPages[iPage];
                        break;
                    }
                }
            }
           
            // When a page has several columns of one type, the index of the last one is returned.
            return downLoadPage;
        }

        /// <summary>
        /// Strips the directory up to the last backslash and a trailing .sc2 of any case. For
        /// example, "C:\S\Cycle.SC2" becomes "Cycle". A null input gives "".
        /// </summary>
        public string GetScheduleName(string strSchFile)
        {
            if (strSchFile == null)
            {
                return "";
            }

            string strTemp = strSchFile;
            int iLastSep = strSchFile.LastIndexOf('\\');
            // A path with no backslash is used whole as the file name.
            if (iLastSep != -1)
            {
                strTemp = strSchFile.Substring(iLastSep + 1);
            }

            // A name of four characters or fewer, such as ".sc2" itself, is returned unchanged.
            if (strTemp.Length > 4)
            {
                if (strTemp.Substring(strTemp.Length - 4).ToLower() == ".sc2")
                {
                    strTemp = strTemp.Substring(0, strTemp.Length - 4);
                }
            }
            return strTemp;
        }

        /// <summary>
        /// Prefixes are case-sensitive and must start the line. The value is the trimmed text after
        /// the first '='.
        /// </summary>
        private void ReadHeader(string strLine)
        {
            if (strLine.StartsWith("definitiontype="))
            {
                ScheduleType = GetFieldValue(strLine);
            }
            else
            {
                if (strLine.StartsWith("definitionname="))
                {
                    ScheduleName = GetFieldValue(strLine);
                }
            }
        }

        /// <summary>
        /// page is non-null here because bInPage is only set after a new page has been created.
        /// Lines that match none of these prefixes are ignored.
        /// </summary>
        private void ReadPage(string strLine , ref SchedulePage page )
        {
            if (strLine.StartsWith("pagetype="))
            {
                page.PageType = GetFieldValue(strLine);
            }
            else
            {
                if (strLine.StartsWith("name="))
                {
                    page.PageName = GetFieldValue(strLine);
                }
                else
                {
                    if ((strLine.StartsWith("Column.")) ||
                        (strLine.StartsWith("Parameter.")))
                    {
                        ReadColumn(strLine, ref page);
                    }
                }
            }
        }

        /// <summary>
        /// Parses one column declaration into a new column appended to the page, so columns keep
        /// their file order. That order is what later matches data fields to columns. A non-numeric
        /// width makes Convert throw, which fails the whole load.
        /// </summary>
        private void ReadColumn(string strLine, ref SchedulePage page)
        {
            ScheduleColumn col = new ScheduleColumn();
            // Only the text after '=' is split. Fields are separated by spaces, and a quoted field
            // may itself contain spaces.
            strLine = GetFieldValue(strLine);
            
            // Fields are read strictly in order: channel, type, required, default, description,
            // runtime show, lock, an editable flag, TM hide and width. A missing field comes back
            // as "".
            col.Channel = GetColumnField(ref strLine);                      //"chan.name"
            col.Type = GetColumnField(ref strLine);                         //TIMELABEL
            col.bRequired = GetColumnFieldBool(ref strLine);                 // 0
            col.bDefault = GetColumnFieldBool(ref strLine);                  // 1
            col.Description = GetColumnField(ref strLine);                  //"chan.description"
            col.bRuntimeShow = GetColumnFieldBool(ref strLine);
            col.bLock = GetColumnFieldBool(ref strLine);
            // The file stores an editable flag, so "1" gives bReadOnly false and anything else
            // gives true.
            col.bReadOnly = !GetColumnFieldBool(ref strLine);
            col.bTMHide = GetColumnFieldBool(ref strLine);
            // The width goes through double first so text like "-1.0" is accepted. Convert.ToInt32
            // then rounds to the nearest integer, with halves going to the even one, so "2.5"
            // becomes 2.
            col.iColWidth = Convert.ToInt32(Convert.ToDouble(GetColumnField(ref strLine)));         // -1

            if (col.Type == "TIMETEXT")
            {
                col.bTimeTextCol = true;
            }
            else
            {
                col.bTimeTextCol = false;
            }

            //get the decimal point out
            float fTemp = 0;
            col.iDecimalPoints = 0;
            // A return of 0 takes the float the call fills in as the decimal count, rounded by
            // Convert.ToInt32. For any other return, NUM columns get -1 and all other types keep
            // 0.
            if ( RDB.RDBGetHandleRead(col.Channel, "Decimal Point", ref  fTemp) == 0)
            {
                try
                {
                    col.iDecimalPoints = Convert.ToInt32(fTemp);
                }
                catch (Exception e1)
                {
                    System.Diagnostics.Debug.WriteLine(e1.ToString());
                }
            }
            else
            {

                if (col.Type == ScheduleColType.NUM)    //num columns don't have a strSchedDisplayFormat value so (-1)
                {
                    col.iDecimalPoints = -1;
                }
            }


            page.aryCols.Add(col);
        }

        /// <summary>
        /// Reads the contents block up to [ENDCONTENTS]. A line that equals "[" + a page name + "]"
        /// hands control to ReadDataSection for that page. Blank lines and unknown section headers
        /// are skipped by reading the next line.
        /// </summary>
        private void ReadData(ref StreamReader reader )
        {

            int i = 0;
            while (!reader.EndOfStream)
            {
                string strLine = reader.ReadLine();
                if (strLine.StartsWith("[ENDCONTENTS]"))
                {
                    return;
                }

                // ReadDataSection returns the header line that ended its section. That line is
                // checked again here without reading a new one, so back-to-back sections are not
                // lost.
                while ((strLine != "") && (strLine != "[ENDCONTENTS]"))
                {
                    //see if it's a new page
                    for (i = 0; (i < aryPages.Count); i++)
                    {
                        // Page names are matched exactly and the first page with that name wins,
                        // so a duplicate name never receives data.
                        if (("[" + aryPages[i].PageName + "]") == strLine)
                        {
                            SchedulePage page = aryPages[i];
                            strLine = ReadDataSection(ref reader , ref page);
                            break;
                        }
                    }

                    //see if a section was found
                    if (i == aryPages.Count)
                    {
                        // A header that matches no page drops back to the outer loop, which reads
                        // the following line.
                        break;
                    }

                    //section found, a returned new section break is processed again
                }

                // This catches an [ENDCONTENTS] line returned by ReadDataSection, which ends the
                // block.
                if (strLine.StartsWith("[ENDCONTENTS]"))
                {
                    return;
                }
            }


        }

        /// <summary>
        /// Fills one page from the contents block, according to its page type. Returns the "[" line
        /// that ended the section, or "" when the section reads a fixed number of lines or the file
        /// ends. Page types other than MATRIX, LIST, FAILCONDITION and NOTE consume nothing.
        /// </summary>
        private string ReadDataSection(ref StreamReader reader ,ref SchedulePage page)
        {
            string strLine = "";

            if (page.PageType == "MATRIX")
            {
                //check to see if this is a STEP LABEL column type
                Dictionary<int, string> dictStepLabels = new Dictionary<int, string>();    //key == step Number, value = orignal Label

                // The first two lines after a MATRIX header are tab-separated titles and then
                // units, one field per declared column in declaration order.
                strLine = reader.ReadLine();
                for (int iCol = 0; (iCol < page.aryCols.Count); iCol++)
                {
                    page.aryCols[iCol].ColTitle = GetFirstTablField(ref strLine);
                }
                strLine = reader.ReadLine();
                for (int iCol = 0; (iCol < page.aryCols.Count); iCol++)
                {
                    page.aryCols[iCol].ColUnits = GetFirstTablField(ref strLine);
                }

                //is there a Step Label column
                bool bCreateStepNumbers = false;
                // Step-label handling applies only when the first declared column is a STEPLABEL
                // column.
                if ((page.aryCols.Count > 0) && (page.aryCols[0].Type == ScheduleColType.STEPLABEL))
                {
                    bCreateStepNumbers = true;
                }


                while (!reader.EndOfStream)
                {
                    strLine = reader.ReadLine();
                    {
                        //is there more data?
                        if (strLine.Length == 0)
                        {
                            //empty line - continue
                            continue;
                        }

                        // Rows are only stored until the next "[" line. The jump-target
                        // relabelling below also runs only at that point, so a MATRIX section that
                        // reaches end of file keeps its numeric targets.
                        if (strLine.Substring(0, 1) == "[")
                        {
                            //next section
                            //change all redirect step label values to  their  original Label

							if (bCreateStepNumbers)
							{
								// Starting at column 1 keeps iCol - 1 a valid index for the
								// EOSGOTO check below.
								for (int iCol = 1; iCol < page.aryCols.Count; iCol++)
								{
									if ((page.aryCols[iCol].Type == ScheduleColType.JUMPTO) || (page.aryCols[iCol].Type == ScheduleColType.EOSGOTO))
									{
										for (int iRow = 0; iRow < page.aryCols[iCol].values.Count; iRow++)
										{
											//don't process redirects from GOTO BATTERY STEP
											if (page.aryCols[iCol].Type == ScheduleColType.EOSGOTO)
											{
												// An EOSGOTO cell is relabelled only when the cell
												// to its left, with spaces removed, is GotoStep or
												// PauseGotoStep, compared case-insensitively.
												string eosVal = page.aryCols[iCol - 1].values[iRow];
												eosVal = eosVal.Replace(" ", string.Empty);
												if ((string.Compare(eosVal, "GotoStep", true) != 0) && (string.Compare(eosVal, "PauseGotoStep", true) != 0))
												{
													continue;      // don't process redirects from GOTO BATTERY STEP
												}
											}

											// A numeric target such as "3" is replaced by the
											// label of data row 3, for example "Rest". Non-numeric
											// targets and numbers with no labelled row stay as
											// they are.
											int iDestStepNumber = -1;
											string strTemp = page.aryCols[iCol].values[iRow];
											if (strTemp.Length > 0)
											{
												if (Int32.TryParse(strTemp, out iDestStepNumber))
												{
													if (dictStepLabels.ContainsKey(iDestStepNumber))
													{
														page.aryCols[iCol].values[iRow] = dictStepLabels[iDestStepNumber];
													}
												}
											}
										}
									}
								}
							}
							return strLine;
                        }

                        for (int iCol = 0; (iCol < page.aryCols.Count); iCol++)
                        {
                            // Each row adds exactly one value to every column, so all value lists
                            // stay the same length. Missing trailing fields become "", and fields
                            // beyond the last column are dropped.
                            string strData = GetFirstTablField(ref strLine);
                            page.aryCols[iCol].values.Add(strData);

                            //if this is a STEPLABEL col, save the name and line number
                            if ((bCreateStepNumbers) && (iCol == 0)                           //step label column
                                 && (strData.Trim().Length > 0)                               //non-null label
                                 )
                            {
                                // The key is the 1-based row number, taken from the list count
                                // after the add. The third data row therefore gets key 3, and keys
                                // cannot repeat.
                                dictStepLabels.Add(page.aryCols[iCol].values.Count, strData);
                            }
                        }
                    }
                }
            }
            else
            {
                // A LIST page reads exactly one line per declared column, pairing them by
                // position. A blank line still uses up a column, and lines without '=' set
                // nothing.
                if (page.PageType == "LIST")
                {
                    for (int iCol = 0; (iCol < page.aryCols.Count); iCol++)
                    {
                        // ReadLine returns null at end of file, so Trim would throw and the load
                        // would fail.
                        strLine = reader.ReadLine().Trim();
                        if (strLine.Length > 0)
                        {
                            if (strLine.Substring(0, 1) == "[")
                            {
                                return strLine;
                            }
                            else
                            {
                                int iFind = strLine.IndexOf("=");
                                if (iFind != -1)
                                {
                                    page.aryCols[iCol].ColTitle = strLine.Substring(0, iFind);
                                    page.aryCols[iCol].ColValue = strLine.Substring(iFind + 1).Trim();

                                    //check for special channels
                                    if (page.aryCols[iCol].ColTitle == "ScheduleStatusChannel")
                                    {
                                        // This value later becomes the step channel in
                                        // UpdateCircuitChannelNames when the circuit index is -1.
                                        strStepChan = page.aryCols[iCol].ColValue;
                                    }
                                }
                            }
                        }
                    }
                    // An empty return sends ReadData back to reading the next line itself.
                    return "";
                }
                else
                {
                    // A fail condition page takes just one line, stored as the single value of a
                    // new column.
                    if (page.PageType == SchedulePageType.FAILCONDITION)
                    {
                        strLine = reader.ReadLine();
                        // Everything from the first ';' is removed.
                        int iCommentStart = strLine.IndexOf(";");
                        if (iCommentStart != -1)
                        {
                            strLine = strLine.Substring(0, iCommentStart);
                        }
                        ScheduleColumn newCol = new ScheduleColumn();
                        page.aryCols.Add(newCol);
                        newCol.values.Add(strLine);
                    }
                    else
                    {
                        // A NOTE page keeps every line, blank ones included, as values of one new
                        // column until a "[" line.
                        if (page.PageType == "NOTE")
                        {
                            ScheduleColumn newCol = new ScheduleColumn();
                            page.aryCols.Add(newCol);
                            while (!reader.EndOfStream)
                            {
                                strLine = reader.ReadLine();
                                if ((strLine.Length > 0) && (strLine.Substring(0, 1) == "["))
                                {
                                    //next section
                                    return strLine;
                                }
                                // Note lines are stored without trimming.
                                newCol.values.Add(strLine);
                            }
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Replaces the built-in condition list with the Name;Label;Expression lines that come
        /// before [ENDEOSCONDITIONS].
        /// </summary>
        private void ReadStepConditionSection(ref StreamReader reader)
        {
            aryBuiltinStepConds.Clear();        // clear list
            string strLine = "";
            //Name;Label;Expression
            //CVDis4.8V;Discharge to 4.8V;Logic: q3=(Status=5&Voltage<4.800)|Eq[3]&Match;SET NextDisSpecOnFail; 0
            while (!reader.EndOfStream)
            {
                strLine = reader.ReadLine();
                if (strLine.StartsWith("[ENDEOSCONDITIONS]"))
                {
                    return;
                }
                // Only lines that split into exactly three parts are kept. A line with a fourth
                // ';'-separated part, like the second example above, is skipped, as is an
                // expression that itself contains ';'.
                string[] strSrc = strLine.Split(new char[] { ';' });
                if (strSrc.Length == 3)
                {
                    StepCondition condition = new StepCondition();
                    condition.Name = strSrc[0];
                    condition.Label = strSrc[1];
                    condition.Expression = strSrc[2];
                    aryBuiltinStepConds.Add(condition);
                }
            }
        }
        
        
        /// <summary>
        /// Removes and returns the text before the first tab. For example, "A\tB\tC" returns "A"
        /// and leaves "B\tC". With no tab it returns the whole string and empties the input, so
        /// further calls return "".
        /// </summary>
        private string GetFirstTablField(ref string str)
        {
            string strRet = str;
            int iSepPos = str.IndexOf("\t");
            if (iSepPos != -1)
            {
                strRet = str.Substring(0, iSepPos);
                str = str.Substring(iSepPos + 1);
            }
            else
            {
                //must be the last value
                str = "";
            }

            return strRet;
        }

        /// <summary>
        /// Returns the trimmed text after the first '='. For example, "name= Step 1 " gives "Step
        /// 1", and a line without '=' gives "".
        /// </summary>
        private string GetFieldValue(string str)
        {
            int iPos = str.IndexOf("=");
            if (iPos == -1)
            {
                return "";
            }
            return str.Substring(iPos + 1).Trim();
        }

        /// <summary>
        /// Takes one token off the front of str. For example, "\"Volt.A\" NUM 1" returns Volt.A and
        /// leaves "NUM 1". With no closing quote, or no space after an unquoted token, the whole
        /// string is returned and str is left as is, so a later call returns the same token again.
        /// </summary>
        private string GetColumnField(ref string str)
        {
            if (str.Length == 0)
            {
                return "";
            }
            int iFind = -1;
            string strRet = str;
            // Quotes are removed from the returned value, and the rest of the line is trimmed so
            // extra spaces between fields are skipped.
            if (str.Substring(0, 1) == "\"")
            {
                iFind = str.IndexOf("\"", 1);
                if (iFind != -1)
                {
                    strRet = str.Substring(1 , iFind-1);
                    str = str.Substring(iFind + 1).Trim();
                }
            }
            else
            {
                iFind = str.IndexOf(" ");
                if (iFind != -1)
                {
                    strRet = str.Substring(0, iFind);
                    str = str.Substring(iFind + 1).Trim();
                }
            }

            return strRet;
        }

        /// <summary>
        /// Only the exact token "1" counts as true; "true", "01" and "" are all false.
        /// </summary>
        private bool GetColumnFieldBool(ref string strLine)
        {
            if (GetColumnField(ref strLine) == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empties every page's column list and then the page list, and blanks the name and channel
        /// fields. ScheduleFilePathName and aryBuiltinStepConds are left unchanged.
        /// </summary>
        public void CleanUp()
        {
            int iPageCount = aryPages.Count;
            for (int iPage = 0; (iPage < iPageCount); iPage++)
            {
                int iColCount = aryPages[iPage].aryCols.Count;
                for (int iCol = 0; (iCol < iColCount); iCol++)
                {
                    // Entries are set to null first, and the removals below always take index 0,
                    // so each list ends empty.
                    aryPages[iPage].aryCols[iCol] = null;
                }

                for (int iCol = 0; (iCol < iColCount); iCol++)
                {
                    aryPages[iPage].aryCols.RemoveAt(0);
                }

                aryPages[iPage] = null;
            }

            // The count is read again here; every page entry is null at this point.
            iPageCount = aryPages.Count;
            for (int i = 0; (i < iPageCount); i++)
            {
                aryPages.RemoveAt(0);
            }

            // These become "" rather than null, so comparisons with "" in
            // UpdateCircuitChannelNames treat them as unset.
            ScheduleFileName = "";
            ScheduleName = "";
            ScheduleType = "";
            strStepChan = "";
            strSchNameChan = "";
        }

        /// <summary>
        /// Traced case by case: any index other than -1 gives "numSysSchBlueBar[idx]", replacing a
        /// channel read from the file. An index of -1 keeps the file's channel with any "[...]"
        /// suffix removed, for example "stepCh[2]" becomes "stepCh", or gives "numSysSchBlueBar"
        /// when none was read.
        /// </summary>
        public void UpdateCircuitChannelNames(int iCircuitIdx)
        {
            // Setting the value here sends an indexed call into the else branch below, which
            // strips the suffix and then rebuilds the same string.
            if ((strStepChan == "") && (iCircuitIdx != -1))
            {
                 strStepChan = "numSysSchBlueBar[" + iCircuitIdx.ToString() + "]";
            }

            if (strStepChan == "")
            {
                if (iCircuitIdx == -1)
                {
                    strStepChan = "numSysSchBlueBar";
                }
                else
                {
                    strStepChan = "numSysSchBlueBar[" + iCircuitIdx.ToString() + "]";
                }
            }
            else
            {
                // Only the text before the first '[' survives, so any index in the file's channel
                // is dropped.
                int iBracket = strStepChan.IndexOf("[");
                if (iBracket != -1)
                {
                    strStepChan = strStepChan.Substring(0, iBracket);
                }

                if (iCircuitIdx != -1)
                {
                    strStepChan = "numSysSchBlueBar[" + iCircuitIdx.ToString() + "]";
                }
            }

            // Always set, independent of the step channel result.
            strSchNameChan = DisplayUtil.GetActiveScheduleNameChannel(iCircuitIdx);
        }

        #region Tooltip stuff
        /// <summary>
        /// For each EOS column on a MATRIX page, adds one tooltip per row, which keeps tooltips
        /// index-aligned with values. A row with an empty EOS value gets "". Other rows get five
        /// lines: the EOS value, the condition label, the expression, and the cells two and three
        /// columns to the right. This needs at least three columns after each EOS column, with the
        /// same row count.
        /// </summary>
        public void CreatStepConditionToolTips()
        {
            //create a list of tooltip strings for each EOS Statu value
            //in the EOS columns
            for (int iPage = 0; (iPage < aryPages.Count); iPage++)
            {
                SchedulePage aPage = aryPages[iPage];
                if (aPage.PageType != "MATRIX")
                {
                    continue;
                }

                for (int iCol = 0; (iCol < aPage.aryCols.Count); iCol++)
                {
                    ScheduleColumn aCol = aPage.aryCols[iCol];
                    if (aCol.Type != "EOS")
                    {
                        continue;
                    }

                    for (int iRow = 0; (iRow < aCol.values.Count); iRow++)
                    {
                        string strTooltip = "";
                        string strOrgName = "";
                        string strCondition = "";

                        if (aCol.values[iRow].Length == 0)
                        {
                            aCol.tooltips.Add("");
                            continue;
                        }

                        //slam out the whole string
                        string condValue = aPage.aryCols[iCol + 1].values[iRow];

                        // The column right after EOS holds the condition name, which
                        // GetStepConditionExpress resolves into a label and an expression.
                        strTooltip = aCol.values[iRow] + "\n";
                        strCondition = GetStepConditionExpress(condValue, ref strOrgName);
                        strTooltip = strTooltip + strOrgName + "\n";
                        strTooltip = strTooltip + strCondition + "\n";
                        strTooltip = strTooltip + aPage.aryCols[iCol + 2].values[iRow] + "\n";     // Gt/GSt
                        strTooltip = strTooltip + aPage.aryCols[iCol + 3].values[iRow];            // action step

                        aCol.tooltips.Add(strTooltip);
                    }
                }
            }
           
        } // end CreatStepConditionToolTips


        /// <summary>
        /// Builds tooltips for JUMPTO columns and gives the JUMPS column one to the right and the
        /// JUMPCOUNTER column two to the right the same text. The copies read tooltips already
        /// built, so a JUMPTO column must come before its JUMPS and JUMPCOUNTER columns. A row
        /// whose own cell is empty gets "".
        /// </summary>
        public void CreateJumpsToolTips()
        {
            //create a list of tooltip strings for each value
            //in the JUMPTO, JUMPS and JUMPCOUNTER columns
            for (int iPage = 0; (iPage < aryPages.Count); iPage++)
            {
                SchedulePage aPage = aryPages[iPage];
                if (aPage.PageType != "MATRIX")
                {
                    continue;
                }

                string strTooltip = "";
                for (int iCol = 0; (iCol < aPage.aryCols.Count); iCol++)
                {
                    ScheduleColumn aCol = aPage.aryCols[iCol];
                    // IndexOf(...) == 0 means the type only has to start with JUMPCOUNTER.
                    if ((aCol.Type != "JUMPTO") && (aCol.Type != "JUMPS") && (aCol.Type.IndexOf("JUMPCOUNTER") != 0))
                    {
                        continue;
                    }

                    for (int iRow = 0; (iRow < aCol.values.Count); iRow++)
                    {
                        if (aCol.values[iRow].Length == 0)
                        {
                            aCol.tooltips.Add("");
                            continue;
                        }

                        // For example, JUMPTO "5", a next cell of "3" and a counter cell "jc1"
                        // that the channel database accepts give "Jump to 5\n3 jumps\n%<jc1>%
                        // jumped".
                        if (aCol.Type == "JUMPTO")
                        {
                            strTooltip = "Jump to " + aCol.values[iRow] + "\n";
                            strTooltip += (aPage.aryCols[iCol + 1].values[iRow] + " jumps\n");
                            string strVar = aPage.aryCols[iCol + 2].values[iRow];
                            StringBuilder strName = new StringBuilder(128);
                            // A return of 0 keeps the counter cell's own name inside %<...>%; any
                            // other return falls back to the literal JUMPCOUNTER placeholder.
                            if (RDB.RDBGetHandleRead(strVar, "Channel Name", strName) == 0)
                            {
                                strTooltip += ("%<" + aPage.aryCols[iCol + 2].values[iRow] + ">% jumped");
                            }
                            else
                            {
                                strTooltip += ("%<JUMPCOUNTER>% jumped");
                            }
                            aCol.tooltips.Add(strTooltip);
                        }
                        else if (aCol.Type == "JUMPS")
                        {
                            // This reads the JUMPTO column's tooltip for the same row. That entry
                            // exists because every row of a processed column adds exactly one
                            // tooltip, empty rows included.
                            strTooltip = aPage.aryCols[iCol - 1].tooltips[iRow];
                            aCol.tooltips.Add(strTooltip);
                        }
                        else if (aCol.Type.IndexOf("JUMPCOUNTER") == 0)
                        {
                            // Two columns back is expected to be the JUMPTO column.
                            strTooltip = aPage.aryCols[iCol - 2].tooltips[iRow];
                            aCol.tooltips.Add(strTooltip);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Turns each CAPACITY cell's comma-separated key=value list into labelled lines. For
        /// example, "N=4,IG=0" gives "Number of samples to average: 4\nIgnore first capture: No\n".
        /// Unknown keys, pairs without '=', and keys with spaces around them add nothing, so such a
        /// cell's tooltip can be "".
        /// </summary>
        public void CreateCapacityToolTips()
        {
            //create a list of tooltip strings for each value
            //in the CAPACITY columns
            for (int iPage = 0; (iPage < aryPages.Count); iPage++)
            {
                SchedulePage aPage = aryPages[iPage];
                if (aPage.PageType != "MATRIX")
                {
                    continue;
                }

                for (int iCol = 0; (iCol < aPage.aryCols.Count); iCol++)
                {
                    ScheduleColumn aCol = aPage.aryCols[iCol];
                    if (aCol.Type != "CAPACITY")
                    {
                        continue;
                    }

                    for (int iRow = 0; (iRow < aCol.values.Count); iRow++)
                    {
                        string strTooltip = "";

                        if (aCol.values[iRow].Length == 0)
                        {
                            aCol.tooltips.Add("");
                            continue;
                        }
                        //break out the string
                        string strCap = aPage.aryCols[iCol].values[iRow];
                        // Each pair is split at its first '=', so a value may itself contain '='.
                        string[] strPairArray = strCap.Split(new char[] { ',' });
                        for (int i = 0; (i < strPairArray.Length); i++)
                        {
                            int iSep = strPairArray[i].IndexOf("=");
                            if (iSep != -1)
                            {
                                string strName = strPairArray[i].Substring(0, iSep);
                                string strValue = strPairArray[i].Substring(iSep + 1);
                                // Keys are compared exactly and case-sensitively.
                                if (strName == "N")
                                {
                                    strTooltip += ("Number of samples to average: " + strValue + "\n");
                                }
                                else if (strName == "IG")
                                {
                                    if (strValue == "1")
                                    {
                                        strTooltip += ("Ignore first capture: Yes\n");
                                    }
                                    else
                                    {
                                        strTooltip += ("Ignore first capture: No\n");
                                    }
                                }
                                else if (strName == "R")
                                {
                                    strTooltip += ("Stability range (%): " + strValue + "\n");
                                }
                                else if (strName == "A")
                                {
                                    strTooltip += ("Action if unstable: " + strValue + "\n");
                                }
                            }
                        }
                        // Exactly one tooltip per row, even when no key was recognised.
                        aCol.tooltips.Add(strTooltip);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a display form of a condition's expression and sets strCondition to its label.
        /// It searches the built-in list first and then &lt;name&gt;.eos files in the EOSConditions
        /// directory. If nothing is found, the result is "" and strCondition keeps the caller's
        /// value. Tokens that the channel database accepts are wrapped as %&lt;name&gt;%.
        /// </summary>
        public string GetStepConditionExpress(string strStepCondName, ref string strCondition)
        {
            // read strStepCondition's expression and label from EOS file
            string strExpress = "";
            // First, found it in builtin conditions
            // Second, found it in EOSConditions folder if non builtin conditions
            for (int i = 0; i < aryBuiltinStepConds.Count; i++)
            {
                // The first built-in entry whose name matches exactly is used.
                if (aryBuiltinStepConds[i].Name == strStepCondName)
                {
                    strExpress = aryBuiltinStepConds[i].Expression;
                    strCondition = aryBuiltinStepConds[i].Label;
                    break;
                }
            }
            // A built-in match with an empty Expression also falls through to the file search.
            if (strExpress == "") // Non builtin condition
            {
                string strDir = INI.Read("", "$SUPPORTDIR\\EOSConditions", "");
                if (System.IO.Directory.Exists(strDir))
                {
                    string[] files;
                    // The file name, with its directory and a .eos ending removed, must equal the
                    // condition name exactly, case included.
                    files = System.IO.Directory.GetFiles(strDir, "*.eos");
                    for (int i = 0; (i < files.Length); i++)
                    {
                        string str_file = files[i];
                        int iLastSep = str_file.LastIndexOf('\\');
                        if (iLastSep != -1)
                        {
                            str_file = str_file.Substring(iLastSep + 1);
                        }
                        if (str_file.Length > 4)
                        {
                            if (str_file.Substring(str_file.Length - 4).ToLower() == ".eos")
                            {
                                str_file = str_file.Substring(0, str_file.Length - 4);
                            }
                        }
                        if (str_file == strStepCondName)
                        {
                            StreamReader reader = new StreamReader(files[i]);
                            while (!reader.EndOfStream)
                            {
                                string strLine = reader.ReadLine();
                                // The 12 characters removed are the "*Condition: " prefix.
                                if (strLine.StartsWith("*Condition: "))
                                {
                                    strCondition = strLine.Substring(12); // Get original label (strCondition) such as "Discharge to 4.000 V"
                                }
                                // Every line overwrites the expression, so the file's last line is
                                // the one used, even if it is the *Condition line.
                                strExpress = strLine;
                            }
                            reader.Close();
                            break;
                        }
                    }
                }
            }
            //check every items in this condition for channel name
            string[] strLogicItems = strExpress.Split(new char[] { ' ' });
            // Rebuilt from space-separated tokens, so runs of spaces collapse into one and blank
            // tokens disappear.
            strExpress = "";
            short tTypeMask = 0;
            int Matrix_VecIndx = -1;
            for (int i = 0; i < strLogicItems.Length; i++)
            {
                string str = strLogicItems[i].Trim();
                if (str.Length == 0)
                {
                    continue;
                }
                // Only a standalone "|" or "&" becomes OR or AND. An operator joined to other
                // text, as in "a&b", stays a single token.
                if (str == "|")
                {
                    str = "OR";
                }
                else if (str == "&")
                {
                    str = "AND";
                }
                // Every token is checked, including operators and numbers. For example, "Voltage <
                // 4.8 & Status = 5" with Voltage and Status known gives "%<Voltage>% < 4.8 AND
                // %<Status>% = 5".
                if (RDB.RDBGetHandle(str, "Channel Name", ref tTypeMask, ref Matrix_VecIndx) == 0) 
                // Change q3 to %<q3>% for automatically replace q3 to actual value(4.000)
                {
                    strExpress += ("%<" + str + ">% ");
                }
                else
                {
                    strExpress += (str + " ");
                }
            }
            // Trim removes the trailing space added after the last token.
            return strExpress.Trim(); // Final result: "Vq33 = %<Status>% = 5 & Voltage < 4.000 OR [ q3 ] EQ Matched AND Step nominal Time > 2 days"
        }

        #endregion
    } // end schedule data

    /// <summary>
    /// PageType is compared with literal strings such as "MATRIX", "LIST" and "NOTE", and with
    /// SchedulePageType constants, so its value decides which reading and tooltip paths apply.
    /// </summary>
    internal class SchedulePage
    {
        public string PageType;
        public string PageName;
        /// <summary>
        /// Columns are in declaration order; data fields and tooltip neighbour offsets depend on
        /// that order.
        /// </summary>
        public List<ScheduleColumn> aryCols = new List<ScheduleColumn>();
    }

    /// <summary>
    /// One declared column. MATRIX pages use values as rows, LIST pages use ColTitle and ColValue,
    /// and FAILCONDITION and NOTE pages add unnamed columns holding only values.
    /// </summary>
    internal class ScheduleColumn
    {
        public string Channel;
        public string Type;
        public bool bRequired;
        public bool bDefault;
        public string Description;
        public bool bRuntimeShow;
        public bool bLock;
        /// <summary>
        /// Inverted from the file's editable flag when parsed.
        /// </summary>
        public bool bReadOnly;
        public bool bTMHide;
        public int iColWidth;
        public string ColTitle;
        public string ColUnits;
        public string ColValue;
        /// <summary>
        /// On MATRIX pages every column holds one entry per data row, so a row index is valid
        /// across all columns of a page.
        /// </summary>
        public List<string> values = new List<string>();
        public List<string> tooltips = new List<string>();      //used to create tool tips for step labels..
        public bool bTimeTextCol = false;                        //use to create downrange list
        public int iDecimalPoints = 0;                             // the number of decimal points of this column
    }

    /// <summary>
    /// One condition: Name is matched against EOS condition cells, Label is shown in tooltips, and
    /// Expression is rewritten for display by GetStepConditionExpress.
    /// </summary>
    internal class StepCondition
    {
        public string Name;
        public string Label;
        public string Expression;
    }
}

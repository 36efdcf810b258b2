/*
 * Builds an HTML report of the current solution by copying a template and its stylesheet from the
 * system's Installation\Reports\Battery folder into the solution folder, then swapping each
 * "<$Name>" token in the copy for generated markup. GenerateSolutionReportHtml is the only public
 * entry: it reads the copy into one string and passes it by ref through each Create* and Fill*
 * helper in a fixed order, then writes it back. Each helper checks for its own token first and
 * returns without loading any data when the template lacks it. Specimen and schedule files,
 * picklists, step conditions, parameters and scripts are loaded on demand, and the three Sc2Max
 * fields cap how much of each schedule page is printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Console;
using Console.Shared;

namespace SolutionBuilder
{
    public static class ConfigReport
    {
        /// <summary>
        /// List pages print rows 0 to 9 as numbered rows 1 to 10, and the row at index 10 becomes a
        /// single "..." row.
        /// </summary>
        private static int Sc2MaxListRow = 10;
        /// <summary>
        /// Matrix pages print data columns 0 to 4, and a sixth "..." column stands in for the rest.
        /// </summary>
        private static int Sc2MaxMatrixCols = 5;
        /// <summary>
        /// Matrix pages print grid rows 0 to 10, and the row at index 11 becomes a "..." row.
        /// </summary>
        private static int Sc2MaxMatrixRows = 11;

        /// <summary>
        ///     generate webpage to describe the solution that user input
        /// </summary>
        public static bool GenerateSolutionReportHtml(out string strHtmlFile)
        {
            //create html page based on current solution name
            string RelativePath = SolutionData.Solution.SystemDir + "\\Installation\\Reports\\Battery";
            // The template and ConfigReport.css must both sit in this system folder. The report is
            // written to the solution folder, so each solution gets its own copy.
            string strfilePath = RelativePath + "\\ConfigReportTemplate.html";
            strHtmlFile = SolutionData.Solution.Dir + "\\ConfigReport.html";

            // A missing template stops the report before anything is copied. The caller gets false
            // and the user sees the message with the path filled in for "{0}".
            if (File.Exists(strfilePath) == false)
            {
                MsgBox.Show(SolutionBuilder.Resources.ERR_CONFIGREPORT_TEMPFILE_NOT_FOUND.Replace("{0}", strfilePath));
                return false;
            }

            try
            {
                // Copying with overwrite set replaces any report from an earlier run. Every later
                // step edits this copy, so the template itself is never changed.
                File.Copy(strfilePath, strHtmlFile, true);
                if (File.Exists(strHtmlFile) == false)
                {
                    MsgBox.Show(SolutionBuilder.Resources.ERR_CONFIGREPORT_SOLUTIONFILE_NOT_FOUND.Replace("{0}", strHtmlFile));
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from the copy is shown as its message and reported as false, so the
                // method does not throw out of a copy failure.
                MsgBox.Show(ex.Message);
                return false;
            }

            //copy ConfigReport.css to current solution folder
            string cssSourceFile = RelativePath + "\\ConfigReport.css";
            string cssTargetFile = SolutionData.Solution.Dir + "\\ConfigReport.css";
            // A stylesheet that cannot be copied is ignored on purpose, and the report is still
            // produced, just without styling.
            try
            {
                File.Copy(cssSourceFile, cssTargetFile, true);
            }
            catch { }

            // The wait cursor covers the slow part, where every schedule and solution file may be
            // loaded from disk.
            Cursor.Current = Cursors.WaitCursor;

            //modify current ConfigReport.html
            string strHtml = File.ReadAllText(strHtmlFile);

            // An empty string leaves the CSS display property at its default so BRIRIBEX-only sections
            // show. "none" hides them. The template is expected to hold this token inside a style
            // attribute.
            strHtml = strHtml.Replace("<$BRIRIBEXDisplay>", SolutionData.Solution.IsBRIRIBEX ? "" : "none");

            // Each step rewrites the whole string, so text inserted by an earlier step is still
            // there for later Replace calls. CreateScheduleTables runs twice: first with true for
            // the "<$Specimens>" section and later with false for "<$Schedules>".
            FillOverViewInfo(ref strHtml);
            CreateScheduleTables(ref strHtml, true);
            CreateCyclerTable(ref strHtml);
            CreateChamberTable(ref strHtml);
            CreateChillerTable(ref strHtml);
            CreateCameraTable(ref strHtml);
            CreateCANBusTable(ref strHtml);
            // The large layout images are used only when LayoutForm.LayoutPreviewLargeSize is set.
            // Otherwise the smaller preview images are embedded.
            CreateLayoutImages(ref strHtml, LayoutForm.LayoutPreviewLargeSize != null);
            CreatePickListTables(ref strHtml);
            CreateParameterTable(ref strHtml);
            CreateScheduleTables(ref strHtml, false);
            CreateStepCondtionTables(ref strHtml);
            CreateCalculation(ref strHtml);

            // The filled string replaces the copied template on disk, and the caller receives this
            // same path through strHtmlFile.
            File.WriteAllText(strHtmlFile, strHtml);

            Cursor.Current = Cursors.Default;

            return true;
        }// end of GenerateSolutionReportHtml

        /// <summary>
        /// Replaces the summary tokens with plain values. The date is today's date in the current
        /// culture's short format, not the solution's creation date.
        /// </summary>
        private static void FillOverViewInfo(ref string strHtml)
        {
            strHtml = strHtml.Replace("<$SolutionName>", SolutionData.Solution.Name);

            string DateCreated = DateTime.Now.ToShortDateString();
            strHtml = strHtml.Replace("<$DateCreated>", DateCreated);
            strHtml = strHtml.Replace("<$SystemPath>", SolutionData.Solution.SystemDir);

            strHtml = strHtml.Replace("<$SystemType>", INI.Read("SystemType", ""));
            strHtml = strHtml.Replace("<$LimitsActiveOnStartup>", INI.ReadBOOL("LimitsActiveOnStartup", false).ToString());
            strHtml = strHtml.Replace("<$ExitPhase>", INI.Read("ExitPhase", ""));

            // Battery files are held in a collection of Schedule objects, so the battery count is
            // that collection's list length.
            int iNumOfBatteries = ((SolutionData.SolutionFileCollection<SolutionData.Schedule>)SolutionData.Solution.Batteries).List.Count;
            strHtml = strHtml.Replace("<$NumOfBatteries>", iNumOfBatteries.ToString());
            // The same local is reused to hold the cycler count before it goes into
            // "<$NumOfCyclers>".
            iNumOfBatteries = SolutionData.Solution.Devices.GetCyclers().Count;
            strHtml = strHtml.Replace("<$NumOfCyclers>", iNumOfBatteries.ToString());
            strHtml = strHtml.Replace("<$AutoStartPhase>", INI.Read("AutoStartPhase", ""));
        }

        /// <summary>
        /// With bBattery true, this fills "&lt;$Specimens&gt;" and "&lt;$BatteryFileLinks&gt;" from
        /// the battery files. With false, it fills "&lt;$Schedules&gt;" and
        /// "&lt;$ScheduleFileLinks&gt;" from the schedule files. Each file gets a heading, an entry
        /// in the link list, and one table or note block per page.
        /// </summary>
        private static void CreateScheduleTables(ref string strHtml, bool bBattery)
        {
            // The check on the section's main token means a template without that section never
            // loads any of these files. The link token is then left as it stands.
            if (bBattery && strHtml.IndexOf("<$Specimens>") == -1)
            {
                return;
            }
            if (!bBattery && strHtml.IndexOf("<$Schedules>") == -1)
            {
                return;
            }

            string strSchedulesTable = "";

            BindingList<SolutionData.Schedule> dataList = null;
            if (bBattery)
            {
                dataList = ((SolutionData.SolutionFileCollection<SolutionData.Schedule>)SolutionData.Solution.Batteries).List;
            }
            else
            {
                dataList = ((SolutionData.SolutionFileCollection<SolutionData.Schedule>)SolutionData.Solution.Schedules).List;
            }
            string strFileLinks = "";

            string strSc2RelativeFilePath;
            foreach (SolutionData.Schedule sch in dataList)
            {
                // Files not yet loaded are read now with load error messages turned off, so one
                // bad file does not raise a dialog in the middle of the report. Afterwards the
                // flag is set back to true whatever it held before.
                if (sch.IsLoaded == false)
                {
                    sch.ShowErrMessageAtLoad = false;
                    sch.Load(sch.FilePath);
                    sch.ShowErrMessageAtLoad = true;
                }

                // The path is normalised to backslashes so the folder prefix test works for either
                // separator. For example, "Schedules\Charge\CC.sc2" loses the 10-character
                // "schedules\" prefix and becomes "Charge\CC.sc2".
                strSc2RelativeFilePath = sch.RelativeFilePath.Replace('/', '\\');
                if (bBattery == true && strSc2RelativeFilePath.ToLower().IndexOf("specimen\\") == 0)
                {
                    strSc2RelativeFilePath = sch.RelativeFilePath.Substring("specimen\\".Length);
                }
                else if (bBattery == false && strSc2RelativeFilePath.ToLower().IndexOf("schedules\\") == 0)
                {
                    strSc2RelativeFilePath = sch.RelativeFilePath.Substring("schedules\\".Length);
                }
                int cnt = strSc2RelativeFilePath.Length;
                // remove the .sc2
                if (cnt > 4 && strSc2RelativeFilePath.Substring(cnt - 4).ToLower() == ".sc2")
                { 
                    strSc2RelativeFilePath = strSc2RelativeFilePath.Substring(0, cnt - 4);
                }
                if (bBattery == true)
                {
                    // Anchor ids use forward slashes and a "Specimen." or "Schedule." prefix, so
                    // "Charge\CC" gets the id "Schedule.Charge/CC". The matching link below points
                    // to it with "#".
                    strSchedulesTable += "\t<h3 id=\"Specimen." + strSc2RelativeFilePath.Replace("\\", "/") + "\">Specimen " + strSc2RelativeFilePath + "</h3>\r\n";
                    strFileLinks += "<li><a href = \"#Specimen." + strSc2RelativeFilePath.Replace("\\", "/") + "\">" + strSc2RelativeFilePath + "</a></li>\r\n";
                }
                else
                {
                    strSchedulesTable += "\t<h3 id=\"Schedule." + strSc2RelativeFilePath.Replace("\\", "/") + "\">Schedule " + strSc2RelativeFilePath + "</h3>\r\n";
                    strFileLinks += "<li><a href = \"#Schedule." + strSc2RelativeFilePath.Replace("\\", "/") + "\">" + strSc2RelativeFilePath + "</a></li>\r\n";
                }

                // Pages are written in their stored order, and page types other than LIST, MATRIX
                // and NOTE add nothing.
                for (int k = 0; k < sch.aryPages.Count; k++)
                {
                    var page = sch.aryPages[k];
                    if (page.PageType == SchedulePageType.LIST)
                    {
                        CreateSc2ListPageTable(ref strSchedulesTable, page, sch.Name, bBattery);
                    }
                    else if (page.PageType == SchedulePageType.MATRIX)
                    {
                        CreateSc2MatrixPageTable(ref strSchedulesTable, page, sch.Name, bBattery);
                    }
                    else if (page.PageType == SchedulePageType.NOTE)
                    {
                        CreateSc2NoteSession(ref strSchedulesTable, page, sch.Name);
                    }
                }
            } // end of loop
            if (bBattery)
            {
                strHtml = strHtml.Replace("<$Specimens>", strSchedulesTable);
                strHtml = strHtml.Replace("<$BatteryFileLinks>", strFileLinks);
            }
            else
            {
                strHtml = strHtml.Replace("<$Schedules>", strSchedulesTable);
                strHtml = strHtml.Replace("<$ScheduleFileLinks>", strFileLinks);
            }

        }

        /// <summary>
        /// Writes one list page as a three-column table of row number, first grid column and second
        /// grid column. The middle header reads "Description" for batteries and "Keyword" for
        /// schedules. Table ids come from the schedule's Name, not from its path.
        /// </summary>
        private static void CreateSc2ListPageTable(ref string strTable, SolutionData.SchedulePage page, string Sc2Name, bool bBattery)
        {
            if (page == null)
            {
                return;
            }

            strTable += "\t<table id=\"" + Sc2Name + ".List\">\r\n";
            strTable += "\t<caption>" + page.PageName + "</caption>\r\n";
            strTable += "\t\t<tr>\r\n";
            strTable += "\t\t\t<th width=\"20px;\"></th>\r\n";
            if (bBattery)
            {
                strTable += "\t\t\t<th>Description</th>\r\n";
            }
            else
            {
                strTable += "\t\t\t<th>Keyword</th>\r\n";
            }
            strTable += "\t\t\t<th>Value</th>\r\n";
            strTable += "\t\t</tr>\r\n";

            for (int i = 0; i < page.gridData.Rows.Count; i++)
            {
                strTable += "\t\t<tr>\r\n";
                // Reaching index Sc2MaxListRow (10) writes three "..." cells in place of the
                // eleventh and later rows, then leaves the loop.
                if (i == Sc2MaxListRow)
                {
                    strTable += "\t\t\t<td>...</td>\r\n";
                    strTable += "\t\t\t<td>...</td>\r\n";
                    strTable += "\t\t\t<td>...</td>\r\n";
                    break;
                }
                // Row numbers shown are 1-based, so grid row 0 appears as 1.
                strTable += "\t\t\t<td>" + (i + 1).ToString() + "</td>\r\n";
                strTable += "\t\t\t<td>" + page.gridData.Rows[i].ItemArray[0] + "</td>\r\n";
                strTable += "\t\t\t<td>" + page.gridData.Rows[i].ItemArray[1] + "</td>\r\n";
                strTable += "\t\t</tr>\r\n";
            }
            strTable += "\t</table>\r\n";
        }

        /// <summary>
        /// Writes one matrix page with a leading index column, and clips it to Sc2MaxMatrixCols
        /// columns and Sc2MaxMatrixRows rows.
        /// </summary>
        private static void CreateSc2MatrixPageTable(ref string strTable, SolutionData.SchedulePage page, string Sc2Name, bool bBattery)
        {
            if (page == null)
            {
                return;
            }

            strTable += "\t<table id=\"" + Sc2Name + ".Matrix\">\r\n";
            strTable += "\t<caption>" + page.PageName + "</caption>\r\n";
            strTable += "\t\t<tr>\r\n";
            int cnt = page.aryCols.Count;
            strTable += "\t\t\t<th width=\"20px;\"></th>\r\n";
            // Battery headers are generic: "Setting" for column 0, then "Value" for columns 1 to
            // 4. With cnt = 7, the header is an empty cell, Setting, four Values and "...", which
            // makes 7 cells, the same as each data row.
            if (bBattery)
            {
                strTable += "\t\t\t<th>Setting</th>\r\n";
                if (cnt > 1)
                {
                    for (int i = 1; i < cnt; i++)
                    {
                        if (i == Sc2MaxMatrixCols)
                        {
                            strTable += "\t\t\t<th>...</th>\r\n";
                            break;
                        }
                        strTable += "\t\t\t<th>Value</th>\r\n";
                    }
                }
            }
            else
            {
                // Schedule headers use each column's Description, stopping at the fifth column and
                // adding "..." if more columns exist.
                for (int i = 0; i < cnt; i++)
                {
                    if (i == Sc2MaxMatrixCols)
                    {
                        strTable += "\t\t\t<th>...</th>\r\n";
                        break;
                    }
                    strTable += "\t\t\t<th>" + page.aryCols[i].Description + "</th>\r\n";
                }
            }
            strTable += "\t\t</tr>\r\n";

            for (int i = 0; i < page.gridData.Rows.Count; i++)
            {
                strTable += "\t\t<tr>\r\n";
                // At grid row 11, one row of "..." cells replaces the rest. The inner loop adds
                // its cell before testing j, so with more than 5 columns it writes 6 cells after
                // the index cell, which matches the width of the data rows.
                if (i == Sc2MaxMatrixRows)
                {
                    strTable += "\t\t\t<td>...</td>\r\n";
                    for (int j = 0; j < cnt; j++)
                    {
                        strTable += "\t\t\t<td>...</td>\r\n";
                        if (j == Sc2MaxMatrixCols)
                        {
                            break;
                        }
                    }
                    strTable += "\t\t</tr>\r\n";
                    break;
                }
                // Grid row 0 gets an empty index cell and rows after it are numbered from 1, so
                // the first grid row is not counted as a data row.
                if (i == 0)
                {
                    strTable += "\t\t\t<td></td>\r\n";
                }
                else
                {
                    strTable += "\t\t\t<td>" + i.ToString() + "</td>\r\n";
                }
                for (int j = 0; j < cnt; j++)
                {
                    if (j == Sc2MaxMatrixCols)
                    {
                        strTable += "\t\t\t<td>...</td>\r\n";
                        break;
                    }
                    // Cell values are concatenated as they stand, so a null or DBNull item yields
                    // an empty cell.
                    strTable += "\t\t\t<td>" + page.gridData.Rows[i].ItemArray[j] + "</td>\r\n";
                }
                strTable += "\t\t</tr>\r\n";
            }
            strTable += "\t</table>\r\n";
        }

        /// <summary>
        /// Appends a note page as a "Notes" heading followed by each stored line on its own line
        /// inside one paragraph. A page whose line list is null adds nothing.
        /// </summary>
        private static void CreateSc2NoteSession(ref string strTable, SolutionData.SchedulePage page, string Sc2Name)
        {
            if (page == null || page.aryNotesLines == null)
            {
                return;
            }

            strTable += "\t<div id=\"" + Sc2Name + ".Notes\">\r\n";
            strTable += "\t<h4>Notes</h4>\r\n";
            strTable += "\t\t<p>\r\n";

            for (int i = 0; i < page.aryNotesLines.Count; i++)
            {
                // Lines are inserted unchanged, so any markup in a note is carried into the report
                // as HTML.
                strTable += page.aryNotesLines[i] + "\r\n";
            }
            strTable += "\t</p>\r\n";
        }

        /// <summary>
        /// Builds the cycler rows for "&lt;$Cyclers&gt;". The replacement holds only a header row
        /// and one row per cycler, and no table element is written here.
        /// </summary>
        private static void CreateCyclerTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Cyclers>") == -1)
            {
                return;
            }

            List<SolutionData.Charger> ListItem = SolutionData.Solution.Devices.GetCyclers();

            // With no cyclers, the token still becomes a header-only row, so the section shows
            // column titles and no entries.
            string cyclerTable = "\r\n";
            cyclerTable += "\t\t<tr>\r\n";
            cyclerTable += "\t\t\t<th>Name</th>\r\n";
            cyclerTable += "\t\t\t<th>Type</th>\r\n";
            cyclerTable += "\t\t\t<th>Number of Circuits</th>\r\n";
            cyclerTable += "\t\t\t<th>Device ID</th>\r\n";
            cyclerTable += "\t\t</tr>\r\n";

            for (int i = 0; i < ListItem.Count; i++)
            {
                cyclerTable += "\t\t<tr>\r\n";
                cyclerTable += "\t\t\t<td>" + ListItem[i].Name + "</td>\r\n";
                cyclerTable += "\t\t\t<td>" + ListItem[i].Type + "</td>\r\n";
                cyclerTable += "\t\t\t<td>" + ListItem[i].NumCircuits.ToString() + "</td>\r\n";
                cyclerTable += "\t\t\t<td>" + ListItem[i].DeviceID.ToString() + "</td>\r\n";
                cyclerTable += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$Cyclers>", cyclerTable);
        }

        /// <summary>
        /// Builds rows for "&lt;$Chambers&gt;" in the same way as the cycler table, with the
        /// columns Name, Type and Device ID.
        /// </summary>
        private static void CreateChamberTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Chambers>") == -1)
            {
                return;
            }

            List<SolutionData.Chamber> ListItem = SolutionData.Solution.Devices.GetChambers();

            string preTable = "\r\n";
            preTable += "\t\t<tr>\r\n";
            preTable += "\t\t\t<th>Name</th>\r\n";
            preTable += "\t\t\t<th>Type</th>\r\n";
            preTable += "\t\t\t<th>Device ID</th>\r\n";
            preTable += "\t\t</tr>\r\n";

            for (int i = 0; i < ListItem.Count; i++)
            {
                preTable += "\t\t<tr>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Name + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Type + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].DeviceID.ToString() + "</td>\r\n";
                preTable += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$Chambers>", preTable);
        }

        /// <summary>
        /// Builds rows for "&lt;$Chillers&gt;" in the same way, with the columns Name, Type and
        /// Device ID.
        /// </summary>
        private static void CreateChillerTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Chillers>") == -1)
            {
                return;
            }

            List<SolutionData.Chiller> ListItem = SolutionData.Solution.Devices.GetChillers();

            string preTable = "\r\n";
            preTable += "\t\t<tr>\r\n";
            preTable += "\t\t\t<th>Name</th>\r\n";
            preTable += "\t\t\t<th>Type</th>\r\n";
            preTable += "\t\t\t<th>Device ID</th>\r\n";
            preTable += "\t\t</tr>\r\n";

            for (int i = 0; i < ListItem.Count; i++)
            {
                preTable += "\t\t<tr>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Name + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Type + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].DeviceID.ToString() + "</td>\r\n";
                preTable += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$Chillers>", preTable);
        }

        /// <summary>
        /// Builds rows for "&lt;$Cameras&gt;", with each camera's load file in place of a type
        /// column.
        /// </summary>
        private static void CreateCameraTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Cameras>") == -1)
            {
                return;
            }

            List<SolutionData.Camera> ListItem = SolutionData.Solution.Devices.GetCameras();

            string preTable = "\r\n";
            preTable += "\t\t<tr>\r\n";
            preTable += "\t\t\t<th>Name</th>\r\n";
            preTable += "\t\t\t<th>LOad File</th>\r\n";
            preTable += "\t\t\t<th>Device ID</th>\r\n";
            preTable += "\t\t</tr>\r\n";

            for (int i = 0; i < ListItem.Count; i++)
            {
                preTable += "\t\t<tr>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Name + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].LoadFile + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].DeviceID.ToString() + "</td>\r\n";
                preTable += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$Cameras>", preTable);
        }

        /// <summary>
        /// Builds rows for "&lt;$CanList&gt;" from the CAN devices, showing each device's DB file
        /// and device ID.
        /// </summary>
        private static void CreateCANBusTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$CanList>") == -1)
            {
                return;
            }

            List<SolutionData.CanNeo> ListItem = SolutionData.Solution.Devices.GetCanNeos();

            string preTable = "\r\n";
            preTable += "\t\t<tr>\r\n";
            preTable += "\t\t\t<th>Name</th>\r\n";
            preTable += "\t\t\t<th>DB File</th>\r\n";
            preTable += "\t\t\t<th>Device ID</th>\r\n";
            preTable += "\t\t</tr>\r\n";

            for (int i = 0; i < ListItem.Count; i++)
            {
                preTable += "\t\t<tr>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].Name + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].DBFile + "</td>\r\n";
                preTable += "\t\t\t<td>" + ListItem[i].DeviceID.ToString() + "</td>\r\n";
                preTable += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$CanList>", preTable);
        }

        /// <summary>
        /// Embeds every layout PNG from the solution's Layouts folder as a captioned figure.
        /// LargeSize picks both the file suffix and the CSS class. When the folder is missing, the
        /// token is left in the page.
        /// </summary>
        private static void CreateLayoutImages(ref string strHtml, bool LargeSize)
        {
            if (strHtml.IndexOf("<$Layouts>") == -1)
            {
                return;
            }
            string strLayoutPath = SolutionData.Solution.Dir + "\\Layouts";
            if (!Directory.Exists(strLayoutPath))
            {
                return;
            }

            string preFigureSize = LargeSize ? "figure-large" : "figure-preview";
            string preFileFilter = LargeSize ? ".layout.large.png" : ".layout.png";

            // Only files ending in the chosen suffix are listed, so the large and preview image
            // sets are kept apart.
            string[] fileNames = Directory.GetFiles(strLayoutPath, "*" + preFileFilter);

            string preLayoutImg = "\r\n";
            for (int i = 0; i < fileNames.Length; i++)
            {
                string fileName = fileNames[i].Replace("\\", "/");
                string Description = Path.GetFileName(fileName);
                // The caption is the file name without the suffix. For example, "Bay1.layout.png"
                // with the 11-character ".layout.png" suffix becomes "Bay1".
                Description = Description.Substring(0, Description.Length - preFileFilter.Length);
                preLayoutImg += string.Format("\t\t\t<figure class=\"{0}\">\r\n", preFigureSize);
                preLayoutImg += "\t\t\t\t<img src=\"file:///" + fileName + "\">\r\n";
                preLayoutImg += "\t\t\t\t<figcaption>" + Description + "</figcaption>\r\n";
                preLayoutImg += "\t\t\t</figure>\r\n";
            }

            strHtml = strHtml.Replace("<$Layouts>", preLayoutImg);

        }

        /// <summary>
        /// Writes a heading, a link and a Label/Value/Message table for each picklist file, then
        /// fills "&lt;$Picklists&gt;" and "&lt;$PicklistFileLinks&gt;".
        /// </summary>
        private static void CreatePickListTables(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Picklists>") == -1)
            {
                return;
            }

            string picklist = "";
            BindingList<SolutionData.Picklist> dataList = (((SolutionData.SolutionFileCollection<SolutionData.Picklist>)SolutionData.Solution.Picklists).Items as BindingList<SolutionData.Picklist>);

            string strFileLinks = "";
            foreach (SolutionData.Picklist picklistfile in dataList)
            {
                // Each file is loaded before its name is tested, so even skipped files are read
                // from disk.
                if (picklistfile.IsLoaded == false)
                {
                    picklistfile.Load(picklistfile.FilePath);
                }

                // Names longer than two characters that end in "_h", in any case, are left out of
                // the report. For example, "Modes_H" is skipped, while "Modes" is listed.
                if (picklistfile.Name.Length > 2 && picklistfile.Name.Substring(picklistfile.Name.Length - 2).ToLower() == "_h")
                {
                    continue;
                }

                picklist += "\t<h3 id=\"Picklist." + picklistfile.Name + "\">" + picklistfile.Name + "</h3>\r\n";
                strFileLinks += "<li><a href = \"#Picklist." + picklistfile.Name + "\">" + picklistfile.Name + "</a></li>\r\n";

                picklist += "\t\t\t<table id=\"" + picklistfile.Name + ".Picklist\">\r\n";
                picklist += "\t\t\t<caption>Values</caption>\r\n";
                picklist += "\t\t\t\t<tr>\r\n";
                picklist += "\t\t\t\t\t<th>Label</th>\r\n";
                picklist += "\t\t\t\t\t<th>Value</th>\r\n";
                picklist += "\t\t\t\t\t<th>Message</th>\r\n";
                picklist += "\t\t\t\t\t</tr>\r\n";

                for (int i = 0; i < picklistfile.Rows.Count; i++)
                {
                    picklist += "\t\t\t\t<tr>\r\n";
                    picklist += "\t\t\t\t\t<td>" + picklistfile.Rows[i].Label + "</td>\r\n";
                    picklist += "\t\t\t\t\t<td>" + picklistfile.Rows[i].Value + "</td>\r\n";
                    picklist += "\t\t\t\t\t<td>" + picklistfile.Rows[i].Messages + "</td>\r\n";
                    picklist += "\t\t\t\t\t</tr>\r\n";
                } // end of loop

                picklist += "\t\t\t</table>\r\n";

            } // end of loop

            strHtml = strHtml.Replace("<$Picklists>", picklist);
            strHtml = strHtml.Replace("<$PicklistFileLinks>", strFileLinks);
        }

        /// <summary>
        /// Fills "&lt;$Parameters&gt;" with a header row and one row per parameter, loading the
        /// parameter set first if it is not loaded yet.
        /// </summary>
        private static void CreateParameterTable(ref string strHtml)
        {
            if (strHtml.IndexOf("<$Parameters>") == -1)
            {
                return;
            }

            if (SolutionData.Solution.Parameters.IsLoaded == false)
            {
                SolutionData.Solution.Parameters.Load();
            }

            // The item collection is used as a BindingList, so the loop needs Items to be one.
            BindingList<SolutionData.ParametersRow> dataList = (SolutionData.Solution.Parameters.Items as BindingList<SolutionData.ParametersRow>);

            string strParameters = "";
            strParameters += "<tr>\r\n";
            strParameters += "\t\t\t<th>Circuit Channel</th>\r\n";
            strParameters += "\t\t\t<th>Description</th>\r\n";
            strParameters += "\t\t\t<th>Units</th>\r\n";
            strParameters += "\t\t\t<th>StepParam</th>\r\n";
            strParameters += "\t\t\t<th>StepOp</th>\r\n";
            strParameters += "\t\t\t<th>Assignable</th>\r\n";
            strParameters += "\t\t\t<th>Displayable</th>\r\n";
            strParameters += "\t\t\t<th>Logged</th>\r\n";
            strParameters += "\t\t\t<th>Limits</th>\r\n";
            strParameters += "\t\t</tr>\r\n";

            foreach (SolutionData.ParametersRow data in dataList)
            {
                strParameters += "\t\t<tr>\r\n";
                strParameters += "\t\t\t<td>" + data.ChannelName + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Description + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Units + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.StepParam.ToString() + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.StepOp.ToString() + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Assignable.ToString() + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Displayable.ToString() + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Logged.ToString() + "</td>\r\n";
                strParameters += "\t\t\t<td>" + data.Limits.ToString() + "</td>\r\n";
                strParameters += "\t\t</tr>\r\n";
            }

            strHtml = strHtml.Replace("<$Parameters>", strParameters);
        }

        /// <summary>
        /// Writes a heading, a link and a Parameter/Operator/Operand/Logic table for each step
        /// condition file, loading any that are not loaded yet. It then fills
        /// "&lt;$StepConditions&gt;" and "&lt;$StepConditionFileLinks&gt;".
        /// </summary>
        private static void CreateStepCondtionTables(ref string strHtml)
        {
            if (strHtml.IndexOf("<$StepConditions>") == -1)
            {
                return;
            }

            string strConditions = "\r\n";
            BindingList<SolutionData.StepCondition> dataList = ((SolutionData.SolutionFileCollection<SolutionData.StepCondition>)SolutionData.Solution.StepConditions).List;

            string strFileLinks = "";
            foreach (SolutionData.StepCondition stepfile in dataList)
            {
                if (stepfile.IsLoaded == false)
                {
                    stepfile.Load(stepfile.FilePath);
                }

                strConditions += "\t<h3 id=\"StepCondition." + stepfile.Name + "\">" + stepfile.Name + "</h3>\r\n";
                strFileLinks += "<li><a href = \"#StepCondition." + stepfile.Name + "\">" + stepfile.Name + "</a></li>\r\n";

                strConditions += "\t\t<table id=\"" + stepfile.Name + ".StepCondition\">\r\n";
                strConditions += "\t\t\t<caption>Values</caption>\r\n";
                strConditions += "\t\t\t<tr>\r\n";
                strConditions += "\t\t\t\t<th>Parameter</th>\r\n";
                strConditions += "\t\t\t\t<th>Operator</th>\r\n";
                strConditions += "\t\t\t\t<th>Operand</th>\r\n";
                strConditions += "\t\t\t\t<th>Logic</th>\r\n";
                strConditions += "\t\t\t</tr>\r\n";

                for (int i = 0; i < stepfile.Rows.Count; i++)
                {
                    strConditions += "\t\t\t<tr>\r\n";
                    strConditions += "\t\t\t\t<td>" + stepfile.Rows[i].Parameter + "</td>\r\n";
                    strConditions += "\t\t\t\t<td>" + stepfile.Rows[i].Operator + "</td>\r\n";
                    strConditions += "\t\t\t\t<td>" + stepfile.Rows[i].Operand + "</td>\r\n";
                    strConditions += "\t\t\t\t<td>" + stepfile.Rows[i].Logic + "</td>\r\n";
                    strConditions += "\t\t\t</tr>\r\n";
                }
                strConditions += "\t\t</table>\r\n";
            }

            strHtml = strHtml.Replace("<$StepConditions>", strConditions);
            strHtml = strHtml.Replace("<$StepConditionFileLinks>", strFileLinks);
        }

        /// <summary>
        /// Copies the text of the first 10 Hz script named "cctuser" (in any case) into
        /// "&lt;$CircuitCalculations&gt;", one paragraph per line. With no such script, the token
        /// is replaced with an empty string.
        /// </summary>
        private static void CreateCalculation(ref string strHtml)
        {
            if (strHtml.IndexOf("<$CircuitCalculations>") == -1)
            {
                return;
            }

            string strCalculation = "";
            BindingList<SolutionData.Script> dataList = ((SolutionData.SolutionFileCollection<SolutionData.Script>)SolutionData.Solution.Calc10Hz).List;
            foreach (SolutionData.Script script in dataList)
            {
                if (script.Name.ToLower() != "cctuser")
                {
                    continue;
                }
                // The text is split on '\n' only, so a line may keep a trailing '\r'. Trim removes
                // it for the test below but not for the output.
                string[] aryLines = script.Text.Split('\n');
                for (int i = 0; i < aryLines.Length; i++)
                {
                    string lineData = aryLines[i].Trim();
                    // A line whose trimmed text starts with "*" is shown in green and every other
                    // line in black. Blank lines still produce an empty black paragraph.
                    if (lineData.Length > 0 && lineData.Substring(0, 1) == "*")
                    {
                        strCalculation += "<p style=\"color:green;\">" + aryLines[i] + "</p>";
                    }
                    else
                    {
                        strCalculation += "<p style=\"color:black;\">" + aryLines[i] + "</p>";
                    }
                }
                // Only the first matching script is used, even if several share the name.
                break;
            }

            strHtml = strHtml.Replace("<$CircuitCalculations>", strCalculation);
        }// end of CreateCalculation
    }
}//end of namespace

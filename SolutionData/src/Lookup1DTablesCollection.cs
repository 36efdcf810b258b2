/*
 * Loads, names and saves the lookup tables kept in tables.cfg files. Load reads each file line by
 * line: a "$TABLE" line starts a new Lookup1DTable, the following lines go to that table's
 * AddLine, and "$END-TABLE" builds its grid. Each table is tagged with its source file, a module
 * name taken from that file's folder, and the matching module's prefix and SubDir. Save validates
 * the dirty tables, then writes each table to the file for its module. In modular solutions it
 * also writes every table into one combined root file.
 */
using Console.Shared;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
    public class Lookup1DTablesCollection : SolutionFileCollection<Lookup1DTable>
    {
        private const string TABLESCFG = "tables.cfg";

        public Lookup1DTablesCollection()
            : base("VXI", TABLESCFG, "LookupTable", false, true, false, false, false, -1, false, Int32.MaxValue)
        {

        }

        override protected void Load()
        {
            // Once the collection is loaded, later calls do nothing; otherwise the item list is
            // rebuilt from scratch.
            if (IsLoaded)
            {
                return;
            }

            _Items = new BindingListEx<Lookup1DTable>();

            List<string> FileStringList = new List<string>();
            string s = "";
            // In modular solutions the module tables.cfg files found under Modules are read first
            // and the solution-level file last; otherwise only the root file is read. Paths that
            // do not exist are skipped below.
            if (Solution.Modularity)
            {
                FileStringList = Solution.GetFiles("Modules", TABLESCFG, true).ToList();
                s = INI.Read("", "$SUPPORTDIR\\Solution\\VXI\\" + TABLESCFG, "");
                FileStringList.Add(s);
            }
            else
            {
                s = INI.Read("", "$SUPPORTDIR\\VXI\\" + TABLESCFG, "");
                FileStringList.Add(s);
            }

            for (int i = 0; i < FileStringList.Count; i++)
            {
                s = FileStringList[i];
                if (File.Exists(s))
                {
                    Lookup1DTable table = null;
                    StreamReader dir = new StreamReader(s, System.Text.Encoding.Default);
                    while (!dir.EndOfStream)
                    {
                        // Blank lines are skipped. Data lines that come before any "$TABLE" header
                        // are dropped because table is still null.
                        string line = dir.ReadLine().Trim();
                        if (line.Length == 0) { continue; }
                        if (line.IndexOf("$TABLE") == 0)
                        {
                            table = new Lookup1DTable(this, line, false);
                            table.FilePath = s;
                            table.ModuleName = GetModuleNameFromTablesCfgFile(s);
                            // If several modules have this name, the last match in the list sets
                            // ModuleID and SubDir; with no match both stay unset.
                            for (int j = 0; j < Solution.Modules.List.Count; j++)
                            {
                                if (Solution.Modules.List[j].ModuleName == table.ModuleName)
                                {
                                    table.ModuleID = Solution.Modules.List[j].prefix;
                                    table.SubDir = Solution.Modules.List[j].SubDir;
                                }
                            }
                            _Items.Add(table);
                        }
                        else if (line.IndexOf("$END-TABLE") == 0)
                        {
                            if (table != null)
                            {
                                table.BuildGridData();
                            }
                        }
                        else if (table != null)
                        {
                            table.AddLine(line);
                        }
                    }

                    dir.Close();
                }
            }
        }

        public void AddNewTable(Lookup1DTable table)
        {           
            _Items.Add(table);      
        }

        /// <summary>
        /// Strips the last 15 characters, the length of "\VXI\tables.cfg", and returns the folder
        /// name left at the end. "...\Modules\Pump\VXI\tables.cfg" gives "Pump", and
        /// "...\Solution\VXI\tables.cfg" gives "Solution", the name Save tests for. "Sys" is
        /// returned when no backslash remains.
        /// </summary>
        string GetModuleNameFromTablesCfgFile(string strFile)
        {
            string sModuleName = "Sys";
            string sFilePath = strFile.Substring(0, strFile.Length - 15);
            int startPos = sFilePath.LastIndexOf(@"\");
            if (startPos != -1)
            {
                sModuleName = sFilePath.Substring(startPos + 1);
            }

            return sModuleName;
        }

        /// <summary>
        /// Nothing is written if any dirty table fails IsTableValid, which has already shown the
        /// reason; clean tables are not checked again.
        /// </summary>
        override public bool Save()
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                Lookup1DTable table = _Items[i];
                if (table.IsDirty && !table.IsTableValid())
                {
                    return false;
                }
            }

            // This first file holds the tables whose ModuleName is "Solution" in a modular
            // solution, or every table otherwise. A file that ends up with no table is deleted
            // rather than left empty.
            string PathPattern = INI.Read("", "$SUPPORTDIR\\VXI\\" + TABLESCFG, "");
            if (Solution.Modularity)
            {
                PathPattern = INI.Read("", "$SUPPORTDIR\\Solution\\VXI\\" + TABLESCFG, "");
            }
            StreamWriter dir = new System.IO.StreamWriter(PathPattern);
            bool atLeastOneTableSaved0 = false;
            for (int i = 0; i < _Items.Count; ++i)
            {
                if (_Items[i].ModuleName == "Solution" || !Solution.Modularity)
                {
                    SaveTablesCfg(ref dir, _Items[i]);
                    _Items[i].IsDirty = false;
                    atLeastOneTableSaved0 = true;
                }
            }
            dir.Close();
            if (!atLeastOneTableSaved0)
            {
                File.Delete(PathPattern);
            }

            if (!Solution.Modularity)
            {
                UndoManager.IsDirty = false;
                return true;
            }

            // Each module gets its own VXI\tables.cfg under its SubDir, created if missing,
            // holding only the tables whose ModuleName matches that module; an empty file is
            // deleted again.
            for (int j = 0; j < Solution.Modules.List.Count; j++)
            {
                PathPattern = INI.Read("", "$SUPPORTDIR\\Modules\\", "") + Solution.Modules.List[j].SubDir + "\\VXI";
                if (!Directory.Exists(PathPattern))
                {
                    Directory.CreateDirectory(PathPattern);
                }
                PathPattern = PathPattern + "\\" + TABLESCFG;
                dir = new StreamWriter(PathPattern);
                bool atLeastOneTableSaved = false;
                for (int i = 0; i < _Items.Count; ++i)
                {
                    if (_Items[i].ModuleName == Solution.Modules.List[j].ModuleName)
                    {
                        SaveTablesCfg(ref dir, _Items[i]);
                        _Items[i].IsDirty = false;
                        atLeastOneTableSaved = true;
                    }
                }
                dir.Close();
                if (!atLeastOneTableSaved)
                {
                    File.Delete(PathPattern);
                }
            }

            // Every table, whatever its module, is also written to the root tables.cfg; this pass
            // does not change any IsDirty flag.
            PathPattern = INI.Read("", "$SUPPORTDIR\\VXI\\tables.cfg", "");
            dir = new System.IO.StreamWriter(PathPattern);
            for (int i = 0; i < _Items.Count; ++i)
            {
                SaveTablesCfg(ref dir, _Items[i]);               
            }
            dir.Close();
            UndoManager.IsDirty = false;
            return true;
        }

        /// <summary>
        /// Writes one table block followed by a blank separator line, which Load skips when
        /// reading.
        /// </summary>
        private void SaveTablesCfg(ref StreamWriter writer, Lookup1DTable table)
        {
            string[] tableString = table.GetTableSaveString();
            for (int j = 0; j < tableString.Length; j++)
            {
                writer.WriteLine(tableString[j]);
            }
            writer.WriteLine("");
        }

        /// <summary>
        /// Only the NameInUse check is handled. Any folder prefix is cut at the last backslash and
        /// names are compared ignoring case, so "Sub\flow" finds a table named "Flow". Every other
        /// reason returns null.
        /// </summary>
        public override object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            if (Reason == FindItemReason.NameInUse)
            {
                string name = SubDirAndName;
                int i = name.LastIndexOf('\\');
                if (i != -1)
                {
                    name = name.Substring(i + 1);
                }

                for (int j = 0; j < _Items.Count; ++j)
                {
                    if (string.Compare(_Items[j].Name, name, true) == 0)
                    {
                        return _Items[j];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries strBaseName followed by 1, 2, 3 and so on, ignoring case, and returns the first
        /// free name: with Table1 and table2 present, "Table" yields "Table3".
        /// </summary>
        public string GetNewLookupTableDefualtName(string strBaseName)
        {
            string candidate = "";
            int i = 1;
            while (true)
            {
                candidate = strBaseName + i.ToString();
                bool foundMatch = false;
                for (int j = 0; j < _Items.Count; ++j)
                {
                    if (string.Compare(candidate, _Items[j].Name, true) == 0)
                    {
                        foundMatch = true;
                        break;
                    }
                }
                if (!foundMatch)
                {
                    break;
                }
                i = i + 1;
            }

            return candidate;
        }

        public object Items
        {
            get
            {
                return _Items;
            }
        }
    }
}

/*
 * A WinForms user control that hosts a master schedule panel, fills the shared MasterScheduleData
 * lists of procedure and schedule files, and binds the panel to one MasterSchedule item. The
 * constructor installs static callbacks that serve script paths and in-memory script text.
 * InitComponent then builds the panel, restores its column widths and grid appearance, and loads
 * procedures and schedules. Setting Item lists the other master schedules, hands the item's data
 * to the panel and keeps the item's dirty flag in step with that data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SolutionEditors
{
    using Console;
    using Console.Shared;
    using SolutionData;

    public class MasterScheduleEditor : DevExpress.XtraEditors.XtraUserControl, ISolutionEditor
    {
        /// <summary>
        /// Clears one of the shared procedure lists, refills it from the matched .tsc files and
        /// sorts it; with StpTsk set to true, StepTaskProcedures is the list rebuilt.
        /// </summary>
        public static void GetMSActionProcedures()
        {
            bool StpTsk = true;
            var scriptFiles = Solution.VCLScripts.List.Select(x => x.FilePath).ToList();
            if (StpTsk)
                MasterScheduleData.StepTaskProcedures.Clear();
            else
                MasterScheduleData.Procedures.Clear();

            List<string> procFiles = new List<string>();
            // BcTS solutions take every .tsc file under Test\<subdir> for each listed
            // subdirectory; other solutions use the saved comma-separated filter.
            if (INI.IsSolutionBcTS())
            {
                foreach (var dir in Solution.VCLScripts.BRIRIBEXSubDirs)
                {
                    string root = Path.Combine("Test", dir);
                    procFiles.AddRange(
                        Solution.GetFiles(root, "*.tsc", false, true, scriptFiles));
                }
            }
            else
            {
                string filter = "";
                if (StpTsk)
                    filter = MasterSchedulePanel.ReadStepTaskProcedureFilter();
                else
                    filter = MasterSchedulePanel.ReadProcedureFilter();
                // Each filter entry is normalised to a .tsc pattern, e.g. "Proc\A.*" becomes
                // "Proc\A.tsc", "Proc\A" becomes "Proc\A*.tsc" and "Proc\A.txt" becomes
                // "Proc\A.tsc".
                foreach (var fld in filter.Split(','))
                {
                    filter = fld.Trim();
                    if(filter.Length > 2 && filter.Substring(filter.Length-2) == ".*")
                        filter= filter.Substring(0,filter.Length-2) + ".tsc";

                    // IndexOf finds the first dot, so everything after it is replaced by ".tsc".
                    int n = filter.IndexOf(".");
                    if (n == -1)
                        filter += "*.tsc";
                    else if (filter.Substring(n).ToLower() != ".tsc")
                        filter = filter.Substring(0, n) + ".tsc";
                    string path, file;
                    // Splits the pattern into a directory prefix ending in a backslash and a
                    // file-name pattern.
                    SplitFilePath(filter, out path, out file);
                    procFiles.AddRange(
                        Solution.GetProcedureFiles(path, file, !StpTsk,
                            true, true, scriptFiles));
                }
            }
            // Overlapping filter entries can return the same path twice; Distinct compares
            // exactly, so paths differing only in case are both kept.
            procFiles = procFiles.Distinct().ToList();
            foreach (var File in procFiles)
            {
                try
                {
                    // Matches ignoring case; if two scripts match, SingleOrDefault throws and the
                    // catch leaves this file out.
                    var proc = Solution.VCLScripts.List.SingleOrDefault(
                        x => string.Compare(x.FilePath, File, true) == 0);
                    string[] lines = null;
                    // A dirty script contributes its unsaved editor text; splitting on '\n' keeps
                    // any '\r' at line ends. Clean files pass null lines.
                    if (proc != null && proc.IsDirty)
                        lines = proc.Text.Split('\n');
                    MasterScheduleData.MasterScheduleFile en = new MasterScheduleData.MasterScheduleFile();
                    en.Name = Path.GetFileNameWithoutExtension(File);
                    en.SetPath(File, lines);
                    if (StpTsk)
                        MasterScheduleData.StepTaskProcedures.Add(en);
                    else
                        MasterScheduleData.Procedures.Add(en);
                }
                catch (Exception ex)
                {
                }
            }
            // Sorted by display text, ignoring case, so panel order does not depend on filter
            // order.
            if (StpTsk)
                MasterScheduleData.StepTaskProcedures.Sort((x, y) => string.Compare(x.ToString(), y.ToString(), true));
            else
                MasterScheduleData.Procedures.Sort((x, y) => string.Compare(x.ToString(), y.ToString(), true));
        }

        public MasterScheduleEditor()
        {
            InitializeComponent();

            // Paths are copied once here, so scripts added later are not returned by the callback.
            var ScriptFiles = Solution.VCLScripts.List.Select(x => x.FilePath).ToArray();
            MasterScheduleData.FileSearcher.GetProcFilesCallback = () => ScriptFiles;

            // Efficient Lookup Dictionary (Path -> Script Item)
            var MapScripts = new Dictionary<string, Script>(
                StringComparer.OrdinalIgnoreCase);

            // Add throws on two scripts whose paths differ only in case, because the dictionary
            // ignores case.
            foreach (var s in Solution.VCLScripts.List)
            {
                MapScripts.Add(s.FilePath, s);
            }

            // Define the Fallback (Shared static empty array to reduce memory churn)
            string[] Empty = Array.Empty<string>();

            // The Callback: Tries to get text from Memory first. 
            // Returns an empty array if file is not in memory.
            MasterScheduleData.MasterScheduleFile.ReadAllLinesCallback = (FilePath) =>
            {
                // An unknown path yields the shared empty array rather than null, so callers can
                // iterate without a null check.
                return MapScripts.TryGetValue(FilePath, out var script)
                        ? script.Text.Split('\n')
                        : Empty;
            };

            // Runs only after both callbacks are installed.
            InitComponent();
        }

        private const string SETTINGS_COLUMNWIDTHS = "MasterScheduleColumnWidths";

        MasterSchedulePanel _Panel = null;

        private IContainer components;

        void InitComponent()
        {
            bool IsMasterScheduleEditor = true;
            _Panel = new MasterSchedulePanel(IsMasterScheduleEditor);
            _Panel.Dock = DockStyle.Fill;
            _Panel.Editable = IsMasterScheduleEditor;
            _Panel.AutoWidth = false;
            // An empty string is read when no widths were saved.
            string ColumnWidths = Settings.Read(SETTINGS_COLUMNWIDTHS, "");
            _Panel.ColumnWidths = ColumnWidths;

            // Set the initial ColumnWidths on _Panel before subscribing to the
            // ColumnWidthChanged event, to prevent updating it whenever the
            // Item setter call _Panel.SetData below.
            _Panel.ColumnWidthChanged += _Panel_ColumnWidthChanged;

            // Copies the appearance layout of a GridViewSolutionEditor into the panel's tree list
            // via a memory stream; any failure leaves the default look.
            try
            {
                GridViewSolutionEditor cfg = new GridViewSolutionEditor();
                cfg.PreInit();
                Stream sw = new System.IO.MemoryStream();
                cfg.Appearance.SaveLayoutToStream(sw);
                // Rewinds the stream so the restore reads from the start of the saved layout.
                sw.Seek(0, System.IO.SeekOrigin.Begin);
                _Panel.LookAndFeel.SetDefaultStyle();
                _Panel.treeList1.Appearance.RestoreLayoutFromStream(sw);
            }
            catch (Exception ex)
            {
            }
            this.Controls.Add(_Panel);
            GetMSActionProcedures();
            _Panel.RefreshProcedures(false);

            // Keeps schedules whose directory starts with the filter's directory and whose file
            // name matches its pattern, both ignoring case; e.g. "Daily\*.sch" accepts
            // "Daily\Mon.sch".
            MasterScheduleData.Schedules.Clear();
            string path, filename;
            SplitFilePath(MasterSchedulePanel.ReadScheduleFilter(), out path, out filename);
            string BaseDir = Path.Combine(Solution.Dir, "Schedules");
            foreach (var ms in Solution.Schedules.List)
            {
                string dpath, dfilename;
                SplitFilePath(ms.RelativeFilePath, out dpath, out dfilename);
                if (!dpath.StartsWith(path, StringComparison.InvariantCultureIgnoreCase))
                    continue;
                // LikeString applies VB Like wildcards (*, ?, #) with text comparison.
                if (!Microsoft.VisualBasic.CompilerServices.Operators.LikeString(dfilename, filename, Microsoft.VisualBasic.CompareMethod.Text))
                    continue;

                MasterScheduleData.MasterScheduleFile en = new MasterScheduleData.MasterScheduleFile();
                en.SetPath(ms.FilePath, null, BaseDir);
                MasterScheduleData.Schedules.Add(en);
            }
            _Panel.RefreshSchedules(false);
        }

        /// <summary>
        /// Splits at the last backslash: "Test\Sub\P*.tsc" gives "Test\Sub\" and "P*.tsc". Because
        /// n must exceed 0, "\a.tsc" gives an empty path and the whole string as the file name.
        /// </summary>
        public static void SplitFilePath(string Filter, out string Path, out string FileName)
        {
            int n = Filter.LastIndexOf('\\');
            if (n > 0)
            {
                Path = Filter.Substring(0, n + 1);
                FileName = Filter.Substring(n + 1);
            }
            else
            {
                Path = "";
                FileName = Filter;
            }
        }

        private void _Panel_ColumnWidthChanged(object sender,
            DevExpress.XtraTreeList.ColumnChangedEventArgs e)
        {
            // Saves the widths on every column resize so they are restored next time.
            string ColumnWidths = _Panel.ColumnWidths;
            Settings.Save(SETTINGS_COLUMNWIDTHS, ColumnWidths);
        }

        MasterSchedule _Item;

        public object Item
        {
            get { return _Item; }
            set
            {
                // Only the first assignment counts as new, so only then is the first column
                // focused.
                bool isNewItem = _Item == null;
                // Unhooks the previous item so its data no longer updates this editor.
                if (_Item != null)
                    _Item.Data.DirtyChanged -= OnDataDirtyChanged;
                _Item = value as MasterSchedule;
                List<MasterScheduleData.MasterScheduleFile> l = new List<MasterScheduleData.MasterScheduleFile>();
                List<MasterSchedule> mslist = new List<MasterSchedule>();
                mslist.AddRange(Solution.MasterSchedules.List);
                // Other master schedules are listed by path, ignoring case, and the current item
                // is skipped by reference.
                mslist.Sort((x, y) => string.Compare(x.FilePath, y.FilePath, true));
                foreach (var ms in mslist)
                {
                    if (ms == _Item)
                        continue;
                    MasterScheduleData.MasterScheduleFile en = new MasterScheduleData.MasterScheduleFile();
                    en.SetPath(ms.FilePath);
                    en.Name = ms.Name;
                    l.Add(en);
                }
                _Panel.RefreshFiles(l);
                _Panel.SetData(_Item.Data, false);
                _Panel.ReadOnly = _Item.ReadOnly;
                if (isNewItem)
                    _Panel.treeList1.FocusedColumn = _Panel.treeList1.Columns[0];
                // Subscribes last, after SetData, so dirty events are relayed only for the current
                // item.
                if (_Item != null)
                    _Item.Data.DirtyChanged += OnDataDirtyChanged;
            }
        }

        public FindItem FindItem
        {
            set
            {
                // Other FindItem kinds are ignored; a master schedule hit selects the cell for its
                // step and property.
                var item = value as SolutionData.MasterScheduleFindItem;
                if (item == null)
                    return;
                _Panel.SelectCell(item.Step, item.PropName);
            }
        }

        /// <summary>
        /// Copies the data's dirty state onto the item; senders that are not MasterScheduleData are
        /// ignored.
        /// </summary>
        public void OnDataDirtyChanged(object sender, EventArgs e)
        {
            var data = sender as MasterScheduleData;
            if (data != null)
                _Item.IsDirty = data.IsDirty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}

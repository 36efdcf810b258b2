/*
 * Manages the solution's module definition files, which are named module.xml. The base collection
 * finds the files, and IgnoreFile keeps only those whose grandparent directory is named "Modules".
 * Load then loads each module and clears the dirty flag. Helper methods translate comma-separated
 * lists between module names and module prefixes. SystemModuleCollection reads from the root
 * directory without recursion and accepts every file it finds.
 */
using Console;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SolutionData
{
    public class ModuleCollection: SolutionFileCollection<Module>
    {   
        public ModuleMgr ModuleMgr = null;

        public ModuleCollection()
            :base(Solution.IsModule ? "" : "Modules", "module.xml", "Module", true, true, false, false, false)
        {       
        }

        /// <summary>
        /// Lets subclasses choose the directory, filter and scan options, which are passed straight
        /// to the base collection.
        /// </summary>
        protected ModuleCollection(string dirName, string extFilter, string BaseName, 
				bool Recurse = false, bool ReuseNameInSubDirs = true, bool SaveEmptySubDirs = false,
				bool CheckIgnoredNames = false, bool CheckExternal = false, int MaxItems = -1, bool AllowAddSubDir = false, int MaxNameLen = int.MaxValue)
			:base(dirName, extFilter, BaseName, Recurse, ReuseNameInSubDirs, SaveEmptySubDirs, CheckIgnoredNames, CheckExternal, MaxItems, AllowAddSubDir, MaxNameLen)
        {       
        }

        /// <summary>
        /// Climbs three levels from the file path and keeps the file only if the directory reached
        /// is named "Modules", compared case-insensitively. For "X\Modules\A\B\module.xml" the
        /// climb gives "X\Modules\A\B", then "X\Modules\A", then "X\Modules", so the file is kept.
        /// Any exception while climbing ignores the file.
        /// </summary>
        public override bool IgnoreFile(string FilePath)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    FilePath = Path.GetDirectoryName(FilePath);
                }
                catch (Exception)
                {
                    return true;
                }
            }

            string DirName = "";
            try
            {
                DirName = Path.GetFileName(FilePath);
            }
            catch (Exception) { }

            return string.Compare(DirName, "Modules", true) != 0;
        }

        protected override void Load()
        {
            if (IsLoaded) return;

            // ModuleMgr is created before base.Load, so it already exists while the module files
            // are read.
            if (Solution.ModuleRevisionControl)
            {
                ModuleMgr = new ModuleMgr();
            }

            base.Load();

            // Each module reads its own values only after the base load has filled List.
            foreach (Module m in List)
                m.Load(null);
            IsDirty = false; // reading the modules' values changed nothing
        }

        public void UpdateFiles(HashSet<string> FilesAdded, HashSet<string> FilesDeleted)
        {
            foreach(Module m1 in List)
            {
                m1.UpdateFiles(FilesAdded, FilesDeleted);
            }
        }
        /// <summary>
        /// Matches the prefix case-insensitively and returns the first match, or null if none
        /// matches.
        /// </summary>
        public Module FindByID(string ModuleID)
        {
            return this.List.FirstOrDefault(x => string.Compare(x.prefix, ModuleID, true) == 0);
        }

        /// <summary>
        /// Maps each trimmed name to its module prefix, keeping input order and dropping unknown
        /// names. For "Pump, Valve, Foo", where only the first two exist, the result is "P1,V1" if
        /// those are their prefixes. Duplicate names produce duplicate prefixes.
        /// </summary>
        public string ConvertNamesToIDs(string Names)
        {
            if (string.IsNullOrEmpty(Names)) return string.Empty;
            StringBuilder sb = new StringBuilder(64);
            string[] carr = Names.Split(new char[] { ',' });
            for(int i = 0; i < carr.Length; i++)
            {
                string Value = carr[i].Trim();
                var m = List.FirstOrDefault(x => string.Compare(x.ModuleName, Value, true) == 0);
                if (m != null)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(m.prefix);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Does the reverse of ConvertNamesToIDs through FindByID: unknown IDs are skipped, and
        /// empty input gives an empty string.
        /// </summary>
        public string ConvertIDsToNames(string ModuleID)           // comma separated list
        {
            if (string.IsNullOrEmpty(ModuleID)) return string.Empty;
            StringBuilder sb = new StringBuilder(64);
            foreach(string s in ModuleID.Split(new char[] { ',' }))
            {
                string id = s.Trim();
                var m = FindByID(id);
                if (m != null)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(m.ModuleName);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The base arguments set an empty directory name and no recursion.
    /// </summary>
    public class SystemModuleCollection : ModuleCollection
    {
        public SystemModuleCollection() 
            :base("", "module.xml", "Module", false, true, false, false, false)
        {
        }
        /// <summary>
        /// Overrides the "Modules" directory check so that every found file is kept.
        /// </summary>
        public override bool IgnoreFile(string FilePath)
        {
            return false;
        }
    }

    /// <summary>
    /// Holds one row of module parameter data as plain settable properties.
    /// </summary>
    public class ModuleParameterRow
    {
        public string ChannelName { get; set; }
        public string TypeName { get; set; }
        public string Units { get; set; }
        public float LowEU { get; set; }
        public float HighEU { get; set; }
        public string DBFile { get; set; }
        public string CustomerName { get; set; }
        public string Description { get; set; }
        public string MappedChannel { get; set; }
    }
}

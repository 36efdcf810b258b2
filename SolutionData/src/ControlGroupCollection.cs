using System.Collections.Generic;
using System.IO;

namespace SolutionData
{
    /// <summary>
    /// Files in the "pid" directory, with names capped at 32 characters. The subdirectory is stored
    /// as the file extension, "Name.SubDir", rather than as a real folder.
    /// </summary>
    public class ControlGroupCollection : SolutionFileCollection<ControlGroup>
    {
        public ControlGroupCollection()
            : base("pid", "*.*", "NewControlLoop", false, false, false, false, false, -1, true, 32)
        {
        }

        /// <summary>
        /// Create a new item.  SubDir can be optionally specified, which creates it as well.  
        /// Clone can optionally be a different item to base the new one on.  Derive from this
        /// and do your own SubDir creation if needed and call back to here too do the actual insertion
        /// and additional option data if needed.
        /// </summary>
        public override object CreateNew(string SubDir, object Clone)
        {
            //All ControlGroups have the sub dir inside the file name, take it out of the Dir, we'll make sure that it 
            //ends up in the name in the GetNewRelativeFilePath
            ControlGroup rec = (ControlGroup)base.CreateNew(SubDir, Clone);

            string DirNoSubDir = rec.RelativeFilePath;
            // Drops the last extension and appends SubDir. For example, "pid\NewControlLoop.x"
            // with SubDir "G1" becomes "pid\NewControlLoop.G1".
            int i = DirNoSubDir.LastIndexOf('.');
            if (i >= 0)
                DirNoSubDir = DirNoSubDir.Substring(0, i);
            DirNoSubDir = DirNoSubDir + "." + SubDir;
            rec.RelativeFilePath = DirNoSubDir;

            return rec;
        }

        /// <summary>
        /// Get the filename that a file of the given sub dir and base-name would have for the
        /// next item.  Used by CreateNew().  Usually implementations will look for a name that 
        /// doesn't already exist.  If nothing is set or "", then BaseName should be filled in
        /// with a per-class default.  The name is really being used more to define a unque category
        /// to pick new indexes out of when files of the same name are present in different sub dirs.
        /// </summary>
        public override string GetNewRelativeFilePath(string SubDir, string BaseName, bool TryBaseName = false)
        {
            
            if (string.IsNullOrEmpty(BaseName))
                BaseName = _BaseName;

            // Names are compared ignoring case to match how file names behave on Windows.
            HashSet<string> FileNames = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (ControlGroup rec in List)
            {
                FileNames.Add(Path.GetFileName(rec.RelativeFilePath));
            }

            string SearchName = "";
            int i = 0;
            while (true)
            {
                // The first try uses no number, then 1, 2 and so on. The base name is cut so that
                // base plus number fits in 32 characters; for example, a 32-character base with
                // number 1 keeps 31 characters.
                string PostFix = i <= 0 ? "" : i.ToString();
                if (BaseName.Length + PostFix.Length > 32)
                    BaseName = BaseName.Substring(0, 32 - PostFix.Length);
                SearchName = BaseName + PostFix + "." + SubDir;
                if (FileNames.Contains(SearchName) == false)
                    break;
                i++;
            }

            return Path.Combine(_dirName, SearchName);
        }


        /// <summary>
        /// Find the item in the collection that has the given file path.  Can do case insensitive
        /// comparison.  Returns null if not found.
        /// </summary>
        public override object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            // "Sub\Name" is matched as the file name "Name.Sub"; input with no backslash is
            // compared as given, ignoring case.
            int i = SubDirAndName.IndexOf('\\');
            string Search;
            if (i >= 0)
                Search = SubDirAndName.Substring(i + 1) + "." + SubDirAndName.Substring(0, i);
            else
                Search = SubDirAndName;

            foreach (ControlGroup Item in List)
            {
                if (string.Compare(Search, Path.GetFileName(Item.RelativeFilePath), true) == 0)
                    return Item;
            }
            return null;
        }

        /// <summary>
        /// We can't create subdirectories at random for this collection, so we do nothing
        /// </summary>
        /// <param name="SubDir"></param>
        public override void CreateNewSubDir(string SubDir)
        {
        }


        public override void DeleteUnusedSubDir(string Dir)
        {
            //No subdirectories, so do nothing.
        }


        public override bool IgnoreFile(string FilePath)
        {
            //Ignore base filename (pidgroups.cfg)
            string FileName = Path.GetFileName(FilePath);
            // pidgroups.cfg is the group base file, not a group, so it is never listed.
            if (string.Compare(FileName, "pidgroups.cfg", true) == 0)
                return true;

            return base.IgnoreFile(FilePath);
        }
    }
}

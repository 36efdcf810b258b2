/*
 * Compares three folder trees (a base, a mine and a theirs) and plans which files to copy or merge
 * from theirs into mine. Open resets all state and opens each FileList, either a folder used in
 * place or an extracted zip. It then reads and sorts the relative file paths, builds the
 * base-to-mine and base-to-theirs ChangeLists, and turns them into Actions. Upgrade later walks
 * Actions in order, copying files or calling the MergeFiles hook, and appends an outcome line to
 * Messages for each one. Open must run before Upgrade, because Actions and the folders Upgrade
 * reads are only filled there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Linq;

namespace SolutionData
{
    /// <summary>
    /// Subclasses customise the pipeline by overriding PreRead, ReadFiles, CreateActions and
    /// MergeFiles. The base MergeFiles always returns false, so Merging actions report errors
    /// unless it is overridden.
    /// </summary>
    public class ThreeWayMerge
    {
        /// <summary>
        /// Each FileList deletes its folder from disk only when that folder was extracted from a
        /// zip, so folders the caller supplied are left in place.
        /// </summary>
        public virtual void DeleteContents()
        {
            _Base.DeleteContents();
            _Mine.DeleteContents();
            _Theirs.DeleteContents();
        }

        /// <summary>
        /// Returns on the first list that fails to open, so with an invalid base neither mine nor
        /// theirs is opened; the changes, actions and messages stay empty because they were cleared
        /// first.
        /// </summary>
        public OpenError Open()
        {
            // FileList.Open also clears each list, but an early return would skip the later lists,
            // so all three are cleared here to leave no stale entries from a previous run.
            _Base.DeleteContents();
            _Mine.DeleteContents();
            _Theirs.DeleteContents();
            ChangesMine.Clear();
            ChangesTheirs.Clear();
            Actions.Clear();
            Messages.Clear();

            if (_Base.Open() == false)
            {
                return OpenError.InvalidBase;
            }
            else if (_Mine.Open() == false)
            {
                return OpenError.InvalidMine;
            }
            else if (_Theirs.Open() == false)
            {
                return OpenError.InvalidTheirs;
            }

            // PreRead runs after all three sources have opened but before any listing, so a
            // subclass can still register ignored files or folders at this point.
            PreRead();

            // All three lists get the same case-insensitive order, which ChangeList.Compare needs
            // for its single merge-style pass.
            ReadFilesAndSort(_Base);
            ReadFilesAndSort(_Mine);
            ReadFilesAndSort(_Theirs);

            // Both comparisons put the base on the left, so Removed means a path is in base but
            // missing from the other side, and Added means the reverse.
            ChangesMine.Compare(_Base, _Mine);
            ChangesTheirs.Compare(_Base, _Theirs);

            CreateActions();

            return OpenError.OK;
        }

        public virtual void PreRead()
        {

        }

        /// <summary>
        /// True once CreateActions has recorded at least one action; Messages plays no part.
        /// </summary>
        public virtual bool HasChanges()
        {
            return Actions.Count > 0;
        }

        /// <summary>
        /// The path is relative to a list's Folder and must match exactly, ignoring case, so
        /// ignoring "bin" does not ignore "sub\bin".
        /// </summary>
        public void AddIgnoredFolder(string RelativePath)
        {
            _IgnoredFolders.Add(RelativePath);
        }
        
        /// <summary>
        /// Only the relative path decides. An ignored folder is never enumerated, so its subfolders
        /// are skipped too, since they are only discovered while their parent is listed.
        /// </summary>
        private bool IgnoreFolder(string FullPath, string RelativePath)
        {
            return _IgnoredFolders.Contains(RelativePath);
        }

        /// <summary>
        /// Must be the file's path relative to the list folder, e.g. "sub\a.txt", in the same form
        /// ReadFiles builds.
        /// </summary>
        public void AddIgnoredFile(string RelativePath)
        {
            _IgnoredFiles.Add(RelativePath);
        }

        private bool IgnoreFile(string FullPath, string RelativePath)
        {
            return _IgnoredFiles.Contains(RelativePath);
        }


        /// <summary>
        /// The sort uses the same case-insensitive String.Compare as ChangeList.Compare, so both
        /// agree on which paths are equal and which comes first.
        /// </summary>
        public void ReadFilesAndSort(FileList list)
        {
            // if a file is in a subdir, the subdir won't get enumerated until the end, changing the auto generated ordering
            ReadFiles(list);

            // sort the list into correct order
            list.Sort((x, y) =>
            {
                // e.g. "Bob" vs "cat"
                return String.Compare(x.FilePath, y.FilePath, true);
            });
        }

        /// <summary>
        /// Both sets apply to every list read through this instance, so an ignored path is skipped
        /// in base, mine and theirs alike.
        /// </summary>
        private HashSet<string> _IgnoredFolders = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        private HashSet<string> _IgnoredFiles = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// FolderList works as a queue that grows while the loop runs, starting with the root. The
        /// method always returns true, because missing folders are skipped rather than reported.
        /// </summary>
        protected virtual bool ReadFiles(FileList list)
        {
            // Populate the file nodes for this folder
            // Any subfolders enumerated are added to a sorted list to be processed after
            // This is done purely for aesthetic reasons - the files listed in the view, will
            // then only progress into alphabetical depth AFTER finishing the 
            // complete list of folders and subfolders
            // Not doing it this way gives a more random pattern of 
            // completely focused depth enumeration instead
            List<string> FolderList = new List<string>();
            // The empty relative path makes Path.Combine return list.Folder itself on the first
            // pass.
            FolderList.Add("");

            // Count is re-read on every pass, so folders appended during enumeration are processed
            // later in this same loop.
            for (int iFolders = 0; iFolders < FolderList.Count; ++iFolders)
            {
                string FullPath = Path.Combine(list.Folder, FolderList[iFolders]);

                if (System.IO.Directory.Exists(FullPath))
                {
                    if (IgnoreFolder(FullPath, FolderList[iFolders]))
                    {
                        continue;
                    }

                    // files and folders
                    foreach (var f in System.IO.Directory.EnumerateFileSystemEntries(FullPath))
                    {
                        // Strips the root prefix and any leading separator, e.g. Folder "C:\x" and
                        // entry "C:\x\sub\a.txt" give "sub\a.txt". All lists, changes and actions
                        // are keyed on this relative path.
                        string relative_path = f.Substring(list.Folder.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                        // is it a folder or a file?
                        if (System.IO.File.Exists(f))
                        {
                            if (IgnoreFile(f, relative_path))
                            {
                                continue;
                            }

                            File File = new File();

                            File.FilePath = relative_path;

                            list.Add(File);
                        }
                        else if (Directory.Exists(f))
                        {
                            // Folders are only queued here and visited later, which produces the
                            // ordering described above.
                            FolderList.Add(relative_path);
                        }
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Only changes on theirs' side produce actions: paths changed only in mine are left alone,
        /// and paths removed in theirs never get an action.
        /// </summary>
        public virtual void CreateActions()
        {
            // Compare the filter list to the theirs list
            for (int iChange = 0; iChange < ChangesTheirs.Count; ++iChange)
            {
                FileChange ChangeTheirs = ChangesTheirs[iChange];

                FileChange ChangeMine;

                if (ChangeTheirs.ChangeType != FileChange.TypeEnum.Removed)
                {
                    ChangesMine.Lookup(ChangeTheirs.FilePath, out ChangeMine);

                    // Example: theirs changed "a.txt" and mine did not touch it, so ChangeMine is
                    // null and the file exists in mine, giving Replacing. If mine had removed it,
                    // the file is absent and the action becomes Adding.
                    if (ChangeMine == null || FileChange.TypeEnum.Removed == ChangeMine.ChangeType)
                    {
                        string FilePath = Path.Combine(_Mine.Folder, ChangeTheirs.FilePath);
                        //if the file exists in our filter file then we are replacing it, otherwise it is an addition
                        Actions.Add(ChangeTheirs.FilePath, System.IO.File.Exists(FilePath) ? ActionEnum.Replacing : ActionEnum.Adding);
                    }
                    else
                    {
                        // Both sides added or changed this path, so neither copy can simply
                        // overwrite the other.
                        Actions.Add(ChangeTheirs.FilePath, ActionEnum.Merging);
                    }
                }
            }
        }

       
        public interface IAction
        {
            ActionEnum ActionType { get; set; }
            string FilePath { get; set; }
        }
        /// <summary>
        /// Tells which of the three sources failed to open; Open checks them in the order base,
        /// mine, theirs.
        /// </summary>
        public enum OpenError
        {
            OK,             //0
            InvalidBase,    //1
            InvalidMine,    //2
            InvalidTheirs,  //3
            // name SolutionBuilder uses
            NO_ERROR = OK,
        }

        /// <summary>
        /// A list of relative file paths under Folder. Source, set by the caller, may be a folder
        /// used in place or a zip file, which is extracted to a temporary root whose solution
        /// subfolder becomes Folder.
        /// </summary>
        public class FileList : List<File>
        {
            /// <summary>
            /// Set only for extracted zips, so DeleteContents never removes a folder the caller
            /// supplied.
            /// </summary>
            private bool _AutoDelete = false;

            public string Source { get; set; }

            public string Folder
            {
                get
                {
                    return _Folder;
                }
            }

            /// <summary>
            /// Empty when Source is a folder; otherwise the extraction root, which contains Folder.
            /// </summary>
            public string RootFolder
            {
                get
                {
                    return _RootFolder;
                }
            }

            private string _Folder = "";
            private string _RootFolder = "";

            private const uint ESF_CHECKPASSWORD = 0x00000001;

            /// <summary>
            /// The native routine writes the extraction path into sb as an ANSI string, with Len
            /// giving the buffer capacity, and returns whether extraction succeeded.
            /// </summary>
            [DllImport("schedulesupp.dll", EntryPoint = "ExtractSolution", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.Bool)]
            private static extern bool ExtractSolution(
                string ZipFilePath,
                [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb,
                int Len,
                uint dwFlags);

            /// <summary>
            /// Deletes the extraction root rather than just Folder so the whole temporary tree
            /// goes. Any delete error is swallowed, and the list is still cleared and both paths
            /// reset.
            /// </summary>
            public void DeleteContents()
            {
                // delete the extracted files if auto delete was set
                try
                {
                    string path = (String.IsNullOrEmpty(_RootFolder) ? _Folder : _RootFolder);
                    if (_AutoDelete && !String.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.Delete(path, true);
                    }
                }
                catch (Exception)
                {

                }

                Clear();

                _Folder = "";
                _RootFolder = "";
            }

            /// <summary>
            /// Discards previous contents first. Returns true when Source is a folder, or when a
            /// zip extracts and a solution subfolder is found; a Source that does not exist returns
            /// false.
            /// </summary>
            public bool Open()
            {
                DeleteContents();

                string path = Source;

                if (Directory.Exists(path))
                {
                    // Source is a folder
                    _AutoDelete = false;
                    _Folder = path;
                }
                else
                {
                    // Source is a file, therefore zip
                    if (System.IO.File.Exists(path))
                    {
                        // Set before extraction so a later DeleteContents still removes the root
                        // when extraction succeeds but no solution subfolder is found.
                        _AutoDelete = true;

                        //extract to a temp folder
                        const int buffer_width = 1024;
                        // The capacity of 1024 characters is passed as Len so the native side
                        // knows the buffer size.
                        var sb = new StringBuilder(buffer_width);

                        // Set flags
                        uint uiFlags = 0; //(no options)

                        // The ESF_CHECKPASSWORD flag is passed only when Solution.IsBRIRIBEX is
                        // true; otherwise the flags stay zero.
                        if (Solution.IsBRIRIBEX)
                        {
                            uiFlags = ESF_CHECKPASSWORD;
                        }

                        // Open the zip file and extract contents
                        bool bRes = ExtractSolution(path, sb, sb.Capacity, uiFlags);
                        if (bRes == false)
                        {
                            return false;
                        }

                        //successfully extracted to root folder
                        _RootFolder = sb.ToString();

                        //now find the solution subfolder
                        if (Solution.IsBRIRIBEX)
                        {
                            // With IsBRIRIBEX the subfolder name is fixed, and whether it exists
                            // is checked by the return below.
                            _Folder = Path.Combine(_RootFolder, "Solution.Battery");

                        }
                        else
                        {
                            // use the first subfolder whose name starts with "Solution."
                            _Folder = "";
                            // Directory enumeration order is not defined, so when several
                            // subfolders start with "Solution." the one chosen depends on the file
                            // system.
                            foreach (string subdir in Directory.EnumerateDirectories(RootFolder))
                            {
                                if (Path.GetFileName(subdir).StartsWith("Solution.", StringComparison.OrdinalIgnoreCase))
                                {
                                    _Folder = subdir;
                                    break;
                                }
                            }
                        }

                        return !String.IsNullOrEmpty(_Folder) && Directory.Exists(_Folder);
                    }

                    return false;
                }

                return true;
            }

            /// <summary>
            /// Joins the relative path onto Folder, giving the absolute path that FileChanged
            /// reads.
            /// </summary>
            public string GetFilePath(string RelativeFilePath)
            {
                return Path.Combine(_Folder, RelativeFilePath);
            }
        }

        /// <summary>
        /// Holds only the path relative to the owning FileList's Folder.
        /// </summary>
        public class File
        {
            public string FilePath;
        }

        /// <summary>
        /// Keeps changes in the order they were found, plus a case-insensitive map from path to
        /// change that backs Lookup.
        /// </summary>
        public class ChangeList : List<FileChange>
        {
            private Dictionary<string, FileChange> _map = new Dictionary<string, FileChange>(System.StringComparer.InvariantCultureIgnoreCase);

            /// <summary>
            /// When the path is already mapped with a different change type, the new change is
            /// dropped and the first recorded type is kept.
            /// </summary>
            private void Add(string FilePath, FileChange.TypeEnum ChangeType)
            {
                FileChange value = null;

                if (_map.TryGetValue(FilePath, out value))
                {
                    if (value.ChangeType != ChangeType)
                        return;
                }

                FileChange change = new FileChange();
                change.FilePath = FilePath;
                change.ChangeType = ChangeType;
                this.Add(change);
                _map.Add(FilePath, change);
            }

            /// <summary>
            /// On a miss, value is null, which CreateActions treats as no change on that side.
            /// </summary>
            public bool Lookup(string FilePath, out FileChange value)
            {
                return _map.TryGetValue(FilePath, out value);
            }

            /// <summary>
            /// A single merge walk over two lists sorted by case-insensitive path. Each step
            /// advances the list holding the smaller path, or both lists on a match. Example: base
            /// [a, b] and other [b, c]: a sorts first, so a is Removed; b matches, so its bytes are
            /// compared; base is then exhausted, so c is Added.
            /// </summary>
            public void Compare(FileList l1, FileList l2)
            {
                int iFile1 = 0;
                int iFile2 = 0;

                Clear();
                _map.Clear();

                while (iFile1 < l1.Count || iFile2 < l2.Count)
                {
                    File file1 = (iFile1 < l1.Count) ? l1[iFile1] : null;
                    File file2 = (iFile2 < l2.Count) ? l2[iFile2] : null;

                    int iOrder;
                    // Once one list is exhausted, every remaining entry of the other is emitted,
                    // so the loop ends only when both indexes reach their counts.
                    if (l1 == null || file1 == null)
                    {
                        iOrder = 1;
                    }
                    else if (l2 == null || file2 == null)
                    {
                        iOrder = -1;
                    }
                    else
                    {
                        iOrder = String.Compare(file1.FilePath, file2.FilePath, true);
                    }

                    if (iOrder < 0)
                    {
                        Add(file1.FilePath, FileChange.TypeEnum.Removed);
                        ++iFile1;
                    }
                    else if (iOrder > 0)
                    {
                        Add(file2.FilePath, FileChange.TypeEnum.Added);
                        ++iFile2;
                    }
                    else
                    {
                        // Same path on both sides: a change is recorded only when the contents
                        // differ, so identical files produce no entry.
                        if (FileChanged(l1.GetFilePath(file1.FilePath), l2.GetFilePath(file2.FilePath)))
                        {
                            Add(file1.FilePath, FileChange.TypeEnum.Changed);
                        }
                        ++iFile1;
                        ++iFile2;
                    }
                }
            }

            /// <summary>
            /// Lengths are checked first, so files of different sizes are reported without being
            /// read. Equal sizes fall back to a full byte comparison, which loads both files into
            /// memory.
            /// </summary>
            private bool FileChanged(string FilePath1, string FilePath2)
            {
                FileInfo f1Info = new FileInfo(FilePath1);
                FileInfo f2Info = new FileInfo(FilePath2);

                if (f1Info.Length != f2Info.Length)
                {
                    return true;
                }
                byte[] file1 = System.IO.File.ReadAllBytes(FilePath1);
                byte[] file2 = System.IO.File.ReadAllBytes(FilePath2);

                return !file1.SequenceEqual(file2);
            }
        }

        public class FileChange
        {
            public enum TypeEnum
            {
                Added,
                Removed,
                Changed,
            }

            public TypeEnum ChangeType { get; set; }

            public string FilePath { get; set; }

            /// <summary>
            /// Produces text such as "sub\a.txt Changed".
            /// </summary>
            public override string ToString()
            {
                return FilePath + " " + Enum.GetName(ChangeType.GetType(), ChangeType);
            }
        }

        /// <summary>
        /// The base CreateActions never produces Ignoring; Upgrade only logs it and leaves the
        /// files untouched.
        /// </summary>
        public enum ActionEnum
        {
            Merging,
            Adding,
            Replacing,
            Ignoring,
            // names the simple upgrade uses: a file changed on both sides, which it copies from theirs
            Unknown = Merging,
            Copy = Replacing
        }

        public class Action : IAction
        {
            public ActionEnum ActionType { get; set; }

            public string FilePath { get; set; }

            public override string ToString()
            {
                return Enum.GetName(typeof(ActionEnum), ActionType) + " " + FilePath;
            }
        }

        public class ActionList : List<Action>
        {
            /// <summary>
            /// Appends in call order, which is the order Upgrade performs the actions. Repeated
            /// paths are not checked.
            /// </summary>
            public void Add(string FilePath, ActionEnum ActionType)
            {
                Action action = new Action();
                action.FilePath = FilePath;
                action.ActionType = ActionType;
                this.Add(action);
            }
        }

        /// <summary>
        /// Public so callers can set each list's Source before Open and read the folders
        /// afterwards.
        /// </summary>
        public FileList _Base = new FileList();
        public FileList _Mine = new FileList();
        public FileList _Theirs = new FileList();

        public ChangeList ChangesMine = new ChangeList();
        public ChangeList ChangesTheirs = new ChangeList();

        public ActionList Actions = new ActionList();

        /// <summary>
        /// Filled by Log during Upgrade and cleared by Open.
        /// </summary>
        public List<string> Messages = new List<string>();

        /// <summary>
        /// Keeps going after failures so every action is attempted. Returns false if any copy or
        /// merge failed, and appends one line per action to Messages.
        /// </summary>
        public virtual bool Upgrade()
        {
            bool errors = false;

            for (int iAction = 0; iAction < Actions.Count; ++iAction)
            {
                // Perform actions
                Action action = Actions[iAction];

                string TheirsFilePath = Path.Combine(_Theirs.Folder, action.FilePath);
                string MineFilePath = Path.Combine(_Mine.Folder, action.FilePath);

                if (ActionEnum.Ignoring == action.ActionType)
                {
                    Log(string.Format(@"'{0}' has newer version in solution zip, ignoring it because it has also been modified in the current solution", action.FilePath));
                }
                else if (action.ActionType == ActionEnum.Adding || action.ActionType == ActionEnum.Replacing)
                {
                    try
                    {
                        // Missing parent folders are created in mine first, because an added file
                        // may live in a subfolder mine lacks. The copy overwrites any existing
                        // file.
                        Directory.CreateDirectory(Path.GetDirectoryName(MineFilePath));
                        System.IO.File.Copy(TheirsFilePath, MineFilePath, true);
                    }
                    catch (Exception)
                    {
                        errors = true;

                        if (ActionEnum.Adding == action.ActionType)
                        {
                            Log(string.Format("ERROR: '{0}' not added", action.FilePath));
                        }
                        else
                        {
                            Log(string.Format("ERROR: '{0}' not replaced", action.FilePath));
                        }

                        // Skips the success message for this action.
                        continue;
                    }

                    if (ActionEnum.Adding == action.ActionType)
                    {
                        Log(String.Format("'{0}' added", action.FilePath));
                    }
                    else
                    {
                        Log(String.Format("'{0}' replaced", action.FilePath));
                    }
                }
                else
                {
                    // Arguments go in the order theirs, mine, base, and the result decides between
                    // the updated and error messages.
                    if (MergeFiles(TheirsFilePath, MineFilePath, Path.Combine(_Base.Folder, action.FilePath)))
                    {
                        Log(String.Format("'{0}' updated", action.FilePath));
                    }
                    else
                    {
                        Log(String.Format("ERROR: '{0}' not updated", action.FilePath));

                        errors = true;
                    }
                }
            }

            return !errors;
        }
        /// <summary>
        /// This default fails every merge, so Merging actions only succeed when a subclass
        /// overrides it.
        /// </summary>
        public virtual bool MergeFiles(string TheirPath, string MinePath, string BasePath)
        {
            return false;
        }

        protected void Log(string Message)
        {
            Messages.Add(Message);
        }
    }
}

/*
 * Base for solution items that each live in one file. The relative path is split into parent
 * directory, subdirectory and name, and changing SubDir or Name builds the path again from those
 * parts. FilePath resolves that path against the solution folder or the external folder.
 * Serialization goes through a temporary file: GetObjectData saves the item and stores the bytes
 * with the relative path, and the deserializing constructor writes them back and calls Load.
 * FieldSolutionFile adds a lazily loaded list of string fields that is dropped when IsLoaded is
 * set to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace SolutionData
{
    public abstract class SolutionFile : SolutionItem, ISerializable
    {
        protected string _RelativeFilePath;
        protected string _ParentDir;
        protected string _SubDir;
        protected string _Name;

        public abstract bool IsLoaded { get; set;}
        public abstract bool Save(string FilePath);
        public abstract bool Load(string FilePath);

        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool IsItemUsedByLockedFile(string SubDirAndFileName);

        public SolutionFile()
        {
            IsExternal = false;
        }

        /// <summary>
        /// Reads the same two keys GetObjectData writes. RelativeFilePath is set first so Load can
        /// rely on the derived directory and name. A failed Load raises InvalidCastException, and
        /// the temp file is deleted in every case.
        /// </summary>
        public SolutionFile(SerializationInfo info, StreamingContext context)
        {
            String TempFileName = Path.GetTempFileName();
            try
            {
                byte[] Bytes = (byte[])info.GetValue("Bytes", typeof(byte[]));
                RelativeFilePath = info.GetString("RelativeFilePath");

                LoadFromBytes(Bytes);

                File.WriteAllBytes(TempFileName, Bytes);
                if (!Load(TempFileName))
                    throw new InvalidCastException();

            }
            finally
            {
                File.Delete(TempFileName);
            }
        }

        /// <summary>
        /// Exceptions from writing or loading are swallowed and give false. When bytes is empty,
        /// the temp file from GetTempFileName stays empty and Load still runs on it.
        /// </summary>
        public bool LoadFromBytes(byte[] bytes)
        {

            String TempFileName = Path.GetTempFileName();
            bool Result = false;
            try
            {
                if (bytes.Length > 0)
                    File.WriteAllBytes(TempFileName, bytes);

                if (Load(TempFileName))
                    Result = true;
            }
            catch (Exception)
            { }

            try
            {
                //Always make sure we delete the temp file, no matter what happened above.
                if (File.Exists(TempFileName))
                    File.Delete(TempFileName);
            }
            catch (Exception)
            { }

            return Result;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            byte[] Bytes = GetBytes();
            info.AddValue("Bytes", Bytes);
            info.AddValue("RelativeFilePath", RelativeFilePath);
        }

        /// <summary>
        /// Saves to a temp file and reads it back, so the bytes are exactly what Save writes; a
        /// failed Save throws FileNotFoundException.
        /// </summary>
        public byte[] GetBytes()
        {
            String TempFileName = Path.GetTempFileName();

            if (!Save(TempFileName))
                throw new FileNotFoundException();

            byte[] Bytes = File.ReadAllBytes(TempFileName);
            File.Delete(TempFileName);

            return Bytes;
        }

        public bool IsExternal {get; set;}

        public bool IsRelativeFullPath { get; set; }

        /// <summary>
        /// IsRelativeFullPath makes the stored path be used unchanged; otherwise it is joined to
        /// the external folder or the solution directory.
        /// </summary>
        public string FilePath
        {
            get
            {
                if (IsRelativeFullPath)
                {
                    return _RelativeFilePath;
                }
                else {
                    if (IsExternal)
                        return Path.Combine(Solution.ExternalFolder, _RelativeFilePath);
                    return Path.Combine(Solution.Dir, _RelativeFilePath);
                }
            }
        }

        public virtual string RelativeFilePath
        {
            get { return _RelativeFilePath; }
            // Example: "A\B\C\D.x" gives parent "A", subdirectory "B\C" and name "D"; "A\D.x"
            // gives subdirectory ""; a bare "D.x" leaves the name empty after splitting, so the
            // whole value is used and becomes "D".
            set
            {
                _RelativeFilePath = value;

                String Temp;
                SplitPath(_RelativeFilePath, out _ParentDir, out Temp);
                SplitPathReverse(Temp, out _SubDir, out _Name);
                if (_Name == "")
                    _Name = value;

                _Name = Path.GetFileNameWithoutExtension(_Name);
            }
        }

        public override string SubDir
        {
            get { return _SubDir; }
            // Builds parent, new subdirectory, name and old extension, then goes through the
            // RelativeFilePath setter so every part is derived again; with parent "A", name "D"
            // and ".x", value "E" gives "A\E\D.x".
            set
            {
                String Ext = Path.GetExtension(_RelativeFilePath);
                String newRelativeFilePath = Path.Combine(_ParentDir, value);
                newRelativeFilePath = Path.Combine(newRelativeFilePath, _Name);
                newRelativeFilePath += Ext;
                RelativeFilePath = newRelativeFilePath;
            }
        }

        public override string Name
        {
            get { return _Name; }
            // Writes _RelativeFilePath directly, not through its setter, so the parent and
            // subdirectory stay as they were; only the file name changes, and the item is marked
            // dirty.
            set
            {
                _Name = value;
                String Ext = Path.GetExtension(_RelativeFilePath);

                _RelativeFilePath = Path.Combine(_ParentDir, _SubDir, _Name + Ext);

                IsDirty = true;
            }
        }

        /// <summary>
        /// Splits at the first separator of either kind; with no separator, all of path goes to
        /// First and Second is "".
        /// </summary>
        public static void SplitPath(string path, out string First, out String Second)
        {
            int i;
            for (i = 0; i < path.Length; i++)
            {
                if ((Path.DirectorySeparatorChar == path[i]) || (Path.AltDirectorySeparatorChar == path[i]))
                    break;
            }
            if (i >= path.Length)
            {
                First = path;
                Second = "";
                return;
            }

            First = path.Substring(0, i);
            Second = path.Substring(i + 1);
        }

        /// <summary>
        /// Splits at the last separator; with no separator, First is "" and all of path goes to
        /// Second.
        /// </summary>
        public static void SplitPathReverse(string path, out string First, out String Second)
        {
            int i;
            for (i = path.Length - 1; i >= 0; i--)
            {
                if ((Path.DirectorySeparatorChar == path[i]) || (Path.AltDirectorySeparatorChar == path[i]))
                    break;
            }
            if (i < 0)
            {
                First = "";
                Second = path;
                return;
            }

            First = path.Substring(0, i);
            Second = path.Substring(i + 1);
        }

        /// <summary>
        /// Keeps the last two path parts. Example with sub dir "Sol": "X\Sol\Steps\A.eos" gives
        /// "Steps\A.eos", but "X\Sol\A.eos" gives just "A.eos" because the folder matches
        /// case-insensitively.
        /// </summary>
        static string GetLockID(string FilePath, string sSolutionSubDirName)
        {
            if (String.IsNullOrEmpty(FilePath))
                return String.Empty;

            String Temp1, Temp2, FirstItem, SecondItem;
            SplitPathReverse(FilePath, out Temp1, out SecondItem);
            SplitPathReverse(Temp1, out Temp2, out FirstItem);

            if (!FirstItem.Equals(sSolutionSubDirName, StringComparison.OrdinalIgnoreCase))
                return Path.Combine(FirstItem, SecondItem);

            return SecondItem;
        }

        /// <summary>
        /// The cheap process check runs first; when no process has that name, the native function
        /// is never called.
        /// </summary>
        protected static bool IsLocked(string FilePath, string sSolutionSubDirName)
        {
            // First check if any RS3 editors are running, for efficiency...
            if (System.Diagnostics.Process.GetProcessesByName("rdbserv").Length == 0)
                return false;

            string SubDirAndFileName = GetLockID(FilePath, sSolutionSubDirName);
            if (String.IsNullOrEmpty(SubDirAndFileName))
                return false;

            // Then ask the native code for a real answer
            return IsItemUsedByLockedFile(SubDirAndFileName);
        }

        /*******************************************************************
        * SolutionItem methods
        ********************************************************************/
        public override ReloadResult Reload()
        {
            // Clears the loaded flag and the undo history before Load(null), so Load reads
            // FilePath again instead of returning early.
            if (!File.Exists(FilePath))
                return ReloadResult.NoFile;

            IsLoaded = false;
            UndoManager?.Clear();
            Load(null);
            return ReloadResult.OK;
        }

        // The reason we don't use the typical lazy instantiation pattern, is because
        // we want to set the undo/redo parent to the same as the item/collection.
        private Console.Shared.UndoManager _UndoManager;
        public override Console.Shared.UndoManager UndoManager
        {
            // Made on first access; if the item joins a collection later, the parent is filled in
            // on the next access.
            get
            {
                if (_UndoManager == null)
                {
                    _UndoManager = new Console.Shared.UndoManager();
                    _UndoManager.Parent = (Collection?.UndoManager);
                }
                else if ((Collection != null) && (_UndoManager.Parent == null))
                    _UndoManager.Parent = (Collection?.UndoManager);

                return _UndoManager;
            }
        }
        public virtual bool PrepareForExport(ExportParams Params)
        {
            return false;
        }

        /// <summary>
        /// Every line but the last gets '\n' when OnlyLineFeed is set, else the writer's own
        /// newline. The last line's terminator is optional: {"a","b"} with both flags set writes
        /// "a\nb". An empty array leaves a truncated empty file.
        /// </summary>
        public static void WriteAllLines(string path, string[] lines, bool OnlyLineFeed = false, bool WithoutLastLineFeed = false)
        {
            if ((path == null) && (lines == null))
                return;

            using (FileStream fs = File.Open(path, FileMode.Create))
            using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
            {
                if (lines.Length > 0)
                {
                    for (int i = 0; i < lines.Length - 1; i++)
                    {
                        if (OnlyLineFeed)
                        {
                            sw.Write(lines[i]);
                            sw.Write('\n');
                        }
                        else
                            sw.WriteLine(lines[i]);
                    }

                    sw.Write(lines[lines.Length - 1]);
                    if (!WithoutLastLineFeed)
                    {
                        if (OnlyLineFeed)
                            sw.Write('\n');
                        else
                            sw.WriteLine();
                    }
                }
            }
        }

        public override bool IsDirty
        {
            // A file missing on disk counts as dirty even when the base flag is clear, so items
            // that were never saved still need saving.
            get
            {
                bool Result = base.IsDirty;
                if (!Result)
                {
                    if (!File.Exists(FilePath))
                        Result = true;
                }

                return Result;
            }
            set
            {
                base.IsDirty = value;
            }
        }

    }

    /// <summary>
    /// Holds its content as an indexed list of strings that is null until loaded, so IsLoaded is
    /// simply whether that list exists.
    /// </summary>
    public abstract class FieldSolutionFile : SolutionFile, INotifyPropertyChanged
    {
        protected List<String> _Fields;

        public FieldSolutionFile()
        { }

        public FieldSolutionFile(SerializationInfo info, StreamingContext context) :
            base(info, context)
        { }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Loads on demand; an index outside the list gives "" instead of an exception.
        /// </summary>
        protected string GetField(int Index)
        {
            if (!IsLoaded)
                Load(null);

            if ((Index < 0) || (Index >= _Fields.Count))
                return "";

            return _Fields[Index];
        }

        /// <summary>
        /// Pads with empty strings up to Index: with two fields, SetField(3, x) adds two "" and
        /// then sets index 3.
        /// </summary>
        protected void SetField(int Index, string value)
        {
            if (_Fields == null)
                _Fields = new List<string>();

            while (_Fields.Count < (Index + 1))
                _Fields.Add("");

            _Fields[Index] = value;
        }

        public override bool IsLoaded
        {
            get
            {
                return (_Fields != null);
            }
            // Only false has an effect: it drops the fields, so the next GetField loads them from
            // the file again.
            set
            {
                if (value == true)
                    return; // ignore
                if (!IsLoaded)
                    return;

                _Fields = null;
            }
        }
    }
}

/*
 * Maintains the collection of DBFile items matched by "*.fil" and keeps two INI settings in step
 * with it: the DBPreload list and the DefaultDataBaseFile name. On first load, each file gets its
 * IsDBPreload and DefaultDatabaseFile flags from those settings, and a BeforeRemove handler is
 * attached. Save records whether any file has limit changes before calling base.Save. While
 * base.Save runs, it collects the paths of deleted files through FileDeleted. After a successful
 * save it writes the flags back to the INI and calls the native CheckChannelMaximums. If limit
 * changes were found, it then saves Solution.Limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Console.Shared;
using System.IO;
using System.Runtime.InteropServices;

namespace SolutionData
{
    public class DBFileCollection : SolutionFileCollection<DBFile>
    {
        /// <summary>
        /// Non-null only while Save runs base.Save, so FileDeleted records paths only during a
        /// save; at any other time deletions are not tracked.
        /// </summary>
        HashSet<string> _Deleted;
        bool _ForceSaveLimits;


        /// <summary>
        /// Native entry point. Save calls it with every offset left at its default of 0 and ignores
        /// the bool it returns.
        /// </summary>
        [DllImport("torsanor.dll", EntryPoint = "CheckChannelMaximums", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CheckChannelMaximums(int nLimitsActiveOffset = 0, int nStatisticsActiveOffset = 0, int nDQActiveOffset = 0, int n1KhzOffset = 0,
                                                        int nRealIOChannelsOffset = 0, int nVSChannelOffset = 0, int nTotalArraysOffset = 0, int nDataSourcingOffset = 0);


        public DBFileCollection()
            : base("DB", "*.fil", "NewChannelDefinition", false, true, false, false, false, -1, false, int.MaxValue)
        {
        }

        /// <summary>
        /// If no DBFile matches strDBFile, this does nothing and the collection is not marked
        /// dirty.
        /// </summary>
        public void SetChannelDBFileField(string strDBFile, string strChanName, string strFieldName, string strValue)
        {
            DBFile rDBFile = FindItem(strDBFile, FindItemReason.Find) as DBFile;

            if (rDBFile == null) return;

            rDBFile.ModifyChan(strChanName, strFieldName, strValue);

            IsDirty = true;
        }



        protected override void Load()
        {
            // Captured before base.Load, so the preload and default flags are applied, and the
            // handler subscribed, only on the first load and never twice.
            bool wasAlreadyLoaded = IsLoaded;
            base.Load();
            if (wasAlreadyLoaded)
                return;

            // PathComparer makes the Contains test below use the same path rules as
            // UpdateDBPreload.
            HashSet<string> dbpreload = new HashSet<string>(PathComparer.Default);

            foreach (string filepath in this.DBPreload)
            {
                dbpreload.Add(filepath);
            }

            string Default = Console.Shared.INI.Read("DefaultDataBaseFile", "", "");

            foreach (DBFile dbf in this.List)
            {
                if (dbpreload.Contains(dbf.FilePath))
                    dbf.IsDBPreload = true;

                // With no default configured, no file is flagged; otherwise the file name is
                // compared without its directory and ignoring case.
                if (!String.IsNullOrEmpty(Default))
                {
                    string name = Path.GetFileName(dbf.FilePath);
                    if (String.Compare(name, Default, true) == 0)
                        dbf.DefaultDatabaseFile = true;
                }
            }

            _Items.BeforeRemove += new EventHandler<ListChangedEventArgs>(_Items_BeforeRemove);

        }

        /// <summary>
        /// Collects the undo items that UpdateLimitGroups(false, ...) produces for the file being
        /// removed, registers each one with UndoManager, and applies it at once through
        /// UndoRedo(false).
        /// </summary>
        private void _Items_BeforeRemove(object sender, ListChangedEventArgs e)
        {
            List<IUndoItem> undos = new List<IUndoItem>();
            ((DBFile)_Items[e.NewIndex]).UpdateLimitGroups(false, undos);
            foreach (IUndoItem undo in undos)
            {
                UndoManager.Add(undo);
                undo.UndoRedo(false);
            }

        }

        protected override void FileDeleted(string FilePath)
        {
            base.FileDeleted(FilePath);

            if (_Deleted != null)
                _Deleted.Add(FilePath);
        }

        /// <summary>
        /// True only while Save is running; it is set from HasLimitChanges before base.Save and
        /// reset after the limits are saved.
        /// </summary>
        public bool ForceSaveLimits { get { return _ForceSaveLimits; } }

        

        public override bool Save()
        {
            // Evaluated before base.Save, so the value reflects the state of the files before they
            // are written.
            _ForceSaveLimits = HasLimitChanges();

            _Deleted = new HashSet<string>(PathComparer.Default);

            bool saved = base.Save();

            if (saved)
            {
                UpdateDBPreload(_Deleted);
                UpdateDefaultDatabaseFile();
                CheckChannelMaximums();

            }

            // Limits are saved whenever limit changes were found, even if base.Save returned
            // false.
            _Deleted = null;

            if (_ForceSaveLimits)
            {
                Console.Shared.RDB.RDBResetCreateDBErrorNotified();
                Solution.Limits.Save();
                _ForceSaveLimits = false;
            }

            return saved;
        }

        private string[] DBPreload
        {
            // Doubled backslashes are collapsed and the text is split on ">>", dropping empty
            // entries: "C:\\a.fil>>C:\\b.fil>>" gives ["C:\a.fil", "C:\b.fil"].
            get { return Console.Shared.INI.Read("DBPreload", "", "").Replace("\\\\","\\").Split(new string[] { ">>" }, StringSplitOptions.RemoveEmptyEntries); }
        }

        private void UpdateDefaultDatabaseFile()
        {
            string Default = Console.Shared.INI.Read("DefaultDataBaseFile", "", "");

            // If the INI holds no default, nothing is written, even when a file is flagged as the
            // default.
            if (string.IsNullOrEmpty(Default))
                return;

            DBFile matching = null;
            DBFile foundDefault = null;

            foreach (DBFile dbf in List)
            {
                string name = Path.GetFileName(dbf.FilePath);
                if (String.Compare(name, Default, true) == 0)
                    matching = dbf;

                if (dbf.DefaultDatabaseFile)
                    foundDefault = dbf;
            }


            // If no file is flagged and none has the INI name, the INI entry is cleared. If a
            // flagged file differs from the name match, the INI takes the flagged file's name. If
            // only the name match exists, it gets the flag. If both are the same file, nothing
            // changes. When several files qualify, the last one in List wins.
            if (matching == null && foundDefault == null)
            {
                Console.Shared.INI.Write("", "DefaultDatabaseFile", "", null);
                return;
            }
            else
            {
                if (foundDefault != null && matching != foundDefault)
                {
                    Console.Shared.INI.Write("", "DefaultDatabaseFile", Path.GetFileName(foundDefault.FilePath), null);
                    return;
                }
                else if (matching != null && foundDefault == null)
                {
                    matching.DefaultDatabaseFile = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds the preload list: flagged files are appended if absent, unflagged or deleted
        /// files are removed. It writes to the INI only if something changed, with each entry
        /// macro-substituted and followed by "&gt;&gt;".
        /// </summary>
        private void UpdateDBPreload(HashSet<string> Deleted)
        {
            bool dirty = false;

            List<string> list = new List<string>(this.DBPreload);

            foreach (DBFile dbf in this.List)
            {
                // FileName search...
                int index = list.FindIndex(x => PathComparer.Compare(x, dbf.FilePath) == 0);
                if (dbf.IsDBPreload)
                {
                    if (index < 0)
                    {
                        dirty = true;
                        list.Add(dbf.FilePath);
                    }
                }
                else if (index >= 0)
                {
                    dirty = true;
                    list.RemoveAt(index);
                }
            }

            foreach (string fp in Deleted)
            {
                // FileName search...
                int index = list.FindIndex(x => PathComparer.Compare(x, fp) == 0);
                if (index >= 0)
                {
                    dirty = true;
                    list.RemoveAt(index);
                }
            }

            if (dirty)
            {
                StringBuilder sb = new StringBuilder(1024);

                for (int i = 0; i < list.Count; i++)
                {
                    sb.Append(Console.Shared.INI.ReplacePathWithMacros(list[i]));
                    sb.Append(">>");
                }

                Console.Shared.INI.FixDBPreloadForWrite(sb);

                Console.Shared.INI.Write("", "DBPreload", sb.ToString(), null);
            }
        }

        /// <summary>
        /// Skip is compared by reference; passing null checks every file. The search stops at the
        /// first match.
        /// </summary>
        public bool HasChannel(string ChannelName, DBFile Skip)
        {
            bool Found = false;

            foreach (DBFile dbf in _Items)
            {
                if (Skip != dbf)
                {
                    if (dbf.HasChannel(ChannelName))
                    {
                        Found = true;
                        break;
                    }
                }
            }

            return Found;
        }
        public bool HasLimitChanges()
        {
            foreach (DBFile rDb in _Items)
            {
                if (rDb.HasLimitChanges())
                {
                    return true;
                }
            }
            return false;
        }
    }
}

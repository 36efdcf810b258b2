/*
 * Keeps an in-memory list of entries, each mapping a channel name to a module and a name. It loads
 * the list from a tab-separated Shift-JIS file, saves it back, and after saving pushes the change
 * to the RDB and the running data engine. Subclasses supply the RDB field, the ini key that lists
 * active files, the message sent to the engine and their own default-name rule. Update edits the
 * list in memory only. Save then rewrites the whole file, refreshes RDB alias fields in some
 * processes, notifies the engine and makes sure the file's base name is in the ini list of active
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace Model
{
    /// <summary>
    /// ファイルアイテム情報を持つクラス親
    /// </summary>
    abstract class BaseManager
    {
        /// <summary>
        /// ファイルアイテム情報を持つクラス
        /// </summary>
        internal class FileItem
        {
            internal string ChannelName { get; set; }
            internal string ModuleName { get; set; }
            internal string Name { get; set; }
            internal string Description { get; set; }
            internal FileItem()
            {
                ChannelName = "";
                ModuleName = "";
                Name = "";
                Description = "";
            }
            internal FileItem(string channelName, string moduleName, string customerName, string description)
            {
                ChannelName = channelName;
                ModuleName = moduleName;
                Name = customerName;
                Description = description;
            }
        }

        internal const char FieldSeparator = '\t';
        internal const int ColumnNum = 2;

        /// <summary>
        /// RDB channel read before and after the engine is notified; a higher value afterwards is
        /// taken as the reload having happened.
        /// </summary>
        protected const string k_akaCounterChName = "voSysAkaChangeCounter";
        protected const string k_proc_AutomationPanel = "AutomationPanel";
        protected const string k_proc_DataEngine = "Data_Engine";
        protected const string k_proc_ADXPRTSComm = "ADXPRTSComm";
        protected const string k_name_Sender = "MappingDialog";
        /// <summary>
        /// Used by subclasses both as the replacement for disallowed characters and as the
        /// separator before a counter suffix.
        /// </summary>
        protected const string k_replaceChar = "@";
        protected const char k_macro_spriter = '+';

        protected List<FileItem> m_fileItems;
        /// <summary>
        /// Set by Load to its result, except when the file is missing: that path returns before the
        /// assignment and leaves Enable unchanged.
        /// </summary>
        protected bool _enable;

        protected abstract string FieldName { get; }
        protected abstract string Entry_ActivateFiles { get; }
        protected abstract string Message_LoadFileMessage { get; }

        /// <summary>
        /// デフォルト名を作成する
        /// </summary>
        internal abstract string CreateDefaultName(SettingInfo settingInfo, Core modelCore, List<string> duplicateCheckList);

        internal bool Enable { get { return _enable; } }

        #region -- フィールド,挙動 --
        protected string m_defaultNameMacroSignal = string.Empty;
        protected string m_defaultNameMacroParam = string.Empty;
        protected string m_filePath = string.Empty;

        protected BaseManager(string filePath)
        {
            m_fileItems = new List<FileItem>();
            m_filePath = filePath;
        }

        /// <summary>
        /// Entries are appended to the existing list and nothing is cleared first. Any exception
        /// makes the result false.
        /// </summary>
        internal bool Load()
        {
            bool ret = true;

            try
            {
                if (!File.Exists(m_filePath))
                {
                    MessageBox.Show(string.Format("{0} file doesn't exist.", m_filePath));
                    return false;
                }

                using (StreamReader sr = new System.IO.StreamReader(m_filePath, FileUtility.k_encording_ShiftJIS))
                {
                    string line = null;
                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] values = line.Split('\t');
                        // Lines without a tab, blank lines included, are skipped. A line with two
                        // fields ends the read with false but keeps the entries already added.
                        // Three fields give an item with an empty description, and fields after
                        // the fourth are ignored.
                        if (values.Length != 1)
                        {
                            if (values.Length < 3)
                            {
                                ret = false;
                                break;
                            }
                            FileItem fileItem = new BaseManager.FileItem()
                            {
                                ChannelName = values[0],
                                ModuleName = values[1],
                                Name = values[2]
                            };
                            // Descriptionは存在しない場合がある
                            if (values.Length > 3)
                            {
                                fileItem.Description = values[3];
                            }
                            Add(fileItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            _enable = ret;
            return ret;
        }

        /// <summary>
        /// Returns false on any exception, and by then the file, the RDB refresh and the ini list
        /// may already be partly done.
        /// </summary>
        internal bool Save()
        {
            bool ret = true;
            // 既存ファイルを上書きする場合は、全件削除でも登録し直す
            bool updated = File.Exists(m_filePath);

            try
            {
                string directoryPath = Path.GetDirectoryName(m_filePath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                using (StreamWriter sw = new StreamWriter(m_filePath, false, FileUtility.k_encording_ShiftJIS))
                {
                    // リストのデータをひとつずつ書き出して行く
                    foreach (FileItem fileItem in m_fileItems)
                    {
                        // Items with an empty channel name are left out of the file.
                        if (!string.IsNullOrEmpty(fileItem.ChannelName))
                        {
                            // Description is always written, so each line has four fields, for
                            // example "ch1\tMOD\tPump\t" for an empty description, and Load reads
                            // that back.
                            string content = fileItem.ChannelName + "\t" + fileItem.ModuleName + "\t" + fileItem.Name + "\t" + fileItem.Description;
                            sw.WriteLine(content);
                            // For a file that did not exist before, the RDB refresh and engine
                            // notice run only when at least one line is written.
                            updated = true;
                        }
                    }
                }

                // ファイルを書き込んだらDLL内でRDB検索できるよう登録し直す
                if (updated)
                {
                    string parentProcName = Process.GetCurrentProcess().ProcessName;
                    // In the AutomationPanel and ADXPRTSComm processes the alias-field refresh is
                    // skipped, but the engine notice below still runs.
                    if (parentProcName != k_proc_AutomationPanel && parentProcName != k_proc_ADXPRTSComm) // エイリアスはDLL用なので、DLLでの読み込みを保証する
                    {
                        ImportedAPI.RDB.RDBUpdateAliasFields();
                    }
                    UpdateRuntimeRDB(parentProcName);
                }

                // iniにてファイルのロードを登録する
                AddFileStartup(m_filePath);
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 名前指定検索
        /// </summary>
        internal FileItem Find(string name, StringComparison strComp)
        {
            // Aliasは空白の時はnullを返す
            FileItem find = null;
            // Returns the first item whose name matches under strComp; a null or empty name never
            // matches.
            if (!string.IsNullOrEmpty(name))
            {
                foreach (var item in m_fileItems)
                {
                    if (item.Name.Equals(name, strComp))
                    {
                        find = item;
                        break;
                    }
                }
            }
            return find;
        }

        /// <summary>
        /// チャネル名指定検索
        /// </summary>
        protected FileItem FindByCh(string channelName)
        {
            // Exact ordinal match on the channel name; if a channel appears twice, the first entry
            // wins.
            FileItem find = null;
            if (!string.IsNullOrEmpty(channelName))
            {
                foreach (var item in m_fileItems)
                {
                    if (item.ChannelName == channelName)
                    {
                        find = item;
                        break;
                    }
                }
            }
            return find;
        }

        /// <summary>
        /// メモリ上のもの置き換えを行う
        /// </summary>
        internal bool Update(string channelName, string name)
        {
            // 処理に影響しない場合はfalseを返す
            bool isUpdate = false;
            // Returns true only when the list changed, which tells the caller a save is needed. An
            // existing entry is removed when the new name is empty or equals the channel, and
            // renamed when the name differs. For a channel without an entry, one is added only
            // when the RDB read succeeds and its current value differs from the name. Example:
            // channel "ch1" with entry "Pump" and name "ch1" removes the entry.
            if (string.IsNullOrEmpty(channelName))
            {
                return false;
            }

            FileItem find = FindByCh(channelName);
            if (find != null)
            {
                // chと同じまたはカスタマ名が空白の場合は削除扱い
                if (channelName == name || string.IsNullOrEmpty(name))
                {
                    Remove(find);
                    isUpdate = true;
                }
                // 名前が違ったら名前を変えて更新
                else if (find.Name != name)
                {
                    find.Name = name;
                    isUpdate = true;
                }
            }
            else if (!string.IsNullOrEmpty(name) && channelName != name)
            {
                // 新規名称の場合もやはりDLLに登録する必要があるため、RDB登録しrdbから値を取得する
                short dtype = -1;
                int handle = -1;
                ImportedAPI.RDB.RDBGetHandle(channelName, FieldName, ref dtype, ref handle);

                string rdbValue;
                // 未登録の名前ならば、その旨を返すことで、すぐにファイルへの書き込みが行われるようにする
                if (ImportedAPI.RDB.RDBRead(handle, out rdbValue) > -1 && rdbValue != name)
                {
                    // New entries have an empty module and description, and these are written as
                    // empty fields on save.
                    Add(new FileItem(channelName, string.Empty, name, string.Empty));
                    isUpdate = true;
                }
            }

            return isUpdate;
        }

        protected void Add(FileItem item)
        {
            m_fileItems.Add(item);
        }

        protected void Remove(FileItem item)
        {
            m_fileItems.Remove(item);
        }

        protected void AddFileStartup(string filePath)
        {
            // The 26201-character buffer bounds how much of the comma-separated list is read from
            // the ini.
            StringBuilder activeFiles = new StringBuilder(26201);
            ImportedAPI.INIReadEx("", Entry_ActivateFiles, "", activeFiles, activeFiles.Capacity, null);

            string value = activeFiles.ToString();
            string[] arr = value.Split(new string[] { "," }, StringSplitOptions.None);

            // The base name without its extension is compared, ignoring case, with each
            // comma-separated entry, and it is appended only when absent. Example: "A,B" plus file
            // "c.txt" gives "A,B,c"; an empty entry gives "c" with no leading comma.
            string baseFileName = Path.GetFileNameWithoutExtension(filePath);
            // 指定したファイル名がなかった場合、カンマ + ファイル名にする
            if (Array.FindIndex(arr, s => s.Equals(baseFileName, StringComparison.OrdinalIgnoreCase)) < 0)
            {
                if (value.Length > 0)
                {
                    value += ",";
                }
                value += baseFileName;
                ImportedAPI.INIWrite("", Entry_ActivateFiles, value, null);
            }
        }

        /// <summary>
        /// Does nothing unless a Data_Engine process exists. The counter is read before the message
        /// is sent, so any later value can be compared with the state before the notice.
        /// </summary>
        protected void UpdateRuntimeRDB(string parentProcName)
        {
            // 起動していなかったら、RDBに反映するものはないので通知しない
            if (Process.GetProcessesByName(k_proc_DataEngine).Length == 0)
            {
                return;
            }

            // エンジン側のカウンタ値を反映させるため、ここもカウンタを覚えておく
            short type = -1;
            int handle = -1;
            double oldCounter = 0;

            ImportedAPI.RDB.RDBGetHandle(k_akaCounterChName, "dEU", ref type, ref handle);
            ImportedAPI.RDB.RDBReadDouble(handle, ref oldCounter);

            // The message is the subclass keyword, a space, and the file name with its extension.
            string message = Message_LoadFileMessage + " " + Path.GetFileName(m_filePath);
            // 書き込んだだけでは登録されないので起動した状態でアリアスならエンジン側に通達する
            ImportedAPI.SendToMailSlot(k_name_Sender, k_proc_DataEngine, message);

            // Only the AutomationPanel process waits; the others return right after sending. The
            // wait polls every 100 ms up to 100 times, about 10 seconds, and ends early once the
            // counter exceeds its earlier value; a timeout is silent.
            if (parentProcName == k_proc_AutomationPanel)
            {
                // 通達後反映されるまで最大10秒待つ
                double newCounter = 0;
                for (int i = 0; i < 100; ++i)
                {
                    Thread.Sleep(100);
                    ImportedAPI.RDB.RDBReadDouble(handle, ref newCounter);
                    if (newCounter > oldCounter)
                    {
                        break;
                    }
                }
            }
        }
    }
    #endregion
}

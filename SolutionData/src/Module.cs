/*
 * Models a solution module as an XML module file in its own folder, plus a companion filelist.xml
 * that lists the module's files and DB files that supply its channel parameters. Load parses the
 * XML once and caches the document, reading properties through ReadWrite; Save writes the shared
 * properties back into that cached document. The file list and the parameter rows load lazily on
 * first access, and parameters are built from the DB\ entries of the file list. List edits mark
 * the list dirty until UpdateFiles rewrites filelist.xml. Adding, removing, copying, exporting,
 * renaming and dialogs run DoModuleMerge.exe or TestMgr.exe from the execute folder and wait for
 * each to exit.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Console.Shared;
using System.Xml;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;

namespace SolutionData
{
    /// <summary>
    /// A find result for a module, pointing back at the module together with the parameter channel
    /// and field where the match was found.
    /// </summary>
    public class ModuleFindItem : FindItem
    {
        /// <summary>
        /// Channel name of the parameter row that matched; empty when the match is in a
        /// module-level field.
        /// </summary>
        public string ChannelName;
        public string FieldName;

        public Module Module { get { return Item as Module; } }

        /// <summary>
        /// Picks the description format from ChannelName: a non-empty channel uses the parameter
        /// format with three values, and an empty one uses the field format with two.
        /// Module.FindHelper passes "" for module fields, so those always take the field format.
        /// </summary>
        public ModuleFindItem(Module Item, string ChannelName, string FieldName, string LineText)
        {
            this.Item = Item;
            this.ChannelName = ChannelName;
            this.FieldName = FieldName;

            Text = LineText;
            if (ChannelName.Length > 0)
            {
                Description = string.Format(Resources.FIND_MODULE_EDITOR_PARAMETER, Item.DisplayName, ChannelName, FieldName);
            }
            else
            {
                Description = string.Format(Resources.FIND_MODULE_EDITOR_FIELD, Item.DisplayName, FieldName);
            }
        }

    }

    /// <summary>
    /// The module's XML document is cached in _Document and acts as the loaded flag. The file list
    /// and parameter rows are cached separately, so the document can be unloaded without losing
    /// them.
    /// </summary>
    public class Module : SolutionFile, INotifyPropertyChanged, IXmlNodeSerialize
    {
        // Cached Xml Doc representation of the .xdmz file
        private XmlDocument _Document;

        // Fields that are serialized from the module XML document
        private string _Class;

        private string _icon;
        private string _description;
        private string _subclass;
        private string _prefix;
        private string _processorder;
        private string _glevel;
        private string _version;
        /// <summary>
        /// Null until first requested; LoadFiles then fills it in place, so the same list instance
        /// survives reloads.
        /// </summary>
        private List<string> _Files;
        /// <summary>
        /// Null until first requested, then built once by LoadParameters from the DB files in the
        /// file list.
        /// </summary>
        private List<ModuleParameterRow> _Parameters;
        /// <summary>
        /// Set by list edits and cleared only when SaveFiles writes filelist.xml.
        /// </summary>
        private bool _FilesDirty = false;
        private string _Source;
        private string _Revision;

        /// <summary>
        /// Class names that keep their own group; the comparer makes "device" match "Device"
        /// without changing the stored casing.
        /// </summary>
        private static HashSet<string> _StandardClasses = new HashSet<string>(new string[] { "Device", "Specimen", "Test", "Utility"}, StringComparer.OrdinalIgnoreCase);

        // INotifyPropertyChanged implementation, 
        // see http://msdn.microsoft.com/en-us/library/system.componentmodel.inotifypropertychanged.aspx 
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills PropName with the calling member's name, but every setter here
        /// passes its name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string PropName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropName));
            }
        }

        /// <summary>
        /// The caller supplies each StringBuilder together with its capacity so the native code can
        /// fill Name, Type, Path and Prefix as ANSI strings.
        /// </summary>
        [DllImport("AutomationPanel.Native.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int SelectNewModule(string SupportDir, string ErrorTitle,
            [MarshalAs(UnmanagedType.LPStr)]StringBuilder Name, int NameLen,
            [MarshalAs(UnmanagedType.LPStr)]StringBuilder Type, int TypeLen,
            [MarshalAs(UnmanagedType.LPStr)]StringBuilder Path, int PathLen,
            [MarshalAs(UnmanagedType.LPStr)]StringBuilder Prefix, int PrefixLen);

        /// <summary>
        /// Used by ChanAssignDlg to bring the launched dialog process in front of this application.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Native checks used only by ValidatePrefix, which treats each as one rejection rule.
        /// </summary>
        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool IsMIDValid(string szMID);

        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool PrefixSubStringOfDeviceID(string szPrefix);

        [DllImport("schedulesupp.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool CheckPrefix(String strPrefix, String strExclude);

        /// <summary>
        /// The same call list reads when Read is true and writes when it is false, so the six
        /// shared elements stay symmetric. Class and prefix are only read here, so Save never
        /// writes them back to the document.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement<string>(Read, node, this, "icon", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "description", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "subclass", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "processorder", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "version", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "glevel", "");

            if (Read)
            {
                // Assigned through the property so ClassGroup is recomputed and change
                // notifications fire.
                this.Class = Xml.ReadChildElement<string>(node, "class", "");
                this.prefix = Xml.ReadChildElement<string>(node, "prefix", "");
            }

        }

        /// <summary>
        /// Case-insensitive test against the four standard class names in _StandardClasses.
        /// </summary>
        public static bool IsStandardClass(string Class)
        {
            return _StandardClasses.Contains(Class);
        }
        /// <summary>
        /// Setting Class also derives ClassGroup. For example, "Specimen" gives the group
        /// "Specimen", while "Hydraulics" gives "Other".
        /// </summary>
        public string Class
        {
            get { return _Class; }
            set 
            {  
                _Class = value;
                if (IsStandardClass(_Class))
                {
                    _ClassGroup = _Class;
                }
                else
                {
                    _ClassGroup = "Other";
                }
                // Only "Class" is raised; no separate notification is sent for ClassGroup.
                NotifyPropertyChanged("Class"); 
            } 
        }

        /// <summary>
        /// Empty until Class is first assigned, which Load does through ReadWrite.
        /// </summary>
        private string _ClassGroup = "";
        public string ClassGroup
        {
            get { return _ClassGroup; }
        }

        public string icon { get { return _icon; } set { _icon = value; NotifyPropertyChanged("icon"); } }
        public string description { get { return _description; } set { _description = value; NotifyPropertyChanged("description"); } }
        public string subclass { get { return _subclass; } set { _subclass = value; NotifyPropertyChanged("subclass"); } }
        public string prefix { get { return _prefix; } set { _prefix = value; NotifyPropertyChanged("prefix"); } }
        public string processorder { get { return _processorder; } set { _processorder = value; NotifyPropertyChanged("processorder"); } }
        public string glevel { get { return _glevel; } set { _glevel = value; NotifyPropertyChanged("glevel"); } }
        public string version { get { return _version; } set { _version = value; NotifyPropertyChanged("version"); } }
        /// <summary>
        /// Reading Files triggers LoadFiles on first access, so it never returns null.
        /// </summary>
        public List<string> Files
        {
            get
            {
                if (_Files == null)
                {
                    LoadFiles();
                }
                return _Files;
            }
        }
        /// <summary>
        /// Lets callers check for a cached list without triggering a load through Files.
        /// </summary>
        public bool IsFilesLoaded
        {
            get { return _Files != null; }
        }
        /// <summary>
        /// Reading Parameters runs LoadParameters once, which in turn may load Files and open the
        /// DB files.
        /// </summary>
        public List<ModuleParameterRow> Parameters
        {
            get
            {
                if (_Parameters == null)
                {
                    LoadParameters();
                }
                return _Parameters;
            }
        }
        public string Source { get { return _Source; } }
        public string Revision { get { return _Revision; } }

        /// <summary>
        /// Keeps ModuleName in step with the path, taking it from the FilePath reported once the
        /// base setter has run.
        /// </summary>
        public override string RelativeFilePath
        {
            get { return base.RelativeFilePath; }
            set
            {
                base.RelativeFilePath = value;
                // ModuleName is the name of the folder holding the module file; for
                // ...\Modules\Pump\pump.xml it is "Pump".
                _ModuleName = Path.GetFileName(Path.GetDirectoryName(FilePath));
            }
        }

        private string _ModuleName;
        public string ModuleName { get { return _ModuleName; } }

        public override string DisplayName
        {
            get { return ModuleName; }
        }

        /// <summary>
        /// Setting false drops the cached document so the next Load reparses the file; setting true
        /// has no effect.
        /// </summary>
        public override bool IsLoaded
        {
            get { return _Document != null; }
            set
            {
                if (!value) _Document = null;
            }
        }

        /// <summary>
        /// Loads the module if it is not currently loaded.
        /// </summary>
        /// <param name="FilePath">The file path to load from.  If null, then uses the default</param>
        /// <returns>True on success</returns>
        public override bool Load(string FilePath)
        {
            // Returns at once if a document is already cached, so a later call with a different
            // path does not reload.
            if (IsLoaded) return true;

            // Use default path if none provided
            if (FilePath == null) FilePath = this.FilePath;

            // Attempt loading the XML document
            XmlDocument doc = new XmlDocument();
            // Any failure is swallowed and reported only through the return value. Properties
            // already read before the failure keep their new values.
            try
            {
                doc.Load(FilePath);
                // Uses the first module element found anywhere in the document as the root for
                // ReadWrite.
                XmlNode module = doc.SelectSingleNode("//module");

                // Read the required values
                ReadWrite(true, module);

                // Read source and revision
                ModuleMgr.ReadModuleInfo(FilePath, out _Source, out _Revision);

                // Cached last, so IsLoaded becomes true only after every read above has succeeded.
                _Document = doc;

            }
            catch (Exception)
            {
            }
            return IsLoaded;
        }

        /// <summary>
        /// Writes into the cached document, so the module must be loaded first; without a document
        /// the save fails inside the try and returns false.
        /// </summary>
        public override bool Save(string FilePath)
        {
            try
            {
                // Only the shared elements handled by ReadWrite are updated; the rest of the
                // document is saved as it was loaded.
                XmlNode node = _Document.SelectSingleNode("//module");
                ReadWrite(false, node);
                _Document.Save(FilePath);
                return true;
            }
            catch (Exception)
            {
                
            }
            return false;
        }

        /// <summary>
        /// Gets the FileList.xml path
        /// </summary>
        private string FileListXml
        {
            // filelist.xml sits in the same folder as the module file.
            get { return Path.Combine(Path.GetDirectoryName(FilePath), "filelist.xml"); }
        }

        /// <summary>
        /// Add or remove the driver instance definitions for this module.
        /// </summary>
        /// <param name="Add">Add the definitions.</param>
        /// <param name="DrvInstanceName">The name of the instance (no extension).</param>
        public void AddRemoveDriver(bool Add, string DrvInstanceName)
        {
            // config.drv also sits in the module folder.
            string drvFile = Path.Combine(Path.GetDirectoryName(FilePath), "config.drv");
            if (Add)
            {
                // Adding loads the existing file, sets the instance's MODULE_ID to this module's
                // prefix, and saves it back to the same path.
                DrvFile drv = new DrvFile();
                drv.Load(drvFile);
                drv.SetValue(DrvInstanceName, "MODULE_ID", prefix);
                drv.Save(drvFile);
            }
            else
            {
                // Removal is handled entirely by DrvFile for the named instance.
                DrvFile.RemoveDriver(drvFile, DrvInstanceName);
            }

        }

        /// <summary>
        /// Loads the file list for the module.
        /// </summary>
        public void LoadFiles()
        {
            // Reuses and clears the existing list, so callers holding it see the reloaded
            // contents.
            if (_Files == null) _Files = new List<string>();
            _Files.Clear();

            string FileListXmlPath = FileListXml;
            // A missing filelist.xml leaves the list empty.
            if (File.Exists(FileListXmlPath))
            {
                try
                {
                    // Read data from FilelList.xml
                    XmlDocument xml = new XmlDocument();
                    xml.Load(FileListXmlPath);

                    // Each f element under a copy element becomes one entry, stored as its inner
                    // text. If parsing fails partway, the entries read so far remain.
                    foreach (XmlNode node in xml.SelectNodes("//copy/f"))
                    {
                        _Files.Add(node.InnerText);
                    }
                }
                catch (Exception)
                {
                }
            }

        }
        /// <summary>
        /// Builds one parameter row per channel in every listed DB file. These rows back Find and
        /// the Parameters property.
        /// </summary>
        private void LoadParameters()
        {
            _Parameters = new List<ModuleParameterRow>();

            // One 256-character buffer is reused for every native string read, so each value is
            // copied out right after its read.
            StringBuilder sb = new StringBuilder(256);

            // Reading Files here loads the file list first if needed.
            for (int i = 0; i < Files.Count; i++)
            {
                string f = Files[i];

                // DB folder files
                if (f.StartsWith(@"DB\", StringComparison.OrdinalIgnoreCase))
                {
                    // Strips the "DB\" prefix and the last extension to get the DB file name to
                    // look up; "DB\pump.fil" becomes "pump".
                    string dfile = f.Substring(3);
                    int e = dfile.LastIndexOf('.');
                    if (e >= 0)
                    {
                        dfile = dfile.Substring(0, e);
                    }
                    // Listed files with no matching DB file in the solution are skipped.
                    DBFile db = Solution.DBFiles.FindItem(dfile, FindItemReason.Find) as DBFile;

                    if (db != null)
                    {
                        string filename = Path.GetFileName(f);
                        string path = Path.Combine(Solution.Dir, f);
                        // The DB file is loaded from its listed path relative to the solution
                        // folder before its channels are counted.
                        db.Load(path);

                        int numChans = db.GetNumChannels();
                        // The variable e is reused here as the channel index.
                        for (e = 0; e < numChans; e++)
                        {
                            // Channels whose names cannot be read add no row.
                            if (db.GetChannelName(e, sb))
                            {
                                ModuleParameterRow row = new ModuleParameterRow();
                                // Resets the float buffer for each channel; a failed EU read
                                // leaves that row field at its default.
                                float num = 0;
                                row.ChannelName = sb.ToString();

                                short chanType = RDB.GetChannelType(row.ChannelName);
                                row.TypeName = RDB.GetChanType(chanType);

                                // A return of 0 from RDBGetHandleRead marks a successful read; on
                                // any other value the field is left unset.
                                if (RDB.RDBGetHandleRead(row.ChannelName, "Units Label", sb) == 0)
                                {
                                    row.Units = sb.ToString();
                                }
                                if (RDB.RDBGetHandleRead(row.ChannelName, "Low EU", ref num) == 0)
                                {
                                    row.LowEU = num;
                                }
                                if (RDB.RDBGetHandleRead(row.ChannelName, "High EU", ref num) == 0)
                                {
                                    row.HighEU = num;
                                }

                                row.DBFile = filename;

                                if (RDB.RDBGetHandleRead(row.ChannelName, "Customer Name", sb) == 0)
                                {
                                    string cn = sb.ToString();
                                    // The customer name is stored only when it differs from the
                                    // channel name ignoring case; "PUMP_P" against "pump_p" leaves
                                    // it unset.
                                    if (string.Compare(cn, row.ChannelName, true) != 0)
                                    {
                                        row.CustomerName = cn;
                                    }
                                }

                                if (RDB.RDBGetHandleRead(row.ChannelName, "Description", sb) == 0)
                                {
                                    row.Description = sb.ToString();
                                }

                                // Records the system channel this module channel is assigned to,
                                // when there is one.
                                if (Solution.ChanAssign.GetSystemChannel(row.ChannelName, sb))
                                {
                                    row.MappedChannel = sb.ToString();
                                }

                                _Parameters.Add(row);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns true if this module prefix has an IO file.
        /// </summary>
        public static bool HasIOFile(string Prefix)
        {
            // The IO file name is built from the prefix; prefix "AB" checks DB\ioAB.fil under the
            // solution folder.
            string file = Path.Combine(Solution.Dir, string.Format(@"DB\io{0}.fil", Prefix));
            return File.Exists(file);
        }

        /// <summary>
        /// Loads a module into the solution from a given file.
        /// </summary>
        /// <param name="ModuleFilePath">The path to the module file</param>
        /// <param name="NewModuleID">The new unique ID (or use the existing value)</param>
        /// <param name="ModuleName">The name of the module (folder)</param>
        public static bool Add(string ModuleFilePath, string NewModuleID, string ModuleName, bool SkipConfigDrv = false)
        {
            // The trailing backslash after the solution folder is passed as part of the argument,
            // doubled so it does not escape the closing quote; paths and names are quoted so
            // spaces stay within one argument.
            string args = string.Format(@"""{0}"" {1} ""{2}\\"" TRUE ""{3}"" TRUE", ModuleFilePath, NewModuleID, Solution.Dir, ModuleName);
            // The switch is appended after the quoted arguments, as a separate final argument.
            if (SkipConfigDrv)
            {
                args += " /skipconfigdrv";
            }
            // DoModuleMerge.exe lives in the execute folder, not the solution folder.
            string cmd = Path.Combine(Solution.ExecuteDir, "DoModuleMerge.exe");

            Process cmdProc = null;
            try
            {
                //Reset fail flags
                INI.Write(null, "DoModuleMergeFail", "TRUE", null);
                // Both INI entries are written before the merge runs, so values left by an earlier
                // run are not read as this run's result.
                INI.Write(null, "DoModuleMergeFailMsg", "", null);
                // Runs hidden and blocks until the merge tool exits.
                cmdProc = Process.Start(new ProcessStartInfo(cmd, args) { WindowStyle = ProcessWindowStyle.Hidden });
                cmdProc.WaitForExit();
            }
            catch (Exception)
            {
                // A launch or wait failure is reported only as false.
                return false;
            }
            // Process.Start can return null when no new process is started, so a missing handle
            // counts as failure.
            if (cmdProc != null)
            {
                // Any non-negative exit code counts as success.
                return cmdProc.ExitCode >= 0;
            }

            return false;
        }

        /// <summary>
        /// Removes a module from the solution
        /// </summary>
        /// <param name="ModuleID">Module ID to remove from the solution</param>
        public static bool Remove(string ModuleID, bool SkipConfigDrv = false)
        {
            // The first argument is the word Remove where Add passes a file path, and the module
            // name is passed as an empty quoted string.
            string args = string.Format(@"Remove {0} ""{1}\\"" TRUE """" TRUE", ModuleID, Solution.Dir);
            if (SkipConfigDrv)
            {
                args += " /skipconfigdrv";
            }
            string cmd = Path.Combine(Solution.ExecuteDir, "DoModuleMerge.exe");

            Process cmdProc = null;
            bool success = true;
            try
            {
                //Reset fail flags
                INI.Write(null, "DoModuleMergeFailMsg", "", null);
                cmdProc = Process.Start(new ProcessStartInfo(cmd, args) { WindowStyle = ProcessWindowStyle.Hidden });
                cmdProc.WaitForExit();
            }
            catch (Exception)
            {
                success = false;
            }
            
            // Success needs the launch to succeed, a process handle, and a non-negative exit code.
            return success && (cmdProc != null) && (cmdProc.ExitCode >= 0);
        }


        /// <summary>
        /// Builds the arguments every TestMgr.exe call here starts with: solution folder,
        /// standalone mode, and a point to centre error dialogs on.
        /// </summary>
        public static string GetDefaultTestMgrArgs()
        {
            //Get center of main form to use as center position for error dialog.
            Form mainFrm =  System.Windows.Forms.Application.OpenForms[0];
            string movePos = "";
            if (mainFrm != null)
            {
                // The centre is the form's location plus half its size; a form at (100, 50) sized
                // 800×600 gives "/Center 500,350".
                movePos = string.Format("/Center {0},{1}",
                    mainFrm.Location.X + (mainFrm.Size.Width / 2),
                    mainFrm.Location.Y + (mainFrm.Size.Height / 2));
            }

            // The solution folder is quoted so spaces stay inside one argument.
            return string.Format("/NoRDBErrDlg /Standalone /Solution \"{0}\" {1}", Solution.Dir, movePos);
        }


        /// <summary>
        /// Copies a module from an existing module to a new module
        /// </summary>
        /// <param name="SrcId">Source module's MID.</param>
        /// <param name="NewName">New module's folder name.</param>
        /// <param name="Id">New module's prefix.</param>
        /// <param name="Errors">List to be filled with any errors.</param>
        /// <returns>True on success.</returns>
        public static bool Copy(string SrcId, string NewName, string Id, List <string> Errors)
        {
            // Starts false, so any exception leaves the result as failure.
            bool success = false;
            try
            {
                // TestMgr reports copy errors in this log under the solution's logs folder.
                string copyErrPath = Path.Combine(Solution.Dir, @"logs\SolutionErr.log");
                try
                {
                    // Deleting first makes sure the log read afterwards comes only from this run;
                    // a failed delete is ignored.
                    File.Delete(copyErrPath);
                }
                catch (Exception) { }
                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = Solution.ExecuteDir;
                info.FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe");

                // Source ID and new ID are passed bare, while the new name is quoted.
                info.Arguments = string.Format(@"{0} /CopyModule {1} ""{2}"" {3}", GetDefaultTestMgrArgs(), SrcId, NewName, Id);
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                
				// The exit code is not consulted; the result depends only on the error log.
				Process runProcess = Process.Start(info);
                    runProcess.WaitForExit();

                string[] lines = null;
                try
                {
                    // A missing or unreadable log leaves lines null.
                    lines = File.ReadAllLines(copyErrPath, Encoding.Default);
                }
                catch (Exception) { }
                // No log and an empty log both count as success; any log lines become errors and
                // the result stays false.
                if (lines == null)
                {
                    success = true;
                }
                else if (lines.Length == 0)
                {
                    success = true;
                }
                else
                {
                    Errors.AddRange(lines);
                }
            }
            catch (Exception) { }

            return success;
        }

        /// <summary>
        /// Same protocol as Copy: clear the error log, run TestMgr hidden, then judge success by
        /// whether the log has any lines.
        /// </summary>
        public static bool Export(string Prefix, string SrcPath, bool iCentral, 
            string DstPath, string NewName, string Comment, List<string> Errors)
        {
            bool success = false;
            try
            {
                string copyErrPath = Path.Combine(Solution.Dir, @"logs\SolutionErr.log");
                try
                {
                    File.Delete(copyErrPath);
                }
                catch (Exception) { }

                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = Solution.ExecuteDir;
                info.FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe");
                // Embedded quotes are doubled so the comment stays one quoted argument; He said
                // "hi" becomes He said ""hi"".
                var rep = Comment.Replace("\"", "\"\"");
                // iCentral is passed as its bool text, "True" or "False"; paths, new name and
                // comment are quoted.
                info.Arguments = string.Format(@"{0} /ExportModule {1} ""{2}"" {3} ""{4}"" ""{5}"" ""{6}""",
                    GetDefaultTestMgrArgs(), Prefix, SrcPath, iCentral.ToString(), DstPath, NewName,  
                    rep);
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;

                Process runProcess = Process.Start(info);
                runProcess.WaitForExit();

                string[] lines = null;
                try
                {
                    lines = File.ReadAllLines(copyErrPath, Encoding.Default);
                }
                catch (Exception) { }
                if (lines == null)
                {
                    success = true;
                }
                else if (lines.Length == 0)
                {
                    success = true;
                }
                else
                {
                    // Errors from the log are appended, so entries already in the list are kept.
                    Errors.AddRange(lines);
                }
            }
            catch (Exception) { }

            return success;
        }


        /// <summary>
        /// Modal dialog to edit the supplied prefix
        /// </summary>
        /// <param name="Prefix">Prefix to edit</param>
        /// <returns>True on success.</returns>
        public static bool ChanAssignDlg(string Prefix, string dlgMode = "ChanAssignDlg")
        {
            // Stays 0 if launching fails, which the final test reads as failure.
            int retVal = 0;
            try
            {
                Process runProcess = Process.Start(new ProcessStartInfo()
                {
                    WorkingDirectory = Solution.ExecuteDir,
                    FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe"),
                    Arguments = string.Format(@"{0} /{1} {2}", GetDefaultTestMgrArgs(), dlgMode, Prefix),
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                if (runProcess != null)
                {
                    // Waits until the dialog process is idle so its main window handle exists
                    // before bringing it to the front.
                    runProcess.WaitForInputIdle();
                    SetForegroundWindow(runProcess.MainWindowHandle);
                }
                runProcess.WaitForExit();
                retVal = runProcess.ExitCode;
            }
            catch (Exception) { }

            // Only exit code 4 counts as success; every other code and any failure return false.
            return retVal == 4;
        }

        /// <summary>
        /// Runs the module configuration dialog in TestMgr and blocks until it closes, ignoring the
        /// outcome.
        /// </summary>
        public static void ModuleConfigDlg(string Prefix)
        {
            try
            {
                Process runProcess = Process.Start(new ProcessStartInfo()
                {
                    WorkingDirectory = Solution.ExecuteDir,
                    FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe"),
                    Arguments = string.Format(@"{0} /ModuleConfigDlg {1}", GetDefaultTestMgrArgs(), Prefix),
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });

                runProcess.WaitForExit();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Modal dialog to renmame channels using this prefix
        /// </summary>
        public static void PropogatePrefix(string ModulePath, string OldPrefix, string NewPrefix)
        {
            // Blocks until TestMgr exits; the result is not reported and any failure is swallowed.
            try
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.WorkingDirectory = Solution.ExecuteDir;
                info.FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe");

                // The module path is quoted, while the old and new prefixes are passed bare.
                info.Arguments = string.Format(@"{0} /PropogatePrefix ""{1}"" {2} {3}", GetDefaultTestMgrArgs(), 
                    ModulePath, OldPrefix, NewPrefix);
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;

                Process runProcess = Process.Start(info);
                runProcess.WaitForExit();
            }
            catch (Exception) { }
        }


        /// <summary>
        ///  Renames a module 
        /// </summary>
        /// <param name="NewName">The new module folder name</param>
        /// <returns>True on success</returns>
        public bool Rename(string NewName)
        {
            bool success = false;
            try
            {
                Process runProcess = Process.Start(new ProcessStartInfo()
                {
                    WorkingDirectory = Solution.ExecuteDir,
                    FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe"),
                    Arguments = string.Format(@"{0} /RenameModule {1} ""{2}""", GetDefaultTestMgrArgs(), prefix, NewName), //relies on default location of modules
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });

                runProcess.WaitForExit();
                
                // Unlike Add and Remove, only an exit code of exactly 0 counts as success here.
                success = (runProcess.ExitCode == 0);
            }
            catch (Exception) { }

            return success;
        }



        /// <summary>
        /// Checks to see if modules can me modified
        /// </summary>
        /// <returns>True if modules can be modified</returns>
        /// <remarks>
        /// This function displays message boxes when an operation cannot be completed.
        /// </remarks>
        public static bool CanChange(bool bDisplayMessageBox = true)
        {
            //If a solution is open
            if (Solution.IsSupportDir())
            {
                //Check for TestMgr.exe running.  Attempting to regen configurations
                //while TestMgr.exe is running will cause demons/icds/iomaint/rtipc to crash.
                Process[] tmProcess = Process.GetProcessesByName("TestMgr");
                // Any running process named TestMgr blocks changes, whichever solution it belongs
                // to.
                if ((tmProcess != null) && (tmProcess.Length > 0))
                {
                    if (bDisplayMessageBox)
                    {
                        Solution.MsgBox(Resources.ERR_MODULE_TESTMGR_RUNNING, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    }
                    return false;
                }
            }
            // The running check applies only when this solution is the active one.
            if (Solution.IsActive)
            {
                //Check to see if critical processes are running for the active solution.
                //If they are, then do not allow modules to be added, removed, or renamed.
                if (Solution.IsiTestRunning)
                {
                    if (bDisplayMessageBox)
                    {
                        Solution.MsgBox(Resources.ERR_MODULE_RUNNING, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    }
                    return false;
                }
            }

            //Check to see if the solution is dirty
            if (Solution.IsDirty)
            {
                if (bDisplayMessageBox)
                {
                    Solution.MsgBox(Resources.ERR_MODULE_ISDIRTY, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rewrites the f entries of filelist.xml from Files, dropping case-insensitive duplicates
        /// and pairing calculation .dat and .xml files. A missing filelist.xml counts as success
        /// with nothing written and the dirty flag left set.
        /// </summary>
        private bool SaveFiles()
        {

            string path = FileListXml;
            if (!File.Exists(path)) return true;

            bool success = true;
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(path);

                // Remove all "f" element data
                foreach (XmlNode node in xml.SelectNodes("//copy/f"))
                {
                    node.ParentNode.RemoveChild(node);
                }

                // Find filelist node
                XmlNode fileList = xml.SelectSingleNode("//copy");
                // Creates the copy container under the root element when the file has none.
                if (fileList == null)
                {
                    fileList = xml.CreateElement("copy");
                    xml.DocumentElement.AppendChild(fileList);
                }

                // Write the data
                HashSet<String> fileSet = new HashSet<string>();
                // Holds the calculation .dat entries, so later .xml entries can check for their
                // partner.
                HashSet<String> iDataSet = new HashSet<string>();

                //Populate a set for all input data files in the files list
                foreach (string line in Files)
                {
                    if (line.StartsWith(@"calculations\dynamic\") && 
                        Path.GetExtension(line).Equals(".dat", StringComparison.OrdinalIgnoreCase))
                    {
                        iDataSet.Add(line);
                    }
                }

                //Iterate the files list, writing them out
                foreach (string line in Files)
                {
                    // Calculation files are those under calculations\dynamic\, compared ignoring
                    // case.
                    bool isCalcFile = line.StartsWith(@"calculations\dynamic\", StringComparison.OrdinalIgnoreCase);

                    //Don't write duplicate files
                    if (fileSet.Contains(line, StringComparer.OrdinalIgnoreCase)) continue;


                    // A calculation .xml entry is kept only when the list also has its .dat
                    // partner; with only b.xml listed, it is dropped.
                    if (isCalcFile && 
                        Path.GetExtension(line).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                    {
                        //Don't write input meta data files if there is no associated input data file.
                        String iDataPath = Path.ChangeExtension(line, ".dat");
                        if (!iDataSet.Contains(iDataPath, StringComparer.OrdinalIgnoreCase)) continue;
                    }

                    //Add file path to xml file
                    XmlNode newNode = xml.CreateElement("f");
                    newNode.InnerText = line;
                    fileList.AppendChild(newNode);


                    fileSet.Add(line);

                    // After a calculation entry is written, its .xml partner is added if it exists
                    // on disk under the solution folder and is not already written. For a.dat this
                    // adds a.xml, and a later a.xml entry is then skipped as a duplicate.
                    if (isCalcFile)
                    {
                        //Automatically add the associated input meta xml file
                        //when it exists and is not already listed.
                        String iMetaPath = Path.ChangeExtension(line, ".xml");
                        if (!fileSet.Contains(iMetaPath, StringComparer.OrdinalIgnoreCase) &&
                            File.Exists(Path.Combine(Solution.Dir, iMetaPath)))
                        {
                            XmlNode iMetaNode = xml.CreateElement("f");
                            iMetaNode.InnerText = iMetaPath;
                            // The added .xml entry goes only into the XML file, not into Files.
                            fileList.AppendChild(iMetaNode);

                            fileSet.Add(iMetaPath);
                        }
                    }
                }
                
                xml.Save(path);

                // Cleared only after the save succeeds; any failure leaves the list dirty and
                // returns false.
                _FilesDirty = false;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Keeps the cached list in step when a solution file is added or removed. It does nothing
        /// if the list was never loaded or the item is not a SolutionFile.
        /// </summary>
        public void UpdateFiles(bool Add, SolutionItem si)
        {
            if (_Files == null) return;

            SolutionFile sf = si as SolutionFile;
            if (sf == null) return;

            string path = sf.RelativeFilePath;

            // Paths match ignoring case, so adding an existing path is a no-op and removing takes
            // out only the first match.
            int idx = _Files.FindIndex(x => string.Compare(x, path, true) == 0);
            if (Add)
            {
                if (idx < 0)
                {
                    _Files.Add(path);
                    _FilesDirty = true;
                }
            }
            else
            {
                if (idx >= 0)
                {
                    _Files.RemoveAt(idx);
                    _FilesDirty = true;
                }
            }
        }
        /// <summary>
        /// When the list is dirty, reloads it only if it is absent and then writes filelist.xml
        /// through SaveFiles.
        /// </summary>
        public void UpdateFiles(HashSet<string> FilesAdded, HashSet<string> FilesDeleted)
        {
            if (_FilesDirty)
            {
                if (_Files == null) LoadFiles();
            }

            if (_FilesDirty)
            {
                SaveFiles();
            }
        }

        public void RenameFile(string OldRelativePath, string NewRelativePath)
        {
            // Reading Files loads the list if needed. The first case-insensitive match is replaced
            // in place, keeping its position.
            int idx = Files.FindIndex(x => string.Compare(OldRelativePath, x, true) == 0);
            if (idx >= 0)
            {
                Files[idx] = NewRelativePath;
                _FilesDirty = true;
            }
        }

        /// <summary>
        /// Shows a message and returns false for an empty name or for a name with characters not
        /// allowed in file names, listing those characters.
        /// </summary>
        public static bool ValidateName(String NewName)
        {
            if (string.IsNullOrEmpty(NewName))
            {
                Solution.MsgBox(Resources.ERR_MODULE_NAME_EMPTY, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            char[] invalidChars = NewName.FindInvalidFileNameChars();
            if (invalidChars != null && invalidChars.Length > 0)
            {
                Solution.MsgBox(string.Format(Resources.ERR_MODULE_NAME_INVALID, NewName, new string(invalidChars)), MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in order and the first failure shows its message and returns false. The new
        /// prefix must be non-empty, must not contain the old prefix, and must pass the three
        /// native checks. No other module's prefix may start with it or be started by it.
        /// </summary>
        public static bool ValidatePrefix(string NewPrefix, string OldPrefix, Module IgnoreModule = null)
        {
            if (string.IsNullOrEmpty(NewPrefix))
            {
                Solution.MsgBox(Resources.ERR_MODULE_PREFIX_EMPTY, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            // Containment is checked ignoring case; old prefix "AB" rejects "XAB1".
            if (!string.IsNullOrEmpty(OldPrefix) && NewPrefix.IndexOf(OldPrefix, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Solution.MsgBox(Resources.ERR_MODULE_PREFIX_CONTAINS_OLD, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            // A true result from CheckPrefix is a rejection, while IsMIDValid must return true.
            if (CheckPrefix(NewPrefix, OldPrefix))
            {
                Solution.MsgBox(Resources.ERR_MODULE_CHECK_PREFIX, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            if (!IsMIDValid(NewPrefix))
            {
                Solution.MsgBox(Resources.ERR_MODULE_PREFIX_INVALID, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }
            if (PrefixSubStringOfDeviceID(NewPrefix))
            {
                Solution.MsgBox(Resources.ERR_MODULE_PREFIX_SUBSTRINGOFDEVICEID, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                return false;
            }

            // Pass the module being edited as IgnoreModule; otherwise its own prefix, which starts
            // with itself, causes a rejection.
            foreach( Module m in Solution.Modules.List)
            {
                if (m == IgnoreModule) continue;

                // The test runs both ways, so "AB" clashes with an existing "ABC" and "ABCD"
                // clashes with it too.
                if (NewPrefix.StartsWith(m.prefix, StringComparison.OrdinalIgnoreCase) ||
                    m.prefix.StartsWith(NewPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    Solution.MsgBox(Resources.ERR_MODULE_PREFIX_PREFIX, MessageBoxButtons.OK, MessageBoxIcon.None, null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Module fields are searched with an empty parameter name. Parameter fields carry their
        /// row's channel name, so results use the parameter description format.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            FindHelper(Params, Found, "DisplayName", DisplayName, "");
            FindHelper(Params, Found, "ModuleName", ModuleName, ""); 
            FindHelper(Params, Found, "description", description, "");
            FindHelper(Params, Found, "prefix", prefix, "");
            FindHelper(Params, Found, "version", version, "");
            FindHelper(Params, Found, "icon", icon, "");

            // Reading Parameters can load the file list and DB files on the first search.
            foreach (var p in Parameters)
            {
                FindHelper(Params, Found, "ChannelName", p.ChannelName, p.ChannelName);
                FindHelper(Params, Found, "TypeName", p.TypeName, p.ChannelName);
                FindHelper(Params, Found, "Units", p.Units, p.ChannelName);
                FindHelper(Params, Found, "LowEU", p.LowEU.ToString(), p.ChannelName);
                FindHelper(Params, Found, "HighEU", p.HighEU.ToString(), p.ChannelName);
                FindHelper(Params, Found, "DBFile", p.DBFile.ToString(), p.ChannelName);
                FindHelper(Params, Found, "CustomerName", p.CustomerName, p.ChannelName);
                FindHelper(Params, Found, "Description", p.Description, p.ChannelName);
                FindHelper(Params, Found, "MappedChannel", p.MappedChannel, p.ChannelName);
            }
        }

        /// <summary>
        /// For each search text, finds the match positions in Value. In replace mode it writes the
        /// replaced text back; otherwise it adds one result per matching search text.
        /// </summary>
        public void FindHelper(FindParams Params, List<FindItem> Found, string FieldName, string Value, string ParameterName)
        {
            // Null values, such as unset parameter fields, are skipped.
            if (Value == null) return;
            foreach (var searchtext in Params.SearchText)
            {
                List<int> index = Console.Shared.FindHelper.FindChanInLine(Value, searchtext, Params.FindType, 0, -1);
                if (index != null && index.Count > 0)
                {
                    if (Params.IsReplacing)
                    {
                        string s = Value;
                        Console.Shared.FindHelper.ReplaceChanInLine(ref s, searchtext, Params.ReplaceText, index);
                        // Replacing sets the public property whose name equals FieldName; fields
                        // without a writable property on Module are skipped.
                        var prop = GetType().GetProperty(FieldName);
                        if (prop != null && prop.CanWrite)
                        {
                            prop.SetValue(this, s);
                            // Later search texts run against the already-replaced value.
                            Value = s;

                            // The count grows by the number of matches replaced, not by one per
                            // field.
                            Params.ReplaceCount += index.Count;
                        }
                    }
                    else
                    {
                        // In replace mode no results are added, only the replacement count grows.
                        Found.Add(new ModuleFindItem(this, ParameterName, FieldName, Value));
                    }                    
                }
            }
        }


    }
}

/*
 * Holds the state of the one solution being edited in this process in static fields, and drives
 * that solution's lifecycle. Open finds the solution folder, creates a named event that marks it
 * as being edited, and calls Reset, which rebuilds the collections through CreateCollection and
 * reads SolutionBuilder.xml settings and plugins. Save writes dirty collections and plugins and
 * records whether a rebuild is pending; Build and ParseProcedureFile run external tools from the
 * execute folder against the solution folder. The file-listing helpers resolve paths against Dir,
 * can lay ExternalFolder over it, and can filter a supplied path list instead of the disk. Dir,
 * _Collections and Plugins are shared by most members, so Open (and with it Reset) has to run
 * before the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using PropertyManager = Console.Shared.PropertyManager;

namespace SolutionData
{
	/// <summary>
	/// Static, so there is one solution per process; every field below is replaced or cleared by
	/// the next Open or Reset rather than kept per instance.
	/// </summary>
	public static class Solution
	{
		/// <summary>
		/// Every collection built by CreateCollection is appended here in creation order. Save,
		/// Find, FindSolutionFile and IsDirtyHelper walk this list in that order, and Reset clears
		/// it before rebuilding.
		/// </summary>
		private static List<ISolutionCollection> _Collections;

		/// <summary>
		/// Reset calls KillActions on this object and then drops it, so a new solution starts
		/// without the previous home page actions.
		/// </summary>
		public static HomePageActions HomePageActions;
		
		public static List<ISolutionCollection> Collections {get{return _Collections;}}
			

		/// <summary>
		/// Filled by ReadSettings only with plugins that loaded and whose ReadWrite(true, Dir)
		/// succeeded. Reset clears it, Save writes through each entry, and IsDirtyHelper asks each
		/// entry before it asks any collection.
		/// </summary>
		public static List<ISolutionBuilderPlugin> Plugins = new List<ISolutionBuilderPlugin>();

		/// <summary>
		/// Each collection field is assigned a new object on every Reset. An object kept from
		/// before a Reset is no longer in _Collections, so Save, Find and IsDirty no longer see it.
		/// </summary>
		public static PicklistCollection Picklists;
		public static LayoutCollection Layouts;
		public static ScheduleCollection Schedules;
		public static BatteryCollection Batteries;
		public static BatteryTypeCollection BatteryTypes;
        public static PythonScriptCollection PythonScripts;
        public static VCLScriptCollection VCLScripts;
		public static Calc10HzCollection Calc10Hz;
		public static CalculationCollection Calculations;
		public static PythonCalcsCollection PythonCalcs;
		public static TestNotesCollection TestNotes;
		public static InterVarCollection InterVars;
		public static StepConditionCollection StepConditions;
		public static LimitCollection Limits;
		public static SetValueTablesCollection SetValueTables;
		public static ParametersCollection Parameters;
		public static CircuitsCollection Circuits;
		public static DBFileCollection DBFiles;
		public static LogOrderListCollection LogOrderLists;
		public static MasterScheduleCollection MasterSchedules;
		public static ToolbarCollection Toolbars;
		public static DeviceCollection Devices;
		public static LogHeaderFormsCollection LogHeaderForms;
		public static WebReportCollection WebReports;
		public static DataLogsCollection DataLogs;
		public static ModuleCollection Modules;
		public static PIDSettingsCollection PIDSettings;
		/// <summary>
		/// Filled by LoadUnits during each Reset.
		/// </summary>
		public static string[] Units;
		/// <summary>
		/// Created once and never replaced; Reset calls ChanAssign.Reset() on it instead.
		/// </summary>
		public static ChanAssign ChanAssign = new ChanAssign();
		public static PlotBufferCollection PlotBuffer;
		public static DynamicCalcCollection DynamicCalculations;
        public static DataQualityGroupCollection DataQualityGroups;
        public static TopBarCollection TopBar;
        public static BlackBoxSettingsCollection BlackBoxSettings;
        /// <summary>
        /// Find runs a replace in this collection through Invoke on the first open form instead of
        /// calling it directly. Reset sets it back to null.
        /// </summary>
        public static ISolutionCollection CurrentCollection = null;
        public static ControlModesCollection ControlModes;
        public static ControlGroupCollection ControlGroups;
        public static LookupTableCollection LookupTables;

        /// <summary>
        /// Read from the ExternalFolder INI key in Reset. GetFiles with CheckExternal lets files
        /// found here hide same-named files in Dir.
        /// </summary>
        public static string ExternalFolder = "";

        public static int HandleChannelSelectDlg = -1; /* Used to cancel channel select dlg or to bypass it and supress error*/

        /// <summary>
        /// The named event that Open creates to mark this folder as being edited. Reset disposes
        /// whatever is held here, so Open stores the handle only after Reset has run.
        /// </summary>
        private static EventWaitHandle _SingleInstance = null;
		/// <summary>
		/// Set by Open with trailing separators trimmed. SaveAs swaps it for the target folder
		/// while its Save runs and then restores it.
		/// </summary>
		private static string _Dir = "";
		private static string _FilePath = "";
		/// <summary>
		/// Full paths read from patchedmodulefiles.txt, compared with PathComparer.Default. Null
		/// until the first Reset.
		/// </summary>
		private static HashSet<string> _PatchedModuleFiles = null;

		/// <summary>
		/// Set by Open to logs\SolutionBuilder.log under the solution folder. Log appends to this
		/// path.
		/// </summary>
		private static string _LogFilePath = "";
		public static Image imageNoPreview = null;

        public static SystemModuleCollection SysModule;
        public static Lookup1DTablesCollection Lookup1DTables;


        [DllImport("AutomationPanel.Native.dll", EntryPoint="NewSolutionExHelper", CallingConvention=CallingConvention.Cdecl)]
		public static extern int NewSolutionEx([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len, string SourceDir, string NewSolnName);
		[DllImport("AutomationPanel.Native.dll", EntryPoint="BuildProcedureArgsProtoTypeHelper", CallingConvention=CallingConvention.Cdecl)]
		public static extern int BuildProcedureArgsProtoType(string strProcFile, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len);
		[DllImport("schedulesupp.dll", EntryPoint = "GetNewSolutionZip", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool _GetNewSolutionZip([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len);
		/// <summary>
		/// Asks the native call first. Only when that returns false does it fall back to
		/// NewSolutionZipPath from config.ini, and it reports true only if that file exists,
		/// putting its path into sb. For example, if the native call fails and the key names an
		/// existing file, sb holds exactly that path and the result is true.
		/// </summary>
		public static bool GetNewSolutionZip([MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int Len)
		{
			bool retVal = _GetNewSolutionZip(sb, Len);

			if (!retVal)
			{
				string path = INI.Read("NewSolutionZipPath", "", "\\zenrelia.app\\config.ini");
				
				if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
				{
					// sb may be null; an existing fallback file is still reported as found.
					if (sb != null)
					{
						sb.Clear();
						sb.Append(path);
					}
					
					return true;
				}
			}
			
			return retVal;
		}
		
		[DllImport("schedulesupp.dll", EntryPoint = "DetermineClassicMode", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool DetermineClassicMode(string supportDir);

		[DllImport("torsanor.dll", EntryPoint = "ShouldEncryptTestFiles", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool ShouldEncryptTestFiles();

		/// <summary>
		/// The bool from GetNewSolutionZip is ignored; the existence of whatever path ended up in
		/// the 1024-character buffer decides. An empty buffer fails File.Exists and yields false.
		/// Otherwise NewHash receives the MD5 of the zip through FileHelper.
		/// </summary>
		public static bool GetUpgradeHash(ref string NewHash)
		{
			StringBuilder sb = new StringBuilder(1024);
			GetNewSolutionZip(sb, sb.Capacity);
			string zipPath = sb.ToString();
			if (!File.Exists(zipPath))
			{
				return false;
			}

			return FileHelper.GetHash<System.Security.Cryptography.MD5>(zipPath, ref NewHash);
		}

		/// <summary>
		/// Returns true only when all of these hold: Base.zip exists in the solution folder; the
		/// SolutionBase INI value has a non-empty second comma field equal (ignoring case) to
		/// Base.zip's MD5; a new zip hash can be read; that hash is not the one stored under
		/// IgnoreUpgrade; and it differs from Base.zip's hash.
		/// </summary>
		public static bool CanUpgrade()
		{
			string path = System.IO.Path.Combine(Solution.Dir, "Base.zip");
			if (!System.IO.File.Exists(path))
			{
				return false;
			}
			// Only the second comma-separated field is used as the recorded hash. For "x, AB12" it
			// becomes "AB12" after Trim, and any further fields are ignored.
			string[] split = INI.Read("SolutionBase", "", "").Split(',');
			if (split.Length < 2)
			{
				return false;
			}
			split[1] = split[1].Trim();
			if (string.IsNullOrEmpty(split[1]))
			{
				return false;
			}

			string sOldHash = "";
			if (!FileHelper.GetHash<System.Security.Cryptography.MD5>(path, ref sOldHash))
			{
				return false;
			}

			// When the recorded hash and Base.zip's hash disagree, no upgrade is offered.
			if (string.Compare(split[1], sOldHash, true) != 0)
			{
				return false;
			}

			string sNewHash = "";
			if (!GetUpgradeHash(ref sNewHash))
			{
				return false;
			}

			string sIgnoreHash = INI.Read("IgnoreUpgrade", "", "");

			Logger.Write(System.Diagnostics.TraceLevel.Info.ToString(), "Upgrade Solution - IgnoreHash " + sIgnoreHash);

			// A hash stored by IgnoreUpgrade suppresses the offer only for that exact zip; a zip
			// with a different hash is offered again.
			if (string.Compare(sIgnoreHash, sNewHash, true) == 0)
			{
				return false;
			}

			return (string.Compare(sOldHash, sNewHash, true) != 0);
		}

		/// <summary>
		/// Stores the current new-zip hash under IgnoreUpgrade so CanUpgrade returns false until
		/// the zip changes. Nothing is written when the hash can't be read.
		/// </summary>
		public static void IgnoreUpgrade()
		{
			string sNewHash = "";
			if (!GetUpgradeHash(ref sNewHash))
			{
				return;
			}

			INI.Write(null, "IgnoreUpgrade", sNewHash, null);
		}

		/// <summary>
		/// When no HandleMsgBox delegate is registered, nothing is shown and OK is returned, so a
		/// caller that asked for Yes/No receives OK.
		/// </summary>
		public static DialogResult MsgBox(string Text, MessageBoxButtons Buttons = MessageBoxButtons.OK, MessageBoxIcon Icon = MessageBoxIcon.None, IWin32Window Parent = null)
		{
			if (HandleMsgBox == null)
			{
				return DialogResult.OK;
			}

			return HandleMsgBox(Text, Buttons, Icon, Parent);
		}

		/// <summary>
		/// Set from SolutionBuilder/Title in ReadSettings and passed through Translate; Reset
		/// clears it first.
		/// </summary>
		public static string Title = "";
		
		/// <summary>
		/// Keyed by SBMenu.ID without regard to case; the first menu read for an ID is kept and
		/// later ones with the same ID are dropped.
		/// </summary>
		public static Dictionary<string, SBMenu> Menus = new Dictionary<string, SBMenu>(StringComparer.OrdinalIgnoreCase);
		public static List<string> ProcedureFolders = new List<string>();
		public static List<SBAction> Actions = new List<SBAction>();
		public static List<string> HiddenButtons = new List<string>();

		
		public static string XmlFile = "";

		/// <summary>
		/// The second set of names are aliases with the same values, so comparisons give the same
		/// result whichever name is used.
		/// </summary>
		public enum OpenResult
		{
			Unknown = -1,
			OK = 0,
			AlreadyOpen = 1,
			IsModule = 2,
			// names SolutionBuilder uses
			Success = OK,
			ModuleInPath = IsModule,
		}

		/// <summary>
		/// Failures are negative and OK is 0; GetSaveAsError turns each value into a message.
		/// </summary>
		public enum SaveAsResult
		{
			OK = 0,
			Running = -1,
			CopyFailed = -2,
			SaveFailed = -3,
			Editing = -4,
			// names SolutionBuilder uses
			NoError = OK,
			SolutionIsActive = Running,
			SolutionBeingEdited = Editing,
		}

		public enum ValidateDirectoryResult
		{
			OK = 0,
			Empty = -1,
			Invalid = -2,
			// names SolutionBuilder uses
			SOLUTIONDIR_IS_EMPTY = Empty,
			SOLUTIONDIR_IS_INVALID = Invalid,
		}

        public delegate DialogResult HandleMsgBoxDelegate(String Text, MessageBoxButtons Buttons, MessageBoxIcon Icon, IWin32Window Parent);
        /// <summary>
        /// MsgBox sends every message box through this delegate and falls back to OK while it is
        /// null.
        /// </summary>
        public static HandleMsgBoxDelegate HandleMsgBox;

		/// <summary>
		/// The nullable fields below are caches filled on first read of their property. Reset sets
		/// them back to null so the next read uses the newly opened solution's INI values.
		/// </summary>
		private static bool _IsModule = false;
		private static bool _Modularity = false;
		private static bool _IsBRIRIBEX = false;
		private static bool _BatteryAppUsesArrays = false;
		private static bool? _ModuleRevisionControl = null;
		private static bool? _Support1KHz = null;
		private static bool? _CheckRealtimeVCL = null;
		private static bool? _HideSystemProcs = null;

        public static bool Supports1HKhz = false;

        /// <summary>
        /// True only while Save is running.
        /// </summary>
        private static bool _IsSaving = false;
		/// <summary>
		/// Build sets this to 0 at its start, to -2 when TestBuilder does not exit within the wait,
		/// and otherwise to TestBuilder's exit code.
		/// </summary>
		private static int _BuildExitCode;
		/// <summary>
		/// Starts true. Save sets it false after a successful save that touched a build-relevant
		/// collection, and Build sets it true again.
		/// </summary>
		private static bool latestSaveBuilt = true;
		
		/// <summary>
		/// Raised by Open after Reset, with null sender and args; BeforeReset is raised at the
		/// start of Reset, before anything is torn down.
		/// </summary>
		public static event EventHandler Opened;
		public static event EventHandler BeforeReset;

		/// <summary>
		/// Creates the collection list up front, so it is empty rather than null before the first
		/// Open.
		/// </summary>
		static Solution()
		{
			_Collections = new List<ISolutionCollection>();
		}

		/// <summary>
		/// Opens, appends one line and closes the file on every call, so entries are on disk
		/// immediately. It uses the path set by Open.
		/// </summary>
		private static void Log(string Message)
		{
			using (var sw = new StreamWriter(_LogFilePath, true, Encoding.Default))
			{
				sw.WriteLine(Message);
				sw.Flush();
			}
		}


		/// <summary>
		/// A missing settings file returns quietly and leaves the lists as Reset cleared them. Any
		/// exception during parsing shows one INVALID_SOLUTIONBUILDER_XML message, and whatever
		/// plugins, menus and folders were added before the failure stay in place.
		/// </summary>
		private static void ReadSettings(string XmlFilePath)
		{
			if (!File.Exists(XmlFilePath))
			{
				return;
			}

			try
			{
				var xml = new XmlDocument();
				xml.Load(XmlFilePath);

				foreach (XmlNode node in xml.SelectNodes("//SolutionBuilder/Plugins/Plugin"))
				{
					// An entry missing FilePath or ClassName is skipped without a log line.
					string file = Xml.ReadChildElement<string>(node, "FilePath", "");
					string className = Xml.ReadChildElement<string>(node, "ClassName", "");
					if (string.IsNullOrEmpty(file) || string.IsNullOrEmpty(className))
					{
						continue;
					}

					// A bare file name is taken from the execute folder. A value containing a
					// backslash is passed to INI.Read with a null section, as Open does for
					// $SUPPORTDIR, and the returned string is used as the path.
					if (!file.Contains("\\"))
					{
						file = Path.Combine(ExecuteDir, file);
					}
					else
					{
						file = INI.Read(null, file, "");
					}

					string log = "";
					try
					{
						// A missing file, an unknown class name or a constructor failure all throw
						// here and land in the catch, which logs the reason instead of stopping
						// the loop.
						object o = Activator.CreateInstance(Assembly.LoadFile(file).GetType(className));
						ISolutionBuilderPlugin p = o as ISolutionBuilderPlugin;
						if (p == null)
						{
							throw new Exception("Plugin didn't implement ISolutionBuilderPlugin");
						}

						// true selects the read direction (Save calls with false). The plugin is
						// added only after this read succeeds.
						if (!p.ReadWrite(true, Dir))
						{
							throw new Exception("ReadWrite() returned false.");
						}

						log = string.Format("Loaded plugin \"{0}\" from file \"{1}\"", className, file);
					    Plugins.Add(p);
					}
					catch (Exception e)
					{
						log = string.Format("Unable to load plugin \"{0}\" from file \"{1}\": {2}", className, file, e.Message);
					}

					// One line per plugin entry, success or failure, goes to SolutionBuilder.log.
					Log(log);
				}

				Title = Xml.ReadChildElement<string>(xml, "//SolutionBuilder/Title", "");
				Title = Console.Shared.Translate.TranslateString(Title);

				// Transparent serves as the "not configured" default, so the option page colour
				// changes only when the XML gives some other colour.
				Color color = Xml.ReadChildElement<Color>(xml, "//SolutionBuilder/PropertyPage/ReadOnlyBackColor", Color.Transparent);
				if (Color.Transparent != color)
				{
					OptionPage.ReadOnlyBackColor = color;
				}

				color = Xml.ReadChildElement<Color>(xml, "//SolutionBuilder/PropertyPage/ReadOnlyForeColor", Color.Transparent);
				if (Color.Transparent != color)
				{
					OptionPage.ReadOnlyForeColor = color;
				}


				var MenuList = xml.SelectNodes("//SolutionBuilder/Menus/Menu");
				if (MenuList != null)
				{
					// One SBMenu object is reused until a read succeeds with a new ID; only then
					// is a fresh object created. For example, a second "File" menu is read into a
					// new object, is not added, and that object is refilled by the next node.
					SBMenu menu = new SBMenu();
					foreach (XmlNode node in MenuList)
					{
						if (menu.ReadXml(node))
						{
							if (!Menus.ContainsKey(menu.ID))
							{
								Menus.Add(menu.ID, menu);
								menu = new SBMenu();
							}
						}
					}
				}



				var FolderList = xml.SelectNodes("//SolutionBuilder/ProcedureFolders/Folder");
				if (FolderList != null)
				{
					foreach (XmlNode node in FolderList)
					{
						// The text is stored as written, without path resolution.
						ProcedureFolders.Add(node.InnerText);
					}
				}

				var ActionList = xml.SelectNodes("//SolutionBuilder/Actions/Action");
				if (ActionList != null)
				{
					foreach (XmlNode node in ActionList)
					{
						// Only actions whose ReadXml succeeds are kept. Duplicates are allowed,
						// and PerformActions runs them in this order.
						SBAction action = new SBAction();
						if (action.ReadXml(node))
						{
							Actions.Add(action);
						}
					}
				}
				
				var btnList = xml.SelectNodes("//SolutionBuilder/HiddenButtons/Button");
				if (btnList != null)
				{
					foreach (XmlNode node in btnList)
					{
						// Stored in lower case, so lookups against this list have to lower-case
						// their button names too.
						HiddenButtons.Add(node.InnerText.ToLower());
					}
				}



			}
			catch (Exception)
			{
				MsgBox(Resources.INVALID_SOLUTIONBUILDER_XML);
			}
		}

		/// <summary>
		/// Finds the solution folder, refuses to continue if another editor holds this folder, sets
		/// path macros, recreates the log and calls Reset before raising Opened. _FilePath is
		/// updated even when the method returns early.
		/// </summary>
		public static OpenResult Open(string Dir, string FilePath = "", bool Reopen = false)
		{
			bool isFilePath = !string.IsNullOrEmpty(FilePath);
			_FilePath = FilePath;


			// Without a Dir, walks up from the file's folder to the first ancestor holding
			// zenrelia.ini. If none has it, the configured $SUPPORTDIR is used.
			if (string.IsNullOrEmpty(Dir))
			{
                /* Given a file path get the support path */
                if (isFilePath)
	            {
                    // Example: for C:\S\Test\a.vcl it checks C:\S\Test and then C:\S, and stops at
                    // the first folder holding zenrelia.ini. At a drive root GetDirectoryName
                    // returns null, which ends the loop.
                    string sFind = Path.GetDirectoryName(FilePath);
                    while (!string.IsNullOrEmpty(sFind))
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(sFind, "zenrelia.ini")))
                        {
                            Dir = sFind;
                            break;
                        }
                        try
                        {
                            sFind = Path.GetDirectoryName(sFind);
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }

	            }

				if (string.IsNullOrEmpty(Dir))
				{
                    Dir = INI.Read(null, "$SUPPORTDIR", "");
				}
			}

			// Trailing separators are removed so that later Dir + "\\" joins give one separator
			// and Name returns the last folder.
			Dir = Dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			EventWaitHandle handle = null;
			// A reopen skips the check: this process already holds the folder's event, so
			// CheckEditing would report AlreadyOpen.
			if (!Reopen)
			{
				string eventName;
				if (CheckEditing(Dir, out eventName))
				{
					return OpenResult.AlreadyOpen;
				}

				// Create an event that signals the fact that we're editing.
				try
				{
					// The event's existence under eventName is what CheckEditing in another
					// process detects. If creation fails, Unknown is returned before any solution
					// state changes.
					handle = new EventWaitHandle(false, EventResetMode.ManualReset, eventName);
				}
				catch (Exception)
				{
					return OpenResult.Unknown;
				}
			}
			
			// Everything from here on runs only once the editing lock is held.
			_IsModule = ConsoleNativeUtil.IsModulePath(Dir);
			_Dir = Dir;
			// The SupportDir macro always gets a trailing backslash so macro paths append file
			// names directly.
			INI.SetMacro("SupportDir", _Dir + "\\");
			string support = INI.Read("SUPPORTDIR", "", "\\zenrelia.app\\config.ini");
			string data = INI.Read("DATADIR", "", "\\zenrelia.app\\config.ini");
			// DataDir is redirected only when the configured DATADIR starts with the configured
			// SUPPORTDIR (ignoring case); the rest of the path is combined with the new folder.
			// Otherwise the DataDir macro is left as it was.
			if (data.StartsWith(support, StringComparison.OrdinalIgnoreCase))
			{
				data = Path.Combine(_Dir, data.Substring(support.Length));
				INI.SetMacro("DataDir", data);
			}

			// In design mode RDB is reconnected to LOCAL and pilot files are created before the
			// collections load.
			if (AppInfo.DesignMode)
			{
				RDB.RDBDisconnect();
				RDB.RDBConnect("LOCAL");
				RDB.CreatePilotFiles();
			}


            /* To avoid running into ADMIN privilage issues always write log file to the log directory */
            _LogFilePath = Path.Combine(_Dir, "logs");
            if (!Directory.Exists(_LogFilePath))
            {
                Directory.CreateDirectory(_LogFilePath);
            }
            _LogFilePath = Path.Combine(_LogFilePath, "SolutionBuilder.log");
			// Deleting the old log means it holds only this session's entries.
			if (System.IO.File.Exists(_LogFilePath))
			{
				System.IO.File.Delete(_LogFilePath);
			}

			// The held handle is taken out of _SingleInstance so that the Dispose inside Reset
			// does not close it; it is stored back right after.
			if (Reopen)
			{
				handle = _SingleInstance;
				_SingleInstance = null;
			}

			Reset();


			// On a first open this is the event just created; Reset has already disposed any
			// previous one.
			_SingleInstance = handle;

			if (Opened != null)
			{
				Opened(null, null);
			}

			return OpenResult.OK;
		}

		/// <summary>
		/// Strips Dir only when FullPath starts with Dir followed by a separator, ignoring case;
		/// any other path is returned unchanged. Example: with Dir C:\S, "C:\S\\Test\a.vcl" becomes
		/// "Test\a.vcl", while "C:\S2\x" is returned as is because no separator follows "C:\S".
		/// </summary>
		public static string GetRelativePath(string FullPath)
		{
			if (!FullPath.StartsWith(Dir + "\\", StringComparison.InvariantCultureIgnoreCase) && !FullPath.StartsWith(Dir + "/", StringComparison.InvariantCultureIgnoreCase))
			{
				return FullPath;
			}

			string relPath = FullPath.Substring(Dir.Length + 1);
			while (relPath.Length > 0 && ('\\' == relPath[0] || '/' == relPath[0]))
			{
				relPath = relPath.Substring(1);
			}

			return relPath;
		}


		/// <summary>
		/// Builds T through its parameterless constructor and registers it in _Collections. The
		/// order of calls in Reset is therefore the order Save and Find use.
		/// </summary>
		internal static T CreateCollection<T>()
		{
			T o = (T)Activator.CreateInstance(typeof(T));
			ISolutionCollection factory = o as ISolutionCollection;
			_Collections.Add(factory);
			return o;
		}

		/// <summary>
		/// Same as the overload above, but passes Arg1 to T's constructor.
		/// </summary>
		internal static T CreateCollection<T>(object Arg1)
		{
			T o = (T)Activator.CreateInstance(typeof(T), Arg1);
			ISolutionCollection factory = o as ISolutionCollection;
			_Collections.Add(factory);
			return o;
		}

		public static bool IsBRIRIBEX
		{
			get { return _IsBRIRIBEX; }
		}

		public static bool BatteryAppUsesArrays
		{
			get { return _BatteryAppUsesArrays; }
		}

		/// <summary>
		/// Read from config.ini on first use after each Reset, defaulting to false.
		/// </summary>
		public static bool ModuleRevisionControl
		{
			get
			{
				if (null == _ModuleRevisionControl)
				{
					_ModuleRevisionControl = INI.ReadBOOL("ModuleRevisionControl", false, "\\zenrelia.app\\config.ini");
				}

				return (bool)_ModuleRevisionControl;
			}
		}

		/// <summary>
		/// Read on first use after each Reset; defaults to false. CheckRealtimeVCL below does the
		/// same but defaults to true.
		/// </summary>
		public static bool Support1KHz
		{
			get
			{
				if (null == _Support1KHz)
				{
					_Support1KHz = INI.ReadBOOL("Support1KHz", false);
				}

				return (bool)_Support1KHz;
			}
		}

		public static bool CheckRealtimeVCL
		{
			get
			{
				if (null == _CheckRealtimeVCL)
				{
					_CheckRealtimeVCL = INI.ReadBOOL("CheckRealtimeVCL", true);
				}

				return (bool)_CheckRealtimeVCL;
			}
		}

		/// <summary>
		/// Reset sets _IsBRIRIBEX before clearing this cache, so the first read after a Reset
		/// reflects the new solution.
		/// </summary>
		public static bool HideSystemProcs
		{
			get
			{
				if (null == _HideSystemProcs)
				{
					// System procedures are hidden only for BRIRIBEX solutions, and only when not in
					// developer mode or when running in design mode.
					_HideSystemProcs = (IsBRIRIBEX && (!INI.ReadBOOL("DeveloperMode", false) || AppInfo.DesignMode));
				}

				return (bool)_HideSystemProcs;
			}
		}

		/// <summary>
		/// The order matters. BeforeReset fires before any teardown; INI flags are re-read after
		/// Open has set the SupportDir macro; the read-only list is loaded before the collections
		/// are built; the editing event is disposed after them; and the two script collections are
		/// created last, after ReadSettings has filled ProcedureFolders, Menus and Actions.
		/// </summary>
		public static void Reset()
		{
			// Makes StepTaskDlg fetch procedure text from VCLScripts through GetProcedureLines.
			Console.StepTaskDlg.GetProcedureLines = GetProcedureLines;

			if (BeforeReset != null)
			{
				BeforeReset(null, null);
			}

			if (HomePageActions != null)
			{
				HomePageActions.KillActions();
				HomePageActions = null;
			}


			SolutionBuilderLock.ResetDevelopmentFeaturesCache();

		    _Modularity = INI.ReadBOOL("Modularity", false);

			_IsBRIRIBEX = INI.IsSolutionBcTS();
			_BatteryAppUsesArrays = _IsBRIRIBEX && INI.ReadBOOL("BatteryAppUsesArrays", false);
		    // Clearing the caches makes the lazy properties read again for this solution.
		    _ModuleRevisionControl = null;
			_Support1KHz = null;
			_CheckRealtimeVCL = null;
			_HideSystemProcs = null;



			ExternalFolder = INI.Read("ExternalFolder");

			// The old collection objects leave the list here, so nothing saves or searches them
			// any more.
			_Collections.Clear();
			CurrentCollection = null;
			Console.LayoutForm.LayoutPreviewLargeSize = null;
			Console.LayoutForm.ResetLoadOnStartupDefault();
			// Any iView started for the previous solution is killed.
			StopiView();

			// Loaded before any collection is built, so IsFileReadOnly already has its list while
			// collections load.
			LoadReadOnlyFiles();

			LoadUnits();
			ChanAssign.Reset();
			BaseCalculationCollection.RateInfo.Reset();

			Picklists = CreateCollection<PicklistCollection>();
			Layouts = CreateCollection<LayoutCollection>();
			// Layouts.Init runs right after creation, before the remaining collections exist.
			Layouts.Init();
			Schedules = CreateCollection<ScheduleCollection>();
			Batteries = CreateCollection<BatteryCollection>();
			BatteryTypes = CreateCollection<BatteryTypeCollection>();
			StepConditions = CreateCollection<StepConditionCollection>();
			SetValueTables = CreateCollection<SetValueTablesCollection>();
			Parameters = CreateCollection<ParametersCollection>();
			Circuits = CreateCollection<CircuitsCollection>();
			DataQualityGroups = CreateCollection<DataQualityGroupCollection>();
			DBFiles = CreateCollection<DBFileCollection>();
			Limits = CreateCollection<LimitCollection>();
			LogOrderLists = CreateCollection<LogOrderListCollection>();
			Calc10Hz = CreateCollection<Calc10HzCollection>();
			Calculations = CreateCollection<CalculationCollection>();
            PythonCalcs = CreateCollection<PythonCalcsCollection>();
		    DynamicCalculations = CreateCollection<DynamicCalcCollection>();
			MasterSchedules = CreateCollection<MasterScheduleCollection>();
			Toolbars = CreateCollection<ToolbarCollection>();
			Devices = CreateCollection<DeviceCollection>();
			TestNotes = CreateCollection<TestNotesCollection>();
			InterVars = CreateCollection<InterVarCollection>();
			LogHeaderForms = CreateCollection<LogHeaderFormsCollection>();
			WebReports = CreateCollection<WebReportCollection>();
			DataLogs = CreateCollection<DataLogsCollection>();
			Modules = CreateCollection<ModuleCollection>();
			SysModule = CreateCollection<SystemModuleCollection>();
			PIDSettings = CreateCollection<PIDSettingsCollection>();
			ControlModes = CreateCollection<ControlModesCollection>();
			ControlGroups = CreateCollection<ControlGroupCollection>();
			LookupTables = CreateCollection<LookupTableCollection>();
			PlotBuffer = CreateCollection<PlotBufferCollection>();
			TopBar = CreateCollection<TopBarCollection>();
		    BlackBoxSettings = CreateCollection<BlackBoxSettingsCollection>();
		    Lookup1DTables = CreateCollection<Lookup1DTablesCollection>();

			// Disposing drops this process's editing marker; Open creates or restores one after
			// Reset returns.
			if (_SingleInstance != null)
			{
				_SingleInstance.Dispose();
			}

			_SingleInstance = null;
			Title = "";
			
			Menus.Clear();
			ProcedureFolders.Clear();
			Plugins.Clear();
			Actions.Clear();
			HiddenButtons.Clear();


			string xmlFilePath = "";
			// XmlFile is taken relative to Dir. If that file is missing, a message is shown and
			// ReadSettings then returns without reading anything.
			if (!string.IsNullOrEmpty(XmlFile))
			{
				xmlFilePath = Path.Combine(Dir, XmlFile);
				if (!File.Exists(xmlFilePath))
				{
					Solution.MsgBox(string.Format(Resources.ERR_XML_FILE_NOT_FOUND, xmlFilePath));
				}
			}
			else
			{
				xmlFilePath = TORSANORUtil.FindSupportFile("", "SolutionBuilder.xml");
			}

			ReadSettings(xmlFilePath);

			
			PythonScripts = CreateCollection<PythonScriptCollection>();
			VCLScripts = CreateCollection<VCLScriptCollection>();
        }


		public static bool IsSaving
		{
			get { return _IsSaving; }
		}

		/// <summary>
		/// Saves every dirty collection, then every plugin, and marks the solution as needing a
		/// build when build-relevant collections changed. One failure does not stop the rest; the
		/// result is false if any step failed.
		/// </summary>
		public static bool Save()
		{
			bool success = true;
			_IsSaving = true;

			HashSet<string> filesAdded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			HashSet<string> filesDeleted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// Captured before any collection is saved, while the dirty flags still describe the
			// unsaved edits.
			bool bRequiresBuild = VCLScripts.IsDirty || SetValueTables.IsDirty || Calculations.IsDirty || DynamicCalculations.IsDirty || DBFiles.IsDirty || InterVars.IsDirty || Limits.IsDirty || DataQualityGroups.IsDirty || Parameters.IsDirty || Calc10Hz.IsDirty;
			
			foreach (var c in _Collections)
			{
				if (c.IsDirty)
				{
					// Collections that implement ISolutionCollection3 share two case-insensitive
					// sets during their Save, so every file added or deleted ends up in one place
					// for Modules.UpdateFiles.
					ISolutionCollection3 i = c as ISolutionCollection3;
					if (i != null)
					{
						i.FilesAdded = filesAdded;
						i.FilesDeleted = filesDeleted;
					}

					if (!c.Save())
					{
						success = false;
					}

					// The shared sets are detached again so the collection does not keep them
					// after its Save.
					if (i != null)
					{
						i.FilesAdded = null;
						i.FilesDeleted = null;
					}

					// An exact type match, so only these two collections get their thumbnail
					// folders cleaned.
					if (c.GetType() == typeof (LayoutCollection) || c.GetType() == typeof(ToolbarCollection))
					{
						UpdateThumbnailFiles(c);
					}
				}
			}
				
			Modules.UpdateFiles(filesAdded, filesDeleted);
			
			// Plugins are written even when collections failed. An exception is logged with the
			// plugin's type and assembly and counts as a failure.
			foreach (var i in Plugins)
			{
				try
				{
					if (!i.ReadWrite(false, Dir))
					{
						success = false;
					}
				}
				catch (System.Exception e)
				{
					Type t = i.GetType();
					Log(string.Format("Unable to save using plugin \"{0}\" from file \"{1}\": {2}", t.FullName, t.Assembly.CodeBase, e.Message));
					success = false;
				}
			}

			// The unbuilt state is set only after a fully successful save; a failed save leaves
			// LatestSaveBuilt as it was.
			if (bRequiresBuild && success)
			{
				LatestSaveBuilt = false;				
			}

			_IsSaving = false;
			return success;
		}

		/// <summary>
		/// Runs TestMgr.exe hidden with the default arguments plus /ExportSolution and blocks until
		/// it exits; its exit code is not checked.
		/// </summary>
		public static void Export()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo()
			{
				WorkingDirectory = Solution.ExecuteDir,
				FileName = Path.Combine(Solution.ExecuteDir, "TestMgr.exe"),
				Arguments = Module.GetDefaultTestMgrArgs() + " /ExportSolution",
				WindowStyle = ProcessWindowStyle.Hidden,
				UseShellExecute = false,
				CreateNoWindow = true,
			};

			Process p = Process.Start(startInfo);
			p.WaitForExit();
		}

		/// <summary>
		/// This function checks for obsolete .png images for
		/// thumbnails and deletes them
		/// </summary>
		private static void UpdateThumbnailFiles(ISolutionCollection sc)
		{
			string path = "";
			string fileExt = "";
			HashSet<string> validEntries = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			if (sc.GetType() == typeof(ToolbarCollection))
			{
				BindingList<Toolbar> tbList = sc.Items as BindingList<Toolbar>;
				foreach (Toolbar tool in tbList) validEntries.Add(tool.DisplayName);
				path = INI.Read("", "$SUPPORTDIR\\Toolbar\\");
			}
			else if (sc.GetType() == typeof(LayoutCollection))
			{
				fileExt = ".layout";
				BindingList<Layout> lyList = sc.Items as BindingList<Layout>;
				foreach (Layout layout in lyList) validEntries.Add(layout.DisplayName + fileExt);
				path = INI.Read("", "$SUPPORTDIR\\Layouts\\");
			}
			
			// For any other collection type the path stays empty, Directory.Exists("") is false,
			// and nothing is deleted.
			if (Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path, "*.png", SearchOption.TopDirectoryOnly);
				for (int x = 0; x < files.Length; ++x)
				{
					string entry;
					if (string.IsNullOrEmpty(fileExt))
					{
						entry = Path.GetFileNameWithoutExtension(files[x]);
					}
					else
					{
						entry = Path.GetFileName(files[x]);
						int i = entry.LastIndexOf(fileExt);
						// i > 0 leaves a name that starts with ".layout", or lacks it, compared
						// whole, so such a thumbnail is deleted unless it matches exactly.
						if (i > 0)
						{
							entry = entry.Substring(0, i + fileExt.Length);
						}
					}
					if (!validEntries.Contains(entry))
					{
						try
						{
							// A file that cannot be deleted is left in place without error.
							File.Delete(files[x]);
						}
						catch {}
					}
				}
			}
		}

		/// <summary>
		/// Formats the message with the last folder name of the target. SaveFailed, and any value
		/// not listed, falls through to ERR_SAVEAS_SAVEFAILED.
		/// </summary>
		public static string GetSaveAsError(SaveAsResult result, string NewSolutionDir)
		{
			if (SaveAsResult.OK == result)
			{
				return "";
			}

			string newSolutionName = Path.GetFileName(NewSolutionDir);

			string errMsg;
			if (SaveAsResult.CopyFailed == result)
			{
				errMsg = string.Format(Resources.ERR_SAVEAS_COPYFAILED, newSolutionName);
			}
			else if (SaveAsResult.Running == result)
			{
				errMsg = string.Format(Resources.ERR_SAVEAS_RUNNING, newSolutionName);
			}
			else if (SaveAsResult.Editing == result)
			{
				errMsg = string.Format(Resources.ERR_SAVEAS_EDITING, newSolutionName);
			}
			else
			{
				errMsg = string.Format(Resources.ERR_SAVEAS_SAVEFAILED, newSolutionName);
			}

			return errMsg;
		}

		/// <summary>
		/// Copies the open solution to NewSolutionDir and saves the pending edits into the copy,
		/// while the editor stays on the original folder. Any failure removes the target folder.
		/// </summary>
		public static SaveAsResult SaveAs(string NewSolutionDir)
		{
			if (CheckEditing(NewSolutionDir))
			{
				return SaveAsResult.Editing;
			}

			if (CheckActive(NewSolutionDir))
			{
				return SaveAsResult.Running;
			}

			if (Directory.Exists(NewSolutionDir))
			{
				// An existing target folder is deleted before the copy, so its earlier contents
				// are gone even if the copy then fails.
				Directory.Delete(NewSolutionDir, true);
			}


			SaveAsResult result = SaveAsResult.OK;
			string tempDir = _Dir;
			if (!ConsoleNativeUtil.CopyFolder(tempDir, NewSolutionDir))
			{
				result = SaveAsResult.CopyFailed;
			}
			else
			{
				// While Save runs, Dir and the SupportDir macro name the copy.
				_Dir = NewSolutionDir;
				INI.SetMacro("SupportDir", NewSolutionDir + "\\");
				if (!Save())
				{
					result = SaveAsResult.SaveFailed;
				}

				// Restored whether or not Save succeeded.
				_Dir = tempDir;
				INI.SetMacro("SupportDir", tempDir + "\\");
			}

			if (SaveAsResult.OK != result)
			{
				try
				{
					Directory.Delete(NewSolutionDir, true);
				}
				catch (System.Exception)
				{
				}
			}

			return result;
		}
		
		public static int BuildExitCode
		{
			get { return _BuildExitCode; }
		}

		/// <summary>
		/// Prefixes "-local &lt;Dir&gt;\" to Args and starts vxin_exec hidden. The result reports
		/// only whether the process started; whether it finished within MaxWaitMs, and its exit
		/// code, are not reflected.
		/// </summary>
		public static bool WaitForVxinExec(string Args, int MaxWaitMs)
		{
			Args = "-local " + Solution.Dir + "\\ " + Args;

			Process p;
			try
			{
				p = Process.Start(new ProcessStartInfo()
				{
					Arguments = Args,
					FileName = Path.Combine(Solution.ExecuteDir, "vxin_exec.exe"),
					WindowStyle = ProcessWindowStyle.Hidden,
				});
			}
			catch (Exception)
			{
				return false;
			}

			p.WaitForExit(MaxWaitMs);
			return true;
		}

		/// <summary>
		/// Runs two steps, each allowed 120 000 ms: regenerating io.fib through vxin_exec, then
		/// TestBuilder with -nolink -rebuild. It returns false only when a process cannot be
		/// started, so callers read BuildExitCode for the outcome.
		/// </summary>
		public static bool Build()
		{
			Console.Shared.RDB.RDBResetCreateDBErrorNotified();

			_BuildExitCode = 0;
			const int WaitMs = 120*1000;

			// Regenerate the .fib files.
			string Args = "-parse " + Solution.Dir + "\\dumdum.txt -object " + Solution.Dir + "\\io.fib -objectupdate";
			if (!WaitForVxinExec(Args, WaitMs))
			{
				return false;
			}


			// TestBuilder is started directly rather than through WaitForVxinExec because its exit
			// code and timeout are needed here.
			Args = "-local " + Dir + "\\ -nolink -rebuild";
			Process p;
			try
			{
				p = Process.Start(Path.Combine(Solution.ExecuteDir, "TestBuilder.exe"), Args);
			}
			catch (Exception)
			{
				return false;
			}

			if (!p.WaitForExit(WaitMs))
			{
				_BuildExitCode = -2;
			}
			else
			{
				_BuildExitCode = p.ExitCode;
			}

			// Set even when TestBuilder timed out or returned a non-zero code.
			LatestSaveBuilt = true;
			return true;
		}

		/// <summary>
		/// Parses one procedure file at 100 Hz into testmgr.fib and writes errors to
		/// logs\autotest.log. An unreadable or empty log counts as a pass; otherwise the log text
		/// is shown in DlgParseError and the result is true only if that dialog returns OK.
		/// </summary>
		public static bool ParseProcedureFile(string strProcFile, bool bDynCalcCell = false)
		{
			const int WaitMs = 120 * 1000; //Wait max of 2 minutes for parse to finish

			string LogPath = Solution.Dir + "\\logs\\autotest.log";
			string Args = "-scanratehz 100 -parse " + strProcFile + " -objectupdate -error " + LogPath + " -object " + Solution.Dir + "\\testmgr.fib";
			if (!WaitForVxinExec(Args, WaitMs))
			{
				return false;
			}

			System.IO.StreamReader LogFile = null;
			try
			{
				LogFile = new System.IO.StreamReader(LogPath);
			}
			catch (Exception)
			{
			}
			// A log that cannot be opened is treated as no errors.
			if (LogFile == null)
				return true;
			string strLog;
			try
			{
				strLog = LogFile.ReadToEnd();
			}
			catch (Exception)
			{
				return true;
			}
			finally
			{
				LogFile.Close();
			}
			strLog = strLog.Trim();
			if (strLog.Length == 0)
			{
				// The success message appears only for dynamic-calc cell checks.
				if (bDynCalcCell)
					Solution.MsgBox("Syntax checking passed!");
				return true;
			}

			DlgParseError dlg = new DlgParseError();
			dlg.bFromDynaCalcCell = bDynCalcCell;
			dlg.strErr = strLog;
			if (dlg.ShowDialog() == DialogResult.OK)
				return true;
			return false;
		}
		/// <summary>
		/// Escapes the text and then turns only "*" back into ".*", anchored at both ends. Example:
		/// "a*b" becomes "^a.*b$". The match is case-sensitive, so GetProcedureFiles lower-cases
		/// both sides.
		/// </summary>
		public static string WildCardToMatch(string value)
		{
			return "^" + Regex.Escape(value).Replace("\\*", ".*") + "$";
		}

		/// <summary>
		/// Returns -1 when no VCL script has that name (ignoring case). When the text is MaxLen
		/// characters or longer, it writes nothing and returns the needed size: text length + 1,
		/// e.g. 11 for a 10-character text with MaxLen 10. Otherwise it appends the text to sb and
		/// returns 0.
		/// </summary>
		public static int GetProcedureLines(string Name, StringBuilder sb, int MaxLen)
		{
			var Script = VCLScripts.List.FirstOrDefault(x => string.Compare(x.Name, Name, true) == 0);
			if (null == Script)
			{
				return -1;
			}

			if (Script.Text.Length >= MaxLen)
			{
				return Script.Text.Length + 1;
			}

			sb.Append(Script.Text);
			return 0;
		}

		/// <summary>
		/// An empty SubDir gives an empty array. A SubDir with "*" matches the immediate folders
		/// under Dir\Test against the pattern; without "*" it lists that folder, optionally limited
		/// to included procedure folders.
		/// </summary>
		public static string[] GetProcedureFiles(string SubDir, string Pattern = null, bool Recurse = false, bool CheckExternal = false, bool bExcludeProcInactiveFolder = false, List<string> FilePaths = null)
		{
			string CriticalPath;
			List<string> lstProcFile = new List<string>();
			if (!string.IsNullOrEmpty(SubDir))
			{
				if (SubDir.IndexOf("*") != -1)
				{
					if (SubDir.StartsWith("$SUPPORTDIR\\", StringComparison.InvariantCultureIgnoreCase))
						SubDir = SubDir.Substring("$SUPPORTDIR\\".Length);

					string strSubDirOld = SubDir;
					if (strSubDirOld.Length > 0 && strSubDirOld.Substring(0, 1) != "\\")
						strSubDirOld = "\\" + strSubDirOld;
					// A pattern ending in \test\* or \test\*\ also takes the files directly in
					// Dir\Test, not recursively. Example: "$SUPPORTDIR\Test\*" becomes "\Test\*"
					// here and qualifies.
					if ((strSubDirOld.Length >= 8 && strSubDirOld.Substring(strSubDirOld.Length - 8).ToLower() == "\\test\\*\\") ||
					    (strSubDirOld.Length >= 7 && strSubDirOld.Substring(strSubDirOld.Length - 7).ToLower() == "\\test\\*"))
						lstProcFile.AddRange(GetFiles(Dir + "\\Test\\", Pattern, false, false, FilePaths));

					CriticalPath = Path.Combine(Dir, SubDir).ToLower();
					string[] dirRootFolder = _GetDirectories(Dir + "\\Test", FilePaths);
					for (int x = 0; x < dirRootFolder.Length; ++x)
					{
						//Check Test sub dir
						string strDir = System.IO.Path.GetFileName(dirRootFolder[x]).ToLower();
						if (!bExcludeProcInactiveFolder || VCLScripts.IsFolderIndcluded(strDir))
						{
							// Each child folder, lower-cased with a trailing backslash, is tested
							// against the lower-cased pattern. Example: with Dir C:\S,
							// "c:\s\test\cells\" matches the pattern built from "c:\s\test\*".
							if (System.Text.RegularExpressions.Regex.IsMatch(dirRootFolder[x].ToLower() + "\\", WildCardToMatch(CriticalPath)))
								lstProcFile.AddRange(GetFiles(dirRootFolder[x] + "\\", Pattern, Recurse, CheckExternal, FilePaths));
						}
					}
				}
				else
				{
					if (bExcludeProcInactiveFolder)
					{
						string strInitial = SubDir.ToLower();
						// A drive path, or a macro path outside $supportdir\test, is expanded
						// through INI.Read and listed without recursion, and errors are ignored.
						// Example: "$DATADIR\Procs" takes this branch.
						if (strInitial.Substring(1, 1) == ":" || ((strInitial.IndexOf("$") == 0) && (strInitial.IndexOf("$supportdir\\test") == -1)))
						{
							//Not in the test folder
							try
							{
								SubDir = INI.Read(null, SubDir, "");
								lstProcFile.AddRange(_GetFiles(SubDir, Pattern, SearchOption.TopDirectoryOnly, FilePaths));
							}
							catch (Exception) { }
						}
						else
						{
							// Otherwise only the last folder name decides: "test" is always
							// listed, and any other name only when VCLScripts includes it.
							// Example: "Test\Cells\" gives "cells".
							string strFolderName = SubDir;
							if (!string.IsNullOrEmpty(strFolderName) && strFolderName.EndsWith("\\"))
								strFolderName = strFolderName.Substring(0, strFolderName.Length - 1);
							int nIndex = strFolderName.LastIndexOf('\\');
							if (nIndex != -1)
								strFolderName = strFolderName.Substring(nIndex + 1).ToLower();
							strFolderName = strFolderName.ToLower();
							if ((strFolderName == "test") || VCLScripts.IsFolderIndcluded(strFolderName))
								lstProcFile.AddRange(GetFiles(SubDir, Pattern, Recurse, CheckExternal, FilePaths));
						}
					}
					else
					{
						lstProcFile.AddRange(GetFiles(SubDir, Pattern, Recurse, CheckExternal, FilePaths));
					}
				}
			}

			return lstProcFile.ToArray();
		}

		/// <summary>
		/// Matches the whole string, ignoring case: "?" takes one character and "*" any run. When a
		/// literal fails, it goes back to the last "*" and lets it take one more character.
		/// Example: "ab.c" against "*.c" skips "a" and "b", then matches ".c".
		/// </summary>
		public static bool WildcardMatch(string s, string p)
		{
			#region Wildcard Description From Wikipedia

			// ----------------------------------------------------------
			//Wildcard description from WikiPedia at Apr 16, 2013
			//  Character	Description
			//  ?	Matches any single character.
			//  *	Matches zero or more characters.
			//
			//Examples of Wildcard:
			//  *.* -- All files
			//  *.exe -- All executable files
			//  file.* -- All types of files named "file"
			//  data?.txt -- Several files ranging from "data1.txt" to "data9.txt"

			#endregion

			int sIndex = 0, pIndex = 0;
			// iIndex is where in s the current "*" started taking characters; each backtrack moves
			// it one place further.
			int starIndex = -1, iIndex = sIndex;

			while (sIndex < s.Length)
			{
				if ((pIndex < p.Length) && ((p[pIndex] == '?') || (char.ToLowerInvariant(p[pIndex]) == char.ToLowerInvariant(s[sIndex]))))
				{
					++sIndex;
					++pIndex;
				}
				else if ((pIndex < p.Length) && (p[pIndex] == '*'))
				{
					starIndex = pIndex;
					++pIndex;
					iIndex = sIndex;
				}
				else if (starIndex != -1)
				{
					pIndex = starIndex + 1;
					sIndex = ++iIndex;
				}
				else
				{
					return false;
				}
			}

			// Trailing stars match nothing, so "abc" matches "abc*".
			while ((pIndex < p.Length) && (p[pIndex] == '*'))
				++pIndex;

			return pIndex == p.Length;
		}

		/// <summary>
		/// Turns "/" into "\", collapses repeated backslashes until none remain, and strips
		/// trailing ones. Example: "C:/S//Test/" becomes "C:\S\Test".
		/// </summary>
		private static string _FixFolder(string Folder)
		{
			Folder = Folder.Replace('/', '\\');
			while (true)
			{
				string tmp = Folder.Replace("\\\\", "\\");
				if (tmp.Length == Folder.Length)
				{
					break;
				}

				Folder = tmp;
			}
			while (Folder.Length > 0 && '\\' == Folder[Folder.Length - 1])
			{
				Folder = Folder.Substring(0, Folder.Length - 1);
			}
			
			return Folder;
		}

		/// <summary>
		/// With no FilePaths it lists the disk. Otherwise it derives the immediate child folders of
		/// Folder from the files' parent folders, case-insensitively, keeping the first spelling
		/// seen. A child folder appears only if some path lies directly in it:
		/// C:\S\Test\Cells\a.vcl gives C:\S\Test\Cells, while a file only in Cells\Sub gives
		/// nothing.
		/// </summary>
		private static string[] _GetDirectories(string Folder, List<string> FilePaths)
		{
			if (FilePaths == null)
			{
				return Directory.GetDirectories(Folder);
			}

			Folder = _FixFolder(Folder);
			
			var list = new List<string>();
			var hash = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string s in FilePaths)
			{
				string dir = Path.GetDirectoryName(s);

				if (dir.StartsWith(Folder, StringComparison.OrdinalIgnoreCase) &&
				    (dir.Length > Folder.Length) && ('\\' == dir[Folder.Length]) &&
				    (dir.IndexOf('\\', Folder.Length + 1) < 0) &&
				    !hash.Contains(dir))
				{
					list.Add(dir);
					hash.Add(dir);
				}
			}

			return list.ToArray();
		}

		private static string[] _GetFiles(string Folder, string Pattern, SearchOption so, List<string> FilePaths)
		{
			if (FilePaths == null)
			{
				// On disk all names are listed and then filtered with WildcardMatch, except that
				// "*.*" keeps every file.
				return Directory.GetFiles(INI.FixPath(Folder), "*", so).Where(f => Pattern == "*.*" || WildcardMatch(Path.GetFileName(f), Pattern)).ToArray();   // folder and file names in any case, as Windows finds them
			}

			// In the path-list branch "*.*" goes through WildcardMatch like any other pattern, so
			// names without a dot do not match it.
			Folder = _FixFolder(Folder);
			var list = new List<string>();
			foreach (string s in FilePaths)
			{
				if (SearchOption.AllDirectories == so)
				{
					if (s.StartsWith(Folder, StringComparison.OrdinalIgnoreCase) &&
					    (s.Length > Folder.Length) &&
					    ('\\' == s[Folder.Length]) &&
					    WildcardMatch(Path.GetFileName(s), Pattern))
					{
						list.Add(s);
					}
				}
				else
				{
					// Top-level only: the last backslash must sit exactly at Folder.Length.
					// Example: for "C:\S\Test" (9 characters), "C:\S\Test\a.vcl" qualifies and
					// "C:\S\Test\x\a.vcl" does not.
					int i = s.LastIndexOf('\\');
					if ((i == Folder.Length) &&
					    s.StartsWith(Folder, StringComparison.OrdinalIgnoreCase) &&
					    WildcardMatch(s.Substring(i + 1), Pattern))
					{
						list.Add(s);
					}
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Lists files under Dir, optionally over ExternalFolder, and returns an empty array on any
		/// error. With no Pattern, the last path segment becomes the pattern only if it contains
		/// "*": "Test\*.vcl" gives folder "Test" and pattern "*.vcl", while "Test\Cells" keeps its
		/// folder and lists "*.*".
		/// </summary>
		public static string[] GetFiles(string SubDir, string Pattern = null, bool Recurse = false, bool CheckExternal = false, List<string> FilePaths = null)
		{
			try
			{
				if (SubDir.StartsWith("$SUPPORTDIR\\", StringComparison.InvariantCultureIgnoreCase))
					SubDir = SubDir.Substring("$SUPPORTDIR\\".Length);

				if (null == Pattern)
				{
					int i;
					// Scans backwards to the last separator of either kind; i ends at -1 when
					// there is none.
					for (i = SubDir.Length - 1;
						i >= 0 && SubDir[i] != Path.DirectorySeparatorChar && SubDir[i] != Path.AltDirectorySeparatorChar;
						--i) ;

					if (i >= 0)
					{
						Pattern = SubDir.Substring(i + 1);
						if (Pattern.IndexOf("*") == -1)
						{
							Pattern = "";
						}
						else
						{
							SubDir = SubDir.Substring(0, i);
						}
					}
					else if ((SubDir.IndexOf("\\") == -1) && (SubDir.IndexOf("*") != -1))
					{
						// A bare wildcard such as "*.vcl" lists the solution folder itself.
						Pattern = SubDir;
						SubDir = "";
					}
				}

				SearchOption so = Recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

				if (null == Pattern || Pattern == "")
				{
					Pattern = "*.*";
				}

				// The external folder is used only when asked for, configured, and holding the
				// same subfolder; otherwise only Dir is listed.
				if (!CheckExternal || string.IsNullOrEmpty(ExternalFolder) || !System.IO.Directory.Exists(Path.Combine(ExternalFolder, SubDir)))
				{
					return _GetFiles(Path.Combine(Dir, SubDir), Pattern, so, FilePaths);
				}

				var files = new List<string>();
				var exists = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

				try
				{
					files = _GetFiles(Path.Combine(ExternalFolder, SubDir), Pattern, so, FilePaths).ToList();
					// External files come first and hide solution files with the same name without
					// extension. Example: an external a.vcl hides both a.vcl and a.bak from Dir
					// when the pattern takes both.
					foreach (string sFile in files)
					{
						string file = System.IO.Path.GetFileNameWithoutExtension(sFile);
						exists.Add(file);
					}
				}
				catch (Exception)
				{
				}

				try
				{
					string[] supportFiles = _GetFiles(Path.Combine(Dir, SubDir), Pattern, so, FilePaths);
					foreach (string sFile in supportFiles)
					{
						string file = System.IO.Path.GetFileNameWithoutExtension(sFile);
						if (!exists.Contains(file))
						{
							files.Add(sFile);
						}
					}
				}
				catch (Exception)
				{
				}

				return files.ToArray();
			}
			catch (Exception)
			{
			}

			return new string[0];
		}

        /// <summary>
        /// Lists subfolders of Dir\SubDir; any error, such as a missing folder, gives an empty
        /// array.
        /// </summary>
        public static string[] GetDirectories(string SubDir, bool Recurse)
        {
            try
            {
                SearchOption so = Recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                return System.IO.Directory.GetDirectories(Path.Combine(Dir, SubDir), "*", so);
            }
            catch (Exception)
            {
            }

            return new string[0];
        }

		/// <summary>
		/// The folder of this assembly, which need not be the running executable's folder;
		/// SystemDir is its parent.
		/// </summary>
		public static string ExecuteDir
		{
			get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
		}

		public static string SystemDir
		{
			get { return Path.GetDirectoryName(ExecuteDir); }
		}

		public static string Dir
		{
			get { return _Dir; }
		}

		/// <summary>
		/// The last segment of the solution folder. It depends on Open having trimmed trailing
		/// separators, and is empty before any Open.
		/// </summary>
		public static string Name
		{
			get { return Path.GetFileName(_Dir);  }
		}

		public static string FilePath
		{
			get { return _FilePath; }
			set { _FilePath = value; }
		}


        
		public static bool IsModule
		{
			get { return _IsModule; }
		}

		public static bool Modularity
		{
			get { return _Modularity; }
		}

		/// <summary>
		/// Both are true when any plugin is dirty. ChangesRequireRestart also ignores a dirty
		/// WebReports collection.
		/// </summary>
		public static bool IsDirty { get { return IsDirtyHelper(false); } }
		public static bool ChangesRequireRestart { get { return IsDirtyHelper(true); } }

		private static bool IsDirtyHelper(bool CheckRequireRestart)
		{
			foreach (var i in Plugins)
			{
				if (i.IsDirty())
				{
					return true;
				}
			}

			foreach (var c in _Collections)
			{
				if (c.IsDirty)
				{
					if (CheckRequireRestart && c == WebReports)
					{
						// No restart needed for web reports.
						continue;
					}

					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// True only while the mutex exists. The handle is closed at once, and any error reads as
		/// not running.
		/// </summary>
		private static bool IsRunning_AP
		{
			get
			{
				try
				{
					// The mutex will only exist if calneNix or Automation Panel is running.
					Mutex temp;
					if (Mutex.TryOpenExisting("Lock_ADT_CommonInterface", out temp))
					{
						temp.Close();
						return true;
					}
				}
				catch (Exception)
				{
				}

				return false;
			}
		}

		/// <summary>
		/// OpenExisting throws when no event has that name, so a missing event, like any other
		/// error, reads as not running.
		/// </summary>
		private static bool IsRunning_calneNixConsole
		{
			get
			{
				try
				{
					EventWaitHandle.OpenExisting("calneNixConsole");
					return true;
				}
				catch (Exception)
				{
				}

				return false;
			}
		}

		private static bool IsRunning_calneNixEXE
		{
			get
			{
				try
				{
					EventWaitHandle.OpenExisting("_calneNixEXE_");
					return true;
				}
				catch (Exception)
				{
				}

				return false;
			}
		}

		/// <summary>
		/// Checks for a Data_Engine process by name first, then the mutex and the two named events;
		/// any one of them counts.
		/// </summary>
		public static bool IsiTestRunning
		{
			get
			{
				if (Process.GetProcessesByName("Data_Engine").Length > 0)
				{
					// calneNix is running in classic mode.
					return true;
				}

				return (IsRunning_AP || IsRunning_calneNixConsole || IsRunning_calneNixEXE);
			}
		}
		/// <summary>
		/// Each check opens its named object again, so the answer reflects the moment of the call.
		/// </summary>
		public static string SysLauncher
		{
			get
			{
				// The calneNixEXE event takes precedence. calneNix.exe is also the fallback when nothing
				// is detected.
				if (!IsRunning_calneNixEXE)
				{
					if (IsRunning_AP)
					{
						return "AutomationPanel.exe";
					}
					else if (IsRunning_calneNixConsole)
					{
						return "calneNixConsole.exe";
					}
				}

				return "calneNix.exe";
			}
		}
		


		/// <summary>
		/// True only for the configured SUPPORTDIR and only while a launcher is running.
		/// </summary>
		public static bool IsActive
		{
			get { return CheckActive(Dir); }
		}

		/// <summary>
		/// An empty argument means the open solution; the comparison goes through PathComparer.
		/// </summary>
		public static bool IsSupportDir(string SolutionDir = null)
		{
			if (string.IsNullOrEmpty(SolutionDir))
			{
				SolutionDir = Dir;
			}
			
			string sSupportPath = INI.Read("SUPPORTDIR", "", "\\zenrelia.app\\config.ini");
			return PathComparer.Compare(SolutionDir, sSupportPath) == 0;
		}

		/// <summary>
		/// Given a support directory, find out if it is currently being used.
		/// </summary>
		/// <param name="SolutionDir">The support directory to test.</param>
		/// <returns>True if the given directory is being used.</returns>
		public static bool CheckActive(string SolutionDir)
		{
			// A folder other than the configured SUPPORTDIR is never reported active, whatever is
			// running.
			if (!IsSupportDir(SolutionDir))
			{
				return false;
			}

			return IsiTestRunning;
		}

		/// <summary>
		/// A non-null handle from SolutionBuilderLock.Open counts as editing and is disposed at
		/// once. EventName is returned either way so Open can create its own event under that name.
		/// </summary>
		public static bool CheckEditing(string Dir, out string EventName)
		{
			EventWaitHandle other = SolutionBuilderLock.Open(Dir, out EventName);
			if (other != null)
			{
				other.Dispose();
				return true;
			}

			return false;
		}

		public static bool CheckEditing(string SolutionDir)
		{
			string eventName;
			return CheckEditing(SolutionDir, out eventName);
		}

		/// <summary>
		/// Reads vxi\sources.ary on every access and skips its first line. Any read error gives an
		/// empty list.
		/// </summary>
		public static List<string> SourcesAry
        {
			get
			{
				List<string> values = new List<string>();
				try
				{
					string[] Data = System.IO.File.ReadAllLines(System.IO.Path.Combine(Dir, "vxi\\sources.ary"), Encoding.Default);
					for (int x = 1; x < Data.Length; ++x)
					{
						values.Add(Data[x]);
					}
				}
				catch
				{
					values = new List<string>();
				}

				return values;
			}
        }

		/// <summary>
		/// Posts an exit request with forced save and does not wait for the receiver.
		/// </summary>
		public static void CloseiTest()
		{
			Mailbox.Send("SolutionBuilder", "Softpanel", "$EXIT;ForceSave;ForceExitPhase");
		}

		private static void LoadUnits()
		{
            Units = ConsoleNativeUtil.GetUserUnitsArray();
        }

		/// <summary>
		/// Fills the read-only set from patchedmodulefiles.txt. A missing file leaves the set
		/// empty. Each line is trimmed and made absolute with Path.GetFullPath, which resolves
		/// relative lines against the process's current directory; lines that throw, such as empty
		/// ones, are skipped.
		/// </summary>
		private static void LoadReadOnlyFiles()
		{
			_PatchedModuleFiles = new HashSet<string>(PathComparer.Default);
			string listPath = Path.Combine(Dir, "patchedmodulefiles.txt");
			try
			{
				foreach (string line in File.ReadAllLines(listPath, Encoding.Default))
				{
					string entry = line.Trim();
					try
					{
						string fullPath = Path.GetFullPath(entry);
						if (!string.IsNullOrWhiteSpace(fullPath))
						{
							_PatchedModuleFiles.Add(fullPath);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// sf.FilePath has to equal a stored full path under PathComparer.Default; before the first
		/// Reset nothing is read-only.
		/// </summary>
		public static bool IsFileReadOnly(SolutionFile sf)
		{
			if (_PatchedModuleFiles != null && _PatchedModuleFiles.Contains(sf.FilePath))
			{
				return true;
			}

			return false;
		}


        public static int iViewPort
		{
			get { return _iViewPort; }
		}

		private static int _iViewPort = 80;

		public static string iViewMailslot
		{
			get { return _iViewMailslot; }
		}

		private static string _iViewMailslot = "";

		private static Process _iView;

		/// <summary>
		/// Returns at once while iView runs. Otherwise it takes DacWebserverPort + 200 as the first
		/// port and moves up until a port's global event name is free and the matching mailslot
		/// opens with a result of 0. Example: port 8080 tries 8280, then 8281 if that name is
		/// taken. A value TryParse rejects leaves 0, so the search starts at 200.
		/// </summary>
		public static void StartiView()
		{
			if (_iView != null && !_iView.HasExited)
			{
				return;
			}

			_iViewPort = 80;
			Int32.TryParse(INI.Read("DacWebserverPort", _iViewPort.ToString()), out _iViewPort);
			_iViewPort += 200;
			EventWaitHandle handle;
			while (true)
			{
				string name = string.Format("Global\\iView_{0}", iViewPort);

				if (!EventWaitHandle.TryOpenExisting(name, out handle))
				{
					try
					{
						handle = new EventWaitHandle(false, EventResetMode.ManualReset, name);

						string mailslot = string.Format(@"\\.\mailslot\iView_{0}", iViewPort);
						IntPtr hSlot = IntPtr.Zero;
						if (Mailbox.OpenMailslot(mailslot, ref hSlot) == 0)
						{
							Mailbox.Close(ref hSlot);
							_iViewMailslot = mailslot;
							break;
						}
					}
					catch (Exception)
					{
					}
				}

				// The handle for a taken or failed port is closed before the next port is tried,
				// so only the chosen port's event stays open.
				if (handle != null)
				{
					handle.Close();
					handle = null;
				}

				++_iViewPort;
			}


			string iView = Path.Combine(Solution.ExecuteDir, "iView.exe");
			string iViewLite = Path.Combine(Solution.ExecuteDir, "iViewLite.exe");
			try
			{
				// A failed copy is ignored, and whatever iViewLite.exe is already present gets
				// started.
				File.Copy(iView, iViewLite, true);
			}
			catch (Exception)
			{
			}

			ProcessStartInfo psi = new ProcessStartInfo();
			psi.CreateNoWindow = true;
			psi.FileName = iViewLite;
			string DataDir = INI.Read(null, "$DATADIR", "");
			psi.Arguments = string.Format("-port:{0} -supportdir:{1} -mailslot:{2} -datadir:{3}", iViewPort, Solution.Dir, Solution.iViewMailslot, DataDir);
			_iView = new Process();
			_iView.EnableRaisingEvents = true;

			_iView.StartInfo = psi;
			// The chosen port's event stays open while the process runs and is closed when it
			// exits, which frees that name for a later StartiView.
			_iView.Exited += (sender, args) =>
			{
				handle.Close();
			};

			_iView.Start();
		}

		/// <summary>
		/// Kills the process and waits for it to end; errors are ignored and the reference is
		/// cleared anyway. The Exited handler closes the port's event.
		/// </summary>
		public static void StopiView()
		{
			if (_iView == null) return;

			try
			{
				if (!_iView.HasExited)
				{
					_iView.Kill();
					_iView.WaitForExit();
				}
			}
			catch (Exception)
			{
			}

			_iView = null;
		}

		delegate void FindInCollectionDelegate(FindParams Params, List<FindItem> Found, ISolutionCollection sc);

		/// <summary>
		/// Applies file-type rules, then searches each item. With a filter, the collection needs an
		/// Extension property whose value appears in the filter text (a substring test), and some
		/// collections need an extra token such as "*.dat" for names starting with "Calc" or
		/// "DynamicCalc". Without a filter, DBFiles is skipped for BRIRIBEX solutions and
		/// Parameters for others.
		/// </summary>
		private static void FindInCollection(FindParams Params, List<FindItem> Found, ISolutionCollection sc)
		{
			string strColName = sc.GetType().Name;

			//We only search certain kind of files
			if (Params.SearchFileTypeFilter.Length > 0)
			{
				System.Reflection.PropertyInfo p = sc.GetType().GetProperty("Extension");
				if (p == null) return;

				string strExt = p.GetValue(sc).ToString().ToLower();
				if (Params.SearchFileTypeFilter.IndexOf(strExt) == -1) return;

				if (strColName == "InterVarCollection")
				{
					if (Params.SearchFileTypeFilter.IndexOf("intervar.dat") == -1) return;
				}
				else if (strColName == "DataLogsCollection")
				{
					if (Params.SearchFileTypeFilter.IndexOf("logsetup.dat") == -1) return;
				}
				else if ((strColName.IndexOf("Calc") == 0) || (strColName.IndexOf("DynamicCalc") == 0))
				{
					if (Params.SearchFileTypeFilter.IndexOf("*.dat") == -1) return;
				}
				else if (strColName == "DBFileCollection")
				{
					if (IsBRIRIBEX) return;
				}
				else if (strColName == "ParametersCollection")
				{
					if (!IsBRIRIBEX) return;
				}
			}
			else
			{
				if (IsBRIRIBEX && (strColName == "DBFileCollection")) return;
				else if (!IsBRIRIBEX && (strColName == "ParametersCollection")) return;
			}


			// Collections whose items are not SolutionItems are searched as settings objects
			// instead.
			var sif = sc.Items as IEnumerable<SolutionItem>;
			if (sif == null)
			{
				FindInSettings(Params, Found, sc);
			}
			else
			{
				foreach (var item in sif)
				{
					// A change in ReplaceCount across item.Find shows that this item was edited.
					// Null undo entries are then added to the collection and the item, and the
					// item is marked dirty so Save writes it.
					int replaceCount = Params.ReplaceCount;
					try
					{
						item.Find(Params, Found);
					}
					catch (Exception)
					{
						//When the find box is being used in the data columns while a datalog is opened, the collection is locked.
						//This will crash SB
						++Params.NumExceptions;
					}
					
					if (Params.IsReplacing)
					{
						if (Params.ReplaceCount != replaceCount)
						{
							item?.Collection?.UndoManager?.Add(new UndoItemNull(false, item, null, null));
							item?.UndoManager?.Add(new UndoItemNull(false, null, null, null));
							item.IsDirty = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only these two collection types, matched by type name, are searched; any other
		/// collection is left out.
		/// </summary>
		private static void FindInSettings(FindParams Params, List<FindItem> Found, ISolutionCollection sc)
		{
			if (sc.GetType().Name == "PIDSettingsCollection")
			{
				(sc as PIDSettingsCollection).Settings.Find(Params, Found);
			}
            else if(sc.GetType().Name == "BlackBoxSettingsCollection")
            {
                (sc as BlackBoxSettingsCollection).Settings.Find(Params, Found);
            }
		}

		/// <summary>
		/// Picks collections whose Extension property equals the file's extension (ignoring case),
		/// then returns the first file with that relative path, also ignoring case. Collections
		/// that throw are skipped; null means no match.
		/// </summary>
		public static SolutionFile FindSolutionFile(string RelativeFilePath)
		{
			string ext = Path.GetExtension(RelativeFilePath);

			foreach (ISolutionCollection sc in _Collections)
			{
				try
				{
					PropertyInfo p = sc.GetType().GetProperty("Extension");
					if (null == p)
					{
						continue;
					}

					string scExt = p.GetValue(sc) as string;
					if (string.IsNullOrEmpty(scExt))
					{
						continue;
					}

					if (string.Compare(ext, scExt, true) != 0)
					{
						continue;
					}

					var files = sc.Items as IEnumerable<SolutionFile>;
					if (files == null)
					{
						continue;
					}

					SolutionFile sf = files.FirstOrDefault(x => string.Compare(RelativeFilePath, x.RelativeFilePath, true) == 0);
					if (sf != null)
					{
						return sf;
					}
				}
				catch (Exception)
				{
				}
			}

			return null;
		}

		/// <summary>
		/// Searches every registered collection in creation order. A System find looks only at
		/// Layouts and Toolbars. After a replace, the channel named by SearchText[0] is renamed to
		/// ReplaceText in RDB and in every DBFile.
		/// </summary>
		public static void Find(FindParams Params, List<FindItem> Found)
		{
			foreach (var c in _Collections)
			{
				if (Params.FindType == PropertyManager.FindTypeEnum.System)
				{
					//Only these two collections are searched in the system solution; they cannot be edited by a module.
					if (c != Layouts && c != Toolbars)
					{
						continue;
					}
				}

				if (Params.IsReplacing && (c == CurrentCollection))
				{
					//I have not worked out a good way to do syncronise item operations for framework and content.
					//We handle it in Layout Editor instead.
					object[] ary = { Params, Found, c };
					FindInCollectionDelegate del = new FindInCollectionDelegate(FindInCollection);
                    // Invoke blocks until the first open form's thread has run the search for this
                    // collection.
                    Form Owner = (Form)Application.OpenForms[0];
                    Owner.Invoke(del, ary);
				}
				else
				{
					FindInCollection(Params, Found, c);
				}
			}

			if (Params.IsReplacing)
			{
				string oldChannelName = Params.SearchText[0];
				string newChannelName = Params.ReplaceText;
				RDB.RDBRenameChannel(oldChannelName, newChannelName);
				foreach (DBFile db in Solution.DBFiles.List)
				{
					db.ModifyChan(oldChannelName, "Channel Name", newChannelName);
				}
			}

		}

		/// <summary>
		/// Trims the name, then reports Empty or Invalid; whether the folder exists is not checked.
		/// </summary>
		public static ValidateDirectoryResult ValidateDirectory(string DirName)
		{
			string trimmed = DirName.Trim();
			if (trimmed.Length == 0)
			{
				return ValidateDirectoryResult.Empty;
			}

			char[] invalid = System.IO.Path.GetInvalidPathChars();
			if (trimmed.IndexOfAny(invalid) != -1)
			{
				return ValidateDirectoryResult.Invalid;
			}

			return ValidateDirectoryResult.OK;
		}
		
		/// <summary>
		/// Calls ShowEditor on the first open form through reflection, public or not; if the form
		/// has no such method, nothing happens.
		/// </summary>
		public static void ShowEditor(FindItem fi)
		{
            var f = Application.OpenForms[0];
			var method = f.GetType().GetMethod("ShowEditor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			if (null != method)
			{
				method.Invoke(f, new object[] {fi});
			}
		}

		/// <summary>
		/// Splits off a bracket suffix found after the first character, then looks the alias up in
		/// Parameters rows and then in RDB channel Alias labels, both ignoring case. Example: "Temp
		/// [2]" with a row whose alias is "temp" and channel "T01" gives "T01[2]". Returns "" when
		/// nothing matches.
		/// </summary>
		public static string GetChannelFromAlias(string Alias)
		{
			
			string suffix = "";
			int i = Alias.IndexOf("[");
			if (i > 0)
			{
				suffix = Alias.Substring(i);
				Alias = Alias.Substring(0, i).Trim();
			}
			
			foreach (var row in Parameters.Rows)
			{
				if (string.Compare(Alias, row.Alias, true) == 0)
				{
					return row.ChannelName + suffix;
				}
			}

			foreach (var name in RDB.ChannelNames)
			{
				string alias = RDB.GetChannelDisplayLabel(name, "Alias");
				if (string.IsNullOrEmpty(alias))
				{
					continue;
				}

				if (string.Compare(Alias, alias, true) == 0)
				{
					return name + suffix;
				}
			}

			
			return "";
		}

		/// <summary>
		/// Replace is ordinal and case-sensitive, so only upper-case macro names are expanded.
		/// </summary>
		public static string ReplacePathMacros(string Text)
		{
			Text = Text.Replace("$SUPPORTDIR", Solution.Dir);
			Text = Text.Replace("$EXECUTEDIR", Solution.ExecuteDir);
			Text = Text.Replace("$SYSTEMDIR", Solution.SystemDir);
			return Text;
		}

		/// <summary>
		/// Runs, in list order, every action whose Event matches (ignoring case) and whose Command
		/// is EXE. Each runs hidden from its own folder, and the next waits for it to exit. Start
		/// failures are ignored.
		/// </summary>
		public static void PerformActions(string Event)
		{
			string cmd = "", args = "";
			foreach (var action in Actions)
			{
				if (string.Compare(action.Event, Event, true) != 0)
				{
					continue;
				}

				if (string.Compare(action.Command, "EXE", true) != 0)
				{
					continue;
				}

				ProcessHelper.SplitCmdLine(action.CommandArgs, ref cmd, ref args);

				ProcessStartInfo psi = new ProcessStartInfo();
				psi.FileName = Solution.ReplacePathMacros(cmd);
				psi.Arguments = Solution.ReplacePathMacros(args);
				psi.WorkingDirectory = System.IO.Path.GetDirectoryName(psi.FileName);
				psi.WindowStyle = ProcessWindowStyle.Hidden;
				psi.UseShellExecute = false;
				psi.CreateNoWindow = true;
				try
				{
					Process.Start(psi).WaitForExit();
				}
				catch (Exception)
				{
				}
			}
		}

		#region New Methods for SolutionBuilder.xml instead of AutomationPanel.xml

		/// <summary>
		/// Always taken inside the open solution folder.
		/// </summary>
		public static string AutomationPanelXML
		{
			get
			{
				return Path.Combine(Dir, "AutomationPanel.xml");
			}
		}

		public static bool LatestSaveBuilt
		{
			get { return latestSaveBuilt; }
			set { latestSaveBuilt = value; }
		}

		/// <summary>
		/// XmlDocument.Load throws if the file is missing or malformed; this method does not catch.
		/// </summary>
		public static XmlDocument GetAutomationPanelDoc()
		{
			XmlDocument vxdAutomationPanel = new XmlDocument();
			vxdAutomationPanel.Load(AutomationPanelXML);
			return vxdAutomationPanel;
		}

		#endregion
	}
}

/*
 * Reads the command line into static fields, then Main picks one path: write panel properties to a
 * file, scrub toolbars from an XML file, or run the main form. Culture is set to invariant before
 * parsing, and parsing runs before the UI helpers because the early-exit modes depend on the
 * parsed flags. Exit code 0 means success and -1 means failure, unless the environment already
 * holds a nonzero exit code after the form throws.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using SolutionData;
using System.IO;
using Console;
using Console.Shared;

namespace SolutionBuilder
{
	public class ExitCodeException : Exception
	{
		public int ExitCode;

		public ExitCodeException(int ExitCode)
		{
			this.ExitCode = ExitCode;
		}
	}

	/// <summary>
	/// Handle command line arguments.
	/// </summary>
	public static class CommandLineArgs
	{
		public static string FilePath = "";
		public static string RDBUsername = "";
		public static string Solution { get; set; }
		/// <summary>
		/// True once a plain argument has set FilePath, which makes Main look up the user name
		/// before showing the form.
		/// </summary>
		public static bool OpeningEditor => !string.IsNullOrEmpty(FilePath);
		public static bool Cas => _Cas;
		static bool _Cas = false;
		public static bool OutputPanelProperties => _OutputPanelProperties;
		static bool _OutputPanelProperties = false;
		public static string PanelPropertiesFile => _PanelPropertiesFile;
		static string _PanelPropertiesFile = "";
		public static bool NoInitErrDlg = false;

		public static string AddRemoveToolbar = null;
		public static string ToolbarIDs = "";

		public static void Parse(string[] args)
		{
			string LastCmdLine = "";
			bool bNextNotCmd = false;
			for (int ii = 0; ii < args.Length; ii++)
			{
				string arg = args[ii];
				// A leading '-' always marks a switch, but a leading '/' does so only when no file
				// or directory has that name, so an existing absolute path stays a plain argument.
				if ((arg.StartsWith("/") && !File.Exists(arg) && !Directory.Exists(arg)) || arg.StartsWith("-"))
				{
					bNextNotCmd = false;
					string sw = arg.Substring(1);
					if (string.Compare(sw, "cas", true) == 0)
					{
						_Cas = true;
					}
					else if (string.Compare(sw, "solution", true) == 0)
					{
						// The next plain argument becomes Solution; any switch in between clears
						// this.
						bNextNotCmd = true;
					}
					else if (string.Compare(sw, "noiniterrdlg", true) == 0)
					{
						NoInitErrDlg = true;
					}
					else if (string.Compare(sw, "addtoolbar", true) == 0 ||
							 string.Compare(sw, "removetoolbar", true) == 0)
					{
						AddRemoveToolbar = sw;
						// The next two arguments are taken as the XML file and the comma-separated
						// toolbar IDs, and the break ends parsing, so anything after them is
						// ignored.
						if (++ii < args.Length)
							FilePath = args[ii];
						if (++ii >= args.Length)
							break;
						ToolbarIDs = args[ii];
						break;
					}
					else if (string.Compare(sw, "xml", true) == 0)
					{
						if (++ii < args.Length)
							SolutionData.Solution.XmlFile = args[ii];
					}
				}
				else if (bNextNotCmd)
				{
					// Forward slashes become the platform separator before validation, and a
					// rejected name ends the process with -1.
					Solution = arg.Trim().Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);
					if (!TORSANORUtil.ValidateSolutionArg(Solution, ""))
						System.Environment.Exit(-1);
					bNextNotCmd = false;
				}
				else if (string.Compare(arg, "OutputPanelProperties", true) == 0)
				{
					_OutputPanelProperties = true;
				}
				else if (_OutputPanelProperties)
				{
					// After the OutputPanelProperties keyword, each later plain argument replaces
					// the target file, so the last one wins.
					_PanelPropertiesFile = arg;
				}
				else if (string.IsNullOrEmpty(LastCmdLine))
				{
					// Made absolute against the current directory; a later plain argument replaces
					// an earlier one.
					FilePath = Path.GetFullPath(arg);
				}
			}
		}
	}

	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			PythonMailslotMessage.Test();
			PythonFunction.Test();
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			CommandLineArgs.Parse(args);

			ConsoleAppHelper.InitDpiAware();
			ConsoleAppHelper.EnableSkins();
			ConsoleAppHelper.SetBrowserControlEmulationVersion();
			ConsoleAppHelper.SetGUILanguage();			

			if (CommandLineArgs.OutputPanelProperties)
			{
				PropertiesHide.OutputPanelPropertiesToFile(CommandLineArgs.PanelPropertiesFile);
				return 0;
			}

			if (CommandLineArgs.AddRemoveToolbar != null)
			{
				return AddRemoveToolbar(CommandLineArgs.AddRemoveToolbar.StartsWith("add", StringComparison.OrdinalIgnoreCase), CommandLineArgs.FilePath, CommandLineArgs.ToolbarIDs);
			}

			if (CommandLineArgs.OpeningEditor)
			{
				// When a test run is active and the connection returns 0, the user name is read
				// and the connection is closed again before the form starts.
				if (Solution.IsiTestRunning && RDB.RDBConnect(".") == 0)
				{
					CommandLineArgs.RDBUsername = RDB.RDBGetHandleReadStr("Username");
					RDB.RDBDisconnect();
				}
			}

			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new MainForm());
			}
			catch (Exception)
			{
				// Any exception escaping the form keeps an exit code already set in the
				// environment, or else returns -1.
				return Environment.ExitCode != 0 ? Environment.ExitCode : -1;
			}
			return 0;
		}

		public static int AddRemoveToolbar(bool Add, string FilePath, string ToolbarIDs)
		{
			// Adding changes nothing and reports success; only removal edits the file.
			if (Add)
				return 0;
			
			int exitCode = 0;
			if (!String.IsNullOrEmpty(ToolbarIDs))
			{
				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					var toolbarIdList = new System.Collections.Specialized.StringCollection();
					// IDs "a,b" become two entries, which are stripped from the dock panel XML
					// before the file is saved in place.
					toolbarIdList.AddRange(CommandLineArgs.ToolbarIDs.Split(','));

					xmlDoc.Load(FilePath);
					ToolbarCollection.ScrubDockPanelXML(xmlDoc, toolbarIdList, null);
					xmlDoc.Save(FilePath);
				}
				catch (Exception)
				{
					// A load, scrub or save failure gives -1, and the file may be left unsaved.
					exitCode = -1;
				}
			}
			return exitCode;
		}
	}
}

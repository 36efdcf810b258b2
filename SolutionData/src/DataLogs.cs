/*
 * Manages the data log setup table, a single logsetup.dat located through the LogSetupFilePath
 * setting, as rows of tab-separated text. When the solution is modular, rows are loaded from and
 * saved to one Data file per module plus one under the solution's Solution folder, and each row is
 * tagged with its module prefix. The per-module files are then merged into the main file. Saving
 * the collection also copies the file to remote support and, on an active solution, asks the data
 * engine to reparse its logs.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace SolutionData
{
	public class DataLogsCollection : SolutionFileCollection<DataLogs>
	{
		private const string LOGSETUPDAT = "logsetup.dat";
		public DataLogsCollection() : base("Data", LOGSETUPDAT, LOGSETUPDAT, false, true, false, false, false, -1, false, int.MaxValue) { }
		/// <summary>
		/// Ignores its arguments and returns the single path under the configured directory, which
		/// defaults to $SUPPORTDIR\Data.
		/// </summary>
		protected override string[] GetFiles(string SubDir, string Pattern, bool Recurse, bool CheckExternal)
		{
			string DataDir = Console.Shared.INI.Read("LogSetupFilePath", @"$SUPPORTDIR\Data", "");
			return new string[] { Path.Combine(DataDir, LOGSETUPDAT) };
		}
		public override bool Save()
		{
			if (!base.Save()) return false;
			// Runs only after the base save succeeds; _Items[0] is the one file that GetFiles
			// supplies.
			Console.Shared.TORSANORUtil.CopyRemoteSupportFile(_Items[0].FilePath);
			if (Solution.IsActive)
			{
				string Command = "LOG PARSE";
				Console.Shared.Mailbox.Send("", "Data_Engine", Command);
			}
			return true;
		}
	}

	public class DataLogs : ListSolutionFile<DataLogsRow>
	{
		public const string MERGEPATH = @"Data";
		/// <summary>
		/// Maps a module prefix to its directory, with the empty key standing for the plant-level
		/// Solution folder; Load fills it, and GetMergeFilePath reads it in modular mode.
		/// </summary>
		private Dictionary<string, string> _ModuleIDToDir = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public DataLogs() : base() { }
		private string GetMergeFilePath(string ModuleID)
		{
			// Without modularity, every module ID resolves to the main file path.
			if (!Solution.Modularity) return FilePath;
			string RelPath = Path.GetFileName(RelativeFilePath);
			return Path.Combine(_ModuleIDToDir[ModuleID], MERGEPATH, RelPath);
		}
		public override bool Load(string LoadFilePath = null)
		{
			if (IsLoaded) return true;
			if (LoadFilePath == null) LoadFilePath = FilePath;
			_Rows = new BindingList<DataLogsRow>();
			_Rows.AllowNew = true;
			try
			{
				// Module files load first and the plant file last, so plant rows follow module
				// rows. A missing file adds nothing, and any exception makes Load return false
				// while keeping the rows added so far.
				if (Solution.Modularity)
				{
					foreach (Module Module in Solution.Modules.List)
					{
						_ModuleIDToDir[Module.prefix] = Path.GetDirectoryName(Module.FilePath);
						string MergeFilePath = GetMergeFilePath(Module.prefix);
						LoadMergeFile(MergeFilePath, Module.prefix);
					}
				}
				_ModuleIDToDir[""] = Path.Combine(Solution.Dir, "Solution");
				string PlantMergeFilePath = GetMergeFilePath("");
				LoadMergeFile(PlantMergeFilePath, "");
			}
			catch (Exception) { return false; }
			return true;
		}
		private void LoadMergeFile(string MergeFilePath, string ModuleID)
		{
			if (File.Exists(MergeFilePath))
			{
				foreach (string s in File.ReadAllLines(MergeFilePath, System.Text.Encoding.Default))
				{
					DataLogsRow dr = new DataLogsRow(this, s);
					dr.ModuleID = ModuleID;
					_Rows.Add(dr);
				}
			}
		}

		public DataLogsRow AddNew(string ModuleID)
		{
			string NewName = GenerateNewName(ModuleID);
			// Default row: the name followed by tab-separated columns, with the data file named
			// after the log, such as 'NewLog1.dat'.
			string NewLine = NewName + "\tS\t0\t0\tMAIN.LOL\t" + NewName + ".dat\tD\t\t\t\tUVL=<Default>";
			DataLogsRow NewRow = new DataLogsRow(this, NewLine, true);
			NewRow.ModuleID = ModuleID;
			_Rows.Add(NewRow);
			return NewRow;
		}

		public bool NameExists(string newName, DataLogsRow Ignore = null)
		{
			bool Exists = false;
			foreach (DataLogsRow Row in Rows)
			{
				if (Row != Ignore && Row.Name.Equals(newName, StringComparison.CurrentCultureIgnoreCase))
				{
					Exists = true;
					break;
				}
			}
			return Exists;
		}
		
		/// <summary>
		/// Tries '&lt;ModuleID&gt;NewLog1' upward to 9999 and takes the first name no row uses,
		/// compared case-insensitively; with 'M1NewLog1' taken, module 'M1' gets 'M1NewLog2'.
		/// </summary>
		private string GenerateNewName(string ModuleID)
		{
			string NewName = string.Format(@"{0}NewLog", ModuleID);
			for (int i = 1; i < 10000; i ++)
			{
				string TestName = NewName + i.ToString();
				if (!NameExists(TestName)) return TestName;
			}
			return NewName;
		}

		/// <summary>
		/// Groups rows by ModuleID and writes one file per group, and a group with no rows deletes
		/// its file. A failure on one file still lets the others be written, but Save then returns
		/// false before merging.
		/// </summary>
		public override bool Save(string NewFilePath = null)
		{
			Dictionary<string, List<string>> ModuleToLines = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
			ModuleToLines.Add("", new List<string>());
			if (Solution.Modularity)
			{
				foreach (Module Module in Solution.Modules.List)
				{
					ModuleToLines.Add(Module.prefix, new List<string>());
				}
			}
			foreach (DataLogsRow Row in _Rows)
			{
				string Line = Row.ToString();
				ModuleToLines[Row.ModuleID].Add(Line);
			}

			bool success = true;
			foreach (KeyValuePair<string, List<string>> kvp in ModuleToLines)
			{
				string MergeFilePath = GetMergeFilePath(kvp.Key);
				try
				{
					if (kvp.Value.Count == 0)
					{
						if (File.Exists(MergeFilePath)) File.Delete(MergeFilePath);
					}
					else
					{	
						string Dir = Path.GetDirectoryName(MergeFilePath);
						if (!Directory.Exists(Dir))
							Directory.CreateDirectory(Dir);	
						File.WriteAllLines(MergeFilePath, kvp.Value, System.Text.Encoding.Default);
					}
				}
				catch (Exception) { success = false; }
			}
			if (!success) return false;

			if (NewFilePath == null) NewFilePath = FilePath;
			// In modular mode, the per-module files are merged into NewFilePath using an entry
			// made of the Data folder and the main file's name.
			if (Solution.Modularity)
			{
				string Line = Path.Combine(MERGEPATH, Path.GetFileName(FilePath));
				success = SolutionFileCollection<DataLogs>.MergeFiles(NewFilePath, Line);
			}
			return success;
		}
		public override void Find(FindParams Params, List<FindItem> Found)
		{
			Load();
			foreach (DataLogsRow Row in Rows) Row.Find(Params, Found);
		}
	}

	

}

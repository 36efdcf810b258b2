using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;

using Console.Shared;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Full upgrade. It merges ini, list and XML files three ways, replaces modules that changed
	/// between base and theirs, and skips the folders and files listed in the constructor.
	/// </summary>
	public class FullUpgradeMerge : UpgradeMerge
	{
		/// <summary>
		/// Keyed by module folder name, case-insensitive. The value is that module's folder in
		/// theirs.
		/// </summary>
		private Dictionary< string, string >	_ModulesChanged = new Dictionary<string, string>(1, StringComparer.OrdinalIgnoreCase);

		public FullUpgradeMerge()
		{
			AddIgnoredFolder( "logs" );
			AddIgnoredFolder( "RCS" );
			AddIgnoredFolder( "Modules" );

			AddIgnoredFile( @"Circuits.xml" );
			AddIgnoredFile( @"VXI\Circuit.ary" );
			AddIgnoredFile( @"VXI\sources.ary" );
			AddIgnoredFile( @"Base.zip" );
			AddIgnoredFile( @"patchedmodulefiles.txt" );
			AddIgnoredFile( @"config.drv" );
			AddIgnoredFile( @"AutomationPanel.xml" );
		}

		/// <summary>
		/// The wizard must run on base and theirs before modules are compared, so the comparison
		/// sees its output. Only mine's zenrelia.ini sets the type: "P" for Pack, "C" otherwise, and
		/// empty unless SystemType is Battery.
		/// </summary>
		public override void PreRead() 
		{
			// First run the battery wizard on the base and their folders
			string BatteryPreferences = Path.Combine( _Mine.Folder, "zenrelia.ini");
			string BatteryType = "";
			string SystemType = INI.Read( "SystemType", "", BatteryPreferences);
			if ( String.Compare(SystemType, "Battery", true) == 0 )
			{
				BatteryType = INI.Read( "BatteryType", "Cell", BatteryPreferences);
				if ( String.Compare(BatteryType, "Pack", true) == 0 )
					BatteryType = "P";
				else
					BatteryType = "C";
			}

			RunBatteryWizard( _Base, BatteryType);
			RunBatteryWizard( _Theirs, BatteryType);
			
			DetermineChangedModules();
			
			// Now, find any modules that have the same base names as modules that changed
			Dictionary< string, string > MyModules = new Dictionary<string, string>(1,StringComparer.OrdinalIgnoreCase);
			ReadModules( MyModules, Path.Combine( _Mine.Folder, "Modules") );
			
			// Mine's modules match changed ones by the text after the first dot. A local module
			// with another ID is still upgraded.
			foreach( string Module in MyModules.Keys )
			{
				string ModuleID = "";
				string  ModuleName = "";
				string ModuleDir = "";
				if ( GetModuleUpgradeInfo(Module, ref ModuleID, ref ModuleName, ref ModuleDir) )
					ModulesUpgrade.Add(Module);
			}
		}
		
		public override bool HasChanges()
		{
			if ( base.HasChanges() )
				return true;
			
			// Reports changes even when only modules need upgrading.
			return ModulesUpgrade.Count > 0;
		}
		
		/// <summary>
		/// A module counts as changed only when it exists in both base and theirs and the file
		/// lists differ. Modules that are new in theirs are ignored.
		/// </summary>
		private void DetermineChangedModules()
		{
			Dictionary< string, string > TheirModules = new Dictionary<string, string>(1, StringComparer.OrdinalIgnoreCase);
			Dictionary< string, string > BaseModules = new Dictionary<string, string>(1,StringComparer.OrdinalIgnoreCase);

			ReadModules( TheirModules, _Theirs.RootFolder );
			ReadModules( BaseModules, _Base.RootFolder );
			
			// First lets find changes in modules.  This will tell us what modules need to be upgraded!
			foreach( var item in TheirModules )
			{
				if ( BaseModules.ContainsKey(item.Key) )
				{
					string BaseDir = BaseModules[item.Key];
					string TheirDir = item.Value;
					
					FileList BaseFileList = new FileList();
					BaseFileList.Source = BaseDir;
					BaseFileList.Open();
					ReadFilesAndSort( BaseFileList );

					FileList TheirFileList = new FileList();
					TheirFileList.Source = TheirDir;
					TheirFileList.Open();
					ReadFilesAndSort( TheirFileList );

					ChangeList Changes = new ChangeList();
					Changes.Compare(BaseFileList, TheirFileList);

					if ( Changes.Count > 0)
						_ModulesChanged.Add(item.Key, item.Value);
				}
			}
		}

		// Look up the hierarchy of folders until a folder is found that contains a filelist.xml
		// We should never look above the root folder
		private string IsModule( string RootFolder, string Folder, bool CheckParents )
		{
			// Full paths keep the prefix test from being fooled by relative or ".." parts.
			RootFolder = Path.GetFullPath(RootFolder);
			Folder = Path.GetFullPath(Folder);
		
			while ( Folder.StartsWith(RootFolder, StringComparison.OrdinalIgnoreCase) )
			{
                if (System.IO.File.Exists(Path.Combine(Folder, "filelist.xml")))
                    return Folder;

                // When CheckParents is false, only Folder itself is tested.
                if (!CheckParents)
                    break;

                Folder = Path.GetDirectoryName(Folder);
			}

			return null;
		}
		
		/// <summary>
		/// Returns the last path segment, or null if GetFileName throws.
		/// </summary>
		string GetModuleName( string ModuleFolder )
		{
			string Name = null;
			
			try
			{
				Name = Path.GetFileName( ModuleFolder);
			}
			catch ( Exception )
			{
			}
			
			return Name;
		}
		
		// This sets a list of modules in a particular folder in the dictionary
		// It has the format of:
		//   key = <ID>.<Module Name>, value = path to folder
		private void ReadModules( Dictionary< string, string > Modules, string Folder )
		{
			if ( String.IsNullOrEmpty(Folder) )
				return;
			
			if ( !Directory.Exists(Folder) )
				return;
			
			// Searches all depths. A folder is a module only if it also holds filelist.xml itself.
			var Files = Directory.GetFiles(Folder, "module.xml", SearchOption.AllDirectories);

			foreach( string FilePath in Files )
			{
				// We don't want to look for modules that are directly in the Folder path
				if ( FilePath.Length <= Folder.Length + 1)
					continue;
				
				string ModuleFolder = Path.GetDirectoryName(FilePath);

				if ( IsModule(Folder, ModuleFolder, false) != null )
				{
					string Name = GetModuleName( ModuleFolder);
					// Add throws if two module folders share a name, case-insensitive.
					if ( !string.IsNullOrEmpty(Name) )
						Modules.Add( Name, ModuleFolder );
				}
			}
		}
		
		/// <summary>
		/// Names have the form "&lt;ID&gt;.&lt;name&gt;", split at the first dot, e.g. "12.Voltage"
		/// gives ID "12" and name "Voltage". Mine's ID is kept. ModuleName and ModuleDir come from
		/// the first changed module with the same name, in dictionary order.
		/// </summary>
		private bool GetModuleUpgradeInfo( string MyModule, ref string ModuleID, ref string ModuleName, ref string ModuleDir )
		{
			int i = MyModule.IndexOf('.');
			// No dot, or a leading dot, means the module is not a candidate.
			if ( i <= 0 )
				return false;
			
			ModuleID = MyModule.Substring(0,i).Trim();
			if ( string.IsNullOrEmpty(ModuleID) )
				return false;
			
			string BaseTestName = MyModule.Substring(i+1).Trim();
			if ( string.IsNullOrEmpty(BaseTestName) )
				return false;
			
			foreach( var item in _ModulesChanged )
			{
				string CompareName = item.Key;
				i = CompareName.IndexOf('.');
				if ( i > 0 )
				{
					string CompareTestName = CompareName.Substring(i+1).Trim();
					if ( String.Compare(BaseTestName, CompareTestName, true) == 0 )
					{
						ModuleName = CompareName;
						ModuleDir = item.Value;
						return true;
					}
				}
			}
			
			return false;
		}
		
		// We want to remove the old module and replace it from the change set
		// The change set should have all files within the module because we don't want to update only changed ones.
		public override bool UpgradeModules()
		{
			bool Success = true;
            
			foreach( string m in ModulesUpgrade )
			{
				string ModuleID = "";
				string ModuleName = "";
				string ModuleDir = "";
				if ( GetModuleUpgradeInfo(m, ref ModuleID, ref ModuleName, ref ModuleDir) )
				{
					// The old module is removed under mine's ID before theirs is added under the
					// same ID. A failed removal skips the add. One failure doesn't stop the
					// others, but the result is false.
					if ( !SolutionData.Module.Remove(ModuleID, true) )
					{
						Log( string.Format("ERROR: Module \"{0}\" failed to be removed for upgrade", m) );
						Success = false;
					}
					else if ( !SolutionData.Module.Add(ModuleDir, ModuleID, ModuleName, true) )
					{
						Log( string.Format("ERROR: Module \"{0}\" failed to be re-added for upgrade", m) );
						Success = false;
					}
					else
					{
						Log( string.Format("Module \"{0}\" upgraded", m) );
					}
				}
			}
			
			return Success;
		}
		
		/// <summary>
		/// Chooses the merge by the base file's extension. .pkl, .lol and .fil share the
		/// tab-delimited merge. CircuitCreation.xml is matched by name. Anything else returns
		/// false.
		/// </summary>
		public override bool MergeFiles( string TheirsPath, string MinePath, string BasePath )
		{
			string Extension = Path.GetExtension(BasePath);
			
			if ( String.Compare(Extension, ".ini", true) == 0 )
				return MergeIniFile( TheirsPath, MinePath,  BasePath );
			if ( String.Compare(Extension, ".pkl", true) == 0 )
				return MergePklFile( TheirsPath, MinePath,  BasePath );
			if ( String.Compare(Extension, ".lol", true) == 0 )
				return MergePklFile( TheirsPath, MinePath,  BasePath );
			if ( String.Compare(Extension, ".fil", true) == 0 )
				return MergePklFile( TheirsPath, MinePath,  BasePath );
			
			string FileName = Path.GetFileName(BasePath);

			if ( String.Compare(FileName, "CircuitCreation.xml", true) == 0 )
				return MergeCircuitCreationXml( TheirsPath, MinePath);
			
			return false;
		}
		
		/// <summary>
		/// One key/value pair per line. Keys are case-insensitive and the first occurrence wins.
		/// </summary>
		private class DelimitedFile : Dictionary< string, string >
		{
			private char _Delimiter;
			public char Delimiter
			{
				get { return _Delimiter; }
			}
			
			// If there is no delimiter in a line, treat the entire line as the key if this is true.
			private bool _AllowMissingDelimiter;

			public DelimitedFile( char Delimiter, bool AllowMissingDelimiter )
				: base( StringComparer.OrdinalIgnoreCase )
			{
				_Delimiter = Delimiter;
				_AllowMissingDelimiter = AllowMissingDelimiter;
			}
			
			public bool Load( string FilePath )
			{
				try
				{
					Clear();
					
					using ( StreamReader sr = new StreamReader( FilePath ) )
					{
						string s = null;
						
						while ( (s = sr.ReadLine()) != null )
						{
							s = s.Trim();
							if ( s.Length == 0 )
								continue;
							
							int i = s.IndexOf(_Delimiter);
							// A line with no delimiter, or with the delimiter first, is dropped.
							// When missing delimiters are allowed, the whole line is the key and
							// the value is empty, e.g. "ABC" gives "ABC" = "".
							if ( i <= 0 )
							{
								if ( !_AllowMissingDelimiter )
									continue;
								
								i = s.Length;
							}
							
							string Key = s.Substring(0,i).Trim();
							if ( Key.Length == 0 || ContainsKey(Key) )
								continue;
							// Only the key is trimmed, so "A= 5" gives the value " 5".
							string Value = i >= s.Length ? "" : s.Substring( i+1 );
							
							Add( Key, Value );
						}
					}
				}
				catch ( Exception )
				{
					// Any read error gives false. Entries read before the error stay loaded.
					return false;
				}
				
				return true;
			}
			
			// This only loads the keys that are in After that do not exist or are different in Before
			public bool LoadChanges( DelimitedFile Before, DelimitedFile After )
			{
				Clear();
				
				foreach( var item in After )
				{
					string Value = null;
					bool BeforeValue = Before.TryGetValue( item.Key, out Value );

					// Values compare case-sensitively. Keys that exist only in Before are never
					// recorded, so deletions are not carried over.
					if ( !BeforeValue || (BeforeValue && string.Compare(Value, item.Value) != 0) )
					{
						Add( item.Key, item.Value );
					}
				}
				
				return true;
			}
		}
		
		/// <summary>
		/// Lines without '=', section headers included, are dropped. Keys from all sections share
		/// one dictionary.
		/// </summary>
		private class IniFile : DelimitedFile
		{
			public IniFile()
				: base('=', false)
			{				
			}
		}

		/// <summary>
		/// Lines without a tab are kept as bare keys.
		/// </summary>
		private class PklFile : DelimitedFile
		{
			public PklFile()
				: base('\t', true)
			{				
			}
		}

		/// <summary>
		/// A change in theirs applies only if mine still matches base for that key. Base A=1, mine
		/// A=1, theirs A=2 writes A=2. Mine A=3 keeps 3.
		/// </summary>
		private bool MergeIniFile( string TheirsPath, string MinePath, string BasePath )
		{
			IniFile Base = new IniFile();
			if ( !Base.Load(BasePath) )
				return false;

			IniFile Mine = new IniFile();
			if ( !Mine.Load(MinePath) )
				return false;

			IniFile Theirs = new IniFile();
			if ( !Theirs.Load(TheirsPath) )
				return false;
			
			// First determine the details that changed in mine
			IniFile MineChanges = new IniFile();
			MineChanges.LoadChanges(Base, Mine);

			// Now determine the details that changed in their
			IniFile TheirChanges = new IniFile();
			TheirChanges.LoadChanges(Base, Theirs);

			// Finally, overwrite the mine file with changes
			foreach( var item in TheirChanges )
			{
				if ( MineChanges.ContainsKey(item.Key) )
					continue;
				
				// A nonzero result stops the merge as a failure. Keys written before it remain in
				// mine.
				if ( INI.Write( null, item.Key, item.Value, MinePath) != 0 )
					return false;
			}
			
			return true;
		}
		
		private bool MergePklFile( string TheirsPath, string MinePath, string BasePath )
		{
			PklFile Base = new PklFile();
			if ( !Base.Load(BasePath) )
				return false;

			PklFile Mine = new PklFile();
			if ( !Mine.Load(MinePath) )
				return false;

			PklFile Theirs = new PklFile();
			if ( !Theirs.Load(TheirsPath) )
				return false;
			
			// First determine the details that changed in mine
			PklFile MineChanges = new PklFile();
			MineChanges.LoadChanges(Base, Mine);

			// Now determine the details that changed in theirs
			PklFile TheirChanges = new PklFile();
			TheirChanges.LoadChanges(Base, Theirs);

			try
			{
				// Read entire file in
				var Lines = System.IO.File.ReadAllLines(MinePath).ToList();
				
				bool Updated = false;
				
				// Now process these in their file
				foreach( var item in TheirChanges )
				{
					if ( MineChanges.ContainsKey(item.Key) )
						continue;

					string LineText = item.Key;
					if ( !string.IsNullOrEmpty(item.Value) )
						LineText += "\t" + item.Value;
					
					// Matches "key<TAB>" at line start. A bare-key line or an indented line
					// doesn't match, so a new line is appended.
					string Prefix = item.Key + Mine.Delimiter.ToString();
					// Only the first matching line is replaced.
					int i = Lines.FindIndex(x => x.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase));
					if ( i >= 0 )
					{
						// Update line
						Lines[i] = LineText;
					}
					else
					{
						// Add value
						Lines.Add(LineText);
					}

                    Updated = true;
				}

				// Write out file
				if (Updated)
					System.IO.File.WriteAllLines(MinePath, Lines);

			}
			catch( Exception )
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// XPath 1.0 has no escape in string literals, so text with both quote kinds is built with
		/// concat. For example, a'b"c becomes concat('a',"'",'b"c').
		/// </summary>
		private static string XPathLiteral( string Value )
		{
			if ( Value.IndexOf('\'') < 0 )
				return "'" + Value + "'";
			if ( Value.IndexOf('"') < 0 )
				return "\"" + Value + "\"";
			return "concat('" + Value.Replace("'", "',\"'\",'") + "')";
		}

		/// <summary>
		/// Adds channels from theirs whose itestname is not in mine. Existing channels are never
		/// changed or removed, and base is not used.
		/// </summary>
		private bool MergeCircuitCreationXml( string TheirsPath, string MinePath )
		{
			try
			{
				XmlDocument TheirDoc = new XmlDocument();
				TheirDoc.Load( TheirsPath );

				XmlDocument Mydoc = new XmlDocument();
				Mydoc.Load( MinePath );
                
				bool Updated = false;
				XmlNode ChannelsNode = Mydoc.SelectSingleNode("//circuitcreate/channels");

				foreach( XmlNode channelNode in TheirDoc.SelectNodes("//circuitcreate/channels/channel") )
				{
					string TestName = Xml.ReadChildElement<string>(channelNode, "itestname", "").Trim();
					if ( TestName.Length == 0 )
						continue;

					// There may not be anymore nodes that match this one...
					XmlNode n = ChannelsNode.SelectSingleNode(string.Format("channel[itestname={0}]", XPathLiteral(TestName)));
					if ( n == null )
					{
						XmlNode NewNode = Mydoc.ImportNode(channelNode, true);
						ChannelsNode.AppendChild(NewNode);
						Updated = true;
					}
				}
				
				if ( Updated )
				{
					Mydoc.Save( MinePath);
				}
			}
			catch ( Exception )
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Runs Execute\BatteryWizard.bat through cmd /c, hidden, and blocks until it exits. The
		/// exit code is not read. Paths with spaces are quoted, e.g. /c "C:\A
		/// B\Execute\BatteryWizard.bat" OKTORUN "C:\A B" P.
		/// </summary>
		private void RunBatteryWizard( FileList list, string BatteryType )
		{
			// First quote up the folder and batch file paths
			string f = list.Folder.Trim();
			if ( f.IndexOf(' ') >= 0 )
				f = "\"" + f + "\"";

			string CmdPath = Path.Combine(list.Folder, @"Execute\BatteryWizard.bat").Trim();
			if ( CmdPath.IndexOf(' ') >= 0 )
				CmdPath =  "\"" + CmdPath + "\"";
				
			string Args = String.Format( "/c {0} OKTORUN {1} {2}", CmdPath, f, BatteryType);
			Args.Replace("\\\\", "\\");
			
			var startInfo = new System.Diagnostics.ProcessStartInfo("cmd.exe", Args);
			startInfo.WorkingDirectory = list.Folder;
			startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			
			var p = System.Diagnostics.Process.Start(startInfo);
			p.WaitForExit();
		}
	}
}

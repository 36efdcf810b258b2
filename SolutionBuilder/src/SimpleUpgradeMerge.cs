/*
 * Builds the merge file list from four folder groups under a solution folder: Test *.tsc, DB
 * *.fil, Calculations *.dat and Execute\Custom *.dsp. Each file is stored by its path relative to
 * list.Folder, and user-specific files are skipped. CreateActions then lets the base build the
 * actions and turns every action it left as Unknown into Copy.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SolutionBuilder
{
	public class SimpleUpgradeMerge : UpgradeMerge
	{
		/// <summary>
		/// Each path from EnumerateFiles starts with list.Folder because the search folder is built
		/// from it with Path.Combine, so the Substring cuts off exactly that root.
		/// </summary>
		protected override bool  ReadFiles(SolutionData.ThreeWayMerge.FileList list )
		{
			// Tests
			string FolderPath = Path.Combine( list.Folder, "Test");
			if ( Directory.Exists(FolderPath) )
			{			
				IEnumerable< string > FilePaths = Directory.EnumerateFiles(FolderPath, "*.tsc", SearchOption.AllDirectories);

				// This string is 9 characters long, so any tsc path that starts with it and has a
				// backslash at index 9 or later is skipped. Test\User\a.tsc (backslash at 9) and
				// Test\User\Bob\a.tsc are both left out.
				string BaseFolder = @"Test\User";
				foreach( var File in FilePaths )
				{
					// Strips the folder and the separators after it, e.g. "C:\S" or "C:\S\" and
					// "C:\S\Test\a.tsc" give "Test\a.tsc".
					string RelativePath = File.Substring( list.Folder.Length ).TrimStart( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );

					// Tests that have user folders should not be copied at any time 
					if ( RelativePath.StartsWith(BaseFolder, StringComparison.OrdinalIgnoreCase) &&  RelativePath.IndexOf('\\', BaseFolder.Length) > 0 )
                        continue;
					
					list.Add( new SolutionData.ThreeWayMerge.File{ FilePath = RelativePath } );
				}
			}

			// DB
			FolderPath = Path.Combine( list.Folder, "DB");
			if ( Directory.Exists(FolderPath) )
			{			
				IEnumerable< string > FilePaths = Directory.EnumerateFiles(FolderPath, "*.fil", SearchOption.AllDirectories);

				foreach( var File in FilePaths )
				{
					string RelativePath = File.Substring( list.Folder.Length ).TrimStart( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );

					// The files UserDefined.fil and ioSys.fil should not be copied ever!!!
					if ( String.Compare( @"DB\UserDefined.fil", RelativePath, true) == 0 )
                        continue;
					// Both checks compare the whole relative path, ignoring case, so only the
					// copies directly in DB are skipped; DB\Sub\ioSys.fil is still listed.
					if ( String.Compare( @"DB\ioSys.fil", RelativePath, true) == 0 )
                        continue;
					
					list.Add( new SolutionData.ThreeWayMerge.File{ FilePath = RelativePath } );
				}
			}
			
			// Calculations
			FolderPath = Path.Combine( list.Folder, "Calculations");
			if ( Directory.Exists(FolderPath) )
			{			
				IEnumerable< string > FilePaths = Directory.EnumerateFiles(FolderPath, "*.dat", SearchOption.AllDirectories);

				// The CctUser check looks only at the file name, at any position and ignoring
				// case, so Calculations\MyCctUser2.dat is skipped.
				foreach( var File in FilePaths )
				{
					// Do not copy files that have the word "CctUser" in the name
					if (Path.GetFileNameWithoutExtension(File).IndexOf("CctUser", StringComparison.OrdinalIgnoreCase) >= 0)
                        continue;
					
					string RelativePath = File.Substring( list.Folder.Length ).TrimStart( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
					
					list.Add( new SolutionData.ThreeWayMerge.File{ FilePath = RelativePath } );
				}
			}
			
			
			// CustomTE
			FolderPath = Path.Combine( list.Folder, @"Execute\Custom");
			if ( Directory.Exists(FolderPath) )
			{			
				// Custom dsp files are taken without any exclusion.
				IEnumerable< string > FilePaths = Directory.EnumerateFiles(FolderPath, "*.dsp", SearchOption.AllDirectories);

				foreach( var File in FilePaths )
				{
					string RelativePath = File.Substring( list.Folder.Length ).TrimStart( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
					
					list.Add( new SolutionData.ThreeWayMerge.File{ FilePath = RelativePath } );
				}
			}

			// Always returns true; a missing folder just adds nothing to the list.
			return true;
		}

		public override void CreateActions()
		{
			// The base fills Actions first; only after that can the Unknown entries be retyped.
			base.CreateActions();
			
			// Update all actions of type Unknown to Copy
			foreach ( var Action in Actions )
			{
				if ( Action.ActionType == SolutionData.ThreeWayMerge.ActionEnum.Unknown )
					Action.ActionType = SolutionData.ThreeWayMerge.ActionEnum.Copy;
			}
		}
	}
}

using System;
using quatetra;

namespace quatetra
{
	/// <summary>
	/// Shared process names and log lists, plus helpers that derive install paths from the VXInPath
	/// environment variable and Config.ini.
	/// </summary>
	public class globalVars
    {
		public static string[]AdaptLogFiles =
			{"Adapt1.log", "error.log", "info.log", "support\\logs\\ade.log", "support\\logs\\rdbServer.log", "support\\logs\\FileHost.log"};
		public static string[]AdaptProcesses =
			{"adapt", "aft", "portmap", "filehost", "ftpxfer", "ade", "rdbserv", "qcFileHandler"};
		/// <summary>
		/// adapt.ini is expected in the Windows directory named by %windir%.
		/// </summary>
		public static string adaptIniPath = System.Environment.GetEnvironmentVariable("windir") + "\\adapt.ini";


		public static string[]VXInProcesses = {"VXInMain", "Data_Engine", "RDBServ", "DataRed", "DspDrv", "dspdrv", "akengine", 
				"testbuilder", "vxin_exec", "vxin_kernel", "autocalserver", "akengine", "qcFileHandler",
				 "background", "ftp", "cmd", "ScheduleViewer2D"};

		/// <summary>
		/// Log lines containing these words are of interest, unless they match one of the skip
		/// phrases below.
		/// </summary>
		public static string[] vxinSearchReasons = {"fail", "critical", "unable", "could not", "duplicate"};
		public static string[] vxinSkipReasons = 
				{"failed to locate specified pid file"};

		public static string[]AtlasProcesses = {"Atlas_RT", "Data_Engine", "RDBServ", "DataRed", "DspDrv", "testbuilder",
				 "vxin_exec", "ASAP3Engine"};

		
		/* These constant values are used to identify
		 * environment variables in calls to getVXInVariable
		 */
		public const int VXInPath = 0;
		public const int VXInRoot = 1;
		public const int SystemDir = 2;
		public const int SupportDir = 3;
		public const int DataDir = 4;
		public const int CrateSupportDir = 5;
		public const int radiSupportDir = 6;

		/// <summary>
		/// Returns one path chosen by the constants above. This throws if VXInPath is unset, or if
		/// it has no backslash at index 4 or later.
		/// </summary>
		public static string getVXInVariable(int VariableName)
		{
			string tempVXInPath;
			int VXInPathLen;
			string VXInRoot;
			string tempSystemDir;
			string radiSystemDir;
			string CrateSupportDir;

			//Get Environment Variable
			tempVXInPath = System.Environment.GetEnvironmentVariable("VXInPath");

			// Change D: to system directory - SystemDir

			VXInPathLen = tempVXInPath.IndexOf("\\", 4);

			// Keeps VXInPath up to and including the first backslash found at or after index 4.
			// For example, "C:\\ab\\cd\\bin" gives "C:\\ab\\".
			VXInRoot = tempVXInPath.Remove(VXInPathLen + 1, tempVXInPath.Length - (VXInPathLen + 1));

			// Config.ini is read even when the requested variable does not need it, so a missing
			// file or key affects every case.
			tempSystemDir = files.iniRead(VXInRoot + "Config.ini", null, "SystemDir");


			// Return requested variable

			switch(VariableName)
			{
				case 0:
					return tempVXInPath;

				case 1:
					return VXInRoot;

				case 2:
					return files.iniRead(VXInRoot + "Config.ini", null, "SystemDir");

				case 3:
					// Support Dir
					return files.iniRead(VXInRoot + "Config.ini", null, "SupportDir");

				case 4:
					// Data Dir
					return files.iniRead(VXInRoot + "Config.ini", null, "DataDir");

				case 5:
					// Assign SystemDir to a working variable (e.g. CrateSupportDir) so that embedded
					// string (e.g. \) can be removed without affecting other code that uses the output
					// of this funtion (which shares the same string identifier - SystemDir)

					CrateSupportDir = tempSystemDir;

					// Changed 3/11/2003 since IIS web server on Win2000 will not recognise "d:/"
					// hence the extra step of swapping \ to / then remove up to and inc. zenrelia.app
					CrateSupportDir = CrateSupportDir.Replace("\\", "/");
					CrateSupportDir = CrateSupportDir.ToLower();
					// Keeps the path from "zenrelia.app" onward. If that text is absent, IndexOf
					// returns -1 and Remove throws.
					CrateSupportDir = CrateSupportDir.Remove(0, CrateSupportDir.ToLower().IndexOf("zenrelia.app"));



					// Ensure there is a slash at end of path string, else add one
					if (!CrateSupportDir.EndsWith("/"))
					{
						CrateSupportDir = CrateSupportDir + "/";

					}

					// For example, "D:\\Zenrelia.app\\sys" becomes "/zenrelia.app/sys/support/".
					CrateSupportDir = CrateSupportDir + "support" + "/";

					// Add leading "/" so URL can be formed with protocol and hostname
					if (!CrateSupportDir.StartsWith("/"))
					{
						CrateSupportDir = "/" + CrateSupportDir;
					}

					// Return result
					return CrateSupportDir;

				
				case 6:
					radiSystemDir = tempSystemDir;

					// Remove first character (e.g. the drive letter)
					radiSystemDir = radiSystemDir.Remove(0,1);

					radiSystemDir = "i" + radiSystemDir + "support" + "\\";
					
					// Return result
					return radiSystemDir;
					

				default:
					return "ERROR - Variable Not Valid";
			}
		}
		
		/// <summary>
		/// Fills every output in one pass and returns "OK". On any exception it returns an error
		/// string naming the step that failed, and outputs already assigned keep their values.
		/// </summary>
		public static string getVXInVariables(ref string VXInPath, ref string VXInRoot, ref string SystemDir,
			ref string SupportDir, ref string DataDir, ref string CrateSupportDir, ref string radiSupportDir)
		{
			string strErrorLoadingVariable = "";
			string strTempVar="";

			//ERROR_HANDLE
			try{

			strErrorLoadingVariable = "Environment.VXInPath";
			VXInPath = System.Environment.GetEnvironmentVariable("VXInPath");

			strErrorLoadingVariable = "VXInRoot";
			// Derive VXInRoot from VXInPath
			int intVXInPathLen;
			// Uses the same root derivation as getVXInVariable. It must stay in step with that
			// method.
			intVXInPathLen = VXInPath.IndexOf("\\", 4);
			VXInRoot = VXInPath.Remove(intVXInPathLen + 1, VXInPath.Length - (intVXInPathLen + 1));

			strErrorLoadingVariable = "SystemDir";
			SystemDir = files.iniRead(VXInRoot + "Config.ini", null, "SystemDir");

			strErrorLoadingVariable = "SupportDir";
			SupportDir = files.iniRead(VXInRoot + "Config.ini", null, "SupportDir");

			strErrorLoadingVariable = "DataDir";
			DataDir = files.iniRead(VXInRoot + "Config.ini", null, "DataDir");

			strErrorLoadingVariable = "CrateSupportDir";
			// Assign SystemDir to a working variable (e.g. CrateSupportDir) so that embedded
			// string (e.g. \) can be removed without affecting other code that uses the output
			// of this funtion (which shares the same string identifier - SystemDir)
			strTempVar = SystemDir;

			// Changed 3/11/2003 since IIS web server on Win2000 will not recognise "d:/"
			// hence the extra step of swapping \ to / then remove up to and inc. zenrelia.app
			strTempVar = strTempVar.Replace("\\", "/");
			strTempVar = strTempVar.ToLower();
			// Throws if "zenrelia.app" is not in SystemDir. The catch below then reports the step
			// as "CrateSupportDir".
			strTempVar = strTempVar.Remove(0, strTempVar.ToLower().IndexOf("zenrelia.app"));

			// Ensure there is a slash at end of path string, else add one
			if (!strTempVar.EndsWith("/"))
			{
				strTempVar = strTempVar + "/";
			}
			strTempVar = strTempVar + "support" + "/";

			// Add leading "/" so URL can be formed with protocol and hostname
			if (!strTempVar.StartsWith("/"))
			{
				strTempVar = "/" + strTempVar;
			}

			// Return result
			CrateSupportDir = strTempVar;

			strErrorLoadingVariable = "SystemDrive";

			radiSupportDir = SystemDir;

			// Remove first character (e.g. the drive letter)
			radiSupportDir = radiSupportDir.Remove(0,1);

			// Make drive character lower case (e.g. "Di" becomes "di")
			radiSupportDir = radiSupportDir.ToLower();

			// Add "i" for radi variant (e.g. "\\atlas\\di\\..." 
			radiSupportDir = "i" + radiSupportDir; 

			radiSupportDir = radiSupportDir + "support" + "\\";
	
			return "OK";

			}	//ERROR_HANDLE
			catch
			{
				return "ERROR: Error loading VXIn variables (Variable=" + strErrorLoadingVariable + ")";
			}
		}


		/// <summary>
		/// Reads the same VXInPath variable and Config.ini keys as the VXIn version, but skips the
		/// derived support paths.
		/// </summary>
		public static string getAtlasVariables(ref string AtlasPath, ref string AtlasRoot, ref string SystemDir, ref string SupportDir, ref string DataDir)
		{
			string strErrorLoadingVariable = "";

			//ERROR_HANDLE
			try{

			strErrorLoadingVariable = "Environment.VXInPath";
			AtlasPath = System.Environment.GetEnvironmentVariable("VXInPath");

			strErrorLoadingVariable = "AtlasRoot";
			// Derive VXInRoot from VXInPath
			int intVXInPathLen;
			intVXInPathLen = AtlasPath.IndexOf("\\", 4);
			AtlasRoot = AtlasPath.Remove(intVXInPathLen + 1, AtlasPath.Length - (intVXInPathLen + 1));

			strErrorLoadingVariable = "SystemDir";
			SystemDir = files.iniRead(AtlasRoot + "Config.ini", null, "SystemDir");

			strErrorLoadingVariable = "SupportDir";
			SupportDir = files.iniRead(AtlasRoot + "Config.ini", null, "SupportDir");

			strErrorLoadingVariable = "DataDir";
			DataDir = files.iniRead(AtlasRoot + "Config.ini", null, "DataDir");

			return "OK";

			}	//ERROR_HANDLE
			catch
			{
				return "ERROR: Error loading VXIn variables (Variable=" + strErrorLoadingVariable + ")";
			}
		}


    }
}

/*
 * Queries and manages remote crates from a Windows host by running shell commands over a raw
 * connection to port 23 or over rsh, and by moving files with generated Windows ftp scripts.
 * SendRTPCmd is the central call: the reachability checks, CheckStack, RebootRTP, ReadRTPValue and
 * SetRTPValue send a command through it and then parse or discard the reply. Each ftp method
 * writes a temporary script, runs cmd /c ftp -n -s: on it with stdout redirected to a temporary
 * file, and searches that output for FTP reply codes. No fields are kept between calls. Failures
 * come back as strings starting with ERROR, which callers detect by text.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using System.Timers;
using System.Diagnostics;
using Timer=System.Timers.Timer;

namespace quatetra
{
	public class crate
	{
		//**********************************************************************************************************
		private static bool IsHostName(string name)
		{
			// Uri.CheckHostName accepts DNS names as well as IPv4 and IPv6 addresses, so both
			// forms pass. Null, empty or malformed text gives Unknown and therefore false.
			return Uri.CheckHostName(name) != UriHostNameType.Unknown;
		}

		private static bool HasLineBreak(string value)
		{
			// Each ftp script line is one command, so a name holding CR or LF would split into
			// extra commands, and callers refuse such names. Null counts as having no line break.
			return (value != null) && (value.IndexOfAny(new char[] {'\r','\n'}) >= 0);
		}

		/// <summary>
		/// Puts a caret before each cmd.exe special character so cmd passes it through literally,
		/// e.g. a&amp;b becomes a^&amp;b. All other characters are copied unchanged, and a null
		/// value throws in the foreach.
		/// </summary>
		private static string EscapeForCmd(string value)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (char c in value)
			{
				if ("^&|<>()\"%".IndexOf(c) >= 0) {escaped.Append('^');}
				escaped.Append(c);
			}
			return escaped.ToString();
		}
		
		//**********************************************************************************************************************
		public static string[] CheckStack(string MachineName)
		{
			string results = SendRTPCmd(MachineName,"checkStack");
			// The raw reply is written to CheckStackResult.log in the working directory before
			// parsing, so it stays available if parsing drops a line.
			files.WriteFile(".\\CheckStackResult.log",DateTime.Now.ToString() + "\t\n" + results,false);

			// Lines are split by swapping each CRLF for control character 3 and then splitting on
			// that character.
			string[] results2 = results.Replace("\r\n",Convert.ToString((char) 3)).Split((char) 3);
			int maxStackFreeBytes = 2000;
			string message = "";
			// The first four lines and the last two are skipped. Each remaining line is trimmed
			// and split on single spaces; its first token is taken as the task name and its last
			// token as the free byte count.
			for (int i=4; i < (results2.Length - 2); i++)
			{
				results2[i] = results2[i].Trim();
				string[] temp = results2[i].Split(' ');
				string freeBytes = temp[temp.Length-1];
				int freeBytes2 = -9999;
				// A last token that is not a number leaves -9999, which is below the 2000 limit,
				// so such lines are reported as well.
				try {freeBytes2 = Convert.ToInt32(freeBytes);} catch {}
				// The tasks idle and vmonitorshel are never reported. A line such as "tNet0 ...
				// 1500" adds tNet0(1500)>> to the message.
				if ((freeBytes2 <= maxStackFreeBytes) && (temp[0].ToLower() != "idle") && (temp[0].ToLower() != "vmonitorshel"))
				{
					message += temp[0] + "(" + freeBytes + ")>>";	
				}	
			}
			// The >> separators become char 3 and the trailing one is trimmed before the split. An
			// empty message therefore returns a one-element array holding an empty string.
			return message.Replace(">>",Convert.ToString((char) 3)).TrimEnd((char) 3).Split((char) 3);
		}

		//**********************************************************************************************************
		public static bool CheckCrateConnection(string MachineName)
		{
			// A name that is not a host name or address is refused before any process starts,
			// because the name is placed in a cmd command line.
			if (!IsHostName(MachineName)) {return false;}
			string stdout = ""; string stderr = "";
			bool pingable = false;
			// Sends one echo request with a 50 ms wait, and the ping output is then searched. The
			// crate counts as reachable only when the output contains "reply from" and stderr is
			// empty.
			winProcesses.RedirectProcess("cmd",true,"ping -n 1 -w 50 " + MachineName,ref stdout,ref stderr);	
			if ((stdout.ToLower().IndexOf("unknown host") >= 0) && (stderr == ""))
			{
				pingable = false;
			}
			else if ((stdout.ToLower().IndexOf("reply from") >= 0) && (stderr == ""))
			{
				pingable = true;
			}
			else
			{
				pingable = false;
			}
			if (pingable == false)
			{
				return false;
			}

			// The crate's shell must also answer. The reply to ls must contain ls or showdevs past
			// its first character, because a match at index 0 fails the > 0 test.
			string results = SendRTPCmd(MachineName,"ls");
			if ((results.IndexOf("ls") > 0) || (results.IndexOf("showdevs") > 0))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		//**********************************************************************************************************
		public static bool CheckCratePingable(string MachineName)
		{
			// Uses the same ping test as CheckCrateConnection without the shell check, so it shows
			// only that the host answers ping.
			if (!IsHostName(MachineName)) {return false;}
			string stdout = ""; string stderr = "";
			bool pingable = false;
			winProcesses.RedirectProcess("cmd",true,"ping -n 1 -w 50 " + MachineName,ref stdout,ref stderr);	
			if ((stdout.ToLower().IndexOf("unknown host") >= 0) && (stderr == ""))
			{
				pingable = false;
			}
			else if ((stdout.ToLower().IndexOf("reply from") >= 0) && (stderr == ""))
			{
				pingable = true;
			}
			else
			{
				pingable = false;
			}

			// Return true or false if pingable
			return pingable;
		}

		//**********************************************************************************************************
		public static bool CheckCrateAlive(string MachineName)
		{
			// There is no host name check or ping here, so an unreachable crate costs a full
			// connection attempt inside SendRTPCmd.
			string results = SendRTPCmd(MachineName,"ls");
			if ((results.IndexOf("ls") > 0) || (results.IndexOf("showdevs") > 0))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		//**********************************************************************************************************
		public static string ftpDeleteFile(string filename)
		{
			string tempScriptFilename = Path.GetTempFileName();

			// Get nameCrate
			int pos1 = filename.IndexOf("//") + 2;
			int pos2 = filename.IndexOf("/",pos1) - pos1;
			// The target is given as //crate/path, and the host is the text between the leading //
			// and the next slash. For example, //rtp1/ata0/x.dat gives pos1 2, pos2 4, crate rtp1
			// and remote path ata0/x.dat. Without a slash after the host, pos2 is negative and
			// Substring throws.
			string nameCrate = filename.Substring(pos1,pos2);
			filename = filename.Replace("//" + nameCrate + "/","");
			if (!IsHostName(nameCrate) || HasLineBreak(filename))
			{
				return "ERROR: Invalid crate name or file name for ftp.";
			}
			try
			{
				// The script holds the delete command followed by disconnect and quit, which ftp
				// reads line by line through -s.
				files.WriteFile(tempScriptFilename,"delete " + filename + "\r\n disconnect \r\n quit",false);
				System.Threading.Thread.Sleep(1000);
			}
			catch
			{
				return "ERROR: Unable to delete and write temporary files for ftp copy.";
			}

			// Run ftp delete command
			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			// A Windows version starting with 4.0. runs ftp without -A. Every other version adds
			// -A for an anonymous login, while -n stops ftp from logging in by itself.
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			string result = files.ReadFile(outFilename);
			// FTP reply 250 marks a completed file action. Without it, the command line and the
			// ftp output are returned and both temporary files stay in place.
			if (result.ToLower().IndexOf("250 file deleted") < 0)
			{ 
				return "ERROR DELETING FILE ON RTP: \n" + commandLine + " \n" + result;
			}

			// Delete temp files
			try
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
				// An empty string signals success.
				return "";
			}
			catch
			{
				return "ERROR deleting temporary files";
			}
		}

		//**********************************************************************************************************
		public static string ftpGetFile(string sourceFile, string destFile)
		{
			string tempScriptFilename = Path.GetTempFileName();

			// Get nameCrate
			int pos1 = sourceFile.IndexOf("//") + 2;
			int pos2 = sourceFile.IndexOf("/",pos1) - pos1;
			string nameCrate = sourceFile.Substring(pos1,pos2);
			// Follows the same flow as ftpDeleteFile, using a get command. sourceFile is
			// //crate/remote path, destFile is a local path, and success requires reply 226 in the
			// output.
			sourceFile = sourceFile.Replace("//" + nameCrate + "/","");
			if (!IsHostName(nameCrate) || HasLineBreak(sourceFile) || HasLineBreak(destFile))
			{
				return "ERROR: Invalid crate name or file name for ftp.";
			}
			try
			{
				files.WriteFile(tempScriptFilename,"get " + sourceFile + " " + destFile + "\r\n disconnect \r\n quit",false);
				System.Threading.Thread.Sleep(1000);
			}
			catch
			{
				return "ERROR: Unable to delete and write temporary files for ftp copy.";
			}

			// Run ftp get command
			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			string result = files.ReadFile(outFilename);
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				return "ERROR TRANSFERRING FILE FROM RTP: \n" + commandLine + " \n" + result;
			}

			// Delete temp files
			try
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
				return "";
			}
			catch
			{
				return "ERROR deleting temporary files";
			}
		}

		//***************************************************************
		public static bool ftpFileExists(string machineName, string filename)
		{
			// Lists the directory of filename and compares names case-insensitively.
			// Path.GetDirectoryName may return backslashes, which ftpGetFileList turns back into
			// slashes. Only listing tokens containing a dot are returned, so a file name without a
			// dot is never found.
			string[] ftpFiles = ftpGetFileList(machineName,Path.GetDirectoryName(filename));
			bool exists = false;
			for (int i=0; i < ftpFiles.Length; i++)
			{
				if (ftpFiles[i].ToLower() == Path.GetFileName(filename).ToLower())
				{
					exists = true;
				}
			}
			return exists;
		}

		//**********************************************************************************************************
		public static string ftpGetFiles(string machineName, string[] sourceFiles, string[] destFiles)
		{
			// sourceFiles and destFiles are paired by index, so destFiles must be at least as long
			// as sourceFiles.
			if (!IsHostName(machineName))
			{
				return "ERROR: Invalid crate name for ftp.";
			}
			string tempScriptFilename = Path.GetTempFileName();

			for (int i=0; i < sourceFiles.Length; i++)
			{
				string sourceFile = sourceFiles[i];
				string destFile = destFiles[i];
				// Only a //machineName/ prefix is stripped; paths given without it are used as
				// they stand.
				sourceFile = sourceFile.Replace("//" + machineName + "/","");
				if (HasLineBreak(sourceFile) || HasLineBreak(destFile))
				{
					return "ERROR: Invalid file name for ftp.";
				}
				try
				{
					System.Threading.Thread.Sleep(1000);
					// Each file is checked on the crate first, which costs one ftp listing session
					// per file. A missing file is left out of the script rather than failing the
					// batch.
					if (ftpFileExists(machineName,sourceFile))
					{
						files.WriteFile(tempScriptFilename,"get " + sourceFile + " " + destFile + "\r\n",false);
					}
				}
				catch
				{
					return "ERROR: Unable to delete and write temporary files for ftp copy.";
				}
			}
			// disconnect and quit close the script after the get lines.
			files.WriteFile(tempScriptFilename,"disconnect\r\nquit",false);

			// Run ftp get command
			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + machineName + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,1);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + machineName + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,1);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + machineName + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,false,-99);
			}
			// Waits with no time limit, polling every 333 ms, until a file named done exists in
			// the working directory.
			while (File.Exists("done") == false) {System.Threading.Thread.Sleep(333);}

			string result = files.ReadFile(outFilename);	winProcesses.startProcess("notepad",outFilename,false,3000);
			// A single 226 anywhere in the output counts as success, even when several gets were
			// scripted.
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				return "ERROR TRANSFERRING FILE FROM RTP: \n" + commandLine + " \n" + result;
			}

			// Delete temp files
			try
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
				return "";
			}
			catch
			{
				return "ERROR deleting temporary files";
			}
		}

		//**********************************************************************************************************
		public static string ftpGetFiles(string sourceFilePath, string nameCrate, string destFilePath)
		{
			if (!IsHostName(nameCrate) || HasLineBreak(sourceFilePath) || HasLineBreak(destFilePath))
			{
				return "ERROR: Invalid crate name or file name for ftp.";
			}
			// Trailing / and \ are added so that listed names can be appended directly. For
			// example, ata0 and C:\tmp give the script line get ata0/a.txt C:\tmp\a.txt.
			if (sourceFilePath.EndsWith("/") == false) 
			{
				sourceFilePath += "/";
			}
			if (destFilePath.EndsWith("\\") == false) 
			{
				destFilePath += "\\";
			}
			// The listing comes from its own ftp session, run before this script is written.
			string[] fileList = ftpGetFileList(nameCrate,sourceFilePath);
			string tempScriptFilename = Path.GetTempFileName();
			try
			{
				for (int i = 0; i < fileList.Length; i++)
				{
					files.WriteFile(tempScriptFilename,"get " + sourceFilePath + fileList[i] + " " + destFilePath + fileList[i],false);
				}
				files.WriteFile(tempScriptFilename,"disconnect",false);
				files.WriteFile(tempScriptFilename,"quit",false);
				System.Threading.Thread.Sleep(1000);
			}
			catch
			{
				return "ERROR: Unable to delete and write temporary files for ftp copy.";
			}

			// Run ftp get command
			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,30000);
			}

			// Check result on operation
			string result = files.ReadFile(outFilename);
			// As in the other copies, one 226 reply is enough to continue.
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				return "ERROR TRANSFERRING FILE FROM RTP: \n" + commandLine + " \n" + result;
			}

			// Change "\n" to "\r\n"
			try
			{
				// Every LF in each downloaded file is replaced with CRLF. Any failure here is
				// ignored, so a missing local file does not stop the method.
				for (int i = 0; i < fileList.Length; i++)
				{
					string tempscriptFile = files.ReadFile(destFilePath + fileList[i]);
					tempscriptFile = tempscriptFile.Replace(Convert.ToString('\n'),"\r\n");
					files.WriteFile(destFilePath + fileList[i],tempscriptFile,true);
				}
			}
			catch
			{
			}

			// Delete temp files
			try
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
				// Unlike the single-file methods, success returns the whole ftp output rather than
				// an empty string.
				return result;
			}
			catch
			{
				return "ERROR deleting temporary files";
			}
		}

		//**********************************************************************************************************
		public static string ftpPutFile(string sourceFile, string destFile)
		{
			string results = "";

			// Create a script the tell the ftp program what to do
			string tempScriptFilename = Path.GetTempFileName();
			int pos1 = destFile.IndexOf("//") + 2;
			int pos2 = destFile.IndexOf("/",pos1) - pos1;
			// destFile names the crate and remote path as //crate/path and is parsed as in
			// ftpDeleteFile; sourceFile is a local path.
			string nameCrate = destFile.Substring(pos1,pos2);
			destFile = destFile.Replace("//" + nameCrate + "/","");
			if (!IsHostName(nameCrate) || HasLineBreak(sourceFile) || HasLineBreak(destFile))
			{
				return "ERROR: Invalid crate name or file name for ftp.";
			}
			files.WriteFile(tempScriptFilename,"put " + sourceFile + " " + destFile,false);
			files.WriteFile(tempScriptFilename,"disconnect",false);
			files.WriteFile(tempScriptFilename,"quit",false);
			System.Threading.Thread.Sleep(1000);

			// Run ftp put command
			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			string result = files.ReadFile(outFilename);
			// Success needs reply 226, otherwise the error text is returned.
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				results = "ERROR TRANSFERRING FILE TO RTP: \n" + commandLine + " \n" + result;
			}
			
	
			// Delete temp files
			if (results == "")
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
			}
			return results;
		}

		//**********************************************************************************************************
		public static string ftpCopyFileToCrate(string sourceFile, string crateIP, string destFileName)
		{
			// Performs the same upload as ftpPutFile, but the crate and the remote name arrive as
			// separate arguments instead of one //crate/path.
			if (!IsHostName(crateIP) || HasLineBreak(sourceFile) || HasLineBreak(destFileName))
			{
				return "ERROR: Invalid crate name or file name for ftp.";
			}
			string results = "";

			// Create a script the tell the ftp program what to do
			string tempScriptFilename = Path.GetTempFileName();

			File.Delete(tempScriptFilename);
			files.WriteFile(tempScriptFilename,"put " + sourceFile + " " + destFileName,false);
			files.WriteFile(tempScriptFilename,"disconnect",false);
			files.WriteFile(tempScriptFilename,"quit",false);
			System.Threading.Thread.Sleep(1000);
			// Run ftp put command

			string os = System.Environment.OSVersion.Version.ToString();
			string outFilename = Path.GetTempFileName();
			string program = "cmd";
			string commandLine = "";
			if (os.StartsWith("4.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " " + crateIP + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			else if (os.StartsWith("5.0."))
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + crateIP + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			else
			{
				commandLine = "/c ftp -n -s:" + tempScriptFilename + " -A " + crateIP + " 1>" + outFilename;
				winProcesses.startProcess(program,commandLine,true,5000);
			}
			string result = files.ReadFile(outFilename);
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				results = "ERROR TRANSFERRING FILE TO RTP: \n" + commandLine + " \n" + result;
			}

			// Delete temp files
			if (results == "")
			{
				File.Delete(tempScriptFilename);	File.Delete(outFilename);
			}
			return results;
		}

		//**********************************************************************************************************
		public static string[] ftpGetFileList(string nameCrate, string crateDir)
		{
			// An error comes back as a one-element array whose element starts with ERROR.
			// ftpFileExists simply finds no match in it.
			if (!IsHostName(nameCrate) || HasLineBreak(crateDir))
			{
				return new string[] {"ERROR: Invalid crate name or directory for ftp."};
			}
			// Create a script the tell the ftp program what to do
			string tempScriptFilename = Path.GetTempFileName();

			string results = "";
			// Backslashes become slashes and a trailing slash is added, so ata0\data gives the
			// command ls ata0/data/.
			crateDir = crateDir.Replace("\\","/");
			if (crateDir.EndsWith("/") == false)
			{crateDir = crateDir + "/";}
			File.Delete(tempScriptFilename);
			files.WriteFile(tempScriptFilename,"ls " + crateDir,false);
			files.WriteFile(tempScriptFilename,"disconnect",false);
			files.WriteFile(tempScriptFilename,"quit",false);

			// Run ftp ls command
			string outFilename = Path.GetTempFileName();
			string command = "cmd /c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename;
			// Always passes -A, whatever the Windows version.
			winProcesses.startProcess("cmd","/c ftp -n -s:" + tempScriptFilename + " -A " + nameCrate + " 1>" + outFilename,false,-99);
			string result = files.ReadFile(outFilename);
			if (result.ToLower().IndexOf("226 transfer complete") < 0)
			{ 
				results = "ERROR TRANSFERRING FILE TO RTP: \n" + command + " \n" + result;
			}
			else
			{
				// Names come from the lines between the reply starting "150 opening data
				// connection" and the one starting "226 transfer complete". The 150 line itself is
				// scanned too, because the flag is set before the capture test.
				result = result.Replace("\r\n",Convert.ToString((char) 3));
				string[] results2 = result.Split((char) 3);
				bool captureNames = false;
				for (int i=0; i < results2.Length; i++)
				{
					if (results2[i] != "")
					{
						if (results2[i].ToLower().StartsWith("150 opening data connection")) {captureNames = true;}
						if (results2[i].ToLower().StartsWith("226 transfer complete")) {captureNames = false;}
						if (captureNames == true)
						{
							string[] temp = results2[i].Split(Convert.ToChar(" "));
							for (int n=0; n < temp.Length; n++)
							{
								// Each space-separated token with a dot after its first character
								// counts as a name, e.g. a.txt but not .profile or README. Names
								// are joined with char 3.
								if ((temp[n] != "") && (temp[n].ToLower().IndexOf(".") > 0))
								{
									if (results == "") 
									{
										results = temp[n].Trim();
									}
									else
									{
										results = results + Convert.ToChar(3) + temp[n].Trim();
									}
								}
							}
						}
					}
				}
			}
			System.Threading.Thread.Sleep(300);
			try {File.Delete(tempScriptFilename);} catch {}
			try {File.Delete(outFilename);} catch {}
			// An empty listing yields a one-element array holding an empty string.
			return results.Split((char) 3);
		}

		//**********************************************************************************************************
		// VX Works function to change targetFile & serverFile strings
		private enum BootOptions {GetRTPType=0,BootChange=1,BootDevice=2,ProcessorNumber=3,HostName=4,Filename=5,
									InetOnEthernet=6,InetOnBackplane=7,HostInet=8,GatewayInet=9,User=10,
									FtpPassword=11,Flags=12,TargetName=13,StartupScript=14,Other=15};
		public static void RebootRTP(string HostOrIP)
		{
			// The host named radi1 gets reboot -a, and every other host gets plain reboot. The
			// reply is discarded.
			if (HostOrIP.ToLower() == "radi1") 
			{SendRTPCmd(HostOrIP,"reboot -a");}
			else
			{SendRTPCmd(HostOrIP,"reboot");}
		}

		public static string SendRTPCmd(string HostOrIP, string Cmd)
		{
			// Failures, including resolution and connection errors, are returned as text starting
			// with ERROR.
			string results = "";
			try
			{
				IPHostEntry HostEntry;
				string IPAddress;
				HostEntry = Dns.Resolve(HostOrIP);
				// The first resolved address is used. The resolved host name, not the text passed
				// in, decides whether rsh is used.
				IPAddress = HostEntry.AddressList[0].ToString();
				if (HostEntry.HostName.ToLower() == "radi1") 
				{
					string tempFilename = Path.GetTempFileName();
					// radi1 is reached through rsh: commands starting with reboot run as root and
					// all others as nobody. The command is escaped for cmd, and the reply is read
					// back from a temporary file.
					if (Cmd.ToLower().StartsWith("reboot")) {winProcesses.startProcess("cmd","/c rsh radi1 -l root " + EscapeForCmd(Cmd) + " 1>" + tempFilename,true,3000);}
					else {winProcesses.startProcess("cmd","/c rsh radi1 -l nobody " + EscapeForCmd(Cmd) + " 1>" + tempFilename,true,3000);}
					results = files.ReadFile(tempFilename);
				}
				else
				{
					TcpClient telnetSocket = new TcpClient();
					telnetSocket.NoDelay = true;
					// Other crates get a plain TCP connection to port 23 with no telnet option
					// handling. ReceiveTimeout is in milliseconds, so with 2 a read stops at the
					// first pause in the stream.
					telnetSocket.ReceiveTimeout=2;
					telnetSocket.Connect(IPAddress,23);
					Thread.Sleep(25);
					Stream telnetSocketStream;
					Encoding RTPEncoding;
					int ByteCount;
					string Response;
					telnetSocketStream = telnetSocket.GetStream();
					Thread.Sleep(500);
					try
					{
						RTPEncoding = Encoding.ASCII;
						ByteCount = 0;
						Response = "";
						byte[] Input = new byte[1];
						byte[] Output = RTPEncoding.GetBytes(Cmd + "\r\n");
						telnetSocketStream.Write(Output, 0, Output.Length);
						telnetSocketStream.Flush();
						Thread.Sleep(25);
						do
						{
							try 
							{
								// Bytes are read one at a time until Read returns 0 or throws on
								// timeout. Everything received by then, not only the command's
								// output, forms the reply.
								ByteCount=telnetSocketStream.Read(Input,0,1);
								string Ch = Encoding.ASCII.GetString(Input);
								Response += Ch;
							}
							catch
							{
								break;
							}
						} while (ByteCount != 0);

						// Close the socket and return the string read
						byte[] Output2 = RTPEncoding.GetBytes("exit\r\n");
						telnetSocketStream.Write(Output2, 0, Output2.Length);
						telnetSocketStream.Flush();
						Thread.Sleep(25);
						telnetSocketStream.Close();
						telnetSocket.Close();
						try {telnetSocket.Close();} catch {}
						// An empty reply becomes an ERROR string naming the address.
						if (Response == "") 
						{results = "ERROR: ReadFromStream=NULL, IPAddress=" + IPAddress;}
						else
						{results = Response;}
					}
					catch (Exception err)
					{
						telnetSocketStream.Close();
						telnetSocket.Close();
						try {telnetSocket.Close();} catch {}
						results = "ERROR: " + err.Source + ", " + err.Message + ", " + err.StackTrace.Replace("\r\n",", ");
					}
				}
			}
			catch (Exception err)
			{
				results = "ERROR: " + err.Source + ", " + err.Message + ", " + err.StackTrace.Replace("\r\n",", ");
			}
			return results;
		}

		//**********************************************************************************************************
		public static string ReadRTPValue(string HostOrIP, string Variable)
		{
			try
			{
				string Results = SendRTPCmd(HostOrIP,Variable);
				// The shell's result is found after the 8 characters of "value = " and taken up to
				// the next space. For example, "value = 42 = 0x2a" gives 42. If no space follows,
				// Remove throws and the catch returns an ERROR string.
				int IndexStart = Results.IndexOf("value = ");
				if (IndexStart < 0) {return "ERROR: value not found, " + Results;}
				IndexStart = IndexStart + 8;
				string TempString = Results.Remove(0,IndexStart);
				int IndexEnd = TempString.IndexOf(" ");
				return TempString.Remove(IndexEnd,TempString.Length-IndexEnd);
			}
			catch (Exception err)
			{
				return ("ERROR: " + err.Source + ", " + err.Message + ", " + err.StackTrace.Replace("\r\n",", "));
			}
		}

		//**********************************************************************************************************
		public static string SetRTPValue(string HostOrIP, string Variable, int Value)
		{
			try
			{
				// SendRTPCmd adds its own CRLF, so the shell receives Variable=Value followed by
				// an empty line. The reply is returned unparsed.
				return SendRTPCmd(HostOrIP,Variable + "=" + Value.ToString() + "\r\n");
			}
			catch (Exception err)
			{
				return ("ERROR: " + err.Source + ", " + err.Message + ", " + err.StackTrace.Replace("\r\n",", "));
			}
		}

		//**********************************************************************************************************
		public static string ChangeTargetFile(string IP, string TargetFilename)
		{
			try
			{
				TcpClient telnetSocket = new TcpClient();
				telnetSocket.NoDelay = true;
				// ReceiveTimeout is 5 ms, so each drain loop below ends at the first short pause
				// from the crate.
				telnetSocket.ReceiveTimeout=5;
				telnetSocket.Connect(IP,23);
				Stream telnetSocketStream;
				Encoding RTPEncoding;
				int ByteCount;
				string Response;
				telnetSocketStream = telnetSocket.GetStream();
				RTPEncoding = Encoding.ASCII;
				ByteCount = 0;
				Response = "";
				byte[] Input = new byte[1];

				byte[] Output = new byte[1];
				// Steps follow the BootOptions numbering. Step 1 starts bootChange, step 5 answers
				// with TargetFilename, and every other step up to 15 sends an empty line.
				for (int i=1; i <= 15; i++)
				{
					if (i==((int)BootOptions.BootChange)) {
						Output = RTPEncoding.GetBytes("bootChange" + "\r\n");
					}
					else if (i==((int)BootOptions.Filename)) {
						Output = RTPEncoding.GetBytes(TargetFilename + "\r\n");
					}
					else {
						Output = RTPEncoding.GetBytes("" + "\r\n");
					}

					telnetSocketStream.Write(Output, 0, Output.Length);
					telnetSocketStream.Flush();
					// After each line, the reply is drained byte by byte until the read ends or
					// times out, as in SendRTPCmd.
					do
					{
						try 
						{
							ByteCount=telnetSocketStream.Read(Input,0,1);
							string Ch = Encoding.ASCII.GetString(Input);
							Response += Ch;
						}
						catch
						{
							break;
						}
					} while (ByteCount != 0);
				}
				// A second pass runs bootChange again with only empty answers. Its output is what
				// gets returned, so the caller sees the settings shown after the change.
				Response = "";
				for (int i=1; i <= 15; i++)
				{
					if (i==((int)BootOptions.BootChange)) {
						Output = RTPEncoding.GetBytes("bootChange" + "\r\n");
					}
					else {
						Output = RTPEncoding.GetBytes("" + "\r\n");
					}

					telnetSocketStream.Write(Output, 0, Output.Length);
					telnetSocketStream.Flush();
					string Response2 = "";
					do
					{
						try 
						{
							ByteCount=telnetSocketStream.Read(Input,0,1);
							string Ch = Encoding.ASCII.GetString(Input);
							Response2 += Ch;
							Response += Ch;
						}
						catch
						{
							break;
						}
					} while (ByteCount != 0);

					// At step 4, the step before Filename, the reply just read is checked for
					// ending in TargetFilename. If it does not, the name is sent again at once.
					if ((i==((int)BootOptions.Filename-1)) && (Response2.Trim().EndsWith(TargetFilename) == false))
					{
						Output = RTPEncoding.GetBytes(TargetFilename + "\r\n");
						telnetSocketStream.Write(Output, 0, Output.Length);
						telnetSocketStream.Flush();
					}
				}

				// Close the socket and return the string read
				telnetSocketStream.Close();
				telnetSocket.Close();
				return Response;
			}
			catch
			{
				// Any exception, including a failed connect, yields just ERROR with no details.
				return "ERROR";
			}
		}
	}
}

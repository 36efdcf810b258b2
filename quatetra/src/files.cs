using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;


namespace quatetra
{
	public class files
	{

		[DllImport("kernel32.dll", EntryPoint="GetPrivateProfileString")]
		public static extern int GetPrivateProfileString(string Section, string Key, string DEFAULT, StringBuilder Result, int SizeOfResult, string Filename);

		public static void msg()
		{
			MessageBox.Show("");
		}

		public struct FileInformation
		{
			public string filename;
			public string fileversion;
			public int filelength;
			public string filedatetime;

		}	

		/// <summary>
		/// Found and skipped lines are joined with delim into single strings; input with one empty
		/// search term does nothing and both outputs come back empty.
		/// </summary>
		public static void ScanFiles(string filename, int LineToStartAt, string[] searchReasons, string[] skipReasons, string delim, ref string FoundItems, ref string SkippedItems)
		{
			string[] FileLines = new string[1];
			string TheseFoundItems = "";
			bool bShowLine;
			string TheseSkippedItems = "";

			try
			{
				// If input was good, let's proceed, else do nothing
				if ((searchReasons.Length == 1) && ((searchReasons[0] != "" ) ) || (searchReasons.Length != 1))
				{
					// Check for the existence of the file, if not then quit
					if (File.Exists(filename) != true)
					{
						FoundItems = "ERROR: File does not exist";
						return;
					}
					else
					{
						// Assume file exists, so proceed with open and close of the file
						// but create a tempfile version of it so we don't ever lock the actual file version, for other read/writin g

						// Open the file for reading and read it 

						// Make sure the original file doesn't get locked, just in case it was already locked, make a copy
						try
						{
							// Scanning works on a sibling ".temp" copy so the original is never
							// held open; any existing file with that name is overwritten and then
							// deleted.
							File.Copy(filename, (filename + ".temp"), true);
							// Lines are split on CRLF only, via a control-char placeholder; a file
							// using bare LF comes back as a single line, and a lone trailing CRLF
							// yields a final empty element.
							FileLines = ReadFile((filename + ".temp")).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);
							File.Delete((filename + ".temp"));
						}
						catch
						{
							FoundItems = "ERROR: Scan files failed to Copy/Read/Delete filename";
							return;
						}



						//Read it regardless
						if ((FileLines.Length > 1) || ((FileLines.Length == 1) && (FileLines[0] != "")))
						{


							// Make sure nothing errored out
							// Now loop through each line looking for a match
							for (int i = LineToStartAt; i < FileLines.Length; i++)
							{
								bShowLine = false;

								if (FileLines[i] != "" && FileLines[i] != null)
								{
									// Loop through each search reason and look for it in the current FileLine
									for (int thisSearchReason = 0; thisSearchReason < searchReasons.Length; thisSearchReason ++)
									{
										// Now make sure the result doesn't have the items in the skip list

										// see if current entry has a reason we are looking for
										if (((FileLines[i].ToLower().IndexOf(searchReasons[thisSearchReason].ToLower()) >= 0) && (searchReasons[thisSearchReason] != "")) || (searchReasons[thisSearchReason] == "%ALL%"))
										{
											// if current entry has reason we are looking for, look for any skip reasons

											bShowLine = true;
											// If the line has something to skip, remove it
											if (skipReasons != null)
											{
												if ((skipReasons.Length == 1 && skipReasons[0] != "") || (skipReasons.Length != 1))
												{
													for (int thisSkipReason = 0; thisSkipReason < skipReasons.Length; thisSkipReason ++)
													{
														// Any single skip term present in the line cancels
														// the match for that search term and records the
														// line in SkippedItems; a line matching several
														// search terms can be listed in SkippedItems more
														// than once.
														if ((FileLines[i].ToLower().IndexOf(skipReasons[thisSkipReason].ToLower()) >= 0) && (skipReasons[thisSkipReason] != ""))
														{
															// Only the bare file name goes into the report, e.g.
															// "app.log(12) >> text".
															filename = Path.GetFileName(filename);
															if (TheseSkippedItems == "")
															{
																TheseSkippedItems = filename + "(" + (i + 1).ToString() + ") >> " + FileLines[i];
															}
															else
															{
																TheseSkippedItems = TheseSkippedItems + delim + filename + "(" + (i + 1).ToString() + ") >> " + FileLines[i];
															}

															bShowLine = false;
														}
													}
												}
											}
										}
									}
								}
								if (bShowLine == true)
								{
									filename = Path.GetFileName(filename);
									if (TheseFoundItems == "")
									{
										TheseFoundItems = filename + "(" + (i + 1) + ") >> " + FileLines[i];
									}
									else
									{
										TheseFoundItems = TheseFoundItems + delim + filename + "(" + (i + 1).ToString() + ") >> " + FileLines[i];
									}
								}
							}

						}
					}
				}	// End if no input errors, else do nothing
			}
			catch
			{
				// A freshly constructed Exception carries only the generic default message, not
				// the details of what was caught.
				Exception errorMessage = new Exception();
				// Something caused a problem, send back the exception
				TheseFoundItems = "ERROR:" + errorMessage.Message;
			}
			// On the early "File does not exist" return, neither ref argument is assigned, so the
			// caller's SkippedItems keeps its previous value.
			SkippedItems = TheseSkippedItems;
			FoundItems = TheseFoundItems;

		} //End ScanFiles



		/// <summary>
		/// Empty find or replacement text, or a missing file, returns false without touching the
		/// file.
		/// </summary>
		public static bool ReplaceInFiles(string path, string TextToFind, string ReplacementText, bool MatchCase)
		{


			if (File.Exists(path) == false)
			{return false;}
			
			if (TextToFind == "")
			{return false;}
			
			if (ReplacementText == "")
			{return false;}

			//Open a file for reading and read it
			try
			{
				string AllLines;
				AllLines = ReadFile(path);

				string temp;
				//Make sure that the replacement is not case specific
				if (MatchCase == false)
				{
					// When MatchCase is false the text is matched in any case; the rest of the
					// file is left as it is.
					temp = Regex.Replace(AllLines, Regex.Escape(TextToFind), ReplacementText.Replace("$", "$$"), RegexOptions.IgnoreCase);
				}
				else
				{
					temp = AllLines.Replace(TextToFind, ReplacementText);
				}
				// WriteFile appends a CRLF after the text, so each call adds a line break at the
				// end of the file.
				WriteFile(path, temp, true);

				return true;
			}
			catch
			{
				// Something caused a problem
				return false;
			}
		}// End function ReplaceInFiles


		public static void DeleteFilesInDir(string DirPath, string Filter)
		{
			
			// GetFiles runs outside the try, so a missing directory throws to the caller; after
			// that the first file that cannot be deleted silently stops the loop.
			string[] Files = Directory.GetFiles(DirPath, Filter);

			try
			{
				for (int i = 0; i < Files.Length; i++)
				{
					//Remove: readonly, hidden, or archive flags on file not dir
					File.SetAttributes(Files[i], FileAttributes.Normal);
					File.Delete(Files[i]);
				}
			}
			catch
			{}
		}// End DeleteFilesInDir




		public static void CopyFilesInDir(string SourceDir, string DestDir, string filter, bool recursive)
		{

			
			// Both directories need a trailing backslash so the Replace below strips the whole
			// source prefix from each file path.
			if(SourceDir.EndsWith("\\") != true)
				SourceDir = SourceDir + "\\";


			if(DestDir.EndsWith("\\") != true)
				DestDir = DestDir + "\\";


			string[] Files = Directory.GetFiles(SourceDir, filter);

			try
			{

			
				for (int i = 0; i < Files.Length; i++)
				{
					string fileName = "";
					if (SourceDir.StartsWith(@"\\"))
					{
						// For a UNC source, the prefix is replaced by the server segment plus "_",
						// e.g. \\srv\share\a.txt becomes srv_a.txt in DestDir.
						fileName = DestDir + Files[i].Replace(SourceDir, Files[i].Split(Convert.ToChar("\\"))[2] + "_");
					}
					else
					{
						fileName = DestDir + Files[i].Replace(SourceDir, "");
					}

					try
					{
						File.Copy(Files[i], fileName, true);

						//Remove: readonly, hidden, or archive flags on file not dir
						File.SetAttributes(fileName, FileAttributes.Normal);
					}
					catch (Exception x)
					{
						// Per-file copy failures are swallowed so the remaining files are still
						// copied.
						x.ToString();
					}
					
				}

			}
			catch (Exception e)
			{
				e.ToString();
			}

			// Recursion covers every level: the files of each subdirectory at any depth are
			// copied.
			if (recursive == true)
			{
				// Find each directory here and loop recursively
				string[] dirs = Directory.GetDirectories(SourceDir, "*", SearchOption.AllDirectories);
				for (int i = 0; i < dirs.Length; i++)
				{
					// newDir is the subfolder path relative to SourceDir, used to mirror the tree
					// under DestDir.
					string newDir = dirs[i].Replace(SourceDir, "");
					
					//Create the corresponding dir off the destdir
					if (!(Directory.Exists(DestDir + newDir + "\\")))
					{
						Directory.CreateDirectory(DestDir + newDir + "\\" );
					}

					Files = Directory.GetFiles(dirs[i], filter);


					try
					{
						for (int j =0; j < Files.Length; j++)
						{
							string fileName = "";
							if (SourceDir.StartsWith(@"\\"))
							{ 
								fileName = DestDir + newDir + "\\" + Files[j].Split(Convert.ToChar("\\"))[2] + "_" + Path.GetFileName(Files[j]);
							}
							else
							{
								fileName = DestDir + Files[j].Replace(SourceDir, "");
							} 
							File.Copy(Files[j], fileName, true);
						}
					}
					catch
					{}
				}

			}
		} //End CopyFilesInDir


		/// <summary>
		/// Always appends LineToWrite plus CRLF; with overwrite true the file is first emptied, and
		/// an empty line creates or truncates the file without writing anything.
		/// </summary>
		public static string WriteFile(string filePath, string LineToWrite, bool overwrite)
		{
			// Declare a variable to hold our file
			TextWriter objThisFile;

			// Parent folders are created only when the path contains a backslash; a bare name
			// writes to the current directory.
			if (filePath.IndexOf("\\") >= 0)
			{
				// Needs to be created first
				string DirPath = Path.GetDirectoryName(filePath);
	
				// Check to see if the directory exists
				if (! Directory.Exists(DirPath))
					Directory.CreateDirectory(DirPath);
			}

			//If true then check for the existence of the file
			if ((File.Exists(filePath)) && (overwrite != false))
			{
				// Delete it
				File.Delete(filePath);
				//Create it
				Thread.Sleep(5);
				//The CreateText method creates a TextWriter for us
				File.CreateText(filePath).Close();
			}
			else
			{
				if (!(File.Exists(filePath)))
				{
					//The CreateText method creates a TextWriter for us
					File.CreateText(filePath).Close();
				}
			}

			// Check to see if it's open
			objThisFile = File.AppendText(filePath);

			if (LineToWrite != "")
			{
				// Write the line
				objThisFile.WriteLine(LineToWrite);
			}

			// Close the line
			objThisFile.Close();
			return "Success";
		} // End WriteFile


		/// <summary>
		/// Creates or truncates the file, first making any missing folders up to the last
		/// backslash.
		/// </summary>
		public static void CreateFile(string FullPath)
		{
			if (FullPath.IndexOf(@"\") >= 0)
			{
				// Needs to be created first
				string DirPath = FullPath.Substring(0, FullPath.LastIndexOf(@"\"));
	
				// Check to see if the directory exists
				if (! Directory.Exists(DirPath))
					Directory.CreateDirectory(DirPath);
			}
			//The CreateText method creates a TextWriter for us
			File.CreateText(FullPath).Close();
		} // End CreateFile


		/// <summary>
		/// A missing file comes back as text beginning "ERROR" rather than as an exception, so callers
		/// that split the result will treat that message as file content; a failed read throws.
		/// </summary>
		public static string ReadFile(string filePath)
		{
			string tempOut = "empty";
			TextReader objThisFile;
			string TemporaryFile = null;

			if (File.Exists(filePath) == false)
			{
				return "ERROR: File not Found";
			}
			try
			{
				// If the file cannot be opened directly, for example while another process holds
				// it, a copy in the temp folder is read instead and deleted afterwards.
				objThisFile = File.OpenText(filePath);
			}
			catch
			{
				TemporaryFile = Path.GetTempFileName();
				File.Copy(filePath, TemporaryFile, true);
				filePath = TemporaryFile;
				objThisFile = File.OpenText(filePath);
			
			}

	
			try
			{
				// Read the file
				tempOut = objThisFile.ReadToEnd();
				objThisFile.Close();
			}
			catch // A partial read is not passed on as content
			{
				objThisFile.Close();
				if (TemporaryFile != null)
				{
					File.Delete(TemporaryFile);
				}
				throw;
			}
	
			// Delete temp copies
			if (TemporaryFile != null)
			{
				File.Delete(TemporaryFile);
			}

			return tempOut;
		} // End ReadFile



		/// <summary>
		/// Returns the number of CRLF breaks in the file, i.e. the zero-based index of the last
		/// line; a two-line file ending in CRLF gives 2.
		/// </summary>
		public static int CurrentLine(string filePath)
		{
			string[] lines = (ReadFile(filePath).Replace("\r\n", Convert.ToString((char)3)).Split((char)3));
			
			int max = lines.Length;
			return (max - 1);
		}



		/// <summary>
		/// Counts characters after decoding, not bytes on disk.
		/// </summary>
		public static int FileSize(string filePath)
		{
			// Return the size of the file in charactors
			return (ReadFile(filePath).Length);
		}




		/// <summary>
		/// Rewrites the whole file in CRLF form; section and key matching ignore case, and an empty
		/// section means the first matching key anywhere in the file.
		/// </summary>
		public static void iniWrite(string path, string section, string key, string entry)
		{

			//Continue to suppont old windows style ini

			path = @path;

			//If file doesn't exist, create it
			if (File.Exists(path) == false)
			{
				CreateFile(path);
			}


			string AllLines = ReadFile(path);
			// Splitting on LF leaves a CR on each line; the Trim below removes it before the lines
			// are joined again with CRLF.
			string[] allLinesArray = AllLines.Split('\n');
			bool currentSection = false;
			bool bAlreadyDone = false;


			//Empty string if nothing Specified
			if (section == "")
				section = null;

			if (section != null) // Match section and key
			{

				//need to create entries if the section doesn't exist

				//Does the section exist
				if(AllLines.ToLower().IndexOf("[" + section.ToLower() + "]") >= 0)
				{
				
					//Look through all lines for the cooresponding key
					for(int x = 0; x <= allLinesArray.Length -1 ; x++)
					{
						allLinesArray[x] = allLinesArray[x].Trim();
						// This result is discarded; the comparisons below lower-case the text
						// themselves.
						allLinesArray[x].ToLower();

						if (allLinesArray[x].IndexOf("[") >= 0 && (allLinesArray[x].IndexOf("]") >= 0 ) )
						{
							if (allLinesArray[x].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
							{
								currentSection = true;
							}
							else
							{
								 currentSection = false;
							}
						}

		
						//Is this key and section correct
						if ((currentSection) && (allLinesArray[x].ToLower().StartsWith(key.ToLower() + "=")))
						{

							// Entry is not a comment!
							if (allLinesArray[x].ToLower().StartsWith("*") != true)
							{
								// The whole text after the first "=" is replaced, so "k=a=b"
								// becomes "k=new".
								string[] LineArray = allLinesArray[x].Split(new char[] {'='}, 2);
								LineArray[1] = entry;
								allLinesArray[x] = String.Join("=",LineArray);
								bAlreadyDone = true;
								
							}
						}
					} // End for x

					if (bAlreadyDone == false)
					{
						for(int y = 0; y < allLinesArray.Length; y++)
						{
							if (allLinesArray[y].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
							{
								// A missing key goes directly under the section header; every line
								// containing the header text gets a copy.
								allLinesArray[y] = allLinesArray[y] + "\r\n" + key + "=" + entry;
							}
						}
					}

					//We changed a value, let's write it
					WriteFile(path, String.Join("\r\n", allLinesArray), true);
					return;
					

				}
				else
				{
					//add the lines to the ini file
					WriteFile(path, "", false);
					WriteFile(path, ("[" + section + "]"), false);
					WriteFile(path, (key + "=" + entry), false);
					return;
				}

			}
			else // Look for key in general/any section
			{

				if(Regex.IsMatch(AllLines, @"^\s*" + Regex.Escape(key) + "=", RegexOptions.IgnoreCase | RegexOptions.Multiline))
				{
					for(int f = 0; f <= allLinesArray.Length -1 ; f++)
					{
						allLinesArray[f] = allLinesArray[f].Trim();
						//Is this key correct
						if ((allLinesArray[f].ToLower().StartsWith((key.ToLower() + "="))))
						{
							
							string[] LineArray = allLinesArray[f].Split(new char[] {'='}, 2);
							LineArray[1] = entry;
							allLinesArray[f] = String.Join("=",LineArray);
							
						}
					}

					//We changed a value, let's write it
					WriteFile(path, String.Join("\r\n", allLinesArray), true);
					return;


				}
				else
				{
					//add the lines to the ini file
					WriteFile(path, (key + "=" + entry), false);
					return;
				}

				
			}

		}



		/// <summary>
		/// KeyValuePair is an N x 2 array of key and value; all changes are accumulated in AllLines
		/// and written once at the end.
		/// </summary>
		public static void iniWriteMany(string path, string section, string[,] KeyValuePair)
		{
			

			//Continue to suppont old windows style ini

			path = @path;

			//If file doesn't exist, create it
			if (File.Exists(path) == false)
			{
				CreateFile(path);
				
			}



			string AllLines = ReadFile(path);
			string[] allLinesArray = new string[1];
			string[] tempLinesArray = new string[1];

			for (int z = 0; z <= KeyValuePair.GetUpperBound(0); z++)
			{
				// The lines are re-split on every pass because AllLines is rebuilt after each
				// change.
				allLinesArray = AllLines.Split('\n');

				bool currentSection = false;
				bool bAlreadyDone = false;

				// Is the section there, if so we need to loop through all the lines, else just write out the ENTIRE section

					//Does the section exist
					if(AllLines.ToLower().IndexOf("[" + section.ToLower() + "]") >= 0)
					{
					
						//Look through all lines for the cooresponding key
						for(int x = 0; x <= allLinesArray.Length -1 ; x++)
						{
							allLinesArray[x] = allLinesArray[x].Trim();
							allLinesArray[x].ToLower();

							if (allLinesArray[x].IndexOf("[") >= 0 && (allLinesArray[x].IndexOf("]") >= 0 ) )
							{
								if (allLinesArray[x].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
								{
									currentSection = true;
								}
								else
								{
									currentSection = false;
								}
							}

		
							//Is this key and section correct
							if ((currentSection) && (allLinesArray[x].ToLower().StartsWith(KeyValuePair[z, 0].ToLower() + "=")))
							{

								// Entry is NOT a comment!
								if (allLinesArray[x].ToLower().StartsWith("*") != true)
								{
									string[] LineArray = allLinesArray[x].Split(new char[] {'='}, 2);
									LineArray[1] = KeyValuePair[z,1];
									allLinesArray[x] = String.Join("=", LineArray);
									AllLines = String.Join("\n", allLinesArray);

									bAlreadyDone = true;
								
								}

							}
						} 


						// If we didn't find a corresponding line and did NOT update, please create
						if (bAlreadyDone == false)
						{
							for(int y = 0; y < allLinesArray.Length; y++)
							{
								if (allLinesArray[y].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
								{
									allLinesArray[y] = allLinesArray[y] + "\r\n" + KeyValuePair[z,0] + "=" + KeyValuePair[z, 1];
									AllLines = String.Join("\n", allLinesArray);
								}
							}
						}

					}
					else
					{
						// If the section is missing, each pair appends its own new header; the
						// next pair then finds that section and is added under it.
						AllLines = AllLines + "\n" + "[" + section + "]" + "\n" + KeyValuePair[z,0] + "=" + KeyValuePair[z,1];
					}
			}

			allLinesArray = AllLines.Split('\n');
			WriteFile(path, String.Join("\r\n", allLinesArray).Trim(), true);
			
		}



		/// <summary>
		/// Returns the trimmed text after the first "=", or an "Error:" string; a key whose value
		/// is empty is reported as not existing.
		/// </summary>
		public static string iniRead(string path, string section, string key)
		{
			//Continue to suppont old windows style ini
			string sValue = "";
			string allLines = "";

			path = @path;


			// Check to  see if the file exists
			if (File.Exists(path))
			{
				string[] allLinesArray = ReadFile(path).Split('\n');;
				bool currentSection = false;

				if (section == "")
				{section = null;}

				if (section != null) // this should match section and key
				{

					for(int x = 0; x <= allLinesArray.Length -1 ; x++)
					{
						allLines = allLinesArray[x];

						if (allLines.IndexOf("[") >= 0 && (allLines.IndexOf("]") >= 0 ) )
						{
							if (allLines.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
							{
								currentSection = true;
							}
							else
							{
								 currentSection = false;
							}
						}


						if (currentSection)
						{
							//Is this key and section correct
							if ((allLines.ToLower().StartsWith(key.ToLower() + "=")) || (allLines.ToLower().StartsWith(key.ToLower() + " =")))
							{
								// Lines are not trimmed here, so a key indented with spaces is not
								// found.
								sValue = (allLinesArray[x].Split(new char[] {'='}, 2)[1]);
								break;
							}
						}
					}

					if (sValue != "")
					{
						return sValue.Trim();
					}
					else
					{
						return "Error: key does not exist in desired section";
					}

				}
				else  // Just match key not section
				{

					for(int z = 0; z <= allLinesArray.Length -1 ; z++)
					{
						allLines = allLinesArray[z];

						//Is this key correct
						if ((allLines.ToLower().StartsWith(key.ToLower() + "=")) || (allLines.ToLower().StartsWith(key.ToLower() + " =")))
						{
							sValue = (allLinesArray[z].Split(new char[] {'='}, 2)[1]);
							break;
						}
					}

					if (sValue != "")
					{
						return sValue.Trim();
					}
					else
					{
						return "Error: key does not exist";
					}

				}


					
			}
			return "Error: ini file does not exist";
				
			
		}






		/// <summary>
		/// Missing keys keep whatever value the caller already put in KeyValuePair; values lose a
		/// trailing CR but are not otherwise trimmed.
		/// </summary>
		public static void iniReadMany(string path, string section, ref string[,] KeyValuePair)
		{
			

			//Continue to suppont old windows style ini

			path = @path;
			string myLine = "";
			

			//Read in and check if Exists:

			//If file exists
			if (File.Exists(path))
			{


				string AllLines = ReadFile(path);

				string[] allLinesArray = AllLines.Split('\n');

				// currentSection is not reset between keys; this is harmless only because each
				// scan starts again from the first line.
				bool currentSection = false;

				for (int z = 0; z <= KeyValuePair.GetUpperBound(0); z++)
				{

					for(int x = 0; x <= allLinesArray.Length -1 ; x++)
					{
						myLine = allLinesArray[x];

						if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
						{
							if (myLine.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
							{
								currentSection = true;
							}
							else
							{
								 currentSection = false;
							}
						}

						if (currentSection)
						{

							//Is this key and section correct
							if (myLine.ToLower().StartsWith(KeyValuePair[z, 0].ToLower() + "="))
							{
								string[] LineArray = allLinesArray[x].Split(new char[] {'='}, 2);
								KeyValuePair[z, 1] = LineArray[1].TrimEnd('\r');
								break;
							}

						}
					} // End for x



				} // End for z







			}  // End if file exists


		} //End iniReadMany






		/// <summary>
		/// Drops the header and every line up to the next header; if nothing remains the file is
		/// left unchanged.
		/// </summary>
		public static void removeSection(string path, string section)
		{
			string myLine = "";
			string temp = "";

			
			if (File.Exists(path))
			{

				string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				bool currentSection = false;

				for(int x = 0; x < allLinesArray.Length; x++)
				{
					myLine = allLinesArray[x];


					if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
					{
						if (myLine.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
						{
							currentSection = true;
						}
						else
						{
							 currentSection = false;
						}
					}

					if (!currentSection)
					{
						if (temp == "")
						{
							temp = allLinesArray[x];
						}
						else
						{
							// Lines are temporarily joined with "|", so any "|" already in the
							// file turns into a line break when it is written back.
							temp = temp + "|" + allLinesArray[x];
						}
					}
				} // End for x

				if (temp != "")
				{
					WriteFile(path, temp.Replace("|", "\r\n"), true);
				}
				
			}  // End if file exists

		} // End removeSection



		public static void removeEntry(string path, string section, string entry)
		{
			string myLine = "";
			string temp = "";

			
			if (File.Exists(path))
			{

				string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				bool currentSection = false;

				for(int x = 0; x < allLinesArray.Length; x++)
				{
					myLine = allLinesArray[x];


					if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
					{
						if (myLine.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
						{
							currentSection = true;
						}
						else
						{
							 currentSection = false;
						}
					}

					// An entry is removed only when the whole line equals it exactly, case
					// included.
					if ((currentSection) && (allLinesArray[x].StartsWith("*") != true) && (allLinesArray[x] == entry))
					{
						//Don't Add this line
						x = x;
					}
					else
					{
						if (temp == "")
						{
							temp = allLinesArray[x];
						}
						else
						{
							temp = temp + "|" + allLinesArray[x];
						}
					}
				} // End for x

				if (temp != "")
				{
					WriteFile(path, temp.Replace("|", "\r\n"), true);
				}
				
			}  // End if file exists

		} // End removeEntry


		/// <summary>
		/// Returns the text of each line containing both brackets with the brackets removed; a
		/// missing file gives a one-element error array.
		/// </summary>
		public static string[] getAvailableSections (string path)
		{
			string[] temp = new string[1];
			string myLine = "";
			string available = "";

			
			//Open the file
			if (File.Exists(path))
			{

				string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				for(int x = 0; x < allLinesArray.Length; x++)
				{
					myLine = allLinesArray[x];

					if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
					{
						if (available == "")
						{
							available = myLine.Replace("[", "").Replace("]", "");
						}
						else
						{
							available = available + "|" + myLine.Replace("[", "").Replace("]", "");
						}
					}
				}

			}
			else
			{
				available = "ERROR:File does not exist";
			}
			return available.Split(Convert.ToChar("|"));

		} // End getAvailableSections




		public static bool SectionExists (string path, string section)
		{
			//Open the file
			bool bRet = false;
			if (File.Exists(path))
			{
				string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				foreach (string myLine in allLinesArray)
				{
					// Unlike the other section checks, this one is case-sensitive and needs the
					// header at the start of the line.
					if (myLine.StartsWith("[" + section + "]"))
					{
						bRet = true;
						break;
					}
				}
			}

			return bRet;
		} // End SectionExists






		/// <summary>
		/// Returns every non-empty, non-"*" line of the section, including key=value lines and
		/// anything after the next header's predecessor; an empty file returns a single empty
		/// string.
		/// </summary>
		public static string[] readEntries(string path, string section)
		{
			string[] images = new string[1];
			string myLine = "";
			string temp = "";

			
			

			//If file exists
			if (File.Exists(path))
			{

				string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				bool currentSection = false;
				if (allLinesArray.Length == 1)
				{
					if ((allLinesArray[0] == null) || (allLinesArray[0] == "") )
					{
						return allLinesArray;
					}
				}

				for(int x = 0; x < allLinesArray.Length; x++)
				{
					myLine = allLinesArray[x];


					if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
					{
						if (myLine.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
						{
							currentSection = true;
							// Skips the header line itself.
							x++;
						}
						else
						{
							 currentSection = false;
						}
					}

					if ((currentSection) && (x < allLinesArray.Length) && (allLinesArray[x].StartsWith("*") != true) && (allLinesArray[x] != ""))
					{

						if (temp == "")
						{
							temp = allLinesArray[x];
						}
						else
						{
							temp = temp + "\u0003" + allLinesArray[x];
						}
					}
				} // End for x

				if (temp != "")
				{
					images = temp.Split('\u0003');
					return images;
				}
				else
				{
					images[0] = "ERROR: No items in desired section";
					return images;
				}




				 
			} //End if file exists
			else
			{
				images[0] = "ERROR: No items in desired section";
				return images;

			}





		} //End readEntries



		/// <summary>
		/// Adds each entry under the section unless a line in that section already contains it,
		/// ignoring case; the file is rewritten once per entry.
		/// </summary>
		public static void writeEntries(string path, string section, string[] entries)
		{
			path = @path;
			string myLine = "";
			string temp = "";

			
			//If file not exists
			if (File.Exists(path) == false)
			{
				CreateFile(path);
			}

			string[] allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

			bool currentSection = false;
			bool bAlreadyIn = false;
			bool bExistsAlready = false;

			for (int i = 0; i < entries.Length; i++)
			{
				// Look for section, if it doesn't exist, create it!
				for(int x = 0; x < allLinesArray.Length;x++)
				{
					// Look for the specific section we are hoping to create/add too
					if (((allLinesArray[x] != "") && (allLinesArray[x] != null) && (allLinesArray[x].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)))
					{
						bExistsAlready = true;
						// Setting x to the length ends the loop after the first match.
						x = allLinesArray.Length; // Bail gracefully
					}
				}



				// Add the section
				if (bExistsAlready == false)
				{
					WriteFile(path, "", false);
					WriteFile(path, ("[" + section + "]"), false);
					// The lines are reloaded so the new header written just above is visible to
					// the search that follows.
					allLinesArray = ReadFile(path).Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

				}


				bAlreadyIn = false;
				for(int x = 0; x < allLinesArray.Length; x++)
				{
					allLinesArray[x] = allLinesArray[x].Trim();
					myLine = allLinesArray[x];


					if (myLine.IndexOf("[") >= 0 && (myLine.IndexOf("]") >= 0 ) )
					{
						if (myLine.ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
						{
							currentSection = true;
						}
						else
						{
							 currentSection = false;
						}
					}

					// Only update if successful in the identified section

					if ((currentSection) && (entries[i] != "") && (entries[i] != null) && (allLinesArray[x].ToLower().IndexOf(entries[i].ToLower()) >= 0)  && (allLinesArray[x].ToLower().StartsWith("*") != true) && (allLinesArray[x] != ""))
					{
						bAlreadyIn = true;
						x = allLinesArray.Length;
					}
								
				}

				if (bAlreadyIn == false)
				{
					for(int x = 0; x < allLinesArray.Length; x++)
					{
						if (allLinesArray[x].ToLower().IndexOf("[" + section.ToLower() +"]") >= 0)
						{
							allLinesArray[x] = allLinesArray[x] + "\r\n" + entries[i];
						}
					}
				}


				//Write all of the new contents into the ini file
				WriteFile(path, String.Join("\r\n", allLinesArray), true);


			} // End entry loop



			



		} //End writeEntries








		/// <summary>
		/// FileVersion may be null for files with no version resource.
		/// </summary>
		public static string GetFileVersion(string Filename)
		{
			if (File.Exists(Filename) == true)
			{
				return FileVersionInfo.GetVersionInfo(Filename).FileVersion;
			}
			else
			{
				return "ERROR: File does not exist";
			}
		}


		/// <summary>
		/// Each file's size is cast to int, so files of 2 GB or more overflow the stored length.
		/// </summary>
		public static FileInformation[] VersionInfo(string Directory, bool recursive)
		{
			// GetFileList returns null when the directory cannot be listed; that and an empty
			// listing give an empty result.
			string[] files = GetFileList(Directory, "*.*", recursive);
			if (files == null || (files.Length == 1 && files[0] == ""))
				return new FileInformation[0];
			FileInformation[] array_version_information = new FileInformation[files.Length];

			for (int i=0; i < files.Length; i++)
			{
				System.IO.FileInfo local_file = new System.IO.FileInfo(files[i]);
				array_version_information[i].filename = files[i];
				array_version_information[i].filelength = (int)local_file.Length;
				array_version_information[i].filedatetime = local_file.LastWriteTime.ToShortDateString() + "_" + local_file.LastWriteTime.ToLongTimeString();
				FileVersionInfo version = FileVersionInfo.GetVersionInfo(files[i]);
				array_version_information[i].fileversion = version.FileVersion;
			}

			return array_version_information;

		}// End VersionInfo

		//get list of files with version info
		public static string[,] VersionInfo(string Directory, string filter, bool recursive)
		{
			string[] allfiles = GetFileList(Directory, filter, recursive);
			string[,] allfiles_withversions = new string[allfiles.Length, 5];

			for (int i=0; i < allfiles.Length; i++)
			{
				System.IO.FileInfo local_file = new System.IO.FileInfo(allfiles[i]);
				long filesize = local_file.Length;
				string filedatetime = local_file.LastWriteTime.ToShortDateString() + "_" + local_file.LastWriteTime.ToLongTimeString();
				FileVersionInfo version = FileVersionInfo.GetVersionInfo(allfiles[i]);
				string comments = version.Comments;

				//strip directory path out of all files in dir
				allfiles_withversions[i,0] = allfiles[i].Replace(Directory, "");
				allfiles_withversions[i,1] = filesize.ToString();
				allfiles_withversions[i,2] = local_file.LastWriteTime.ToShortDateString() + "_" + local_file.LastWriteTime.ToLongTimeString();
				allfiles_withversions[i,3] = version.FileVersion;
				allfiles_withversions[i,4] = version.Comments;
			}

			return allfiles_withversions;
		}


		/// <summary>
		/// Counts files as equal when size and last write time match to the second; the contents
		/// are not compared.
		/// </summary>
		public static bool CompareFiles(string SourceFile, string DestFile)
		{
			System.IO.FileInfo local_fileA = new System.IO.FileInfo(SourceFile);
			System.IO.FileInfo local_fileB = new System.IO.FileInfo(DestFile);

			long FileASize = local_fileA.Length;
			long FileBSize = local_fileB.Length;
			string FileADateTime = local_fileA.LastWriteTime.ToShortDateString() + "_" + local_fileA.LastWriteTime.ToLongTimeString();
			string FileBDateTime = local_fileB.LastWriteTime.ToShortDateString() + "_" + local_fileB.LastWriteTime.ToLongTimeString();

			if ((FileADateTime == FileBDateTime) && (FileASize == FileBSize))
				return true;
			else
				return false;
		}


		/// <summary>
		/// Returns null if the top directory cannot be listed; with no matches the result is a
		/// single empty string, which the calling code must allow for.
		/// </summary>
		public static string[] GetFileList(string Dir, string filter, bool recursive)
		{
			string[] files = new string[1];
			
			try
			{
				files = Directory.GetFiles(Dir, filter);
			}
			catch
			{
				return null;
			}
			string Allfiles = "";

			if ((files.Length != 0) && (files[0] != ""))
			{
				Allfiles = String.Join(Convert.ToString((char)3), files);
			}

			if (recursive)
			{
				string[] dirs = Directory.GetDirectories(Dir);
				if (dirs.Length != 0)
				{
					for(int i =0; i < dirs.Length;i ++)
					{
						// A null sub-result is treated as empty, so unreadable subfolders are
						// skipped.
						string ret = String.Join(Convert.ToString((char)3), GetFileList(dirs[i], filter, recursive) ?? new string[0]);
						if (ret != "")
						{
							if (Allfiles == "")
							{
								Allfiles = Allfiles + ret;
							}
							else
							{
								Allfiles = Allfiles + Convert.ToString((char)3) + ret;
							}
						}
					}
				}
			
			}

			return Allfiles.Split('\u0003');

		}



		/*
		 * THIS FUNCTION REQUIRES THE USE OF REMOTE SERVICE, WHICH MUST BE RUNNING ON THE DESTINATION TARGET PC.
		 * IT ALSO REQUIRES THAT ADMIN SHARES BE ENABLED ON THE TARGET PC, AND THAT U.S. OPERATOR DUTIES ARE PLACED
		 * WITHIN THE ADMINISTRATOR'S GROUP ON THAT PC.
		 */
		public static string GetRemoteFiles(string RemotePC, string[] sourceFilenames, string sourceDirectory, string destDirectory)
		{
			// Only plain host names or addresses may be passed on to the command line
			if (RemotePC == null || !Regex.IsMatch(RemotePC, @"^[A-Za-z0-9._:-]+$"))
				return "ERROR: Invalid remote PC name";

			//Make sure we have a \ at the end
			if (!sourceDirectory.EndsWith("\\"))
				sourceDirectory = sourceDirectory + "\\";

			if (!destDirectory.EndsWith("\\"))
				destDirectory = destDirectory + "\\";

			// Write a temporary file that will tell ftp what to do:
			string TemporaryFile = Path.GetTempFileName();

			try
			{
				for (int i = 0; i < sourceFilenames.Length; i ++)
				{

					//Create a command for ftp client to do in temp file
					string sourceDirPath = Path.GetDirectoryName(sourceDirectory + sourceFilenames[i]);
					string sourceFilename = Path.GetFileName(sourceDirectory + sourceFilenames[i]);
			
					//Create the temp file with new ftp instructions
					WriteFile(TemporaryFile, ("get " + sourceDirPath + "\\" + sourceFilename + " " + destDirectory + RemotePC + "_" + sourceFilename), false);

				}

				WriteFile(TemporaryFile, "disconnect", false);
				WriteFile(TemporaryFile, "quit", false);

				// The one-second pause gives the script file time to be finished before ftp reads
				// it.
				Thread.Sleep(1000);
			}
			catch
			{
				return "ERROR: Unable to delete and write temporary files for ftp copy.";
			}

			//Based on OS we need to add -A to the params
			string RunningOS = Environment.OSVersion.Version.ToString();

			// Create a temp file for the output of the ftp command
			string StandardOutputTempFile = Path.GetTempFileName();

			string replyMessage = "";
			string cmdLine = "cmd";
			string cmdLineArgs = "";
			// The ftp command runs only for NT 4.0, 2000 and XP version numbers; on any other
			// version no transfer happens and the reply check below reports an error.
			if (RunningOS.StartsWith("4.0."))
			{
				//Keep consistent, NT does not support -A	
				cmdLineArgs = "/c ftp -n -s:" + TemporaryFile + " " + RemotePC + " 1>" + StandardOutputTempFile;
				winProcesses.startProcess(cmdLine, cmdLineArgs, true, 30000);
			}
			if (RunningOS.StartsWith("5.0."))
			{
				// Add a - A as the anonymous login to 2000
				cmdLineArgs = "/c ftp -n -s:" + TemporaryFile + " -A " + RemotePC + " 1>" + StandardOutputTempFile ;
				winProcesses.startProcess(cmdLine, cmdLineArgs, true, 30000);
			}
			if (RunningOS.StartsWith("5.1."))
			{
				// Add a -A as the anonymous login to XP
				cmdLineArgs = "/c ftp -n -s:" + TemporaryFile + " -A " + RemotePC + " 1>" + StandardOutputTempFile  ;
				winProcesses.startProcess(cmdLine, cmdLineArgs, true, 30000);	
			}


			// Something goofed (wrong login)
			replyMessage = ReadFile(StandardOutputTempFile);

			// Success is judged only by "226 transfer complete" appearing somewhere in ftp's
			// output; on failure the temp files are left in place.
			if (replyMessage.ToLower().IndexOf("226 transfer complete") < 0)
			{
				return "ERROR TRANSFERRING FILE FROM RTP: \n" + cmdLineArgs + " \n" + replyMessage;
			}


			// Otherwise continue

			//Delete temp files
			try
			{
				File.Delete(TemporaryFile);
				File.Delete(StandardOutputTempFile);

				return replyMessage;
			}
			catch
			{
				return "ERROR deleting temporary files";
			}







		}



	} //End class
} //End Namespace

/*
 * Static helpers for whole-text files and a simple INI format. WriteFile creates, truncates or
 * appends one line, and ReadFile returns a file's full text, reading from a temporary copy when
 * the file cannot be opened. iniWrite reads the file through ReadFile and either rewrites it with
 * WriteFile(overwrite true) or appends new lines with WriteFile(overwrite false). iniRead stores
 * the result of DetectFileEncoding in the shared MainMDI.CycleManagerIniEncoding when that field
 * is null. WriteFile, and ReadFile for cyclemanager.ini paths, pass that field to their stream
 * constructors.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace CycleManager
{
	public class files
	{

		// -----------------------------------------------
		public static string WriteFile(string filePath,string LineToWrite,bool overwrite)
		{
			StreamWriter cardfile;
			// A directory is created only when the path contains a backslash. A bare file name
			// goes to the current directory.
			if (filePath.IndexOf("\\")>=0)  //create dir if not exists
			{
				string path = System.IO.Path.GetDirectoryName(filePath);
				if (!Directory.Exists(path)) 
				{
					Directory.CreateDirectory(path);
				}
			}
			cardfile=null;
			// With overwrite set, an existing file is deleted and created again. A missing file is
			// created in either case. cardfile stays null only when the file exists and overwrite
			// is false, which selects the append branch below.
			if (File.Exists(filePath) && overwrite!=false)
			{
				File.Delete(filePath);
				System.Threading.Thread.Sleep(5); //to make sure operating system takes note
				cardfile= new StreamWriter(new FileStream(filePath, FileMode.CreateNew), MainMDI.CycleManagerIniEncoding);
			}
			else
			{
				if (!File.Exists(filePath))
				{
					cardfile= new StreamWriter(new FileStream(filePath, FileMode.CreateNew), MainMDI.CycleManagerIniEncoding);
				}
			}

			if (cardfile==null)
			{
				// File.AppendText writes UTF-8, not MainMDI.CycleManagerIniEncoding.
				StreamWriter sw = File.AppendText(filePath);
				// An empty LineToWrite writes nothing, but the file has still been created or
				// truncated. A non-empty one gets a line terminator, so each call adds exactly one
				// line.
				if (LineToWrite!="")
				{
					sw.WriteLine(LineToWrite);
				}
				sw.Close();
			}
			else
			{
				if (LineToWrite!="")
				{
					cardfile.WriteLine(LineToWrite);
				}
				cardfile.Close();
			}
			// The result is always "Success". Failures surface as exceptions.
			return "Success";
		}
		// -----------------------------------------------
		public static void CreateFile(string FullPath)
		{
			//make sure dir exists
			if (FullPath.IndexOf("\\")>=0)
			{
				// The folder is the text before the last backslash. File.Create then truncates an
				// existing file to zero length.
				string Folder = FullPath.Substring(0, FullPath.LastIndexOf("\\"));
				if (!Directory.Exists(Folder)) 
				{
					Directory.CreateDirectory(Folder);
				}
			}
			FileStream fs = File.Create(FullPath);
			fs.Close();
		}

		// -----------------------------------------------
		public static string ReadFile(string filePath)
		{
			string Data = "empty";
			string tempFile = null;

			// A missing file gives an error string instead of an exception. A caller that does not
			// check for it will treat this text as file content.
			if (File.Exists(filePath)==false)
			{
				return "ERROR: File not Found" ;
			}

			// Any path containing "cyclemanager.ini", in any case, is read with the shared
			// encoding. Other files go through File.OpenText, which reads UTF-8.
			if (filePath.ToLower().IndexOf("cyclemanager.ini")!=-1) 
			{
				StreamReader file = new StreamReader(filePath, MainMDI.CycleManagerIniEncoding);
				Data = file.ReadToEnd();
				file.Close();
				return Data;
			}

			TextReader tr;
			// read the file
			try
			{
				tr = File.OpenText(filePath);
			} 
			catch
			{
				//The file is locked, so we'll read it from a copy
				tempFile = System.IO.Path.GetTempFileName();
				// Any failure to open leads to a copy. GetTempFileName creates an empty file, so
				// the copy must overwrite it.
				File.Copy(filePath, tempFile, true);
				filePath = tempFile;
				tr = File.OpenText(filePath);
			}
			try
			{
				Data = tr.ReadToEnd();
				tr.Close();
			} 
			catch
			{
				// On a read failure the reader is closed and the temporary copy removed before the
				// exception is rethrown.
				tr.Close();
				if (tempFile != null) File.Delete(tempFile);
				throw;
			}
			if (tempFile != null) File.Delete(tempFile);
			return Data;
		}
		// -----------------------------------------------
		public static void iniWrite(string path, string section, string key, string entry)
		{
			// write new ini entry to ini file
			if (!File.Exists(path))
			{
				// create empty file
				CreateFile(path);
			}
				
			string content;
			content = ReadFile(path);
			// Splitting on '\n' leaves a trailing '\r' on CRLF lines. The Trim calls below remove
			// it before any matching.
			string[] contentArray = content.Split('\n');
			bool iAmInSection = false;
			bool S = false;
						
			// An empty section name is handled as no section.
			if(section == "") section = null;
			
			if(section!=null)  // section name specified
			{
				// The existence test is a case-insensitive substring match over the whole text, so
				// a header anywhere in the file counts.
				if(content.ToLower().IndexOf("[" + section.ToLower() + "]") >=0 )  // section exists
				{
					for(int i = 0;i<=contentArray.Length-1;i++)
					{
						contentArray[i] = contentArray[i].Trim();
						contentArray[i].ToLower();
						// Any line with both '[' and ']' is a header and switches iAmInSection.
						// The flag stays set until the next header.
						if(contentArray[i].IndexOf("[")>=0 && contentArray[i].IndexOf("]")>=0)
						{
							if(contentArray[i].ToLower().IndexOf("[" + section.ToLower() + "]") >=0)
							{
								iAmInSection = true;
							}
							else iAmInSection =false;
						}
						if(iAmInSection)
						{
							// The key must be followed directly by '=', with no space. The match
							// ignores case.
							if(contentArray[i].ToLower().StartsWith(key.ToLower() + "=") && !contentArray[i].ToLower().StartsWith("*"))
							{  // write results of line
								// The whole part after the first '=' is replaced, so "k=a=b" with
								// entry "x" becomes "k=x".
								string[] arrItem = contentArray[i].Split(new char[] {'='}, 2);							
								arrItem[1] = entry;
								contentArray[i] = string.Join("=",arrItem);
								S = true;
							}
						}
					}
					// When no key matched, "key=entry" is placed right after every header line
					// that contains [section]. For example, "[A]" becomes "[A]\r\nk=v". The joined
					// text then replaces the file.
					if(!S)
					{  // add key to section
						for(int i=0;i<contentArray.Length;i++)
						{
							if(contentArray[i].ToLower().IndexOf("[" + section.ToLower() + "]") >=0)
							{
								contentArray[i] = contentArray[i] + "\r\n" + key + "=" + entry;
							}
						}
					}

					// re-write content table to file
					WriteFile(path,string.Join("\r\n",contentArray).Trim(),true);

				}
				else   // create new sectionheader and add key/entry in that section.
				{

					// The new section is appended with three calls. Because each call ends its
					// text with a line break, the "\r\n" call leaves a blank line before the
					// header.
					WriteFile(path,"\r\n",false);					
					WriteFile(path,"[" + section + "]",false);
					WriteFile(path,key + "=" + entry,false);
				}

			}
			else  // no section name specified
			{
				// This substring test can also match inside a longer key, such as "xkey=". In that
				// case no line is replaced and the check further down appends the entry.
				if(content.ToLower().IndexOf(key.ToLower() + "=") >=0)  // look if key already exists
				{
					for(int i = 0;i<=contentArray.Length-1;i++)  // replace
					{
						contentArray[i] = contentArray[i].Trim();
						if(contentArray[i].ToLower().StartsWith(key.ToLower() + "="))
						{
							string[] arrItem = contentArray[i].Split(new char[] {'='}, 2);
							arrItem[1] = entry;
							contentArray[i] = string.Join("=",arrItem);
							S = true;

							
						}
					}

					// re-write content table to file
					WriteFile(path,string.Join("\r\n",contentArray).Trim(),true);

					// The file has already been rewritten with trimmed lines. An entry is appended
					// only when no line started with the key.
					if(!S)
						WriteFile(path,key + "=" + entry,false);
				}
				else  // append new key entry
				{
					WriteFile(path,key + "=" + entry,false);
				}


			}

			
		}
		// -----------------------------------------------
		public static string iniRead(string path, string section, string key)
		{
			// read ini entry
			string content;
			string iniEntry="";
			if(!File.Exists(path)){
				return "Error: ini file does not exist";
			}

			// Detection runs only while the shared field is null. The first file read this way
			// fixes the encoding for all later reads and writes.
			if (MainMDI.CycleManagerIniEncoding==null)
				MainMDI.CycleManagerIniEncoding = DetectFileEncoding(path);
				
			// A null or empty section is handed to iniReadNoSection, which reads the file line by
			// line.
			if (section==null || section.Length==0)  // no section name specified
			{
				return iniReadNoSection(path,key);
			}

			content = ReadFile(path);
			// Quotes are removed from the whole text, and commas and tabs from each line, before
			// matching. For example, name = "x,y" becomes name = xy, which yields "xy".
			content = content.Replace("\"","");
			string[] contentArray = content.Split('\n');
			bool iAmInSection = false;
										
			
			for (int i = 0;i<=contentArray.Length-1;i++)  // read entries
			{
								
				contentArray[i] = contentArray[i].Replace(",","");  // remove commas
				contentArray[i] = contentArray[i].Replace("\t","");  // remove tabs

				contentArray[i] = contentArray[i].Trim();
				
				if(section != null)  // search in section that was specified
				{
					
					if(contentArray[i].IndexOf("[")>=0 && contentArray[i].IndexOf("]")>=0)
					{
						if(contentArray[i].ToLower().IndexOf("[" + section.ToLower() + "]") >=0)
						{
							iAmInSection = true;
						}
						else iAmInSection =false;

					}

					if(iAmInSection)
					{
						// Both "key=" and "key =" (one space) are accepted. The first match in the
						// section wins.
						if(contentArray[i].ToLower().StartsWith(key.ToLower() + "=") || contentArray[i].ToLower().StartsWith(key.ToLower() + " ="))
						{
							// The whole text after the first '=' is returned: "k=a=b" gives "a=b".
							iniEntry = contentArray[i].Split(new char[] {'='}, 2)[1];
							break;
						}

					} // end in section
				}  // end section specified
				else { 
					if(section==null) // no section specified (generic section)
					{
						if(contentArray[i].ToLower().StartsWith(key.ToLower() + "=") || contentArray[i].ToLower().StartsWith(key.ToLower() + " =")) // key in generic section
						{
							iniEntry = contentArray[i].Split(Convert.ToChar("="))[1];
							break;
						}					
					}
				}
				
			}  // end for loop

			// A key that is missing from a named section yields an empty string, not an error
			// text.
			if(section!=null)
				iniEntry = iniEntry.Trim();
			else
			{
				if(iniEntry!="")
					iniEntry = iniEntry.Trim();
				else
				{
					iniEntry = "Error: key does not exist";
				}
			}
			return iniEntry;

		} // end read ini file
		// -----------------------------------------------
		public static string iniReadNoSection(string file, string key)
		{
			string value = "";
			string line;
			int equalSign;
			string testKey;
			TextReader tr;
			// File.OpenText reads UTF-8 and does not use the shared encoding.
			tr = File.OpenText(file);
			

			line = tr.ReadLine();
			testKey = key.ToLower();
			while(line !=null)
			{
				line = line.Trim();
				if(line.Length == 0)  // nothing
				{
					line = tr.ReadLine();
					continue; 
				}
				equalSign = line.IndexOf("=");
				// A line without '=' that starts with '*' is skipped. Any other such line, for
				// example a [section] header, ends the search, so only keys above it are found.
				// Blank lines were skipped earlier, so Substring(0,1) always has a character to
				// read.
				if(equalSign == -1)  
				{
					if(line.Substring(0,1) != "*")		// End of doc, not a comment
						break;		

					line = tr.ReadLine();
					continue;
				}
				// The text before '=' must equal the key exactly, ignoring case, so "key =" with a
				// space does not match. The value keeps spaces after '=': "Port= 5" gives " 5".
				if(line.Substring(0,equalSign).ToLower() == testKey)
				{
					value = line.Substring(equalSign+1,line.Length-equalSign-1);				
					break;
				}
				line = tr.ReadLine();
				

			} // end while read lines

			tr.Close();			
			// An empty string means the key was not found.
			return value;
		} // end iniReadNoSection
		// -----------------------------------------------
		public static System.Text.Encoding DetectFileEncoding(string filename)
		{
			// The whole file is read into memory. taster is its length, and the scans below use it
			// as their bound.
			byte[] buffer = File.ReadAllBytes(filename);
			int taster = buffer.Length;

			// Byte order marks
			if (buffer.Length >= 4 && buffer[0] == 0x00 && buffer[1] == 0x00 && buffer[2] == 0xFE && buffer[3] == 0xFF)
				return Encoding.GetEncoding("utf-32BE");
			// The four-byte check has to come before the two-byte FF FE check, because this mark
			// begins with those same two bytes.
			if (buffer.Length >= 4 && buffer[0] == 0xFF && buffer[1] == 0xFE && buffer[2] == 0x00 && buffer[3] == 0x00)
				return Encoding.UTF32;
			if (buffer.Length >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
				return Encoding.BigEndianUnicode;
			if (buffer.Length >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
				return Encoding.Unicode;
			if (buffer.Length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
				return Encoding.UTF8;
			if (buffer.Length >= 3 && buffer[0] == 0x2B && buffer[1] == 0x2F && buffer[2] == 0x76)
				return Encoding.UTF7;

			// No BOM: look for valid UTF-8 multi-byte sequences
			int pos = 0;
			bool isUtf8 = false;
			// Stopping four bytes before the end keeps pos+3 in range, so the last bytes are not
			// examined and files of four bytes or fewer skip the scan. UTF-8 is chosen only if at
			// least one multi-byte sequence was found and no invalid lead byte came before the
			// scan stopped. Pure ASCII therefore falls through.
			while (pos < taster - 4)
			{
				byte current = buffer[pos];
				if (current <= 0x7F)
				{
					pos += 1;
					continue;
				}
				bool next1 = buffer[pos + 1] >= 0x80 && buffer[pos + 1] < 0xC0;
				bool next2 = buffer[pos + 2] >= 0x80 && buffer[pos + 2] < 0xC0;
				bool next3 = buffer[pos + 3] >= 0x80 && buffer[pos + 3] < 0xC0;
				if (current >= 0xC2 && current <= 0xDF && next1)
				{
					pos += 2;
					isUtf8 = true;
				}
				else if (current >= 0xE0 && current <= 0xF0 && next1 && next2)
				{
					pos += 3;
					isUtf8 = true;
				}
				else if (current >= 0xF0 && current <= 0xF4 && next1 && next2 && next3)
				{
					pos += 4;
					isUtf8 = true;
				}
				else
				{
					isUtf8 = false;
					break;
				}
			}
			if (isUtf8)
				return Encoding.UTF8;

			// Many zero bytes on even or odd positions point to UTF-16
			double threshold = 0.1;
			int zeroCount = 0;
			for (int n = 0; n < taster; n += 2)
			{
				if (buffer[n] == 0) zeroCount++;
			}
			// Zeros are counted at even indexes and divided by the whole length. For example, 11
			// zeros in 100 bytes gives 0.11 > 0.1, which selects big-endian UTF-16. An empty file
			// gives 0/0 = NaN, which fails both tests.
			if ((double)zeroCount / (double)taster > threshold)
				return Encoding.BigEndianUnicode;

			zeroCount = 0;
			for (int n = 1; n < taster; n += 2)
			{
				if (buffer[n] == 0) zeroCount++;
			}
			if ((double)zeroCount / (double)taster > threshold)
				return Encoding.Unicode;

			// Look for a "charset=" or "encoding=" declaration in the text
			for (int n = 0; n < taster - 9; n++)
			{
				// OR-ing with 0x20 lowercases ASCII letters, so "Charset=" and "ENCODING=" also
				// match. The bound taster-9 keeps n+8 inside the buffer.
				bool charsetTag = (buffer[n] | 0x20) == 'c' && (buffer[n + 1] | 0x20) == 'h' && (buffer[n + 2] | 0x20) == 'a'
					&& (buffer[n + 3] | 0x20) == 'r' && (buffer[n + 4] | 0x20) == 's' && (buffer[n + 5] | 0x20) == 'e'
					&& (buffer[n + 6] | 0x20) == 't' && buffer[n + 7] == '=';
				bool encodingTag = (buffer[n] | 0x20) == 'e' && (buffer[n + 1] | 0x20) == 'n' && (buffer[n + 2] | 0x20) == 'c'
					&& (buffer[n + 3] | 0x20) == 'o' && (buffer[n + 4] | 0x20) == 'd' && (buffer[n + 5] | 0x20) == 'i'
					&& (buffer[n + 6] | 0x20) == 'n' && (buffer[n + 7] | 0x20) == 'g' && buffer[n + 8] == '=';
				if (!charsetTag && !encodingTag)
					continue;

				n += charsetTag ? 8 : 9;
				if (buffer[n] == '"' || buffer[n] == '\'')
					n++;
				int start = n;
				// The name is built from letters, digits, '_' and '-' after an optional quote. For
				// example, encoding="utf-8" yields "utf-8".
				while (n < taster && (buffer[n] == '_' || buffer[n] == '-'
					|| (buffer[n] >= '0' && buffer[n] <= '9')
					|| (buffer[n] >= 'a' && buffer[n] <= 'z')
					|| (buffer[n] >= 'A' && buffer[n] <= 'Z')))
				{
					n++;
				}
				string encodingName = Encoding.ASCII.GetString(buffer, start, n - start);
				try
				{
					// Only the first declaration counts: a known name is returned, and an unknown
					// one makes GetEncoding throw, which ends the search.
					return Encoding.GetEncoding(encodingName);
				}
				catch
				{
					break;
				}
			}

			// An empty file, or one matching no test above, falls back to Encoding.Default.
			return Encoding.Default;
		}
	}
}

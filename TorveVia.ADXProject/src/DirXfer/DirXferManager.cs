/*
 * Sends local folder trees to a target machine over FTP, driven by folder transfer settings kept
 * in an XML file. DirXferManager loads, saves or edits the settings. GenerateXferList then walks
 * each source folder and fills one list of remote directories and two lists of source and
 * destination file pairs, split by transfer timing. CreateDirectories and TransferFiles read those
 * lists, so GenerateXferList must run first and again after the settings change. DirXferSetup is
 * the XML settings root and forwards its list-style members to FolderTransferSettingList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.DirXfer;
using TorveVia.Interface.Enum.Log;
using Model;

namespace TorveVia.ADXProject.DirXfer
{
	class DirXferManager : IDirXferManager, IDisposable
	{
		private ILog m_log = null;
		private DirXferSetup m_dirXferSetup = null;
		/// <summary>
		/// Remote directories to create, without duplicates and in discovery order; filled by
		/// GenerateXferList and read by CreateDirectories.
		/// </summary>
		private List<string> m_dirList;
		/// <summary>
		/// Pairs of local source path and remote destination path for settings timed BeforeLoading;
		/// TransferFiles picks this list or the next one by timing.
		/// </summary>
		private List<KeyValuePair<string, string>> m_xferBeforeLoadingList;
		private List<KeyValuePair<string, string>> m_xferBeforeExecutingList;

		public DirXferManager(ILog log)
		{
			m_log = log;
		}

		/// <summary>
		/// リソースの解放
		/// </summary>
		public void Dispose()
		{
			m_log = null;
			// Only references are dropped and the generated lists are kept; GenerateXferList after
			// this yields empty lists because the setup is null.
			m_dirXferSetup = null;
		}

		/// <summary>
		/// Load configuration from file
		/// </summary>
		/// <param name="filePath"></param>
		public void LoadConfiguration(string filePath)
		{
			// Returns null when the file does not exist, which leaves no setup and makes
			// GenerateXferList produce empty lists.
			m_dirXferSetup = DirXferSetup.LoadConfiguration(filePath);
		}

		/// <summary>
		/// Save configuration to file
		/// </summary>
		/// <param name="filePath"></param>
		public void SaveConfiguration(string filePath)
		{
			// Nothing is written while no setup is held; paths trimmed by GenerateXferList are
			// saved in their trimmed form.
			DirXferSetup.SaveConfiguration(filePath, m_dirXferSetup);
		}

		/// <summary>
		/// Show directory transfer setup dialog
		/// </summary>
		public DialogResult ShowDirXferSetupDialog(IWin32Window owner = null)
		{
			DialogResult ret;
			using (var dialog = new DirXferSetupDialog())
			{
				dialog.Init(m_dirXferSetup);
				ret = dialog.ShowDialog(owner);
				// The dialog's setup replaces the current one only on OK; any other result keeps
				// the previous settings.
				if (ret == DialogResult.OK)
				{
					m_dirXferSetup = dialog.FileTransferSetup;
				}
			};
			return ret;
		}

		/// <summary>
		/// Generate directory and file list for transferring
		/// </summary>
		public void GenerateXferList()
		{
			// The lists are replaced before the early returns, so a null or empty setup leaves
			// empty lists rather than stale ones from a previous run.
			m_dirList = new List<string>();
			m_xferBeforeLoadingList = new List<KeyValuePair<string, string>>();
			m_xferBeforeExecutingList = new List<KeyValuePair<string, string>>();

			if (m_dirXferSetup == null)
				return;

			if ((m_dirXferSetup.FolderTransferSettingList == null)
				|| (m_dirXferSetup.FolderTransferSettingList.Count < 1))
				return;

			foreach (FolderTransferSetting setting in m_dirXferSetup.FolderTransferSettingList)
			{
				// One trailing separator is cut and written back into the setting, so the relative
				// part computed below starts with its own separator. For example, C:\src\ becomes
				// C:\src and /dst/ becomes /dst.
				if (setting.SourceDirPath.EndsWith("\\"))
					setting.SourceDirPath = setting.SourceDirPath.Substring(0, setting.SourceDirPath.Length - 1);
				if (setting.DestDirPath.EndsWith("/"))
					setting.DestDirPath = setting.DestDirPath.Substring(0, setting.DestDirPath.Length - 1);

				string[] srcDirList;
				string srcDirPath;
				try
				{
					// A failure while resolving the path or listing its subfolders skips only this
					// setting, with a warning.
					srcDirPath = FileUtility.GetiTestMacroAbsolutePath(setting.SourceDirPath);
					srcDirList = Directory.GetDirectories(srcDirPath, "*", SearchOption.AllDirectories);
				}
				catch
				{
					m_log?.LogMessage(LogLevel.Warn, "Invalid source folder path: " + setting.SourceDirPath);
					continue;
				}

				if (!m_dirList.Contains(setting.DestDirPath))
				{
					m_dirList.Add(setting.DestDirPath);
				}

				// Sorting puts each parent ahead of its children, because a parent path is a
				// prefix of theirs, so CreateDirectories makes folders from the top down.
				Array.Sort(srcDirList);
				string destPath = String.Empty;
				foreach (string srcDir in srcDirList)
				{
					// The relative part is cut at the length of the resolved source path, appended
					// to the destination, and its backslashes become slashes. For example, source
					// C:\src, destination /dst and folder C:\src\sub\deep give /dst/sub/deep.
					destPath = setting.DestDirPath + srcDir.Substring(srcDirPath.Length,
						srcDir.Length - srcDirPath.Length);
					destPath = destPath.Replace("\\", "/");
					if (!m_dirList.Contains(destPath))
					{
						m_dirList.Add(destPath);
					}
				}

				// Files are matched by name only; a file rejected by the filter is not sent, but
				// its folder was still queued above.
				string[] srcFileList = Directory.GetFiles(srcDirPath, "*", SearchOption.AllDirectories);
				Array.Sort(srcFileList);
				foreach (string srcFile in srcFileList)
				{
					if (IsMatchFilter(Path.GetFileName(srcFile), setting.Filefilter))
					{
						destPath = setting.DestDirPath + srcFile.Substring(srcDirPath.Length,
							srcFile.Length - srcDirPath.Length);
						destPath = destPath.Replace("\\", "/");
						// Every timing other than BeforeLoading goes to the BeforeExecuting list.
						if (setting.TransferTiming == TransferTimingEnum.BeforeLoading)
						{
							// A file matched by two settings for the same timing is sent to both
							// destinations.
							m_xferBeforeLoadingList.Add(new KeyValuePair<string, string>(srcFile, destPath));
						}
						else
						{
							m_xferBeforeExecutingList.Add(new KeyValuePair<string, string>(srcFile, destPath));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true if the name matches any of the semicolon-separated patterns, each one
		/// trimmed. A null filter throws inside the try and yields false. An empty filter becomes
		/// one empty pattern, which matches no non-empty name. For example, "*.txt; *.csv" accepts
		/// a.csv.
		/// </summary>
		private bool IsMatchFilter(string in_input, string in_filter)
		{
			try
			{
				//in_filterはSemi Colon区切りで複数記載可能な文字列なのでまずは分割する
				string[] filterList = in_filter.Split(';');
				foreach (string filter in filterList)
				{
					if (IsMatchWildcard(in_input, filter.Trim()))
					{
						//ヒットしたものが1つでもあれば
						return true;
					}
				}
			}
			catch (Exception)
			{
			}

			return false;
		}

		//文字列とワイルドカードパターンを照合する
		private bool IsMatchWildcard(string in_input, string in_pattern)
		{
			try
			{
				// Escaping makes every regex character literal; the escaped * and ? then become .*
				// and a single dot, and the anchors force a whole-name match. For example, *.txt
				// becomes ^.*\.txt$. No options are passed, so matching is case-sensitive.
				string pattern = Regex.Escape(in_pattern);
				pattern = pattern.Replace("\\*", ".*");
				pattern = pattern.Replace("\\?", ".");
				pattern = "^" + pattern + "$";

				Regex r = new Regex(pattern);
				return r.IsMatch(in_input);
			}
			catch (Exception)
			{
			}

			return false;
		}

		/// <summary>
		/// Create directories to target computer
		/// </summary>
		public void CreateDirectories(string ipAddress)
		{
			// One connection serves all directories; a failure on one directory is logged and the
			// rest are still tried. A failed connect or any other exception, including a null list
			// when GenerateXferList has not run, ends the call silently with no result.
			FtpClient ftpClient = new FtpClient();
			try
			{
				if (ftpClient.Connect(ipAddress, true))
				{
					foreach (string dir in m_dirList)
					{
						try
						{
							ftpClient.MakeDirectory(dir);
						}
						catch (Exception)
						{
							m_log?.LogMessage(LogLevel.Error, "CreateDirectories: Error happens while creating directory " + dir);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				ftpClient.Disconnect();
			}
		}

		/// <summary>Create directories to target computer</summary>
		public void CreateDirectory(string ipAddress, string targetFolderPath)
		{
			// Same connection and error handling as CreateDirectories, for one path given by the
			// caller instead of the generated list.
			FtpClient ftpClient = new FtpClient();
			try
			{
				if (ftpClient.Connect(ipAddress, true))
				{
					try
					{
						ftpClient.MakeDirectory(targetFolderPath);
					}
					catch (Exception)
					{
						m_log?.LogMessage(LogLevel.Error, "CreateDirectories: Error happens while creating directory " + targetFolderPath);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				ftpClient.Disconnect();
			}
		}


		/// <summary>
		/// Transfer directories and files to target computer
		/// </summary>
		/// <param name="transferTiming"></param>
		/// <param name="ipAddress"></param>
		/// <returns>1:fail to transfer, 0:success or nothing to transfer.</returns>
		public int TransferFiles(TransferTimingEnum transferTiming, string ipAddress)
		{
			bool error = false;
			FtpClient ftpClient = new FtpClient();
			// Timing values other than the two handled below leave this null, which is reported as
			// nothing to transfer and returns 0.
			List<KeyValuePair<string, string>> transferList = null;
			if (transferTiming == TransferTimingEnum.BeforeLoading)
			{
				transferList = m_xferBeforeLoadingList;
			}
			else if (transferTiming == TransferTimingEnum.BeforeExecuting)
			{
				transferList = m_xferBeforeExecutingList;
			}

			if ((transferList != null) && (transferList.Count > 0))
			{
				m_log?.LogMessage(LogLevel.Info, "Transferring directories");

				try
				{
					// One connection carries all files. Each missing source, failed Put or
					// per-file exception sets the error flag and moves on, so one bad file does
					// not stop the others. A failed connect or an exception outside the loop also
					// gives 1.
					if (ftpClient.Connect(ipAddress, true))
					{
						foreach (var item in transferList)
						{
							string srcFile = item.Key;
							try
							{
								if (!File.Exists(srcFile))
								{
									error = true;
									m_log?.LogMessage(LogLevel.Warn, "There is not " + srcFile);
									continue;
								}
								if (!ftpClient.Put(srcFile, item.Value, false))
								{
									error = true;
									m_log?.LogMessage(LogLevel.Warn, "Failed transferring: " + srcFile);
								}
							}
							catch (Exception)
							{
								error = true;
								m_log?.LogMessage(LogLevel.Error, "Error happens while transferring " + srcFile);
							}
						}
					}
					else
					{
						error = true;
					}
				}
				catch (Exception)
				{
					error = true;
				}
				finally
				{
					ftpClient.Disconnect();
				}

			}
			else
			{
				m_log?.LogMessage(LogLevel.Debug, "There is no files for transferring to target");
			}

			return error ? 1 : 0;
		}
	}


	/// <summary>
	/// Only FolderTransferSettingList is written to XML: the list-style properties below are
	/// XmlIgnore and the rest are methods.
	/// </summary>
	[XmlRoot("FolderTransferSetup")]
	[Serializable]
	public class DirXferSetup
	{
		public const string k_folderXferFileName = "FolderTransferSetup.xml";

		internal static DirXferSetup LoadConfiguration(string in_filePath)
		{
			// A file that does not exist gives null instead of an exception; malformed XML still
			// throws from Deserialize.
			if (!File.Exists(in_filePath))
				return null;

			DirXferSetup ret = null;
			var xs = new XmlSerializer(typeof(DirXferSetup));
			using (var fs = new FileStream(in_filePath, FileMode.Open))
			{
				ret = xs.Deserialize(fs) as DirXferSetup;
			}
			return ret;
		}

		internal static void SaveConfiguration(string in_filePath, DirXferSetup in_setup)
		{
			if (in_setup == null)
				return;

			var xs = new XmlSerializer(typeof(DirXferSetup));
			// FileMode.Create truncates an existing file, so the previous content is fully
			// replaced.
			using (var fs = new FileStream(in_filePath, FileMode.Create))
			{
				xs.Serialize(fs, in_setup);
			}
		}

		/// <summary>
		/// This indexer and the members below forward to FolderTransferSettingList through the
		/// non-generic collection interfaces. They share its bounds checks, and passing Add or
		/// Insert an object that is not a FolderTransferSetting throws ArgumentException.
		/// </summary>
		[XmlIgnore]
		public FolderTransferSetting this[int index]
		{
			get { return FolderTransferSettingList[index] as FolderTransferSetting; }
			set { FolderTransferSettingList[index] = value; }
		}

		[XmlIgnore]
		public bool IsReadOnly { get { return ((System.Collections.IList)FolderTransferSettingList).IsReadOnly; } }
		[XmlIgnore]
		public bool IsFixedSize { get { return ((System.Collections.IList)FolderTransferSettingList).IsFixedSize; } }
		[XmlIgnore]
		public int Count { get { return ((System.Collections.ICollection)FolderTransferSettingList).Count; } }
		[XmlIgnore]
		public object SyncRoot { get { return ((System.Collections.ICollection)FolderTransferSettingList).SyncRoot; } }
		[XmlIgnore]
		public bool IsSynchronized { get { return ((System.Collections.ICollection)FolderTransferSettingList).IsSynchronized; } }

		public int Add(object value)
		{
			return ((System.Collections.IList)FolderTransferSettingList).Add(value);
		}

		public void Clear()
		{
			((System.Collections.IList)FolderTransferSettingList).Clear();
		}

		public bool Contains(object value)
		{
			return ((System.Collections.IList)FolderTransferSettingList).Contains(value);
		}

		public void CopyTo(Array array, int index)
		{
			((System.Collections.ICollection)FolderTransferSettingList).CopyTo(array, index);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return ((System.Collections.IEnumerable)FolderTransferSettingList).GetEnumerator();
		}

		public int IndexOf(object value)
		{
			return ((System.Collections.IList)FolderTransferSettingList).IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			((System.Collections.IList)FolderTransferSettingList).Insert(index, value);
		}

		public void Remove(object value)
		{
			((System.Collections.IList)FolderTransferSettingList).Remove(value);
		}

		public void RemoveAt(int index)
		{
			((System.Collections.IList)FolderTransferSettingList).RemoveAt(index);
		}

		/// <summary>
		/// Starts as an empty list so the forwarding members work before anything is loaded; the
		/// private setter lets callers change the contents but not the list instance.
		/// </summary>
		public List<FolderTransferSetting> FolderTransferSettingList { get; private set; } = new List<FolderTransferSetting>();
	}
}

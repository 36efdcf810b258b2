/*
 * Writes leveled text lines to a log file in the logs directory read through ImportedAPI.INIRead,
 * filtered by a bit mask. Open moves any earlier log to a _Prev name, opens a synchronized writer,
 * and must run before LogMessage writes anything. Close releases the writer so Open can run again.
 * FormatMessage builds a timestamped line that callers then pass to LogMessage.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Model;

namespace ZenreLor
{
	public class Log
	{
		TextWriter logWriter = null;
		string logFilePath = "";
		/// <summary>
		/// Default mask is 0x01|0x02|0x04 = 0x07, so Information2 and Information3 lines are
		/// dropped.
		/// </summary>
		uint logMask = (uint)(Log.LogLevel.Error) | (uint)(Log.LogLevel.Warning) | (uint)(Log.LogLevel.Information1);

		public uint LogMask
		{
			get => logMask;
			set => logMask = value;
		}

		public string LogFilePath
		{
			get => logFilePath;
			set => logFilePath = value;
		}

		public bool Open()
		{
			bool retVal = true;
			// A second Open while a writer exists returns false and keeps the current file.
			if (this.logWriter != null)
			{
				retVal = false;
			}
			else
			{
				StringBuilder supportDirBuf = new StringBuilder(512);
				ImportedAPI.INIRead(null, null, @"$SUPPORTDIR\logs", supportDirBuf, supportDirBuf.Capacity, null);

				string logFileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log";
				string logFileNamePrev = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + "_Prev.log";
				string logFileNamePrevPath = Path.Combine(supportDirBuf.ToString(), logFileNamePrev);

				logFilePath = Path.Combine(supportDirBuf.ToString(), logFileName);

				//Keep the current log file as the previous one
				// - If the _Prev.log file exists in %SUPPORTDIR%\logs, delete the file.
				// - Rename the current log file to _Prev.log.
				try
				{
					if (File.Exists(logFileNamePrevPath))
					{
						File.Delete(logFileNamePrevPath);
					}

					// With no current log, Move throws; the catch then calls LogMessage, which
					// writes nothing because logWriter is still null.
					File.Move(logFilePath, logFileNamePrevPath);
				}
				catch (Exception e)
				{
					LogMessage(Log.LogLevel.Error, "[LOG] Exception: " + e.Message);
				}

				//Open the new log
				try
				{
					// The false argument overwrites the file instead of appending.
					logWriter = TextWriter.Synchronized(new StreamWriter(logFilePath, false));
				}
				catch (Exception e)
				{
					LogMessage(Log.LogLevel.Error, "[LOG] Exception: " + e.Message);
				}

				LogMessage(Log.LogLevel.Information1, "Logging to: " + logFilePath);
			}
			return retVal;
		}

		public string FormatMessage(Log.LogLevel logLevel, string message, params object[] arg)
		{
			string logLevelString = "";
			const string timeFormatString = "HH:mm:ss.fff";

			// A level passes only if its bit is set: Warning 0x02 with mask 0x07 passes; with mask
			// 0x05 the method returns null.
			if ((logMask & (uint)logLevel) == (uint)logLevel)
			{
				switch (logLevel)
				{
					case LogLevel.Information1: logLevelString = "INFO1"; break;
					case LogLevel.Information2: logLevelString = "INFO2"; break;
					case LogLevel.Information3: logLevelString = "INFO3"; break;
					case LogLevel.Warning: logLevelString = "WARNING"; break;
					case LogLevel.Error: logLevelString = "ERROR"; break;
					default: logLevelString = ""; break;
				}

				message = String.Format(message, arg);

				return String.Format("{0}:\t{1}:\t{2}", DateTime.Now.ToString(timeFormatString), logLevelString, message);
			}
			return null;
		}

		public bool LogMessage(Log.LogLevel logLevel, string fullMessage)
		{
			// Locking on the type serializes writes across all Log instances.
			lock (typeof(Log))
			{
				bool retVal = true;

				if ((logMask & (uint)logLevel) == (uint)logLevel)
				{
					if (logWriter == null)
					{
						// False means Open has not run, its open failed, or Close was called.
						retVal = false;
					}
					else
					{
						logWriter.WriteLine(fullMessage);
						logWriter.Flush();
					}
				}
				return retVal;
			}
		}

		public void Close()
		{
			if (this.logWriter != null)
			{
				this.logWriter.Close();
				// Clearing the field lets Open run again.
				this.logWriter = null;
			}
		}

		/// <summary>
		/// Each value is one bit, so levels can be OR-ed into LogMask.
		/// </summary>
		public enum LogLevel : int
		{
			Error = 0x01,
			Warning = 0x02,
			Information1 = 0x04,
			Information2 = 0x08,
			Information3 = 0x10
		}
	}
}

/*
 * Defines an exception for timer start failures, a Channel wrapper that reads and writes fields of
 * a named channel through RDB handles and a raw native field getter, and a Log that filters
 * messages by a bit mask and writes them to the console and a file. Channel resolves its handles
 * once in the constructor, after which Value reads through the dEU handle and writes through the
 * Pending dEU handle. Log needs Open before anything reaches the file, and file output stops after
 * about a million characters.
 */
using System;
using System.Runtime.InteropServices;

namespace Multimedia
{
    public class TimerStartException : System.ApplicationException
    {
        public TimerStartException(string message)
            : base(message)
        {
            return;
        }
    }
}

namespace TelsaTra
{
	internal class Channel
	{
		/// <summary>
		/// Get the pointer to the channel field that is specified.
		/// It can be string val or if the value is a numeric point to
		/// the address in memory where the value is stored.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("remotedb.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="RDBGetChanField")]
		public static unsafe extern sbyte *RDBGetChanField (int index, string FieldName, ref EFieldType FieldType,  ref int FieldSize);

		// Field Type enums
		public enum EFieldType
		{
			NO_TYPE ,
			INT16_TYPE ,
			INT_TYPE ,
			STRING_TYPE ,
			FLOAT_TYPE ,
			DOUBLE_TYPE 
		} // EFieldType -- type of Channel Field being passed.

		public string Name;
		/// <summary>
		/// The getter refreshes dEU through hdEU on every read, while the setter writes through
		/// hPendingdEU, a different handle, so a get after a set returns whatever the dEU field
		/// holds.
		/// </summary>
		public double Value
		{
			get
			{	
                Model.ImportedAPI.RDB.RDBReadDouble(hdEU, ref this.dEU);
				return dEU;
			}
			set
			{
				this.dEU = value;
                Model.ImportedAPI.RDB.RDBWriteDouble(hPendingdEU, ref dEU);
            }
		}
		private double dEU;
		public string DeviceOptions = "";
		public string Description = "";

		int hdEU = 0;
		int hPendingdEU = 0;
		public Channel(string ChanName)
		{
			this.Name = ChanName;
			this.Init();
		}
		private void Init()
		{
			short type = 0;
            Model.ImportedAPI.RDB.RDBGetHandle(this.Name, "dEU", ref type, ref this.hdEU);
            Model.ImportedAPI.RDB.RDBGetHandle(this.Name, "Pending dEU", ref type, ref this.hPendingdEU);

			// One local handle is reused for both lookups, and a field is read only when its
			// lookup does not give -1.
			int handle = 0;
            Model.ImportedAPI.RDB.RDBGetHandle(this.Name, "Device Options", ref type, ref handle);
			if (handle != -1)
                Model.ImportedAPI.RDB.RDBRead(handle, out this.DeviceOptions);

            Model.ImportedAPI.RDB.RDBGetHandle(this.Name, "Description", ref type, ref handle);
			if (handle != -1)
                Model.ImportedAPI.RDB.RDBRead(handle, out this.Description);

            Model.ImportedAPI.RDB.RDBReadDouble(hdEU, ref dEU);
		}

		public string GetValueAsString(string format = @"{0}")
		{
            Model.ImportedAPI.RDB.RDBReadDouble(hdEU, ref dEU);
			return string.Format(format, this.dEU);
		}
		
		/// <summary>
		/// Both 0 (the field's initial value) and -1 count as no handle, so a channel exists only
		/// if the dEU lookup set some other value.
		/// </summary>
		public bool IsChannel
		{
			get
			{
				if (this.hdEU != -1 && this.hdEU != 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Reinterprets the native pointer by the reported type and formats it with the current
		/// culture, so DOUBLE_TYPE reads eight bytes at p. NO_TYPE or any unlisted type gives an
		/// empty string.
		/// </summary>
		public static unsafe string RDBGetChanFieldStr(int index, string Field)
		{
			EFieldType type = EFieldType.NO_TYPE;
			int size = 0;
			sbyte* p = RDBGetChanField(index, Field, ref type, ref size);

			switch (type)
			{
				case EFieldType.STRING_TYPE:
				{
					return new string(p);
				}
				case EFieldType.FLOAT_TYPE:
				{
					float* pVal = (float*)p;
					return string.Format(@"{0}", *pVal);
				}
				case EFieldType.DOUBLE_TYPE:
				{
					double* pVal = (double*)p;
					return string.Format(@"{0}", *pVal);
				}
				case EFieldType.INT_TYPE:
				{
					int* pVal = (int*)p;
					return string.Format(@"{0}", *pVal);
				}
				case EFieldType.INT16_TYPE:
				{
					short* pVal = (short*)p;
					return string.Format(@"{0}", *pVal);
				}
				
			}

			return "";
		}
	}


	public class Log
	{
		/// <summary>
		/// Each level is a separate bit, so levels combine into LogMask.
		/// </summary>
		public enum LogLevel
		{
			Error
			= 0x01 ,
			Warning
			= 0x02 ,
			Information1
			= 0x04 ,
			Information2
			= 0x08 ,
			Information3
			= 0x10
		} // LogLevel

		public Log ()
		{
		}
		public uint LogMask
		{
			get
			{
				return this.logMask;
			}
			set
			{
				logMask = value;
			}
		}
		public string LogFilePath
		{
			get
			{
				return this.logFilePath;
			}
			set
			{
				this.logFilePath = value;
			}
		}

		/// <summary>
		/// Returns false only when a writer is already open. If creating the writer throws, the
		/// message goes to the console, true is still returned and logWriter stays null.
		/// </summary>
		public bool Open (string path)
		{
			bool rreturn = true;
			if (logWriter != null ) 
			{
				rreturn = false;
			}
			else
			{
				this.logFilePath = path;
				try
				{
					// The file is overwritten rather than appended, and the wrapper serializes
					// writes from different threads.
					logWriter = System.IO.TextWriter.Synchronized(new System.IO.StreamWriter(this.logFilePath, false));
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex.Message);
				}
					
			}
			return rreturn;
		} // Open

		public string FormatMessage (LogLevel logLevel, string message, params object[] arg)
		{
			string level = "";

			// A level passes only if all its bits are in the mask; for example, Warning (0x02)
			// passes with mask 0x03 but gives null with mask 0x01.
			if (((uint)logLevel & logMask) == (uint)logLevel)
			{
				switch (logLevel)
				{
					case LogLevel.Information1:
						level = "INFO1";
						break;
					case LogLevel.Information2:
						level = "INFO2";
						break;
					case LogLevel.Information3:
						level = "INFO3";
						break;
					case LogLevel.Warning:
						level = "WARNING";
						break;
					case LogLevel.Error:
						level = "ERROR";
						break;
					default:
						level = "";
						break;
				}
				message = string.Format(message, arg);
				return string.Format("{0}:\t{1}:\t{2}", System.DateTime.Now.ToString("HH:mm:ss.fff"), level, message);
			}
			else
				return null;
		}// FormatMessage


		public bool LogMessage (LogLevel logLevel, string fullMessage)
		{
			// Locking on the type object serializes calls across every Log instance.
			lock (typeof(Log))
			{
				bool rreturn = true;
	
				if (((uint)logLevel & logMask) == (uint)logLevel)
				{
					// The console gets every message that passes the mask, even when no file is
					// open.
					System.Console.WriteLine(fullMessage);

					if (logWriter == null)
					{
						rreturn = false;
					}
					else
					{
						// don't let the log file grow too large.
						int MaxTotalLength = 1000000;
						// Once more than 1,000,000 characters have been written, nothing else goes
						// to the file.
						if (this.TotalLength > MaxTotalLength)
						{
							// we are done don't log anything else.
							return false;
						}
						this.logWriter.WriteLine(fullMessage);
						this.logWriter.Flush();

						this.TotalLength += fullMessage.Length;
						if (this.TotalLength > MaxTotalLength)
						{
							// Level 0 has no bits, so it always passes the mask. The recursive
							// call re-enters the lock and hits the cap check above, so this notice
							// reaches only the console.
							LogMessage((LogLevel)0, "Log file too large");
						}


					}
				}
  				return rreturn;
			}
		}// LogMessage


		public void Close ()
		{
			if (logWriter != null)
			{
                logWriter.Close();
                logWriter = null;
			}
		} // Close

		string logFilePath = "";
		System.IO.TextWriter logWriter = null; 
		/// <summary>
		/// By default all five levels are enabled (0x1F).
		/// </summary>
		uint logMask = (uint) (LogLevel.Error | LogLevel.Warning | LogLevel.Information1 | LogLevel.Information2 | LogLevel.Information3);
		/// <summary>
		/// Counts message characters only, not bytes or line terminators.
		/// </summary>
		int TotalLength = 0;
	}

}

/*
 * Holds how a data log is written to disk: file name, format, save mode, splitting by line count,
 * date suffix and an optional header file. Format and save mode are each kept both as a saved enum
 * and as XmlIgnore flags, and the setters keep the two in step. Full paths live in XmlIgnore
 * fields, apart from the saved names. The explicit cast turns the whole set into the DataLog
 * component's LogFileCondition. It reads the header file and applies the limits each format puts
 * on save mode and splitting.
 */
using NordaTec.TcNgi.Components.DataLog;
using Model;
using System;
using System.IO;
using System.Xml.Serialization;

namespace BrariVan
{
	public class cTALSATORLogFileCondition
	{
		public const string k_datafolderMacro = "$DATADIR\\";

		public const string k_supportDirMacro = "$SUPPORTDIR\\";

		public const string k_datalognameMacro = "$LOGNAME";

		private FileFormat m_fileFormat;

		private string m_fileName = string.Empty;

		/// <summary>
		/// The resolved path that the cast hands on; unlike FileName, it isn't saved.
		/// </summary>
		private string m_fileFullName = string.Empty;

		private bool m_csvFlag = true;

		private bool m_mdfFlag;

		private bool m_matFlag;

		private bool m_datFlag;

		private bool m_dateSuffix;

		private bool m_division;

		/// <summary>
		/// Lines per split file, used only while Division is on.
		/// </summary>
		private uint m_divisionLineCount = 100000u;

		private SaveMode m_saveMode;

		private bool m_appendFlag = true;

		private bool m_overWriteFlag;

		private bool m_header;

		private string m_headerName = string.Empty;

		private string m_headerFullName = string.Empty;

		private bool m_dateSuffixAtLogStartFlag;

		private bool m_timestampResetFlag;

		private bool m_dataRedTimeStampSeconds;

		public string FileName
		{
			get
			{
				return m_fileName;
			}
			set
			{
				m_fileName = value;
			}
		}

		[XmlIgnore]
		public string FileFullName
		{
			get
			{
				return m_fileFullName;
			}
			set
			{
				m_fileFullName = value;
			}
		}

		public FileFormat FileFormat
		{
			get
			{
				return m_fileFormat;
			}
			set
			{
				m_fileFormat = value;
				// After a named format is set, exactly one flag is true; any other value leaves
				// the flags untouched.
				if (value == FileFormat.Csv)
				{
					m_csvFlag = true;
					m_mdfFlag = false;
					m_matFlag = false;
					m_datFlag = false;
				}
				else if (value == FileFormat.Mdf)
				{
					m_csvFlag = false;
					m_mdfFlag = true;
					m_matFlag = false;
					m_datFlag = false;
				}
				else if (value == FileFormat.Mat)
				{
					m_csvFlag = false;
					m_mdfFlag = false;
					m_matFlag = true;
					m_datFlag = false;
				}
				else if (value == FileFormat.Dat)
				{
					m_csvFlag = false;
					m_mdfFlag = false;
					m_matFlag = false;
					m_datFlag = true;
				}
			}
		}

		[XmlIgnore]
		public bool CsvFlag
		{
			get
			{
				return m_csvFlag;
			}
			set
			{
				m_csvFlag = value;
				// Setting a flag true selects its format; setting it false leaves the format as it
				// was, so clearing the only true flag leaves no flag matching FileFormat.
				m_fileFormat = (value ? FileFormat.Csv : m_fileFormat);
			}
		}

		[XmlIgnore]
		public bool MdfFlag
		{
			get
			{
				return m_mdfFlag;
			}
			set
			{
				m_mdfFlag = value;
				m_fileFormat = (value ? FileFormat.Mdf : m_fileFormat);
			}
		}

		[XmlIgnore]
		public bool MatFlag
		{
			get
			{
				return m_matFlag;
			}
			set
			{
				m_matFlag = value;
				m_fileFormat = (value ? FileFormat.Mat : m_fileFormat);
			}
		}

		[XmlIgnore]
		public bool DatFlag
		{
			get
			{
				return m_datFlag;
			}
			set
			{
				m_datFlag = value;
				m_fileFormat = (value ? FileFormat.Dat : m_fileFormat);
			}
		}

		public bool DateSuffix
		{
			get
			{
				return m_dateSuffix;
			}
			set
			{
				m_dateSuffix = value;
			}
		}

		public bool Division
		{
			get
			{
				return m_division;
			}
			set
			{
				m_division = value;
			}
		}

		public uint DivisionLineCount
		{
			get
			{
				return m_divisionLineCount;
			}
			set
			{
				m_divisionLineCount = value;
			}
		}

		public SaveMode SaveMode
		{
			get
			{
				return m_saveMode;
			}
			set
			{
				m_saveMode = value;
				// Same pairing as FileFormat: Append and OverWrite each set one flag and clear the
				// other.
				if (value == SaveMode.Append)
				{
					m_appendFlag = true;
					m_overWriteFlag = false;
				}
				else if (value == SaveMode.OverWrite)
				{
					m_appendFlag = false;
					m_overWriteFlag = true;
				}
			}
		}

		[XmlIgnore]
		public bool AppendFlag
		{
			get
			{
				return m_appendFlag;
			}
			set
			{
				m_appendFlag = value;
				m_saveMode = (value ? SaveMode.Append : m_saveMode);
			}
		}

		[XmlIgnore]
		public bool OverWriteFlag
		{
			get
			{
				return m_overWriteFlag;
			}
			set
			{
				m_overWriteFlag = value;
				m_saveMode = (value ? SaveMode.OverWrite : m_saveMode);
			}
		}

		public bool Header
		{
			get
			{
				return m_header;
			}
			set
			{
				m_header = value;
			}
		}

		public string HeaderFileName
		{
			get
			{
				return m_headerName;
			}
			set
			{
				m_headerName = value;
			}
		}

		[XmlIgnore]
		public string HeaderFileFullName
		{
			get
			{
				return m_headerFullName;
			}
			set
			{
				m_headerFullName = value;
			}
		}

		public bool DateSuffixAtLogStartFlag
		{
			get
			{
				return m_dateSuffixAtLogStartFlag;
			}
			set
			{
				m_dateSuffixAtLogStartFlag = value;
			}
		}

		public bool TimestampResetFlag
		{
			get
			{
				return m_timestampResetFlag;
			}
			set
			{
				m_timestampResetFlag = value;
			}
		}

		[XmlIgnore]
		public bool DataRedTimeStampSeconds
		{
			get
			{
				return m_dataRedTimeStampSeconds;
			}
			set
			{
				m_dataRedTimeStampSeconds = value;
			}
		}

		public cTALSATORLogFileCondition()
		{
		}

		public cTALSATORLogFileCondition(cTALSATORLogFileCondition condition)
		{
			FileName = condition.FileName;
			FileFullName = condition.FileFullName;
			// FileFormat and SaveMode are set before the flags, and then each true flag reselects
			// its value. If the source's flags are out of step, the last true flag decides, in the
			// order Csv, Mdf, Mat, Dat or Append, OverWrite.
			FileFormat = condition.FileFormat;
			DateSuffix = condition.DateSuffix;
			Division = condition.Division;
			DivisionLineCount = condition.DivisionLineCount;
			SaveMode = condition.SaveMode;
			CsvFlag = condition.CsvFlag;
			MdfFlag = condition.MdfFlag;
			MatFlag = condition.MatFlag;
			DatFlag = condition.DatFlag;
			AppendFlag = condition.AppendFlag;
			OverWriteFlag = condition.OverWriteFlag;
			Header = condition.Header;
			HeaderFileName = condition.HeaderFileName;
			HeaderFileFullName = condition.HeaderFileFullName;
			DateSuffixAtLogStartFlag = condition.DateSuffixAtLogStartFlag;
			TimestampResetFlag = condition.TimestampResetFlag;
			DataRedTimeStampSeconds = condition.DataRedTimeStampSeconds;
		}

		public static explicit operator LogFileCondition(cTALSATORLogFileCondition in_condition)
		{
			LogFileCondition logFileCondition = new LogFileCondition();
			// The logger gets the full path, not the saved name.
			logFileCondition.FileName = in_condition.FileFullName;
			logFileCondition.DateSuffix = in_condition.DateSuffix;
			logFileCondition.DateSuffixAtLogStart = in_condition.DateSuffixAtLogStartFlag;
			// With Division on this gives DivisionLineCount, for example 100000 with the default;
			// with Division off it gives 0.
			logFileCondition.DivisionLineCount = (uint)(in_condition.Division ? 1 : 0) * in_condition.DivisionLineCount;
			SaveMode saveMode = in_condition.SaveMode;
			switch (saveMode)
			{
			case SaveMode.Append:
				logFileCondition.SaveMode = NordaTec.TcNgi.Components.DataLog.SaveMode.Append;
				break;
			case SaveMode.OverWrite:
				logFileCondition.SaveMode = NordaTec.TcNgi.Components.DataLog.SaveMode.OverWrite;
				// Overwriting never splits, so the count is cleared whatever Division says.
				logFileCondition.DivisionLineCount = 0u;
				break;
			}
			string[] array = null;
			// A header is read only when it is enabled, the format isn't Mat and the header file
			// exists; in every other case, or when the file yields no lines, the header is empty.
			if (in_condition.Header && in_condition.FileFormat != FileFormat.Mat && File.Exists(in_condition.HeaderFileFullName))
			{
				array = FileUtility.ReadUserVariables(in_condition.HeaderFileFullName);
			}
			if (array != null && array.Length != 0)
			{
				// Lines are joined with newlines and end with one more, so lines a and b give a,
				// newline, b, newline.
				logFileCondition.Header = string.Join(Environment.NewLine, array) + Environment.NewLine;
			}
			else
			{
				logFileCondition.Header = string.Empty;
			}
			switch (in_condition.FileFormat)
			{
			case FileFormat.Csv:
				logFileCondition.FileFormat = NordaTec.TcNgi.Components.DataLog.FileFormat.Csv;
				break;
			case FileFormat.Mdf:
				logFileCondition.FileFormat = NordaTec.TcNgi.Components.DataLog.FileFormat.Mdf;
				// MDF and MAT files are always overwritten and never split, regardless of the
				// saved SaveMode and Division.
				logFileCondition.SaveMode = NordaTec.TcNgi.Components.DataLog.SaveMode.OverWrite;
				logFileCondition.DivisionLineCount = 0u;
				break;
			case FileFormat.Mat:
				logFileCondition.FileFormat = NordaTec.TcNgi.Components.DataLog.FileFormat.Mat;
				logFileCondition.SaveMode = NordaTec.TcNgi.Components.DataLog.SaveMode.OverWrite;
				logFileCondition.DivisionLineCount = 0u;
				break;
			case FileFormat.Dat:
				// DAT picks between two header layouts by DataRedTimeStampSeconds; save mode and
				// splitting stay as set above.
				if (in_condition.DataRedTimeStampSeconds)
				{
					logFileCondition.FileFormat = NordaTec.TcNgi.Components.DataLog.FileFormat.HeaderINDC_NodeStamp;
				}
				else
				{
					logFileCondition.FileFormat = NordaTec.TcNgi.Components.DataLog.FileFormat.HeaderDLC_PCStampGPSTime;
				}
				break;
			}
			return logFileCondition;
		}
	}
}

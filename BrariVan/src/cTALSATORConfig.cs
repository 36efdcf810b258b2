/*
 * Holds one logging configuration: its saved setting and data log name, plus runtime state that
 * XmlIgnore keeps out of the saved file, such as status, counters, log id and live monitor values.
 * Setting Register drives Status, and Status in turn picks the display strings for the status,
 * logging and register operations. RegisterMonitor builds the monitor list from the setting's
 * monitored items. SetMonitorData then fills that list in the same order each time new log data
 * arrives, and ReleaseMonitor empties it again.
 */
using BrariVan.Properties;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrariVan
{
	public class cTALSATORConfig
	{
		public const string k_defaultDataLogName = "DataLog";

		public const string k_extention_CSV = ".csv";

		public const string k_extention_MAT = ".mat";

		public const string k_extention_MDF = ".mdf";

		public const string k_extention_DAT = ".dat";

		private bool m_register;

		private LogStatus m_status;

		private ulong m_loggingCount;

		private ulong m_failCount;

		private ulong m_loggingCountLast;

		private ulong m_failCountLast;

		private string m_datalogName = string.Empty;

		private cTALSATORSetting m_setting = new cTALSATORSetting();

		private string m_regSettingDisp = Resources.SETTING_OP_REGISTER;

		private string m_statusDisp = Resources.STATUS_UNREGISTERED;

		private string m_loggingOpDisp = Resources.LOGGING_OP_START;

		private string m_monitoringDisp = Resources.MONITORING_OP;

		private string m_folderDisp = Resources.FOLDER_OP;

		private int m_logId = -1;

		private cTALSATORMonitorData m_monitorData = new cTALSATORMonitorData();

		[XmlIgnore]
		public string RegSettingDisp => m_regSettingDisp;

		public bool Register
		{
			get
			{
				return m_register;
			}
			set
			{
				// Register is the stored switch, and Status follows it: Waiting when registered,
				// UnRegistered when not.
				m_register = value;
				if (value)
				{
					Status = LogStatus.Waiting;
				}
				else
				{
					Status = LogStatus.UnRegistered;
				}
			}
		}

		[XmlIgnore]
		public string StatusDisp => m_statusDisp;

		[XmlIgnore]
		public LogStatus Status
		{
			get
			{
				return m_status;
			}
			set
			{
				m_status = value;
				// Each status sets three display strings together; any value outside the four
				// named ones shows as an error.
				switch (value)
				{
				case LogStatus.UnRegistered:
					m_statusDisp = Resources.STATUS_UNREGISTERED;
					m_loggingOpDisp = Resources.LOGGING_OP_START;
					m_regSettingDisp = Resources.SETTING_OP_REGISTER;
					break;
				case LogStatus.Waiting:
					m_statusDisp = Resources.STATUS_WAITING;
					m_loggingOpDisp = Resources.LOGGING_OP_START;
					m_regSettingDisp = Resources.SETTING_OP_RELEASE;
					break;
				case LogStatus.Logging:
					m_statusDisp = Resources.STATUS_LOGGING;
					m_loggingOpDisp = Resources.LOGGING_OP_STOP;
					m_regSettingDisp = Resources.SETTING_OP_RELEASE;
					break;
				case LogStatus.Error:
				default:
					m_statusDisp = Resources.STATUS_ERROR;
					m_loggingOpDisp = Resources.LOGGING_OP_START;
					m_regSettingDisp = Resources.SETTING_OP_RELEASE;
					break;
				}
			}
		}

		public string DataLogName
		{
			get
			{
				return m_datalogName;
			}
			set
			{
				m_datalogName = value;
			}
		}

		[XmlIgnore]
		public ulong LoggingCount
		{
			get
			{
				return m_loggingCount;
			}
			set
			{
				m_loggingCount = value;
			}
		}

		[XmlIgnore]
		public ulong FailCount
		{
			get
			{
				return m_failCount;
			}
			set
			{
				m_failCount = value;
			}
		}

		[XmlIgnore]
		public ulong LastLoggingCount
		{
			get
			{
				return m_loggingCountLast;
			}
			set
			{
				m_loggingCountLast = value;
			}
		}

		[XmlIgnore]
		public ulong LastFailCount
		{
			get
			{
				return m_failCountLast;
			}
			set
			{
				m_failCountLast = value;
			}
		}

		[XmlIgnore]
		public string LoggingOpDisp => m_loggingOpDisp;

		[XmlIgnore]
		public string MonitoringOpDisp => m_monitoringDisp;

		[XmlIgnore]
		public string FolderOpDisp => m_folderDisp;

		public cTALSATORSetting Setting
		{
			get
			{
				return m_setting;
			}
			set
			{
				m_setting = value;
			}
		}

		[XmlIgnore]
		public int LogId
		{
			get
			{
				return m_logId;
			}
			set
			{
				m_logId = value;
			}
		}

		[XmlIgnore]
		public cTALSATORMonitorData MonitorData
		{
			get
			{
				return m_monitorData;
			}
			set
			{
				m_monitorData = value;
			}
		}

		public cTALSATORConfig()
		{
		}

		public cTALSATORConfig(cTALSATORConfig config)
		{
			// Copies the name, the monitor data and a new Setting built from the source's; status,
			// counters and log id keep this instance's initial values.
			DataLogName = config.DataLogName;
			MonitorData = config.MonitorData;
			Setting = new cTALSATORSetting(config.Setting);
		}

		public void RegisterMonitor()
		{
			// Appends one monitor entry per monitored scalar item and one per element of a
			// monitored array, named like name[0], name[1]; it doesn't clear the list first, so
			// calling it twice without ReleaseMonitor adds the entries again.
			for (int i = 0; i < Setting.ItemList.Count; i++)
			{
				if (!Setting.ItemList[i].Monitoring)
				{
					continue;
				}
				if (Setting.ItemList[i].ArrayType)
				{
					for (int j = 0; j < Setting.ItemList[i].ArraySize; j++)
					{
						cTALSATORMonitorDataItem cTALSATORMonitorDataItem2 = new cTALSATORMonitorDataItem();
						cTALSATORMonitorDataItem2.LogName = Setting.ItemList[i].LogName;
						cTALSATORMonitorDataItem2.LogName = cTALSATORMonitorDataItem2.LogName + "[" + j + "]";
						m_monitorData.MonitorDataList.Add(cTALSATORMonitorDataItem2);
					}
					continue;
				}
				cTALSATORMonitorDataItem cTALSATORMonitorDataItem3 = new cTALSATORMonitorDataItem();
				cTALSATORMonitorDataItem3.LogName = Setting.ItemList[i].LogName;
				m_monitorData.MonitorDataList.Add(cTALSATORMonitorDataItem3);
			}
		}

		public void ReleaseMonitor()
		{
			m_monitorData.LoggingTime = 0.0;
			m_monitorData.MonitorDataList.Clear();
		}

		public void SetMonitorData(double loggingTime, List<double> logData)
		{
			// Walks the items with three cursors: num over ItemList, num2 over logData, which
			// holds entries only for logged items, and num3 over the monitor list. Example: with A
			// a logged, monitored scalar, B a logged but unmonitored array of 3 and C a monitored
			// array of 2, logData 0 goes to A, 1 to 3 are skipped, and 4 and 5 go to monitor
			// entries 1 and 2.
			m_monitorData.LoggingTime = loggingTime;
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			while (num < m_setting.ItemList.Count)
			{
				// Unlogged items have no entries in logData, so only num moves.
				if (!m_setting.ItemList[num].Logging)
				{
					num++;
					continue;
				}
				if (!m_setting.ItemList[num].Monitoring)
				{
					// An unmonitored item skips all of its logData entries: ArraySize for an array
					// item, one otherwise.
					num2 += m_setting.ItemList[num].ArrayType ? m_setting.ItemList[num].ArraySize : 1;
					num++;
					continue;
				}
				if (m_setting.ItemList[num].ArrayType)
				{
					for (int i = 0; i < Setting.ItemList[num].ArraySize; i++)
					{
						// Relies on the monitor list having been built by RegisterMonitor from the
						// same item list, so entries line up in order.
						m_monitorData.MonitorDataList[num3++].Value = logData[num2++];
					}
				}
				else
				{
					m_monitorData.MonitorDataList[num3++].Value = logData[num2++];
				}
				num++;
			}
		}
	}
}

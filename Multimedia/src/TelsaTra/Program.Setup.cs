/*
 * Runs once at start-up to configure the driver from its config.drv section and prepare its
 * channels. The driver name and config path must be known before any DrvRead, and the log must be
 * open before the first LogMessage. If the mailslot fails to open, the error is only logged and
 * start-up continues. Simulation skips only the serial-device objects, and the status is still set
 * to DriverStarted at the end.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Meriam;
using Meriam.VFI;
using Model;

namespace TelsaTra
{
	partial class Program
	{
		/// <summary>
		/// Reads the driver configuration (command line: [config.drv [driver name]], else $SUPPORTDIR\config.drv
		/// and "TelsaTra"), opens the log and the mailslot, collects the RDB channels of this device (Hardware
		/// Configuration = DEVICE_ID) into Inputs and Outputs, and, unless simulating, creates the Meriam objects.
		/// </summary>
		private void Setup()
		{
			string[] args = Environment.GetCommandLineArgs();
			ConfigDrvPath = new StringBuilder(512);
			// args[0] is the executable path, so args[1] is the first real argument.
			if (args.Length > 1)
				ConfigDrvPath.Append(args[1]);
			else
				ImportedAPI.INIRead(null, null, "$SUPPORTDIR\\config.drv", ConfigDrvPath, ConfigDrvPath.Capacity, null);
			// The second argument picks which config.drv section is read, as well as the log and
			// channel-name defaults.
			m_driverName = args.Length > 2 ? args[2] : "TelsaTra";
			string drv = ConfigDrvPath.ToString();

			StringBuilder logDir = new StringBuilder(512);
			ImportedAPI.INIRead(null, null, "$SUPPORTDIR\\logs", logDir, logDir.Capacity, null);
			m_log.Open(Path.Combine(logDir.ToString(), m_driverName + ".log"));
			checkBoxLogLevel_Set();
			LogMessage(0, "Driver starting: " + Application.ExecutablePath + " " + drv + " " + m_driverName);

			ImportedAPI.RDB.RDBConnectEx(".");
			// This buffer is reused; each value is copied out with ToString before the next read
			// overwrites it.
			StringBuilder value = new StringBuilder(512);
			m_deviceId = ImportedAPI.DrvReadLong(m_driverName, "DEVICE_ID", 0, drv);
			ImportedAPI.DrvRead(m_driverName, "MAILSLOT_NAME", @"\\.\mailslot\" + m_driverName, value, value.Capacity, drv);
			m_mailslotName = value.ToString();
			ImportedAPI.DrvRead(m_driverName, "SERIAL_PORT", "COM1", value, value.Capacity, drv);
			SerialPort = value.ToString();
			ImportedAPI.DrvRead(m_driverName, "XML_CONFIG_FILE", "", value, value.Capacity, drv);
			m_XmlConfigFile = value.ToString();
			// The current field values act as defaults, so they stay in place when the key is
			// missing.
			bSimulation = ImportedAPI.DrvReadBool(m_driverName, "SIMULATION", bSimulation, drv);
			IntervalMs = ImportedAPI.DrvReadLong(m_driverName, "POLLING_INTERVAL_MS", IntervalMs, drv);
			ImportedAPI.DrvRead(m_driverName, "SYSTEM_SHUTDOWN", "SystemShutdown", value, value.Capacity, drv);
			ShutdownSystem = new Channel(value.ToString());
			ImportedAPI.DrvRead(m_driverName, "STATUS", m_driverName + "Status", value, value.Capacity, drv);
			StatusChannel = new Channel(value.ToString());
			ImportedAPI.DrvRead(m_driverName, "WATCHDOG", m_driverName + "Watchdog", value, value.Capacity, drv);
			WatchdogChannel = new Channel(value.ToString());
			LogMessage(Log.LogLevel.Information1, string.Format("Device Id: {0}  Mailslot: {1}  Serial port: {2}  Simulation: {3}",
				m_deviceId, m_mailslotName, SerialPort, bSimulation));

			// A non-zero return means failure.
			if (ImportedAPI.OpenMailslot(m_mailslotName, ref hMailslot) != 0)
				LogMessage(Log.LogLevel.Error, "Unable to open mailslot: " + m_mailslotName);

			// the channels of this device: the output types are read by the driver, the others written
			int count = RDBGetNumChannels();
			for (int i = 0; i < count; i++)
			{
				double hw;
				// The field is compared numerically, so with DEVICE_ID 3 both "3" and "3.0" match;
				// empty or non-numeric fields are skipped.
				if (!double.TryParse(Channel.RDBGetChanFieldStr(i, "Hardware Configuration"), out hw) || hw != m_deviceId)
					continue;
				Channel ch = new Channel(Channel.RDBGetChanFieldStr(i, "Channel Name"));
				// int.Parse throws if Channel Type is not an integer, and that exception ends
				// Setup.
				string type = ImportedAPI.RDB.GetChanType(int.Parse(Channel.RDBGetChanFieldStr(i, "Channel Type")));
				// Any channel type containing "Output" in any case goes to Outputs.
				if (type.IndexOf("Output", StringComparison.OrdinalIgnoreCase) >= 0)
					Outputs.Add(ch);
				else
					Inputs.Add(ch);
				LogMessage(Log.LogLevel.Information1, ch.Name + " (" + type + ") '" + ch.DeviceOptions + "'");
			}

			// RelHumidity may be an output or an input, so Outputs is searched first; the other
			// items are searched only in Inputs.
			RelHumidity = FindChannelByItem("RelHumidity", ref Outputs) ?? FindChannelByItem("RelHumidity", ref Inputs);
			FlowMass = FindChannelByItem("FlowMass", ref Inputs);
			Temp = FindChannelByItem("Temp", ref Inputs);
			FlowVolume = FindChannelByItem("FlowVolume", ref Inputs);

			// In simulation these objects are not created here.
			if (!bSimulation)
			{
				comm = new Communicator(SerialPort);
				devMDT = new CDevice(comm);
				oCalc = new FlowCalculator(devMDT);
				// An empty XML_CONFIG_FILE skips loading.
				if (m_XmlConfigFile.Length > 0)
					LoadConfigFile(m_XmlConfigFile);
			}

			SetDriverStatus(DriverStatus.DriverStarted);
		}
	}
}

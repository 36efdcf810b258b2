using Console.Shared;
using SolutionData.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace SolutionData
{
	[Serializable]
	public class ControlGroup : FieldSolutionFile
	{
		#region Constants
		public const int MAX_NAME_LENGTH = 32;
		public const char FieldSeparator = '\n';
		/// <summary>
		/// Number of lines a loaded file is padded to and a default list is created with; the
		/// properties below use indexes 0 to 34.
		/// </summary>
		public const int FieldsCount = 35;
		/// <summary>
		/// Sentinel in the feed-forward line meaning no feed-forward channel; Load's defaults use
		/// it and Validate skips the channel check when it is present.
		/// </summary>
		public const string DoNotUseString = "DONOTUSE";

		// Listed signs (direct acting or reverse acting) for this constant "PIDTYPE" mean only reverse comparison in channel processing.
		// However, all of these constants can have feed forward value.

		// PIDTYPE_AUTO means we should use PID default settings. 
		public const string PIDTYPE_AUTO = "1";

		// PIDTYPE_DIRECTPERCENT means meaning that PIDs are tuned for process actuators, outputting percentages.
		public const string PIDTYPE_DIRECTPERCENT = "2";

		// PIDTYPE_DIRECTEU is same as above (DIRECTPERCENT) except PID channels are 
		// scaled into the engineering units of the feedback channel. The scaling shall be 0 to 100%, Narrow.
		public const string PIDTYPE_DIRECTEU = "3";

		//PIDTYPE_ADAPTSTANDARD means that we use standard proportional units for the PIDs (i0% to 100% input ,-100% to 100% output) 
		// PID are tuned for SERVOACTUATORS - i.e. to output a position rather than a creep rate.
		public const string PIDTYPE_ADAPTSTANDARD = "4";

		//PIDTYPE_ADAPTBIDIRECTIONAL means that we use standard proportional units for the PIDs (i0% to 100% (negative feedback for valves) input ,-100% to 100% output) 
		public const string PIDTYPE_ADAPTBIDIRECTIONAL = "5";

		//PIDTYPE_WINDUP_CLAMPING no longer use. Use PIDFoldback now
		public const string PIDTYPE_WINDUP_CLAMPING = "6";

		#endregion

		#region Constructors
		public ControlGroup() : base() { }
		public ControlGroup(SerializationInfo info, StreamingContext context) : base(info, context) { }
		#endregion

		#region File Properties
		/// <summary>
		/// Setting the path re-derives _ParentDir through SolutionFile.SplitPath, SubDir from the
		/// extension without its dot, and Name from the file name, so a path ending in 'Pump.HS1'
		/// gives SubDir 'HS1' and Name 'Pump'.
		/// </summary>
		public override string RelativeFilePath
		{
			get => _RelativeFilePath;
			set
			{
				_RelativeFilePath = value;
				SolutionFile.SplitPath(_RelativeFilePath, out _ParentDir, out _);
				_SubDir = Path.GetExtension(_RelativeFilePath).Substring(1);
				_Name = Path.GetFileNameWithoutExtension(_RelativeFilePath);
			}
		}
		/// <summary>
		/// Changing SubDir rebuilds the path from parent directory, name and new extension and
		/// routes it through RelativeFilePath, which re-derives all three; unlike Name, it neither
		/// marks the file dirty nor raises a notification.
		/// </summary>
		public override string SubDir
		{
			get => _SubDir;
			set
			{
				_SubDir = value;
				RelativeFilePath = Path.Combine(_ParentDir, _Name) + "." + _SubDir;
			}
		}
		/// <summary>
		/// Renaming keeps the current extension, so only the file name part of the path changes;
		/// the file is flagged dirty and listeners are notified.
		/// </summary>
		public override string Name
		{
			get => _Name;
			set
			{
				_Name = value;
				string Ext = Path.GetExtension(_RelativeFilePath);
				_RelativeFilePath = Path.Combine(_ParentDir, _Name + Ext);
				IsDirty = true;
				NotifyPropertyChanged();
			}
		}
		#endregion

		#region Find
		/// <summary>
		/// Only searches and never replaces; the file is loaded first. For each search text at most
		/// one result is added, pointing at the first line where FindChanInLine reports a match, so
		/// a loop appears at most once per search text.
		/// </summary>
		public override void Find(FindParams Params, List<FindItem> Found)
		{
			if (Params.IsReplacing) return;
			Load();
			foreach (var s in Params.SearchText)
			{
				foreach (var f in _Fields)
				{
					List<int> Cols = Console.Shared.FindHelper.FindChanInLine(f, s, Params.FindType);
					if (Cols != null && Cols.Count > 0)
					{
						Found.Add(new FindItem()
						{
							Item = this,
							Description = string.Format(Resources.CONTROLGROUP_FIND, Name),
							Text = f,
						});
						break;
					}
				}
			}
		}
		#endregion

		#region Load
		/// <summary>
		/// An already loaded file returns at once. Any read failure leaves _Fields null and falls
		/// through to defaults, so this Load never returns false; a short file is padded with empty
		/// lines up to FieldsCount, while a longer file keeps its extra lines.
		/// </summary>
		public override bool Load(string LoadFilePath = null)
		{
			if (IsLoaded) return true;
			if (LoadFilePath == null) LoadFilePath = FilePath;
			_Fields = null;
			try
			{
				_Fields = File.ReadAllLines(LoadFilePath).ToList();
				for(int i = _Fields.Count; i < FieldsCount; i ++) _Fields.Add("");
			}
			catch (Exception) { }
			// Defaults for a new or unreadable loop. The setpoint is taken from another loop with
			// the same PID name if that loop has one; failing that, HS1 or HS2 get
			// '<name>_SETPOINT'. Frequency defaults to 100 for PID names starting with 'H' and to
			// 10 otherwise, so HS1 gets 100.
			if (_Fields == null)
			{
				_Fields = new List<string>(new string[FieldsCount]);
				List<string> FA = _Fields;
				FA[0] = "0"; //Type
				FA[1] = "????"; //Feedback
				FA[2] = "????"; //Output
				FA[3] = "10.0"; //DGainLim
				FA[4] = "0"; //ManOutput
				FA[5] = "500.010010"; //PGain
				FA[6] = "0.1"; //IGain
				FA[7] = "0.0001499"; //DGain
				FA[8] = "0"; //Hold
				FA[9] = "1"; //ReverseActing
				FA[10] = "1"; //PIDType
				FA[11] = GetExistingSetpointChan("????"); //LoopSetpoint
				if (FA[11] == "????" && (PIDName.Equals("HS1", StringComparison.CurrentCultureIgnoreCase) || PIDName.Equals("HS2", StringComparison.CurrentCultureIgnoreCase))) FA[11] = PIDName + "_SETPOINT";
				FA[12] = DoNotUseString; //FeedFoward
				FA[13] = "0"; //RampRate
				FA[14] = "0"; //RampTOL
				FA[15] = "100"; //SPMax
				FA[16] = "0"; //SPMin
				FA[17] = PIDName.Length > 0 && PIDName[0] == 'H' ? "100" : "10"; //FrequencyHz
				for (int i = 18; i < FieldsCount; i ++) FA[i] = "";
			}
			// Both freshly read and defaulted data count as unchanged, so defaults alone do not
			// flag the loop as dirty.
			IsDirty = false;
			return true;
		}
		#endregion

		#region Save
		/// <summary>
		/// Returns an empty string when every check passes. Otherwise each problem is one line
		/// ending in a newline, in this order: setpoint, feedback, output and feed-forward
		/// channels, then frequency, tuning and setpoint limits.
		/// </summary>
		public string Validate()
		{
			string message = "";
			if (!Console.Shared.PropertyManager.ChannelExists(LoopSetpoint))
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_SETPOINT_CHANNEL + "\n", LoopSetpoint);
			if (!Console.Shared.PropertyManager.ChannelExists(Feedback))
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_FEEDBACK_CHANNEL + "\n", Feedback);
			if (!Console.Shared.PropertyManager.ChannelExists(Output))
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_OUTPUT_CHANNEL + "\n", Output);
			if (!FeedForward.Equals(DoNotUseString) && !Console.Shared.PropertyManager.ChannelExists(FeedForward))
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_FEEDFORWARD_CHANNEL + "\n", FeedForward);
			message += CheckFrequency(this);
			message += CheckTuningCoefficients(this);
			message += CheckSetpoint(this);
			return message;
		}

		/// <summary>
		/// Validation runs before anything is written, and any message is shown in a box while the
		/// file stays untouched. Write errors are swallowed and reported only as false.
		/// </summary>
		public override bool Save(string NewFilePath = null)
		{
			if (NewFilePath == null) NewFilePath = FilePath;
			string Message = Validate();
			if (!string.IsNullOrEmpty(Message))
			{
				Solution.MsgBox(Message, MessageBoxButtons.OK, MessageBoxIcon.None);
				// A failed check shows the messages and returns false without writing.
				return false;
			}
			try
			{
				//If we've got an SP channel, change SPMaxValue & SPMinValue to 0 because it's not used and could make PIDSET fail on compile.
				if (_Fields[22].Length > 0) _Fields[15] = "0"; //SPMax
				if (_Fields[21].Length > 0) _Fields[16] = "0"; //SPMin
				// Writes the whole field list, including any lines beyond FieldsCount that Load
				// kept.
				SolutionFile.WriteAllLines(NewFilePath, _Fields.ToArray());
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each limit may be a number or a channel whose type resolves to 'Virtual Output';
		/// anything else is an error. Order is compared only when both limits parse as numbers: min
		/// '100' with max '100' fails, while min '0' with a channel as max is never compared.
		/// </summary>
		private string CheckSetpoint(ControlGroup row)
		{
			string message = "";
			//We accept channels or numbers for setpoint.
			bool isMinSetpointChannelType = Console.Shared.RDB.GetChanType(Console.Shared.RDB.GetChannelType(row.SPMin)) == "Virtual Output";
			float minSetpointValue = 0;
			bool setpointParsedMin = float.TryParse(row.SPMin, out minSetpointValue);

			if (!isMinSetpointChannelType && !setpointParsedMin)
			{
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_MIN_SETPOINT + "\n", row.SPMin);
			}

			bool isMaxSetpointChannelType = Console.Shared.RDB.GetChanType(Console.Shared.RDB.GetChannelType(row.SPMax)) == "Virtual Output";
			float maxSetpointValue = 0;
			bool setpointParsedMax = float.TryParse(row.SPMax, out maxSetpointValue);

			if (!isMaxSetpointChannelType && !setpointParsedMax)
			{
				message += string.Format(SolutionData.Properties.Resources.ERROR_INVALID_MAX_SETPOINT + "\n", row.SPMax);
			}

			if (setpointParsedMin && setpointParsedMax && minSetpointValue >= maxSetpointValue)
			{
				message += SolutionData.Properties.Resources.ERROR_INVALID_MAX_SETPOINT2 + "\n";
			}

			return message;
		}

		private string CheckTuningCoefficients(ControlGroup row)
		{
			string[] tuningChannelValues = new string[] { row.P, row.I, row.D };
			string[] tuningChannelNames = new string[] { row.PChannel, row.IChannel, row.DChannel };
			string message = "";
			double maxValue = 100;
			for (int i = 0; i < 3; i ++)
            {
				float value = 0;

				// Only D, the third entry, gets the wider 50000 limit.
				if (i == 2) maxValue = 50000;
				
				if (string.IsNullOrEmpty(tuningChannelNames[i]))
				{
					float.TryParse(tuningChannelValues[i], out value);
					if (((value < 0 || value > maxValue) && row.PIDType == ControlGroup.PIDTYPE_DIRECTPERCENT))
						message += string.Format(SolutionData.Properties.Resources.INVALID_VALUE_TUNING + "\n", value, (int)maxValue);
				}
				else if (!Console.Shared.PropertyManager.ChannelExists(tuningChannelNames[i]))
				{
					message += string.Format(SolutionData.Properties.Resources.INVALID_CHANNEL_NAME_TUNING + "\n", tuningChannelNames[i]);
				}
			}
			return message;
		}

		/// <summary>
		/// Static so that callers without a ControlGroup can check a rate; DataLog only chooses
		/// which invalid-frequency message is produced. Text that does not parse as a number yields
		/// no message at all.
		/// </summary>
		public static string CheckFrequency(string FrequencyHz, string FilePath, bool DataLog = false)
		{
			string message = "";
			bool isKHzEnabled = Console.Shared.INI.IsEnable1KHz();

			float frequencyValue = 0;
			if (float.TryParse(FrequencyHz, out frequencyValue))
            {
				if (frequencyValue <= 0)
				{
					message += SolutionData.Properties.Resources.ERROR_FREQUENCY_1 + "\n";
				}
				else if (isKHzEnabled)
				{
					if (frequencyValue > 1000)
					{
						message += SolutionData.Properties.Resources.ERROR_FREQUENCY_OVER_1_KHZ + "\n";
					}
					else if (Math.Abs(frequencyValue - 1000) < .01f && Console.Shared.TORSANORUtil.GetNumberOfPIDs(1000, FilePath) > 8)
					{
						message += string.Format(SolutionData.Properties.Resources.ERROR_MAX_NUMBER_KHZ_PIDS + "\n", 8);
					}
				}
				else
				{
					// Without 1 kHz, the limit is the SystemScanRateHz setting, defaulting to 100,
					// and the rate has to split it into a whole number of ticks.
					float maxfreq = 100;
					Console.Shared.INI.INIReadFloat("", "SystemScanRateHz", maxfreq, ref maxfreq);
					if (frequencyValue > maxfreq)
					{
						message += SolutionData.Properties.Resources.ERROR_FREQUENCY_GREATER_SCAN_RATE + "\n";
					}
					else
					{
						// ticksPer is scan rate over frequency rounded to the nearest integer, and
						// the rate passes when scan rate over ticksPer, minus the rate and
						// truncated, is within 0.5. At scan 100, 25 Hz gives 4 ticks and exactly
						// 25, so it passes; 30 Hz gives 3 ticks and 33.3, difference truncated to
						// 3, so it fails; 33 Hz gives 3 ticks and a difference truncated to 0, so
						// it passes.
						int ticksPer = (int)(maxfreq / frequencyValue + 0.5);
						if (Math.Abs((int)(maxfreq / ticksPer - frequencyValue)) > 0.5)
						{
							if (DataLog)
								message += string.Format(SolutionData.Properties.Resources.DATALOG_INVALID_FREQUENCY + "\n", maxfreq, frequencyValue);
							else
								message += string.Format(SolutionData.Properties.Resources.ERROR_FREQUENCY_INVALID_FREQUENCY + "\n", 1000f / maxfreq, frequencyValue);
						}
					}
				}

			}
			return message;
		}

		private string CheckFrequency(ControlGroup row)
		{
			return CheckFrequency(row.FrequencyHz, row.FilePath, false);
		}

		/// <summary>
		/// Returns the LoopSetpoint of the first other loop in Solution.ControlGroups whose PIDName
		/// matches under a case-sensitive comparison and whose setpoint is non-empty; otherwise
		/// returns the given default.
		/// </summary>
		private string GetExistingSetpointChan(string lpszDefault)
		{
			string s = lpszDefault;

			string name = this.PIDName;
			if (!string.IsNullOrEmpty(name))
			{
				foreach (ControlGroup row in Solution.ControlGroups.List)
				{
					if (this != row && string.Compare(name, row.PIDName) == 0)
					{
						if (!string.IsNullOrEmpty(row.LoopSetpoint))
						{
							s = row.LoopSetpoint;
							break;
						}
					}
				}
			}
			return s;
		}

		#endregion

		#region Fields
		/// <summary>
		/// The PID name is the file extension held in SubDir, such as 'HS1' for a file ending in
		/// '.HS1'.
		/// </summary>
		public string PIDName { get => SubDir; }

		/// <summary>
		/// Type through PIDMaxOutput each map to one field index, 0 to 34 in declaration order, and
		/// every setter raises a change notification after storing.
		/// </summary>
		public string Type
		{
			get => GetField(0);
			set { SetField(0, value); NotifyPropertyChanged(); }
		}

		public string Feedback
		{
			get => GetField(1);
			set { SetField(1, value); NotifyPropertyChanged(); }
		}

		public string Output
		{
			get => GetField(2);
			set { SetField(2, value); NotifyPropertyChanged(); }
		}

		public string DGainLim
		{
			get => GetField(3);
			set { SetField(3, value); NotifyPropertyChanged(); }
		}

		public string ManOutput
		{
			get => GetField(4);
			set { SetField(4, value); NotifyPropertyChanged(); }
		}

		public string PValue
		{
			get => GetField(5);
			set { SetField(5, value); NotifyPropertyChanged(); }
		}

		public string IValue
		{
			get => GetField(6);
			set { SetField(6, value); NotifyPropertyChanged(); }
		}

		public string DValue
		{
			get => GetField(7);
			set { SetField(7, value); NotifyPropertyChanged(); }
		}

		public string Hold
		{
			get => GetField(8);
			set { SetField(8, value); NotifyPropertyChanged(); }
		}

		/// <summary>
		/// Field 9 holds '0' or '1': '0' reads as true, and true is stored as '0'.
		/// </summary>
		public bool ReverseActing
		{
			get => GetField(9) == "0";
			set { SetField(9, value ? "0" : "1"); NotifyPropertyChanged(); }
		}

		public bool ConvertTuningParameters
		{
			get => PIDType != ControlGroup.PIDTYPE_ADAPTSTANDARD && PIDType != ControlGroup.PIDTYPE_ADAPTBIDIRECTIONAL && PIDType != ControlGroup.PIDTYPE_WINDUP_CLAMPING;
		}

		public string PIDType
		{
			get => GetField(10);
			set { SetField(10, value); NotifyPropertyChanged(); }
		}

		public string LoopSetpoint
		{
			get => GetField(11);
			set { SetField(11, value); NotifyPropertyChanged(); }
		}

		public string FeedForward
		{
			get => GetField(12);
			set { SetField(12, value); NotifyPropertyChanged(); }
		}

		public string RampRate
		{
			get => GetField(13);
			set { SetField(13, value); NotifyPropertyChanged(); }
		}

		public string RampTOL
		{
			get => GetField(14);
			set { SetField(14, value); NotifyPropertyChanged(); }
		}

		public string SPMaxValue
		{
			get => GetField(15);
			set { SetField(15, value); NotifyPropertyChanged(); }
		}

		public string SPMinValue
		{
			get => GetField(16);
			set { SetField(16, value); NotifyPropertyChanged(); }
		}

		public string FrequencyHz
		{
			get => GetField(17);
			set { SetField(17, value); NotifyPropertyChanged(); }
		}

		public string PChannel
		{
			get => GetField(18);
			set { SetField(18, value); NotifyPropertyChanged(); }
		}

		public string IChannel
		{
			get => GetField(19);
			set { SetField(19, value); NotifyPropertyChanged(); }
		}

		public string DChannel
		{
			get => GetField(20);
			set { SetField(20, value); NotifyPropertyChanged(); }
		}

		public string SPMinChannel
		{
			get => GetField(21);
			set { SetField(21, value); NotifyPropertyChanged(); }
		}

		public string SPMaxChannel
		{
			get => GetField(22);
			set { SetField(22, value); NotifyPropertyChanged(); }
		}

		public string EnablePID
		{
			get => GetField(23);
			set { SetField(23, value); NotifyPropertyChanged(); }
		}

		public string Follow
		{
			get => GetField(24);
			set { SetField(24, value); NotifyPropertyChanged(); }
		}

		public string Foldback
		{
			get => GetField(25);
			set { SetField(25, value); NotifyPropertyChanged(); }
		}

		public string FoldbackReset
		{
			get => GetField(26);
			set { SetField(26, value); NotifyPropertyChanged(); }
		}

		public string FoldbackStatus
		{
			get => GetField(27);
			set { SetField(27, value); NotifyPropertyChanged(); }
		}
		public string PIDError
		{
			get => GetField(28);
			set { SetField(28, value); NotifyPropertyChanged(); }
		}

		public string KpTotal
		{
			get => GetField(29);
			set { SetField(29, value); NotifyPropertyChanged(); }
		}

		public string KiTotal
		{
			get => GetField(30);
			set { SetField(30, value); NotifyPropertyChanged(); }
		}

		public string KdTotal
		{
			get => GetField(31);
			set { SetField(31, value); NotifyPropertyChanged(); }
		}

		public string PIDTotal
		{
			get => GetField(32);
			set { SetField(32, value); NotifyPropertyChanged(); }
		}

		public string PIDMinOutput
		{
			get => GetField(33);
			set { SetField(33, value); NotifyPropertyChanged(); }
		}

		public string PIDMaxOutput
		{
			get => GetField(34);
			set { SetField(34, value); NotifyPropertyChanged(); }
		}

		/// <summary>
		/// Returns the channel when one is set and the numeric value otherwise. Setting a number
		/// clears the channel. Setting any other text stores it as the channel and resets the value
		/// to '0.000000', so an empty string leaves no channel and reads back as '0.000000'.
		/// </summary>
		public string SPMin
		{
			get 
			{
				string strMin = "";

				if (string.IsNullOrEmpty(this.SPMinChannel))
					strMin = SPMinValue;
				else
					strMin = SPMinChannel;

				return strMin; 
			}

			set
			{
				float val = -1;
				bool d = float.TryParse(value, out val);
				if (d)
				{
					SPMinValue = value;
					SPMinChannel = "";
				}
				else
				{
					SPMinValue = "0.000000";
					SPMinChannel = value;
				}
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Same scheme as SPMin, with '100.000000' as the reset value.
		/// </summary>
		public string SPMax
		{
			get
			{
				string strMax = "";
				if (string.IsNullOrEmpty(this.SPMaxChannel))
					strMax = SPMaxValue;
				else
					strMax = SPMaxChannel;

				return strMax;
			}

			set
			{
				float val = -1;
				bool d = float.TryParse(value, out val);
				if (d)
				{
					SPMaxValue = value;
					SPMaxChannel = "";
				}
				else
				{
					SPMaxValue = "100.000000";
					SPMaxChannel = value;
				}
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Reads the channel if one is set; otherwise it reads the stored value, passed through
		/// PIDget when ConvertTuningParameters holds and the text parses. An empty result falls
		/// back to '500.010010', the Load default. Setting a number stores its PIDset form and
		/// clears the channel, while other text becomes the channel and the value is reset to
		/// '1000.01'.
		/// </summary>
		public string P
		{
			get
			{
				string outputValue = "";

				if (string.IsNullOrEmpty(this.PChannel))
				{
					outputValue = PValue;
					if (ConvertTuningParameters)
					{
						float val = 0;
						if (float.TryParse(outputValue, out val))
							outputValue = Console.Shared.ConsoleNativeUtil.PIDget("P", outputValue);
					}
				}
				else
					outputValue = PChannel;

				if (string.IsNullOrEmpty(outputValue))
					outputValue = "500.010010";

				return outputValue;
			}

			set
			{
				float val = -1;
				bool d = float.TryParse(value, out val);
				if (d)
				{
					string outputValue = value;
					if (ConvertTuningParameters)
						outputValue = Console.Shared.ConsoleNativeUtil.PIDset("P", outputValue);
					PValue = outputValue;
					PChannel = "";
				}
				else
				{
					PValue = "1000.01";
					PChannel = value;
				}
				NotifyPropertyChanged();
			}
		}

		public string I
		{
			get
			{
				string outputValue = "";
				if (string.IsNullOrEmpty(this.IChannel))
				{
					outputValue = IValue;
					if (ConvertTuningParameters)
					{
						float val = 0;
						if (float.TryParse(outputValue, out val) && val != 0)
							outputValue = Console.Shared.ConsoleNativeUtil.PIDget("I", outputValue);
					}
				}
				else
					outputValue = IChannel;

				if (string.IsNullOrEmpty(outputValue))
					outputValue = "0.1";

				return outputValue;
			}

			set
			{
				float val = -1;
				bool d = float.TryParse(value, out val);
				if (d)
				{
					string outputValue = value;
					if (val != 0)
					{
						//iValue and iChannel are mutually exclusive, and the channel usually starts with an alpha. Only convert the number.
						if (ConvertTuningParameters)
							outputValue = Console.Shared.ConsoleNativeUtil.PIDset("I", outputValue);
					}
					IValue = outputValue;
					IChannel = "";
				}
				else
				{
					IValue = "0";
					IChannel = value;
				}
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Like P, with '0.0001499' as the empty fallback and '0.0001' as the value kept beside a
		/// channel.
		/// </summary>
		public string D
		{
			get
			{
				string outputValue = "";
				if (string.IsNullOrEmpty(this.DChannel))
				{
					outputValue = DValue;
					if (ConvertTuningParameters)
					{
						float val = 0;
						if (float.TryParse(outputValue, out val))
							outputValue = Console.Shared.ConsoleNativeUtil.PIDget("D", outputValue);
					}
				}
				else
					outputValue = DChannel;

				if (string.IsNullOrEmpty(outputValue))
					outputValue = "0.0001499";

				return outputValue;
			}

			set
			{
				float val = -1;
				bool d = float.TryParse(value, out val);
				if (d)
				{
					string outputValue = value;
					if (ConvertTuningParameters)
						outputValue = Console.Shared.ConsoleNativeUtil.PIDset("D", outputValue);
					DValue = outputValue;
					DChannel = "";
				}
				else
				{
					DValue = "0.0001";
					DChannel = value;
				}
				NotifyPropertyChanged();
			}
		}

		#endregion
	}
}

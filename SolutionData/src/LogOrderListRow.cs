/*
 * Holds one row of a log order list, parsed from a tab-separated line. Field 0 is the channel name
 * and field 1 is a string of flag letters. Each boolean property reports or toggles whether its
 * letter code appears in that string, through GetSettings and SetSettings under a per-row lock.
 * The other read-only properties ask RDB for the channel's alias, customer name and module, and
 * for whether its data-quality settings may be edited. ToString joins the fields with tabs again,
 * so a loaded line is written back in the same shape.
 */
using Console;
using Console.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
	#region [ LogOrderListRow ]

	public class LogOrderListRow : DelimitedFieldRow
	{
        public const char FieldSeparator = '\t';             // FieldSeparator

		/// <summary>
		/// Locked by GetSettings and SetSettings so that a read-modify-write of the Settings string
		/// on this row is not interleaved with another.
		/// </summary>
		readonly object _Settings = new object();

		/// <summary>
		/// When true, the DataQuality setter writes "LHG" rather than "LH".
		/// </summary>
		private bool LogSigma = false; // Show Data Quality Sample Sigma or not

		public LogOrderListRow(LogOrderList Parent, string Line, bool logSigma)
		{
			this.Parent = Parent;
			// Split keeps empty fields, so "A\t\tX" gives three fields.
			_Fields = new List<string>(Line.Split(FieldSeparator));
			this.LogSigma = logSigma;
		}

		public LogOrderList Parent { get; set; }                // Parent

		#region [ Settings ]

		public string ChannelName
		{
			get { return GetField(0); }
			set { SetField(0, value); NotifyPropertyChanged("ChannelName"); }
		}

		public bool DQReadOnly
		{
			get
			{

				Int16 TriggerStat = 0;
				Int32 TriggerHndl = 0;
				bool bReadOnly = true;

                string chName = ChannelName;

				// The row stays read-only unless the "Data Quality Active" handle is found, which
				// the call reports by returning 0.
				if (RDB.RDBGetHandle(chName, "Data Quality Active", ref TriggerStat,
					ref TriggerHndl) == 0)
				{
					float triggerActive = 0;
					float triggerType = 0;
					// Get the Data Quality Active value
					RDB.RDBRead(TriggerHndl, ref triggerActive, ref TriggerStat, 0);
					// Get the Data Quality Type value
					RDB.RDBGetHandle(chName, "Data Quality Type", ref TriggerStat,
						ref TriggerHndl);
					RDB.RDBRead(TriggerHndl, ref triggerType, ref TriggerStat, 0);

					// Writable only when Data Quality is active and its type is 2, 3 or 4
					if ((Math.Abs(triggerActive - 1) < 0.01) &&
						((Math.Abs(triggerType - 2) < 0.01) ||
						(Math.Abs(triggerType - 3) < 0.01) ||
						(Math.Abs(triggerType - 4) < 0.01))
						)
					{
						bReadOnly = false;
					}
					else
					{
						bReadOnly = true;
					}

				}

				return bReadOnly;
			}

		}

		public string Settings
		{
			get { return GetField(1); }
			set { SetField(1, value); NotifyPropertyChanged("Settings"); }
		}

		private bool GetSettings(string v)
		{
			lock (_Settings)
			{
				// This is a substring test, so "LH" also reads as true when "LHG" is stored.
				return Settings.Contains(v);
			}
		}

		private void SetSettings(string v, bool add)
		{
			lock (_Settings)
			{
				// Adding appends the code only if it is absent, and removing deletes its first
				// occurrence; for example, "SMX" with M cleared becomes "SX".
				var i = Settings.IndexOf(v, StringComparison.CurrentCulture);
				bool contained = (i >= 0);
				if (add)
				{
					if (!contained)
						Settings += v;
				}
				else
				{
					if (contained)
						Settings = Settings.Remove(i, v.Length);
				}
			}
		}

		public bool StdDev
		{
			get { return GetSettings("S"); }
			set { SetSettings("S", value); }
		}

		public bool Min
		{
			get { return GetSettings("M"); }
			set { SetSettings("M", value); }
		}

		public bool Max
		{
			get { return GetSettings("X"); }
			set { SetSettings("X", value); }
		}

		public bool Delta
		{
			get { return GetSettings("D"); }
			set { SetSettings("D", value); }
		}

		public bool CV
		{
			get { return GetSettings("C"); }
			set { SetSettings("C", value); }
		}

		public bool RMS
		{
			get { return GetSettings("R"); }
			set { SetSettings("R", value); }
		}

		public bool DataQuality
		{
			get { return GetSettings("LH"); }
			set
			{
				// Saves DQ with additional G

				string temp = "LH";

				// With LogSigma on, setting the flag appends "LHG". Clearing it removes "LHG" when
				// that is stored, and otherwise removes "LH".
				if (LogSigma && (value || GetSettings("LHG")))
				{
					temp = temp + "G";
				}

				SetSettings(temp, value);
			}
		}

		#endregion

		#region [ Alias, CustomerName, ModuleID ]

		/// <summary>
		/// Reads the "Alias" attribute into a 512-character buffer. The result is blanked when it
		/// equals the channel name or the customer name, so only a distinct alias is shown. The
		/// customer-name comparison costs two more RDB reads.
		/// </summary>
		public string Alias
		{
			get
			{
				string name = "";
				if (!string.IsNullOrEmpty(ChannelName))
				{
					var aliasName = new StringBuilder(512);
					RDB.RDBGetHandleRead(ChannelName, "Alias", aliasName);
					name = aliasName.ToString();
					if (name == ChannelName || name == CustomerName)
						name = "";
				}
				return name;
			}
		}

		/// <summary>
		/// First resolves "Channel Name", then reads "Customer Name" under that resolved name. The
		/// result is blank when it equals the resolved name.
		/// </summary>
		public string CustomerName
		{
			get
			{
				string name = "";
				if (!string.IsNullOrEmpty(ChannelName))
				{
					var chName = new StringBuilder(512);
					RDB.RDBGetHandleRead(ChannelName, "Channel Name", chName);
					string chanName = chName.ToString();

					var custName = new StringBuilder(512);
					RDB.RDBGetHandleRead(chanName, "Customer Name", custName);
					name = custName.ToString();
					if (name == chanName)
						name = "";
				}
				return name;
			}
		}

		public string ModuleID
		{
			get
			{
				string name = "";
				if (!string.IsNullOrEmpty(ChannelName))
				{
					// The buffer holds the longest RDB string plus one character. The name is used
					// only when the call returns 0.
					var modName = new StringBuilder(RDB.RDBGetMaxStrLength() + 1);
					if (RDB.RDBGetModuleName(ChannelName, modName, modName.Capacity) == 0)
					{
						name = modName.ToString();
						if (name == ChannelName)
							name = "";
					}
				}
				return name;
			}
		}

		#endregion

		#region [ Find ]

		/// <summary>
		/// Only ChannelName is searched, and matching is handed to the parent list under the
		/// LOG_ORDER_LIST label.
		/// </summary>
		public void Find(FindParams Params, List<FindItem> Found)
		{
			Parent.FindHelper(Resources.LOG_ORDER_LIST, this, Params, Found, "ChannelName", ChannelName);
		}

		#endregion

		#region [ ToString ]

		/// <summary>
		/// Tabs go only between fields, so an empty field list gives "".
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < _Fields.Count; i++)
			{
				if (i > 0)
				{
					ret.Append(FieldSeparator);
				}
				ret.Append(_Fields[i]);
			}
			return ret.ToString();
		}

		#endregion

	}
	#endregion

}

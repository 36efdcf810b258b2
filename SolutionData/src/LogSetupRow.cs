/*
 * Holds one line of the log setup file as its tab-separated fields and exposes the first field as
 * Name, raising change notification.
 */
namespace SolutionData
{
	using System;
	using System.Collections.Generic;
	using System.Windows;

	public class LogSetupRow: DelimitedFieldRow
	{
		#region Constructors

		public LogSetupRow(LogSetup Parent, string Line)
		{
			this.Parent = Parent;
			// An empty line yields one empty field.
			_Fields = new List<string>(Line.Split('\t'));
		}

		#endregion

		#region Properties

		public LogSetup Parent { get; set; }

		public string Name
		{
		get
		{
			return GetField(0);
		}
		set
		{
			SetField(0, value);
			NotifyPropertyChanged("Name");
		}
		}

		#endregion
	}
}

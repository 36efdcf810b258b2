/*
 * Represents one running test instance as a grid row, keyed by its hash id and thread address.
 * RunningTime, CurrentLine and Status raise PropertyChanged on every set so bound grids update
 * live; the other properties are plain and give no notification.
 */
using System;
using System.ComponentModel;

namespace TestStatusDisplay
{
	public class TestStatusRow : INotifyPropertyChanged
	{
		#region Enums, Standard TestStatusRow Code

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region TestStatusRows

		/// <summary>
		/// Both ids are reinterpreted as unsigned 32-bit values; the hash id fills the upper 32 bits
		/// and the thread address the lower 32 bits. For example, 0x10 and 0x01 give 0x0000001000000001.
		/// </summary>
		public static ulong MakeKey(Int32 hashid, Int32 threadid) { return (((ulong)(uint)hashid) << 32) | (ulong)(uint)threadid; }
		[Browsable(false)]
		[DataObjectField(true, true)]
		public ulong Key { get { return MakeKey(this.HashID, this.ThreadAddr); } }
		[Browsable(false)]
		public Int32 ThreadAddr { get; set; }
		[Browsable(false)]
		public Int32 HashID { get; set; }
		[Browsable(false)]
		public Int32 Handle { get; set; }

		public string Name { get; set; }
		private float _flRunningTime = 0;
		public float RunningTime
		{
			get => this._flRunningTime;
			set { this._flRunningTime = value; NotifyPropertyChanged("RunningTime"); }
		}

		public enum START_MODE
		{
			INVALID = 0,
			LIMIT = 1,
			EXECUTE = 2,
			SPAWN = 3,
			NETWORK = 4
		};
		/// <summary>
		/// The numbers of START_MODE and TEST_STATUS must match whatever integers the row is filled
		/// from.
		/// </summary>
		public START_MODE StartMode { get; set; }
		public Int32 NumLines { get; set; }

		private int _iCurrentLine;
		public int CurrentLine
		{
			get => this._iCurrentLine;
			set { this._iCurrentLine = value; NotifyPropertyChanged("CurrentLine"); }
		}

		public enum TEST_STATUS
		{
			INVALID,
			SUSPENDED,
			PAUSED,
			RUNNING,
			WHILELOOP
		};
		private TEST_STATUS _TestStatus;
		public TEST_STATUS Status
		{
			get => this._TestStatus;
			set { this._TestStatus = value; NotifyPropertyChanged("Status"); }
		}

		[Browsable(false)]
		public Int32 ParentHashID { get; set; }
		public string ParentName { get; set; }

		#endregion
    }
}

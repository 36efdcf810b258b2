/*
 * Holds one performance row per database channel. Create resolves the channel's handle and its
 * alias through RDB, Update reads the current double, and Reset feeds zero, each going through
 * UpdateData to track min, max and a running average. The reading count s_nCounts is static and
 * shared by every row, and UpdateData never changes it, so the caller must advance it between
 * passes. While it is zero, each update restarts a row's statistics from the current value.
 */
using System;
using System.ComponentModel;
using System.Text;
using Console.Shared;

namespace TestStatusDisplay
{
	public class PerfDetailsRow 
	{
		#region static members
		public static Int32 s_nCounts = 0;
        #endregion

		#region TestStatusRows
		public string Channel { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
		public double Value { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
		public double AvgVal { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
		public double MaxVal { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
		public double MinVal { get; set; }
		public string Desc { get; set; }

		[Browsable(false)]
		public Boolean ShowStats { get; set; }

		[Browsable(false)]
		public Boolean IsChild { get; set; }
		
		private Int32 _iHandle = -1;

		public static PerfDetailsRow Create( string _Channel, bool _ShowStats, bool _IsChild)
		{
			PerfDetailsRow row = new PerfDetailsRow();

			row.Channel = _Channel;
			row.ShowStats = _ShowStats;
			row.IsChild = _IsChild;

			// Passed by ref to both handle lookups and reused for the alias lookup below.
			short itemNotFound = -1;
            Console.Shared.RDB.RDBGetHandle(row.Channel, "dEU", ref itemNotFound, ref row._iHandle);

            float fDecPts = 0;
			Console.Shared.RDB.RDBGetHandleRead(row.Channel, "Decimal Point", ref fDecPts);

			Int32 iAliasHandle = -1;
			Console.Shared.RDB.RDBGetHandle(row.Channel, "Alias", ref itemNotFound, ref iAliasHandle);
            // One extra character beyond the longest parameter id, for the terminator.
            StringBuilder sb = new StringBuilder(Console.Shared.calneNixLimits.MAXPARAMIDLEN + 1);
			Console.Shared.RDB.RDBGetHandleRead(row.Channel, "Alias", sb);
			row.Desc = sb.ToString();
			
			return row;
		}
		#endregion

		#region implementation
		// Clear accumulated data
		public void Reset()
        {
			UpdateData( 0);
        }

		public void Update( )
		{
			double dValue = 0.0;
			Int32 nSuccess;
			nSuccess = Console.Shared.RDB.RDBReadDouble(this._iHandle, ref dValue);
			UpdateData( dValue);
		}

		/// <summary>
		/// The average is the total divided by the readings taken, this one included: s_nCounts
		/// counts those before it. For example, readings 5, 10 and 15 (s_nCounts 2 at the third)
		/// give 30 / 3 = 10.
		/// </summary>
		protected void UpdateData(double dValue)
		{
			Value = dValue;
			// The first reading seeds the minimum, maximum, average and total alike; for later
			// readings the total accumulates and the average divides by s_nCounts + 1.
			if (0 == s_nCounts)
			{
				this.MinVal = this.MaxVal = this.AvgVal = Value;
				this._dTotal = Value;
			}
			else
			{
				this._dTotal += dValue;
				this.AvgVal = this._dTotal / (s_nCounts + 1);
				if (Value > this.MaxVal)
					this.MaxVal = Value;
				if (Value < this.MinVal)
					this.MinVal = Value;
			}
		}

		private double _dTotal = 0;
		#endregion
	}
}

/*
 * Helpers that pull data out of IOSigInfo rows without letting failures escape. The two
 * GetLogicalIOInfoRow overloads return one logical I/O row of a parameter or signal row, or null.
 * GetBlockNameSubsystemPath then splits that row's BlockPath into a block name and the subsystem
 * path that contains it.
 */
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using System;

namespace NordaTec.Components.ModelDef
{
	internal class IOSigInfoFileAccessorUtil
	{
        #region Constructor 

        public IOSigInfoFileAccessorUtil()
        {
        }
		#endregion

		#region Static

		/// <summary>
		/// Any exception is swallowed and reported as null, such as a null row or a negative index
		/// that passes the length test. An index at or past the array length also gives null.
		/// </summary>
		public static IOSigInfo.LogicalIOInfoRow GetLogicalIOInfoRow(IOSigInfo.ParameterInfoRow parameterInfoRow, int index = 0)
		{
			try
			{
				IOSigInfo.LogicalIOInfoRow[] rows = parameterInfoRow.GetLogicalIOInfoRows();
				if ((rows != null) && (rows.Length > index))
				{
					return rows[index];
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Works like the parameter overload: null on a missing row, an out-of-range index or any
		/// thrown exception.
		/// </summary>
		public static IOSigInfo.LogicalIOInfoRow GetLogicalIOInfoRow(IOSigInfo.SignalInfoRow signalInfoRow, int index = 0)
		{
			try
			{
				IOSigInfo.LogicalIOInfoRow[] rows = signalInfoRow.GetLogicalIOInfoRows();
				if ((rows != null) && (rows.Length > index))
				{
					return rows[index];
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Splits at the last "/": "Model/Sub/Gain" gives blockName "Gain" and subsystemPath
		/// "Model/Sub". If the slash is missing or is the first character, both outputs stay empty
		/// and the method returns false.
		/// </summary>
		public static bool GetBlockNameSubsystemPath(IOSigInfo.LogicalIOInfoRow logicalIOInfoRow, int modelIndex, out string blockName, out string subsystemPath)
		{
			blockName = string.Empty;
			subsystemPath = string.Empty;

			if (logicalIOInfoRow == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(logicalIOInfoRow.BlockPath))
			{
				return false;
			}

			int idx = logicalIOInfoRow.BlockPath.LastIndexOf("/");
			if (idx > 0)
			{
				blockName = logicalIOInfoRow.BlockPath.Substring(idx + 1);
				subsystemPath = logicalIOInfoRow.BlockPath.Substring(0, idx);
				return true;
			}
	
			return false;
		}
		#endregion
	}
}

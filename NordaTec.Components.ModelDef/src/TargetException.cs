/*
 * Component exception that also records which model indices it concerns.
 */
using System;

namespace NordaTec.Components.ModelDef
{
	internal class TargetException : ModelDefException
	{
		/// <summary>
		/// Starts empty, but each constructor replaces it with whatever array the caller passed.
		/// </summary>
		private int[] _ModelIndices = new int[]{};

		#region Constructor

		public TargetException(string message, params int[] modelIndices)
			: base(message)
		{
			_ModelIndices = modelIndices;
		}

		public TargetException(string message, Exception innerException, params int[] modelIndices)
			: base(message, innerException)
		{
			_ModelIndices = modelIndices;
		}
		#endregion

		#region Properties

		public int[] ModelIndices
		{
			get
			{
				return _ModelIndices;
			}
		}
		#endregion
	}
}

/*
 * Base exception for this component. The constructors that take an inner exception or
 * serialization data are protected, so only derived exceptions use them.
 */
using System;
using System.Runtime.Serialization;

namespace NordaTec.Components.ModelDef
{
    internal class ModelDefException : Exception
	{
		#region Constructor

		public ModelDefException()
			: base()
		{
		}

		public ModelDefException(string message)
			: base(message)
		{
		}

		protected ModelDefException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected ModelDefException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}

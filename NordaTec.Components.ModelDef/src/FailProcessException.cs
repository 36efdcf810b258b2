/*
 * An internal exception derived from ModelDefException that adds no state; each constructor only
 * forwards its arguments to the base class.
 */
using System;

namespace NordaTec.Components.ModelDef
{
    class FailProcessException : ModelDefException
    {
        public FailProcessException()
        {

        }

        public FailProcessException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Protected, so only derived types can build one that wraps an inner exception.
        /// </summary>
        protected FailProcessException(String message, Exception innerException)
            : base(message, innerException)
        {

        }

        protected FailProcessException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }

    }
}

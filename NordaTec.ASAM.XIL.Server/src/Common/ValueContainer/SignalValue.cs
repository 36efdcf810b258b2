/*
 * Pairs a domain vector with a function-value vector of equal length to form a signal. The
 * constructor enforces the equal length once, and the properties then return the stored
 * references.
 */
using System;

using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.ValueContainer
{
    /// <summary>
    /// This class implements the ISignalValue interface to store value data.
    /// </summary>
    public class SignalValue : ISignalValue
    {
        private readonly IVectorValue xVector;
        private readonly IVectorValue yVector;


        /// <param name="xVector">The domain values.</param>
        /// <param name="fcnValues">The range values.</param>
        public SignalValue(IVectorValue xVector, IVectorValue fcnValues)
        {
            // A null vector fails here when Count is read. For example, 3 domain values against 4
            // range values throw the ArgumentException.
            if (xVector.Count != fcnValues.Count)
            {
                throw new ArgumentException("Domain and range value containers have to be of same length.");
            }
            this.xVector = xVector;
            this.yVector = fcnValues;
        }


        /// <summary>
        /// Taken from the domain vector alone, which the constructor made equal in count to
        /// FcnValues.
        /// </summary>
        public long Length
        {
            get { return xVector.Count; }
        }

        public IVectorValue XVector
        {
            get { return xVector; }
        }

        public IVectorValue FcnValues
        {
            get { return yVector; }
        }
    }
}

using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Error
{
    /// <summary>
    /// MAPortExceptionFactory implementation for this MAPort
    /// </summary>
    public static class MAPortExceptionFactory
    {
        /// <summary>
        /// Creates the exception for a signal generator that could not be created.
        /// </summary>
        /// <returns>
        /// the instance of the exception and its additional information
        /// </returns>
        public static TestbenchPortException Create_eMA_COULD_NOT_CREATE_SIGNALGENERATOR()
        {
            // The format string has no placeholders, so the text is used unchanged.
            string description = string.Format("Could not create an instance of class SignalGenerator.");
            // Error code 8064 with no inner exception, vendor code 0 and an empty vendor
            // description.
            return new TestbenchPortException_impl(null, 8064, description, 0, "");
        }
    }
}

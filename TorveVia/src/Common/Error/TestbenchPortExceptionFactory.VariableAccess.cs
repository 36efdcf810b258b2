/*
 * Builds the exceptions for failed variable reads and writes. Each one pairs a model-access code,
 * cast to uint, with a message naming the variable, the caught cause and an optional vendor
 * description.
 */
using TorveVia.Interface.Common.Error;
using System;
namespace TorveVia.Common.Error
{
    internal partial class TestbenchPortExceptionFactory
    {
        public static TestbenchPortException Create_eMA_COULD_NOT_READ_VARIABLE(Exception innerEx, string identifier, string vendorCodeDescription = "")
        {
            // A null or empty identifier gives an empty message rather than "Could not read the
            // variable ''." For "Speed" the text reads "Could not read the variable 'Speed'."
            string message = String.IsNullOrEmpty(identifier) ? String.Empty : String.Format("Could not read the variable '{0}'.", identifier);
            return new TestbenchPortException_impl(innerEx, (uint)eModelAccess.eMA_COULD_NOT_READ_VARIABLE, message, 0, vendorCodeDescription);
        }
        public static TestbenchPortException Create_eMA_COULD_NOT_WRITE_VARIABLE(Exception innerEx, string identifier, string vendorCodeDescription = "")
        {
            // Same rule as the read case: no identifier means no message text, and the vendor
            // description defaults to "".
            string message = String.IsNullOrEmpty(identifier) ? String.Empty : String.Format("Could not write the variable '{0}'.", identifier);
            return new TestbenchPortException_impl(innerEx, (uint)eModelAccess.eMA_COULD_NOT_WRITE_VARIABLE, message, 0, vendorCodeDescription);
        }
    }
}

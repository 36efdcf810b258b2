using TorveVia.Interface.Common.Error;
using System;

namespace TorveVia.Implementation.TestBench.Common.Error
{
    class TestbenchPortException_impl : TestbenchPortException
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance of the class TestbenchPortException_impl with the specified code, 
        /// message and vendor code. 
        /// </summary>
        /// <param name="code">Code of the exception.</param>
        /// <param name="message">Message of the exception.</param>
        /// <param name="vendorCode">VendorCode of the exception.</param>
        public TestbenchPortException_impl(Exception ex, ulong code, string message, ulong vendorCode, string vendorCodeDescription = "") : base(message, ex)
        {
            Code = code;
            // A vendor code of zero falls back to the general code, so VendorCode is never zero
            // unless code is zero too.
            VendorCode = vendorCode == 0 ? code : vendorCode;
            VendorCodeDescription = vendorCodeDescription;
        }
        #endregion
    }
}

using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.Error;

namespace NordaTec.ASAM.XIL.Server.Common.Error
{
    /// <summary>
    /// Fixed example error: every property returns a constant, whatever went wrong.
    /// </summary>
    public class ErrorInfo : IErrorInfo
    {
        public ErrorInfo()
        {
        }

        /// <inheritdoc />
        public ulong Code
        {
            get { return 1; }
        }

        /// <inheritdoc />
        public string CodeDescription
        {
            get { return "Example error description."; }
        }

        /// <inheritdoc />
        public System.Exception InnerException
        {
            // No underlying exception is ever attached.
            get { return null; }
        }

        /// <inheritdoc />
        public ulong VendorCode
        {
            get { return 1; }
        }

        /// <inheritdoc />
        public string VendorCodeDescription
        {
            get { return "Example vendor error description."; }
        }
    }

    /// <summary>
    /// Example implementation of an Port Exception
    /// </summary>
    class TorveViaPortException : TestbenchPortException_impl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TorveViaPortException"/> class.
        /// </summary>
        /// <param name="baseException">The base exception.</param>
        /// <param name="vendorCodeDescription">The vendor code description.</param>
        public TorveViaPortException(TestbenchPortException baseException, string vendorCodeDescription)
            : base(((System.Exception)baseException).InnerException, baseException.Code, baseException.CodeDescription.Replace(" Vendor Description: ", string.Empty), baseException.Code, vendorCodeDescription)
        {
        }
    }
}

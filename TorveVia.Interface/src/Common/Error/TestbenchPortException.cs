/*
 * Exception for port failures that carries a numeric code, a vendor code and a vendor description
 * besides the message; only derived classes can set these three, and Message folds the description
 * in.
 */
using System;

namespace TorveVia.Interface.Common.Error
{
    [Serializable]
    public class TestbenchPortException : Exception
    {
        public TestbenchPortException() { }

        public TestbenchPortException(string message) : base(message) { }

        public TestbenchPortException(string message, Exception innerException) : base(message, innerException) { }

        protected TestbenchPortException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public override string Message
        {
            get
            {
                // A null or empty description leaves the message unchanged; otherwise a base
                // message "Load failed" with the description "timeout" reads "Load failed Vendor
                // codeDescription: timeout".
                if (!String.IsNullOrEmpty(VendorCodeDescription))
                {
                    return base.Message + " Vendor codeDescription: " + VendorCodeDescription;
                }

                return base.Message;
            }
        }

        public ulong Code
        {
            get;
            protected set;
        }

        public ulong VendorCode
        {
            get;
            protected set;
        }

        public string VendorCodeDescription
        {
            get;
            protected set;
        }
    }
}

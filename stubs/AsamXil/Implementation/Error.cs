// Stand-in for the ASAM XIL testbench implementation library: TestbenchPortException and its factory.
// Codes and texts follow the suite's own TorveVia copy of the same factory (025).
using System;
using ASAM.XIL.Interfaces.Testbench.Common.Error;

namespace ASAM.XIL.Implementation.Testbench.Common.Error
{
    public class TestbenchPortException_impl : TestbenchPortException
    {
        public TestbenchPortException_impl(Exception innerException, ulong code, string codeDescription, ulong vendorCode, string vendorCodeDescription)
            : base(codeDescription, innerException)
        {
            Code = code;
            VendorCode = vendorCode;
            VendorCodeDescription = vendorCodeDescription;
        }
    }

    public static class TestbenchPortExceptionFactory
    {
        private static TestbenchPortException Create(ulong code, string message)
        {
            return new TestbenchPortException_impl(null, code, message, 0, string.Empty);
        }

        public static TestbenchPortException Create_eCOMMON_ARGUMENT_OUT_OF_RANGE(string argument, string valueRange) => Create(1000, string.Format("The argument {0} is out of range. Valid values are: {1}.", argument, valueRange));
        public static TestbenchPortException Create_eCOMMON_INFO_NOT_AVAILABLE(string requestInfo) => Create(1012, string.Format("The requested information {0} is not available.", requestInfo));
        public static TestbenchPortException Create_eCOMMON_INVALID_DURATION() => Create(1013, "The duration is not valid.");
        public static TestbenchPortException Create_eCOMMON_NAME_NOT_FOUND(string name) => Create(1018, string.Format("Name {0} not found.", name));
        public static TestbenchPortException Create_eCOMMON_TRIGGER_SYNTAX_ERROR(string triggerCondition) => Create(1023, string.Format("Syntax error in trigger condition {0}.", triggerCondition));
        public static TestbenchPortException Create_eCOMMON_VARIABLE_NOT_FOUND(string variable) => Create(1024, string.Format("Variable {0} not found.", variable));
        public static TestbenchPortException Create_eCOMMON_NOT_SUPPORTED(string operation) => Create(1033, string.Format("Operation {0} is not supported.", operation));
        public static TestbenchPortException Create_eCOMMON_FILE_NOT_FOUND(string file) => Create(1037, string.Format("A file with the name {0} is not found.", file));
        public static TestbenchPortException Create_eCOMMON_LOAD_FAILED(string reason) => Create(1038, string.Format("Loading failed. Reason: {0}.", reason));
        public static TestbenchPortException Create_eCOMMON_INVALID_STATE() => Create(1041, "This method can not be called in this state.");
        public static TestbenchPortException Create_eCOMMON_MDF_VERSION_NOT_SUPPORTED(string version) => Create(1042, string.Format("MDF version {0} is not supported.", version));
        public static TestbenchPortException Create_eCOMMON_PORT_CONFIGURATION_FAILED() => Create(1047, "Port configuration could not be completed successfully.");
        public static TestbenchPortException Create_eCOMMON_INSTANCE_ERROR() => Create(1050, "Object creation or retrieval failed.");
        public static TestbenchPortException Create_eCOMMON_LOADTOTARGET_FAILED(string reason) => Create(1051, string.Format("Could not load to target. Reason: {0}.", reason));
        public static TestbenchPortException Create_eCOMMON_START_FAILED(string reason) => Create(1052, string.Format("An error occurred when trying to start execution. Reason: {0}.", reason));
        public static TestbenchPortException Create_eCOMMON_STOP_FAILED(string reason) => Create(1053, string.Format("An error occurred when trying to stop execution. Reason: {0}.", reason));
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_NULL(string argument) => Create(1059, string.Format("The argument {0} must not be null.", argument));
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_CREATE_CAPTURE() => Create(1062, "Could not create an instance of class Capture.");
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE(string variable, string signalGroup) => Create(1072, string.Format("Could not extract the signal value for variable '{0}' and signal group '{1}'.", variable, signalGroup));
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE() => Create(1078, "Failed to start capturing.");
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION() => Create(1080, "Failed to set the trigger condition.");
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE() => Create(1082, "Failed to stop capturing.");
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_GET_RETRIGGERING() => Create(1086, "Could not get retriggering.");
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_RETRIGGERING() => Create(1087, "Could not set retriggering.");
        public static TestbenchPortException Create_eCOMMON_TIMEOUT_OCCURED() => Create(1095, "A timeout occured.");
        public static TestbenchPortException Create_eCOMMON_IDENTIFIER_SYNTAX_ERROR(string identifier) => Create(1096, string.Format("Identifier {0} does not comply with the required syntax.", identifier));
    }
}

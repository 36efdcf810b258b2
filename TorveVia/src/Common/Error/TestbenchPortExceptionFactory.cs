/*
 * Turns each common error condition into a TestbenchPortException by pairing an eCOMMON code, cast
 * to uint, with an English message and the caught exception. Every method is static and keeps no
 * state. It formats a message from its arguments with string.Format and hands the inner exception,
 * code and message to a new TestbenchPortException_impl, always with 0 as the fourth argument.
 * Four methods also forward a vendor text as a fifth argument. None of the methods throws the
 * object it returns; the caller does that.
 */
using TorveVia.Common.Error;
using TorveVia.Interface.Common.Error;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TorveVia.Common.Error
{
    internal partial class TestbenchPortExceptionFactory
    {
        /// <summary>
        /// The identifier is inserted as is, and string.Format renders null as nothing. A null
        /// identifier therefore gives "Identifier  not found." with two spaces.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_IDENTIFIER_NOT_FOUND(Exception innerEx, string identifier)
        {
            string message = string.Format("Identifier {0} not found.", identifier);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_IDENTIFIER_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// For name "Engine" the result is "Name Engine not found." with code
        /// eCOMMON_NAME_NOT_FOUND; the name is not quoted.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NAME_NOT_FOUND(Exception innerEx, string name)
        {
            string message = string.Format("Name {0} not found.", name);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NAME_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// Takes only the cause, so the message reports that the X length and the column count
        /// differ without giving either number.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_XVECTOR_SIZES(Exception innerEx)
        {
            // string.Format with no arguments returns the text unchanged as long as it holds no
            // braces. A literal brace added here would make the call throw FormatException.
            string message = string.Format("Length of X vector and column count of function values are not the same.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENT_XVECTOR_SIZES, message, 0);
        }
        /// <summary>
        /// The message describes a plain size mismatch between an X vector and a function vector,
        /// unlike the row and column checks around it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_VECTOR_SIZES(Exception innerEx)
        {
            string message = string.Format("X vector and function vector do not have same size.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENT_VECTOR_SIZES, message, 0);
        }
        /// <summary>
        /// Mirrors the X variant but compares the Y length with the row count of the function
        /// values; again no sizes are reported.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_YVECTOR_SIZES(Exception innerEx)
        {
            string message = string.Format("Length of Y vector and row count of function values are not the same.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENT_YVECTOR_SIZES, message, 0);
        }
        /// <summary>
        /// For "Speed" the text is "Variable Speed not found." The name is unquoted here, while the
        /// read and write messages in the model-access part quote it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_VARIABLE_NOT_FOUND(Exception innerEx, string variable)
        {
            string message = string.Format("Variable {0} not found.", variable);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_VARIABLE_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// Chooses between two messages by count, so an empty container is never described with an
        /// impossible range such as 0 .. -1.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OUT_OF_RANGE(Exception innerEx, Int64 index, Int64 count)
        {
            string message;
            // Example: index 5 with count 0 gives "The element with index 5 is not accessible. The
            // value container does not contain any elements."
            if(count == 0)
            {
                message = string.Format("The element with index {0} is not accessible. The value container does not contain any elements.", index);
            }
            else
            {
                // The upper bound is count - 1 because indices are zero-based. Index 7 with count
                // 3 reads "Index range is: 0 .. 2."
                message = string.Format("The element with index {0} is not accessible. Index range is: 0 .. {1}.", index, count - 1);
            }
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INDEX_OUT_OF_RANGE, message, 0);
        }
        /// <summary>
        /// Covers a signal group whose X vector length differs from its Y vector lengths. No
        /// lengths are included in the text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_X_Y_SIGNALGROUP_SIZES(Exception innerEx)
        {
            string message = string.Format("Length of X vector the length of the Y vectors are not the same.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENT_X_Y_SIGNALGROUP_SIZES, message, 0);
        }
        /// <summary>
        /// Covers Y vectors within one group disagreeing among themselves, independent of the X
        /// vector.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_Y_SIGNALGROUP_SIZES(Exception innerEx)
        {
            string message = string.Format("The Y vectors do not have the same length.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENT_Y_SIGNALGROUP_SIZES, message, 0);
        }
        /// <summary>
        /// The double is formatted with the current culture, so 0.5 may appear as "0,5" where the
        /// decimal separator is a comma.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OF_START_VALUE_NOT_FOUND(Exception innerEx, double value)
        {
            string message = string.Format("The start value {0} has not been found.", value);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INDEX_OF_START_VALUE_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// The same culture-dependent formatting as in the start-value method applies to the end
        /// value.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OF_END_VALUE_NOT_FOUND(Exception innerEx, double value)
        {
            string message = string.Format("The end value {0} has not been found.", value);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INDEX_OF_END_VALUE_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// No comparison happens here, so the method formats whatever pair it receives. Start 10
        /// and end 4 give "The start index 10 is greater than the end index 4."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_STARTINDEX_GREATER_THAN_ENDINDEX(Exception innerEx, Int64 startindex, Int64 endindex)
        {
            string message = string.Format("The start index {0} is greater than the end index {1}.", startindex, endindex);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_STARTINDEX_GREATER_THAN_ENDINDEX, message, 0);
        }
        /// <summary>
        /// The valueType argument is rendered through its ToString by string.Format.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_WRONG_VECTOR_TYPE(Exception innerEx, ValueType valueType)
        {
            string message = string.Format("Wrong vector type {0}.", valueType);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_WRONG_VECTOR_TYPE, message, 0);
        }
        /// <summary>
        /// Takes the failure as its only argument and appends ex.Message to the text. ex must not
        /// be null, or the call fails with NullReferenceException before any exception object is
        /// built.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CREATE_TESTBENCH_FAILED(Exception ex)
        {
            string message = string.Format("Error during loading of the requested Testbench library occurred. {0}", ex.Message);
            // The same exception serves both as the inner exception and as the source of the
            // appended detail text.
            return new TestbenchPortException_impl(ex, (uint)eCOMMON.eCOMMON_CREATE_TESTBENCH_FAILED, message, 0);
        }
        /// <summary>
        /// The argument name goes in unquoted: for "values" the text is "The argument values must
        /// not be null."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_NULL(Exception innerEx, string argument)
        {
            string message = string.Format("The argument {0} must not be null.", argument);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ARGUMENT_NULL, message, 0);
        }
        /// <summary>
        /// valueRange is free text chosen by the caller. "0..100" yields "Valid values are:
        /// 0..100." and a range that already ends in a period produces two periods.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_OUT_OF_RANGE(Exception innerEx, string argument, string valueRange)
        {
            string message = string.Format("The argument {0} is out of range. Valid values are: {1}.", argument, valueRange);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ARGUMENT_OUT_OF_RANGE, message, 0);
        }
        /// <summary>
        /// This method and the capture methods after it take only the cause and emit fixed text.
        /// Any further detail survives only in the inner exception.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_CLEAR_CONFIGURATION_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to clear the capture configuration.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_CLEAR_CONFIGURATION_FAILED, message, 0);
        }
        /// <summary>
        /// The fetch failure has its own code, so it can be told apart from a start or stop failure
        /// by the numeric code alone.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_FETCH_DATA(Exception innerEx)
        {
            string message = string.Format("Failed to fetch capture data.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_COULD_NOT_FETCH_DATA, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_SET_VARIABLES(Exception innerEx)
        {
            string message = string.Format("Failed to set the list of capture variables.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_COULD_NOT_SET_VARIABLES, message, 0);
        }
        /// <summary>
        /// Start and stop failures get separate codes with parallel fixed messages.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(Exception innerEx)
        {
            string message = string.Format("Failed to start capturing.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(Exception innerEx)
        {
            string message = string.Format("Failed to stop capturing.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE, message, 0);
        }
        /// <summary>
        /// The getter and setter of the downsampling factor have distinct codes, and neither
        /// message includes the factor's value.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_DOWNSAMPLING_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to get the downsampling factor.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_GET_DOWNSAMPLING_FAILED, message, 0);
        }
        /// <summary>
        /// Reading and writing the duration unit likewise map to two separate codes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_DURATION_UNIT_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to get the duration unit.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_GET_DURATION_UNIT_FAILED, message, 0);
        }
        /// <summary>
        /// Reports a failed query of the capture state, not a call made in the wrong state. That
        /// case is eCOMMON_INVALID_STATE further down.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_STATE_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to get the current capture state.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_GET_STATE_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_SET_DOWNSAMPLING_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to set the downsampling factor.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_SET_DOWNSAMPLING_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_SET_DURATION_UNIT_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to set the duration unit.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURE_SET_DURATION_UNIT_FAILED, message, 0);
        }
        /// <summary>
        /// Whatever is passed as file appears after "Reason:". Passing "run1.mdf" gives "Could not
        /// read CaptureResult. Reason: run1.mdf."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURERESULTREADER_LOAD_FAILED(Exception innerEx, string file)
        {
            string message = string.Format("Could not read CaptureResult. Reason: {0}.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURERESULTREADER_LOAD_FAILED, message, 0);
        }
        /// <summary>
        /// Same layout as the reader method: the file argument is shown as the reason and is
        /// followed by a period.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURERESULTWRITER_SAVE_FAILED(Exception innerEx, string file)
        {
            string message = string.Format("Could not save CaptureResult. Reason: {0}.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CAPTURERESULTWRITER_SAVE_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_CREATE_CAPTURE(Exception innerEx)
        {
            string message = string.Format("Could not create an instance of class Capture.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_CREATE_CAPTURE, message, 0);
        }
        /// <summary>
        /// Both names are quoted. Variable "rpm" with group "g1" reads "Could not extract the
        /// signal value for variable 'rpm' and signal group 'g1'."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE(Exception innerEx, string variable, string signalGroup)
        {
            string message = string.Format("Could not extract the signal value for variable '{0}' and signal group '{1}'.", variable, signalGroup);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE, message, 0);
        }
        /// <summary>
        /// Getting and setting retriggering use separate codes; neither message carries a value.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_GET_RETRIGGERING(Exception innerEx)
        {
            string message = string.Format("Could not get retriggering.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_GET_RETRIGGERING, message, 0);
        }
        /// <summary>
        /// Open and save failures are split into two codes, and in both the file name appears
        /// unquoted.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_OPEN_FILE(Exception innerEx, string file)
        {
            string message = string.Format("Could not open file {0}.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_OPEN_FILE, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SAVE_FILE(Exception innerEx, string file)
        {
            string message = string.Format("Could not save file {0}.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_SAVE_FILE, message, 0);
        }
        /// <summary>
        /// downsampling arrives as a string, so the caller decides how the factor is written. "4"
        /// yields "Could not set downsampling 4."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_DOWNSAMPLING(Exception innerEx, string downsampling)
        {
            string message = string.Format("Could not set downsampling {0}.", downsampling);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_SET_DOWNSAMPLING, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_RETRIGGERING(Exception innerEx)
        {
            string message = string.Format("Could not set retriggering.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_SET_RETRIGGERING, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_TASK_NAME(Exception innerEx)
        {
            string message = string.Format("Could not set the capture task name.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_SET_TASK_NAME, message, 0);
        }
        /// <summary>
        /// Only a failed set is covered here. A malformed condition has its own code under
        /// eCOMMON_TRIGGER_SYNTAX_ERROR below.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION(Exception innerEx)
        {
            string message = string.Format("Failed to set the trigger condition.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_COULD_NOT_SET_TRIGGERCONDITION, message, 0);
        }
        /// <summary>
        /// This code and the next one separate building data from a whole SignalDescriptionSet from
        /// building it from a single SignalDescription.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CREATE_SIGNALGROUPVALUE_FAILED(Exception innerEx)
        {
            string message = string.Format("Could not create numeric signal data from a SignalDescriptionSet.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CREATE_SIGNALGROUPVALUE_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_CREATE_SIGNALVALUE_FAILED(Exception innerEx)
        {
            string message = string.Format("Could not create numeric signal data from a SignalDescription.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CREATE_SIGNALVALUE_FAILED, message, 0);
        }
        /// <summary>
        /// For define "DEBUG" the text reads "Define DEBUG not available."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_DEFINE_NOT_AVAILABLE(Exception innerEx, string define)
        {
            string message = string.Format("Define {0} not available.", define);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_DEFINE_NOT_AVAILABLE, message, 0);
        }
        /// <summary>
        /// The reason is wrapped as "Reason: {0}." so a reason that already ends in a period
        /// doubles it. The load, save, start, pause, stop and state-request methods below use the
        /// same layout.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_DESTROYONTARGET_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("An error occurred when destroying. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_DESTROYONTARGET_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_ELAPSEDTIME_FAILED(Exception innerEx)
        {
            string message = string.Format("Failed to get the elapsed time of the signal generator.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ELAPSEDTIME_FAILED, message, 0);
        }
        /// <summary>
        /// Takes no argument, so the missing alias is not named, unlike the name and identifier
        /// lookups above.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ELEMENT_NOT_FOUND(Exception innerEx)
        {
            string message = string.Format("The specified alias name does not exist.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ELEMENT_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// An existing file that cannot be opened for access uses this code; a missing file uses
        /// eCOMMON_FILE_NOT_FOUND just below.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_FILE_ACCESS_ERROR(Exception innerEx, string file)
        {
            string message = string.Format("The file {0} cannot be accessed.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_FILE_ACCESS_ERROR, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_FILE_NOT_FOUND(Exception innerEx, string file)
        {
            string message = string.Format("A file with the name {0} is not found.", file);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_FILE_NOT_FOUND, message, 0);
        }
        /// <summary>
        /// requestInfo is inserted unquoted: "version" gives "The requested information version is
        /// not available."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INFO_NOT_AVAILABLE(Exception innerEx, string requestInfo)
        {
            string message = string.Format("The requested information {0} is not available.", requestInfo);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INFO_NOT_AVAILABLE, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_INSTANCE_ERROR(Exception innerEx)
        {
            string message = string.Format("Object creation or retrieval failed.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INSTANCE_ERROR, message, 0);
        }
        /// <summary>
        /// The fixed text states the rule that the duration must be a positive floating-point
        /// number, but does not show the rejected value.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_DURATION(Exception innerEx)
        {
            string message = string.Format("Invalid duration value. Duration has to be a positive floating point number.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INVALID_DURATION, message, 0);

        }
        /// <summary>
        /// Covers a call to Fetch while capture data is being stored to a file; the message carries
        /// no further detail.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_METHODCALL_FETCH(Exception innerEx)
        {

            string message = string.Format("It is not possible to call the method Fetch() while storing capture data to file.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INVALID_METHODCALL_FETCH, message, 0);
        }
        /// <summary>
        /// vendorCodeDescription defaults to an empty string and is forwarded as the fifth
        /// constructor argument, keeping vendor text apart from the standard message.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_PORT_SETTING(Exception innerEx, string vendorCodeDescription = "")
        {
            string message = string.Format("Setting value out of range or unknown setting option.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INVALID_PORT_SETTING, message, 0, vendorCodeDescription);
        }
        /// <summary>
        /// Here vendorCodeDescription has no default, so every caller must supply it, even if only
        /// as an empty string.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_STATE(Exception innerEx, string vendorCodeDescription)
        {
            string message = string.Format("This method can not be called in this state.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INVALID_STATE, message, 0, vendorCodeDescription);
        }
        /// <summary>
        /// Fixed text; the condition it reports is an Open call on a CaptureResult that already
        /// holds data.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_IRREGULAR_OPEN_CALL(Exception innerEx)
        {
            string message = string.Format("Open can be called on a empty CaptureResult, only.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_IRREGULAR_OPEN_CALL, message, 0);
        }
        /// <summary>
        /// Same "Reason: {0}." layout as the destroy method, here for a general load.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_LOAD_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("Loading failed. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_LOAD_FAILED, message, 0);
        }
        /// <summary>
        /// Separate from the plain load code so that loading onto the target can be distinguished
        /// from other loads.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_LOADTOTARGET_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("Could not load to target. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_LOADTOTARGET_FAILED, message, 0);
        }
        /// <summary>
        /// The message names the accepted layout MAJOR.MINOR[.MAINTENANCE], with the bracketed part
        /// optional; escaped quotes put it in double quotes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_MDF_VERSION_INVALID_FORMAT(Exception innerEx)
        {
            string message = string.Format("Invalid format of specified version. Use \"MAJOR.MINOR[.MAINTENANCE]\".");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_MDF_VERSION_INVALID_FORMAT, message, 0);
        }
        /// <summary>
        /// The version is quoted: "2.0" gives Version "2.0" not supported.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_MDF_VERSION_NOT_SUPPORTED(Exception innerEx, string version)
        {
            string message = string.Format("Version \"{0}\" not supported.", version);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_MDF_VERSION_NOT_SUPPORTED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_MEM_BUFSIZE(Exception innerEx)
        {
            string message = string.Format("Could not set buffersize.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_MEM_BUFSIZE, message, 0);
        }
        /// <summary>
        /// The name is quoted, so "Speed" gives "An element with the name 'Speed' already exists."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NAME_ALREADY_EXISTS(Exception innerEx, string signalName)
        {
            string message = string.Format("An element with the name '{0}' already exists.", signalName);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NAME_ALREADY_EXISTS, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_NO_PORT(Exception innerEx)
        {
            string message = string.Format("No port available.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NO_PORT, message, 0);
        }
        /// <summary>
        /// Fixed text for the case where no variable has been set for logging.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NO_VARIABLE(Exception innerEx)
        {
            string message = string.Format("No variable for logging set.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NO_VARIABLE, message, 0);
        }
        /// <summary>
        /// Takes no argument, so the feature is not named. eCOMMON_NOT_SUPPORTED just below names
        /// an operation instead.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NOT_IMPLEMENTED(Exception innerEx)
        {            
            string message = string.Format("The requested feature is not supported by this vendor.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NOT_IMPLEMENTED, message, 0);
        }
        /// <summary>
        /// The operation is unquoted: "Pause" reads "Operation Pause is not supported."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NOT_SUPPORTED(Exception innerEx, string operation)
        {
            string message = string.Format("Operation {0} is not supported.", operation);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_NOT_SUPPORTED, message, 0);
        }
        /// <summary>
        /// This is the catch-all code for errors with no dedicated code, and the message text
        /// itself states that rule.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_OTHER_FAIL(Exception innerEx)
        {
            string message = string.Format("In case the given error is not defined in this version of the XIL Standard, this error code should be used.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_OTHER_FAIL, message, 0);
        }
        /// <summary>
        /// Uses the shared "Reason: {0}." layout for a failed pause.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_PAUSE_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("An error occurred when trying to pause execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_PAUSE_FAILED, message, 0);
        }
        /// <summary>
        /// vendorMsg is not part of the standard text but is forwarded as the fifth argument, as in
        /// the port-setting and state methods.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_PORT_CONFIGURATION_FAILED(Exception innerEx, string vendorMsg)
        {
            string message = string.Format("Port configuration could not be completed successfully.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_PORT_CONFIGURATION_FAILED, message, 0, vendorMsg);
        }
        /// <summary>
        /// Same split as the configuration method: fixed standard text, with vendor detail passed
        /// separately.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_PORT_NOT_AVAILABLE(Exception innerEx, string vendorMsg)
        {
            string message = string.Format("Port not available.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_PORT_NOT_AVAILABLE, message, 0, vendorMsg);
        }
        /// <summary>
        /// Save counterpart of the load method, with the same reason layout.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SAVE_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("Saving failed. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SAVE_FAILED, message, 0);
        }
        /// <summary>
        /// Start, pause, stop and state-request failures each have their own code but share one
        /// message pattern.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_START_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("An error occurred when trying to start execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_START_FAILED, message, 0);
        }
        /// <summary>
        /// Start and stop triggers that are missing get separate codes with parallel fixed
        /// messages.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_START_TRIGGER_NOT_SET(Exception innerEx)
        {
            string message = string.Format("Start trigger not set.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_START_TRIGGER_NOT_SET, message, 0);
        }
        /// <summary>
        /// Reports a failed request for the execution state, with the caller's reason appended.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_STATEREQUEST_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("An error occurred when requesting execution state. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_STATEREQUEST_FAILED, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_STOP_FAILED(Exception innerEx, string reason)
        {
            string message = string.Format("An error occurred when trying to stop execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_STOP_FAILED, message, 0);
        }
        /// <summary>
        /// Counterpart of the start-trigger method for the stop trigger.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_STOP_TRIGGER_NOT_SET(Exception innerEx)
        {
            string message = string.Format("Stop trigger not set.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_STOP_TRIGGER_NOT_SET, message, 0);
        }
        /// <summary>
        /// For task "Task10ms" the text reads "Task Task10ms not available."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_TASK_NOT_AVAILABLE(Exception innerEx, string task)
        {
            string message = string.Format("Task {0} not available.", task);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_TASK_NOT_AVAILABLE, message, 0);
        }
        /// <summary>
        /// The whole condition is inserted unquoted, so "x &gt; 1" reads "Syntax error in trigger
        /// condition x &gt; 1."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_TRIGGER_SYNTAX_ERROR(Exception innerEx, string triggerCondition)
        {
            string message = string.Format("Syntax error in trigger condition {0}.", triggerCondition);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_TRIGGER_SYNTAX_ERROR, message, 0);
        }
        /// <summary>
        /// This code and the next separate a stop requested by the client from a stop caused by a
        /// runtime error in the script.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SCRIPT_CLIENT_TRIGGERED_STOP(Exception innerEx)
        {
            string message = string.Format("Running script was stopped by Client.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SCRIPT_CLIENT_TRIGGERED_STOP, message, 0);
        }
        public static TestbenchPortException Create_eCOMMON_SCRIPT_RUNTIME_ERROR(Exception innerEx)
        {
            string message = string.Format("Running script was stopped by script runtime error.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SCRIPT_RUNTIME_ERROR, message, 0);
        }

        /// <summary>
        /// Fixed text covering both a count mismatch between values and names and types that do not
        /// fit the variables; the two cases share one code.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENCE_PARAMETER(Exception innerEx)
        {
            string message = string.Format("The number of values is inconsistent with number of names or types fit not to variables.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_INCONSISTENCE_PARAMETER, message, 0);
        }

        /// <summary>
        /// Only the argument name is reported; neither the expected nor the actual size appears.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_SIZE_MISMATCH(Exception innerEx, string argument)
        {
            string message = string.Format("The argument {0} does not match the expected array size.", argument);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ARGUMENT_SIZE_MISMATCH, message, 0);
        }

        /// <summary>
        /// The text says the argument or one of its elements has the wrong type, without saying
        /// which element.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_TYPE_MISMATCH(Exception innerEx, string argument)
        {
            string message = string.Format("The argument {0} or one of its elements does not match the expected data type.", argument);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_ARGUMENT_TYPE_MISMATCH, message, 0);
        }

        /// <summary>
        /// Takes only the cause; the timeout duration is not part of the message.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_TIMEOUT_OCCURED(Exception innerEx)
        {
            string message = string.Format("A timeout occured.");
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_TIMEOUT_OCCURED, message, 0);
        }

        /// <summary>
        /// The identifier is shown unquoted, so one containing spaces blends into the surrounding
        /// text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_IDENTIFIER_SYNTAX_ERROR(Exception innerEx, string identifier)
        {
            string message = string.Format("Identifier {0} does not comply with the required syntax.", identifier);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_IDENTIFIER_SYNTAX_ERROR, message, 0);
        }

        /// <summary>
        /// constraint is free text followed by a period: "a &lt; b" gives "Constraint violated: a
        /// &lt; b."
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CONSISTENCY_CHECK_FAILED(Exception innerEx, string constraint)
        {
            string message = string.Format("Constraint violated: {0}.", constraint);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_CONSISTENCY_CHECK_FAILED, message, 0);
        }

        /// <summary>
        /// Script parameter read failures name the parameter but carry no reason text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SCRIPT_READ_PARAMETER_FAILED(Exception innerEx, string parameter)
        {
            string message = string.Format("Parameter {0} could not be read.", parameter);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SCRIPT_READ_PARAMETER_FAILED, message, 0);
        }

        /// <summary>
        /// Reports a parameter whose type cannot be written, before any write is attempted; the
        /// type itself is not named.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE(Exception innerEx, string parameter)
        {
            string message = string.Format("Parameter {0} has a type that is not writeable.", parameter);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE, message, 0);
        }

        /// <summary>
        /// Unlike the other reason messages, this one uses "Reason :" with a space before the colon
        /// and adds no trailing period. "p1" with "locked" gives "Parameter p1 could not be
        /// written. Reason : locked".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED(Exception innerEx, string parameter, string reason)
        {
            string message = string.Format("Parameter {0} could not be written. Reason : {1}", parameter, reason);
            return new TestbenchPortException_impl(innerEx, (uint)eCOMMON.eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED, message, 0);
        }
    }
}

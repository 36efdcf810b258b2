/*
 * Builds TestbenchPortException objects for the test bench's common (eCOMMON) and MA (eMA) error
 * codes, with one static factory per error case. Each factory formats a fixed English message and
 * fills in whatever identifying values its caller passes. It then casts the matching
 * TestbenchErrorCodes member to ulong and hands the message, code and caller's inner exception to
 * the TestbenchPortException_impl constructor. A factory only returns the exception; throwing it
 * is left to the caller. The class keeps no state, so the factories do not depend on each other or
 * on call order.
 */
using System;
using TorveVia.Interface.Common.Error;
using TorveVia.Interface.Enum.Error;

namespace TorveVia.Implementation.TestBench.Common.Error
{
    /// <summary>
    /// Holds only static factories and no fields. A new error case follows the same pattern: format
    /// a message, cast the enum member to ulong, and pass 0 as the fourth constructor argument, as
    /// every factory here does. Use the five-argument constructor when a vendor text must travel
    /// with the error.
    /// </summary>
    public class TestbenchPortExceptionFactory
    {
        /// <summary>
        /// A null identifier is formatted as an empty string by String.Format, giving "Identifier
        /// not found."; for "Speed" the text is "Identifier Speed not found.".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_IDENTIFIER_NOT_FOUND(Exception innerEx,string identifier)
        {
            // No IFormatProvider is passed, so placeholders are formatted with the current
            // culture; for string arguments like this one that changes nothing, but it does for
            // numbers in later factories.
            string strMsg = String.Format("Identifier {0} not found.", identifier);
            // The enum member is widened to ulong because the constructor takes the code as an
            // unsigned 64-bit value; innerEx is forwarded unchanged as the cause.
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_IDENTIFIER_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Same shape as the identifier factory: the name is inserted verbatim, and null becomes an
        /// empty gap in the text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NAME_NOT_FOUND(Exception innerEx,string name)
        {
            string strMsg = String.Format("Name {0} not found.", name);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NAME_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Signals a mismatch between the X vector length and the column count of the function
        /// values; the message carries no lengths, so the sizes that disagreed are not part of the
        /// exception text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_XVECTOR_SIZES(Exception innerEx)
        {
            // String.Format still parses this argument-free text for braces, so adding a literal
            // '{' or '}' later would need doubling ("{{") or the call throws FormatException.
            string strMsg = String.Format("Length of X vector and column count of function values are not the same.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENT_XVECTOR_SIZES,strMsg, 0);			
        }
        /// <summary>
        /// Covers the one-dimensional case, where X vector and function vector must have equal
        /// size; like its neighbours it records no sizes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_VECTOR_SIZES(Exception innerEx)
        {
            string strMsg = String.Format("X vector and function vector do not have same size.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENT_VECTOR_SIZES,strMsg, 0);			
        }
        /// <summary>
        /// Counterpart of the X-vector check for the second axis: Y vector length against the row
        /// count of the function values.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_YVECTOR_SIZES(Exception innerEx)
        {
            string strMsg = String.Format("Length of Y vector and row count of function values are not the same.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENT_YVECTOR_SIZES,strMsg, 0);			
        }
        /// <summary>
        /// The variable name is inserted as given, without quotes, so an empty or whitespace name
        /// leaves a visible double space.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_VARIABLE_NOT_FOUND(Exception innerEx,string variable)
        {
            string strMsg = String.Format("Variable {0} not found.", variable);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_VARIABLE_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Chooses between two message forms depending on whether the container is empty; index and
        /// count are only formatted, never compared, so the caller decides that the index is out of
        /// range.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OUT_OF_RANGE(Exception innerEx,long index, long count)
        {
            string strMsg;
            // An empty container has no valid index at all, so "0 .. -1" is avoided by a separate
            // sentence.
            if (count == 0)
            {            
                strMsg = String.Format("The element with index {0} is not accessible. The value container does not contain any elements.", index);
            
            }
            else
            {
                // The upper bound is count - 1 because indices are zero-based; count 5 and index 7
                // give "The element with index 7 is not accessible. Index range is: 0 .. 4.".
                strMsg = String.Format("The element with index {0} is not accessible. Index range is: 0 .. {1}.", index, (count -1));
            }
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INDEX_OUT_OF_RANGE,strMsg, 0);			
        }
        /// <summary>
        /// Used when the shared X vector and the Y vectors of a signal group differ in length; no
        /// lengths are reported.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_X_Y_SIGNALGROUP_SIZES(Exception innerEx)
        {
            string strMsg = String.Format("Length of X vector the length of the Y vectors are not the same.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENT_X_Y_SIGNALGROUP_SIZES,strMsg, 0);			
        }
        /// <summary>
        /// Used when the Y vectors of a signal group differ among themselves; the text does not say
        /// which vector is off.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INCONSISTENT_Y_SIGNALGROUP_SIZES(Exception innerEx)
        {
            string strMsg = String.Format("The Y vectors do not have the same length.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENT_Y_SIGNALGROUP_SIZES,strMsg, 0);			
        }
        /// <summary>
        /// The double is formatted with the current culture, so 0.5 may appear as "0.5" or "0,5"
        /// depending on the thread's culture settings.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OF_START_VALUE_NOT_FOUND(Exception innerEx,double value)
        {
            // Default double formatting is used, so a value such as 1E-07 keeps exponent notation
            // in the message.
            string strMsg = String.Format("The start value {0} has not been found.", value);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INDEX_OF_START_VALUE_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Same culture-dependent double formatting as the start-value factory, for the end of a
        /// searched range.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INDEX_OF_END_VALUE_NOT_FOUND(Exception innerEx,double value)
        {
            string strMsg = String.Format("The end value {0} has not been found.", value);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INDEX_OF_END_VALUE_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Does not check the relation itself; startindex 10 and endindex 3 give "The start index
        /// 10 is greater than the end index 3.".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_STARTINDEX_GREATER_THAN_ENDINDEX(Exception innerEx,long startindex, long endindex)
        {
            string strMsg = String.Format("The start index {0} is greater than the end index {1}.", startindex, endindex);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_STARTINDEX_GREATER_THAN_ENDINDEX,strMsg, 0);			
        }
        /// <summary>
        /// The valueType argument is rendered through its ToString via the {0} placeholder.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_WRONG_VECTOR_TYPE(Exception innerEx,ValueType valueType)
        {
            string strMsg = String.Format("Wrong vector type {0}.", valueType);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_WRONG_VECTOR_TYPE,strMsg, 0);			
        }
        /// <summary>
        /// Unlike the other factories, this one reads ex.Message, so ex must not be null or the
        /// format call throws NullReferenceException before any exception is built.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CREATE_TESTBENCH_FAILED(Exception ex)
        {
            // The inner message is repeated in this text and ex is also kept as the inner
            // exception; ex.Message "File missing." yields "Error during loading of the requested
            // Testbench library occurred. File missing.".
            string strMsg = String.Format("Error during loading of the requested Testbench library occurred. {0}", ex.Message);
            return new TestbenchPortException_impl(ex,(ulong)TestbenchErrorCodes.eCOMMON_CREATE_TESTBENCH_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// The argument name is inserted as given; passing nameof(x) from the caller keeps the text
        /// in step with parameter renames.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_NULL(Exception innerEx,string argument)
        {
            string strMsg = String.Format("The argument {0} must not be null.", argument);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_ARGUMENT_NULL,strMsg, 0);			
        }
        /// <summary>
        /// valueRange is free text inserted verbatim; "0 .. 100" gives "Valid values are: 0 ..
        /// 100.", and a range text that already ends in '.' produces "..".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ARGUMENT_OUT_OF_RANGE(Exception innerEx,string argument, string valueRange)
        {
            string strMsg = String.Format("The argument {0} is out of range. Valid values are: {1}.", argument, valueRange);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_ARGUMENT_OUT_OF_RANGE,strMsg, 0);			
        }
        /// <summary>
        /// The capture factories from here on take no arguments beyond innerEx and produce fixed
        /// texts, so details about the failed capture operation are carried only by the inner
        /// exception.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_CLEAR_CONFIGURATION_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to clear the capture configuration.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_CLEAR_CONFIGURATION_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text for a failed data fetch; see INVALID_METHODCALL_FETCH for the separate case
        /// where Fetch is refused during file storage.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_FETCH_DATA(Exception innerEx)
        {
            string strMsg = String.Format("Failed to fetch capture data.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_COULD_NOT_FETCH_DATA,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_SET_VARIABLES(Exception innerEx)
        {
            string strMsg = String.Format("Failed to set the list of capture variables.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_COULD_NOT_SET_VARIABLES,strMsg, 0);			
        }
        /// <summary>
        /// Start and stop failures have separate codes and texts, so a caller can tell which
        /// transition failed from the code alone.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE(Exception innerEx)
        {
            string strMsg = String.Format("Failed to start capturing.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE(Exception innerEx)
        {
            string strMsg = String.Format("Failed to stop capturing.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE,strMsg, 0);			
        }
        /// <summary>
        /// The getter and setter failures for downsampling and duration unit each have their own
        /// code, four factories in all.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_DOWNSAMPLING_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to get the downsampling factor.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_GET_DOWNSAMPLING_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_DURATION_UNIT_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to get the duration unit.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_GET_DURATION_UNIT_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_GET_STATE_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to get the current capture state.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_GET_STATE_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_SET_DOWNSAMPLING_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to set the downsampling factor.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_SET_DOWNSAMPLING_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CAPTURE_SET_DURATION_UNIT_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to set the duration unit.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURE_SET_DURATION_UNIT_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Reports the code eCOMMON_CAPTURERESULT_READ_FAILED, whose name differs from the factory
        /// name; the string passed as file is printed after "Reason:", so whatever the caller
        /// supplies, path or explanation, appears there.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURERESULTREADER_LOAD_FAILED(Exception innerEx,string file)
        {
            string strMsg = String.Format("Could not read CaptureResult. Reason: {0}.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURERESULT_READ_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Mirrors the reader factory with eCOMMON_CAPTURERESULT_SAVE_FAILED; again the file string
        /// fills the "Reason:" slot.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CAPTURERESULTWRITER_SAVE_FAILED(Exception innerEx,string file)
        {
            string strMsg = String.Format("Could not save CaptureResult. Reason: {0}.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CAPTURERESULT_SAVE_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text naming the Capture class; no information about why creation failed is added
        /// beyond innerEx.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_CREATE_CAPTURE(Exception innerEx)
        {
            string strMsg = String.Format("Could not create an instance of class Capture.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_CREATE_CAPTURE,strMsg, 0);			
        }
        /// <summary>
        /// Both values are wrapped in single quotes, so empty inputs stay visible as ''; "Speed"
        /// and "Fast" give "...for variable 'Speed' and signal group 'Fast'.".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE(Exception innerEx,string variable, string signalGroup)
        {
            string strMsg = String.Format("Could not extract the signal value for variable '{0}' and signal group '{1}'.", variable, signalGroup);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE,strMsg, 0);			
        }
        /// <summary>
        /// Getting and setting retriggering have separate codes, with fixed texts in both
        /// directions.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_GET_RETRIGGERING(Exception innerEx)
        {
            string strMsg = String.Format("Could not get retriggering.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_GET_RETRIGGERING,strMsg, 0);			
        }
        /// <summary>
        /// The path is inserted without quotes, so a path containing spaces runs straight into the
        /// surrounding words.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_OPEN_FILE(Exception innerEx,string file)
        {
            string strMsg = String.Format("Could not open file {0}.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_OPEN_FILE,strMsg, 0);			
        }
        /// <summary>
        /// Save counterpart of COULD_NOT_OPEN_FILE, same formatting rules.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SAVE_FILE(Exception innerEx,string file)
        {
            string strMsg = String.Format("Could not save file {0}.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_SAVE_FILE,strMsg, 0);			
        }
        /// <summary>
        /// The downsampling value arrives as a string and is inserted verbatim; a numeric caller
        /// must convert it first, which also fixes its formatting.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_DOWNSAMPLING(Exception innerEx,string downsampling)
        {
            string strMsg = String.Format("Could not set downsampling {0}.", downsampling);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_SET_DOWNSAMPLING,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_RETRIGGERING(Exception innerEx)
        {
            string strMsg = String.Format("Could not set retriggering.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_SET_RETRIGGERING,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_TASK_NAME(Exception innerEx)
        {
            string strMsg = String.Format("Could not set the capture task name.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_SET_TASK_NAME,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text; the offending condition text is not included, unlike TRIGGER_SYNTAX_ERROR,
        /// which inserts it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_COULD_NOT_SET_TRIGGERCONDITION(Exception innerEx)
        {
            string strMsg = String.Format("Failed to set the trigger condition.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_COULD_NOT_SET_TRIGGERCONDITION,strMsg, 0);			
        }
        /// <summary>
        /// Distinguishes building signal data from a SignalDescriptionSet (group) from building it
        /// from a single SignalDescription in the next factory.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_CREATE_SIGNALGROUPVALUE_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Could not create numeric signal data from a SignalDescriptionSet.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CREATE_SIGNALGROUPVALUE_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_CREATE_SIGNALVALUE_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Could not create numeric signal data from a SignalDescription.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_CREATE_SIGNALVALUE_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// The define name is inserted without quotes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_DEFINE_NOT_AVAILABLE(Exception innerEx,string define)
        {
            string strMsg = String.Format("Define {0} not available.", define);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_DEFINE_NOT_AVAILABLE,strMsg, 0);			
        }
        /// <summary>
        /// The reason text is followed by a period, so a reason that ends in '.' yields "..".
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_DESTROYONTARGET_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("An error occurred when destroying. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_DESTROYONTARGET_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text about the signal generator's elapsed time; no time value is carried.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ELAPSEDTIME_FAILED(Exception innerEx)
        {
            string strMsg = String.Format("Failed to get the elapsed time of the signal generator.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_ELAPSEDTIME_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Takes no name even though the text speaks of an alias, so the missing alias is not part
        /// of the message.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_ELEMENT_NOT_FOUND(Exception innerEx)
        {
            string strMsg = String.Format("The specified alias name does not exist.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_ELEMENT_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// Access failure on an existing file, kept apart from FILE_NOT_FOUND by its own code.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_FILE_ACCESS_ERROR(Exception innerEx,string file)
        {
            string strMsg = String.Format("The file {0} cannot be accessed.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_FILE_ACCESS_ERROR,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_FILE_NOT_FOUND(Exception innerEx,string file)
        {
            string strMsg = String.Format("A file with the name {0} is not found.", file);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_FILE_NOT_FOUND,strMsg, 0);			
        }
        /// <summary>
        /// requestInfo names the requested item; it is inserted without quotes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INFO_NOT_AVAILABLE(Exception innerEx,string requestInfo)
        {
            string strMsg = String.Format("The requested information {0} is not available.", requestInfo);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INFO_NOT_AVAILABLE,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_INSTANCE_ERROR(Exception innerEx)
        {
            string strMsg = String.Format("Object creation or retrieval failed.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INSTANCE_ERROR,strMsg, 0);			
        }
        /// <summary>
        /// The text states the rule of a positive floating point duration, but the factory does not
        /// check any value; callers validate before calling.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_DURATION(Exception innerEx)
        {
            string strMsg = String.Format("Invalid duration value. Duration has to be a positive floating point number.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INVALID_DURATION,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text for calling Fetch() while capture data is being stored to file.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_METHODCALL_FETCH(Exception innerEx)
        {
            string strMsg = String.Format("It is not possible to call the method Fetch() while storing capture data to file.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INVALID_METHODCALL_FETCH,strMsg, 0);			
        }
        /// <summary>
        /// vendorCodeDescription defaults to "" and is passed through the five-argument
        /// constructor; the fixed message itself does not include it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_PORT_SETTING(Exception innerEx,string vendorCodeDescription="")
        {
            string strMsg = String.Format("Setting value out of range or unknown setting option.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INVALID_PORT_SETTING,strMsg, 0, vendorCodeDescription);			
        }
        /// <summary>
        /// Same five-argument path as INVALID_PORT_SETTING, but vendorCodeDescription has no
        /// default here, so every caller must supply it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_INVALID_STATE(Exception innerEx,string vendorCodeDescription)
        {
            string strMsg = String.Format("This method can not be called in this state.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_INVALID_STATE,strMsg, 0, vendorCodeDescription);			
        }
        public static TestbenchPortException Create_eCOMMON_IRREGULAR_OPEN_CALL(Exception innerEx)
        {
            // Fixed text; the factory does not inspect any CaptureResult to decide whether it is
            // empty.
            string strMsg = String.Format("Open can be called on a empty CaptureResult, only.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_IRREGULAR_OPEN_CALL,strMsg, 0);			
        }
        /// <summary>
        /// Generic load failure with a free-text reason, distinct from LOADTOTARGET_FAILED and
        /// CREATE_TESTBENCH_FAILED.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_LOAD_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("Loading failed. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_LOAD_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_LOADTOTARGET_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("Could not load to target. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_LOADTOTARGET_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// The escaped \" sequences put literal double quotes around the expected version pattern
        /// in the message.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_MDF_VERSION_INVALID_FORMAT(Exception innerEx)
        {
            string strMsg = String.Format("Invalid format of specified version. Use \"MAJOR.MINOR[.MAINTENANCE]\".");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_MDF_VERSION_INVALID_FORMAT,strMsg, 0);			
        }
        /// <summary>
        /// The version is wrapped in literal double quotes, so "3.0" appears as Version "3.0" not
        /// supported.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_MDF_VERSION_NOT_SUPPORTED(Exception innerEx,string version)
        {
            string strMsg = String.Format("Version \"{0}\" not supported.", version);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_MDF_VERSION_NOT_SUPPORTED,strMsg, 0);			
        }
        /// <summary>
        /// Fixed text; the requested buffer size is not reported.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_MEM_BUFSIZE(Exception innerEx)
        {
            string strMsg = String.Format("Could not set buffersize.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_MEM_BUFSIZE,strMsg, 0);			
        }
        /// <summary>
        /// The parameter is named signalName, but the text speaks of any element; the name is
        /// wrapped in single quotes.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NAME_ALREADY_EXISTS(Exception innerEx,string signalName)
        {
            string strMsg = String.Format("An element with the name '{0}' already exists.", signalName);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NAME_ALREADY_EXISTS,strMsg, 0);			
        }
        /// <summary>
        /// No port and PORT_NOT_AVAILABLE are separate codes; only the latter forwards a vendor
        /// message.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NO_PORT(Exception innerEx)
        {
            string strMsg = String.Format("No port available.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NO_PORT,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_NO_VARIABLE(Exception innerEx)
        {
            string strMsg = String.Format("No variable for logging set.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NO_VARIABLE,strMsg, 0);			
        }
        /// <summary>
        /// Despite its name, the fixed text says the feature is unsupported by the vendor, and no
        /// feature name is recorded.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NOT_IMPLEMENTED(Exception innerEx)
        {
            string strMsg = String.Format("The requested feature is not supported by this vendor.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NOT_IMPLEMENTED,strMsg, 0);			
        }
        /// <summary>
        /// The operation name is inserted without quotes, so callers pass the operation's readable
        /// name.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_NOT_SUPPORTED(Exception innerEx,string operation)
        {
            string strMsg = String.Format("Operation {0} is not supported.", operation);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_NOT_SUPPORTED,strMsg, 0);			
        }
        /// <summary>
        /// The message is the same text on every call and carries no details, so the cause of the
        /// failure is available only through innerEx.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_OTHER_FAIL(Exception innerEx)
        {
            string strMsg = String.Format("In case the given error is not defined in this version of the XIL Standard, this error code should be used.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_OTHER_FAIL,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_PAUSE_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("An error occurred when trying to pause execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_PAUSE_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// vendorMsg goes to the constructor's fifth argument and is not part of the fixed message;
        /// it has no default, so callers must pass it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_PORT_CONFIGURATION_FAILED(Exception innerEx,string vendorMsg)
        {
            string strMsg = String.Format("Port configuration could not be completed successfully.");
            return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_PORT_CONFIGURATION_FAILED, strMsg, 0, vendorMsg);
        }
        /// <summary>
        /// Same five-argument pattern as PORT_CONFIGURATION_FAILED, with vendorMsg required.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_PORT_NOT_AVAILABLE(Exception innerEx, string vendorMsg)
        {
            string strMsg = String.Format("Port not available.");
            return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_PORT_NOT_AVAILABLE, strMsg, 0, vendorMsg);
        }
        /// <summary>
        /// Reason-based factory like LOAD_FAILED; the reason is followed by a period in the text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SAVE_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("Saving failed. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_SAVE_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// Start, pause, stop and state-request failures each have their own code and take a
        /// free-text reason.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_START_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("An error occurred when trying to start execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_START_FAILED,strMsg, 0);			
        }
        /// <summary>
        /// The start and stop trigger factories take no arguments and report which trigger was
        /// missing only through the code and fixed text.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_START_TRIGGER_NOT_SET(Exception innerEx)
        {
            string strMsg = String.Format("Start trigger not set.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_START_TRIGGER_NOT_SET,strMsg, 0);			
        }
        /// <summary>
        /// The reason string is inserted verbatim after "Reason:", followed by a period.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_STATEREQUEST_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("An error occurred when requesting execution state. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_STATEREQUEST_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_STOP_FAILED(Exception innerEx,string reason)
        {
            string strMsg = String.Format("An error occurred when trying to stop execution. Reason: {0}.", reason);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_STOP_FAILED,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_STOP_TRIGGER_NOT_SET(Exception innerEx)
        {
            string strMsg = String.Format("Stop trigger not set.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_STOP_TRIGGER_NOT_SET,strMsg, 0);			
        }
        /// <summary>
        /// The task name is inserted without quotes; COULD_NOT_SET_TASK_NAME is the separate case
        /// for failing to set it.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_TASK_NOT_AVAILABLE(Exception innerEx,string task)
        {
            string strMsg = String.Format("Task {0} not available.", task);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_TASK_NOT_AVAILABLE,strMsg, 0);			
        }
        /// <summary>
        /// The trigger condition is inserted verbatim, so a condition text that contains braces is
        /// safe here because it is an argument, not part of the format string.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_TRIGGER_SYNTAX_ERROR(Exception innerEx,string triggerCondition)
        {
            string strMsg = String.Format("Syntax error in trigger condition {0}.", triggerCondition);
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_TRIGGER_SYNTAX_ERROR,strMsg, 0);			
        }
        /// <summary>
        /// Distinguishes a client-requested stop from a runtime error in the next factory; neither
        /// includes script details.
        /// </summary>
        public static TestbenchPortException Create_eCOMMON_SCRIPT_CLIENT_TRIGGERED_STOP(Exception innerEx)
        {
            string strMsg = String.Format("Running script was stopped by Client.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_SCRIPT_CLIENT_TRIGGERED_STOP,strMsg, 0);			
        }
        public static TestbenchPortException Create_eCOMMON_SCRIPT_RUNTIME_ERROR(Exception innerEx)
        {
            string strMsg = String.Format("Running script was stopped by script runtime error.");
            return new TestbenchPortException_impl(innerEx,(ulong)TestbenchErrorCodes.eCOMMON_SCRIPT_RUNTIME_ERROR,strMsg, 0);			
        }
		/// <summary>
		/// Fixed text covering both a count mismatch between values and names and a type mismatch
		/// with the variables; the code does not say which one applied.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_INCONSISTENCE_PARAMETER(Exception innerEx)
		{
			string strMsg = String.Format("The number of values is inconsistent with number of names or types fit not to variables.");
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_INCONSISTENCE_PARAMETER, strMsg, 0);
		}
		/// <summary>
		/// Only the argument name is reported, not the expected or actual array size.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_ARGUMENT_SIZE_MISMATCH(Exception innerEx, string argument)
		{
			string strMsg = String.Format("The argument {0} does not match the expected array size.", argument);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_ARGUMENT_SIZE_MISMATCH, strMsg, 0);
		}
		/// <summary>
		/// The text covers both the argument and its elements, so a single bad element in an array
		/// reports the whole argument.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_ARGUMENT_TYPE_MISMATCH(Exception innerEx, string argument)
		{
			string strMsg = String.Format("The argument {0} or one of its elements does not match the expected data type.", argument);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_ARGUMENT_TYPE_MISMATCH, strMsg, 0);
		}
		/// <summary>
		/// Fixed text; the timeout duration is not recorded.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_TIMEOUT_OCCURED(Exception innerEx)
		{
			string strMsg = String.Format("A timeout occured.");
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_TIMEOUT_OCCURED, strMsg, 0);
		}
		/// <summary>
		/// Syntax counterpart of IDENTIFIER_NOT_FOUND, with the identifier inserted without quotes.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_IDENTIFIER_SYNTAX_ERROR(Exception innerEx, string identifier)
		{
			string strMsg = String.Format("Identifier {0} does not comply with the required syntax.", identifier);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_IDENTIFIER_SYNTAX_ERROR, strMsg, 0);
		}
		/// <summary>
		/// The constraint text is inserted verbatim after "Constraint violated:" and followed by a
		/// period.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_CONSISTENCY_CHECK_FAILED(Exception innerEx, string constraint)
		{
			string strMsg = String.Format("Constraint violated: {0}.", constraint);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_CONSISTENCY_CHECK_FAILED, strMsg, 0);
		}
		/// <summary>
		/// Read failure for a script parameter, reporting only the parameter name.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_SCRIPT_READ_PARAMETER_FAILED(Exception innerEx, string parameter)
		{
			string strMsg = String.Format("Parameter {0} could not be read.", parameter);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_SCRIPT_READ_PARAMETER_FAILED, strMsg, 0);
		}
		/// <summary>
		/// Used when a parameter's type cannot be written, as opposed to a write attempt that
		/// failed at run time.
		/// </summary>
		public static TestbenchPortException Create_eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE(Exception innerEx, string parameter)
		{
			string strMsg = String.Format("Parameter {0} has a type that is not writeable.", parameter);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE, strMsg, 0);
		}
		public static TestbenchPortException Create_eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED(Exception innerEx, string parameter, string reason)
		{
			// Unlike most reason texts, this one has a space before the colon and no closing
			// period; "Gain" and "read only" give "Parameter Gain could not be written. Reason :
			// read only".
			string strMsg = String.Format("Parameter {0} could not be written. Reason : {1}", parameter, reason);
			return new TestbenchPortException_impl(innerEx, (ulong)TestbenchErrorCodes.eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED, strMsg, 0);
		}


	    //begin MA only
        public static TestbenchPortException Create_eMA_COULD_NOT_READ_VARIABLE(Exception innerEx,string identifier, string vendorCodeDescription = "")
        {
            // error is declared first and assigned after the message is chosen; the write factory
            // below follows the same flow.
            UInt64 error;
			string strMsg;
            // IsNullOrEmpty treats null and "" alike; in both cases the message is an empty
            // string, not a sentence with empty quotes, while a whitespace-only identifier still
            // gets the full sentence.
            if (String.IsNullOrEmpty(identifier))
            {
                strMsg = string.Empty;
            }
            else
            {
                // For "Speed" the text is "Could not read the variable 'Speed'.".
                strMsg = String.Format("Could not read the variable '{0}'.", identifier);
            }
            error = (ulong)TestbenchErrorCodes.eMA_COULD_NOT_READ_VARIABLE;
            // vendorCodeDescription defaults to "" and travels through the five-argument
            // constructor regardless of which message branch was taken.
            return new TestbenchPortException_impl(innerEx, error, strMsg, 0, vendorCodeDescription);
        }

        /// <summary>
        /// Mirror of the read factory: an empty or null identifier yields an empty message,
        /// otherwise "Could not write the variable '...'." with the name quoted.
        /// </summary>
        public static TestbenchPortException Create_eMA_COULD_NOT_WRITE_VARIABLE(Exception innerEx, string identifier, string vendorCodeDescription = "")
        {
            UInt64 error;
			string strMsg;
            if(String.IsNullOrEmpty(identifier))
            {
                strMsg = string.Empty;
            }
            else
            {
                strMsg = String.Format("Could not write the variable '{0}'.", identifier);
            }
            // The only difference from the read factory apart from the verb is the
            // eMA_COULD_NOT_WRITE_VARIABLE code chosen here.
            error = (ulong)TestbenchErrorCodes.eMA_COULD_NOT_WRITE_VARIABLE;
            return new TestbenchPortException_impl(innerEx, error, strMsg, 0, vendorCodeDescription);
        }
 	    //end MA only
    }
}

namespace TorveVia.Interface.Enum.Error
{
    /// <summary>
    /// Error codes for Testbench-API applications.
    /// </summary>
    public enum TestbenchErrorCodes
    {
        /// <summary>
        /// Common Error: The given or requested index id outside an allowed range.
        /// </summary>
        eCOMMON_ARGUMENT_OUT_OF_RANGE = 1000,

        /// <summary>
        /// Common Error: Could not open file.
        /// </summary>
        eCOMMON_COULD_NOT_OPEN_FILE = 1001,

        /// <summary>
        /// Common Error: Could not save file.
        /// </summary>
        eCOMMON_COULD_NOT_SAVE_FILE = 1002,

        /// <summary>
        /// Common Error: Define is not available.
        /// </summary>
        eCOMMON_DEFINE_NOT_AVAILABLE = 1003,

        /// <summary>
        /// Common Error: Element is not found.
        /// </summary>
        eCOMMON_ELEMENT_NOT_FOUND = 1005,

        /// <summary>
        /// Common Error: Error during file accessing.
        /// </summary>
        eCOMMON_FILE_ACCESS_ERROR = 1006,

        /// <summary>
        /// Common Error: Identifier is not found.
        /// </summary>
        eCOMMON_IDENTIFIER_NOT_FOUND = 1007,

        /// <summary>
        /// Common Error: Vector content does not correspond to meta data - number of entries does not match.
        /// </summary>
        eCOMMON_INCONSISTENT_VECTOR_SIZES = 1008,

        /// <summary>
        /// Common Error: SignalGroup content does not correspond to meta data - number of entries in X-Axis does not match.
        /// </summary>
        eCOMMON_INCONSISTENT_XVECTOR_SIZES = 1009,

        /// <summary>
        /// Common Error: SignalGroup content does not correspond to meta data - number of entries in Y-Axes does not match.
        /// </summary>
        eCOMMON_INCONSISTENT_YVECTOR_SIZES = 1010,

        /// <summary>
        /// Common Error: Index for vector / matrix access is too large.
        /// </summary>
        eCOMMON_INDEX_OUT_OF_RANGE = 1011,

        /// <summary>
        /// Common Error: Some Information is not available.
        /// </summary>
        eCOMMON_INFO_NOT_AVAILABLE = 1012,

        /// <summary>
        /// Common Error: Duration is not supported.
        /// </summary>
        eCOMMON_INVALID_DURATION = 1013,

        /// <summary>
        /// Common Error: Provided buffer is too small to contain all values.
        /// </summary>
        eCOMMON_MEM_BUFSIZE = 1017,

        /// <summary>
        /// Common Error: Given name was not found.
        /// </summary>
        eCOMMON_NAME_NOT_FOUND = 1018,

        /// <summary>
        /// Common Error: No port was found with the given name.
        /// </summary>
        eCOMMON_NO_PORT = 1019,

        /// <summary>
        /// Common Error: No variable was found with the given name.
        /// </summary>
        eCOMMON_NO_VARIABLE = 1020,

        /// <summary>
        /// Common Error: Configured trigger contains no signal, but this is required.
        /// </summary>
        eCOMMON_START_TRIGGER_NOT_SET = 1021,

        /// <summary>
        /// Common Error: Configured stop trigger could not be evaluated.
        /// </summary>
        eCOMMON_STOP_TRIGGER_NOT_SET = 1022,

        /// <summary>
        /// Common Error: Syntax error in trigger expression.
        /// </summary>
        eCOMMON_TRIGGER_SYNTAX_ERROR = 1023,

        /// <summary>
        /// Common Error: Variable is not found.
        /// </summary>
        eCOMMON_VARIABLE_NOT_FOUND = 1024,

        /// <summary>
        /// Common Error: Irregular open call. Close applications normally.
        /// </summary>
        eCOMMON_IRREGULAR_OPEN_CALL = 1025,

        /// <summary>
        /// Common Error: Accessed port is not already open/added.
        /// </summary>
        eCOMMON_PORT_NOT_AVAILABLE = 1026,

        /// <summary>
        /// Common Error: Accessed task is not found.
        /// </summary>
        eCOMMON_TASK_NOT_AVAILABLE = 1027,

        /// <summary>
        /// Common Error: SignalGroup content does not correspond to meta data - number of entries in X-Axis and Y-Axes does not match.
        /// </summary>
        eCOMMON_INCONSISTENT_X_Y_SIGNALGROUP_SIZES = 1028,

        /// <summary>
        /// Common Error: SignalGroup content does not correspond to meta data - number of entries in Y-Axes does not match.
        /// </summary>
        eCOMMON_INCONSISTENT_Y_SIGNALGROUP_SIZES = 1029,

        /// <summary>
        /// Common Error: Index of start value is not found.
        /// </summary>
        eCOMMON_INDEX_OF_START_VALUE_NOT_FOUND = 1030,

        /// <summary>
        /// Common Error: Index of end value is not found.
        /// </summary>
        eCOMMON_INDEX_OF_END_VALUE_NOT_FOUND = 1031,

        /// <summary>
        /// Common Error: Start index greater than end index.
        /// </summary>
        eCOMMON_STARTINDEX_GREATER_THAN_ENDINDEX = 1032,

        /// <summary>
        /// Common Error: Not supported feature of Port/device.
        /// </summary>
        eCOMMON_NOT_SUPPORTED = 1033,

        /// <summary>
        /// Common Error: Could not set downsampling.
        /// </summary>
        eCOMMON_COULD_NOT_SET_DOWNSAMPLING = 1034,

        /// <summary>
        /// Common Error: Object can not be set because object with the same name or file-path already exists.
        /// </summary>
        eCOMMON_NAME_ALREADY_EXISTS = 1036,

        /// <summary>
        /// Common Error: File can not be found on specified path.
        /// </summary>
        eCOMMON_FILE_NOT_FOUND = 1037,

        /// <summary>
        /// Common Error: Method call failed.
        /// </summary>
        eCOMMON_LOAD_FAILED = 1038,

        /// <summary>
        /// Common Error: Invalid fetch method for requested Information.
        /// </summary>
        eCOMMON_INVALID_METHODCALL_FETCH = 1039,

        /// <summary>
        /// Common Error: Vector type is not supported (i.e. char is not supported type).
        /// </summary>
        eCOMMON_WRONG_VECTOR_TYPE = 1040,

        /// <summary>
        /// Common Error: Operation not allowed in actual state of instance.
        /// </summary>
        eCOMMON_INVALID_STATE = 1041,

        /// <summary>
        /// Common Error: No MDF Version can be found or set variable is unkown.
        /// </summary>
        eCOMMON_MDF_VERSION_NOT_SUPPORTED = 1042,

        /// <summary>
        /// Common Error: MDF Version is formated wrong.
        /// </summary>
        eCOMMON_MDF_VERSION_INVALID_FORMAT = 1043,

        /// <summary>
        /// Common Error: CaptureResult read failed.
        /// </summary>
        eCOMMON_CAPTURERESULT_READ_FAILED = 1044,

        /// <summary>
        /// Common Error: CaptureResult save failed.
        /// </summary>
        eCOMMON_CAPTURERESULT_SAVE_FAILED = 1045,

        /// <summary>
        /// Common Error: setting for device is not valid.
        /// </summary>
        eCOMMON_INVALID_PORT_SETTING = 1046,

        /// <summary>
        /// Common Error: Could not configure ports.
        /// </summary>
        eCOMMON_PORT_CONFIGURATION_FAILED = 1047,

        /// <summary>
        /// Common Error: Feature not implemented yet.
        /// </summary>
        eCOMMON_NOT_IMPLEMENTED = 1048,

        /// <summary>
        /// Common Error: Base instance error.
        /// </summary>
        eCOMMON_INSTANCE_ERROR = 1050,

        /// <summary>
        /// Common Error: LoadToTarget failed.
        /// </summary>
        eCOMMON_LOADTOTARGET_FAILED = 1051,

        /// <summary>
        /// Common Error: Start failed.
        /// </summary>
        eCOMMON_START_FAILED = 1052,

        /// <summary>
        /// Common Error: Stop failed.
        /// </summary>
        eCOMMON_STOP_FAILED = 1053,

        /// <summary>
        /// Common Error: State request failed.
        /// </summary>
        eCOMMON_STATEREQUEST_FAILED = 1054,

        /// <summary>
        /// Common Error: Pause failed.
        /// </summary>
        eCOMMON_PAUSE_FAILED = 1055,

        /// <summary>
        /// Common Error: Save failed.
        /// </summary>
        eCOMMON_SAVE_FAILED = 1056,

        /// <summary>
        /// Common Error: DestroyOnTarget failed.
        /// </summary>
        eCOMMON_DESTROYONTARGET_FAILED = 1057,

        /// <summary>
        /// Common Error: Creation of testbenchport.
        /// </summary>
        eCOMMON_CREATE_TESTBENCH_FAILED = 1058,

        /// <summary>
        /// Common Error: Method has been called with one or more null pointer as parameter(s).
        /// </summary>
        eCOMMON_ARGUMENT_NULL = 1059,

        /// <summary>
        /// Common Error: Creation of signal value failed.
        /// </summary>
        eCOMMON_CREATE_SIGNALVALUE_FAILED = 1060,

        /// <summary>
        /// Common Error: Creation of signal group value failed.
        /// </summary>
        eCOMMON_CREATE_SIGNALGROUPVALUE_FAILED = 1061,

        /// <summary>
        /// Common Error: Capture could not be created.
        /// </summary>
        eCOMMON_COULD_NOT_CREATE_CAPTURE = 1062,

        /// <summary>
        /// Common Error: Could not set Task name.
        /// </summary>
        eCOMMON_COULD_NOT_SET_TASK_NAME = 1063,

        /// <summary>
        /// Common Error: Could not extract signal-value.
        /// </summary>
        eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE = 1072,

        /// <summary>
        /// Common Error: Data could not be fetched from capture.
        /// </summary>
        eCOMMON_CAPTURE_COULD_NOT_FETCH_DATA = 1073,

        /// <summary>
        /// Common Error: Clear configuration failed.
        /// </summary>
        eCOMMON_CAPTURE_CLEAR_CONFIGURATION_FAILED = 1074,

        /// <summary>
        /// Common Error: Could not get downsampling.
        /// </summary>
        eCOMMON_CAPTURE_GET_DOWNSAMPLING_FAILED = 1075,

        /// <summary>
        /// Common Error: Set duration unit failed.
        /// </summary>
        eCOMMON_CAPTURE_SET_DURATION_UNIT_FAILED = 1076,

        /// <summary>
        /// Common Error: Get duration unit failed.
        /// </summary>
        eCOMMON_CAPTURE_GET_DURATION_UNIT_FAILED = 1077,

        /// <summary>
        /// Common Error: Capture could not be started.
        /// </summary>
        eCOMMON_CAPTURE_COULD_NOT_START_CAPTURE = 1078,

        /// <summary>
        /// Common Error: Could not set variables of capture.
        /// </summary>
        eCOMMON_CAPTURE_COULD_NOT_SET_VARIABLES = 1079,

        /// <summary>
        /// Common Error: Trigger condition could not be set.
        /// </summary>
        eCOMMON_COULD_NOT_SET_TRIGGERCONDITION = 1080,

        /// <summary>
        /// Common Error: Could not get capture state.
        /// </summary>
        eCOMMON_CAPTURE_GET_STATE_FAILED = 1081,

        /// <summary>
        /// Common Error: Capture could not be stopped.
        /// </summary>
        eCOMMON_CAPTURE_COULD_NOT_STOP_CAPTURE = 1082,

        /// <summary>
        /// Common Error: Elapsed time could not be determined.
        /// </summary>
        eCOMMON_ELAPSEDTIME_FAILED = 1085,

        /// <summary>
        /// Common Error: Could not get Retriggering.
        /// </summary>
        eCOMMON_COULD_NOT_GET_RETRIGGERING = 1086,

        /// <summary>
        /// Common Error: Could not set Retriggering.
        /// </summary>
        eCOMMON_COULD_NOT_SET_RETRIGGERING = 1087,

        /// <summary>
        /// Common Error: Set downsampling failed.
        /// </summary>
        eCOMMON_CAPTURE_SET_DOWNSAMPLING_FAILED = 1088,

        /// <summary>
        /// Common Error: Two or more parameters don't match.
        /// </summary>
        eCOMMON_INCONSISTENCE_PARAMETER = 1089,

        /// <summary>
        /// Common Error: Stop of test sequence triggered from client script.
        /// </summary>
        eCOMMON_SCRIPT_CLIENT_TRIGGERED_STOP = 1091,

        /// <summary>
        /// Common Error: Runtime error in client script.
        /// </summary>
        eCOMMON_SCRIPT_RUNTIME_ERROR = 1092,

        /// <summary>
        /// Common Error: number of identifiers , and number of values don't match.
        /// </summary>
        eCOMMON_ARGUMENT_SIZE_MISMATCH = 1093,

        /// <summary>
        /// Common Error: Type of the identifiers and given values don't match.
        /// </summary>
        eCOMMON_ARGUMENT_TYPE_MISMATCH = 1094,

        /// <summary>
        /// Common Error: Timeout occurs during read.
        /// </summary>
        eCOMMON_TIMEOUT_OCCURED = 1095,

        /// <summary>
        /// Common Error: An  identifier is in a wrong format.
        /// </summary>
        eCOMMON_IDENTIFIER_SYNTAX_ERROR = 1096,

        /// <summary>
        /// Common Error: Consistency of Capture Configuration contradicts to Scope feature.
        /// </summary>
        eCOMMON_CONSISTENCY_CHECK_FAILED = 1097,

        /// <summary>
        /// Common Error: The evaluation of the given expression resulted in an error.
        /// </summary>
        eCOMMON_SCRIPT_READ_PARAMETER_FAILED = 1098,

        /// <summary>
        /// Common Error: The type of the parameter value can not be written.
        /// </summary>
        eCOMMON_SCRIPT_PARAMETER_TYPE_NOT_WRITABLE = 1099,

        /// <summary>
        /// Common Error: Writing of the parameter value failed.
        /// </summary>
        eCOMMON_SCRIPT_WRITE_PARAMETER_FAILED = 1100,

        /// <summary>
        /// Common Error: Syntax error in given expression.
        /// </summary>
        eCOMMON_EXPRESSION_SYNTAX_ERROR = 1101,

        /// <summary>
        /// Common Error: Some methods have failed without any other specified failure and/or without any error description.
        /// </summary>
        eCOMMON_OTHER_FAIL = 1999,

        /// <summary>
        /// Diagnosis Error: Some unknown communication error occurred.
        /// </summary>
        eDIAG_COMMUNICATION_ERROR = 2000,

        /// <summary>
        /// Diagnosis Error: The specified device is not connected.
        /// </summary>
        eDIAG_DEVICE_NOT_CONNECTED = 2001,

        /// <summary>
        /// Diagnosis Error: The job was called with wrong/to much/ to less input parameters.
        /// </summary>
        eDIAG_INVALID_PARAMETERS_FOR_JOB = 2002,

        /// <summary>
        /// Diagnosis Error: The ECU answered that no data can be taken.
        /// </summary>
        eDIAG_NEG_ACKNOWLEDGE = 2003,

        /// <summary>
        /// Diagnosis Error: Some timeout occurred. No answer of the addressed ECU.
        /// </summary>
        eDIAG_TIMEOUT = 2005,

        /// <summary>
        /// Diagnosis Error: Taken Job name has been not available, this error is also may be throwing at job call time.
        /// </summary>
        eDIAG_UNKNOWN_ALIAS_NAME = 2006,

        /// <summary>
        /// Diagnosis Error: The specified ECU is unknown.
        /// </summary>
        eDIAG_UNKNOWN_ECU_ID = 2007,

        /// <summary>
        /// Diagnosis Error: The specified job is unknown.
        /// </summary>
        eDIAG_UNKNOWN_JOB = 2009,

        /// <summary>
        /// Diagnosis Error: The specified link name is unknown.
        /// </summary>
        eDIAG_UNKNOWN_LINK_NAME = 2010,

        /// <summary>
        /// Diagnosis Error: The specified measurement signal is unknown. 
        /// </summary>
        eDIAG_UNKNOWN_MEASUREMENT_SIGNAL = 2011,

        /// <summary>
        /// Diagnosis Error: The specified Project is unknown. 
        /// </summary>
        eDIAG_UNKNOWN_PROJECT = 2012,

        /// <summary>
        /// Error Code: Vehicle Vendor Information Table is not available. 
        /// </summary>
        eDIAG_UNKNOWN_VEHICLE_INFO_TABLE = 2013,

        /// <summary>
        /// Error Code: Unknown Data Identifier 
        /// </summary>
        eDIAG_UNKNOWN_DID = 2014,

        /// <summary>
        /// Error Code: No Support for the requested service in Emulated ECU 
        /// </summary>
        eDIAG_NO_SERVICE_PROVIDED = 2015,

        /// <summary>
        /// Error Code: No support for the status mask of DTC in Emulated ECU 
        /// </summary>
        eDIAG_DTC_STATUS_NOT_SUPPORTED = 2016,

        /// <summary>
        /// Error Code: No support for the status bit of DTC in Emulated ECU 
        /// </summary>
        eDIAG_STATUS_BYTE_NOT_SUPPORTED = 2017,

        /// <summary>
        /// EES Error: There is already an errorset with the choosen name.
        /// </summary>
        eEES_ERRORSET_ALREADY_EXISTS = 3000,

        /// <summary>
        /// EES Error: There is already an error with the choosen name.
        /// </summary>
        eEES_ERROR_ALREADY_EXISTS = 3001,

        /// <summary>
        /// EES Error: Hardware not accessible.
        /// </summary>
        eEES_HARDWARE_NOT_ACCESSIBLE = 3002,

        /// <summary>
        /// EES Error: Invalid configuration.
        /// </summary>
        eEES_INVALID_CONFIGURATION = 3003,

        /// <summary>
        /// EES Error: Some operation refused for which ecu is not in valid state.
        /// </summary>
        eEES_INVALID_STATE_FOR_OPERATION = 3004,

        /// <summary>
        /// EES Error: A Timeout occured.
        /// </summary>
        eEES_TIMEOUT_OCCURED = 3005,

        /// <summary>
        /// EES Error: Array length not equal.
        /// </summary>
        eEES_ARRAY_LENGTH_NOTEQUAL = 3006,

        /// <summary>
        /// EES Error: Could not be updated.
        /// </summary>
        eEES_UPDATE_FAILED = 3007,

        /// <summary>
        /// EES Error: Hardware configuration is invalid.
        /// </summary>
        eEES_INVALID_PORT_CONFIGURATION = 3008,

        /// <summary>
        /// EES Error: Activation of ErrorSets failed.
        /// </summary>
        eEES_ERRORSET_ACTIVATION_FAILED = 3009,

        /// <summary>
        /// Network Error: The specified Frame id is unknown.
        /// </summary>
        eNW_UNKNOWN_FRAME_ID = 7000,

        /// <summary>
        /// Network Error: The specified signal path is unknown.
        /// </summary>
        eNW_UNKNOWN_PATH = 7001,

        /// <summary>
        /// Network Error: The specified name is not known.
        /// </summary>
        eNW_UNKNOWN_NAME = 7002,

        /// <summary>
        /// Network Error: Running captire can not be modified.
        /// </summary>
        eNW_CAN_NOT_MODIFY_RUNNING_CAPTURE = 7003,

        /// <summary>
        /// Network Error: FrameFilterExpression is not valid.
        /// </summary>
        eNW_FRAME_FILTEREXPRESSION_SYNTAX_ERROR = 7004,

        /// <summary>
        /// Network Error: Id, name, frame-address or signalpath is unknown.
        /// </summary>
        eNW_UNKNOWN_ITEM = 7006,

        /// <summary>
        /// Network Error: The specified name is already in use.
        /// </summary>
        eNW_DUPLICATE_NAME = 7008,

        /// <summary>
        /// Network Error: The specified Frame id is already in use.
        /// </summary>
        eNW_DUPLICATE_FRAME_ID = 7010,

        /// <summary>
        /// Network Error: One of the specified bus fault sequences is started.
        /// </summary>
        eNW_CAN_NOT_MODIFY_STARTED_SEQUENCES = 7011,

        /// <summary>
        /// ModelAccess specific errors: SignalGenerator could not be created.
        /// </summary>
        eMA_COULD_NOT_CREATE_SIGNALGENERATOR = 8064,

        /// <summary>
        /// ModelAccess specific errors: Could not determine the type of the variable.
        /// </summary>
        eMA_COULD_NOT_GET_DATA_TYPE = 8065,

        /// <summary>
        /// ModelAccess specific errors: Could not read the variable.
        /// </summary>
        eMA_COULD_NOT_READ_VARIABLE = 8066,

        /// <summary>
        /// ModelAccess specific errors: Could not get any available tasks.
        /// </summary>
        eMA_COULD_NOT_GET_AVAILABLE_TASKS = 8067,

        /// <summary>
        /// ModelAccess specific errors: Could not get any available variables.
        /// </summary>
        eMA_COULD_NOT_GET_AVAILABLE_VARIABLES = 8068,

        /// <summary>
        /// ModelAccess specific errors: Could not write the variable.
        /// </summary>
        eMA_COULD_NOT_WRITE_VARIABLE = 8069,

        /// <summary>
        /// ModelAccess specific errors: Start simulation failed.
        /// </summary>
        eMA_START_SIMULATION_FAILED = 8070,

        /// <summary>
        /// ModelAccess specific errors: Stop simulation failed.
        /// </summary>
        eMA_STOP_SIMULATION_FAILED = 8071,

        /// <summary>
        /// ModelAccess specific errors: Download clientside parameters failed.
        /// </summary>
        eMA_DOWNLOAD_PARAMETER_SETS_FAILED = 8072,

        /// <summary>
        /// ModelAccess specific errors: TargetScriptExecution object failed to create.
        /// </summary>
        eMA_COULD_NOT_CREATE_TARGETSCRIPT = 8072,

        /// <summary>
        /// ModelAccess specific errors: simultaneous read and write variable count limit exceeded.
        /// </summary>
        eMA_SIMULTANEOUS_READ_WRITE_VAR_COUNT_LIMIT_EXCEEDED = 8073,

        /// <summary>
        /// ModelAccess specific errors: Pause simulation failed.
        /// </summary>
        eMA_PAUSE_SIMULATION_FAILED = 8074,

        /// <summary>
        /// No breakpoints available for trace based deployment.
        /// </summary>
        eMA_BREAKPOINT_MISSING = 8075
    }
}

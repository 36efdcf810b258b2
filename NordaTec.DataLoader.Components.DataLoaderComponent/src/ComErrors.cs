namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// Error codes of the pattern-file functions of DataLoaderLibrary (negative return values).
    /// </summary>
    public enum ComErrors
    {
        FAIL_OPEN_MDF_FILE = -101,
        INVALID_FILE_FORMAT = -102,
        UNSUPPORT_VERSION_MDF = -103,
        UNSUPPORT_VARIABLE_TYPE_MDF = -104,
        INPUTVALUE_OUT_OF_RANGE_MDF = -105,
        UNSUPPORT_UNSORT_MDF = -106,
        FAIL_OPEN_MATLAB_FILE = -111,
        UNSUPPORT_VARIABLE_TYPE_MAT = -112,
        INPUTVALUE_OUT_OF_RANGE_MAT = -113,
    }

    /// <summary>
    /// Channel operation kinds as the transfer logic names them: ConstValue is a channel scaled by
    /// gain/offset value lists (OperationTypes.Numerical), the other kind uses formulas.
    /// </summary>
    internal static class Logic
    {
        internal static class OperationModeIndex
        {
            internal const OperationTypes ConstValue = OperationTypes.Numerical;
        }
    }
}

/*
 * Lists integer result codes where zero means success and each failure has its own negative value;
 * the later members are aliases that reuse those values.
 */
namespace NordaTec.TcNgi.Components.Common
{
    public enum ReturnCode
    {
        Success = 0,
        ErrorNoFile= -1,
        ErrorFTP = -2,
        ErrorInvalidIPAddress = -3,
        ErrorNotSupported = -4,
        ErrorDifferSystemType = -5,
        ErrorOverlapCANID = -6,
        ErrorMismatchHashCode = -7,
        ErrorNotOperation = -8,
        ErrorNotSupportedFile = -9,
        /// <summary>
        /// Each alias equals the code it names, so ToString on such a value may return either name.
        /// </summary>
        r_SuccessCode = Success,
        sys_file = ErrorNoFile,
        sys_Otherwise = ErrorFTP,
        sys_Parameter = ErrorInvalidIPAddress,
        sys_NotSupported = ErrorNotSupported,
        // the names the TorveVia port (025) compares a transfer's result with
        ReturnCode_Success = Success,
        ReturnCode_NotImplementedError = ErrorNotSupported
    }
}

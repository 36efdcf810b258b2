/*
 * Maps a numeric error code to a localized message from the project resources. Zero or positive
 * codes mean no error and yield an empty string. Known negative MDF and MATLAB codes from
 * ComErrors each get their own text, and any other negative code falls back to a generic
 * undefined-error text.
 */
namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// DLComponentエラークラス
    /// </summary>
    public class DLComponentError
    {
        /// <summary>
        /// エラーメッセージを返す
        /// </summary>
        /// <param name="errNum">エラー番号</param>
        /// <returns>エラーメッセージ</returns>
        public static string GetErrMsg(int errNum)
        {
            // Any value of zero or above counts as success, so no resource lookup happens.
            if (errNum >= 0)
            {
                return "";
            }

            if (errNum == (int)ComErrors.FAIL_OPEN_MDF_FILE)
            {
                return Properties.Resources.TextFailOpenMdf;
            }
            else if (errNum == (int)ComErrors.INVALID_FILE_FORMAT)
            {
                return Properties.Resources.TextInvalidFileFormat;
            }
            else if (errNum == (int)ComErrors.UNSUPPORT_VERSION_MDF)
            {
                return Properties.Resources.TextUnsupportVersionMdf;
            }
            else if (errNum == (int)ComErrors.UNSUPPORT_VARIABLE_TYPE_MDF)
            {
                return Properties.Resources.TextUnsupportVariableType;
            }
            else if (errNum == (int)ComErrors.INPUTVALUE_OUT_OF_RANGE_MDF)
            {
                return Properties.Resources.TextInputValueOutOfRange;
            }
            else if (errNum == (int)ComErrors.UNSUPPORT_UNSORT_MDF)
            {
                return Properties.Resources.TextUnsupportUnsortMdf;
            }

            // This second chain handles MATLAB file codes and is reached only when none of the MDF
            // codes above matched.
            if (errNum == (int)ComErrors.FAIL_OPEN_MATLAB_FILE)
            {
                return Properties.Resources.TextFailOpenMat;
            }
            else if (errNum == (int)ComErrors.UNSUPPORT_VARIABLE_TYPE_MAT)
            {
                // Uses the same variable-type text as the MDF case, so the message alone doesn't
                // show which file format failed.
                return Properties.Resources.TextUnsupportVariableType;
            }
            else if (errNum == (int)ComErrors.INPUTVALUE_OUT_OF_RANGE_MAT)
            {
                return Properties.Resources.TextInputValueOutOfRange;
            }


            // Every negative code not matched by either chain ends here.
            return Properties.Resources.TextUndefineError;
        }
    }
}

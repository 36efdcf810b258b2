/*
 * Keeps a process-wide record of detected errors and, while LogEnabled is true, writes each one to
 * the event log as it is recorded. Every Detect overload builds an ErrorItem, appends it to one
 * static list and passes it to EventLog.WriteLog. The formatted overload and DetectBadElementError
 * only compose a message and then go through the plain-text overload. Detected, LastError and
 * LastErrorMessage read the same list, so they cover every error since the last Clear call.
 * Because this state is static, all callers in the process share it.
 */
using NordaTec.Components.ModelDef.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NordaTec.Components.ModelDef
{
    class Error
    {
        /// <summary>
        /// Shared by all callers. Entries stay in detection order, so the last one is the most
        /// recent, until Clear empties the list.
        /// </summary>
        private static List<ErrorItem> _Errors = new List<ErrorItem>();

        /// <summary>
        /// Starts true, so errors are logged until a caller sets LogEnabled to false. Clear does
        /// not reset it.
        /// </summary>
        private static bool _LogEnabled = true;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public Error()
        {
        }

        /// <summary>
        /// Errorリストを取得します。
        /// </summary>
        public static List<ErrorItem> Errors
        {
            get
            {
                return _Errors;
            }
        }

        /// <summary>
        /// ビルドエラーの有無を取得します。
        /// </summary>
        public static bool Detected
        {
            get
            {
                return 0 < _Errors.Count;
            }
        }

        /// <summary>
        /// 最後に起きたエラーを取得します。
        /// </summary>
        public static ErrorItem LastError
        {
            get
            {
                // With no errors recorded, null is returned instead of letting Last throw on an
                // empty list.
                if (!Detected)
                {
                    return null;
                }
                return _Errors.Last();
            }
        }

        /// <summary>
        /// 最後に起きたエラーのエラーメッセージを取得します。
        /// </summary>
        public static string LastErrorMessage
        {
            get
            {
                if (!Detected)
                {
                    return string.Empty;
                }

                return LastError.ErrorMessage;
            }
        }

        /// <summary>
        /// ログの有効無効を取得または設定します。
        /// </summary>
        public static bool LogEnabled
        {
            get
            {
                return _LogEnabled;
            }

            set
            {
                _LogEnabled = value;
            }
        }

        /// <summary>
        /// エラーを発生させて、発生したError情報を返します。
        /// </summary>
        /// <param name="errorMessage">エラーメッセージ</param>
        /// <returns>発生Error情報</returns>
        public static ErrorItem Detect(string errorMessage)
        {
            ErrorItem errorItem = new ErrorItem(errorMessage);
            // The item is recorded before logging, so it stays in the list even when logging is
            // turned off.
            _Errors.Add(errorItem);

            if (_LogEnabled)
            {
                EventLog.WriteLog(errorItem);
            }

            return errorItem;
        }

        /// <summary>
        /// エラーを発生させて、発生したError情報を返します。
        /// </summary>
        /// <param name="format">文字列書式</param>
        /// <param name="args">書式アイテム </param>
        /// <returns>発生Error情報</returns>
        public static ErrorItem Detect(string format, params object[] args)
        {
            // string.Format throws on a malformed format string, and in that case nothing is
            // recorded.
            return Detect(string.Format(format, args));
        }

        /// <summary>
        /// エラーを発生させて、発生したError情報を返します。
        /// </summary>
        /// <param name="exception">例外クラス</param>
        /// <returns>発生Error情報</returns>
        public static ErrorItem Detect(Exception exception)
        {
            ErrorItem errorItem = new ErrorItem(string.Format(Resources.Error_ExceptionOccurred, exception.Message));
            _Errors.Add(errorItem);
            // The stack trace is attached before the item is logged, so the log entry includes it.
            errorItem.StackTrace = exception.StackTrace;

            if (_LogEnabled)
            {
                EventLog.WriteLog(errorItem);
            }

            return errorItem;
        }

        /// <summary>
        /// ビルド時のエラーを発生させて、発生したError情報を返します。
        /// </summary>
        /// <param name="reason">理由の文字列</param>
        /// <param name="type">要素の種別</param>
        /// <param name="identifier">要素の識別子</param>
        /// <returns>発生Error情報</returns>
        public static ErrorItem DetectBadElementError(string reason, string type, string identifier)
        {
            // The message is the resource prefix, then the reason if one is given, then the
            // element type and identifier in the form set by the second resource string.
            StringBuilder stringBuilder = new StringBuilder(Resources.Error_DetectBadElement);
            if (!string.IsNullOrEmpty(reason))
            {
                stringBuilder.Append(reason);
            }

            stringBuilder.AppendFormat(Resources.Error_ElementInformation, type, identifier);

            return Detect(stringBuilder.ToString());
        }

        /// <summary>
        /// エラーが起きている場合、すべてのエラーをクリアします。
        /// </summary>
        public static void Clear()
        {
            // Only the list is emptied. LogEnabled and anything already written to the log are
            // left as they are.
            _Errors.Clear();
        }
    }
}

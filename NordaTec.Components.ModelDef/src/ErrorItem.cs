/*
 * Holds one recorded error: its message, the local time it was created and an optional stack
 * trace, and renders them as a single log line. LogText joins the time, a comma, the message and
 * StackTraceLogText. An item with message "X" and no trace therefore renders as the time followed
 * by ",X".
 */
using System;

namespace NordaTec.Components.ModelDef
{
    class ErrorItem
    {
        /// <summary>
        /// ログのテキストフォーマットを表します。
        /// </summary>
        private const string K_LOGTEXTFORMAT = "{0},{1}{2}";

        /// <summary>
        /// スタックトレースのテキストフォーマットを表します。
        /// </summary>
        private const string K_STACKTRACEFORMAT = ",StackTrace => \r\n{0}";

        /// <summary>
        /// エラー発生日時を表します。
        /// </summary>
        private DateTime _DateTime = DateTime.MinValue;

        /// <summary>
        /// エラーメッセージを表します。
        /// </summary>
        private string _Message = string.Empty;

        /// <summary>
        /// スタックトレース情報を表します。
        /// </summary>
        private string _StackTrace = string.Empty;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="errorMessage">エラーメッセージ</param>
        public ErrorItem(string errorMessage)
        {
            // The time is taken here at construction, so it is the detection time rather than the
            // time the item is later logged.
            _DateTime = DateTime.Now;
            _Message = errorMessage;
        }

        /// <summary>
        /// 発生日時を取得します。
        /// </summary>
        public DateTime OccurrenceDateTime
        {
            get
            {
                return _DateTime;
            }
        }

        /// <summary>
        /// エラーメッセージを取得します。
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _Message;
            }
        }

        /// <summary>
        /// スタックトレース情報を取得または設定します。
        /// </summary>
        public string StackTrace
        {
            get
            {
                return _StackTrace;
            }
            set
            {
                _StackTrace = value;
            }
        }

        /// <summary>
        /// スタックトレース情報をファイル情報として取得します。
        /// </summary>
        public string StackTraceLogText
        {
            get
            {
                // With no trace, the stored value is returned as it is and adds nothing to
                // LogText.
                if (string.IsNullOrEmpty(_StackTrace))
                {
                    return _StackTrace;
                }

                // A trace goes on the lines after a ",StackTrace => " marker, so it follows the
                // message within the same entry.
                return string.Format(K_STACKTRACEFORMAT, _StackTrace);
            }
        }

        /// <summary>
        /// ログファイル情報のテキストを取得します。
        /// </summary>
        public string LogText
        {
            get
            {
                return string.Format(K_LOGTEXTFORMAT, _DateTime, _Message, StackTraceLogText);
            }
        }
    }
}

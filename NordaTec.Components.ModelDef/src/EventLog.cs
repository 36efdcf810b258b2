/*
 * Writes timestamped text lines to a daily log file and to System.Diagnostics.Trace, and tracks
 * nested begin/end events. WriteBeginLog numbers an event, pushes its text on a stack and logs a
 * begin line. WriteEndLog pops the newest event and logs its end line, so calls must pair in
 * nested order. All file output goes through WriteLogFile, which buffers lines in memory while the
 * logs folder is missing. The parameterless WriteLog later flushes that buffer once the folder
 * exists, and the file path is rebuilt on every write from the configured folder, the assembly
 * title and today's date.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace NordaTec.Components.ModelDef
{
    class EventLog
    {
        /// <summary>
        /// 日付情報のフォーマットを表します。
        /// </summary>
        private const string K_DATETIMEFORMAT = "yyyy_MM_dd";

        /// <summary>
        /// ログファイル名のフォーマットを表します。
        /// </summary>
        private const string K_LOGFILENAMEFORMAT = "{0}_{1}.log";

        /// <summary>
        /// ログテキストのフォーマットを表します。
        /// </summary>
        private const string K_LOGTEXTFORMAT = "{0},{1}";

        /// <summary>
        /// エラー情報のテキストフォーマットを表します。
        /// </summary>
        private const string K_ERRORITEMTEXTFORMAT = "{0}{1}";

        /// <summary>
        /// イベントテキストのフォーマットを表します。
        /// </summary>
        private const string K_EVENTTEXTFORMAT = "{0}[{1}]";

        /// <summary>
        /// ログの開始を意味するフォーマットを表します。
        /// </summary>
        private const string K_BEGINLOGFORMAT = "{0} >>> Begin";

        /// <summary>
        /// ログの終了を意味するフォーマットを表します。
        /// </summary>
        private const string K_ENDLOGFORMAT = "{0} <<< End";

        /// <summary>
        /// ログファイルのエンコードを表す文字列を表します。
        /// </summary>
        private const string K_LOGFILEENCODING = "Shift_JIS";

        /// <summary>
        /// イベントを保持するListを表します。
        /// </summary>
        private static List<string> _Events = new List<string>();

        /// <summary>
        /// イベント管理用のインデックスを表します。
        /// </summary>
        private static int _EventIndex = 0;

        /// <summary>
        /// ログを保持するListを表します。
        /// </summary>
        private static List<string> _Logs = new List<string>();

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public EventLog()
        {
        }

        /// <summary>
        /// ログファイル名を取得します。
        /// </summary>
        protected static string LogFileName
        {
            get
            {
                string title = Configuration.AssemblyTitle;
                // The date part changes at midnight, so each day's lines go to a new file named
                // from the title, the date in yyyy_MM_dd form and ".log".
                string datetime = DateTime.Now.ToString(K_DATETIMEFORMAT);

                return string.Format(K_LOGFILENAMEFORMAT, title, datetime);
            }
        }

        /// <summary>
        /// ログファイルパスを取得します。
        /// </summary>
        protected static string LogFilePath
        {
            get
            {
                return Path.Combine(Configuration.LogsDir, LogFileName);
            }
        }

        /// <summary>
        /// ログフォルダの利用可否を取得します。
        /// </summary>
        protected static bool LogsDirEnabled
        {
            get
            {
                // Checked on every write, so creating the folder at run time takes effect on the
                // next write or flush.
                return Directory.Exists(Configuration.LogsDir);
            }
        }

        /// <summary>
        /// イベントを保持するListを取得します。
        /// </summary>
        protected static List<string> Events
        {
            get
            {
                return _Events;
            }
        }

        /// <summary>
        /// 現在のログのインデックスを取得します。
        /// </summary>
        protected static int LogIndex
        {
            get
            {
                return _EventIndex;
            }
        }

        /// <summary>
        /// 現在のログを保持するListを取得します。
        /// </summary>
        protected static List<string> LogBuffer
        {
            get
            {
                return _Logs;
            }
        }

        /// <summary>
        /// ログの開始を意味するログテキストを書き込みます。
        /// </summary>
        /// <param name="text">テキスト情報</param>
        public static void WriteBeginLog(string text)
        {
            int eventIndex = GetEventIndex();

            // The event text is the caller's text with its number in brackets, such as "Load[3]",
            // so two events with the same text still differ.
            string eventText = string.Format(K_EVENTTEXTFORMAT, text, eventIndex);

            string beginLogText = string.Format(K_BEGINLOGFORMAT, eventText);

            //ログを開始したのでイベントを残しておく
            _Events.Add(eventText);

            WriteLog(beginLogText);
        }

        /// <summary>
        /// ログの終了を意味するログテキストを書き込みます。
        /// </summary>
        public static void WriteEndLog()
        {
            // The newest open event is closed. Last throws if no event is open, so each call needs
            // an earlier WriteBeginLog.
            string eventText = _Events.Last();
            string endLogText = string.Format(K_ENDLOGFORMAT, eventText);

            //ログを終了するので終了するイベントを取り除く
            _Events.Remove(eventText);

            WriteLog(endLogText);
        }

        /// <summary>
        /// ログファイルにテキストを書き込みます。
        /// </summary>
        /// <param name="text">テキスト情報</param>
        public static void WriteLog(string text)
        {
            // The file line gets a local-time prefix and a comma, while Trace receives the text
            // alone.
            string datetimeText = DateTime.Now.ToString();

            WriteLogFile(string.Format(K_LOGTEXTFORMAT, datetimeText, text));
            Trace.WriteLine(text);
        }

        /// <summary>
        /// ログファイルにテキストを書き込みます。
        /// </summary>
        /// <param name="format">文字列書式</param>
        /// <param name="args">書式アイテム </param>
        public static void WriteLog(string format, params object[] args)
        {
            WriteLog(string.Format(format, args));
        }

        /// <summary>
        /// ログファイルにテキストを書き込みます。
        /// </summary>
        /// <param name="errorItem">エラー情報</param>
        public static void WriteLog(ErrorItem errorItem)
        {
            if (errorItem == null)
            {
                return;
            }

            // LogText carries the error's own creation time, so no write time is added here. Trace
            // receives the message as an error entry without the time.
            WriteLogFile(errorItem.LogText);
            Trace.TraceError(string.Format(K_ERRORITEMTEXTFORMAT,
                errorItem.ErrorMessage, errorItem.StackTraceLogText));
        }

        /// <summary>
        /// 保持しているログをログファイルに書き込みます。
        /// </summary>
        public static void WriteLog()
        {
            // While the folder is still missing, the buffer is kept, so nothing is lost until a
            // later call succeeds.
            if (LogsDirEnabled)
            {
                foreach (string log in _Logs)
                {
                    WriteLogFile(log);
                }
                _Logs.Clear();
            }
        }

        /// <summary>
        /// 指定したログファイルにテキストを書き込みます。
        /// </summary>
        /// <param name="text">テキスト情報</param>
        protected static void WriteLogFile(string text)
        {
            if (!LogsDirEnabled)
            {
                //リストに格納するのみの状態とします。
                //後で WriteLog() メソッドからログに書き出します。
                _Logs.Add(text);
                return;
            }

            // Each line opens the file in append mode and closes it again. Any failure while
            // writing is caught and the line is dropped, so logging never raises to the caller.
            try
            {
                Encoding encoding = Encoding.GetEncoding(K_LOGFILEENCODING);
                using (StreamWriter streamWriter = new StreamWriter(LogFilePath, true, encoding))
                {
                    streamWriter.WriteLine(text);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ログファイル管理用のインデックスを取得します。
        /// </summary>
        /// <returns>ログファイル管理用インデックス</returns>
        protected static int GetEventIndex()
        {
            // Numbers run from 1 upward. After int.MaxValue the counter restarts, so the next
            // number is 1 rather than an overflow.
            if (_EventIndex == int.MaxValue)
            {
                _EventIndex = 0;
            }
            _EventIndex++;

            return _EventIndex;
        }
    }
}

using System;
using System.Text;
using Console.Shared;

namespace Console
{
    /// <summary>
    /// One data-log file as DataLogPanel reads it: a handle of the native DataLog_* reader with the
    /// row and column counts of what has been read so far.
    /// </summary>
    public class DataLog
    {
        IntPtr _hDataLog = IntPtr.Zero;

        public string FilePath { get; set; }
        public string Filter { get; set; }
        public string ColumnHeaderFields { get; set; }
        public string InvalidColumn { get; set; }
        public int NumRows { get; private set; }
        public int NumCols { get; private set; }
        public IntPtr hDataLog { get { return _hDataLog; } }

        /// <summary>Releases the file; the next read loads it again.</summary>
        public void Reset()
        {
            lock (this) {
                if (_hDataLog != IntPtr.Zero) {
                    ConsoleNativeUtil.DataLog_Unload(_hDataLog);
                    _hDataLog = IntPtr.Zero;
                }
                NumRows = 0;
                NumCols = 0;
            }
        }

        /// <summary>Loads the file with the rows it holds now. False when it cannot be read.</summary>
        public bool ReadCurrentRows()
        {
            lock (this) {
                Reset();
                if (string.IsNullOrEmpty(FilePath)) {
                    return false;
                }
                _hDataLog = ConsoleNativeUtil.DataLog_Load(FilePath, false, ColumnHeaderFields ?? "", InvalidColumn ?? "");
                if (_hDataLog == IntPtr.Zero) {
                    return false;
                }
                if (!string.IsNullOrEmpty(Filter)) {
                    ConsoleNativeUtil.DataLog_SetFilter(_hDataLog, Filter);
                }
                return GetInfo();
            }
        }

        /// <summary>Reads the rows added since the last read. True when there are new rows.</summary>
        public bool ReadNewRows()
        {
            lock (this) {
                if (_hDataLog == IntPtr.Zero) {
                    return false;
                }
                int rows = NumRows;
                if (ConsoleNativeUtil.DataLog_ReadNewRows(_hDataLog) < 0) {
                    return false;
                }
                return GetInfo() && NumRows != rows;
            }
        }

        bool GetInfo()
        {
            int rows = 0, cols = 0;
            if (0 != ConsoleNativeUtil.DataLog_GetInfo(_hDataLog, ref rows, ref cols)) {
                return false;
            }
            NumRows = rows;
            NumCols = cols;
            return true;
        }

        public bool IsRowInvalid(int iRow)
        {
            lock (this) {
                return _hDataLog != IntPtr.Zero && ConsoleNativeUtil.DataLog_IsRowInvalid(_hDataLog, iRow);
            }
        }

        public int GetDataSetRow(int iRow)
        {
            lock (this) {
                return _hDataLog == IntPtr.Zero ? -1 : ConsoleNativeUtil.DataLog_GetDataSetRow(_hDataLog, iRow);
            }
        }

        /// <summary>The text of one cell: 0 when read, -6 when the file changed under the reader.</summary>
        public int GetValue(int iRow, int iCol, StringBuilder sb)
        {
            lock (this) {
                sb.Length = 0;
                if (_hDataLog == IntPtr.Zero) {
                    return -1;
                }
                if (System.IO.File.Exists(FilePath) == false) {
                    return -6;
                }
                return ConsoleNativeUtil.DataLog_GetValue(_hDataLog, iRow, iCol, sb, sb.Capacity);
            }
        }

        public bool GetHeader(int index, StringBuilder sbName, StringBuilder sbValue)
        {
            lock (this) {
                sbName.Length = 0;
                sbValue.Length = 0;
                return _hDataLog != IntPtr.Zero
                    && 0 == ConsoleNativeUtil.DataLog_GetHeader(_hDataLog, index, sbName, sbName.Capacity, sbValue, sbValue.Capacity);
            }
        }
    }

    /// <summary>A file header line shown in DataLogPanel's header grid.</summary>
    public class Header
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}

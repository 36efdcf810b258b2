/*
 * Reads RDB field values in batches. Create picks a reader by field type, AddHandle registers a
 * handle and reads its first value through the subclass's OnAdded, ReadMany refreshes every value
 * on the reader's scan cycle, and GetValue or Value returns a value by the index AddHandle gave.
 * _Handles and each subclass's values stay aligned by index. Both are guarded by the shared _Lock,
 * which AddFixedValue takes again through AddHandle; .NET locks are re-entrant, so this works.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Console.Shared
{
    /// <summary>
    /// Reads many RDB field handles in one go: handles are added once (AddHandle gives their
    /// index), ReadMany refreshes all values, and the values are then taken by index.
    /// </summary>
    public abstract class RDBReaderHelper
    {
        /// <summary>
        /// The position of a handle here is the index of its value in the subclass's value store.
        /// </summary>
        protected readonly List<int> _Handles = new List<int>();
        protected readonly object _Lock = new object();
        /// <summary>
        /// Clamped to at least 1 by Create, so the modulo in ReadMany never divides by zero.
        /// </summary>
        private int _ScanRateMultiplier = 1;
        private int _Calls;
        /// <summary>
        /// False until the first ReadMany, so the first call always reads, whatever the multiplier.
        /// </summary>
        private bool _Read;

        /// <summary>
        /// A reader for fields of the given type: strings (with a limit history index: the limit
        /// channel reader), floats, else numbers as doubles. A reader with a scan rate multiplier
        /// of N reads on every Nth ReadMany only.
        /// </summary>
        public static RDBReaderHelper Create(RDB.FieldType type, int ScanRateMultiplier = 1, int MaxLength = -1, int LimitHistoryIndex = -1)
        {
            RDBReaderHelper r;
            // A limit history index of zero or more only selects the limit reader; its value is
            // not passed on.
            if (type == RDB.FieldType.STRING_TYPE && LimitHistoryIndex >= 0)
                r = new RDBLimitChannelReader();
            else if (type == RDB.FieldType.STRING_TYPE)
                r = new RDBStringReader(MaxLength > 0 ? MaxLength : RDB.RDBGetMaxStrLength());
            else if (type == RDB.FieldType.FLOAT_TYPE)
                r = new RDBFloatReader();
            else if (type == RDB.FieldType.INT16_TYPE)
                r = new RDBShortReader();
            else
                r = new RDBDoubleReader();
            // A multiplier of 0 or less becomes 1, so the reader reads on every ReadMany.
            r._ScanRateMultiplier = Math.Max(1, ScanRateMultiplier);
            return r;
        }

        /// <summary>How many update cycles a field is read in: live values each cycle, the channel's settings every 10th.</summary>
        public static int GetScanRateMultiplier(string FieldName)
        {
            // A null name is treated as empty, and case and surrounding spaces are ignored. For
            // example, " Pending EU " becomes "pending eu" and returns 1, while any name not
            // listed here returns 10.
            switch ((FieldName ?? "").Trim().ToLowerInvariant())
            {
                case "eu": case "deu": case "pending eu": case "pending deu": case "string value":
                case "limit status": case "data quality status": case "kernel to exec":
                    return 1;
                default:
                    return 10;
            }
        }

        public int Count { get { lock (_Lock) return _Handles.Count; } }

        /// <summary>Adds a handle and returns its index; an existing handle is shared unless AllowDuplicates.</summary>
        public int AddHandle(int Handle, bool AllowDuplicates = false)
        {
            lock (_Lock)
            {
                if (!AllowDuplicates)
                {
                    // A linear search, so adding n distinct handles costs O(n²).
                    int i = _Handles.IndexOf(Handle);
                    if (i >= 0) return i;
                }
                _Handles.Add(Handle);
                // Called inside the lock after the Add, so the subclass finds the new handle at
                // the last index.
                OnAdded();
                return _Handles.Count - 1;
            }
        }

        protected abstract void OnAdded();

        /// <summary>The RDB handle added at Index (-1 when there is none).</summary>
        public int Handle(int Index)
        {
            lock (_Lock) return Index >= 0 && Index < _Handles.Count ? _Handles[Index] : -1;
        }

        /// <summary>Drops all handles; the reader can be filled again.</summary>
        public void Free()
        {
            lock (_Lock) _Handles.Clear();
        }

        /// <summary>Reads all handles (on this reader's cycles); 0 = all read.</summary>
        public int ReadMany()
        {
            // With a multiplier of 10, call 1 reads without counting. Calls 2 to 10 raise _Calls
            // from 1 to 9 and skip, and call 11 makes it 10 and reads, so reads happen on calls 1,
            // 11, 21 and so on. A skipped call returns 0, the same as a full success.
            if (_Read && ++_Calls % _ScanRateMultiplier != 0) return 0;
            _Read = true;
            return ReadAll();
        }

        protected abstract int ReadAll();

        public abstract object Value(int Index);
    }

    public class RDBDoubleReader : RDBReaderHelper
    {
        protected double[] _Values;

        public RDBDoubleReader() : this(16) { }

        public RDBDoubleReader(int InitialCount)
        {
            _Values = new double[InitialCount];
        }

        protected override void OnAdded()
        {
            // Grows by doubling: adding a 17th handle to the default 16 slots gives 32.
            if (_Values.Length < _Handles.Count)
                Array.Resize(ref _Values, Math.Max(_Handles.Count, _Values.Length * 2));
            // the value the handle has now, so a first GetValue before the next ReadMany sees it
            double d = RDB.RMISS;
            // A failed first read stores RMISS rather than a stale or zero value.
            _Values[_Handles.Count - 1] = RDB.RDBReadDouble(_Handles[_Handles.Count - 1], ref d) == 0 ? d : RDB.RMISS;
        }

        protected override int ReadAll()
        {
            lock (_Lock)
            {
                int n = _Handles.Count;
                if (n == 0) return 0;
                // Snapshots the handles and pins both arrays, so the native call gets fixed
                // addresses the GC cannot move.
                int[] handles = _Handles.ToArray();
                double[] values = new double[n];
                GCHandle gh = GCHandle.Alloc(handles, GCHandleType.Pinned);
                GCHandle gv = GCHandle.Alloc(values, GCHandleType.Pinned);
                try
                {
                    int read = 0;
                    // Only the return code reaches the caller; the count of values read is not
                    // used.
                    short rc = RDB.RDBReadDoubleMany(gh.AddrOfPinnedObject(), n, gv.AddrOfPinnedObject(), ref read);
                    // All n values are copied even when rc reports a failure.
                    Array.Copy(values, _Values, n);
                    return rc;
                }
                finally
                {
                    // Released in finally, so a throwing native call does not leave the arrays
                    // pinned.
                    gh.Free();
                    gv.Free();
                }
            }
        }

        public double GetValue(int Index)
        {
            // An index out of range returns RMISS.
            lock (_Lock) return Index >= 0 && Index < _Handles.Count ? _Values[Index] : RDB.RMISS;
        }

        /// <summary>
        /// The double-to-integer casts here and in ValueInt64 truncate toward zero, so 3.9 gives 3.
        /// </summary>
        public ulong ValueUInt64(int Index) { return (ulong)GetValue(Index); }

        public long ValueInt64(int Index) { return (long)GetValue(Index); }

        public override object Value(int Index) { return GetValue(Index); }
    }

    public class RDBStringReader : RDBReaderHelper
    {
        private readonly int _MaxLen;
        private readonly List<string> _Values = new List<string>();

        public RDBStringReader(int MaxLen)
        {
            // A MaxLen of zero or less is raised to 1.
            _MaxLen = Math.Max(MaxLen, 1);
        }

        protected override void OnAdded()
        {
            string s = "";
            // If the first read fails, the entry holds "" so the value list stays aligned with the
            // handles.
            _Values.Add(RDB.RDBRead(_Handles[_Handles.Count - 1], ref s) == 0 ? s : "");
        }

        protected override int ReadAll()
        {
            lock (_Lock)
            {
                int result = 0;
                for (int i = 0; i < _Handles.Count; i++)
                {
                    string s = "";
                    int rc = RDB.RDBRead(_Handles[i], ref s);
                    // A failed read keeps the entry's previous value. result keeps the last
                    // failing code, so a nonzero return means at least one handle failed.
                    if (rc == 0) _Values[i] = s;
                    else result = rc;
                }
                return result;
            }
        }

        public string GetValue(int Index)
        {
            lock (_Lock) return Index >= 0 && Index < _Values.Count ? _Values[Index] : "";
        }

        public override object Value(int Index) { return GetValue(Index); }
    }

    public class RDBFloatReader : RDBReaderHelper
    {
        private readonly List<float> _Values = new List<float>();

        protected override void OnAdded()
        {
            float v = 0;
            short len = 0;
            // The last argument is the buffer size in bytes for a float. A failed read stores
            // RMISS narrowed to float.
            _Values.Add(RDB.RDBRead(_Handles[_Handles.Count - 1], ref v, ref len, 4) == 0 ? v : (float)RDB.RMISS);
        }

        protected override int ReadAll()
        {
            lock (_Lock)
            {
                int result = 0;
                for (int i = 0; i < _Handles.Count; i++)
                {
                    float v = 0;
                    short len = 0;
                    short rc = RDB.RDBRead(_Handles[i], ref v, ref len, 4);
                    // As with strings, a failed read keeps the old value and its code becomes the
                    // result.
                    if (rc == 0) _Values[i] = v;
                    else result = rc;
                }
                return result;
            }
        }

        public float GetValue(int Index)
        {
            lock (_Lock) return Index >= 0 && Index < _Values.Count ? _Values[Index] : (float)RDB.RMISS;
        }

        public override object Value(int Index) { return GetValue(Index); }
    }

    public class RDBShortReader : RDBReaderHelper
    {
        private readonly List<short> _Values = new List<short>();

        protected override void OnAdded()
        {
            short v = 0, len = 0;
            // Reads 2 bytes for a short; a failed first read stores 0.
            _Values.Add(RDB.RDBRead(_Handles[_Handles.Count - 1], ref v, ref len, 2) == 0 ? v : (short)0);
        }

        protected override int ReadAll()
        {
            lock (_Lock)
            {
                int result = 0;
                for (int i = 0; i < _Handles.Count; i++)
                {
                    short v = 0, len = 0;
                    short rc = RDB.RDBRead(_Handles[i], ref v, ref len, 2);
                    if (rc == 0) _Values[i] = v;
                    else result = rc;
                }
                return result;
            }
        }

        public short GetValue(int Index)
        {
            lock (_Lock) return Index >= 0 && Index < _Values.Count ? _Values[Index] : (short)0;
        }

        public override object Value(int Index) { return GetValue(Index); }
    }

    /// <summary>
    /// The values of the limit fields of a limit history entry: each is a channel (read as a
    /// number) or a fixed value written in the limit table.
    /// </summary>
    public class RDBLimitChannelReader : RDBDoubleReader
    {
        /// <summary>
        /// Maps a value index to its fixed value; these indexes have no real channel.
        /// </summary>
        private readonly Dictionary<int, double> _Fixed = new Dictionary<int, double>();

        /// <summary>Adds a fixed value (no channel); returns its index.</summary>
        public int AddFixedValue(double Value)
        {
            lock (_Lock)
            {
                // Uses handle -1 with duplicates allowed, so every fixed value gets its own index
                // even though all of them share -1. OnAdded first tries to read handle -1, and the
                // next lines overwrite that result with the fixed value.
                int i = AddHandle(-1, true);
                _Fixed[i] = Value;
                _Values[i] = Value;
                return i;
            }
        }

        protected override int ReadAll()
        {
            lock (_Lock)
            {
                int result = 0;
                for (int i = 0; i < _Handles.Count; i++)
                {
                    double d;
                    // Fixed entries are restored from _Fixed on each cycle and never read from
                    // RDB, so they cannot change the result code.
                    if (_Fixed.TryGetValue(i, out d)) { _Values[i] = d; continue; }
                    d = 0;
                    short rc = RDB.RDBReadDouble(_Handles[i], ref d);
                    if (rc == 0) _Values[i] = d;
                    else result = rc;
                }
                return result;
            }
        }
    }
}

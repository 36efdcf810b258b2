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
        protected readonly List<int> _Handles = new List<int>();
        protected readonly object _Lock = new object();

        /// <summary>A reader for fields of the given type (strings or numbers).</summary>
        public static RDBReaderHelper Create(RDB.FieldType type, int InitialCount, int MaxStrLength, int Instance)
        {
            if (type == RDB.FieldType.STRING_TYPE)
                return new RDBStringReader(MaxStrLength > 0 ? MaxStrLength : RDB.RDBGetMaxStrLength());
            return new RDBDoubleReader(Math.Max(InitialCount, 1));
        }

        public int Count { get { lock (_Lock) return _Handles.Count; } }

        /// <summary>Adds a handle and returns its index; an existing handle is shared unless AllowDuplicates.</summary>
        public int AddHandle(int Handle, bool AllowDuplicates = false)
        {
            lock (_Lock)
            {
                if (!AllowDuplicates)
                {
                    int i = _Handles.IndexOf(Handle);
                    if (i >= 0) return i;
                }
                _Handles.Add(Handle);
                OnAdded();
                return _Handles.Count - 1;
            }
        }

        protected abstract void OnAdded();

        /// <summary>Reads all handles; 0 = all read.</summary>
        public abstract int ReadMany();

        public abstract object Value(int Index);
    }

    public class RDBDoubleReader : RDBReaderHelper
    {
        private double[] _Values;

        public RDBDoubleReader() : this(16) { }

        public RDBDoubleReader(int InitialCount)
        {
            _Values = new double[InitialCount];
        }

        protected override void OnAdded()
        {
            if (_Values.Length < _Handles.Count)
                Array.Resize(ref _Values, Math.Max(_Handles.Count, _Values.Length * 2));
            _Values[_Handles.Count - 1] = RDB.RMISS;
        }

        public override int ReadMany()
        {
            lock (_Lock)
            {
                int n = _Handles.Count;
                if (n == 0) return 0;
                int[] handles = _Handles.ToArray();
                double[] values = new double[n];
                GCHandle gh = GCHandle.Alloc(handles, GCHandleType.Pinned);
                GCHandle gv = GCHandle.Alloc(values, GCHandleType.Pinned);
                try
                {
                    int read = 0;
                    short rc = RDB.RDBReadDoubleMany(gh.AddrOfPinnedObject(), n, gv.AddrOfPinnedObject(), ref read);
                    Array.Copy(values, _Values, n);
                    return rc;
                }
                finally
                {
                    gh.Free();
                    gv.Free();
                }
            }
        }

        public double GetValue(int Index)
        {
            lock (_Lock) return Index >= 0 && Index < _Handles.Count ? _Values[Index] : RDB.RMISS;
        }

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
            _MaxLen = Math.Max(MaxLen, 1);
        }

        protected override void OnAdded()
        {
            _Values.Add("");
        }

        public override int ReadMany()
        {
            lock (_Lock)
            {
                int result = 0;
                for (int i = 0; i < _Handles.Count; i++)
                {
                    string s;
                    int rc = RDB.RDBRead(_Handles[i], out s);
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
}

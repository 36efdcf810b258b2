using System;
using System.IO;
using Console.Shared;

namespace Panels.Tests
{
    /// <summary>One RDB and one mailslot folder for the test run, with the sample layout's channels.</summary>
    static class Env
    {
        /// <summary>
        /// Two levels above the output folder, which is where the samples and stubs folders are
        /// looked up.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
        public static readonly string Sample = Path.Combine(Root, "samples/DspDrv_AP/sample.layout");
        /// <summary>
        /// Set before any setup work, so a second Init call returns at once even if the first one
        /// threw partway through.
        /// </summary>
        static bool _Done;

        public static void Init()
        {
            if (_Done) return;
            _Done = true;
            // The process id keeps concurrent test runs from sharing an RDB folder.
            string tmp = Path.Combine(Path.GetTempPath(), "panels-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(tmp, "rdb"));
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(tmp, "ms"));
            // The two channel files are joined with ':' into one list, stub channels first.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(Root, "stubs/native/remotedb/rdb_channels.txt") + ":" + Path.Combine(Root, "samples/DspDrv_AP/sample_channels.txt"));
            Directory.CreateDirectory(Path.Combine(tmp, "rdb"));
            RDB.RDBConnect(".");
        }

        public static void Write(string Channel, double Value)
        {
            Assert(0 == RDB.RDBGetHandleWriteDouble(Channel, Value), Channel);
        }

        public static double Read(string Channel)
        {
            double v = 0;
            // Reads the "EU" form of the value. An unknown channel gives nonzero and throws, and
            // the 0 is never returned.
            Assert(0 == RDB.RDBGetHandleRead(Channel, "EU", ref v), Channel);
            return v;
        }

        static void Assert(bool ok, string what) { if (!ok) throw new Exception("RDB: " + what); }
    }
}

/*
 * Gives the native tests, and the peer process they start, a private setting: a folder under the
 * temp path named by the process id, with environment variables pointing the channel table,
 * mailslots and support files there and fixing EXECUTEDIR. NativeEnv's static constructor does
 * this setup once, and only when RDB_DIR is not yet set. The peer is started by NativeEnv.Peer
 * with the environment it inherits, so it finds RDB_DIR set and shares the parent's folders
 * instead of making its own. Peer.Main runs one command per process and prints the native return
 * codes and values for the parent to read back as text. Rdb024 holds the raw remotedb.dll
 * declarations that the gbm-read command uses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace NativeTests
{
    /// <summary>A private channel table, mailslot folder and INI macros for the tests and their peer process.</summary>
    static class NativeEnv
    {
        /// <summary>
        /// The suffix is this process's id, which lets the cleanup below tell which leftover
        /// folders belong to processes that are still running.
        /// </summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "native-tests-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// The folder holding this test assembly; the channel table rdb_channels.txt is looked for
        /// beside it.
        /// </summary>
        public static readonly string BinDir = Path.GetDirectoryName(typeof(NativeEnv).Assembly.Location);

        static NativeEnv()
        {
            // A set RDB_DIR means the variables came from a parent test process, so the child
            // keeps them and skips both the setup and the cleanup.
            if (Environment.GetEnvironmentVariable("RDB_DIR") == null)
            {
                Directory.CreateDirectory(Dir);
                Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(Dir, "rdb"));
                Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(Dir, "mailslots"));
                Environment.SetEnvironmentVariable("SUPPORTDIR", Path.Combine(Dir, "support"));
                // A fixed value, so macro expansion can be asserted exactly: $EXECUTEDIR\data
                // becomes /opt/exec\data.
                Environment.SetEnvironmentVariable("EXECUTEDIR", "/opt/exec");
                Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(BinDir, "rdb_channels.txt"));
                foreach (string old in Directory.GetDirectories(Path.GetTempPath(), "native-tests-*")) // left by earlier runs
                {
                    int pid;
                    // The pid is the text after the last '-'; names that don't parse, and this
                    // process's own folder, are passed over.
                    if (!int.TryParse(old.Substring(old.LastIndexOf('-') + 1), out pid) || pid == Process.GetCurrentProcess().Id) continue;
                    // GetProcessById throws ArgumentException when no process has that id, and
                    // only then is the folder deleted; an IOException from the delete is ignored
                    // and the folder is left as it is.
                    try { Process.GetProcessById(pid); }
                    catch (ArgumentException) { try { Directory.Delete(old, true); } catch (IOException) { } }
                }
            }
        }

        /// <summary>
        /// Has no body; any call makes the runtime run the static constructor before it.
        /// </summary>
        public static void Ensure() { }

        /// <summary>Runs this assembly again as a separate process with the given command; its output.</summary>
        public static string Peer(params string[] args)
        {
            // The assembly is run under mono, and each argument is wrapped in double quotes so
            // that one containing spaces still reaches Main as a single element of args.
            var psi = new ProcessStartInfo("mono", "\"" + typeof(NativeEnv).Assembly.Location + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var p = Process.Start(psi))
            {
                // Both streams are read to their end before WaitForExit; a nonzero exit code,
                // including the 1 that Main returns for an unknown command, becomes an exception
                // carrying both streams.
                string output = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception("peer failed: " + error + output);
                // Trimmed so the trailing newline from Console.WriteLine doesn't reach the
                // caller's comparison, for example "0" from mail-send.
                return output.Trim();
            }
        }
    }

    /// <summary>The second process: commands through the same declarations the suite uses.</summary>
    public static class Peer
    {
        /// <summary>
        /// args[0] picks the command and the remaining elements are its operands; each known
        /// command writes one line and returns 0.
        /// </summary>
        public static int Main(string[] args)
        {
            NativeEnv.Ensure();
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            switch (args[0])
            {
                case "rdb-get":
                    {
                        var rdb = new quatetra.remotedbVXIn(".");
                        double d = 0;
                        short rc = rdb.Get(args[1], ref d);
                        // Prints the return code and the value separated by a space, with the
                        // value in invariant culture so its decimal separator is always '.'.
                        System.Console.WriteLine(rc + " " + d.ToString(inv));
                        return 0;
                    }
                case "rdb-field":
                    {
                        string v = "";
                        short rc = new quatetra.remotedbVXIn(".").Get(args[1], args[2], ref v);
                        System.Console.WriteLine(rc + " " + v);
                        return 0;
                    }
                case "rdb-set":
                    // The operand is parsed in invariant culture, matching how rdb-get prints
                    // values, and only the return code of Set is printed.
                    System.Console.WriteLine(new quatetra.remotedbVXIn(".").Set(args[1], double.Parse(args[2], inv)));
                    return 0;
                case "mail-send":
                    // The sender name is always NativeTests, and the slot name is prefixed with
                    // the local mailslot path.
                    System.Console.WriteLine(quatetra.mailslot.Send("NativeTests", @"\\.\mailslot\" + args[1], args[2]));
                    return 0;
                case "gbm-read":
                    {
                        // args[1] names the buffer instance and args[2] the channel whose samples
                        // are read.
                        int inst = Rdb024.GBMConnect(args[1]);
                        int h = Rdb024.GBMReadChannelHandle(inst, args[2]);
                        var buf = new Rdb024.GBMBufferElement[16];
                        // The array is pinned so the native call can write samples into it by
                        // address; the pin is freed right after the call and before buf is read.
                        var pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
                        int found = 0;
                        // At most buf.Length (16) samples are asked for; found receives how many
                        // were written, and only those dVal values are printed, space-separated,
                        // leaving the time fields out.
                        Rdb024.GBMReadChannelAll(h, buf.Length, ref found, pin.AddrOfPinnedObject());
                        pin.Free();
                        var sb = new StringBuilder();
                        for (int i = 0; i < found; i++) sb.Append(buf[i].dVal.ToString(inv)).Append(' ');
                        System.Console.WriteLine(sb.ToString().Trim());
                        return 0;
                    }
            }
            // An unknown command falls through to here, and the nonzero result makes
            // NativeEnv.Peer throw.
            return 1;
        }
    }

    /// <summary>
    /// Declarations copied exactly from AutomationPanel.Shared/src/RDB.cs (Console.Shared.RDB) and BrariVan/src/GBMWrapper.cs,
    /// whose parts don't build yet; move these tests onto Console.Shared.RDB once AutomationPanel.Shared builds.
    /// </summary>
    static class Rdb024
    {
        private const string RDB_DLL_NAME = "remotedb.dll";

        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "RDBConnect")]
        public static extern short _RDBConnect(string MachineName);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBGetHandle(string ChanName, string FieldName, ref short returnType, ref int rdbHandle);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "RDBGetHandleEx")]
        public static extern short RDBGetHandleEx(string ChanName, string FieldName, ref short returnType, ref short FieldLen, ref int rdbHandle);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBGetNumArrayFields(string ChanName);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBGetLongStringMaxLen(string channelName);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBReadLongString(int Handle, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retValue, int nLen, int nLongStrMaxLen, int nElementLen);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBWriteLongString(int Handle, [MarshalAs(UnmanagedType.LPStr)] string s, int nLongStrMaxLen, int nElementLen);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBRead(int Handle, ref float retValue, ref short retLength, short lenBuffer);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBRead(int Handle, ref short retValue, ref short retLength, short lenBuffer);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBWriteDouble(int rdbHandle, ref double Value);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBIsValidChanNameEx(string name, int iOptions, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Msg, int iMsgLen);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern short RDBListStrings32(string FieldName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Return, ref int lenReturn, ref int countReturn, int maxSize, char Delimeter);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBGetMaxStrLength();
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RDBGetNumChannels();

        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GBMConnect(string psInstanceName);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GBMReadChannelHandle(int iInstance, string psChanName);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GBMReadChannelSince(int lChanHandle, uint ulTimeSecs, uint ulTimeNSecs, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GBMReadChannelAll(int lChanHandle, int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GBMIsValid(int iInstance);
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GBMReleaseBuffer(int iInstance);
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GBMCreateBuffer(string psInstanceName, string psChannelNames, int iNumChannelElements, double dTimeDiff, int iNumBufferSamples);
        [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GBMWriteSamples(int iInstance, UInt16 usNumSamples, IntPtr pulTimeSecs, IntPtr pulTimeNSecs, IntPtr pdVal);

        /// <summary>
        /// Pack = 1 lays each element out as two 4-byte time fields followed by the 8-byte value,
        /// 16 bytes in all, with no padding between them.
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
        public struct GBMBufferElement
        {
            public UInt32 ulTimeSecs;
            public UInt32 ulTimeNSecs;
            public double dVal;
        };
    }
}

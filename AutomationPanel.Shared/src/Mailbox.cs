using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Console.Shared
{
    /// <summary>
    /// Mailslots of this machine. A slot is a folder under $MAILSLOT_DIR (default:
    /// &lt;temp&gt;/mailslots) named like the slot without "\\.\mailslot\", lower case, with "\" and
    /// "/" as "_" (the same folders as the native mailbox.dll stand-in). A message is one file, written as "&lt;name&gt;.tmp" and renamed to
    /// "&lt;UTC ticks, 19 digits&gt;-&lt;pid&gt;-&lt;seq&gt;.msg"; its bytes are the message text (ANSI).
    /// The sender's slot name goes beside it in "&lt;same name&gt;.from" (written before the rename)
    /// so that the reader can answer. Readers take the files in name order and delete them.
    /// </summary>
    public static class Mailbox
    {
        private static int _Seq = 0;
        private static readonly Dictionary<long, int> _Open = new Dictionary<long, int>();
        private static long _NextHandle = 0;

        public static string Root
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("MAILSLOT_DIR");
                return string.IsNullOrEmpty(s) ? Path.Combine(Path.GetTempPath(), "mailslots") : s;
            }
        }

        public static string SlotFolderName(string slot)
        {
            string s = (slot ?? "").Replace('/', '\\');
            if (s.StartsWith(@"\\"))
            {
                // "\\.\mailslot\x", "\\*\mailslot\x" (or a machine name in place of the dot)
                int sep = s.IndexOf('\\', 2);
                if (sep > 0 && s.Length > sep + 9 && s.Substring(sep + 1, 9).Equals("mailslot\\", StringComparison.OrdinalIgnoreCase))
                    s = s.Substring(sep + 10);
            }
            return s.ToLowerInvariant().Replace('\\', '_').Replace('/', '_');
        }

        public static string SlotPath(string slot)
        {
            return Path.Combine(Root, SlotFolderName(slot));
        }

        /// <summary>Sends Text from the slot From to the slot To. 0 = sent.</summary>
        public static int Send(string From, string To, string Text)
        {
            try
            {
                string dir = SlotPath(To);
                Directory.CreateDirectory(dir);
                int seq = Interlocked.Increment(ref _Seq);
                string name = string.Format("{0:D19}-{1}-{2}", DateTime.UtcNow.Ticks, Process.GetCurrentProcess().Id, seq);
                string tmp = Path.Combine(dir, name + ".tmp");
                File.WriteAllBytes(tmp, Encoding.Default.GetBytes(Text ?? ""));
                if (!string.IsNullOrEmpty(From))
                    File.WriteAllBytes(Path.Combine(dir, name + ".from"), Encoding.Default.GetBytes(From));
                File.Move(tmp, Path.Combine(dir, name + ".msg"));
                return 0;
            }
            catch (IOException) { return -1; }
            catch (UnauthorizedAccessException) { return -1; }
        }

        /// <summary>Takes the oldest message of a slot; false when there is none.</summary>
        public static bool Receive(string Slot, out string From, out string Text)
        {
            From = "";
            Text = "";
            string dir = SlotPath(Slot);
            if (!Directory.Exists(dir)) return false;
            string[] files = Directory.GetFiles(dir, "*.msg");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                byte[] bytes;
                try
                {
                    bytes = File.ReadAllBytes(f);
                    File.Delete(f);
                }
                catch (IOException) { continue; } // taken by another reader
                catch (UnauthorizedAccessException) { continue; }
                Text = Encoding.Default.GetString(bytes);
                string from = Path.ChangeExtension(f, ".from");
                if (File.Exists(from))
                {
                    try
                    {
                        From = Encoding.Default.GetString(File.ReadAllBytes(from));
                        File.Delete(from);
                    }
                    catch (IOException) { }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the slot (as its reader); a new slot starts empty, as a Windows mailslot does.
        /// 0 = opened, 4 = another process holds it open (its ".owner" file is locked).
        /// </summary>
        public static int OpenMailslot(string Name, ref IntPtr Handle)
        {
            string dir = SlotPath(Name);
            Directory.CreateDirectory(dir);
            int fd = -1;
            if (Path.DirectorySeparatorChar == '/')
            {
                fd = open(Path.Combine(dir, ".owner"), O_RDWR | O_CREAT, 438 /* 0666 */);
                if (fd < 0) return 2;
                if (flock(fd, LOCK_EX | LOCK_NB) != 0)
                {
                    close(fd);
                    return 4;
                }
            }
            foreach (string f in Directory.GetFiles(dir, "*.msg")) TryDelete(f);
            foreach (string f in Directory.GetFiles(dir, "*.from")) TryDelete(f);
            lock (_Open)
            {
                long h = ++_NextHandle;
                _Open[h] = fd;
                Handle = new IntPtr(h);
            }
            return 0;
        }

        public static int Close(ref IntPtr Handle)
        {
            int fd;
            lock (_Open)
            {
                if (!_Open.TryGetValue(Handle.ToInt64(), out fd)) return 1;
                _Open.Remove(Handle.ToInt64());
            }
            if (fd >= 0) close(fd);
            Handle = IntPtr.Zero;
            return 0;
        }

        private static void TryDelete(string f)
        {
            try { File.Delete(f); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        private const int O_RDWR = 2, O_CREAT = 64, LOCK_EX = 2, LOCK_NB = 4;
        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags, int mode);
        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int close(int fd);
        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int flock(int fd, int operation);

        /// <summary>
        /// Splits "Command;Key=Value;Key=Value" into Args (fields without '=' are skipped).
        /// </summary>
        public static void ParseMessageFields(string Message, ref Dictionary<string, string> Args)
        {
            if (Args == null) Args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(Message)) return;
            foreach (string field in Message.Split(';'))
            {
                int eq = field.IndexOf('=');
                if (eq <= 0) continue;
                Args[field.Substring(0, eq).Trim()] = field.Substring(eq + 1);
            }
        }
    }

    /// <summary>A mailslot that this program reads, and sends from.</summary>
    public class MailslotHelper
    {
        private IntPtr _Handle = IntPtr.Zero;
        private readonly int _Timeout;

        public MailslotHelper(string Name, int Timeout = 0)
        {
            this.Name = Name;
            _Timeout = Timeout;
        }

        public string Name { get; private set; }

        public bool IsOpen { get { return _Handle != IntPtr.Zero; } }

        public bool Open()
        {
            if (IsOpen) return true;
            return Mailbox.OpenMailslot(Name, ref _Handle) == 0;
        }

        public void Close()
        {
            if (IsOpen) Mailbox.Close(ref _Handle);
        }

        /// <summary>Takes the next message; waits up to the timeout (ms) given at creation.</summary>
        public bool Check(ref string Sender, ref string Message)
        {
            string from, text;
            DateTime until = DateTime.UtcNow.AddMilliseconds(_Timeout);
            while (true)
            {
                if (Mailbox.Receive(Name, out from, out text))
                {
                    Sender = from;
                    Message = text;
                    return true;
                }
                if (DateTime.UtcNow >= until) return false;
                Thread.Sleep(Math.Min(10, Math.Max(1, _Timeout)));
            }
        }

        public bool Send(string To, string Message)
        {
            return Mailbox.Send(Name, To, Message) == 0;
        }
    }
}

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
    /// "/" as "_". A message is one file, written as "&lt;name&gt;.tmp" and renamed to
    /// "&lt;UTC ticks, 19 digits&gt;-&lt;pid&gt;-&lt;seq&gt;.msg"; its bytes are the message text (ANSI).
    /// The sender's slot name goes beside it in "&lt;same name&gt;.from" (written before the rename)
    /// so that the reader can answer. Readers take the files in name order and delete them.
    /// </summary>
    public static class Mailbox
    {
        private static int _Seq = 0;
        private static readonly Dictionary<long, string> _Open = new Dictionary<long, string>();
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
            string s = slot ?? "";
            foreach (string prefix in new[] { @"\\.\mailslot\", @"\\*\mailslot\" })
                if (s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    s = s.Substring(prefix.Length);
                    break;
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

        /// <summary>Creates the slot (as the reader of it); 0 = opened, 2 = another live process reads it.</summary>
        public static int OpenMailslot(string Name, ref IntPtr Handle)
        {
            string dir = SlotPath(Name);
            Directory.CreateDirectory(dir);
            string owner = Path.Combine(dir, ".owner");
            int me = Process.GetCurrentProcess().Id;
            if (File.Exists(owner))
            {
                int pid;
                if (int.TryParse(File.ReadAllText(owner).Trim(), out pid) && pid != me && IsAlive(pid))
                    return 2;
            }
            File.WriteAllText(owner, me.ToString());
            lock (_Open)
            {
                long h = ++_NextHandle;
                _Open[h] = dir;
                Handle = new IntPtr(h);
            }
            return 0;
        }

        public static int Close(ref IntPtr Handle)
        {
            string dir;
            lock (_Open)
            {
                if (!_Open.TryGetValue(Handle.ToInt64(), out dir)) return -1;
                _Open.Remove(Handle.ToInt64());
            }
            try { File.Delete(Path.Combine(dir, ".owner")); } catch (IOException) { }
            Handle = IntPtr.Zero;
            return 0;
        }

        private static bool IsAlive(int pid)
        {
            try { return !Process.GetProcessById(pid).HasExited; }
            catch (ArgumentException) { return false; }
            catch (InvalidOperationException) { return false; }
        }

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

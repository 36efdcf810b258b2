/*
 * Builds one shared test environment per process. The static constructor copies the sample plug-in
 * tree into a temp folder named after the process id, points the environment variables at it and
 * connects to the RDB once, before any helper runs. Create and Show make a panel and host it on a
 * form, while Pump, Until and Mail let the UI thread run while a test waits on timers or
 * mailslots. Field and Raise reach private fields and protected event methods by reflection, and
 * Read returns a channel's EU value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;

namespace PanelPlugins.Tests
{
    /// <summary>
    /// A copy of samples/PanelPlugins as $SUPPORTDIR and root config, one RDB and one mailslot folder
    /// for the run; panels are listed and made the picker's and the layout's way.
    /// </summary>
    static class Env
    {
        /// <summary>
        /// Two folders above the test binaries' base directory; out/Panels and samples/PanelPlugins
        /// are found from here.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
        public static string Dir;

        static Env()
        {
            Dir = Path.Combine(Path.GetTempPath(), "panelplugins-tests-" + Process.GetCurrentProcess().Id);
            string src = Path.Combine(Root, "samples/PanelPlugins");
            foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                // The substring drops the source root and its separator, keeping each file's path
                // relative to that root.
                string to = Path.Combine(Dir, f.Substring(src.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to, true);
            }
            Directory.CreateDirectory(Path.Combine(Dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(Dir, "rdb"));
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(Dir, "ms"));
            // Two channel lists joined with ':', the built one from out and the copied
            // channels.txt.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(Root, "out/rdb_channels.txt") + ":" + Path.Combine(Dir, "channels.txt"));
            Environment.SetEnvironmentVariable("SUPPORTDIR", Path.Combine(Dir, "support"));
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(Dir, "Config.ini"));
            // All the variables above are set before this connect call.
            RDB.RDBConnect(".");
        }

        /// <summary>Lists the plug-in as the picker does (LoadAssemblyPanels on out/Panels/x.dll), then makes
        /// the listed type as a layout does (PanelItem.GetPanelType, parameterless ctor) with its Properties.</summary>
        public static T Create<T>(string dll, string properties = "<Properties />") where T : UserControl
        {
            var items = new System.Collections.Generic.List<Console.PanelItem>();
            Console.PanelSelect.LoadAssemblyPanels(Path.Combine(Root, "out/Panels", dll), null, ref items);
            // A type not listed under its own class name leaves item null, and the next line then
            // throws.
            var item = items.Find(i => i.ShortName == typeof(T).Name);
            var c = (T)Activator.CreateInstance(Console.PanelItem.GetPanelType(item.Type));
            var doc = new XmlDocument();
            doc.LoadXml(properties);
            (c as IXmlNodeSerialize)?.ReadWrite(true, doc.DocumentElement);
            return c;
        }

        public static Form Show(Control c)
        {
            var f = new Form { Width = 1000, Height = 600 };
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            // Lets the form's load and layout messages run before the test reads the panel.
            Pump(50);
            return f;
        }

        public static void Pump(int ms)
        {
            var until = DateTime.UtcNow.AddMilliseconds(ms);
            // This is a do loop, so messages are pumped at least once even when ms is zero or
            // less.
            do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.UtcNow < until);
        }

        public static bool Until(Func<bool> ok, int ms = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(ms);
            while (!ok() && DateTime.UtcNow < until) Pump(20);
            // Checked once more after the deadline, so a condition met during the last pump still
            // counts.
            return ok();
        }

        /// <summary>The next message in a slot that starts with the text (others are dropped); null after the wait.</summary>
        public static string Mail(string slot, string startsWith = "", int ms = 3000)
        {
            string found = null;
            Until(() =>
            {
                string from, text;
                // Receiving stops at the first match, so later messages stay in the slot for the
                // next call.
                while (found == null && Mailbox.Receive(slot, out from, out text))
                    if (text.StartsWith(startsWith)) found = text;
                return found != null;
            }, ms);
            return found;
        }

        /// <summary>
        /// Receives until the slot is empty, dropping every message.
        /// </summary>
        public static void Drain(string slot) { string f, t; while (Mailbox.Receive(slot, out f, out t)) { } }

        public static T Field<T>(object o, string name)
        {
            // Walks up the base types because GetField does not return private fields declared in
            // a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static void Raise(Control c, string method, EventArgs e)
        {
            // The method is looked up on Control and invoked on the instance, so an override in
            // the control's own class runs.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        public static double Read(string channel)
        {
            double v = 0;
            // The read's return code is not checked.
            RDB.RDBGetHandleRead(channel, "EU", ref v);
            return v;
        }
    }
}

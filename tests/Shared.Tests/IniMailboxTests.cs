/*
 * Checks settings files with macro paths, and messages passed through folder-backed mailslots.
 * Each test gets its own temp folder and root settings file through environment variables, and
 * Dispose clears them. Because these variables belong to the whole process, the class sits in the
 * "env" collection, which has parallel runs turned off. One test starts a Python child that uses
 * the same file convention, so the message exchange crosses a process boundary.
 */
using System;
using System.Diagnostics;
using System.IO;
using Console.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>Settings files with macros, and mailslots between processes.</summary>
    [Collection("env")]
    public class IniMailboxTests : IDisposable
    {
        /// <summary>
        /// The field initialiser runs for each instance, and xUnit builds one instance per test, so
        /// every test gets a fresh folder.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "shared-tests-" + Guid.NewGuid().ToString("N"));

        public IniMailboxTests()
        {
            Directory.CreateDirectory(Path.Combine(_Dir, "Solution"));
            // SUPPORTDIR ends in '/'. Expanding "$SUPPORTDIR\\Layouts\\Main.layout" therefore
            // gives "<dir>/Solution/Layouts\\Main.layout": the macro and its following backslash
            // become the folder value, and the rest is left as written.
            File.WriteAllText(Path.Combine(_Dir, "Config.ini"), "[na]\r\nSUPPORTDIR=" + Path.Combine(_Dir, "Solution") + "/\r\nSystemType=BcTS Pack\r\n");
            Environment.SetEnvironmentVariable("ZENRELIA_INI", Path.Combine(_Dir, "Config.ini"));
            // Clears any inherited SUPPORTDIR so that an existing process variable cannot take
            // part in expansion.
            Environment.SetEnvironmentVariable("SUPPORTDIR", null);
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(_Dir, "slots"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ZENRELIA_INI", null);
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", null);
            // A folder that is still in use is left behind rather than failing the test.
            try { Directory.Delete(_Dir, true); } catch (IOException) { }
        }

        [Fact]
        public void WrittenValueIsReadBackWithMacrosExpanded()
        {
            // A zero return means the write worked. The file path goes through the same macro
            // expansion, so the file lands in Solution/panel.ini, as the next line checks.
            Assert.Equal(0, INI.Write("Limits", "Layout", "$SUPPORTDIR\\Layouts\\Main.layout", "$SUPPORTDIR\\panel.ini"));
            Assert.True(File.Exists(Path.Combine(_Dir, "Solution", "panel.ini")));
            string read = INI.Read("Layout", "", "$SUPPORTDIR\\panel.ini");
            Assert.Equal(Path.Combine(_Dir, "Solution") + "/Layouts\\Main.layout", read);
            // a missing entry gives its default, expanded; no entry at all just expands the default
            Assert.Equal(Path.Combine(_Dir, "Solution") + "/x", INI.Read("Missing", "$SUPPORTDIR\\x", "$SUPPORTDIR\\panel.ini"));
            // With an empty key and file, only the default is expanded: "$SUPPORTDIR" becomes the
            // folder value, trailing '/' included.
            Assert.Equal(Path.Combine(_Dir, "Solution") + "/", INI.Read("", "$SUPPORTDIR", ""));
            // the root file answers reads with no file; a named section is kept apart
            Assert.True(INI.IsSolutionBcTS());
            Assert.Equal(0, INI.Write("Other", "Layout", "B", "$SUPPORTDIR\\panel.ini"));
            var sb = new System.Text.StringBuilder(256);
            // The StringBuilder's capacity is passed as the buffer size, so the value is read into
            // at most 256 characters.
            INI.INIRead("Other", "Layout", "", sb, sb.Capacity, "$SUPPORTDIR\\panel.ini");
            Assert.Equal("B", sb.ToString());
            // A key that is missing from the file returns the given default, 7.
            Assert.Equal(7, INI.ReadLong("Count", 7, "$SUPPORTDIR\\panel.ini"));
            // This is the reverse mapping: a full path under SUPPORTDIR comes back as the macro
            // form with backslash separators.
            Assert.Equal("$SUPPORTDIR\\Layouts\\Main.layout", INI.ReplacePathWithMacros(Path.Combine(_Dir, "Solution", "Layouts", "Main.layout")));
        }

        [Fact]
        public void MailslotMessagesCrossProcessesInOrder()
        {
            // Opening the slot is what lets it receive. The folder convention puts its messages
            // under a lowercased subfolder, "sharedtest".
            var slot = new MailslotHelper(@"\\.\mailslot\SharedTest", 0);
            Assert.True(slot.Open());
            try
            {
                // another process sends two messages by the shared folder convention and waits for the answer
                string dir = Path.Combine(_Dir, "slots");
                // Each message is written as .tmp and then renamed to .msg, so a reader never sees
                // a half-written file. The names are a 19-digit zero-padded count plus the index
                // i, so sorting by name follows send order even within one tick. The child then
                // polls "childslot" up to 500 times, 10 ms apart, and prints the first reply.
                string py = "import os,sys,time\n" +
                    "d=sys.argv[1]\n" +
                    "for i,m in enumerate([b'$HANDSHAKE?', b'second']):\n" +
                    "  n='%019d-%d-%d'%(int(time.time()*1e7)+621355968000000000+i,os.getpid(),i)\n" +
                    "  open(os.path.join(d,'sharedtest',n+'.tmp'),'wb').write(m); os.rename(os.path.join(d,'sharedtest',n+'.tmp'),os.path.join(d,'sharedtest',n+'.msg'))\n" +
                    "r=os.path.join(d,'childslot')\n" +
                    "for _ in range(500):\n" +
                    "  f=sorted(x for x in (os.listdir(r) if os.path.isdir(r) else []) if x.endswith('.msg'))\n" +
                    "  if f: print(open(os.path.join(r,f[0]),'rb').read().decode()); break\n" +
                    "  time.sleep(0.01)\n";
                // Double quotes in the script are escaped for the -c argument. python3 has to be
                // on PATH.
                var psi = new ProcessStartInfo("python3", "-c \"" + py.Replace("\"", "\\\"") + "\" \"" + dir + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (var p = Process.Start(psi))
                {
                    string from = "", msg = "";
                    // A single 20-second deadline covers both waits below, not 20 seconds each.
                    var until = DateTime.Now.AddSeconds(20);
                    while (!slot.Check(ref from, ref msg) && DateTime.Now < until) System.Threading.Thread.Sleep(10);
                    Assert.Equal("$HANDSHAKE?", msg);
                    while (!slot.Check(ref from, ref msg) && DateTime.Now < until) System.Threading.Thread.Sleep(10);
                    Assert.Equal("second", msg);
                    // Sends from this slot's name to ChildSlot. The child finds it in the
                    // "childslot" folder and prints it, which is how the reply reaches stdout.
                    Assert.Equal(0, Mailbox.Send(slot.Name, @"\\.\mailslot\ChildSlot", "$HANDSHAKE!"));
                    // Stdout is read to the end before WaitForExit, so a full pipe cannot block
                    // the child from exiting.
                    Assert.Equal("$HANDSHAKE!", p.StandardOutput.ReadToEnd().Trim());
                    p.WaitForExit();
                }
                // a second reader of the same slot is refused while the first holds it
                IntPtr h = IntPtr.Zero;
                // A nonzero result means the open was refused, because this slot is still held
                // open.
                Assert.NotEqual(0, Mailbox.OpenMailslot(@"\\.\mailslot\SharedTest", ref h));
            }
            finally
            {
                // Closes the slot in finally, so a failed assertion does not leave it held for
                // later tests.
                slot.Close();
            }
        }

        [Fact]
        public void MessageFieldsAndSenderTravelWithTheMessage()
        {
            var a = new MailslotHelper(@"\\.\mailslot\A", 0);
            var b = new MailslotHelper(@"\\.\mailslot\B", 0);
            Assert.True(a.Open() && b.Open());
            // Fields follow the message name as ';'-separated key=value pairs.
            Assert.True(a.Send(b.Name, "CanRefreshFile;File=x.log;Name=*NOTFOUND*"));
            string from = "", msg = "";
            Assert.True(b.Check(ref from, ref msg));
            // The receiver sees the sending slot's name as "from".
            Assert.Equal(a.Name, from);
            // The dictionary ignores case, so "file" finds the "File" field.
            var args = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Mailbox.ParseMessageFields(msg, ref args);
            Assert.Equal("x.log", args["file"]);
            Assert.Equal("*NOTFOUND*", args["Name"]);
            // Each message is returned only once, so after one read the slot is empty.
            Assert.False(b.Check(ref from, ref msg));
            a.Close();
            b.Close();
        }
    }

    /// <summary>
    /// Turning off parallel runs keeps tests that change process-wide environment variables from
    /// overlapping.
    /// </summary>
    [CollectionDefinition("env", DisableParallelization = true)]
    public class EnvCollection { }
}

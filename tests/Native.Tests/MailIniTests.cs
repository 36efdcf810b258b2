/*
 * Tests the native mailslot and INI calls from managed code. A slot opened here receives, in
 * order, two messages sent by a peer process and then one written as a file into the slot's
 * folder. INI values come back with $EXECUTEDIR expanded when read through the library's own
 * reads, and raw when read through the helper reached by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace NativeTests
{
    /// <summary>Mailslots and INI files through the native API.</summary>
    public class MailIniTests
    {
        /// <summary>
        /// Runs NativeEnv's static constructor, so the variables the native code reads are set
        /// before any call.
        /// </summary>
        public MailIniTests() { NativeEnv.Ensure(); }

        [Fact]
        public void MailslotMessageFromAnotherProcessArrives()
        {
            uint h = 0, h2 = 0;
            Assert.Equal(0, quatetra.mailslot.Open(ref h, @"\\.\mailslot\NativeTests"));
            try
            {
                // The upper-case name reaches the same slot, so this second open is refused with 4
                // while h holds it.
                Assert.Equal(4, quatetra.mailslot.Open(ref h2, @"\\.\mailslot\NATIVETESTS")); // one reader a slot
                Assert.Equal("0", NativeEnv.Peer("mail-send", "NativeTests", "LOADCONFIGFILE,a.xml"));
                Assert.Equal("0", NativeEnv.Peer("mail-send", "NATIVETESTS", "DIE"));

                // a message the managed Mailbox writes: one file a message, by the shared convention
                string slot = Path.Combine(Environment.GetEnvironmentVariable("MAILSLOT_DIR"), "nativetests");
                File.WriteAllText(Path.Combine(slot, "x.tmp"), "$Restore");
                // The tick count is padded to 19 digits and set a day ahead; the checks below
                // expect this file's message after the peer's two.
                File.Move(Path.Combine(slot, "x.tmp"), Path.Combine(slot, DateTime.UtcNow.AddDays(1).Ticks.ToString("D19") + "-1-0.msg"));

                string from = null, msg = null;
                Assert.Equal(0, quatetra.mailslot.Check(h, ref from, ref msg));
                Assert.Equal("LOADCONFIGFILE,a.xml", msg);
                Assert.Equal("NativeTests", from);
                Assert.Equal(0, quatetra.mailslot.Check(h, ref from, ref msg));
                Assert.Equal("DIE", msg);
                Assert.Equal(0, quatetra.mailslot.Check(h, ref from, ref msg));
                Assert.Equal("$Restore", msg);
                // A message dropped as a file has no sender, so from comes back empty.
                Assert.Equal("", from);
                Assert.Equal(0, quatetra.mailslot.Check(h, ref from, ref msg));
                // An empty slot still returns 0, with msg empty.
                Assert.Equal("", msg);
            }
            finally { quatetra.mailslot.Close(h); }
            Assert.Equal(6, quatetra.mailslot.Send("NativeTests", @"\\.\mailslot\NobodyReads", "x"));
        }

        // copied exactly from NordaTec.VELBELIA.Utility/src/TargetManager.cs (the macro read of ini.dll)
        [DllImport("ini.dll")]
        static extern int INIRead(string Section, string Entry, string Char, StringBuilder Return, int ReturnSize, string FileName);

        [Fact]
        public void IniValueWrittenIsReadBackWithMacrosExpanded()
        {
            string file = Path.Combine(NativeEnv.Dir, "Config.ini");
            File.WriteAllText(file, "[Paths]\r\nSystemDir=/opt/sys\r\n");
            Assert.Equal(0, quatetra.ini.INIWrite(file, "DataDir", @"$EXECUTEDIR\data"));
            // $EXECUTEDIR becomes /opt/exec, as set by NativeEnv; the rest of the value is kept as
            // written, backslash included.
            Assert.Equal(@"/opt/exec\data", quatetra.ini.INIRead(file, "DataDir"));
            Assert.Equal("/opt/sys", quatetra.ini.INIRead(file, "SystemDir"));
            Assert.Equal("=", quatetra.ini.INIRead(file, "Missing"));

            var ret = new StringBuilder(256);
            // With section, entry and file all null, only the macros in the default string are
            // expanded, and the result is written into ret.
            Assert.Equal(0, INIRead(null, null, "$EXECUTEDIR\\VELBELIADevEnv\\target", ret, ret.Capacity, null));
            Assert.Equal(@"/opt/exec\VELBELIADevEnv\target", ret.ToString());

            // kernel32 profile calls, sent to the INI stand-in by each assembly's dllmap (ANSI and UTF-16 forms)
            var sb = new StringBuilder(64);
            // Returns the count of characters copied: "/opt/sys" is 8.
            Assert.Equal(8, quatetra.files.GetPrivateProfileString("Paths", "SystemDir", "", sb, sb.Capacity, file));
            Assert.Equal("/opt/sys", sb.ToString());
            var helper = typeof(NordaTec.Components.ModelDef.ModelDefManagement).Assembly.GetType("NordaTec.Components.ModelDef.calneNixInformation.IniFileHelper");
            var read = helper.GetMethod("ReadValue", BindingFlags.Public | BindingFlags.Static);
            // The helper finds DataDir under Paths but returns it unexpanded.
            Assert.Equal(@"$EXECUTEDIR\data", read.Invoke(null, new object[] { file, "Paths", "DataDir", "none" }));
            Assert.Equal("none", read.Invoke(null, new object[] { file, "Paths", "Nothing", "none" }));
        }
    }
}

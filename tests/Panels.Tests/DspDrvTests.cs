/*
 * Tests the standalone layout viewer. Main with no arguments must return -1, and a failed start in
 * a separate viewer process must report -1 on its status channel. A full run in this process loads
 * a sample layout, shows an RDB value, answers mailslot commands on the viewer slot, saves and
 * reloads the layout, and exits on $EXIT. The last test gives the viewer an RDB folder of its own
 * and checks that an alias change reaches the panels once the change counter is raised. It then
 * restores the RDB variables and reconnects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Console;
using Console.Shared;
using DspDrv_AP;
using Xunit;

namespace Panels.Tests
{
    /// <summary>The standalone viewer: its program start and its layout with the RDB and the mailslots.</summary>
    public class DspDrvTests
    {
        public DspDrvTests() { Env.Init(); }

        static IConsoleApp NewApp()
        {
            // The true argument lets a nonpublic constructor be used.
            return (IConsoleApp)Activator.CreateInstance(typeof(MyLayout).Assembly.GetType("DspDrv_AP.MyApp"), true);
        }

        static IEnumerable<string> Texts(Control c)
        {
            // Yields the control's own text first, then its children's, depth first.
            yield return c.Text;
            foreach (Control child in c.Controls)
                foreach (string s in Texts(child))
                    yield return s;
        }



        static string PanelsXml(LayoutForm lf)
        {
            var doc = new XmlDocument();
            var layout = doc.AppendChild(doc.CreateElement("Layout"));
            lf.ReadWrite(false, layout);
            // One line per panel, its type name followed by its Properties XML, so two layouts can
            // be compared as text.
            return string.Join("\n", layout.SelectNodes("Panels/Panel").Cast<XmlNode>().Select(p => p.SelectSingleNode("Type").InnerText + p.SelectSingleNode("Properties").OuterXml));
        }

        [Fact]
        public void NoArgumentsExitsMinusOne()
        {
            MethodInfo main = typeof(MyLayout).Assembly.GetType("DspDrv_AP.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // An empty argument array makes Main return -1.
            Assert.Equal(-1, main.Invoke(null, new object[] { new string[0] }));
        }

        [Fact]
        public void MissingLayoutGivenByAbsolutePathEndsWithMinusOneOnTheStatusChannel()
        {
            // Cleared first, so the -1 read later comes from this viewer.
            Env.Write("DspStatus", 0);
            // started as the Console starts a standalone layout (a failed start ends the viewer's static mail thread, so not in this process)
            string missing = Path.Combine(Path.GetTempPath(), "dspdrv-test-" + Guid.NewGuid().ToString("N")) + @"\Layouts\NoSuch.layout";
            // The path is quoted as one argument and followed by the status channel switch.
            using (Process viewer = Process.Start(typeof(MyLayout).Assembly.Location, "\"" + missing + "\" /statuschan DspStatus"))
            {
                bool exited = viewer.WaitForExit(60000);
                // The viewer is killed if it has not ended within 60 seconds, and the test then
                // fails.
                if (!exited) viewer.Kill();
                Assert.True(exited);
            }
            Assert.Equal(-1, Env.Read("DspStatus"));
        }

        [Fact]
        public void LayoutShowsRdbValuesAnswersHandshakeSavesLoadsBackAndExits()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dspdrv-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "viewer.layout");
            File.Copy(Env.Sample, file);
            var lf = new MyLayout(NewApp());
            // Reading Handle creates the form's window before Init runs.
            IntPtr h = lf.Handle;
            // the file is given relative to the working folder, as the README's command does
            Environment.CurrentDirectory = dir;
            // The switch is given here as -StatusChan, where the other test passes /statuschan.
            Assert.True(lf.Init(new[] { "viewer.layout", "-StatusChan", "DspStatus" }));
            // The status channel reads 0 after a successful Init.
            Assert.Equal(0, Env.Read("DspStatus"));
            Assert.Equal(4, lf.Panels.Count);

            lf.Show();
            Application.DoEvents();
            // one cycle of the viewer's update timer, after another program wrote the channel
            Env.Write("Speed", 3150);
            // The shared readers fetch the new value first; OnUpdateData and OnUpdateUI then pass
            // it on to the panels.
            RealtimeValue.SharedDoubleReader.ReadMany();
            RealtimeValue.SharedStringReader.ReadMany();
            lf.OnUpdateData();
            lf.OnUpdateUI();
            Assert.Contains(Texts(lf), t => t != null && t.Contains("3150"));

            string from = @"\\.\mailslot\dspdrvtest";
            Mailbox.Send(from, @"\\.\mailslot\viewer", "$HANDSHAKE?");
            string sender, reply = null;
            // Polls up to 100 times at 50 ms, about five seconds; reply stays null if nothing
            // arrives.
            for (int i = 0; i < 100 && !Mailbox.Receive(from, out sender, out reply); i++)
                Thread.Sleep(50);
            Assert.Equal("$HANDSHAKE!", reply);

            // a property set and read back by mail; the viewer posts both to its UI thread
            var bars = lf.Panels.Select(c => c.Panel).OfType<BarPanel>().First();
            // The APID is the name the mail commands use to address this panel.
            bars.APID = "Bars";
            Mailbox.Send(from, @"\\.\mailslot\viewer", "$SETITEMPROPERTY;Bars.Precision=THREE");
            // The get command carries the reply address after '='.
            Mailbox.Send(from, @"\\.\mailslot\viewer", "$GETITEMPROPERTY;Bars.Precision=" + from);
            for (int i = 0; i < 100 && !Mailbox.Receive(from, out sender, out reply); i++)
            {
                // Without pumping here the posted commands would not run and no reply would come.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // The reply holds the command name, 0 and the value set by the first mail.
            Assert.Equal("Response(GetItemProperty,0,THREE)", reply);
            Assert.Equal(RealtimeValue.PRECISION_TYPE.THREE, bars.Precision);

            string saved = Path.Combine(dir, "saved.layout");
            Assert.True(lf.Save(saved));
            var back = new MyLayout(NewApp());
            var doc = new XmlDocument();
            doc.Load(saved);
            back.LoadFromXml(doc.SelectSingleNode("Layout"));
            // The reloaded layout must write the same types and properties as the saved one.
            Assert.Equal(PanelsXml(lf), PanelsXml(back));
            back.Dispose();

            Mailbox.Send(from, @"\\.\mailslot\viewer", "$EXIT");
            // Waits up to about five seconds for $EXIT to dispose the form.
            for (int i = 0; i < 100 && !lf.IsDisposed; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // The static mail thread must have ended as well.
            Assert.False(MyLayout._MailslotThread.IsAlive);
            Assert.True(lf.IsDisposed);
        }

        [Fact]
        public void RaisedAliasChangeCounterReloadsTheNamesThePanelsShow()
        {
            // a database of its own on the channels the suite ships (out/rdb_channels.txt), as the viewer runs on them
            string dir = Path.Combine(Path.GetTempPath(), "dspdrv-test-" + Guid.NewGuid().ToString("N"));
            // The current values are kept so finally can put them back.
            string rdbDir = Environment.GetEnvironmentVariable("RDB_DIR"), channels = Environment.GetEnvironmentVariable("RDB_CHANNELS");
            Directory.CreateDirectory(Path.Combine(dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(dir, "rdb"));
            // Only the shipped channel list, without the copied channels.txt.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(Env.Root, "out/rdb_channels.txt"));
            var lf = new MyLayout(NewApp());
            try
            {
                // Reconnects, so the viewer runs on the new folder.
                Assert.Equal(0, RDB.RDBConnect("."));
                string file = Path.Combine(dir, "names.layout");
                // One tile panel with a single Speed channel whose label shows the ALIAS field.
                File.WriteAllText(file, "<Layout><Panels><Panel><Type>Console.Panels.TilePanel, AutomationPanel.Panels</Type>"
                    + "<Position><X>0</X><Y>0</Y><Width>300</Width><Height>100</Height></Position><Properties><Items><Channel>"
                    + "<TablePos>-1,-1</TablePos><Channel>Speed</Channel><LabelField>ALIAS</LabelField><ShowLabel>True</ShowLabel>"
                    + "</Channel></Items></Properties></Panel></Panels></Layout>");
                IntPtr h = lf.Handle;
                Assert.True(lf.Init(new[] { file }));
                lf.Show();
                // EngineSpeed is the alias Speed has in the shipped channel list.
                Assert.Contains("EngineSpeed", Texts(lf));

                // another program renames the channel, then raises the counter as the driver does
                Assert.Equal(0, RDB.RDBGetHandleWrite("Speed", "Alias", "CrankSpeed"));
                // Raises the counter by one from its current value.
                Env.Write("voSysAkaChangeCounter", Env.Read("voSysAkaChangeCounter") + 1);
                // Pumps for up to ten seconds, 200 tries of 50 ms, until the new alias shows.
                for (int i = 0; i < 200 && !Texts(lf).Contains("CrankSpeed"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Contains("CrankSpeed", Texts(lf));
            }
            finally
            {
                lf.Close();
                lf.Dispose();
                // the viewer ends with its process: its stop event is for the next viewer's mail thread
                MyLayout._eventStop.Reset();
                Environment.SetEnvironmentVariable("RDB_DIR", rdbDir);
                Environment.SetEnvironmentVariable("RDB_CHANNELS", channels);
                // Reconnects on the restored variables for the tests that follow.
                RDB.RDBConnect(".");
                // A folder still in use is left behind; the IOException is ignored.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}

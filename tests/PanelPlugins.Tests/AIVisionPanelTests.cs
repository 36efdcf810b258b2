/*
 * Drives the AI vision panel against a real driver process and against a fake driver on a UDP
 * socket. The first test starts the driver and gets its description by mail, as the host would. It
 * then checks that the panel shows frames and region channel values and saves its driver name. The
 * second test points private fields at a local socket and calls the private frame reader directly.
 * The third checks a driver name that is not a known device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using Panels.CV;
using Xunit;

namespace PanelPlugins.Tests
{
    /// <summary>
    /// Classes in the "env" collection run one after another, because they share the environment,
    /// the mailslots and the realtime database.
    /// </summary>
    [Collection("env")]
    public class AIVisionPanelTests
    {
        [Fact]
        public void QueriesTheDriverShowsItsFramesAndTheRegionValues()
        {
            // The driver gets its name, UDP port 47101 and two region descriptions, each a
            // '|'-separated list of key:value pairs giving the region's name, its type and the
            // channels it shows.
            var driver = Process.Start(new ProcessStartInfo("mono", string.Join(" ", Path.Combine(Env.Root, "out/AIVisionDriver.exe"), "AIVision1", "47101",
                "\"name:Dial|type:Guage|angle:Gauge1Angle|x4:Gauge1Setpoint|x5:Gauge1Error\"", "\"name:Lamp|type:Lamp|state:Lamp1State|color:Lamp1Color\"")) { UseShellExecute = false });
            // The finally block stops the driver even when an assertion fails, so the process does
            // not outlive the test.
            try
            {
                var panel = Env.Create<AIVisionPanel>("Panels.CV.dll", "<Properties><APID>vision</APID><Driver>AIVision1</Driver><ShowChannels>True</ShowChannels></Properties>");
                Assert.Equal("AIVision1", panel.Driver);
                var form = Env.Show(panel);

                // the host hands the Softpanel mail on to its panels
                string reply = Env.Mail("Softpanel", "AIVision1,", 10000);
                // The reply is the driver name, its port, 320 and 240, then the region
                // descriptions; the panel gets it through OnMessage, the way the host passes mail
                // on.
                Assert.Equal("AIVision1,47101,320,240,name:Dial|type:Guage|angle:Gauge1Angle|x4:Gauge1Setpoint|x5:Gauge1Error,name:Lamp|type:Lamp|state:Lamp1State|color:Lamp1Color", reply);
                ((IConsolePanel)panel).OnMessage(reply);

                var video = Env.Field<PictureBox>(panel, "videoPictureBox");
                // Frames arrive asynchronously, so the test waits for the first one; its width
                // matches the 320 of the reply.
                Assert.True(Env.Until(() => video.Image != null), "no frame");
                Assert.Equal(320, video.Image.Width);

                Assert.Equal(0, RDB.RDBGetHandleWriteDouble("Gauge1Angle", 12.5));
                Assert.Equal(0, RDB.RDBGetHandleWriteDouble("Gauge1Error", 0.5));
                // Values written to the database reach the panel only after the shared readers
                // fetch them and the panel's two update calls run, in that order.
                RealtimeValue.SharedDoubleReader.ReadMany();
                RealtimeValue.SharedStringReader.ReadMany();
                ((IConsolePanel)panel).OnUpdateData();
                ((IConsolePanel)panel).OnUpdateUI();
                var cells = Env.Field<TableLayoutPanel>(panel, "channelsTableLayoutPanel").Controls.Cast<Control>().Select(c => c.Text).ToArray();
                // Setpoint was never written and shows 0.0; the lamp's state and color show their
                // current database values.
                Assert.Equal(new[] { "Dial", "Angle: 12.5", "Setpoint: 0.0", "Error: 0.5", "Lamp", "State: 0", "Color: green" }, cells);

                var doc = new XmlDocument();
                var node = doc.AppendChild(doc.CreateElement("Properties"));
                // With false the panel writes its properties into the node, which is then checked
                // for the driver name.
                panel.ReadWrite(false, node);
                Assert.Equal("AIVision1", node.SelectSingleNode("Driver").InnerText);
                form.Close();
            }
            finally
            {
                // "DIE" in the driver's mailslot asks it to quit; if it has not exited within
                // three seconds it is killed.
                Mailbox.Send("", @"\\.\mailslot\AIVision1", "DIE");
                if (!driver.WaitForExit(3000)) driver.Kill();
            }
        }

        [Fact]
        public void AFrameWhosePacketsCountUpWithAnIndexMissingIsDropped()
        {
            var panel = Env.Create<AIVisionPanel>("Panels.CV.dll", "<Properties><Driver>AIVision9</Driver></Properties>");
            using (var driver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Sets private panel fields by reflection, here so that the panel reads from the
                // fake driver's port as if it were connected and running.
                Action<string, object> set = (n, v) => typeof(AIVisionPanel).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(panel, v);
                set("_port", ((IPEndPoint)driver.Client.LocalEndPoint).Port);
                set("_connected", true);
                set("_isRunning", true);
                // a late packet of the frame before (index 2) and packet 1 of this two-packet frame; packet 0 is missing
                var send = Task.Run(() =>
                {
                    IPEndPoint from = null;
                    // Waits for the panel's request first, which gives the address to answer to.
                    driver.Receive(ref from);
                    // Each packet is nine bytes: the packet index and the packet count of 2 as
                    // big-endian 32-bit integers, then one data byte.
                    foreach (int index in new[] { 2, 1 })
                        driver.Send(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(index)).Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(2))).Concat(new byte[] { 1 }).ToArray(), 9, from);
                });
                // The invoke blocks until the reader returns; waiting on the send task afterwards
                // surfaces any error from the fake driver.
                object result = typeof(AIVisionPanel).GetMethod("GetAIVisionImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, null);
                send.Wait();
                set("_isRunning", false);
                // The reader's result carries its outcome in a public field named ret.
                Assert.Equal("ERROR_DROPPED_FRAME", result.GetType().GetField("ret").GetValue(result).ToString());
            }
        }

        [Fact]
        public void ADriverThatIsNoDeviceIsNotQueried()
        {
            var panel = Env.Create<AIVisionPanel>("Panels.CV.dll", "<Properties><Driver>AIVision9</Driver></Properties>");
            // Old mail in the mailslot is drained so that the later check sees only what this test
            // sends.
            Env.Drain(@"\\.\mailslot\AIVision9");
            var form = Env.Show(panel);
            // The panel must show the not-found error within two seconds, and no query may reach
            // the driver's mailslot within half a second.
            Assert.True(Env.Until(() => Env.Field<DevExpress.XtraEditors.LabelControl>(panel, "labelControl1").Text == Panels.CV.Resources.ERROR_DRIVER_NOT_FOUND, 2000));
            Assert.Null(Env.Mail(@"\\.\mailslot\AIVision9", "", 500));
            // The device list editor offers AIVision1 alone.
            Assert.Equal(new[] { "AIVision1" }, new AIVisionPanel.AIDeviceListEditor().GetList());
            form.Close();
        }
    }
}

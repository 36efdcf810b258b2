/*
 * Drives the data log status panel as the data engine would. Mail posing as the engine goes to the
 * panel's status slot, OnUpdateUI applies it, and the list, event box and buttons are then read
 * through private fields. Commands the panel sends back are read from the engine slot, so that
 * slot is drained first and earlier mail cannot match. The second test also checks that only one
 * panel can hold the status slot, and each test disposes its panel in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.XtraEditors;
using Panels.Tools;
using Xunit;

namespace PanelPlugins.Tests
{
    [Collection("env")]
    public class DataLogStatusPanelTests
    {
        /// <summary>
        /// Slot is the panel's status slot. Engine is both the sender the status lines claim and
        /// the slot whose commands the tests read.
        /// </summary>
        const string Slot = @"\\.\mailslot\DataLogStatus", Engine = @"\\.\mailslot\Data_Engine";

        /// <summary>
        /// Each line is sent as its own message, from Engine to Slot, in the given order.
        /// </summary>
        static void Status(params string[] lines)
        {
            foreach (string l in lines) Mailbox.Send(Engine, Slot, l);
        }

        [Fact]
        public void ListsTheEngineLogsAndSendsStartAndQuickLogCommands()
        {
            var panel = Env.Create<DataLogStatusPanel>("Panels.Tools.dll", "<Properties><Columns><Width0>150</Width0></Columns></Properties>");
            var form = Env.Show(panel);
            try
            {
                var list = Env.Field<ListView>(panel, "listViewLogs");
                Assert.Equal(150, list.Columns[0].Width);
                Env.Drain(Engine);

                // Two log rows and one event text; the "Stopped" state is expected back as "Idle".
                Status("SFSteady\tSnapshot\tStopped\tSteady.dat\t30\t", "STQuick1\tSnapshot\tLogging\tq.dat\t20\t", "LLog Warm complete File: Warm.dat");
                panel.OnUpdateUI();
                // Each row's subitems are joined with "|". Quick1 is listed ahead of Steady
                // although Steady's line was sent first.
                Assert.Equal(new[] { "Quick1|Logging|Snapshot|20||q.dat", "Steady|Idle|Snapshot|30||Steady.dat" },
                    list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());
                Assert.Equal(1, Env.Field<ListBoxControl>(panel, "listBoxEvents").ItemCount);

                // Steady is idle, so Start is enabled and Stop is not.
                list.Items[1].Selected = true;
                Assert.True(Env.Field<SimpleButton>(panel, "btnStart").Enabled);
                Assert.False(Env.Field<SimpleButton>(panel, "btnStop").Enabled);
                Env.Field<SimpleButton>(panel, "btnStart").PerformClick();
                Assert.Equal("LOG START Steady", Env.Mail(Engine));

                // a quick log opens prefilled from the selected temporary log and is sent on OK
                list.Items[1].Selected = false;
                list.Items[0].Selected = true;
                var quick = Env.Field<SimpleButton>(panel, "btnQuickLog");
                Assert.Equal(Panels.Tools.Properties.Resources.DATA_LOG_STATUS_EDIT_QUICK_LOG, quick.Text);
                string prefill = null;
                // The click does not return until the quick log form closes. A UI-thread timer
                // therefore polls for the form inside that loop, reads its prefill, sets the file
                // and presses OK. It stops on the first find, so OK is pressed only once.
                var t = new Timer { Interval = 100 };
                t.Tick += (s, e) =>
                {
                    var q = Application.OpenForms.OfType<QuickLogForm>().FirstOrDefault();
                    if (q == null) return;
                    t.Stop();
                    prefill = string.Join("|", q.LogName, q.LogType, q.LogRate, q.LogDuration, q.LogOrderList, q.LogFile);
                    q.LogFile = "quick1.csv";
                    Env.Field<SimpleButton>(q, "btnOK").PerformClick();
                };
                t.Start();
                quick.PerformClick();
                // The name, type, duration 20 and file q.dat come from Quick1's row; the rate 10
                // and the order list ALL are not in its status line.
                Assert.Equal("Quick1|Snapshot|10|20|ALL|q.dat", prefill);
                // The sent command, tab-separated, shortens the type to S, adds ".lol" to the
                // order list and turns the typed quick1.csv into quick1.dat.
                Assert.Equal("LOG ADD Quick1\tS\t10\t20\tALL.lol\tquick1.dat", Env.Mail(Engine));

                var doc = new XmlDocument();
                var node = doc.AppendChild(doc.CreateElement("Properties"));
                // false writes the panel's settings out, so the width read in at creation comes
                // back unchanged.
                panel.ReadWrite(false, node);
                Assert.Equal("150", node.SelectSingleNode("Columns/Width0").InnerText);
            }
            finally
            {
                form.Close();
                panel.Dispose();
            }
        }

        [Fact]
        public void StatusTextsReadOnlyAndTheSingleReaderRule()
        {
            var panel = Env.Create<DataLogStatusPanel>("Panels.Tools.dll", "<Properties><Columns /></Properties>");
            var form = Env.Show(panel);
            try
            {
                // one reader of the status slot: a second panel can't open it
                Assert.ThrowsAny<Exception>(() => new DataLogStatusPanel());

                // Three state texts, one with a trailing Trigger field, to check how each is
                // shown.
                Status("SFA\tTransientTD\tCancelled by user\ta.dat\t1\t", "SFB\tSnapshot\tReset/WaitChan\tb.dat\t1\tTrigger", "SFC\tSnapshot\tArming\tc.dat\t1\t");
                panel.OnUpdateUI();
                var list = Env.Field<ListView>(panel, "listViewLogs");
                // Only the state and type columns are compared: "Cancelled by user" shows as Idle,
                // "Reset/WaitChan" as Waiting, and TransientTD gains a space.
                Assert.Equal(new[] { "Idle|Transient TD", "Waiting|Snapshot", "Arming|Snapshot" },
                    list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "|" + i.SubItems[2].Text).ToArray());

                list.Items[1].Selected = true;
                Assert.True(Env.Field<SimpleButton>(panel, "btnStop").Enabled);
                // ReadOnly overrides the selection: Stop and Quick Log go disabled even with the
                // waiting log still selected.
                panel.ReadOnly = true;
                Assert.True(panel.ReadOnly);
                Assert.False(Env.Field<SimpleButton>(panel, "btnStop").Enabled);
                Assert.False(Env.Field<SimpleButton>(panel, "btnQuickLog").Enabled);
            }
            finally
            {
                form.Close();
                panel.Dispose();
            }
        }
    }
}

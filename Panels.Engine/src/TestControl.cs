/*
 * A toolbar of tests: each parsable XML "*.bar" file in a directory resolved through INI becomes a
 * TestObj item in the combo box. Choosing one shows up to ten image buttons. Clicks are sent as
 * Mailbox messages, or, for schedule tests, as "sequence start" commands built from two script
 * names read from INI in the constructor. The shared flags m_bTestStarted, m_bTestRun and
 * m_nStatusOld carry run state from a start click to UpdateButtonStatus. That method is public and
 * polls procedure or schedule status to enable buttons and lock the combo. It does nothing until a
 * start click sets m_bTestStarted.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Console.Shared;

namespace Panels.Engine
{
    class TestControl : System.Windows.Forms.UserControl, IXmlNodeSerialize
    {

        private DevExpress.XtraEditors.LabelControl labelTests;
        private DevExpress.XtraEditors.ComboBoxEdit cboTests;
        private DevExpress.XtraEditors.SimpleButton Button2;
        private DevExpress.XtraEditors.SimpleButton Button3;
        private DevExpress.XtraEditors.SimpleButton Button4;
        private DevExpress.XtraEditors.SimpleButton Button5;
        private DevExpress.XtraEditors.SimpleButton Button6;
        private DevExpress.XtraEditors.SimpleButton Button7;
        private DevExpress.XtraEditors.SimpleButton Button8;
        private DevExpress.XtraEditors.SimpleButton Button9;
        private DevExpress.XtraEditors.SimpleButton Button10;
        private DevExpress.XtraEditors.SimpleButton Button1;

        /// <summary>
        /// Set by a start click and checked first in UpdateButtonStatus. It is cleared by the
        /// schedule stop button, or by a procedure poll that finds the procedure no longer running
        /// after it was once seen running.
        /// </summary>
        private bool m_bTestStarted;
        /// <summary>
        /// True once a poll has seen the procedure running, so a later poll that finds it not
        /// running can end polling.
        /// </summary>
        private bool m_bTestRun;
        /// <summary>
        /// Last procedure status applied to the buttons. A start click resets it to STATUS_INVALID
        /// so that the first poll always applies a real status.
        /// </summary>
        private TESTSTATUS m_nStatusOld;
        /// <summary>
        /// Offset already applied by SetToolbarCtrlsPosition; moves are computed relative to it.
        /// </summary>
        public Size OffsetOld = new Size(0, 0);

        private string strSchStartProc = "";
        private string strSchStopProc = "";

        public TestControl()
        {
            InitializeComponent();

            // One buffer serves both reads; each result is copied out with ToString before the
            // next read. The names are used by ButtonClicked for schedule start and stop.
            StringBuilder strBuf = new StringBuilder(1024);
            INI.INIRead("", "ScheduleStartScript", "ScheduleStart", strBuf, strBuf.Capacity);
            strSchStartProc = strBuf.ToString();
            INI.INIRead("", "ScheduleStopScript", "ScheduleStop", strBuf, strBuf.Capacity);
            strSchStopProc = strBuf.ToString();
            LoadTests();
        }

        #region IXmlNodeSerialize Members

        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
        }
        #endregion

        /// <summary>
        /// Designer layout places buttons 25 px wide every 30 px from x=237. ShowTest later repacks
        /// the visible ones from Button1's bounds.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTests = new DevExpress.XtraEditors.LabelControl();
            this.cboTests = new DevExpress.XtraEditors.ComboBoxEdit();
            this.Button1 = new DevExpress.XtraEditors.SimpleButton();
            this.Button2 = new DevExpress.XtraEditors.SimpleButton();
            this.Button3 = new DevExpress.XtraEditors.SimpleButton();
            this.Button4 = new DevExpress.XtraEditors.SimpleButton();
            this.Button5 = new DevExpress.XtraEditors.SimpleButton();
            this.Button6 = new DevExpress.XtraEditors.SimpleButton();
            this.Button7 = new DevExpress.XtraEditors.SimpleButton();
            this.Button8 = new DevExpress.XtraEditors.SimpleButton();
            this.Button9 = new DevExpress.XtraEditors.SimpleButton();
            this.Button10 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.cboTests.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTests
            // 
            this.labelTests.Location = new System.Drawing.Point(0, 4);
            this.labelTests.Name = "labelTests";
            this.labelTests.Size = new System.Drawing.Size(30, 13);
            this.labelTests.TabIndex = 0;
            this.labelTests.Text = "Tests:";
            // 
            // cboTests
            // 
            this.cboTests.Location = new System.Drawing.Point(42, 0);
            this.cboTests.Name = "cboTests";
            this.cboTests.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboTests.Size = new System.Drawing.Size(193, 20);
            this.cboTests.TabIndex = 1;
            this.cboTests.SelectedIndexChanged += new System.EventHandler(this.cboTests_SelectedIndexChanged);
            // 
            // Button1
            // 
            this.Button1.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button1.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button1.Location = new System.Drawing.Point(237, 0);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(25, 21);
            this.Button1.TabIndex = 2;
            this.Button1.Text = "1";
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // Button2
            // 
            this.Button2.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button2.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button2.Location = new System.Drawing.Point(267, 0);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(25, 21);
            this.Button2.TabIndex = 3;
            this.Button2.Text = "2";
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // Button3
            // 
            this.Button3.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button3.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button3.Location = new System.Drawing.Point(297, 0);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(25, 21);
            this.Button3.TabIndex = 4;
            this.Button3.Text = "3";
            this.Button3.Click += new System.EventHandler(this.Button3_Click);
            // 
            // Button4
            // 
            this.Button4.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button4.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button4.Location = new System.Drawing.Point(327, 0);
            this.Button4.Name = "Button4";
            this.Button4.Size = new System.Drawing.Size(25, 21);
            this.Button4.TabIndex = 5;
            this.Button4.Text = "4";
            this.Button4.Click += new System.EventHandler(this.Button4_Click);
            // 
            // Button5
            // 
            this.Button5.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button5.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button5.Location = new System.Drawing.Point(357, 0);
            this.Button5.Name = "Button5";
            this.Button5.Size = new System.Drawing.Size(25, 21);
            this.Button5.TabIndex = 6;
            this.Button5.Text = "5";
            this.Button5.Click += new System.EventHandler(this.Button5_Click);
            // 
            // Button6
            // 
            this.Button6.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button6.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button6.Location = new System.Drawing.Point(387, 0);
            this.Button6.Name = "Button6";
            this.Button6.Size = new System.Drawing.Size(25, 21);
            this.Button6.TabIndex = 7;
            this.Button6.Text = "6";
            this.Button6.Click += new System.EventHandler(this.Button6_Click);
            // 
            // Button7
            // 
            this.Button7.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button7.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button7.Location = new System.Drawing.Point(417, 0);
            this.Button7.Name = "Button7";
            this.Button7.Size = new System.Drawing.Size(25, 21);
            this.Button7.TabIndex = 8;
            this.Button7.Text = "7";
            this.Button7.Click += new System.EventHandler(this.Button7_Click);
            // 
            // Button8
            // 
            this.Button8.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button8.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button8.Location = new System.Drawing.Point(447, 0);
            this.Button8.Name = "Button8";
            this.Button8.Size = new System.Drawing.Size(25, 21);
            this.Button8.TabIndex = 9;
            this.Button8.Text = "8";
            this.Button8.Click += new System.EventHandler(this.Button8_Click);
            // 
            // Button9
            // 
            this.Button9.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button9.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button9.Location = new System.Drawing.Point(477, 0);
            this.Button9.Name = "Button9";
            this.Button9.Size = new System.Drawing.Size(25, 21);
            this.Button9.TabIndex = 10;
            this.Button9.Text = "9";
            this.Button9.Click += new System.EventHandler(this.Button9_Click);
            // 
            // Button10
            // 
            this.Button10.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.Button10.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.Button10.Location = new System.Drawing.Point(507, 0);
            this.Button10.Name = "Button10";
            this.Button10.Size = new System.Drawing.Size(25, 21);
            this.Button10.TabIndex = 11;
            this.Button10.Text = "0";
            this.Button10.Click += new System.EventHandler(this.Button10_Click);
            // 
            // TestControl
            // 
            this.AutoSize = true;
            this.Controls.Add(this.Button10);
            this.Controls.Add(this.Button9);
            this.Controls.Add(this.Button8);
            this.Controls.Add(this.Button7);
            this.Controls.Add(this.Button6);
            this.Controls.Add(this.Button5);
            this.Controls.Add(this.Button4);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.Button2);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.cboTests);
            this.Controls.Add(this.labelTests);
            this.Name = "TestControl";
            this.Size = new System.Drawing.Size(591, 25);
            ((System.ComponentModel.ISupportInitialize)(this.cboTests.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Rebuilds the combo items from scratch, so calling it again drops any earlier list and
        /// leaves nothing selected.
        /// </summary>
        private void LoadTests()
        {
            string path = INI.Read(null, @"$SUPPORTDIR\toolbar");
            DirectoryInfo dir = new DirectoryInfo(path);

            ComboBoxItemCollection coll = cboTests.Properties.Items;
            coll.Clear();
            StringBuilder buf = new StringBuilder(512);

            if (dir.Exists)
            {
                foreach (FileInfo file in dir.GetFiles("*.bar"))
                {
                    // The full path is built by joining with a backslash; it is not taken from
                    // FileInfo.FullName.
                    string filename = path + @"\" + file.Name;

                    XmlDocument doc = new XmlDocument();

                    try
                    {
                        doc.Load(filename);
                    }
                    catch (Exception)
                    {
                        // A file that fails to load as XML is skipped, and the rest are still
                        // read.
                        continue;
                    }

                    XmlNode node = doc.SelectSingleNode("TestCtrlToolbar");
                    string testname = node.ReadChildElement("TestFilePathName", "");
                    // The type is the last four characters, lowercased, and only when the name is
                    // longer than four. For example, "Run.TSC" gives ".tsc", which is PROCEDURE. A
                    // name of exactly ".sc2" gives "" and the file is ignored.
                    int pos = testname.Length;

                    string type = "";
                    if (pos > 4)
                        type = testname.Substring(testname.Length - 4).ToLower();
                    if (type == ".sc2" || type == ".tsc")
                    {
                        TestObj obj = new TestObj();
                        obj.TestName = node.ReadChildElement("Test", "");
                        // TestFile is the value INIRead writes for the TestFilePathName text. It
                        // is also the file scanned by GetScheduleStatusChannel below.
                        INI.INIRead("", "", testname, buf, buf.Capacity);
                        obj.TestFile = buf.ToString();
                        if (type == ".sc2")
                            obj.TestType = TESTTYPE.SCHEDULE;
                        else if (type == ".tsc")
                            obj.TestType = TESTTYPE.PROCEDURE;

                        // Missing counts default to 0, which gives a test with no buttons.
                        int numOfDefaultBtns = node.ReadChildElement("NumOfDefaultBtns", 0);
                        int numOfCustBtns = node.ReadChildElement("NumOfCustBtns", 0);

                        // Elements are numbered from 1 (DefButton1, DefButton2, …). A missing
                        // number is skipped without shifting the numbers of the ones that follow.
                        for (int i = 0; i < numOfDefaultBtns; i++)
                        {
                            string reading = "TestCtrlToolbar/DefButton" + (i + 1).ToString();
                            node = doc.SelectSingleNode(reading);
                            if (node != null)
                            {
                                TestObj.TestButton btn = new TestObj.TestButton();
                                btn.BtnName = node.ReadChildElement("BtnName", "");
                                btn.BtnImage = node.ReadChildElement("BtnIconFile", "");
                                btn.BtnMailDest = node.ReadChildElement("BtnMailDest", "");
                                btn.BtnMailMsg = node.ReadChildElement("BtnMailMsg", "");
                                btn.bDefaultBtn = true;
                                // "Reload" and "Lock/Unlock" are dropped, so later buttons move
                                // down a slot. A button's index in Btns, not its DefButton number,
                                // decides which on-screen button it gets.
                                if ((btn.BtnName != "Reload") && (btn.BtnName != "Lock/Unlock"))
                                    obj.Btns.Add(btn);
                            }
                        }
                        // Custom buttons are appended after the defaults, so they take the higher
                        // button indices.
                        for (int i = 0; i < numOfCustBtns; i++)
                        {
                            string reading = "TestCtrlToolbar/CustButton" + (i + 1).ToString();
                            node = doc.SelectSingleNode(reading);
                            if (node != null)
                            {
                                TestObj.TestButton btn = new TestObj.TestButton();
                                btn.BtnName = node.ReadChildElement("BtnName", "");
                                btn.BtnImage = node.ReadChildElement("BtnIconFile", "");
                                btn.BtnMailDest = node.ReadChildElement("BtnMailDest", "");
                                btn.BtnMailMsg = node.ReadChildElement("BtnMailMsg", "");
                                btn.bDefaultBtn = false;
                                obj.Btns.Add(btn);
                            }
                        }
                        obj.SchStatusChan = GetScheduleStatusChannel(obj.TestFile);
                        // The item's text in the combo is TestObj.ToString, which is the TestName.
                        coll.Add(obj);
                    }
                }
            }
            cboTests.SelectedIndex = -1;
            HideButtons();
        }

        /// <summary>
        /// Returns the trimmed text after the first line that begins with "ScheduleStatusChannel=".
        /// POS 22 is that prefix's length, so " chanA " gives "chanA". A missing file, or no such
        /// line, gives "".
        /// </summary>
        private string GetScheduleStatusChannel(string strFile)
        {
            string status = "";
            if (!File.Exists(strFile))
                return status;
            StreamReader lines = new StreamReader(strFile);
            int POS = 22;
            string line;
            while ((line = lines.ReadLine()) != null)
            {
                if (line.IndexOf("ScheduleStatusChannel=") == 0)
                {
                    status = line.Substring(POS);
                    status = status.Trim();
                    break;
                }
            }
            lines.Close();
            return status;
        }

        private void HideButtons()
        {
            Button1.Visible = false;
            Button2.Visible = false;
            Button3.Visible = false;
            Button4.Visible = false;
            Button5.Visible = false;
            Button6.Visible = false;
            Button7.Visible = false;
            Button8.Visible = false;
            Button9.Visible = false;
            Button10.Visible = false;
        }

        /// <summary>
        /// ShowTest runs first and then Button1/Button2 are forced to start-enabled and
        /// stop-disabled. This overrides the Button2 enable that ShowTest applies to schedules.
        /// </summary>
        private void cboTests_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboTests.SelectedIndex == -1)
            {
                HideButtons();
                return;
            }
            ComboBoxItemCollection coll = cboTests.Properties.Items;
            ShowTest((TestObj)coll[cboTests.SelectedIndex]);
            Button1.Enabled = true;
            Button2.Enabled = false;
        }

        /// <summary>
        /// Buttons are packed with no gap: each one's Left is the previous Right. With Button1 at
        /// 237 and width 25, the next sits at 262. Only the first min(Btns.Count, 10) are shown and
        /// the rest are hidden.
        /// </summary>
        private void ShowTest(TestObj test)
        {
            int left = Button1.Left;
            int width = Button1.Right - Button1.Left;
            int top = Button1.Top;
            int height = Button1.Bottom - Button1.Top;

            List<DevExpress.XtraEditors.SimpleButton> btns = new List<DevExpress.XtraEditors.SimpleButton>();
            btns.Add(Button1);
            btns.Add(Button2);
            btns.Add(Button3);
            btns.Add(Button4);
            btns.Add(Button5);
            btns.Add(Button6);
            btns.Add(Button7);
            btns.Add(Button8);
            btns.Add(Button9);
            btns.Add(Button10);

            int count = test.Btns.Count;
            if (count > 10) count = 10; // sanity check
            for (int i = 0; i < count; i++)
            {
                btns[i].Left = left;
                btns[i].Width = width;
                btns[i].Top = top;
                btns[i].Height = height;
                btns[i].Text = "";
                // The icon path is resolved through INI.Read; if no file exists there, the button
                // has no image and only a tooltip.
                string img = INI.Read(null, test.Btns[i].BtnImage);
                if (File.Exists(img))
                {
                    Image image = Image.FromFile(img);
                    btns[i].Image = image;
                }
                else { btns[i].Image = null; };
                btns[i].ToolTip = test.Btns[i].BtnName;
                btns[i].Visible = true;

                left = btns[i].Right;

                // Default buttons start disabled and custom ones enabled. The type-specific lines
                // below then re-enable the start, or start/stop, slots.
                btns[i].Enabled = !test.Btns[i].bDefaultBtn;
            }

            for (int i = count; i < 10; i++)
            {
                btns[i].Visible = false;
            }

            // Selecting a schedule writes "<TestName>.sc2" to the active schedule name channel and
            // asks Softpanel to show it; ShowTest() repeats this.
            if (test.TestType == TESTTYPE.SCHEDULE)
            {
                RDB.RDBGetHandleWriteStr(DisplayUtil.GetActiveScheduleNameChannel(-1),
                                        test.TestName + ".sc2");
                string msg = string.Format("$ShowSchedule;{0}", test.TestName);
                Mailbox.Send("TestMonitor", "Softpanel", msg);
            }

            if (test.TestType == TESTTYPE.PROCEDURE)
            {
                btns[0].Enabled = true;   // startproc
            }
            else if (test.TestType == TESTTYPE.SCHEDULE)
            {
                btns[0].Enabled = true;   // start sch
                // btns always holds ten buttons, so indices 1 and 2 exist even when the test has
                // fewer buttons. In that case they stay hidden.
                btns[1].Enabled = true;
                btns[2].Enabled = true;
            }

        }

        /// <summary>
        /// Each handler passes its button's zero-based slot, so Button10 (labelled "0") is index 9.
        /// </summary>
        private void Button1_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(0);
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(1);
        }

        private void Button3_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(2);
        }

        private void Button4_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(3);
        }

        private void Button5_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(4);
        }

        private void Button6_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(5);
        }

        private void Button7_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(6);
        }

        private void Button8_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(7);
        }

        private void Button9_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(8);
        }

        private void Button10_Click(object sender, System.EventArgs e)
        {
            ButtonClicked(9);
        }

        private void ButtonClicked(int idxBtn)
        {


            TestObj test = GetCurrentTestObj();
            // Clicks on a slot past the test's button count are ignored.
            if (test == null || idxBtn >= test.Btns.Count)
                return;

            if (test.TestType == TESTTYPE.PROCEDURE)
            {
                if (idxBtn == 0)
                {
                    // A procedure start arms polling and locks the combo. The start button's own
                    // mail message is still sent by the Send below, like every other procedure
                    // button.
                    m_bTestStarted = true;
                    m_bTestRun = false;
                    m_nStatusOld = TESTSTATUS.STATUS_INVALID;
                    cboTests.Enabled = false;
                }

                Mailbox.Send("TestMonitor", test.Btns[idxBtn].BtnMailDest, test.Btns[idxBtn].BtnMailMsg);
            }
            else if (test.TestType == TESTTYPE.SCHEDULE)
            {
                if (idxBtn == 0)
                {
                    // Schedule slots 0 and 1 ignore their configured mail fields and send the
                    // INI-provided start or stop script to Data_Engine instead.
                    Mailbox.Send("TestMonitor", "Data_Engine",
                        "sequence start " + strSchStartProc);
                    cboTests.Enabled = false;
                    m_bTestStarted = true;
                }
                else if (idxBtn == 1)
                {
                    Mailbox.Send("TestMonitor", "Data_Engine",
                        "sequence start " + strSchStopProc);
                    // Stop restores the idle state at once instead of waiting for a poll, and
                    // clears both flags so UpdateButtonStatus returns early afterwards.
                    cboTests.Enabled = true;
                    Button1.Enabled = true;
                    Button2.Enabled = false;
                    m_bTestRun = false;
                    m_bTestStarted = false;
                }
                else
                {
                    Mailbox.Send("TestMonitor", test.Btns[idxBtn].BtnMailDest, test.Btns[idxBtn].BtnMailMsg);
                }
            }
        }

        private TestObj GetCurrentTestObj()
        {
            if (cboTests.SelectedIndex == -1)
                return null;
            ComboBoxItemCollection coll = cboTests.Properties.Items;
            return (TestObj)coll[cboTests.SelectedIndex];
        }

        /// <summary>
        /// Each call polls once; it needs a selected test and a prior start click.
        /// </summary>
        public void UpdateButtonStatus()
        {
            if (!m_bTestStarted)
                return;

            TestObj test = GetCurrentTestObj();
            if (test == null)
                return;

            object[] param = { test };
            if (test.TestType == TESTTYPE.PROCEDURE)
            {
                UpdateProcedureStatus(test, EventArgs.Empty);
            }
            else
            {
                UpdateScheduleStatus(test, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Button states change only when the polled status differs from m_nStatusOld. A status
        /// other than running, paused or suspended changes no buttons but is still recorded.
        /// </summary>
        private void UpdateProcedureStatus(object sender, EventArgs e)
        {
            TestObj test = (TestObj)sender;
            if (RDB.IsProcedureRunning(test.TestName))
            {
                m_bTestRun = true;
                TESTSTATUS status = (TESTSTATUS)RDB.GetProcedureStatus(test.TestName);

                if (status != m_nStatusOld)
                {
                    if (status == TESTSTATUS.STATUS_RUNNING ||
                        status == TESTSTATUS.STATUS_PAUSED)
                    {
                        // Running or paused enables Button3 and disables Button4; suspended
                        // reverses the two.
                        cboTests.Enabled = false;
                        Button1.Enabled = false;
                        Button2.Enabled = true;
                        Button3.Enabled = true;
                        Button4.Enabled = false;
                    }
                    else if (status == TESTSTATUS.STATUS_SUSPENDED)
                    {
                        cboTests.Enabled = false;
                        Button1.Enabled = false;
                        Button2.Enabled = true;
                        Button3.Enabled = false;
                        Button4.Enabled = true;
                    }

                    m_nStatusOld = status;
                }

            }
            else
            {
                // A procedure that is not running always restores the idle layout, whether it has
                // finished or has not yet begun.
                cboTests.Enabled = true;
                Button1.Enabled = true;
                Button2.Enabled = false;
                Button3.Enabled = false;
                Button4.Enabled = false;
                int count = 0;
                if(m_bTestStarted)
                {
                    count++;
                    if(count > 5)
                    {
                        m_bTestStarted = false;
                        count = 0;
                    }
                }

                // Polling ends only after a poll has seen the procedure running, so polls made
                // before it starts do not stop polling.
                if (m_bTestRun)
                {
                    m_bTestStarted = false;
                    m_bTestRun = false;
                }
            }
        }

        /// <summary>
        /// The state is the dEU value of the numSysSchState channel. Values 1–3 lock the combo and
        /// allow only stop. 0, 4–6 and any other value allow only start. m_bTestStarted is not
        /// cleared here, so polling continues until stop is clicked.
        /// </summary>
        private void UpdateScheduleStatus(object sender, EventArgs e)
        {
            TestObj test = (TestObj)sender;
            double status = 0;

            RDB.RDBGetHandleRead("numSysSchState", "dEU", ref status);

            if (status == 0.0)
            {
                cboTests.Enabled = true;
                Button1.Enabled = true;
                Button2.Enabled = false;
            }
            else if (status == 1.0 || status == 2.0)    // loaded or valid
            {
                cboTests.Enabled = false;
                Button1.Enabled = false;
                Button2.Enabled = true;
            }
            else if (status == 3.0)     // running
            {
                cboTests.Enabled = false;
                Button1.Enabled = false;
                Button2.Enabled = true;
            }
            else if (status == 4.0 || status == 5.0 || status == 6.0) // ended or terminated or Aborted
            {
                cboTests.Enabled = true;
                Button1.Enabled = true;
                Button2.Enabled = false;
            }
            else
            {
                cboTests.Enabled = true;
                Button1.Enabled = true;
                Button2.Enabled = false;
            }

        }

        /// <summary>
        /// Moves every child by the change from OffsetOld. For example, OffsetOld (0,0) and offset
        /// (10,5) shift each control right 10 and down 5, and a second call with (10,5) moves
        /// nothing.
        /// </summary>
        public void SetToolbarCtrlsPosition(Size offset)
        {
            int shift = offset.Width - this.OffsetOld.Width;
            int row = offset.Height - this.OffsetOld.Height;
            int maxRight = 0;
            foreach (System.Windows.Forms.Control ctrl in Controls)
            {
                // Width is captured before Left changes and reassigned afterwards, so a move
                // leaves each control's width as it was.
                int width = ctrl.Width;
                ctrl.Left += shift;
                ctrl.Width = width;
                if (ctrl.Right > maxRight) maxRight = ctrl.Right;
                ctrl.Top += row;
            }
            // The control is widened if the rightmost child, measured as maxRight, ends past this
            // control's Right.
            if (Right < maxRight)
                this.Width = maxRight - Left;
            this.OffsetOld = offset;
        }
        /// <summary>
        /// Reports the label's Left and the combo's Top, the positions SetToolbarCtrlsPosition
        /// moves.
        /// </summary>
        public Size GetOffset()
        {
            return new Size { Width = labelTests.Left, Height = cboTests.Top };
        }
        public int GetLeft() { return cboTests.Left; }
        public int GetTop() { return cboTests.Top; }

        /// <summary>
        /// Matches the combo's text, which is the selected TestName, ignoring case. It then clears
        /// the selection and unlocks the combo.
        /// </summary>
        public void TestExit(string testname)
        {
            if (string.Equals(cboTests.Text, testname, StringComparison.OrdinalIgnoreCase))
            {
                cboTests.SelectedIndex = -1;
                HideButtons();
                cboTests.Enabled = true;
            }
        }
        /// <summary>
        /// Refuses while the combo is locked by a running test. Matching uses the items' ToString
        /// (TestName) ignoring case, and takes the first match. Setting SelectedIndex goes through
        /// cboTests_SelectedIndexChanged to show the buttons.
        /// </summary>
        public bool SelectTest(string testname)
        {
            if (!cboTests.Enabled) return false;
            ComboBoxItemCollection coll = cboTests.Properties.Items;
            for (int i = 0; i < cboTests.Properties.Items.Count; i++)
            {
                if (string.Compare(cboTests.Properties.Items[i].ToString(), testname, true) == 0)
                {
                    cboTests.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs the normal click path only when the button is enabled, so the guards in
        /// ButtonClicked still apply; it returns false otherwise.
        /// </summary>
        public bool StartTest()
        {
            if (!Button1.Enabled) return false;
            Button1.PerformClick();
            return true;
        }
        public bool StopTest()
        {
            if (!Button2.Enabled) return false;
            Button2.PerformClick();
            return true;
        }
        /// <summary>
        /// Repeats the schedule notification from ShowTest(TestObj) without touching the buttons.
        /// For a procedure it only returns true.
        /// </summary>
        public bool ShowTest()
        {
            TestObj test = GetCurrentTestObj();
            if (test == null) return false;
            if (test.TestType == TESTTYPE.SCHEDULE)
            {
                RDB.RDBGetHandleWriteStr(DisplayUtil.GetActiveScheduleNameChannel(-1),
                                        test.TestName + ".sc2");
                string msg = string.Format("$ShowSchedule;{0}", test.TestName);
                Mailbox.Send("TestMonitor", "Softpanel", msg);
            }
            return true;
        }

        /// <summary>
        /// Only schedules send a hide message; any selected test returns true.
        /// </summary>
        public bool HideTest()
        {
            TestObj test = GetCurrentTestObj();
            if (test == null) return false;
            if (test.TestType == TESTTYPE.SCHEDULE)
            {
                string msg = string.Format("$HideSchedule;{0}", test.TestName);
                Mailbox.Send("TestMonitor", "Softpanel", msg);
            }
            return true;
        }

        /// <summary>
        /// Combo item for one test. ToString supplies both the display text and SelectTest's match
        /// key, and Btns' order maps to on-screen button indices.
        /// </summary>
        public class TestObj
        {
            public TESTTYPE TestType;
            public string TestName { get; set; }
            public string TestFile { get; set; }
            public string SchStatusChan { get; set; }
            public List<TestButton> Btns = new List<TestButton>();
            public override string ToString() { return this.TestName; }
            public class TestButton
            {
                public string BtnName { get; set; }
                public string BtnImage { get; set; }
                public string BtnMailDest { get; set; }
                public string BtnMailMsg { get; set; }
                public bool bDefaultBtn  { get; set; }
            }
        }

    }

}

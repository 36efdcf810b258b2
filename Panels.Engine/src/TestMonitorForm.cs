/*
 * Hosts one TestControl in a single-cell table layout inside a console panel and acts as the
 * bridge between the console and that control. Text messages from the console are parsed by prefix
 * or exact match and routed to the control's select, start, stop, show, hide and exit operations.
 * UI refresh calls update the control's buttons. The toolbar offset is read from and written to
 * XML through a property that clamps values and marks the panel dirty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraBars;
using Console.Shared;

namespace Panels.Engine
{
    // 测试面板类型定义
    enum TESTTYPE
    {
        SCHEDULE = 0,
        PROCEDURE = 1,
    }

    // 测试状态定义
    enum TESTSTATUS
    {
        STATUS_INVALID = 0,         //未知状态
        STATUS_SUSPENDED = 1,       //暂停
        STATUS_PAUSED = 2,          //挂起
        STATUS_RUNNING = 3,         //运行
        STATUS_WHILELOOP = 4,       //Ｗｈｉｌｅ　循环等待中   
    }

    /// <summary>
    /// 流程单面板，用于显示流程单。
    /// 某面板支持的消息：
    /// SchExit: sch.xml => 当xml流程单执行到末尾时发送该消息
    /// </summary> 
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalizedAttribute(typeof(Console.Shared.Resources), "TEST_MONITOR")]
    public class TestMonitorForm : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize
    {
        private int _CircuitIndex = -1;

        // Private fields
        private bool _Dirty, _ReadOnly;

        // Private data
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        // Child controls
        private TestControl testctrl = new TestControl();

        public TestMonitorForm()
        {
            // Initialize graphical elements
            InitializeComponent();

            // Places the test control in the table's first cell, at column 0 and row 0.
            this.tableLayoutPanel.Controls.Add(this.testctrl, 0, 0);

            testctrl.Left = 0;
            testctrl.Top = 0;
        }
        PopupMenu IConsolePanel.Actions
        {
            get
            {
                // The panel provides no actions menu.
                return null;
            }
        }

        /// <summary>
        /// There is no getter, so the value can only be stored in _CircuitIndex from outside.
        /// </summary>
        public int CircuitIndex { set => this._CircuitIndex = value; }

        public bool IsDirty { get => _Dirty; set => _Dirty = value; }

        void IConsolePanel.OnMessage(string Message)
        {
            // IndexOf == 0 tests for the prefix. The 9-character "SchExit: " is cut off and the
            // rest is used untrimmed, so "SchExit: a.xml" gives "a.xml".
            if (Message.IndexOf("SchExit: ") == 0)
            {
                string schname = Message.Substring(9);//去除"SchExit: "

                ScheduleExit(schname);
            }
            else if (Message.IndexOf("SelectTest: ") == 0)
            {
                // The 12-character prefix is removed and the rest trimmed, so "SelectTest:  t1 "
                // gives "t1". Messages after this branch must match exactly, and unrecognised
                // messages are ignored.
                string schname = Message.Substring(12).Trim();// 去除"SelectTest:",并且删除两端空白字符

                testctrl.SelectTest(schname);
            }
            else if (Message == "StartTest")
            {
                testctrl.StartTest();
            }
            else if (Message == "StopTest")
            {
                testctrl.StopTest();
            }
            else if (Message == "ShowTest")
            {
                testctrl.ShowTest();
            }
            else if (Message == "HideTest")
            {
                testctrl.HideTest();
            }
        }

        void IConsolePanel.OnUpdateData()
        {
        }

        void IConsolePanel.OnUpdateUI()
        {
            // Each UI refresh re-evaluates the control's button states.
            testctrl.UpdateButtonStatus();
        }

        // Permission properties
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }



        // Xml serialization
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            // The offset is held as invariant-culture Size text, so the XML parses the same under
            // any locale.
            SizeConverter converter = new SizeConverter();
            if (Read)
            {
                // Serialize from XML node to controls
                XmlNode offset = node.SelectSingleNode(@"Offset");
                // If there is no Offset element, the current toolbar offset is left unchanged.
                if (offset != null)
                {
                    TestCtrlBoolBarOffset = (Size)converter.ConvertFromInvariantString(offset.InnerText);
                }
            }
            else
            {
                // Serialize from controls to XML node
                XmlNode offset = node.OwnerDocument.CreateElement(@"Offset");
                offset.InnerText = converter.ConvertToInvariantString(TestCtrlBoolBarOffset);
                // Appends a new element on each write, so the target node should start without
                // one.
                node.AppendChild(offset);
            }
        }

        #region Controls Properties

        [CategoryLocalizedAttribute(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalizedAttribute(typeof(Console.Shared.Resources), "TESTCTRL_TOOLBAR_OFFSET")]
        [DescriptionLocalizedAttribute(typeof(Console.Shared.Resources), "TESTCTRL_TOOLBAR_OFFSET_DESC")]
        [TypeConverter(typeof(SizeConverter))]
        [ConsoleBrowsable(true, false)]
        public Size TestCtrlBoolBarOffset
        {
            get
            {
                return testctrl.GetOffset();
            }
            set
            {
                // Negative components are clamped to zero, so (-5, 8) becomes (0, 8) before it
                // reaches the control.
                if (value.Height < 0)
                {
                    value.Height = 0;
                }
                if (value.Width < 0)
                {
                    value.Width = 0;
                }

                testctrl.SetToolbarCtrlsPosition(value);
                // Every assignment sets the dirty flag, including the one made while reading XML.
                _Dirty = true;
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            //
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new Size(751, 143);
            this.tableLayoutPanel.TabIndex = 4;
            // 
            // this
            // 
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "TestMonitorForm";
            this.Size = new Size(751, 143);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void ScheduleExit(string schname)
        {
            // Has the same effect as an "SchExit: " message.
            testctrl.TestExit(schname);
        }
    }
}

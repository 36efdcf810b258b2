/*
 * Shows a realtime channel's current value and lets the user write a new one. The constructor
 * calls Init, which reads the channel's type, EU range, rails, decimals and units from RDB, picks
 * a unit conversion, gets a pending-write handle and a current-value handle, and shows only the
 * controls that suit the type. A 200 ms timer then polls the current handle into the current-value
 * label. New values come from the text box, the trackbar or the On/Off buttons. Numeric entries
 * are converted from display units back to EU and written to the pending handle, while string
 * entries are sent as command text through Mailbox.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Globalization;

using Console.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Linq;
using static Console.Shared.RealtimeValue;

namespace Console
{
    public class SetValueDlg : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.LabelControl labelNew;
        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraEditors.TextEdit valueNew;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl1;
        private DevExpress.XtraEditors.LabelControl labelUnits;
        private DevExpress.XtraEditors.LabelControl labelCurrent;
        private DevExpress.XtraEditors.LabelControl valueCurrent;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton buttonOn;
        private DevExpress.XtraEditors.SimpleButton buttonOff;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraEditors.LabelControl labelWarning;
        private IContainer components;

        string ChannelName;
        string ChannelLabel;
        string Format = "";
        ChanType ChannelType;
        string UnitsLabel;
        string DisplayUnits;
        double LowEU;
        double HighEU;
        double LowRail;
        double HighRail;
        /// <summary>
        /// These define a linear conversion from EU to display units: display = EU * M + B. Init
        /// sets M = 1 and B = 0 when no conversion is found.
        /// </summary>
        double M;
        double B;
        /// <summary>
        /// A value of -1 means no handle was obtained. With HandleCurrent at -1 the timer does
        /// nothing.
        /// </summary>
        int HandlePending = -1;
        int HandleCurrent = -1;

        /// <summary>
        /// SetTrackBar sets this flag while it moves the slider in code, so that the move does not
        /// come back as a write through the ValueChanged handler.
        /// </summary>
        bool IgnoreTrackBar;
        /// <summary>
        /// This is set only when the "String Value" handle is obtained. A positive value makes Init
        /// read the string through the long-string call.
        /// </summary>
        int LongStrMaxLen;

        /// <summary>
        /// When this is true, values are shown and parsed as hex, and the M/B unit conversion is
        /// skipped in both directions.
        /// </summary>
        public bool bHex;

        private RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem;
        private string _UserUnits;

        private bool _MaskValue;
        /// <summary>
        /// Filled on first use by GetSystemPasswordChar and reused afterwards.
        /// </summary>
        private char? _SystemPasswordChar;

        enum ChanType
        {
            Virtual,
            Analog,
            Digital,
            String
        };

        /// <summary>
        /// Controls must exist before the handlers are attached, and Init must run before the timer
        /// starts so that ChannelType and HandleCurrent are set by the first tick. An empty label
        /// falls back to the channel name.
        /// </summary>
        public SetValueDlg(string _ChannelName, string _Format, string _ChannelLabel, bool bHexFormat,
            RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem, string UserUnits, bool MaskValue = false)
        {
            InitializeComponent();

            ChannelName = _ChannelName;
            ChannelLabel = (!string.IsNullOrEmpty(_ChannelLabel)) ? _ChannelLabel : _ChannelName;
            Format = _Format;
            bHex = bHexFormat;

            _UnitSystem = UnitSystem;
            _UserUnits = UserUnits;

            this._MaskValue = MaskValue;

            // Handle Form Closing event
            this.FormClosing += new FormClosingEventHandler(SetValueDlg_FormClosing);

            // Handle the TrackBar value changed event
            this.trackBarControl1.ValueChanged += new EventHandler(trackBarControl1_ValueChanged);

            // Handle the New Value entry
            this.valueNew.KeyDown += new KeyEventHandler(valueNew_KeyDown);
            this.valueNew.LostFocus += new EventHandler(valueNew_LostFocus);


            // Handle connection setup
            Init();

            // Handle the timer event, process input messages
            this.timer1.Tick += new EventHandler(timer1_Tick);
            this.timer1.Interval = 200;
            this.timer1.Start();


        }

        /// <summary>
        /// Checks if the channel is settable/writable
        /// </summary>
        /// <returns>True if the channel is writable, False otherwise</returns>
        public static bool IsSettable(string Name)
        {
            // Check for read-only channels like PPM Status and Balance OTR
            if (RDB.IsChanReadOnly(Name))
                return false;

            // Get the channel type
            short Handle = 0;
            RDB.RDBGetHandleRead(Name, "Channel Type", ref Handle);

            string ChannelType = RDB.GetChanType((int)Handle);

            // Get out of here if this is a virtual string
            if (ChannelType.StartsWith("Virtual String", StringComparison.OrdinalIgnoreCase))
                return true;

            ChannelType = ChannelType.ToLower();

            // Show the button only for Discrete Outs
            return ChannelType.Contains("output");
        }

        /// <summary>
        /// Stops polling before the form closes.
        /// </summary>
        void SetValueDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
        }

        /// <summary>
        /// String channels are read as plain strings here, even when Init used the long-string
        /// read. Numeric channels are shown as hex, or converted to display units with Format and
        /// the units appended.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            if (-1 == HandleCurrent)
                return;

            if (ChanType.String == ChannelType)
            {
                string Str = "";
                RDB.RDBRead(HandleCurrent, ref Str);
                ShowValue(valueCurrent, Str);
            }

            else
            {
                double Value = 0;
                short TxStatus = 0;
                RDB.RDBRead(HandleCurrent, ref Value, ref TxStatus, 8);
                if (bHex)
                    ShowHexValue(valueCurrent, Value);
                else
                    ShowValue(valueCurrent, ConvertToDisplayValue(Value).ToString(Format), DisplayUnits);
            }
        }

        /// <summary>
        /// Losing focus commits the entry. The Enter and Escape keys both move focus to labelUnits,
        /// which is what triggers this commit.
        /// </summary>
        void valueNew_LostFocus(object sender, EventArgs e)
        {
            NewValueEntered();
        }

        void valueNew_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) {
                this.labelUnits.Select();
                return;
            }

            // Escape restores the previous edit value before moving focus, so that restored value
            // is what gets committed.
            if(e.KeyCode == Keys.Escape) {
                if (this.valueNew.OldEditValue != null)
                    this.valueNew.EditValue = this.valueNew.OldEditValue;
                this.labelUnits.Select();
            }
        }

        /// <summary>
        /// Each slider move writes a new value unless SetTrackBar is moving the slider itself.
        /// </summary>
        void trackBarControl1_ValueChanged(object sender, EventArgs e)
        {
            if (IgnoreTrackBar)
                return;
            SetValue(trackBarControl1.Value);

        }

        /// <summary>
        /// The digital buttons write EU 0 and EU 1 directly, with no clamping.
        /// </summary>
        void buttonOff_Click(object sender, EventArgs e)
        {
            SetValue(0.0);
        }

        void buttonOn_Click(object sender, EventArgs e)
        {
            SetValue(1.0);
        }


        /// <summary>
        /// Everything here fills fields and control settings that the handlers and the timer read
        /// later, so it must run once before the dialog is used.
        /// </summary>
        void Init()
        {
            StringBuilder SB = new StringBuilder(256);
            float FVal = 0;
            double DVal = 0;

            if (_MaskValue) {
                this.valueNew.Properties.UseSystemPasswordChar = true;
            }

            // Determine channel type
            short Handle = 0;
            RDB.RDBGetHandleRead(ChannelName, "Channel Type", ref Handle);

            string _ChannelType = RDB.GetChanType((int)Handle);

            _ChannelType = _ChannelType.ToLower();
            // The tests run in order, so a type containing "string" wins over "analog" or
            // "digital". A type matching none of them becomes Virtual.
            if (_ChannelType.Contains("string"))
                ChannelType = ChanType.String;
            else if (_ChannelType.Contains("analog"))
                ChannelType = ChanType.Analog;
            else if (_ChannelType.Contains("digital"))
                ChannelType = ChanType.Digital;
            else
                ChannelType = ChanType.Virtual;

            // Get necesary info
            FVal = -1;
            // One float buffer is reused for all four reads, and each result is copied into its
            // double field.
            RDB.RDBGetHandleRead(ChannelName, "Low EU", ref FVal);
            LowEU = FVal;
            RDB.RDBGetHandleRead(ChannelName, "High EU", ref FVal);
            HighEU = FVal;

            RDB.RDBGetHandleRead(ChannelName, "Low Rail", ref FVal);
            LowRail = FVal;
            RDB.RDBGetHandleRead(ChannelName, "High Rail", ref FVal);
            HighRail = FVal;

            if (string.IsNullOrEmpty(this.Format))
            {
                // A nonzero return is treated as failure and gives 2 decimals. For example, a
                // decimal point of 3 gives the format "F3", which shows 12.5 as "12.500".
                if (0 != RDB.RDBGetHandleRead(ChannelName, "Decimal Point", ref FVal))
                    FVal = 2;

                this.Format = "F" + ((int)FVal).ToString();
            }

            RDB.RDBGetHandleRead(ChannelName, "Units Label", SB);
            UnitsLabel = SB.ToString();

            short Dummy = 0;
            // If this lookup fails, HandlePending stays at -1 for later writes.
            if (0 != RDB.RDBGetHandle(ChannelName, "Pending dEU", ref Dummy, ref HandlePending))
                HandlePending = -1;

            var sysDisplayUnitType = 0;

            //
            //  If -1 is sent as the unit system, the system display
            //  units type is read from the realtime database
            //

            if ((int)_UnitSystem == -1)
            {
                // The system unit type is used only if the read returns 0; otherwise it stays 0.
                if (RDB.RDBGetHandleRead("voSysDisplayUnitsType", "dEU", ref DVal) == 0)
                    sysDisplayUnitType = (int)DVal;
            }
            else
            {
                sysDisplayUnitType = (int)_UnitSystem;
            }

            var bUseUserUnits = !string.IsNullOrEmpty(this._UserUnits);

            // The checks run in priority order. Without user units, the system conversion fills M,
            // B and the display unit text, with SB reused as its output buffer. With user units, a
            // factor to those units is used. If neither succeeds, the identity conversion and the
            // raw units label apply. For example, with M = 1.8 and B = 32, an EU value of 100 is
            // shown as 212.
            if ((!bUseUserUnits) && ConsoleNativeUtil.GetUnitConvertInfo(UnitsLabel, sysDisplayUnitType, SB, SB.Capacity, ref M, ref B))
            {
                DisplayUnits = SB.ToString();
            }
            else if (bUseUserUnits && ConsoleNativeUtil.GetConversionFactor(UnitsLabel, _UserUnits, ref M, ref B))
            {
                DisplayUnits = _UserUnits;
            }
            else
            {
                M = 1;
                B = 0;
                DisplayUnits = UnitsLabel;
            }


            // Set coltrols
            this.labelUnits.Text = DisplayUnits;
            this.labelName.Text = ChannelLabel;

            // Setup track bar lables
            this.trackBarControl1.Properties.Minimum = 0;
            // The slider runs from 0 to 1000 with ticks every 100. Labels are placed at 0, at the
            // midpoint 500, and at 1000.
            this.trackBarControl1.Properties.Maximum = 1000;
            this.trackBarControl1.Properties.TickFrequency = (this.trackBarControl1.Properties.Maximum / 10);

            TrackBarLabel TB = new TrackBarLabel();
            TB.Value = this.trackBarControl1.Properties.Minimum;
            TB.Label = CreateTrackBarLabel(TB.Value);
            this.trackBarControl1.Properties.Labels.Add(TB);

            TB = new TrackBarLabel();
            TB.Value = (this.trackBarControl1.Properties.Minimum + this.trackBarControl1.Properties.Maximum) / 2;
            TB.Label = CreateTrackBarLabel(TB.Value);
            this.trackBarControl1.Properties.Labels.Add(TB);

            TB = new TrackBarLabel();
            TB.Value = this.trackBarControl1.Properties.Maximum;
            TB.Label = CreateTrackBarLabel(TB.Value);
            this.trackBarControl1.Properties.Labels.Add(TB);

            // Disable track bar when readonly
            if ((0 == LowEU) && (0 == HighEU))
                this.trackBarControl1.Enabled = false;

            // Handle connection
            if (0 != RDB.RDBGetHandle(ChannelName, "String Value", ref Dummy, ref HandleCurrent))
            {
                if (0 != RDB.RDBGetHandle(ChannelName, "dEU", ref Dummy, ref HandleCurrent))
                    HandleCurrent = -1;
            }
            else
            {
                LongStrMaxLen = RDB.RDBGetLongStringMaxLen(ChannelName);
            }

            // position edit control and turn off parts that aren't needed
            if (ChanType.Digital == ChannelType)
            {
                this.valueNew.Visible = false;
                this.labelNew.Visible = false;
                this.labelUnits.Visible = false;
            }
            else
            {
                this.tableLayoutPanel2.Visible = false;
            }

            // don't show track bar for string or digital
            if ((ChanType.String == ChannelType) || (ChanType.Digital == ChannelType) || (_MaskValue))
            {
                this.labelWarning.Visible = false;
                this.trackBarControl1.Visible = false;
            }

            // Set the string value
            if (ChanType.String == ChannelType)
            {
                string Str = "";
                // A positive length means the long-string read is used. Otherwise the plain string
                // read is used.
                if (0 < LongStrMaxLen)
                {
                    Str = RDB.RDBReadLongString(HandleCurrent, LongStrMaxLen);
                }
                else
                {
                    RDB.RDBRead(HandleCurrent, ref Str);
                }
                this.valueNew.Text = Str;
                // Returning here means string channels never reach SetTrackBar or the numeric read
                // below.
                return;
            }

            // Set the value in the edit box
            double Value = 0;
            short TxStatus = 0;
            RDB.RDBRead(HandleCurrent, ref Value, ref TxStatus, 8);

            if (bHex)
                ShowHexValue(valueNew, Value);
            else
                this.valueNew.Text = ConvertToDisplayValue(Value).ToString(Format);

            // This only positions the slider; the guard flag keeps it from writing the value back.
            SetTrackBar(Value);
        }

        /// <summary>
        /// A throwaway TextBox with the system password setting turned on reports the password
        /// character. The character is cached after the first call.
        /// </summary>
        public char GetSystemPasswordChar()
        {
            if (!this._SystemPasswordChar.HasValue)
            {
                // based on http://stackoverflow.com/questions/8914/how-do-i-get-the-system-default-password-character
                // textbox default maybe do not support non BMP characters
                using (var tb = new TextBox())
                {
                    // lets figure out default password char
                    tb.UseSystemPasswordChar = true;
                    this._SystemPasswordChar = tb.PasswordChar;
                }
            }

            return this._SystemPasswordChar.Value;
        }

        /// <summary>
        /// Masking replaces every character with the password character and keeps the length. Units
        /// are appended after a single space, so "12.50" with units "psi" becomes "12.50 psi".
        /// NewValueEntered relies on that space to strip the units.
        /// </summary>
        void ShowValue(Control ctrl, string Text, string Units = null)
        {
            if (this._MaskValue)
            {
                Text = new string(this.GetSystemPasswordChar(), Text.Length);
            }
            if (!string.IsNullOrEmpty(Units))
            {
                Text = Text + " " + Units;
            }
            ctrl.Text = Text;
        }
        /// <summary>
        /// display value as 0xNNNN 
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="dValue"></param>

        void ShowHexValue(Control ctrl, double dValue)
        {
            string sHex = Displays.GetHexDisplayFormatString(dValue);
            ShowValue(ctrl, sHex);
        }
        /// <summary>
        /// The first line is the EU value at that slider position, converted to display units.
        /// Analog channels add a second line with the rail value. For example, at position 500 with
        /// EU 0 to 200 and rails 4 to 20, the label reads "100.00 units" followed by "12".
        /// </summary>
        string CreateTrackBarLabel(int Value)
        {
            double LabelValueRail = ConvertTrackBarToEU(Value, LowRail, HighRail);
            double LabelValueEU = ConvertTrackBarToEU(Value, LowEU, HighEU);
            string S = string.Format("{0} {1}", ConvertToDisplayValue(LabelValueEU).ToString(Format), DisplayUnits);
            if (ChanType.Analog == ChannelType)
                S += "\n" + LabelValueRail.ToString();
            return S;
        }

        double ConvertToDisplayValue(double Value)
        {
            return Value * M + B;
        }

        double ConvertFromDisplayValue(double Value)
        {
            // This is the inverse of ConvertToDisplayValue. With M = 1.8 and B = 32, a display
            // value of 212 gives 100.
            return (Value - B) / M;
        }

        double ConvertTrackBarToEU(int Value, double Low, double High)
        {
            // Maps a slider position from 0 to Maximum linearly onto Low to High. For example,
            // position 250 with a range of 0 to 200 gives 50.
            return Low + Value * (High - Low) / trackBarControl1.Properties.Maximum;
        }

        void SetValue(int Value)
        {
            double NewValue = ConvertTrackBarToEU(Value, LowEU, HighEU);
            SetValue(NewValue);
        }

        /// <summary>
        /// The value is in EU. The edit box is updated and the value is written to the pending
        /// handle, but the slider is not moved here.
        /// </summary>
        void SetValue(double Value)
        {
            if (bHex)
                ShowHexValue(this.valueNew, Value);
            else
                this.valueNew.Text = ConvertToDisplayValue(Value).ToString(Format);
            RDB.RDBWriteDouble(HandlePending, ref Value);
        }

        void SetTrackBar(double Value)
        {
            IgnoreTrackBar = true;
            // This is the inverse of ConvertTrackBarToEU, truncated to an integer. For example, EU
            // 50 with a range of 0 to 200 gives position 250.
            this.trackBarControl1.Value = (int)((Value - LowEU) / (HighEU - LowEU) * trackBarControl1.Properties.Maximum);
            IgnoreTrackBar = false;
        }

        /// <summary>
        /// Text passed in replaces the edit box before parsing, which lets callers commit a value
        /// by code.
        /// </summary>
        public void NewValueEntered(string Text = null)
        {
            if (Text != null)
                this.valueNew.Text = Text;

            if (ChanType.String == ChannelType)
            {
                // String channels skip parsing and the RDB write. The channel name and the raw
                // text go into a command string sent through Mailbox.
                Mailbox.Send("", @"\\.\mailslot\Data_Engine", "SET VS " + ChannelName + " " + this.valueNew.Text);
                return;
            }

            double Value = 0;
            // This flag stays true only when parsing succeeds, and only then is the value written.
            // Each failure path sets it to false.
            bool BadInput = true;

            if (bHex)
            {
                string numstring = this.valueNew.Text;

                // Only a lowercase "0x" at the very start is stripped. The rest is parsed as an
                // unsigned hex number, so "0x1F" gives 31.
                if(numstring.IndexOf("0x")==0)
                {
                    numstring = numstring.Substring(2);
                }

                uint result = 0;
                if (uint.TryParse(numstring, NumberStyles.HexNumber, null, out result))
                {
                    try { Value = Convert.ToDouble(result); } 
                    catch (InvalidCastException) { BadInput = false; }

                }else
                {
                    BadInput = false;
                }
            }

            else if (double.TryParse(this.valueNew.Text, out Value))
            {
                // Typed text is in display units, so it is converted to EU before clamping. For
                // example, with a range of 0 to 200 and the identity conversion, typing 250 writes
                // 200.
                Value = ConvertFromDisplayValue(Value);
                if ((0 != LowEU) || (0 != HighEU))
                {
                    if (Value < LowEU)
                        Value = LowEU;
                    else if (Value > HighEU)
                        Value = HighEU;
                }
            }
            else
            {
                BadInput = false;
            }

            if (BadInput)
            {
                SetValue(Value);
                SetTrackBar(Value);
            }
            else
            {
                // The handler is detached while the message box is shown, because the box taking
                // focus would otherwise fire LostFocus and call this method again.
                this.valueNew.LostFocus -= new EventHandler(valueNew_LostFocus);

                if (bHex)
                {
                    XtraMessageBox.Show(string.Format(PanelsResources.SETVALUE_DLG_INVALID_HEX_VALUE, this.valueNew.Text));
                }
                else
                {
                    XtraMessageBox.Show(string.Format(PanelsResources.SETVALUE_DLG_INVALID_VALUE, this.valueNew.Text));
                }

                this.valueNew.LostFocus += new EventHandler(valueNew_LostFocus);

                // Put current EU value back
                int spaceIndex = this.valueCurrent.Text.IndexOf(" ");

                // call 'missing' doesn't contain a space
                if (spaceIndex == -1)
                {
                    this.valueNew.Text = this.valueCurrent.Text;
                    return;
                }

                this.valueNew.Text = this.valueCurrent.Text.Substring(0, spaceIndex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns timer1, so disposing it also releases the timer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetValueDlg));
            this.labelNew = new DevExpress.XtraEditors.LabelControl();
            this.valueNew = new DevExpress.XtraEditors.TextEdit();
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControl1 = new DevExpress.XtraEditors.TrackBarControl();
            this.labelUnits = new DevExpress.XtraEditors.LabelControl();
            this.labelCurrent = new DevExpress.XtraEditors.LabelControl();
            this.valueCurrent = new DevExpress.XtraEditors.LabelControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelWarning = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOff = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.valueNew.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNew
            // 
            resources.ApplyResources(this.labelNew, "labelNew");
            this.labelNew.Name = "labelNew";
            // 
            // valueNew
            // 
            resources.ApplyResources(this.valueNew, "valueNew");
            this.valueNew.Name = "valueNew";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Appearance.Options.UseTextOptions = true;
            this.labelName.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelName.Name = "labelName";
            // 
            // trackBarControl1
            // 
            resources.ApplyResources(this.trackBarControl1, "trackBarControl1");
            this.trackBarControl1.Name = "trackBarControl1";
            this.trackBarControl1.Properties.LabelAppearance.Options.UseTextOptions = true;
            this.trackBarControl1.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.trackBarControl1.Properties.ShowLabels = true;
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            // 
            // labelCurrent
            // 
            resources.ApplyResources(this.labelCurrent, "labelCurrent");
            this.labelCurrent.Name = "labelCurrent";
            // 
            // valueCurrent
            // 
            resources.ApplyResources(this.valueCurrent, "valueCurrent");
            this.valueCurrent.Name = "valueCurrent";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelNew, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelUnits, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.valueNew, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCurrent, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.valueCurrent, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.labelName);
            this.flowLayoutPanel1.Controls.Add(this.trackBarControl1);
            this.flowLayoutPanel1.Controls.Add(this.labelWarning);
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel2);
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonOff, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonOn, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // buttonOff
            // 
            resources.ApplyResources(this.buttonOff, "buttonOff");
            this.buttonOff.Name = "buttonOff";
            this.buttonOff.Click += new System.EventHandler(this.buttonOff_Click);
            // 
            // buttonOn
            // 
            resources.ApplyResources(this.buttonOn, "buttonOn");
            this.buttonOn.Name = "buttonOn";
            this.buttonOn.Click += new System.EventHandler(this.buttonOn_Click);
            // 
            // SetValueDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetValueDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.valueNew.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControl1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}

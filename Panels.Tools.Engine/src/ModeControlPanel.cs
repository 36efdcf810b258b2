/*
 * Hosts a console tool panel that shows and edits the setpoints of two PID loops through text
 * boxes and sliders, lets the user pick a loop pair from a mode list file, and offers a
 * collapsible timed-ramp area. The constructor reads INI settings, sets the group names shared by
 * ModePair, and selects the last used or first listed pair. The pair's loops are stored in the Tag
 * of the value text boxes and sliders, and ActiveLoops, IsInXMode and the handlers find them
 * there. OnUpdateUI refreshes the loops, writes values into controls the user is not editing,
 * advances ramps and locks controls while any ramp runs. Mailslot text arrives in OnMessage and is
 * handled on the UI thread by HandleMessage.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using Console.Shared;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraEditors.Controls;
using Panels.Tools.Engine.Properties;

namespace Panels.Tools.Engine
{
    [ConsolePanel()]
    [ResizableDialog(false)]
    [PreloadedDialog(true)]
    [DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_CONTROL")]
    public partial class ModeControlPanel : UserControl, IConsoleToolPanel
    {
        /// <summary>
        /// Read once from INI and returned by CanShow.
        /// </summary>
        private bool _bCanShow = INI.ReadBOOL("TemplateCommandVisibility", true, "");
        /// <summary>
        /// Current enabled state of the mode drop-down, kept in step with the button by
        /// EnableModeSwitch.
        /// </summary>
        private bool _EnableModeCombo = INI.ReadBOOL("InternalPids", true, "");
        /// <summary>
        /// Saved by $DISABLEPIDMODESWITCH and restored by $RESETPIDCONTROL; it starts as the INI
        /// setting.
        /// </summary>
        private bool _EnableModeComboCached = false;
        /// <summary>
        /// An INI-level disable; EnableSliders ANDs it in, so mailslot commands cannot enable
        /// sliders that INI has disabled.
        /// </summary>
        private bool _EnableSliders = !INI.ReadBOOL("DisableSoftpanelSlider", false, "");
        /// <summary>
        /// Remembers the last $ENABLEPIDSLIDERS or $DISABLEPIDSLIDERS command, so the value
        /// controls end up in that state when a ramp finishes.
        /// </summary>
        private bool bMailslotSlidersEnabled = true;
        /// <summary>
        /// A single-element array so the XMode property can hand the property grid a browsable
        /// object list.
        /// </summary>
        XModeProperties[] _XMode = new XModeProperties[1];
        internal static bool ReportErrors = INI.ReadBOOL("ReportPidModeSwitchErrors", true, "");

        /// <summary>
        /// Holds, per group, the loop name from the latest MODIFYPID notice until both groups have
        /// reported.
        /// </summary>
        private struct LastModeInfo
        {
            internal string Name;
            internal string Channel;
        };

        /// <summary>
        /// Translated captions for the two loops; their count of two sets the loop count in
        /// OnUpdateUI and UpdateHandles.
        /// </summary>
        internal static string[] _LoopLabels = new string[2] 
            {
                Translate.TranslateString(INI.Read("HS1Label", "DYNO_COMMAND", "")), 
                Translate.TranslateString(INI.Read("HS2Label", "THROTTLE_COMMAND", "")) 
            };

        LastModeInfo[] _lastModeInfo = new LastModeInfo[2];

        /// <summary>
        /// Property-grid view of the X mode PID settings; every setter is refused while an X loop
        /// is active and otherwise saves the whole parameter set at once.
        /// </summary>
        public class XModeProperties
        {
            private ModeControlPanel _panel;

            internal class XModeConfig
            {
                internal string Feedback;
                internal ConsoleNativeUtil.XMODE_CONFIG_PARAMS Params;
            }
            internal XModeConfig _xModeConfig = new XModeConfig();

            internal XModeProperties(ModeControlPanel owner)
            {
                _xModeConfig = new XModeConfig();
                _panel = owner;
            }

            public override string ToString()
            {
                return Panels.Tools.Engine.Properties.Resources.MODE_X_CATEGORY;
            }

            internal bool CheckEditXMode()
            {
                // Changing X mode settings is allowed only when neither active loop is the X loop.
                bool bCanEdit = !_panel.IsInXMode();
                if (!bCanEdit)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("X Mode settings cannot be changed while in X Mode.  Please switch to another mode.", _panel.Text);
                }
                return bCanEdit;
            }

            /// <summary>
            /// Called when panel settings are read, so the grid shows values loaded from
            /// PIDXModeConfig.
            /// </summary>
            internal void InitXModeConfig()
            {
                PIDXModeConfig.Load();
                _xModeConfig.Feedback = PIDXModeConfig.GetFeedbackChannel();
                _xModeConfig.Params = PIDXModeConfig.GetParams();
            }

            internal void SaveXModeProperties()
            {
                PIDXModeConfig.SetParams(_xModeConfig.Params);
                if (!PIDXModeConfig.Save())
                {
                    // A failed save is posted as a level-3 notification to the softpanel mailslot
                    // instead of being thrown.
                    Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\softpanel", "$NOTIFY;TEXT=Failed to apply X Mode settings;LEVEL=3");
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            System.ComponentModel.Editor(typeof(Console.Shared.ChannelEditor), typeof(System.Drawing.Design.UITypeEditor)),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_FEEDBACK")]
            public string xFeedback
            {
                get
                {
                    return _xModeConfig.Feedback;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    // An empty channel selection is ignored and keeps the previous feedback
                    // channel.
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    _xModeConfig.Feedback = value;
                    PIDXModeConfig.SetFeedbackChannel(value);
                    // The parameters are read back after the feedback change so the cached set
                    // matches the configuration before it is saved.
                    _xModeConfig.Params = PIDXModeConfig.GetParams();
                    SaveXModeProperties();
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_REVERSE")]
            public bool xReverse
            {
                get
                {
                    return (0 != _xModeConfig.Params.m_bReverse);
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    // The flag is stored as an integer, 1 or 0.
                    _xModeConfig.Params.m_bReverse =
                        (value ? 1 : 0);
                    SaveXModeProperties();
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_P")]
            public float xP
            {
                get
                {
                    return _xModeConfig.Params.m_fP;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    _xModeConfig.Params.m_fP = value;
                    SaveXModeProperties();
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_I")]
            public float xI
            {
                get
                {
                    return _xModeConfig.Params.m_fI;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    _xModeConfig.Params.m_fI = value;
                    SaveXModeProperties();
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_D")]
            public float xD
            {
                get
                {
                    return _xModeConfig.Params.m_fD;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    _xModeConfig.Params.m_fD = value;
                    SaveXModeProperties();
                }
            }
            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_MIN")]
            public float xMin
            {
                get
                {
                    return _xModeConfig.Params.m_fSetpointMin;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    _xModeConfig.Params.m_fSetpointMin = value;
                    SaveXModeProperties();
                }
            }

            [ConsoleBrowsable(true, false),
            CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY"),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_MAX")]
            public float xMax
            {
                get
                {
                    return _xModeConfig.Params.m_fSetpointMax;
                }

                set
                {
                    if (!CheckEditXMode()) return;
                    _xModeConfig.Params.m_fSetpointMax = value;
                    SaveXModeProperties();
                }
            }
        }

        /// <summary>
        /// Holds the per-slider keyboard step sizes in engineering units, persisted under
        /// LastLineRate{n} and LastPageRate{n} with n counting from 1.
        /// </summary>
        public class SliderConfig
        {
            private int _idx;
            internal float _fPageRate;
            internal float _fLineRate;
            internal SliderConfig(int idx)
            {
                _idx = idx;
                // A missing key yields "0"; float.Parse throws FormatException if the stored text
                // is not a number.
                _fLineRate = float.Parse(INI.Read(String.Format("LastLineRate{0}", _idx + 1), "0", ""));
                _fPageRate = float.Parse(INI.Read(String.Format("LastPageRate{0}", _idx + 1), "0", ""));
            }

            public override string ToString()
            {
                return _LoopLabels[_idx];
            }

            float ClipRate(float rate)
            {
                // Caps a rate at MaxSliderChangeRate, 500 by default, e.g. 800 becomes 500; a
                // value that does not parse makes TryParse set the cap to 0, and there is no lower
                // bound.
                float maxChangeRate = 500;
                float.TryParse(INI.Read("MaxSliderChangeRate", "500", ""), out maxChangeRate);
                return Math.Min(rate, maxChangeRate);
            }

            [ConsoleBrowsable(true, false)]
            [DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_PAGE_RATE")]
            public float PageRate
            {
                get
                {
                    return _fPageRate;
                }

                set
                {
                    _fPageRate = ClipRate(value);
                    INI.Write("", String.Format("LastPageRate{0}", _idx + 1), _fPageRate.ToString(), null);
                }
            }

            [ConsoleBrowsable(true, false),
            DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_LINE_RATE")]
            public float LineRate
            {
                get
                {
                    return _fLineRate;
                }

                set
                {
                    _fLineRate = ClipRate(value);
                    INI.Write("", String.Format("LastLineRate{0}", _idx + 1), _fLineRate.ToString(), null);
                }
            }
        }

        internal SliderConfig[] _sliders;

        public ModeControlPanel()
        {
            InitializeComponent();
            _XMode[0] = new XModeProperties(this);
            
            // The designer size includes the ramp area and becomes the maximum; the height shrinks
            // to just below the mode button and becomes the minimum, and RampVisible switches
            // between these two heights.
            MaximumSize = Size;
            this.Height = dropDownButtonMode.Bottom + 3;
            MinimumSize = Size;

            labelName1.Text = _LoopLabels[0];
            labelName2.Text = _LoopLabels[1];
            // The group labels are set before the mode list is loaded, because
            // InitializeModeDropDown builds its LastMode keys from them and the Modify commands
            // use ModePair.GroupNames.
            string label = labelGroup1.Text = INI.Read("PidControlLoopGroup1Name", "HS1", "");
            ModePair.GroupNames[0] = label;
            label = labelGroup2.Text = INI.Read("PidControlLoopGroup2Name", "HS2", "");
            ModePair.GroupNames[1] = label;

            // One slider configuration per group, i.e. two.
            _sliders = new SliderConfig[ModePair.GroupNames.Length];
            for (int idx = 0; idx < _sliders.Length; ++idx)
            {
                _sliders[idx] = new SliderConfig(idx);
            }

            popupMenuModes.MinWidth = dropDownButtonMode.Width;

            string defaultModeFile = INI.Read("Dummy", "$SUPPORTDIR\\mode.lst", "");
            // Selecting the default pair here passes read=false, so the constructor already sends
            // the switch commands for that pair.
            InitializeModeDropDown(defaultModeFile);
            _EnableModeComboCached = _EnableModeCombo;
            EnableModeSwitch(this._EnableModeCombo);
        }

        public void OnUpdateUI()
        {
            // Refreshes that arrive before the window handle exists are skipped.
            if (!this.IsHandleCreated)
            {
                return;
            }

            TrackBarControl[] tbs = new TrackBarControl[2] { trackBarControl1, trackBarControl2 };
            TextEdit[] tes = new TextEdit[2] { textEditValue1, textEditValue2 };
            bool bRampingAny = false;

            LabelControl[] lcsMin = new LabelControl[2] { labelMin1, labelMin2 };
            LabelControl[] lcsMax = new LabelControl[2] { labelMax1, labelMax2 };
            TrackBarControl[] tbsRange = new TrackBarControl[2] { trackBarControl1, trackBarControl2 };

            // A slot with no bound loop, before any pair is selected, is skipped.
            for (int i = 0; i < _LoopLabels.Length; ++i)
            {
                ControlLoop loop = ActiveLoops[i];
                if (loop == null)
                {
                    continue;
                }
                // bRampingAny is taken before loop.Ramp() runs, so the cycle in which a ramp
                // finishes still counts as ramping, and controls unlock on the next cycle.
                if (loop.Ramping)
                {
                    bRampingAny = true;
                }
                loop.UpdateData();
                // Limit labels and slider bounds are rebuilt only when UpdateData reported a range
                // change.
                if (loop.bMinMaxChanged)
                {
                    lcsMin[i].Text = loop.FormatValue(loop.Range.Low);
                    lcsMax[i].Text = loop.FormatValue(loop.Range.High);
                    TrackBarInit(tbsRange[i], loop);
                }
                double dValue = loop.SetpointValue;
                // The user's typing or dragging is not overwritten, except while a ramp drives the
                // value.
                if (!loop.EditingValue || loop.Ramping)
                {
                    tes[i].Text = loop.FormatValue(dValue);
                }
                if (!loop.MovingSlider || loop.Ramping)
                {
                    tbs[i].Value = loop.ToBCD(dValue);
                }
                // The step runs after the controls are updated, so they show the value from the
                // previous step.
                loop.Ramp();
            }
            // The Stop button's enabled state records whether a ramp was running last cycle;
            // controls are switched only when that differs from now.
            bool bRampControlsVisible = btnRampStop.Enabled;
            Control[] slidersAndModeCombo = new Control[]
                {
                    textEditValue1, textEditValue2,
                    trackBarControl1, trackBarControl2,
                    dropDownButtonMode,
                    textEditRampTarget1, textEditRampTarget2,
                    textEditRampTime1, textEditRampTime2,
                    btnRampBegin
                };
            if (bRampControlsVisible != bRampingAny)
            {
                foreach (Control ctl in slidersAndModeCombo)
                {
                    ctl.Enabled = !bRampingAny;
                }
                // When a ramp ends, the value controls return to the last mailslot slider setting
                // instead of simply being enabled.
                if (bRampControlsVisible && !bRampingAny)
                {
                    // Enable the sliders and comboboxes after ramping has completed
                    // only if mailslot_disable_sliders isn't in effect
                    trackBarControl1.Enabled = this.bMailslotSlidersEnabled;
                    trackBarControl2.Enabled = this.bMailslotSlidersEnabled;
                    textEditValue1.Enabled = this.bMailslotSlidersEnabled;
                    textEditValue2.Enabled = this.bMailslotSlidersEnabled;
                }
                btnRampStop.Enabled = bRampingAny;
            }
        }

        /// <summary>
        /// Rebinds the realtime values of both active loops, re-creating them from the channel
        /// names.
        /// </summary>
        public void UpdateHandles()
        {
            for (int i = 0; i < _LoopLabels.Length; ++i)
            {
                ControlLoop loop = ActiveLoops[i];
                if (loop == null)
                {
                    continue;
                }
                loop.UpdateSetpoint();
                loop.UpdateFeedback();
            }
        }
        public void OnUpdateData()
        {
        }

        public delegate void MessageHandler(ModeControlPanel myControl, string Message);
        /// <summary>
        /// BeginInvoke runs HandleMessage later on the UI thread; it needs a window handle, hence
        /// the early return.
        /// </summary>
        public void OnMessage(string Message)
        {
            if (!this.IsHandleCreated)
            {
                return;
            }
            Object[] delagateArgs = { this, Message };
            BeginInvoke(new MessageHandler(HandleMessage), delagateArgs);
        }

        public int CircuitIndex { set { } }

        public bool IsDirty { get; set; }

        public DevExpress.XtraBars.PopupMenu Actions
        {
            get { return popupMenuActions; }
        }

        public bool ReadOnly { get; set; }

        public bool CanShow
        {
            get
            {
                return (_bCanShow);
            }
        }
        /****************************************/
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
            {
                _XMode[0].InitXModeConfig();
            }
            else
            {
                RampVisible = false;
                XmlNode height = node.SelectSingleNode("Position/Height");
                if (height != null)
                {
                    height.InnerText = Parent.Height.ToString();
                }
            }
        }

        public bool RampVisible
        {
            get
            {
                // Visible means the panel is at its full designer height.
                return this.Height == this.MaximumSize.Height;
            }
            set
            {
                // Resizes the parent by the same amount, so with the designer layout showing the
                // ramp area grows both by 273 - 131 = 142 pixels.
                int height = value ? this.MaximumSize.Height : this.MinimumSize.Height;
                int deltaH = height - this.Height;
                if (deltaH != 0)
                {
                    this.Height = height;
                    this.Parent.Height += deltaH;
                }
            }
        }

        bool ControlsEnabled
        {
            get
            {
                // The first slider's enabled state stands for all four value controls.
                return trackBarControl1.Enabled;
            }
            set
            {
                if (ControlsEnabled != value)
                {
                    textEditValue1.Enabled = value;
                    textEditValue2.Enabled = value;
                    trackBarControl1.Enabled = value;
                    trackBarControl2.Enabled = value;
                }
            }
        }

        internal bool IsInXMode()
        {
            ControlLoop loop1 = this.textEditValue1.Tag as ControlLoop;
            ControlLoop loop2 = this.textEditValue2.Tag as ControlLoop;
            // The X loop is recognised by a loop file name of exactly "X" before the first dot,
            // compared case-sensitively.
            if ((null != loop1 && loop1.Name.Equals("X"))
                || (null != loop2 && loop2.Name.Equals("X")))
            {
                return true;
            }
            return false;
        }

        [ConsoleBrowsableObjects,
        CategoryLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_X_CATEGORY")]
        public object[] XMode
        {
            get
            {
                // Returns null when X mode is not enabled in PIDXModeConfig.
                if (!PIDXModeConfig.IsXModeEnabled())
                {
                    return (null);
                }
                return (_XMode);
            }
        }

        bool _AutoMode;
        private bool AutoMode
        {
            get
            {
                return _AutoMode;
            }
            set
            {
                // Entering auto mode locks the value controls and the mode drop-down. Both
                // Auto_Mode fields receive 1 or 0, and nothing is written when the value is
                // unchanged.
                if (_AutoMode != value)
                {
                    _AutoMode = value;
                    ControlsEnabled = !value;
                    EnableModeSwitch(!value);
                    RDB.RDBGetHandleWrite("Auto_Mode", "EU", value ? 1f : 0f);
                    RDB.RDBGetHandleWrite("Auto_Mode", "Pending EU", value ? 1f : 0f);
                }
            }
        }
        /****************************************/
        [ConsoleBrowsableObjects,
        DisplayNameLocalized(typeof(Panels.Tools.Engine.Properties.Resources), "MODE_SLIDERS")]
        public SliderConfig[] Sliders
        {
            get
            {
                return (_sliders);
            }
        }

        void HandleMessage(ModeControlPanel sender, string Message)
        {
            // The ramp commands are matched in their own if chain, so after one of them the second
            // chain below is still tested.
            if (Message.Equals("$RAMP", StringComparison.OrdinalIgnoreCase))
            {
                if (_AutoMode)
                {
                    // The ramp area is not shown in auto mode.
                    DevExpress.XtraEditors.XtraMessageBox.Show("Must be in manual mode to ramp");
                    return;
                }
                this.menuShowRamp.Checked = true;
            }
            else if (Message.Equals("$RAMPOFF", StringComparison.OrdinalIgnoreCase))
            {
                this.menuShowRamp.Checked = false;
            }
            if (Message.Equals("$MANUAL", StringComparison.OrdinalIgnoreCase))
            {
                AutoMode = false;
            }
            else if (Message.Equals("$AUTO", StringComparison.OrdinalIgnoreCase))
            {
                AutoMode = true;
            }
            else if (Message.StartsWith("LOADMODEFILE", StringComparison.OrdinalIgnoreCase))
            {
                // Expected form: "LOADMODEFILE file [loop1 [loop2]]", split on single spaces. A
                // file name without a backslash is resolved through INI.Read with a
                // "$SUPPORTDIR\\" key, and a missing file word leaves "", which makes LoadModeFile
                // use the default mode list.
                string[] words = Message.Split(' ');
                string modeFileName = "";
                if (words.Length > 1)
                {
                    modeFileName = words[1];
                    int path = modeFileName.IndexOf('\\');
                    if (-1 == path)
                    {
                        modeFileName = INI.Read("Dummy", "$SUPPORTDIR\\" + modeFileName, "");
                    }
                }
                string loop1 = "";
                if (words.Length > 2)
                {
                    loop1 = words[2];
                }

                string loop2 = "";
                if (words.Length > 3)
                {
                    loop2 = words[3];
                }

                // Loop names left empty here make InitializeModeDropDown fall back to the stored
                // LastMode names.
                InitializeModeDropDown(modeFileName, loop1, loop2);
            }
            else if ((Message.StartsWith("MODIFYPID")))
            {
                HandleModifyPID(Message);
            }
            else if (Message.Equals("$DISABLEPIDMODESWITCH", StringComparison.OrdinalIgnoreCase))
            {
                // The drop-down's current state is saved so that $RESETPIDCONTROL can restore it.
                this._EnableModeComboCached = dropDownButtonMode.Enabled;
                EnableModeSwitch(false);
            }
            else if (Message.Equals("$ENABLEPIDMODESWITCH", StringComparison.OrdinalIgnoreCase))
            {
                EnableModeSwitch(true);
            }
            else if (Message.Equals("$DISABLEPIDSLIDERS", StringComparison.OrdinalIgnoreCase))
            {
                EnableSliders(false);
                bMailslotSlidersEnabled = false;
            }
            else if (Message.Equals("$ENABLEPIDSLIDERS", StringComparison.OrdinalIgnoreCase))
            {
                EnableSliders(true);
                bMailslotSlidersEnabled = true;
            }
            else if (Message.Equals("$DISABLEPIDCONTROL", StringComparison.OrdinalIgnoreCase))
            {
                EnableControl(false);
            }
            else if (Message.Equals("$ENABLEPIDCONTROL", StringComparison.OrdinalIgnoreCase))
            {
                EnableControl(true);
            }
            else if (Message.Equals("$RESETPIDCONTROL", StringComparison.OrdinalIgnoreCase))
            {
                EnableModeSwitch(this._EnableModeComboCached);
            }
        }

        /// <summary>
        /// Both names are compared case-insensitively; when several pairs match, the last one in
        /// the list wins, and empty input returns null.
        /// </summary>
        private ModePair FindModePair(string loop1, string loop2)
        {
            if (string.IsNullOrEmpty(loop1) || string.IsNullOrEmpty(loop2))
            {
                return null;
            }
            ModePair mp = null;
            for (int i = 0; i < this._listModes.Count; ++i)
            {
                ModePair candidate = this._listModes[i];
                if (loop1.Equals(candidate.Loops[0].Name, StringComparison.OrdinalIgnoreCase)
                    && loop2.Equals(candidate.Loops[1].Name, StringComparison.OrdinalIgnoreCase))
                {
                    mp = candidate;
                }
            }
            return mp;
        }

        /// <summary>
        /// Expects text such as "MODIFYPID;HS1 Speed.pid x": after the ';', the first word names
        /// the group and the second the loop file. Fewer than three words, or an unknown group,
        /// clears both pending names.
        /// </summary>
        void HandleModifyPID(string message)
        {
            int indHandle = message.IndexOf(';');
            if (-1 == indHandle)
            {
                return;
            }
            string handle = message.Substring(indHandle + 1).Trim();
            string[] handleParams = handle.Split(' ');
            if (handleParams.Length <= 2)
            {
                this._lastModeInfo[0].Name = this._lastModeInfo[1].Name = "";
                this._lastModeInfo[0].Channel = this._lastModeInfo[1].Channel = "";
            }
            else
            {
                string command = handleParams[0];
                string fullPath = handleParams[1];
                string[] nameParts = fullPath.Split(new char[] { '.' });
                // The loop name is the text before the first dot, e.g. "Speed.pid" gives "Speed".
                string name = nameParts[0];
                string extension = "";
                if (nameParts.Length > 2)
                {
                    extension = nameParts[2];
                }
                int group = -1;
                for (int i = 0; i < ModePair.GroupNames.Length && -1 == group; ++i)
                {
                    if (command.Equals(ModePair.GroupNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        group = i;
                    }
                }
                if (-1 == group)
                {
                    this._lastModeInfo[0].Name = this._lastModeInfo[1].Name = "";
                    this._lastModeInfo[0].Channel = this._lastModeInfo[1].Channel = "";
                }
                else            
                {
                    int otherGroup = (group + 1) % 2;
                    // group == active loop (HS1 or HS2)
                    _lastModeInfo[group].Name = name;
                    // Other Loop
                    if (!string.IsNullOrEmpty(this._lastModeInfo[otherGroup].Name))
                    {
                        // When the other group has already reported, the pair of both names is
                        // selected with read=true. The data engine is then not commanded again and
                        // only master.ini is updated, and the pending names are cleared whether or
                        // not a pair matched.
                        ModePair mp = this.FindModePair(_lastModeInfo[0].Name, _lastModeInfo[1].Name);
                        if (mp != null)
                        {
                            SelectModePair(mp,true);
                        }
                        this._lastModeInfo[0].Name = _lastModeInfo[1].Name = "";
                        this._lastModeInfo[0].Channel = _lastModeInfo[1].Channel = "";
                        return;
                    }
                }

            }
        }
        /****************************************/
        private void EnableModeSwitch(bool bEnable)
        {
            this._EnableModeCombo = bEnable;
            dropDownButtonMode.Enabled = bEnable;
        }

        private void EnableSliders(bool bEnable)
        {
            Control[] sliders = new Control[] { textEditValue1, trackBarControl1, textEditValue2, trackBarControl2 };
            foreach (Control slider in sliders)
            {
                // On bools, & is a non-short-circuit logical AND, so an INI-level disable keeps
                // all four controls disabled.
                slider.Enabled = (this._EnableSliders & bEnable);
            }
        }

        private void EnableControl(bool bEnable)
        {
            EnableSliders(bEnable);
            EnableModeSwitch(bEnable);
        }

        // Initial Mode Selection
        List<ModePair> _listModes;

        /// <summary>
        /// Each line has up to three tab-separated fields: loop-1 file, loop-2 file, optional proc.
        /// Any read error is swallowed and leaves a partial or empty list.
        /// </summary>
        private void LoadModeFile(string ModeFilePath = null)
        {
            // The list is replaced before reading starts.
            _listModes = new List<ModePair>();
            if (string.IsNullOrEmpty(ModeFilePath))
            {
                // An empty path falls back to the default mode.lst.
                ModeFilePath = INI.Read("Dummy", "$SUPPORTDIR\\mode.lst", "");
            }
            try
            {
                StreamReader file = new StreamReader(ModeFilePath);
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    ModePair mp = new ModePair();
                    string[] defs = line.Split(new char[] { '\t' });
                    // A pair needs both loop files: a blank or single-field line is skipped.
                    if (defs.Length < 2)
                    {
                        continue;
                    }

                    if (defs.Length > 0)
                    {
                        mp.Loops[0] = new ControlLoop(defs[0]);
                    }
                    if (defs.Length > 1)
                    {
                        mp.Loops[1] = new ControlLoop(defs[1]);
                    }
                    if (defs.Length > 2)
                    {
                        // The optional third field names a procedure that Switch starts instead of
                        // the modify commands; any further fields are ignored.
                        mp.Proc = defs[2];
                    }
                    _listModes.Add(mp);
                }
            }
            catch (Exception) { }
        }

        private void InitializeModeDropDown(string sFileName = null, string sLoop1 = null, string sLoop2 = null)
        {
            LoadModeFile(sFileName);
            if (string.IsNullOrEmpty(sLoop1))
            {
                // Without explicit names, the last mode stored per group under "LastMode" plus the
                // group label is used, with folder and extension removed.
                sLoop1 = Path.GetFileNameWithoutExtension(INI.Read("LastMode" + labelGroup1.Text,"",""));
            }
            if (string.IsNullOrEmpty(sLoop2))
            {
                sLoop2 = Path.GetFileNameWithoutExtension(INI.Read("LastMode" + labelGroup2.Text, "",""));
            }
            // The menu is rebuilt from scratch each time a mode file is loaded.
            this.popupMenuModes.ClearLinks();
            this.barManager1.RepositoryItems.Clear();
            ModePair defaultSelection = null;
            foreach (ModePair mp in _listModes)
            {
                BarButtonItem button = new BarButtonItem(this.barManager1, mp.ToString());
                button.Tag = mp;
                popupMenuModes.AddItem(button);
                // When several entries match, the last one becomes the default.
                if (mp.Loops[0].Name.Equals(sLoop1, StringComparison.OrdinalIgnoreCase)
                    && mp.Loops[1].Name.Equals(sLoop2, StringComparison.OrdinalIgnoreCase))
                {
                    defaultSelection = mp;
                }
            }
            // With no match, the first listed pair is selected.
            if (null == defaultSelection && popupMenuModes.ItemLinks.Count > 0)
            {
                defaultSelection = popupMenuModes.ItemLinks[0].Item.Tag as ModePair;
            }
            if (null != defaultSelection)
            {
                // read=false makes the selection send the switch commands or start the procedure.
                this.SelectModePair(defaultSelection, false);
            }
        }

        private void TrackBarInit(TrackBarControl tb, ControlLoop loop)
        {
            tb.Tag = loop;
            // Slider bounds use the scaled integer units of ToBCD, e.g. range 0..100 at precision
            // 2 gives 0..10000 with a large step of 500.
            tb.Properties.Maximum = loop.ToBCD(loop.Range.High);
            tb.Properties.Minimum = loop.ToBCD(loop.Range.Low);
            // Integer division: a span of fewer than 20 slider units gives a LargeChange and
            // TickFrequency of 0.
            tb.Properties.LargeChange = (tb.Properties.Maximum - tb.Properties.Minimum) / 20;
            tb.Properties.SmallChange = 1;
            tb.Properties.TickFrequency = tb.Properties.LargeChange;
        }

        private bool SelectModePair(ModePair mp, bool read)
        {
            // If either loop file fails to read, the controls stay bound to the previous pair and
            // no commands are sent.
            bool bSuccess = mp.Select();
            if (bSuccess)
            {
                this.dropDownButtonMode.Tag = mp;
                dropDownButtonMode.Text = mp.ToString();

                TrackBarControl[] tbs = new TrackBarControl[2] { trackBarControl1, trackBarControl2 };
                TextEdit[] tes = new TextEdit[2] { textEditValue1, textEditValue2 };
                LabelControl[] lcsMin = new LabelControl[2] { labelMin1, labelMin2 };
                LabelControl[] lcsMax = new LabelControl[2] { labelMax1, labelMax2 };
                LabelControl[] lcsUnit = new LabelControl[2] { labelUnits1, labelUnits2 };
                for (int i = 0; i < tbs.Length; ++i)
                {
                    ControlLoop loop = mp.Loops[i];
                    // Tagging the text boxes makes these loops the ActiveLoops; TrackBarInit tags
                    // the sliders.
                    tes[i].Tag = loop;
                    lcsMin[i].Text = loop.FormatValue(loop.Range.Low);
                    lcsUnit[i].Text = loop.Units;
                    lcsMax[i].Text = loop.FormatValue(loop.Range.High);
                    TrackBarInit(tbs[i], loop);
                }
                // read=true comes from data-engine notices, so the switch is then recorded without
                // being commanded again.
                mp.Switch(!read);
            }
            return bSuccess;
        }

        private void barManager1_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            object select = e.Link.Item.Tag;
            try
            {
                // An item whose Tag is not a ModePair makes the cast throw, which is caught; a
                // null Tag gives null and is skipped.
                ModePair mp = (ModePair)e.Link.Item.Tag;
                if (mp != null)
                {
                    SelectModePair(mp, false);
                }
            }
            catch (InvalidCastException) { }
        }

        ControlLoop GetLoop(Control ctl)
        {
            ControlLoop cl = null;
            if (ctl.Tag != null)
            {
                // A direct cast, so a control tagged with anything other than a ControlLoop throws
                // here.
                cl = (ControlLoop)ctl.Tag;
            }
            return cl;
        }
/////////////////////////////
        private void OnTrackBarValueChanged(object sender, EventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            // Only user dragging writes the setpoint, so the Value updates made by OnUpdateUI do
            // not echo back to the channel.
            if (cl.MovingSlider)
            {
                cl.SetpointValue = cl.FromBCD(((TrackBarControl)sender).Value);
            }
        }

        private void OnTrackBarMouseDown(object sender, MouseEventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            cl.MovingSlider = true;
        }

        private void OnTrackBarMouseUp(object sender, MouseEventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            cl.MovingSlider = false;
        }
///////////////
        private void OnEditValueEnter(object sender, EventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            // Marks the loop as being edited so OnUpdateUI stops overwriting the text box.
            cl.EditingValue = true;
        }

        private void ApplyEditValue(TextEdit te)
        {
            ControlLoop cl = GetLoop(te);
            if (cl == null)
            {
                return;
            }
            // Enter on unchanged text does nothing and leaves the editing flag set.
            if (!te.IsModified)
            {
                return;
            }
            double dValue = cl.SetpointValue;
            // Input is clamped to the range, e.g. 150 in a 0..100 range writes 100; text that does
            // not parse writes nothing, and editing ends either way.
            if (Double.TryParse(te.Text, out dValue))
            {
                dValue = Math.Min(dValue, cl.Range.High);
                dValue = Math.Max(dValue, cl.Range.Low);
                cl.SetpointValue = dValue;
            }
            cl.EditingValue = false;
        }

        private void OnEditValueLeave(object sender, EventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            // Leaving without Enter discards the typed text, because the next refresh overwrites
            // it with the current setpoint.
            cl.EditingValue = false;
        }

        private void OnEditValueKeyPress(object sender, KeyPressEventArgs e)
        {
            const char returnKeyChar = (char)13;
            // Enter (character 13) applies the text; any other key marks the loop as being edited
            // so refreshes do not overwrite the typing.
            if (e.KeyChar == returnKeyChar)
            {
                ApplyEditValue((TextEdit)sender);
            }
            else
            {
                ControlLoop cl = GetLoop((Control)sender);
                if (cl != null)
                {
                    cl.EditingValue = true;
                }
            }
        }

        private void OnEditValueModified(object sender, EventArgs e)
        {
            ControlLoop cl = GetLoop((Control)sender);
            if (cl == null)
            {
                return;
            }
            // Marks the loop as being edited so refreshes leave the text box alone.
            cl.EditingValue = true;
        }

        private void menuShowRamp_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RampVisible = ((DevExpress.XtraBars.BarCheckItem)e.Item).Checked;
        }

        private void OnTrackBarKeyDown(object sender, KeyEventArgs e)
        {
            ControlLoop cl = GetLoop(sender as Control);
            if (cl == null)
            {
                return;
            }
            int idx = (sender == trackBarControl1) ? 0 : 1;
            float fChange = 0.0f;
            SliderConfig sc = _sliders[idx];
            // Page Up/Down step by PageRate and Left/Right by LineRate, in engineering units
            // rather than slider positions.
            if (e.KeyCode == Keys.Prior)
            {
                cl.EditingValue = true;
                fChange = sc.PageRate;
            }
            else if (e.KeyCode == Keys.Next) // PageDown
            {
                cl.EditingValue = true;
                fChange = -sc.PageRate;
            }
            else if (e.KeyCode == Keys.Left)
            {
                cl.EditingValue = true;
                fChange = -sc.LineRate;
            }
            else if (e.KeyCode == Keys.Right)
            {
                cl.EditingValue = true;
                fChange = sc.LineRate;
            }
            if (0.0f != fChange)
            {
                double dValue = cl.SetpointValue + fChange;
                // The limits are cast to float before the clamp, e.g. setpoint 50 with page rate
                // 10 in a 0..55 range gives 55.
                dValue = Math.Max((float)cl.Range.Low, dValue);
                dValue = Math.Min((float)cl.Range.High, dValue);
                TextEdit te = (idx == 0) ? this.textEditValue1 : this.textEditValue2;
                cl.SetpointValue = dValue;
                te.Text = cl.FormatValue(dValue);
                // Marking the key handled suppresses the slider's own movement, so only the
                // rate-based step applies.
                e.Handled = true;
            }
        }

        private void OnTrackBarKeyUp(object sender, KeyEventArgs e)
        {
            ControlLoop cl = GetLoop(sender as Control);
            if (cl == null)
            {
                return;
            }
            int idx = (sender == trackBarControl1) ? 0 : 1;
            SliderConfig sc = _sliders[idx];
            // The editing flag is cleared only for the four stepping keys that set it.
            if (e.KeyCode == Keys.Prior || e.KeyCode == Keys.Next || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                cl.EditingValue = false;
            }
        }

        private void btnRampBegin_Click(object sender, EventArgs e)
        {
            // Starting is all-or-nothing: one ramp already running makes the click do nothing.
            ControlLoop[] cls = this.ActiveLoops;
            for (int i = 0; i < cls.Length; ++i)
            {
                // Exit without changing anything if any of the loops are ramping
                if (cls[i] != null && cls[i].Ramping)
                {
                    return;
                }
            }
            // Start a ramp for each of the active loops
            string[] sTargets = new string[2] { this.textEditRampTarget1.Text, this.textEditRampTarget2.Text };
            string[] sTimes = new string[2] { this.textEditRampTime1.Text, this.textEditRampTime2.Text };
            for (int i = 0; i < cls.Length; ++i)
            {
                if (cls[i] == null)
                {
                    continue;
                }
                bool bResult;
                double dTarget = 0.0;
                double dTime = 0.0;
                // The time is parsed only if the target parsed, and a loop starts only when both
                // did.
                bResult = Double.TryParse(sTargets[i], out dTarget);
                if (bResult)
                {
                    bResult = Double.TryParse(sTimes[i], out dTime);
                }
                // The target is clamped to the range, e.g. 200 in a 0..100 range ramps to 100; a
                // zero or negative time jumps to the target on the next refresh.
                dTarget = Math.Max(dTarget, cls[i].Range.Low);
                dTarget = Math.Min(dTarget, cls[i].Range.High);
                if (bResult)
                {
                    cls[i].StartRamp(dTarget, dTime);
                }
            }
        }

        private ControlLoop[] ActiveLoops
        {
            get
            {
                // Built anew from the text box tags on each call; entries are null until a pair
                // has been selected.
                return new ControlLoop[]
                {
                    this.textEditValue1.Tag as ControlLoop,
                    this.textEditValue2.Tag as ControlLoop
                };
            }
        }

        private void btnRampStop_Click(object sender, EventArgs e)
        {
            // This will stop all ramps in progress
            ControlLoop[] cls = this.ActiveLoops;
            foreach (ControlLoop cl in cls)
            {
                if (cl != null)
                {
                    // Stopping leaves each setpoint at its last ramped value.
                    cl.Ramping = false;
                }
            }
        }

        private void btnRampClose_Click(object sender, EventArgs e)
        {
            // The ramp area is hidden by unchecking the menu item; menuShowRamp_CheckedChanged
            // maps the checked state to RampVisible.
            this.menuShowRamp.Checked = false;
        }

        private void popupMenuModes_Popup(object sender, EventArgs e)
        {
            foreach (BarItemLink bl in popupMenuModes.ItemLinks)
            {
                ModePair mp = (bl.Item.Tag) as ModePair;
                if (mp != null)
                {
                    // The entry for the selected pair is drawn bold italic and all others regular;
                    // the font is rebuilt each time the menu opens.
                    if (mp == (this.dropDownButtonMode.Tag as ModePair))
                    {
                        bl.Item.Appearance.Font = new Font(bl.Item.Appearance.Font, FontStyle.Bold | FontStyle.Italic);
                    }
                    else
                    {
                        bl.Item.Appearance.Font = new Font(bl.Item.Appearance.Font, FontStyle.Regular);
                    }
                }
            }
        }
    }
}

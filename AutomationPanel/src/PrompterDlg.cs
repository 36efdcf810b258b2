/*
 * Shows a queue of operator prompts in one always-available window and sends each answer back as a
 * command string through Mailbox.Send. SetPromptText turns a token list into a MsgInfo and queues
 * it, then DspQue shows the head of _MsgQueue: it picks a layout Mode, sizes the window to the
 * text and hands the button labels to ChangeDlg. The click and Validating handlers remove the
 * head, reply using the fields DspQue left behind (_PrompterType, _RetCommand, _ReturnMailslot,
 * _OutputStringChannel and the button labels), then show the next prompt or hide the window.
 * Window position and size come from INI overrides or the registry in Init, and are written back
 * to the registry whenever the window is hidden or closed by the system.
 */
using System;
using System.Collections.Generic;
using System.Text;   // StringBuilder
using System.Linq;   // Enumerable
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using Console.Shared;

namespace Console
{
    public class PrompterDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// SetPromptText stops queueing once 100 prompts are waiting. It still redisplays the head
        /// and returns true, so the caller cannot tell the prompt was dropped.
        /// </summary>
        private const int MaxQueueCount = 100;
        /// <summary>
        /// Used when the INI has no PrompterFontSize. SerializeDialogSettings applies the size only
        /// when it is above zero.
        /// </summary>
        private const int DefaultPrompterFontSize = 20;
        /// <summary>
        /// Extra vertical room added in DspQue beyond the text box and button heights.
        /// </summary>
        private const int DefaultPrompterXYPadding = 50;

        /// <summary>
        /// Copied to TopMost by UpdateWindowTopMost. When true, the owner form is activated each
        /// time the last prompt is answered.
        /// </summary>
        private bool _SystemLevelTopMost;
        /// <summary>
        /// False puts every new prompt at the front of the queue, so the newest is shown first.
        /// True appends prompts to the end, except Plain prompts, which always go to the front.
        /// </summary>
        private bool _DisplayFifo;

        /// <summary>
        /// Type of the prompt DspQue last displayed. The answer handlers switch on it after the
        /// head has already been removed.
        /// </summary>
        private MsgInfo.ePrompterType _PrompterType = MsgInfo.ePrompterType.Unknown;
        /// <summary>
        /// Index 0 is the prompt on screen. Every answer path removes index 0 before showing the
        /// next one.
        /// </summary>
        private List<MsgInfo> _MsgQueue = new List<MsgInfo>();
        /// <summary>
        /// Returns the live list itself, so callers that change it also change what DspQue shows
        /// next.
        /// </summary>
        public List<MsgInfo> MsgQueue
        {
            get { return _MsgQueue; }
        }

        /// <summary>
        /// Set from MsgInfo.Cmd on each display. Button and String answers append ";" plus the
        /// answer to it. Channel, Input and DbString answers use it as a channel name instead.
        /// </summary>
        private String _RetCommand = "";
        /// <summary>
        /// Mailslot that Button and String answers are sent to.
        /// </summary>
        private String _ReturnMailslot = "";
        /// <summary>
        /// Channel whose current value prefills the Input text box. A left-button answer writes the
        /// typed text back to it.
        /// </summary>
        private String _OutputStringChannel = "";
        /// <summary>
        /// DspQue resets this to "OK" before each display. ChangeDlg may overwrite it through its
        /// ref parameter with "Yes".
        /// </summary>
        private String _ButtonStringLeft;
        /// <summary>
        /// DspQue resets this to "Cancel" before each display. ChangeDlg may overwrite it with
        /// "No".
        /// </summary>
        private String _ButtonStringRight;

        private Color _DefaultBackgroundColor;
        private Color _BackgroundColor;
        private Color _DefaultForegroundColor;
        private Color _ForegroundColor;

        /// <summary>
        /// Prompt text with a trailing space appended. It is measured for sizing and shown in the
        /// label.
        /// </summary>
        private String _PrompterMessage = "";
        /// <summary>
        /// -1 means no INI override, so the registry position is used. DspQue also stores a
        /// prompt's explicit X here, but Init reloads it from the INI.
        /// </summary>
        private int _PrompterX = -1;
        private int _PrompterY = -1;
        private int _PrompterFontSize = DefaultPrompterFontSize;
        /// <summary>
        /// When above zero, this is the outer width the text wraps to before sizing. Otherwise the
        /// label's current width is used.
        /// </summary>
        private int _InitialMaxWidth = -1;

        private enum Mode { NoButtons, OneButton, TwoButtons, Edit, Input };
        /// <summary>
        /// Mode that ChangeDlg last applied, after any switch to OneButton or TwoButtons.
        /// </summary>
        private Mode _Mode;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.TextEdit textEdit;
        private System.Windows.Forms.Label label;
        private DevExpress.XtraEditors.SimpleButton buttonRight;
        private DevExpress.XtraEditors.SimpleButton buttonLeft;
        private DevExpress.XtraEditors.SimpleButton buttonCenter;

        /// <summary>
        /// Colors are set before InitializeComponent. Level 0 and unknown levels fall back to the
        /// gray (180,180,180) background with black text.
        /// </summary>
        public PrompterDlg()
        {
            _DefaultBackgroundColor = Color.FromArgb(255, 180, 180, 180);
            _BackgroundColor = _DefaultBackgroundColor;
            _DefaultForegroundColor = Color.Black;
            _ForegroundColor = _DefaultForegroundColor;

            InitializeComponent();
        }

        /// <summary>
        /// Runs twice: once from Create and again from the Load handler when the form is first
        /// shown. Each run rereads the INI and reapplies the saved geometry. It always returns
        /// true.
        /// </summary>
        public bool Init()
        {
            _SystemLevelTopMost = Console.Shared.INI.ReadBOOL("PrompterSystemLevelTopMost", false, "");
            _DisplayFifo        = Console.Shared.INI.ReadBOOL("PrompterDisplayFIFO", false, "");

            _PrompterX          = Console.Shared.INI.ReadLong("PrompterX", -1, "");
            _PrompterY          = Console.Shared.INI.ReadLong("PrompterY", -1, "");
            _PrompterFontSize   = Console.Shared.INI.ReadLong("PrompterFontSize", DefaultPrompterFontSize, "");

            _InitialMaxWidth = Console.Shared.INI.ReadLong("PrompterInitialMaxWidth", -1, "");

            // A few additional settings will be automatically read by SerializeDialogSettings().

            SerializeDialogSettings(true, this);   // Size/Location

            return true;
        }

        /// <summary>
        /// Returns null only when Init fails, which the Init shown here never does.
        /// </summary>
        public static PrompterDlg Create()
        {
            var dlg = new PrompterDlg();
            if (dlg.Init() == false)
            {
                return null;
            }

            return dlg;
        }

        /// <summary>
        /// User closes are cancelled so the prompter stays alive for later prompts. Any other close
        /// reason saves the geometry before the form goes away.
        /// </summary>
        private void PrompterDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                return;
            }

            SerializeDialogSettings(false, this);   // Size/Location
        }

        /// <summary>
        /// Read=true moves and sizes dlgForm from the INI and registry and applies the INI font
        /// size. Read=false saves the current bounds. The key is named after the runtime class, so
        /// a subclass uses its own key.
        /// </summary>
        public void SerializeDialogSettings(bool Read, Form dlgForm)
        {
            String ClsNameTmp = this.GetType().Name;
            String RegPath    = Console.Shared.AppInfo.RegistryRoot + "\\Dialogs\\" + ClsNameTmp + "\\Settings";

            String RegLocationPath = RegPath + "\\Location";
            if (Read == true)
            {
                //read
                Point   TempPoint = new Point();
                Size    TempSize  = new Size();

                //.... Use INI overrides
                object value = null;
    
                // An INI X of 0 or more always wins over the saved registry value.
                if ( _PrompterX >= 0 ) {
                    TempPoint.X = _PrompterX;
                } else {
                    // Registry.GetValue returns null when the key does not exist and the given
                    // default when only the value is missing. Both cases keep the form's current
                    // coordinate.
                    value = Registry.GetValue(RegLocationPath, "X", dlgForm.Left);
                    TempPoint.X = ((value == null) ? dlgForm.Left : (int)value);
                }
                
                if ( _PrompterY >= 0 ) {
                    TempPoint.Y = _PrompterY;
                } else {
                    value = Registry.GetValue(RegLocationPath, "Y", dlgForm.Top);
                    TempPoint.Y = ((value == null) ? dlgForm.Top : (int)value);
                }

                value = Registry.GetValue(RegLocationPath, "CX", dlgForm.Width);
                TempSize.Width = ((value == null) ? dlgForm.Width : (int)value);

                value = Registry.GetValue(RegLocationPath, "CY", dlgForm.Height);
                TempSize.Height = ((value == null) ? dlgForm.Height : (int)value);


                // For example, a saved CX of 200 grows to the 272 minimum width before
                // EnsureVisible adjusts the rectangle.
                Rectangle TempRec = new Rectangle(TempPoint, TempSize);
                // Apply min size...
                TempRec.Height = Math.Max(TempRec.Height, dlgForm.MinimumSize.Height);
                TempRec.Width = Math.Max(TempRec.Width, dlgForm.MinimumSize.Width);

                DrawingHelper.EnsureVisible(ref TempRec);

                dlgForm.Location = new Point(TempRec.X, TempRec.Y);
                dlgForm.Size = new Size(TempRec.Width, TempRec.Height);

                // ... and font size
                if (_PrompterFontSize > 0)
                {
                    // This Font constructor uses the Regular style, so the designer's bold Calibri
                    // becomes regular at the INI size.
                    Font font = new Font(label.Font.FontFamily, (float)_PrompterFontSize);
                    label.Font = font;
                }
            }
            else
            {
                //write
                Registry.SetValue(RegLocationPath, "X", dlgForm.Left);
                Registry.SetValue(RegLocationPath, "Y", dlgForm.Top);
                Registry.SetValue(RegLocationPath, "CX", dlgForm.Width);
                Registry.SetValue(RegLocationPath, "CY", dlgForm.Height);
            }
        }

        /// <summary>
        /// Applies the color scheme for level (0 normal, 1 green, 2 yellow, 3 red), settles the
        /// final mode and which buttons show, then shows or hides the text box and buttons for that
        /// mode. Labels are passed by ref so that defaults chosen here become DspQue's fields.
        /// </summary>
        private void ChangeDlg(Mode mode, ref String button1Text, ref String button2Text, int level, bool bFocus)
        {
            switch (level)
            {
                case 0: // normal
                    _BackgroundColor = _DefaultBackgroundColor;
                    _ForegroundColor = _DefaultForegroundColor;
                    break;

                case 1: // success
                    _BackgroundColor = Color.Green;
                    _ForegroundColor = Color.White;
                    break;

                case 2: // warning
                    _BackgroundColor = Color.Yellow;
                    _ForegroundColor = Color.Black;
                    break;

                case 3: // error
                    _BackgroundColor = Color.Red;
                    _ForegroundColor = Color.White;
                    break;

                default:
                    _BackgroundColor = _DefaultBackgroundColor;
                    _ForegroundColor = _DefaultForegroundColor;
                    break;
            }

            BackColor = _BackgroundColor;
            ForeColor = _ForegroundColor;
            // The text box stays white on every level color.
            textEdit.BackColor = Color.White;

            //when passed in mode is NOT edit, and there are only one prompt string, then
            if (mode != Mode.Edit)
            {
                // Any non-Edit mode with no second label shows one button, or Yes/No if neither
                // label is given; Input keeps its text box and both buttons. Because the labels
                // are passed by ref, DspQue's fields take on the Yes/No defaults, and those words
                // are what Button replies then send.
                if (button2Text == "" || button2Text == null)
                {
                    // For example, a Plain prompt arrives with labels "OK" and "Cancel", so this
                    // branch is skipped and the center button reads "OK". A Button prompt with
                    // only a first label "Accept" switches to OneButton.
                    if (button1Text == "" || button1Text == null)
                    {
                        button1Text = "Yes";
                        button2Text = "No";
                        if (mode != Mode.Input)
                            mode = Mode.TwoButtons;
                    }
                    else if (mode != Mode.Input)
                    {
                        mode = Mode.OneButton;
                    }
                }
            }

            // Activate brings the window to the front only when the prompt carried $FOCUS.
            if (bFocus == true)
            {
                Activate();
            }

            switch (mode)
            {
                case Mode.Edit:
                    // Each display in Edit mode clears the box, so a redisplay of the same head
                    // also discards any text typed so far. The answer arrives through
                    // textEdit_Validating, because all buttons are hidden.
                    textEdit.Text = "";
                    textEdit.Visible = true;
                    textEdit.Focus();
                    buttonLeft.Visible = false;
                    buttonLeft.Enabled = false;
                    buttonCenter.Visible = false;
                    buttonCenter.Enabled = false;
                    buttonRight.Visible = false;
                    buttonRight.Enabled = false;
                    break;

                case Mode.OneButton:
                    buttonLeft.Visible = false;
                    buttonLeft.Enabled = false;
                    buttonCenter.Visible = true;
                    buttonCenter.Enabled = true;
                    buttonRight.Visible = false;
                    buttonRight.Enabled = false;
                    textEdit.Visible = false;
                    buttonCenter.Text = button1Text;
                    break;

                case Mode.TwoButtons:
                    buttonLeft.Visible = true;
                    buttonLeft.Enabled = true;
                    buttonCenter.Visible = false;
                    buttonCenter.Enabled = false;
                    buttonRight.Visible = true;
                    buttonRight.Enabled = true;
                    textEdit.Visible = false;
                    buttonLeft.Text = button1Text;
                    buttonRight.Text = button2Text;
                    break;

                // This case leaves textEdit visibility as it was.
                case Mode.NoButtons:
                    buttonLeft.Visible = false;
                    buttonLeft.Enabled = false;
                    buttonCenter.Visible = false;
                    buttonCenter.Enabled = false;
                    buttonRight.Visible = false;
                    buttonRight.Enabled = false;
                    break;

                case Mode.Input:
                    // Reads the channel's current string value into a buffer of RDB.MaxStrLength+1
                    // characters so the operator edits the existing value.
                    StringBuilder s = new StringBuilder(RDB.MaxStrLength+1);
                    RDB.RDBGetHandleRead(_OutputStringChannel, "String Value", s);                              
                    String string_value = s.ToString();
                    textEdit.Text = string_value;                 
                    textEdit.Visible = true;
                    textEdit.Focus();
                    buttonLeft.Visible = true;
                    buttonLeft.Enabled = true;
                    buttonCenter.Visible = false;
                    buttonCenter.Enabled = false;
                    buttonRight.Visible = true;
                    buttonRight.Enabled = true;
                    buttonLeft.Text = button1Text;
                    buttonRight.Text = button2Text;
                    break;

            }
            _Mode = mode;
        }

        /// <summary>
        /// Parses one prompt command and queues it. The list is changed in place: $LEVEL, $X and $Y
        /// are removed together with the value that follows them, and $FOCUS is removed alone. The
        /// keywords match in any case and anywhere in the list. Returns false only when the list is
        /// empty before or after this stripping.
        /// </summary>
        public bool SetPromptText(List<String> prompter, String retMailslot)
        {
            int size = prompter.Count;

            if (size == 0)
                return false;   // Error

            MsgInfo mi = new MsgInfo();
            mi.RetMailslot = retMailslot;

            int index = 0;
            while (index < size)
            {
                if ((string.Compare(prompter[index], "$LEVEL", true) == 0) ||
                    (string.Compare(prompter[index], "$X", true) == 0) ||
                    (string.Compare(prompter[index], "$Y", true) == 0))
                {
                    String command = prompter[index];
                    prompter.RemoveAt(index);
                    size--;

                    // A keyword in last place has no value. It is dropped and the scan stops.
                    if (index >= size)   // No string after the matched param in over-the-air "PROMPT" command, so break
                        break;

                    int value = 0;
                    String valueStr = prompter[index];

                    try
                    {
                        // A value that does not parse leaves 0, so "$LEVEL abc" gives normal
                        // colors.
                        value = int.Parse(valueStr);
                    }
                    catch(Exception)
                    {
                    }

                    if (string.Compare(command, "$LEVEL", true) == 0)
                    {
                        mi.Level = value;
                    }
                    else if (string.Compare(command, "$X", true) == 0)
                    {
                        mi.X = value;
                    }
                    else if (string.Compare(command, "$Y", true) == 0)
                    {
                        mi.Y = value;
                    }

                    prompter.RemoveAt(index);
                    size--;
                }
                else if (string.Compare(prompter[index], "$FOCUS", true) == 0)
                {
                    mi.Focus = true;
                    prompter.RemoveAt(index);
                    size--;
                }
                else
                {
                    index++;
                }
            }

            if (prompter.Count == 0)
                return false;   // Error

            // The type keyword must be the second remaining token and match exactly, including
            // case. A list with a single token is a Plain message, and an unrecognized keyword
            // gives Unknown, which is never queued.
            if (prompter.Count > 1)
            {
                if (prompter[1] == "$STRING")
                {
                    mi.PrompterType = MsgInfo.ePrompterType.String;
                }
                else if (prompter[1] == "$BUTTON")
                {
                    mi.PrompterType = MsgInfo.ePrompterType.Button;
                }
                else if (prompter[1] == "$CHANNEL")
                {
                    mi.PrompterType = MsgInfo.ePrompterType.Channel;
                }
                else if (prompter[1] == "$DBSTRING")
                {
                    mi.PrompterType = MsgInfo.ePrompterType.DbString;
                }
                else if (prompter[1] == "$INPUT")
                {
                    mi.PrompterType = MsgInfo.ePrompterType.Input;
                }
                else
                {
                    mi.PrompterType = MsgInfo.ePrompterType.Unknown;
                }
            }
            else if (prompter.Count == 1)
            {
                mi.PrompterType = MsgInfo.ePrompterType.Plain;
            }

            mi.Text = prompter[0];
            // Input prompts carry an extra output channel before the command. For example,
            // ["Name?","$INPUT","NameStr","Done","Save","Skip"] gives channel NameStr, Cmd Done
            // and the labels Save and Skip. Other types shift one place: [text, type, cmd,
            // button1, button2].
            if (mi.PrompterType == MsgInfo.ePrompterType.Input)
            {
                if (prompter.Count > 2)
                {
                    mi.OutputStringChannel = prompter[2];
                }

                if (prompter.Count > 3)
                {
                    mi.Cmd = prompter[3];
                }
                if (prompter.Count > 4)
                {
                    mi.DlgControls.Button1 = prompter[4];
                }
                if (prompter.Count > 5)
                {
                    mi.DlgControls.Button2 = prompter[5];
                }
            }
            else
            {
                if (prompter.Count > 2)
                {
                    mi.Cmd = prompter[2];
                }
                if (prompter.Count > 3)
                {
                    mi.DlgControls.Button1 = prompter[3];
                }
                if (prompter.Count > 4)
                {
                    mi.DlgControls.Button2 = prompter[4];
                }
            }

            // True when a Plain prompt arrives while others are queued. The title is then
            // rewritten after display with the count waiting behind the one on screen.
            bool bMessageQueueCount1 = false;
            if (_MsgQueue.Count > 0)
            {
                if (mi.PrompterType == MsgInfo.ePrompterType.Plain)
                {
                    bMessageQueueCount1 = true;
                }
            }

            bool bAdded = false;
            if (_MsgQueue.Count < MaxQueueCount && mi.PrompterType != MsgInfo.ePrompterType.Unknown)
            {
                bAdded = true;

                // If this is a Plain prompt, delete any prior queued Plain prompt messages so only
                // one Plain is displayed at a time to minimize input distraction
                if (mi.PrompterType == MsgInfo.ePrompterType.Plain)
                    _MsgQueue.RemoveAll(x => x.PrompterType == MsgInfo.ePrompterType.Plain);

                if ((_DisplayFifo == false) || (mi.PrompterType == MsgInfo.ePrompterType.Plain))
                {
                    _MsgQueue.Insert(0, mi);
                }
                else
                {
                    _MsgQueue.Add(mi);
                }
            }

            // Redisplays the head even when it has not changed, as happens in FIFO mode or when
            // the prompt was not queued.
            DspQue();
            if (bMessageQueueCount1 && bAdded)
            {
                String str = String.Format("Message Queue: {0}", _MsgQueue.Count-1);
                this.Text = str;
            }

            return true;
        }

        /// <summary>
        /// Shows _MsgQueue[0] and copies its reply details into the fields the answer handlers
        /// read. Returns true when nothing was shown (empty queue or Unknown type) and false after
        /// a display. No caller uses the result.
        /// </summary>
        private bool DspQue()
        {
            if (_MsgQueue.Count <= 0)
                return true;

            MsgInfo mi = _MsgQueue[0];
            _PrompterType = mi.PrompterType;
            _ReturnMailslot = mi.RetMailslot;
            int level = mi.Level;

            // Plain, String and DbString keep these defaults. For Plain, this makes the center
            // button read "OK".
            _ButtonStringLeft = "OK";
            _ButtonStringRight = "Cancel";
            Mode mode;
            switch (_PrompterType)
            {
                case MsgInfo.ePrompterType.String:
                    _RetCommand = mi.Cmd;
                    mode = Mode.Edit;
                    break;

                case MsgInfo.ePrompterType.Button:
                    _ButtonStringLeft = mi.DlgControls.Button1;
                    _ButtonStringRight = mi.DlgControls.Button2;
                    _RetCommand = mi.Cmd;
                    mode = Mode.TwoButtons;
                    break;

                case MsgInfo.ePrompterType.Channel:
                    _ButtonStringLeft = mi.DlgControls.Button1;
                    _ButtonStringRight = mi.DlgControls.Button2;
                    _RetCommand = mi.Cmd;
                    mode = Mode.TwoButtons;
                    break;

                case MsgInfo.ePrompterType.DbString:
                    _RetCommand = mi.Cmd;
                    mode = Mode.Edit;
                    break;

                case MsgInfo.ePrompterType.Plain:
                    _RetCommand = mi.Cmd;
                    mode = Mode.OneButton;
                    break;

                case MsgInfo.ePrompterType.Input:
                    _ButtonStringLeft = mi.DlgControls.Button1;
                    _ButtonStringRight = mi.DlgControls.Button2;
                    _RetCommand = mi.Cmd;
                    _OutputStringChannel = mi.OutputStringChannel;
                    mode = Mode.Input;
                    break;

                // An Unknown prompt is not displayed. Such prompts are not queued, and the
                // previous prompt's controls and answer state stay in effect.
                default:
                    return true;
            }

            int items = _MsgQueue.Count;
            // The title counts the prompts waiting behind this one. For example, 3 queued gives
            // "Message Queue: 2".
            this.Text = String.Format("Message Queue: {0}", items - 1);
            _PrompterMessage = mi.Text;
            _PrompterMessage += " ";

            int xPos = Left;
            int yPos = Top;

            // An explicit $X or $Y of 0 or more places the window there. Otherwise it stays at its
            // current position.
            if (mi.X >= 0)
            {
                _PrompterX = mi.X;
                xPos = mi.X;
            }
            if (mi.Y >= 0)
            {
                _PrompterY = mi.Y;
                yPos = mi.Y;
            }


            TextFormatFlags format = TextFormatFlags.WordBreak;
            // The horizontal margin is the label padding plus 30. The vertical margin adds the
            // text box and center button heights and the constant 50, which is 116 more pixels
            // with the designer sizes and zero label padding.
            int xPadding = label.Padding.Horizontal + 30;

            int yPadding = label.Padding.Vertical +
                textEdit.Height +
                buttonCenter.Height +
                PrompterDlg.DefaultPrompterXYPadding;

            Size fieldTextSize = label.Size;
            // For example, PrompterInitialMaxWidth=600 with zero padding wraps the text at 570
            // pixels. A measured 500x66 then gives a 530x182 window.
            if (_InitialMaxWidth > 0)
                fieldTextSize.Width = _InitialMaxWidth - xPadding;

            Size size = TextRenderer.MeasureText(_PrompterMessage, label.Font, fieldTextSize, format);
            // (Mono keeps no MinimumSize when the size is set)
            size.Width = Math.Max(size.Width + xPadding, MinimumSize.Width);
            size.Height = Math.Max(size.Height + yPadding, MinimumSize.Height);

            // Mono moves only shown controls with their anchors, and once the form is shown takes
            // where a hidden one stayed for its anchor distance (the buttons then cover the text
            // box): all are shown while the size changes, and ChangeDlg hides what is not used.
            textEdit.Visible = buttonLeft.Visible = buttonCenter.Visible = buttonRight.Visible = true;
            Size = size;
            // ChangeDlg runs after the resize so it can hide the controls this mode does not use.
            ChangeDlg(mode, ref _ButtonStringLeft, ref _ButtonStringRight, level, mi.Focus);
            Point pt = new Point(xPos, yPos);
            Rectangle rec = new Rectangle(pt, Size);
            // The rectangle is built from the new outer Size, so a large prompt near a screen edge
            // is shifted back on screen.
            DrawingHelper.EnsureVisible(ref rec);

            Location = new Point(rec.X, rec.Y);
            label.Text = _PrompterMessage;
            label.Refresh();
            Refresh();

            UpdateWindowTopMost();

            return false;
        }

        /// <summary>
        /// Called after each display and on each activation, so the INI setting replaces the
        /// designer's TopMost=true.
        /// </summary>
        private void UpdateWindowTopMost()
        {
            // Note: this overrides the XtraForm default setting of always on top.
            this.TopMost = _SystemLevelTopMost;
        }

        /// <summary>
        /// Left-button answer. The head is removed first, but _PrompterType still describes it,
        /// because DspQue has not run yet. Plain prompts send nothing.
        /// </summary>
        private void buttonLeft_Click(object sender, EventArgs e)
        {
            if (_MsgQueue.Count > 0)
                _MsgQueue.RemoveAt(0);

            switch (_PrompterType)
            {
                case MsgInfo.ePrompterType.Button:
                    // For example, Cmd "RESULT" and the label "Yes" send "RESULT;Yes" to the
                    // prompt's return mailslot.
                    _RetCommand = _RetCommand + ";" + _ButtonStringLeft;
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", _ReturnMailslot, _RetCommand);
                    break;

                case MsgInfo.ePrompterType.Channel:
                    string channel = String.Format("Set VO {0} 1", _RetCommand);
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", channel);
                    break;

                case MsgInfo.ePrompterType.Input:
                    // The typed text is written to the output channel before the command channel
                    // is set to 1, so a listener on the flag sees the new value.
                    string sInputString = String.Format("SET VS {0} {1}", _OutputStringChannel, textEdit.Text);
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", sInputString);

                    channel = String.Format("Set VO {0} 1", _RetCommand);
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", channel);
                    break;
            }

            // The last answer hides the window, which also saves its geometry. Otherwise the next
            // prompt replaces this one.
            if (_MsgQueue.Count <= 0)
            {
                Visible = false;
                if (_SystemLevelTopMost)
                {
                    Owner?.Activate();
                }
            }
            else
            {
                DspQue();
            }
        }

        /// <summary>
        /// Right-button answer. Button prompts return the right label. Channel and Input prompts
        /// set the command channel to 0, and Input discards the typed text.
        /// </summary>
        private void buttonRight_Click(object sender, EventArgs e)
        {
            if (_MsgQueue.Count > 0)
                _MsgQueue.RemoveAt(0);

            switch (_PrompterType)
            {
                case MsgInfo.ePrompterType.Button:
                    _RetCommand = _RetCommand + ";" + _ButtonStringRight;
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", _ReturnMailslot, _RetCommand);
                    break;

                case MsgInfo.ePrompterType.Channel:
                case MsgInfo.ePrompterType.Input:
                    string channel = String.Format("Set VO {0} 0", _RetCommand);
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", channel);
                    break;

                default:
                    break;
            }

            if (_MsgQueue.Count <= 0)
            {
                Visible = false;
                if (_SystemLevelTopMost)
                {
                    Owner?.Activate();
                }
            }
            else
            {
                DspQue();
            }
        }

        /// <summary>
        /// Answer path for Edit mode (String and DbString). Per the designer setting it runs on
        /// Enter as well as when focus leaves the box. Other types are left queued here, and
        /// e.Cancel is never set.
        /// </summary>
        private void textEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool bProcessed = true;
            var text = textEdit.Text;

            switch (_PrompterType)
            {
                case MsgInfo.ePrompterType.String:
                    // For example, Cmd "NAME" and text "abc" send "NAME;abc".
                    _RetCommand = _RetCommand + ";" + text;
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", _ReturnMailslot, _RetCommand);
                    break;

                case MsgInfo.ePrompterType.DbString:
                    String channelName = _RetCommand;
                    // _RetCommand names a channel here. Its database type picks the Set verb, and
                    // any other type sends nothing, but the prompt is still consumed.
                    int channelType = RDB.GetChannelType(channelName);
                    String mesg = "";
                    if (channelType == RDB.RDBGetChanTypeNum("Virtual String"))
                    {
                        mesg = String.Format("Set VS {0} {1}", _RetCommand, text);
                    }
                    else if (channelType == RDB.RDBGetChanTypeNum("Virtual Output"))
                    {
                        mesg = String.Format("Set VO {0} {1}", _RetCommand, text);
                    }
                    else if (channelType == RDB.RDBGetChanTypeNum("Analog Output"))
                    {
                        mesg = String.Format("Set AO {0} {1}", _RetCommand, text);
                    }
                    else if (channelType == RDB.RDBGetChanTypeNum("Digital Output"))
                    {
                        mesg = String.Format("Set DO {0} {1}", _RetCommand, text);
                    }
                    else
                    {
                        mesg = "";
                    }

                    if (mesg.Length > 0)
                    {
                        Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", mesg);
                    }
                    break;

                default:
                    bProcessed = false;
                    break;
            }

            if (bProcessed == true)
            {
                if (_MsgQueue.Count() > 0)
                    _MsgQueue.RemoveAt(0);

                if (_MsgQueue.Count() <= 0)
                {
                    Visible = false;
                    if (_SystemLevelTopMost)
                    {
                        Owner?.Activate();
                    }
                }
                else
                {
                    DspQue();
                }
            }
        }

        /// <summary>
        /// Reapplies the INI topmost setting each time a visible prompter is activated.
        /// </summary>
        private void PrompterDlg_Activated(object sender, EventArgs e)
        {
            if (Visible)
            {
                UpdateWindowTopMost();
            }
        }

        /// <summary>
        /// The center button is shown only in OneButton mode: Plain prompts, or Button and Channel
        /// prompts given only a first label. Button and Channel answers here match the left button.
        /// </summary>
        private void buttonCenter_Click(object sender, EventArgs e)
        {
            if (_MsgQueue.Count > 0)
                _MsgQueue.RemoveAt(0);

            switch (_PrompterType)
            {
                case MsgInfo.ePrompterType.Button:
                    _RetCommand = _RetCommand + ";" + _ButtonStringLeft;
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", _ReturnMailslot, _RetCommand);
                    break;

                case MsgInfo.ePrompterType.Channel:
                    string channel = String.Format("Set VO {0} 1", _RetCommand);
                    Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\Data_Engine", channel);
                    break;

                default:
                    break;
            }

            if (_MsgQueue.Count <= 0)
            {
                Visible = false;
                if (_SystemLevelTopMost)
                {
                    Owner?.Activate();
                }
            }
            else
            {
                DspQue();
            }
        }

        /// <summary>
        /// Every hide, including the one after the last answer, stores the current bounds in the
        /// registry.
        /// </summary>
        private void PrompterDlg_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == false)
            {
                SerializeDialogSettings(false, this);
            }
        }

        /// <summary>
        /// Runs when the form is first shown. Calling Init here reapplies the INI settings and the
        /// saved geometry after the designer layout.
        /// </summary>
        private void PrompterDlg_Load(object sender, EventArgs e)
        {
            Init();
            // Init may have resized the form (saved size): each control ChangeDlg hid is shown a
            // moment, so that Mono, which moves only shown controls with their anchors, moves it too.
            foreach (Control c in new Control[] { textEdit, buttonLeft, buttonCenter, buttonRight })
                if (!c.Visible) { c.Visible = true; c.Visible = false; }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout in a 410x170 client area with a minimum size of 272x132. The
        /// label is anchored on all sides and grows with the form. The text box stretches along the
        /// bottom, and the bottom-only buttons keep their relative place as the width changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.textEdit = new DevExpress.XtraEditors.TextEdit();
            this.label = new System.Windows.Forms.Label();
            this.buttonRight = new DevExpress.XtraEditors.SimpleButton();
            this.buttonLeft = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCenter = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit
            // 
            this.textEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textEdit.Location = new Point(12, 94);
            this.textEdit.Name = "textEdit";
            this.textEdit.Properties.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textEdit.Properties.Appearance.Options.UseFont = true;
            this.textEdit.Properties.ValidateOnEnterKey = true;
            this.textEdit.Size = new Size(386, 30);
            this.textEdit.TabIndex = 0;
            this.textEdit.Validating += new System.ComponentModel.CancelEventHandler(this.textEdit_Validating);
            // 
            // label
            // 
            this.label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label.Font = new Font("Calibri", 20.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label.Location = new Point(12, 9);
            this.label.Name = "label";
            this.label.Size = new Size(386, 85);
            this.label.TabIndex = 1;
            this.label.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonRight
            // 
            this.buttonRight.Anchor = AnchorStyles.Bottom;
            this.buttonRight.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonRight.Appearance.Options.UseFont = true;
            this.buttonRight.Location = new Point(222, 130);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new Size(115, 36);
            this.buttonRight.TabIndex = 2;
            this.buttonRight.Click += new EventHandler(this.buttonRight_Click);
            // 
            // buttonLeft
            // 
            this.buttonLeft.Anchor = AnchorStyles.Bottom;
            this.buttonLeft.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonLeft.Appearance.Options.UseFont = true;
            this.buttonLeft.Location = new Point(73, 130);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new Size(115, 36);
            this.buttonLeft.TabIndex = 3;
            this.buttonLeft.Click += new EventHandler(this.buttonLeft_Click);
            // 
            // buttonCenter
            // 
            this.buttonCenter.Anchor = AnchorStyles.Bottom;
            this.buttonCenter.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonCenter.Appearance.Options.UseFont = true;
            this.buttonCenter.Location = new Point(148, 130);
            this.buttonCenter.Name = "buttonCenter";
            this.buttonCenter.Size = new Size(115, 36);
            this.buttonCenter.TabIndex = 4;
            this.buttonCenter.Click += new EventHandler(this.buttonCenter_Click);
            // 
            // PrompterDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(410, 170);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCenter);
            this.Controls.Add(this.buttonLeft);
            this.Controls.Add(this.buttonRight);
            this.Controls.Add(this.label);
            this.Controls.Add(this.textEdit);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(272, 132);
            this.Name = "PrompterDlg";
            this.Text = "Prompter";
            this.TopMost = true;
            this.Activated += new EventHandler(this.PrompterDlg_Activated);
            this.FormClosing += new FormClosingEventHandler(this.PrompterDlg_FormClosing);
            this.Load += new EventHandler(this.PrompterDlg_Load);
            this.VisibleChanged += new EventHandler(this.PrompterDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds the two button labels taken from a prompt command. A label that is null or empty makes
    /// ChangeDlg choose OneButton or the Yes/No defaults.
    /// </summary>
    public class Controls
    {
        /// <summary>
        /// Left or center button label, and the word that Button answers send.
        /// </summary>
        public String Button1 { get; set; }
        /// <summary>
        /// Right button label. When it is empty, a non-Edit prompt shows a single button.
        /// </summary>
        public String Button2 { get; set; }

        public Controls()
        {

        }
    }
}

/*
 * Plays a video file inside a console panel by binding a CPlayer to the panel's window handle and
 * opening whatever INI.Read returns for FilePath. WndProc filters window messages. On paint, the
 * player repaints before the base class paints. Player notifications set the cursor and decide
 * whether the player should repaint, and a few messages are swallowed. Each OnUpdateUI pass writes
 * the playback position to an RDB channel when one was resolved, and sizes the video once after it
 * appears. The Play, Position, Rate and Duration automation properties forward to the player,
 * while the panel registers with AutomatedProperties during handle creation and when APID changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.XtraBars;

namespace Console.Panels
{
	/// <summary>
	/// Panel that plays a video file.
	/// </summary>
	[ConsolePanel, DisplayNameLocalized(typeof(Console.PanelsResources), "VIDEO_PANEL")]
	public class VideoPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IUpdateHandles, IAutomationSupport
	{
		// Members
		private CPlayer m_Player = null; 
		/// <summary>
		/// Set by UpdateUI; false means a video is showing, so OnPaint asks the player to repaint,
		/// while true leaves painting to the base class only.
		/// </summary>
		private bool g_bRepaintClient = true;  
		/// <summary>
		/// RDB handle of the position channel, or -1 when none was resolved; OnTimer writes the
		/// position only when this is not -1.
		/// </summary>
		private int m_PositionHandle = -1;
		private const int WM_ERASEBKGND     = 20;
		private const int WM_PAINT          = 15;
		private const int WM_SIZE           = 5;
		private const int WM_SETCURSOR      = 32;
		/// <summary>
		/// WM_APP is 0x8000, and the three player messages follow it as WM_APP + 1, + 2 and + 3.
		/// </summary>
		private const int WM_APP            = 32768;
		private const int WM_APP_NOTIFY     = 32769;
		private const int WM_APP_ERROR      = 32770;
		private const int WM_APP_EVENT      = 32771;
		private System.ComponentModel.IContainer components = null;

		// Data Members
		private bool _FirstTime = true;
		private string _FilePath = "";
		private string _PositionChannelName = "";
		private string _ID="";

		#region Constructors ***************************************************

		/// <summary>
		/// Constructor.
		/// </summary>
		public VideoPanel() : base(false)
		{
			// This call is required by the Windows.Forms Designer
			InitializeComponent();
            // Reading Handle creates the window if needed. The handlers are attached afterwards,
            // so VideoPanel_HandleCreated runs only if the handle is created again, and it then
            // replaces this player.
            m_Player = new CPlayer(this.Handle, this.Handle);
            this.HandleDestroyed += new EventHandler(VideoPanel_HandleDestroyed);
            this.HandleCreated += new EventHandler(VideoPanel_HandleCreated);
            this.SizeChanged += new EventHandler(VideoPanel_SizeChanged);
		}

		#endregion

        #region IAutomationSupport
        public IAutomationSupport AutomationParent { get; set; }
        #endregion IAutomationSupport

        #region Events *********************************************************

        private void VideoPanel_SizeChanged(object sender, EventArgs e)
        {
            // Width and Height are cast to short, so sizes above 32767 would wrap.
            m_Player.ResizeVideo((short)Width, (short)Height);
        }

        /// <summary>
        /// Writes the current position to the position channel and sizes the video once it is available.
        /// </summary>
        /// <param name="o"></param>
        private void OnTimer(Object o)
        {
            if (m_PositionHandle != -1)
            {
                double position = m_Player.GetPosition();
                RDB.RDBWriteDouble(m_PositionHandle, ref position);
            }

            // Sizing waits until the player reports a video, then happens once; later size changes
            // go through VideoPanel_SizeChanged.
            if (_FirstTime && m_Player.HasVideo())
            {
                m_Player.ResizeVideo((short)this.Width, (short)this.Height);
                _FirstTime = false;
            }
        }


        #endregion

        #region Window Procedure ***********************************************

        /// <summary>
        /// Unregisters from automation before shutting the player down, so automation stops
        /// reaching a player bound to the dead handle.
        /// </summary>
        private void VideoPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
            m_Player.Shutdown();
        }

        private void VideoPanel_HandleCreated(object sender, EventArgs e)
        {
            // Builds a player for the new handle and reopens the file. Resetting _FirstTime makes
            // the next OnTimer size the video again.
            m_Player = new CPlayer(base.Handle, base.Handle);
            _FirstTime = true;
            Start();
            AutomatedProperties.Add(this);
        }
        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc( ref Message m )
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    // The player repaints the video first; the break then hands the message to
                    // the base class below, which paints the panel and validates it.
                    OnPaint(m.HWnd);
                    break;
                case WM_SETCURSOR:

                    // Suppress WM_SETCURSOR to prevent flicker when the mouse is over
                    // the video window in full-screen mode.
                    // The WM_SETCURSOR message is not passed to the base class.
                    m.Result = new IntPtr(1);
                    return;

                // WParam carries the CPlayer.PlayerState value sent with the notification.
                case WM_APP_NOTIFY:

                    // Process a graph event.
                    UpdateUI(m.HWnd, (CPlayer.PlayerState)(int)m.WParam);
                    return;
                // These are returned without reaching the base class, so no default handling runs
                // for them.
                case WM_SIZE:
                case WM_APP_ERROR:
                case WM_APP_EVENT:
                    return;
                default:
                    base.WndProc( ref m );
                    return;
            }

            // Only WM_PAINT gets here (its case breaks instead of returning).
            base.WndProc( ref m );
        }
        /// <summary>
        /// UpdateUI
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="state"></param>
        private void UpdateUI( IntPtr hwnd, CPlayer.PlayerState state)
        {
            // Maps the state to a cursor and a repaint mode. For example, Stopped with a video
            // gives the default cursor and sets g_bRepaintClient to false, so the player repaints.
            // Closed gives the wait cursor and sets it to true. A state not listed below gives the
            // default cursor and true.
            bool bWait  = false;
            bool bPlay  = false;
            switch (state)
            {
                case CPlayer.PlayerState.Closed:
                    bWait = true;
                    break;

                case CPlayer.PlayerState.Playing:
                    bPlay = true;
                    break;

                case CPlayer.PlayerState.Stopped:
                    bPlay = true;
                    break;

                case CPlayer.PlayerState.OpenPending:
                case CPlayer.PlayerState.StopPending:
                    bWait = true;
                    bPlay = true;
                    break;
            }

            if (bWait)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }

            if (bPlay && m_Player.HasVideo())
            {
                g_bRepaintClient = false;
                return;
            }
            g_bRepaintClient = true;
        }

        private void OnPaint( IntPtr hwnd )
        {
            // Repaint the video only while a video is displayed.
            if (!g_bRepaintClient)
            {
    	        m_Player.Repaint();
            }
        }

        #endregion

        #region Protected **************************************************************
        /// <summary>
        /// Starts the video player
        /// </summary>
        private void Start()
	    {
            // Opens the file at once using the panel's current player. An empty FilePath is still
            // passed through INI.Read.
            m_Player.OpenURL(INI.Read(null, _FilePath, ""));
	    }
        #endregion

        #region IConsolePanel
        public void OnUpdateData()
        {
        }

        public void OnUpdateUI()
        {
            // OnUpdateUI is the caller of OnTimer shown here, so position writes and first sizing
            // happen at the host's UI update rate.
            OnTimer(null);
        }

        public void OnMessage(string Message)
        {
        }

        public int CircuitIndex
        {
            set { }
        }

        public bool IsDirty { get; set; }

        public DevExpress.XtraBars.PopupMenu Actions
        {
            get { return null; }
        }
        public bool ReadOnly { get; set; }

        public void ReadWrite(bool Read, System.Xml.XmlNode node)
        {
            // The element names must match the property names. Reading therefore goes through the
            // setters, which reopen the file, resolve the channel handle and re-register the APID.
            Console.Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "FilePath", "");
            Console.Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "PositionChannelName", "");
            Console.Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
        }

        public void UpdateHandles()
        {
        }

        #endregion

        #region Public Properties
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.PanelsResources), "FILEPATH")]
        [DescriptionLocalized(typeof(Console.PanelsResources), "FILEPATH_DESC")]
        [Editor(typeof(Console.Shared.FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string FilePath
        {
            set
            {
                // Setting the path reopens and resizes immediately. _FirstTime is raised so that
                // the next update sizes again once HasVideo is true.
                _FilePath = value;
                _FirstTime = true;
                Start();
                m_Player.ResizeVideo((short)this.Width, (short)this.Height);
                IsDirty = true;
            }
            get { return _FilePath; }
        }
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.PanelsResources), "POSITIONCHANNELNAME")]
        [DescriptionLocalized(typeof(Console.PanelsResources), "POSITIONCHANNELNAME_DESC")]
        [Editor(typeof(Console.Shared.ChannelEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PositionChannelName
        {
            set
            {
                _PositionChannelName = value;
                short Type = 0;
                // A nonzero return is treated as failure and disables position writes; the
                // returned Type is not used.
                if (RDB.RDBGetHandle(_PositionChannelName, "Pending dEU", ref Type, ref m_PositionHandle) != 0)
                {
                    m_PositionHandle = -1;
                }
                IsDirty = true;
            }
            get { return _PositionChannelName; }
        }
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The old registration is removed before the ID changes, and the panel is added
                // again under the new ID.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }
        #endregion

        #region AutomationEnabled
        [AutomationEnabled]
        public double Play
        {
            get
            {
                if( false == m_Player.IsPlaying)
                    return 0;
                return 1;
            }
            set
            {
                // Any nonzero value means play and 0 means pause. The player is called only when
                // its state differs; for example, setting 1 while it is already playing does
                // nothing.
                bool bPlaying = (0.0 == value) ? false : true;
                bool bPlayerPlaying = m_Player.IsPlaying;
                if (bPlaying && !bPlayerPlaying)
                {
                    m_Player.Play();
                }
                else if (!bPlaying && bPlayerPlaying)
                {
                    m_Player.Pause();
                }
            }
        }

        [AutomationEnabled]
        public double Position
        {
            get
            {
                return m_Player.GetPosition();
            }
            set
            {
                double pos = value;
                double duration = m_Player.GetDuration();

                // Clamps to the range 0 to duration. For example, with a 120 duration, 150 becomes
                // 120 and -5 becomes 0. SetPosition is skipped when the clamped value equals the
                // current position.
                if (pos > duration)
                    pos = duration;
                else if (pos < 0.0)
                    pos = 0;

                double currentPos = m_Player.GetPosition();
                if (pos != currentPos)
                    m_Player.SetPosition(pos);
            }
        }


        [AutomationEnabled]
        public float Rate
        {
            get
            {
                return m_Player.GetRate();
            }
            set 
            {
                // SetRate is called only when the value changes.
                float oldValue = m_Player.GetRate();
                if (value != oldValue)
                    m_Player.SetRate(value);
            }
        }

        /// <summary>
        /// Read-only; it is taken from the player on each read.
        /// </summary>
        [AutomationEnabled]
        public double Duration
        {
            get
            {
                return m_Player.GetDuration();
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Only designer components are disposed here; the player is shut down in
        /// VideoPanel_HandleDestroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VideoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VideoPanel";
            this.Size = new System.Drawing.Size(227, 189);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

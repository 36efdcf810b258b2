/*
 * Hosts a panel layout as a standalone window that is driven by command-line arguments and
 * mailslot messages. Init parses the arguments and loads the layout XML; for .panel files it first
 * builds a wrapper document through LoadTemplatePanel. It then sizes and places the form, starts a
 * mailslot polling thread (ProcessMail) and starts a 100 ms timer (OnUpdate). ProcessMail forwards
 * commands to the UI thread with BeginInvoke. OnUpdate reads realtime values, tells the panels
 * when three watched channels change, and refreshes the UI through Invoke. The static mailslot,
 * its lock and the stop event are shared by both threads, and Shutdown stops the timer before it
 * signals and joins the mail thread.
 */
#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;

using Console;
using Console.Shared;

#endregion


namespace DspDrv_AP
{
    public class MyLayout : LayoutForm
    {
        /// <summary>
        /// Fires OnUpdate every 100 ms once Init gets that far; it stays null if Init fails
        /// earlier, which Shutdown checks for.
        /// </summary>
        private System.Threading.Timer UpdateTimer = null;
        private RDBFloatReader FloatReader = new RDBFloatReader();
		/// <summary>
		/// Index of the watched channel in FloatReader; -1 means the channel handle was not
		/// obtained, and OnUpdate then skips it. The other two index fields follow the same
		/// convention.
		/// </summary>
		private int DisplayLabelTypeIndex = -1;
		/// <summary>
		/// The last value seen starts at 0, so a first reading that is nonzero is treated as a
		/// change on the first tick.
		/// </summary>
		private float DisplayLabelTypeValue = 0; //0 = DataItemName, 1 = FriendlyName.
		private int DisplayUnitsTypeIndex = -1;
		private float DisplayUnitsTypeValue = 0; //0 = DataItemUnit, 1 = Unit.
        private int AkaCounterIndex = -1;
        private float AkaCounterValue = 0;

        public MyLayout(IConsoleApp _MainFrame) : base(_MainFrame)
        {
        }

        /// <summary>
        /// The mail thread runs until _eventStop is set; _MailslotLock guards Check against
        /// OnSaveAsTemplate replacing _Mailslot.
        /// </summary>
        public static Thread _MailslotThread = null;
        public static ManualResetEvent _eventStop = new ManualResetEvent(false);
        public static MailslotHelper _Mailslot = null;
        private static readonly object _MailslotLock = new object();

        private bool MainGui = false;
        public string FilePath;
        /// <summary>
        /// Static re-entrancy flag: a tick that starts while a previous OnUpdate is still running
        /// returns at once instead of overlapping it.
        /// </summary>
        private static bool _Updating = false;

        /// <summary>
        /// Always reports false; assignments are discarded.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Wraps the children of the file's Panels/Panel element in a new document shaped as
        /// Layout, Panels, Panel, with a DisplayName child under Layout, so Init can load it like
        /// an ordinary layout. For Pumps.panel the DisplayName becomes Pumps. The path is also
        /// stored as PanelTemplatePath, which OnSaveAsTemplate compares against.
        /// </summary>
        public XmlDocument LoadTemplatePanel(string PanelTemplatePath)
        {
            // The panel name must be the same as the name of the ptf file
            string PanelName = Path.GetFileNameWithoutExtension(PanelTemplatePath);

            //the following section works with a ptf extension.
            XmlDocument PanelDoc = new XmlDocument();
            PanelDoc.Load(PanelTemplatePath); //of type "PanelDesigner"
            XmlNode PanelNode = PanelDoc.SelectSingleNode("Panels/Panel");

            //the following section works with a panel extension.
            XmlDocument LayoutDoc = new XmlDocument();

            try
            {
                LayoutDoc.LoadXml("<Layout><Panels/></Layout>");
            }
            catch (Exception ex)
            {
            }

            XmlNode LayoutNode = LayoutDoc.SelectSingleNode("Layout");
            XmlNode Panels = LayoutNode.SelectSingleNode("Panels");
            XmlElement PanelElement = LayoutDoc.CreateElement("Panel");

            // Only the children of the source Panel are copied; its own attributes are not carried
            // over to the new Panel element.
            PanelElement.InnerXml = PanelNode.InnerXml; //contains AutomatedPanelDataItem
            Panels.AppendChild(PanelElement);

            Xml.WriteChildElement<string>(LayoutNode, "DisplayName", PanelName);
            base.PanelTemplatePath = PanelTemplatePath;

            return LayoutDoc;
        }

        /// <summary>
        /// Returns false when a file was given but expansion, mailslot setup or loading threw; in
        /// that case Shutdown has already run. With no file argument nothing is loaded and it still
        /// returns true.
        /// </summary>
        public bool Init(string[] Args)
        {
            bool Result = true;

            //parse command line args
            int nLocationX = -1;
            int nLocationY = -1;
            int nWidth = -1;
            int nHeight = -1;
            string Statuschan = "";

            // argv[0] FilePath
            // Optional
            // '/','-' Location,200,200
            // '/','-' Size,300,300

            for (int n = 0; n < Args.Length; n++)
            {
                // The first argument that is not a switch (a file name with an extension, such as
                // an absolute path starting with '/', is none) becomes FilePath; later ones are
                // ignored. Unknown switches are skipped. A switch value is the following argument,
                // so "-Location 200,300" consumes two entries.
                if (Args[n].Length != 0)
                {
                    // A switch must start with '-' or '/' and have no extension; the name after
                    // the first character is matched ignoring case. For Location and Size, a value
                    // with fewer than two comma parts is ignored and leaves -1, while a part that
                    // does not parse becomes 0, because TryParse writes 0 on failure.
                    if (('-' == Args[n][0] ||
                        '/' == Args[n][0]) && !Path.HasExtension(Args[n]))
                    {
                        string strArgument = Args[n].Substring(1);

                        if (strArgument.Equals("Location", StringComparison.InvariantCultureIgnoreCase))
                        {
                            n++;
                            if (n<Args.Length)
                            {
                                string[] LocArg = Args[n].Split(',');
                                if (2 <= LocArg.Length)
                                {
                                    Int32.TryParse(LocArg[0], out nLocationX);
                                    Int32.TryParse(LocArg[1], out nLocationY);
                                }
                            }
                        }
                        else if (strArgument.Equals("Size", StringComparison.InvariantCultureIgnoreCase))
                        {
                            n++;
                            if (n < Args.Length)
                            {
                                string[] SizeArg = Args[n].Split(',');
                                if (2 <= SizeArg.Length)
                                {
                                    Int32.TryParse(SizeArg[0], out nWidth);
                                    Int32.TryParse(SizeArg[1], out nHeight);
                                }
                            }
                        }
                        else if (strArgument.Equals("StatusChan", StringComparison.InvariantCultureIgnoreCase))
                        {
                            n++;
                            if (n < Args.Length)
                            {
                                Statuschan = Args[n];
                            }
                        }
                        else if (strArgument.Equals("MainGui", StringComparison.InvariantCultureIgnoreCase))
                        {
                            MainGui = true;
                        }
                        else if (strArgument.Equals("TopMost", StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.TopMost = true;
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(FilePath))
                        {
                            FilePath = Args[n];
                        }
                    }
                }
            }

            // The status channel is set to 1 while starting, and later to 0 on success or -1 on
            // failure.
            if(!String.IsNullOrEmpty(Statuschan))
            {
                RDB.RDBGetHandleWriteDouble(Statuschan, 1);
            }

            //check
            if (!String.IsNullOrEmpty(FilePath))
            {
                try
                {
                    //check for macros
                    FilePath = INI.Read(null, FilePath);

                    //open our mailslot
                    String s = string.Format("\\\\.\\mailslot\\{0}", MainGui ? "Softpanel_2" : Path.GetFileNameWithoutExtension(FilePath));
                    // The slot is named after the file's base name, or Softpanel_2 for the main
                    // GUI; for example Pumps.layout gives \\.\mailslot\Pumps.
                    _Mailslot = new MailslotHelper(s);
                    // If the slot cannot be opened, $Restore is sent to that name, which
                    // ProcessMail handles by restoring and activating the window. The throw then
                    // lands in the catch below and makes Init fail.
                    if (!_Mailslot.Open())
                    {
                        Mailbox.Send(s, s, "$Restore");
                        throw new Win32Exception(87);
                    }

                    //Open the file 
					// The input for this loader can be either the PANEL output or PTF output from the PanelDesigner.
                    XmlDocument doc = new XmlDocument();

					// A .panel file goes through LoadTemplatePanel; any other extension is loaded
					// directly and needs a Layout root.
					bool bPanel = Path.GetExtension(FilePath).Equals(".panel", StringComparison.OrdinalIgnoreCase );

                    if (bPanel)
                    {
                        doc = LoadTemplatePanel(FilePath);
                    }
                    else
                    {
                        doc.Load(FilePath);
                    }

                    XmlNode LayoutNode = doc.SelectSingleNode("Layout");
                    LoadFromXml(LayoutNode);

                    this.ShowIcon = false;
                    if (MainGui)
                    {
                        this.ControlBox = false;
                        this.FormBorderStyle = FormBorderStyle.None;
                    }
                    else if (bPanel)
                    {
                        this.ControlBox = true;
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                    }
                    else
                    {
                        this.ControlBox = true;
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                    }
                    ShowInTaskbar = true;
                    FormClosing += Layout_FormClosing;
                    MaximizeBox = false;		// In original Rtime this is set to false, also must be false for referenced layout.

                    //adjust panel borders and sizes
                    FixupPanelBorders();

                    //calculate size
                    if (nWidth < 0 && nHeight < 0 && this.HasMaxSize)
                    {
                        // With no size on the command line the layout's maximum size is used;
                        // otherwise UpdateSize fills any non-positive dimension from the panel
                        // extents.
                        nWidth = this.MaxSize.Width;
                        nHeight = this.MaxSize.Height;
                    }

                    UpdateSize(nWidth, nHeight);

                    // Location is applied if either coordinate was given, and the other one then
                    // stays -1.
                    if (nLocationX != -1 || nLocationY != -1)
                    {
                        Location = new Point(nLocationX, nLocationY);
                    }

					// For a .panel file the single hosted panel fills the window, so it resizes
					// with the form.
					if ( bPanel )
					{
						((ChildForm)this.Controls[ 0 ]).Dock = DockStyle.Fill;
					}

                    //setup mailslot communication
                    _Mailslot.Send(@"\\.\mailslot\loader", "RUNNING@" + _Mailslot.Name);
                    // The thread receives the stop event as its argument; Shutdown sets the event
                    // and joins the thread.
                    _MailslotThread = new Thread(ProcessMail);
                    _MailslotThread.Start(_eventStop);

                    // Optional control of binding Display Label type from the DspDrv.
					if ( -1 == DisplayLabelTypeIndex )
					{
						Int32 hand = -1;
						short conn = 0;
						// RDBGetHandle succeeding with 0 yields the handle through ref. The handle
						// is added to FloatReader and its index kept for OnUpdate; if the call
						// fails, the index stays -1.
						if ( RDB.RDBGetHandle( "voSysDisplayLabelType", "EU", ref conn, ref hand ) == 0 && -1 != hand )
						{
							DisplayLabelTypeIndex = FloatReader.AddHandle( hand, true );
							DisplayLabelTypeValue = 0;
						}
					}

					if ( -1 == DisplayUnitsTypeIndex )
					{
						Int32 hand = -1;
						short conn = 0;
						if ( RDB.RDBGetHandle( "voSysDisplayUnitsType", "EU", ref conn, ref hand ) == 0 && -1 != hand )
						{
							DisplayUnitsTypeIndex = FloatReader.AddHandle( hand, true );
							DisplayUnitsTypeValue = 0;
						}
					}

					 if ( -1 == AkaCounterIndex )
					{
						Int32 hand = -1;
						short conn = 0;
						if ( RDB.RDBGetHandle( "voSysAkaChangeCounter", "EU", ref conn, ref hand ) == 0 && -1 != hand )
						{
							AkaCounterIndex = FloatReader.AddHandle( hand, true );
							AkaCounterValue = 0;
						}
					}

                    //setup a timer
                    UpdateTimer = new System.Threading.Timer(OnUpdate, null, 100, 100);
                }
                catch (Exception ex)
                {
                    // Any exception from expansion, mailslot setup, loading or handle registration
                    // ends here. It is reported only through the false result and the -1 status.
                    Result = false;
                }
            }

            double ret = 0;

            if (!Result)
            {
                ret = -1;
                // Stops whatever was already started; the timer and thread fields may still be
                // null at this point.
                Shutdown();
            }

            if (!String.IsNullOrEmpty(Statuschan))
            {
                RDB.RDBGetHandleWriteDouble(Statuschan, ret);
            }

            return Result;
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. Each tick reads all shared readers once, then
        /// compares the three watched floats with the last values seen and reacts only to changes.
        /// </summary>
        private void OnUpdate(Object o)
        {
            if (_Updating)
                return;

            _Updating = true;
            try
            {
                RealtimeValue.SharedDoubleReader.ReadMany();
                RealtimeValue.SharedStringReader.ReadMany();
                FloatReader.ReadMany();
			    float FloatValue = 0; // Temporary storage for reading RDB values.

				// Optionally check for Display Label Type change.
                if( -1 != DisplayLabelTypeIndex )
                {
                    FloatValue = FloatReader.GetValue( DisplayLabelTypeIndex );
                    if( FloatValue != DisplayLabelTypeValue )
                    {
				        SendPanelMessage("DisplayLabelTypeChanged"); // Tell all the panels in this layout
                        DisplayLabelTypeValue = FloatValue;
                    }			    
                }

				// Optionally check for Display Units Type change.
				if( -1 != DisplayUnitsTypeIndex )
				{
				    FloatValue = FloatReader.GetValue( DisplayUnitsTypeIndex );
				    if( FloatValue != DisplayUnitsTypeValue )
				    {
				        SendPanelMessage( "DisplayUnitsTypeChanged" ); // Tell all the panels in this layout
				        DisplayUnitsTypeValue = FloatValue;
				    }
				}

				// Optionally check AKA Counter and update AKAs on change.
				if( -1 != AkaCounterIndex)
				{
				    FloatValue = FloatReader.GetValue( AkaCounterIndex );
				    if( FloatValue != AkaCounterValue)
				    {
				        AkaCounterValue = FloatValue;
						RefreshHandles(); // Instantiate any AKAs the panels are using.
				    }
				}

                AutomatedProperties.Update();

                OnUpdateData();

				PerfLog.Start("DspDrv.UpdateUI");
				// Invoke blocks this timer thread until OnUpdateUI finishes on the UI thread, so
				// _Updating stays set and later ticks are skipped meanwhile.
				Invoke(new System.Action(this.OnUpdateUI));
				PerfLog.End("DspDrv.UpdateUI");
            }
            catch (Exception ex)
            {
            }

            // Cleared outside the try, so an exception in any step does not block later ticks.
            _Updating = false;
        }

        /// <summary>
        /// Runs on its own thread and polls the mailslot about every millisecond until the stop
        /// event is set. Commands are matched in the order below, and only the handshake reply is
        /// sent from this thread. UI work is posted with BeginInvoke, passing the whole message as
        /// the sender argument. Messages that match nothing are dropped.
        /// </summary>
        private void ProcessMail(Object o)
        {
            ManualResetEvent _stop = o as ManualResetEvent;

            while (!_stop.WaitOne(1))
            {
                String sender = "";
                String msg = "";
                // The lock keeps OnSaveAsTemplate from closing and replacing _Mailslot during
                // Check.
                lock (_MailslotLock)
                {
                    if (!_Mailslot.Check(ref sender, ref msg))
                        continue;
                }

                if (msg.Equals("DIE", StringComparison.InvariantCultureIgnoreCase) ||
                    msg.Equals("$EXIT", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Returning ends the loop, so nothing received after DIE or $EXIT is handled.
                    BeginInvoke(new System.Action(Die));
                    return;
                }
                if( msg.StartsWith("$SETITEMPROPERTY;", StringComparison.InvariantCultureIgnoreCase))
                {
                    BeginInvoke( new EventHandler(OnSetItemProperty), msg, EventArgs.Empty );
                    continue;
                }
                if( msg.StartsWith("$GETITEMPROPERTY;", StringComparison.InvariantCultureIgnoreCase))
                {
                    BeginInvoke(new EventHandler(OnGetItemProperty), msg, EventArgs.Empty);
                    continue;
                }

                if ( msg.Equals("$HANDSHAKE?", StringComparison.OrdinalIgnoreCase))
                {
                    _Mailslot.Send(sender, "$HANDSHAKE!");
                    continue;
                }

                if (msg.StartsWith("$Minimize", StringComparison.OrdinalIgnoreCase))
                {
                    this.BeginInvoke(new EventHandler(OnMinimizeRestore), true, EventArgs.Empty);
                    continue;
                }
                if (msg.StartsWith("$Restore", StringComparison.OrdinalIgnoreCase))
                {
                    this.BeginInvoke(new EventHandler(OnMinimizeRestore), false, EventArgs.Empty);
                    continue;
                }

                if (msg.StartsWith("$EXECUTE", StringComparison.OrdinalIgnoreCase))
                {
                    //not used with this implementation
                    continue;
                }

                // The whole message, prefix included, is passed on as the group name string.
                if (msg.StartsWith("$SHOWGROUP", StringComparison.OrdinalIgnoreCase) ||
                    msg.StartsWith("$HIDEGROUP", StringComparison.OrdinalIgnoreCase ))
                {
                    this.BeginInvoke(new EventHandler(OnShowHideGroup), msg, EventArgs.Empty);
                    continue;
                }
            }
        }

        /// <summary>
        /// Closes every open form whose type name contains messagebox, ignoring case, then sets the
        /// closing flags and disables validation before posting Close to the message queue.
        /// </summary>
        private void Die()
        {
            foreach(Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f.GetType().Name.ToLower().Contains("messagebox"))
                {
                    f.Close();
                }
            }
            IsDirty = false;
            SkipCloseMessage = true;
            AutoValidate = AutoValidate.Disable;
            BeginInvoke(new System.Action(Close));
        }

        private void OnShowHideGroup(Object sender, EventArgs e)
        {
            String sGroupName = sender as String;
            OnShowHideGroup(sGroupName);
        }

        /// <summary>
        /// arg is true for $Minimize and false for $Restore; minimizing is skipped when the window
        /// is already minimized.
        /// </summary>
        private void OnMinimizeRestore(Object arg, EventArgs e)
        {
            if ((bool)arg)
            {
                if (FormWindowState.Minimized != WindowState)
                    WindowState = FormWindowState.Minimized;
            }
            else
            {
                this.Restore();
                Activate();
            }
        }

        /// <summary>
        /// Stops the timer first, then signals the stop event and joins the mail thread. Init on
        /// failure, FormClosing and OnSaveAsTemplate all call it, so it can run more than once.
        /// </summary>
        private void Shutdown()
        {
            if (UpdateTimer != null)
            {
                UpdateTimer.Change(-1, -1);
                //wait for currently executing tick events to complete
                lock (UpdateTimer)
                {
                }
            }
            _eventStop.Set();
            if (null != _MailslotThread)
                _MailslotThread.Join();
        }

        /// <summary>
        /// As the main GUI, it sends $FINISHEXIT and then $EXIT to the Softpanel slot before
        /// shutting down this form's own timer and thread. Closing is never cancelled here.
        /// </summary>
        private void Layout_FormClosing(Object sender, FormClosingEventArgs e)
        {
            AutoValidate = AutoValidate.Disable;

            e.Cancel = false;

            if (MainGui)
            {
                if (null != _Mailslot)
                {
                    Mailbox.Send(_Mailslot.Name, @"\\.\mailslot\Softpanel", "$FINISHEXIT");
                    Mailbox.Send(_Mailslot.Name, @"\\.\mailslot\Softpanel", "$EXIT");
                }
            }

            Shutdown();
        }


        //
        // Use this method for Automated Properties Browser support
        //

        public void OnGetSetItemProperty(String msg, bool bSet)
        {
            // Example: $SETITEMPROPERTY;h1=5;h2=on calls GetSet(h1, 5, bSet) and then GetSet(h2,
            // on, bSet). Index 0, the command, is skipped, and parts without exactly one '='
            // (including values that contain '=') are ignored.
            String[] wrds = msg.Split(';');
            for (int n = 1; n < wrds.Length; n++)
            {
                String[] pwrds = wrds[n].Split('=');
                if( 2 == pwrds.Length )
                {
                    String Handle = pwrds[0];
                    String PropertyValue = pwrds[1];

                    AutomatedProperties.GetSet(Handle, PropertyValue, bSet);
                }
            }
        }

        public void OnSetItemProperty(Object sender, EventArgs e)
        {
            OnGetSetItemProperty(sender as String, true);
        }

        public void OnGetItemProperty(Object sender, EventArgs e)
        {
            OnGetSetItemProperty(sender as String, false);
        }

        //
        // Implementation for persistent width/height of 
        //

        public void UpdateSize(int width, int height)
        {
            // A non-positive width is grown to the farthest panel right edge, and a non-positive
            // height to the farthest bottom edge. Example: width 0, with panels at X 10 width 200
            // and X 220 width 100, gives 320.
            bool bSizeHeight = (width <= 0);
            bool bSizeWidth = (height <= 0);
            if (bSizeHeight | bSizeWidth)
            {
                foreach (ChildForm panel in Panels)
                {
                    int x = panel.Location.X + panel.Width;
                    int y = panel.Location.Y + panel.Height;

                    if (bSizeHeight && x > width)
                        width = x;
                    if (bSizeWidth && y > height)
                        height = y;
                }
            }

            Rectangle Rectangle = this.RectangleToScreen(ClientRectangle);
            // The form height is the requested client height plus the distance from the form's top
            // edge to its client area.
            int nOffsetTop = Rectangle.Top - this.Top;

            Width = width;
            Height = height + nOffsetTop;
        }

        //
        // Redirect template savas
        //

        protected override void OnSaveAsTemplate(string sPanelTemplatePath)
        {
            // mimic our loader to handle template files
            base.OnSaveAsTemplate(sPanelTemplatePath);

            // Update loader infrastructure for panel loader
            if (IsHostingPanelTemplate && ! Equals(sPanelTemplatePath, PanelTemplatePath))
            {
                // Only a hosted template saved under a different path (compared as exact strings)
                // moves the mailslot to the new template's base name. If the slot already has that
                // name, ignoring case, nothing changes.
                PanelTemplatePath = sPanelTemplatePath;
                string sPanelTemplateName = Path.GetFileNameWithoutExtension(PanelTemplatePath);
                string sMailslotName = string.Format(@"\\.\mailslot\{0}", sPanelTemplateName);

                if (_Mailslot.Name.Equals(sMailslotName, StringComparison.OrdinalIgnoreCase))
                    return;

                bool bOpened;
                // The lock is held through the whole switch, including up to about ten seconds of
                // retries, so ProcessMail waits meanwhile.
                lock (_MailslotLock)
                {
                    _Mailslot.Close();
                    _Mailslot = new MailslotHelper(sMailslotName);
                    bOpened = _Mailslot.Open();
                    if (!bOpened)
                    {
                        // DIE is sent to the current holder of the name, which ProcessMail handles
                        // by closing; Open is then retried once a second, up to 10 times.
                        Mailbox.Send(sMailslotName, sMailslotName, "DIE");
                        int nAttempts = 10;
                        while (!bOpened && nAttempts > 0)
                        {
                            --nAttempts;

                            // this is a cross-process mechanism taken from ap_frame...(ChangeTemplateGeometryFile)
                            System.Threading.Thread.Sleep(1000);
                            bOpened = _Mailslot.Open();
                        }
                    }
                    // RUNNING@ is announced to the loader whether or not the open succeeded.
                    _Mailslot.Send(@"\\.\mailslot\loader", "RUNNING@" + _Mailslot.Name);
                }
                if (!bOpened)
                {
                    // Without a slot, the timer and mail thread are stopped and the application
                    // exits.
                    Shutdown();
                    Application.Exit();
                }
            }
        }

    }
}

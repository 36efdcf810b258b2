/*
 * Shows a live preview from a DirectShow video capture device inside the panel. On Load,
 * CaptureVideo builds a filter graph through GetInterfaces and FindCaptureDevice, renders the
 * device's preview pin, parents the renderer's window to the panel and runs the graph.
 * CloseInterfaces stops and releases everything; it runs when a build fails, when the panel is
 * disposed, and before a rebuild when DevicePath changes after Load. Graph events come back as
 * WM_GRAPHNOTIFY messages to WndProc, which drains them in HandleGraphEvent, and resizes refit the
 * video with its aspect ratio kept. Errors and a missing device are shown as text in a centered
 * label, and the property grid's device list comes from CameraStringConverter, which numbers
 * identical device names.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using Console.Shared;
using DirectShowLib;
using System.Runtime.InteropServices;
using DevExpress.XtraBars;

namespace Console.Panels
{
    [DisplayNameLocalized(typeof(PanelsResources), "CAMERA"), ConsolePanel]
    public partial class CameraPanel : ConsolePanelBase, IConsolePanel, IAutomationSupport, IXmlNodeSerialize
    {
        /// <summary>
        /// Changing the path after the panel has loaded tears down the current graph and builds a
        /// new one for the new device; before Load only the value is stored, and CameraPanel_Load
        /// uses it.
        /// </summary>
        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "DEVICE")]
        [DescriptionLocalized(typeof(PanelsResources), "DEVICE_DESCRIPTION")]
        [TypeConverter(typeof(CameraStringConverter))]
        public string DevicePath { get { return _DevicePath; }
            set
            {
                _DevicePath = value;
                IsDirty = true;
                if (Loaded)
                {
                    CloseInterfaces();
                    CaptureVideo();
                }
            }
        }


        /// <summary>
        /// Empty means no camera chosen; CaptureVideo then shows MSG_NO_CAMERA and builds nothing.
        /// </summary>
        private string _DevicePath = "";
        private string _ID = "";
        private int _CircuitIndex = -1;

        /// <summary>
        /// currentState starts at Init, becomes Running after a successful start and Stopped in
        /// CloseInterfaces or ChangePreviewState(false).
        /// </summary>
        private enum PlayState
        {
            Stopped,
            Paused,
            Running,
            Init
        }

        public CameraPanel() : base(false)
        {
            InitializeComponent();

            this.Resize += new EventHandler(CameraPanel_Resize);
            this.Load += new EventHandler(CameraPanel_Load);
            

        }

        /// <summary>
        /// The graph is first built here rather than in the constructor; Loaded also gates the
        /// rebuild in the DevicePath setter.
        /// </summary>
        void CameraPanel_Load(object sender, EventArgs e)
        {
            Loaded = true;
            CaptureVideo();
        }

        void CameraPanel_Resize(object sender, EventArgs e)
        {
            // Refits the video to the new client size; does nothing while no graph exists.
            ResizeVideoWindow();
        }


        #region IXmlNodeSerialize Members

        public void ReadWrite(bool Read, XmlNode node)
        {
            // Persists APID and DevicePath, both empty by default.
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "DevicePath", "");
        }

        #endregion

        #region IConsolePanel Members

        public void OnUpdateData()
        {
        }


        public void OnUpdateUI()
        {
        }


        #endregion

        #region AutomationSupport Members

        public void OnMessage(string Message)
        {
        }

        public bool IsDirty { get; set; }

        public int CircuitIndex
        {
            set { _CircuitIndex = value; }
        }

        public bool ReadOnly { get; set; }

        public IAutomationSupport AutomationParent { get; set; }

        public PopupMenu Actions
        {
            // Returns null; the panel offers no action menu.
            get { return null; }
        }

		[DisplayNameLocalized(typeof(Resources), "APID")]
		[DescriptionLocalized(typeof(Resources), "APID_DESC")]
		[ConsoleBrowsable(true, false)]
		public string APID
		{
			get { return _ID; }
			set { 
				// The panel is taken out of AutomatedProperties before _ID changes and added back
				// afterwards, so the entry is re-added with the new ID in place.
				AutomatedProperties.Remove(this);
				_ID = value; 
				AutomatedProperties.Add(this);
				IsDirty = true;
			}
		} 

		#endregion

        #region DirectShowLib

        /// <summary>
        /// Application-private message number, WM_APP + 1, that GetInterfaces asks the graph to
        /// post to this panel when events are queued.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 0x8001;

        #region Member variables
        private IVideoWindow videoWindow;
        private IMediaControl mediaControl;
        private IMediaEventEx mediaEventEx;
        private IGraphBuilder graphBuilder;
        private ICaptureGraphBuilder2 captureGraphBuilder;
        private PlayState currentState = PlayState.Init;
        /// <summary>
        /// False until the Load event; the DevicePath setter rebuilds the graph only once this is
        /// true.
        /// </summary>
        bool Loaded = false;

        /// <summary>
        /// Registers the running graph in the Running Object Table; disposed and cleared in
        /// CloseInterfaces.
        /// </summary>
        private DsROTEntry rot;
        #endregion
        #endregion

        // Private class to add unique display names to combo entries
        private class CameraStringConverter : BaseStringConverter
        {
            public CameraStringConverter() : base(true)
            {
            }

            /// <summary>
            /// Re-enumerates devices on every request, so the list reflects cameras plugged in or
            /// removed since it was last shown.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                RefreshDeviceList();
                return base.GetStandardValues(context);
            }

            /// <summary>
            /// Builds one display name per DevicePath: a name shared by several devices is numbered
            /// in enumeration order, so three devices named Cam become Cam 1, Cam 2 and Cam 3,
            /// while a unique name is kept as is.
            /// </summary>
            private void RefreshDeviceList()
            {
                Values.Clear();
                Names.Clear();

                DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
                Dictionary<string, string> uniqueNames = new Dictionary<string, string>();
                for (int x = 0; x < devices.Length; x++)
                {
                    int dupNum = 2;
                    string shortName = devices[x].Name;
                    bool haveDup = false;

                    // already in dictionary?
                    if (!uniqueNames.ContainsKey(devices[x].DevicePath))
                    {
                        // Look for duplicates in the rest of the list
                        for (int i = x + 1; i < devices.Length; i++)
                        {
                            // Only devices not yet named are numbered here; when the outer loop
                            // later reaches them, its ContainsKey check skips them.
                            if ((devices[i].Name == shortName) && (!uniqueNames.ContainsKey((devices[i].DevicePath))))
                            {
                                uniqueNames[devices[i].DevicePath] = shortName + " " + dupNum.ToString();
                                dupNum++;
                                haveDup = true;
                            }
                        }

                        // Fixup the short name of the first one
                        if (haveDup)
                        {
                            uniqueNames[devices[x].DevicePath] = shortName + " 1";
                        }
                        else
                        {
                            uniqueNames[devices[x].DevicePath] = shortName;
                        }
                    }
                }

                foreach (DsDevice device in devices)
                {
                    // Values are added in enumeration order, with DevicePath as the stored value
                    // and the unique name as its text.
                    AddValue(device.DevicePath, uniqueNames[device.DevicePath]);
                }
            }
        }

        #region UI

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the DirectShow graph and its COM interfaces together with the panel.
                CloseInterfaces();
            }
            base.Dispose(disposing);
        }

        private void ShowMessage(string Message)
        {
            // Shown for errors and for a missing device; CaptureVideo hides the label again after
            // a successful start.
            labelControl1.Text = Message;
            labelControl1.Visible = true;
        }

        #endregion

        #region Capture routines
        public void CaptureVideo()
        {
            // Builds and starts the preview graph in a fixed order: graph objects, source filter,
            // preview rendering, video window, ROT entry, then Run. Any exception, including
            // failed HRESULTs that DsError turns into exceptions, is shown through
            // MSG_CAMERA_ERROR with its message, and the finally block releases a half-built graph
            // because currentState reaches Running only once Run has succeeded.
            int hr;
            IBaseFilter sourceFilter = null;
            // A blank or whitespace-only path shows the no-camera message and returns before any
            // graph exists.
            if (string.IsNullOrEmpty(DevicePath.Trim()))
            {
                ShowMessage(PanelsResources.MSG_NO_CAMERA);
                return;
            }

            try
            {
                // Get DirectShow interfaces
                GetInterfaces();

                // Attach the filter graph to the capture graph
                hr = this.captureGraphBuilder.SetFiltergraph(this.graphBuilder);
                DsError.ThrowExceptionForHR(hr);

                // Use the selected video capture device.
                sourceFilter = FindCaptureDevice();

                hr = this.graphBuilder.AddFilter(sourceFilter, "Video Capture");
                DsError.ThrowExceptionForHR(hr);

                // Connects the device's preview pin for video; with a null intermediate filter and
                // renderer the capture graph builder adds the default renderer, which the
                // IVideoWindow interface later controls.
                hr = captureGraphBuilder.RenderStream(PinCategory.Preview, MediaType.Video, sourceFilter, null, null);
                DsError.ThrowExceptionForHR(hr);

                Marshal.ReleaseComObject(sourceFilter);

                // Now that the filter has been added to the graph and we have
                // rendered its stream, we can relase this reference to the filter.
                SetupVideoWindow();

                rot = new DsROTEntry(this.graphBuilder);

                // Start previewing video data
                hr = this.mediaControl.Run();
                DsError.ThrowExceptionForHR(hr);

                // Remember current state
                this.currentState = PlayState.Running;
                // Hides any earlier error or no-camera message.
                labelControl1.Visible = false;
            }

            catch (Exception ee)
            {
                ShowMessage(string.Format(PanelsResources.MSG_CAMERA_ERROR, ee.Message));

            }
            finally
            {
                if (this.currentState != PlayState.Running)
                {
                    // If we couldn't build the graph, close down gracefully
                    this.CloseInterfaces();
                }
            }
        }

        /// <summary>
        /// Enumerates video input devices again and binds the one whose DevicePath matches exactly;
        /// an empty path picks the first device, and no match returns null.
        /// </summary>
        public IBaseFilter FindCaptureDevice()
        {
            DsDevice[] devices;
            object source;

            // Get all the devices of category VideoInputDevice
            devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            string sDevice = DevicePath;
            if (string.IsNullOrEmpty(sDevice))
            {
                sDevice = devices[0].DevicePath;
            }

            foreach (DsDevice device in devices)
            {
                // If the devicename matches the capture devic specified
                // bind this moniker to a filter object
                if (device.DevicePath == sDevice)
                {
                    Guid iid = typeof(IBaseFilter).GUID;
                    // Binds the device moniker to its filter object through the IBaseFilter
                    // interface id.
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    return (IBaseFilter)source;
                }
            }

            return null;
        }

        /// <summary> get interfaces from active graph object created. </summary>
        public void GetInterfaces()
        {
            // Creates a new filter graph and capture graph builder; the control, window and event
            // interfaces are casts of the same graph object, not separate objects.
            this.graphBuilder = (IGraphBuilder)new FilterGraph();
            this.captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
            this.mediaControl = (IMediaControl)this.graphBuilder;
            this.videoWindow = (IVideoWindow)this.graphBuilder;
            this.mediaEventEx = (IMediaEventEx)this.graphBuilder;

            // Sets the notification fo media events to this panel, and specifies no additional data is
            // sent with the message.
            DsError.ThrowExceptionForHR(mediaEventEx.SetNotifyWindow(this.Handle, WM_GRAPHNOTIFY, IntPtr.Zero));

        }

        /// <summary> Stop the graph, release interfaces. </summary>
        public void CloseInterfaces()
        {
            // Stop preview
            if (this.mediaControl != null)
                this.mediaControl.StopWhenReady();

            // Set to Stopped even when nothing was built; each interface below is null-checked, so
            // the method can run repeatedly or before any graph exists.
            this.currentState = PlayState.Stopped;

            // Clear media event callback
            if (this.mediaEventEx != null)
                this.mediaEventEx.SetNotifyWindow(IntPtr.Zero, WM_GRAPHNOTIFY, IntPtr.Zero);

            // Clear our window to the owner
            if (this.videoWindow != null)
            {
                // The video window is hidden and detached from the panel before the graph is
                // released, so it is not left parented to the panel's handle.
                videoWindow.put_Visible(OABool.False);
                videoWindow.put_Owner(IntPtr.Zero);
            }

            //// Remove filter graph from the running object table
            if (rot != null)
            {
                rot.Dispose();
                rot = null;
            }

            // Each field is set to null after release, which makes ResizeVideoWindow,
            // HandleGraphEvent, WndProc and ChangePreviewState skip their graph work until a new
            // graph is built.
            if (this.mediaControl != null)
            {
                Marshal.ReleaseComObject(this.mediaControl); this.mediaControl = null;
            }
            if (this.mediaEventEx != null)
            {
                Marshal.ReleaseComObject(this.mediaEventEx); this.mediaEventEx = null;
            }
            if (this.videoWindow != null)
            {
                Marshal.ReleaseComObject(this.videoWindow); this.videoWindow = null;
            }
            if (this.graphBuilder != null)
            {
                Marshal.ReleaseComObject(this.graphBuilder); this.graphBuilder = null;
            }
            if (this.captureGraphBuilder != null)
            {
                Marshal.ReleaseComObject(this.captureGraphBuilder); this.captureGraphBuilder = null;
            }

        }


        /// <summary> Setup our video window to receive video. </summary>
        public void SetupVideoWindow()
        {
            // Makes the renderer window a clipped child of the panel, sizes it, and only then
            // shows it, so it appears already fitted; it runs after RenderStream, since the video
            // window interface needs a renderer in the graph.
            int hr;
            hr = videoWindow.put_Owner(this.Handle);
            DsError.ThrowExceptionForHR(hr);


            hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
            DsError.ThrowExceptionForHR(hr);

            ResizeVideoWindow();
            hr = videoWindow.put_Visible(OABool.True);
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary> Resize the video window rendering. </summary>
        public void ResizeVideoWindow()
        {
            // Resize the video preview window to match owner window size
            if (videoWindow != null)
            {
                // Track the aspect ratios of our window and the video frame
                float arWindow = 1, arPanel = 1;
                // Letterboxes the video: the renderer's ideal size sets the video's aspect ratio,
                // and the video is fitted to the panel and centered. Example: an ideal 640 by 480
                // gives 1.33; an 800 by 400 panel gives 2, so width is 1.33 × 400 = 533, height
                // 400, and left is (800 − 533) / 2 = 133.
                int newLeft = 0, newTop = 0, newWidth = 0, newHeight = 0;
                int maxWidth, maxHeight;

                // The ideal width goes into newWidth and the ideal height into maxHeight; both
                // serve only the ratio, and every branch below overwrites newWidth.
                videoWindow.GetMaxIdealImageSize(out newWidth, out maxHeight);

                // A zero height keeps the ratio at 1 instead of dividing by zero; the panel's
                // ratio below is guarded the same way.
                if (maxHeight != 0) arWindow = (float)newWidth / (float)maxHeight;

                if (this.ClientSize.Height != 0) arPanel = (float)(float)this.ClientSize.Width / (float)this.ClientSize.Height;

                if (arPanel > arWindow)
                {
                    newWidth = (int)(arWindow * this.ClientSize.Height);
                    newHeight = this.ClientSize.Height;
                    newLeft = (this.ClientSize.Width - newWidth) / 2;
                    newTop = 0;
                }
                else if (arPanel < arWindow)
                {
                    // Panel relatively taller than the video: full width, height from the ratio,
                    // centered vertically.
                    newHeight = (int)(this.ClientSize.Width / arWindow);
                    newWidth = this.ClientSize.Width;
                    newTop = (this.ClientSize.Height - newHeight) / 2;
                    newLeft = 0;
                }
                else
                {
                    // Equal ratios fill the whole client area.
                    newWidth = this.ClientSize.Width;
                    newHeight = this.ClientSize.Height;
                    newTop = 0;
                    newLeft = 0;
                }
                videoWindow.SetWindowPosition(newLeft, newTop, newWidth, newHeight);
            }
        }

        /// <summary> Graph event handler. </summary>
        public void HandleGraphEvent()
        {
            // Messages can still arrive after CloseInterfaces has cleared the interface.
            if (mediaEventEx == null)
                return;

            // GetEvent with a zero timeout returns 0 while an event is waiting, so the loop drains
            // the queue and stops once it is empty; only SizeChanged is acted on, but every
            // event's parameters are freed.
            while (mediaEventEx.GetEvent(out EventCode evCode, out IntPtr evParam1, out IntPtr evParam2, 0) == 0)
            {
                switch (evCode)
                {
                    case EventCode.SizeChanged:
                        ResizeVideoWindow();
                        break;
                }
                // Free event parameters to prevent memory leaks
                int hr = mediaEventEx.FreeEventParams(evCode, evParam1, evParam2);
                DsError.ThrowExceptionForHR(hr);
            }
        }

        /// <summary> Handle application notifications. </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            //// Listen for graph notifications
            if (m.Msg == WM_GRAPHNOTIFY)
            {
                // Posted by the graph through the SetNotifyWindow call in GetInterfaces.
                HandleGraphEvent();
            }

            //// Pass this message to the video window for notification of system changes
            if (videoWindow != null)
                videoWindow.NotifyOwnerMessage(m.HWnd, m.Msg, m.WParam, m.LParam);

            // Every message, graph notifications included, still reaches the base handler.
            base.WndProc(ref m);
        }

        /// <summary> Start/Stop video preview. </summary>
        public void ChangePreviewState(bool showVideo)
        {
            int hr;

            // Does nothing without a graph. Showing starts the graph only when it is not already
            // Running; hiding always calls StopWhenReady and marks the state Stopped.
            if (mediaControl == null)
                return;

            // If the media control interface isn't ready, don't call it
            if (showVideo)
            {
                if (this.currentState != PlayState.Running)
                {
                    // Start previewing video data
                    hr = this.mediaControl.Run();
                    this.currentState = PlayState.Running;
                }
            }
            else
            {
                // Stop previewing video data
                hr = this.mediaControl.StopWhenReady();
                this.currentState = PlayState.Stopped;
            }

        }



        #endregion


    }
}

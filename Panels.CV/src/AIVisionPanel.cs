/*
 * Hosts a console panel that shows a live video preview and per-region readings from a chosen
 * AIVision driver. When the handle is created, or the Driver changes after Load, a timer sends
 * QUERY_CONFIG to the driver every 5 seconds until OnMessage receives a reply. That reply carries
 * a UDP port and a region list; OnMessage stops the polling and starts a 16 ms timer. Each tick of
 * that timer requests a frame over loopback UDP, reassembles its packets, and posts the decoded
 * image to the UI thread. OnUpdateData refreshes region values and OnUpdateUI builds or fills the
 * channel table, both under _lockChannels, while _lock keeps frame fetching and StopStream from
 * overlapping.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Panels.CV
{
    [ConsolePanel]
    [SingleInstance(true)]
    [DisplayNameLocalized(typeof(Resources), "AI_VISION")]
    public class AIVisionPanel : ConsolePanelBase, IConsolePanel, IAutomationSupport, IXmlNodeSerialize, IUpdateHandles
    {
        /// <summary>
        /// UDP port of the driver's image server, taken from field 1 of the config reply; it stays
        /// -1 until a reply is parsed, and OnMessage only streams when it is above zero.
        /// </summary>
        private int _port = -1;
        /// <summary>
        /// Held for a whole frame fetch in UpdateImage and for teardown in StopStream, so the timer
        /// and UDP client are not closed while a fetch is using them.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Guards _regions and the channel table, which are touched by the message handler, the
        /// data update and the UI update.
        /// </summary>
        private readonly object _lockChannels = new object();
        private List<VisionRegion> _regions = new List<VisionRegion>();
        private string _driverName = "";
        /// <summary>
        /// These flags are written and read from timer, message and UI threads, hence volatile.
        /// </summary>
        private volatile bool _showChannels = true;
        private volatile bool _connected = false;
        private volatile bool _isRunning = false;
        /// <summary>
        /// Set when OnMessage replaces the region list, so that the next OnUpdateUI rebuilds the
        /// table rows before filling in values.
        /// </summary>
        private volatile bool _regionsChanged = false;
        private int _circuitIndex = -1;
        private System.Threading.Timer _timer;
        private System.Threading.Timer _queryTimer;
        private UdpClient _udpClient;
        private bool _loaded = false;
        private bool _loading = false;
        private string _ID = "";
        private bool _dirty = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel mainVideoPanel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraEditors.LabelControl deviceLabelControl;
        private DevExpress.XtraEditors.LabelControl deviceNameLabelControl;
        private System.Windows.Forms.PictureBox videoPictureBox;
        private System.Windows.Forms.TableLayoutPanel channelsTableLayoutPanel;

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(Resources), "DRIVER")]
        [DescriptionLocalized(typeof(Resources), "DRIVER_DESCRIPTION")]
        [Editor(typeof(AIDeviceListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Driver
        {
            get { return _driverName; }
            set
            {
                // Before Load, or in design mode, the setter only stores the name; the
                // HandleCreated handler starts the config request later. After Load, any change
                // tears down the current stream and regions first.
                _driverName = value;
                IsDirty = true;
                deviceNameLabelControl.Text = value;
                if (_loaded && !AppInfo.DesignMode)
                {
                    // An empty name leaves the panel reset and showing the no-device message
                    // instead of polling.
                    if (_driverName == null || _driverName == "")
                    {
                        Reset();
                        ShowMessage(Resources.ERROR_NO_DEVICE);
                        return;
                    }
                    Reset();
                    BeginConfigRequest();
                }
            }
        }

        [ConsoleBrowsable(true, false)]
        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(Resources), "SHOWCHANNELS")]
        [DescriptionLocalized(typeof(Resources), "SHOWCHANNELS_DESCRIPTION")]
        public bool ShowChannels
        {
            get { return _showChannels; }
            set
            {
                // When false, OnUpdateData and OnUpdateUI return at once, so the regions stop
                // being refreshed as well as hidden.
                _showChannels = value;
                IsDirty = true;
                channelsTableLayoutPanel.Visible = value;
            }
        }

        public int CircuitIndex
        {
            // Write-only; each new value makes every current region refresh its handles.
            set
            {
                _circuitIndex = value;
                UpdateHandles();
            }
        }

        public AIVisionPanel()
        {
            // Load only sets _loaded, which gates the Driver setter; the handle events start and
            // stop the driver work.
            Load += AIVisionPanel_Load;

            InitializeComponent();

            HandleCreated += AIVisionPanel_HandleCreated;
            HandleDestroyed += AIVisionPanel_HandleDestroyed;
        }

        public void OnMessage(string Message)
        {
            // Replies are matched by the driver name appearing anywhere in the message, so
            // messages for other drivers are ignored.
            if (string.IsNullOrEmpty(_driverName))
            {
                return;
            }
            if (Message != null && !Message.Contains(_driverName))
            {
                return;
            }
            // If another thread holds the region lock, this message is dropped rather than waited
            // on; the config timer keeps querying until a later reply is handled.
            if (!Monitor.TryEnter(_lockChannels))
            {
                return;
            }
            // GetAIVisionImage refuses to fetch until this flag is set by a config reply.
            _connected = true;
            try
            {
                // Comma-separated reply: field 1 is the port, fields 2 and 3 are skipped, and each
                // field from index 4 is one region of pipe-separated key:value items.
                string[] properties = Message.Split(',');

                bool parsePort = int.TryParse(properties[1], out _port);

                _regions.Clear();
                _regionsChanged = true;
                // Items with 4 or 5 pipe-separated parts are used; any other count skips that
                // region silently.
                for (int i = 4; i < properties.Length; i++)
                {
                    string[] regionProps = properties[i].Split('|');
                    if (regionProps.Length == 5 || regionProps.Length == 4)
                    {
                        VisionRegion region;
                        // Each value is the text after the first colon; an item with no colon
                        // gives IndexOf of -1, so the whole item is kept.
                        string regionName = regionProps[0].Substring(regionProps[0].IndexOf(':') + 1);
                        // A type value of "Guage" (any case) reads five items: name, type, an
                        // angle type and two more values; any other type reads four. For
                        // "name:A|type:Guage|angle:x|p:1|q:2" the region gets "A", "x", "2", "1".
                        if (regionProps[1].Substring(regionProps[1].IndexOf(':') + 1).Equals("Guage" , StringComparison.OrdinalIgnoreCase))
                        {
                            string angleType = regionProps[2].Substring(regionProps[2].IndexOf(':') + 1);
                            string x4 = regionProps[3].Substring(regionProps[3].IndexOf(':') + 1);
                            string x5 = regionProps[4].Substring(regionProps[4].IndexOf(':') + 1);
                            region = new VisionRegion(regionName, angleType, x5, x4);
                        }
                        else
                        {
                            string x3 = regionProps[2].Substring(regionProps[2].IndexOf(':') + 1);
                            string x4 = regionProps[3].Substring(regionProps[3].IndexOf(':') + 1);
                            region = new VisionRegion(regionName, x3, x4);
                        }
                        _regions.Add(region);
                    }
                }
                // A reply ends the polling whether or not the port is valid; after a bad port a
                // new config request needs a Driver change or a new handle.
                StopConfigRequest();
                if (parsePort && _port > 0)
                {
                    // A running stream is stopped first so that StartStream, which returns early
                    // while running, creates a new timer.
                    if (_isRunning)
                    {
                        StopStream();
                    }
                    StartStream();
                }
                else
                {
                    ShowMessage(Resources.ERROR_CANT_CONNECT);
                }
            }
            finally
            {
                Monitor.Exit(_lockChannels);
            }
        }

        public void OnUpdateData()
        {
            if (!_showChannels)
            {
                return;
            }
            // TryEnter skips this cycle instead of blocking the caller while a config reply is
            // rebuilding the regions.
            if (!Monitor.TryEnter(_lockChannels))
            {
                return;
            }
            try
            {
                for (int i = 0; i < _regions.Count; i++)
                {
                    _regions[i].UpdateValues();
                }
            }
            finally
            {
                Monitor.Exit(_lockChannels);
            }
        }

        public void OnUpdateUI()
        {
            if (!_showChannels)
            {
                return;
            }
            if (!Monitor.TryEnter(_lockChannels))
            {
                return;
            }
            try
            {
                // Rows are rebuilt only after a new region list: each row has a name label, then
                // three gauge labels or a state label and a color label that spans two columns.
                if (_regionsChanged)
                {
                    channelsTableLayoutPanel.RowStyles.Clear();
                    channelsTableLayoutPanel.Controls.Clear();
                    channelsTableLayoutPanel.RowCount = _regions.Count;
                    for (int i = 0; i < _regions.Count; i++)
                    {
                        VisionRegion region = _regions[i];

                        channelsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));

                        Label nameLabel = new Label();
                        nameLabel.Text = _regions[i].Name;
                        channelsTableLayoutPanel.Controls.Add(nameLabel, 0, i);

                        if (region.RegionType == VisionRegion.VisionRegionType.Gauge)
                        {
                            Label angleLabel = new Label();
                            angleLabel.Text = string.Format(Resources.OUTPUT_ANGLE, "N/A");
                            Label setpointLabel = new Label();
                            setpointLabel.Text = string.Format(Resources.OUTPUT_SETPOINT, "N/A");
                            Label errorLabel = new Label();
                            errorLabel.Text = string.Format(Resources.OUTPUT_ERROR, "N/A");
                            channelsTableLayoutPanel.Controls.Add(angleLabel, 1, i);
                            channelsTableLayoutPanel.Controls.Add(setpointLabel, 2, i);
                            channelsTableLayoutPanel.Controls.Add(errorLabel, 3, i);
                        }
                        else
                        {
                            Label stateLabel = new Label();
                            stateLabel.Text = string.Format(Resources.OUTPUT_STATE, "N/A");
                            Label colorLabel = new Label();
                            colorLabel.Text = string.Format(Resources.OUTPUT_COLOR, "N/A");
                            channelsTableLayoutPanel.Controls.Add(stateLabel, 1, i);
                            channelsTableLayoutPanel.Controls.Add(colorLabel, 2, i);
                            channelsTableLayoutPanel.SetColumnSpan(colorLabel, 2);
                        }
                    }
                    _regionsChanged = false;
                }
                // offset is the index in Controls of the current row's name label, which relies on
                // the controls having been added in the same row order above. With a gauge then a
                // state region, the gauge uses controls 0 to 3 and the state region uses 4 to 6,
                // so its color label is 2 + 4 = 6.
                int offset = 0;
                // Layout is suspended so the many text changes cause one layout pass.
                channelsTableLayoutPanel.SuspendLayout();
                for (int i = 0; i < _regions.Count; i++)
                {
                    VisionRegion region = _regions[i];
                    if (region.RegionType == VisionRegion.VisionRegionType.Gauge)
                    {
                        channelsTableLayoutPanel.Controls[1 + offset].Text = string.Format(Resources.OUTPUT_ANGLE, region.AngleValue);
                        channelsTableLayoutPanel.Controls[2 + offset].Text = string.Format(Resources.OUTPUT_SETPOINT, region.SetpointValue);
                        channelsTableLayoutPanel.Controls[3 + offset].Text = string.Format(Resources.OUTPUT_ERROR, region.ErrorValue);
                        offset += 4;
                    }
                    else
                    {
                        channelsTableLayoutPanel.Controls[1 + offset].Text = string.Format(Resources.OUTPUT_STATE, region.StateValue);
                        channelsTableLayoutPanel.Controls[2 + offset].Text = string.Format(Resources.OUTPUT_COLOR, region.ColorValue);
                        offset += 3;
                    }
                }
                channelsTableLayoutPanel.ResumeLayout();
            }
            finally
            {
                Monitor.Exit(_lockChannels);
            }
        }

        private void AIVisionPanel_Load(object sender, EventArgs e)
        {
            _loaded = true;
        }

        private void AIVisionPanel_HandleDestroyed(object sender, EventArgs e)
        {
            // In the designer no automation registration or driver polling takes place.
            if (AppInfo.DesignMode)
            {
                return;
            }
            // Stopping here ends the frame timer and closes the UDP client when the window goes
            // away.
            StopStream();
            AutomatedProperties.Remove(this);
        }

        private void AIVisionPanel_HandleCreated(object sender, EventArgs e)
        {
            if (AppInfo.DesignMode)
            {
                return;
            }
            AutomatedProperties.Add(this);
            BeginConfigRequest();
        }

        private void QueryTimerHandler(object o)
        {
            // Polling is paused while a stream runs; the reply that started streaming has already
            // stopped this timer.
            if (_isRunning)
            {
                return;
            }
            QueryDriverInfo();
        }

        private void TimerHandler(object o)
        {
            // Frame ticks queued after StopStream clears the flag do nothing.
            if (!_isRunning)
            {
                return;
            }
            UpdateImage();
        }

        /// <summary>
        /// Reads or writes APID, Driver and ShowChannels against the given node.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            _loading = true;
            Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement(Read, node, this, "Driver", "");
            Xml.ReadWritePropertyElement(Read, node, this, "ShowChannels", true);
            _loading = false;
        }

        public bool IsDirty
        {
            get { return _dirty; }
            set
            {
                _dirty = value;
            }
        }

        public bool ReadOnly
        { get; set; }

        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
        [DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
        public string APID
        {
            get
            { return _ID; }
            set
            {
                // The panel is removed from AutomatedProperties before the ID changes and added
                // back after, so the registration follows the new value.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        public void UpdateHandles()
        {
            UpdateReadWriteHandles();
        }

        private void UpdateReadWriteHandles()
        {
            // Only the regions currently in the list get their handles refreshed; regions created
            // by a later reply are not refreshed here.
            foreach (VisionRegion x in _regions)
            {
                x.UpdateHandles();
            }
        }

        public IAutomationSupport AutomationParent
        { get; set; }
        DevExpress.XtraBars.PopupMenu IConsolePanel.Actions
        {
            get { return null; }
        }

        public class AIDeviceListEditor : DropDownEditor
        {
            public override IEnumerable<string> GetList()
            {
                List<string> deviceList = new List<string>();

                System.Text.StringBuilder buf = new System.Text.StringBuilder(1024);

                // Native device entries are read one by one into a 1024-character buffer, and only
                // names starting with "AIVision" are listed; the buffer is cleared so the next
                // entry is not appended to this one.
                for (int i = 0; i < ConsoleNativeUtil.GetNumDevices(); i++)
                {
                    int version = -1;
                    ConsoleNativeUtil.GetDeviceInfo(i, ref version, buf, buf.Capacity);
                    string device = buf.ToString();

                    if (device.StartsWith("AIVision"))
                    {
                        deviceList.Add(device);
                    }

                    buf.Clear();
                }
                return deviceList;
            }
        }

        private void UpdateImage()
        {
            // A tick that arrives while the previous fetch is still running is skipped, so at most
            // one frame is fetched at a time.
            if (!Monitor.TryEnter(_lock))
            {
                return;
            }
            try
            {
                var ret = GetAIVisionImage();
                if (ret.ret != ReturnCode.SUCCESS)
                {
                    string message = "";
                    switch (ret.ret)
                    {
                        case ReturnCode.ERROR_DRIVER_HASNT_CONNECTED:
                            message = Resources.ERROR_DRIVER_HASNT_CONNECTED;
                            break;
                        case ReturnCode.ERROR_CANT_CONNECT:
                            message = Resources.ERROR_CANT_CONNECT;
                            break;
                        // A dropped frame returns silently, leaving the last image on screen and
                        // no message.
                        case ReturnCode.ERROR_DROPPED_FRAME:
                            return;
                        default:
                            message = Resources.ERROR_GENERIC;
                            break;
                    }
                    // After an error message, img is null, so the method returns on the next
                    // check.
                    ShowMessage(message);
                }

                var img = ret.img;
                if (img == null) return;

                // The image is produced on a timer thread and must be set on the UI thread.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    DisplayImage(videoPictureBox, img);
                }));
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        private void ShowMessage(string message)
        {
            // Messages come from timer and message threads, so the call is reposted to the UI
            // thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => ShowMessage(message)));
                return;
            }
            labelControl1.Text = message;
            labelControl1.Visible = true;
        }

        private void DisplayImage(PictureBox pictureBox, System.Drawing.Image image)
        {
            if (pictureBox == null || image == null)
            { return; }
            // A frame posted just before StopStream is discarded so that the stop message stays
            // visible.
            if (!_isRunning)
            { return; }
            // The message label is docked over the picture box in the same panel, so hiding it
            // reveals the image.
            labelControl1.Visible = false;
            pictureBox.Image = image;
        }

        private enum ReturnCode
        {
            SUCCESS = 0,
            ERROR_NO_DEVICE = 1,
            ERROR_DRIVER_HASNT_CONNECTED = 2,
            ERROR_CANT_CONNECT = 3,
            ERROR_DROPPED_FRAME = 4,
            ERROR_UNKNOWN = 5,
        }

        private struct ImageRetunResult
        {
            public ReturnCode ret;
            public System.Drawing.Image img;
        }

        private void BeginConfigRequest()
        {
            if (_driverName == null || _driverName == "")
            {
                ShowMessage(Resources.ERROR_NO_DEVICE);
                return;
            }
            // The name must match a device currently reported by the native device list; otherwise
            // no polling starts.
            if (!new AIDeviceListEditor().GetList().Contains(_driverName))
            {
                ShowMessage(Resources.ERROR_DRIVER_NOT_FOUND);
                return;
            }

            if (_queryTimer != null)
            {
                StopConfigRequest();
            }

            _connected = false;
            ShowMessage(Resources.ERROR_DRIVER_HASNT_CONNECTED);
            // The first query is sent at once, then every 5000 ms until StopConfigRequest runs.
            _queryTimer = new System.Threading.Timer(new TimerCallback(this.QueryTimerHandler), null, 0, 5000);
        }

        private ImageRetunResult GetAIVisionImage()
        {

            if (!_connected)
            {
                return new ImageRetunResult() { ret = ReturnCode.ERROR_DRIVER_HASNT_CONNECTED, img = null };
            }
            if (_udpClient == null)
            {
                // A 50 ms receive timeout lets the loop below check the overall deadline and the
                // running flag between datagrams.
                _udpClient = new UdpClient();
                _udpClient.Client.ReceiveTimeout = 50;
            }
            // The 200 ms frame deadline is measured from before the request is sent.
            var time = DateTime.Now;
            var timeout = TimeSpan.FromMilliseconds(200);
            var packets = new Dictionary<int, byte[]>();
            int total_packets = -1;

            try
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes("SEND_IMAGE");
                // The request goes to the loopback address on the port from the config reply.
                _udpClient.Connect("127.0.0.1", _port);
                _udpClient.Send(data, data.Length);
            }
            catch (SocketException)
            {
                return new ImageRetunResult() { ret = ReturnCode.ERROR_CANT_CONNECT, img = null };
            }
            catch (Exception)
            {
                return new ImageRetunResult() { ret = ReturnCode.ERROR_UNKNOWN, img = null };
            }

            // The loop also ends when StopStream clears _isRunning; a partial frame is then
            // reported as dropped.
            while (_isRunning)
            {
                try
                {
                    IPEndPoint remoteEP = null;
                    var data = _udpClient.Receive(ref remoteEP);

                    // Each datagram starts with an 8-byte header: the packet index and the total
                    // packet count, both 32-bit big-endian integers; the rest is image data.
                    int packetIndex = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 0));
                    int totalPackets = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 4));

                    // The total is taken from the first packet received; later headers are not
                    // checked against it.
                    if (total_packets == -1) total_packets = totalPackets;

                    byte[] packetData = new byte[data.Length - 8];
                    Buffer.BlockCopy(data, 8, packetData, 0, packetData.Length);
                    // Packets are keyed by index, so a repeated index replaces its earlier data
                    // and does not count twice.
                    packets[packetIndex] = packetData;

                    if (packets.Count >= total_packets) break;

                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
                {
                    // A timeout before any packet has arrived means the server did not answer,
                    // which is reported as a connection failure rather than a dropped frame.
                    if (total_packets == -1)
                    {
                        // Never got connected
                        return new ImageRetunResult() { ret = ReturnCode.ERROR_CANT_CONNECT, img = null };
                    }
                    // After packets have started, short timeouts are tolerated until 200 ms have
                    // passed since the request.
                    if (DateTime.Now - time > timeout)
                    {
                        return new ImageRetunResult() { ret = ReturnCode.ERROR_DROPPED_FRAME, img = null };
                    }
                }
                catch (SocketException)
                {
                    return new ImageRetunResult() { ret = ReturnCode.ERROR_CANT_CONNECT, img = null };
                }
                catch (Exception)
                {
                    return new ImageRetunResult() { ret = ReturnCode.ERROR_UNKNOWN, img = null };
                }
            }

            if (packets.Count < total_packets)
            {
                return new ImageRetunResult() { ret = ReturnCode.ERROR_DROPPED_FRAME, img = null };
            }
            else
            {
                var imageData = new List<byte>();
                // Packets are joined in index order 0 to total-1. If the count was reached but
                // some index in that range is missing, the frame is reported as dropped.
                for (int i = 0; i < total_packets; i++)
                {
                    byte[] part;
                    if (!packets.TryGetValue(i, out part))
                    {
                        return new ImageRetunResult() { ret = ReturnCode.ERROR_DROPPED_FRAME, img = null };
                    }
                    imageData.AddRange(part);
                }

                byte[] imageBytes = imageData.ToArray();

                try
                {
                    // The decoded image is copied into a new Bitmap because a GDI+ image read from
                    // a stream needs that stream to stay open; the copy lets both the stream and
                    // the decoded image be disposed here.
                    using (MemoryStream ms = new MemoryStream(imageBytes))
                    {
                        using (var decoded = System.Drawing.Image.FromStream(ms))
                        {
                            var image = new System.Drawing.Bitmap(decoded);
                            return new ImageRetunResult() { ret = ReturnCode.SUCCESS, img = image };
                        }
                    }
                }
                catch (Exception)
                {
                    return new ImageRetunResult() { ret = ReturnCode.ERROR_DROPPED_FRAME, img = null };
                }
            }
        }

        private void QueryDriverInfo()
        {
            // Sends QUERY_CONFIG to the mailslot named after the driver, with the Softpanel
            // mailslot given first; the reply is expected to arrive through OnMessage.
            Mailbox.Send("\\\\.\\mailslot\\Softpanel", "\\\\.\\mailslot\\" + _driverName, "QUERY_CONFIG");
        }

        private void StopConfigRequest()
        {
            if (_queryTimer != null)
            {
                // The timer is halted before it is disposed and the field cleared, so later checks
                // for null see that polling has stopped.
                _queryTimer.Change(-1, -1);
                _queryTimer.Dispose();
                _queryTimer = null;
            }
        }

        /// <summary>
        /// Returns the panel to its unconnected state: no stream, no polling and no regions, with
        /// the table emptied under the region lock.
        /// </summary>
        private void Reset()
        {
            if (_isRunning)
            {
                StopStream();
            }
            StopConfigRequest();
            // Enter is used here instead of TryEnter, so the reset waits for any update in
            // progress.
            Monitor.Enter(_lockChannels);
            try
            {
                _regions.Clear();
                channelsTableLayoutPanel.RowStyles.Clear();
                channelsTableLayoutPanel.Controls.Clear();
                channelsTableLayoutPanel.RowCount = _regions.Count;
            }
            finally
            {
                Monitor.Exit(_lockChannels);
            }
            _connected = false;
            // Cleared so OnUpdateUI does not rebuild rows from the now empty list.
            _regionsChanged = false;
        }

        private void StartStream()
        {
            if (_isRunning)
            {
                return;
            }
            _isRunning = true;
            // The first frame is requested at once, then every 16 ms.
            _timer = new System.Threading.Timer(new TimerCallback(this.TimerHandler), null, 0, 16);
        }

        private void StopStream()
        {
            // The flag is cleared before taking _lock so a running fetch loop sees it and exits,
            // releasing the lock.
            _isRunning = false;
            try
            {
                Monitor.Enter(_lock);
                if (_timer != null)
                {
                    _timer.Change(-1, -1);
                    _timer.Dispose();
                    _timer = null;
                }
                if (_udpClient != null)
                {
                    // The client is closed and cleared, so the next fetch creates a new one with a
                    // fresh timeout.
                    _udpClient.Close();
                    _udpClient = null;
                }
                ShowMessage(Resources.PREVIEW_NOT_STARTED);
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Disposes the designer component container, then the base control.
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
        /// Builds the fixed layout: the video area takes the left 55 percent, with the message
        /// label over the picture box, and the right 45 percent holds the device name header above
        /// the four-column channel table that OnUpdateUI fills.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainVideoPanel = new System.Windows.Forms.Panel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.videoPictureBox = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.deviceLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.deviceNameLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.channelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainVideoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.videoPictureBox)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainVideoPanel
            // 
            this.mainVideoPanel.Controls.Add(this.labelControl1);
            this.mainVideoPanel.Controls.Add(this.videoPictureBox);
            this.mainVideoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainVideoPanel.Location = new System.Drawing.Point(0, 0);
            this.mainVideoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainVideoPanel.Name = "mainVideoPanel";
            this.mainVideoPanel.Size = new System.Drawing.Size(423, 240);
            this.mainVideoPanel.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(423, 240);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "<Message>";
            // 
            // videoPictureBox
            // 
            this.videoPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoPictureBox.Location = new System.Drawing.Point(0, 0);
            this.videoPictureBox.Name = "videoPictureBox";
            this.videoPictureBox.Size = new System.Drawing.Size(423, 240);
            this.videoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.videoPictureBox.TabIndex = 1;
            this.videoPictureBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel2.Controls.Add(this.mainVideoPanel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(770, 240);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.deviceLabelControl, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.deviceNameLabelControl, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.channelsTableLayoutPanel, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(426, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(341, 234);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // deviceLabelControl
            // 
            this.deviceLabelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceLabelControl.Location = new System.Drawing.Point(3, 3);
            this.deviceLabelControl.Name = "deviceLabelControl";
            this.deviceLabelControl.Size = new System.Drawing.Size(32, 13);
            this.deviceLabelControl.TabIndex = 0;
            this.deviceLabelControl.Text = "Device";
            // 
            // deviceNameLabelControl
            // 
            this.deviceNameLabelControl.Location = new System.Drawing.Point(41, 3);
            this.deviceNameLabelControl.Name = "deviceNameLabelControl";
            this.deviceNameLabelControl.Size = new System.Drawing.Size(78, 13);
            this.deviceNameLabelControl.TabIndex = 13;
            this.deviceNameLabelControl.Text = "<Device Name>";
            // 
            // channelsTableLayoutPanel
            // 
            this.channelsTableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel3.SetColumnSpan(this.channelsTableLayoutPanel, 2);
            this.channelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.channelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.channelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.channelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.channelsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channelsTableLayoutPanel.Location = new System.Drawing.Point(0, 19);
            this.channelsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.channelsTableLayoutPanel.Name = "channelsTableLayoutPanel";
            this.channelsTableLayoutPanel.RowCount = 1;
            this.channelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 215F));
            this.channelsTableLayoutPanel.Size = new System.Drawing.Size(341, 215);
            this.channelsTableLayoutPanel.TabIndex = 14;
            // 
            // AIVisionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "AIVisionPanel";
            this.Size = new System.Drawing.Size(770, 240);
            this.mainVideoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.videoPictureBox)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Hosts a web browser control inside a console panel, with an optional address bar of back,
 * forward, stop, refresh and go buttons, and a status strip that starts hidden. Addresses come
 * from the Url property, from the address box or go button, and from automation messages
 * containing "url=", and each path ends in Navigate, which normalizes the text and drives the
 * browser control. The browser control is built on the first real navigation, and its events then
 * keep the back and forward buttons, the panel text and the status label in step. The panel
 * registers with AutomatedProperties when its window handle is created and leaves when it is
 * destroyed, and it persists APID, Url, ShowAddressBar and VisibleEx through ReadWrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using DevExpress.XtraBars;
using Microsoft.Win32;
using System.IO.Ports;
using Console.Shared;

namespace Console.Panels
{
    [DisplayNameLocalized(typeof(PanelsResources), "WEB_BROWSER"), ConsolePanel]
	public partial class BrowserPanel : ConsolePanelBase, IXmlNodeSerialize, IConsolePanel, IAutomationSupport
	{
        /// <summary>
        /// Set by the Url, ShowAddressBar and OnMessage paths; read and cleared through IsDirty.
        /// </summary>
        bool _Dirty = false;

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// True until the first mouse-down after the address box gains focus, so that click selects
        /// the whole address; toolStripAddr_LostFocus sets it back to true.
        /// </summary>
        private bool bHighlightAddrBar = true;
        private string _ID = "";
        private int _CircuitIndex = -1;
        /// <summary>
        /// Starts at DEFAULT_URL, so a new panel loads that page once its handle is created.
        /// </summary>
        private string m_Url = DEFAULT_URL;
        private const string DEFAULT_URL = "http://www.vendor.example";
        private bool m_bShowAddressBar = true;

		public BrowserPanel() : base(false)
		{
            InitializeComponent();

            // Both stay disabled until the browser control raises CanGoBackChanged or
            // CanGoForwardChanged; those handlers are attached only when Navigate creates the
            // control, so the back and forward click handlers can only fire once webBrowser1 is
            // set.
            backButton.Enabled = false;
            forwardButton.Enabled = false;

            goButton.Click += new System.EventHandler(goButton_Click);
            backButton.Click += new System.EventHandler(backButton_Click);
            forwardButton.Click += new System.EventHandler(forwardButton_Click);
            stopButton.Click += new System.EventHandler(stopButton_Click);
            refreshButton.Click += new System.EventHandler(refreshButton_Click);
            toolStripAddr.KeyDown += new System.Windows.Forms.KeyEventHandler(toolStripAddr_KeyDown);
            toolStripAddr.LostFocus += new EventHandler(toolStripAddr_LostFocus);

            // The address box shows the stored Url before any navigation; InternalNavigate later
            // overwrites it with the normalized address.
            toolStripAddr.Text = m_Url;
            if (m_bShowAddressBar)
                toolStripAddrBar.Show();
            else
                toolStripAddrBar.Hide();

            // The status strip starts hidden; webBrowser1_StatusTextChanged still writes into its
            // label.
            statusStrip1.Hide();

            this.HandleDestroyed += new EventHandler(BrowserPanel_HandleDestroyed);
            this.HandleCreated += new EventHandler(BrowserPanel_HandleCreated);
		}

        
        /// <summary>
        /// Registration and the first navigation wait for a window handle;
        /// BrowserPanel_HandleDestroyed undoes the registration, so it follows the handle's
        /// lifetime.
        /// </summary>
        private void BrowserPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
            InternalNavigate();

        }

        private void BrowserPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        [ConsoleBrowsable(true, false)]
        public string APID
        {
            get { return _ID; }
            set
            {
                // The panel is taken out of AutomatedProperties before _ID changes and added back
                // afterwards, so the entry is re-added with the new ID in place.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }



		[AutomationEnabled]
        [DescriptionLocalized(typeof(PanelsResources), "URL_DESCRIPTION")]
        [Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [ConsoleBrowsable(true, false)]
        public string Url
        {
            get { return m_Url; }
            set
            {
                m_Url = value;
                // Navigates at once when a handle exists; otherwise BrowserPanel_HandleCreated
                // uses the stored value later.
                InternalNavigate();
                _Dirty = true;
            }
        }

        [DescriptionLocalized(typeof(PanelsResources), "SHOW_ADDRESS_BAR_DESCRIPTION")]
        [DisplayNameLocalized(typeof(PanelsResources), "SHOW_ADDRESS_BAR")]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [ConsoleBrowsable(true, false)]
        public bool ShowAddressBar
        {
            get { return m_bShowAddressBar; }
            set
            {
                // Only toggles visibility; the browser control fills whatever space the strip
                // leaves.
                m_bShowAddressBar = value;
                if (m_bShowAddressBar)
                    toolStripAddrBar.Show();
                else
                    toolStripAddrBar.Hide();
                _Dirty = true;
            }
        }


        public bool IsDirty 
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        public int CircuitIndex
        {
            set { _CircuitIndex = value; }
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Used by the Url setter and HandleCreated: an empty Url falls back to DEFAULT_URL, and
        /// the address box then shows the normalized address Navigate returns rather than the raw
        /// Url.
        /// </summary>
        private void InternalNavigate()
        {
            if (IntPtr.Zero != Handle)
                 toolStripAddr.Text = Navigate(string.IsNullOrEmpty(Url) ? DEFAULT_URL : Url); 
        }

        #region Browser support

        /// <summary>
        /// Returns the address it actually navigated to, after the INI lookup, macro substitution
        /// and protocol prefixing; empty input and about:blank come back unchanged without creating
        /// or touching the browser control.
        /// </summary>
        private string Navigate(string address)
        {
            if (string.IsNullOrEmpty(address))
                return address;

            if (address.Equals("about:blank"))
                return address;

            // InitializeComponent leaves webBrowser1 null, so the control is built here on the
            // first real navigation.
            if (this.webBrowser1 == null)
            {
                this.webBrowser1 = new WebCtrl();
                // webBrowser1
                this.webBrowser1.Name = "webBrowser1";
                this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.webBrowser1.Location = new System.Drawing.Point(0, 0);
                this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
                this.webBrowser1.Size = new System.Drawing.Size(356, 245);
                this.webBrowser1.TabIndex = 0;
                this.webBrowser1.ScriptErrorsSuppressed = true;
                this.webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);

                this.Controls.Add(this.webBrowser1);
                this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
                this.webBrowser1.AllowWebBrowserDrop = false;

                // With Dock Fill, bringing the control to the front makes it dock last, so it
                // takes only the space left by the address bar and status strip.
                webBrowser1.BringToFront();

                // These handlers keep the buttons, panel text and status label in step with the
                // browser; they are attached once, together with the control.
                this.webBrowser1.CanGoBackChanged += new EventHandler(webBrowser1_CanGoBackChanged);
                this.webBrowser1.CanGoForwardChanged += new EventHandler(webBrowser1_CanGoForwardChanged);
                this.webBrowser1.DocumentTitleChanged += new EventHandler(webBrowser1_DocumentTitleChanged);
                this.webBrowser1.StatusTextChanged += new EventHandler(webBrowser1_StatusTextChanged);

            }

            // The address is replaced by whatever INI.Read returns for it, before any macro or
            // protocol handling, so that result is what gets normalized.
            address = INI.Read(null, address, null);

            // Hack to replace optional $ICENTRALNAME macro with icentral server name
            int nI = address.IndexOf("$ICENTRALNAME", StringComparison.OrdinalIgnoreCase);
            string sLC;
            if (nI >= 0)
            {
                string sI = INI.Read(null, "$ICENTRAL", null);
                int nSlash = 0;
                if (sI.IndexOf(@"\\") == 0)
                {
                    nSlash = sI.IndexOf('\\', 2);
                    if (nSlash > 0)
                    {
                        address = address.Substring(0, nI) + sI.Substring(2, nSlash - 2) + address.Substring(nI + "$ICENTRALNAME".Length);
                    }
                }
            }
            
            // Lower-cased copy used only for the prefix and suffix tests; the address itself keeps
            // its case.
            sLC = address.ToLower();

            if (!sLC.StartsWith("http://") && !sLC.StartsWith("https://"))
            {
                if (sLC.EndsWith(".com") || sLC.EndsWith(".net") || sLC.EndsWith(".org") || sLC.EndsWith(".edu")
                    || sLC.EndsWith(".gov") || sLC.EndsWith(".mil"))
                {
                    address = "http://" + address;
                }
                else// Assume it's a file if it doesn't start with a protocol or TLD.
                {
                    sLC = address.ToLower();
                    if (!sLC.StartsWith("file:///"))
                        address = "file:///" + address;
                }
            }

            // A malformed address is dropped without navigating, but the caller still gets the
            // normalized string back.
            try
            {
                webBrowser1.Navigate(new Uri(address));
            }
            catch (UriFormatException)
            {
            }

            return address;
        }

        /// <summary>
        /// Keeps the address box on the browser's actual URL, which also covers links clicked in
        /// the page, back and forward, and OnMessage navigations that never set the box directly.
        /// </summary>
        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Update the address bar after a navigation has completed
            if (toolStripAddr.Text != e.Url.ToString())
                toolStripAddr.Text = e.Url.ToString();
        }


        #endregion

        #region IXmlNodeSerialize Members

        /// <summary>
        /// Reads or writes the four named properties with one call list for both directions; the
        /// last argument of each call is its default.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "Url", DEFAULT_URL);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "ShowAddressBar", true);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);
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

        /// <summary>
        /// Looks for url= case-insensitively anywhere in the message and takes the rest, trimmed,
        /// as the new address: "Open URL= C:\a.htm" gives C:\a.htm. The field is written directly,
        /// so the Url setter and InternalNavigate are bypassed and the address box catches up
        /// through webBrowser1_Navigated. Messages without url= are ignored.
        /// </summary>
        public void OnMessage(string Message)
        {
            int nIndex;
            int nLenURL = "url=".Length;

            nIndex = Message.ToLower().IndexOf("url=");
            if (nIndex != -1)
            {
                m_Url = Message.Substring(nIndex + nLenURL);
                m_Url = m_Url.Trim();
                Navigate(m_Url);
                _Dirty = true;
            }
        }

        public PopupMenu Actions
        {
            // Each read returns a new, empty menu.
            get { return new PopupMenu(); }
        }
		
		#endregion

        /// <summary>
        /// The first click after focus loss selects all text; later clicks only place the caret at
        /// the clicked character, with nothing selected.
        /// </summary>
        private void toolStripAddr_MouseDown(object sender, MouseEventArgs e)
        {
            if (bHighlightAddrBar)
            {
                toolStripAddr.SelectAll();
                bHighlightAddrBar = false;
                return;
            }
            int i = toolStripAddr.GetCharIndexFromPosition(e.Location);
            toolStripAddr.SelectionStart = i;
            toolStripAddr.SelectionLength = 0;
        }

        private void toolStripAddr_LostFocus(object sender, EventArgs e)
        {
            bHighlightAddrBar = true;
        }

        /// <summary>
        /// Only Return navigates; other keys edit the box as usual.
        /// </summary>
        private void toolStripAddr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                Navigate(toolStripAddr.Text);
        }

        private void goButton_Click(object sender, EventArgs e)
        {
            Navigate(toolStripAddr.Text);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            webBrowser1.GoBack();
        }

        private void forwardButton_Click(object sender, EventArgs e)
        {
            webBrowser1.GoForward();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            if (webBrowser1 != null)
                webBrowser1.Stop();
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            // Reload needs a browser with a loaded Url; before the first navigation webBrowser1 is
            // null.
            if (webBrowser1 != null && webBrowser1.Url != null && !webBrowser1.Url.Equals("about:blank"))
                webBrowser1.Reload();
        }

        private void webBrowser1_CanGoBackChanged(object sender, EventArgs e)
        {
            backButton.Enabled = webBrowser1.CanGoBack;
        }

        private void webBrowser1_CanGoForwardChanged(object sender, EventArgs e)
        {
            forwardButton.Enabled = webBrowser1.CanGoForward;
        }

        private void webBrowser1_StatusTextChanged(object sender, EventArgs e)
        {
            this.toolStripStatusLabel1.Text = webBrowser1.StatusText;
        }

        private void webBrowser1_DocumentTitleChanged(object sender, EventArgs e)
        {
            // The panel's Text follows the page title.
            this.Text = webBrowser1.DocumentTitle;
        }

        private void toolStripAddrBar_Resize(object sender, EventArgs e)
        {
            Size sizeAddrBar = toolStripAddrBar.Size;
            Size sizeAddr = toolStripAddr.Size;
            // The address box takes the bar width minus 150 pixels, which are left for the other
            // items: a 600-pixel bar gives a 450-pixel box.
            sizeAddr.Width = sizeAddrBar.Width - 150;
            toolStripAddr.Size = sizeAddr;
        }


    }
}

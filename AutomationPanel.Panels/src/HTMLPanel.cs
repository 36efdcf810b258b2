/*
 * Shows HTML in a console panel, taken either from a file or from markup entered directly in
 * Source. DisplaySource resolves Source with INI.Read and then either reads the file line by line
 * or uses the string as is. Each piece goes through Translate.TranslateString and then
 * RDB.ReplaceChannelValues for the current circuit, and the result is handed to the HtmlRenderer
 * control. Rendering happens on Load, on F5, from the Refresh entry of the actions menu, when
 * Source is set after loading and when CircuitIndex changes. Images and stylesheets named in the
 * page are looked up relative to the folder of the resolved source file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.XtraBars;
using HtmlRenderer;
using HtmlRenderer.Entities;
using BarManager = DevExpress.XtraBars.BarManager;

namespace Console
{
	[ConsolePanel]
	[DisplayNameLocalized(typeof(PanelsResources),"HTML")]
	public class HTMLPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
    {
        #region Private Variables

        private string _ID = "";
        private string _Source = "";
        /// <summary>
        /// Starts at -1, so the first CircuitIndex assignment of any other value counts as a change
        /// and triggers a redraw.
        /// </summary>
        private int _CircuitIndex = -1;
        private System.ComponentModel.IContainer components;
        private PopupMenu popupMenuActions;
        private BarManager barManager1;
        private BarButtonItem menuRefreshHTML;
        private HtmlRenderer.HtmlPanel htmlPanel1;
        /// <summary>
        /// Becomes true only after the first DisplaySource in HTMLPanel_Load, so setting Source
        /// before that only stores the value and does not render.
        /// </summary>
        private bool IsLoaded = false;
        #endregion
        #region Properties
        [ConsoleBrowsable(true, allowMacro: false), DisplayNameLocalized(typeof(Resources), "APID"), DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }

            set
            {
                // The panel is taken out of AutomatedProperties while _ID still holds the old
                // value and added back once the new value is in place.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        [AutomationEnabled]
        [ConsoleBrowsable(true, allowMacro: false), CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR"), DisplayNameLocalized(typeof(PanelsResources), "Source"), DescriptionLocalized(typeof(PanelsResources), "Source_Description"), Editor(typeof(FilePathEditor), typeof(UITypeEditor)), FilterStringLocalized(typeof(PanelsResources), "HTMLPanel_Source_FilterString")]
        public string Source
        {
            get
            {
                return _Source;
            }

            set
            {
                // Stored in the form returned by INI.ReplacePathWithMacros; DisplaySource and both
                // loader handlers resolve it again with INI.Read before use.
                _Source = INI.ReplacePathWithMacros(value);
                IsDirty = true;
                if (IsLoaded)
                {
                    DisplaySource();
                }
            }
        }

        [ConsoleBrowsable(true, allowMacro: false), CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE"), DisplayNameLocalized(typeof(PanelsResources), "HTML_BACKGROUND"), DescriptionLocalized(typeof(PanelsResources), "HTML_BACKGROUND_DESC")]
        public Color BackgroundColor
        {
            get
            {
                // There is no backing field: the color lives on the HtmlRenderer control, so
                // ReadWrite reads and writes the control's color directly.
                return htmlPanel1.BackColor;
            }

            set
            {
                htmlPanel1.BackColor = value;
                IsDirty = true;
            }
        }
        #endregion
        #region Constructor(s)
        public HTMLPanel()
        {
            InitializeComponent();
            Load += HTMLPanel_Load;
            htmlPanel1.StylesheetLoad += htmlPanel1_StylesheetLoad;
            htmlPanel1.ImageLoad += htmlPanel1_ImageLoad;
            HandleDestroyed += HTMLPanel_HandleDestroyed;
            HandleCreated += HTMLPanel_HandleCreated;
            if (AppInfo.DesignMode)
            {
                htmlPanel1.Enabled = false;
            }
        }

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Registration with AutomatedProperties follows the window handle, added here and removed
        /// in HTMLPanel_HandleDestroyed, so a recreated handle registers the panel again.
        /// </summary>
        private void HTMLPanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        private void HTMLPanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        #endregion
        #region IConsolePanel Members


        #region IConsolePanel Members

        /// <summary>
        /// Explicit interface implementation: code that calls Actions through IConsolePanel gets
        /// this popup menu with the Refresh entry, while the public Actions property returns null.
        /// </summary>
        PopupMenu IConsolePanel.Actions { get { return popupMenuActions; } }

        #endregion

        private void menuRefreshHTML_ItemClick(object sender, ItemClickEventArgs e)
        {
            DisplaySource();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F5 re-reads and re-renders the source, the same as the Refresh menu entry, and is
            // marked handled so it goes no further.
            if (keyData == Keys.F5)
            {
                DisplaySource();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        void htmlPanel1_ImageLoad(object sender, HtmlImageLoadEventArgs e)
		{
			// For example, a source resolving to C:\Pages\index.html and an img src of
			// img\logo.png give C:\Pages\img\logo.png. If that file does not exist the callback is
			// not called, and the renderer falls back to its own handling.
			string FileLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(INI.Read(null, Source, "")), e.Src);
			if (System.IO.File.Exists(FileLocation))
				e.Callback(FileLocation, default(Rectangle));
		}

		void htmlPanel1_StylesheetLoad(object sender, HtmlStylesheetLoadEventArgs e)
		{
            var m_htmlFileSource = INI.Read(null, Source, "");
            // Unlike images, the stylesheet path is rewritten with no existence check, relative to
            // the folder of the resolved source.
            e.SetSrc = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_htmlFileSource), e.Src);
        }


        #endregion
        #region IConsolePanel Members

        public void OnUpdateData()
        {

        }

        public void OnUpdateUI()
        {

        }

        public void OnMessage(string Message)
        {

        }

        public bool IsDirty
        {
            get;
            set;

        }

        public int CircuitIndex
        {
            set
            {
                // Re-renders only on an actual change, and this is not gated by IsLoaded, so
                // channel values are substituted again for the new circuit.
                if (value != _CircuitIndex)
                {
                    _CircuitIndex = value;
                    DisplaySource();
                }
            }
        }
        #endregion

        #region IConsolePanel Members

        public PopupMenu Actions { get { return null; } }

        #endregion

        #region IConsolePanel Members


        public bool ReadOnly { get; set; }

        #endregion
        #region IXmlNodeSerialize Members

        public void ReadWrite(bool Read, XmlNode node)
        {
            // Persists APID, Source, BackgroundColor and VisibleEx, using the given defaults when
            // reading. Reading Source goes through its setter, so it renders immediately only if
            // the panel is already loaded.
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "Source", "");
            Xml.ReadWritePropertyElement<Color>(Read, node, this, "BackgroundColor", Color.White);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);
        }

        #endregion

        #region Private Methods

        private void HTMLPanel_Load(object sender, EventArgs e)
        {
            // Rendering comes before IsLoaded is set, so Source assignments made before Load do
            // not trigger their own renders.
            DisplaySource();
            IsLoaded = true;
        }

        private void DisplaySource()
        {
            // INI.Read resolves the stored macro form. The result is either a rooted file path or
            // the HTML text itself.
            string src = INI.Read(null, Source, "");
            StringBuilder sb = new StringBuilder();
            try
            {
                // A rooted value such as C:\Pages\index.html is read as a file. Markup such as
                // <b>Hi</b> is not rooted and is rendered as given.
                if (IsFilePath(src))
                {
                    // The true argument lets a byte order mark in the file override
                    // Encoding.Default.
                    using (System.IO.StreamReader r = new System.IO.StreamReader(src, System.Text.Encoding.Default, true))
                    {
                        string l = "";
                        while ((l = r.ReadLine()) != null)
                        {
                            // Translation runs before channel substitution, line by line, and
                            // AppendLine restores the line breaks that ReadLine removes.
                            sb.AppendLine(ReplaceChannelValues(Translate.TranslateString(l)));
                        }
                    }
                }
                else
                {
                    //Html Tag Display String Content
                    sb.Append(ReplaceChannelValues(Translate.TranslateString(src)));
                }
            }
            catch
            {
                // Any failure, such as a missing or unreadable file, leaves the panel empty rather
                // than showing partly built text.
                sb.Clear();
            }
            htmlPanel1.Text = sb.ToString();
        }

        private bool IsFilePath(string Path)
        {
            bool isPath = false;
            try
            {
                // An exception from IsPathRooted on malformed input is treated as "not a path", so
                // the string is rendered as markup.
                isPath = System.IO.Path.IsPathRooted(Path);
            }
            catch
            {
                //Not path format
            }
            return isPath;
        }

        private string ReplaceChannelValues(string Src)
        {
            // Tokens delimited by { and } are handed to RDB.ReplaceChannelValues with the panel's
            // circuit index, which is -1 until CircuitIndex is set.
            return RDB.ReplaceChannelValues(Src, "{", "}", _CircuitIndex);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the popup menu and the bar manager. The HtmlRenderer child
                // control is disposed by the base Control.Dispose.
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the renderer filling the panel and a popup menu holding the single Refresh HTML
        /// item. The bar manager is tied to this panel so the menu can be shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.htmlPanel1 = new HtmlRenderer.HtmlPanel();
            this.popupMenuActions = new DevExpress.XtraBars.PopupMenu(this.components);
            this.menuRefreshHTML = new DevExpress.XtraBars.BarButtonItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // htmlPanel1
            // 
            this.htmlPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlPanel1.AutoScroll = true;
            this.htmlPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.htmlPanel1.BaseStylesheet = null;
            this.htmlPanel1.Location = new System.Drawing.Point(0, 0);
            this.htmlPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.htmlPanel1.Name = "htmlPanel1";
            this.htmlPanel1.Size = new System.Drawing.Size(410, 376);
            this.htmlPanel1.TabIndex = 0;
            this.htmlPanel1.Text = null;
            popupMenuActions.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(menuRefreshHTML)});
            popupMenuActions.Manager = barManager1;
            popupMenuActions.Name = "popupMenuActions";
            // 
            // menuRefreshHTML
            // 
            menuRefreshHTML.Caption = PanelsResources.REFRESH_HTML;
            menuRefreshHTML.Id = 27;
            menuRefreshHTML.Name = "menuRefreshHTML";
            menuRefreshHTML.ItemClick += new ItemClickEventHandler(menuRefreshHTML_ItemClick);
            // 
            // barManager1
            // 
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] { menuRefreshHTML});
            this.barManager1.MaxItemId = 33;
            // 
            // HTMLPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.htmlPanel1);
            this.Name = "HTMLPanel";
            this.Size = new System.Drawing.Size(410, 376);
            this.Load += new System.EventHandler(this.HTMLPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

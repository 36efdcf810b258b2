/*
 * Shows one image file in a PictureBox, scaled according to SizeMode. DisplaySource resolves
 * Source through INI.ResolveArtPath, loads it with Image.FromFile and then disposes the image it
 * replaced; a failed load leaves the box empty. It runs on Load and whenever Source is set after
 * loading. APID, Source and SizeMode are persisted through ReadWrite, and the panel stays
 * registered with AutomatedProperties while its window handle exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using DevExpress.XtraBars;

namespace Console
{
    [ConsolePanel]
    [DisplayNameLocalized(typeof(PanelsResources),"Image")]
    public class ImagePanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
    {
        #region Private Variables
        private int _CircuitIndex = -1;
        private string _ID = "";
        private string _Source = "";
        /// <summary>
        /// Defaults to Normal, the first member, which matches the PictureBox's own default size
        /// mode.
        /// </summary>
        private ImageSizeMode _SizeMode;
        #endregion
        /// <summary>
        /// Member names match PictureBoxSizeMode names exactly, because the SizeMode setter
        /// converts between the two by name.
        /// </summary>
        public enum ImageSizeMode
        {
            Normal,
            CenterImage,
            StretchImage,
            Zoom
        }
        #region Constructor
        public ImagePanel()
        {
            InitializeComponent();
            Load += ImagePanel_Load;
            HandleDestroyed += ImagePanel_HandleDestroyed;
            HandleCreated += ImagePanel_HandleCreated;
        }

        public IAutomationSupport AutomationParent { get; set; }

        /// <summary>
        /// Registration with AutomatedProperties follows the window handle, added here and removed
        /// when the handle is destroyed.
        /// </summary>
        private void ImagePanel_HandleCreated(object sender, EventArgs e)
        {
            AutomatedProperties.Add(this);
        }

        private void ImagePanel_HandleDestroyed(object sender, EventArgs e)
        {
            AutomatedProperties.Remove(this);
        }

        private void ImagePanel_Load(object sender, EventArgs e)
        {
            DisplaySource();
            // The first render happens before IsLoaded is set, so Source values assigned earlier,
            // for example by ReadWrite, are only stored until now.
            IsLoaded = true;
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
            set { _CircuitIndex = value; }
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
            // Persists APID, Source, SizeMode and VisibleEx with the given defaults. Reading
            // Source and SizeMode goes through their setters, so the PictureBox mode is applied at
            // once.
            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");
            Xml.ReadWritePropertyElement<string>(Read, node, this, "Source", "");
            Xml.ReadWritePropertyElement<ImageSizeMode>(Read, node, this, "SizeMode", ImageSizeMode.Normal);
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "VisibleEx", true);
        }

        #endregion



        #region Public Properties
        /// <summary>
        /// Automation id of the panel
        /// </summary>
        [ConsoleBrowsable(true, allowMacro: false), DisplayNameLocalized(typeof(Resources), "APID"), DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }

            set
            {
                // The panel is removed from AutomatedProperties while _ID still holds the old
                // value and added back after the new value is stored.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }

        [AutomationEnabled]
        [ConsoleBrowsable(true, allowMacro: false), CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR"), DisplayNameLocalized(typeof(PanelsResources), "Source"), Editor(typeof(FilePathEditor), typeof(UITypeEditor)), FilterStringLocalized(typeof(PanelsResources), "ImagePanel_Source_FilterString")]
        public string Source
        {
            get
            {
                return _Source;
            }

            set
            {
                // Kept in the form returned by INI.ReplacePathWithMacros. DisplaySource resolves
                // it with INI.ResolveArtPath before loading.
                _Source = INI.ReplacePathWithMacros(value);
                IsDirty = true;
                if (IsLoaded)
                {
                    DisplaySource();
                }
            }
        }

        [ConsoleBrowsable(true, allowMacro: false), CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR"), DisplayNameLocalized(typeof(PanelsResources), "SizeMode")]
        public ImageSizeMode SizeMode
        {
            get
            {
                return _SizeMode;
            }

            set
            {
                _SizeMode = value;
                // Converts by member name, so Zoom becomes PictureBoxSizeMode.Zoom. Every
                // ImageSizeMode name exists in PictureBoxSizeMode, so the parse succeeds for each
                // defined value.
                pictureBox1.SizeMode = (PictureBoxSizeMode)Enum.Parse(typeof(PictureBoxSizeMode), _SizeMode.ToString());
                IsDirty = true;
            }
        }



        #endregion
        #region Private Methods
        protected void DisplaySource()
        {
            // The old image is held so it can be disposed once the new one, or null, has replaced
            // it on the PictureBox.
            Image previous = pictureBox1.Image;
            try
            {
                string src = INI.ResolveArtPath(Source);
                pictureBox1.Image = Image.FromFile(src);
            }
            catch
            {
                // Any failure to resolve or load, including a missing file or unsupported format,
                // clears the picture instead of keeping the old one.
                pictureBox1.Image = null;
            }
            // The previous image is disposed only if it was actually replaced, so the image now on
            // display is never disposed.
            if (previous != null && previous != pictureBox1.Image)
            {
                previous.Dispose();
            }


        }
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Stays false until ImagePanel_Load has run its first DisplaySource, which keeps early
        /// Source assignments from loading files.
        /// </summary>
        private bool IsLoaded = false;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
                // The current image belongs to the panel, since DisplaySource creates it with
                // Image.FromFile, so it is disposed here together with the panel.
                if (pictureBox1 != null && pictureBox1.Image != null) { pictureBox1.Image.Dispose(); }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a single PictureBox that starts at the panel's corner and is anchored on all four
        /// sides so it resizes with the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(211, 208);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ImagePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox1);
            this.Name = "ImagePanel";
            this.Size = new System.Drawing.Size(211, 208);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

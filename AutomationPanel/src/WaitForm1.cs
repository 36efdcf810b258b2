/*
 * A DevExpress wait form that stacks a picture, a marquee progress bar and a label top-down,
 * taking its text and image from the static Message and ImageLocation properties shared by every
 * instance. The constructor reads those values once, and later changes reach an open form only
 * when ProcessCommand receives UpdateMessage or UpdateImage. Because the form auto-sizes and
 * starts at a manual position, every size change re-centres it on its screen's working area. When
 * Default is set, the picture is stretched to a fixed 600x400 instead of auto-sizing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraWaitForm;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Text;


namespace Console {
    public class WaitForm1 : WaitForm
    {
        #region Constructor

        public WaitForm1()
        {
            InitializeComponent();
            // The handler is attached before the first content update, so a resize caused by the
            // label text or image also re-centres the form.
            SizeChanged += WaitForm1_SizeChanged;
            UpdateMessage();
            UpdateImageLocation();
        }

        #endregion

        //  WaitForm1_SizeChanged
        // -----------------------
        private void WaitForm1_SizeChanged(object sender, EventArgs e)
        {
            ReallyCenterToScreen();
        }

        //  ReallyCenterToScreen
        // ----------------------
        protected void ReallyCenterToScreen()
        {
            // Math.Max pins the form to the working area's left or top edge when it is larger than
            // the area. For example, with area X=0, Width=800 and a form width of 1000,
            // (800-1000)/2 gives -100, so X stays 0.
            var thisScreen = Screen.FromControl(this);
            Rectangle workingArea = thisScreen.WorkingArea;
            Location = new Point()
            { X = Math.Max(workingArea.X, workingArea.X + (workingArea.Width - Width) / 2),
              Y = Math.Max(workingArea.Y, workingArea.Y + (workingArea.Height - Height) / 2) };
        }

        #region Fields

        //  Fields
        // -----------
        internal static bool _Default;
        #endregion

        #region Properties
        //  Default
        // ---------
        public static bool Default { set { _Default = value; } }
        //  ImageLocation
        // ---------------
        public static string ImageLocation { get; set; }

        //  Message
        // ---------
        public static string Message { get; set; }

        #endregion

        #region Methods (4) 

        // Public Methods (3) 

        //  SetCaption
        // ------------
        public override void SetCaption(string caption) {
            base.SetCaption(caption);
        }

        //  SetDescription
        // ----------------
        public override void SetDescription(string description) {
            base.SetDescription(description);
        }

        //  ProcessCommand
        // ----------------
        public override void ProcessCommand(Enum cmd, object arg)
        {
            // cmd must be a WaitFormCommand, because any other enum type fails this cast.
            // UpdateProgress has no handling here and goes only to the base class.
            WaitFormCommand command = (WaitFormCommand)cmd;
            if (command == WaitFormCommand.UpdateMessage)
                UpdateMessage();
            else if (command == WaitFormCommand.UpdateImage)
                UpdateImageLocation();
            // The base class still receives every command, including the two handled above.
            base.ProcessCommand(cmd, arg);
        }

        // Protected Methods (1) 

        //  Dispose
        // ---------
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion 

        #region Enums

        /// <summary>
        /// Values are compared in ProcessCommand, so callers must pass this nested enum.
        /// </summary>
        public enum WaitFormCommand
        {
            UpdateProgress,
            UpdateMessage,
            UpdateImage
        }

        #endregion

        //  UpdateMessage( )
        // -----------------
        private void UpdateMessage()
        {
            labelControl1.Text = Message;
        }

        //  UpdateImageLocation()
        // -----------------------
        private void UpdateImageLocation()
        {
            // With _Default set, the location is assigned on every call and the picture is
            // stretched to 600x400, replacing the AutoSize mode set in InitializeComponent.
            if (_Default)
              { pictureBox1.ImageLocation = ImageLocation;
                pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                Size newSize = new Size(width: 600, height: 400);
                pictureBox1.Size = newSize; 
              }
            else if (pictureBox1.ImageLocation != ImageLocation)
            {
                // A failed load is swallowed, so the form stays up and keeps whatever image it
                // already had.
                try { pictureBox1.Load(ImageLocation); }
                catch (Exception) { }
            }
        }

        #region Designer

        /// <summary>
        /// The container owns defaultLookAndFeel1 and is disposed in Dispose when disposing is
        /// true.
        /// </summary>
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private PictureBox pictureBox1;
        private MarqueeProgressBarControl progressBarControl1;
        private LabelControl labelControl1;
        private DefaultLookAndFeel defaultLookAndFeel1;

        //  InitializeComponent
        // ---------------------
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            flowLayoutPanel1 = new FlowLayoutPanel();
            pictureBox1 = new PictureBox();
            progressBarControl1 = new MarqueeProgressBarControl();
            labelControl1 = new LabelControl();
            defaultLookAndFeel1 = new DefaultLookAndFeel(components);
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            ((ISupportInitialize)progressBarControl1.Properties).BeginInit();
            SuspendLayout();
            // flowLayoutPanel1
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BackColor = Color.Transparent;
            flowLayoutPanel1.Controls.Add(pictureBox1);
            flowLayoutPanel1.Controls.Add(progressBarControl1);
            flowLayoutPanel1.Controls.Add(labelControl1);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.Location = new Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(80, 79);
            flowLayoutPanel1.TabIndex = 0;
            // pictureBox1
            pictureBox1.Location = new Point(3, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(63, 24);
            pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // progressBarControl1
            progressBarControl1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            progressBarControl1.EditValue = 0;
            progressBarControl1.Location = new Point(3, 33);
            progressBarControl1.Name = "progressBarControl1";
            progressBarControl1.Size = new Size(63, 18);
            progressBarControl1.TabIndex = 1;
            // labelControl1
            labelControl1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelControl1.Location = new Point(3, 57);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(63, 13);
            labelControl1.TabIndex = 2;
            labelControl1.Text = "labelControl1";
            // WaitForm1
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(80, 79);
            Controls.Add(flowLayoutPanel1);
            DoubleBuffered = true;
            Name = "WaitForm1";
            ShowOnTopMode = ShowFormOnTopMode.AboveAll;
            StartPosition = FormStartPosition.Manual;
            Text = "Form1";
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ((ISupportInitialize)progressBarControl1.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

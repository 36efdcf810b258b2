using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;

namespace CycleManager
{
    /// <summary>
    /// A form that allows a user to change core channel names.
    /// </summary>
    public partial class ChannelConfiguration : System.Windows.Forms.Form
    {
        #region "Constructor and Destructor"

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ChannelConfiguration()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so it can still be null here.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }
        // Draws the gradient background of the form
        private void ChannelConfiguration_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The rectangle uses the outer Width and Height, so the gradient runs across the full
            // window size rather than just the client area.
            System.Drawing.Rectangle recBackground = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);
            LinearGradientBrush backgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(recBackground, Color.White,Color.Silver, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(backgroundBrush, recBackground);
        }
        /// <summary>
        /// Redraw the background of the form whenever it is resized
        /// </summary>
        private void ChannelConfiguration_Resize(object sender, System.EventArgs e)
        {
            // The gradient is stretched over the whole form, so a size change must repaint all of
            // it. Otherwise only newly exposed areas are redrawn and the old gradient stays
            // visible.
            this.Invalidate();
        }
        #endregion

        /// <summary>
        /// Event procedure for when the form is loaded.  Reads the initialization file.
        /// </summary>
        private void ChannelConfiguration_Load(object sender, System.EventArgs e)
        {
            // Read the ini file
            this.ReadWriteIni(IniOption.READ);
        }

        /// <summary>
        /// Reads or writes the initialization file, depending on which option we requested.
        /// </summary>
        /// <param name="option">Specifies whether to read or to write data.</param>
        private void ReadWriteIni(IniOption option)
        {
            // Declare the channel name text boxes as an array to avoid greater complexity.
            System.Windows.Forms.TextBox[] txtBoxes = new System.Windows.Forms.TextBox[] { txtCycleTimeName, txtSpeedSetpointName, txtTorqueSetpointName, txtSpeedFeedbackName, txtTorqueFeedbackName, txtThrottleFeedbackName, txtPrevSpeedLearnName, txtPrevTorqueLearnName, txtReferenceSpeed, txtReferenceTorque, txtCITTName, txtIdleFlagName, txtDataTagName, txtTestCellName, txtBarometerName, txtAirIntakeTempName, txtDewpointName, txtTimeName, txtDateName, txtIdleSpeedSpecName, txtRatedSpeedSpecName, txtFileRateName, txtColdCycleName, txtPeakMapTorqueName, txtPeakMapPowerName, txtIdleSpeedMeasName };

            // Read the file
            if (option == IniOption.READ)
            {
                for (int i = 0; i < txtBoxes.Length; i++)
                {
                    // Each text box's Name is used as its key in the Channel Configuration
                    // section, so renaming a control breaks the link to values saved under the old
                    // name. The file is found through the current directory, not the program's
                    // folder.
                    txtBoxes[i].Text = files.iniRead(Directory.GetCurrentDirectory() + "\\CycleManager.ini", "Channel Configuration", txtBoxes[i].Name);
                }
            }
            // Write to the file
            else if (option == IniOption.WRITE)
            {
                // Every box is written, including empty ones. Values are saved only here, on OK,
                // and the next Load reads them back over whatever the boxes showed.
                for (int i = 0; i < txtBoxes.Length; i++)
                {
                    files.iniWrite(Directory.GetCurrentDirectory() + "\\CycleManager.ini", "Channel Configuration", txtBoxes[i].Name, txtBoxes[i].Text);
                }
            }
        }
        #region "Form Events"

        /// <summary>
        /// Keeps the form maximized whenever its size changes.
        /// </summary>
        private void ChannelConfiguration_SizeChanged(object sender, System.EventArgs e)
        {
            // Do not allow any resizing to occur after the form has been shown, maximize it instead!
            if(this.WindowState == System.Windows.Forms.FormWindowState.Minimized || this.WindowState == System.Windows.Forms.FormWindowState.Normal )
            {
                // Maximize the form
                this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
        }
        /// <summary>
        /// OK button event procedure.  This procedure just writes the initialization and unloads the form.
        /// </summary>
        private void OK_Click(System.Object sender, System.EventArgs e)
        {
            // We clicked OK, so write the new .ini file.
            this.ReadWriteIni(IniOption.WRITE);
            // Close the form
            this.Close();
        }

        /// <summary>
        /// Cancel button event procedure.  This procedure just unloads the form.
        /// </summary>
        private void Cancel_Click(System.Object sender, System.EventArgs e)
        {
            // Close the form
            this.Close();
        }
        /// <summary>
        /// The defaults skip the cycle time, cold cycle, peak map torque, peak map power and
        /// measured idle speed names; those boxes keep their current text. Nothing reaches the file
        /// until OK is clicked.
        /// </summary>
        private void btnLoadDefaultChans_Click(object sender, EventArgs e)
        {
            this.txtSpeedSetpointName.Text = "sptSpeed";
            this.txtTorqueSetpointName.Text = "sptTorque";
            this.txtSpeedFeedbackName.Text = "fbkSpeed";
            this.txtTorqueFeedbackName.Text = "fbkTorque";
            this.txtThrottleFeedbackName.Text = "fbkThrottlePos";
            this.txtPrevSpeedLearnName.Text = "lrnSpeed";
            this.txtPrevTorqueLearnName.Text = "lrnTorque";
            this.txtReferenceSpeed.Text = "refSpeed";
            this.txtReferenceTorque.Text = "refTorque";
            this.txtCITTName.Text = "CITT";
            this.txtIdleFlagName.Text = "flgIdle";
            this.txtDataTagName.Text = "DataTag";
            this.txtTestCellName.Text = "TestCell";
            this.txtBarometerName.Text = "baro";
            this.txtAirIntakeTempName.Text = "tAirIntake";
            this.txtDewpointName.Text = "dewpoint";
            this.txtTimeName.Text = "Time";
            this.txtDateName.Text = "Date";
            this.txtIdleSpeedSpecName.Text = "specIdleSpeed";
            this.txtRatedSpeedSpecName.Text = "specRatedSpeed";
            this.txtFileRateName.Text = "FileRateHz";
        }
        #endregion

        /// <summary>
        /// Selects whether the initialization file is read or written.
        /// </summary>
        private enum IniOption
        {
            /// <summary>
            /// These values are only compared inside ReadWriteIni and are never stored.
            /// </summary>
            READ = 0,
            WRITE = 1
        }
    }


}

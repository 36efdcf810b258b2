/*
 * Lets the user pick a feed-forward channel and a reverse-acting flag for a main PID and,
 * optionally, a simultaneous PID, then pushes those choices back to their owners. Assigning parent
 * and parentSimultaneous copies each owner's current values into the public string fields; the
 * Load handler then fills both combo boxes and shows those values, so the properties should be set
 * before the dialog is shown. The simultaneous column is removed at construction and added back
 * only when a simultaneous owner is assigned. Apply buttons send one side; OK sends both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PIDTune
{
    public partial class AdvTuningDlg : Form
    {      
        /// <summary>
        /// Setting this copies the panel's current feed-forward and reverse values into the fields
        /// that AdvTuningDlg_Load displays.
        /// </summary>
        public PIDTunePanel parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                if (value != null)
                {
                    strFeedForwardChan = value.GetPIDDataValue(PidData.PIDFILE_ITEM.FEEDFORWARD);
                    strReverse = value.GetPIDDataValue(PidData.PIDFILE_ITEM.REVERSE);
                }
            }
        }

        /// <summary>
        /// A non-null value loads the simultaneous values and shows the second column; null hides
        /// it.
        /// </summary>
        public SimultaneousPIDDlg parentSimultaneous
        {
            get { return _parentSimul; }
            set
            {
                _parentSimul = value;
                if (value != null)
                {
                    strFeedForwardChanSimultaneous = value.GetPIDDataValue(PidData.PIDFILE_ITEM.FEEDFORWARD);
                    strReverseSimultaneous = value.GetPIDDataValue(PidData.PIDFILE_ITEM.REVERSE);

                    ShowSimultaneousControls();
                }
                else
                    HideSimultaneousControls();
            }
        }

        public string strFeedForwardChan = "";
        public string strFeedForwardChanSimultaneous = "";
        public string strReverse = "";
        public string strReverseSimultaneous = "";
    
        public AdvTuningDlg()
        {
            InitializeComponent();
            this.Icon = Resource1.PIDTune;   
            // The column style is kept before HideSimultaneousControls removes it, so
            // ShowSimultaneousControls can add the same style back.
            _style = tableLayoutPanel1.ColumnStyles[1];
            HideSimultaneousControls();
        }

        /// <summary>
        /// Reverse is encoded inverted: checked sends "0", unchecked sends "1", matching the "0"
        /// test in AdvTuningDlg_Load.
        /// </summary>
        private void ApplyMainTune()
        {
            strReverse = "1";
            if (chkReverseMainPID.Checked)
                strReverse = "0";

            _parent.AdvancedTuningChanged(cboFeedForwardChanMainPID.Text, strReverse);
        }

        private void ApplySimulTune()
        {
            // Without a simultaneous owner this does nothing, so OK also works in single-PID mode.
            if (_parentSimul == null)
                return;

            strReverseSimultaneous = "1";
            if (chkReverseSimulPID.Checked)
                strReverseSimultaneous = "0";

            _parentSimul.AdvancedTuningChanged(cboFeedForwardChanSimulPID.Text, strReverseSimultaneous);

        }

        /// <summary>
        /// Halves the form width; ShowSimultaneousControls doubles it, so a hide after the
        /// constructor's hide followed by a show returns the original width.
        /// </summary>
        private void HideSimultaneousControls()
        {
            tableLayoutPanel1.ColumnStyles.Remove(_style);
            tableLayoutPanel1.Controls.Remove(simulGroupControl);
            Width /= 2;
        }

        private void ShowSimultaneousControls()
        {
            tableLayoutPanel1.ColumnStyles.Add(_style);
            tableLayoutPanel1.Controls.Add(simulGroupControl, 1, 0);
            Width *= 2;
        }

        private void AdvTuningDlg_Load(object sender, EventArgs e)
        {
            // "DONOTUSE" is inserted first, so it stays at index 0 ahead of the sorted channel
            // names.
            cboFeedForwardChanMainPID.Items.Insert(0, "DONOTUSE");
            cboFeedForwardChanSimulPID.Items.Insert(0, "DONOTUSE");
           
            //populate combobox with all virtual outputs
            int retval;
            int chantype_virtual = Console.Shared.RDB.RDBGetChanTypeNum("Virtual Output");
            int startPos = -1, endPos = -1;
            StringBuilder sb1 = new StringBuilder(RdbListStringBufferLength);
            // Fills sb1 with space-separated channel names; -1 means failure, leaving only
            // "DONOTUSE" in each list.
            retval = Console.Shared.RDB.RDBListStrings32("Channel Name", sb1, ref startPos, ref endPos, RdbListStringBufferLength, ' ');
            if (retval != -1)
            {
                short chanType = 0;
                string[] vect = sb1.ToString().Split(' ');
                List<string> virtuals = new List<string>();
                foreach (string chanName in vect)
                {
                    retval = Console.Shared.RDB.RDBGetHandleRead(chanName, "Channel Type", ref chanType);
                    // Names whose type lookup returns non-zero are skipped, as are those whose
                    // type is not the virtual output type.
                    if (retval == 0)
                    {
                        if (chanType == chantype_virtual)
                            virtuals.Add(chanName);
                    }
                }
                virtuals.Sort();

                foreach (string chanName in virtuals)
                {
                    cboFeedForwardChanMainPID.Items.Add(chanName);
                    cboFeedForwardChanSimulPID.Items.Add(chanName);
                }
            }

            // Text is set rather than SelectedItem, so a stored name absent from the list still
            // appears.
            cboFeedForwardChanMainPID.Text = strFeedForwardChan;
            cboFeedForwardChanSimulPID.Text = strFeedForwardChanSimultaneous;
            chkReverseMainPID.Checked = strReverse.Equals("0");
            chkReverseSimulPID.Checked = strReverseSimultaneous.Equals("0");
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            ApplyMainTune();
        }

        private void btnApplySimul_Click(object sender, EventArgs e)
        {
            ApplySimulTune();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ApplyMainTune();
            ApplySimulTune();
        }

        public const int MaxiTestChannels = 12000;
        public const int MaxChannelNameLength = 64;
        public const int RdbListStringBufferLength = 780000;
    }
}

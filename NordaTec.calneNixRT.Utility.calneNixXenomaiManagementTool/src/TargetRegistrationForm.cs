/*
 * A modal dialog for entering a target's name and IP address. OK validates the name first and the
 * IP second, focusing the first field that fails, and closes only when both pass. The accepted
 * values are then read back through TargetName and IPAddress. The IP combo box is filled from a
 * DSPSysTargetIP list, and an accepted IP is added to that list. Characters that file names cannot
 * contain are stripped from the name as it is typed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NordaTec.AD_XPRTS.Utility;
using NordaTec.VELBELIA.Utility;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public partial class TargetRegistrationForm : Form
    {
        /// <summary>
        /// Set while this form rewrites the name text itself, so the TextChanged that the rewrite
        /// raises is ignored instead of re-entering the check.
        /// </summary>
        private bool m_myUpdateTargetName;
        private string m_targetName;
        private string m_ipAddress;
        private DSPSysTargetIP m_dspIP;

        /// <summary>
        /// Stays null unless OK validation passes.
        /// </summary>
        public string TargetName { get { return m_targetName; } }
        public string IPAddress { get { return m_ipAddress; } }

        /// <summary>
        /// targetregconstructor
        /// </summary>
        public TargetRegistrationForm(string targetName, string ipAddress)
        {
            InitializeComponent();

            // Makes Esc click btnCancel; the designer hides the control box, so this and the
            // button are the only ways to cancel.
            CancelButton = btnCancel;

            m_myUpdateTargetName = false;

            m_dspIP = new DSPSysTargetIP();

            InitializeControl(targetName, ipAddress);
        }

        /// <summary>
        /// OK
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // If the name passes but the IP fails, m_targetName is already updated while the
            // dialog stays open.
            if (!UpdateTargetName())
            {
                tbTargetName.Focus();
                return;
            }

            if (!UpdateIPAddress())
            {
                comboIPAddress.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void tbTargetName_TextChanged(object sender, EventArgs e)
        {
            if (m_myUpdateTargetName) return;

            CheckEnableFileNameCharacter((TextBox)sender, ref m_myUpdateTargetName);
        }

        private void InitializeControl(string targetName, string ipAddress)
        {
            tbTargetName.Text = targetName;

            // An empty IP falls back to the C_DEFAULT_IP application setting.
            if (ipAddress == "")
                comboIPAddress.Text = Properties.Settings.Default.C_DEFAULT_IP;
            else
                comboIPAddress.Text = ipAddress;

            foreach (string address in m_dspIP.ListIP)
            {
                comboIPAddress.Items.Add(address);
            }
        }

        private bool UpdateTargetName()
        {
            if (tbTargetName.Text != "")
                m_targetName = tbTargetName.Text;
            else
            {
                MessageBox.Show(Properties.Resources.str_EnterTargetName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private bool UpdateIPAddress()
        {
            if (DSPSysTargetIP.CheckValidIPAddress(comboIPAddress.Text))
            {
                m_ipAddress = comboIPAddress.Text;

                // Only an address that passed validation is added to the shared list.
                m_dspIP.Add(m_ipAddress, false);
            }
            else
            {
                MessageBox.Show(Properties.Resources.str_EnterCorrectIPAddress, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private void CheckEnableFileNameCharacter(TextBox tb, ref bool exclusiveFlag)
        {
            bool isChecked = false;

            string tmp = tb.Text;

            // These are the characters Windows rejects in file names.
            string[] invalidChars = { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };

            foreach (string invalidChar in invalidChars)
            {
                // invalid character for target name is removed
                if (tmp.Contains(invalidChar))
                {
                    // Replace removes every occurrence. For example, "a/b:c" becomes "abc" after
                    // two passes, with isChecked set to true.
                    tmp = tmp.Replace(invalidChar, "");
                    isChecked = true;
                }
            }

            // access invalid character
            if (isChecked)
            {
                // control when update text box
                exclusiveFlag = true;
                tb.Text = tmp;
                exclusiveFlag = false;

                // cursor paoition to last character
                tb.Select(tb.Text.Length, 0);

                // show tool tip
                toolTip.Show(Properties.Resources.str_CannotUseCharacters + Environment.NewLine + "\\ / : * ? \" < > |", tb, tb.Size.Width, 0, 2000);
            }
        }
    }
}

/*
 * A small dialog that changes a target's Linux time zone and sets its clock from the host PC by
 * sending shell commands through App.RunCmd for the target index given to the constructor. The
 * time zone is typed or picked in a combo box, checked by IsValidLinuxTimeZone, and then written
 * into one command string that both applies and verifies the change. The date button sends a
 * single date command built from the host's UTC time. SelectedTimeZone, TimeZoneApplied and
 * DateApplied are left for the caller to read after the dialog closes.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Selects a Linux time zone to apply to the selected target.
    /// </summary>
    public class TimeZoneSelectionForm : Form
    {
        /// <summary>
        /// Allows only ASCII letters, digits, underscore, plus, minus and slash, so spaces and
        /// quotes are rejected and a name that passes can sit inside the single-quoted paths of the
        /// shell command.
        /// </summary>
        private static readonly Regex LinuxTimeZoneRegex = new Regex(@"^[A-Za-z0-9_+\-/]+$", RegexOptions.Compiled);
        /// <summary>
        /// Fills both the drop-down items and the autocomplete source; a name outside this list can
        /// still be typed and applied if it passes validation.
        /// </summary>
        private static readonly string[] LinuxTimeZones = new string[]
        {
            "UTC",
            "Etc/UTC",
            "Etc/GMT",
            "Africa/Abidjan",
            "Africa/Accra",
            "Africa/Addis_Ababa",
            "Africa/Algiers",
            "Africa/Cairo",
            "Africa/Casablanca",
            "Africa/Johannesburg",
            "Africa/Lagos",
            "Africa/Nairobi",
            "Africa/Tunis",
            "America/Anchorage",
            "America/Argentina/Buenos_Aires",
            "America/Bogota",
            "America/Caracas",
            "America/Chicago",
            "America/Denver",
            "America/Detroit",
            "America/Edmonton",
            "America/Halifax",
            "America/Indiana/Indianapolis",
            "America/Juneau",
            "America/Los_Angeles",
            "America/Mexico_City",
            "America/New_York",
            "America/Phoenix",
            "America/Santiago",
            "America/Sao_Paulo",
            "America/St_Johns",
            "America/Toronto",
            "America/Vancouver",
            "Asia/Almaty",
            "Asia/Amman",
            "Asia/Baghdad",
            "Asia/Baku",
            "Asia/Bangkok",
            "Asia/Beirut",
            "Asia/Dhaka",
            "Asia/Dubai",
            "Asia/Hong_Kong",
            "Asia/Jakarta",
            "Asia/Jerusalem",
            "Asia/Karachi",
            "Asia/Kathmandu",
            "Asia/Kolkata",
            "Asia/Kuala_Lumpur",
            "Asia/Manila",
            "Asia/Riyadh",
            "Asia/Seoul",
            "Asia/Shanghai",
            "Asia/Singapore",
            "Asia/Taipei",
            "Asia/Tehran",
            "Asia/Tokyo",
            "Asia/Vladivostok",
            "Asia/Yangon",
            "Atlantic/Azores",
            "Atlantic/Bermuda",
            "Australia/Adelaide",
            "Australia/Brisbane",
            "Australia/Darwin",
            "Australia/Hobart",
            "Australia/Melbourne",
            "Australia/Perth",
            "Australia/Sydney",
            "Europe/Amsterdam",
            "Europe/Athens",
            "Europe/Berlin",
            "Europe/Brussels",
            "Europe/Bucharest",
            "Europe/Budapest",
            "Europe/Copenhagen",
            "Europe/Dublin",
            "Europe/Helsinki",
            "Europe/Istanbul",
            "Europe/Lisbon",
            "Europe/London",
            "Europe/Madrid",
            "Europe/Moscow",
            "Europe/Oslo",
            "Europe/Paris",
            "Europe/Prague",
            "Europe/Rome",
            "Europe/Stockholm",
            "Europe/Vienna",
            "Europe/Warsaw",
            "Europe/Zurich",
            "Indian/Maldives",
            "Pacific/Auckland",
            "Pacific/Chatham",
            "Pacific/Fiji",
            "Pacific/Guam",
            "Pacific/Honolulu",
            "Pacific/Pago_Pago",
            "Pacific/Tongatapu"
        };
        private App m_App = null;
        /// <summary>
        /// Passed unchanged to every RunCmd call; -1 only until the constructor stores the real
        /// index.
        /// </summary>
        private int m_TargetIdx = -1;
        private System.ComponentModel.IContainer components = null;
        private Label lblDescription;
        private ComboBox comboTimeZone;
        private Button btnApplyTimeZone;
        private Label lblSetDateDescription;
        private Button btnSetDate;

        /// <summary>
        /// The selected Linux time zone name.
        /// </summary>
        public string SelectedTimeZone { get; private set; }

        /// <summary>
        /// True when the user successfully applied the selected time zone.
        /// </summary>
        public bool TimeZoneApplied { get; private set; }

        /// <summary>
        /// True when the user successfully applied the GUI date.
        /// </summary>
        public bool DateApplied { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="app">Selected app.</param>
        /// <param name="targetIdx">Targeted device index.</param>
        /// <param name="selectedTimeZone">Initially selected Linux time zone.</param>
        public TimeZoneSelectionForm(App app, int targetIdx, string selectedTimeZone)
        {
            // Must run first, because the combo box it creates is filled and given its text just
            // below.
            InitializeComponent();

            this.m_App = app;
            this.m_TargetIdx = targetIdx;
            // A null or blank time zone falls back to "UTC", the same fallback
            // SettingsFile.TimeZone uses.
            this.SelectedTimeZone = string.IsNullOrWhiteSpace(selectedTimeZone) ? "UTC" : selectedTimeZone;

            this.comboTimeZone.Items.AddRange(LinuxTimeZones);
            this.comboTimeZone.AutoCompleteCustomSource.AddRange(LinuxTimeZones);
            // Set through Text rather than SelectedItem, so a stored name missing from the list
            // still appears in the editable box.
            this.comboTimeZone.Text = this.SelectedTimeZone;
        }

        /// <summary>
        /// Validate a Linux time zone name, e.g. "Asia/Tokyo".
        /// </summary>
        /// <param name="timeZone">Time zone name.</param>
        /// <returns>True when the value looks like a Linux tzdata name.</returns>
        public static bool IsValidLinuxTimeZone(string timeZone)
        {
            // Null, empty and whitespace-only input is rejected before trimming, so the index
            // checks below always see at least one character.
            if (string.IsNullOrWhiteSpace(timeZone)) return false;

            timeZone = timeZone.Trim();
            // Examples: " Asia/Tokyo " trims to "Asia/Tokyo" and passes; "Asia Tokyo" fails the
            // pattern on the space; "Asia/../x" fails on ".."; "/UTC" and "Etc/" fail on the
            // leading or trailing slash. The result only checks the shape of the name; whether the
            // zone file exists is checked on the target.
            return LinuxTimeZoneRegex.IsMatch(timeZone)
                && timeZone.IndexOf("..", StringComparison.Ordinal) < 0
                && timeZone[0] != '/'
                && timeZone[timeZone.Length - 1] != '/';
        }

        /// <summary>
        /// Apply the selected time zone to the target.
        /// </summary>
        private void btnApplyTimeZone_Click(object sender, EventArgs e)
        {
            // Trimmed here as well, because the validator trims only its own copy and the
            // untrimmed text would otherwise go into the command.
            string timeZone = this.comboTimeZone.Text.Trim();
            if (!IsValidLinuxTimeZone(timeZone))
            {
                MessageBox.Show(
                    this,
                    "Enter a Linux time zone name such as America/New_York or Asia/Tokyo.",
                    "Select Time Zone",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
                // Returns focus to the box so the name can be corrected; nothing is sent to the
                // target.
                this.comboTimeZone.Focus();
                return;
            }

            // Restored in the finally block so the wait cursor is cleared even if RunCmd throws.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // timedatectl is used where available; /etc/localtime and /etc/timezone
                // are updated as well for images without it.
                string cmd = $"beginrw1; if [ -f '/usr/share/zoneinfo/{timeZone}' ]; then "
                           + $"timedatectl set-timezone '{timeZone}' 2>/dev/null; "
                           + $"ln -snf '/usr/share/zoneinfo/{timeZone}' /etc/localtime; "
                           + $"echo '{timeZone}' > /etc/timezone; "
                           + $"sync; fi; endrw1; "
                           + $"if cmp -s /etc/localtime '/usr/share/zoneinfo/{timeZone}' || ([ -f /etc/timezone ] && grep -qx '{timeZone}' /etc/timezone); "
                           + $"then echo OK; else echo Failed to set time zone: {timeZone}; fi";

                // The command prints OK only when /etc/localtime is byte-identical to the zone
                // file or /etc/timezone holds exactly the name; if the zone file is missing,
                // nothing is written and the failure text is printed instead.
                string[] result = this.m_App.RunCmd(this.m_TargetIdx, cmd);
                // Any output line equal to OK after trimming counts as success, so extra lines
                // printed by the target do not cause a failure.
                bool success = Array.Exists(result, (line) => line.Trim() == "OK");

                if (success)
                {
                    // SelectedTimeZone is updated only on success; after a failed attempt it keeps
                    // its previous value.
                    this.SelectedTimeZone = timeZone;
                    this.TimeZoneApplied = true;
                    MessageBox.Show(
                        this,
                        $"Time zone has been set to {timeZone}.",
                        "Adjust Date and Time",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                }
                else
                {
                    string detail = string.Join(Environment.NewLine, result);
                    // RunCmd may return no lines, so a fixed message stands in for empty output.
                    if (string.IsNullOrWhiteSpace(detail))
                    {
                        detail = "Could not verify that the time zone was set.";
                    }

                    MessageBox.Show(
                        this,
                        detail,
                        "Adjust Date and Time",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Apply the GUI date and time to the target.
        /// </summary>
        private void btnSetDate_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Host PC time is sent as UTC; the device's time zone plays no part in this value.
                DateTime now = DateTime.UtcNow;
                // 24-hour, zero-padded fields, with seconds only, marked as UTC.
                string cmd = $"date -s \"{now.ToString("yyyy-MM-dd HH:mm:ss")} UTC\"";
                // The command string has no user text in it; only the formatted host time is
                // inserted.
                string[] result = this.m_App.RunCmd(this.m_TargetIdx, cmd);
                // Set as soon as RunCmd returns, whatever it printed.
                this.DateApplied = true;

                // With no output the success text is shown; otherwise the target's own lines are
                // shown with the same information icon.
                if (result.Length == 0)
                {
                    MessageBox.Show(
                        this,
                        "Date and time have been set from the host PC.",
                        "Adjust Date and Time",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                }
                else
                {
                    MessageBox.Show(
                        this,
                        string.Join(Environment.NewLine, result),
                        "Adjust Date and Time",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by
            // base.Dispose through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two rows of the fixed-size dialog (time zone box with Apply, then Set Date)
        /// and hooks each button's Click to its handler; the combo box keeps its default editable
        /// style, which allows free typing with suggest-append completion.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDescription = new System.Windows.Forms.Label();
            this.comboTimeZone = new System.Windows.Forms.ComboBox();
            this.btnApplyTimeZone = new System.Windows.Forms.Button();
            this.lblSetDateDescription = new System.Windows.Forms.Label();
            this.btnSetDate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 15);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(208, 13);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Select a Linux style time zone for the target:";
            // 
            // comboTimeZone
            // 
            this.comboTimeZone.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.comboTimeZone.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.comboTimeZone.FormattingEnabled = true;
            this.comboTimeZone.Location = new System.Drawing.Point(15, 34);
            this.comboTimeZone.Name = "comboTimeZone";
            this.comboTimeZone.Size = new System.Drawing.Size(230, 21);
            this.comboTimeZone.TabIndex = 1;
            // 
            // btnApplyTimeZone
            // 
            this.btnApplyTimeZone.Location = new System.Drawing.Point(251, 33);
            this.btnApplyTimeZone.Name = "btnApplyTimeZone";
            this.btnApplyTimeZone.Size = new System.Drawing.Size(75, 23);
            this.btnApplyTimeZone.TabIndex = 2;
            this.btnApplyTimeZone.Text = "Apply";
            this.btnApplyTimeZone.UseVisualStyleBackColor = true;
            this.btnApplyTimeZone.Click += new System.EventHandler(this.btnApplyTimeZone_Click);
            // 
            // lblSetDateDescription
            // 
            this.lblSetDateDescription.AutoSize = true;
            this.lblSetDateDescription.Location = new System.Drawing.Point(12, 79);
            this.lblSetDateDescription.Name = "lblSetDateDescription";
            this.lblSetDateDescription.Size = new System.Drawing.Size(241, 13);
            this.lblSetDateDescription.TabIndex = 3;
            this.lblSetDateDescription.Text = "Set target date and time to the GUI date and time:";
            // 
            // btnSetDate
            // 
            this.btnSetDate.Location = new System.Drawing.Point(251, 74);
            this.btnSetDate.Name = "btnSetDate";
            this.btnSetDate.Size = new System.Drawing.Size(75, 23);
            this.btnSetDate.TabIndex = 4;
            this.btnSetDate.Text = "Set Date";
            this.btnSetDate.UseVisualStyleBackColor = true;
            this.btnSetDate.Click += new System.EventHandler(this.btnSetDate_Click);
            // 
            // TimeZoneSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 112);
            this.Controls.Add(this.btnSetDate);
            this.Controls.Add(this.lblSetDateDescription);
            this.Controls.Add(this.btnApplyTimeZone);
            this.Controls.Add(this.comboTimeZone);
            this.Controls.Add(this.lblDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeZoneSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Adjust Date and Time";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

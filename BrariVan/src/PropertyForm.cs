/*
 * Builds a CAN monitor property dialog entirely in code. A two-column TableLayoutPanel holds one
 * row per setting: a fixed-width label beside its control, and one TextBox for each name in
 * k_textItems. Those TextBoxes sit in m_texts, keyed by that name, and every string property reads
 * or writes its box through Get and Set. A DataGridView lists CAN db files and has a browse button
 * on each row. The caller fills the combo boxes and the grid through the Add and Init methods
 * before showing the dialog, and reads the properties after it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVan
{
    /// <summary>
    /// CAN monitor property dialog of CANDBCommander: model and target, the panel's titles and
    /// labels, number formats, the index parameter, and the list of CAN db files (dataGridView1:
    /// index, name, file; the last column only browses for a file).
    /// </summary>
    public class PropertyForm : Form
    {
        /// <summary>
        /// Each name here is used three ways: as a row label, as the m_texts key and as the key of
        /// the matching property. A property whose name is not in this array throws
        /// KeyNotFoundException from Get or Set.
        /// </summary>
        private static readonly string[] k_textItems =
        {
            "PanelTitle", "ControlType", "SignalTitleLabel", "SignalValueTitle", "ManualTitle", "SwitchTitle",
            "SignalValueLabel", "CANManualDataLabel", "CANSignal", "CANManualData",
            "Deci", "Interval", "ZeroPadding", "ZeroPaddingDigits", "DecimalPlaces", "UseReset", "IndexParamNameText",
        };

        private readonly Dictionary<string, TextBox> m_texts = new Dictionary<string, TextBox>();
        private readonly ComboBox comboModelName = new ComboBox { Dock = DockStyle.Fill };
        /// <summary>
        /// DropDownList lets the user pick only items added through AddIPAddress, never free text.
        /// </summary>
        private readonly ComboBox comboTarget = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label labelIOProjectPath = new Label { Dock = DockStyle.Fill, AutoSize = true };
        private readonly CheckBox checkMsgIDHex = new CheckBox { Text = "MsgIDHex", AutoSize = true };
        public DataGridView dataGridView1;
        private CANDBCommander m_commander;

        public PropertyForm()
        {
            Text = "CAN Monitor Property";
            Size = new Size(640, 720);
            StartPosition = FormStartPosition.CenterParent;
            // The first column is fixed at 160 pixels for labels, and the second column takes all
            // remaining width.
            var table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "ModelName", comboModelName);
            AddRow(table, "Target", comboTarget);
            AddRow(table, "IO Project", labelIOProjectPath);
            // The empty label keeps the checkbox in the control column and the grid cells aligned.
            AddRow(table, "", checkMsgIDHex);
            foreach (string name in k_textItems)
            {
                var text = new TextBox { Dock = DockStyle.Fill, Name = "text" + name };
                // Dictionary.Add throws ArgumentException if k_textItems ever lists a name twice.
                m_texts.Add(name, text);
                AddRow(table, name, text);
            }

            // AllowUserToAddRows keeps an empty new row at the bottom, so browsing on that row
            // adds a file entry.
            dataGridView1 = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true };
            dataGridView1.Columns.Add("Index", "Index");
            dataGridView1.Columns.Add("CANDBName", "Name");
            dataGridView1.Columns.Add("CANDBFile", "File");
            // UseColumnTextForButtonValue makes every button in the column show "..." whatever the
            // cell value.
            dataGridView1.Columns.Add(new DataGridViewButtonColumn { Name = "Browse", HeaderText = "", Text = "...", UseColumnTextForButtonValue = true });
            dataGridView1.CellContentClick += DataGridView1_CellContentClick;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // The grid is added first and the bottom and top panels after it. WinForms docks the
            // last added control first, so the buttons and the table take their space before the
            // Fill grid gets the rest.
            Controls.Add(dataGridView1);
            Controls.Add(table);
            Controls.Add(buttons);
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public void PostInitialize(CANDBCommander commander)
        {
            m_commander = commander;
        }

        public void AddModelName(string modelName)
        {
            // Duplicates are skipped. The first name added becomes the combo text only while the
            // text is still empty.
            if (!comboModelName.Items.Contains(modelName)) comboModelName.Items.Add(modelName);
            if (string.IsNullOrEmpty(comboModelName.Text)) comboModelName.Text = modelName;
        }

        public void AddIPAddress(string ipAddress)
        {
            if (!comboTarget.Items.Contains(ipAddress)) comboTarget.Items.Add(ipAddress);
            // The first address added is selected. Later additions leave the current selection as
            // it is.
            if (comboTarget.SelectedIndex < 0) comboTarget.SelectedIndex = 0;
        }

        public void AddIOProjectPath(string ioProjectPath)
        {
            labelIOProjectPath.Text = ioProjectPath;
        }

        /// <summary>One CAN db list row: index, name and file.</summary>
        public void InitCANDBList(int index, string name, string file)
        {
            // The index is stored as text, the same form the Browse handler writes.
            dataGridView1.Rows.Add(index.ToString(), name, file);
        }

        /// <summary>Grays the index parameter name when it does not exist in the model.</summary>
        public void IndexParamNameColor(bool isGray)
        {
            m_texts["IndexParamNameText"].ForeColor = isGray ? Color.Gray : SystemColors.WindowText;
        }

        private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // This ignores clicks on the header row (RowIndex -1) and on every column except
            // Browse.
            if (e.RowIndex < 0 || e.ColumnIndex != dataGridView1.Columns["Browse"].Index) return;
            // The dialog opens in CANDBDefFilePath, which is an empty string unless the caller
            // sets it.
            using (var dialog = new OpenFileDialog { Filter = "CAN db (*.tar.gz)|*.tar.gz|All files (*.*)|*.*", InitialDirectory = CANDBDefFilePath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Column 2 is the File column. An empty Index cell gets the row position, so
                    // browsing on the fourth row writes "3".
                    dataGridView1[2, e.RowIndex].Value = dialog.FileName;
                    if (dataGridView1[0, e.RowIndex].Value == null) dataGridView1[0, e.RowIndex].Value = e.RowIndex.ToString();
                }
            }
        }

        /// <summary>
        /// These assume the name is a key in m_texts and throw otherwise.
        /// </summary>
        private string Get(string name) { return m_texts[name].Text; }
        private void Set(string name, string value) { m_texts[name].Text = value; }

        public string ModelName { get { return comboModelName.Text; } set { comboModelName.Text = value; } }
        public string TargetName
        {
            // Returns the selected index as text rather than the address. With no selection, -1 is
            // raised to 0, so it reads "0".
            get { return Math.Max(comboTarget.SelectedIndex, 0).ToString(); }
            // Text that is not a number, or an index at or past the item count, leaves the
            // selection unchanged. With three items, "2" selects the third.
            set { if (int.TryParse(value, out int i) && i < comboTarget.Items.Count) comboTarget.SelectedIndex = i; }
        }
        /// <summary>
        /// This gives the visible address text, while TargetName gives its index.
        /// </summary>
        public string TargetNameText { get { return comboTarget.Text; } }
        public string CANDBDefFilePath { get; set; } = string.Empty;
        public bool MsgIDHex { get { return checkMsgIDHex.Checked; } set { checkMsgIDHex.Checked = value; } }
        public string PanelTitle { get { return Get("PanelTitle"); } set { Set("PanelTitle", value); } }
        public string ControlType { get { return Get("ControlType"); } set { Set("ControlType", value); } }
        public string SignalTitleLabel { get { return Get("SignalTitleLabel"); } set { Set("SignalTitleLabel", value); } }
        public string SignalValueTitle { get { return Get("SignalValueTitle"); } set { Set("SignalValueTitle", value); } }
        public string ManualTitle { get { return Get("ManualTitle"); } set { Set("ManualTitle", value); } }
        public string SwitchTitle { get { return Get("SwitchTitle"); } set { Set("SwitchTitle", value); } }
        public string SignalValueLabel { get { return Get("SignalValueLabel"); } set { Set("SignalValueLabel", value); } }
        public string CANManualDataLabel { get { return Get("CANManualDataLabel"); } set { Set("CANManualDataLabel", value); } }
        public string CANSignal { get { return Get("CANSignal"); } set { Set("CANSignal", value); } }
        public string CANManualData { get { return Get("CANManualData"); } set { Set("CANManualData", value); } }
        public string Deci { get { return Get("Deci"); } set { Set("Deci", value); } }
        public string Interval { get { return Get("Interval"); } set { Set("Interval", value); } }
        public string ZeroPadding { get { return Get("ZeroPadding"); } set { Set("ZeroPadding", value); } }
        public string ZeroPaddingDigits { get { return Get("ZeroPaddingDigits"); } set { Set("ZeroPaddingDigits", value); } }
        public string DecimalPlaces { get { return Get("DecimalPlaces"); } set { Set("DecimalPlaces", value); } }
        public string UseReset { get { return Get("UseReset"); } set { Set("UseReset", value); } }
        public string IndexParamNameText { get { return Get("IndexParamNameText"); } set { Set("IndexParamNameText", value); } }
    }
}

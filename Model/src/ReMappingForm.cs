/*
 * Shows each lost item as a grid row and applies the user's choices to the core when OK is
 * pressed. Each row has a read-only name and channel, a combo box of unused model items of the
 * same kind, and a Delete check box. The constructor adds rows in m_lostList order, and the user
 * cannot add or remove rows, so buttonOK_Click reads row i as m_lostList[i]. OK checks every
 * choice before it changes anything, so a rejected choice leaves the core untouched. Cancel only
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Model
{
    /// <summary>
    /// Re-mapping of lost items: the mapped signals and parameters the model no longer has (MapStatus ModelErr).
    /// Each one is moved to a model item of the same kind that has no channel yet, keeping its channel, names,
    /// units and limits, or deleted. OK writes the choices into the core (deleted items go to
    /// DeletedSettingInfoList); MappingForm.ApplyRemapping saves them.
    /// </summary>
    public partial class ReMappingForm : Form
    {
        /// <summary>
        /// These column indexes must follow the order in which InitializeComponent adds the
        /// columns.
        /// </summary>
        private const int k_col_lost = 0;
        private const int k_col_channel = 1;
        private const int k_col_target = 2;
        private const int k_col_delete = 3;

        private readonly Core m_core;
        /// <summary>
        /// This order is fixed when the form is built, and grid row i always shows entry i.
        /// </summary>
        private readonly List<SettingInfo> m_lostList;
        private DataGridView m_grid;
        private Button buttonOK;
        private Button buttonCancel;

        public ReMappingForm(Core core, Dictionary<string, SettingInfo> modelErrSettingInfo, string selectedItem)
        {
            m_core = core;
            // A null dictionary gives an empty grid, and OK then only closes the dialog.
            m_lostList = modelErrSettingInfo == null ? new List<SettingInfo>() : modelErrSettingInfo.Values.ToList();
            InitializeComponent();

            foreach (SettingInfo lost in m_lostList)
            {
                int row = m_grid.Rows.Add(lost.Name, lost.ChannelName, string.Empty, false);
                var targetCell = (DataGridViewComboBoxCell)m_grid.Rows[row].Cells[k_col_target];
                // The empty first entry lets an item stay unmapped, and it matches the
                // string.Empty that the row starts with.
                targetCell.Items.Add(string.Empty);
                targetCell.Items.AddRange(GetCandidates(lost).ToArray());
                // If no lost item has this name, the grid keeps its default current cell.
                if (lost.Name == selectedItem)
                {
                    m_grid.CurrentCell = m_grid.Rows[row].Cells[k_col_target];
                }
            }
        }

        /// <summary>
        /// Model items of the same kind as the lost item that have no channel yet.
        /// </summary>
        private IEnumerable<string> GetCandidates(SettingInfo lost)
        {
            // Without a core, the combo box only offers the empty entry.
            if (m_core == null)
            {
                return Enumerable.Empty<string>();
            }
            // Candidates are worked out once per row, so two lost rows can offer the same target;
            // OK rejects picking one twice.
            return m_core.AllSigParamSettingInfoList.Values
                .Where(s => s.Type == lost.Type && string.IsNullOrEmpty(s.ChannelName) && !(s is SettingInfoMulti))
                .Select(s => s.Name);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var targets = new List<string>();
            // This first pass only checks the choices; an early return keeps the dialog open with
            // nothing written.
            for (int row = 0; row < m_lostList.Count; row++)
            {
                string target = m_grid.Rows[row].Cells[k_col_target].Value as string;
                if (!string.IsNullOrEmpty(target))
                {
                    if (targets.Contains(target))
                    {
                        MessageBox.Show(this, "\"" + target + "\" is chosen for more than one item.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    targets.Add(target);
                }
            }

            for (int row = 0; row < m_lostList.Count; row++)
            {
                SettingInfo lost = m_lostList[row];
                string target = m_grid.Rows[row].Cells[k_col_target].Value as string;
                // A null cell value counts as unchecked.
                bool delete = m_grid.Rows[row].Cells[k_col_delete].Value is bool b && b;
                // A chosen target takes priority over Delete: a row with both set is re-mapped,
                // not just deleted.
                if (!string.IsNullOrEmpty(target))
                {
                    // The model item takes over what the user set on the lost one.
                    SettingInfo remapped = new SettingInfo(m_core.AllSigParamSettingInfoList[target]);
                    remapped.ChannelName = lost.ChannelName;
                    remapped.CustomerName = lost.CustomerName;
                    remapped.TimeHistory = lost.TimeHistory;
                    remapped.Unit = lost.Unit;
                    remapped.LowEU = lost.LowEU;
                    remapped.HighEU = lost.HighEU;
                    remapped.InitialString = lost.InitialString;
                    remapped.Alias = lost.Alias;
                    remapped.Description = lost.Description;
                    remapped.PersistentValue = lost.PersistentValue;
                    remapped.LimitActive = lost.LimitActive;
                    remapped.LowLimit = lost.LowLimit;
                    remapped.LowWarning = lost.LowWarning;
                    remapped.HighWarning = lost.HighWarning;
                    remapped.HighLimit = lost.HighLimit;
                    remapped.LowLimitAction = lost.LowLimitAction;
                    remapped.LowWarningAction = lost.LowWarningAction;
                    remapped.HighWarningAction = lost.HighWarningAction;
                    remapped.HighLimitAction = lost.HighLimitAction;
                    remapped.CheckChannelExist(remapped.ChannelName);
                    // The lost entry is removed before the new one is added to the core.
                    m_core.DeleteSettingInfo(lost.Name, lost);
                    m_core.UpdateAllSettingInfoList(new[] { remapped });
                }
                else if (delete)
                {
                    m_core.DeleteSettingInfo(lost.Name, lost);
                }
            }
            // This is set only after every row has been applied.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.m_grid = new DataGridView();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.m_grid.AllowUserToAddRows = false;
            this.m_grid.AllowUserToDeleteRows = false;
            this.m_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.m_grid.Location = new System.Drawing.Point(12, 12);
            this.m_grid.Name = "m_grid";
            this.m_grid.RowHeadersVisible = false;
            this.m_grid.Size = new System.Drawing.Size(660, 300);
            this.m_grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Lost item", ReadOnly = true });
            this.m_grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Channel", ReadOnly = true });
            this.m_grid.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = "Re-map to" });
            this.m_grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Delete", FillWeight = 30 });

            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(516, 324);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(597, 324);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.Text = "Cancel";

            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(684, 361);
            this.Controls.Add(this.m_grid);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Name = "ReMappingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Re-mapping";
            this.ResumeLayout(false);
        }
    }
}

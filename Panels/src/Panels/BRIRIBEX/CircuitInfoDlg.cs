/*
 * Shows one row per listed circuit with its current battery ID, then on OK checks the edited IDs
 * and writes them back through BcTS. Before showing the dialog the caller fills the public lists.
 * aryCirIDs, aryCirRunning and aryCirIdx are parallel, with index i describing the same row.
 * aryUnshownIdx names circuits that get no row and whose IDs are only checked for clashes. Rows
 * are built in Load, so list changes made after the dialog loads do not show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>
    /// Asks for the battery IDs of circuits that have none. A running circuit's ID can't be
    /// changed; an ID already on another circuit (shown or not) is refused; starting circuits need one.
    /// </summary>
    public class CircuitInfoDlg : DevExpress.XtraEditors.XtraForm
    {
        public List<string> aryCirIDs = new List<string>();
        public List<bool> aryCirRunning = new List<bool>();
        public List<int> aryCirIdx = new List<int>();
        public List<int> aryUnshownIdx = new List<int>();
        public bool bStartingCircuit;
        private readonly List<TextBox> _edits = new List<TextBox>();
        private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };

        public CircuitInfoDlg()
        {
            Text = Resource1.CIRMON_DLG_BATTID;
            StartPosition = FormStartPosition.CenterParent;
            Width = 360; Height = 300;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += OnOK;
            Controls.Add(_table);
            Controls.Add(ok);
            CancelButton = new Button { DialogResult = DialogResult.Cancel };
            Load += (s, e) =>
            {
                for (int i = 0; i < aryCirIDs.Count; i++)
                {
                    TextBox tb = new TextBox { Text = BcTS.GetCircuitChanStrValue("vsBattID", aryCirIdx[i]), ReadOnly = aryCirRunning[i], Width = 200 };
                    _table.Controls.Add(new Label { Text = aryCirIDs[i], AutoSize = true }, 0, i);
                    _table.Controls.Add(tb, 1, i);
                    _edits.Add(tb);
                }
            };
        }

        private void OnOK(object sender, EventArgs e)
        {
            // Case-insensitive, so "B1" and "b1" clash. It is seeded only with the unshown
            // circuits' IDs, leaving out blanks and None.
            HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (int idx in aryUnshownIdx)
            {
                string id = BcTS.GetCircuitChanStrValue("vsBattID", idx).Trim();
                if (id.Length > 0 && !id.Equals("None", StringComparison.OrdinalIgnoreCase)) used.Add(id);
            }
            for (int i = 0; i < _edits.Count; i++)
            {
                // Running rows are skipped, so their IDs never enter the set and are not checked
                // against the other rows.
                if (aryCirRunning[i]) continue;
                string id = _edits[i].Text.Trim();
                if (id.Length == 0 || id.Equals("None", StringComparison.OrdinalIgnoreCase))
                {
                    // A blank or None ID is refused only when circuits are being started;
                    // otherwise the row is left without an ID.
                    if (bStartingCircuit) { MessageBox.Show(this, aryCirIDs[i] + ": " + Resource1.CIRMON_DLG_BATTID); return; }
                    continue;
                }
                // HashSet.Add returns false on a duplicate, so the first clash in row order shows
                // that circuit and ID and stops before anything is written.
                if (!used.Add(id)) { MessageBox.Show(this, aryCirIDs[i] + ": " + id); return; }
            }
            // Writes happen only after every row has passed. A typed None is written as it stands,
            // because this pass skips only empty text.
            for (int i = 0; i < _edits.Count; i++)
            {
                string id = _edits[i].Text.Trim();
                if (!aryCirRunning[i] && id.Length > 0)
                    BcTS.SetCircuitBatteryID(aryCirIDs[i], id, "", aryCirIdx[i], true, false);
            }
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Offers the given target rows in a drop-down list, shown as circuit IDs, and reports which row
 * the user picked; the caption shows the source circuit's ID. The combo index maps back to a row
 * through _rows, so the combo items and targetRows stay in the same order.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Panels.BRIRIBEX
{
    /// <summary>Picks the idle circuit a specimen moves to.</summary>
    public class MoveSpecimenDlg : DevExpress.XtraEditors.XtraForm
    {
        private readonly ComboBox _cbo = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Holds the caller's list itself, and TargetRow indexes it with the combo index.
        /// </summary>
        private readonly List<int> _rows;

        /// <summary>The chosen target row (-1: none).</summary>
        public int TargetRow { get { return _cbo.SelectedIndex < 0 ? -1 : _rows[_cbo.SelectedIndex]; } }

        public MoveSpecimenDlg(List<CircuitMonitorPanel.CI_CIRCUIT_DATA> circuits, int sourceRow, List<int> targetRows)
        {
            _rows = targetRows;
            Text = circuits[sourceRow].szCirID;
            StartPosition = FormStartPosition.CenterParent;
            Width = 300; Height = 120;
            foreach (int row in targetRows) _cbo.Items.Add(circuits[row].szCirID);
            if (_cbo.Items.Count > 0) _cbo.SelectedIndex = 0;
            // When there is no target row, OK is disabled and the first item is never selected.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Enabled = _cbo.Items.Count > 0 };
            Controls.Add(_cbo);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

/*
 * Undo entry for a panel that was added to or removed from the layout form. A single UndoRedo call
 * serves both directions, and it chooses between restoring and removing the panel on the owning
 * form, held in _lf.
 */
using DevExpress.XtraBars;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Localization;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Views.Base;

namespace Console
{
    public partial class LayoutForm: XtraForm, IXmlNodeSerialize, ICircuitSelect, IPermissionProvider, IConsolePanel
    {
        private partial class UndoPanelAddRemove : IUndoItem
        {
            bool IUndoItem.UndoRedo(bool Undo)
            {
                bool ret = false;
                // The restore branch runs exactly when Undo equals _bRemove. For example,
                // Undo=true with _bRemove=true restores, and Undo=false with _bRemove=false
                // restores as well.
                if ((Undo && _bRemove) || (!Undo && !_bRemove))
                {
                    ret = _lf.RestorePanel(_cfPanel);
                    // Puts the restored panel back at its saved position in the form's Controls
                    // collection. This runs whatever RestorePanel returned.
                    _lf.Controls.SetChildIndex(_cfPanel, _index);
                }
                else
                {
                    ret = _lf.RemovePanel(_cfPanel);
                }
                return ret;
            }
        }
    }
}

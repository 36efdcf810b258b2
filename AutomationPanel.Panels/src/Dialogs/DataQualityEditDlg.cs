/*
 * Builds a data quality dialog whose body holds a comment memo and a status combo docked to the
 * top. The combo lists every DQ_STATE by its description. Both editors are public fields, so the
 * caller can set them and read them back.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console
{
    /// <summary>Edits the data quality status and comment of one logged point.</summary>
    public class DataQualityEditDlg : PanelDialogBase
    {
        public ComboBoxEdit cbStatus = new ComboBoxEdit();
        public MemoEdit editComment = new MemoEdit();

        public DataQualityEditDlg()
        {
            Title = PanelsResources.DATA_QUALITY_PANEL;
            // Items follow Enum.GetValues, which sorts by underlying value, so an item's index
            // matches that sorted order and not the order of the text.
            foreach (DQChannelBase.DQ_STATE s in Enum.GetValues(typeof(DQChannelBase.DQ_STATE)))
                cbStatus.Properties.Items.Add(Shared.EnumDescriptionConverter.GetDescription(s));
            AddBody(editComment);
            AddBody(cbStatus, DockStyle.Top);
        }
    }
}

/*
 * Lists the configuration dialog kinds and the members a dialog form exposes for binding data, MDI
 * hosting, showing, activating and closing.
 */
using System.Windows.Forms;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    public enum DialogTypeEnum
    {
        FWMAPortConfig,
        FWMappingFileDef,
        LabelMapping,
        FrameworkLabel,
        TestbenchLabel,
        Unit,
        ConversionTable,
        ComputationTable
    }

    interface IDialogBaseForm
    {
        object DataSource { get; set; }
        DialogTypeEnum DialogType { get; }
        /// <summary>
        /// Set-only: callers can attach a parent but not read it.
        /// </summary>
        Form MdiParent { set; }
        string ConfigName { get; }
        DialogResult DialogResult { get; set; }
        void Show();
        void Activate();
        void Close();
    }
}

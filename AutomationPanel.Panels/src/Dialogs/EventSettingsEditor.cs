using System.Windows.Forms;

namespace Console
{
    /// <summary>
    /// The event viewer settings (eventviewer.ini) in a property grid: read when opened, written
    /// back on OK.
    /// </summary>
    public class EventSettingsEditor : PanelDialogBase
    {
        readonly EventSettings _Settings = new EventSettings();

        EventSettingsEditor()
        {
            Title = "Event settings";
            ClientSize = new System.Drawing.Size(420, 320);
            _Settings.ReadWrite(true);
            AddBody(new PropertyGrid { SelectedObject = _Settings, ToolbarVisible = false });
        }

        /// <summary>Opens the editor; the settings are saved when the user presses OK.</summary>
        public static new void Show()
        {
            using (var dlg = new EventSettingsEditor())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    dlg._Settings.ReadWrite(false);
            }
        }
    }
}

using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;


namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_COMBOBOX_PANEL")]
    public class SimpleComboBoxPanel : SimpleTilePanel
    {
        public SimpleComboBoxPanel():base()
        {
            Tile = new ComboBoxPanelComboBox(this);
        }
    }
}

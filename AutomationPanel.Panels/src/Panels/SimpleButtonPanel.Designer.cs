using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_BUTTON_PANEL")]
    public class SimpleButtonPanel : SimpleTilePanel
    {
        public SimpleButtonPanel():base()
        {
            Tile = new ButtonPanelButton(this);
        }
    }
}

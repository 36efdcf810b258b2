using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_TEXT_PANEL")]
    public class SimpleTextPanel : SimpleTilePanel
    {
        public SimpleTextPanel():base()
        {
            Tile = new TextItem(this);
        }
    }
}

using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_CHANNEL_PANEL")]
    public class SimpleChannelPanel : SimpleTilePanel2
    {
        public SimpleChannelPanel():base()
        {
            Tile = new ChannelTableItem(this);
        }
    }
}

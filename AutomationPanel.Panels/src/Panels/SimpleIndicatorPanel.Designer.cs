using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;

namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_INDICATOR_PANEL")]
    public class SimpleIndicatorPanel : SimpleTilePanel
    {
        public SimpleIndicatorPanel():base()
        {
            Tile = new IndicatorPanelIndicator(this);
        }
    }
}

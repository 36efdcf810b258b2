using System.Windows.Forms;
using Console.Shared;
using PanelsResources=Console.Panels.Properties.Resources;
using Console.Panels.Components;
using DevExpress.XtraBars;

namespace Console.Panels
{
    [ConsolePanelAttribute()]
    [DisplayNameLocalized(typeof(PanelsResources), "SIMPLE_DIGITAL_METER_PANEL")]
    public class SimpleDigitalMeterPanel : SimpleTilePanel2
    {
        public SimpleDigitalMeterPanel():base()
        {
            Tile = new DigitalMeter(this);
            
            barManager1.SetPopupContextMenu(this, popupMenu1);
            menuEditLimits.ItemClick += new ItemClickEventHandler(MenuEditLimits_ItemClick);
        }
        private void MenuEditLimits_ItemClick(object sender, ItemClickEventArgs e)
        {
            DigitalMeter cDigital = panelTile.Controls[0] as DigitalMeter;
            if (cDigital == null) return;

            base.EditChannelLimits(cDigital.Channel);
        }
    }
}

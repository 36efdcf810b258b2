/*
 * Adds a HideUndefinedValues option to the single-tile panel and saves it on the same node as the
 * base panel's data.
 */
using System;
using System.Windows.Forms;
using Console.Shared;
using System.Drawing.Design;
using PanelsResources=Console.Panels.Properties.Resources;

namespace Console.Panels
{
    public class SimpleTilePanel2 : SimpleTilePanel, ITilePanel2, IXmlNodeSerialize
    {
        bool _HideUndefinedValues = false;

        void IXmlNodeSerialize.ReadWrite(bool Read, System.Xml.XmlNode node)
        {
            // The flag is read or written before the shared helper runs, and that helper then
            // clears the dirty flags, so loading it does not leave the panel marked as changed.
            Xml.ReadWritePropertyElement<bool>(Read, node, this, "HideUndefinedValues", _HideUndefinedValues);
            ReadWriteHelper(Read, node);
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(PanelsResources), "TILE_PANEL_HIDE_UNDEFINED_VALUES")]
        [DescriptionLocalized(typeof(PanelsResources), "TILE_PANEL_HIDE_UNDEFINED_VALUES_DESC")]
        [ConsoleBrowsable(true,false)]
        public bool HideUndefinedValues
        {
            get
            {
                return _HideUndefinedValues;
            }
            set 
            {
                // Marks the panel dirty so the new value gets saved.
                _HideUndefinedValues = value;
                ((IConsolePanel)this).IsDirty = true;
            }
        }
    }
}

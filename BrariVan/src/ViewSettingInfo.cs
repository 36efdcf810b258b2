/*
 * Holds number display options for a property grid, grouped under the ViewSetting category.
 * RefreshProperties.All makes the grid re-read all properties after any one changes. DecimalDigits
 * starts at 6, and the padding settings start off and at zero.
 */
using System.ComponentModel;

namespace BrariVan
{
    [RefreshPropertiesAttribute(RefreshProperties.All)]
    public class ViewSettingInfo
    {
        private BaseNumberType baseNumber;
        private bool zeroPadding;
        private int zeroPaddingDigits;
        private int decimalDigits = 6;

        [CategoryAttribute("ViewSetting")]
        public BaseNumberType BaseNumber {
            get { return baseNumber; }
            set { baseNumber = value; }
        }

        [CategoryAttribute("ViewSetting")]
        public bool ZeroPadding
        {
            get { return zeroPadding; }
            set { zeroPadding = value; }
        }

        [CategoryAttribute("ViewSetting")]
        public int ZeroPaddingDigits
        {
            set { zeroPaddingDigits = value; }
            get { return zeroPaddingDigits; }
        }

        [CategoryAttribute("ViewSetting")]
        public int DecimalDigits
        {
            set { decimalDigits = value; }
            get { return decimalDigits; }
        }

    }
}

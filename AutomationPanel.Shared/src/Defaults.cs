/*
 * Holds one shared default Tahoma 8.25 font and the name of the default DevExpress skin.
 */
using System;
using System.Drawing;

namespace Console.Shared
{
    public struct Defaults
    {
        static Font _DefaultFont = new Font("Tahoma", 8.25f);

        public static Font DefaultFont
        { get { return _DefaultFont; } }

        // Default DevExpress Skin
        public static string SkinAP = "AP Default";
    }
}

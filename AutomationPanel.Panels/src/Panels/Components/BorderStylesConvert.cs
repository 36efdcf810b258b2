/*
 * Maps border styles both ways between the value kept in the layout (Console.Shared.BorderStyles)
 * and the editor controls' BorderStyles. The seven named styles match one to one; any other value
 * in either direction becomes Default.
 */
using Console.Shared;
using EditBorderStyles = DevExpress.XtraEditors.Controls.BorderStyles;

namespace Console.Panels.Components
{
    /// <summary>
    /// The tiles' border style (Console.Shared.BorderStyles, kept in the layout) and the same style
    /// as the editor controls take it, style by style.
    /// </summary>
    static class BorderStylesConvert
    {
        public static EditBorderStyles ToEdit(BorderStyles s)
        {
            switch (s)
            {
                case BorderStyles.NoBorder: return EditBorderStyles.NoBorder;
                case BorderStyles.Simple: return EditBorderStyles.Simple;
                case BorderStyles.Flat: return EditBorderStyles.Flat;
                case BorderStyles.HotFlat: return EditBorderStyles.HotFlat;
                case BorderStyles.UltraFlat: return EditBorderStyles.UltraFlat;
                case BorderStyles.Style3D: return EditBorderStyles.Style3D;
                case BorderStyles.Office2003: return EditBorderStyles.Office2003;
                // Default itself and any value not listed above come back as the editors' Default,
                // so the result is always one of the seven named styles or Default.
                default: return EditBorderStyles.Default;
            }
        }

        public static BorderStyles FromEdit(EditBorderStyles s)
        {
            switch (s)
            {
                case EditBorderStyles.NoBorder: return BorderStyles.NoBorder;
                case EditBorderStyles.Simple: return BorderStyles.Simple;
                case EditBorderStyles.Flat: return BorderStyles.Flat;
                case EditBorderStyles.HotFlat: return BorderStyles.HotFlat;
                case EditBorderStyles.UltraFlat: return BorderStyles.UltraFlat;
                case EditBorderStyles.Style3D: return BorderStyles.Style3D;
                case EditBorderStyles.Office2003: return BorderStyles.Office2003;
                // Mirrors ToEdit, so FromEdit(ToEdit(s)) returns s for the seven named styles and
                // Default for everything else.
                default: return BorderStyles.Default;
            }
        }
    }
}

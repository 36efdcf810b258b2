/*
 * Shows a standard message box, owned by the given window when one is passed and unowned when the
 * owner is null; the four-argument form shows no icon.
 */
using System.Windows.Forms;

namespace NordaTec.VELBELIA.Utility
{
    /// <summary>
    /// Message box shown over its owner window.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A null owner falls back to the overload that takes no owner window.
            if (owner == null)
                return MessageBox.Show(text, caption, buttons, icon);
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}

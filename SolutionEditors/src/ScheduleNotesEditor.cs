/*
 * A Scintilla editor that fills its parent, uses the shared default font on WhiteSmoke, and turns
 * off Scintilla's own popup menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ScintillaNET;


namespace SolutionEditors
{
    internal class ScheduleNotesEditor : Scintilla
    {
        public ScheduleNotesEditor()
        {
            this.InitializeComponent();
            InitContextMenu();
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Top = 0;
            this.Left = 0;
            this.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.Dock = DockStyle.Fill;
            this.Font = Console.Shared.Defaults.DefaultFont;
            this.BackColor = Color.WhiteSmoke;
        }

        private void InitContextMenu()
        {
            this.UsePopup(PopupMode.Never);
        }
    }
}

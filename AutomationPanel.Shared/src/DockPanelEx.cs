/*
 * Extends the DevExpress DockPanel so that outside code can read the protected DockLayout of a
 * panel or of its parent panel, and can find the nearest enclosing DockPanelEx of any control.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;

namespace Console.Shared
{
    public class DockPanelEx : DockPanel
    {
        public DockPanelEx() : base() { }

        public DockPanelEx(bool createControlContainer, DockingStyle dock, DockManager dockManager) : base(createControlContainer, dock, dockManager)
        {
        }

        // HACK - to access the protected Layout property
        public DockLayout GetDockLayout()
        {
            return DockLayout;
        }

        // Return the Parent's DockLayout
        public DockLayout GetTabLayout()
        {
            // Returns null when the direct parent is not a DockPanelEx, including when there is no
            // parent.
            DockPanelEx parent = Parent as DockPanelEx;
            if (parent == null)
                return null;

            return parent.GetDockLayout();
        }

        // Get the parent DockPanel - to access notepad layout info
        public static DockPanelEx Closest(Control c)
        {
            // The search starts at c's parent, so c itself is never returned even if it is a
            // DockPanelEx; null comes back when c is null or no ancestor is a DockPanelEx.
            while (c != null)
            {
                DockPanelEx parent = c.Parent as DockPanelEx;
                if (parent != null)
                    return parent;
                else
                    c = c.Parent;
            }

            return null;
        }
    }
}

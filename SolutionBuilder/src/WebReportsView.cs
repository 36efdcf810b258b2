/*
 * Lists the solution's web reports in a tree edited through WebReportEditor, and adds a Preview
 * button that is enabled whenever there is a context item; the button previews through the current
 * editor.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SolutionData;
using Console.Shared;
using DevExpress.XtraLayout;
using SolutionEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using System.Runtime.Serialization.Json;

namespace SolutionBuilder
{
    class WebReportsView : TreeView
    {
        BarButtonItem btnPreview;

        public WebReportsView()
        {
            Construct(Solution.WebReports, typeof(WebReportEditor), true, "WebReports", false, false, true, true, true, true, true, true, true, true, true, true, true, false, int.MaxValue, -1, false, null, true, true);

            btnPreview = AddButton(Resources.PREVIEW, "Preview");
        }
        protected override void EnableMenuItems(bool DisableAll = false)
        {
            // This returns early until the constructor has created the Preview button.
            if (btnPreview == null)
                return;

            base.EnableMenuItems(DisableAll);

            bool fActive = !DisableAll && ContextSolutionItem != null;
            btnPreview.Enabled = fActive;
        }

        protected override bool HandleCommand(string Command)
        {
            // The match is case-sensitive; the preview goes to the current editor, and nothing
            // happens when that editor is not a WebReportEditor, though the command still counts
            // as handled.
            if (string.Compare("Preview", Command) == 0)
            {
                (_Editor as WebReportEditor)?.Preview();
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}

/*
 * Shows the solution's limit collection as a tree edited with LimitGroupsEditor. All behaviour
 * comes from the single base Construct call, which also receives Solution.Limits.LegacyMode among
 * its flags.
 */
using System.Windows.Forms;
using Console;
using SolutionData;
using DevExpress.XtraBars;
using SolutionEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace SolutionBuilder
{
    public class LimitGroupsView : TreeView
    {
        public LimitGroupsView(string RootLabel)
        {
            Construct(
              Solution.Limits, typeof(LimitGroupsEditor),
              true, RootLabel,
              true, false, true, true, false, true, true, false,
              true, false, true, true, true, true,
              int.MaxValue, -1, Solution.Limits.LegacyMode
              , false, true
              , true
              );
        }
    }
}

/*
 * Shows the Calc10Hz collection as a tree and lets no item in it be removed. It custom-draws
 * script nodes in red when the shared build-error list reports an error for that script name, and
 * in black otherwise.
 */
using System;
using System.Windows.Forms;


using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using System.Drawing;

using SolutionData;

namespace SolutionBuilder
{
	class CircuitCalcGroupView : TreeView
	{
		public CircuitCalcGroupView(string Text)
		{
			Construct(Solution.Calc10Hz, typeof(SolutionEditors.CalcEditor), false, Text, true, false, false, false, false, true,true, false, true, false, true, false, false, false, int.MaxValue);

			// The draw handler is attached once for each entry in _Modules, and always to the same
			// tree control, so cells are custom-drawn only when _Modules has at least one entry.
			foreach(var kv in _Modules)
			{
				((_Tree.Control) as TreeList).CustomDrawNodeCell += Tl_CustomDrawNodeCell;
			}
		}

		private void Tl_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{

			Script s = e.Node.Tag as Script;
			if(s != null)
			{

				// The original colour is put back after DefaultDraw so the red or black affects
				// only this cell. Handled stops the tree from painting the cell a second time.
				// Nodes whose Tag is not a Script fall through to normal drawing.
				Color Orgc = e.Appearance.ForeColor;
				if (Console.Shared.BuildErrors.ScriptHasBuildError(s.Name))
					e.Appearance.ForeColor = Color.Red;
				else
					e.Appearance.ForeColor =  Color.Black;
				e.DefaultDraw();
				e.Appearance.ForeColor = Orgc;
				e.Handled = true;
				return;
			}

		}

		/// <summary>
		/// Returning false blocks removal for every item in this view, whatever its type.
		/// </summary>
		public override bool CanRemove(SolutionItem si)
		{
			return false;
		}
		
		}//class

}//namespace

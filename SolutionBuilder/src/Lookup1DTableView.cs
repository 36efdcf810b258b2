/*
 * Shows the solution's one-dimensional lookup tables in a tree, grouped by module; the base
 * Construct call sets it up and FillList fills it. "Add" and "Duplicate" commands build a new
 * table, wrap it in an UndoAddRemove item that is recorded and then run, and re-sort the group's
 * tree node. Both commands first check the table count against MAX_LOOKUP_TABLES. When an undo or
 * redo brings a module table back, UndoCalled puts it into its group node again if the node lacks
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

using SolutionData;

using _S = SolutionEditors;

namespace SolutionBuilder
{
	internal class Lookup1DTableView : TreeView
	{
		public Lookup1DTableView()
		{
			Construct(
				Solution.Lookup1DTables,
				typeof(_S.Lookup1DTableEditor),
				false,
				Resources.TABLES_1D,
				false,
				true,
				true,
				true,
				false,
				true,
				false,
				false,
				true,
				false,
				true,
				true,
				true,
				false,
				int.MaxValue,
				-1,
				false,
				true,
				true,
				true);

			FillList();
		}

		/// <summary>
		/// Adds each table that FilterFile does not skip, whose ModuleID equals the module prefix,
		/// and that is not yet in ModuleItems. Recording it in ModuleItems stops the same table
		/// being added twice by calls that share the set.
		/// </summary>
		protected override void FillModuleItems(Module mod, GroupItem giParent, Dictionary<string, SolutionItem> CollectionItems, HashSet<SolutionItem> ModuleItems)
		{
			foreach(Lookup1DTable lut in _BindingList)
			{
				if (FilterFile(lut))
					continue;

				if (lut.ModuleID != mod.prefix)
					continue;

				if (ModuleItems.Contains(lut))
					continue;

				AddSolutionItem(lut, giParent);
				ModuleItems.Add(lut);
			}
		}

		/// <summary>
		/// Counts the tables in the collection. At or above MAX_LOOKUP_TABLES it shows the
		/// duplicate or the add message, chosen by bDuplicate, and returns false.
		/// </summary>
		private bool CanAddLookup1DTable(bool bDuplicate)
		{
			int i_CreatedAndImportedLut1DTables = (_Collection as Lookup1DTablesCollection).List.Count;

			if (i_CreatedAndImportedLut1DTables >= Console.Shared.calneNixLimits.MAX_LOOKUP_TABLES)
			{
				if (bDuplicate)
					Solution.MsgBox(string.Format(Resources.ERR_LOOKUP_1DTABLE_CANNOT_DUPLICATE, Console.Shared.calneNixLimits.MAX_LOOKUP_TABLES));
				else
					Solution.MsgBox(string.Format(Resources.ERR_LOOKUP_1DTABLE_CANNOT_ADD, Console.Shared.calneNixLimits.MAX_LOOKUP_TABLES));

				return false;
			}

			return true;
		}

		protected override bool HandleCommand(string Command)
		{
			if (string.Compare("Add", Command, true) == 0)
			{
				// A refused add still returns true, so the command counts as handled and never
				// reaches base.HandleCommand.
				if (!CanAddLookup1DTable(false))
					return true;

				GroupItem gi = ContextGroupItem;

				if (gi != null)
				{
					//Add
					Lookup1DTablesCollection lutDefColl = _Collection as Lookup1DTablesCollection;
					// For example, base name "X" in a module with prefix "M" gives the seed
					// "MNewX", which GetNewLookupTableDefualtName then turns into the final name.
					string sName = @"New" + lutDefColl.BaseName;
					
					if (gi.Module != null)
						sName = gi.Module.prefix + sName;

					Lookup1DTable lut = new Lookup1DTable(lutDefColl, lutDefColl.GetNewLookupTableDefualtName(sName));

					if (gi.Module != null)
					{
						lut.ModuleName = gi.Module.DisplayName;
						lut.ModuleID = gi.Module.prefix;
						lut.SubDir = gi.Module.SubDir;
						lut.FilePath = Console.Shared.INI.Read("", "$SUPPORTDIR\\Modules\\", "") + gi.Module.SubDir + @"\VXI\tables.cfg";
						AddSolutionItem(lut, gi);
					}
					else
					{
						lut.ModuleName = "Solution";
					}

					// Seeds the table with two tab-separated lines, 0 to 0 and 1 to 1, before
					// BuildGridData builds the grid from them.
					lut.AddLine("0" + "\t" + "0");
					lut.AddLine("1" + "\t" + "1");
					lut.BuildGridData();
					lut.Collection = _Collection;

					// The add is not done directly: it is recorded as an undo item and then
					// applied through UndoRedo(false).
					UndoAddRemove undo = new UndoAddRemove(_Collection, true, lut, gi.Module);
					AddUndo(undo);
					undo.UndoRedo(false);

					TreeListNode tln = gi.Tag as TreeListNode;
					tln.Expand(false);

					//Keeps the sorting of added item(s)
					_Tree.Sort(tln, false);

					// After sorting, looks for the node whose first column equals the new table's
					// decorated display name and selects it.
					foreach(TreeListNode node in tln.Nodes)
					{
						if (node.GetValue(0).ToString() == lut.DisplayNameDecorated)
						{
							_Tree.SelectItem(node);
							break;
						}
					}
				}

				return true;
			}
			else if (string.Compare("Duplicate", Command, true) == 0)
			{
				if (!CanAddLookup1DTable(true))
					return true;

				GroupItem gi = ContextGroupItem;

				if (gi != null)
				{
					//Add
					Lookup1DTablesCollection lutDefColl = _Collection as Lookup1DTablesCollection;
					SolutionItem solutionItem = ContextSolutionItem;
					Lookup1DTable lutOrg = solutionItem as Lookup1DTable;
					Lookup1DTable lut = new Lookup1DTable(lutDefColl, lutDefColl.GetNewLookupTableDefualtName(solutionItem.Name));

					//Get back XParams and gridData from original lut
					lut.XParam = lutOrg.XParam;
					// gridData goes through Copy() for the duplicate, while XParam is assigned as
					// is.
					lut.gridData = lutOrg.gridData.Copy();

					if (gi.Module != null)
					{
						lut.ModuleName = lutOrg.ModuleName;
						lut.ModuleID = lutOrg.ModuleID;
						lut.SubDir = lutOrg.SubDir;
						lut.FilePath = lutOrg.FilePath;
						AddSolutionItem(lut, gi);
					}
					else
					{
						lut.ModuleName = "Solution";
					}

					lut.Collection = _Collection;

					UndoAddRemove undo = new UndoAddRemove(_Collection, true, lut, gi.Module);
					AddUndo(undo);
					undo.UndoRedo(false);

					TreeListNode tln = gi.Tag as TreeListNode;
				
					//Keeps the sorting of added item(s)
					_Tree.Sort(tln, false);
				}

				return true;
			}

			return base.HandleCommand(Command);
		}

		/// <summary>
		/// Returns false for items that are not UndoAddRemove, have no module, or do not hold a
		/// Lookup1DTable.
		/// </summary>
		public override bool UndoCalled(bool Undo, Console.Shared.IUndoItem Item)
		{
			UndoAddRemove undo = Item as UndoAddRemove;
			if (undo == null)
				return false;

			if (undo.Module == null)
				return false;

			Lookup1DTable lut1DTable = undo.Item as Lookup1DTable;
			if (lut1DTable == null)
				return false;

			// Only handles the cases where the table must reappear: redoing an add or undoing a
			// remove. The group is looked up by module with an empty SubDir.
			if ((undo.IsAdd && !Undo) || (!undo.IsAdd && Undo))
			{
				GroupItem gi = null;
				GroupKey gk;
				gk.Module = undo.Module;
				gk.SubDir = "";

				if (_Groups.TryGetValue(gk, out gi) && gi != null)
				{
					//Add if item is not already in the collection
					object oTreeItem = _Tree.FindSolutionItem(gi.Tag, lut1DTable);

					if (oTreeItem == null)
					{
						AddSolutionItem(lut1DTable, gi);

						TreeListNode tln = gi.Tag as TreeListNode;
						//Keeps the sorting of added item(s)
						_Tree.Sort(tln, false);
					}
				}

				return true;
			}
			return false;
		}
	}
}

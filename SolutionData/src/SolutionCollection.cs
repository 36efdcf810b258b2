/*
 * Computes and sets dirty state for solution collections. A collection is dirty when its undo
 * manager is dirty or any contained SolutionItem is dirty. SetDirty changes only the undo manager,
 * while SetDirtyElements sets every item's flag.
 */
namespace SolutionData
{
	public class AddRemoveItemModule
	{
		public object Item;
		public Module Module;
		public bool AutoPrefixMIDforNewItem = true;
	}

	public static class SolutionCollectionHelper
	{
		public static bool GetDirty( this ISolutionCollection sc )
		{
			if ( sc.UndoManager != null && sc.UndoManager.IsDirty )
				return true;

			// When Items is not an enumerable of SolutionItem, it counts as clean.
			var IEnum = sc.Items as System.Collections.Generic.IEnumerable<SolutionItem>;
			if ( IEnum == null )
				return false;
			foreach ( SolutionItem si in IEnum )
				if ( si.IsDirty )
					return true;
			return false;
		}

		public static void SetDirty( this ISolutionCollection sc, bool bDirty )
		{
			if ( sc.UndoManager != null )
				sc.UndoManager.IsDirty = bDirty;
		}

		public static void SetDirtyElements( ISolutionCollection sc, bool bDirty )
		{
			var IEnum = sc.Items as System.Collections.Generic.IEnumerable<SolutionItem>;
			if ( IEnum == null )
				return;
			foreach ( SolutionItem si in IEnum )
				si.IsDirty = bDirty;
		}
	}
}

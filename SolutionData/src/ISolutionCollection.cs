namespace SolutionData
{
	using System.Collections.Generic;
	using System.Windows.Forms;
	using Console;
	using Console.Shared;

	public enum FindItemReason
	{
		Find,
		NameInUse,
		// names SolutionBuilder uses: a look-up of an item to select, and the name check of a rename
		FindToSelect = Find,
		Rename = NameInUse,
		RenameError = NameInUse,
		// names SolutionEditors uses: a name check for a new item, a look-up by file name, a
		// procedure looked up for the build
		ByName = NameInUse,
		FileName = Find,
		Compile = Find,
		// a picklist looked up by its name (OptionPageItem)
		Name = Find,
		// a look-up by name that changes nothing (TestStatusDisplay)
		Inquire = Find
	}

	public interface ISolutionCollection
	{
		/// <summary>
		/// Clone may carry an existing item to copy into the new one under SubDir.
		/// </summary>
		object AddNew(string SubDir, object Clone);
		void Remove(object Item);
		/// <summary>
		/// Reason lets the lookup tell a plain search apart from a check that a name is already in
		/// use.
		/// </summary>
		object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find);
		/// <summary>
		/// Returns false when saving fails, so callers can keep the dirty state.
		/// </summary>
		bool Save();
		object Items { get; }
		UndoManager UndoManager { get; }
		bool IsDirty { get; set; }
		string CopyPasteFormat { get; }
	}

	public interface ISolutionCollection2
	{
		/// <summary>
		/// Subdirectories are held per module in a set, so each name appears once.
		/// </summary>
		HashSet<string> GetSubDirs(Module m);
		void AddSubDir(Module m, string SubDir);
		void RemoveSubDir(Module m, string SubDir);
	}

	public interface ISolutionCollection3
	{
		/// <summary>
		/// These properties are write-only; the collection receives file sets but never exposes
		/// them.
		/// </summary>
		HashSet<string> FilesAdded
		{
			set;
		}
		HashSet<string> FilesDeleted
		{
			set;
		}
	}
}

/*
 * Pairs a tile bar item with a root folder, a path relative to it and an optional
 * object-and-string pair, and joins the two paths on demand.
 */
using System.Collections.Generic;
using DevExpress.XtraBars.Navigation;
using SolutionData;

namespace SolutionBuilder
{
	public class MRUItem
	{
		public TileBarItem _Item;
		public string _Root;
		public string _FilePath;
		KeyValuePair<object, string>? _FileID;

		public MRUItem(TileBarItem Item, string Root, string FilePath, KeyValuePair<object, string>? FileID = null)
		{
			_Item = Item;
			_Root = Root;
			_FilePath = FilePath;
			_FileID = FileID;
		}

		public TileBarItem Item { get { return _Item; } }
		public string Root { get { return _Root; } }
		public string FilePath { get { return _FilePath; } }
		public KeyValuePair<object, string>? FileID { get { return _FileID; } }

		public string FullPath
		{
			get
			{
				// An empty or null relative path gives the root alone; otherwise the two are
				// joined with a backslash, so root "R" and path "a.xml" give "R\a.xml".
				if (string.IsNullOrEmpty(_FilePath))
					return _Root;
				return _Root + @"\" + _FilePath;
			}
		}
	}
}

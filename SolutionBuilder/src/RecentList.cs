using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolutionBuilder
{
	/// <summary>
	/// Recently used solution; a leading '*' marks a pinned entry
	/// </summary>
	public class RecentItem
	{
		public string Name;
		public bool Pinned;

		public RecentItem(string Value)
		{
			FromString(Value);
		}

		public override string ToString()
		{
			return (Pinned ? "*" : "") + Name;
		}

		public void FromString(string Value)
		{
			// Value must be non-empty, or Value[0] throws.
			Pinned = Value[0] == '*';
			Name = Pinned ? Value.Substring(1) : Value;
		}
	}

	/// <summary>
	/// Short list of recently used solutions, stored as a '?' separated string
	/// </summary>
	public class RecentList : List<RecentItem>
	{
		public void FromString(string Value)
		{
			Clear();
			string sList = Value.Trim();
			if (!string.IsNullOrEmpty(sList))
			{
				foreach (string sEntry in sList.Split('?'))
				{
					RecentItem ri = new RecentItem(sEntry);
					// Keep only solutions that still exist
					if (Directory.Exists(Path.Combine(SolutionData.Solution.SystemDir, ri.Name)))
						base.Add(ri);
				}
			}
			// Trimmed after filtering, so missing solutions do not use up any of the three slots.
			Trim();
		}

		public override string ToString()
		{
			return string.Join("?", this);
		}

		// Moves an existing entry to the top, or adds a new one there
		public void Add(string Name)
		{
			// Names match case-insensitively.
			int index = FindIndex(x => string.Compare(Name, x.Name, true) == 0);
			// An index of 0 means the entry is already on top and nothing changes. A moved entry
			// keeps its pinned flag.
			if (index > 0)
			{
				Insert(0, this[index]);
				// Inserting at 0 shifts the old entry down one place, e.g. an entry at 2 is now at
				// 3.
				RemoveAt(index + 1);
			}
			else if (index < 0)
			{
				Insert(0, new RecentItem(Name));
				// Only an addition can push the list past the limit.
				Trim();
			}
		}

		public void Pin(string Name, bool Pinned)
		{
			RecentItem ri = this.FirstOrDefault(x => string.Compare(Name, x.Name, true) == 0);
			if (ri != null)
				ri.Pinned = Pinned;
		}

		void Trim()
		{
			if (Count > _MaxItems)
				RemoveRange(_MaxItems, Count - _MaxItems);
		}

		int _MaxItems = 3;
	}
}

/*
 * Compares ListView items by the text of one sub-item column, for use as a ListView sorter; the
 * column and the order can be changed between sorts.
 */
using System.Collections;
using System.Windows.Forms;

namespace NordaTec.Components.ModelDef
{
	internal class ListViewItemSort : IComparer
	{
		public const int K_SORTINDEX_INVALID = -1;

		private int _ColumnIndex = K_SORTINDEX_INVALID;
		private SortOrder _Order;

		public ListViewItemSort()
			: this(K_SORTINDEX_INVALID, SortOrder.None)
		{
			
		}

		public ListViewItemSort(int columnIndex, SortOrder order)
		{
			ColumnIndex = columnIndex;
			Order = order;
		}

		public int ColumnIndex
		{
			get
			{
				return _ColumnIndex;
			}
			set
			{
				_ColumnIndex = value;
			}
		}

		public SortOrder Order
		{
			get
			{
				return _Order;
			}
			set
			{
				_Order = value;
			}
		}

		/// <summary>
		/// Returns 0 when Order is None or the column index is -1 or less. Otherwise the two
		/// sub-item texts are compared with string.Compare, using the current culture. Items that
		/// are not ListViewItems, or that lack the column, compare as empty text. Descending
		/// negates the result, so "b" against "a" becomes negative.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (_Order == SortOrder.None)
			{
				return 0;
			}

			int result = 0;

			int columnIndex = _ColumnIndex;
			if (columnIndex > K_SORTINDEX_INVALID)
			{
				ListViewItem itemx = x as ListViewItem;
				ListViewItem itemy = y as ListViewItem;

				string subItemTextx = GetSubItemText(itemx, columnIndex);
				string subItemTexty = GetSubItemText(itemy, columnIndex);
				result = string.Compare(subItemTextx, subItemTexty);
			}

			if (_Order == SortOrder.Descending)
			{
				result *= -1;
			}

			return result;
		}

		private string GetSubItemText(ListViewItem item, int index)
		{
			if ((item != null) && (item.SubItems.Count > index))
			{
				return item.SubItems[index].Text;
			}

			return string.Empty;
		}

	}
}

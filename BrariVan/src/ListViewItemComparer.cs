/*
 * Orders ListView items by the integer in their text, so numbers sort by value rather than
 * alphabetically; int.Parse throws when an item's text isn't an integer.
 */
using System.Collections;
using System.Windows.Forms;

namespace BrariVan
{
    public class ListViewItemComparer : IComparer
    {
        public ListViewItemComparer()
        {
        }
        public int Compare(object x, object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;

            int number1 = int.Parse(item1.Text);
            int number2 = int.Parse(item2.Text);

            return number1 - number2;
        }
    }
}

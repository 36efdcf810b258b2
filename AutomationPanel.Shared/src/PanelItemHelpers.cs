using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Console.Shared
{
    /// <summary>Moving items (tiles, gauges, bars) inside a panel, and finding a panel's host.</summary>
    public static class PanelItemHelper
    {
        /// <summary>
        /// Where an item moved by Offset would go: in a table the cell Offset columns (Horizontal)
        /// or rows away, else Offset places in the control order; false when that is outside the items
        /// (the panels' spare last cell included).
        /// </summary>
        private static bool Target(Control.ControlCollection Controls, Control Item, int Offset, bool Horizontal, out TableLayoutPanelCellPosition Cell, out int Index)
        {
            Cell = new TableLayoutPanelCellPosition();
            Index = -1;
            if (Item == null || Offset == 0 || !Controls.Contains(Item)) return false;
            var tbl = Controls.Owner as TableLayoutPanel;
            if (tbl != null)
            {
                var pos = tbl.GetPositionFromControl(Item);
                Cell = Horizontal ? new TableLayoutPanelCellPosition(pos.Column + Offset, pos.Row) : new TableLayoutPanelCellPosition(pos.Column, pos.Row + Offset);
                return (Horizontal ? Cell.Column : Cell.Row) >= 0 && (Horizontal ? Cell.Column : Cell.Row) < Controls.Count;
            }
            Index = Controls.GetChildIndex(Item) + Offset;
            return Index >= 0 && Index < Controls.Count;
        }

        public static bool CanMoveItem(Control.ControlCollection Controls, Control Item, int Offset, bool Horizontal = false)
        {
            TableLayoutPanelCellPosition cell;
            int index;
            return Target(Controls, Item, Offset, Horizontal, out cell, out index);
        }

        /// <summary>Moves the item (swapping places with the item there); false when it can't move.</summary>
        public static bool MoveItem(Control.ControlCollection Controls, Control Item, int Offset, bool Horizontal = false)
        {
            TableLayoutPanelCellPosition cell;
            int index;
            if (!Target(Controls, Item, Offset, Horizontal, out cell, out index)) return false;
            var tbl = Controls.Owner as TableLayoutPanel;
            if (tbl != null)
            {
                var old = tbl.GetPositionFromControl(Item);
                Control other = tbl.GetControlFromPosition(cell.Column, cell.Row);
                tbl.SuspendLayout();
                if (other != null) tbl.SetCellPosition(other, old);
                tbl.SetCellPosition(Item, cell);
                // The control order swaps too: the panels renumber and save their items in that order.
                if (other != null) { int i = Controls.GetChildIndex(Item); Controls.SetChildIndex(Item, Controls.GetChildIndex(other)); Controls.SetChildIndex(other, i); }
                tbl.ResumeLayout(true);
                return true;
            }
            Controls.SetChildIndex(Item, index);
            return true;
        }

        /// <summary>The host of the panel a control sits in (its frame), or null.</summary>
        public static IConsolePanelHost FindConsolePanelHost(Control c)
        {
            for (Control p = c?.Parent; p != null; p = p.Parent)
            {
                var host = p as IConsolePanelHost;
                if (host != null) return host;
            }
            return null;
        }

        /// <summary>The innermost item under a screen point that shows properties in the Console ([ConsoleBrowsable] ones), else the panel.</summary>
        public static object GetConsoleBrowsableObjectAtPoint(this Control Panel, Point ScreenPoint)
        {
            object found = Panel;
            Control c = Panel;
            while (c != null)
            {
                Control child = c.GetChildAtPoint(c.PointToClient(ScreenPoint));
                if (child == null) break;
                if (child.GetType().GetProperties().Any(p => Attribute.IsDefined(p, typeof(ConsoleBrowsableAttribute)))) found = child;
                c = child;
            }
            return found;
        }
    }

    /// <summary>Panel items on the clipboard: "Items/Item" with the item's type and its "Properties".</summary>
    public static class ClipboardHelper
    {
        public static void CopyItem(string Format, IXmlNodeSerialize Item, IDataObject Data = null)
        {
            CopyItems(Format, Item == null ? new IXmlNodeSerialize[0] : new[] { Item }, Data);
        }

        public static void CopyItems<T>(string Format, IEnumerable<T> Items, IDataObject Data = null)
        {
            var doc = new XmlDocument();
            XmlNode root = doc.AppendChild(doc.CreateElement("Items"));
            foreach (T o in Items)
            {
                var item = o as IXmlNodeSerialize;
                if (item == null) continue;
                XmlNode n = root.AppendChild(doc.CreateElement("Item"));
                Xml.WriteChildElement(n, "ItemType", item.GetType().AssemblyQualifiedName);
                XmlNode p = n.AppendChild(doc.CreateElement("Properties"));
                item.ReadWrite(false, p);
            }
            if (Data != null) Data.SetData(Format, doc.OuterXml);
            else Clipboard.SetData(Format, doc.OuterXml);
        }
    }

    public static class GridViewHelper
    {
        /// <summary>Ctrl+V in a grid: the clipboard text (tab/line separated) goes into the cells from the focused one on.</summary>
        public static void HandleGridViewPaste(object sender, KeyPressEventArgs e)
        {
            var view = sender as GridView;
            if (view == null || e.KeyChar != (char)22 || !Clipboard.ContainsText()) return;
            var cols = view.VisibleColumns.Cast<GridColumn>().ToList();
            int col0 = cols.IndexOf(view.FocusedColumn);
            int row = view.FocusedRowHandle;
            if (col0 < 0 || row < 0) return;
            foreach (string line in Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
            {
                if (row >= view.RowCount) break;
                string[] cells = line.Split('\t');
                for (int i = 0; i < cells.Length && col0 + i < cols.Count; i++)
                    if (cols[col0 + i].OptionsColumn.AllowEdit)
                        view.SetRowCellValue(row, cols[col0 + i], cells[i]);
                row++;
            }
            e.Handled = true;
        }

        /// <summary>The rows of the grid's view as text: the column captions, then one line a row, tab separated.</summary>
        public static void ExportToFile(GridControl Grid, string FileName)
        {
            var view = Grid.MainView as GridView;
            var sb = new StringBuilder();
            if (view != null)
            {
                var cols = view.VisibleColumns.Cast<GridColumn>().ToList();
                sb.AppendLine(string.Join("\t", cols.Select(c => c.GetCaption())));
                for (int r = 0; r < view.RowCount; r++)
                    sb.AppendLine(string.Join("\t", cols.Select(c => view.GetRowCellDisplayText(r, c))));
            }
            File.WriteAllText(FileName, sb.ToString(), Encoding.UTF8);
        }
    }

    /// <summary>Sends a button's message: "slot>>message" by mailslot, an http address by a web request, other text to the Console.</summary>
    public static class MessageHelper
    {
        public static bool Send(string Message)
        {
            if (string.IsNullOrEmpty(Message)) return false;
            if (Message.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var req = System.Net.WebRequest.Create(Message);
                    using (req.GetResponse()) { }
                    return true;
                }
                catch (System.Net.WebException) { return false; }
                catch (UriFormatException) { return false; }
            }
            int sep = Message.IndexOf(">>", StringComparison.Ordinal);
            string slot = sep >= 0 ? Message.Substring(0, sep) : @"\\.\mailslot\Softpanel";
            string text = sep >= 0 ? Message.Substring(sep + 2) : Message;
            return Mailbox.Send(AppInfo.Name, slot, text) == 0;
        }
    }
}

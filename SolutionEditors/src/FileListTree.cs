using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace SolutionEditors
{
    /// <summary>
    /// The files of a module as a folder tree: each file path (parts split at '\' or '/') becomes a
    /// leaf under its folders; a leaf node keeps the path it was added with.
    /// </summary>
    public class FileListTree : TreeList
    {
        public FileListTree()
        {
            TreeListColumn col = Columns.Add();
            col.Caption = "File";
            col.FieldName = "File";
            col.Visible = true;
            col.VisibleIndex = 0;
            OptionsView.ShowColumns = false;
        }

        public TreeListNode Add(string FilePath)
        {
            string[] parts = FilePath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            TreeListNode parent = null;
            for (int i = 0; i < parts.Length; i++)
            {
                bool leaf = i == parts.Length - 1;
                TreeListNode node = null;
                if (!leaf)
                {
                    foreach (TreeListNode n in (parent == null ? Nodes : parent.Nodes))
                    {
                        if (n.Tag == null && string.Compare(n.GetDisplayText(0), parts[i], true) == 0)
                        {
                            node = n;
                            break;
                        }
                    }
                }
                if (node == null)
                    node = AppendNode(new object[] { parts[i] }, parent, leaf ? FilePath : null);
                parent = node;
            }
            return parent;
        }

        /// <summary>The path of a file node; null for a folder node.</summary>
        public string GetNodeFilePath(TreeListNode node)
        {
            return node == null ? null : node.Tag as string;
        }

        /// <summary>Sorts every level: folders first, then by name.</summary>
        public void SortAll()
        {
            Sort(null, Comparer<TreeListNode>.Create((a, b) =>
            {
                bool fa = a.Tag == null, fb = b.Tag == null;
                if (fa != fb)
                    return fa ? -1 : 1;
                return string.Compare(a.GetDisplayText(0), b.GetDisplayText(0), StringComparison.OrdinalIgnoreCase);
            }), true);
        }
    }
}

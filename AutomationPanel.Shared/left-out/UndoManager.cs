/*
 * Records one property assignment made on several tree-list nodes so that it can be reverted or
 * reapplied. The constructor fixes the property name and the new value, and Add is called once per
 * node with that node's previous value. UndoRedo writes back either each node's stored old value
 * or the shared new value through PropertyManager.SetCompoundProperty. It then reselects the
 * affected nodes and, when a PropertyManager contains the tree, brings the changed row into view
 * in its grid and focuses it.
 */
using System;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace Console.Shared
{
    /// <summary>
    /// Pairs one node with the value its property had before the change; the new value is held once
    /// by UndoSetProperty because it is the same for every node.
    /// </summary>
    public class SetPropertyValue
    {
        public TreeListNode Node;
        public object OldValue;
    }

    public class UndoSetProperty : IUndoItem
    {
        object _NewValue;
        string _Name, _DisplayName;
        List<SetPropertyValue> _Values = new List<SetPropertyValue>();
        /// <summary>
        /// Tree of the most recently added node, used during UndoRedo when no stored node still
        /// reports a TreeList.
        /// </summary>
        TreeList _tl;


        public UndoSetProperty(string DisplayName, string Name, object NewValue)
        {
            _DisplayName = DisplayName;
            _Name = Name;
            _NewValue = NewValue;
        }

        public void Add(TreeListNode Node, object OldValue)
        {
            SetPropertyValue spv = new SetPropertyValue();
            spv.Node = Node;
            spv.OldValue = OldValue;
            _Values.Add(spv);
            _tl = Node.TreeList;
        }
    
		public string Name
		{
			get { return _Name; }
		}

        public bool UndoRedo(bool Undo)
        {
            TreeList tl = null;
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (SetPropertyValue spv in _Values)
            {
                // Expects every node's Tag to be a PropertyManager.ObjectData; undo restores this
                // node's own old value, while redo reapplies the single shared new value.
                PropertyManager.SetCompoundProperty((spv.Node.Tag as PropertyManager.ObjectData).Object,
                    _Name, Undo ? spv.OldValue : _NewValue);
                nodes.Add(spv.Node);
                // The first node still attached to a tree decides which tree is reselected; if
                // none is attached, the tree recorded by Add is used.
                if (tl == null)
                    tl = spv.Node.TreeList;
                if (tl == null)
                    tl = _tl;
            }
            if (tl != null)
            {
                tl.Selection.Set(nodes);
                PropertyGridControl pg = GetPropertyGrid(tl.Parent);
                if (pg != null)
                {
                    BaseRow r = pg.GetRowByFieldName(_Name);
                    if (r != null)
                    {
                        pg.MakeRowVisible(r);
                        pg.FocusedRow = r;
                    }
                }
            }
            return true;
        }
        private PropertyGridControl GetPropertyGrid(Control c)
        {
            PropertyManager pm = null;
            // Walks up the parent chain and stops at the first PropertyManager; returns null when
            // the tree is not hosted inside one.
            for (; c != null && pm == null; c = c.Parent)
                pm = c as PropertyManager;
            if (pm != null)
                return pm.propertyGridControl1;
            return null;
        }

        public override string ToString()
        {
            // Example: display name Width, new value 5 and three added nodes give "Width" changed
            // to "5" for 3 object(s).
            return string.Format("\"{0}\" changed to \"{1}\" for {2} object(s)",
                _DisplayName, _NewValue.ToString(), _Values.Count);
        }
    }
}

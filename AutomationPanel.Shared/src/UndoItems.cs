using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Console.Shared;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System.Windows.Forms;

namespace Console.Shared
{
	public class SetPropertyValue
	{
		public TreeListNode Node;
		public object OldValue;
	}

	public class UndoSetProperty : IUndoItem
	{
		private object _NewValue;
		private string _Name;
		private string _DisplayName;
		private TreeList _tl = null; // This is use as a backup object to get the TreeList (instead of using it from the FIRST node of _Values which might not exist - In case the Sub property got set to null and was removed)
		List<SetPropertyValue> _Values = new List<SetPropertyValue>();

		public UndoSetProperty( string DisplayName, string Name, object NewValue )
		{
			_DisplayName = DisplayName;
			_Name = Name;
			_NewValue = NewValue;
		}

		public void Add( TreeListNode Node, object OldValue )
		{
			SetPropertyValue spv = new SetPropertyValue();
			spv.Node = Node;
			spv.OldValue = OldValue;
			_Values.Add( spv );
			_tl = Node.TreeList;
		}
		
		public string Name
		{
		  get
		  {
		    return _Name;
		  }
		}
		
		public bool UndoRedo( bool Undo )
		{
			TreeList tl = null;
			List<TreeListNode> nodes = new List<TreeListNode>();
			foreach( SetPropertyValue spv in _Values )
			{
				// Undo restores each node's own old value, while redo applies the single shared
				// new value to all nodes.
				PropertyManager.SetCompoundProperty( ( spv.Node.Tag as PropertyManager.ObjectData ).Object, _Name, Undo ? spv.OldValue : _NewValue);
				nodes.Add( spv.Node );

				// The first node whose TreeList is still set wins; _tl covers nodes already
				// removed from the tree.
				if ( null == tl )
					tl = spv.Node.TreeList;
				if ( null == tl )
					tl = _tl;

			}
			
			if ( null != tl )
			{
				// Reselecting the edited nodes makes the grid show the affected objects before the
				// row is focused.
				tl.Selection.Set( nodes );
				PropertyGridControl p = GetPropertyGrid( tl.Parent );
				if ( null != p )
				{
					BaseRow r = p.GetRowByFieldName( _Name );
					if ( null != r )
					{
						p.MakeRowVisible( r );
						p.FocusedRow = r;
					}
				}

				// For IndicatorState objects the label is refreshed by writing the current Value
				// back into each selected node's "Name" column.
				if ( _Name == "Value" && null != p )
				{
					object SelObject = p.SelectedObject;
					if ( null != SelObject && SelObject.GetType().Name == "IndicatorState" )
					{
						// Note: This is a hack to work around a no-brainer. If the affected object is of type 
						//			"IndicatorState", the label text was not partially updated. Simulate a "Text" property
						//			change to cover that requirement.
						foreach ( TreeListNode node in tl.Selection )
						{
							if ( null != node.Tag && node.Tag as PropertyManager.ObjectData != null )
							{
								object TargetObject = ( ( node.Tag as PropertyManager.ObjectData ).Object );
								object NewValue = null;
								if ( !PropertyManager.GetCompoundProperty( TargetObject, _Name, ref NewValue ) )
									NewValue = null;

								node.SetValue( "Name", NewValue );
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Walks up the parent chain until a PropertyManager is found; returns null if none
		/// encloses the tree.
		/// </summary>
		private PropertyGridControl GetPropertyGrid( Control c )
		{
			PropertyManager p = null;
			for( ; c != null && p == null; p = c as PropertyManager, c = c.Parent );
 
			if ( null != p )
				return p.propertyGridControl1;

			return null;
		}

		public override string ToString()
		{
			return string.Format( "\"{0}\" changed to \"{1}\" for {2} object(s)", _DisplayName, null != _NewValue ? _NewValue.ToString() : "", _Values.Count );
		}
	}
}

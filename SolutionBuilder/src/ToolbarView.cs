using System;
using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// Represents an FlatView used to view the Tool Bar's collection
	/// </summary>

	internal class ToolbarView : FlatView
	{
		/// <summary>
		/// Create an instance of the Tool Bar collection
		/// </summary>

		public ToolbarView(ISolutionCollection Collection)
			: base(Collection, null, false, false, false, false, false, true, true, false)
		{
			// Commands

			btnAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

			// The stock Add button is hidden above, so these two buttons are the only way to
			// create toolbars; their command strings must match the ones tested in HandleCommand.
			AddButton(Resources.TOOLBAR_ADD_LAYOUT, "AddLayout", true, null);
			AddButton(Resources.TOOLBAR_ADD_PANEL, "AddPanel", true, null);
		}

		/// <summary>
		/// Select an appropriate editor for an Tool Bar panel
		/// </summary>

		protected override Type GetEditorType(SolutionItem si)
		{
			Toolbar tb = si as Toolbar;

			// Only layout toolbars open the layout editor; every other toolbar opens the panel
			// editor.
			return (tb.IsLayout == false) ? typeof(ToolbarEditor) : typeof(LayoutEditor);
		}

		/// <summary>
		/// Handles commands. This method can be overriden by derived classes
		/// </summary>

		protected override bool HandleCommand(string Command)
		{
			// Determine which command is called

			if (String.Compare("AddPanel", Command, true) == 0)
			{
				AddNew("");
			}
			else if (String.Compare("AddLayout", Command, true) == 0)
			{
				AddNew("", "Layout");
			}
			else
			{
				// Returning false leaves unrecognised commands to the caller.
				return false;
			}

			return true;
		}
	}
}

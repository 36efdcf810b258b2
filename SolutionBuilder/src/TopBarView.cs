/*
 * Lists top bar panels in a flat view where the Add button is replaced by a submenu of three panel
 * kinds, each captioned from its type's DisplayName attribute. A submenu command is mapped to a
 * type name and passed to AddNew, and any other command falls through to the base handler. The
 * file ID pair carries the current item as its key and the item's display name as its value, and
 * setting the pair restores the item from that key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using SolutionData;
using SolutionEditors;
using Console.Shared.TopBar;

namespace SolutionBuilder
{
	/// <summary>
	/// Represents an FlatView used to view the Top Bar panels
	/// </summary>

	internal class TopBarView : FlatView
	{
		private const string COMMAND_MAILMSG = "MailMsg";
		private const string COMMAND_INDICATOR = "Indicator";
		private const string COMMAND_TICKER = "Ticker";

		/// <summary>
		/// Create an instance of the Top Bar view
		/// </summary>

		public TopBarView()
			: base(Solution.TopBar, typeof(TopBarEditor), true, false, false, false, false, false, true, true)
		{
			// The submenu reuses the hidden Add button's caption, so the three panel kinds appear
			// under the usual Add label.
			var submenu = AddSubMenu(btnAdd.Caption, true);
			// Each panel type must carry DisplayNameAttribute, because a missing attribute leaves
			// attr null and reading DisplayName then throws.
			var attr = typeof(MailMsg).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute;
			AddButton(attr.DisplayName, COMMAND_MAILMSG, false, submenu);
			attr = typeof(Indicator).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute;
			AddButton(attr.DisplayName, COMMAND_INDICATOR, false, submenu);
			attr = typeof(Ticker).GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute;
			AddButton(attr.DisplayName, COMMAND_TICKER, false, submenu);
		}

		/// <summary>
		/// Disable unsupported item commands based on the current item
		/// </summary>

		protected override void EnableMenuItems(bool DisableAll = false)
		{
			base.EnableMenuItems(DisableAll);

			// This runs after the base call so the base enabling logic cannot undo the hiding,
			// which leaves the submenu as the only way to add panels.
			btnAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

			btnRename.Enabled = false;
			btnRename.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
		}

		protected override bool HandleCommand(string Command)
		{
			string typeName = null;

			// The match is exact and case-sensitive, and each command string also serves as the
			// type name given to AddNew.
			switch (Command)
			{
				case COMMAND_MAILMSG: typeName = COMMAND_MAILMSG; break;
				case COMMAND_INDICATOR: typeName = COMMAND_INDICATOR; break;
				case COMMAND_TICKER: typeName = COMMAND_TICKER; break;
			}

			if (!String.IsNullOrEmpty(typeName))
			{
				AddNew(typeName);
				return true;
			}

			return base.HandleCommand(Command);
		}

		protected override KeyValuePair<object, string>? OnGetFileID()
		{
			// This returns null when there is no current item or the item is not a TopBarItem.
			if (!(Item is TopBarItem item)) return null;

			return new KeyValuePair<object, string>(Item, item.DisplayName);
		}

		protected override void OnSetFileID(KeyValuePair<object, string>? Pair)
		{
			if (Pair != null)
			{
				// A null key leaves the current Item unchanged.
				if (Pair.Value.Key != null)
				{
					Item = Pair.Value.Key;
				}
			}
		}
	}
}

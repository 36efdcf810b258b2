using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;
using SolutionData;
using SolutionEditors;

namespace SolutionBuilder
{
	public partial class MainForm
	{
	#region Installed Devices
	/// <summary>
	/// Registration record for one editor; MatchDevice decides whether it handles a given device
	/// definition.
	/// </summary>
	public class EditorInfo
	{
		public string ID;
		public ISolutionCollection Collection;
		public object Handler;
		public TileBarItem Predefined;
		public DeviceSelector DeviceSelector;

		// Matches any Device class only if there is a Device Selector
		public bool MatchDevice(DeviceDef dd)
		{
			// A null selector means no device matches at all, not that every device does.
			if (DeviceSelector == null)
				return false;
			return DeviceSelector.Match(dd);
		}
	};
	#endregion
	}

	public partial class MainForm : Form, ICmdHandler, ISolutionBuilder
	{
		#region Tiles
		public class TileBarItemInfo
		{
			public string Text;
			public string EditorID;
		}
		#endregion

		#region File

		// Wrapper function - for keeping original behavior
		private void btnHome_Click(object sender, EventArgs e)
		{
			btnHome_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnOpen_Click(object sender, EventArgs e)
		{
			btnOpen_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnSave_Click(object sender, EventArgs e)
		{
			btnSave_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnSaveAs_Click(object sender, EventArgs e)
		{
			btnSaveAs_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnExport_Click(object sender, EventArgs e)
		{
			btnExport_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnRun_Click(object sender, EventArgs e)
		{
			Run();
		}

		// Wrapper function - for keeping original behavior
		private void btnFind_Click(object sender, EventArgs e)
		{
			Find(null);
		}

		// Wrapper function - for keeping original behavior
		private void btnBuild_Click(object sender, EventArgs e)
		{
			btnBuild_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btn_ChannleSelect_Click(object sender, EventArgs e)
		{
			btnChannleSelect_ItemClick(null, null);
		}

		/// <summary>
		/// Forwards to the item-click handler with null sender and args, like the wrappers around
		/// it, so that handler must not read either.
		/// </summary>
		private void btnConfigReport_Click(object sender, EventArgs e)
		{
			btnConfigReport_ItemClick(null, null);
		}

		/// <summary>
		/// Same forwarding as above; the item handler gets nulls.
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			btnHelp_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnExit_Click(object sender, EventArgs e)
		{
			btnExit_ItemClick(null, null);
		}

		// Wrapper function - for keeping original behavior
		private void btnLock_Click(object x, EventArgs e)
		{
			btnLock_ItemClick(null, null);
		}		
		#endregion

		#region File Editor

		/// <summary>
		/// Groups the inputs for showing one item in an editor so they can be passed as one object.
		/// </summary>
		class ShowFileEditorArgs
		{
			public SolutionEditors.ISolutionEditor editor;
			public SolutionData.SolutionItem item;
			public bool bNew;
			public string sFindName;
			public HashSet<string> btnShow;
		}
		#endregion

	}
}

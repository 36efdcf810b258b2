using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using ADXPRTSCommIF;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.Common;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using NordaTec.TcNgi.Components.RelayCommon;


namespace BrariVan.RelayControl
{
	/// <summary>
	/// Class that supports display and update of the Relay status of BrariVan.
	/// </summary>
	public class fTALSATORStatus : Form
	{
		/// <summary>
		/// Index of the column that displays the value of the signal
		/// </summary>
		private const int k_lTreeGridVeiewColumnIndex_Value = 1;

		/// <summary>
		/// Path to help file
		/// </summary>
		private const string k_bsHelpPath = @"Relay\TALSATORRelayStatus.htm";

		/// <summary>
		/// Name of the system column in the display table
		/// </summary>
		private const string k_bsColName = "Name";

		/// <summary>
		/// Column name in display table of signal values
		/// </summary>
		private const string k_bsColValue = "Value";

		/// <summary>
		/// Reference to BrariVan's IComAccess
		/// </summary>
		private IComAccess m_iMainForm;

		/// <summary>
		/// Display target Relay signal list
		/// </summary>
		private List<RelayStatusInfo> m_relayStatusInfoList;

		/// <summary>
		/// Relay signal name list divided into tab pages
		/// </summary>
		private Dictionary<int, string> m_sigNameColFromIndex;

		/// <summary>
		/// Lower limit of Index of Relay signal of current relay device target
		/// </summary>
		private int m_relaySigLowerIndex = 0;

		/// <summary>
		/// Indicates whether or not the window is currently being displayed
		/// </summary>
		private bool m_isShowing = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private TabControl tabStatus;
		private TabPage tabPageAD7912;
		private TreeList m_tgvAD7912;
		private TabPage tabPageAD7912_90;
		private TreeList m_tgvAD7912_90;
		private Button btnHelp;
		private Button btnClose;
		private Button btnExpand;
		private Button btnCollapse;

		/// <summary>
		/// Log instance
		/// </summary>
		internal static ILog Log
		{
			get { return Configuration.Log; }
		}

		/// <summary>
		/// Indicates whether to hide the window instead of terminating it when the closing process is completed.
		/// </summary>
		private bool m_hideOnClose = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public fTALSATORStatus(string drvName)
		{
			InitializeComponent();

			this.MinimumSize = this.Size;
			this.Text = this.Text + " - " + drvName;
		}
        /// <summary>
		/// Displaying
		/// </summary>
		internal bool IsShowing
		{
			get { return this.m_isShowing; }
		}

		/// <summary>
		/// Indicates whether to hide the window instead of terminating it when the closing process is completed.
		/// </summary>
		internal bool HideOnClose
		{
			get { return m_hideOnClose; }
			set { m_hideOnClose = value; }
		}
		
		/// <summary>
		/// Initialization process (after generating the instance)
		/// </summary>
		/// <param name="iMainForm">BrariVan's IComAccess</param>
		/// <param name="in_relayStatusInfoList">Display target Relay signal list</param>
		/// <param name="in_sigNameColFromIndex">Relay signal name list divided into tab pages</param>
		/// <param name="in_relaySigLowerIndex">Lower limit of Index of Relay signal of relay device to be displayed</param>
		internal void PostInitialze(IComAccess iMainForm,
			List<RelayStatusInfo> in_relayStatusInfoList,
			Dictionary<int, string> in_sigNameColFromIndex,
			int in_relaySigLowerIndex)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);

				// References are stored as given, not copied, so later changes to these
				// collections by the caller show up on the next rebuild or update.
				this.m_iMainForm = iMainForm;
				this.m_relayStatusInfoList = in_relayStatusInfoList;
				this.m_sigNameColFromIndex = in_sigNameColFromIndex;
				this.m_relaySigLowerIndex = in_relaySigLowerIndex;

				// Initialize TreeGridView
				InitTreeView();

				// Update target
				InternalChangeTarget();
				
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Table setting initialization process
		/// </summary>
		private void InitTreeView()
		{
			Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);

			// Settings in AD7912 TreeListView
			m_tgvAD7912.OptionsBehavior.Editable = false;
			m_tgvAD7912.OptionsNavigation.MoveOnEdit = false;
			m_tgvAD7912.OptionsSelection.EnableAppearanceFocusedCell = false;
			// Both grids get the same read-only, unsorted, unfiltered setup, so node order always
			// stays the insertion order that UpdateCellValues relies on.
			m_tgvAD7912.OptionsView.ShowIndicator = false;
			m_tgvAD7912.OptionsCustomization.AllowFilter = false;

			TreeListColumn colName1 = m_tgvAD7912.Columns.Add();
			colName1.Caption = k_bsColName;
			colName1.FieldName = k_bsColName;
			colName1.Name = "tgvColName_AD7912";
			colName1.OptionsColumn.AllowSort = false;
			colName1.Width = 200;
			colName1.VisibleIndex = 0;

			TreeListColumn colValue1 = m_tgvAD7912.Columns.Add();
			colValue1.Caption = k_bsColValue;
			colValue1.FieldName = k_bsColValue;
			colValue1.Name = "tgvColValue_AD7912";
			colValue1.OptionsColumn.AllowSort = false;
			colValue1.Width = 200;
			// The Value column must stay at visible position 1, because UpdateCellValues writes
			// through k_lTreeGridVeiewColumnIndex_Value.
			colValue1.VisibleIndex = 1;

			// Settings in AD7912-90 TreeListView
			m_tgvAD7912_90.OptionsBehavior.Editable = false;
			m_tgvAD7912_90.OptionsNavigation.MoveOnEdit = false;
			m_tgvAD7912_90.OptionsSelection.EnableAppearanceFocusedCell = false;
			m_tgvAD7912_90.OptionsView.ShowIndicator = false;
			m_tgvAD7912_90.OptionsCustomization.AllowFilter = false;

			TreeListColumn colName2 = m_tgvAD7912_90.Columns.Add();
			colName2.Caption = k_bsColName;
			colName2.FieldName = k_bsColName;
			colName2.Name = "tgvColName_AD7912_90";
			colName2.OptionsColumn.ReadOnly = true;
			colName2.OptionsColumn.AllowSort = false;
			colName2.Width = 200;
			colName2.VisibleIndex = 0;

			TreeListColumn colValue2 = m_tgvAD7912_90.Columns.Add();
			colValue2.Caption = k_bsColValue;
			colValue2.FieldName = k_bsColValue;
			colValue2.Name = "tgvColValue_AD7912_90";
			colValue2.OptionsColumn.AllowSort = false;
			colValue2.Width = 200;
			colValue2.VisibleIndex = 1;

			Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
		}

		/// <summary>
		/// Terminator (before form disposal processing)
		/// </summary>
		internal void PreTerminate()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Initialization member variable
				m_iMainForm = null;
				// After this, UpdateItems and ChangeTarget reach a null host or list. The
				// exception is caught and logged, and the window is left unchanged.
				m_relayStatusInfoList = null;
				m_sigNameColFromIndex = null;
				m_relaySigLowerIndex = 0;
				m_isShowing = false;
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Switch target Relay setting
		/// </summary>
		/// <param name="in_relayStatusInfoList">Display target Relay signal list</param>
		/// <param name="in_sigNameColFromIndex">Relay signal name list divided into tab pages</param>
		/// <param name="in_relaySigLowerIndex">Lower limit of Index of Relay signal of relay device to be displayed</param>
		internal void ChangeTarget(List<RelayStatusInfo> in_relayStatusInfoList, Dictionary<int, string> in_sigNameColFromIndex, int in_relaySigLowerIndex)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Display target setting
				m_relayStatusInfoList = in_relayStatusInfoList;
				m_sigNameColFromIndex = in_sigNameColFromIndex;
				m_relaySigLowerIndex = in_relaySigLowerIndex;
				InternalChangeTarget();
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Display update
		/// </summary>
		internal void UpdateItems()
		{
			try
			{
				// Signal value getting and display update
				this.UpdateActiveTab();
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Showing
		/// </summary>
		internal void ShowPanel()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Rotated to the front if the subwindow is already open
				if (m_isShowing)
				{
					fTALSATORExecutePanel.ActivateForm(this);
					return;
				}

				// Display and focus update
				this.UpdateItems();
				this.Show();
				fTALSATORExecutePanel.ActivateForm(this);
				// The flag is set only after Show succeeds. If Show throws, the next call tries to
				// show the window again.
				m_isShowing = true;
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Hide Processing
		/// </summary>
		internal void HidePanel()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);

				// Hide
				this.Hide();
				m_isShowing = false;
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing to switch target Relay
		/// </summary>
		private void InternalChangeTarget()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Clear display target
				tabStatus.SelectedIndexChanged -= tbStatus_SelectedIndexChanged;
				m_tgvAD7912.Nodes.Clear();
				m_tgvAD7912_90.Nodes.Clear();
				// Pages are removed from the control but not disposed. They are added back below
				// only for device types that still have enabled entries.
				tabStatus.TabPages.Clear();

				bool ad7912_flg = false;
				bool ad7912_90_flg = false;
				// Several enabled entries of the same device type append into the same grid. Their
				// nodes then share one tab.
				foreach (RelayStatusInfo info in m_relayStatusInfoList)
				{
					// Disabled entries add no rows, and a device type with only disabled entries
					// gets no tab.
					if (info.Enable == false)
					{
						continue;
					}
					
					TreeList targetGrid = null;
					
					switch (info.DeviceType)
					{
						case RelayDeviceType.ADI_AD7912:
							targetGrid = m_tgvAD7912;
							ad7912_flg = true;
							break;
						case RelayDeviceType.ADI_AD7912_90:
							targetGrid = m_tgvAD7912_90;
							ad7912_90_flg = true;
							break;
						default:
							// Currently, support is limited to the two Relays mentioned above, skip other Relays for the time being
							continue;
					}

					foreach (RelaySignalInfo info2 in info.RelaySignalList)
					{
						string bsName = info2.Name;
						// Size out of range is an error in parameter file maintenance, but it is processed without erroring at current stage
						int lSigIndex = info2.Index;
						int lSigWidth = info2.Width;
						int lIndex = -1;

						if (lSigWidth == 1)
						{
							// Ordinary one bit signal
							targetGrid.AppendNode(new object[] { bsName, -1 } , lIndex , lSigIndex);
							lIndex++;
						}
						else
						{
							// Bundle of bits with the same name
							TreeListNode pNodes = targetGrid.AppendNode(new object[] { bsName, "---" } , lIndex);
							
							for (int i = 0; i < info2.Width; i++)
							{
								int num = i + 1;
								
								targetGrid.AppendNode(new object[] { bsName + "[" + num.ToString() + "]", -1 } , pNodes , lSigIndex + i);
							}
						}
					}
				}

				// Show only tabs that have target relays to display
				if (ad7912_flg)
				{
					tabStatus.TabPages.Add(tabPageAD7912);
				}
				
				if (ad7912_90_flg)
				{
					tabStatus.TabPages.Add(tabPageAD7912_90);
				}
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
			finally
			{
				// Make select setting effective
				tabStatus.SelectedIndexChanged += tbStatus_SelectedIndexChanged;
			}
		}

		/// <summary>
		/// Update cell value
		/// </summary>
		/// <param name="activeTreeGridView">TreeStatus</param>
		private void UpdateCellValues(TreeList activeTreeGridView)
		{
			Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);

			List<TreeListNode> oValueNode = new List<TreeListNode>();
			List<int> oValueListIndex = new List<int>();

			// Only roots and their direct children are walked, which matches the two levels that
			// InternalChangeTarget builds.
			foreach (TreeListNode rowTop in activeTreeGridView.Nodes)
			{
				if (rowTop.HasChildren == false)
				{
					if (rowTop.Tag == null)
					{
						// There is no Relay signal to be associated
						continue;
					}
					oValueNode.Add(rowTop);
					// Host index is the lower limit plus the node's offset. Example: a lower limit
					// of 100 and tag 5 request signal 105.
					oValueListIndex.Add(m_relaySigLowerIndex + (int)rowTop.Tag);
				}
				else
				{
					foreach (TreeListNode rowChild in rowTop.Nodes)
					{
						if (rowChild.Tag == null)
						{
							// There is no Relay signal to be associated
							continue;
						}
						oValueNode.Add(rowChild);
						oValueListIndex.Add(m_relaySigLowerIndex + (int) rowChild.Tag);
					}
				}
			}
			// oValueNode and oValueListIndex are filled together, so list[i] belongs to
			// oValueNode[i]. Any filter added to the loop must keep the two lists in step.
			double[] list;
			// An empty grid makes no host call.
			if (oValueNode.Count > 0)
			{
				// A negative result leaves every cell at its previous value.
				if (m_iMainForm.GetSignal(oValueListIndex.ToArray(), out list) > -1)
				{
					for (int i = 0; i < oValueNode.Count; i++)
					{
						// Host values are doubles. The cast truncates toward zero, so 0.9 shows as
						// 0.
						oValueNode[i][k_lTreeGridVeiewColumnIndex_Value] = (int)list[i];
					}
				}
			}
			Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
		}

		/// <summary>
		/// Get table for active tab
		/// </summary>
		/// <returns>TreeList</returns>
		private TreeList GetActiveTreeGridView()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				TreeList activeTreeGridView = null;
				// After InternalChangeTarget with no enabled supported entries, there are no tabs
				// and SelectedTab is null.
				TabPage activeTabPage = tabStatus.SelectedTab;

				if (activeTabPage == null)
				{
					// There is no tab to display, so end the processing at the present stage
					return null;
				}
				
				if (activeTabPage == tabPageAD7912)
				{
					// AD7912
					activeTreeGridView = m_tgvAD7912;
				}
				else if(activeTabPage == tabPageAD7912_90)
				{
					// AD7912-90
					activeTreeGridView = m_tgvAD7912_90;
				}
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				return activeTreeGridView;
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
				
				return null;
			}
		}

		/// <summary>
		/// Update active tab
		/// </summary>
		private void UpdateActiveTab()
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Only the visible tab is read. Hidden tabs are refreshed when they are selected,
				// through tbStatus_SelectedIndexChanged.
				TreeList activeTreeGridView = GetActiveTreeGridView();
				if (activeTreeGridView == null)
				{
					return;
				}

				// Signal value getting and display update
				this.UpdateCellValues(activeTreeGridView);
				
				Log?.LogMessage(LogLevel.TRACE, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception e)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace), false);
			}
		}

		/// <summary>
		/// Help Show
		/// </summary>
		private void ShowHelp()
		{
			try
			{
				MessageBox.Show(Application.ProductVersion);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		#region Processing at the time of button click

		/// <summary>
		/// Processing when the Expand All button is clicked
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void btnExpand_Click(object sender, EventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				TreeList activeTreeGridView = GetActiveTreeGridView();
				if (activeTreeGridView == null)
				{
					return;
				}
				
				// Iterating only the roots is enough, because the deepest nodes are the bit
				// children one level below.
				foreach (TreeListNode oNode in activeTreeGridView.Nodes)
				{
					oNode.Expand(false);
				}

				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing when the Collapse All button is clicked
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void btnCollapse_Click(object sender, EventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				TreeList activeTreeGridView = GetActiveTreeGridView();
				if (activeTreeGridView == null)
				{
					return;
				}
				
				foreach (TreeListNode oNode in activeTreeGridView.Nodes)
				{
					oNode.Collapse(false);
				}

				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing when the help button is clicked
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				ShowHelp();

				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing when the closing button is clicked
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void btnClose_Click(object sender, EventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Close goes through fTALSATORStatus_FormClosing, which turns it into a hide while
				// HideOnClose is true.
				Close();

				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing when the tab changes
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void tbStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// Update target tab because select of target was changed
				UpdateActiveTab();
				
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing prior to closing the form
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void fTALSATORStatus_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
				
				// The window position will be kept only when it is displayed
				if (this.WindowState == FormWindowState.Normal)
				{
					BrariVan.RelayControl.Properties.Settings.Default.StatusLocation = this.Location;
					BrariVan.RelayControl.Properties.Settings.Default.StatusSize = this.Size;
					BrariVan.RelayControl.Properties.Settings.Default.Save();
				}

				// Cancelling keeps the form and its nodes alive for the next ShowPanel. Setting
				// HideOnClose to false lets the close go ahead.
				if (m_hideOnClose == true)
				{
					// Only hide on close
					HidePanel();
					e.Cancel = true;
				}
				
				Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			}
			catch (System.Exception exp)
			{
				Log?.LogMessage(LogLevel.SYSERROR, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_ExceptionRelayControlMethod, MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace), false);
			}
		}

		/// <summary>
		/// Processing when first displayed
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void fTALSATORStatus_Shown(object sender, EventArgs e)
		{
			// Runs on the first display only. Saved bounds are applied after the form appears, and
			// the MinimumSize set in the constructor still limits the size.
			this.Location = BrariVan.RelayControl.Properties.Settings.Default.StatusLocation;
			this.Size = BrariVan.RelayControl.Properties.Settings.Default.StatusSize;
		}

		/// <summary>
		/// Processing when a key in the table is pressed
		/// </summary>
		/// <param name="sender">Object sending event</param>
		/// <param name="e">Information about the event</param>
		private void TreeList_KeyDown(object sender, KeyEventArgs e)
		{
			Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_StartRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
			
			TreeList sendTgv = sender as TreeList;
			if (sendTgv.FocusedNode != null)
			{
				// Right expands a collapsed parent, otherwise it moves to the next visible row.
				// Left collapses an expanded node, otherwise it moves to the previous row.
				if (e.KeyCode == Keys.Right)
				{
					// Display the one-level part of the tree
					if (sendTgv.FocusedNode.Expanded == false && sendTgv.FocusedNode.HasChildren == true)
					{
						sendTgv.FocusedNode.Expanded = true;
					}
					else
					{
						sendTgv.MoveNextVisible();
					}
				}
				else if (e.KeyCode == Keys.Left)
				{
					// Hide the one-level part of the tree
					if (sendTgv.FocusedNode.Expanded == true)
					{
						sendTgv.FocusedNode.Expanded = false;
					}
					else
					{
						sendTgv.MovePrevVisible();
					}
				}
				else if(e.KeyCode == Keys.Space)
				{
					// No operation on selected cell
					sendTgv.FocusedNode = null;
				}
			}
			
			Log?.LogMessage(LogLevel.TRACEFLOW, string.Format(global::BrariVan.RelayControl.Properties.Resources.Msg_EndRelayControlMethod, MethodBase.GetCurrentMethod().Name), false);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.tabStatus = new System.Windows.Forms.TabControl();
			this.tabPageAD7912 = new System.Windows.Forms.TabPage();
			this.m_tgvAD7912 = new DevExpress.XtraTreeList.TreeList();
			this.tabPageAD7912_90 = new System.Windows.Forms.TabPage();
			this.m_tgvAD7912_90 = new DevExpress.XtraTreeList.TreeList();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnExpand = new System.Windows.Forms.Button();
			this.btnCollapse = new System.Windows.Forms.Button();
			this.tabStatus.SuspendLayout();
			this.tabPageAD7912.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_tgvAD7912)).BeginInit();
			this.tabPageAD7912_90.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_tgvAD7912_90)).BeginInit();
			this.SuspendLayout();
			// 
			// tabStatus
			// 
			this.tabStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tabStatus.Controls.Add(this.tabPageAD7912);
			this.tabStatus.Controls.Add(this.tabPageAD7912_90);
			this.tabStatus.Location = new System.Drawing.Point(12, 13);
			this.tabStatus.Name = "tabStatus";
			this.tabStatus.SelectedIndex = 0;
			this.tabStatus.Size = new System.Drawing.Size(510, 335);
			this.tabStatus.TabIndex = 1;
			this.tabStatus.SelectedIndexChanged += new System.EventHandler(this.tbStatus_SelectedIndexChanged);
			// 
			// tabPageAD7912
			// 
			this.tabPageAD7912.Controls.Add(this.m_tgvAD7912);
			this.tabPageAD7912.Location = new System.Drawing.Point(4, 22);
			this.tabPageAD7912.Name = "tabPageAD7912";
			this.tabPageAD7912.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageAD7912.Size = new System.Drawing.Size(502, 309);
			this.tabPageAD7912.TabIndex = 0;
			this.tabPageAD7912.Text = "AD7912";
			this.tabPageAD7912.UseVisualStyleBackColor = true;
			// 
			// m_tgvAD7912
			// 
			this.m_tgvAD7912.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tgvAD7912.Location = new System.Drawing.Point(3, 3);
			this.m_tgvAD7912.Name = "m_tgvAD7912";
			this.m_tgvAD7912.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.True;
			this.m_tgvAD7912.Size = new System.Drawing.Size(496, 303);
			this.m_tgvAD7912.TabIndex = 0;
			this.m_tgvAD7912.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreeList_KeyDown);
			// 
			// tabPageAD7912_90
			// 
			this.tabPageAD7912_90.Controls.Add(this.m_tgvAD7912_90);
			this.tabPageAD7912_90.Location = new System.Drawing.Point(4, 22);
			this.tabPageAD7912_90.Name = "tabPageAD7912_90";
			this.tabPageAD7912_90.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageAD7912_90.Size = new System.Drawing.Size(502, 309);
			this.tabPageAD7912_90.TabIndex = 1;
			this.tabPageAD7912_90.Text = "AD7912-90";
			this.tabPageAD7912_90.UseVisualStyleBackColor = true;
			// 
			// m_tgvAD7912_90
			// 
			this.m_tgvAD7912_90.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tgvAD7912_90.Location = new System.Drawing.Point(3, 3);
			this.m_tgvAD7912_90.Name = "m_tgvAD7912_90";
			this.m_tgvAD7912_90.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.True;
			this.m_tgvAD7912_90.Size = new System.Drawing.Size(496, 303);
			this.m_tgvAD7912_90.TabIndex = 0;
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(366, 354);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 25);
			this.btnHelp.TabIndex = 2;
			this.btnHelp.Text = "Help";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Visible = false;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(447, 354);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 25);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnExpand
			// 
			this.btnExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExpand.Location = new System.Drawing.Point(12, 354);
			this.btnExpand.Name = "btnExpand";
			this.btnExpand.Size = new System.Drawing.Size(75, 25);
			this.btnExpand.TabIndex = 4;
			this.btnExpand.Text = "Expand All";
			this.btnExpand.UseVisualStyleBackColor = true;
			this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
			// 
			// btnCollapse
			// 
			this.btnCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCollapse.Location = new System.Drawing.Point(93, 354);
			this.btnCollapse.Name = "btnCollapse";
			this.btnCollapse.Size = new System.Drawing.Size(75, 25);
			this.btnCollapse.TabIndex = 5;
			this.btnCollapse.Text = "Collapse All";
			this.btnCollapse.UseVisualStyleBackColor = true;
			this.btnCollapse.Click += new System.EventHandler(this.btnCollapse_Click);
			// 
			// fTALSATORStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 392);
			this.Controls.Add(this.btnCollapse);
			this.Controls.Add(this.btnExpand);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.tabStatus);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(550, 430);
			this.Name = "fTALSATORStatus";
			this.Text = "RelayStatus";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fTALSATORStatus_FormClosing);
			this.Shown += new System.EventHandler(this.fTALSATORStatus_Shown);
			this.tabStatus.ResumeLayout(false);
			this.tabPageAD7912.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_tgvAD7912)).EndInit();
			this.tabPageAD7912_90.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_tgvAD7912_90)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}

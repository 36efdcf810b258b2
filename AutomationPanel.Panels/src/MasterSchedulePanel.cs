/*
 * A DevExpress WinForms panel that shows one master schedule as rows in treeList1 and edits and
 * runs it. The rows are procedures, schedules, nested master schedules, and paired loop begin and
 * loop end markers. The tree is bound to _data.Steps, and edits to that list go through an
 * UndoManager in undo batches. Runs are started and stopped by sending text commands with
 * Mailbox.Send. OnUpdateUI polls _data.RuntimeInfo and enables or disables every toolbar button
 * from it. OnMessage parses incoming command strings and posts the real work to the control's
 * thread with BeginInvoke. OnUpdateUI, SetData, ShowSteps and ResetStatus all lock on treeList1,
 * so data swaps never overlap a refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Console.Shared;


namespace Console
{
	/// <summary>
	/// Registered as a single-instance console panel. ReadWrite provides its XML persistence, and
	/// APID, LocalControl, DisplayedValue and Click are the properties exposed to automation.
	/// </summary>
	[ConsolePanel]
	[SingleInstance(true)]
	[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_PANEL")]
	public class MasterSchedulePanel : ConsoleGridBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
	{
		/// <summary>
		/// Clipboard format name for whole-step copies. Paste checks for it before it tries a
		/// single-cell paste, and Copy writes checked steps under it.
		/// </summary>
		public static string FormatMasterScheduleSteps = "FormatMasterScheduleSteps";
		/// <summary>
		/// Signature shared by SelectSchedule(string) and ReloadSchedule(string), so OnMessage can
		/// post either one with BeginInvoke and pass the raw message text.
		/// </summary>
		public delegate void SelectScheduleDelegate(string Message);

		/// <summary>
		/// The schedule currently shown. SetData and the CircuitIndex setter replace it. The
		/// constructor's RefreshFiles call reaches LoadFile, which sets it, and most handlers then
		/// read it without a null check.
		/// </summary>
		MasterScheduleData _data;
		/// <summary>
		/// Screen position where the context menu opened. The add, copy and paste handlers hit-test
		/// this saved point, because a menu item click carries no row or column.
		/// </summary>
		Point _ptMenuTarget;
		/// <summary>
		/// Decides whether DoStart asks the engine to check for a restart. Null or true means it
		/// asks; false means it starts directly. SelectSchedule(name, check) sets it and Start
		/// resets it to null.
		/// </summary>
		bool? CheckRestart = null;
		/// <summary>
		/// Nesting counter, not a flag. treeList1_SelectionChanged does nothing while it is above
		/// zero, so programmatic focus moves and bulk deletes do not rewrite the check boxes.
		/// </summary>
		int _IgnoreSelectionChanged;
		/// <summary>
		/// Index in _data.Steps of the row under the cursor during a drag, or -1. DragOver sets it
		/// and AfterDragNode inserts the dragged step at it.
		/// </summary>
		int _iDropTargetIndex = -1;
		/// <summary>
		/// The file selected when the master picker's editor opened. It is non-null only while that
		/// editor is open, and OnUpdateUI will not auto-select a running schedule during that time.
		/// </summary>
		MasterScheduleData.MasterScheduleFile _msfBefore;
		/// <summary>
		/// Cached result of INI.IsSolutionBcTS(). When true, OnUpdateUI follows the runtime
		/// schedule name even while the runtime reports idle.
		/// </summary>
		bool _IsBRIRIBEX;
		/// <summary>
		/// Read once from SolutionBuilderLock.Licensed. When true, pressing the edit toggle opens
		/// the file through OnEdit instead of enabling in-grid editing.
		/// </summary>
		bool bSolutionBuilderLicensed = true;

		/// <summary>
		/// Value of the focused cell, captured whenever focus moves. CellValueChanged only receives
		/// the new value, and the undo entry needs both the old and the new one.
		/// </summary>
		object _OldValue;
		/// <summary>
		/// The _Last* fields hold the runtime position last drawn by UpdateCurrentStep. That method
		/// compares against them to skip redundant progress bar updates.
		/// </summary>
		int _LastParentStep;
		int _LastParentLoop;
		int _LastChildStep;
		int _LastChildLoop;
		MasterScheduleData.BaseStep _LastStep;

		#region Ctor/Initialization
		/// <summary>
		/// Designer and host entry point; builds a panel that is not editable.
		/// </summary>
		public MasterSchedulePanel()
			: this(false)
		{
		}

		/// <summary>
		/// InitializeComponent runs first so every control exists. The procedure and schedule lists
		/// are loaded next. RefreshFiles comes after them: through RefreshDisplay and LoadFile it
		/// selects a file and sets _data, which later handlers expect. Editable only matters in
		/// design mode, where false disables every top-bar item.
		/// </summary>
		public MasterSchedulePanel(bool Editable)
		{
			_IsBRIRIBEX = INI.IsSolutionBcTS();
			InitializeComponent();
			HandleCreated += MasterSchedulePanel_HandleCreated;
			HandleDestroyed += MasterSchedulePanel_HandleDestroyed;
			// Hides the save, duplicate and delete buttons. The edit toggle stays visible unless
			// ReadOnly is set.
			ShowEditUI(HasEditPermission);
			InitTree(treeList1);
			RefreshProcedures();
			RefreshSchedules();
			RefreshFiles();
			// The EOS conditions are shared static state on MasterScheduleData, refreshed once per
			// panel construction.
			MasterScheduleData.RefreshEosConditions();
			treeList1.BeforeCollapse += new BeforeCollapseEventHandler(treeList1_BeforeCollapse);
			treeList1.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(treeList1_CustomNodeCellEdit);
			treeList1.AfterCheckNode += new NodeEventHandler(treeList1_AfterCheckNode);
			treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
			treeList1.CellValueChanged += new CellValueChangedEventHandler(TreeList1_CellValueChanged);
			treeList1.FocusedNodeChanged += new FocusedNodeChangedEventHandler(TreeList1_FocusedNodeChanged);
			treeList1.FocusedColumnChanged += new FocusedColumnChangedEventHandler(TreeList1_FocusedColumnChanged);
			treeList1.ValidatingEditor += TreeList1_ValidatingEditor;
			treeList1.HiddenEditor += TreeList1_HiddenEditor;
			treeList1.ColumnWidthChanged += TreeList1_ColumnWidthChanged;
			barManager1.QueryShowPopupMenu += barManager1_QueryShowPopupMenu;
			// Design mode gets popupMenu1 with the full add, delete, copy, paste and undo set.
			// Everywhere else the context menu is popupMenu2, whose only item opens the file in
			// the external editor.
			barManager1.SetPopupContextMenu(treeList1, AppInfo.DesignMode ? (PopupMenuBase)popupMenu1 : popupMenu2);
			// The external-edit menu item reuses the edit toggle's image, so both entries look the
			// same.
			barButtonEdit2.ImageOptions.Image = barButtonEdit.ImageOptions.Image;
			barEditMaster.ShownEditor += BarEditMaster_ShownEditor;
			barEditMaster.HiddenEditor += BarEditMaster_HiddenEditor;
			toolTipController1.GetActiveObjectInfo += ToolTipController1_GetActiveObjectInfo;
			// Adding a nested master schedule is hidden for BcTS solutions, matching AddStep,
			// which refuses that step type there.
			if (INI.IsSolutionBcTS())
			{
				menuAddMaster.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			}
			barButtonEdit.Enabled = HasEditPermission;
			buttonEditLoop.Properties.Buttons[0].ToolTip = PanelsResources.MASTER_SCHEDULE_EDITLOOP_TIP;
			menuChannelSelect.ItemClick += menuSelect_ItemClick;
			menuProcedureSelect.ItemClick += menuSelect_ItemClick;
			bSolutionBuilderLicensed = SolutionBuilderLock.Licensed;
			// A non-editable panel in design mode disables every item on the top bar, leaving the
			// grid view-only.
			if (AppInfo.DesignMode && !Editable)
			{
				for (int n = 0; n < barTop.ItemLinks.Count; n++)
				{
					barTop.ItemLinks[n].Item.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Re-raises the tree's column width change as the panel's public ColumnWidthChanged event.
		/// The host can then read ColumnWidths again.
		/// </summary>
		void TreeList1_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
		{
			if (null != ColumnWidthChanged)
			{
				ColumnWidthChanged(sender, e);
			}
		}

		/// <summary>
		/// EnableMenuItems is posted with BeginInvoke, so undo and redo are re-evaluated after the
		/// editor-closing event has finished processing.
		/// </summary>
		void TreeList1_HiddenEditor(object sender, EventArgs e)
		{
			BeginInvoke(new System.Action(EnableMenuItems));
		}

		/// <summary>
		/// Undo and redo are enabled only when the panel is writable, an UndoManager exists, and
		/// the manager reports something to undo or redo for this panel.
		/// </summary>
		void EnableMenuItems()
		{
			UndoManager UM = UndoManager;
			bool bEnable = !ReadOnly && null != UM;
			btnUndo.Enabled = bEnable && UM.CanUndoRedo(true, this);
			btnRedo.Enabled = bEnable && UM.CanUndoRedo(false, this);
		}

		/// <summary>
		/// Shows the full StepTask text as a tooltip over the two task columns. The tooltip id
		/// joins the node id and column name, for example "5.colStepTask1", so each cell gets its
		/// own tooltip.
		/// </summary>
		void ToolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl != treeList1)
				return;
			TreeListHitInfo hi = treeList1.CalcHitInfo(e.ControlMousePosition);
			if (hi == null)
				return;
			if (!(hi.InRowCell))
				return;

			// Only plain steps carry tasks. For loop markers the cast gives null and no tooltip
			// appears.
			MasterScheduleData.Step step = treeList1.GetDataRecordByNode(hi.Node) as MasterScheduleData.Step;
			if (step == null)
				return;
			if (hi.Column == colStepTask1 || hi.Column == colStepTask2)
			{
				MasterScheduleData.StepTask task = (hi.Column == colStepTask1) ? step.StepTask1 : step.StepTask2;
				string s = (task != null) ? task.ToString() : "";
				if (!string.IsNullOrEmpty(s))
				{
					e.Info = new ToolTipControlInfo(hi.Node.Id.ToString() + "." + hi.Column.Name, s);
				}
			}
		}

		#endregion

		#region Undo/Redo

		/// <summary>
		/// Outside design mode, the base class's manager is used. In design mode, the manager
		/// belongs to the loaded schedule, so undo history is replaced on every SetData, and it is
		/// null before any data is loaded.
		/// </summary>
		public override UndoManager UndoManager
		{
			get
			{
				if (!AppInfo.DesignMode)
					return base.UndoManager;
				if (null == _data)
					return null;
				return _data.UndoManager;
			}
		}

		/// <summary>
		/// Remembers the selection when the picker opens. OnUpdateUI also uses this non-null value
		/// as a "user is choosing" signal.
		/// </summary>
		private void BarEditMaster_ShownEditor(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			_msfBefore = barEditMaster.EditValue as MasterScheduleData.MasterScheduleFile;
		}

		/// <summary>
		/// When the picker closes, a change of name (compared ignoring case, so "Main" to "main" is
		/// no change) is copied into RuntimeInfo.Name. The new-file placeholder maps to "None".
		/// Clearing _msfBefore lets OnUpdateUI follow the runtime again.
		/// </summary>
		void BarEditMaster_HiddenEditor(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MasterScheduleData.MasterScheduleFile msfAfter = barEditMaster.EditValue as MasterScheduleData.MasterScheduleFile;
			string sBefore = "";
			if (null != _msfBefore)
				sBefore = _msfBefore.Name;
			string sAfter = "";
			if (null != msfAfter)
				sAfter = msfAfter.Name;
			if (string.Compare(sBefore, sAfter, true) != 0)
			{
				if (PanelsResources.MASTER_SCHEDULE_FILE_NEW == sAfter)
					sAfter = "None";
				_data.RuntimeInfo.Name = sAfter;
			}
			_msfBefore = null;
		}

		private void btnUndo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UndoRedo(true);
		}

		private void btnRedo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UndoRedo(false);
		}

		/// <summary>
		/// After any undo or redo, UpdateLoops recomputes loop membership and rebinds the tree,
		/// because the change may have re-added or removed loop markers.
		/// </summary>
		private void UndoRedo(bool Undo)
		{
			UndoManager UM = UndoManager;
			if (null != UM && UM.CanUndoRedo(Undo, this))
			{
				UM.UndoRedo(Undo, this);
				UpdateLoops();
			}
		}

		void TreeList1_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
		{
			UpdateOldValue();
		}

		void TreeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			UpdateOldValue();
		}

		/// <summary>
		/// Captures the current value of the focused cell. The undo entry added in
		/// TreeList1_CellValueChanged uses it as the old value.
		/// </summary>
		void UpdateOldValue()
		{
			TreeListColumn column = treeList1.FocusedColumn;
			TreeListNode node = treeList1.FocusedNode;
			if (column != null && node != null)
			{
				_OldValue = node.GetValue(column);
			}
		}


		/// <summary>
		/// Records one undo property change per edited cell. A step name change opens a batch
		/// first, so the rename and the follow-up changes made by HandleStepNameChanged undo as one
		/// action. A null new value adds no undo entry.
		/// </summary>
		void TreeList1_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			object value = _OldValue;
			object newValue = e.Value;
			object obj = treeList1.GetDataRecordByNode(e.Node);
			bool stepNameChanged = (e.Column == colStepName);
			UndoManager UM = UndoManager;
			if (null != obj && null != newValue && e.Column != null && null != UM)
			{
				if (stepNameChanged)
					UM.BatchBegin(false);
				UM.Add(new UndoPropertyChange(obj, e.Column.FieldName, value, newValue));
			}
			if (stepNameChanged)
			{
				_data.HandleStepNameChanged(value as string, newValue as string, UM);
				if (null != UM)
					UM.BatchEnd();
			}
		}

		#endregion

		#region Automation Support

		/// <summary>
		/// Ends the automation registration and undo subscription that were set up for this window
		/// handle. HandleCreated registers again if the handle is recreated.
		/// </summary>
		void MasterSchedulePanel_HandleDestroyed(object sender, EventArgs e)
		{
			AutomatedProperties.Remove(this);
			if (null != UndoManager)
			{
				UndoManager.Changed -= UndoManager_UndoCalled;
			}
		}

		void MasterSchedulePanel_HandleCreated(object sender, EventArgs e)
		{
			AutomatedProperties.Add(this);
		}

		/// <summary>
		/// Editing rights come from the "Modify Schedule Rows" menu permission in SecurityHelper.
		/// It is re-queried each time it is read.
		/// </summary>
		private bool HasEditPermission
		{
			get
			{
				return SecurityHelper.CheckMenu("Modify Schedule Rows");
			}
		}

		/// <summary>
		/// The edit toggle is visible unless ReadOnly is set. The save, duplicate and delete
		/// buttons are set to Never here.
		/// </summary>
		private void ShowEditUI(bool bShow)
		{
			if (ReadOnly)
				bShow = false;
			barButtonEdit.Visibility = ReadOnly ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
			barButtonSave.Visibility = barButtonDuplicate.Visibility = barButtonDelete.Visibility =
				DevExpress.XtraBars.BarItemVisibility.Never;
		}

		/// <summary>
		/// The four run buttons share one visibility. LocalControl drives it.
		/// </summary>
		private void ShowControlUI(bool bShow)
		{
			DevExpress.XtraBars.BarItemVisibility v = bShow ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
			barButtonStart.Visibility = barButtonStop.Visibility = barButtonPause.Visibility = barButtonResume.Visibility = v;
		}
		/// <summary>
		/// Needs at least one checked node. It turns false when a checked node's parent is
		/// unchecked and every child of that parent is checked. Example: a parent with children A
		/// and B, both checked and parent unchecked, gives false; only A checked gives true.
		/// </summary>
		private bool CanDelete()
		{
			List<TreeListNode> checkedNodes = treeList1.GetAllCheckedNodes();
			bool bEnable = checkedNodes.Count > 0;
			if (bEnable)
			{
				foreach (TreeListNode node in checkedNodes)
				{
					if ((object)node.ParentNode != null && !node.ParentNode.Checked)
					{
						bool bAllChildrenChecked = node.ParentNode.Nodes.Count > 0;
						foreach (object child in node.ParentNode.Nodes)
						{
							bAllChildrenChecked = ((TreeListNode)child).Checked;
							if (!bAllChildrenChecked)
								break;
						}
						bEnable = !bAllChildrenChecked;
						if (!bEnable)
							break;
					}
				}
			}
			return bEnable;
		}
		/// <summary>
		/// Every checked node must be a non-loop, top-level step, and their indices in _data.Steps
		/// must run consecutively in the order the checks are returned. Example: steps 3, 4, 5
		/// pass; steps 3 and 5 fail at 5. menuAddLoop relies on this contiguous range.
		/// </summary>
		private bool CanAddLoop()
		{
			List<TreeListNode> checkedNodes = treeList1.GetAllCheckedNodes();
			bool bEnable = checkedNodes.Count > 0;
			if (bEnable)
			{
				int indexLast = -1;
				foreach (TreeListNode node in checkedNodes)
				{
					MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
					bEnable = !step.IsLoop;
					if (!bEnable)
						break;
					bEnable = ((object)node.ParentNode) == null;
					if (!bEnable)
						break;
					int index = _data.Steps.IndexOf(step);
					bEnable = (-1 == indexLast) || (index == (indexLast + 1));
					if (!bEnable)
						break;
					indexLast = index;
				}
			}
			return bEnable;
		}
		/// <summary>
		/// True only while a run is active and the runtime's current step is a
		/// MasterScheduleData.Step rather than a loop marker.
		/// </summary>
		private bool CanSwitchContext()
		{
			if (_data.RuntimeInfo.Idle)
				return false;
			MasterScheduleData.Step step = _data.CurrentStep as MasterScheduleData.Step;
			if (step == null)
				return false;
			return true;
		}
		/// <summary>
		/// When the child view is pressed but the run is idle or has no child step (ChildStepNumber
		/// 0), the tree switches back to parent steps.
		/// </summary>
		private void CheckContext()
		{
			if (!barButtonChild.Down)
				return;
			if (_data.RuntimeInfo.Idle || (_data.RuntimeInfo.ChildStepNumber == 0))
				ShowSteps(MasterScheduleData.Channels.KindType.Parent);
		}

		/// <summary>
		/// The panel counts as being in edit mode exactly while the edit toggle is pressed down.
		/// </summary>
		public override bool PanelInEditMode()
		{
			return barButtonEdit.Down;
		}

		/// <summary>
		/// Before the context menu opens, the row and column under the cursor are focused, with
		/// selection syncing suppressed. The code then checks whether the click came from inside
		/// treeList1 and enables each item from the current state. Outside design mode, the final
		/// assignment to e.Cancel decides by itself whether the menu shows.
		/// </summary>
		private void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
		{
			PopupHelper.FixFocusBehavior(this, sender, e);
			TreeListHitInfo info = treeList1.CalcHitInfo(treeList1.PointToClient(e.Position));
			if (info != null && info.Node != null && info.Column != null)
			{
				_IgnoreSelectionChanged++;
				treeList1.FocusedNode = info.Node;
				treeList1.FocusedColumn = info.Column;
				_IgnoreSelectionChanged--;
			}
			bool bInGrid = false;
			// Walks up the parent chain from the clicked control, so a click on an in-place editor
			// inside the tree still counts as inside the grid.
			for (Control c = e.Control; !bInGrid && null != c; c = c.Parent)
				bInGrid = (treeList1 == c);
			if (bInGrid)
			{
				if (ReadOnly || !barButtonEdit.Down)
				{
					e.Cancel = true;
				}
				else
				{
					// Saved for the item handlers, which run after the menu closes and need the
					// original target cell.
					_ptMenuTarget = e.Position;
					menuDelete.Enabled = CanDelete();
					menuAddLoop.Enabled = CanAddLoop();
					menuAddMaster.Enabled = MasterScheduleData.Files.Count > 0;
					menuAddProcedure.Enabled = MasterScheduleData.Procedures.Count > 0;
					menuAddSchedule.Enabled = MasterScheduleData.Schedules.Count > 0;
					menuCopy.Enabled = CanCopy();
					string error = "";
					// Check mode only tests what the clipboard holds and sets the menu caption;
					// nothing is pasted here.
					menuPaste.Enabled = Paste(true, ref error);
					menuEnable.Enabled = CanEnable();
					DevExpress.XtraBars.BarItemVisibility v = DevExpress.XtraBars.BarItemVisibility.Never;
					MasterScheduleData.Step selectedStep = treeList1.GetDataRecordByNode(info.Node) as MasterScheduleData.Step;
					// The channel and procedure pickers appear only on the Element cell of a
					// Procedure step.
					if (info.Column == colStepElement && null != selectedStep && selectedStep.type == MasterScheduleData.STEP_TYPE.Procedure)
						v = DevExpress.XtraBars.BarItemVisibility.Always;
					menuChannelSelect.Visibility = v;
					menuProcedureSelect.Visibility = v;
				}
			}
			EnableMenuItems();
			if (!AppInfo.DesignMode)
			{
				MasterScheduleData.MasterScheduleFile item = barEditMaster.EditValue as MasterScheduleData.MasterScheduleFile;
				bool bNone = (null == item) || string.IsNullOrEmpty(item.Path);
				bool bNotIdle = !_data.RuntimeInfo.Idle;
				// The menu is suppressed when no saved file is selected, a run is active, the
				// click was outside the grid, or the panel is read-only or lacks edit permission.
				e.Cancel = (bNone || bNotIdle || !bInGrid || ReadOnly || !HasEditPermission);
			}
		}

		/// <summary>
		/// False when nothing is checked or any checked row is a loop marker or not a step. This
		/// matches menuEnable_ItemClick, which skips loop markers.
		/// </summary>
		private bool CanEnable()
		{
			List<TreeListNode> checkedNodes = GetCheckedNodes();
			if (checkedNodes.Count == 0)
				return false;
			MasterScheduleData.BaseStep step;
			foreach (TreeListNode node in checkedNodes)
			{
				step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				if (null == step)
					return false;
				if (step.IsLoop)
					return false;
			}
			return true;
		}

		void treeList1_AfterCheckNode(object sender, NodeEventArgs e)
		{
			UpdateSelection(e.Node);
		}

		/// <summary>
		/// Keeps a loop's begin and end markers checked together. The begin marker copies its state
		/// to its next sibling and the end marker to its previous sibling, so the partner must be
		/// the adjacent sibling.
		/// </summary>
		private void UpdateSelection(TreeListNode node)
		{
			if (node == null)
				return;

			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
			if (step == null)
				return;

			if (step.type == MasterScheduleData.STEP_TYPE.LoopBegin)
			{
				TreeListNode loopEndNode = node.NextNode;
				if ((object)loopEndNode != null)
					treeList1.SetNodeCheckState(loopEndNode, node.CheckState);
			}
			else if (step.type == MasterScheduleData.STEP_TYPE.LoopEnd)
			{
				TreeListNode loopBeginNode = node.PrevNode;
				if ((object)loopBeginNode != null)
					treeList1.SetNodeCheckState(loopBeginNode, node.CheckState);
			}
		}

		/// <summary>
		/// Chooses the in-place editor per cell. Outside design mode, or when read-only, only the
		/// Name column gets a custom editor. Tag stores the node so an editor's handler can find
		/// its row. A null RepositoryItem leaves the column's default editor.
		/// </summary>
		void treeList1_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			if (ReadOnly || !AppInfo.DesignMode)
			{
				if (e.Column != colStepName)
					return;
			}

			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(e.Node) as MasterScheduleData.BaseStep;
			if (step == null)
				return;

			// A loop begin's name cell becomes a button that opens the loop's test point dialog
			// (buttonEditLoop_ButtonClick).
			if (colStepName == e.Column && step.type == MasterScheduleData.STEP_TYPE.LoopBegin)
			{
				e.RepositoryItem = buttonEditLoop;
				e.RepositoryItem.Tag = e.Node;
			}
			else if (colStepElement == e.Column)
			{
				// The Element editor depends on step type: a channel picker for loop begins, and
				// lists of procedures, schedules or master schedule files for the other types.
				switch (step.type)
				{
					case MasterScheduleData.STEP_TYPE.LoopEnd:
						e.RepositoryItem = null;
						break;
					case MasterScheduleData.STEP_TYPE.LoopBegin:
						e.RepositoryItem = buttonEditElement;
						e.RepositoryItem.Tag = e.Node;
						break;
					case MasterScheduleData.STEP_TYPE.Procedure:
						e.RepositoryItem = comboBoxProcedures;
						e.RepositoryItem.Tag = e.Node;
						break;
					case MasterScheduleData.STEP_TYPE.Schedule:
						e.RepositoryItem = comboBoxSchedules;
						e.RepositoryItem.Tag = e.Node;
						break;
					case MasterScheduleData.STEP_TYPE.MasterSchedule:
						e.RepositoryItem = comboBoxFiles;
						e.RepositoryItem.Tag = e.Node;
						break;
					default:
						e.RepositoryItem = null;
						break;
				}
			}
			else if (colStepTask1 == e.Column || colStepTask2 == e.Column)
			{
				// Only loop begins, schedules and procedures get the task dialog button. The task
				// columns are read-only, so that dialog is the only way to change them.
				switch (step.type)
				{
					case MasterScheduleData.STEP_TYPE.LoopBegin:
					case MasterScheduleData.STEP_TYPE.Schedule:
					case MasterScheduleData.STEP_TYPE.Procedure:
						e.RepositoryItem = buttonEditStepTask;
						break;
					default:
						e.RepositoryItem = null;
						break;
				}
			}
		}

		/// <summary>
		/// Alternating row colours come from the base class's even and odd settings. Grid lines are
		/// drawn gray.
		/// </summary>
		private void InitTree(DevExpress.XtraTreeList.TreeList view)
		{
			// Appearance
			view.Appearance.EvenRow.BackColor = EvenRowBackColor;
			view.Appearance.EvenRow.ForeColor = EvenRowForeColor;
			view.Appearance.EvenRow.Options.UseBackColor = true;
			view.Appearance.EvenRow.Options.UseForeColor = true;
			view.Appearance.OddRow.BackColor = OddRowBackColor;
			view.Appearance.OddRow.ForeColor = OddRowForeColor;
			view.Appearance.OddRow.Options.UseBackColor = true;
			view.Appearance.OddRow.Options.UseForeColor = true;
			view.Appearance.HorzLine.BackColor = Color.Gray;
			view.Appearance.HorzLine.Options.UseBackColor = true;
			view.Appearance.VertLine.BackColor = Color.Gray;
			view.Appearance.VertLine.Options.UseBackColor = true;
		}

		/// <summary>
		/// Collapsing is always refused, so the tree stays fully expanded to match the ExpandAll
		/// calls made after each rebind.
		/// </summary>
		private void treeList1_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
		{
			e.CanCollapse = false;
		}
		#endregion

		#region Control Handling
		/// <summary>
		/// Updates the loop progress display only when the parent or child step or loop number, or
		/// the current step object, has changed. Example: a loop count of 10 on loop 3 sets the bar
		/// maximum to 10 and the value to 3. A step number below 1 only repaints, which removes the
		/// highlight.
		/// </summary>
		private void UpdateCurrentStep()
		{
			int parentStep = _data.RuntimeInfo.ParentStepNumber;
			int parentLoop = _data.RuntimeInfo.ParentLoopNumber;
			int childStep = _data.RuntimeInfo.ChildStepNumber;
			int childLoop = _data.RuntimeInfo.ChildLoopNumber;
			MasterScheduleData.BaseStep step = _data.CurrentStep;
			if (_data.RuntimeInfo.StepNumber < 1 || step == null)
			{
				treeList1.Refresh();
				return;
			}
			bool loodChanged = (_LastParentLoop != parentLoop) || (_LastChildLoop != childLoop);
			bool stepChanged = (_LastParentStep != parentStep) || (_LastChildStep != childStep) || (step != _LastStep);
			if (!loodChanged && !stepChanged)
				return;
			_LastParentStep = parentStep;
			_LastParentLoop = parentLoop;
			_LastChildStep = childStep;
			_LastChildLoop = childLoop;
			_LastStep = step;

			// The node is looked up by the step's key ID. If the current step is not in the bound
			// list, for example a child step while the parent view is shown, nothing is updated.
			TreeListNode node = treeList1.FindNodeByKeyID(step.ID);
			if (null == node)
				return;

			// A step outside any loop gives a maximum of 0.
			int max = (null == step.Loop) ? 0 : step.Loop.Count;
			RepositoryItemProgressBar pb = barStatusLoopProgress.Edit as RepositoryItemProgressBar;
			if (pb.Maximum != max)
				pb.Maximum = max;
			barStatusLoopProgress.EditValue = _data.RuntimeInfo.LoopNumber;
			barStatusLoop.Caption = string.Format(PanelsResources.MASTER_SCHEDULE_PROGRESS_FMT, _data.RuntimeInfo.LoopNumber, max);
			// The repaint lets treeList1_CustomDrawNodeCell move the blue current-step highlight.
			treeList1.Refresh();
		}

		/// <summary>
		/// Writes fixed values to the MasterScheduleStatus and MasterScheduleRebuildStatus handles
		/// through RDB. It holds the treeList1 lock that OnUpdateUI also takes.
		/// </summary>
		private void ResetStatus()
		{
			Monitor.Enter(treeList1);
			RDB.RDBGetHandleWriteDouble("MasterScheduleStatus", 6D);
			RDB.RDBGetHandleWriteDouble("MasterScheduleRebuildStatus", 0D);
			Monitor.Exit(treeList1);
		}

		/// <summary>
		/// Opens the schedule in the external editor. With no loaded path, the path passed is
		/// FolderEdit combined with ".msf".
		/// </summary>
		private void OnEdit(object sender, DevExpress.XtraBars.ItemClickEventArgs args)
		{
			string fileName = null == _data || string.IsNullOrEmpty(_data.FilePath) ? Path.Combine(MasterScheduleData.FolderEdit, ".msf") : _data.FilePath;
			SolutionBuilderLock.EditFile(ParentForm, fileName);
		}

		/// <summary>
		/// Polled refresh. It returns at once in design mode or before the handle exists. TryEnter
		/// skips the tick instead of waiting when another holder (SetData, ShowSteps, ResetStatus)
		/// has the lock. Status, rebuild state and running time are taken before _data.Update so
		/// transitions can be detected.
		/// </summary>
		public void OnUpdateUI()
		{
			if (AppInfo.DesignMode)
				return;
			if (!IsHandleCreated)
				return;
			if (!Monitor.TryEnter(treeList1))
				return;

			double runningTimeOld = _data.RuntimeInfo.RunningTime;
			MasterScheduleData.Channels.State stateOld = (MasterScheduleData.Channels.State)_data.RuntimeInfo.Status;
			MasterScheduleData.Channels.RebuildState rebuildOld = (MasterScheduleData.Channels.RebuildState)_data.RuntimeInfo.RebuildStatus;
			MasterScheduleData.Channels.KindType kItemType = _data.RuntimeInfo.Kind;
			bool bWasRunning = MasterScheduleData.Channels.State.Running == _data.RuntimeInfo.Status;
			_data.Update(false);
			bool bIsPaused = MasterScheduleData.Channels.State.Paused == _data.RuntimeInfo.Status;
			// A Running to Paused transition clears _NextPressed. Until then GoToNext stays
			// disabled after Next was pressed.
			if (bWasRunning && bIsPaused)
				_NextPressed = false;
			// Follows the engine. When not in child view and the schedule is active (or
			// _IsBRIRIBEX is set), a different runtime name, compared case-sensitively, is
			// selected with CheckRestart=false. This is skipped while the user has the picker open
			// or when the name is "None".
			bool bIsRunning = _IsBRIRIBEX || !_data.RuntimeInfo.Idle;
			if (!barButtonChild.Down && bIsRunning)
			{
				if (string.Compare(_data.name, _data.RuntimeInfo.Name) != 0)
				{
					if ((null == _msfBefore) && ("None" != _data.RuntimeInfo.Name))
					{
						SelectSchedule(string.Format(";Select={0};CheckRestart=false", _data.RuntimeInfo.Name));
					}
				}
			}

			// The child view ends once the runtime reports child step 0 after having been in child
			// mode.
			if (_data.RuntimeInfo.ChildStepNumber == 0 && kItemType == MasterScheduleData.Channels.KindType.Child)
			{
				ShowSteps(MasterScheduleData.Channels.KindType.Parent);
				barButtonChild.Down = false;
			}


			// An idle runtime drops any pending GoToNext prompt state. A running one forces the
			// edit toggle off, so a schedule is never edited while it runs.
			if (_data.RuntimeInfo.Idle)
			{
				_WaitingForGoToNext = false;
			}
			else
			{
				if (barButtonEdit.Down)
					barButtonEdit.Down = false;
			}

			// With a license, pressing edit hands the file to the external editor and releases the
			// toggle at once. In-grid editing with check boxes therefore stays on only when
			// unlicensed.
			if (barButtonEdit.Down && bSolutionBuilderLicensed)
			{
				OnEdit(null, null);
				barButtonEdit.Down = false;
			}
			// Check boxes, which drive delete, loop and enable actions, appear only when idle,
			// writable and in edit mode.
			treeList1.OptionsView.ShowCheckBoxes = _data.RuntimeInfo.Idle && !ReadOnly && barButtonEdit.Down;
			treeList1.OptionsSelection.EnableAppearanceFocusedCell = _data.RuntimeInfo.Idle;
			treeList1.OptionsSelection.EnableAppearanceFocusedRow = _data.RuntimeInfo.Idle;
			barButtonEdit.Enabled = (AppInfo.DesignMode || _data.RuntimeInfo.Idle) && HasEditPermission;

			barEditMaster.Enabled = _data.RuntimeInfo.Idle && LocalControl;
			barButtonSave.Enabled = _data.RuntimeInfo.Idle && _data.IsDirty;
			barButtonDuplicate.Enabled = barButtonEdit.Down && _data.RuntimeInfo.Idle && !string.IsNullOrEmpty(_data.FilePath);
			barButtonDelete.Enabled = barButtonDuplicate.Enabled;
			// Start requires saved content (not _data.IsDirty), an idle runtime and a file on
			// disk.
			barButtonStart.Enabled = !_data.IsDirty &&_data.RuntimeInfo.Idle && !string.IsNullOrEmpty(_data.FilePath);
			barButtonStop.Enabled = MasterScheduleData.Channels.State.Running == _data.RuntimeInfo.Status || 
				MasterScheduleData.Channels.State.Paused == _data.RuntimeInfo.Status;
			// While a GoToNext prompt is open, Pause, Next and GoToNext are held disabled until
			// OnMessage gets the prompt's answer.
			barButtonPause.Enabled = !_WaitingForGoToNext && MasterScheduleData.Channels.State.Running == _data.RuntimeInfo.Status;
			barButtonResume.Enabled = MasterScheduleData.Channels.State.Paused == _data.RuntimeInfo.Status;
			barButtonNext.Enabled = !_WaitingForGoToNext && MasterScheduleData.Channels.State.Paused == _data.RuntimeInfo.Status;
			barButtonGoToNext.Enabled = !_NextPressed && !_WaitingForGoToNext && MasterScheduleData.Channels.State.Running == _data.RuntimeInfo.Status;

			barButtonChild.Enabled = _data.CanSwitchContext();

			barStatusEditMode.Caption = (barButtonEdit.Down) ? PanelsResources.MASTER_SCHEDULE_STATUS_ENABLED : PanelsResources.MASTER_SCHEDULE_STATUS_DISABLED;
			// Captions are rewritten only when the value changed since the snapshot. Running time
			// is shown with two decimals, e.g. 12.5 as "12.50".
			if (stateOld != (MasterScheduleData.Channels.State)_data.RuntimeInfo.Status)
				barStatus.Caption = ((MasterScheduleData.Channels.State)_data.RuntimeInfo.Status).ToString();
			if (runningTimeOld != _data.RuntimeInfo.RunningTime)
				barStatusRunningTime.Caption = _data.RuntimeInfo.RunningTime.ToString("F2");
			// The current step is tracked while running and once more on the tick where Running
			// ends, so the final position is drawn.
			if (_data.RuntimeInfo.Status == MasterScheduleData.Channels.State.Running || stateOld == MasterScheduleData.Channels.State.Running)
			{
				UpdateCurrentStep();
				_data.IsDirty = false;
			}
			// A notification goes to the softpanel mailbox only on the transition into
			// FileNotFound, or else into Failed, so each failure is reported once rather than on
			// every tick.
			if (rebuildOld != _data.RuntimeInfo.RebuildStatus && MasterScheduleData.Channels.RebuildState.FileNotFound == _data.RuntimeInfo.RebuildStatus)
			{
				string Message = string.Format("$NOTIFY;TEXT={0};LEVEL=3", PanelsResources.MASTER_SCHEDULE_ERROR_PARSE);
				Mailbox.Send(PanelsResources.MASTER_SCHEDULE_PANEL, "\\\\.\\mailslot\\softpanel", Message);
			}
			else if(stateOld != _data.RuntimeInfo.Status && MasterScheduleData.Channels.State.Failed == _data.RuntimeInfo.Status)
			{
				string Message = string.Format("$NOTIFY;TEXT={0};LEVEL=3", string.Format(PanelsResources.MASTER_SCHEDULE_ERROR_RUN, _data.name));
				Mailbox.Send(PanelsResources.MASTER_SCHEDULE_PANEL, "\\\\.\\mailslot\\softpanel", Message);
			}
			Monitor.Exit(treeList1);
		}

		public void OnUpdateData()
		{
		}

		/// <summary>
		/// Parses the ";Select=Name;CheckRestart=bool" form. For example
		/// ";Select=Main;CheckRestart=false" splits into "", "Select=Main" and
		/// "CheckRestart=false", giving Main and false. Fewer than three fields, a missing '=' or
		/// an unparsable boolean returns without doing anything.
		/// </summary>
		private void SelectSchedule(string Message)
		{
			string[] sa = Message.Split(';');
			if (sa.Length < 3)
				return;
			int i = sa[1].IndexOf('=');
			if (i < 0)
				return;
			string Name = sa[1].Substring(i + 1);

			i = sa[2].IndexOf('=');
			if (i < 0)
				return;
			bool CheckRestart = false;
			if (!bool.TryParse(sa[2].Substring(i + 1), out CheckRestart))
				return;
			SelectSchedule(Name, CheckRestart);
		}

		/// <summary>
		/// Matches the name ignoring case against the picker's items. Setting EditValue fires
		/// barEditMaster_EditValueChanged, which loads the file. An unknown name is reported by
		/// writing to the MasterScheduleStatus handle.
		/// </summary>
		private bool SelectSchedule(string Name, bool CheckRestart)
		{
			bool bFound = false;
			foreach (MasterScheduleData.MasterScheduleFile item in comboBoxMaster.Items)
			{
				if (Name.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase))
				{
					this.CheckRestart = CheckRestart;
					barEditMaster.EditValue = item;
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				RDB.RDBGetHandleWriteDouble("MasterScheduleStatus", 8);
			}
			return bFound;
		}

		/// <summary>
		/// Parses "x;key=NameOrPath" with an optional ";key=handle". For example
		/// "$MasterSchedule;Reload=Main" gives Name "Main" and no handle. When a handle is given it
		/// is set to 1 before the reload and 0 after it, bracketing the work.
		/// </summary>
		private void ReloadSchedule(string Message)
		{
			string[] sa = Message.Split(';');
			if (sa.Length < 2)
				return;
			int i = sa[1].IndexOf('=');
			if (i < 0)
				return;
			string Name = sa[1].Substring(i + 1);
			string rdbHandle = null;
			if (sa.Length > 2)
			{
				i = sa[2].IndexOf('=');
				if (i >= 0)
				{
					rdbHandle = sa[2].Substring(i + 1).Trim();
				}
			}
			if (!string.IsNullOrEmpty(rdbHandle))
			{
				RDB.RDBGetHandleWriteDouble(rdbHandle, 1D);
			}
			MasterScheduleData.MasterScheduleFile file = null;
			bool bRefreshedList = false;
			// Matches on path or name, ignoring case. On a miss the file list is refreshed once
			// and searched again, so at most two passes run.
			while (null == file)
			{
				foreach (MasterScheduleData.MasterScheduleFile f in MasterScheduleData.Files)
				{
					if (f != null)
					{
						if (string.Equals(f.Path, Name, StringComparison.OrdinalIgnoreCase) ||
							string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase))
						{
							file = f;
							break;
						}
					}
				}
				if ((null != file) || bRefreshedList)
					break;
				RefreshFiles();
				bRefreshedList = true;
			}
			// A found file is passed to LoadFile whether or not it is the one already shown, so a
			// changed file on disk is read again.
			MasterScheduleData.MasterScheduleFile current = barEditMaster.EditValue as MasterScheduleData.MasterScheduleFile;
			bool bNotCurrent = (null == current) ? true : string.IsNullOrEmpty(current.Path) || (file != current);
			if (null != file)
			{
				if (bNotCurrent || (barEditMaster.EditValue == file))
					LoadFile(file.Path);
			}
			if (!string.IsNullOrEmpty(rdbHandle))
			{
				RDB.RDBGetHandleWriteDouble(rdbHandle, 0D);
			}
		}

		/// <summary>
		/// Sends "MasterSchedule&lt;suffix&gt; Start &lt;name&gt;" to the data engine, e.g.
		/// "MasterSchedule[2] Start Main" on circuit 2, or "MasterSchedule Start Main" on circuit
		/// 0. Start is disabled until OnUpdateUI sees the run finish, and both GoToNext flags are
		/// cleared.
		/// </summary>
		private void Start()
		{
			CheckRestart = null;
			ResetStatus();
			Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", 
				string.Format("MasterSchedule{1} Start {0}", barEditMaster.EditValue.ToString(), _CircuitIndexString));
			barButtonStart.Enabled = false;
			_WaitingForGoToNext = false;
			_NextPressed = false;
		}

		/// <summary>
		/// Prompt shows the restart dialog and uses its answer. Cancel and ResumeSchedule send
		/// nothing. Restart starts fresh. The three resume choices send Restart, RestartPrev or
		/// RestartNext for the selected file.
		/// </summary>
		private void StartRestart(MasterScheduleRestartDlg.RestartResult res, string sType)
		{
			if (MasterScheduleRestartDlg.RestartResult.Prompt == res)
			{
				MasterScheduleRestartDlg dlg = new MasterScheduleRestartDlg(sType);
				dlg.ShowDialog(this);
				res = dlg.Result;
			}

			switch (res)
			{
				case MasterScheduleRestartDlg.RestartResult.Cancel:
				case MasterScheduleRestartDlg.RestartResult.ResumeSchedule:
					break;
				case MasterScheduleRestartDlg.RestartResult.Restart:
					Start();
					break;
				case MasterScheduleRestartDlg.RestartResult.ResumeMasterSchedule:
					Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", 
						string.Format("GenericMsg MasterSchedule{1} Restart {0}", barEditMaster.EditValue.ToString(), _CircuitIndexString));
					barButtonStart.Enabled = false;
					break;
				case MasterScheduleRestartDlg.RestartResult.ResumeMasterSchedulePrevStep:
					Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", 
						string.Format("GenericMsg MasterSchedule{1} RestartPrev {0}", barEditMaster.EditValue.ToString(), _CircuitIndexString));
					barButtonStart.Enabled = false;
					break;
				case MasterScheduleRestartDlg.RestartResult.ResumeMasterScheduleNextStep:
					Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", 
						string.Format("GenericMsg MasterSchedule{1} RestartNext {0}", barEditMaster.EditValue.ToString(), _CircuitIndexString));
					barButtonStart.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Accepts the older form containing "MasterSchedule;Name=" anywhere. It also accepts
		/// messages that begin with "MasterSchedule[" and contain ";Name=" later, for example
		/// "MasterSchedule[1];Name=Main;CheckRestart=true;Sender=MSP".
		/// </summary>
		public bool IsCheckRestart(string Msg)
		{
			// is it CheckRestart
			if (Msg.IndexOf("MasterSchedule;Name=") >= 0)	// for backward compatibility
				return true;

			if (Msg.IndexOf("MasterSchedule[") == 0 &&       // must be MasterSchedule[...]
                          Msg.IndexOf(";Name=") > 0)        // there must be a logical Name
				return true;

			return false;
		}

		/// <summary>
		/// Dispatches on the message prefix. Branches that touch controls post their work with
		/// BeginInvoke.
		/// </summary>
		public void OnMessage(string Message)
		{
			int i = Message.IndexOf(";CheckRestart=");
			if (-1 != i && IsCheckRestart(Message))
			{
				// Only messages with "Sender=MSP" after the first character are acted on. Other
				// restart messages still return here without doing anything.
				if (Message.IndexOf("Sender=MSP") > 0)
				{
					Dictionary<string, string> CmdLine = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string sType = "";
					if (CmdLine.ContainsKey("Type"))
					{
						sType = CmdLine["Type"];
					}
					// Takes the text after ";CheckRestart=" up to the next ';'. For example
					// "...;CheckRestart=true;Sender=MSP" yields "true", which opens the restart
					// prompt; "false" starts directly.
					string s = Message.Substring(i + ";CheckRestart=".Length);
					int j = s.IndexOf(';');
					if (j > 0)
					{
						s = s.Substring(0, j);
					}
					bool bCheckRestart = false;
					if (bool.TryParse(s, out bCheckRestart))
					{
						if (bCheckRestart)
						{
							BeginInvoke(new Action<MasterScheduleRestartDlg.RestartResult, string>(StartRestart), MasterScheduleRestartDlg.RestartResult.Prompt, sType);
						}
						else
						{
							BeginInvoke(new Action(Start));
						}
					}
				}
				return;
			}
			else if (Message.StartsWith("$MasterSchedule;Select=", StringComparison.InvariantCultureIgnoreCase))
			{
				BeginInvoke(new SelectScheduleDelegate(SelectSchedule), Message);
				return;
			}
			else if (Message.StartsWith("$MasterSchedule;Start", StringComparison.InvariantCultureIgnoreCase))
			{
				BeginInvoke(new System.Action(DoStart));
				return;
			}
			else if (Message.StartsWith("$MasterSchedule;Reload="))
			{
				BeginInvoke(new SelectScheduleDelegate(ReloadSchedule), Message);
				return;
			}
			else if (Message.StartsWith("$ShowSchedule;"))
			{
				// 14 is the length of "$ShowSchedule;". The rest is comma-separated: file path,
				// another field, circuit index. For example "Main.msf,a,2" shows circuit 2 and
				// reloads Main.
				string[] sa = Message.Substring(14).Split(',');
				if (sa.Length >= 3)
				{
					// Switches to a display-only panel: edit toggle released and top bar hidden.
					// The new CircuitIndex rebuilds _data before the reload is posted.
					this.Editable = false;
					this.barTop.Visible = false;
					this.CircuitIndex = Convert.ToInt32(sa[2]);
					BeginInvoke(new SelectScheduleDelegate(ReloadSchedule), string.Format("$MasterSchedule;Select={0}", Path.GetFileNameWithoutExtension(sa[0])));
				}
			}
			// $MasterSchedule;GoToNext;OK;2
			else if (Message.StartsWith("$MasterSchedule;GoToNext", StringComparison.OrdinalIgnoreCase))
			{
				// The fourth field is the circuit suffix added by barButtonGoToNext_ItemClick.
				// "$MasterSchedule;GoToNext;OK;[2]" sends "GenericMsg MasterSchedule[2] Next". Any
				// answer, OK or Cancel, clears the waiting flag.
				string[] sa = Message.Split(';');
				if (sa.Length >= 4 && string.Compare("OK", sa[2], true) == 0)
				{
					string cmd = string.Format("GenericMsg MasterSchedule{0} Next", sa[3]);
					Mailbox.Send("", "\\\\.\\mailslot\\Data_Engine", cmd);
				}
				_WaitingForGoToNext = false;
			}
		}

		private int _CircuitIndex = 0;
		/// <summary>
		/// Write-only. A change rebuilds _data for that circuit and reloads the display. Values of
		/// 0 or below give no suffix; 3 gives "[3]", which is appended to every engine command and
		/// prompt id.
		/// </summary>
		public int CircuitIndex
		{
			set
			{
				if (_CircuitIndex != value)
				{
					_CircuitIndex = value;
					if (_CircuitIndex <= 0)
						_CircuitIndexString = "";
					else
						_CircuitIndexString = "[" + _CircuitIndex.ToString() + "]";
					_data = new MasterScheduleData(_CircuitIndex);
					_data.Update(true);
					RefreshDisplay();
				}
			}
		}
		private string _CircuitIndexString = "";

		/// <summary>
		/// Marks the panel's own settings as changed. It is separate from _data.IsDirty, which
		/// tracks schedule content and gates Save and Start.
		/// </summary>
		public bool IsDirty { get; set; }

		public DevExpress.XtraBars.PopupMenu Actions
		{
			get
			{
				return null;
			}
		}

		bool _ReadOnly = false;
		/// <summary>
		/// The setter also hides check boxes and refreshes the edit UI. The edit toggle becomes
		/// invisible once ReadOnly is true.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				_ReadOnly = value;
				treeList1.OptionsView.ShowCheckBoxes = !ReadOnly;
				ShowEditUI(HasEditPermission);
			}
		}

		/// <summary>
		/// The procedure filter starts from the INI value, with default "Test\*.tsc".
		/// </summary>
		string _ProcedureFilter = ReadProcedureFilter();
		/// <summary>
		/// The part before the last backslash must exist as a folder under SolutionDir. For example
		/// "Test\*.tsc" checks SolutionDir\Test; a filter with no backslash checks SolutionDir
		/// itself.
		/// </summary>
		private static bool IsValidFilter(string sFilter)
		{
			string sDir = "";
			int i = sFilter.LastIndexOf('\\');
			if (-1 != i)
			{
				sDir = sFilter.Substring(0, i);
			}
			return Directory.Exists(Path.Combine(MasterScheduleData.SolutionDir, sDir));
		}

		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_PROCEDURES_FILTER_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_PROCEDURES_FILTER")]
		public string ProcedureFilter
		{
			get
			{
				return _ProcedureFilter;
			}
			set
			{
				// An invalid filter is ignored without notice. A valid one reloads the procedure
				// list and marks the panel dirty.
				if (!IsValidFilter(value))
					return;
				_ProcedureFilter = value;
				RefreshProcedures();
				IsDirty = true;
			}
		}

		string _ScheduleFilter = @"Schedules\*.sc2";
		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SCHEDULES_FILTER_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SCHEDULES_FILTER")]
		public string ScheduleFilter
		{
			get
			{
				return _ScheduleFilter;
			}
			set
			{
				if (!IsValidFilter(value))
					return;
				_ScheduleFilter = value;
				RefreshSchedules();
				IsDirty = true;
			}
		}

		bool _TouchScreen = false;
		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_TOUCH_SCREEN_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_TOUCH_SCREEN")]
		public bool TouchScreen
		{
			get
			{
				return _TouchScreen;
			}
			// Only an actual change acts. Touch mode doubles the master picker's fonts and leaving
			// it halves them, so 8pt goes to 16 and back to 8. The picker label and the new-file
			// entry are hidden in touch mode.
			set
			{
				if (_TouchScreen != value)
				{
					_TouchScreen = value;
					IsDirty = true;
					barManager1.LargeIcons = value;
					barManager1.RefreshBars();
					float fFactor = value ? 2.0F : 0.5F;
					Font fnt = new Font(this.comboBoxMaster.Appearance.Font.FontFamily, this.comboBoxMaster.Appearance.Font.Size * fFactor);
					comboBoxMaster.Appearance.Font = fnt;
					fnt = new Font(this.comboBoxMaster.AppearanceDropDown.Font.FontFamily, this.comboBoxMaster.AppearanceDropDown.Font.Size * fFactor);
					comboBoxMaster.AppearanceDropDown.Font = fnt;
					bool bShowPicker = !value;
					if (HasEditPermission)
						ShowEditUI(bShowPicker);
					barMasterLabel.Visibility = (bShowPicker) ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
				}

			}
		}

		bool _ShowNextButton = false;
		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SHOW_NEXT_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SHOW_NEXT")]
		public bool ShowNextButton
		{
			get
			{
				return _ShowNextButton;
			}
			set
			{
				// Shows or hides the Next button. It takes effect only when the value changes.
				if (_ShowNextButton != value)
				{
					_ShowNextButton = value;
					IsDirty = true;
					DevExpress.XtraBars.BarItemVisibility v = (value) ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
					barButtonNext.Visibility = v;
				}
			}
		}

		bool _ShowGoToNextButton = false;
		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SHOW_GOTO_NEXT_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "MASTER_SCHEDULE_SHOW_GOTO_NEXT")]
		public bool ShowGoToNextButton
		{
			get
			{
				return _ShowGoToNextButton;
			}
			set
			{
				// Shows or hides the GoToNext button. It takes effect only when the value changes.
				if (_ShowGoToNextButton != value)
				{
					_ShowGoToNextButton = value;
					IsDirty = true;
					DevExpress.XtraBars.BarItemVisibility v = (value) ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
					barButtonGoToNext.Visibility = v;
				}
			}
		}

		string _ID = "";
		[ConsoleBrowsable(true, false)]
		[DescriptionLocalized(typeof(Console.Shared.Resources), "APID_DESC")]
		[DisplayNameLocalized(typeof(Console.Shared.Resources), "APID")]
		public string APID
		{
			get
			{
				return _ID;
			}
			// The panel is removed and added again, so the automation registry keys it under the
			// new id.
			set
			{
				AutomatedProperties.Remove(this);
				_ID = value;
				AutomatedProperties.Add(this);
				IsDirty = true;
			}
		}

		bool _LocalControl = true;
		[ConsoleBrowsable(true, false)]
		[AutomationEnabled]
		[DescriptionLocalized(typeof(PanelsResources), "LOCAL_CONTROL_DESC")]
		[DisplayNameLocalized(typeof(PanelsResources), "LOCAL_CONTROL")]
		public bool LocalControl
		{
			get
			{
				return _LocalControl;
			}
			// Besides showing the run buttons, OnUpdateUI requires LocalControl before the master
			// picker is enabled.
			set
			{
				_LocalControl = value;
				ShowEditUI(_LocalControl);
				ShowControlUI(_LocalControl);
				IsDirty = true;
			}
		}


		public IAutomationSupport AutomationParent { get; set; }

		/// <summary>
		/// Reading gives the selected file's name, or "" when none. Writing selects by name with
		/// CheckRestart true, so a later start asks the engine first.
		/// </summary>
		[AutomationEnabled]
		public string DisplayedValue
		{
			get
			{
				MasterScheduleData.MasterScheduleFile file = barEditMaster.EditValue as MasterScheduleData.MasterScheduleFile;
				if (null == file) return "";
				return file.Name;
			}
			set
			{
				SelectSchedule(value, true);
			}
		}

		/// <summary>
		/// Automation trigger: writing 1 starts the schedule as the Start button would; other
		/// values are ignored. It always reads as 0.
		/// </summary>
		[AutomationEnabled]
		public double Click
		{
			get
			{
				return 0;
			}

			set
			{
				if (1 == value)
					DoStart();
			}
		}
		#endregion

		#region Properties
		public event ColumnChangedEventHandler ColumnWidthChanged;
		public bool AutoWidth 
		{
			get { return treeList1.OptionsView.AutoWidth; }
			set { treeList1.OptionsView.AutoWidth = value; }
		}
		/// <summary>
		/// Comma-separated widths in column order, e.g. "120,200,80,80,150".
		/// </summary>
		public string ColumnWidths 
		{
			get
			{
				string s = "";
				foreach (TreeListColumn column in treeList1.Columns)
				{
					if (!string.IsNullOrEmpty(s))
						s += ",";
					s += column.Width.ToString();
				}
				return s;
			}
			// Blank, non-numeric and negative entries leave their column unchanged, and entries
			// past the last column are dropped. For example "100,,x,-5,90" sets only column 0 to
			// 100 and column 4 to 90.
			set
			{
				if (string.IsNullOrEmpty(value))
					return;
				string[] sa = value.Split(',');
				for (int i = 0; (i < sa.Length) && (i < treeList1.Columns.Count); i++)
				{
					if (!string.IsNullOrEmpty(sa[i]) && !string.IsNullOrWhiteSpace(sa[i]))
					{
						int j = 0;
						if (int.TryParse(sa[i], out j))
						{
							if (j >= 0)
								treeList1.Columns[i].Width = j;
						}
					}
				}
			}
		}

		public static string ReadProcedureFilter()
		{
			return INI.Read("MasterScheduleProcedureFilter", @"Test\*.tsc", "");
		}

		/// <summary>
		/// Looks up the picklist named by EOSActionPickList/SysActions as
		/// SolutionDir\picklist\&lt;name&gt;.pkl. The first line starting "Start Procedure,"
		/// supplies the text after the first ';' in its second field. For example "Start Procedure,
		/// Run;Test\*.tsc" gives "Test\*.tsc". If nothing is found the default is used.
		/// </summary>
		public static string ReadStepTaskProcedureFilter()
		{
			string sFilter = "";

			StringBuilder work = new StringBuilder(512);
			INI.INIRead("", "EOSActionPickList", "SysActions", work, work.Capacity, null);
			string sPath = Path.Combine(MasterScheduleData.SolutionDir, "picklist\\" + Path.GetFileNameWithoutExtension(work.ToString()) + ".pkl");
			if (File.Exists(sPath))
			{
				StreamReader sr = new StreamReader(sPath);
				if (null != sr)
				{
					while (!sr.EndOfStream)
					{
						string sLine = sr.ReadLine().Trim();
						if (sLine.IndexOf("Start Procedure,") == 0)
						{
							string[] sa = sLine.Split(',');

							if (sa.Length < 2)
								break;
							int i = sa[1].Trim().IndexOf(";");
							if (-1 == i)
								break;
							sFilter = sa[1].Trim().Substring(i + 1).Trim();
							break;
						}
					}
					sr.Close();
				}
			}
			if (sFilter == "")
			{
				sFilter = "Test\\*.tsc";
			}
			return sFilter;
		}

		public static string ReadScheduleFilter()
		{
			return INI.Read("MasterScheduleScheduleFilter", @"Schedules\*.sc2", "");
		}

		/// <summary>
		/// On read, empty filters fall back to the INI values. On write, the two filters go to the
		/// INI file rather than into the XML node. The other settings round-trip through XML with
		/// the defaults shown.
		/// </summary>
		public void ReadWrite(bool Read, XmlNode node)
		{
			base.GridBasePropertyReadWrite(Read, node);
			if (Read)
			{
				Shared.Xml.ReadWritePropertyElement(Read, node, this, "ProcedureFilter", "");
				if (string.IsNullOrEmpty(ProcedureFilter))
				{
					ProcedureFilter = ReadProcedureFilter();
				}
			}
			else
			{
				INI.Write(null, "MasterScheduleProcedureFilter", ProcedureFilter);
			}
			if (Read)
			{
				Shared.Xml.ReadWritePropertyElement(Read, node, this, "ScheduleFilter", "");
				if (string.IsNullOrEmpty(ScheduleFilter))
				{
					ScheduleFilter = ReadScheduleFilter();
				}
			}
			else
			{
				INI.Write(null, "MasterScheduleScheduleFilter", ScheduleFilter);
			}
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "TouchScreen", false);
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "ShowNextButton", false);
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "ShowGoToNextButton", false);
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "ColumnWidths", "");
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "APID", "");
			Shared.Xml.ReadWritePropertyElement(Read, node, this, "LocalControl", true);
		}

		/// <summary>
		/// Forwards property changes to the tree list and marks the panel dirty.
		/// </summary>
		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			SetTreeListProperty(e, ref treeList1);
			IsDirty = true;
		}

		private string FilePath
		{
			get { return _data.FilePath; }
		}

		/// <summary>
		/// Loads into a fresh MasterScheduleData for the current circuit, so a failed load leaves
		/// the shown schedule untouched. Success swaps it in and clears content dirty. A failure
		/// with an empty path shows no message.
		/// </summary>
		private bool LoadFile(string sFilePath, bool bRunning = false)
		{
			MasterScheduleData data = new MasterScheduleData(_CircuitIndex);
			if (data.Load(sFilePath))
			{
				SetData(data, bRunning);
				_data.IsDirty = false;
			}
			else if (!string.IsNullOrEmpty(sFilePath))
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("Failed to load {0}", sFilePath), PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return true;
		}

		/// <summary>
		/// Posted rather than run inline, so selection is cleared after the tree has finished
		/// rebinding.
		/// </summary>
		private void PostClearSelection()
		{
			if (IntPtr.Zero != Handle)
			{
				BeginInvoke(new System.Action(ClearSelection));
			}
		}

		/// <summary>
		/// The selection is copied with ToList first, because unselecting nodes changes the
		/// collection being enumerated.
		/// </summary>
		public void ClearSelection()
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Selection.ToList())
			{
				node.Selected = false;
			}
		}

		/// <summary>
		/// Under the treeList1 lock, the undo Changed handler moves from the old manager to the new
		/// one (in design mode each schedule has its own), then the tree is rebound and expanded.
		/// The picker is moved to the matching file only when something is selected with a
		/// different path.
		/// </summary>
		public void SetData(MasterScheduleData newData, bool bRunning)
		{
			lock (treeList1)
			{
				if (null != UndoManager)
					UndoManager.Changed -= UndoManager_UndoCalled;
				_data = newData;
				if (null != UndoManager)
					UndoManager.Changed += UndoManager_UndoCalled;
				treeList1.DataSource = _data.Steps;
				treeList1.RefreshDataSource();
				treeList1.ExpandAll();
				if (!string.IsNullOrEmpty(FilePath))
				{
					MasterScheduleData.MasterScheduleFile selected = (MasterScheduleData.MasterScheduleFile)barEditMaster.EditValue;
					foreach (MasterScheduleData.MasterScheduleFile item in comboBoxMaster.Items)
					{
						if (string.Equals(item.Path, FilePath))
						{
							if (null != selected && item.Path != selected.Path)
							{
								barEditMaster.EditValue = item;
							}
							break;
						}
					}
				}
				// A schedule loaded because it is already running keeps the engine's status
				// values; every other load resets them.
				if (!bRunning)
				{
					ResetStatus();
				}
				PostClearSelection();
			}
		}

		void UndoManager_UndoCalled(object sender, EventArgs e)
		{
			EnableMenuItems();
		}


		/// <summary>
		/// True presses edit, hides both bars and shows undo and redo. False does the reverse.
		/// </summary>
		public bool Editable
		{
			set
			{
				barButtonEdit.Down = value;
				barTop.Visible = !value;
				bar1.Visible = !value;
				DevExpress.XtraBars.BarItemVisibility v = value ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
				btnUndo.Visibility = v;
				btnRedo.Visibility = v;
			}
		}

		/// <summary>
		/// The chosen channel name is written to the Element cell of the first selected row.
		/// Cancelling the picker changes nothing.
		/// </summary>
		private void buttonEditElementBeginLoop_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			string Element = new ChannelEditor(true).EditValue(null, string.Empty, null) as string;
			if (string.IsNullOrEmpty(Element))
				return;
			treeList1.Selection[0].SetValue(colStepElement, Element);
		}

		/// <summary>
		/// The dialog edits the StepTask in place, so a clone is taken first to serve as the old
		/// value in the undo entry. Only OK records the change. The row is refreshed either way.
		/// </summary>
		private void buttonEditStepTask_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			MasterScheduleData.Step step = treeList1.GetDataRecordByNode(treeList1.FocusedNode) as MasterScheduleData.Step;
			MasterScheduleData.StepTask value = treeList1.EditingValue as MasterScheduleData.StepTask;
			MasterScheduleData.StepTask valueOld = null;
			if (null != UndoManager && null != value)
			{
				valueOld = value.Clone(new object[] { step });
			}

			DialogResult result = new StepTaskDlg(_data, value).ShowDialog(this);
			if (DialogResult.OK == result && null != UndoManager && null != step)
			{
				UndoManager.Add(new UndoPropertyChange(step, treeList1.FocusedColumn.FieldName, valueOld, value));
			}
			TreeListNode node = treeList1.Selection[0];
			treeList1.RefreshNode(node);
		}

        /// <summary>
        /// Rebuilds both file lists from MasterScheduleData.Files. When the user may edit and touch
        /// mode is off, the new-file placeholder goes first. RefreshDisplay then selects and loads
        /// a file. This is the path that sets _data during construction.
        /// </summary>
        public void RefreshFiles(List<MasterScheduleData.MasterScheduleFile> msfs = null)
        {
            comboBoxMaster.BeginUpdate();
            comboBoxMaster.Items.Clear();
            comboBoxFiles.Items.Clear();
            MasterScheduleData.RefreshFiles(msfs);
            MasterScheduleData.MasterScheduleFile newFile = new MasterScheduleData.MasterScheduleFile();
            newFile.Name = PanelsResources.MASTER_SCHEDULE_FILE_NEW;
            if (HasEditPermission && !_TouchScreen)
                comboBoxMaster.Items.Add(newFile);
            foreach (MasterScheduleData.MasterScheduleFile file in MasterScheduleData.Files)
            {
                comboBoxMaster.Items.Add(file);
                comboBoxFiles.Items.Add(file);
            }
            RefreshDisplay();
            comboBoxMaster.EndUpdate();
         }

		/// <summary>
		/// With no data yet, the runtime is asked what is running. A running file other than "None"
		/// is targeted, and bRunning skips the status reset. Otherwise the loaded path is used.
		/// Files match by file name only, ignoring case. With no match, the first picker item is
		/// loaded.
		/// </summary>
		private void RefreshDisplay()
		{
			MasterScheduleData.MasterScheduleFile active = null;
			bool bRunning = false;
			string fileName = null;
			if (null == _data)
			{
				MasterScheduleData data = new MasterScheduleData(_CircuitIndex);
				data.Update(false);
				if (!data.RuntimeInfo.Idle && !string.IsNullOrEmpty(data.RuntimeInfo.Filename) && !data.RuntimeInfo.Filename.Equals("None", StringComparison.InvariantCultureIgnoreCase))
				{
					fileName = string.Format("{0}\\{1}", MasterScheduleData.FolderEdit, data.RuntimeInfo.Filename);
					bRunning = true;
				}
			}
			else if (null != _data && !string.IsNullOrEmpty(_data.FilePath))
			{
				fileName = _data.FilePath;
			}
			if (!string.IsNullOrEmpty(fileName))
			{
				string sTargetFile = Path.GetFileName(fileName);
				foreach (MasterScheduleData.MasterScheduleFile msf in MasterScheduleData.Files)
				{
					if (string.Equals(Path.GetFileName(msf.Path), sTargetFile, StringComparison.OrdinalIgnoreCase))
					{
						active = msf;
						break;
					}
				}
			}
			if ((null == active) && (comboBoxMaster.Items.Count > 0))
			{
				active = (MasterScheduleData.MasterScheduleFile)comboBoxMaster.Items[0];
			}
			if (null != active)
			{
				barEditMaster.EditValue = active;
				LoadFile(active.Path, bRunning);
			}
		}

		/// <summary>
		/// RefreshList false reuses the cached static list and only refills the combo box.
		/// </summary>
		public void RefreshSchedules(bool RefreshList = true)
		{
			if (RefreshList)
				MasterScheduleData.RefreshSchedules(_ScheduleFilter);
			comboBoxSchedules.BeginUpdate();
			comboBoxSchedules.Items.Clear();
			foreach (MasterScheduleData.MasterScheduleFile file in MasterScheduleData.Schedules)
			{
				comboBoxSchedules.Items.Add(file.Name);
			}
			comboBoxSchedules.EndUpdate();
		}

		/// <summary>
		/// Procedures are listed by NameWithArgs; schedules use their bare name.
		/// </summary>
		public void RefreshProcedures(bool RefreshList = true)
		{
			if (RefreshList)
				MasterScheduleData.RefreshProcedures(_ProcedureFilter);
			comboBoxProcedures.BeginUpdate();
			comboBoxProcedures.Items.Clear();
			foreach (MasterScheduleData.MasterScheduleFile file in MasterScheduleData.Procedures)
			{
				comboBoxProcedures.Items.Add(file.NameWithArgs);
			}
			comboBoxProcedures.EndUpdate();
		}

		#endregion

		/// <summary>
		/// Wraps the checked contiguous steps in a new loop. The insert is refused when the range
		/// from first to last checked step already holds a marker. Inserting the begin marker
		/// shifts the range down one place, so the end goes at indexLast + 2. Example: steps 2 to 4
		/// give begin at 2, steps at 3 to 5, end at 6.
		/// </summary>
		private void menuAddLoop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			List<TreeListNode> checkedNodes = treeList1.GetAllCheckedNodes();
			if (checkedNodes.Count < 1)
				return;
			MasterScheduleData.BaseStep stepFirst = treeList1.GetDataRecordByNode(checkedNodes[0]) as MasterScheduleData.BaseStep;
			int indexFirst = _data.Steps.IndexOf(stepFirst);
			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(checkedNodes[checkedNodes.Count - 1]) as MasterScheduleData.BaseStep;
			int indexLast = _data.Steps.IndexOf(step);
			bool bInLoop = false;
			for (int i = indexFirst; i <= indexLast && !bInLoop;i++)
			{
				MasterScheduleData.BaseStep s = _data.Steps[i];
				bInLoop = (s.type == MasterScheduleData.STEP_TYPE.LoopBegin) || (s.type == MasterScheduleData.STEP_TYPE.LoopEnd);
			}
			if ((bInLoop))
				return;

			MasterScheduleData.LoopBegin begin = new MasterScheduleData.LoopBegin(_data);
			MasterScheduleData.LoopEnd end = new MasterScheduleData.LoopEnd(_data);

			treeList1.BeginUpdate();
			UndoManager UM = UndoManager;
			// All three changes go into one undo batch, so a single undo removes the loop.
			if (null != UM)
				UM.BatchBegin(false);
			_data.Steps.Insert(indexFirst, begin);
			if (null != UM)
				UM.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, true, begin, indexFirst));

			foreach (TreeListNode node in checkedNodes)
			{
				MasterScheduleData.BaseStep s = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				s.Loop = begin;
			}

			_data.Steps.Insert(indexLast + 2, end);
			if (null != UM)
				UM.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, true, end, indexLast + 2));
			if (null != UM)
				UM.BatchEnd();
			treeList1.EndUpdate();
			UpdateLoops();
		}

		TreeListHitInfo GetHitInfo(Point pt)
		{
			Point pcClick = treeList1.PointToClient(pt);
			return treeList1.CalcHitInfo(pcClick);
		}

		MasterScheduleData.BaseStep GetStep(TreeListNode node)
		{
			return treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
		}

		/// <summary>
		/// Returns -1 when the point is not over a step row. AddStep then appends to the end.
		/// </summary>
		int GetStepIndex(Point pt)
		{
			TreeListNode node = GetHitInfo(pt).Node;
			if (null == node)
				return -1;
			MasterScheduleData.BaseStep step = GetStep(node);
			if (null == step)
				return -1;
			return _data.Steps.IndexOf(step);
		}

		/// <summary>
		/// The new step goes before the row that was right-clicked, or at the end. The undo entry
		/// records the same index, which is -1 when the step was appended.
		/// </summary>
		private void AddStep(MasterScheduleData.STEP_TYPE type, int iIndex)
		{
			if (type == MasterScheduleData.STEP_TYPE.MasterSchedule && INI.IsSolutionBcTS())
				return;

			MasterScheduleData.BaseStep step = MasterScheduleData.Step.Create(_data, type);
			if (-1 != iIndex)
				_data.Steps.Insert(iIndex, step);
			else
				_data.Steps.Add(step);
			if (null != UndoManager)
				UndoManager.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, true, step, iIndex));
			UpdateLoops();
		}

		private void menuAddSchedule_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			AddStep(MasterScheduleData.STEP_TYPE.Schedule, GetStepIndex(_ptMenuTarget));
		}

		private void menuAddProcedure_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			AddStep(MasterScheduleData.STEP_TYPE.Procedure, GetStepIndex(_ptMenuTarget));
		}

		private void menuAddMaster_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			AddStep(MasterScheduleData.STEP_TYPE.MasterSchedule, GetStepIndex(_ptMenuTarget));
		}

		/// <summary>
		/// Step records are collected before anything is removed, because removing steps changes
		/// the tree's nodes. Every removal is in one undo batch. Loop membership is recomputed
		/// afterwards.
		/// </summary>
		private void menuDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			_IgnoreSelectionChanged++;
			treeList1.BeginUpdate();
			List<TreeListNode> checkedNodes = treeList1.GetAllCheckedNodes();
			List<MasterScheduleData.BaseStep> steps = new List<MasterScheduleData.BaseStep>();
			foreach (TreeListNode node in checkedNodes)
			{
				MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				steps.Add(step);
			}
			UndoManager UM = UndoManager;
			if (null != UM)
				UM.BatchBegin(false);
			foreach (MasterScheduleData.BaseStep step in steps)
			{
				if (null != UM)
					UM.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, false, step));
				_data.Steps.Remove(step);
			}
			if (null != UM)
				UM.BatchEnd();
			_data.UpdateLoops();
			treeList1.EndUpdate();
			_IgnoreSelectionChanged--;
		}

		/// <summary>
		/// Flips enabled on each checked non-loop step. Each flip gets its own undo entry inside
		/// one batch, so a single undo restores them all.
		/// </summary>
		private void menuEnable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			List<TreeListNode> checkedNodes = GetCheckedNodes();
			if (checkedNodes.Count == 0)
				return;
			UndoManager UM = UndoManager;
			if (null != UM)
				UM.BatchBegin(false);
			foreach (TreeListNode node in checkedNodes)
			{
				MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				if ((null != step) && !step.IsLoop)
				{
					if (null != UM)
						UM.Add(new UndoPropertyChange(step, "enabled", step.enabled, !step.enabled));
					step.enabled = !step.enabled;
					treeList1.RefreshNode(node);
				}
			}
			if (null != UM)
				UM.BatchEnd();
			IsDirty = true;
		}

		/// <summary>
		/// Drag is allowed only in edit mode, and never for loop markers. A step inside a loop can
		/// leave only if the loop has at least two members, so a loop is never left empty. Counting
		/// stops at 2.
		/// </summary>
		private void treeList1_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
		{
			if (ReadOnly || !barButtonEdit.Enabled || !barButtonEdit.Down)
			{
				e.CanDrag = false;
				return;
			}
			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(e.Node) as MasterScheduleData.BaseStep;
			if (step.type == MasterScheduleData.STEP_TYPE.LoopBegin || step.type == MasterScheduleData.STEP_TYPE.LoopEnd)
			{
				e.CanDrag = false;
				return;
			}
			MasterScheduleData.LoopBegin loop = step.Loop;
			if (null == loop)
				return;
			int count = 0;
			for (int i = 0; i < _data.Steps.Count && count < 2; i++)
			{
				if (_data.Steps[i].Loop == loop)
					count++;
			}
			if (count < 2)
				e.CanDrag = false;
		}

		/// <summary>
		/// Recomputes loop membership in the data, rebinds, and clears all check marks, so checks
		/// from before the change cannot apply to shifted rows.
		/// </summary>
		private void UpdateLoops()
		{
			treeList1.BeginUpdate();
			_data.UpdateLoops();
			treeList1.RefreshDataSource();
			treeList1.EndUpdate();
			treeList1.UncheckAll();
			treeList1.ExpandAll();
		}

		/// <summary>
		/// The target index was taken before the dragged step was removed. In [A,B,C,D,E], dragging
		/// B onto E gives [A,C,D,E,B], landing after the target. Dragging E onto B gives
		/// [A,E,B,C,D], landing before it.
		/// </summary>
		private void treeList1_AfterDragNode(object sender, NodeEventArgs e)
		{
			if (_iDropTargetIndex < 0)
				return;
			MasterScheduleData.BaseStep dragStep = treeList1.GetDataRecordByNode(e.Node) as MasterScheduleData.BaseStep;
			treeList1.BeginUpdate();
			UndoManager UM = UndoManager;
			if (null != UM)
				UM.BatchBegin(false);
			if (null != UM)
				UM.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, false, dragStep));
			_data.Steps.Remove(dragStep);
			if (null != UM)
				UM.Add(new UndoListAddRemove<MasterScheduleData.BaseStep>(_data.Steps, true, dragStep));
			_data.Steps.Insert(_iDropTargetIndex, dragStep);
			if (null != UM)
				UM.BatchEnd();
			treeList1.EndUpdate();
			UpdateLoops();
			IsDirty = true;
		}

		/// <summary>
		/// Over empty space there is no step, the index becomes -1 and the drop is refused.
		/// AfterDragNode then does nothing.
		/// </summary>
		private void treeList1_DragOver(object sender, DragEventArgs e)
		{
			TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			MasterScheduleData.BaseStep dragStep = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;

			Point p = new Point(e.X, e.Y);
			Point pt = treeList1.PointToClient(p);
			TreeListHitInfo info = treeList1.CalcHitInfo(pt);
			_iDropTargetIndex = -1;
			MasterScheduleData.BaseStep dropStep = treeList1.GetDataRecordByNode(info.Node) as MasterScheduleData.BaseStep;
			_iDropTargetIndex = _data.Steps.IndexOf(dropStep);
			if (-1 == _iDropTargetIndex)
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Refuses to save a schedule with no steps. A rename (duplicate) writes to
		/// FolderEdit\&lt;NewName&gt;.msf. Otherwise the loaded path is used, or a save dialog when
		/// there is none; an unnamed new schedule then takes the chosen file's name. Success
		/// refreshes the file lists.
		/// </summary>
		private void SaveFile(string NewName)
		{
			if (_data.Steps.Count == 0)
			{
                #region Validation behavior
                DevExpress.XtraEditors.XtraMessageBox.Show(PanelsResources.MASTER_SCHEDULE_SAVE_ABORT_NOSTEPS,
                                                     PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                #endregion
                return;
			}

			bool rename = (null != NewName);

			string TargetFile = barEditMaster.EditValue.ToString();
			string FilePath;
			MasterScheduleData.SaveResult result;
			if (rename)
				FilePath = Path.Combine(MasterScheduleData.FolderEdit, NewName + ".msf");
			else
			{
				FilePath = _data.FilePath;
				if (string.IsNullOrEmpty(FilePath))
				{
					SaveFileDialog SaveDlg = new SaveFileDialog();
					SaveDlg.Filter = PanelsResources.MASTER_SCHEDULE_FILE_FILTER;
					SaveDlg.AddExtension = true;
					SaveDlg.InitialDirectory = MasterScheduleData.FolderEdit;
					if (DialogResult.OK == SaveDlg.ShowDialog(this))
					{
						FilePath = SaveDlg.FileName;
						if (string.IsNullOrWhiteSpace(TargetFile) || PanelsResources.MASTER_SCHEDULE_FILE_NEW == TargetFile)
							_data.name = Path.GetFileNameWithoutExtension(FilePath);
					}
				}
			}
			if (string.IsNullOrEmpty(FilePath))
				return;
			result = _data.Save(FilePath, rename ? NewName : null, true);
			if (MasterScheduleData.SaveResult.OK == result)
			{
				RefreshFiles();
			}
			else
			{
				string msg = null;
				if (MasterScheduleData.SaveResult.CircularReference == result)
				{
					msg = PanelsResources.MASTER_SCHEDULE_ERROR_CIRCULAR_REFERENCE;
				}
				else
				{
					msg = PanelsResources.MASTER_SCHEDULE_ERROR_SAVE_FAILED;
				}
				DevExpress.XtraEditors.XtraMessageBox.Show(msg, PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void barButtonSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Focus();
			SaveFile(null);
		}

		/// <summary>
		/// The cast fails when the user typed text instead of picking an item. In edit mode the
		/// text becomes the schedule name. Otherwise the picker goes back to the loaded file, with
		/// Math.Max turning a not-found -1 into the first file.
		/// </summary>
		private void barEditMaster_EditValueChanged(object sender, EventArgs e)
		{
			MasterScheduleData.MasterScheduleFile SelectedItem;

			try
			{
				SelectedItem = (MasterScheduleData.MasterScheduleFile)barEditMaster.EditValue;
			}
			catch (InvalidCastException)
			{
				if (barButtonEdit.Down)
				{
					_data.name = barEditMaster.EditValue.ToString();
				}
				else
				{
					int i = MasterScheduleData.GetFileIndex(Path.GetFileName(_data.FilePath));
					i = Math.Max(0, i);
					barEditMaster.EditValue = MasterScheduleData.Files[i];
				}
				return;
			}

			if (null == _data)
				return;
			// Re-selecting the loaded file does nothing. Unsaved changes are confirmed before
			// another file replaces them, and Cancel puts the picker back.
			if (null != _data && string.Equals(SelectedItem.Path, _data.FilePath))
				return;
			if (_data.IsDirty)
			{
				DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(string.Format("Discard changes to '{0}' and open '{1}'?", _data.name, SelectedItem.Name),
					PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (DialogResult.Cancel == result)
				{
					foreach (MasterScheduleData.MasterScheduleFile item in comboBoxMaster.Items)
					{
						if (item.Path == _data.FilePath)
							barEditMaster.EditValue = item.Name;
					}
					return;
				}
			}
			LoadFile(SelectedItem.Path);
		}

		private void comboBoxMaster_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
		}

		private void barButtonStart_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DoStart();
		}

		/// <summary>
		/// The INI setting MasterScheduleStartAction, "Restart" or "Continue" in any case, skips
		/// the check entirely. Otherwise a pending or true CheckRestart sends a CheckRestart
		/// request. The reply is handled by OnMessage's CheckRestart branch, which acts only on
		/// messages containing Sender=MSP.
		/// </summary>
		private void DoStart()
		{
			string action = INI.Read("MasterScheduleStartAction", "", "");
			MasterScheduleRestartDlg.RestartResult result = MasterScheduleRestartDlg.RestartResult.Cancel;
			if (string.Compare(action, "Restart", true) == 0)
				result = MasterScheduleRestartDlg.RestartResult.Restart;
			else if (string.Compare(action, "Continue", true) == 0)
				result = MasterScheduleRestartDlg.RestartResult.ResumeMasterSchedule;
			if (MasterScheduleRestartDlg.RestartResult.Cancel != result)
			{
				StartRestart(result, "");
				return;
			}

			if (null == CheckRestart || (null != CheckRestart && CheckRestart.Value))
			{
				Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", 
					string.Format("GenericMsg MasterSchedule{1} CheckRestart {0}\tMSP", barEditMaster.EditValue.ToString(), _CircuitIndexString));
				barButtonStart.Enabled = false;
			}
			else
			{
				Start();
			}
		}
		/// <summary>
		/// In child view the toggle is clicked back to the parent view. Any open GoToNext prompt is
		/// closed, because its answer would no longer apply.
		/// </summary>
		private void barButtonStop_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", string.Format("GenericMsg MasterSchedule{0} Stop", _CircuitIndexString));
			barButtonStop.Enabled = false;
			if (_data.RuntimeInfo.Kind == MasterScheduleData.Channels.KindType.Child)
				barButtonChild.PerformClick();
			CloseGoToNextPrompt();
		}

		private void barButtonPause_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", string.Format("GenericMsg MasterSchedule{0} Pause", _CircuitIndexString));
			barButtonPause.Enabled = false;
		}

		private void barButtonResume_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Mailbox.Send("\\\\.\\mailslot\\softpanel", "\\\\.\\mailslot\\data_engine", string.Format("GenericMsg MasterSchedule{0} Resume", _CircuitIndexString));
			barButtonResume.Enabled = false;
		}

		/// <summary>
		/// Sends one Next command. _NextPressed keeps GoToNext disabled until OnUpdateUI sees
		/// Running change to Paused.
		/// </summary>
		private void barButtonNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string mailBoxName = @"\\.\mailslot\softpanel";
			string msg = string.Format("GenericMsg MasterSchedule{0} Next", _CircuitIndexString);
			Mailbox.Send(mailBoxName, @"\\.\mailslot\Data_Engine", msg);
			barButtonNext.Enabled = false;
			_NextPressed = true;
		}
		
		private bool _NextPressed = false;
		private bool _WaitingForGoToNext = false;
		/// <summary>
		/// Closes the prompt by the same id it was opened with, including the circuit suffix.
		/// </summary>
		private void CloseGoToNextPrompt()
		{
			Mailbox.Send(@"\\.\mailslot\Softpanel", @"\\.\mailslot\Softpanel", "$PromptCloseByID ID=MasterScheduleGoToNext" + _CircuitIndexString);
		}

		/// <summary>
		/// Opens a confirmation prompt whose OK and Cancel buttons send
		/// "$MasterSchedule;GoToNext;OK|Cancel;&lt;suffix&gt;" back to the softpanel mailbox, where
		/// OnMessage handles them. Setting _WaitingForGoToNext disables Pause, Next and GoToNext
		/// until that answer arrives.
		/// </summary>
		private void barButtonGoToNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string mailBoxName = @"\\.\mailslot\softpanel";
			string msgTitle = string.Format(PanelsResources.MASTER_SCHEDULE_NEXT_STEP_TITLE, _data.name, _CircuitIndexString);
			string msg1 = string.Format(PanelsResources.MASTER_SCHEDULE_NEXT_STEP_DESC1, _data.name, _CircuitIndexString);
			string msgFmt = "$PromptByID ID=MasterScheduleGoToNext{0}|Skin=True|B1={1},Softpanel>>{2},Exit|B2={3},Softpanel>>{6},Exit||T={4}|L1={5}";
			string msg = string.Format(msgFmt, _CircuitIndexString, Resources.OK, "$MasterSchedule;GoToNext;OK;" + _CircuitIndexString, Resources.CANCEL, msgTitle, msg1, "$MasterSchedule;GoToNext;Cancel;" + _CircuitIndexString);
			Mailbox.Send(mailBoxName, mailBoxName, msg);
			_WaitingForGoToNext = true;
		}
		
		/// <summary>
		/// Disabled steps are struck out. Loop markers are bold and black on a vertical gray
		/// gradient, dark-to-light for begin and light-to-dark for end, so they frame the loop. The
		/// current runtime step is drawn blue on white over all of these. A new Font is made only
		/// when the style changed.
		/// </summary>
		private void treeList1_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
		{
			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(e.Node) as MasterScheduleData.BaseStep;
			FontStyle fs = e.Appearance.Font.Style;
			if (!step.enabled)
				fs |= FontStyle.Strikeout;
			if (step.IsLoop)
			{
				e.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
				fs |= FontStyle.Bold;
				e.Appearance.ForeColor = Color.Black;
			}
			if (fs != e.Appearance.Font.Style)
				e.Appearance.Font = new Font(e.Appearance.Font, fs);
			switch (step.type)
			{ 
				case MasterScheduleData.STEP_TYPE.LoopBegin:
					e.Appearance.BackColor = Color.DarkGray;
					e.Appearance.BackColor2 = Color.LightGray;
					break;
				case MasterScheduleData.STEP_TYPE.LoopEnd:
					e.Appearance.BackColor = Color.LightGray;
					e.Appearance.BackColor2 = Color.DarkGray;
					break;
			}
			if ((null != _data.CurrentStep) && (treeList1.FindNodeByKeyID(_data.CurrentStep.ID)) == e.Node)
			{
				e.Appearance.BackColor = Color.Blue;
				e.Appearance.ForeColor = Color.White;
			}
		}

		/// <summary>
		/// Sets the runtime Kind and rebinds _data.Steps under the treeList1 lock, so OnUpdateUI
		/// cannot refresh halfway through.
		/// </summary>
		private void ShowSteps(MasterScheduleData.Channels.KindType kind)
		{
			Monitor.Enter(treeList1);
			treeList1.BeginUpdate();
			_data.RuntimeInfo.Kind = kind;
			treeList1.DataSource = _data.Steps;
			treeList1.RefreshDataSource();
			treeList1.ExpandAll();
			treeList1.EndUpdate();
			Monitor.Exit(treeList1);
			PostClearSelection();
		}

		/// <summary>
		/// The toggle's pressed state picks the child or parent view.
		/// </summary>
		private void barButtonChild_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DevExpress.XtraBars.BarButtonItem item = e.Item as DevExpress.XtraBars.BarButtonItem;
			ShowSteps(item.Down ? MasterScheduleData.Channels.KindType.Child : MasterScheduleData.Channels.KindType.Parent);
		}

		/// <summary>
		/// After confirmation the file is deleted; a missing file is ignored. LoadFile("") and
		/// RefreshFiles then pick a new file to show.
		/// </summary>
		private void barButtonDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string msg = string.Format(PanelsResources.MASTER_SCHEDULE_DELETE_PROMPT, _data.name);
			DialogResult res = DevExpress.XtraEditors.XtraMessageBox.Show(this, msg, PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OKCancel);
			if (DialogResult.OK != res)
				return;
			try
			{
				File.Delete(_data.FilePath);
			}
			catch (FileNotFoundException)
			{
			}
			LoadFile("");
			RefreshFiles();
		}

		/// <summary>
		/// Duplicating is a save under the new name from the dialog; nothing happens on cancel.
		/// </summary>
		private void barButtonDuplicate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			MasterScheduleDuplicateDlg dlg = new MasterScheduleDuplicateDlg();
			if (DialogResult.OK == dlg.ShowDialog())
			{
				SaveFile(dlg.NewName);
			}
		}

		private void barButtonRefreshFiles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			RefreshFiles();
			RefreshSchedules();
		}

		/// <summary>
		/// The test point dialog opens read-only unless the panel is idle, writable and in edit
		/// mode. Only an editable OK marks the panel dirty and redraws the row.
		/// </summary>
		private void buttonEditLoop_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			MasterScheduleData.LoopBegin loopBegin = treeList1.GetDataRecordByNode(node) as MasterScheduleData.LoopBegin;
			if (null == loopBegin)
				return;
			bool bEditable = _data.RuntimeInfo.Idle && !ReadOnly && barButtonEdit.Down;
			MasterScheduleTestPointDlg dlg = new MasterScheduleTestPointDlg(!bEditable, loopBegin, UndoManager);
			dlg.StartPosition = FormStartPosition.CenterScreen;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				if (bEditable)
				{
					IsDirty = true;
					treeList1.RefreshNode(node);
				}
			}
		}

		/// <summary>
		/// A loop begin's Element cell stays locked once it has test points. Its Name cell always
		/// opens, so the loop dialog button works outside edit mode too. Every other cell needs
		/// idle, writable and edit mode.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TreeList list = sender as TreeList;
			TreeListColumn column = list.FocusedColumn;
			TreeListNode node = list.FocusedNode;
			MasterScheduleData.LoopBegin loopBegin = list.GetDataRecordByNode(node) as MasterScheduleData.LoopBegin;
			bool bEditable = _data.RuntimeInfo.Idle && !ReadOnly && barButtonEdit.Down;
			if (colStepElement == column && null != loopBegin && loopBegin.TestPoints.Count > 0)
				{
					e.Cancel = true;
					return;
				}
				else if (colStepName == column && null != loopBegin)
				{
					e.Cancel = false;
					return;
				}
			if (!bEditable)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// A whole-step clipboard entry takes precedence and goes to _data.Paste, which may fill
		/// Error. Otherwise the single cell under the saved menu point is pasted by the step itself
		/// inside an undo batch. In check mode the method only reports whether a paste is possible
		/// and sets the caption.
		/// </summary>
		private bool Paste(bool Check, ref string Error)
		{
			IDataObject obj = Clipboard.GetDataObject();
			if (obj == null)
				return false;
			if (obj.GetDataPresent(FormatMasterScheduleSteps))
			{
				if (Check)
				{
					menuPaste.Caption = PanelsResources.MASTER_SCHEDULE_PASTE_STEPS;
					return true;
				}
				return _data.Paste(obj.GetData(FormatMasterScheduleSteps).ToString(), ref Error); 
			}
			if (Check)
				menuPaste.Caption = PanelsResources.MASTER_SCHEDULE_PASTE;
			TreeListHitInfo info = GetHitInfo(_ptMenuTarget);
			if (null == info.Node || null == info.Column)
				return false;
			MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(info.Node) as MasterScheduleData.BaseStep;
			if (null == step)
				return false;
            UndoManager UM = UndoManager;
            if (null != UM)
                UM.BatchBegin(false);
			bool bHandled = step.Paste(info.Column.Name, Check);
            if (null != UM)
                UM.BatchEnd();
			// After a real paste, any open editor is cancelled so its stale text does not
			// overwrite the pasted value.
			if (!Check && bHandled)
			{
				if (null != treeList1.ActiveEditor)
					treeList1.CancelCurrentEdit();
				treeList1.RefreshNode(info.Node);
			}
			return bHandled;
		}

		/// <summary>
		/// Breadth-first walk over the whole tree. Each node's children are queued before the node
		/// is kept or dropped, so checked children of unchecked parents are still found. The result
		/// lists checked nodes with top-level ones first.
		/// </summary>
		private List<TreeListNode> GetCheckedNodes()
		{
			List<TreeListNode> nodes = new List<TreeListNode>();
			foreach (TreeListNode node in treeList1.Nodes)
			{
				nodes.Add(node);
			}
			for (int nCurrent = 0; nCurrent < nodes.Count; )
			{
				TreeListNode parent = nodes[nCurrent];
				foreach (TreeListNode child in parent.Nodes)
				{
					nodes.Add(child);
				}
				if (parent.Checked)
					nCurrent++;
				else
					nodes.RemoveAt(nCurrent);
			}
			return nodes;
		}

		/// <summary>
		/// With checked rows, the menu copies steps. Otherwise it copies the cell under the menu,
		/// and only if that cell's display text is not blank after trimming.
		/// </summary>
		private bool CanCopy()
		{
			List<TreeListNode> nodes = GetCheckedNodes();
			if (nodes.Count > 0)
			{
				menuCopy.Caption = PanelsResources.MASTER_SCHEDULE_COPY_STEPS;
				return true;
			}
			menuCopy.Caption = PanelsResources.MASTER_SCHEDULE_COPY;
			TreeListHitInfo info = GetHitInfo(_ptMenuTarget);
			if (null != info.Node && null != info.Column)
			{
				string s = info.Node.GetDisplayText(info.Column);
				if (null != s)
					s = s.Trim();
				return (!string.IsNullOrEmpty(s) && s.Length > 0);
			}
			return false;
		}

		/// <summary>
		/// Checked steps are copied as a list under FormatMasterScheduleSteps. Otherwise one cell
		/// is copied: the open editor's text if one is active, else whatever the step writes for
		/// that column.
		/// </summary>
		private void Copy(TreeListHitInfo info)
		{
			List<TreeListNode> nodes = GetCheckedNodes();
			MasterScheduleData.BaseStep step;
			List<IXmlNodeSerialize> steps = new List<IXmlNodeSerialize>();
			foreach (TreeListNode node in nodes)
			{
				step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				if (null != step)
					steps.Add(step);
			}
			if (steps.Count > 0)
			{
				ClipboardHelper.CopyItems(FormatMasterScheduleSteps, steps);
				return;
			}
			if (null == info.Node || null == info.Column)
				return;
			step = treeList1.GetDataRecordByNode(info.Node) as MasterScheduleData.BaseStep;
			if (null == step)
				return;
			Clipboard.Clear();
			DataObject obj = new DataObject();
			BaseEdit editControl = treeList1.ActiveEditor;
			if (null != editControl)
				obj.SetData(DataFormats.Text, editControl.Text ?? "");
			else
				step.Copy(obj, info.Column.Name, info.Node.GetDisplayText(info.Column));
			Clipboard.SetDataObject(obj);
		}

		private void menuCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			TreeListHitInfo info = GetHitInfo(_ptMenuTarget);
			Copy(info);
		}

		/// <summary>
		/// When Paste gave no error text, a message is built from the clipboard text and the column
		/// caption (only if a column was hit). A non-empty error from Paste is shown as the generic
		/// unknown-error text.
		/// </summary>
		private void menuPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string err = "";
			if (!Paste(false, ref err))
			{
				if (string.IsNullOrEmpty(err))
				{
					TreeListHitInfo info = GetHitInfo(_ptMenuTarget);
					if (null != info.Column)
					{
						Object o = Clipboard.GetData(DataFormats.Text);
                        string s = "";
                        if (o != null)
                        {
                            s = o.ToString();
                        }
						err = string.Format(PanelsResources.MASTER_SCHEDULE_PASTE_ERROR, s, info.Column.Caption);
					}
				}
				else
				{
					err = PanelsResources.MASTER_SCHEDULE_PASTE_ERROR_UNKNOWN;
				}
				DevExpress.XtraEditors.XtraMessageBox.Show(err, PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OK, MessageBoxIcon.Error);			
			}
		}

		/// <summary>
		/// Focuses the step's cell by field name. Nothing happens if the step or the column is not
		/// found.
		/// </summary>
		public void SelectCell(MasterScheduleData.Step Step, string PropName)
		{
			TreeListNode node = treeList1.FindNodeByKeyID(Step.ID);
			TreeListColumn column = treeList1.Columns.ColumnByFieldName(PropName);
			if (null != node && null != column)
			{
				treeList1.FocusedNode = node;
				treeList1.FocusedColumn = column;
			}
		}

		/// <summary>
		/// Design mode only. Mirrors row selection into the check boxes of top-level rows, then
		/// re-pairs loop markers, which may also check a marker's partner. Skipped while
		/// _IgnoreSelectionChanged is above zero.
		/// </summary>
		private void treeList1_SelectionChanged(object sender, EventArgs e)
		{
			if (!AppInfo.DesignMode)
				return;
			if (_IgnoreSelectionChanged > 0)
				return;
			List<TreeListNode> nodesLoops = new List<TreeListNode>();
			foreach (TreeListNode node in treeList1.Nodes)
			{
				MasterScheduleData.BaseStep step = treeList1.GetDataRecordByNode(node) as MasterScheduleData.BaseStep;
				if (null != step)
				{
					if (step.type == MasterScheduleData.STEP_TYPE.LoopBegin || step.type == MasterScheduleData.STEP_TYPE.LoopEnd)
						nodesLoops.Add(node);
					node.Checked = node.Selected;
				}
			}
			foreach (TreeListNode node in nodesLoops)
			{
				UpdateSelection(node);
			}
		}

		/// <summary>
		/// The log path is resolved through INI.Read from a name that carries the circuit suffix.
		/// The file opens in Notepad with its path quoted, so spaces survive.
		/// </summary>
		private void barButtonViewLog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string sFile = INI.Read(null, string.Format("$SUPPORTDIR\\Logs\\MasterSchedule{0}.log", _CircuitIndexString), "");
			if (!File.Exists(sFile))
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format(PanelsResources.MASTER_SCHEDULE_LOGFILE_NOT_FOUND, sFile), PanelsResources.MASTER_SCHEDULE_PANEL, MessageBoxButtons.OK);
				return;
			}
			Process.Start("notepad.exe", string.Format("\"{0}\"", sFile));
		}

		/// <summary>
		/// Step names must be unique among all steps, compared ignoring case. Null or empty names
		/// pass this check.
		/// </summary>
		void TreeList1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			if (treeList1.FocusedColumn == colStepName)
			{
				if (null == e.Value)
					return;
				string NewValue = e.Value.ToString();
				if (string.IsNullOrEmpty(NewValue))
					return;
				MasterScheduleData.BaseStep step = _data.Steps.FirstOrDefault(x => string.Compare(NewValue, x.name, true) == 0) as MasterScheduleData.BaseStep;
				if (null != step)
				{
					e.Valid = false;
					e.ErrorText = PanelsResources.MASTER_SCHEDULE_ERROR_STEPNAME_IN_USE;
				}
			}
		}

		/// <summary>
		/// Only on the Element column. Displays.SelectChannelNameEx returning 1 means a channel was
		/// chosen, and a false SelectProcedure means cancel. The pick replaces the editor's
		/// selected text. For example "RunTest X" with the selection on X and pick "Y1" gives
		/// "RunTest Y1". Without an editor the whole value is replaced.
		/// </summary>
		void menuSelect_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			TreeListColumn column = treeList1.FocusedColumn;
			if (column != colStepElement)
				return;
			TreeListNode node = treeList1.FocusedNode;

			ComboBoxEdit editor = treeList1.ActiveEditor as ComboBoxEdit;
			string TextBefore = "";
			int SelectionStart = -1;
			int SelectionLength = -1;
			if (null != editor)
			{
				TextBefore = editor.Text;
				SelectionStart = editor.SelectionStart;
				SelectionLength = editor.SelectionLength;
			}
			bool bChannelOrProcedure = (e.Item == menuChannelSelect);
			string SelectedText = null;
			if (bChannelOrProcedure)
			{
				StringBuilder sb = new StringBuilder(1024);
				if (1 == Displays.SelectChannelNameEx("", sb, sb.Capacity, 0, INI.IsSolutionBcTS(), APID))
				{
					SelectedText = sb.ToString();
				}
			}
			else 
			{
				SelectedText = "";
				if (!Displays.SelectProcedure(ref SelectedText))
					SelectedText = null;	// cancel
			}
			if (null != SelectedText)
			{
				// Replace the selected part of the existing text with the selected channel/procedure name
				string NewText;
				if (null == editor)
					NewText = SelectedText;
				else
					NewText = TextBefore.Substring(0, SelectionStart) + SelectedText + TextBefore.Substring(SelectionStart + SelectionLength);
				// The focused node is set again before writing. The editor is then reopened with
				// the inserted text selected.
				treeList1.FocusedNode = node;
				treeList1.SetFocusedRowCellValue(column.FieldName, NewText);
				if (null != editor)
				{
					treeList1.ShowEditor();
					editor = treeList1.ActiveEditor as ComboBoxEdit;
					if (null != editor)
					{
						editor.SelectionStart = SelectionStart;
						editor.SelectionLength = SelectedText.Length;
					}
				}
			}
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		public DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colStepName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colStepElement;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colStepTask2;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditElement;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colStepTask1;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar progressElementLoopEnd;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditStepTask;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxSchedules;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxProcedures;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxFiles;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem menuAddLoop;
		private BarManagerEx barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem menuAddSchedule;
		private DevExpress.XtraBars.BarButtonItem menuAddProcedure;
		private DevExpress.XtraBars.BarButtonItem menuAddMaster;
		private DevExpress.XtraBars.BarButtonItem menuDelete;
		private DevExpress.XtraBars.Bar barTop;
		private DevExpress.XtraBars.BarStaticItem barMasterLabel;
		private DevExpress.XtraBars.BarEditItem barEditMaster;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboBoxMaster;
		private DevExpress.XtraBars.BarButtonItem barButtonSave;
		private DevExpress.XtraBars.BarButtonItem barButtonStart;
		private DevExpress.XtraBars.BarButtonItem barButtonStop;
		private DevExpress.XtraBars.BarButtonItem barButtonPause;
		private DevExpress.XtraBars.BarButtonItem barButtonResume;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarStaticItem barStatusRunningTimeLabel;
		private DevExpress.XtraBars.BarStaticItem barStatusRunningTime;
		private DevExpress.XtraBars.BarStaticItem barStatusLoop;
		private DevExpress.XtraBars.BarEditItem barStatusLoopProgress;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar2;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
		private DevExpress.XtraBars.BarStaticItem barStatusLabel;
		private DevExpress.XtraBars.BarStaticItem barStatus;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.XtraBars.BarButtonItem barButtonChild;
		private DevExpress.XtraBars.BarButtonItem barButtonEdit;
		private DevExpress.Utils.ToolTipController toolTipController1;
		private DevExpress.XtraBars.BarButtonItem barButtonDelete;
		private DevExpress.XtraBars.BarButtonItem barButtonDuplicate;
		private DevExpress.XtraBars.BarStaticItem barStatusEditModeLabel;
		private DevExpress.XtraBars.BarStaticItem barStatusEditMode;
		private DevExpress.XtraBars.BarButtonItem barButtonRefreshFiles;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colComment;
		private DevExpress.XtraBars.BarButtonItem barButtonNext;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditLoop;
		private DevExpress.XtraBars.BarButtonItem menuCopy;
		private DevExpress.XtraBars.BarButtonItem menuPaste;
		private DevExpress.XtraBars.BarButtonItem btnUndo;
		private DevExpress.XtraBars.BarButtonItem btnRedo;
		private DevExpress.XtraBars.BarButtonItem barButtonViewLog;
		private DevExpress.XtraBars.BarButtonItem menuEnable;
		private DevExpress.XtraBars.BarButtonItem menuChannelSelect;
		private DevExpress.XtraBars.BarButtonItem menuProcedureSelect;
		private DevExpress.XtraBars.BarButtonItem barButtonGoToNext;
		private DevExpress.XtraBars.BarButtonItem barButtonEdit2;
		private DevExpress.XtraBars.PopupMenu popupMenu2;

		/// <summary>
		/// Disposes the components container, which owns barManager1, the tooltip controller, the
		/// image list and both popup menus, before the base class cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls. The five columns bind to the step properties name, element,
		/// StepTask1, StepTask2 and comment; both task columns are read-only, so only the task
		/// dialog changes them. barButtonEdit and barButtonChild are check-style, and their Down
		/// state drives edit mode and child view. Undo and redo carry Ctrl+Z and Ctrl+Y but start
		/// hidden until Editable is set.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterSchedulePanel));
			this.colStepTask1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.colStepName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colStepElement = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colStepTask2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colComment = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.barManager1 = new BarManagerEx(this.components);
			this.barTop = new DevExpress.XtraBars.Bar();
			this.barMasterLabel = new DevExpress.XtraBars.BarStaticItem();
			this.barEditMaster = new DevExpress.XtraBars.BarEditItem();
			this.comboBoxMaster = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barButtonEdit = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSave = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonDuplicate = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonDelete = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonRefreshFiles = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonStart = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonStop = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonPause = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonResume = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonNext = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonGoToNext = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonChild = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonViewLog = new DevExpress.XtraBars.BarButtonItem();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barStatusEditModeLabel = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusEditMode = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusLabel = new DevExpress.XtraBars.BarStaticItem();
			this.barStatus = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusRunningTimeLabel = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusRunningTime = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusLoop = new DevExpress.XtraBars.BarStaticItem();
			this.barStatusLoopProgress = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.menuAddLoop = new DevExpress.XtraBars.BarButtonItem();
			this.menuAddSchedule = new DevExpress.XtraBars.BarButtonItem();
			this.menuAddProcedure = new DevExpress.XtraBars.BarButtonItem();
			this.menuAddMaster = new DevExpress.XtraBars.BarButtonItem();
			this.menuDelete = new DevExpress.XtraBars.BarButtonItem();
			this.menuCopy = new DevExpress.XtraBars.BarButtonItem();
			this.menuPaste = new DevExpress.XtraBars.BarButtonItem();
			this.btnUndo = new DevExpress.XtraBars.BarButtonItem();
			this.btnRedo = new DevExpress.XtraBars.BarButtonItem();
			this.menuEnable = new DevExpress.XtraBars.BarButtonItem();
			this.menuChannelSelect = new DevExpress.XtraBars.BarButtonItem();
			this.menuProcedureSelect = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonEdit2 = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemProgressBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.buttonEditElement = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.progressElementLoopEnd = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.buttonEditStepTask = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.comboBoxSchedules = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.comboBoxProcedures = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.comboBoxFiles = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.buttonEditLoop = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
			this.popupMenu2 = new DevExpress.XtraBars.PopupMenu(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxMaster)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditElement)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progressElementLoopEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditStepTask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxSchedules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxProcedures)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditLoop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
			this.SuspendLayout();
			// 
			// colStepTask1
			// 
			resources.ApplyResources(this.colStepTask1, "colStepTask1");
			this.colStepTask1.FieldName = "StepTask1";
			this.colStepTask1.Name = "colStepTask1";
			this.colStepTask1.OptionsColumn.AllowMove = false;
			this.colStepTask1.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colStepTask1.OptionsColumn.AllowSort = false;
			this.colStepTask1.OptionsColumn.ReadOnly = true;
			this.colStepTask1.OptionsColumn.ShowInCustomizationForm = false;
			this.colStepTask1.OptionsColumn.ShowInExpressionEditor = false;
			this.colStepTask1.OptionsFilter.AllowAutoFilter = false;
			this.colStepTask1.OptionsFilter.AllowFilter = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.treeList1, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// treeList1
			// 
			this.treeList1.Appearance.SelectedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("treeList1.Appearance.SelectedRow.BackColor2")));
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colStepName,
            this.colStepElement,
            this.colStepTask1,
            this.colStepTask2,
            this.colComment});
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.MenuManager = this.barManager1;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
			this.treeList1.OptionsMenu.EnableColumnMenu = false;
			this.treeList1.OptionsSelection.MultiSelect = true;
			this.treeList1.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
			this.treeList1.OptionsView.EnableAppearanceEvenRow = true;
			this.treeList1.OptionsView.EnableAppearanceOddRow = true;
			this.treeList1.OptionsView.ShowRoot = false;
			this.treeList1.OptionsView.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.buttonEditElement,
            this.progressElementLoopEnd,
            this.buttonEditStepTask,
            this.comboBoxSchedules,
            this.comboBoxProcedures,
            this.comboBoxFiles,
            this.buttonEditLoop});
			this.treeList1.SelectImageList = this.imageList1;
			this.treeList1.ToolTipController = this.toolTipController1;
			this.treeList1.UseDisabledStatePainter = false;
			this.treeList1.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeList1_BeforeDragNode);
			this.treeList1.AfterDragNode += new DevExpress.XtraTreeList.AfterDragNodeEventHandler(this.treeList1_AfterDragNode);
			this.treeList1.SelectionChanged += new System.EventHandler(this.treeList1_SelectionChanged);
			this.treeList1.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeList1_CustomDrawNodeCell);
			this.treeList1.DragOver += new System.Windows.Forms.DragEventHandler(this.treeList1_DragOver);
			// 
			// colStepName
			// 
			resources.ApplyResources(this.colStepName, "colStepName");
			this.colStepName.FieldName = "name";
			this.colStepName.Name = "colStepName";
			this.colStepName.OptionsColumn.AllowMove = false;
			this.colStepName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colStepName.OptionsColumn.AllowSort = false;
			this.colStepName.OptionsColumn.ShowInCustomizationForm = false;
			this.colStepName.OptionsColumn.ShowInExpressionEditor = false;
			this.colStepName.OptionsFilter.AllowAutoFilter = false;
			this.colStepName.OptionsFilter.AllowFilter = false;
			// 
			// colStepElement
			// 
			resources.ApplyResources(this.colStepElement, "colStepElement");
			this.colStepElement.FieldName = "element";
			this.colStepElement.Name = "colStepElement";
			this.colStepElement.OptionsColumn.AllowMove = false;
			this.colStepElement.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colStepElement.OptionsColumn.AllowSort = false;
			this.colStepElement.OptionsColumn.ShowInCustomizationForm = false;
			this.colStepElement.OptionsColumn.ShowInExpressionEditor = false;
			this.colStepElement.OptionsFilter.AllowAutoFilter = false;
			this.colStepElement.OptionsFilter.AllowFilter = false;
			// 
			// colStepTask2
			// 
			resources.ApplyResources(this.colStepTask2, "colStepTask2");
			this.colStepTask2.FieldName = "StepTask2";
			this.colStepTask2.Name = "colStepTask2";
			this.colStepTask2.OptionsColumn.AllowMove = false;
			this.colStepTask2.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colStepTask2.OptionsColumn.AllowSort = false;
			this.colStepTask2.OptionsColumn.ReadOnly = true;
			this.colStepTask2.OptionsColumn.ShowInCustomizationForm = false;
			this.colStepTask2.OptionsColumn.ShowInExpressionEditor = false;
			this.colStepTask2.OptionsFilter.AllowAutoFilter = false;
			this.colStepTask2.OptionsFilter.AllowFilter = false;
			// 
			// colComment
			// 
			resources.ApplyResources(this.colComment, "colComment");
			this.colComment.FieldName = "comment";
			this.colComment.Name = "colComment";
			this.colComment.OptionsColumn.AllowMove = false;
			this.colComment.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colComment.OptionsColumn.AllowSort = false;
			this.colComment.OptionsColumn.ShowInCustomizationForm = false;
			this.colComment.OptionsFilter.AllowAutoFilter = false;
			this.colComment.OptionsFilter.AllowFilter = false;
			// 
			// barManager1
			// 
			this.barManager1.AllowCustomization = false;
			this.barManager1.AllowQuickCustomization = false;
			this.barManager1.AllowShowToolbarsPopup = false;
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barTop,
            this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Images = this.imageList1;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuAddLoop,
            this.menuAddSchedule,
            this.menuAddProcedure,
            this.menuAddMaster,
            this.menuDelete,
            this.barMasterLabel,
            this.barEditMaster,
            this.barButtonSave,
            this.barButtonStart,
            this.barButtonStop,
            this.barButtonPause,
            this.barButtonResume,
            this.barStatusRunningTimeLabel,
            this.barStatusRunningTime,
            this.barStatusLoop,
            this.barStatusLoopProgress,
            this.barStatusLabel,
            this.barStatus,
            this.barButtonChild,
            this.barButtonEdit,
            this.barButtonDelete,
            this.barButtonDuplicate,
            this.barStatusEditModeLabel,
            this.barStatusEditMode,
            this.barButtonRefreshFiles,
            this.barButtonNext,
            this.menuCopy,
            this.menuPaste,
            this.btnUndo,
            this.btnRedo,
            this.barButtonViewLog,
            this.menuEnable,
            this.menuChannelSelect,
            this.menuProcedureSelect,
            this.barButtonGoToNext,
            this.barButtonEdit2});
			this.barManager1.MaxItemId = 48;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.comboBoxMaster,
            this.repositoryItemProgressBar1,
            this.repositoryItemProgressBar2});
			this.barManager1.StatusBar = this.bar1;
			this.barManager1.ToolTipController = this.toolTipController1;
			// 
			// barTop
			// 
			this.barTop.BarName = "Custom 2";
			this.barTop.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
			this.barTop.DockCol = 0;
			this.barTop.DockRow = 0;
			this.barTop.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barTop.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barMasterLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditMaster),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonDuplicate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonRefreshFiles),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonStart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonStop),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonPause),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonResume),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonGoToNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonChild),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonViewLog)});
			this.barTop.OptionsBar.AllowQuickCustomization = false;
			this.barTop.OptionsBar.DrawDragBorder = false;
			this.barTop.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.barTop, "barTop");
			// 
			// barMasterLabel
			// 
			resources.ApplyResources(this.barMasterLabel, "barMasterLabel");
			this.barMasterLabel.Id = 12;
			this.barMasterLabel.Name = "barMasterLabel";
			// 
			// barEditMaster
			// 
			resources.ApplyResources(this.barEditMaster, "barEditMaster");
			this.barEditMaster.Edit = this.comboBoxMaster;
			this.barEditMaster.Id = 13;
			this.barEditMaster.Name = "barEditMaster";
			this.barEditMaster.EditValueChanged += new System.EventHandler(this.barEditMaster_EditValueChanged);
			// 
			// comboBoxMaster
			// 
			this.comboBoxMaster.Appearance.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.comboBoxMaster.Appearance.Options.UseBackColor = true;
			this.comboBoxMaster.AutoComplete = false;
			resources.ApplyResources(this.comboBoxMaster, "comboBoxMaster");
			this.comboBoxMaster.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMaster.Buttons"))))});
			this.comboBoxMaster.Name = "comboBoxMaster";
			this.comboBoxMaster.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.comboBoxMaster.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.comboBoxMaster_EditValueChanging);
			// 
			// barButtonEdit
			// 
			this.barButtonEdit.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonEdit, "barButtonEdit");
			this.barButtonEdit.Id = 31;
			this.barButtonEdit.ImageOptions.Image = PanelsResources.edit_16x16;
			this.barButtonEdit.Name = "barButtonEdit";
			// 
			// barButtonSave
			// 
			resources.ApplyResources(this.barButtonSave, "barButtonSave");
			this.barButtonSave.Id = 14;
			this.barButtonSave.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonSave.ImageOptions.Image")));
			this.barButtonSave.Name = "barButtonSave";
			this.barButtonSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSave_ItemClick);
			// 
			// barButtonDuplicate
			// 
			resources.ApplyResources(this.barButtonDuplicate, "barButtonDuplicate");
			this.barButtonDuplicate.Id = 33;
			this.barButtonDuplicate.ImageOptions.Image = PanelsResources.saveas_16x16;
			this.barButtonDuplicate.Name = "barButtonDuplicate";
			this.barButtonDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonDuplicate_ItemClick);
			// 
			// barButtonDelete
			// 
			resources.ApplyResources(this.barButtonDelete, "barButtonDelete");
			this.barButtonDelete.Id = 32;
			this.barButtonDelete.ImageOptions.Image = PanelsResources.delete_16x16;
			this.barButtonDelete.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barButtonDelete.ImageOptions.LargeImage")));
			this.barButtonDelete.Name = "barButtonDelete";
			this.barButtonDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonDelete_ItemClick);
			// 
			// barButtonRefreshFiles
			// 
			resources.ApplyResources(this.barButtonRefreshFiles, "barButtonRefreshFiles");
			this.barButtonRefreshFiles.Id = 36;
			this.barButtonRefreshFiles.ImageOptions.Image = PanelsResources.Refresh;
			this.barButtonRefreshFiles.Name = "barButtonRefreshFiles";
			this.barButtonRefreshFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonRefreshFiles_ItemClick);
			// 
			// barButtonStart
			// 
			resources.ApplyResources(this.barButtonStart, "barButtonStart");
			this.barButtonStart.Id = 15;
			this.barButtonStart.ImageOptions.Image = PanelsResources.Start;
			this.barButtonStart.Name = "barButtonStart";
			this.barButtonStart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonStart_ItemClick);
			// 
			// barButtonStop
			// 
			resources.ApplyResources(this.barButtonStop, "barButtonStop");
			this.barButtonStop.Id = 16;
			this.barButtonStop.ImageOptions.Image = PanelsResources.Stop;
			this.barButtonStop.Name = "barButtonStop";
			this.barButtonStop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonStop_ItemClick);
			// 
			// barButtonPause
			// 
			resources.ApplyResources(this.barButtonPause, "barButtonPause");
			this.barButtonPause.Id = 17;
			this.barButtonPause.ImageOptions.Image = PanelsResources.Pause;
			this.barButtonPause.Name = "barButtonPause";
			this.barButtonPause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPause_ItemClick);
			// 
			// barButtonResume
			// 
			resources.ApplyResources(this.barButtonResume, "barButtonResume");
			this.barButtonResume.Id = 18;
			this.barButtonResume.ImageOptions.Image = PanelsResources.Resume;
			this.barButtonResume.Name = "barButtonResume";
			this.barButtonResume.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonResume_ItemClick);
			// 
			// barButtonNext
			// 
			resources.ApplyResources(this.barButtonNext, "barButtonNext");
			this.barButtonNext.Enabled = false;
			this.barButtonNext.Id = 37;
			this.barButtonNext.ImageOptions.Image = PanelsResources.Next;
			this.barButtonNext.Name = "barButtonNext";
			this.barButtonNext.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonNext_ItemClick);
			// 
			// barButtonGoToNext
			// 
			resources.ApplyResources(this.barButtonGoToNext, "barButtonGoToNext");
			this.barButtonGoToNext.Id = 46;
			this.barButtonGoToNext.ImageOptions.Image = PanelsResources.GoToNext;
			this.barButtonGoToNext.Name = "barButtonGoToNext";
			this.barButtonGoToNext.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonGoToNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonGoToNext_ItemClick);
			// 
			// barButtonChild
			// 
			this.barButtonChild.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.barButtonChild.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonChild, "barButtonChild");
			this.barButtonChild.Id = 30;
			this.barButtonChild.ImageOptions.Image = PanelsResources.zoom_16x16;
			this.barButtonChild.Name = "barButtonChild";
			this.barButtonChild.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonChild_ItemClick);
			// 
			// barButtonViewLog
			// 
			resources.ApplyResources(this.barButtonViewLog, "barButtonViewLog");
			this.barButtonViewLog.Id = 42;
			this.barButtonViewLog.ImageOptions.Image = PanelsResources.textbox_16x16;
			this.barButtonViewLog.ImageOptions.LargeImage = PanelsResources.textbox_32x32;
			this.barButtonViewLog.Name = "barButtonViewLog";
			this.barButtonViewLog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonViewLog_ItemClick);
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 3";
			this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusEditModeLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusEditMode),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatus),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusRunningTimeLabel),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusRunningTime),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusLoop),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStatusLoopProgress)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// barStatusEditModeLabel
			// 
			resources.ApplyResources(this.barStatusEditModeLabel, "barStatusEditModeLabel");
			this.barStatusEditModeLabel.Id = 34;
			this.barStatusEditModeLabel.Name = "barStatusEditModeLabel";
			// 
			// barStatusEditMode
			// 
			resources.ApplyResources(this.barStatusEditMode, "barStatusEditMode");
			this.barStatusEditMode.Id = 35;
			this.barStatusEditMode.Name = "barStatusEditMode";
			// 
			// barStatusLabel
			// 
			resources.ApplyResources(this.barStatusLabel, "barStatusLabel");
			this.barStatusLabel.Id = 28;
			this.barStatusLabel.Name = "barStatusLabel";
			// 
			// barStatus
			// 
			resources.ApplyResources(this.barStatus, "barStatus");
			this.barStatus.Id = 29;
			this.barStatus.Name = "barStatus";
			// 
			// barStatusRunningTimeLabel
			// 
			resources.ApplyResources(this.barStatusRunningTimeLabel, "barStatusRunningTimeLabel");
			this.barStatusRunningTimeLabel.Id = 22;
			this.barStatusRunningTimeLabel.Name = "barStatusRunningTimeLabel";
			// 
			// barStatusRunningTime
			// 
			resources.ApplyResources(this.barStatusRunningTime, "barStatusRunningTime");
			this.barStatusRunningTime.Id = 23;
			this.barStatusRunningTime.Name = "barStatusRunningTime";
			// 
			// barStatusLoop
			// 
			resources.ApplyResources(this.barStatusLoop, "barStatusLoop");
			this.barStatusLoop.Id = 25;
			this.barStatusLoop.Name = "barStatusLoop";
			// 
			// barStatusLoopProgress
			// 
			resources.ApplyResources(this.barStatusLoopProgress, "barStatusLoopProgress");
			this.barStatusLoopProgress.Edit = this.repositoryItemProgressBar1;
			this.barStatusLoopProgress.Id = 27;
			this.barStatusLoopProgress.Name = "barStatusLoopProgress";
			// 
			// repositoryItemProgressBar1
			// 
			this.repositoryItemProgressBar1.LookAndFeel.SkinName = "Seven Classic";
			this.repositoryItemProgressBar1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Tables.png");
			this.imageList1.Images.SetKeyName(1, "Script.ico");
			this.imageList1.Images.SetKeyName(2, "Table.png");
			this.imageList1.Images.SetKeyName(3, "Rotate CCW.png");
			this.imageList1.Images.SetKeyName(4, "Rotate CW.png");
			this.imageList1.Images.SetKeyName(5, "Rotate.png");
			this.imageList1.Images.SetKeyName(6, "delete_16x16.png");
			// 
			// menuAddLoop
			// 
			resources.ApplyResources(this.menuAddLoop, "menuAddLoop");
			this.menuAddLoop.Id = 0;
			this.menuAddLoop.ImageOptions.ImageIndex = ((int)(resources.GetObject("menuAddLoop.ImageOptions.ImageIndex")));
			this.menuAddLoop.Name = "menuAddLoop";
			this.menuAddLoop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddLoop_ItemClick);
			// 
			// menuAddSchedule
			// 
			resources.ApplyResources(this.menuAddSchedule, "menuAddSchedule");
			this.menuAddSchedule.Id = 8;
			this.menuAddSchedule.ImageOptions.ImageIndex = ((int)(resources.GetObject("menuAddSchedule.ImageOptions.ImageIndex")));
			this.menuAddSchedule.Name = "menuAddSchedule";
			this.menuAddSchedule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddSchedule_ItemClick);
			// 
			// menuAddProcedure
			// 
			resources.ApplyResources(this.menuAddProcedure, "menuAddProcedure");
			this.menuAddProcedure.Id = 9;
			this.menuAddProcedure.ImageOptions.ImageIndex = ((int)(resources.GetObject("menuAddProcedure.ImageOptions.ImageIndex")));
			this.menuAddProcedure.Name = "menuAddProcedure";
			this.menuAddProcedure.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddProcedure_ItemClick);
			// 
			// menuAddMaster
			// 
			resources.ApplyResources(this.menuAddMaster, "menuAddMaster");
			this.menuAddMaster.Id = 10;
			this.menuAddMaster.ImageOptions.ImageIndex = ((int)(resources.GetObject("menuAddMaster.ImageOptions.ImageIndex")));
			this.menuAddMaster.Name = "menuAddMaster";
			this.menuAddMaster.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuAddMaster_ItemClick);
			// 
			// menuDelete
			// 
			resources.ApplyResources(this.menuDelete, "menuDelete");
			this.menuDelete.Id = 11;
			this.menuDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("menuDelete.ImageOptions.ImageIndex")));
			this.menuDelete.Name = "menuDelete";
			this.menuDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuDelete_ItemClick);
			// 
			// menuCopy
			// 
			resources.ApplyResources(this.menuCopy, "menuCopy");
			this.menuCopy.Id = 38;
			this.menuCopy.Name = "menuCopy";
			this.menuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuCopy_ItemClick);
			// 
			// menuPaste
			// 
			resources.ApplyResources(this.menuPaste, "menuPaste");
			this.menuPaste.Id = 39;
			this.menuPaste.Name = "menuPaste";
			this.menuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuPaste_ItemClick);
			// 
			// btnUndo
			// 
			resources.ApplyResources(this.btnUndo, "btnUndo");
			this.btnUndo.Id = 40;
			this.btnUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnUndo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUndo_ItemClick);
			// 
			// btnRedo
			// 
			resources.ApplyResources(this.btnRedo, "btnRedo");
			this.btnRedo.Id = 41;
			this.btnRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnRedo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRedo_ItemClick);
			// 
			// menuEnable
			// 
			resources.ApplyResources(this.menuEnable, "menuEnable");
			this.menuEnable.Id = 43;
			this.menuEnable.Name = "menuEnable";
			this.menuEnable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuEnable_ItemClick);
			// 
			// menuChannelSelect
			// 
			resources.ApplyResources(this.menuChannelSelect, "menuChannelSelect");
			this.menuChannelSelect.Id = 44;
			this.menuChannelSelect.Name = "menuChannelSelect";
			// 
			// menuProcedureSelect
			// 
			resources.ApplyResources(this.menuProcedureSelect, "menuProcedureSelect");
			this.menuProcedureSelect.Id = 45;
			this.menuProcedureSelect.Name = "menuProcedureSelect";
			// 
			// barButtonEdit2
			// 
			resources.ApplyResources(this.barButtonEdit2, "barButtonEdit2");
			this.barButtonEdit2.Id = 47;
			this.barButtonEdit2.Name = "barButtonEdit2";
			this.barButtonEdit2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEdit);
			// 
			// repositoryItemProgressBar2
			// 
			this.repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
			// 
			// buttonEditElement
			// 
			resources.ApplyResources(this.buttonEditElement, "buttonEditElement");
			this.buttonEditElement.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditElement.Name = "buttonEditElement";
			this.buttonEditElement.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditElementBeginLoop_ButtonClick);
			// 
			// progressElementLoopEnd
			// 
			this.progressElementLoopEnd.AllowFocused = false;
			this.progressElementLoopEnd.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("progressElementLoopEnd.Appearance.GradientMode")));
			this.progressElementLoopEnd.LookAndFeel.SkinName = "Seven Classic";
			this.progressElementLoopEnd.LookAndFeel.UseDefaultLookAndFeel = false;
			this.progressElementLoopEnd.Name = "progressElementLoopEnd";
			this.progressElementLoopEnd.PercentView = false;
			this.progressElementLoopEnd.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
			this.progressElementLoopEnd.ReadOnly = true;
			this.progressElementLoopEnd.ShowTitle = true;
			this.progressElementLoopEnd.Step = 1;
			// 
			// buttonEditStepTask
			// 
			resources.ApplyResources(this.buttonEditStepTask, "buttonEditStepTask");
			this.buttonEditStepTask.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditStepTask.Name = "buttonEditStepTask";
			this.buttonEditStepTask.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditStepTask.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditStepTask_ButtonClick);
			// 
			// comboBoxSchedules
			// 
			resources.ApplyResources(this.comboBoxSchedules, "comboBoxSchedules");
			this.comboBoxSchedules.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSchedules.Buttons"))))});
			this.comboBoxSchedules.Name = "comboBoxSchedules";
			this.comboBoxSchedules.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// comboBoxProcedures
			// 
			resources.ApplyResources(this.comboBoxProcedures, "comboBoxProcedures");
			this.comboBoxProcedures.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxProcedures.Buttons"))))});
			this.comboBoxProcedures.Name = "comboBoxProcedures";
			// 
			// comboBoxFiles
			// 
			resources.ApplyResources(this.comboBoxFiles, "comboBoxFiles");
			this.comboBoxFiles.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxFiles.Buttons"))))});
			this.comboBoxFiles.Name = "comboBoxFiles";
			this.comboBoxFiles.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// buttonEditLoop
			// 
			resources.ApplyResources(this.buttonEditLoop, "buttonEditLoop");
			this.buttonEditLoop.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditLoop.Name = "buttonEditLoop";
			this.buttonEditLoop.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.buttonEditLoop.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditLoop_ButtonClick);
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.menuAddSchedule, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddProcedure),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddMaster),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuAddLoop),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuEnable),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnUndo, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuChannelSelect, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuProcedureSelect)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// popupMenu2
			// 
			this.popupMenu2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonEdit2)});
			this.popupMenu2.Manager = this.barManager1;
			this.popupMenu2.Name = "popupMenu2";
			// 
			// MasterSchedulePanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "MasterSchedulePanel";
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxMaster)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditElement)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progressElementLoopEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditStepTask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxSchedules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxProcedures)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditLoop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}

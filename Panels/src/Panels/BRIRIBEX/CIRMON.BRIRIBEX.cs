/*
 * Builds the circuit monitor's row lists and grid cell editors, switches the dialog between no
 * mode, manual mode and cell-balance mode, and sends sequence commands for one circuit.
 * BuildManualItems only records labels, channel names and field types in the shared lists.
 * ShowCircuit then resolves each row against the current idxCirID and strCirID, binds live values
 * to it, sets up the pinned plot buffers and starts timer1, so the lists must be filled before
 * ShowCircuit runs. The mode buttons share the nShowMode state and clear flgCyclerState and, in
 * some paths, flgManualTest on the circuit when they leave a mode. bPack decides whether pack
 * labels, the cell-limit values and the ForceStop sequence are used.
 */
using System;
using Console.Shared;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Path = System.IO.Path;
using System.Runtime.InteropServices;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Customization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;


namespace Panels.BRIRIBEX
{
  public partial class CircuitMonitorDlg : XtraForm
  {

    // -------------------------------------------------------------------- BuildManualItems

    void BuildManualItems()
    {
      // Command rows are appended in this order, which becomes their row order. Label-alias and
      // pack flags are false, so these labels stay the resource text and are not replaced by
      // channel aliases.
      AddRowItem(Resource1.CIRMON_DLG_STATE, "flgCyclerState", FIELD_TYPE_STATE, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_LIMITS, "sbLimitsOn", FIELD_TYPE_LIMIT_BTN, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_MODE, "vsSchMode", FIELD_TYPE_MODE, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_CURRENT, "iSch", FIELD_TYPE_CMD_SETPOINT, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_VOLTAGE, "vSch", FIELD_TYPE_CMD_SETPOINT, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_POWER, "pwrSch", FIELD_TYPE_CMD_SETPOINT, ref aryCmdItems, false, false);
      // This row has an empty channel name, so BuildRowItems binds no live value to it; only its
      // FIELD_TYPE_SEND_SETPOINT type sets it apart.
      AddRowItem(Resource1.CIRMON_DLG_SETPOINT, "", FIELD_TYPE_SEND_SETPOINT, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_LOGEVERY, "ManSnapLogTime", FIELD_TYPE_SSLOG, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_TRANS_LOG, "ManTransLogStatus", FIELD_TYPE_TRLOG, ref aryCmdItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_MANUALLOG_FILE, "vsDataFileM", FIELD_TYPE_MANUAL_LOGFILE, ref aryCmdItems, false, false);

      // In the feedback list, the two rows with both label and channel empty get no live value in
      // BuildRowItems and keep their empty label.
      AddRowItem(Resource1.CIRMON_DLG_STATUS, "CyclerStatus", FIELD_TYPE_CYCLER_STATUS, ref aryFbkItems, false, false);             // FeedBackItems
      AddRowItem("", "", FIELD_TYPE_LIMIT, ref aryFbkItems, false, false);
      AddRowItem(Resource1.CIRMON_DLG_MODE, "CyclerMode", FIELD_TYPE_MODE_FBK, ref aryFbkItems, false, false);
      // With bLabelAlias true, BuildRowItems swaps this label for the channel's Alias property
      // when the RDB read of it succeeds.
      AddRowItem(Resource1.CIRMON_DLG_CURRENT, "Current", FIELD_TYPE_LIMIT, ref aryFbkItems, true, false);
      AddRowItem(Resource1.CIRMON_DLG_VOLTAGE, "Voltage", FIELD_TYPE_LIMIT, ref aryFbkItems, true, false);
      AddRowItem(Resource1.CIRMON_DLG_POWER, "Power", FIELD_TYPE_LIMIT, ref aryFbkItems, true, false);
      AddRowItem("", "", FIELD_TYPE_LIMIT, ref aryFbkItems, false, false);
      // The label given here is the raw channel name, which shows as the label only when no alias
      // can be read for the channel.
      AddRowItem("tBatt", "tBatt", FIELD_TYPE_LIMIT, ref aryFbkItems, true, false);
      AddRowItem(Resource1.CIRMON_DLG_CHAMBER, "tChamber", FIELD_TYPE_LIMIT, ref aryFbkItems, true, false);

      // Every channel-counter row asks for its alias. Only CyclerTime uses FIELD_TYPE_TIME; the
      // rest use FIELD_TYPE_LIMIT.
      AddRowItem("AmpHrs", "AmpHrs", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;                                              // CycleCounterItems
      AddRowItem("WattHrs", "WattHrs", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("tAmbient", "tAmbient", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux1", "Aux1", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux2", "Aux2", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux3", "Aux3", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux4", "Aux4", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux5", "Aux5", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("Aux6", "Aux6", FIELD_TYPE_LIMIT, ref aryChanItems, true, false); ;
      AddRowItem("CyclerTime", "CyclerTime", FIELD_TYPE_TIME, ref aryChanItems, true, false); ;

      // Pack rows carry bPackItem true. They are still bound in ShowCircuit for any circuit,
      // whatever bPack is.
      AddRowItem(Resource1.CIRMON_DLG_VOL_BAL, "vPackBalancing", FIELD_TYPE_LIMIT, ref aryBattSpecItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_CELL_VOLT_MAX, "vCellMax", FIELD_TYPE_LIMIT, ref aryBattSpecItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_CELL_VOLT_MIN, "vCellMin", FIELD_TYPE_LIMIT, ref aryBattSpecItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_BALANCE_DELTA, "mVCellDeltaBalance", FIELD_TYPE_LIMIT, ref aryBattSpecItems, false, true);
      // "Voltage" also appears in the feedback list; each list gets its own item and its own live
      // value for it.
      AddRowItem(Resource1.CIRMON_DLG_PACK_VOLTAGE, "Voltage", FIELD_TYPE_LIMIT, ref aryLiveDataItems, false, true);             // LiveDataItems
      AddRowItem(Resource1.CIRMON_DLG_CELL_VOLT_MAX, "vCellMaxMeas", FIELD_TYPE_LIMIT, ref aryLiveDataItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_CELL_VOLT_MIN, "vCellMinMeas", FIELD_TYPE_LIMIT, ref aryLiveDataItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_AVG_VOLTAGE, "vCellAvgMeas", FIELD_TYPE_LIMIT, ref aryLiveDataItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_BALANCE_DELTA, "mVCellDeltaMeas", FIELD_TYPE_LIMIT, ref aryLiveDataItems, false, true);

      // Cell-balance rows cover the pack cell count, the active flag, the timeout and the OCV
      // pause channels.
      AddRowItem(Resource1.CIRMON_DLG_NUM_CELLS_PACK, "numCellPack", FIELD_TYPE_LIMIT, ref aryCellBalItems, false, true);  // CellBalanceItems
      AddRowItem(Resource1.CIRMON_DLG_BAL_ACTIVE, "flgCellBalActive", FIELD_TYPE_LIMIT, ref aryCellBalItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_BAL_TIMEOUT, "timBalanceTimeout", FIELD_TYPE_LIMIT, ref aryCellBalItems, false, true);
      AddRowItem(Resource1.CIRMON_DLG_OCV_PAUSE, "timOCVBalancePause", FIELD_TYPE_LIMIT, ref aryCellBalItems, false, true);

      // Only pack circuits get these relabelled captions; a non-pack circuit keeps the labels set
      // on the form.
      if (bPack == true)
      {
        lblCapacity.Text = Resource1.CIRMON_DLG_RATED_CAPACITY;
        lblVoltMin.Text = Resource1.CIRMON_DLG_PACK_VOLT_MIN;
        lblVoltMax.Text = Resource1.CIRMON_DLG_PACK_VOLT_MAX;
        lblCellVoltMin.Text = Resource1.CIRMON_DLG_CELL_VOLT_MIN;
        lblCellVoltMax.Text = Resource1.CIRMON_DLG_CELL_VOLT_MAX;
      }
    }

    // --------------------------------------------------- AddRowItem

    void AddRowItem(string strLabel, string strChan, int iType, ref List<CIRMON_ROW_ITEM> aryItems, bool bLabelAlias = false, bool bPackItem = false)
    {
      // Each call makes a fresh item. Its rtv stays unset until BuildRowItems binds it.
      CIRMON_ROW_ITEM item = new CIRMON_ROW_ITEM();
      item.strLabel = strLabel;
      item.strChanName = strChan;
      item.iFieldType = iType;
      item.bLabelAsAlias = bLabelAlias;
      item.bPackItem = bPackItem;
      // Appending means an item's index in its list equals its call order in BuildManualItems for
      // that list.
      aryItems.Add(item);
    }

    // --------------------------------------------------- SetButtonProperty 

    void SetButtonProperty(ref DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit btn, string strCaption, DevExpress.XtraEditors.Controls.BorderStyles borderStyle)
    {
      // Only the first button is touched: its glyph is replaced by a text caption. With the text
      // editor disabled, the cell works as a button and cannot be typed into.
      btn.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
      btn.Buttons[0].Image = null;
      btn.Buttons[0].Caption = strCaption;
      btn.ButtonsStyle = borderStyle;
      btn.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
    }

    // --------------------------------------------------- CreateCellEditorControls

    void CreateCellEditorControls()
    {

      // Most actions come as a pair: an enabled editor wired to a handler, and a twin with the
      // same caption whose button is disabled and which has no handler.
      btnNextStep = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnNextStep, Resource1.CIRMON_DLG_NEXT_STEP, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnNextStep.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnNextStep_Clicked);

      btnNextStepDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnNextStepDisabled, Resource1.CIRMON_DLG_NEXT_STEP, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnNextStepDisabled.Buttons[0].Enabled = false;

      btnSendSetpoint = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnSendSetpoint, Resource1.CIRMON_DLG_SEND, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      // Send, Run, Stop and limits On and Off all go to OnManualGridButton_Clicked, so any new
      // button routed there has to be told apart inside that handler.
      btnSendSetpoint.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnManualGridButton_Clicked);

      btnSendSetpointDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnSendSetpointDisabled, Resource1.CIRMON_DLG_SEND, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnSendSetpointDisabled.Buttons[0].Enabled = false;

      btnStateRun = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnStateRun, Resource1.CIRMON_DLG_RUN, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnStateRun.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnManualGridButton_Clicked);

      btnStateStop = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnStateStop, Resource1.CIRMON_DLG_STOP, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnStateStop.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnManualGridButton_Clicked);

      btnLimitsOn = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLimitsOn, Resource1.CIRMON_DLG_ON, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLimitsOn.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnManualGridButton_Clicked);

      btnLimitsOnDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLimitsOnDisabled, Resource1.CIRMON_DLG_ON, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLimitsOnDisabled.Buttons[0].Enabled = false;

      btnLimitsOff = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLimitsOff, Resource1.CIRMON_DLG_OFF, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLimitsOff.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnManualGridButton_Clicked);

      btnLimitsOffDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLimitsOffDisabled, Resource1.CIRMON_DLG_OFF, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLimitsOffDisabled.Buttons[0].Enabled = false;

      btnReset = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnReset, Resource1.CIRMON_DLG_RESET, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      // Reset has no disabled twin and its own handler, OnReset_Clicked.
      btnReset.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnReset_Clicked);

      // Snapshot Start and Stop share OnSnapshotLog_Clicked; only the caption and colour differ
      // between them.
      btnLogSnapshotStart = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogSnapshotStart, Resource1.CIRMON_START, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogSnapshotStart.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnSnapshotLog_Clicked);

      btnLogSnapshotStop = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogSnapshotStop, Resource1.CIRMON_DLG_STOP, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogSnapshotStop.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnSnapshotLog_Clicked);
      // The Stop variant is coloured light green, setting it apart from Start in the grid.
      btnLogSnapshotStop.Buttons[0].Appearance.BackColor = Color.LightGreen;

      btnLogSnapshotStartDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogSnapshotStartDisabled, Resource1.CIRMON_START, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogSnapshotStartDisabled.Buttons[0].Enabled = false;

      // Transient logging follows the same Start, Stop and disabled Start pattern as snapshot
      // logging, with OnTransientLog_Clicked as its handler.
      btnLogTransientStart = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogTransientStart, Resource1.CIRMON_START, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogTransientStart.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnTransientLog_Clicked);

      btnLogTransientStop = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogTransientStop, Resource1.CIRMON_DLG_STOP, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogTransientStop.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnTransientLog_Clicked);
      btnLogTransientStop.Buttons[0].Appearance.BackColor = Color.LightGreen;

      btnLogTransientStartDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      SetButtonProperty(ref btnLogTransientStartDisabled, Resource1.CIRMON_START, DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
      btnLogTransientStartDisabled.Buttons[0].Enabled = false;

      // The mode combo allows typed text as well as picking from the list; selection changes go to
      // onMode_SelectedIndexChanged.
      cboMode = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      cboMode.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      cboMode.SelectedIndexChanged += new EventHandler(onMode_SelectedIndexChanged);
      // The picklist path comes from INI.Read with $SUPPORTDIR in it. If no file exists at the
      // returned path, the combo is left with no items and no error is raised.
      string file = Console.Shared.INI.Read(null, "$SUPPORTDIR\\Picklist\\SysModes1_h.pkl", "");
      if (File.Exists(file))
      {
        System.IO.StreamReader sr = new System.IO.StreamReader(file);
        String line;
        while ((line = sr.ReadLine()) != null)
        {
          // Each line is trimmed and only the text before its first comma becomes an item, so
          // "A,B,C" adds "A". A line with no comma is added whole, and a blank line adds an empty
          // item.
          line = line.Trim();
          int iComma = line.IndexOf(",");
          if (iComma == -1)
          {
            cboMode.Items.Add(line);
          }
          else
          {
            cboMode.Items.Add(line.Substring(0, iComma));
          }
        }
        // The reader is closed after the last line has been read.
        sr.Close();
      }
    }




    // -------------------------------------------------------------------- btnManual_Click

    private void btnManual_Click(object sender, EventArgs e)
    {
      // Any mode other than MODE_NONE, cell balance included, is switched off here through
      // ManualModeOff.
      if (nShowMode != MODE_NONE)
      {
        ManualModeOff();
      }
      else
      {
        ManualModeOn();
      }
    }

    public void ManualModeOn()
    {
      // If ShowManualMode does not return true, nothing changes. Otherwise the controls are shown
      // in manual mode before SetupManualControls fills them.
      if (ShowManualMode() != true) return;
      ShowManualControls(MODE_MANUAL);
      SetupManualControls();
    }

    public void ManualModeOff()
    {
      // Both the cycler-state and manual-test flags of this circuit are set to 0 before the manual
      // controls are hidden.
      Console.Shared.BcTS.SetCircuitChanInt("flgCyclerState", idxCirID, 0);
      Console.Shared.BcTS.SetCircuitChanInt("flgManualTest", idxCirID, 0);
      ShowManualControls(MODE_NONE);
    }

    // -------------------------------------------------------------------- btnCellBal_Click

    private void btnCellBal_Click(object sender, EventArgs e)
    {
      // Leaving cell-balance mode this way clears only flgCyclerState; flgManualTest is left as it
      // is, unlike in ManualModeOff.
      if (nShowMode != MODE_NONE)
      {
        Console.Shared.BcTS.SetCircuitChanInt("flgCyclerState", idxCirID, 0);
        ShowManualControls(MODE_NONE);
        return;
      }

      if (ShowManualMode() != true)
        return;
      ShowManualControls(MODE_CELLBAL);
      SetupManualControls();
    }


    // -------------------------------------------------------------------- btnStartup_Click

    private void btnStartup_Click(object sender, EventArgs e)
    {
      // The command text carries the circuit index, e.g. idxCirID 3 sends "sequence start
      // StartUp(3)" to Data_Engine.
      Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start StartUp(" + idxCirID.ToString() + ")");
    }

    // -------------------------------------------------------------------- btnShutdown_Click

    private void btnShutdown_Click(object sender, EventArgs e)
    {
      // Same form as StartUp, running the ShutDown sequence for this circuit index.
      Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start ShutDown(" + idxCirID.ToString() + ")");
    }

    // -------------------------------------------------------------------- btnClose_Click

    private void btnClose_Click(object sender, EventArgs e)
    {
      CloseCircuitDetailDlg();
    }

    // -------------------------------------------------------------------- CloseCircuitDetailDlg

    public void CloseCircuitDetailDlg()
    {
      // Closing clears both flags and stops timer1 so no refresh runs while hidden. The form is
      // hidden, not disposed, and ShowCircuit starts the timer again.
      Console.Shared.BcTS.SetCircuitChanInt("flgCyclerState", idxCirID, 0);
      Console.Shared.BcTS.SetCircuitChanInt("flgManualTest", idxCirID, 0);
      timer1.Stop();

      base.Hide();

      // Only pack circuits also get the ForceStop sequence on close.
      if (bPack == true)
      {
        Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start ForceStop(" + idxCirID.ToString() + ")");
      }
    }

    // -------------------------------------------------------------------- btnBalance_Click

    private void btnBalance_Click(object sender, EventArgs e)
    {
      // Sends CellBalNow for this circuit index without changing the dialog mode.
      Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start CellBalNow(" + idxCirID.ToString() + ")");
    }

    // -------------------------------------------------------------------- btnForceStop_Click

    private void btnForceStop_Click(object sender, EventArgs e)
    {
      // Force stop clears flgCyclerState and returns the dialog to MODE_NONE; flgManualTest is not
      // touched here. The ForceStop sequence is sent only for packs.
      Console.Shared.BcTS.SetCircuitChanInt("flgCyclerState", idxCirID, 0);
      ShowManualControls(MODE_NONE);
      if (bPack == true)
      {
        Console.Shared.Mailbox.Send(Resource1.CIRCUIT_MONITOR_DLG, "Data_Engine", "sequence start ForceStop(" + idxCirID.ToString() + ")");
      }
    }

    #region Console Stuff

    public void ShowCircuit()
    {
      // The manual button is hidden whenever DisableManualControl is set.
      btnManual.Visible = !DisableManualControl;

      this.Text = Resource1.CIRCUIT_MONITOR_DLG + " - " + strCirID;
      cboCirIDs.Text = strCirID;

      // Each time a circuit is shown, the dialog starts in MODE_NONE.
      ShowManualControls(MODE_NONE);

      // aryCirItems is bound first, using the idxCirID and strCirID already set for this circuit.
      BuildRowItems(ref aryCirItems);

      // Plot Stuff
      rtvSteps = RealtimeValue.Create(BcTS.FormatCirAryChanName("SchSteps", idxCirID), -1);
      // Plot channels are Voltage for Y1 and Current for Y2, both as per-circuit array channels,
      // with the global CLOCK_TIME for X.
      rtvY1 = RealtimeValue.Create(BcTS.FormatCirAryChanName("Voltage", idxCirID), -1);
      rtvY2 = RealtimeValue.Create(BcTS.FormatCirAryChanName("Current", idxCirID), -1);
      rtvX = RealtimeValue.Create("CLOCK_TIME", -1);

      // Chart data is cleared before the buffers are rebuilt, so no points from a previous circuit
      // stay on screen.
      ClearChartData();

      // Any earlier pinned buffer is freed before a new one is made, so repeated ShowCircuit calls
      // do not leave old arrays pinned. Each new array holds _MaxPoints elements and stays pinned,
      // so the address taken from it stays valid.
      if (_hCircBufferY1.IsAllocated)
      {
        _hCircBufferY1.Free();
      }

      _CircBufferY1 = new Console.Shared.RDB.GBMBufferElement[_MaxPoints];
      _hCircBufferY1 = GCHandle.Alloc(_CircBufferY1, GCHandleType.Pinned);
      _CircBufferPtrY1 = _hCircBufferY1.AddrOfPinnedObject();

      if (_hCircBufferY2.IsAllocated)
      {
        _hCircBufferY2.Free();
      }

      _CircBufferY2 = new Console.Shared.RDB.GBMBufferElement[_MaxPoints];
      _hCircBufferY2 = GCHandle.Alloc(_CircBufferY2, GCHandleType.Pinned);
      _CircBufferPtrY2 = _hCircBufferY2.AddrOfPinnedObject();

      // The end time is zeroed together with the new buffers, so no time from the previous circuit
      // carries over.
      _CircBufferEnd.ulTimeSecs = 0;
      _CircBufferEnd.ulTimeNSecs = 0;

      // Cmds
      BuildRowItems(ref aryCmdItems);
      // rtvFbkModeVS reads vsCyclerMode for this circuit.
      rtvFbkModeVS = RealtimeValue.Create(BcTS.FormatCirAryChanName("vsCyclerMode", idxCirID), -1);


      // Get the value directly to compare after running a manual log
      rtvCmdLog = RealtimeValue.Create(BcTS.FormatCirAryChanName("sbManLog", idxCirID), -1);
      // OnUpdateData is called once here so Value holds the current reading when it is copied into
      // strManualLogState.
      rtvCmdLog.OnUpdateData();
      strManualLogState = rtvCmdLog.Value;

      rtvCyclerState = RealtimeValue.Create(BcTS.FormatCirAryChanName("flgCyclerState", idxCirID), -1);
      // If Create returns null, strCyclerState keeps whatever value it held before.
      if (rtvCyclerState != null)
      {
        rtvCyclerState.OnUpdateData();
        strCyclerState = rtvCyclerState.Value;
      }
      rtvLimitsOn = RealtimeValue.Create(BcTS.FormatCirAryChanName("sbLimitsOn", idxCirID), -1);
      // The limits-on state is read now and kept in strCmdLimitBtnState as the starting state of
      // the limit button.
      rtvLimitsOn.OnUpdateData();
      strCmdLimitBtnState = rtvLimitsOn.Value;

      // Fbk
      rtvCircuitStatus = RealtimeValue.Create(BcTS.FormatCirAryChanName("CctStatus", idxCirID), -1);

      // Feedback and channel rows are bound after the command rows, with the same name resolution.
      BuildRowItems(ref aryFbkItems);
      BuildRowItems(ref aryChanItems);

      // Pack lists are bound for every circuit, not only when bPack is set.
      BuildRowItems(ref aryBattSpecItems);
      BuildRowItems(ref aryLiveDataItems);
      BuildRowItems(ref aryCellBalItems);

      // Slot 0 is rated capacity and slots 1 and 2 are battery voltage min and max in both cases.
      // Slots 3 and 4 hold cell min and max only for packs and are null otherwise, so anything
      // reading them meets null for non-pack circuits.
      aryMiscRtvs[0] = RealtimeValue.Create(BcTS.FormatCirAryChanName("CapacityRated", idxCirID), -1);
      if (bPack == true)
      {
        aryMiscRtvs[1] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vBattMin", idxCirID), -1);
        aryMiscRtvs[2] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vBattMax", idxCirID), -1);
        aryMiscRtvs[3] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vCellMin", idxCirID), -1);
        aryMiscRtvs[4] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vCellMax", idxCirID), -1);
      }
      else
      {
        aryMiscRtvs[1] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vBattMin", idxCirID), -1);
        aryMiscRtvs[2] = RealtimeValue.Create(BcTS.FormatCirAryChanName("vBattMax", idxCirID), -1);
        aryMiscRtvs[3] = null;
        aryMiscRtvs[4] = null;
      }
      // The timer starts only after every live value above has been created.
      timer1.Start();
    }

    private void BuildRowItems(ref List<CIRMON_ROW_ITEM> aryItems)
    {
      // Items are bound in place by index. A row with an empty channel name gets no live value and
      // keeps its label.
      for (int i = 0; i < aryItems.Count; i++)
      {
        if (aryItems[i].strChanName.Length == 0)
        {
          // Summary Item
          aryFbkItems[i].rtv = null;
          continue;
        }

        string sChan = "";
        // A name containing "Cct0" has it replaced by strCirID; for example "Cct0.Temp" with
        // strCirID "Cct5" gives "Cct5.Temp". Otherwise an array channel is formatted for idxCirID,
        // and any other name is used as it stands.
        if (aryItems[i].strChanName.IndexOf("Cct0") == -1)
        {
          if (BcTS.IsArrayChannel(aryItems[i].strChanName) == true)
          {
            sChan = BcTS.FormatCirAryChanName(aryItems[i].strChanName, idxCirID);
          }
          else
          {
            sChan = aryItems[i].strChanName;
          }
        }
        else
        {
          sChan = aryItems[i].strChanName.Replace("Cct0", strCirID);
        }
        aryItems[i].rtv = RealtimeValue.Create(sChan, -1);

        if (aryItems[i].bLabelAsAlias == true)
        {
          // The buffer holds MaxStrLength plus one, leaving room for a terminator. A return of 0
          // from the read takes the alias as the label.
          StringBuilder strAlias = new StringBuilder(Console.Shared.RDB.MaxStrLength + 1);
          if (Console.Shared.RDB.RDBGetHandleRead(sChan, "Alias", strAlias) == 0)
          {
            aryItems[i].strLabel = strAlias.ToString();
          }
          else
          {
            if (aryChanItems[i].strLabel.Length == 0)
              aryItems[i].strLabel = sChan;
          }
        }
      }
    }
    #endregion Console Stuff
  }
}

using System.Collections.Generic;
using System.Linq;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    // The circuit data, column slots and row helpers that the other CircuitMonitorPanel parts use.
    public partial class CircuitMonitorPanel
    {
        // Grid column slots, in the order the constructor adds ColNames.
        public const int IDX_CHECK = 0;
        public const int IDX_BTN_START = 1;
        public const int IDX_BTN_STOP = 2;
        public const int IDX_BTN_PAUSE = 3;
        public const int IDX_BTN_NEXT = 4;
        public const int IDX_BTN_DETAIL = 5;
        public const int IDX_BTN_SELTR = 6;
        public const int IDX_BTN_SCAN = 7;
        public const int IDX_CIRCUIT_ID = 8;
        public const int IDX_CIRCUIT_INDEX = 9;

        private const int REBUILD_MODE_ALL = 0;
        private const int REBUILD_MODE_TEST = 1;
        private const int REBUILD_MODE_BATTERY = 2;

        private enum MOVE_SPECIMEN_RESULT { OK, Error_Select_Circuit, Error_Move_Circuit_Info, Error_Move_Restart_Files, Error_Release_TR, Error_Assign_TR }

        /// <summary>One circuit row (or group label row) of the monitor.</summary>
        public class CI_CIRCUIT_DATA
        {
            public string szCirID = "";
            public string szMode = "";
            public bool bSlave;
            public bool bGroupLabel;
            public string szGroupLabel = "";
            public string szMasterSchedule = "";
            public string szTest = "";
            public string szSpec = "";
            public string strTR = "";
            public string strTRDescr = "";
            public int iCircuitIdx = -1;
            public bool[] bBtnEnabled = new bool[6];
            public List<bool> bAryTimeChan = new List<bool>();
            public List<RealtimeValue> aryRTV = new List<RealtimeValue>();
            public string szCircuitChanName = "";
            public CircuitMasterScheduleRestartDlg dlgMSRestart;

            /// <summary>The test shown and started: the master schedule when one is set, else the test.</summary>
            public string szTestName { get { return szMasterSchedule.Length > 0 ? szMasterSchedule : szTest; } }
            public bool IsMasterSchedule { get { return szMasterSchedule.Length > 0; } }
        }

        /// <summary>A channel of CircuitCreation.xml shown as a grid column.</summary>
        private class CI_CIRCUIT_CHAN
        {
            public bool bDisplay;
            public string strPurpose = "";
            public string striTestName = "";
            public int iVisible_ColIdx = -1;
            public bool bTime;
        }

        /// <summary>A saved row of the monitor: a circuit ID or a group label.</summary>
        private class CIRCUIT_MON_ROW
        {
            public string szCirID = "";
            public bool bGroupLabel;
            public string szGroupLabel = "";
        }

        /// <summary>Mode 0: the circuit's control channel (1 start, 2 pause, 3 stop); mode 1: its status channel.</summary>
        private string GetCircuitChanName(int idxCir, string szCirID, int mode)
        {
            return BcTS.FormatCirAryChanName(mode == 0 ? "CctControl" : "CctStatus", idxCir);
        }

        private string GetStatus(int idxRow)
        {
            CI_CIRCUIT_DATA cir = aryCirData[idxRow];
            if (cir.bGroupLabel) return "";
            switch (BcTS.GetCircuitChanIntValue("CctStatus", cir.iCircuitIdx))
            {
                case 0: return STATUS_IDLE;
                case 1: return STATUS_RUNNING;
                case 2: return STATUS_PAUSED;
                case 3: return STATUS_COMPLETE;
                case 4: return STATUS_FAULTED;
                default: return STATUS_STOPPED;
            }
        }

        private void SetStatus(int idxRow, string strStatus)
        {
            int code = new List<string> { STATUS_IDLE, STATUS_RUNNING, STATUS_PAUSED, STATUS_COMPLETE, STATUS_FAULTED }.IndexOf(strStatus);
            if (code >= 0) BcTS.SetCircuitChanInt("CctStatus", aryCirData[idxRow].iCircuitIdx, code);
        }

        private bool IsBatteryRunning(int idxRow)
        {
            string status = GetStatus(idxRow);
            return status == STATUS_RUNNING || status == STATUS_PAUSED;
        }

        /// <summary>Sets a row button's enabled state; 1 when it changed (or bForce), else 0.</summary>
        private int EnableButton(int btn, int idxRow, bool bEnable, bool bForce)
        {
            CI_CIRCUIT_DATA cir = aryCirData[idxRow];
            if (cir.bBtnEnabled[btn] == bEnable && !bForce) return 0;
            cir.bBtnEnabled[btn] = bEnable;
            return 1;
        }

        private string GetCircuitIni(int idxRow)
        {
            return INI.Read("", "$SUPPORTDIR\\" + aryCirData[idxRow].szCirID + ".ini");
        }

        /// <summary>Saves the row's battery spec in the circuit's settings file.</summary>
        private void SetBatterySpecData(int idxRow)
        {
            INI.Write("", "vsSpecFile", aryCirData[idxRow].szSpec, GetCircuitIni(idxRow));
        }

        /// <summary>Saves the row's test and master schedule in the circuit's settings file.</summary>
        private void SetTestData(int idxRow)
        {
            string szIni = GetCircuitIni(idxRow);
            INI.Write("", "vsTestName", aryCirData[idxRow].szTest, szIni);
            INI.Write("", "MasterScheduleName", aryCirData[idxRow].szMasterSchedule, szIni);
        }

        /// <summary>Mode 0: a test in the tables folder; 1: a battery spec; 2: a master schedule.</summary>
        private string GetSc2FilePathName(string strName, int mode)
        {
            if (mode == 2) return System.IO.Path.Combine(INI.Read("", "$SUPPORTDIR\\MasterSchedules", ""), strName + ".msf");
            string strPath = mode == 1 ? INI.Read("", "$SUPPORTDIR\\Specimen", "") : INI.Read("TableFilePath", "$SUPPORTDIR\\tables");
            return System.IO.Path.Combine(strPath, strName + ".sc2");
        }

        /// <summary>Opens a battery spec in the schedule viewer, as ViewTest does for a test.</summary>
        private void ViewBattery(string strSpec, bool bReadOnly, int idxRow)
        {
            if (string.IsNullOrEmpty(strSpec)) return;
            CI_CIRCUIT_DATA cirData = aryCirData[idxRow];
            Mailbox.Send(MailBoxSentBy, "Softpanel", string.Format("$ShowSchedule;{0},{1},{2},{3}",
                GetSc2FilePathName(strSpec, 1), cirData.szCirID, cirData.iCircuitIdx, bReadOnly ? "BatteryView" : "Battery"));
        }

        /// <summary>Marks the rows' test and/or battery choices for a rebuild.</summary>
        private void SetRebuildFlags(int value, int mode)
        {
            for (int i = 0; i < iRebuildTestList.Count; i++)
                if (mode != REBUILD_MODE_BATTERY) iRebuildTestList[i] = value;
            for (int i = 0; i < iRebuildBatteryList.Count; i++)
                if (mode != REBUILD_MODE_TEST) iRebuildBatteryList[i] = value;
        }

        /// <summary>The circuit rows whose check box is set.</summary>
        private List<int> CheckedCircuitRows
        {
            get
            {
                List<int> ret = new List<int>();
                for (int i = 0; i < aryCirData.Count && i < gridView1.RowCount; i++)
                {
                    if (!aryCirData[i].bGroupLabel && "1" == (gridView1.GetRowCellValue(i, gridView1.Columns[IDX_CHECK]) ?? "").ToString())
                        ret.Add(i);
                }
                return ret;
            }
        }

        /// <summary>One checked circuit, not under test, and another idle circuit to move to.</summary>
        private bool CanMoveSpecimen()
        {
            List<int> rows = CheckedCircuitRows;
            return rows.Count == 1 && !IsBatteryRunning(rows[0]) && IdleCircuits.Any(i => i != rows[0]);
        }

        /// <summary>
        /// Builds the monitor once the layout's settings are read: the circuit channels and
        /// circuits, then one data and grid column per ColNames slot, then a row per circuit.
        /// </summary>
        private void CircuitMonitorPanel_Load(object sender, System.EventArgs e)
        {
            if (idxColMode >= 0) return;
            LoadAllCircuitChannels();
            LoadAllCircuitData();
            LoadDisplayChannels();
            for (int i = 0; i < ColNames.Count; i++)
            {
                data.Columns.Add(ColNames[i], typeof(string));
                AddColumn(i, true);
            }
            foreach (CI_CIRCUIT_DATA cd in aryCirData)
            {
                iRebuildTestList.Add(0);
                iRebuildBatteryList.Add(0);
            }
            SetupGrid();
            ShowSelectTRCol = _ShowSelectTRCol;
            ShowScanCol = _ShowScanCol;
        }
    }
}

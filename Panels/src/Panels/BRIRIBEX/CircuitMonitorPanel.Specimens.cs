/*
 * Moves a specimen between circuits, exports or imports a circuit's BMS mapping as a zip file, and
 * limits where grid columns can be dragged. MoveSpecimen copies the source circuit's ini file and
 * restart files to the target circuit and copies its spec, test and mode values. It then either
 * clears the source battery ID or moves the test request lock to the target. Finally it reloads
 * the target channels and copies the grid row. Each step that fails returns its own
 * MOVE_SPECIMEN_RESULT, and steps already done stay in place. The menu handlers choose the source
 * row, show a dialog and report the outcome.
 */
using Console;
using Console.Shared;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Design;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Panels.BRIRIBEX
{
    public partial class CircuitMonitorPanel : ConsoleGridBase, IXmlNodeSerialize
    {
        /// <summary>
        /// A row index is used for both aryCirData and data.Rows, so the two are expected to list
        /// circuits in the same order. Any negative index stops the move before any file is
        /// touched.
        /// </summary>
        private MOVE_SPECIMEN_RESULT MoveSpecimen(int iRowSource, int iRowTarget)
        {
            if (iRowSource < 0 || iRowTarget < 0)
                return MOVE_SPECIMEN_RESULT.Error_Select_Circuit;

            var circuitSource = aryCirData[iRowSource];
            var circuitTarget = aryCirData[iRowTarget];
            var srcIni = BcTS.GetCircuitIniPath(circuitSource.szCirID);
            var dstIni = BcTS.GetCircuitIniPath(circuitTarget.szCirID);

            // The specimen name is read before anything changes, so the same name can be used to
            // release and re-lock the test request.
            var szSpecimenName = BcTS.GetCircuitChanStrValue("vsBattID", circuitSource.iCircuitIdx);

            try
            {
                // The overwrite flag replaces the target's existing ini file with the source's
                // settings.
                File.Copy(srcIni, dstIni, true);
            }
            catch (Exception)
            {
                return MOVE_SPECIMEN_RESULT.Error_Move_Circuit_Info;
            }
            if (!MoveRestartFiles(circuitSource, circuitTarget))
                return MOVE_SPECIMEN_RESULT.Error_Move_Restart_Files;

            // Circuit Mapping 을 위한 값 복사.
            circuitTarget.szSpec = circuitSource.szSpec;
            circuitTarget.szTest = circuitSource.szTest;
            circuitTarget.szMode = circuitSource.szMode;

            if (!IsTRAssigned(iRowSource))
            {
                // Battery ID를 비우고, Critital Form Field도 리셋한다.
                BcTS.SetCircuitBatteryID(circuitSource.szCirID, "None", szSpecimenName, circuitSource.iCircuitIdx);
            }
            else
            {
                // The key is held in a local variable so the target lock and the fallback re-lock
                // on the source both use the same key.
                string szTestRequestKey = circuitSource.strTR;

                // Specimen move시 TR unlock.
                if (!ReleaseTestRequest(szSpecimenName, circuitSource.strTR))
                    return MOVE_SPECIMEN_RESULT.Error_Release_TR;

                // Target circuit 에 target TR lock
                if (!SelectTestRequest(szSpecimenName, circuitTarget.szCirID, szTestRequestKey))
                {
                    // The request is locked back to the source circuit so it stays assigned.
                    SelectTestRequest(szSpecimenName, circuitSource.szCirID, szTestRequestKey);
                    return MOVE_SPECIMEN_RESULT.Error_Assign_TR;
                }
            }
            // The target channels are reloaded so BcTS picks up the ini file copied above.
            BcTS.ReloadChannelsFromINI(circuitTarget.szCirID);

            // Grid Row Data 복사,'szCirID'는 제외.
            var rsrc = data.Rows[iRowSource];
            var rtgt = data.Rows[iRowTarget];
            for (int c = 0; c < data.Columns.Count; c++)
            {
                // Identity columns and button columns are skipped, so the target row keeps its own
                // circuit ID, index and buttons. Every other cell is copied from the source row as
                // an untyped object.
                if (new int[] { IDX_CIRCUIT_ID, IDX_CIRCUIT_INDEX,
                    IDX_BTN_STOP, IDX_BTN_START, IDX_BTN_SELTR,
                    IDX_BTN_PAUSE, IDX_BTN_NEXT, IDX_BTN_DETAIL }.Contains(c))
                    continue;

                var col = data.Columns[c];
                rtgt.SetField(data.Columns[c], rsrc.Field<object>(col));
            }
            // The source row is unchecked, so it no longer counts as a selected circuit after the
            // move.
            rsrc.SetField(IDX_CHECK, "0");

            UpdateGridChannelValues();
            // Focus follows the specimen to the target row.
            gridView1.FocusedRowHandle = iRowTarget;
            return MOVE_SPECIMEN_RESULT.OK;
        }

        private void menuMoveSpecimen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int iRowSrc = CheckedCircuitRows[0];
            var circuitData = aryCirData[iRowSrc];
            // The source row is removed from the idle list, so the dialog cannot offer the source
            // circuit as its own target.
            var listIdleCirStatSrcRm = IdleCircuits;
            listIdleCirStatSrcRm.Remove(iRowSrc);

            var dlg = new MoveSpecimenDlg(aryCirData, iRowSrc, listIdleCirStatSrcRm);
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                var circuitDataTarget = aryCirData[dlg.TargetRow];
                // The name is read before the move, because MoveSpecimen may reset the source
                // battery ID, and the messages need the name.
                var specimenName = BcTS.GetCellChannelValue("vsBattID", circuitData.iCircuitIdx);
                var res = MoveSpecimen(iRowSrc, dlg.TargetRow);
                if ((MOVE_SPECIMEN_RESULT.OK == res))
                    MainFrame._MsgNotify(string.Format(Resource1.MOVE_SPECIMEN_SUCCESS, specimenName, circuitData.szCirID, circuitDataTarget.szCirID), MsgLog.eMsgType.MSG_MSG);
                else
                    MainFrame._MsgNotify(string.Format(Resource1.MOVE_SPECIMEN_FAILURE, specimenName, circuitData.szCirID, circuitDataTarget.szCirID, res), MsgLog.eMsgType.MSG_ERROR);
            }
        }

        private void menuExportSpecimen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var dlg = new SpecimenDlg(true);
            int circuitIdxSrc = aryCirData[idxPopupMenuRow].iCircuitIdx;
            // A negative circuit index skips the default zip path. The dialog title and
            // description still show that index.
            if (0 <= circuitIdxSrc)
            {
                var battID = BcTS.GetCircuitChanStrValue("vsBattID", circuitIdxSrc).Trim();
                if (!string.IsNullOrEmpty(battID.Trim()))
                    dlg.ZipFilePath = Path.Combine(SpecimenDlg.DefaultPath, $"{battID}.zip");
            }
            dlg.Text = string.Format(Resource1.EXPORT_BMS_MAPPING_TITLE, circuitIdxSrc);
            dlg.Description = string.Format(Resource1.EXPORT_BMS_MAPPING_DESCRIPTION, circuitIdxSrc);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                var path = dlg.ZipFilePath;
                var ret = BMSMappingExport(circuitIdxSrc, path);
                // BMSMappingExport returns 0 on success. Any other value is reported as a failure.
                var succeeded = (0 == ret);
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(
                    succeeded ? Resource1.EXPORT_BMS_MAPPING_SUCCEEDED : Resource1.EXPORT_BMS_MAPPING_FAILED, 
                    circuitIdxSrc, path), dlg.Text, MessageBoxButtons.OK, 
                    succeeded ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
            }
        }

        private void menuImportSpecimen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            int iRowSrc = CheckedCircuitRows[0];
            int circuitIdxSrc = aryCirData[iRowSrc].iCircuitIdx;
            var specimenNames = new List<string>();
            // The specimen names of every other row that is not a group label are collected and
            // passed to the import dialog. The row handle is taken to equal the aryCirData index.
            for (int i = 0; i < aryCirData.Count; i++)
            {
                if (i == iRowSrc) continue;
                if (aryCirData[i].bGroupLabel) continue;
                specimenNames.Add(gridView1.GetRowCellValue(i, gridView1.Columns["vsBattID"]).ToString());
            }
            var dlg = new SpecimenDlg(false, specimenNames);
            dlg.Text = string.Format(Resource1.IMPORT_BMS_MAPPING_TITLE, circuitIdxSrc);
            dlg.Description = string.Format(Resource1.IMPORT_BMS_MAPPING_DESCRIPTION, circuitIdxSrc);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (DialogResult.OK == dlg.ShowDialog())
            {
                var path = dlg.ZipFilePath;
                var ret = BMSMappingImport(circuitIdxSrc, path);
                var succeeded = (0 == ret);
                // The grid is refreshed only when the import succeeds, so it shows the imported
                // mapping.
                if (succeeded)
                    gridView1.RefreshData();
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(
                    succeeded ? Resource1.IMPORT_BMS_MAPPING_SUCCEEDED : Resource1.IMPORT_BMS_MAPPING_FAILED,
                    circuitIdxSrc, path), dlg.Text, MessageBoxButtons.OK,
                    succeeded ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
            }
        }

        //아래 함수가 호출되면 데이터가 정상적으로 이동됨.
        private void gridView1_DragObjectDrop(object sender, DevExpress.XtraGrid.Views.Base.DragObjectDropEventArgs e)
        {
            // The circuit and channel layout is saved after every drop.
            this.SaveCircuitChannel(true);
        }

        private void gridView1_DragObjectOver(object sender, DevExpress.XtraGrid.Views.Base.DragObjectOverEventArgs e)
        {
            // A drop is refused before the circuit index column or at or after the mode column.
            // ShowScanCol shifts both limits by one when the scan column is shown. For example, if
            // IDX_CIRCUIT_INDEX is 1 and ShowScanCol is true, drops at indices 0 and 1 are
            // refused.
            if ((e.DropInfo.Index < (IDX_CIRCUIT_INDEX + Convert.ToInt32(ShowScanCol))) || (e.DropInfo.Index >= (idxColMode + Convert.ToInt32(ShowScanCol))))
                e.DropInfo.Valid = false;
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

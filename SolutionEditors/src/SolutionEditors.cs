/*
 * Groups helpers for solution editors. EditorHelper reads a setting from the INI file and accepts
 * it only if it is empty or points into the support directory, into the data directory (when that
 * lies under the support directory) or into the solution directory; its second form also reports a
 * rejection in a message box. StepCondEditorHelper builds a four-column step-condition grid in the
 * order parameter, comparison operator, operand, AND/OR. It also adds a DataTable column for each
 * grid column whose caption matches no table column. When a user picks "<New>" in the parameter or
 * operand combo, a dialog asks for the new label. The label is added to the sorted list and the
 * label-to-name map, and the column's combo items are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraWizard.Controls;
using SolutionData;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Utils;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.Data.Helpers;
using System.Drawing.Drawing2D;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Reflection.Emit;

namespace SolutionEditors
{
    /// <summary>
    /// Supporting classes
    /// </summary>
    internal class TreeListSolutionEditor
    {
        public static void FixAppearance(TreeList treelist)
        {
        }
    }

    public class ButtonInfo
    {
        public string Text { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public Control PopupMenuContent { get; set; }
        public EventHandler mouseEventHandler { get; set; }
    };

    /// <summary>
    /// End Support
    /// </summary>
    public class EditorHelper
    {
        public static bool CheckSettings(string setting)
        {
            string SupportDir = INI.Read("SupportDir", "", "\\zenrelia.app\\config.ini");
            string DataDir = INI.Read("DataDir", "", "\\zenrelia.app\\config.ini");
            // A separator is appended before the prefix test, so a data directory equal to the
            // support directory also passes. For example, DataDir "C:\S" becomes "C:\S\" and
            // starts with a SupportDir of "C:\S\".
            if (!DataDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase))
                DataDir += Path.DirectorySeparatorChar;
            bool bConfigFile = DataDir.StartsWith(SupportDir, StringComparison.CurrentCultureIgnoreCase);

            System.Text.StringBuilder FilterSpec = new System.Text.StringBuilder(260);
            // Reads the setting into a 260-character buffer, with an empty default when the key is
            // missing.
            INI.INIRead("", setting, "", FilterSpec, FilterSpec.Capacity, null);
            string strFilterSpec = INI.ReplacePathWithMacros(FilterSpec.ToString()).Trim();
            // Checks the trimmed value after INI.ReplacePathWithMacros. An empty value or a
            // $SUPPORTDIR prefix, ignoring case, is accepted at once.
            bool bCheck = strFilterSpec.Length == 0 ||
                strFilterSpec.StartsWith("$SUPPORTDIR", StringComparison.CurrentCultureIgnoreCase);

            if (!bCheck)
                bCheck =  (bConfigFile && strFilterSpec.StartsWith("$DATADIR", StringComparison.CurrentCultureIgnoreCase)) ||
                        strFilterSpec.StartsWith(Solution.Dir, StringComparison.CurrentCultureIgnoreCase);

            return bCheck; 
        }
        public static bool CheckSettingsShowError(string settingName)
        {
            bool bCheck = CheckSettings(settingName);
            // The resource text is formatted with the setting name, and the caller gets the same
            // result as from CheckSettings.
            if (!bCheck)
                XtraMessageBox.Show(string.Format(SolutionEditors.Properties.Resources.SETTING_NOT_IN_SOLUTION, settingName));
            return bCheck;
        }
    }

    #region Specialized Editor Helpers for Snippet Tab
    public static class StepCondEditorHelper
    {
        /// <summary>
        /// Requires the view to have at least four columns in the order parameter, operator,
        /// operand, AND/OR. The parameter and operand combos get a blank first entry and
        /// "&lt;New&gt;" last. These combos are reached again later through the column's ColumnEdit
        /// when "&lt;New&gt;" is chosen.
        /// </summary>
        public static void InitializeStepCondGrid(ref DataTable data, ref GridView view, ref List<string>lstParams, ref List<string>lstOperands, ref RepositoryItemComboBox cboParam, ref RepositoryItemComboBox cboOperand)
        {
            cboParam.Items.Add("");
            for (int i=0; i<lstParams.Count; i++)
            {
                cboParam.Items.Add(lstParams[i]);
            }
            cboParam.Items.Add("<New>");
            view.Columns[0].ColumnEdit = cboParam;

            cboOperand.Items.Add("");
            for (int i = 0; i < lstOperands.Count; i++)
            {
                cboOperand.Items.Add(lstOperands[i]);
            }
            cboOperand.Items.Add("<New>");
            view.Columns[2].ColumnEdit = cboOperand;

            RepositoryItemComboBox cboTmp = new RepositoryItemComboBox();
            // Disabling the text editor means the operator and AND/OR cells accept only the listed
            // choices, including the blank one.
            cboTmp.TextEditStyle = TextEditStyles.DisableTextEditor;
            cboTmp.Items.Add("");
            cboTmp.Items.Add("=");
            cboTmp.Items.Add(">");
            cboTmp.Items.Add(">=");
            cboTmp.Items.Add("<");
            cboTmp.Items.Add("<=");
            cboTmp.Items.Add("!=");
            view.Columns[1].ColumnEdit = cboTmp;

            cboTmp = new RepositoryItemComboBox();
            cboTmp.TextEditStyle = TextEditStyles.DisableTextEditor;
            cboTmp.Items.Add("");
            cboTmp.Items.Add("AND");
            cboTmp.Items.Add("OR");
            view.Columns[3].ColumnEdit = cboTmp;

            // Each view column whose caption matches no DataTable column caption is rebound. Its
            // FieldName becomes its caption, and a table column with that name is added. For
            // example, an unmatched "Param" column gets FieldName "Param" and a new "Param" table
            // column.
            int iNumCols = view.Columns.Count;
            for (int iCol = 0; iCol < iNumCols; iCol++)
            {
                bool bFound = false;
                for (int iCol2 = 0; iCol2 < data.Columns.Count; iCol2++)
                {
                    if (data.Columns[iCol2].Caption == view.Columns[iCol].Caption)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (!bFound)
                {
                    view.Columns[iCol].FieldName = view.Columns[iCol].Caption;
                    data.Columns.Add(view.Columns[iCol].Caption);
                }
            }
        }

        public static void CreateNewStepConditionParamOrOperand(ref ComboBoxEdit cboEdit, bool bParam, ref GridView view, ref List<string>lstParams, ref List<string> lstOperands, ref Dictionary<string,string>mapChanNames)
        {
            // Runs only when "<New>" was picked. If the dialog is cancelled, the combo text goes
            // back to the previous value.
            if (cboEdit.EditValue.ToString() != "<New>")
                return;

            DlgAddStepCondParamOperand dlg = new DlgAddStepCondParamOperand();
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.bParam = bParam;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {                
                cboEdit.Text = cboEdit.OldEditValue.ToString();
                return;
            }

            GridColumn colChan;

            if (bParam)
            {
                colChan = view.Columns[0];
                lstParams.Add(dlg.strNewChanLabel);
                lstParams.Sort();
            }
            else
            {
                colChan = view.Columns[2];
                lstOperands.Add(dlg.strNewChanLabel);
                lstOperands.Sort();
            }
            // The map keeps the first name given for a label, while the sorted list receives the
            // label on every call.
            if (!mapChanNames.ContainsKey(dlg.strNewChanLabel))
                mapChanNames.Add(dlg.strNewChanLabel, dlg.strNewChanName);

            RepositoryItemComboBox cboParamNew = colChan.ColumnEdit as RepositoryItemComboBox;

            // After the rebuild, the combo holds the sorted labels followed by "<New>". The
            // editor's text is then set to the new label so that the cell shows the added entry.
            cboParamNew.Items.Clear();
            if (bParam)
            {
                for (int i = 0; i < lstParams.Count; i++)
                {
                    cboParamNew.Items.Add(lstParams[i]);
                }
            }
            else
            {
                for (int i = 0; i < lstOperands.Count; i++)
                {
                    cboParamNew.Items.Add(lstOperands[i]);
                }
            }

            cboParamNew.Items.Add("<New>");

            cboEdit.Text = dlg.strNewChanLabel;
        }
    }
    #endregion Specialized Editor Helpers for Snippet Tab
}

/*
 * A modal editor for a list of folder transfer settings. Init binds the grid through a
 * BindingSource to the FolderTransferSettingList of a DirXferSetup, and FileTransferSetup then
 * holds the list being edited. The five grid columns are built in code and bound by property name
 * to FolderTransferSetting. A button column opens a folder browser that fills the source path.
 * Add, delete, up and down change the list directly, then reset the bindings and reselect the
 * affected row. Source paths are checked while their cell is validated and are stored in converted
 * form both then and at the end of the edit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Properties = TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.DirXfer
{
    internal partial class DirXferSetupDialog : Form
    {
        /// <summary>
        /// The cell event handlers look up these column names to tell the source path text column
        /// from the browse button column; they never look up the other columns by name.
        /// </summary>
        private const string k_columnName_srcDirPathColumn = "SrcDirPathColumn";
        private const string k_columnName_dirSelectButtonColumn = "DirSelectButtonColumn";

        /// <summary>
        /// Set only by Init. Every handler that indexes it needs Init to have run before the user
        /// touches the grid.
        /// </summary>
        internal DirXferSetup FileTransferSetup { get; private set; }

        public DirXferSetupDialog()
        {
            InitializeComponent();

            // This runs after InitializeComponent has applied the size from resources, so the form
            // can't be shrunk below its designed size.
            MinimumSize = Size; // Set minimum size to a form display size
            InitializeControls();
        }

        /// <summary>
        /// Initialize each conrol
        /// </summary>
        private void InitializeControls()
        {
            // With column generation off, the grid shows only the five columns built here, not one
            // column per public property of the bound items.
            m_mainDataGridView.AutoGenerateColumns = false;
            // With single selection, SelectedRows holds at most one row. The delete and move
            // handlers rely on this when they use the first selected index.
            m_mainDataGridView.MultiSelect = false;
            m_mainDataGridView.AllowUserToResizeRows = false;
            m_mainDataGridView.CellEndEdit += M_mainDataGridView_CellEndEdit;

            // The combo list pairs localized text with enum values. Typing the Value column as
            // TransferTimingEnum lets ValueMember match the enum-typed TransferTiming property the
            // column is bound to.
            DataTable transferTimingList = new DataTable();
            transferTimingList.Columns.Add("Display", typeof(string));
            transferTimingList.Columns.Add("Value", typeof(TorveVia.Interface.Enum.DirXfer.TransferTimingEnum));
            transferTimingList.Rows.Add(new object[]{Properties.Resources.DirXfer_TimingComboItem_BeforeLoading,
                                       TorveVia.Interface.Enum.DirXfer.TransferTimingEnum.BeforeLoading});
            transferTimingList.Rows.Add(new object[]{Properties.Resources.DirXfer_TimingComboItem_BeforeExecuting,
                                       TorveVia.Interface.Enum.DirXfer.TransferTimingEnum.BeforeExecuting});

            // Each DataPropertyName here and below must match a FolderTransferSetting property
            // exactly, including the lower-case f in Filefilter. A name that matches nothing
            // leaves the column unbound and blank.
            DataGridViewComboBoxColumn timingCol = new DataGridViewComboBoxColumn()
            {
                DisplayIndex = 0,
                Name = "Transfer timing",
                HeaderText = Properties.Resources.DirXfer_Column_TransferTiming,
                DataPropertyName = "TransferTiming",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                DataSource = transferTimingList,
                DisplayMember = "Display",
                ValueMember = "Value"
            };
            m_mainDataGridView.Columns.Add(timingCol);

            DataGridViewTextBoxColumn srcDirPathCol = new DataGridViewTextBoxColumn()
            {
                DisplayIndex = 1,
                Name = k_columnName_srcDirPathColumn,
                HeaderText = Properties.Resources.DirXfer_Column_SourceFolder,
                DataPropertyName = "SourceDirPath",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells
            };
            m_mainDataGridView.Columns.Add(srcDirPathCol);

            // This column has no DataPropertyName, so it is unbound. UseColumnTextForButtonValue
            // makes every row show "...", and M_mainDataGridView_CellContentClick handles the
            // clicks.
            DataGridViewButtonColumn refDirSelectButtonCol = new DataGridViewButtonColumn()
            {
                DisplayIndex = 2,
                Name = k_columnName_dirSelectButtonColumn,
                HeaderText = string.Empty,
                UseColumnTextForButtonValue = true,
                Visible = true,
                Text = "...",
                Width = 20,
                Resizable = DataGridViewTriState.False
            };
            m_mainDataGridView.Columns.Add(refDirSelectButtonCol);

            DataGridViewTextBoxColumn destDirPathCol = new DataGridViewTextBoxColumn()
            {
                DisplayIndex = 3,
                Name = "Target folder",
                HeaderText = Properties.Resources.DirXfer_Column_DestFolder,
                DataPropertyName = "DestDirPath",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells
            };
            m_mainDataGridView.Columns.Add(destDirPathCol);

            // Add the filter column
            DataGridViewTextBoxColumn fileFilterCol = new DataGridViewTextBoxColumn()
            {
                DisplayIndex = 4,
                Name = "Filter",
                HeaderText = Properties.Resources.DirXfer_Column_Filter,
                DataPropertyName = "Filefilter",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells
            };
            m_mainDataGridView.Columns.Add(fileFilterCol);
        }

        internal void Init(DirXferSetup setup)
        {
            // A null setup is replaced with an empty one, so the grid and the handlers always have
            // a list to work on.
            FileTransferSetup = setup ?? new DirXferSetup();
            // Binding through a BindingSource lets ResetBindings later force the grid to reread
            // the list after the list has been changed directly.
            m_mainDataGridView.DataSource = new BindingSource(FileTransferSetup.FolderTransferSettingList, string.Empty);
        }

        private void DirXferSetupDialog_Load(object sender, EventArgs e)
        {
        }

        private void M_addButton_Click(object sender, EventArgs e)
        {
            // Exceptions inside this and the other handlers' try blocks are caught and discarded,
            // so the dialog stays open and shows no error.
            try
            {
                // The new setting starts with the FolderTransferSetting defaults. After the reset,
                // selection moves to the last grid row.
                FileTransferSetup.Add(new FolderTransferSetting());
                ResetBindings(true);
                m_mainDataGridView.Rows[m_mainDataGridView.Rows.Count - 1].Selected = true;
            }
            catch (System.Exception)
            {
            }
        }

        private void M_deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                // rowIndex stays -1 when nothing is selected, and that skips the reset below.
                int rowIndex = -1;
                foreach (DataGridViewRow r in m_mainDataGridView.SelectedRows)
                {
                    if (r.Index > -1)
                    {
                        rowIndex = r.Index;
                        FileTransferSetup.RemoveAt(r.Index);
                    }
                }

                if (rowIndex > -1)
                {
                    ResetBindings(true);
                    // This reselects whichever row now sits at the deleted position. With three
                    // rows, deleting index 2 leaves two rows, so nothing is reselected; deleting
                    // index 0 selects the former second row.
                    if (m_mainDataGridView.Rows.Count > rowIndex)
                    {
                        m_mainDataGridView.Rows[rowIndex].Selected = true;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The list is changed outside the BindingSource, so the grid shows the change only after
        /// this reset. Passing true also rereads the item schema.
        /// </summary>
        private void ResetBindings(bool metaDataChanged)
        {
            (m_mainDataGridView.DataSource as BindingSource).ResetBindings(metaDataChanged);
        }

        private void M_okButton_Click(object sender, EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes the form and returns
            // this value to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void M_cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void M_mainDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Clicks on the header arrive with RowIndex -1 and are ignored.
                if (e.RowIndex < 0)
                {
                    return;
                }

                DataGridView myGrid = (DataGridView)sender;

                if (myGrid.Columns[e.ColumnIndex].Name == k_columnName_dirSelectButtonColumn)
                {
                    FolderBrowserDialog fbDialog = new FolderBrowserDialog();
                    fbDialog.Description = Properties.Resources.DirXfer_Description_SelectSrcFolder;

                    // The grid row index is used directly as the list index. This holds because
                    // the grid is bound to that same list, in order.
                    FolderTransferSetting rowList = FileTransferSetup[e.RowIndex];
                    if (!string.IsNullOrEmpty(rowList.SourceDirPath))
                    {
                        // The stored path passes through FileUtility.GetiTestMacroAbsolutePath
                        // before the browser preselects it, because the setting holds the form
                        // produced by ConvertToiTestMacroPath.
                        fbDialog.SelectedPath = global::Model.FileUtility.GetiTestMacroAbsolutePath(rowList.SourceDirPath);
                    }

                    if (fbDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen path is written into the source path cell, and that cell is
                        // then made current.
                        DataGridViewCell cell = myGrid[k_columnName_srcDirPathColumn, e.RowIndex];
                        cell.Value = fbDialog.SelectedPath;
                        myGrid.CurrentCell = cell;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void M_mainDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                {
                    return;
                }

                // Only the source path column is checked; the other columns commit without a check
                // here.
                if (((DataGridView)sender).Columns[e.ColumnIndex].Name == k_columnName_srcDirPathColumn)
                {
                    // FormattedValue is the text as typed, and it is checked before any
                    // conversion.
                    string formattedValue = e.FormattedValue.ToString();

                    FolderTransferSetting rowList = FileTransferSetup[e.RowIndex];

                    if (global::Model.FileUtility.IsInvalidFile(formattedValue))
                    {
                        MessageBox.Show(
                            "Source folder path contains invalid characters.",
                            "Folder Transfer",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        // Cancelling keeps focus in the cell until the text is changed or the edit
                        // is abandoned.
                        e.Cancel = true;
                    }
                    else
                    {
                        rowList.SourceDirPath = global::Model.FileUtility.ConvertToiTestMacroPath(formattedValue);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void M_mainDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The grid commits the edited text to the bound setting after validating, so the
            // setting is put back in macro form here.
            FolderTransferSetting rowList = FileTransferSetup[e.RowIndex];
            // The null check skips settings whose source path was never set; the parameterless
            // constructor leaves it null for a newly added row.
            if (((DataGridView)sender).Columns[e.ColumnIndex].Name == k_columnName_srcDirPathColumn && rowList.SourceDirPath != null)
            {
                rowList.SourceDirPath = global::Model.FileUtility.ConvertToiTestMacroPath(rowList.SourceDirPath);
            }
        }

        private void M_upButton_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridView myGrid = m_mainDataGridView;

                DataGridViewSelectedRowCollection selRows = myGrid.SelectedRows;

                if (selRows == null || selRows.Count == 0)
                {
                    return;
                }

                // Only the first selected row moves, and with MultiSelect off there is no other.
                int srcIndex = selRows[0].Index;

                // Row 0 has no row above it, so it stays where it is.
                if (selRows[0].Index < 1)
                {
                    return; // not move
                }

                // The two settings are swapped in the list itself. Selecting index 2, for example,
                // swaps entries 2 and 1. Row 1 is then selected, so repeated clicks keep moving
                // the same setting.
                int targetIndex = srcIndex - 1;

                FolderTransferSetting row = FileTransferSetup.FolderTransferSettingList[targetIndex];
                FileTransferSetup.FolderTransferSettingList[targetIndex] = FileTransferSetup.FolderTransferSettingList[srcIndex];
                FileTransferSetup.FolderTransferSettingList[srcIndex] = row;

                ResetBindings(true);

                myGrid.Rows[targetIndex].Selected = true;
            }
            catch (System.Exception)
            {
            }
        }

        private void M_downButton_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridView myGrid = m_mainDataGridView;

                DataGridViewSelectedRowCollection selRows = myGrid.SelectedRows;

                if (selRows == null || selRows.Count == 0)
                {
                    return;
                }

                int srcIndex = selRows[0].Index;

                if (srcIndex < 0)
                {
                    return;
                }

                // The last row has nothing below it. With three rows, index 2 stays put, while
                // index 0 swaps with index 1.
                if (srcIndex == myGrid.Rows.Count - 1)
                {
                    return; // not move
                }

                int targetIndex = srcIndex + 1;

                FolderTransferSetting row = FileTransferSetup.FolderTransferSettingList[targetIndex];
                FileTransferSetup.FolderTransferSettingList[targetIndex] = FileTransferSetup.FolderTransferSettingList[srcIndex];
                FileTransferSetup.FolderTransferSettingList[srcIndex] = row;

                ResetBindings(true);

                // Selecting the target row keeps the moved setting selected for the next click.
                myGrid.Rows[targetIndex].Selected = true;
            }
            catch (System.Exception)
            {
            }
        }
    }
}

/*
 * Edits a list of MappingFile entries, each a name and a path, in the inherited MaintGridView. It
 * also passes the selected entry's path to subscribers of MappingFileSelectedEvent. InitControls
 * limits selection to one row and, if the grid has a context menu, adds an Open Mapping item to
 * it. Adding, removing and drag reordering change the list from GetDataSouce in place, then call
 * ResetBindings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxbeMex.Configuration;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    class MappingFileDefForm : DialogBaseForm
    {
        #region member

        internal const string k_default_MappingName = "Mapping_1";

        const string k_nodeName_MF_Name = "Name";
        const string k_nodeName_MF_Path = "Path";

        /// <summary>
        /// Created with the form, but only placed in a menu and wired to its click handler by
        /// InitControls, and only when the grid has a context menu.
        /// </summary>
        ToolStripMenuItem m_openMapping = new ToolStripMenuItem("Open Mapping")
        {
            Name = "openMappingToolStripMenuItem"
        };

        #endregion

        #region event

        internal delegate void MappingFileSelectedEventHahdler(string filePath);
        /// <summary>
        /// Raised with the text of the selected row's Path cell. With no subscribers, a click only
        /// reads that cell.
        /// </summary>
        internal event MappingFileSelectedEventHahdler MappingFileSelectedEvent;

        #endregion

        #region constructor

        public MappingFileDefForm(string configName) : base(configName)
        {
        }

        #endregion

        #region property

        public override DialogTypeEnum DialogType
        {
            get { return DialogTypeEnum.FWMappingFileDef; }
        }

        #endregion

        #region method

        protected override void InitControls()
        {
            // Single selection lets the Open Mapping handler treat SelectedRows[0] as the one row
            // the user chose.
            MaintGridView.MultiSelect = false;

            ContextMenuStrip _menu = MaintGridView.ContextMenuStrip;
            if (_menu != null)
            {
                _menu.Items.Add(new ToolStripSeparator());

                m_openMapping.Click += M_openMapping_Click;
                _menu.Items.Add(m_openMapping);
            }
        }

        private void M_openMapping_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewSelectedRowCollection _rows = MaintGridView.SelectedRows;
                if (_rows.Count > 0)
                {
                    DataGridViewRow _index = _rows[0] as DataGridViewRow;
                    // A row whose Index is -1 is not part of the grid's Rows collection, so no
                    // path is read for it.
                    if (_index.Index > -1)
                    {
                        // The path comes from the grid cell in the Path column, not from the bound
                        // record. A null cell value ends in the catch below and is shown as an
                        // error message.
                        string _mappingPath = MaintGridView[k_nodeName_MF_Path, _index.Index].Value.ToString();
                        MappingFileSelectedEvent?.Invoke( _mappingPath);
                    }
                }
            }
            catch (Exception _exception)
            {
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
        }

        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        #endregion

        #region Mapping File Path 관련 메서드

        /// <summary>
        /// Each call returns a new object, but every new entry starts with the same name and path
        /// until the user edits them.
        /// </summary>
        public static MappingFile GetDefaultDefinition()
        {
            MappingFile _newValue = new MappingFile()
            {
                Name = k_default_MappingName,
                Path = "FrameworkMapping.xml"
            };

            return _newValue;
        }

        protected override void AddRow()
        {
            // If the source is not an IList<MappingFile>, the add is skipped, though ResetBindings
            // still runs.
            IList<MappingFile> _dataSource = GetDataSouce() as IList<MappingFile>;
            if (_dataSource != null)
            {
                _dataSource.Add(GetDefaultDefinition());
            }

            ResetBindings(false);
        }

        protected override void RemoveRows()
        {
            List<MappingFile> _dataSource = GetDataSouce() as List<MappingFile>;
            if (_dataSource != null)
            {
                foreach (DataGridViewRow _row in MaintGridView.SelectedRows)
                {
                    _dataSource.Remove((MappingFile)_row.DataBoundItem);
                }
            }

            ResetBindings(false);
        }

        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (_row != null && (_row.DataBoundItem as MappingFile) != null)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        protected override void DataGridView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                int _dropIndex = GetDroppedIndex(e.X, e.Y);

                DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                IList<MappingFile> _dataSource = GetDataSouce() as List<MappingFile>;

                // As in the other list forms, -1 appends and lower values skip the move. Example:
                // dragging the last of three entries to index 0 removes it, then inserts it first.
                if (e.Effect == DragDropEffects.Move && _dropIndex >= -1)
                {
                    MappingFile _movedItem = _row.DataBoundItem as MappingFile;
                    if (_movedItem != null)
                    {
                        _dataSource.Remove(_movedItem);

                        if (_dropIndex == -1)
                        {
                            _dataSource.Add(_movedItem);
                        }
                        else
                        {
                            _dataSource.Insert(_dropIndex, _movedItem);
                        }

                        ResetBindings(true);
                    }
                }
            }
            catch (Exception _exception)
            {
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

/*
 * Edits a list of MappingUnitListUnit records in the inherited MaintGridView. Adding appends a
 * unit with a fixed PhysicalDimensionId, removing drops the records bound to the selected rows,
 * and dragging a unit row within the grid reorders the list. InitControls adds only a hidden
 * PhysicalDimensionId column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    class UnitForm : DialogBaseForm
    {
        #region member

        const string k_columnName_physicalDimensionId = "PhysicalDimensionId";

        #endregion

        #region constructor

        public UnitForm(string config) : base(config)
        {
        }

        #endregion

        #region property

        public override DialogTypeEnum DialogType
        {
            get { return DialogTypeEnum.Unit; }
        }

        #endregion

        #region method

        protected override void InitControls()
        {
            // Hidden, so the user cannot edit it in the grid and each unit keeps the dimension id
            // it was created or loaded with.
            DataGridViewTextBoxColumn _column
                = new DataGridViewTextBoxColumn()
                {
                    DataPropertyName = k_columnName_physicalDimensionId,
                    Name = k_columnName_physicalDimensionId,
                    Visible = false,
                };
            MaintGridView.Columns.Add(_column);
        }

        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
        }

        #endregion

        #region Unit 관련 메서드

        public static MappingUnitListUnit GetDefaultDefinition()
        {
            // Every new unit gets the same fixed dimension id string, and Id is left unset until
            // the user fills it in.
            MappingUnitListUnit _newValue = new MappingUnitListUnit() 
            {
                PhysicalDimensionId = "NIVS_NO_DIM",
            };

            return _newValue;
        }

        protected override void AddRow()
        {
            // If the source is not an IList of units, the add is skipped, but ResetBindings still
            // runs.
            IList<MappingUnitListUnit> _dataSource
                = GetDataSouce() as IList<MappingUnitListUnit>;
            if (_dataSource != null)
            {
                _dataSource.Add(GetDefaultDefinition());
            }

            ResetBindings(false);
        }

        protected override void RemoveRows()
        {
            List<MappingUnitListUnit> _dataSource
                = GetDataSouce() as List<MappingUnitListUnit>;
            if (_dataSource != null)
            {
                foreach(DataGridViewRow _row in MaintGridView.SelectedRows)
                {
                    _dataSource.Remove((MappingUnitListUnit)_row.DataBoundItem);
                }
            }

            ResetBindings(false);
        }

        /// <summary>
        /// Only unit rows get Move here. The label form also accepts unit rows, with Link, and
        /// copies the unit's Id into a label's UnitId.
        /// </summary>
        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (_row != null && (_row.DataBoundItem as MappingUnitListUnit) != null)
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
                IList<MappingUnitListUnit> _dataSource = GetDataSouce() as List<MappingUnitListUnit>;

                // -1 appends and lower values skip the move. Example: with units A, B, C, dropping
                // C at index 0 removes it and inserts it first, giving C, A, B.
                if (e.Effect == DragDropEffects.Move && _dropIndex >= -1)
                {
                    MappingUnitListUnit _movedItem = _row.DataBoundItem as MappingUnitListUnit;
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
                // Any exception during the drop is shown as an error message instead of leaving
                // the handler.
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

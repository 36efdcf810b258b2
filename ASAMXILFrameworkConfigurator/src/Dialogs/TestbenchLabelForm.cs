/*
 * Edits a list of testbench label records, each an Id plus a simple-type Item whose Type is picked
 * in a combo box, and can import labels from a driver configuration file. The Item object rides in
 * a hidden column. DataGridView_DataBindingComplete copies each Item's Type into the visible Type
 * column, and DataGridView_CellValueChanged parses an edited Type back into the Item. Import
 * appends one label for each entry the built core lists. A drag either reorders labels or, when a
 * unit row is dropped on a label, sets that label's UnitId.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorveVia.Interface.Enum.ValueContainer;
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    class TestbenchLabelForm : DialogBaseForm
    {
        #region member

        const string k_columnName_Item = "Item";
        const string k_columnName_Id = "Id";
        const string k_columnName_Type = "Type";

        /// <summary>
        /// Driver name passed to CreateCore together with the chosen file path.
        /// </summary>
        const string k_driverName = "ADXPRTSComm1";
        const string k_fileName_ConfigDrv = "Config.drv";

        /// <summary>
        /// The filter pattern is a literal file name, so the dialog lists only files named
        /// Config.drv, not every .drv file.
        /// </summary>
        const string k_filter_ConfigDrv = "calneNix Driver Configuration File(*.drv)|Config.drv";
        const string k_title_SelectConfigDrv = "Select calneNix Driver Configuration";


        ToolStripMenuItem m_importTestbenchLabels = new ToolStripMenuItem("Import TestbenchLabels")
        {
            Name = "importTestbenchLabelsToolStripMenuItem"
        };

        #endregion

        #region constructor

        public TestbenchLabelForm(string configName) : base(configName)
        {
        }

        #endregion

        #region property

        public override DialogTypeEnum DialogType
        {
            get { return DialogTypeEnum.TestbenchLabel; }
        }

        #endregion

        #region method

        /// <summary>
        /// Acts only on edits to the Type column. It makes sure the hidden Item cell holds a
        /// simple-type object, then parses the Type cell text into TestbenchValueType and stores it
        /// on that object. The object is the same one the label record refers to, so the record
        /// sees the change.
        /// </summary>
        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView _dataGridView = sender as DataGridView;
            if (_dataGridView.Columns[e.ColumnIndex].Name == k_columnName_Type)
            {
                // A row without an Item first gets a BOOLEAN placeholder so the cast below finds
                // an object. The parsed Type then overwrites BOOLEAN.
                if (_dataGridView.Rows[e.RowIndex].Cells[k_columnName_Item].Value == null)
                {
                    _dataGridView.Rows[e.RowIndex].Cells[k_columnName_Item].Value
                        = new MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType()
                        {
                            Type = TestbenchValueType.BOOLEAN,
                        };
                }

                MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType _cellValue
                    = _dataGridView.Rows[e.RowIndex].Cells[k_columnName_Item].Value
                    as MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType;

                // Parsing from ToString works because the combo holds enum values, whose text is
                // their member name.
                _cellValue.Type = (TestbenchValueType)Enum.Parse(typeof(TestbenchValueType), _dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
            }
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                DataGridView _dataGridView = sender as DataGridView;
                foreach (DataGridViewRow _row in _dataGridView.Rows)
                {
                    MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType _cellValue
                        = _row.Cells[k_columnName_Item].Value
                        as MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType;

                    // Shows the Item's Type in the Type column, or null when the row has no Item.
                    // For a row with an Item, this assignment raises
                    // DataGridView_CellValueChanged, which parses the same value back into Item,
                    // leaving it unchanged.
                    _row.Cells[k_columnName_Type].Value = _cellValue?.Type;
                }
            }
            catch (Exception e__exception)
            {
                MessageHandle(e__exception.Message, MessageBoxIcon.Error);
            }
        }

        protected override void InitControls()
        {
            DataGridView _dataGridView = MaintGridView;
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // The Item column is hidden and only carries the simple-type object between the bound
            // record and the two handlers above.
            DataGridViewTextBoxColumn _column
                = new DataGridViewTextBoxColumn()
                {
                    DataPropertyName = k_columnName_Item,
                    Name = k_columnName_Item,
                    Visible = false,
                };
            _dataGridView.Columns.Add(_column);

            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_columnName_Id,
                Name = k_columnName_Id,
                HeaderText = k_columnName_Id,
            };
            _dataGridView.Columns.Add(_column);

            DataGridViewComboBoxColumn _comboBoxColumn
                = new DataGridViewComboBoxColumn()
                {
                    DataPropertyName = k_columnName_Type,
                    Name = k_columnName_Type,
                    ValueType = typeof(TestbenchValueType),
                };

            // The combo holds the enum values themselves with ValueType set to the enum. Cell
            // values thus stay TestbenchValueType, which DataBindingComplete assigns and
            // CellValueChanged parses.
            foreach (TestbenchValueType _item in Enum.GetValues(typeof(TestbenchValueType)))
            {
                _comboBoxColumn.Items.Add(_item);
            }

            _dataGridView.Columns.Add(_comboBoxColumn);

            ContextMenuStrip _menu = _dataGridView.ContextMenuStrip;
            if (_menu != null)
            {
                _menu.Items.Add(new ToolStripSeparator());

                m_importTestbenchLabels.Click += M_importTestbenchLabels_Click;
                _menu.Items.Add(m_importTestbenchLabels);
            }
        }

        private void M_importTestbenchLabels_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog _openDialog = new OpenFileDialog()
                {
                    Filter = k_filter_ConfigDrv,
                    Title = k_title_SelectConfigDrv,
                    FileName = k_fileName_ConfigDrv,
                };

                // Cancelling the dialog leaves the list untouched.
                if(_openDialog.ShowDialog() == DialogResult.OK)
                {
                    List<MappingTestbenchLabelListTestbenchLabel> _insertData
                        = new List<MappingTestbenchLabelListTestbenchLabel>();

                    // A null core ends the import with nothing added. The list changes only after
                    // every setting has been converted, so an exception partway through adds none
                    // of them.
                    Model.Core _core = Model.MappingDialogHelper.CreateCore(_openDialog.FileName, k_driverName, true);
                    if(_core == null)
                    {
                        return;
                    }

                    // Each setting becomes one label with the setting's Name as Id and a converted
                    // Type; UnitId is not set. Existing Ids are not checked, so importing the same
                    // file twice duplicates every label.
                    foreach(Model.SettingInfo _item in _core.AllSigParamSettingInfoList.Values)
                    {
                        _insertData.Add(new MappingTestbenchLabelListTestbenchLabel()
                        {
                            Id = _item.Name,
                            Item = new MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType()
                            {
                                Type = ConvertTorveViaDataTypeToTestbenchValueType
                                        (TorveVia.MAPort.ADXUtility.ConvertDataType(_item))
                            }
                        });
                    }

                    // The pattern match skips the append when the source is not a List of labels,
                    // but ResetBindings still runs.
                    if (GetDataSouce() is List<MappingTestbenchLabelListTestbenchLabel> _dataSource)
                    {
                        _dataSource.AddRange(_insertData);
                    }

                    ResetBindings(false);
                }
            }
            catch (Exception _exception)
            {
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps each listed DataType to the TestbenchValueType of the same name. Any DataType
        /// without a case falls back to BOOLEAN, the initial value of _type. Example: Int16 gives
        /// INT16, while an unlisted value returns BOOLEAN.
        /// </summary>
        private static TestbenchValueType ConvertTorveViaDataTypeToTestbenchValueType(DataType _dataType)
        {
            TestbenchValueType _type = TestbenchValueType.BOOLEAN;
            switch (_dataType)
            {
                case DataType.BooleanArray:
                    _type = TestbenchValueType.BOOLEANARRAY;
                    break;
                case DataType.ByteArray:
                    _type = TestbenchValueType.BYTEARRAY;
                    break;
                case DataType.ByteString:
                    _type = TestbenchValueType.BYTESTRING;
                    break;

                case DataType.Boolean:
                    _type = TestbenchValueType.BOOLEAN;
                    break;

                case DataType.DoubleArray:
                    _type = TestbenchValueType.DOUBLEARRAY;
                    break;

                case DataType.Int32Array:
                    _type = TestbenchValueType.INT32ARRAY;
                    break;

                case DataType.Double:
                    _type = TestbenchValueType.DOUBLE;
                    break;

                case DataType.Int32:
                    _type = TestbenchValueType.INT32;
                    break;

                case DataType.FloatArray:
                    _type = TestbenchValueType.FLOATARRAY;
                    break;

                case DataType.Int16:
                    _type = TestbenchValueType.INT16;
                    break;

                case DataType.Float:
                    _type = TestbenchValueType.FLOAT;
                    break;

                case DataType.Int16Array:
                    _type = TestbenchValueType.INT16ARRAY;
                    break;

                case DataType.Int8:
                    _type = TestbenchValueType.INT8;
                    break;

                case DataType.StringArray:
                    _type = TestbenchValueType.STRINGARRAY;
                    break;

                case DataType.String:
                    _type = TestbenchValueType.STRING;
                    break;
            }

            return _type;
        }

        #endregion

        #region Testbench Label(s) 관련 메서드

        /// <summary>
        /// New labels leave Id unset and carry a BOOLEAN Item, so the Type column shows BOOLEAN
        /// after DataBindingComplete runs.
        /// </summary>
        public static MappingTestbenchLabelListTestbenchLabel GetDefaultDefinition()
        {
            MappingTestbenchLabelListTestbenchLabel _newValue = new MappingTestbenchLabelListTestbenchLabel() 
            {
                Item = new MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType()
                {
                    Type = TestbenchValueType.BOOLEAN,
                }
            };

            return _newValue;
        }

        protected override void AddRow()
        {
            IList<MappingTestbenchLabelListTestbenchLabel> _dataSource
                = GetDataSouce() as IList<MappingTestbenchLabelListTestbenchLabel>;
            if (_dataSource != null)
            {
                _dataSource.Add(GetDefaultDefinition());
            }

            ResetBindings(false);
        }

        protected override void RemoveRows()
        {
            List<MappingTestbenchLabelListTestbenchLabel> _dataSource
                = GetDataSouce() as List<MappingTestbenchLabelListTestbenchLabel>;
            if (_dataSource != null)
            {
                foreach(DataGridViewRow _row in MaintGridView.SelectedRows)
                {
                    _dataSource.Remove((MappingTestbenchLabelListTestbenchLabel)_row.DataBoundItem);
                }
            }

            ResetBindings(false);
        }

        /// <summary>
        /// Accepts two kinds of dragged row. A label row gets Move, for reordering, and a row bound
        /// to MappingUnitListUnit gets Link, which DragDrop uses to assign a unit.
        /// </summary>
        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (_row != null && (_row.DataBoundItem as MappingTestbenchLabelListTestbenchLabel) != null)
            {
                e.Effect = DragDropEffects.Move;
                return;
            }

            if (_row != null && (_row.DataBoundItem as MappingUnitListUnit) != null)
            {
                e.Effect = DragDropEffects.Link;
                return;
            }
        }

        protected override void DataGridView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                int _dropIndex = GetDroppedIndex(e.X, e.Y);

                DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                IList<MappingTestbenchLabelListTestbenchLabel> _dataSource
                    = GetDataSouce() as List<MappingTestbenchLabelListTestbenchLabel>;

                if (e.Effect == DragDropEffects.Move)
                {
                    // -1 appends the label and lower values skip the move, as in the other list
                    // forms.
                    if (_dropIndex >= -1)
                    {
                        MappingTestbenchLabelListTestbenchLabel _movedItem
                            = _row.DataBoundItem as MappingTestbenchLabelListTestbenchLabel;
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
                else if (e.Effect == DragDropEffects.Link)
                {
                    // A link needs a drop on an existing label, so -1 or an index past the end
                    // does nothing. Example: dropping a unit with Id U1 on index 1 of three labels
                    // sets only the second label's UnitId to U1.
                    if (_dropIndex > -1 && _dropIndex < _dataSource.Count)
                    {
                        MappingUnitListUnit _unit = _row.DataBoundItem as MappingUnitListUnit;
                        if (_unit != null)
                        {
                            _dataSource[_dropIndex].UnitId = _unit.Id;

                            ResetBindings(true);
                        }
                    }
                }
            }
            catch (Exception _exception)
            {
                // Exceptions from either branch are shown as an error message instead of leaving
                // the handler.
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

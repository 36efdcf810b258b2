/*
 * Edits a list of MAPortDefinition records in the inherited MaintGridView. InitControls builds
 * fixed columns bound by property name. AddRow appends a record from GetDefaultDefinition,
 * RemoveRows drops the records bound to the selected rows, and dragging a row inside the grid
 * reorders the list. Every editing path works on the object GetDataSouce returns and leaves it
 * untouched unless that object is a List<MAPortDefinition>.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxbeMex.Configuration;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    class MAPortConfigForm : DialogBaseForm
    {
        #region member

        /// <summary>
        /// Unlike the other defaults this one is internal, so code elsewhere in the assembly can
        /// reach it.
        /// </summary>
        internal const string k_default_InstanceName = "AandDMAPort_1";
        const string k_default_VendorName = "NordaTec";
        const string k_default_ProductName = "XIL Server";
        const string k_default_ProductVersion = "1.0";
        const string k_default_PortConfigurationFile = "Adx1MAPortConfig.xml";

        /// <summary>
        /// Each node name is used as both the column Name and its DataPropertyName in InitControls.
        /// It must therefore spell a MAPortDefinition property exactly for the column to show that
        /// property.
        /// </summary>
        const string k_nodeName_FWC_InstanceName = "PortInstanceName";
        const string k_nodeName_FWC_InitOrder = "InitOrder";
        const string k_nodeName_FWC_ShutdownOrder = "ShutdownOrder";
        const string k_nodeName_FWC_TargetState = "TargetState";
        const string k_nodeName_FWC_VendorName = "VendorName";
        const string k_nodeName_FWC_ProductName = "ProductName";
        const string k_nodeName_FWC_ProductVersion = "ProductVersion";
        const string k_nodeName_FWC_PortConfigurationFile = "PortConfigurationFile";

        #endregion

        #region constructor

        public MAPortConfigForm(string configName) : base(configName)
        {
        }

        #endregion

        #region property

        public override DialogTypeEnum DialogType
        {
            get { return DialogTypeEnum.FWMAPortConfig; }
        }

        #endregion

        #region TIF MAP1 준수 Port 정보 설정 관련 메서드

        /// <summary>
        /// Both orders start at 0. TargetState is default(MAPortState), the enum member whose
        /// numeric value is zero, and PortType is always MAP1. A new object is built on each call,
        /// so added rows never share one instance.
        /// </summary>
        public static MAPortDefinition GetDefaultDefinition()
        {
            MAPortDefinition _newValue = new MAPortDefinition();
            _newValue.InitOrder = 0;
            _newValue.PortInstanceName = k_default_InstanceName;
            _newValue.PortConfigurationFile = k_default_PortConfigurationFile;
            _newValue.ProductName = k_default_ProductName;
            _newValue.ProductVersion = k_default_ProductVersion;
            _newValue.ShutdownOrder = 0;
            _newValue.TargetState = default(MAPortState);
            _newValue.VendorName = k_default_VendorName;
            _newValue.PortType = ASAM.XIL.Interfaces.Framework.Configuration.Enum.PortType.MAP1;
            return _newValue;
        }

        protected override void AddRow()
        {
            // The as-cast gives null when the source is not a List<MAPortDefinition>. Then nothing
            // is added, but ResetBindings still runs.
            List<MAPortDefinition> _dataSource = GetDataSouce() as List<MAPortDefinition>;
            if (_dataSource != null)
            {
                _dataSource.Add(GetDefaultDefinition());
            }

            ResetBindings(false);
        }

        protected override void RemoveRows()
        {
            List<MAPortDefinition> _dataSource = GetDataSouce() as List<MAPortDefinition>;
            if (_dataSource != null)
            {
                // Each selected row removes the record it is bound to, taken from DataBoundItem.
                foreach (DataGridViewRow _row in MaintGridView.SelectedRows)
                {
                    _dataSource.Remove((MAPortDefinition)_row.DataBoundItem);
                }
            }

            ResetBindings(false);
        }

        protected override void InitControls()
        {
            DataGridView _dataGridView = MaintGridView;
            // With auto generation off, only the columns added below appear, in the order they are
            // added, with TargetState first.
            _dataGridView.AutoGenerateColumns = false;

            DataGridViewComboBoxColumn _comboBoxColumn
                = new DataGridViewComboBoxColumn()
                {
                    DataPropertyName = k_nodeName_FWC_TargetState,
                    Name = k_nodeName_FWC_TargetState,
                    ValueType = typeof(MAPortState),
                };
            // The combo box holds the MAPortState values themselves, which matches the column's
            // ValueType.
            foreach (MAPortState _item in Enum.GetValues(typeof(MAPortState)))
            {
                _comboBoxColumn.Items.Add(_item);
            }
            _dataGridView.Columns.Add(_comboBoxColumn);

            DataGridViewTextBoxColumn _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_InstanceName,
                Name = k_nodeName_FWC_InstanceName,
            };
            _dataGridView.Columns.Add(_column);

            // A ValueType of uint makes the grid convert typed text to an unsigned integer, so a
            // negative or non-numeric entry fails that conversion.
            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_InitOrder,
                Name = k_nodeName_FWC_InitOrder,
                ValueType = typeof(uint),
            };
            _dataGridView.Columns.Add(_column);

            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_ShutdownOrder,
                Name = k_nodeName_FWC_ShutdownOrder,
                ValueType = typeof(uint),
            };
            _dataGridView.Columns.Add(_column);

            // Vendor and product names are read-only in the grid, so they keep whatever the record
            // already holds, such as the defaults from GetDefaultDefinition.
            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_VendorName,
                Name = k_nodeName_FWC_VendorName,
                ReadOnly = true,
            };
            _dataGridView.Columns.Add(_column);

            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_ProductName,
                Name = k_nodeName_FWC_ProductName,
                ReadOnly = true,
            };
            _dataGridView.Columns.Add(_column);

            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_ProductVersion,
                Name = k_nodeName_FWC_ProductVersion,
            };
            _dataGridView.Columns.Add(_column);

            _column = new DataGridViewTextBoxColumn()
            {
                DataPropertyName = k_nodeName_FWC_PortConfigurationFile,
                Name = k_nodeName_FWC_PortConfigurationFile,
            };
            _dataGridView.Columns.Add(_column);
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
        }

        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Only a dragged DataGridViewRow bound to a MAPortDefinition gets Move. Anything else
        /// leaves Effect as it was, and DragDrop acts only on Move.
        /// </summary>
        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow _row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (_row != null && (_row.DataBoundItem as MAPortDefinition) != null)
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
                IList<MAPortDefinition> _dataSource = GetDataSouce() as List<MAPortDefinition>;

                // A drop index of -1 appends the record, and any value below -1 skips the move.
                // Example: with A, B, C, dragging A to index 2 first removes A, leaving B, C, and
                // inserting at 2 gives B, C, A.
                if (e.Effect == DragDropEffects.Move && _dropIndex >= -1)
                {
                    MAPortDefinition _movedItem = _row.DataBoundItem as MAPortDefinition;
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
                // Any exception raised during the drop is shown as an error message rather than
                // leaving the drag-drop handler.
                MessageHandle(_exception.Message, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

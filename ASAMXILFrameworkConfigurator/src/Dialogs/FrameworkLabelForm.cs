/*
 * Edits a list of framework labels in the base grid, which shows a hidden Metadata column, an
 * editable Id column and a Type combo box holding every FrameworkVarType value. Rows are added
 * with default values and removed by selection. Label rows can be dragged within the grid to
 * reorder them. Dropping a unit row on a label copies the unit's Id into that label's UnitId. Each
 * list change is followed by ResetBindings so the grid shows the new list.
 */
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    internal class FrameworkLabelForm : DialogBaseForm
    {
        private const string k_columnName_Metadata = "Metadata";
        private const string k_columnName_Id = "Id";
        private const string k_columnName_Type = "Type";
        
        public FrameworkLabelForm(string configName)
                : base(configName)
        {
        }

        public override DialogTypeEnum DialogType => DialogTypeEnum.FrameworkLabel;

        /// <summary>
        /// Left empty: Id and Type edits reach the label through the column bindings, with no
        /// hidden columns to keep in step.
        /// </summary>
        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            
        }

        protected override void InitControls()
        {
            DataGridView dgv = this.MaintGridView;
            // Turns off the AllCells sizing set by the base constructor, so column widths are not
            // fitted to content.
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            var col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_Metadata, Name = k_columnName_Metadata, Visible = false };
            dgv.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_Id, Name = k_columnName_Id, HeaderText = k_columnName_Id };
            dgv.Columns.Add(col);

            // ValueType and the items use the enum values themselves, so the cells hold
            // FrameworkVarType values rather than their names.
            var colCombo = new DataGridViewComboBoxColumn() { DataPropertyName = k_columnName_Type, Name = k_columnName_Type, HeaderText = k_columnName_Type, ValueType = typeof(FrameworkVarType) };
            foreach (var v in Enum.GetValues(typeof(FrameworkVarType)))
            {
                colCombo.Items.Add(v);
            }
            dgv.Columns.Add(colCombo);
        }

        /// <summary>
        /// Template for a new row: empty metadata and Double type; the other members keep whatever
        /// the constructor gives them.
        /// </summary>
        public static MappingFrameworkLabelListFrameworkLabel GetDefaultDefinition()
        {
            return new MappingFrameworkLabelListFrameworkLabel()
            {
                Metadata = new FrameworkMetadata(),
                Type = FrameworkVarType.Double
            };
        }

        protected override void AddRow()
        {
            if (GetDataSouce() is IList<MappingFrameworkLabelListFrameworkLabel> li)
            {
                li.Add(GetDefaultDefinition());
            }
            ResetBindings(false);
        }

        /// <summary>
        /// Removes the bound label of each selected row; if the source is not a List of labels
        /// nothing is removed, but the grid is still refreshed.
        /// </summary>
        protected override void RemoveRows()
        {
            if (GetDataSouce() is List<MappingFrameworkLabelListFrameworkLabel> li)
            {
                foreach (DataGridViewRow r in this.MaintGridView.SelectedRows)
                {
                    li.Remove((r.DataBoundItem as MappingFrameworkLabelListFrameworkLabel));
                }
            }
            ResetBindings(false);
        }

        /// <summary>
        /// Label rows may be moved and unit rows may be linked; for any other data, Effect is left
        /// as it is.
        /// </summary>
        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row?.DataBoundItem is MappingFrameworkLabelListFrameworkLabel)
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (row?.DataBoundItem is MappingUnitListUnit)
            {
                e.Effect = DragDropEffects.Link;
            }
        }

        protected override void DataGridView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The index is taken before the item is removed. Example with [A, B, C]: dropping
                // A on row 2 removes it to get [B, C], then Insert(2) gives [B, C, A]; dropping C
                // on row 0 gives [C, A, B].
                int index = GetDroppedIndex(e.X, e.Y);
                DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;

                var li = GetDataSouce() as List<MappingFrameworkLabelListFrameworkLabel>;
                if (e.Effect == DragDropEffects.Move)
                {
                    if (index >= -1)
                    {
                        if (row.DataBoundItem is MappingFrameworkLabelListFrameworkLabel item)
                        {
                            li.Remove(item);

                            // A drop below the last row, which hit-tests to -1, moves the label to
                            // the end.
                            if (index == -1)
                            {
                                li.Add(item);
                            }
                            else
                            {
                                li.Insert(index, item);
                            }

                            ResetBindings(true);
                        }
                    }
                }
                else if (e.Effect == DragDropEffects.Link)
                {
                    // A link needs a drop on an existing row; a drop anywhere else changes
                    // nothing.
                    if (index > -1 && index < li.Count)
                    {
                        if (row.DataBoundItem is MappingUnitListUnit unit)
                        {
                            li[index].UnitId = unit.Id;

                            ResetBindings(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }
    }
}

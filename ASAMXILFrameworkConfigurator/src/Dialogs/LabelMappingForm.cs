/*
 * Edits the label mapping table, where each mapping holds a test bench label reference, a
 * framework label reference and a conversion reference. These reference objects sit in hidden
 * columns. After each binding, DataGridView_DataBindingComplete copies their LabelId values into
 * the visible Test Bench Label and Framework Label columns. DataGridView_CellValueChanged writes
 * edits of those columns back, creating a reference when it is missing. Mapping rows can be
 * reordered by dragging, and dropping a framework label, test bench label or conversion table row
 * fills the matching reference of the target mapping, or of a new mapping when dropped below the
 * rows.
 */
using ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    internal class LabelMappingForm : DialogBaseForm
    {
        private const string k_columnName_labelMapping_TBLabelId = "TBLabelId";
        private const string k_columnName_labelMapping_FWLabelId = "FWLabelId";
        private const string k_columnName_labelMapping_ConversionId = "ConversionId";
        private const string k_columnName_labelMapping_TBLabelRef = "TestbenchLabelReference";
        private const string k_columnName_labelMapping_FWLabelRef = "FrameworkLabelReference";
        private const string k_columnName_labelMapping_ConversionRef = "ConversionReference";

        public LabelMappingForm(string configName)
                : base(configName)
        {
        }

        public override DialogTypeEnum DialogType => DialogTypeEnum.LabelMapping;

        protected override void InitControls()
        {
            DataGridView dgv = this.MaintGridView;

            // The reference columns are hidden and only carry the objects that the two visible Id
            // columns read from and write to.
            var col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_labelMapping_TBLabelRef, Name = k_columnName_labelMapping_TBLabelRef, Visible = false};
            dgv.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_labelMapping_FWLabelRef, Name = k_columnName_labelMapping_FWLabelRef, Visible = false };
            dgv.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_labelMapping_ConversionRef, Name = k_columnName_labelMapping_ConversionRef, Visible = false };
            dgv.Columns.Add(col);


            // The values shown in these two columns are filled in from the hidden reference
            // columns by DataGridView_DataBindingComplete.
            col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_labelMapping_TBLabelId, Name = k_columnName_labelMapping_TBLabelId, HeaderText = "Test Bench Label" };
            dgv.Columns.Add(col);

            col = new DataGridViewTextBoxColumn() { DataPropertyName = k_columnName_labelMapping_FWLabelId, Name = k_columnName_labelMapping_FWLabelId, HeaderText = "Framework Label" };
            dgv.Columns.Add(col);
        }

        protected override void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                // Each cell write here raises DataGridView_CellValueChanged, which stores the same
                // LabelId back into the reference it came from; a row with no reference gets an
                // empty Id cell, and the null check there keeps that from creating a reference.
                foreach (DataGridViewRow r in (sender as DataGridView).Rows)
                {
                    r.Cells[k_columnName_labelMapping_TBLabelId].Value = (r.Cells[k_columnName_labelMapping_TBLabelRef].Value as MappingMappingTableLabelMappingTestbenchLabelReference)?.LabelId;

                    r.Cells[k_columnName_labelMapping_FWLabelId].Value = (r.Cells[k_columnName_labelMapping_FWLabelRef].Value as MappingMappingTableLabelMappingFrameworkLabelReference)?.LabelId;
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        protected override void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                switch (dgv.Columns[e.ColumnIndex].Name)
                {
                    case k_columnName_labelMapping_TBLabelId:

                        // An empty cell on a row with no reference needs no change, so no empty
                        // reference object is created for it.
                        if (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_TBLabelRef].Value == null && dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                        {
                            break;
                        }
                        // Otherwise the reference is created if missing and its LabelId set to the
                        // cell text; clearing the cell stores a null LabelId on the existing
                        // reference.
                        if (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_TBLabelRef].Value == null)
                        {
                            // A reference created here is given a fixed PortId along with the
                            // typed LabelId.
                            dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_TBLabelRef].Value = new MappingMappingTableLabelMappingTestbenchLabelReference() { PortId = "AandDMAPort_1" };
                        }
                        (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_TBLabelRef].Value as MappingMappingTableLabelMappingTestbenchLabelReference).LabelId = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString();

                        break;

                    case k_columnName_labelMapping_FWLabelId:

                        if (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_FWLabelRef].Value == null && dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
                        {
                            break;
                        }
                        if (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_FWLabelRef].Value == null)
                        {
                            // A framework label reference created here gets only the LabelId set
                            // below.
                            dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_FWLabelRef].Value = new MappingMappingTableLabelMappingFrameworkLabelReference();
                        }
                        (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_FWLabelRef].Value as MappingMappingTableLabelMappingFrameworkLabelReference).LabelId = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString();

                        break;

                    case k_columnName_labelMapping_ConversionId:

                        if (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_ConversionRef].Value == null)
                        {
                            dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_ConversionRef].Value = new MappingMappingTableLabelMappingConversionReference();
                        }
                        (dgv.Rows[e.RowIndex].Cells[k_columnName_labelMapping_ConversionRef].Value as MappingMappingTableLabelMappingConversionReference).ConversionId = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString();

                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Template for a new row: all three references exist but are empty, so later drops and Id
        /// edits fill them in place.
        /// </summary>
        public static MappingMappingTableLabelMapping GetDefaultDefinition()
        {
            return new MappingMappingTableLabelMapping()
            {
                FrameworkLabelReference = new MappingMappingTableLabelMappingFrameworkLabelReference(),
                TestbenchLabelReference = new MappingMappingTableLabelMappingTestbenchLabelReference(),
                ConversionReference = new MappingMappingTableLabelMappingConversionReference()
            };
        }

        protected override void AddRow()
        {
            if (GetDataSouce() is IList<MappingMappingTableLabelMapping> li)
            {
                li.Add(GetDefaultDefinition());
            }
            ResetBindings(false);
        }

        protected override void RemoveRows()
        {
            // Removes the bound mapping of each selected row; if the source is not a List of
            // mappings nothing is removed, but the grid is still refreshed.
            if (GetDataSouce() is List<MappingMappingTableLabelMapping> li)
            {
                foreach (DataGridViewRow r in this.MaintGridView.SelectedRows)
                {
                    li.Remove((r.DataBoundItem as MappingMappingTableLabelMapping));
                }
            }
            ResetBindings(false);
        }

        /// <summary>
        /// Mapping rows may be moved; framework label, test bench label and conversion table rows
        /// may be linked; for any other data, Effect is left as it is.
        /// </summary>
        protected override void DataGridView_DragOver(object sender, DragEventArgs e)
        {
            DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row?.DataBoundItem is MappingMappingTableLabelMapping)
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (row?.DataBoundItem is MappingFrameworkLabelListFrameworkLabel ||
                     row?.DataBoundItem is MappingTestbenchLabelListTestbenchLabel ||
                     row?.DataBoundItem is MappingConversionTableListConversionTable)
            {
                e.Effect = DragDropEffects.Link;
            }
        }

        protected override void DataGridView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The index is taken before the item is removed. Example with [A, B, C]: dropping
                // A on row 2 gives [B, C, A], and a drop below the rows (index -1) moves A to the
                // end.
                int index = GetDroppedIndex(e.X, e.Y);
                DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;

                var li = GetDataSouce() as List<MappingMappingTableLabelMapping>;
                if (e.Effect == DragDropEffects.Move)
                {
                    if (index >= -1)
                    {
                        if (row.DataBoundItem is MappingMappingTableLabelMapping item)
                        {
                            li.Remove(item);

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
                    // A link dropped below the rows appends a default mapping through AddRow and
                    // targets it; with 3 mappings, the new one gets index 3.
                    if (index == -1)
                    {
                        AddRow();
                        index = li.Count - 1;
                    }
                    // Each ??= keeps an existing reference and creates one only when it is null,
                    // then sets only its id, leaving its other members as they are.
                    if (index < li.Count)
                    {
                        if (row.DataBoundItem is MappingFrameworkLabelListFrameworkLabel flabel)
                        {
                            (li[index].FrameworkLabelReference ??= new MappingMappingTableLabelMappingFrameworkLabelReference()).LabelId = flabel.Id;
                        }
                        else if (row.DataBoundItem is MappingTestbenchLabelListTestbenchLabel tlabel)
                        {
                            (li[index].TestbenchLabelReference ??= new MappingMappingTableLabelMappingTestbenchLabelReference()).LabelId = tlabel.Id;
                        }
                        else if (row.DataBoundItem is MappingConversionTableListConversionTable converion)
                        {
                            (li[index].ConversionReference ??= new MappingMappingTableLabelMappingConversionReference()).ConversionId = converion.Id;
                        }
                    }

                    // Runs even when nothing was linked; the binding-complete handler then shows
                    // the new LabelIds in the Id columns.
                    ResetBindings(true);
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }
    }
}

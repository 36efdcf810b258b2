/*
 * Provides the shared grid editor behind each configuration dialog: a DataGridView bound through a
 * BindingSource, a right-click menu whose Add Rows and Remove Rows items call the subclass's
 * AddRow and RemoveRows, and drag-and-drop of rows. The constructor sets up the grid and then
 * calls InitControls so each subclass adds its own columns. MouseDown records the pressed row and
 * a drag box, and MouseMove starts DoDragDrop with that row once the pointer leaves the box.
 * Subclasses pick the effect in DragOver and apply it in DragDrop. Handlers show exceptions in a
 * message box rather than letting them escape, and a close by the user only hides the form.
 */
using System;
using System.Windows.Forms;

namespace ASAMXILFrameworkConfigurator.Dialogs
{
    // Base form class with default operations and UI for all configuration forms.
    internal abstract partial class DialogBaseForm : Form, IDialogBaseForm
    {
        /// <summary>
        /// Drag threshold area centred on the last left-button press over a row; Rectangle.Empty
        /// means the press hit no row, so MouseMove starts no drag.
        /// </summary>
        System.Drawing.Rectangle m_dragBoxFromMouseDown;
        /// <summary>
        /// Row hit by the last left-button press; MouseMove hands this row to DoDragDrop as the
        /// drag data.
        /// </summary>
        int m_rowIndexFromMouseDown;

        #region constructor

        public DialogBaseForm(string configName)
        {
            InitializeComponent();
            this.Text = configName;

            // These settings replace the designer values, where AutoGenerateColumns is false; rows
            // are added and removed only through the context menu, not by the grid itself.
            m_dataGridView.AutoGenerateColumns = true;
            m_dataGridView.AllowUserToAddRows = false;
            m_dataGridView.AllowUserToDeleteRows = false;
            m_dataGridView.AllowDrop = true;
            m_dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            // Called last so a subclass can add columns and override the settings above, such as
            // AutoSizeColumnsMode; it runs before the subclass constructor body.
            this.InitControls(); 
        }

        #endregion

        #region public and overrided methods

        public abstract DialogTypeEnum DialogType { get; }

        /// <summary>
        /// Reads and writes m_bindingSource, which is the grid's DataSource, so the list set here
        /// is the object GetDataSouce hands back to the subclasses.
        /// </summary>
        public object DataSource
        {
            get 
            {
                return this.m_bindingSource.DataSource;
            }
            set
            {
                this.m_bindingSource.DataSource = value; 
            }
        }

        public string ConfigName => this.Text;

        /// <summary>
        /// Own auto-property that hides Form.DialogResult, so setting it does not close the form;
        /// DialogBaseForm_FormClosing reads it and lets a real close through when it is Abort.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        #endregion

        #region protected properties and methods

        protected DataGridView MaintGridView => this.m_dataGridView;

        protected object GetDataSouce() => (m_dataGridView.DataSource as BindingSource).DataSource;

        protected void ResetBindings(bool metadataChanged) { (m_dataGridView.DataSource as BindingSource).ResetBindings(metadataChanged); DataGridView_DataBindingComplete(m_dataGridView, new DataGridViewBindingCompleteEventArgs(System.ComponentModel.ListChangedType.Reset)); }   // Mono's grid raises no DataBindingComplete on a reset

        /// <summary>
        /// DragEventArgs give screen coordinates, so they are turned into grid client coordinates
        /// before the hit test; the result is -1 when the point is over no row, such as a header or
        /// the empty area below the last row.
        /// </summary>
        protected int GetDroppedIndex(int x, int y)
        {
            var grdCoord = this.m_dataGridView.PointToClient(new System.Drawing.Point(x, y));
            return m_dataGridView.HitTest(grdCoord.X, grdCoord.Y).RowIndex;
        }

        protected void MessageHandle(string message, MessageBoxIcon icon) => MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, icon);

        protected abstract void AddRow();
        protected abstract void RemoveRows();
        protected abstract void InitControls();

        protected abstract void DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e);
        protected abstract void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e);
        protected abstract void DataGridView_DragOver(object sender, DragEventArgs e);
        protected abstract void DataGridView_DragDrop(object sender, DragEventArgs e);

        #endregion

        #region private methods

        /// <summary>
        /// An exception from AddRow is shown in an error box instead of escaping the click handler.
        /// </summary>
        private void GridView_AddRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.AddRow();
            }
            catch (Exception ex)
            { 
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        private void GridView_RemoveRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.RemoveRows();
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A user close hides the form and cancels the close, so the form and its grid stay alive
        /// to be shown again; closes for other reasons, or while DialogResult is Abort, go ahead.
        /// </summary>
        private void DialogBaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && this.DialogResult != DialogResult.Abort)
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        protected virtual void DataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // A right click selects the whole row of every selected cell, so Remove Rows,
                // which works on SelectedRows, acts on rows the user picked by cell.
                if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                {
                    foreach (DataGridViewCell cell in m_dataGridView.SelectedCells)
                    {
                        if(cell.RowIndex > -1)
                            m_dataGridView.Rows[cell.RowIndex].Selected = true;
                    }
                }
                else if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    // Get the index of the item the mouse is below.
                    m_rowIndexFromMouseDown = m_dataGridView.HitTest(e.X, e.Y).RowIndex;

                    // Example: with a DragSize of 4x4 and a press at (100, 50), the box becomes
                    // (98, 48, 4, 4).
                    if (m_rowIndexFromMouseDown != -1)
                    {
                        // Remember the point where the mouse down occurred. 
                        // The DragSize indicates the size that the mouse can move 
                        // before a drag event should be started.                
                        System.Drawing.Size dragSize = SystemInformation.DragSize;

                        // Create a rectangle using the DragSize, with the mouse position being
                        // at the center of the rectangle.
                        m_dragBoxFromMouseDown = new System.Drawing.Rectangle(new System.Drawing.Point(e.X - (dragSize.Width / 2),
                                                                                        e.Y - (dragSize.Height / 2)),
                                                                            dragSize);
                    }
                    else
                        // Reset the rectangle if the mouse is not over an item in the DataGridView.
                        m_dragBoxFromMouseDown = System.Drawing.Rectangle.Empty;
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        protected virtual void DataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Drags only while the left button is held, a row was pressed and the pointer has
                // left the box; with the box above, moving to (102, 50) starts it, because
                // Rectangle.Contains excludes the right and bottom edges.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left && m_dragBoxFromMouseDown != System.Drawing.Rectangle.Empty && !m_dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    // Proceed with the drag and drop, passing in the list item.                   
                    m_dataGridView.DoDragDrop(m_dataGridView.Rows[m_rowIndexFromMouseDown], DragDropEffects.Move | DragDropEffects.Link);
                }
            }
            catch (Exception ex)
            {
                MessageHandle(ex.Message, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}

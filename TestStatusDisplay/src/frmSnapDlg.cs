/*
 * Shows a dialog of procedure names and their parents. Creating the form stores it as the current
 * instance and asks the data engine over a mailslot to dump the procedure names. The static
 * ReadProcDump reads the dump file into a shared static list and refreshes that instance. Clicking
 * a header replaces the grid's data source with a sorted copy, and RefreshSnapshot reapplies that
 * sort after each reload. Save writes the rows as the grid shows them to a tab-separated file.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using Console.Shared;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;


namespace TestStatusDisplay
{
    using Console.Shared;

    public class frmSnapDlg : XtraForm
    {
        /// <summary>
        /// Shared by all instances; ReadProcDump clears and refills it, and the grid binds to it
        /// directly until a sort replaces the data source.
        /// </summary>
        static BindingList<SnapshotRow> m_list = new BindingList<SnapshotRow>();

        // Stash the pointer to the last opened form here, so it can have its data source
        // updated when data comes back from the data engine
        private static frmSnapDlg s_instance = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridViewSnapshot;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private DevExpress.XtraEditors.SimpleButton btnSave;

        /// <summary>
        /// A struct, so each sorted list holds copies of the rows rather than references into
        /// m_list.
        /// </summary>
        struct SnapshotRow
        {
            public string Procedure { get; set; }
            public string Parent { get; set; }
        }

        public frmSnapDlg()
        {
            InitializeComponent();
            dataGridViewSnapshot.DataSource = m_list;
            dataGridViewSnapshot.Columns["Procedure"].HeaderText = Properties.Resources.VCLScope_Name_Label;
            dataGridViewSnapshot.Columns["Parent"].HeaderText = Properties.Resources.VCLScope_ParentName_Label;
            // Splits the grid's width minus the row headers and 2 pixels between the two columns;
            // with width 401 and row headers 41 wide, each column gets (401 - 41 - 2) / 2 = 179.
            dataGridViewSnapshot.Columns["Procedure"].Width = ((this.dataGridViewSnapshot.Width) - (this.dataGridViewSnapshot.RowHeadersWidth) - 2) / 2;
            dataGridViewSnapshot.Columns["Parent"].Width = ((this.dataGridViewSnapshot.Width) - (this.dataGridViewSnapshot.RowHeadersWidth) - 2) / 2;
            dataGridViewSnapshot.Columns["Procedure"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridViewSnapshot.Columns["Parent"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridViewSnapshot.Columns["Procedure"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridViewSnapshot.Columns["Parent"].SortMode = DataGridViewColumnSortMode.Programmatic;

            dataGridViewSnapshot.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(DataGridViewSnapshot_ColumnHeaderMouseClick);
            s_instance = this;
            RefreshProcDump();
        }

        private void DataGridViewSnapshot_ColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            SortOrder sortOrder = SortOrder.None;

            // None or Ascending becomes Descending, and Descending becomes Ascending, so the first
            // click on a column sorts it descending.
            if (SortOrder.None == dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection
                || SortOrder.Ascending == dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection)
                sortOrder = SortOrder.Descending;
            else
                sortOrder = SortOrder.Ascending;

            // The glyph is set after Sort, so the direction stored on the header is what the next
            // click and RefreshSnapshot read.
            Sort(dataGridView.Columns[e.ColumnIndex].DataPropertyName, sortOrder);

            dataGridView.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = sortOrder;
        }

        /// <summary>
        /// The grid then shows a List copy rather than m_list, so later changes to m_list appear
        /// only when Sort runs again. An unknown column leaves the data source unchanged.
        /// </summary>
        private void Sort(string column, SortOrder sortOrder)
        {
            switch (column)
            {
                case "Procedure":
                    if (sortOrder == SortOrder.Ascending)
                    {
                        dataGridViewSnapshot.DataSource = m_list.OrderBy(x => x.Procedure).ToList();
                    }
                    else
                    {
                        dataGridViewSnapshot.DataSource = m_list.OrderByDescending(x => x.Procedure).ToList();
                    }

                    break;
                case "Parent":
                    if (sortOrder == SortOrder.Ascending)
                    {
                        dataGridViewSnapshot.DataSource = m_list.OrderBy(x => x.Parent).ToList();
                    }
                    else
                    {
                        dataGridViewSnapshot.DataSource = m_list.OrderByDescending(x => x.Parent).ToList();
                    }

                    break;
                default:
                    break;
            }
        }

        private void RefreshSnapshot()
        {
            // If the view is sorted by a column, re-sort any data modified
            int iSortedColIdx = -1;
            // Takes the first column whose header shows a sort glyph.
            DataGridViewColumn sortedColumn = dataGridViewSnapshot.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => SortOrder.None != c.HeaderCell.SortGlyphDirection);
            if (null != sortedColumn)
                iSortedColIdx = dataGridViewSnapshot.Columns.IndexOf(sortedColumn);

            if (-1 != iSortedColIdx)
            {
                // The direction is read before Sort runs and written back afterwards, so the glyph
                // survives the change of data source.
                SortOrder sortOrder = sortedColumn.HeaderCell.SortGlyphDirection;
                Sort(sortedColumn.DataPropertyName, sortOrder);
                dataGridViewSnapshot.Columns[iSortedColIdx].HeaderCell.SortGlyphDirection = sortOrder;
            }

            dataGridViewSnapshot.Refresh();
        }

        private void RefreshProcDump()
        {
            Program.MyMailslot.Send("\\\\.\\mailslot\\data_engine", "GenericMsg DumpProcNames");
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshProcDump();
        }

        /// <summary>
        /// Writes a header line, then the first two cells of each grid row in displayed order,
        /// tab-separated. Any exception is shown in a message box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.FileName = "procs";
            dlg.DefaultExt = ".txt";
            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
                return;

            try
            {
                StreamWriter sw = File.CreateText(dlg.FileName);

                sw.WriteLine("{0}\t{1}", Properties.Resources.VCLScope_Name_Label, Properties.Resources.VCLScope_ParentName_Label);

                foreach (DataGridViewRow row in dataGridViewSnapshot.Rows)
                {
                    sw.WriteLine("{0}\t{1}", row.Cells[0].Value, row.Cells[1].Value);
                }

                sw.Close();
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, AppInfo.Name);
            }

        }

        internal static void ReadProcDump()
        {
            m_list.Clear();

            // The dump file's path is resolved through the INI reader from a $SUPPORTDIR-based
            // path.
            var snapshot_path = Console.Shared.INI.Read("", @"$SUPPORTDIR\vxi\procs.txt", "");

            // Allows at most two attempts, each after a 100 ms pause. Success sets the count to 0
            // to end the loop, while an IOException uses up one attempt; other exceptions
            // propagate.
            int iRetries = 2;   // After 2 retries, fail, show the file as being empty
            do
            {
                // Give a brief pause to let the data engine close the file after writing it.
                Thread.Sleep(100);
                try
                {
                    using (var reader = new StreamReader(snapshot_path))
                    {
                        while (reader.Peek() >= 0)
                        {
                            SnapshotRow row = new SnapshotRow();
                            var line = reader.ReadLine();
                            // Lines are trimmed and blank ones skipped; the text before the first
                            // tab is the procedure, and a line without a tab gets a dashed
                            // placeholder as its parent.
                            line = line.Trim();
                            if (!String.IsNullOrEmpty(line))
                            {
                                string[] split = line.Split('\t');
                                row.Procedure = split[0];
                                row.Parent = split.Length > 1 ? split[1] : "-----------";
                                m_list.Add(row);
                            }
                        }
                    }

                    // Only the last-created form is refreshed, and only once its window handle
                    // exists.
                    if (null != s_instance && s_instance.IsHandleCreated)
                        s_instance.RefreshSnapshot();
                    iRetries = 0;
                }
                catch (System.IO.IOException)
                {
                    iRetries--;
                }
            } while (iRetries > 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridViewSnapshot = new System.Windows.Forms.DataGridView();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.btnSave = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSnapshot)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewSnapshot
            // 
            this.dataGridViewSnapshot.AllowUserToAddRows = false;
            this.dataGridViewSnapshot.AllowUserToDeleteRows = false;
            this.dataGridViewSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSnapshot.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSnapshot.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewSnapshot.Name = "dataGridViewSnapshot";
            this.dataGridViewSnapshot.ReadOnly = true;
            this.dataGridViewSnapshot.Size = new System.Drawing.Size(401, 366);
            this.dataGridViewSnapshot.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Location = new System.Drawing.Point(258, 387);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(339, 387);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmSnapDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 419);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.dataGridViewSnapshot);
            this.IconOptions.Image = global::TestStatusDisplay.Properties.Resources.icon2;
            this.Name = "frmSnapDlg";
            this.Text = "Procedures Snapshot";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSnapshot)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

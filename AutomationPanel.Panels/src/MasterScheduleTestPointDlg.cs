/*
 * Edits the test points of a loop in a grid, where row 0 holds one channel name per column and
 * each later row holds one value per channel. The constructor copies the LoopBegin's TestPoints
 * into a list of TestPointRow objects. The grid reads and writes that list through unbound columns
 * whose Tag is the column index. The two spin editors resize the list and the grid columns while
 * the dialog is open. On OK, Validate checks the names and values, and only if it passes does
 * SaveData write the rows back into the LoopBegin, recording the before and after test point XML
 * as an UndoTestPoints entry when an undo manager was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Console.Shared;

namespace Console
{
    public class MasterScheduleTestPointDlg : XtraForm
    {
        public MasterScheduleData.LoopBegin m_LoopBegin;
        /// <summary>
        /// Number of channel columns; new rows are sized from it in SetNumRows, and SetNumCols
        /// resizes every existing row to it.
        /// </summary>
        public int m_NumCols;
        /// <summary>
        /// Grid data source: index 0 is the channel-name row and index n holds the nth value of
        /// each test point, so SetNumRows keeps its count at the value row count plus one.
        /// </summary>
        public List<TestPointRow> m_Rows = new List<TestPointRow>();
        bool m_ReadOnly;

        public MasterScheduleTestPointDlg(bool ReadOnly, MasterScheduleData.LoopBegin LoopBegin, UndoManager UndoManager = null)
        {
            m_ReadOnly = ReadOnly;
            m_LoopBegin = LoopBegin;
            if (!m_ReadOnly)
            {
                // The undo manager is only kept when editable, so a read-only dialog records no
                // undo entries.
                _UndoManager = UndoManager;
            }

            InitializeComponent();

            m_NumCols = m_LoopBegin.TestPoints.Count;
            // The row count comes from the first test point alone; with three test points holding
            // 5, 4 and 5 values, NumRows is 5 and the missing cell of the second stays empty in
            // the copy loop below.
            int NumRows = (m_NumCols == 0) ? 0 : m_LoopBegin.TestPoints[0].Values.Count;

            // NumRows is already 0 whenever m_NumCols is 0, so an empty loop gets one blank column
            // instead of an empty grid.
            if ((m_NumCols == 0) && (NumRows == 0))
            {
                m_NumCols = 1;
            }

            // This must run after m_NumCols is final, because each new row is padded to that many
            // empty cells.
            SetNumRows(NumRows);

            for (int Col = 0; Col < m_NumCols; ++Col)
            {
                // This stops the copy when m_NumCols was raised to 1 for an empty loop and there
                // is no test point to read.
                if (Col >= m_LoopBegin.TestPoints.Count)
                {
                    break;
                }
                var tp = m_LoopBegin.TestPoints[Col];
                // The name goes into row 0, and each value is shifted down one row below it.
                m_Rows[0].m_Values[Col] = tp.name;

                for (int Row = 0; Row < NumRows; ++Row)
                {
                    if (Row < tp.Values.Count)
                    {
                        m_Rows[Row + 1].m_Values[Col] = tp.Values[Row];
                    }
                }
            }

            UpdateGridColumns(m_NumCols);

            // The channel spinner's maximum shares the value 20 of NAME_BUTTON_WIDTH, and the
            // label text is a format string that receives this maximum.
            spinNumChannels.Properties.MaxValue = NAME_BUTTON_WIDTH;
            labelNumChannels.Text = String.Format(labelNumChannels.Text, spinNumChannels.Properties.MaxValue);
            spinNumChannels.Value = m_NumCols;
            spinNumChannels.Properties.ReadOnly = m_ReadOnly;

            spinNumRows.Properties.MaxValue = 100;
            labelNumRows.Text = String.Format(labelNumRows.Text, spinNumRows.Properties.MaxValue);
            spinNumRows.Value = NumRows;
            spinNumRows.Properties.ReadOnly = m_ReadOnly;

            // Only handlers that change data are attached when editable; the display and copy
            // handlers below are attached in both modes.
            if (!m_ReadOnly)
            {
                spinNumChannels.ValueChanged += new EventHandler(spinNumChannels_ValueChanged);
                spinNumRows.ValueChanged += new EventHandler(spinNumRows_ValueChanged);
                gridView1.CustomRowCellEditForEditing += new CustomRowCellEditEventHandler(gridView1_CustomRowCellEditForEditing);
                gridView1.KeyPress += new KeyPressEventHandler(gridView1_KeyPress);
                buttonEditChannel.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(buttonEditChannel_ButtonClick);
            }
            gridView1.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.True;

            gridView1.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView1_CustomUnboundColumnData);
            gridView1.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView1_CustomDrawRowIndicator);
            // The columns are unbound, so cell values flow between the grid and m_Rows only
            // through gridView1_CustomUnboundColumnData.
            gridControl1.DataSource = m_Rows;
            gridView1.OptionsBehavior.Editable = !m_ReadOnly;

            foreach (GridColumn Column in gridView1.Columns)
            {
                // NAME_BUTTON_WIDTH is added to each best width to leave room for the button of
                // the row 0 editor.
                Column.Width = Column.GetBestWidth() + NAME_BUTTON_WIDTH;
            }

            barManager1.SetPopupContextMenu(gridControl1, popupGrid);
            barManager1.QueryShowPopupMenu += new QueryShowPopupMenuEventHandler(barManager1_QueryShowPopupMenu);
            menuGridCopy.ItemClick += new ItemClickEventHandler(menuGridCopy_ItemClick);
            menuGridPaste.ItemClick += new ItemClickEventHandler(menuGridPaste_ItemClick);
        }

        /// <summary>
        /// Sorting is disabled, so the row handle equals the list index; handle 3 shows "3" for the
        /// third value row, and handle 0, the name row, keeps its default text.
        /// </summary>
        void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator)
            {
                if (e.RowHandle > 0)
                {
                    e.Info.DisplayText = e.RowHandle.ToString(); 
                }
            }
        }

        void barManager1_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            if (e.Menu == popupGrid)
            {
                var gc = e.Control as GridControl;
                if (gc != null)
                {
                    var gv = gc.MainView as GridView;
                    if (gv != null)
                    {
                        // The menu position is converted with PointToClient before the hit test,
                        // and the menu is cancelled unless the click lands on a data cell.
                        var PopupLocation = gv.GridControl.PointToClient(e.Position);
                        GridHitInfo hitInfo = gv.CalcHitInfo(PopupLocation);
                        e.Cancel = !hitInfo.InRowCell;

                        menuGridPaste.Enabled = !m_ReadOnly;
                    }
                }
            }
        }

        void gridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            GridViewHelper.HandleGridViewPaste(sender, e);
        }

        void menuGridPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Character 22 is the Ctrl+V control code, so the Paste menu item takes the same
            // GridViewHelper path as a typed paste.
            KeyPressEventArgs ee = new KeyPressEventArgs((char)22);
            gridView1_KeyPress(gridView1, ee);
        }

        void menuGridCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            gridView1.CopyToClipboard();
        }

        void spinNumRows_ValueChanged(object sender, EventArgs e)
        {
            // Shrinking drops rows from the end together with their values; growing appends empty
            // rows.
            SetNumRows((int)spinNumRows.Value);
            gridControl1.RefreshDataSource();
        }

        void spinNumChannels_ValueChanged(object sender, EventArgs e)
        {
            m_NumCols = (int)spinNumChannels.Value;
            // The rows are resized before the columns are rebuilt, so each new column's Tag
            // already indexes a cell in every row.
            SetNumCols(m_NumCols);
            UpdateGridColumns(m_NumCols);
            gridControl1.RefreshDataSource();
        }

        void gridView1_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            // Only name cells get the button editor; the single shared repository item carries the
            // column index in its Tag, which is overwritten each time editing starts.
            if (e.RowHandle == 0)
            {
                buttonEditChannel.Tag = e.Column.Tag;
                e.RepositoryItem = buttonEditChannel;
            }
        }

        void buttonEditChannel_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var Editor = new ChannelEditor(true);
            // A null or empty name from the channel editor leaves the cell unchanged.
            var NewName = Editor.EditValue(null, String.Empty, null) as string;

            if (String.IsNullOrEmpty(NewName))
            {
                return;
            }

            var Row = 0;
            var Col = (int)buttonEditChannel.Tag;
            if ((Col >= 0) && (Col < m_Rows[Row].m_Values.Count))
            {
                (sender as ButtonEdit).Text = NewName;
                m_Rows[Row].m_Values[Col] = NewName;
                gridControl1.RefreshDataSource();

                var Column = gridView1.Columns[Col];
                int Width = Column.GetBestWidth();
                // The column is only ever widened, and it gets the button padding only when the
                // new best width exceeds its current width.
                if (Width > Column.Width)
                {
                    Column.Width = Width + NAME_BUTTON_WIDTH;
                }
            }
        }

        void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // The index into each row's m_Values comes from the column Tag set in
            // UpdateGridColumns; columns without a Tag are skipped.
            if (e.Column.Tag == null)
            {
                return;
            }

            int Col = (int)e.Column.Tag;
            var p = e.Row as TestPointRow;
            if (e.IsGetData)
            {
                e.Value = p.m_Values[Col];
            }
            else if (e.IsSetData)
            {
                p.m_Values[Col] = (string)e.Value;
            }
        }

        /// <summary>
        /// Columns are added or removed only at the end, inside BeginUpdate/EndUpdate; going from 2
        /// to 4 adds Col3 with Tag 2 and Col4 with Tag 3.
        /// </summary>
        private void UpdateGridColumns(int NumCols)
        {
            gridControl1.BeginUpdate();
            while (gridView1.Columns.Count > NumCols)
            {
                gridView1.Columns.RemoveAt(gridView1.Columns.Count - 1);
            }
            while (gridView1.Columns.Count < NumCols)
            {
                int Col = gridView1.Columns.Count;
                var Column = gridView1.Columns.AddField(String.Format("Col{0}", Col + 1));
                Column.Visible = true;
                Column.VisibleIndex = Col;
                Column.UnboundType = DevExpress.Data.UnboundColumnType.String;
                Column.OptionsColumn.AllowEdit = true;
                Column.OptionsColumn.AllowSize = true;
                Column.OptionsColumn.ShowCaption = false;
                Column.Tag = Col;
            }
            gridControl1.EndUpdate();
        }

        private void SetNumRows(int NumRows)
        {
            // One extra entry is added for the name row, so asking for 3 value rows keeps 4
            // entries.
            ++NumRows;
            while (m_Rows.Count < NumRows)
            {
                TestPointRow tp = new TestPointRow();
                tp.SetNumCols(m_NumCols);
                m_Rows.Add(tp);
            }
            while (m_Rows.Count > NumRows)
            {
                m_Rows.RemoveAt(m_Rows.Count - 1);
            }
        }

        private void SetNumCols(int NumCols)
        {
            m_NumCols = NumCols;
            foreach (TestPointRow row in m_Rows)
            {
                row.SetNumCols(m_NumCols);
            }
        }

        private bool IsGridEmpty()
        {
            // With no value rows or no columns, Validate passes and SaveData clears the loop's
            // test points.
            return m_Rows.Count <= 1 || m_NumCols == 0;
        }

        private bool Validate(List<string> Errors)
        {
            if (IsGridEmpty())
            {
                return true;
            }

            // This holds the error count on entry, not a column count, so only errors added by
            // this call decide the result.
            int NumCols = Errors.Count;

            for (int Col = 0; Col < m_NumCols; ++Col)
            {
                string Channel = m_Rows[0].m_Values[Col];
                int Handle = 0; 
                short ValueType = 0;
                // A name fails if GetChannelType returns a negative value, or if RDBGetHandle for
                // "String Value" returns 0; each column adds at most one name error.
                if (RDB.GetChannelType(Channel) < 0)
                {
                    Errors.Add(String.Format(PanelsResources.TP_ERR_UNKNOWN_NAME, Channel, Col + 1));
                }
                else if (RDB.RDBGetHandle(Channel, "String Value", ref ValueType, ref Handle) == 0)
                {
                    Errors.Add(String.Format(PanelsResources.TP_ERR_INVALID_CHANNEL_TYPE, Channel, Col + 1));
                }

                for (int Row = 1; Row < m_Rows.Count; ++Row)
                {
                    string Value = m_Rows[Row].m_Values[Col];
                    double d;
                    // Each value must parse as a double under the current culture, so an empty
                    // cell is an error too.
                    if (!double.TryParse(Value, out d))
                    {
                        // Rows start at 1 here because row 0 holds names, so the message row
                        // number already matches the indicator.
                        Errors.Add(String.Format(PanelsResources.TP_ERR_INVALID_VALUE, Col + 1, Row, Value));
                    }
                }
            }
            return Errors.Count == NumCols;
        }

        private void SaveData()
        {
            if (IsGridEmpty())
            {
                // The empty-grid path returns before any undo entry is created.
                m_LoopBegin.TestPoints.Clear();
                m_LoopBegin.element = "0";
                return;
            }

            UndoTestPoints UndoTP = null;
            if (_UndoManager != null)
            {
                UndoTP = new UndoTestPoints();
                UndoTP.LoopBegin = m_LoopBegin;
                // The XML is captured before any change, so undo can restore the loop exactly.
                UndoTP.OldXml = m_LoopBegin.GetTestPointXml();
            }

            // Update the Channel Name list.
            while (m_LoopBegin.TestPoints.Count < m_NumCols)
            {
                m_LoopBegin.TestPoints.Add(new MasterScheduleData.TestPoint());
            }
            while (m_LoopBegin.TestPoints.Count > m_NumCols)
            {
                m_LoopBegin.TestPoints.RemoveAt(m_LoopBegin.TestPoints.Count - 1);
            }

            for (int Col = 0; Col < m_NumCols; ++Col)
            {
                MasterScheduleData.TestPoint tp = m_LoopBegin.TestPoints[Col];
                tp.name = m_Rows[0].m_Values[Col];

                // Each value list is resized to the value row count and then fully overwritten
                // from the grid.
                while (tp.Values.Count < (m_Rows.Count - 1))
                {
                    tp.Values.Add("");
                }
                while (tp.Values.Count > (m_Rows.Count - 1))
                {
                    tp.Values.RemoveAt(tp.Values.Count - 1);
                }

                for (int Row = 1; Row < m_Rows.Count; ++Row)
                {
                    tp.Values[Row - 1] = m_Rows[Row].m_Values[Col];
                }
            }

            if (UndoTP != null)
            {
                // The after state is taken only once every column is written, and the entry goes
                // to the manager only if it was created above.
                UndoTP.NewXml = m_LoopBegin.GetTestPointXml();
                _UndoManager.Add(UndoTP);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A read-only dialog skips validation and saving and simply closes with OK.
            if (!m_ReadOnly)
            {
                List<string> Errors = new List<string>();
                if (!Validate(Errors))
                {
                    var listDlg = new ListDlg(Errors);
                    listDlg.Title = PanelsResources.TP_ERR_TITLE;
                    listDlg.Caption = PanelsResources.TP_ERR_CAPTION;
                    listDlg.StartPosition = FormStartPosition.CenterParent;
                    // On errors the list is shown and the dialog stays open for correction.
                    listDlg.ShowDialog();
                    return;
                }
                SaveData();
            }
            Close();
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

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
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Console.MasterScheduleTestPointDlg));
            this.labelNumChannels = new DevExpress.XtraEditors.LabelControl();
            this.spinNumChannels = new DevExpress.XtraEditors.SpinEdit();
            this.labelNumRows = new DevExpress.XtraEditors.LabelControl();
            this.spinNumRows = new DevExpress.XtraEditors.SpinEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.buttonEditChannel = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.menuGridCopy = new DevExpress.XtraBars.BarButtonItem();
            this.menuGridPaste = new DevExpress.XtraBars.BarButtonItem();
            this.popupGrid = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spinNumChannels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinNumRows.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNumChannels
            // 
            resources.ApplyResources(this.labelNumChannels, "labelNumChannels");
            this.labelNumChannels.Name = "labelNumChannels";
            // 
            // spinNumChannels
            // 
            resources.ApplyResources(this.spinNumChannels, "spinNumChannels");
            this.spinNumChannels.Name = "spinNumChannels";
            this.spinNumChannels.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinNumChannels.Properties.Buttons"))))});
            this.spinNumChannels.Properties.IsFloatValue = false;
            this.spinNumChannels.Properties.Mask.EditMask = resources.GetString("spinNumChannels.Properties.Mask.EditMask");
            // 
            // labelNumRows
            // 
            resources.ApplyResources(this.labelNumRows, "labelNumRows");
            this.labelNumRows.Name = "labelNumRows";
            // 
            // spinNumRows
            // 
            resources.ApplyResources(this.spinNumRows, "spinNumRows");
            this.spinNumRows.Name = "spinNumRows";
            this.spinNumRows.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinNumRows.Properties.Buttons"))))});
            this.spinNumRows.Properties.IsFloatValue = false;
            this.spinNumRows.Properties.Mask.EditMask = resources.GetString("spinNumRows.Properties.Mask.EditMask");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gridControl1
            // 
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.buttonEditChannel});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.IndicatorWidth = 40;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // buttonEditChannel
            // 
            resources.ApplyResources(this.buttonEditChannel, "buttonEditChannel");
            this.buttonEditChannel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditChannel.Name = "buttonEditChannel";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl1.Name = "labelControl1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuGridCopy,
            this.menuGridPaste});
            this.barManager1.MaxItemId = 2;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // menuGridCopy
            // 
            resources.ApplyResources(this.menuGridCopy, "menuGridCopy");
            this.menuGridCopy.Id = 0;
            this.menuGridCopy.Name = "menuGridCopy";
            // 
            // menuGridPaste
            // 
            resources.ApplyResources(this.menuGridPaste, "menuGridPaste");
            this.menuGridPaste.Id = 1;
            this.menuGridPaste.Name = "menuGridPaste";
            // 
            // popupGrid
            // 
            this.popupGrid.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuGridCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuGridPaste)});
            this.popupGrid.Manager = this.barManager1;
            this.popupGrid.Name = "popupGrid";
            // 
            // MasterScheduleTestPointDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.spinNumRows);
            this.Controls.Add(this.labelNumRows);
            this.Controls.Add(this.spinNumChannels);
            this.Controls.Add(this.labelNumChannels);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MasterScheduleTestPointDlg";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.spinNumChannels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinNumRows.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// This serves as extra column width and also as the channel spinner's maximum.
        /// </summary>
        const int NAME_BUTTON_WIDTH = 20;

        private IContainer components;
        private LabelControl labelNumChannels;
        private SpinEdit spinNumChannels;
        private LabelControl labelNumRows;
        private SpinEdit spinNumRows;
        private SimpleButton btnOK;
        private GridControl gridControl1;
        private GridView gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit buttonEditChannel;
        private SimpleButton btnCancel;
        private LabelControl labelControl1;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem menuGridCopy;
        private BarButtonItem menuGridPaste;
        private PopupMenu popupGrid;
        private UndoManager _UndoManager;
        #endregion
    }

    /// <summary>
    /// Undo or redo swaps the whole test point set of one LoopBegin by restoring the saved XML; it
    /// always reports success.
    /// </summary>
    public class UndoTestPoints : IUndoItem
    {
        public string OldXml;
        public string NewXml;
        public MasterScheduleData.LoopBegin LoopBegin;
        #region IUndoItem Members

        public bool UndoRedo(bool Undo)
        {
            if (Undo)
            {
                LoopBegin.SetTestPointXml(OldXml);
            }
            else
            {
                LoopBegin.SetTestPointXml(NewXml);
            }
            return true;
        }

        #endregion
    }
    public class TestPointRow
    {
        public List<string> m_Values = new List<string>();

        public TestPointRow()
        {
        }

        /// <summary>
        /// This pads with empty strings or trims from the end, keeping values at lower indices, so
        /// shrinking and then growing loses the trimmed values.
        /// </summary>
        public void SetNumCols(int NumCols)
        {
            while (m_Values.Count < NumCols)
            {
                m_Values.Add("");
            }
            while (m_Values.Count > NumCols)
            {
                m_Values.RemoveAt(m_Values.Count - 1);
            }
        }
    }
}

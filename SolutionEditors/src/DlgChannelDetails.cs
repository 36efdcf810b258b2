/*
 * Shows a read-only grid of properties for a list of channels supplied by the caller. The caller
 * fills aryChanNames before the form loads. The Load handler then queries Console.Shared.RDB once
 * per name for alias, channel type and the low and high EU limits. It builds a DataTable whose
 * column names come from the grid's own columns and binds it. Row indicators show 1-based row
 * numbers, and every attempt to open a cell editor is cancelled.
 */
using SolutionData;
using Console.Shared;
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;

namespace SolutionEditors
{
    public class DlgChannelDetails : DevExpress.XtraEditors.XtraForm
    {
        #region Private Fields (4) 

        private DevExpress.XtraGrid.Columns.GridColumn Column1;
        private DevExpress.XtraGrid.Columns.GridColumn Column2;
        private DevExpress.XtraGrid.Columns.GridColumn Column3;
        private DevExpress.XtraGrid.Columns.GridColumn Column4;
        private DevExpress.XtraGrid.Columns.GridColumn Column5;
        private DevExpress.XtraGrid.GridControl gridChannels;
        private GridViewSolutionEditor gridView1;
        private System.Windows.Forms.Button btnCancel;
        private IContainer components = null;
        /// <summary>
        /// Channel names to list, one grid row each, in array order. It must be assigned before the
        /// form loads, because Load reads its Length and a null array throws there.
        /// </summary>
        public string[] aryChanNames;
        #endregion Private Fields 
     
        #region Public Constructors (1) 

        public DlgChannelDetails()
        {
            InitializeComponent();
        }

        #endregion Public Constructors 


        #region Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods 

        #region Private Methods (5) 

        /// <summary>
        /// Replaces the row indicator's glyph with a 1-based row number, so the row with handle 0
        /// shows "1" and handle 4 shows "5".
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Negative handles, which the grid uses for rows that are not data rows, keep the
            // default drawing.
            if (e.Info.IsRowIndicator && ((DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs)e).RowHandle >= 0)
            {
                e.Info.DisplayText = (((DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs)e).RowHandle + 1).ToString();
                //makes sure that symbol doesnt show up on the displayed column.
                e.Info.ImageIndex = -1;
            }
        }

        private void DlgChannelDetails_Load(object sender, EventArgs e)
        {
            //remove escape key cancel button temporarily - otherwise QC wont close screen 
            if (Console.Shared.BitOpt.ShowVerticalSpreadsheetEditorOnOpen == true)
                btnCancel.Top = -300;

            // Table columns are created in the grid's column order with matching FieldName values,
            // so indexes 0 to 4 below mean name, alias, type, low EU and high EU. Reordering the
            // designer columns changes which cell each value lands in.
            DataTable table = new DataTable();
            for (int i = 0; i < gridView1.Columns.Count; i++)
            {
                table.Columns.Add(gridView1.Columns[i].FieldName);
            }

            StringBuilder strAlias = new StringBuilder(256);
            string alias;
            float Limit = 0;
            // One buffer and one Limit variable serve all channels. Only values from successful
            // reads are written, so a failed read leaves its cell DBNull and shown empty.
            for (int k = 0; k < aryChanNames.Length; k++)
            {
                DataRow newrow = table.NewRow();

                newrow.SetField(table.Columns[0], aryChanNames[k]);
               
                if (Console.Shared.RDB.RDBGetHandleRead(aryChanNames[k], "Alias", strAlias) == DataServerCommandStatus.DATASERVER_NORMAL)
                {
                    alias = strAlias.ToString();
                    if (alias.Length > 0 )
                    {
                        // An empty alias, or one equal to the channel name, is not shown and
                        // leaves the Alias cell blank.
                        if (alias != aryChanNames[k]) 
                            newrow.SetField(table.Columns[1], alias);
                    }
                }

                // A type of -1 means no type was found, and the Type cell stays empty.
                int type = Console.Shared.RDB.GetChannelType(aryChanNames[k]);
                if (type != -1)
                {
                    newrow.SetField(table.Columns[2], Console.Shared.RDB.GetChanType(type));
                }

                if (Console.Shared.RDB.RDBGetHandleRead(aryChanNames[k], "Low EU", ref Limit) == DataServerCommandStatus.DATASERVER_NORMAL)
                {
                    newrow.SetField(table.Columns[3], Limit.ToString());
                }

                // The row is added before the High EU read, and SetField on the same DataRow
                // object still updates the row now in the table.
                table.Rows.Add(newrow);

                if (Console.Shared.RDB.RDBGetHandleRead(aryChanNames[k], "High EU", ref Limit) == DataServerCommandStatus.DATASERVER_NORMAL)
                {
                    newrow.SetField(table.Columns[4], Limit.ToString());
                }
            }

            gridChannels.DataSource = table;
            CenterToParent();
        }

        private void DlgChannelDetails_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Cancelling ShowingEditor for every cell keeps the grid view-only even though the bound
        /// DataTable is writable.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            //make read only
            e.Cancel = true;
        }
        #endregion Private Methods 

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridChannels = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new SolutionEditors.GridViewSolutionEditor();
            this.Column1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Column5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridChannels
            // 
            this.gridChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridChannels.Location = new System.Drawing.Point(0, 0);
            this.gridChannels.MainView = this.gridView1;
            this.gridChannels.Name = "gridChannels";
            this.gridChannels.Size = new System.Drawing.Size(897, 369);
            this.gridChannels.TabIndex = 11;
            this.gridChannels.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            this.gridView1.GridControl = this.gridChannels;
            this.gridView1.IndicatorWidth = 30;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            // 
            // Column1
            // 
            this.Column1.Caption = "Name";
            this.Column1.FieldName = "Channel Name";
            this.Column1.Name = "Column1";
            this.Column1.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.Column1.OptionsColumn.AllowMove = false;
            this.Column1.OptionsColumn.AllowShowHide = false;
            this.Column1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column1.OptionsFilter.AllowAutoFilter = false;
            this.Column1.OptionsFilter.AllowFilter = false;
            this.Column1.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.True;
            this.Column1.Visible = true;
            this.Column1.VisibleIndex = 0;
            // 
            // Column2
            // 
            this.Column2.Caption = "Alias";
            this.Column2.FieldName = "Alias";
            this.Column2.Name = "Column2";
            this.Column2.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.Column2.OptionsColumn.AllowMove = false;
            this.Column2.OptionsColumn.AllowShowHide = false;
            this.Column2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column2.OptionsFilter.AllowAutoFilter = false;
            this.Column2.OptionsFilter.AllowFilter = false;
            this.Column2.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.True;
            this.Column2.Visible = true;
            this.Column2.VisibleIndex = 1;
            // 
            // Column3
            // 
            this.Column3.Caption = "Type";
            this.Column3.FieldName = "Channel Type";
            this.Column3.Name = "Column3";
            this.Column3.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.Column3.OptionsColumn.AllowMove = false;
            this.Column3.OptionsColumn.AllowShowHide = false;
            this.Column3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column3.OptionsFilter.AllowAutoFilter = false;
            this.Column3.OptionsFilter.AllowFilter = false;
            this.Column3.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.True;
            this.Column3.Visible = true;
            this.Column3.VisibleIndex = 2;
            // 
            // Column4
            // 
            this.Column4.Caption = "Low EU";
            this.Column4.FieldName = "Low EU";
            this.Column4.Name = "Column4";
            this.Column4.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
            this.Column4.OptionsColumn.AllowMove = false;
            this.Column4.OptionsColumn.AllowShowHide = false;
            this.Column4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.Column4.OptionsFilter.AllowAutoFilter = false;
            this.Column4.OptionsFilter.AllowFilter = false;
            this.Column4.OptionsFilter.ShowBlanksFilterItems = DevExpress.Utils.DefaultBoolean.True;
            this.Column4.Visible = true;
            this.Column4.VisibleIndex = 3;
            // 
            // Column5
            // 
            this.Column5.Caption = "High EU";
            this.Column5.FieldName = "High EU";
            this.Column5.Name = "Column5";
            this.Column5.Visible = true;
            this.Column5.VisibleIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.Location = new System.Drawing.Point(417, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgChannelDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(909, 391);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gridChannels);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgChannelDetails";
            this.ShowIcon = false;
            this.Text = "Channel Details";
            this.Load += new System.EventHandler(this.DlgChannelDetails_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DlgChannelDetails_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gridChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

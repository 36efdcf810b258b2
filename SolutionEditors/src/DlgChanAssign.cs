/*
 * Edits which source channel feeds each assignable parameter of one circuit. The caller sets CirID
 * and strChanAssign before showing the dialog. Load builds one grid row per assignable RDB channel
 * and fills Source Channel and Output from the semicolon-separated entries, and OK validates the
 * rows and rebuilds strChanAssign from them. An entry reads "circuit source" for an input and
 * "source circuit" when Output is ticked, so parsing tries both word orders. Sources can be typed
 * into the grid or picked through the button column.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Drawing;
using Console;
using Shared = Console.Shared;
using DevExpress.XtraGrid.Views.Grid;


namespace SolutionEditors
{
    public class DlgChanAssign : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit cellBtnSelChan;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridChanAssign;
        private GridViewSolutionEditor gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colCirChan;
        private DevExpress.XtraGrid.Columns.GridColumn colSrcChan;
        private DevExpress.XtraGrid.Columns.GridColumn colOutput;
        private DevExpress.XtraEditors.LabelControl labelTitle;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkOutput;
        private DevExpress.XtraGrid.Columns.GridColumn colSelChanBtn;

        /// <summary>
        /// Circuit name put into the title's {0} placeholder; it must be set before Load runs.
        /// </summary>
        public string CirID = "";
        /// <summary>
        /// Read by Load to fill the grid and rebuilt by OK from the rows.
        /// </summary>
        public string strChanAssign = "";

        public DlgChanAssign()
        {
            InitializeComponent();
        }

        private void DlgChanAssign_Load(object sender, EventArgs e)
        {
            labelTitle.Text = labelTitle.Text.Replace("{0}", CirID);

            string[] channels = GetAssignableCircuitChannels();
            SetupChanSelectButton();

            // A trailing ';' gives an empty last entry, which matches neither test below and is
            // ignored.
            string[] assigns = strChanAssign.Split(new char[] { ';' });

            // The DataTable columns bind to the grid by name through FieldName. Other methods
            // reach the grid columns by index: 0 circuit, 1 source, 2 select button, 3 Output,
            // following the designer's column order.
            DataTable dt = new DataTable();
            dt.Columns.Add("CircuitChannel", typeof(string));
            dt.Columns.Add("SourceChannel", typeof(string));
            dt.Columns.Add("ChanSelectBtn", typeof(string));
            dt.Columns.Add("Output", typeof(bool));

            for (int i = 0; i < channels.Length; i++)
            {
                DataRow row = dt.NewRow();
                row.SetField(dt.Columns[0], channels[i]);
                row.SetField(dt.Columns[1], "");
                row.SetField(dt.Columns[3], false);

                for (int j = 0; j < assigns.Length; j++)
                {
                    // An input entry starts with the channel and a space; for channel Speed,
                    // "Speed Eng1" yields source "Eng1". The first matching entry wins.
                    int index = assigns[j].IndexOf(channels[i] + " ");
                    if (index == 0)
                    {
                        row.SetField(dt.Columns[1], assigns[j].Substring(channels[i].Length + 1));
                        break;
                    }
                    else
                    {
                        // Otherwise " channel" at the end of an entry that is not an input mapping
                        // marks an output mapping, and the text before it is the source. Example:
                        // "Eng1 Speed" gives source "Eng1" with Output checked.
                        index = assigns[j].Length - channels[i].Length - 1;
                        // The second test keeps another assignable channel's input from being read
                        // as this channel's output: with channels Speed and Rpm, "Rpm Speed" is
                        // Rpm's input, not Speed's output.
                        if (assigns[j].EndsWith(" " + channels[i]) &&
                            !Array.Exists(channels, c => assigns[j].StartsWith(c + " ")))
                        {
                            row.SetField(dt.Columns[1], assigns[j].Substring(0, index));
                            row.SetField(dt.Columns[3], true);
                            break;
                        }
                    }
                }
                dt.Rows.Add(row);
            }

            gridChanAssign.DataSource = dt;

            // Widens the row-number column so two- and three-digit numbers fit; under 10 rows the
            // designer's width of 20 stays.
            if (dt.Rows.Count > 99) gridView1.IndicatorWidth = 40;
            else if (dt.Rows.Count > 9) gridView1.IndicatorWidth = 30;

            CenterToParent();
        }

        /// <summary>
        /// Returns the RDB channel names whose "User Defined1" read returns 0 and whose value,
        /// truncated to int, has the ASSIGNABLE bit set. The order follows RDB.ChannelNames.
        /// </summary>
        private string[] GetAssignableCircuitChannels()
        {
            List<string> channels = new List<string>();
            string channel = "";
            float af = 0;

            for (int i = 0; i < Shared.RDB.ChannelNames.Length; i++)
            {
                channel = Shared.RDB.ChannelNames[i];

                if (Shared.RDB.RDBGetHandleRead(channel, "User Defined1", ref af) == 0 &&
                    ((int)af & Shared.CHAN_ATTRIBUTE.ASSIGNABLE) == Shared.CHAN_ATTRIBUTE.ASSIGNABLE)
                    channels.Add(channel);
            }

            return channels.ToArray();
        }

        #region "Select channel button"

        /// <summary>
        /// Builds the column 2 editor as a read-only, non-focusable glyph button with its text box
        /// hidden, so the cell only opens the channel picker.
        /// </summary>
        private void SetupChanSelectButton()
        {
            cellBtnSelChan = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            cellBtnSelChan.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
            cellBtnSelChan.Buttons[0].Image = null;
            cellBtnSelChan.Buttons[0].Caption = "";
            cellBtnSelChan.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            cellBtnSelChan.Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            cellBtnSelChan.Buttons[0].Image = global::SolutionEditors.Properties.Resources.ChanAssign;
            cellBtnSelChan.Buttons[0].ToolTip = global::SolutionEditors.Properties.Resources.CIREDITOR_CHANSEL_BTN_TOOLTIP;
            cellBtnSelChan.AllowFocused = false;
            cellBtnSelChan.ReadOnly = true;
            cellBtnSelChan.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnChanSelectButton_Clicked);
            this.gridView1.Columns[2].ColumnEdit = cellBtnSelChan;
        }

        #endregion

        /// <summary>
        /// Shows 1-based row numbers in the indicator instead of its glyph.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator == true && e.RowHandle >= 0)
            {
                e.Info.DisplayText = (e.RowHandle + 1).ToString();
                e.Info.ImageIndex = -1;
                e.Appearance.Font = new System.Drawing.Font("Segoe UI", 10, System.Drawing.FontStyle.Regular);
            }
        }

        /// <summary>
        /// Rows with no source are skipped. Because btnOK has no DialogResult of its own, the
        /// dialog closes only through the assignment at the end; a failed check shows a message and
        /// returns with the dialog still open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            strChanAssign = "";
            for (int i = 0; i < gridView1.RowCount; i++)
            {
                string cir = gridView1.GetRowCellValue(i, gridView1.Columns[0]).ToString().Trim();
                string src = gridView1.GetRowCellValue(i, gridView1.Columns[1]).ToString().Trim();

                if (src.Length > 0)
                {
                    // check channel type
                    int nType = Shared.RDB.GetChannelType(src);
                    // A type of -1 is treated as an invalid source channel.
                    if (nType == -1)
                    {
                        MessageBox.Show(global::SolutionEditors.Properties.Resources.CIREDITOR_ERR_INVALID_SRCCHAN.Replace("{0}", src));
                        return;
                    }

                    string strType1 = Shared.RDB.GetChanType(nType);
                    nType = Shared.RDB.GetChannelType(cir);
                    string strType2 = Shared.RDB.GetChanType(nType);

                    // Different types are accepted unless exactly one of them has "String" in its
                    // name. A string source for a non-string parameter is refused, while two
                    // different non-string types pass.
                    if (strType1 != strType2)
                    {
                        if ((strType1.IndexOf("String") != -1 && strType2.IndexOf("String") == -1) ||
                          (strType1.IndexOf("String") == -1 && strType2.IndexOf("String") != -1))
                        {
                            MessageBox.Show(string.Format(global::SolutionEditors.Properties.Resources.CIREDITOR_ERR_CHAN_TYPE_MISMATCH, cir, src));
                            return;
                        }
                    }

                    bool output = Convert.ToBoolean(gridView1.GetRowCellValue(i, gridView1.Columns[3]));

                    if (src.Length > 0)
                    {
                        // Example: circuit Temp with source Ch3 is written "Ch3 Temp;" when Output
                        // is ticked and "Temp Ch3;" when it is not.
                        if (output)
                            strChanAssign += src + " " + cir + ";";
                        else
                            strChanAssign += cir + " " + src + ";";
                    }
                }
            }

            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Opens the channel picker for the focused row, passing the builder's 256-character
        /// capacity as the buffer size. The Source Channel cell is set only when the picker returns
        /// 1.
        /// </summary>
        protected virtual void OnChanSelectButton_Clicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int row = gridView1.FocusedRowHandle;
            string src = gridView1.GetRowCellValue(row, gridView1.Columns[1]).ToString().Trim();

            StringBuilder selChan = new StringBuilder(256);
            if (Shared.Displays.SelectChannelNameEx("", selChan, selChan.Capacity, 5u, Shared.INI.IsSolutionBcTS(), "") == 1)
            {
                gridView1.SetRowCellValue(row, gridView1.Columns[1], selChan.ToString());
            }

        }

        private void gridView1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int col = gridView1.FocusedColumn.AbsoluteIndex;
            // The Circuit Parameter column is fixed; editors open only in the other columns.
            if (col == 0) e.Cancel = true;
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
            this.gridChanAssign = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new GridViewSolutionEditor();
            this.colCirChan = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSrcChan = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSelChanBtn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOutput = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkOutput = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.labelTitle = new DevExpress.XtraEditors.LabelControl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridChanAssign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutput)).BeginInit();
            this.SuspendLayout();
            // 
            // gridChanAssign
            // 
            this.gridChanAssign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.gridChanAssign.Location = new System.Drawing.Point(1, 56);
            this.gridChanAssign.MainView = this.gridView1;
            this.gridChanAssign.Name = "gridChanAssign";
            this.gridChanAssign.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this.chkOutput});
            this.gridChanAssign.Size = new System.Drawing.Size(504, 246);
            this.gridChanAssign.TabIndex = 11;
            this.gridChanAssign.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                this.colCirChan,
                this.colSrcChan,
                this.colSelChanBtn,
                this.colOutput});
            this.gridView1.GridControl = this.gridChanAssign;
            this.gridView1.IndicatorWidth = 20;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            // 
            // colCirChan
            // 
            this.colCirChan.Caption = "Circuit Parameter";
            this.colCirChan.FieldName = "CircuitChannel";
            this.colCirChan.Name = "colCirChan";
            this.colCirChan.Visible = true;
            this.colCirChan.VisibleIndex = 0;
            // 
            // colSrcChan
            // 
            this.colSrcChan.Caption = "Source Channel";
            this.colSrcChan.FieldName = "SourceChannel";
            this.colSrcChan.Name = "colSrcChan";
            this.colSrcChan.Visible = true;
            this.colSrcChan.VisibleIndex = 1;
            // 
            // colSelChanBtn
            // 
            this.colSelChanBtn.MaxWidth = 20;
            this.colSelChanBtn.Name = "colSelChanBtn";
            this.colSelChanBtn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colSelChanBtn.Visible = true;
            this.colSelChanBtn.VisibleIndex = 2;
            this.colSelChanBtn.Width = 20;
            // 
            // colOutput
            // 
            this.colOutput.Caption = "Output";
            this.colOutput.ColumnEdit = this.chkOutput;
            this.colOutput.FieldName = "Output";
            this.colOutput.MaxWidth = 60;
            this.colOutput.MinWidth = 60;
            this.colOutput.Name = "colOutput";
            this.colOutput.Visible = true;
            this.colOutput.VisibleIndex = 3;
            this.colOutput.Width = 60;
            // 
            // chkOutput
            // 
            this.chkOutput.AutoHeight = false;
            this.chkOutput.Name = "chkOutput";
            // 
            // labelTitle
            // 
            this.labelTitle.Appearance.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelTitle.Location = new System.Drawing.Point(27, 22);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(222, 13);
            this.labelTitle.TabIndex = 12;
            this.labelTitle.Text = "Assign source channel to circuit {0} parameter";
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnOK.Location = new System.Drawing.Point(103, 325);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.Location = new System.Drawing.Point(301, 325);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgChanAssign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(517, 372);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.gridChanAssign);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgChanAssign";
            this.ShowIcon = false;
            this.Text = "Circuit Assignable Channel Dialog";
            this.Load += new System.EventHandler(this.DlgChanAssign_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridChanAssign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOutput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

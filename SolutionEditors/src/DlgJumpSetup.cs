/*
 * Shows a dialog that sets up a jump from the current step to another step: the target, how many
 * times to jump, and a counter. Before the dialog is shown, the caller fills the public fields:
 * the counter names, step list, label map, grid, column index and step bounds. Load builds the
 * combo boxes from those fields. OK checks the input and writes the result back into the three
 * public strings; Clear empties them. For a backward jump when IsApplicationBattery is true,
 * FindCounterInNestedLoop scans the grid for another jump using the same counter whose span
 * overlaps this one.
 */
using DevExpress.XtraEditors;
using SolutionData;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using SolutionEditors.Properties;
using Resources = SolutionEditors.Properties.Resources;
using System;
namespace SolutionEditors
{
    public class DlgJumpSetup : XtraForm
    {
        /// <summary>
        /// Highest valid step number, which is also the last grid row that FindCounterInNestedLoop
        /// scans.
        /// </summary>
        public int iMaxSteps;
        public int iCurStep;
        /// <summary>
        /// Grid column that holds each row's jump target; the counter is read from the column two
        /// places to its right.
        /// </summary>
        public int iJumpToCol;
        public bool bInternalScheduleRunner;
        /// <summary>
        /// Must be set before Load, which reads its Length.
        /// </summary>
        public string[] aryCounters;
        public GridView gridView;
        private System.ComponentModel.IContainer components;
        private LabelControl lblJumpTo;
        private LabelControl lblJumps;
        private TextEdit txtJumps;
        private LabelControl lblJumpCounter;
        private Button btnOK;
        private Button btnClear;
        private Button btnCancel;
        private ComboBox cboJumpCounter;
        private ComboBox cboJumpTo;
        public string strJumpTo = "";
        public string strJumps = "";
        public string strJumpCounter = "";
        public List<string> lstSteps = new List<string>();
        /// <summary>
        /// Maps a step label to its step number, so a target may be given as either a number or a
        /// label.
        /// </summary>
        public Dictionary<string, int> mapStepLabelNum = new Dictionary<string, int>();

        public DlgJumpSetup()
        {
            InitializeComponent();
        }

        private void DlgJumpSetup_Load(object sender, EventArgs e)
        {
            for (var i = 0; i < aryCounters.Length; i++)
            {
                cboJumpCounter.Items.Add(aryCounters[i]);
            }

            cboJumpCounter.DropDownStyle = ComboBoxStyle.DropDownList;

            for (var i = 0; i < lstSteps.Count; i++)
            {
                cboJumpTo.Items.Add(lstSteps[i]);
            }

            // FindStringExact returns -1 when strJumpTo is not in the list, which leaves no target
            // selected.
            cboJumpTo.SelectedIndex = cboJumpTo.FindStringExact(strJumpTo);
            txtJumps.Text = strJumps;
            cboJumpCounter.Text = strJumpCounter;

            // Counters are offered only when IsApplicationBattery is true; otherwise the counter
            // box stays disabled, and OK skips its empty check.
            if (!Console.Shared.INI.IsApplicationBattery())
            {
                lblJumpCounter.Enabled = false;
                cboJumpCounter.Enabled = false;
            }

            CenterToParent();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            strJumpTo = "";
            strJumps = "";
            strJumpCounter = "";
            DialogResult = DialogResult.OK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            strJumpTo = cboJumpTo.Text;
            strJumps = txtJumps.Text.Trim();
            strJumpCounter = cboJumpCounter.Text;

            var bGoodParse = true;
            // When all three inputs are empty, the dialog closes with OK and empty results, the
            // same as Clear.
            if (strJumpTo.Length > 0 || strJumps.Length > 0 || strJumpCounter.Length > 0)
            {
                // A numeric target is used as is; otherwise it is looked up as a label, so "7"
                // gives step 7 and a label gives its mapped step.
                if (!int.TryParse(strJumpTo, out int iJumpToRow))
                {
                    if (mapStepLabelNum.ContainsKey(strJumpTo))
                    {
                        iJumpToRow = mapStepLabelNum[strJumpTo];
                    }
                    else
                    {
                        bGoodParse = false;
                    }
                }

                // The target must be from 1 to iMaxSteps, and this bound is substituted into the
                // message.
                if (!bGoodParse || iJumpToRow < 1 || iJumpToRow > iMaxSteps)
                {
                    var strErr = Resources.ERR_JUMPSETUP_JUMPTO.Replace("{0}", iMaxSteps.ToString());
                    Solution.MsgBox(strErr, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                // The jump count must be a positive integer, so "0", "-2" and "abc" are all
                // rejected.
                bGoodParse = int.TryParse(strJumps, out int iJumps);
                if (!bGoodParse || iJumps < 1)
                {
                    Solution.MsgBox(Resources.ERR_JUMPSETUP_JUMPS, MessageBoxButtons.OK, MessageBoxIcon.None);
                    return;
                }

                if (strJumpCounter.Length == 0 && cboJumpCounter.Enabled)
                {
                    Solution.MsgBox(Resources.ERR_JUMPSTEP_COUNTER_EMPTY, MessageBoxButtons.OK, MessageBoxIcon.None);
                    cboJumpCounter.Focus();
                    return;
                }

                // A target equal to the current step takes the backward branch.
                if (iJumpToRow > iCurStep)
                {
                    //forward jump
                    if (!Console.Shared.INI.IsApplicationBattery())
                    {
                        strJumpCounter = "0";
                    }

                    // This only clears the combo; strJumpCounter already holds the chosen counter,
                    // so that value is still returned.
                    cboJumpCounter.SelectedIndex = -1;
                }
                else //backward jump
                {
                    if (!Console.Shared.INI.IsApplicationBattery())
                    {
                        //these applications don't use counters, so if backward jump, there should not be one
                        strJumpCounter = "0";
                        // Without counters, a backward jump is accepted here and skips the
                        // nested-loop check.
                        DialogResult = DialogResult.OK;
                        return;
                    }

                    //no backward jumps to an outer loop
                    var iCounterNum = FindCounterInNestedLoop(iJumpToRow);
                    if (iCounterNum > -1)
                    {
                        var strErr = Resources.ERR_JUMPSETUP_JUMPCOUNTER.Replace("{0}", strJumpCounter);

                        // The error names the conflicting step by its label when it has one, for
                        // example "\"Top\" (step 4)", and by number otherwise.
                        if (mapStepLabelNum.ContainsValue(iCounterNum))
                        {
                            var strLbl = mapStepLabelNum.FirstOrDefault(x => x.Value == iCounterNum).Key;
                            strErr = strErr.Replace("{1}", "\"" + strLbl + "\" (step " + iCounterNum + ")");
                        }
                        else
                        {
                            strErr = strErr.Replace("{1}", iCounterNum.ToString());
                        }

                        Solution.MsgBox(strErr, MessageBoxButtons.OK, MessageBoxIcon.None);
                        return;
                    }
                }
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks rows 1 to iMaxSteps, skipping the current step, for a case-insensitive counter
        /// match. It resolves each match's target like OK does, skips targets it cannot resolve,
        /// and returns the first overlapping row, or -1. For example, with the current step 10 and
        /// a jump back to 3, a row 6 jumping to 2 returns 6, because 6 is at least 3 and at most
        /// 10. A row 12 jumping to 11 does not, since neither 12 nor 11 is at most 10.
        /// </summary>
        private int FindCounterInNestedLoop(int iJumpToRow)
        {
            for (var r = 1; r <= iMaxSteps; r++)
            {
                // r is used as the grid row handle as well as the step number.
                if (r != iCurStep &&
                    string.Compare(gridView.GetRowCellValue(r, gridView.Columns[iJumpToCol + 2]).ToString(), strJumpCounter,
                        true) == 0)
                {
                    var strJmpTo = gridView.GetRowCellValue(r, gridView.Columns[iJumpToCol]).ToString();
                    var bGood = true;
                    if (!int.TryParse(strJmpTo, out int jmpToVar))
                    {
                        if (mapStepLabelNum.ContainsKey(strJmpTo))
                        {
                            jmpToVar = mapStepLabelNum[strJmpTo];
                        }
                        else
                        {
                            bGood = false;
                        }
                    }
                    
                    if (bGood)
                    {
                        var iRow = r;
                        if (iJumpToRow < iCurStep)
                        {
                            //a loop using the same counter reaches into the range between the jump-to row and the current row
                            if ((iRow >= iJumpToRow || jmpToVar >= iJumpToRow) &&
                                (iRow <= iCurStep || jmpToVar <= iCurStep))
                            {
                                return r;
                            }
                        }
                        else
                        {
                            //a loop using the same counter reaches into the range between the current row and the jump-to row
                            if ((iRow >= iCurStep || jmpToVar >= iCurStep) && (iRow <= iJumpToRow || jmpToVar <= iJumpToRow))
                            {
                                return r;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Cancel closes through its DialogResult without running a handler, so the public strings
        /// keep their incoming values. Enter and Escape map to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            lblJumpTo = new LabelControl();
            lblJumps = new LabelControl();
            txtJumps = new TextEdit();
            lblJumpCounter = new LabelControl();
            btnOK = new Button();
            btnClear = new Button();
            btnCancel = new Button();
            cboJumpCounter = new ComboBox();
            cboJumpTo = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)txtJumps.Properties).BeginInit();
            SuspendLayout();
            //
            // lblJumpTo
            //
            lblJumpTo.Location = new System.Drawing.Point(23, 37);
            lblJumpTo.Name = "lblJumpTo";
            lblJumpTo.Size = new System.Drawing.Size(65, 13);
            lblJumpTo.TabIndex = 0;
            lblJumpTo.Text = "Jump To Step";
            //
            // lblJumps
            //
            lblJumps.Location = new System.Drawing.Point(23, 80);
            lblJumps.Name = "lblJumps";
            lblJumps.Size = new System.Drawing.Size(68, 13);
            lblJumps.TabIndex = 2;
            lblJumps.Text = "Times to Jump";
            //
            // txtJumps
            //
            txtJumps.Location = new System.Drawing.Point(125, 77);
            txtJumps.Name = "txtJumps";
            txtJumps.Size = new System.Drawing.Size(113, 20);
            txtJumps.TabIndex = 3;
            //
            // lblJumpCounter
            //
            lblJumpCounter.Location = new System.Drawing.Point(23, 123);
            lblJumpCounter.Name = "lblJumpCounter";
            lblJumpCounter.Size = new System.Drawing.Size(39, 13);
            lblJumpCounter.TabIndex = 4;
            lblJumpCounter.Text = "Counter";
            //
            // btnOK
            //
            btnOK.Location = new System.Drawing.Point(16, 169);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 6;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // btnClear
            //
            btnClear.Location = new System.Drawing.Point(108, 169);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(75, 23);
            btnClear.TabIndex = 7;
            btnClear.Text = "Clear";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(btnClear_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(199, 169);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // cboJumpCounter
            //
            cboJumpCounter.FormattingEnabled = true;
            cboJumpCounter.Location = new System.Drawing.Point(125, 115);
            cboJumpCounter.Name = "cboJumpCounter";
            cboJumpCounter.Size = new System.Drawing.Size(113, 21);
            cboJumpCounter.TabIndex = 9;
            //
            // cboJumpTo
            //
            cboJumpTo.DropDownStyle = ComboBoxStyle.DropDownList;
            cboJumpTo.FormattingEnabled = true;
            cboJumpTo.Location = new System.Drawing.Point(125, 34);
            cboJumpTo.Name = "cboJumpTo";
            cboJumpTo.Size = new System.Drawing.Size(113, 21);
            cboJumpTo.TabIndex = 10;
            //
            // DlgJumpSetup
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(295, 217);
            Controls.Add(cboJumpTo);
            Controls.Add(cboJumpCounter);
            Controls.Add(btnCancel);
            Controls.Add(btnClear);
            Controls.Add(btnOK);
            Controls.Add(lblJumpCounter);
            Controls.Add(txtJumps);
            Controls.Add(lblJumps);
            Controls.Add(lblJumpTo);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgJumpSetup";
            ShowIcon = false;
            Text = "Jump Setup";
            Load += new EventHandler(DlgJumpSetup_Load);
            ((System.ComponentModel.ISupportInitialize)txtJumps.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}

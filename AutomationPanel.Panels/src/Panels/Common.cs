/*
 * Helpers for laying out child controls in a TableLayoutPanel as a single row (horizontal
 * stacking) or a single column (vertical stacking), for colouring realtime values by limit status,
 * and for dropping channel names onto a control. ResizeTableLayout rewrites the percentage styles,
 * and TransposeControls swaps each control's row and column when the stacking changes.
 * RemoveControl and TableAddHelper.Add keep the positions along the stacking axis contiguous and
 * in step with the order of the Controls collection. GetLimitColor reads the limit status field
 * and maps it through GetActiveLimitColor. The drag helpers read semicolon-separated text and
 * resolve the first name through the RDB lookup.
 */
using Console.Shared;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Console.Panels
{
    public class Common
    {
        static public Color LimitColorGreen  = Color.FromArgb(9, 172, 134);
        static public Color LimitColorYellow = Color.FromArgb(202, 180, 110);
        static public Color LimitColorRed    = Color.FromArgb(193, 98, 104);
        /// <summary>
        /// Read once, when the class statics are initialised, so later changes to the INI setting
        /// are not seen by GetLimitColor.
        /// </summary>
        static public bool  _ShowGreenLimit  = Shared.INI.ShowGreenLimit();

        /// <summary>
        /// Resize the TableLayoutPanel based on the Stacking type horizontal or vertical
        /// </summary>
        public static void ResizeTableLayout(ref TableLayoutPanel tableLayoutPanel1, STACKING_TYPE _Stacking)
        {
            // Suspending layout lets the panel lay itself out once at ResumeLayout, rather than
            // after every style added.
            tableLayoutPanel1.SuspendLayout();

            if (_Stacking == STACKING_TYPE.HORIZONTAL)
            {
                tableLayoutPanel1.ColumnStyles.Clear();
                // The loop adds a style for every column but the last, each at 100 divided by
                // ColumnCount; with 4 columns, three 25% styles are added.
                for (int x = 0; x < tableLayoutPanel1.ColumnCount - 1; x++)
                {
                    //create a new column style
                    ColumnStyle newColStyle = new ColumnStyle(SizeType.Percent, 100F / tableLayoutPanel1.ColumnCount);
                    //add the column style to the TableLayoutPanel
                    tableLayoutPanel1.ColumnStyles.Add(newColStyle);
                }
            }
            else
            {
                //row
                tableLayoutPanel1.RowStyles.Clear();
                for (int x = 0; x < tableLayoutPanel1.RowCount - 1; x++)
                {
                    //create a new row style
                    RowStyle newRowStyle = new RowStyle(SizeType.Percent, 100F / tableLayoutPanel1.RowCount);

                    //add the row style to the TableLayoutPanel
                    tableLayoutPanel1.RowStyles.Add(newRowStyle);
                }
            }

            tableLayoutPanel1.ResumeLayout();
        }
        /// <summary>
        /// Transpose the controls based on the Stacking type horizontal or vertical
        /// </summary>
        public static void TransposeControls(ref TableLayoutPanel tableLayoutPanel1, STACKING_TYPE _Stacking)
        {
            int ctCount = tableLayoutPanel1.Controls.Count;
            // With zero or one control there is nothing to transpose.
            if (ctCount <= 1)
            {
                return;
            }

            //remove black line issue
            if (_Stacking == STACKING_TYPE.HORIZONTAL)
            {
                // A single row means the controls already sit in horizontal order, so the swap is
                // skipped.
                if ( 1 == tableLayoutPanel1.RowCount)
                {
                    return;
                }
                else
                {
                    // Columns are grown to the old row count before moving controls, so that every
                    // swapped cell exists.
                    tableLayoutPanel1.ColumnCount = tableLayoutPanel1.RowCount;
                }
            }
            else
            {
                if (1 == tableLayoutPanel1.ColumnCount)
                {
                    return;
                }
                else
                {
                    tableLayoutPanel1.RowCount = tableLayoutPanel1.ColumnCount;
                }
            }

            foreach (Control ctl in tableLayoutPanel1.Controls)
            {
                TableLayoutPanelCellPosition pos1 = tableLayoutPanel1.GetCellPosition(ctl);

                int nRow = pos1.Row;
                // Row and column are swapped; a control at row 2, column 0 moves to row 0, column
                // 2.
                pos1.Row = pos1.Column;
                pos1.Column = nRow;

                tableLayoutPanel1.SetCellPosition(ctl, pos1);
            }

            // After the swap the unused axis collapses back to one row or column.
            if (_Stacking == STACKING_TYPE.HORIZONTAL)
            {
                tableLayoutPanel1.RowCount = 1;
            }
            else
            {
                tableLayoutPanel1.ColumnCount = 1;
            }
        }
        /// <summary>
        /// Remove the control from the panel
        /// </summary>
        public static bool RemoveControl(ref TableLayoutPanel tableLayoutPanel1, Control ctlRemove, STACKING_TYPE _Stacking)
        {
            // don't remove the last control in the panel
            if (1 == tableLayoutPanel1.Controls.Count)
            {
                // The panel is left untouched and false tells the caller that nothing was removed.
                return false;
            }

            tableLayoutPanel1.Controls.Remove(ctlRemove);

            //fix up the row/column
            for (int i = 0; i < tableLayoutPanel1.Controls.Count; i++)
            {
                Control ct = tableLayoutPanel1.Controls[i];

                if (_Stacking == STACKING_TYPE.HORIZONTAL)
                {
                    tableLayoutPanel1.SetColumn(ct, i);
                }
                else
                {
                    tableLayoutPanel1.SetRow(ct, i);
                }
            }

            int nControls = tableLayoutPanel1.Controls.Count;

            // One more cell than controls is kept on the stacking axis; 2 controls left when
            // horizontal give 1 row and 3 columns.
            int nRow    = _Stacking == STACKING_TYPE.HORIZONTAL ? 1 : nControls + 1;
            tableLayoutPanel1.RowCount = nRow;
            int nColumn = _Stacking == STACKING_TYPE.HORIZONTAL ? nControls + 1 : 1;
            tableLayoutPanel1.ColumnCount = nColumn;

            return true;
        }
        /// <summary>
        /// Restrict the value between the low and high values
        /// </summary>
        public static float RestrictValue(float flValue, float flLow, float flHigh)
        {
            // Raises the value to flLow first, then caps it at flHigh; (5, 0, 3) gives 3, and if
            // flLow exceeds flHigh the result is flHigh.
            return Math.Min(Math.Max(flValue, flLow), flHigh);
        }
        /// <summary>
        /// Get the color of the different limit status
        /// </summary>
        public static Color GetActiveLimitColor(float flLimitStatus)
        {
            Color clrLimit = Common.LimitColorGreen;

            // Thresholds: below 0.5 is green, from 0.5 to below 2.5 is yellow, from 2.5 to below
            // 4.5 is red; 3.0 gives red.
            if (flLimitStatus < 0.5f)
            {
                //green
                return Common.LimitColorGreen;
            }
            else if (flLimitStatus < 2.5f)
            {
                //yellow
                return Common.LimitColorYellow;
            }
            else if (flLimitStatus < 4.5f)
            {
                //red
                return Common.LimitColorRed;
            }

            // Statuses of 4.5 or more, and NaN (which fails every comparison), fall through to
            // green.
            return clrLimit;
        }
        /// <summary>
        /// Get the limit color
        /// </summary>
        public static Color GetLimitColor(RealtimeValue rv, Color clrInactive)
        {
            // The inactive colour is returned when rv is null, its limits are inactive, or the
            // limit status field cannot be read.
            Color clrLimit = clrInactive;

            // is this input limits active
            if ((null != rv) && (true == rv.LimitsActive))
            {
                float flLimitStatus = 0.0f;
                // get the limit status
                if (true == rv.GetFieldValue(RealtimeValue.RTField.LimitStatus, ref flLimitStatus, false))
                {
                    clrLimit = GetActiveLimitColor(flLimitStatus);

                    // When the setting hides green, a green result is compared by Color value and
                    // replaced by the inactive colour.
                    if (false == _ShowGreenLimit)
                    {
                        //don't show green limit
                        if (Common.LimitColorGreen == clrLimit)
                        {
                            //turn the color to the inactive color
                            clrLimit = clrInactive;
                        }
                    }
                }
            }

            return clrLimit;
        }

        /// <summary>
        /// Helper to Add Drag feature to a test panel
        /// </summary>
        public static void DragEnterChannelHelper(object oSender, DragEventArgs e)
        {
            // The do/while(false) acts as a block to break out of, leaving e.Effect unchanged.
            do
            {
                if (!e.Data.GetDataPresent(DataFormats.Text))
                {
                    break;
                }

                IDataObject oData = e.Data;
                string s = (string)e.Data.GetData(DataFormats.Text);
                string[]    names = s.Split(';');

                //remove any empty strings from the end
                int nLength = names.Length;
                // Trailing empty entries are trimmed; "Ch1;" splits into "Ch1" and "" and counts
                // as 1, while "Ch1;Ch2" counts as 2 and is not accepted.
                while (nLength > 0)
                {
                    if (String.IsNullOrEmpty(names[nLength - 1]))
                    {
                        nLength--;
                    }
                    else
                    {
                        break;
                    }
                }

                if (nLength == 1)
                {
                    // only 1 channel allow in this control
                    e.Effect = e.AllowedEffect;
                }
            }
            while (false);
        }

        /// <summary>
        /// Helper to Drop Drag feature to a test panel
        /// </summary>
        public static void DragDropChannelHelper(Control ctl, string csChannelProp, object oSender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.Text))
            {
                return;
            }

            //check the control for the property
            PropertyInfo pi = ctl.GetType().GetProperty(csChannelProp);

            if (null == pi)
            {
                return;
            }

            String s = e.Data.GetData(DataFormats.Text) as String;

            // Only the first name is used; "A;B" assigns "A".
            string[] names = !string.IsNullOrEmpty(s) ? s.Split(';') : null;
            string sChannel = (names != null && names.Length != 0) ? names[0] : string.Empty;

            if (!string.IsNullOrEmpty(sChannel))
            {
                //focus on first channel of the drag
                short sMBoard = -1;
                int nHandle = -1;

                // The handle starts at -1, so if the lookup leaves it unchanged the channel is
                // treated as not found and the property is not set.
                Shared.RDB.RDBGetHandle(sChannel, "Channel Name", ref sMBoard, ref nHandle);

                if (-1 != nHandle)
                {
                    // The property is given a string, so it must be settable and accept a string
                    // value.
                    pi.SetValue(ctl, sChannel, null);
                }
            }
        }
    }


    /// <summary>
    /// Inserts controls into a single-row or single-column TableLayoutPanel; GetPosition and
    /// SetPosition read and write the column when horizontal and the row when vertical.
    /// </summary>
    class TableAddHelper
    {
        private STACKING_TYPE _Stacking;
        public TableAddHelper( STACKING_TYPE Stacking )
        {
            _Stacking = Stacking;
        }
        private int GetPosition( TableLayoutPanel Panel, Control c)
        {
            if ( _Stacking == STACKING_TYPE.HORIZONTAL)
            {
                return Panel.GetColumn(c);
            }
            return Panel.GetRow(c);
        }
        private void SetPosition( TableLayoutPanel Panel, Control c, int nPos )
        {
            if (_Stacking == STACKING_TYPE.HORIZONTAL)
            {
                Panel.SetColumn(c, nPos );
            }
            else
            {
                Panel.SetRow(c, nPos);
            }
        }

        public void Add(TableLayoutPanel Panel, Control Item, Control addAfter)
        {
            Panel.Controls.Add(Item);

            //figure out where to add it
            if (null == addAfter)
            {
                //tack onto the end
                int nColumn = _Stacking == STACKING_TYPE.HORIZONTAL ? Panel.Controls.Count : 1;
                int nRow    = _Stacking == STACKING_TYPE.HORIZONTAL ? 1: Panel.Controls.Count;

                Panel.SetColumn(Item, nColumn - 1);
                Panel.SetRow(Item, nRow-1);
            }
            else
            {
                //add after index
                int nIndex = GetPosition( Panel, addAfter );

                // Every control past addAfter's position moves up by one to open a cell; Item,
                // just added without a position, reports -1 and is skipped by the check below.
                for ( int i = Panel.Controls.Count-1; i >= 0; i-- )
                {
                    Control ctlIndex = Panel.Controls[i];
                    //get row/column
                    int pos = GetPosition(Panel, ctlIndex);

                    if (pos >= 0)
                    {
                        if (pos > nIndex)
                        {
                            SetPosition( Panel, ctlIndex, pos + 1);    
                        }
                    }

                }

                //fix so we don't have the same row as everything
                if (_Stacking == STACKING_TYPE.HORIZONTAL)
                {
                    // The cross axis is set to 0 so that Item lines up with the others.
                    Panel.SetRow(Item, 0);
                }
                else
                {
                    Panel.SetColumn(Item, 0);
                }

                //add in after index
                SetPosition(Panel, Item, nIndex + 1);
                // The collection order is matched to the cell order, since RemoveControl renumbers
                // positions by collection index.
                Panel.Controls.SetChildIndex(Item, Panel.Controls.GetChildIndex(addAfter) + 1);
            }
        }

    }
}

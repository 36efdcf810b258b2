/*
 * Holds one lookup table: a list of lookup values with matching return values, tied to a channel
 * through XParam. The owning collection builds it from a "$TABLE" header line, passes each
 * following data line to AddLine, and calls BuildGridData at "$END-TABLE" to copy the parsed pairs
 * into a two-row DataTable. From then on the grid, not the xValues and yValues lists, is what gets
 * edited, checked by IsTableValid and written back by GetTableSaveString. After grid columns are
 * inserted or deleted, AdjustGridDataColumnNames makes column names match their positions again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using Console.Shared;

namespace SolutionData
{
    public class Lookup1DTable : SolutionItem, INotifyPropertyChanged
    {
        protected int _type;
        protected string _xparam = "";
        protected List<string> _Lines = new List<string>();
        
        /// <summary>
        /// Parallel to yValues by index; BuildGridData is the only reader of both lists.
        /// </summary>
        public List<string> xValues = new List<string>();
        public List<string> yValues = new List<string>();
        /// <summary>
        /// Row 0 holds lookup values and row 1 return values; column 0 holds the row labels and
        /// columns 1..n the data points. It stays null until BuildGridData runs, so the grid
        /// methods below need that call first.
        /// </summary>
        public DataTable gridData;
        public object LookupTableEditor;
        private UndoManager _UndoManager;

        private string _FilePath = "";
        private string _ModuleName = "";
        private string _ModuleID = "";

        public Lookup1DTable() { }

        public Lookup1DTable(Lookup1DTablesCollection Parent, string name)
        {
            Collection = Parent;
            Name = name;
        }

        /// <summary>
        /// Parses a header such as "$TABLE Flow type=2 xparam=FlowChan": Substring(6) drops the
        /// "$TABLE" marker, the text before "type=" becomes Name, the text between "type=" and
        /// "xparam=" becomes the type (0 if it is not a number), and the rest becomes XParam.
        /// Without "type=" nothing is taken from the line; with "type=" but no "xparam=" only Name
        /// is set.
        /// </summary>
        public Lookup1DTable(Lookup1DTablesCollection Parent, string line, bool dirty = false)
        {
            Collection = Parent;
            IsDirty = dirty;
            string name = line.Substring(6).Trim();
            int pos = name.IndexOf("type=");
            if (pos != -1)
            {
                Name = name.Substring(0, pos).Trim();
                int pos2 = name.IndexOf("xparam=");
                if (pos2 != -1)
                {
                    string sType = name.Substring(pos + 5, pos2 - pos - 5).Trim();
                    int n = 0;
                    int.TryParse(sType, out n);
                    type = n;
                    XParam = name.Substring(pos2 + 7).Trim();
                }

                return;
            }
            
            return;                            
        }

        /// <summary>
        /// A data line holds the return value first, then the lookup value. Spaces become tabs and
        /// the line is split at the first tab, and trimming drops the extra tabs, so "5  12"
        /// becomes "5\t\t12" and gives return 5 and lookup 12. A line with no separator is ignored
        /// and adds to no list.
        /// </summary>
        public void AddLine(string line)
        {
            line = line.Trim().Replace(" ", "\t");
            int Index = line.IndexOf("\t");
            if (Index == -1)
            {
                return;
            }
            _Lines.Add(line);

            yValues.Add(line.Substring(0, Index).Trim());
            xValues.Add(line.Substring(Index + 1).Trim());
        }

        public void BuildGridData()
        {
            gridData = new DataTable();
            // One column per data point, plus column 0 for the labels; three points give Column0
            // to Column3.
            for (int i = 0; i <= xValues.Count; i++)
            {
                string columnName = "Column" + i.ToString();
                gridData.Columns.Add(columnName);
                gridData.Columns[i].Caption = "";
            }

            // Row order matters: IsTableValid and GetTableSaveString read row 0 as lookup values
            // and row 1 as return values.
            DataRow row1 = gridData.NewRow();
            DataRow row2 = gridData.NewRow();
            row1.SetField(gridData.Columns[0], Resources.LOOKUP_VALUE);
            row2.SetField(gridData.Columns[0], Resources.RETURN_VALUE);
            for (int i = 1; i <= xValues.Count; i++)
            {
                row1.SetField(gridData.Columns[i], xValues[i - 1]);
                row2.SetField(gridData.Columns[i], yValues[i - 1]);
            }

            gridData.Rows.Add(row1);
            gridData.Rows.Add(row2);
        }

        /// <summary>
        /// Inserts numAdd columns at idxCol, or appends them when idxCol is -1, and fills each one
        /// with the given lookup and return values. New names start at the current column count so
        /// they never clash with an existing name. After SetOrdinal the names no longer follow
        /// positions: inserting one column at 1 in a four-column grid gives Column0, Column4,
        /// Column1, Column2, Column3.
        /// </summary>
        public void AddGridDataColumn(int idxCol, int numAdd, string xValue, string yValue)
        {
            int numCol = gridData.Columns.Count;
            if (idxCol == -1)
            {
                idxCol = numCol;
            }
            for (int i = 0; i < numAdd; i++)
            {
                string columnName = "Column" + (numCol + i).ToString();
                DataColumn colAdd = gridData.Columns.Add(columnName);
                colAdd.Caption = "";
                colAdd.SetOrdinal(idxCol + i);
                gridData.Rows[0].SetField(columnName, xValue);
                gridData.Rows[1].SetField(columnName, yValue);
            }
        }

        public void DeleteGridDataColumn(int idx)
        {
            gridData.Columns.RemoveAt(idx);
        }

        /// <summary>
        /// Renames each column to "Column" plus its index. A direct rename could take a name still
        /// held by a later column: in the order Column0, Column4, Column1, renaming index 1 to
        /// Column1 would duplicate the existing Column1, and DataTable rejects duplicate names. For
        /// that reason every column first gets a temporary "xx" name.
        /// </summary>
        public void AdjustGridDataColumnNames()
        {
            for (int i = 0; i < gridData.Columns.Count; i++)
            {
                gridData.Columns[i].ColumnName = "xx" + i.ToString();
            }
            for (int i = 0; i < gridData.Columns.Count; i++)
            {
                gridData.Columns[i].ColumnName = "Column" + i.ToString();
            }
        }

        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string XParam
        {
            get
            {
                return _xparam;
            }
            set
            {
                _xparam = value;
            }
        }

        public string FilePath
        {          
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }

        public string ModuleName
        {
            get
            {
                return _ModuleName;
            }
            set
            {
                _ModuleName = value;
            }
        }

        public string ModuleID
        {
            get
            {
                return _ModuleID;
            }
            set
            {
                _ModuleID = value;
            }
        }

        public Lookup1DTablesCollection Parent { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public override ReloadResult Reload()
        {
            return ReloadResult.Unsupported;
        }

        /// <summary>
        /// Created on first use; its parent is the collection's undo manager, or null when the
        /// table has no collection.
        /// </summary>
        public override UndoManager UndoManager
        {
            get
            {
                if (_UndoManager == null)
                {
                    _UndoManager = new UndoManager();
                    _UndoManager.Parent = Collection != null ? Collection.UndoManager : null;
                }
                return _UndoManager;
            }
        }

        public bool IsValidLookupChannel(string strChan, bool bShowMsg)
        {
            return true;
        }

        /// <summary>
        /// Checks the grid in this order and stops at the first failure, after showing its message:
        /// at least one data column; every lookup and return cell non-empty and parseable as a
        /// double in the current culture; lookup values strictly ascending; a non-empty XParam; and
        /// an XParam that RDBGetHandle resolves with a zero result.
        /// </summary>
        public bool IsTableValid()
        {
            List<double> valueCheck = new List<double>();
            if (gridData.Columns.Count <= 1)
            {
                Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_EMPTY, DisplayName));
                return false;
            }
            double dblResult = 0.0;
            for (int i = 1; i < gridData.Columns.Count; i++)
            {
                string strCell = gridData.Rows[0][i].ToString();               
                if (strCell.Length == 0 || !Double.TryParse(strCell, out dblResult))
                {
                    Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_LOOKUPVALUE, DisplayName));
                    return false;
                }
                strCell = gridData.Rows[1][i].ToString();
                if (strCell.Length == 0 || !Double.TryParse(strCell, out dblResult))
                {
                    Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_RETURNVALUE, DisplayName));
                    return false;
                }
                valueCheck.Add(dblResult);
            }
            for (int i = 2; i < gridData.Columns.Count; i++)
            {
                double dblLastValue = Convert.ToDouble(gridData.Rows[0][i - 1]);
                double dblCurValue = Convert.ToDouble(gridData.Rows[0][i]);
                if (dblLastValue >= dblCurValue)
                {
                    Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_ASCENDING, DisplayName, gridData.Rows[0][i - 1], gridData.Rows[0][i]));
                    return false;
                }
            }
            if (XParam.Length == 0)
            {
                Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_NO_CHANNEL, DisplayName));
                return false;
            }

            short sIO = 0;
            int hChannel = 0;
            if (RDB.RDBGetHandle(XParam, "Channel Name", ref sIO, ref hChannel) != 0)
            {
                Solution.MsgBox(String.Format(Resources.ERR_LOOKUP_TABLE_INVALID_CHANNEL, DisplayName)); 
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces the layout the loader reads: a "$TABLE name type=N xparam=X" header, one
        /// "return&lt;TAB&gt;lookup" line per data column, then "$END-TABLE". Values come from
        /// gridData, so BuildGridData must have run first.
        /// </summary>
        public string[] GetTableSaveString()
        {
            List<string> tableString = new List<string>();
            string str = "$TABLE " + DisplayName + " type=" + type.ToString() + " xparam=" + XParam;
            tableString.Add(str);
            for (int i = 1; i < gridData.Columns.Count; i++)
            {
                str = gridData.Rows[1][i]?.ToString() + "\t" + gridData.Rows[0][i]?.ToString();
                tableString.Add(str);
            }
            tableString.Add("$END-TABLE");
            return tableString.ToArray();
        }
    }
}

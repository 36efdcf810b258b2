/*
 * Models a two-dimensional lookup table kept as a tab-separated text file of rows of string cells.
 * Row 0 holds the column axis, column 0 holds the row axis, and cell (0,0) holds the label "Y/X".
 * A companion file with the same name and the extension "2dc" may hold up to four lines: X
 * channel, Y channel, result channel and rate. That file exists only while EnableProperties is
 * true. During a solution save the table is first validated: both axes must be strictly increasing
 * numbers and every cell must be numeric. Edits go through SetCell, and Paste records them as
 * UndoSetCell items in a single batch. The NumCols and NumRows setters pad or truncate the rows to
 * the new size.
 */
using Console;
using Console.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
	#region [ LookupTableRow ]

	[global::System.Serializable()]
	public class LookupTable : ListSolutionFile<LookupTable.Row>
	{
		/// <summary>
		/// Rows can differ in length after a load; NumCols is set to the widest row.
		/// </summary>
		public class Row : List<string>
		{
		}

		#region [ LookupTable ]

		public LookupTable() : base()
		{
		}

		#endregion

		#region [ Read Only DataGridSource ]

		/// <summary>
		/// Set during Load when any line starts with '!', and never cleared in this class. While it
		/// is set, ReadOnly reads true and its setter is ignored.
		/// </summary>
		private bool _HasHeaders;
		public bool HasHeaders
		{
			get
			{
				return _HasHeaders;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				if (HasHeaders) return true;
				return base.ReadOnly;
			}
			set
			{
				if (HasHeaders) return;
				base.ReadOnly = value;
			}
		}

		#endregion

		#region [ Serialization ]

		/// <summary>
		/// A missing or unreadable "Properties" entry is swallowed and passed on as null, which
		/// turns the properties off.
		/// </summary>
		public LookupTable(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			string[] lines = null;
			try
			{
				lines = info.GetValue("Properties", typeof(string[])) as string[];
			}
			catch (Exception)
			{
			}
			LoadProperties(lines);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The entry is written only when properties are enabled, matching the tolerant read in
			// the constructor above.
			if (EnableProperties)
			{
				string[] lines = SaveProperties();
				if (lines != null)
				{
					info.AddValue("Properties", lines);
				}
			}
		}

		#endregion

		#region [ Load, PropertiesFilePath, Save ]

		/// <summary>
		/// While true, Load reads neither the table nor the properties file, starts with empty rows
		/// and reports success.
		/// </summary>
		public bool InCreateNew;

		public override bool Load(string NewFilePath)
		{
			if (IsLoaded) return true;
			if (NewFilePath == null) NewFilePath = FilePath;
			bool success = false;
			string[] lines = null;

			try
			{
				// Read table file
				if (InCreateNew)
				{
					lines = null;
					success = true;
				}
				else
				{
					// A read failure is swallowed: lines stays null and success stays false, but
					// the rows are still reset to an empty list below.
					lines = File.ReadAllLines(NewFilePath, Encoding.Default);
				}
			}
			catch (Exception) { }

			this._Rows = new BindingList<LookupTable.Row>();
			this._Rows.AllowNew = true;

			if (lines != null)
			{
				int numCols = 0;
				foreach (string line in lines)
				{
                    // A leading '!' marks a header line, and that line is still stored as a row.
                    if (line.Length >= 1 && '!' == line[0])
                    {
                        _HasHeaders = true;
                    }
                    
                    var row = new Row();
					string[] xx = line.Split('\t');
					row.AddRange(xx.ToList());
					// The widest line sets the column count; lines of 3 and 5 fields give 5.
					// Shorter rows are not padded here. The backing fields are set directly, which
					// skips the padding and Update00 that the property setters would do.
					if (row.Count > numCols) numCols = row.Count;
					_Rows.Add(row);
				}
				this._NumCols = numCols;
				this._NumRows = _Rows.Count;
				success = true;
			}

			// Read property file
			string PropFilePath = PropertiesFilePath(NewFilePath);
			// If the properties file exists but cannot be read, it is marked unreadable so that
			// Save will not delete it. If no file is there, properties are turned off.
			if (!InCreateNew && File.Exists(PropFilePath))
			{
				try
				{
					lines = File.ReadAllLines(PropFilePath);
					LoadProperties(lines);
					_PropertiesUnreadable = false;
				}
				catch (Exception) { _PropertiesUnreadable = true; }
			}
			else
			{
				EnableProperties = false;
				_PropertiesUnreadable = false;
			}
			return success;
		}

		public string PropertiesFilePath(string FilePath)
		{
			if (string.IsNullOrEmpty(FilePath))
			{
				FilePath = this.FilePath;
			}
			// For example, "Maps\a.2dt" becomes "Maps\a.2dc". A path with no dot, or a dot only at
			// position 0, gives "".
			int pos = FilePath.LastIndexOf('.');
			if (pos <= 0)
				return "";
			return FilePath.Substring(0, pos + 1) + "2dc";
		}

		public override bool Save(string NewFilePath)
		{
			// Validation runs only during a solution-wide save. An invalid table shows "name:
			// message" and is not written.
			if (Solution.IsSaving)
			{
				string mesg = Validate();
				if (!string.IsNullOrEmpty(mesg))
				{
					var name = Path.GetFileName(FilePath);
					Solution.MsgBox(string.Format("{0}: {1}", name, mesg), MessageBoxButtons.OK, MessageBoxIcon.None, null);
					return false;
				}
			}
			if (NewFilePath == null) NewFilePath = FilePath;
			bool success = false;
			// Each row is written tab-joined. The properties path is derived from NewFilePath, and
			// exceptions from writing are not caught here.
			using (var stream = new StreamWriter(NewFilePath, false, Encoding.Default))
			{
				foreach (var row in _Rows)
				{
					stream.WriteLine(string.Join("\t", row));
				}
				stream.Close();
				string propFilePath = PropertiesFilePath(NewFilePath);
				if (!EnableProperties)
				{
					// Delete properties file if it exists
					if (File.Exists(propFilePath) && !_PropertiesUnreadable)
					{
						File.Delete(propFilePath);
					}
				}
				else if (EnableProperties)
				{
					// Save properties file
					string[] lines = SaveProperties();
					SolutionFile.WriteAllLines(propFilePath, lines, false, true);
				}
				success = true;
			}
			return success;
		}

		#endregion

		#region [ Properties ]

		public bool EnableProperties { get; set; }
		private bool _PropertiesUnreadable;
		public string XChannel { get; set; }
		public string YChannel { get; set; }
		public string ResultChannel { get; set; }
		public string Rate { get; set; }

		/// <summary>
		/// Lines are mapped by position, and a shorter array leaves the later properties as they
		/// were. Any non-empty array turns properties on, and null or empty turns them off.
		/// </summary>
		private void LoadProperties(string[] Lines)
		{
			bool hasSome = false;
			if (Lines != null && Lines.Length > 0)
			{
				hasSome = true;
				if (Lines.Length >= 1) XChannel = Lines[0];
				if (Lines.Length >= 2) YChannel = Lines[1];
				if (Lines.Length >= 3) ResultChannel = Lines[2];
				if (Lines.Length >= 4) Rate = Lines[3];
			}
			EnableProperties = hasSome;
		}

		private string[] SaveProperties()
		{
			if (!EnableProperties) return null;
			// The four values always come in the order that LoadProperties reads back.
			return new string[] { XChannel, YChannel, ResultChannel, Rate };
		}

		#endregion

		#region [ Validate ]

		/// <summary>
		/// Returns the first error message, or null if the table is valid. Index 0 is skipped
		/// because it is the corner cell. A header row of "Y/X 1 2 2" fails at column 3, since 2 is
		/// not greater than 2. Bounds come from NumCols and NumRows, so a cell missing from a short
		/// row also fails.
		/// </summary>
		private string Validate()
		{
			string str = null;
			double prev = double.MinValue;
			double val;
			for (int c = 1; c < NumCols; c++)
			{
				if (!GetCell(c, 0, ref str) || !double.TryParse(str, out val) || val <= prev)
				{
					return string.Format(Resources.ERR_TABLE_INVALID_COLUMN, c);
				}
				prev = val;
			}
			prev = double.MinValue;
			for (int r = 1; r < NumRows; r++)
			{
				if (!GetCell(0, r, ref str) || !double.TryParse(str, out val) || val <= prev)
				{
					return string.Format(Resources.ERR_TABLE_INVALID_ROW, r);
				}
				prev = val;
			}
			for (int c = 1; c < NumCols; c++)
			{
				for (int r = 1; r < NumRows; r++)
				{
					if (!GetCell(c, r, ref str) || !double.TryParse(str, out val))
					{
						return string.Format(Resources.ERR_TABLE_INVALID_CELL, c, r);
					}
				}
			}
			return null;
		}

		#endregion

		#region [ GetCell, SetCell ]

		public bool GetCell(int Col, int Row, ref string Value)
		{
			// Bounds are checked against the real row rather than NumCols, and the value returned
			// is trimmed.
			if (Row < 0 || Row >= _Rows.Count) return false;
			var row = _Rows[Row];
			if (Col < 0 || Col >= row.Count) return false;
			Value = row[Col].Trim();
			return true;
		}

		public bool SetCell(int Col, int Row, string Value)
		{
			// Bounds are checked against NumCols and NumRows, then missing rows and cells are
			// padded so the target exists. The value is stored trimmed.
			if (Col < 0 || Col >= NumCols) return false;
			if (Row < 0 || Row >= NumRows) return false;
			while (Rows.Count <= Row) Rows.Add(new Row());
			var row = Rows[Row];
			while (row.Count <= Col) row.Add("");
			row[Col] = Value.Trim();
			return true;
		}

		#endregion

		#region [ Paste ]

		public bool Paste(int Col, int Row, int SelCols, int SelRows, string Text, UndoManager mgr)
		{
			bool ret = false;
			// The batch lets one undo revert the whole paste. The text is split into lines and
			// tabs and clipped to both the selection and the table edge; 3x3 text pasted into a
			// 2x2 selection sets only the top-left 2x2 cells. Each change is applied with
			// UndoRedo(false) before it is recorded.
			mgr.BatchBegin(false);
			var srcRows = Text.Replace("\r\n", "\n").Split('\n');
			for (int r = 0; r < srcRows.Length; r++)
			{
				if (r >= SelRows) break;
				if (Row + r >= NumRows) break;
				var srcRow = srcRows[r];
				var srcCols = srcRow.Split('\t');
				for (int c = 0; c < srcCols.Length; c++)
				{
					if (c >= SelCols) break;
					if (Col + c >= NumCols) break;
					var srcCol = srcCols[c];
					var oldVal = "";
					GetCell(Col + c, Row + r, ref oldVal);
					var UndoSetCell = new UndoSetCell();
					UndoSetCell.LookupTable = this;
					UndoSetCell.Col = Col + c;
					UndoSetCell.Row = Row + r;
					UndoSetCell.OldValue = oldVal;
					UndoSetCell.NewValue = srcCol;
					UndoSetCell.UndoRedo(false);
					mgr.Add(UndoSetCell);
					ret = true;
				}
			}
			mgr.BatchEnd();
			return ret;
		}

		#endregion

		#region [ Undo items ]

		public class UndoSetCell : IUndoItem
		{
			public LookupTable LookupTable;

			public int Col;
			public int Row;
			public string OldValue;
			public string NewValue;

			/// <summary>
			/// Undo restores OldValue, and redo reapplies NewValue, both through SetCell.
			/// </summary>
			public bool UndoRedo(bool Undo)
			{
				var val = (Undo) ? OldValue : NewValue;
				LookupTable.SetCell(this.Col, this.Row, val);
				return true;
			}
		}

		public class UndoResize : IUndoItem
		{
			public LookupTable LookupTable;

			public byte[] Old;
			public byte[] New;

			/// <summary>
			/// Restores a whole-table byte snapshot. IsLoaded is cleared first because Load in this
			/// class returns at once while the table is loaded.
			/// </summary>
			public bool UndoRedo(bool Undo)
			{
				LookupTable.IsLoaded = false;
				LookupTable.LoadFromBytes((Undo) ? Old : New);
				return true;
			}
		}

		#endregion

		#region [ Resize ]

		private int _NumCols;
		public int NumCols
		{
			get
			{
				return _NumCols;
			}
			set
			{
				// Every row is truncated or padded to exactly the new width, and then the corner
				// label is refreshed.
				_NumCols = value;
				foreach (var row in Rows)
				{
					if (row.Count > _NumCols)
					{
						row.RemoveRange(_NumCols, row.Count - _NumCols);
					}
					while (row.Count < _NumCols)
					{
						row.Add("");
					}
				}
				Update00();
			}
		}

		private int _NumRows;
		public int NumRows
		{
			get
			{
				return _NumRows;
			}
			set
			{
				// Rows are removed from the end, or appended already padded to the current width.
				_NumRows = value;
				while (Rows.Count > _NumRows)
				{
					Rows.RemoveAt(Rows.Count - 1);
				}
				while (Rows.Count < _NumRows)
				{
					var row = new Row();
					while (row.Count < _NumCols) row.Add("");
					Rows.Add(row);
				}
				Update00();
			}
		}

		/// <summary>
		/// An empty corner cell is filled with "Y/X", but only if that cell exists.
		/// </summary>
		private void Update00()
		{
			string str = "";
			if (GetCell(0, 0, ref str) && string.IsNullOrEmpty(str))
			{
				SetCell(0, 0, "Y/X");
			}
		}

		#endregion

		#region [ Find ]

		public override void Find(FindParams Params, List<FindItem> Found)
		{
			// Every cell is checked against each search text. When replacing, the cell is
			// rewritten directly and not through SetCell or the undo manager, and the match count
			// is added up. Otherwise each hit is recorded with its row and column.
			if (!IsLoaded) Load(null);
			if (_Rows == null) return;
			foreach (string SearchText in Params.SearchText)
			{
				for (int row = 0; row < _Rows.Count; row++)
				{
					for (int col = 0; col < _Rows[row].Count; col++)
					{
						string str = _Rows[row][col];
						List<int> found = Console.Shared.FindHelper.FindChanInLine(str, SearchText,
							Params.FindType);
						if (found != null && found.Count > 0)
						{
							if (Params.IsReplacing)
							{
								int dummy = 0;
								Console.Shared.FindHelper.ReplaceChanInLine(ref str, SearchText, Params.ReplaceText,
									found, ref dummy);
								_Rows[row][col] = str;
								Params.ReplaceCount += found.Count;
							}
							else
							{
								Found.Add(new LookupTableFindItem(this, row, col, str));
							}
						}
					}
				}
			}
		}

		#endregion

	}

	#endregion

	#region [ LookupTableFindItem ]

	public class LookupTableFindItem : FindItem
	{
		/// <summary>
		/// The find item keeps the row and column so the editor can go to the matching cell.
		/// </summary>
		public LookupTable LookupTable { get { return Item as LookupTable; } }

		public int iRow, iCol;

		public LookupTableFindItem(LookupTable Item, int Row, int Col, string LineText)
		{
			this.Item = Item;
			this.iRow = Row;
			this.iCol = Col;
			this.Text = LineText;
			this.Description = string.Format(Resources.FIND_MAPTABLE_EDITOR, Item.Name, Row, Col);
		}
	}

	#endregion

}

/*
 * Loads a tab-separated list of control modes into a bindable list with one row per line, and
 * writes the rows back in the same form. Save refuses to write if any row lacks PIDGroup1,
 * PIDGroup2 or ModeSwitchProcedure, and shows a message instead. After a successful write it also
 * copies the file with TORSANORUtil.CopyRemoteSupportFile. Find loads the rows first and then lets
 * each row add its own matches. Rows added through the binding list are built from a line of two
 * tab characters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;

using Console;
using Console.Shared;
using System.Windows.Forms;


namespace SolutionData
{
	#region [ ControlModes ]

	[Serializable()]
	public class ControlModes : ListSolutionFile<ControlModesRow>
	{
		#region [ Creator and Linkers ]

		public string CopyPasteFormat { get { return ""; } }

		public object AddNew(string SubDir, object Clone)
		{
			return null;
		}

		public void Remove(object Item)
		{
		}

		public object Items { get; }

		#endregion

		#region [ Find ] 

		/// <summary>
		/// Loading first means a search on a file not yet opened still has rows to look at.
		/// </summary>
		public override void Find(FindParams Params, List<FindItem> Found)
		{
			Load(null);
			foreach (var row in Rows)
			{
				row.Find(Params, Found);
			}
		}

		#endregion

		#region [ Load, Save ]


		public override bool Load(string LoadFilePath)
		{
			if (IsLoaded) return true;
			if (LoadFilePath == null) LoadFilePath = FilePath;
			// The list is replaced on every real load. AddingNew is hooked so rows created by a
			// grid get this parent and an empty line.
			this._Rows = new BindingList<ControlModesRow>();
			this._Rows.AllowNew = true;
			this._Rows.AddingNew += _Rows_AddingNew;
			try
			{
				// Encoding.Default is the system's ANSI code page. Any exception while reading or
				// building rows makes Load return false, and IsDirty is then left as it was.
				foreach (string line in File.ReadAllLines(LoadFilePath, Encoding.Default))
				{
					var row = new ControlModesRow(this, line);
					_Rows.Add(row);
				}
			}
			catch (Exception)
			{
				return false;
			}
			IsDirty = false;
			return true;
		}

		public override bool Save(string NewFilePath)
		{
			if (NewFilePath == null) NewFilePath = FilePath;
			var lines = new List<string>();
			if (this._Rows != null)
			{
				foreach (var row in this._Rows)
				{
					// The first incomplete row stops the save before anything is written, so the
					// file on disk keeps its earlier content.
					if(String.IsNullOrWhiteSpace(row.PIDGroup1) || String.IsNullOrWhiteSpace(row.PIDGroup2) || String.IsNullOrWhiteSpace(row.ModeSwitchProcedure))
					{
						Solution.MsgBox(SolutionData.Properties.Resources.CONTROL_MODES_EMPTY_VALUES, MessageBoxButtons.OK, MessageBoxIcon.None, null);
						return false;
					}

					lines.Add(row.ToString());
				}
			}
			try
			{
				// If either the write or the remote copy throws, Save returns false.
				SolutionFile.WriteAllLines(NewFilePath, lines.ToArray(), false, true);
				TORSANORUtil.CopyRemoteSupportFile(NewFilePath);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		#endregion

		private void _Rows_AddingNew(object sender, AddingNewEventArgs e)
		{
			// The two tabs form the line for a new, blank row.
			e.NewObject = new ControlModesRow(this, "\t\t");
		}
	}

	#endregion

}

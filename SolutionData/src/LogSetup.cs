/*
 * Loads log setup rows from a tab-delimited data file under the solution directory into a bindable
 * list, the first time Rows is read. Load runs once, since IsLoaded only checks whether the list
 * exists. Dirty state is kept through SolutionCollectionHelper.
 */
namespace SolutionData
{
	using Console.Shared;
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Text;
	using System.Windows;

	public class LogSetup: ISolutionCollection
	{
		#region Members

		private UndoManager _UndoManager;
		private BindingList<LogSetupRow> _Rows;

		#endregion

		#region Methods

		public object AddNew(string SubDir, object Clone)
		{
			return null;
		}

		public void Remove(object Item)
		{
		}

		public bool Save()
		{
			return false;
		}

		#endregion

		#region Properties

		public object Items => null;

		public object FindItem(string LogName,
			FindItemReason Reason = FindItemReason.Find)
		{
			return null;
		}

		public bool IsDirty
		{
		get
		{
			// Before loading it reports clean, so reading IsDirty never triggers a file read.
			if (!IsLoaded) return false;
			return SolutionCollectionHelper.GetDirty(this);
		}
		set
		{
			SolutionCollectionHelper.SetDirty(this, value);
		}
		}

		public string CopyPasteFormat => "";

		public bool IsLoaded => _Rows != null;

		public BindingList<LogSetupRow> Rows
		{
		get
		{
			Load();
			return _Rows;
		}
		}

		public bool Load()
		{
			if(IsLoaded) return true;
			// The list is assigned before reading, so if the read throws, the rows read so far
			// remain and later calls return true without retrying.
			_Rows = new BindingList<LogSetupRow>();
			_Rows.AllowNew = true;
			_Rows.AddingNew += Rows_AddingNew;

			try
			{
				foreach(string Line in File.ReadAllLines(
					Path.Combine(Solution.Dir, "Data\\LogSetup.dat"),
					Encoding.Default))
				{
					LogSetupRow LogSetup = new LogSetupRow(this, Line);
					_Rows.Add(LogSetup);
				}
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}

		private void Rows_AddingNew(object sender, AddingNewEventArgs e)
		{
			// Rows added through binding start from an empty line, giving one empty field.
			e.NewObject = new LogSetupRow(this, "");
		}

		public UndoManager UndoManager
		{
		get
		{
			// Created on first access.
			if(_UndoManager == null) _UndoManager = new UndoManager();
			return _UndoManager;
		}
		}

		#endregion
	}
}

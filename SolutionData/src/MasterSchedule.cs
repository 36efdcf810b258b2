/*
 * Wraps a MasterScheduleData object that is loaded on demand. The schedule counts as loaded
 * exactly when that data exists, and setting IsLoaded to false drops the data so the next access
 * to Data reloads it. Save refuses locked files and reports circular references. PrepareForExport
 * rewrites the exported XML copy so that each step task's condition reference carries the matching
 * step condition's VCL expression. The rename methods push condition name and label changes into
 * every step task. ReloadPanel asks a running AutomationPanel to reload this file. Find searches
 * and optionally replaces text in step fields, task arguments and condition expressions.
 */
using Console;
using Console.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using PanelsResources = Console.PanelsResources;
using System.Diagnostics;

namespace SolutionData
{
	#region [ MasterSchedule ]

	[global::System.Serializable()]
	public class MasterSchedule : SolutionFile
	{
		private MasterScheduleData _Data;

		public MasterSchedule() : base()
		{
		}

		public MasterSchedule(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region [ IsLoaded, Data ]

		/// <summary>
		/// IsLoaded cannot be forced to true; setting it to false only discards the loaded data.
		/// </summary>
		public override bool IsLoaded { get { return _Data != null; } set
			{
				if (value) return;
				if (!IsLoaded) return;
				_Data = null;
			} }

		/// <summary>
		/// Reading Data loads the file on first use.
		/// </summary>
		public MasterScheduleData Data { get { if (!IsLoaded) Load(null); return _Data; } }

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
				// The data's name is kept in step with the file name whenever the name or path
				// changes.
				if (_Data != null) _Data.name = Name;
			}
		}

		public override string RelativeFilePath
		{
			get
			{
				return base.RelativeFilePath;
			}
			set
			{
				base.RelativeFilePath = value;
				if (_Data != null) _Data.name = Name;
			}
		}

		#endregion

		#region [ Load, Save ]

		public override bool Load(string NewFilePath)
		{
			if (IsLoaded) return true;
			if (NewFilePath == null) NewFilePath = FilePath;
			// A missing file is not an error: it gives an empty schedule and success. Sharing the
			// undo manager makes edits to the data undoable on this file.
			_Data = new MasterScheduleData(0);
			_Data.UndoManager = this.UndoManager;
			bool success = true;
			if (File.Exists(NewFilePath))
			{
				success = _Data.Load(NewFilePath);
			}
			IsDirty = false;
			return success;
		}

		public override bool Save(string NewFilePath)
		{
			// A schedule that was never loaded has no data and so is not saved.
			if (!IsLoaded) return false;
			// Save
			if (NewFilePath == null) NewFilePath = FilePath;
			// If the file is locked, fail
			if (SolutionFile.IsLocked(NewFilePath, "MasterSchedules"))
			{
				Solution.MsgBox(string.Format(Resources.MASTER_SCHEDULE_LOCKED, NewFilePath), MessageBoxButtons.OK, MessageBoxIcon.None, null);
				return false;
			}
			// Only a circular reference gets a message here. Any other result that is not OK
			// returns false without one.
			var result = _Data.Save(NewFilePath, null, false);
			if (MasterScheduleData.SaveResult.CircularReference == result)
			{
				Solution.MsgBox(string.Format("{0}: {1}", Name, PanelsResources.MASTER_SCHEDULE_ERROR_CIRCULAR_REFERENCE), MessageBoxButtons.OK, MessageBoxIcon.None, null);
			}
			return result == MasterScheduleData.SaveResult.OK;
		}

		public override bool PrepareForExport(ExportParams Params)
		{
			try
			{
				bool changed = false;
				XmlDocument XmlDoc = new XmlDocument();
				XmlDoc.Load(Params.TempFilePath);
				// This works on the temporary export copy. Each condition holds a file reference,
				// and its name without the extension is used to look up the step condition.
				// Conditions that do not resolve are left unchanged.
				foreach (XmlNode node in XmlDoc.SelectNodes("masterschedule/steps/step/steptasks/steptask"))
				{
					var condition = Xml.ReadChildElement<string>(node, "condition", "");
					if (!string.IsNullOrEmpty(condition))
					{

						var localConditionName = "";
						try
						{
							localConditionName = Path.GetFileNameWithoutExtension(condition);
						}
						catch (Exception)
						{
							// A condition value that is not a valid path skips just that node.
							continue;
						}

						var stepCondition = Solution.StepConditions.FindItem(localConditionName, FindItemReason.Find) as StepCondition;

						if (stepCondition != null)
						{
							stepCondition.Load(null);
							Xml.WriteChildElement(node, "condition", stepCondition.VCLExpression);
							changed = true;
						}
					}
				}
				if (changed)
				{
					// The file is rewritten only when something changed, using
					// MasterScheduleData's writer settings. Any exception returns false and leaves
					// RemoteFolder unset.
					using (XmlWriter XmlWrt = MasterScheduleData.GetXmlWriter(Params.TempFilePath))
					{
						XmlDoc.Save(XmlWrt);
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
			Params.RemoteFolder = "MasterSchedule";
			return true;
		}

		#endregion

		

		/// <summary>
		/// Expects the schedule to be loaded, since it reads _Data directly. Both tasks of every
		/// step are checked.
		/// </summary>
		public void PropageStepConditionLabelChange(string strOld, string strNew, string strFileName)
		{
			for (int i = 0; i < _Data.Steps.Count; i++)
			{
				UpdateStepTaskLabel(_Data.Steps[i].StepTask1, strOld, strNew, strFileName);
				UpdateStepTaskLabel(_Data.Steps[i].StepTask2, strOld, strNew, strFileName);
			}

		}

		public void ReloadPanel()
		{
			if (string.IsNullOrEmpty(Solution.FilePath))
				return;

			// Runs only when the solution has a path and an AutomationPanel process is running.
			// The mailslot message carries this file's path.
			var apPrograms = Process.GetProcessesByName("AutomationPanel");
			if (apPrograms.Length == 0)
				return;

			Mailbox.Send("\\\\.\\mailslot\\SolutionBuilder", @"\\.\mailslot\Softpanel", "$MasterSchedule;Reload=" + FilePath);
		}

		private void UpdateStepTaskLabel(MasterScheduleData.StepTask steptask, string strOld, string strNew, string strFileName)
		{
			if (steptask == null || steptask.condition == null)
				return;
			// The comparison ignores case, so strFileName "Start" matches the condition
			// "start.eos".
			if (steptask.condition.name.ToLower() == strFileName.ToLower() + ".eos")
				steptask.condition.CondLabel = strNew;
		}

		/// <summary>
		/// Returns true if either task of any step was renamed. Like the label method, it reads
		/// _Data directly.
		/// </summary>
		public bool PropagateStepConditionNameChange(string strOld, string strNew)
		{
			bool modified = false;
			for (int i = 0; i < _Data.Steps.Count; i++)
			{
				if (UpdateStepTask(_Data.Steps[i].StepTask1, strOld, strNew))
					modified = true;
				if (UpdateStepTask(_Data.Steps[i].StepTask2, strOld, strNew))
					modified = true;
			}
			return modified;
		}

		private bool UpdateStepTask(MasterScheduleData.StepTask steptask, string strOld, string strNew)
		{
			if (steptask == null)
				return false;
			if (steptask.condition == null)
				return false;
			// The new name gets ".eos" appended. Label and expression are copied from the step
			// condition whose Name equals strNew, if there is one. True is returned even when no
			// such condition is found.
			if (steptask.condition.name.ToLower() == strOld.ToLower() + ".eos")
			{
				steptask.condition.CondName = strNew + ".eos";
				foreach (var item in Solution.StepConditions.List)
					if (item.Name == strNew)
					{
						steptask.condition.CondLabel = item.Label;
						steptask.condition.CondExpression = item.Expression;
						break;
					}
				return true;
			}
			return false;

		}

		/// <summary>
		/// The element value is searched with ReplaceChan set to true.
		/// </summary>
		public override void Find(FindParams Params, List<FindItem> Found)
		{
			Load(null);
			foreach (var item  in Data.Steps)
			{
				var Step = item as MasterScheduleData.Step;
				if (Step != null)
				{
					FindHelper(Params, Found, Step, "name", Resources.STEPNAME, Step.name);
					FindHelper(Params, Found, Step, "comment", Resources.COMMENT, Step.comment);
					FindHelper(Params, Found, Step, "element", Resources.ELEMENT, Step.element.ToString(), true);
					FindHelperStepTask(Params, Found, Step, "StepTask1", Resources.STEPTASK1, Step.StepTask1);
					FindHelperStepTask(Params, Found, Step, "StepTask2", Resources.STEPTASK2, Step.StepTask2);
				}
			}
		}

		/// <summary>
		/// A replacement is written back by reflection, so PropName must name a public, settable
		/// property of Step. Text carries each replacement into the next search text.
		/// </summary>
		private void FindHelper(FindParams Params, List<FindItem> Found, MasterScheduleData.Step Step, string PropName, string NameDesc, string Text, bool ReplaceChan = false)
		{
			foreach (string SearchText in Params.SearchText)
			{
				List<int> found = Console.Shared.FindHelper.FindChanInLine(Text, SearchText,
					Params.FindType);
				if (found != null && found.Count > 0)
				{
					if (Params.IsReplacing)
					{
						int dummy = 0;
						Console.Shared.FindHelper.ReplaceChanInLine(ref Text, SearchText, Params.ReplaceText,
							found, ref dummy);
						Step.GetType().GetProperty(PropName).SetValue(Step, Text);

						Params.ReplaceCount += found.Count;
					}
					else
					{
						Found.Add(new MasterScheduleFindItem(this, Step, PropName, NameDesc, Text));
					}
				}
			}
		}

		/// <summary>
		/// Arguments and the condition expression are searched separately. In find mode, an
		/// arguments hit also needs a case-insensitive substring match.
		/// </summary>
		private void FindHelperStepTask(FindParams Params, List<FindItem> Found, MasterScheduleData.Step Step, string PropName, string NameDesc, MasterScheduleData.StepTask StepTask)
		{
			
			if (StepTask == null)
				return;
			foreach (string SearchText in Params.SearchText)
			{
				if (StepTask.args != null)
				{
					List<int> found = Console.Shared.FindHelper.FindChanInLine(StepTask.args, SearchText,
					Params.FindType);
					if (found != null && found.Count > 0)
					{
						if (Params.IsReplacing)
						{
							var Text = StepTask.args;
							int dummy = 0;
							Console.Shared.FindHelper.ReplaceChanInLine(ref Text, SearchText, Params.ReplaceText,
								found, ref dummy);
							StepTask.args = Text;

							Params.ReplaceCount += found.Count;
						}
						else if (StepTask.args.IndexOf(SearchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
						{
							Found.Add(new MasterScheduleFindItem(this, Step, PropName, NameDesc, StepTask.args));
						}
					}
				}
				if (StepTask.condition != null)
				{
					List<int> found = Console.Shared.FindHelper.FindChanInLine(StepTask.condition.expression, SearchText,
					Params.FindType);
					if (found != null && found.Count > 0)
					{
						if (Params.IsReplacing)
						{
							var Text = StepTask.condition.expression;
							int dummy = 0;
							Console.Shared.FindHelper.ReplaceChanInLine(ref Text, SearchText, Params.ReplaceText,
								found, ref dummy);
							StepTask.condition.expression = Text;

							Params.ReplaceCount += found.Count;
						}
						else
						{
							Found.Add(new MasterScheduleFindItem(this, Step, PropName, NameDesc, StepTask.condition.expression));
						}
					}
				}
			}
		}
	}
	#endregion

	#region [ MasterScheduleFindItem ]

	public class MasterScheduleFindItem : FindItem
	{
		public MasterSchedule MasterSchedule { get { return Item as MasterSchedule; } }

		public MasterScheduleData.Step Step;
		public string PropName;

		public MasterScheduleFindItem(MasterSchedule Item, MasterScheduleData.Step Step, string PropName, string NameDesc, string Text)
		{
			this.Item = Item;
			this.Step = Step;
			this.PropName = PropName;
			this.Text = Text;
			// The step number shown is the step's index plus one.
			this.Description = string.Format(Resources.MASTERSCHEDULE_FIND, MasterSchedule.Name, MasterSchedule.Data.Steps.IndexOf(Step)+1, NameDesc);
		}
	}

	#endregion
}

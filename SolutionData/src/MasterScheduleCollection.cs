/*
 * Declares the collection of master schedule files, built on the "MasterSchedules" folder and the
 * "*.msf" pattern. Its constructor registers RefreshEosConditions with MasterScheduleData. That
 * method rebuilds the shared condition cache from every step condition, saving unsaved edits to a
 * temporary copy first so the cache reflects them.
 */
using Console;
using Console.Shared;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;

namespace SolutionData
{
	#region [ MasterScheduleCollection ]

	public class MasterScheduleCollection : SolutionFileCollection<MasterSchedule>
	{
		public MasterScheduleCollection()
			: base("MasterSchedules", "*.msf", "NewMasterSchedule", false, true, false, false, false, -1, false, int.MaxValue)
		{
			MasterScheduleData._RefreshEosConditionsDelegate = RefreshEosConditions;
		}

		public static void RefreshEosConditions()
		{
			MasterScheduleData.Conditions.Clear();
			foreach (StepCondition stepCondition in Solution.StepConditions.List)
			{
				string LoadPath;
				// A loaded step condition with unsaved edits is saved to a temporary file of the
				// same name and loaded from there. A stale copy is deleted first, and a failed
				// save deletes the partial file.
				if (stepCondition.IsLoaded && stepCondition.IsDirty)
				{
					string FileName = Path.GetFileName(stepCondition.FilePath);
					LoadPath = Path.Combine(Path.GetTempPath(), FileName);
					if (File.Exists(LoadPath)) File.Delete(LoadPath);
					if (!stepCondition.SaveEx(LoadPath, false))
					{
						if (File.Exists(LoadPath)) File.Delete(LoadPath);
					}
				}
				else
				{
					LoadPath = stepCondition.FilePath;
				}

				var condition = new MasterScheduleData.Condition();
				// Only conditions that load successfully are added, keyed by their name.
				if (condition.Load(LoadPath))
				{
					MasterScheduleData.Conditions.Add(condition.name, condition);
				}
			}

		}

	}
	#endregion

}

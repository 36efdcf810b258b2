/*
 * Keeps schedule files (*.sc2) and skips anything inside a components folder. AddNew with an
 * AddNewSchedule has Schedule.GetNewSchedule fill a temporary file, then loads a schedule from it.
 * It names that schedule with the module prefix when a module is given, and registers it dirty but
 * unsaved.
 */
using System.Windows.Forms;

namespace SolutionData
{
    public class ScheduleCollection : SolutionFileCollection<Schedule>
    {
        public ScheduleCollection() : base("TableFilePath?$SUPPORTDIR\\Schedules", "*.sc2", "NewSchedule", true, false, false, false, false,
            -1, true, Console.Shared.calneNixLimits.MAX_FILENAME_CHARS - 1) { }

        public override bool IgnoreFile(string FilePath)
        {
            return IgnoreSubDir(FilePath);
        }

        public override bool IgnoreSubDir(string SubDir)
        {
            // Lower-casing makes the test case-insensitive, so C:\Sol\Components\x.sc2 is ignored,
            // and so is a path ending in \Components with no trailing backslash.
            var sd = SubDir.ToLower();
            if (sd.Contains(@"\components\"))
                return true;

            if (sd.EndsWith(@"\components"))
                return true;

            return false;
        }

        public override object AddNew(string SubDir, object Clone)
        {
            var ansc = Clone as AddNewSchedule;
            if (ansc != null)
            {
                var schedule = new Schedule();

                var tempFilePath = System.IO.Path.GetTempFileName();
                // If GetNewSchedule returns false, the result is null and nothing is added.
                if (Schedule.GetNewSchedule(ansc.Name, tempFilePath))
                {
                    schedule.Load(tempFilePath);
                    string baseName = _BaseName;
                    if (ansc.Module != null)
                    {
                        // The prefix is added once, ignoring case: with prefix ab, NewSchedule
                        // becomes abNewSchedule, but ABNewSchedule stays as it is.
                        if (!baseName.StartsWith(ansc.Module.prefix, System.StringComparison.OrdinalIgnoreCase))
                            baseName = ansc.Module.prefix + baseName;
                    }

                    schedule.RelativeFilePath = GetNewRelativeFilePath(SubDir, baseName, false);
                    schedule.IsDirty = true;
                    schedule.Collection = this;

                    if (ansc.Module != null)
                    {
                        ansc.Module.UpdateFiles(true, schedule);
                    }


                    _Items.Add(schedule);

                    this.IsDirty = true;
                }
                else
                    schedule = null;

                // The temp file is deleted whether or not creation succeeded.
                System.IO.File.Delete(tempFilePath);

                return schedule;
            }

            return base.AddNew(SubDir, Clone);
        }
    }
}

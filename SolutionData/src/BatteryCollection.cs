/*
 * Keeps the solution's specimen battery files (*.sc2). When AddNew receives an AddNewSchedule, it
 * copies the named battery type through a temporary file into a new Schedule and saves that
 * Schedule at once. Any other request goes to the base collection.
 */
using System.Windows.Forms;
using System.IO;

namespace SolutionData
{
    public class BatteryCollection : SolutionFileCollection<Schedule>
    {
        public BatteryCollection() : base("Specimen", "*.sc2", "NewBattery", true, false, false, false, false,
            -1, true, Console.Shared.calneNixLimits.MAX_FILENAME_CHARS - 1) { }

        public override object AddNew(string SubDir, object Clone)
        {
            var ansc = Clone as AddNewSchedule;
            if (ansc != null)
            {
                // The battery type is found by the source file's name without its extension, then
                // reloaded from that source path before it is copied.
                var batType = (Schedule)Solution.BatteryTypes.FindItem(Path.GetFileNameWithoutExtension(ansc.strSrcFile), FindItemReason.Find);
                batType.Load(ansc.strSrcFile);

                // Saving to a temp file and loading a fresh Schedule from it makes the new item
                // separate from the battery type instance, instead of sharing that object.
                var tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(ansc.strSrcFile));
                batType.Save(tempFilePath);

                Schedule bat = new Schedule();
                bat.Load(tempFilePath);
                if (bat != null)
                {
                    bat.RelativeFilePath = Solution.GetRelativePath(ansc.strFile);
                    bat.UpdateScheduleFileTypeFlag();
                    bat.Collection = this;
                    _Items.Add(bat);
                    this.IsDirty = true;
                    bat.IsDirty = true;
                    // The new item is written straight to its own path, while the other two
                    // collections only mark their new items dirty.
                    bat.Save(bat.FilePath);
                }

                File.Delete(tempFilePath);

                return bat;
            }

            return base.AddNew(SubDir, Clone);
        }
    }
}

/*
 * Keeps the solution's battery type files (*.sc2). AddNew with an AddNewSchedule loads the source
 * file directly into a new Schedule, registers it, and marks it dirty without saving it.
 */
using System.Windows.Forms;

namespace SolutionData
{
    public class BatteryTypeCollection : SolutionFileCollection<Schedule>
    {
        public BatteryTypeCollection() : base("BatteryTypes", "*.sc2", "NewBatteryType", false, true, false, false, false,
            -1, false, Console.Shared.calneNixLimits.MAX_FILENAME_CHARS - 1) { }

        public override object AddNew(string SubDir, object Clone)
        {
            var ansc = Clone as AddNewSchedule;
            if (ansc != null)
            {
                var batType = new Schedule();
                batType.Load(ansc.strSrcFile);

                // The item's location comes from ansc.strFile, not from the source file it was
                // loaded from.
                batType.RelativeFilePath = Solution.GetRelativePath(ansc.strFile);
                batType.Collection = this;
                _Items.Add(batType);
                this.IsDirty = true;
                batType.IsDirty = true;
                return batType;
            }

            return base.AddNew(SubDir, Clone);
        }
    }
}

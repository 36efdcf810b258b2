/*
 * Configures the base collection for "*.dqg" files under "DataQuality", passing MAX_DQ_GROUPS
 * where DBFileCollection passes -1.
 */
using System;

namespace SolutionData
{
    public class DataQualityGroupCollection : SolutionFileCollection<DataQualityGroup>
    {
        public DataQualityGroupCollection()
            : base("DataQuality", "*.dqg", "NewDataQualityGroup", false, true, false, false, false, Console.Shared.calneNixLimits.MAX_DQ_GROUPS, false, int.MaxValue)
        {
        }
    }
}

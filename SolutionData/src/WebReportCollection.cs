/*
 * Collects WebReport files matching *.wrpt and keeps out the temporary preview copy that
 * WebReport.Preview writes beside the reports.
 */
using System.IO;

namespace SolutionData
{
    public class WebReportCollection : SolutionFileCollection<WebReport>
    {
        public static string PreviewFileName = "__P_r_e_v_i_e_w__";

        public WebReportCollection() : base("WebReports", "*.wrpt", "WebReport", false, true, false, false, false, -1, false, int.MaxValue)
        {
        }

        public override bool IgnoreFile(string FilePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(FilePath);
            // The comparison ignores case and extension, so any file with the preview base name is
            // skipped before the base rules apply.
            if(string.Compare(PreviewFileName, fileName, true) == 0)
            {
                return true;
            }
            return base.IgnoreFile(FilePath);
        }
    }
}

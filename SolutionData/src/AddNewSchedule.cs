/*
 * Holds a name, two strings and a Module in public fields, with no logic.
 */
namespace SolutionData
{
    using SolutionData;

    public class AddNewSchedule
    {
        public string Name;
        public string strFile;
        public string strSrcFile;
        public Module Module;
    }
}

/*
 * Lists the single TestNotes.txt file as a solution script collection.
 */
namespace SolutionData
{
    public class TestNotesCollection : SolutionFileCollection<Script>
    {
        public TestNotesCollection()
            : base("",
            "TestNotes.txt", "TestNotes.txt")
        {

        }
    }
}

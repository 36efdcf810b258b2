/*
 * Holds one array element's index, name, start index and array-index text; the -1 and empty-string
 * initializers are overwritten by the only constructor.
 */
namespace Model
{
    public class ArrayElement
    {
        public int Index { get; set; } = -1;
        public string Name { get; set; } = string.Empty;
        public int StartIndex { get; set; } = -1;
        public string ArrayIndex { get; set; } = string.Empty;

        public ArrayElement(int index, string name, int startIndex, string arrayIndex)
        {
            this.Index = index;
            this.Name = name;
            this.StartIndex = startIndex;
            this.ArrayIndex = arrayIndex;
        }

    }
}

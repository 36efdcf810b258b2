namespace Console.Shared
{
    /// <summary>Enums shared by the suite's file readers.</summary>
    public static class Enums
    {
        /// <summary>Comma-separated fields of a pick list (*.pkl) line.</summary>
        public enum PicklistParseEnum
        {
            Label = 0,
            Value = 1,
            Messages = 2,
        }
    }
}

namespace Console.Shared
{
    /// <summary>Extension methods on strings.</summary>
    public static class StringExtensions
    {
        /// <summary>The characters of the text that a file name may not hold (null when there are none).</summary>
        public static char[] FindInvalidFileNameChars(this string Text)
        {
            return DlgText.FindInvalidFileNameChars(Text);
        }
    }
}

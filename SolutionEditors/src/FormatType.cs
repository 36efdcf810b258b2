namespace SolutionEditors {

//
// FormatType
//
internal enum FormatType {
    /// <summary>
    /// Zero is the default value of an unassigned FormatType field.
    /// </summary>
    None = 0,
    Int = 1,
    UseDecimalPoint = 2,
}

} // namespace SolutionEditors

/*
 * Pairs a lookup value with the text shown for it.
 */
namespace SolutionEditors
{
  public class LookUpEditValue
  {
    public LookUpEditValue()
    {
    }

    public LookUpEditValue(object Value, string Display = null)
    {
      this.Value = Value;
      // An explicit empty Display is kept. Only a null Display falls back to the value's text, or
      // to "" when the value is null.
      if (Display != null)
      {
        this.Display = Display;
      }
      else
      {
        this.Display = (Value == null) ? "" : Value.ToString();
      }
    }

    public string Display { get; set; }
    public object Value { get; set; }
  }
}

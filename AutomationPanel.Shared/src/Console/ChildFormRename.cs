using Console.Shared;

namespace Console
{
    /// <summary>
    /// Show a rename ui for the RunPanel.ChildForm derived Panel
    /// </summary>
    /// 
    public class ChildFormRename : XtraFormRename
    {
        /// <summary>
        /// Renaming reads and writes the ChildForm DisplayName; Object must be a ChildForm.
        /// </summary>
        override protected string Text
        {
            get
            {
                return (Object as ChildForm).DisplayName;
            }
            set
            {
                (Object as ChildForm).DisplayName = value;
            }
        }
    }
}

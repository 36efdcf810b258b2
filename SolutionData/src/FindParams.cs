/*
 * Carries the settings and running counters for one find or replace pass, which is handed to each
 * Find method. DynamicCalc.Find, for instance, passes it on to every row. Replace mode is on
 * whenever ReplaceText is not null. Each match is reported as a FindItem added to the caller's
 * list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolutionData
{
    public class FindParams
    {
        public bool Cancel { get; set; }
        public UserControl Owner { get; set; }
        public bool IsReplacing
        {
            get
            {
                // Any non-null value, even an empty string, switches on replace mode.
                return ReplaceText != null;
            }
        }
        public Console.Shared.PropertyManager.FindTypeEnum FindType;
        public List<string> SearchText = new List<string> ();
        public string ReplaceText;
        public int ReplaceCount;
        public int NumExceptions;
        public string _SearchFileTypeFilter = "";

        public FindParams()
        {
            ReplaceText = null;
        }
        public void AddSearchText(string Text)
        {
            // Ignores text that is blank or only whitespace, and text that matches an existing
            // entry when case is ignored. The text is stored untrimmed.
            if (!string.IsNullOrEmpty (Text.Trim ()) && SearchText.FindIndex (x => x.Equals (Text, System.StringComparison.InvariantCultureIgnoreCase)) < 0)
                SearchText.Add (Text);
        }
        public string SearchFileTypeFilter
        {
            get
            {
                return _SearchFileTypeFilter;
            }
            set
            {
                _SearchFileTypeFilter = value;
            }
        }
    }
    public class FindItem
    {
        public virtual string Description
        {
            get;
            set;
        }
        public virtual string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Links the match to the solution item it was found in.
        /// </summary>
        public SolutionItem Item;
    }
}

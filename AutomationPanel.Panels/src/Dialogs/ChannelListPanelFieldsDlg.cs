using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using Console.Shared;

namespace Console.Panels
{
    /// <summary>
    /// Picks the RDB fields the channel list shows as columns: every field of every channel type
    /// the RDB lists, the selected ones checked and in their order first; the label column stays.
    /// </summary>
    public class ChannelListPanelFieldsDlg : PanelDialogBase
    {
        readonly CheckedListBox listFields = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };

        public ChannelListPanelFieldsDlg(StringCollection selected)
        {
            Title = PanelsResources.CHANNEL_LISTS;
            ClientSize = new System.Drawing.Size(320, 420);
            AddBody(listFields);
            foreach (string s in selected)
                listFields.Items.Add(s, true);
            var sb = new StringBuilder(8192);
            for (int type = 1; type < 64; type++)
            {
                short len = 0, count = 0;
                if (0 != RDB.RDBListFields(type, sb, ref len, ref count, (short)sb.Capacity, '\t'))
                    continue;
                foreach (string f in sb.ToString().Split('\t'))
                    if (f.Length > 0 && !listFields.Items.Contains(f))
                        listFields.Items.Add(f, false);
            }
        }

        /// <summary>The name of the label column (kept checked).</summary>
        public string LabelColumnName { get; set; }

        /// <summary>The checked fields in list order.</summary>
        public StringCollection Selected
        {
            get
            {
                var sc = new StringCollection();
                foreach (object o in listFields.CheckedItems)
                    sc.Add((string)o);
                if (!string.IsNullOrEmpty(LabelColumnName) && !sc.Contains(LabelColumnName))
                    sc.Insert(0, LabelColumnName);
                return sc;
            }
        }
    }
}

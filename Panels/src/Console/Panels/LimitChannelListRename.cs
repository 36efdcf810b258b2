/*
 * Renames a limit channel-list tab by reading and writing the label of the LimitRecordCollection
 * stored in the tab's Tag, and shows that label translated as the tab text.
 */
using Console.Shared;

namespace Console.Panels
{
    public class LimitChannelListRename : Console.Shared.TabPageRename
    {
        protected override string Text
        {
            get
            {
                return ((LimitRecordCollection)Object.Tag).Channels.Label;
            }
            set
            {
                // Names over 32 characters are refused with a message, and the stored label stays
                // unchanged.
                if (value.Length > 32)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(PanelsResources.CHANNEL_LIST_NAME_LIMIT, 32));
                    return;
                }
                LimitRecordCollection recCol = (LimitRecordCollection)Object.Tag;
                recCol.Channels.Label = value;

                Object.Text = Translate.TranslateString(recCol.Channels.Label);
            }
        }
    }
}

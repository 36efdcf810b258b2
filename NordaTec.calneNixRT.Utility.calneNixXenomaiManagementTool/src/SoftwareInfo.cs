/*
 * Plain name-and-date pair. MainForm shows the first entry's Name and Date, joined by a space, in
 * its software label.
 */
namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public class SoftwareInfo
    {
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        string m_name;
        string m_date;
        
    }
}

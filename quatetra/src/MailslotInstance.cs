using System.Text;

namespace quatetra
{
    /// <summary>
    /// Instance form of the mailbox library used by the request/response helpers (RC.AskRDC,
    /// adaptTLB.ASK): each call returns "" on success or an error text.
    /// </summary>
    public class Mailslot
    {
        private uint m_hMail;
        private string m_dllPath = "";

        /// <summary>
        /// Names the mailbox library to use; the mailbox.dll bound by the mailslot class is used
        /// whatever the path.
        /// </summary>
        public void _Load(string dllPath)
        {
            m_dllPath = dllPath;
        }

        public void _Unload()
        {
            m_dllPath = "";
        }

        public string Open(string name)
        {
            int ret = mailslot.Open(ref m_hMail, name);
            return ret == 0 ? "" : mailslot.CheckReturn(ret);
        }

        public string Close()
        {
            int ret = mailslot.Close(m_hMail);
            m_hMail = 0;
            return ret == 0 ? "" : mailslot.CheckReturn(ret);
        }

        public string Send(string from, string to, string msg)
        {
            int ret = mailslot.Send(from, to, msg);
            return ret == 0 ? "" : mailslot.CheckReturn(ret);
        }

        /// <summary>
        /// Polls once; sender and message receive the mail (both empty when none waits).
        /// </summary>
        public string Check(StringBuilder sender, StringBuilder message, int timeout)
        {
            string from = "";
            string msg = "";
            int ret = mailslot.Check(m_hMail, ref from, ref msg);
            sender.Length = 0;
            message.Length = 0;
            if (ret < 0)
                return mailslot.CheckReturn(ret);
            sender.Append(from);
            message.Append(msg);
            return "";
        }
    }
}

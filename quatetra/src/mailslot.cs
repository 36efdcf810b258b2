using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
namespace quatetra
{
    public class mailslot
    {        
        #region Open
        /// <summary>
        /// Open a mailslot
        /// </summary>
        /// <param name="errorCode">
        /// 0 - System OK
        /// 1 - mailcnfg Not Defined in ini File (overwrote the SystemDir)
        /// 2 - Error Returned from CreateMailslot
        /// 3 - Error Returned from SetMailslotInfo in Server Tests
        /// 4 - Cannot Open Server Handle
        /// </summary>  
        #endregion Open
        [DllImport("mailbox.dll", SetLastError=false, CallingConvention=CallingConvention.Cdecl)]
        private static extern int OpenMailslot (string mailName, ref uint mailHandle);

        #region Send
        /// <summary>	
        /// Send Information to a Mailslot
        /// </summary>
        /// <remarks>
        /// senderName == the return mailbox.  Needed if the sendTo expects a reply
        /// sendToAddress == the address of the mailbox recieving the message
        /// 
        /// </remarks> 
        #endregion Send
        [DllImport("mailbox.dll", SetLastError=false, CallingConvention=CallingConvention.Cdecl)]
        private static extern int SendToMailslot(string senderName,
            [MarshalAs(UnmanagedType.LPStr)] string sendToAddress,
            [MarshalAs(UnmanagedType.LPStr)] string mailMessage, int Length, int Priority);

        #region Check
        /// <summary>
        /// Check the selected mailslot
        /// </summary>
        /// <returns>
        /// 0 No New Messages
        /// Negative Values for Errors
        /// 1 New Message
        /// </returns> 
        #endregion Check
        [DllImport("mailbox.dll", CallingConvention=CallingConvention.Cdecl)]
        private static extern int CheckMailslot (ref uint mailHandle, StringBuilder senderName,
            ref int senderLen, StringBuilder recvMessage, ref int msgLen, ref int msgRemaining);

        #region Close
        /// <summary>
        /// Close the Mailslot
        /// </summary>
        /// <returns> 
        /// </returns>
        #endregion Close
        [DllImport("mailbox.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CloseMailslot(ref uint mailHandle);

        #region SetMailslotTimeout
        /// <summary>
        /// Set the Mailslot timeout
        /// </summary>
        /// <returns> 
        /// </returns>
        #endregion Close
        [DllImport("mailbox.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SetMailslotTimeout(ref uint mailHandle, int Milliseconds);

        /// <summary>
        /// Opens the mailslot and sets a zero timeout on it, so Check returns at once instead of
        /// waiting for mail.
        /// </summary>
        public static int Open(ref uint hMail, string Address)
        {
            uint hMail_tmp = 0;
            int ret_val = OpenMailslot(Address, ref hMail_tmp);
            // Runs even when OpenMailslot fails, and its own result is discarded; only the open
            // result is returned.
            SetMailslotTimeout(ref hMail_tmp, 0);
            // The caller's handle is assigned only after the timeout has been applied to the local
            // copy.
            hMail = hMail_tmp;
            return ret_val;
        }

        public static int Close(uint hMail)
        {
            return CloseMailslot(ref hMail);
        }

        /// <summary>
        /// Polls once for a message; FROM and MSG are always assigned, as empty strings when
        /// nothing was received.
        /// </summary>
        public static int Check(uint hMail, ref string FROM, ref string MSG)
        {
            // Sender buffer of 255 characters; the native call writes back how many characters it
            // filled.
            int senderLen = 255;
            int msgLen = -1;
            // Passed in the native call's message-length slot, so the 512 here is the receive
            // buffer size and on return holds the received length.
            int msgRemain = 512;
            StringBuilder recvMessage = new StringBuilder(msgRemain);
            recvMessage.EnsureCapacity(msgRemain);
            StringBuilder senderName = new StringBuilder(senderLen);
            senderName.EnsureCapacity(senderLen);
            // The fifth and sixth arguments are crossed relative to the local names: msgRemain
            // goes to msgLen and msgLen to msgRemaining.
            int ret_val = CheckMailslot(ref hMail, senderName,
                    ref senderLen, recvMessage, ref msgRemain, ref msgLen);
            if( senderLen > 0 )
            {
                // Cut to the length the native call reported, so stale capacity past it is not
                // included.
                FROM = senderName.ToString(0, senderLen);
            }
            else
            {
                FROM = "";
            }
            if( msgRemain > 0 )
            {
                MSG = recvMessage.ToString(0, recvMessage.Length);
            }
            else
            {
                MSG = "";
            }
            return ret_val;
        }

        /// <summary>
        /// The length passed is the ANSI byte count, for example 4 for "ping", matching the message
        /// itself, which is marshalled as ANSI.
        /// </summary>
        public static int Send(string FROM, string TO, string MSG)
        {
            int msgLen = System.Text.Encoding.Default.GetByteCount(MSG);
            return SendToMailslot(FROM, TO, MSG, msgLen, 0);
        }

        /// <summary>
        /// Maps a mailslot return code to text; codes outside -1 to 7 give "ERROR: Unknown".
        /// </summary>
        public static string CheckReturn(int returnValue)
        {
            switch (returnValue)
            {
                case -1: return "ERROR: StringBuilder hMail must be intialized with capacity=2";
                case 0: return "ERROR: OK";
                case 1: return "ERROR: Bad Handle";
                case 2: return "ERROR: Bad Mailslot Name";
                case 3: return "ERROR: No Mailboxes";
                case 4: return "ERROR: Duplicate Name";
                case 5: return "ERROR: Memory Error";
                case 6: return "ERROR: Send Error";
                case 7: return "ERROR: Bad Message";
                default: return "ERROR: Unknown";
            }
        }

    }

}

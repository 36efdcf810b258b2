/*
 * Wraps a native log created with a title. The constructor obtains the log pointer, Write and
 * SetMode pass the mode and type enums as integers, and the finalizer destroys the log. The static
 * BuildTypedMessage prefixes a message with its type's Description text, read by reflection,
 * unless the message already starts with that text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Console.Shared
{
    public class MsgLog
    {
        public enum eMode
        {
            MSGLOGGER_MODE_RELEASE,
            MSGLOGGER_MODE_DEBUG,
            MSGLOGGER_MODE_ALLMESSAGES
        };

        /// <summary>
        /// Several names share a value. Information, MSG_MSG and Normal equal
        /// MSGLOG_TYPE_INFORMATIONAL (0), and ERROR and MSG_ERROR equal MSGLOG_TYPE_ERROR (3), so
        /// they reach LogWrite as the same int.
        /// </summary>
        public enum eMsgType
        {
            [Description("INFO")] MSGLOG_TYPE_INFORMATIONAL,
            [Description("WARNING")] MSGLOG_TYPE_WARNING,
            [Description("COMMENT")] MSGLOG_TYPE_COMMENT,
            [Description("ERROR")] MSGLOG_TYPE_ERROR,
            [Description("SYNTAX")] MSGLOG_TYPE_SYNTAX,
            [Description("DEBUG")] Debug,
            [Description("INFO")] Information = MSGLOG_TYPE_INFORMATIONAL,
            // names other callers use for the same types
            [Browsable(false)] ERROR = MSGLOG_TYPE_ERROR, [Browsable(false)] MSG_ERROR = MSGLOG_TYPE_ERROR,
            [Browsable(false)] MSG_MSG = MSGLOG_TYPE_INFORMATIONAL, [Browsable(false)] Normal = MSGLOG_TYPE_INFORMATIONAL
        };

        IntPtr _Log = IntPtr.Zero;

        public MsgLog(string sLogTitle)
        {
            _Log = ConsoleNativeUtil.LogCreate(sLogTitle);
        }

        /// <summary>
        /// The class has no explicit release method, so the native log lives until the garbage
        /// collector finalizes this object.
        /// </summary>
        ~MsgLog()
        {
            if (_Log != IntPtr.Zero)
            {
                ConsoleNativeUtil.LogDestroy(_Log);
            }
        }

        //
        // writes a message to the log
        //
        public void Write(string sMsg, eMode eMode, eMsgType eType)
        {
            ConsoleNativeUtil.LogWrite(_Log, sMsg, (int)eMode, (int)eType);
        }

        /// <summary>
        /// configures how this log processes messages
        /// </summary>
        /// <param name="eMode">the flags selected from eMode</param>
        public void SetMode(eMode eMode)
        {
            ConsoleNativeUtil.LogSetMode(_Log, (int)eMode);
        }


        private static string GetMsgPrefix(eMsgType eType)
        {
            string sRetVal = "";

            object[] Attribs = EnumDescriptionConverter.DeclaredField(eType).
                GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (Attribs.Length > 0)
            {
                sRetVal = (Attribs[0] as DescriptionAttribute).Description;
            }

            return sRetVal;
        }

        /// <summary>
        /// Example: ("disk full", MSGLOG_TYPE_ERROR) gives "ERROR: disk full", while "error: disk
        /// full" comes back unchanged because the prefix check ignores case. If the type has no
        /// Description, the prefix is empty, StartsWith succeeds, and the message is returned as
        /// is.
        /// </summary>
        public static string BuildTypedMessage(string sMessage, eMsgType eType)
        {
            string sPrefix = GetMsgPrefix(eType);
            if (!sMessage.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return string.Format("{0}: {1}", sPrefix, sMessage);
            }
            return sMessage;
        }

    }
}

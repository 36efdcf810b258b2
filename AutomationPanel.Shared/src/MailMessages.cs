/*
 * Holds the grid-bound message lists: each queue is a BindingList of one row type whose columns
 * come from that type's properties through ITypedList. The message classes share a base that
 * stamps a process-wide rising id and a creation time, and each kind maps its numeric _type to a
 * display text and an icon picked by check state. MailMsgQueue adds under the collection's own
 * monitor and records the newest id; MessageQueues holds one queue per kind. MsgInfo is a plain
 * record of one operator prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace Console.Shared
{
    /// <summary>
    /// A list shown in a grid: its rows are of one type (the columns are that type's
    /// properties), and readers on other threads take Lock/Unlock around their walks.
    /// </summary>
    public class BaseGridCollection : BindingList<object>, ITypedList
    {
        /// <summary>
        /// The row type whose public properties become the grid's columns, whatever objects are
        /// added.
        /// </summary>
        private readonly Type _ItemType;

        public BaseGridCollection(Type ItemType)
        {
            _ItemType = ItemType;
        }

        public Type ItemType { get { return _ItemType; } }

        /// <summary>
        /// The monitor is the collection itself; Lock and Unlock must pair on one thread, and may
        /// nest because Monitor is reentrant.
        /// </summary>
        public void Lock() { Monitor.Enter(this); }
        public void Unlock() { Monitor.Exit(this); }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Columns come from _ItemType even while the list is empty, so a grid can lay out
            // before the first message arrives.
            return TypeDescriptor.GetProperties(_ItemType);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return _ItemType.Name;
        }
    }

    /// <summary>A message that arrived by mailslot, as a row of the messages grids.</summary>
    public abstract class MsgQueueItem
    {
        /// <summary>
        /// Shared by all subclasses, so ids rise across all three kinds together; Interlocked keeps
        /// them distinct across threads.
        /// </summary>
        private static int _NextID = 0;
        public int _id;
        /// <summary>
        /// Set when the object is created, not when it is queued.
        /// </summary>
        public DateTime _timestamp = DateTime.Now;
        public string _sender = "";
        public string _msg = "";
        public string _action = "";
        public int _type;

        protected MsgQueueItem()
        {
            _id = Interlocked.Increment(ref _NextID);
        }

        public int id { get { return _id; } }
        public DateTime timestamp { get { return _timestamp; } }
        public string sender { get { return _sender; } }
        public string displaymsg { get { return _msg; } }
        public string action { get { return _action; } }
        public bool MsgUseCustomColor { get; set; }
        public Color MsgCustomColor { get; set; }
        public abstract string MsgTypeText { get; }
        public abstract Image MsgIcon { get; }

        public MsgQueueItem Clone()
        {
            // A shallow copy keeps _id and _timestamp, so the clone shows as the same message.
            return (MsgQueueItem)MemberwiseClone();
        }
    }

    public class SoftpanelMsg : MsgQueueItem
    {
        public enum MSG_TYPE { MSG_TYPE_ERROR, MSG_TYPE_WARNING, MSG_TYPE_PERFORMANCE, MSG_TYPE_SETPOINTLIMIT, MSG_TYPE_OTHER, MSG_MAX }
        /// <summary>
        /// Indexed by MSG_TYPE; MSG_MAX has no entry and marks the count.
        /// </summary>
        public static readonly string[] MsgTypeStrings = { "Error", "Warning", "Performance", "Setpoint Limit", "Other" };

        public SoftpanelMsg() { }
        public SoftpanelMsg(MSG_TYPE type, string sender, string msg) { _type = (int)type; _sender = sender ?? ""; _msg = msg ?? ""; }

        public MSG_TYPE MsgType { get { return (MSG_TYPE)_type; } }
        public override string MsgTypeText { get { return GetTypeString(MsgType); } }
        public override Image MsgIcon { get { return GetMsgTypeIcon(MsgType, MSG_ICON_CHECK_TYPE.NONE); } }
        public new SoftpanelMsg Clone() { return (SoftpanelMsg)base.Clone(); }

        public static string GetTypeString(MSG_TYPE type)
        {
            // An out-of-range value, such as (MSG_TYPE)7 from a raw _type, shows as "Other"
            // instead of throwing.
            return type >= 0 && type < MSG_TYPE.MSG_MAX ? MsgTypeStrings[(int)type] : MsgTypeStrings[(int)MSG_TYPE.MSG_TYPE_OTHER];
        }

        /// <summary>
        /// check picks the plain, checked or unchecked variant of the kind's icon; MSG_TYPE_OTHER
        /// and unknown values get the mail icons.
        /// </summary>
        public static Image GetMsgTypeIcon(MSG_TYPE type, MSG_ICON_CHECK_TYPE check)
        {
            switch (type)
            {
                case MSG_TYPE.MSG_TYPE_ERROR: return MailMsgIcons.Pick(check, Resources.msg_error, Resources.msg_error_checked, Resources.msg_error_unchecked);
                case MSG_TYPE.MSG_TYPE_WARNING: return MailMsgIcons.Pick(check, Resources.msg_malformed, Resources.msg_malformed_checked, Resources.msg_malformed_unchecked);
                case MSG_TYPE.MSG_TYPE_PERFORMANCE: return MailMsgIcons.Pick(check, Resources.syslog_img_log, Resources.syslog_img_log_checked, Resources.syslog_img_log_unchecked);
                case MSG_TYPE.MSG_TYPE_SETPOINTLIMIT: return MailMsgIcons.Pick(check, Resources.msg_limits, Resources.msg_limits_checked, Resources.msg_limits_unchecked);
                default: return MailMsgIcons.Pick(check, Resources.msg_mail, Resources.msg_mail_checked, Resources.msg_mail_unchecked);
            }
        }
    }

    public class EventMsg : MsgQueueItem
    {
        public enum MSG_TYPE { MSG_TYPE_ERROR, MSG_TYPE_WARNING, MSG_TYPE_OK, MSG_TYPE_INFO, MSG_TYPE_OTHER, MSG_MAX }
        public static readonly string[] MsgTypeStrings = { "Error", "Warning", "OK", "Info", "Other" };

        public EventMsg() { }
        public EventMsg(MSG_TYPE type, string sender, string msg, string action) { _type = (int)type; _sender = sender ?? ""; _msg = msg ?? ""; _action = action ?? ""; }

        public MSG_TYPE MsgType { get { return (MSG_TYPE)_type; } }
        public override string MsgTypeText { get { return GetTypeString(MsgType); } }
        public override Image MsgIcon { get { return GetMsgTypeIcon(MsgType, MSG_ICON_CHECK_TYPE.NONE); } }
        public new EventMsg Clone() { return (EventMsg)base.Clone(); }

        public static string GetTypeString(MSG_TYPE type)
        {
            return type >= 0 && type < MSG_TYPE.MSG_MAX ? MsgTypeStrings[(int)type] : MsgTypeStrings[(int)MSG_TYPE.MSG_TYPE_OTHER];
        }

        /// <summary>
        /// Error and Warning share the Softpanel images; OK and Info have their own.
        /// </summary>
        public static Image GetMsgTypeIcon(MSG_TYPE type, MSG_ICON_CHECK_TYPE check)
        {
            switch (type)
            {
                case MSG_TYPE.MSG_TYPE_ERROR: return MailMsgIcons.Pick(check, Resources.msg_error, Resources.msg_error_checked, Resources.msg_error_unchecked);
                case MSG_TYPE.MSG_TYPE_WARNING: return MailMsgIcons.Pick(check, Resources.msg_malformed, Resources.msg_malformed_checked, Resources.msg_malformed_unchecked);
                case MSG_TYPE.MSG_TYPE_OK: return MailMsgIcons.Pick(check, Resources.msg_check, Resources.msg_check_checked, Resources.msg_check_unchecked);
                case MSG_TYPE.MSG_TYPE_INFO: return MailMsgIcons.Pick(check, Resources.syslog_img_comment, Resources.syslog_img_comment_checked, Resources.syslog_img_comment_unchecked);
                default: return MailMsgIcons.Pick(check, Resources.msg_mail, Resources.msg_mail_checked, Resources.msg_mail_unchecked);
            }
        }
    }

    public class OperatorMsg : MsgQueueItem
    {
        public enum MSG_TYPE { MSG_TYPE_ERROR, MSG_TYPE_WARNING, MSG_TYPE_OTHER, MSG_MAX }
        public static readonly string[] MsgTypeStrings = { "Error", "Warning", "Other" };

        public OperatorMsg() { }
        public OperatorMsg(MSG_TYPE type, string sender, string msg) { _type = (int)type; _sender = sender ?? ""; _msg = msg ?? ""; }

        public MSG_TYPE MsgType { get { return (MSG_TYPE)_type; } }
        /// <summary>
        /// Unlike the other kinds, an out-of-range type gives empty text.
        /// </summary>
        public override string MsgTypeText { get { return type >= 0 && MsgType < MSG_TYPE.MSG_MAX ? MsgTypeStrings[_type] : ""; } }
        private int type { get { return _type; } }
        /// <summary>
        /// Operator messages show no icon.
        /// </summary>
        public override Image MsgIcon { get { return null; } }
        public new OperatorMsg Clone() { return (OperatorMsg)base.Clone(); }
    }

    internal static class MailMsgIcons
    {
        public static Image Pick(MSG_ICON_CHECK_TYPE check, Image plain, Image isChecked, Image unChecked)
        {
            // NONE and any other check value give the plain image.
            return check == MSG_ICON_CHECK_TYPE.CHECKED ? isChecked : check == MSG_ICON_CHECK_TYPE.UNCHECKED ? unChecked : plain;
        }
    }

    /// <summary>The messages of one kind; LastID is the id of the newest message added.</summary>
    public class MailMsgQueue : BaseGridCollection
    {
        public MailMsgQueue(Type MsgType) : base(MsgType) { }

        /// <summary>
        /// Ids only rise, so a LastID above one seen earlier means a newer message was added.
        /// </summary>
        public int LastID { get; private set; }

        /// <summary>
        /// Hides BindingList's indexer to return the typed row; it takes no lock, so a caller
        /// walking the list takes Lock itself.
        /// </summary>
        public new MsgQueueItem this[int index] { get { return (MsgQueueItem)base[index]; } }

        public void Add(MsgQueueItem msg)
        {
            Lock();
            try
            {
                // BindingList raises its change events inside Add, so grid handlers run while the
                // lock is held.
                base.Add(msg);
                LastID = msg._id;
            }
            finally { Unlock(); }
        }

        /// <summary>
        /// Counts by raw _type, so a number's meaning depends on the queue: 0 is Error in every
        /// kind, but 2 is Performance in Softpanel, OK in Event and Other in Operator.
        /// </summary>
        public int GetCountOfType(int type)
        {
            Lock();
            try
            {
                int n = 0;
                foreach (MsgQueueItem m in this)
                    if (m._type == type) n++;
                return n;
            }
            finally { Unlock(); }
        }
    }

    /// <summary>The process-wide queues the message panels copy from.</summary>
    public static class MessageQueues
    {
        /// <summary>
        /// One queue per kind for the whole process; the row type fixes each queue's grid columns.
        /// </summary>
        public static readonly MailMsgQueue Softpanel = new MailMsgQueue(typeof(SoftpanelMsg));
        public static readonly MailMsgQueue Event = new MailMsgQueue(typeof(EventMsg));
        public static readonly MailMsgQueue Operator = new MailMsgQueue(typeof(OperatorMsg));
    }

    /// <summary>One operator prompt, as PrompterDlg queues and shows it.</summary>
    public class MsgInfo
    {
        public enum ePrompterType { Unknown, Plain, String, Button, Channel, DbString, Input }

        public class Controls
        {
            public string Button1 = "";
            public string Button2 = "";
        }

        public ePrompterType PrompterType = ePrompterType.Unknown;
        public string Text = "";
        public string Cmd = "";
        public string OutputStringChannel = "";
        public string RetMailslot = "";
        public int Level;
        public int X = -1;
        public int Y = -1;
        public bool Focus;
        public Controls DlgControls = new Controls();
    }
}

/*
 * Wraps a native script parser for one script so its channels can be shown and updated while
 * debugging. The constructor creates a parser handle and a details handle for the script text,
 * walks the channel list to build one DebugValue per channel, and scans lines for the first one
 * the parser accepts as a breakpoint line. Database channels refresh themselves from realtime
 * values through UpdateDatabaseValues. Local and intervar values arrive as name=value messages for
 * UpdateLocalVariableValues, after GetLocalVariableValuesNow has requested them from the data
 * engine over mailslots. The finalizer closes both native handles, so they live exactly as long as
 * this object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.Utils;
using DevExpress.Data.Helpers;
using SolutionData;
using Console.Shared;
using System.ComponentModel;
using DevExpress.Data;


namespace TestStatusDisplay
{
    using Console.Shared;
    using SolutionEditors;

    public class DebugTestParser : IDebugTestParser
    {
        /// <summary>
        /// Holds every channel in the order the native parser returns them, for binding;
        /// _mapDebugValues indexes the same objects by name, and with a duplicate name the list
        /// keeps both while the map keeps the last.
        /// </summary>
        public BindingList<DebugValue> DebugValues = new BindingList<DebugValue>();
		Dictionary<string, DebugValue> _mapDebugValues = new Dictionary<string, DebugValue>();

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CreateParser();

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void DestroyParser( IntPtr hParser);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Details_Open", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr OpenDetails(IntPtr hParser, [MarshalAs(UnmanagedType.LPStr)] string sCode, Int32 numInvisibleLines);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Details_Close", CallingConvention = CallingConvention.Cdecl)]
        static extern void CloseDetails( IntPtr hDetails);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Chan_First", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetFirstChan(IntPtr hDetails);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Chan_Next", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetNextChan(IntPtr hDetails, IntPtr hChanPrev);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Chan_Name", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetChanName(IntPtr hChan, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int nLen);

        /// <summary>
        /// Uses a two-call pattern: the first call, with no buffer and a length of -1, returns the
        /// length the name needs, and the second fills a buffer one larger to hold the terminator.
        /// A length of zero or less gives "".
        /// </summary>
        private static string GetChanName(IntPtr hChan)
        {
            int nLen = DebugTestParser.GetChanName(hChan, null, -1);
            if (nLen <= 0)
                return "";
            StringBuilder sb = new StringBuilder(nLen + 1);
            DebugTestParser.GetChanName(hChan, sb, sb.Capacity);
            return sb.ToString();
        }

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_Chan_Type", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetChanType(IntPtr hChan);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_IsValidBreakpointLine", CallingConvention = CallingConvention.Cdecl)]
        static extern bool IsValidBreakpointLine(IntPtr hParser, [MarshalAs(UnmanagedType.LPStr)] string sLine);

        [DllImport("AutomationPanel.Native.dll", EntryPoint = "DebugTestParser_GetProcNameForLine", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetProcNameForLine(IntPtr hDetails, int iLine, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb, int nLen);

        /// <summary>
        /// Same two-call pattern as GetChanName: it asks for the length first, then fills a buffer
        /// of length + 1, and returns "" when the length is zero or less.
        /// </summary>
        static private string GetProcNameForLine(IntPtr hDetails, int iLine)
        {
            int nLen = GetProcNameForLine(hDetails, iLine, null, -1);
            if ( nLen <= 0)
                return "";
            StringBuilder sb = new StringBuilder(nLen + 1);
            GetProcNameForLine( hDetails, iLine, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// Both handles are set once in the constructor and released only by the finalizer;
        /// _hDetails is the one that channel and procedure-name lookups use.
        /// </summary>
        IntPtr _hParser;
        IntPtr _hDetails;
        Script _Script;


        public class DebugValue : INotifyPropertyChanged
        {
            /// <summary>
            /// Values come from a native integer cast, so a type the enum doesn't name keeps its
            /// raw number and is treated as neither database nor intervar.
            /// </summary>
            public enum SOURCE_TYPE
            {
                UNKNOWN = -1,
                DATABASE = 0,
                INTERVAR,
                LOCAL,
                ARGUMENT,
                // names the procedure window uses: a channel is a database value, a local variable
                // and a constant (argument) are set within the script's scope
                CHANNEL = DATABASE,
                LOCALVAR = LOCAL,
                CONSTANT = ARGUMENT,
            };
            /// <summary>
            /// Only created for DATABASE values and stays null otherwise; UpdateDatabaseValue
            /// checks the source type first, so the null is never touched.
            /// </summary>
            private RealtimeValue _rtv;

            public DebugValue( string sName, SOURCE_TYPE eType)
            {
                this.Name = sName;
                this.SourceType = eType;
                this._Value = "";
                if (SOURCE_TYPE.DATABASE == this.SourceType)
                {
                    _rtv = RealtimeValue.Create(this.Name, -1);
                }
            }
            public string Name { get; set; }
            public SOURCE_TYPE SourceType { get; set; }
            string _Value = "";

            public string Value
            {
                get => this._Value;
                // Raises PropertyChanged on every assignment, even an unchanged one, so callers
                // that want to avoid redundant grid updates compare first.
                set
                {
                    _Value = value;
                    NotifyPropertyChanged("Value");
				}
			}

			public void UpdateDatabaseValue()
			{
				// The && short-circuits, so _rtv is read only for database values, and only when
				// OnUpdateData reports that data was taken.
				if ((SOURCE_TYPE.DATABASE == this.SourceType)
					&& _rtv.OnUpdateData())
				{
					// Assigns only on a real change, so bound views are notified only when the
					// displayed text differs.
					if (this.Value != _rtv.Value)
					{
						this.Value = _rtv.Value;
                    }
                }
            }

			public event PropertyChangedEventHandler PropertyChanged;
			public void NotifyPropertyChanged(string PropName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(this, new PropertyChangedEventArgs(PropName));
			}
		}

		public DebugTestParser(Script s)
        {

            _hParser = CreateParser();
            _hDetails = OpenDetails(_hParser, s.Text, s.HiddenLines);
            _Script = s;
            IntPtr hChan = GetFirstChan(_hDetails);
            while (hChan != IntPtr.Zero)
            {
                string sName = GetChanName(hChan);
				DebugValue.SOURCE_TYPE eType = (DebugValue.SOURCE_TYPE)GetChanType(hChan);
                DebugValue dv = new DebugValue(sName, eType);
                DebugValues.Add(dv);
                // The indexer, unlike Add, overwrites an entry with the same name instead of
                // throwing.
                this._mapDebugValues[dv.Name] = dv;

                hChan = GetNextChan(_hDetails, hChan);
            }

			int iLine = 1;
			for (int idx = 0; idx < s.Text.Length; iLine++)
			{
				int next_idx = s.Text.IndexOf('\n', idx);
				if (-1 == next_idx)
				{
					next_idx = s.Text.Length;
				}
				int cch = next_idx - idx;
                string sLine = s.Text.Substring(idx, cch);
                if (IsValidBreakpointLine(_hParser, sLine))
				{
					this._FirstValidBreakPointLine = iLine;
					break;
                }
                // The + 1 steps past the '\n' itself.
                idx += cch + 1;
            }
        }

        /// <summary>
        /// Runs on the finalizer thread whenever the object is collected. Both native handles are
        /// released here, details first and then the parser that opened them.
        /// </summary>
        ~DebugTestParser()
        {
            CloseDetails(_hDetails);
            DestroyParser(_hParser);
        }

		bool IDebugTestParser.IsValidBreakpointLine(string sLine)
        {
            return IsValidBreakpointLine(_hParser, sLine);
        }

		string IDebugTestParser.GetProcNameForLine(int iLine)
        {
            return DebugTestParser.GetProcNameForLine(_hDetails, iLine);
        }

		int _FirstValidBreakPointLine = -1;
		public int FirstValidBreakPointLine
		{
			get => this._FirstValidBreakPointLine;
        }

		/// <summary>
		/// Only DATABASE entries change; DebugValue.UpdateDatabaseValue ignores the others.
		/// </summary>
		public void UpdateDatabaseValues()
		{
            for (int i = 0; i < DebugValues.Count; i++)
            {
                DebugValue dv = DebugValues[i];
                dv.UpdateDatabaseValue();
            }
        }

        public void UpdateLocalVariableValues( string sMessage)
        {
            // Any message not starting with "IntervarValues:" is assumed to start with
            // "LocalVariableValues:". The first field is the script's display name and the rest
            // are name=value pairs, e.g. "IntervarValues:Main,x=1,y=2" gives ["Main", "x=1",
            // "y=2"].
            string[] as_params = sMessage.StartsWith("IntervarValues:") ? sMessage.Substring("IntervarValues:".Length).Split(',') : sMessage.Substring("LocalVariableValues:".Length).Split(',');
            // Messages for other scripts are ignored.
            if (as_params[0] != _Script.DisplayName)
                return;
            for (int i = 1; i < as_params.Length; i++)
            {
                string[] as_kv = as_params[i].Split('=');
                // Entries without '=' are skipped, and text after a second '=' is dropped because
                // only as_kv[1] is used. A name that isn't in the map makes the dictionary indexer
                // throw.
                if (as_kv.Length > 1)
                {
                    string sName = as_kv[0];
                    string sValue = as_kv[1];
                    _mapDebugValues[sName].Value = sValue;
                }
            }
        }

        public void GetLocalVariableValuesNow( string sProcName)
        {
            string sMessage = String.Format("GenericMsg GetLocalVariableValuesNow {0}", sProcName);
            Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\Data_Engine", sMessage);

            // remote message data size limit minus header size minus NULLs
            int nLimit = 1020 - "GenericMsg GetIntervarValuesNow ".Length - sProcName.Length - 1 - 1;

            string sCodeTag = "";
            for (int i = 0; i < this.DebugValues.Count; i++)
            {
                DebugValue dv = this.DebugValues[i];
                if (dv.SourceType == DebugValue.SOURCE_TYPE.INTERVAR)
                {
                    if (sCodeTag.Length > 0)
                        sCodeTag += ",";
                    sCodeTag += dv.Name;
                    bool bFinalValue = (i == this.DebugValues.Count - 1);
                    // A batch is sent when, after this name, one more comma plus a name of maximum
                    // length could exceed the limit, or when this is the list's last entry.
                    // Because the final-entry check uses the last index of the whole list, a
                    // trailing non-intervar entry leaves the batch for the send below.
                    if (bFinalValue || ((sCodeTag.Length + 1 + calneNixLimits.MAXPARAMIDLEN) > nLimit))
                    {
                        sMessage = String.Format("GenericMsg GetIntervarValuesNow {0}:{1}",
                            sProcName, sCodeTag);
                        Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\Data_Engine", sMessage);
                        sCodeTag = "";
                    }
                }
            }
            // Sends any names that are still unsent after the loop.
            if (sCodeTag.Length > 0)
            {
                sMessage = String.Format("GenericMsg GetIntervarValuesNow {0}:{1}",
                    sProcName, sCodeTag);
                Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\Data_Engine", sMessage);
            }
        }
    }
}

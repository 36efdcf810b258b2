/*
 * Maintains a global registry that exposes properties marked with AutomationEnabledAttribute under
 * dotted names such as APID.PropertyName, so they can be read or written as text. Add reflects
 * over an object, creates one AutomatedProperty per marked property, recurses into marked property
 * values, and files each entry under its full name, where one name may map to several targets.
 * GetSet and Update push values into those targets, either from a command or from the bound
 * realtime channel. Remove drops entries and LeakCheck reports any that are left. Most methods
 * lock the dictionary itself while they read or change it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;

namespace Console.Shared
{
    public static class AutomatedProperties
    {
        /// <summary>
        /// The key is the full dotted name, such as Panel1.Width; the list holds every registered
        /// object that exposes a property under that name, so a single set reaches all of them.
        /// </summary>
        static Dictionary<string, List<AutomatedProperty>> _mapAutoProps = 
            new Dictionary<string, List<AutomatedProperty>>();

        public static void Add(IAutomationSupport ias)
        {
            lock (_mapAutoProps)
            {
                if (ias == null || string.IsNullOrEmpty(ias.APID))
                {
                    return;
                }
                // Runs inside the lock because AddObject changes the dictionary while it recurses.
                AutomatedProperty.AddObject(ias, ref _mapAutoProps, ias.APID);
            }
        }
        public static void Remove(string APID, object o)
        {
            if (string.IsNullOrEmpty(APID) || o == null)
                return;
            lock (_mapAutoProps)
            {
                List<string> toremoveout = new List<string>();
                // Matches every key that starts with APID plus a dot, ignoring case, so nested
                // names such as Panel1.Pump.Speed are searched too, while Panel10 keys are not
                // matched for APID Panel1; only entries whose Target is o are removed.
                foreach (string key in _mapAutoProps.Keys)
                    if (key.StartsWith(APID + ".", StringComparison.OrdinalIgnoreCase))
                    {
                        List<AutomatedProperty> listap = _mapAutoProps[key];
                        if (listap != null)
                        {
                            List<AutomatedProperty> toremove = new List<AutomatedProperty>();
                            foreach (AutomatedProperty ap in listap)
                                if (o == ap.Target)
                                    toremove.Add(ap);               	
                            // Removal is kept separate from the scan because a list cannot change
                            // while it is being enumerated; a key that ends up empty is queued and
                            // deleted after the outer loop for the same reason.
                            foreach (AutomatedProperty ap in toremove)
                            {
                                listap.Remove(ap);
                                if (listap.Count == 0)
                                    toremoveout.Add(key);               
                            }
                        }

                    }
                foreach (string key in toremoveout)
                    _mapAutoProps.Remove(key);
                
            }
        }
        public static void Remove(IAutomationSupport ias)
        {
            if(ias == null || string.IsNullOrEmpty(ias.APID))
            {
                return;
            }
            Remove(ias.APID, ias);
        }
        public static void SendMailslotResponse(string Dest, int Error, string Value)
        {
            // The reply has the form Response(GetItemProperty,error,value); error 0 carries the
            // property value and -1 sends the unknown name back.
            string strMsg = string.Format("Response(GetItemProperty,{0},{1})", Error, Value);
            Mailbox.Send(@"\\.\mailslot\" + @"Softpanel", Dest, strMsg);
        }
        public static void GetSet(string name, string value, bool bSet)
        {
            List<AutomatedProperty> listap = null;
            lock (_mapAutoProps)
            {
                // A missing key throws KeyNotFoundException, which is caught and leaves listap
                // null.
                try { listap = _mapAutoProps[name]; }
                catch (Exception) { }
                // A get whose value starts with \\.\ asks for a reply to that mailslot path; any
                // other get value is treated as the name of a channel to write into.
                bool bMailslotGet = !bSet && value.StartsWith(@"\\.\");
                if (listap == null || listap.Count == 0)
                {
                    if (bMailslotGet)
                    {
                        SendMailslotResponse(value, -1, name);
                    }
                    return;
                }
                // For a shared name, a set writes to every target, and a get replies or writes
                // once per target, so the channel ends up holding the last target's value.
                foreach (AutomatedProperty ap in listap)
                {
                    try
                    {
                        if (bSet)
                        {
                            ap.Value = value;
                        }
                        else
                        {
                            if (bMailslotGet)
                            {
                                SendMailslotResponse(value, 0, ap.Value);
                            }
                            else
                            {
                                // set channel value to ap.Value
                                double d = 0;
                                int h = -1;
                                short sType = -1;
                                // A channel with a String Value field receives the text; otherwise
                                // the text must parse as a double before it is written, and
                                // anything else is skipped.
                                RDB.RDBGetHandle(value, "String Value", ref sType, ref h);
                                if (h != -1)
                                {
                                    RDB.RDBWrite(h, ap.Value);
                                }
                                else if (double.TryParse(ap.Value, out d))
                                {
                                    RDB.RDBGetHandleWriteDouble(value, d);
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        public static void Update()
        {
            lock (_mapAutoProps)
            {
                    // Polls every bound channel; each property writes to its target only when its
                    // channel reports new data that differs from the current text.
                    foreach (List<AutomatedProperty> listap in _mapAutoProps.Values)
                    {
                        foreach (AutomatedProperty ap in listap)
                            ap.Update();
                    }
            }
        }
        private static bool ParseIDNum(string ID, List<string> BaseIDs, List<int> Nums)
        {
            // Peels off the digits just before the last dot one at a time, for example
            // Pump12.Speed yields base Pump1 with 2, then base Pump with 12.
            int iEnd = ID.LastIndexOf('.');
            if (iEnd < 0) return false;
            iEnd--;
            int i;
            for (i = iEnd; i >= 0 && char.IsDigit(ID[i]); i--)
            {
                string baseid = ID.Substring(0, i);
                int num;
                if (!int.TryParse(ID.Substring(i, iEnd - i + 1), out num))
                    break;
                BaseIDs.Add(baseid);
                Nums.Add(num);
            }
            // True only when at least one digit comes right before the last dot.
            return (i != iEnd);
        }
        /// <summary>
        /// For each base id among the non-empty registry entries, records the highest number found;
        /// values already in the map can be raised but are never lowered. Example: Pump3.Speed and
        /// Pump12.Speed give Pump = 12 and Pump1 = 2.
        /// </summary>
        public static void GetIDsForIncrement(Dictionary<string, int> mapIDToNum)
        {
            List<int> nums = new List<int>();
            List<string> baseids = new List<string>();
            foreach (string id in _mapAutoProps.Keys)
            {
                List<AutomatedProperty> listap = _mapAutoProps[id];
                if (listap == null || listap.Count == 0)
                    continue;
                nums.Clear();
                baseids.Clear();
                if (!ParseIDNum(id, baseids, nums))
                    continue;
                for (int i = 0; i < baseids.Count; i++)
                {
                    string baseid = baseids[i];
                    int num = nums[i];
                    if (!mapIDToNum.ContainsKey(baseid))
                    {
                        mapIDToNum.Add(baseid, num);
                        continue;
                    }
                    int num2 = mapIDToNum[baseid];
                    if (num > num2)
                        mapIDToNum[baseid] = num;
                }
            }
        }
        public static void LeakCheck(MsgLog log)
        {
            lock (_mapAutoProps)
            {
                // Every entry still present is logged as a warning, one line per target, naming
                // its full id and the target's ToString text.
                if (_mapAutoProps.Count > 0)
                {
                    foreach (List<AutomatedProperty> listap in _mapAutoProps.Values)
                        foreach (AutomatedProperty ap in listap)
                        {
                            string msg = string.Format("Property Leak detected: ID={0} on object {1}",
                                ap.FullName, ap.Target);
                            log.Write(msg, MsgLog.eMode.MSGLOGGER_MODE_RELEASE, MsgLog.eMsgType.MSGLOG_TYPE_WARNING);
                        }
                }
            }
        }
    }
    /// <summary>
    /// Binds one property of one target object to a realtime channel named after the property's
    /// full name; the constructor creates that channel by assigning Channel.
    /// </summary>
    class AutomatedProperty
    {
        static ColorConverter _clrConverter = new ColorConverter();
        static FontConverter _fontConverter = new FontConverter();
        object _target; // IAutomationSupport
        PropertyInfo _propinfo;
        string _fullname;
        IConsolePanel _targetPanel;
        IConsolePanelItem _targetItem;
        public AutomatedProperty(object target, PropertyInfo propinfo, string basename)
        {
            _target = target;
            _propinfo = propinfo;
            _fullname = string.Format("{0}.{1}", basename, propinfo.Name);
            Channel = _fullname;
            // Either cast may be null; these references are used only to read and clear the dirty
            // flag around writes.
            _targetPanel = _target as IConsolePanel;
            _targetItem = target as IConsolePanelItem;
        }
        public string PropName { get { return _propinfo.Name; } }
        public string FullName { get { return _fullname; } }
        public object Target { get { return _target; } }

        RealtimeValue _rvChannel;
        public bool Update()
        {
            // Returns false when there is no channel or the channel has no new data; a value equal
            // to the current text is not written again, so the target's setter runs only on a
            // change.
            if (_rvChannel == null)
                return false;
            if (!_rvChannel.OnUpdateData())
                return false;
            string val = _rvChannel.Value;
            if (val != Value)
                Value = val;
            return true;
        }
        private bool IsTargetDirty()
        {
            if (_targetItem != null && _targetItem.IsDirty)
                return true;
            if (_targetPanel != null)
                return _targetPanel.IsDirty;
            return false;
        }
        private void ClearTargetDirty()
        {
            if (_targetItem != null)
                _targetItem.IsDirty = false;
            else if (_targetPanel != null)
                _targetPanel.IsDirty = false;
        }
        public string Value
        {
            get
            {
                object v = _propinfo.GetValue(_target, null);
                return v == null ? null : v.ToString();
            }
            set
            {
                // The dirty state is captured before writing so that an automation write does not
                // leave a clean target marked dirty; a target that was already dirty stays dirty.
                bool bTargetDirty = IsTargetDirty();
                try
                {
                    if (_propinfo.PropertyType.IsEnum)
                    {
                        string[] enumNames = Enum.GetNames(_propinfo.PropertyType);
                        bool bFound = false;
                        // Enum names are matched ignoring case, so "red" selects Red; when no name
                        // matches, an integer string is compared with each value cast to int.
                        for (int i = 0; i < enumNames.Length && !bFound; i++)
                        {
                            if (string.Compare(enumNames[i], value, true) == 0)
                            {
                                Array values = Enum.GetValues(_propinfo.PropertyType);

                                // looking for string
                                _propinfo.SetValue(_target, values.GetValue(i), null);
                                bFound = true;
                            }
                        }

                        int val = 0;
                        if (!bFound &&  int.TryParse(value, out val))
                        {
                            // looking for value
                            Array values = Enum.GetValues(_propinfo.PropertyType);

                            for (int i = 0; i < values.Length; i++)
                            {
                                object o = values.GetValue(i);
                                int iTmp = (int)o;
                                if (val == iTmp)
                                {
                                    _propinfo.SetValue(_target, o, null);
                                    break;
                                }
                            }
                        }                        
                    }
                    else if (_propinfo.PropertyType == typeof(bool))
                    {
                        // Besides true and false, a number is accepted: values above 0.5 give
                        // true, so 1 gives true while 0.5 and 0 give false; text that cannot be
                        // parsed leaves the property unchanged.
                        bool b;
                        if (bool.TryParse(value, out b))
                        {
                            _propinfo.SetValue(_target, b, null);
                        }
                        else
                        {
                            decimal d;
                            if (decimal.TryParse(value, out d))
                                _propinfo.SetValue(_target, d.CompareTo(0.5m) > 0, null);
                        }
                    }
                    else if (_propinfo.PropertyType == typeof(Color))
                    {
                        // Accepts any text that ColorConverter understands in the invariant
                        // culture, such as a known color name; a conversion failure throws and is
                        // absorbed by the catch below.
                        Color c = (Color)_clrConverter.ConvertFromInvariantString(value);
                        _propinfo.SetValue(_target, c, null);
                    }
                    else if (_propinfo.PropertyType == typeof(double))
                    {
                        // set only if it's different
                        if (double.Parse(Value) == double.Parse(value))
                            return;
                        // The comparison is numeric, so "1.0" against a current value of 1 causes
                        // no write; a parse error on either side ends the setter in the catch.
                        _propinfo.SetValue(_target, Convert.ChangeType(value, _propinfo.PropertyType), null);
                    }
                    else if (_propinfo.PropertyType == typeof(float))
                    {
                        // set only if it's different
                        if (float.Parse(Value) == float.Parse(value))
                            return;
                        _propinfo.SetValue(_target, Convert.ChangeType(value, _propinfo.PropertyType), null);
                    }
                    else
                    {
                        // default value, attempt to convert
                        _propinfo.SetValue(_target, Convert.ChangeType(value, _propinfo.PropertyType), null);
                    }
                }
                catch (Exception) { }
                // Clears only the flag that this write introduced, clearing the item's flag in
                // preference to the panel's.
                if (!bTargetDirty && IsTargetDirty())
                    ClearTargetDirty();
            }
        }
        public string Channel
        {
            get
            {
                if (_rvChannel == null)
                    return null;
                return _rvChannel.GetName();
            }
            set
            {

                _rvChannel = RealtimeValue.Create(value, -1);
            }
        }

        private static bool HasObject(Dictionary<string, List<AutomatedProperty>> mapAutoProps, object o)
        {
            foreach (List<AutomatedProperty> listap in mapAutoProps.Values)
                foreach (AutomatedProperty ap in listap)
                    if (ap._target == o)
                        return true;
            return false;
        }
        /// <summary>
        /// Strings are not walked. An object with no APID of its own and none passed in gets no
        /// entries of its own.
        /// </summary>
        internal static void AddObject(object o, ref Dictionary<string, List<AutomatedProperty>> mapAutoProps, string APID)
        {
            if (o == null)
                return;

            Type t = o.GetType();
            if (t == typeof(string))
                return;
            if (string.IsNullOrEmpty(APID))
            {
                IAutomationSupport ias = o as IAutomationSupport;
                if (ias != null)
                    APID = ias.APID;
            }
            if (!string.IsNullOrEmpty(APID))
            {
                if (HasObject(mapAutoProps, o))
                    return;
            }

            PropertyInfo[] pis = t.GetProperties();

            if (!string.IsNullOrEmpty(APID))
            {
                foreach (PropertyInfo pi in pis)
                {
                    object[] attribs = pi.GetCustomAttributes(typeof(AutomationEnabledAttribute), true);
                    if (attribs.Length == 0)
                        continue;

                    // Attribute "AutomationEnabled" properties
                    if (attribs.Length != 0)
                    {
                        // The full name is APID.PropertyName, such as Panel1.Width; a second
                        // object with the same full name joins the existing list rather than
                        // replacing it.
                        AutomatedProperty ap = new AutomatedProperty(o, pi, APID);

                        List<AutomatedProperty> listap = null;
                        if (!mapAutoProps.ContainsKey(ap.FullName))
                        {
                            listap = new List<AutomatedProperty>();
                            mapAutoProps.Add(ap.FullName, listap);
                        }
                        else
                            listap = mapAutoProps[ap.FullName];
                        listap.Add(ap);
                    }

                    if (pi.CanRead)
                    {
                        // Only marked properties are descended into, extending the prefix: a
                        // marked Pump whose value has a marked Speed registers Panel1.Pump.Speed.
                        AddObject(pi.GetValue(o, null), ref mapAutoProps, APID + "." + pi.Name);
                    }
                }
            }

            foreach (PropertyInfo pi in pis)
            {
                try
                {
                //if the property has index parameters, we know it is an array/list
                    ParameterInfo[] pInfos = pi.GetIndexParameters();
                    if (pInfos == null || pInfos.Length == 0)
                        continue;
                    System.Collections.Generic.IEnumerable<object> col =
                        pi.GetValue(o, null) as System.Collections.Generic.IEnumerable<object>;
                    if (col == null)
                        continue;
                    foreach (object o2 in col)
                        AddObject(o2, ref mapAutoProps, null);
                }
                catch(Exception)
                {
                   
                }
            }            
        }
    }
}

/*
 * Builds, groups and saves channel lists for the limit panels. LimitFieldList round-trips field
 * names through an RDBFields XML element. InitGroups builds one LimitChannelGroup per circuit into
 * a static dictionary keyed by "C: " plus the circuit name. A group's GetChannelListByCircuit
 * scans every RDB channel name and returns a group-type LimitsChannelList of the channels flagged
 * as having limits for that circuit. LimitsChannelList carries a label and list type and writes
 * them to XML.
 */
using System;
using System.Collections.Generic;


using System.Xml;

using Console.Shared;
using static Console.Shared.RDB;

namespace Console.Panels
{
    class LimitFieldList : List<string>, IXmlNodeSerialize
    {
        #region IXmlNodeSerialize Members

        /// <summary>
        /// Reading appends the InnerText of each RDBFields/RDBField node without clearing first.
        /// Writing appends one RDBFields element holding one RDBField per entry, in list order.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (Read)
            {
                // it is read 
                XmlNodeList nodelist = node.SelectNodes("RDBFields/RDBField");
                foreach (XmlNode child in nodelist)
                {
                    Add(child.InnerText);
                }

            }
            else
            {
                // create the node
                XmlNode list = node.OwnerDocument.CreateElement("RDBFields");
                foreach (string str in this)
                {
                    XmlNode child = node.OwnerDocument.CreateElement("RDBField");
                    child.InnerText = str;
                    list.AppendChild(child);
                }
                node.AppendChild(list);
            }
        }

        #endregion
    }
	class LimitChannelGroup
	{
		public enum GROUP_TYPE { UNKNOWN=-1, CHANTYPE=0, MODULE , DATABASE , WITHFIELD , CIRCUIT , SUBSTRING, ALL , COUNT };


		string _Name;
		string _Parameter;
		string _Label;
		GROUP_TYPE _GroupType = GROUP_TYPE.UNKNOWN;

		public string Name { get { return _Name; } }
		public string Parameter { get { return _Parameter; } }
		public string Label { get { return _Label; } }
        
		/// <summary>
		/// Only the "C: " prefix is recognised; any other name yields UNKNOWN.
		/// </summary>
		public static GROUP_TYPE GetGroupTypeFromName(string name)
		{
            if (name.StartsWith("C: "))
            {
                return GROUP_TYPE.CIRCUIT;
            }

            return GROUP_TYPE.UNKNOWN;
        }

		public GROUP_TYPE GroupType
		{
			get
			{
				return _GroupType;
			}
		}

        public LimitChannelGroup(string name, string label)
        {
            _Name = name;

            // the parameter should always follow the ": " string
            int colonIdx = _Name.IndexOf(':');
            // For "C: Loop" the colon is at index 1, so Substring(3) gives the parameter "Loop".
            _Parameter = _Name.Substring(colonIdx + 2);
            _GroupType = GetGroupTypeFromName(name);
            _Label = label;

        }

        /// <summary>
        /// Returns an empty group list when the parameter is not a known circuit; otherwise the
        /// scan below decides membership.
        /// </summary>
        public LimitsChannelList GetChannelListByCircuit()
        {
            LimitsChannelList ret = new LimitsChannelList(_Parameter, this);

            // get the index and check if the circuit is valid
            int iCircuitIndex = BcTS.GetCircuitIndex(_Parameter);
            if (-1 == iCircuitIndex)
                return ret;

            // The buffer is pinned so the native RDBRead can write into it through bDataP; the pin
            // is released after the loop, and the early return above happens before pinning.
            byte[] bData = new byte[RDB.RDBGetMaxStrLength()];
            System.Runtime.InteropServices.GCHandle bDataH = System.Runtime.InteropServices.GCHandle.Alloc(bData, System.Runtime.InteropServices.GCHandleType.Pinned);
            System.IntPtr bDataP = bDataH.AddrOfPinnedObject();

            ret.Capacity = RDB.ChannelNames.Length;


            // go through every channel name
            for (int i = 0; i < RDB.ChannelNames.Length; i++)
            {
                string sChannel = RDB.ChannelNames[i];
                
                RDB.FieldType type = RDB.FieldType.UNKNOWN;
                int iHandle = -1;
                short iLen = 0;

                // A channel qualifies only if its Has Limits field exists, has a valid handle and
                // reads without error.
                bool bAddToList = (RDB.RDBGetHandleEx(sChannel, "Has Limits", ref type, ref iLen, ref iHandle) == (short)RDB.ERROR.OK);
                if (bAddToList)
                    bAddToList = (-1 != iHandle);


                short nRead = 0;

                if (bAddToList)
                    bAddToList = (RDB.RDBRead(iHandle, bDataP, ref nRead, iLen) == (short)RDB.ERROR.OK);


                if (bAddToList)
                {
                    // String fields count as set when the first byte is nonzero; other types count
                    // as set when any of the first iLen bytes is nonzero, so bytes 0, 0, 1 give
                    // true.
                    if (type == RDB.FieldType.STR)
                        bAddToList = (0 != bData[0]);
                    else
                    {
                        // assume the rest are bool fields
                        bAddToList = false;
                        for (int iCtr = 0; iCtr < iLen && !bAddToList; iCtr++ )
                        {
                            bAddToList = (0 != bData[iCtr]);
                        }
                    }
                }

                // Channels whose names contain the circuit parameter are added as they are; other
                // circuit array channels are added with the circuit index, so index 2 gives
                // "name[2]".
                if (bAddToList)
                {
                    // check if the channel contains the parameter
                    if (sChannel.Contains(_Parameter))
                        ret.Add(sChannel);

                    // check if it is a circuit array channel
                    else if (BcTS.IsCircuitArrayChannel(sChannel))
                        ret.Add(string.Format("{0}[{1}]", sChannel, iCircuitIndex));
                }
            }

            bDataH.Free();

            return ret;
        }
    }

    class LimitsChannelList : List<string>, IXmlNodeSerialize
    {
        public enum CHANLISTTYPE { USER = 0, GROUP = 1 };
        static internal Dictionary<short, string> ChannelTypes = new Dictionary<short, string>();
        static internal Dictionary<string, LimitChannelGroup> ChannelGroups = new Dictionary<string, LimitChannelGroup>();
        LimitChannelGroup _Group;
        string _Label;
        CHANLISTTYPE _ListType = 0;
        string _TypeParam; // parameter of a list type


        #region Create Groups
        
        static internal void InitGroups()
        {
            // if there are any group added, the group info 
            // has already been setup in a previous call, 
            // so skip further processing!
            if (0 < ChannelGroups.Count)
                return;

            // Each circuit becomes a group whose Label is the bare circuit name and whose Name is
            // the "C: " key, so the group's Parameter equals the circuit name again.
            string[] circuitNames = BcTS.GetCircuitNames();

            for (int i = 0; i < circuitNames.Length; i++)
            {
                string sKey = string.Format("C: {0}", circuitNames[i]);
                LimitChannelGroup newgrp = new LimitChannelGroup(sKey, circuitNames[i]);
                ChannelGroups.Add(sKey, newgrp);
            }
        }
        #endregion

        /// <summary>
        /// Given a group, the list becomes GROUP type, takes the group's label and stores the group
        /// key as TypeParam. Without one it stays USER type, labelled with name, and TypeParam
        /// stays null.
        /// </summary>
        public LimitsChannelList(string name, LimitChannelGroup group = null)
        {
			if (group != null)
            {
                _Group = group;
                _ListType = CHANLISTTYPE.GROUP;
                _Label = group.Label;
                _TypeParam = group.Name;
            }
            else
                _Label = name;
        }

        public string Label
        {
            get { return _Label;  }
            set { _Label = value; }
        }

        public CHANLISTTYPE ListType
        {
            get { return _ListType; }
        }

        public string TypeParam
        {
            get { return _TypeParam; }
            set { _TypeParam = value; }
        }

        #region IXmlNodeSerialize Members

        /// <summary>
        /// Only the write direction produces XML: one ChannelList element with Label, Type (the
        /// enum name, such as USER) and TypeParam children.
        /// </summary>
        public void ReadWrite(bool Read, XmlNode node)
        {
            if (!Read)
            {
                // create the node
                XmlElement elem = node.OwnerDocument.CreateElement("ChannelList");

                XmlNode child = node.OwnerDocument.CreateElement("Label");
                child.InnerText = _Label;
                elem.AppendChild(child);

                child = node.OwnerDocument.CreateElement("Type");
                child.InnerText = _ListType.ToString();
                elem.AppendChild(child);

                child = node.OwnerDocument.CreateElement("TypeParam");
                child.InnerText = _TypeParam;
                elem.AppendChild(child);
                node.AppendChild(elem);
            }
        }

        #endregion
    }
}

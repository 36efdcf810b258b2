using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections.Specialized;

using Console.Shared;
using System.Linq;

namespace Console.Panels
{
   internal class FieldList : List<string>, IXmlNodeSerialize
   {
      #region IXmlNodeSerialize Members

      public void ReadWrite(bool Read, XmlNode node)
      {

         if (Read)
         {
            foreach (XmlNode field in node.SelectNodes("RDBFields/RDBField"))
            {
               string fieldName=field.InnerText;
               // The translated display name for the value column is stored back as the plain
               // field name "Value".
               if (fieldName.Equals(PanelsResources.CHANLIST_VALUE) )
               {
                  fieldName = "Value"; // this is for the special case in which the user chose to have this column named "Value" as opposed to the actual RDB field
               }
               Add(fieldName);
            }
         }
         else
         {
            XmlNode fieldsNode = node.OwnerDocument.CreateElement("RDBFields");
            foreach (string field in this)
            {
               XmlNode fieldNode = node.OwnerDocument.CreateElement("RDBField");
               fieldNode.InnerText = field;

               fieldsNode.AppendChild(fieldNode);
            }
            node.AppendChild(fieldsNode);
         }
      }

      #endregion
   }

   public class ChannelList : List<string>, IXmlNodeSerialize
   {
      public class Separator
      {
         public Separator()
         {
            FirstChannel = "";
         }
         #region Properties

         public string Name { get; set; }
         public int SeparatorGroup { get; set; }
         public string FirstChannel { get; set; }

         #endregion
         #region Serialization

         public void ReadWrite(bool Read, XmlNode node)
         {
            Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "Name", "");
            Shared.Xml.ReadWritePropertyElement<string>(Read, node, this, "FirstChannel", "");
         }

         #endregion
      }

      #region PrivateFields

      private ChannelGroup _Group;
      private string _Label;
      private CHANLISTTYPE _ListType;
      private string _TypeParam;
      #endregion
      #region Constructors

	   /// <summary>
	   /// Passing a group makes this a GROUP list whose label comes from the group and whose
	   /// TypeParam is the group's name. Without a group, the list keeps the default USER type and
	   /// uses name as its label.
	   /// </summary>
	   public ChannelList (string name, ChannelGroup group=null)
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

      public ChannelList(ChannelList listOther) : base(listOther)
      {
         // The separator list is a new list, but it holds the same Separator objects. Renaming or
         // regrouping a separator through the copy therefore also changes it in listOther.
         _Separators = new List<Separator>(listOther._Separators);
         _Label = listOther.Label;
         _ListType = listOther.ListType;
         _TypeParam = listOther.TypeParam;
         _Group = listOther._Group;
      }
      #endregion
      #region Properties

      public string Label
      {
         get { return _Label; }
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
      #endregion

      #region Methods


      public Separator LookupSeparator(int SeparatorGroup)
      {
          return _Separators.FirstOrDefault(x => x.SeparatorGroup == SeparatorGroup);
      }

      public Separator LookupSeparator(string Name)
      {
          return _Separators.FirstOrDefault(x => x.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
      }

      /// <summary>
      /// Groups numbered above AddAfter are shifted up by one, so the new separator can take
      /// AddAfter + 1 without clashing. It is inserted after the separator whose group is AddAfter.
      /// If no separator has that group, oSepIndex stays -1 and the new one goes to index 0.
      /// </summary>
      public Separator AddSeparator(int AddAfter, string Name)
      {
         int oSepIndex = -1;

         for (int i = 0; i < _Separators.Count; i++)
         {
            Separator s = _Separators[i];
            if (s.SeparatorGroup == AddAfter)
               oSepIndex = i;
            if (s.SeparatorGroup > AddAfter)
               s.SeparatorGroup++;
         }

         Separator newSep = new Separator();
         newSep.SeparatorGroup = AddAfter + 1; //Also the Name
         // Name is used as a format string, and {0} receives the new group number. For example,
         // with AddAfter 2 the group is 3, and "Section {0}" becomes "Section 3".
         newSep.Name = String.Format(Name, newSep.SeparatorGroup);

         _Separators.Insert(oSepIndex+1, newSep);
         return newSep;
      }

      /// <summary>
      /// A separator whose group is in the list is removed, and i is decremented so the element
      /// that slid into its slot is not skipped. For every other listed number below a separator's
      /// group, that separator's group is lowered by one.
      /// </summary>
      public void RemoveSeparators(List<int> Separators)
      {
         for (int i = 0; i < _Separators.Count; i++)
         {
            Separator s = _Separators[i];
            int group = s.SeparatorGroup;
            foreach (int sep in Separators)
            {
               if (group == sep)
               {
                  _Separators.RemoveAt(i);
                  i--;
                  break;
               }
               if (group > sep)
                  s.SeparatorGroup--;
            }
         }
      }

      /// <summary>
      /// If the removed channel starts a separator, the separator moves to the next channel. If it
      /// was the last channel, the separator is dropped. Only the first matching separator is
      /// updated because of the break. The channel is removed afterwards so that this[sepIdx + 1]
      /// still refers to the following channel.
      /// </summary>
      public void RemoveChannel(string Name)
      {
         int sepIdx = IndexOf(Name);
         if(sepIdx < 0)
            return;

         if (_Separators.Count > 0)
         {
            foreach (Separator s in _Separators)
            {
               if (s.FirstChannel == Name)
               {
                  if (sepIdx < Count - 1)
                  {
                     s.FirstChannel = this[sepIdx + 1];
                     break;
                  }
                  else
                  {
                     _Separators.Remove(s);
                     break;
                  }
               }
            }
         }

         RemoveAt(sepIdx);
         

         return;
      }

      public int ReplaceChannel(string Name, string NewName)
      {
         int res = 0;
         int i;
         for (i = 0; i < Count; i++)
         {
            List<int> l = FindHelper.FindChanInLine(this[i], Name, PropertyManager.FindTypeEnum.FindText, 0, -1);
            if (l != null && l.Count > 0)
            {
               string newLine = this[i];
               FindHelper.ReplaceChanInLine(ref newLine, Name, NewName, l);
               this[i] = newLine;
            }
         }
         foreach (Separator s in _Separators)
         {
             // The separator's start channel is matched case-insensitively before its name is
             // rewritten.
             if (String.Compare(s.FirstChannel, Name, true) == 0)
             {
                List<int> l = FindHelper.FindChanInLine(s.FirstChannel, Name, PropertyManager.FindTypeEnum.FindText, 0, -1);
                if (l != null && l.Count > 0)
                {
                   string newLine = s.FirstChannel;
                   FindHelper.ReplaceChanInLine(ref newLine, Name, NewName, l);
                   s.FirstChannel = newLine;
                }
            }
         }
         return res;

      }

      public Separator IsSeparatorFirstChannel(string Name)
      {
         foreach (Separator s in _Separators)
            if (s.FirstChannel.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
               return s;
         return null;
      }
      #endregion

      #region Fields

      internal static Dictionary<short, string> ChannelTypes = new Dictionary<short, string>();
      internal static Dictionary<string, ChannelGroup> ChannelGroups = new Dictionary<string, ChannelGroup>();

      /// <summary>
      /// These are process-wide static caches that are filled only once. A later call returns at
      /// once, even if the earlier call stopped partway. Dictionary.Add throws on a duplicate key.
      /// The "T: ", "D: ", "F: ", "C: " and "M: " prefixes keep keys of different kinds apart, but
      /// two entries of the same kind with the same text would still collide.
      /// </summary>
      internal static void InitGroups()
      {
         if (ChannelGroups.Count > 0)
         {
            return; // already initialized
         }

         // Channel type numbers 0 to 39 are probed. An exception for one number is swallowed, so
         // that type is skipped and the loop continues with the next.
         for (int i = 0; i < 40; i++)
         {
            try
            {

               string chanTypeName = RDB.GetChanType(i);
               if (chanTypeName == null || chanTypeName.Length == 0 || chanTypeName == "Array")
               {
                  continue; // we don't support groups of arrays; since all arrays have the same chan type, they will all be in the group of 'Array'.
               }
               string Name = String.Format("T: {0}", chanTypeName);

               ChannelGroup cGroup = new ChannelGroup(Name, chanTypeName);
               ChannelGroups.Add(Name, cGroup);
               ChannelTypes.Add((short)i, chanTypeName);


            } catch (Exception exc)
            {
               string error = exc.Message;
            }
         }

         StringDictionary dbNames = new StringDictionary();

         int linelen = RDB.RDBGetMaxStrLength();
         StringBuilder sb = new StringBuilder(linelen * RDB.RDBGetNumChannels());

         StringBuilder moduleName = new StringBuilder(linelen + 1); //+1 for the null terminator.

         // get list of all .db files - we only use the actual .dbs of the channels, not their module names
         string dir = null;
         // Both the channel's own database file and, when it has one, its module's database file
         // become "D: " groups. The StringDictionary removes duplicates, so each file name appears
         // once.
         for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            string chan = RDB.ChannelNames[i];
            RDB.RDBGetDBFile(chan, out dir);
            string fileName = System.IO.Path.GetFileName(dir);
            if (!dbNames.ContainsKey(fileName))
            {
               dbNames.Add(fileName, fileName);
            }

            if(RDB.RDBGetHandleRead(chan, "Module Name", moduleName) == 0 && !String.IsNullOrEmpty(moduleName.ToString()))
            {
               RDB.RDBGetDBFile(moduleName.ToString(), out dir);
               fileName = System.IO.Path.GetFileName(dir);
               if (!dbNames.ContainsKey(fileName))
               {
                  dbNames.Add(fileName, fileName);
               }
               // The module name buffer is cleared after use, so the next channel's read does not
               // append to the previous name.
               moduleName.Clear();
            }
         }

         foreach (string s in dbNames.Values)
         {
            if(String.IsNullOrEmpty(s))
            {
                continue;
            }
            string Name = String.Format("D: {0}", s);

            ChannelGroup cGroup = new ChannelGroup(Name, s);
            ChannelGroups.Add(Name, cGroup);

         }

         //hard coded groups:

         string[] optionGroups = { "F: Has Limits", "Limits",  "F: Customer Name", "Customer Name", "F: Alias", "Alias", "F: Data Quality Active", "Data Quality"};
         // The array holds name and label pairs, so each pass reads two entries. With 8 strings
         // there are 4 groups.
         for (int i = 0; i < optionGroups.Length / 2; i++)            {
            int nIndex = i * 2;
            int vIndex = nIndex + 1;
            ChannelGroup cGroup = new ChannelGroup(optionGroups[nIndex], optionGroups[vIndex]);
            ChannelGroups.Add(optionGroups[nIndex], cGroup);
         }

         // circuit names
         
         string[] circuits = BcTS.GetCircuitNames();
         // circuit parameter dbs
         string[] parameterDBs = BcTS.GetBRIRIBEXParameterDBFiles(false);
         for (int i = 0; i < circuits.Length; i++)
         {
            string Name = "C: " + circuits[i];
            // With no parameter databases, each circuit gets one group. Otherwise it gets an
            // "-All" group plus one group per parameter database, labelled "circuit-db".
            // GetChannelListByCircuit later splits that name at the first '-'.
            if (parameterDBs.Length == 0)
            {
               ChannelGroup cGroup = new ChannelGroup(Name, circuits[i]);
               ChannelGroups.Add(Name, cGroup);
            }
            else
            {
               string CombinedName = Name + "-" + PanelsResources.CHANNELLIST_PANEL_ALL;
               ChannelGroup cGroupAll = new ChannelGroup(CombinedName, circuits[i] + "-" + PanelsResources.CHANNELLIST_PANEL_ALL);
               ChannelGroups.Add(CombinedName, cGroupAll);
               for (int j = 0; j < parameterDBs.Length; j++)
               {
                  CombinedName = Name + "-" + parameterDBs[j];
                  ChannelGroup cGroup = new ChannelGroup(CombinedName, circuits[i] + "-" + parameterDBs[j]);
                  ChannelGroups.Add(CombinedName, cGroup);
               }
            }
         }

         // module names

         int size = 1024;
         sb = new StringBuilder(size);

         // The file's first line holds a count, followed by that many module names. A parse or
         // read error ends the loop, but the "M: " groups added before the error are kept.
         INI.INIRead("", "Dummy", "$SUPPORTDIR\\VXI\\sources.ary", sb, size, null);
         try
         {
            StreamReader sr = new StreamReader(sb.ToString(), Encoding.Default);
            string line = sr.ReadLine();
            int num = int.Parse(line);

            for (int i = 0; i < num; i++)
            {
               line = sr.ReadLine();
               line = line.Trim();
               string Name = String.Format("M: {0}", line);
               ChannelGroup cGroup = new ChannelGroup(Name, line);
               ChannelGroups.Add(Name, cGroup);
            }
         }
         catch (Exception exc)
         {
            string error = exc.Message;
         }

      }

      #endregion
      #region IXmlNodeSerialize Members
      public enum CHANLISTTYPE { USER, GROUP }

      public ArrayList SeparatorState = new ArrayList();
      public List<Separator> _Separators = new List<Separator>();


      public void ReadWrite(bool Read, XmlNode node)
      {
         if (Read)
         {
            XmlNode typeNode = node.SelectSingleNode("Type");
            if(typeNode != null)
            {
               // Enum.Parse throws on text that is not USER or GROUP. If there is no Type element,
               // ListType keeps its default, which is USER.
               this._ListType = (CHANLISTTYPE)Enum.Parse(typeof(CHANLISTTYPE), typeNode.InnerText);
               XmlNode typeParamNode = node.SelectSingleNode("TypeParam");
               if(typeParamNode != null)
               {
                  this._TypeParam = typeParamNode.InnerText;
               }
            }
            

            if (this._ListType == CHANLISTTYPE.USER)
            {
               // A USER list must contain a CHs element. Otherwise SelectSingleNode returns null
               // and the call on it throws.
               foreach (XmlNode field in node.SelectSingleNode("CHs").SelectNodes("CH"))
               {
                  Add(field.InnerText);
               }
               XmlNodeList separators = node.SelectNodes("Separators/Separator");
               int sepOrder = 1;
               foreach (XmlNode n in separators)
               {

                  Separator s = new Separator();
                  s.ReadWrite(true, n);
                  // Separator group numbers are not stored in the XML. They are assigned 1, 2, 3
                  // and so on in file order, so the saved order alone defines the numbering.
                  s.SeparatorGroup = sepOrder;
                  sepOrder++;
                  _Separators.Add(s);
               }
            }
            else // CHANLISTTYPE.GROUP
            {
                // Intentionally no error handling. In the future, we may want to visually indicate
                // if the panel group name that was passed here is invalid...                
                ChannelGroup _chanGroup = null;
                // The channels of a GROUP list are never saved. They are regenerated from the
                // group on every load. An unknown TypeParam is registered in the shared static
                // dictionary, so later lookups see it too.
                if(ChannelGroups.ContainsKey(_TypeParam))
                {
                    _chanGroup = ChannelGroups[_TypeParam];
                }
                else
                {
                    _chanGroup = new ChannelGroup(_TypeParam, _Label);
                    ChannelGroups.Add(_TypeParam, _chanGroup);
                }
                if (_chanGroup != null)
                {
                    ChannelList newList = _chanGroup.GetChannelList();
                    if (newList != null)
                    {
                        AddRange(newList);
                    }
                }
            }
         }
         else
         {
            XmlNode listNode = node.OwnerDocument.CreateElement("ChannelList");
            XmlNode lblNode = node.OwnerDocument.CreateElement("Label");
            lblNode.InnerText = _Label;
            listNode.AppendChild(lblNode);

            XmlNode typeNode = node.OwnerDocument.CreateElement("Type");
            typeNode.InnerText = _ListType.ToString();
            listNode.AppendChild(typeNode);
            XmlNode typeParamNode = node.OwnerDocument.CreateElement("TypeParam");
            typeParamNode.InnerText = _TypeParam;
            listNode.AppendChild(typeParamNode);

            // Only USER lists write their channels and separators. A GROUP list is saved as label,
            // type and TypeParam only.
            if (this._ListType == CHANLISTTYPE.USER)
            {

               XmlNode channelsNode = node.OwnerDocument.CreateElement("CHs");
               foreach (string s in this)
               {
                  XmlNode fieldNode = node.OwnerDocument.CreateElement("CH");
                  fieldNode.InnerText = s;

                  channelsNode.AppendChild(fieldNode);
               }
               listNode.AppendChild(channelsNode);

               if (_Separators.Count > 0)
               {
                  XmlNode separators = node.OwnerDocument.CreateElement("Separators");
                  foreach (Separator s in this._Separators)
                  {
                     XmlNode n = node.OwnerDocument.CreateElement("Separator");
                     s.ReadWrite(Read, n);

                     separators.AppendChild(n);

                  }
                  listNode.AppendChild(separators);
               }


            }
            node.AppendChild(listNode);

         }
      }

      #endregion

   }

   public class ChannelGroup
   {
      public enum GROUP_TYPE
      {
         UNKNOWN = -1,
         CHANTYPE = 0,
         MODULE = 1,
         DATABASE = 2,
         WITHFIELD = 3,
         CIRCUIT = 4,
         SUBSTRING = 5,
         ALL = 6,
         ARRAYNAME = 7, // only for the purposes of this class
         COUNT = ARRAYNAME+1
      }

      private string _Name;    // the name in the combobox. Differs from Label
      private string _Parameter; // this is like a type or sub-type. Refers to the chantype (for ByChanType), db or module name (for ByDatabase/Module), or field name (for ByField)
      private string _Label;
      private GROUP_TYPE _GroupType;
      public string Name
      {
         get { return _Name; }
      }
      public string Parameter
      {
         get { return _Parameter; }
      }

      public string Label
      {
         get { return _Label; }
      }

      /// <summary>
      /// The prefixes are case-sensitive and include the trailing space. "AN: " is never caught by
      /// the "A: " test because its second character is 'N'. Any other prefix gives UNKNOWN, and
      /// GetChannelList returns null for that.
      /// </summary>
      public static GROUP_TYPE GetGroupTypeFromName(string name)
      {
         //name is constructed like this:
         // first two characters indicate the main type of the group.
         // So far:
         // T: ByChanType
         // M: ByModule
         // D: ByDataBase
         // F: ByField
         // S: Substring
         // A: All
         // C: Circuit
         // StartWith should tell use this, though there may be other ways in the future (this enum used to be represent the strings as characters, and
         // on occasion, we need to transition back and forth.)
         if (name.StartsWith("T: "))
         {
            return GROUP_TYPE.CHANTYPE;
         }         
         if (name.StartsWith("M: "))
         {
            return GROUP_TYPE.MODULE;
         } 
         if (name.StartsWith("D: "))
         {
            return GROUP_TYPE.DATABASE;
         } 
         if (name.StartsWith("F: "))
         {
            return GROUP_TYPE.WITHFIELD;
         } 
         if (name.StartsWith("S: "))
         {
            return GROUP_TYPE.SUBSTRING;
         } 
         if (name.StartsWith("A: "))
         {
            return GROUP_TYPE.ALL;
         }          
         if (name.StartsWith("C: "))
         {
            return GROUP_TYPE.CIRCUIT;
         }   
         if (name.StartsWith("AN: "))
         {
            return GROUP_TYPE.ARRAYNAME;
         }
         return GROUP_TYPE.UNKNOWN;

      }

      public GROUP_TYPE GroupType
      {
         get {
            return _GroupType;
         }
      }

      public ChannelGroup(string name, string label)
      {
         _Name = name;
         int firstColon = _Name.IndexOf(':');
         // Parameter is the text that follows the first colon and the space after it. For example,
         // "T: Analog" gives "Analog" and "AN: Pump" gives "Pump". A name without a colon makes
         // firstColon -1, so only the first character is dropped. A name that ends right at the
         // colon, such as "T:", makes Substring throw.
         _Parameter = _Name.Substring(firstColon + 2); //2 characters after the first colon

         _GroupType = GetGroupTypeFromName(name);
         _Label = label;
      }

      public ChannelList GetChannelListByChanType()
      {
         ChannelList cList = new ChannelList(_Parameter, this);
         short chType = RDB.RDBGetChanTypeNum(_Parameter);
         for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {

            string chanName = RDB.ChannelNames[i];
            short chanType = -1;
            RDB.RDBGetHandleRead(chanName, "Channel Type", ref chanType);
            if (chType == chanType)
            {
               cList.Add(chanName);
            }
         }
         return cList;
      }

      public ChannelList GetChannelListByDatabase()
      {
         ChannelList cList = new ChannelList(_Parameter, this);
         cList.Capacity = RDB.ChannelNames.Length; // 95% or more of channel names in db will be from the db we want,
                                                   // so this will only save one or two allocations. A better way would be to use LinkList for the ChannelList, but this would be a major change.
         string db = null;
         for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            RDB.RDBGetDBFile(RDB.ChannelNames[i], out db);
            string fileName = System.IO.Path.GetFileName(db);
            if (_Parameter == fileName)
            {
               cList.Add(RDB.ChannelNames[i]);
            }
         }
         return cList;
      }
      public ChannelList GetChannelListByField()
      {

         ChannelList cList = new ChannelList(_Parameter, this);

         // This buffer is pinned so the native read can write straight into it. It is unpinned
         // once, after the loop.
         byte[] buffer = new byte[RDB.RDBGetMaxStrLength()]; // we'll just be checking for a non 0 value, no string is needed
         GCHandle bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
         IntPtr bufferPtr = bufferHandle.AddrOfPinnedObject();

         cList.Capacity = RDB.ChannelNames.Length; //There could be more chans, since we're using arrays, but 99% of time we'll get less or equal. Saves a lot of memory reallocaction over other methods.

         for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            string chanName = RDB.ChannelNames[i];
            RDB.FieldType fieldType = RDB.FieldType.Int;
            int fd_out = -1;
            short fieldSize = 0;
            bool success = RDB.RDBGetHandleEx(chanName, this._Parameter, ref fieldType, ref fieldSize, ref fd_out) == 0;
            if (success)
            {
               success = (-1 != fd_out);
            }
            short numRead = 0;
            if (success)
            {
               success = RDB.RDBRead(fd_out, bufferPtr, ref numRead, fieldSize) == 0;
            }
            if (success)
            {
               if(fieldType == RDB.FieldType.StringChanName)
               {
                  // For channel-name string fields, only the first byte is tested, so an empty
                  // name excludes the channel.
                  success = buffer[0] != 0;
               } else
               {
                  success = false; // we assume we'll find a set value unless the field is a string (where the 0 should actually be a '0', so we'll find a 0 always) or the buffer is completely 0
                  // For other field types, the channel is included if any of its fieldSize bytes
                  // is non-zero. A field that is all zeros counts as unset.
                  for (int j = 0; j < fieldSize && !success; j++) // the buffer is only fieldSize bytes, so only check fieldSize bytes.
                     success = buffer[j] != 0;
               }
            }

            if (success)
            {
               cList.Add(chanName);
            }
         }
         bufferHandle.Free();
         return cList;

        
      }
      public ChannelList GetChannelListByModule()
      {

         ChannelList cList = new ChannelList(_Parameter, this);
         StringBuilder moduleName = new StringBuilder(RDB.RDBGetMaxStrLength());
         cList.Capacity = RDB.ChannelNames.Length; // most of the time, we'll get more or equal than we need (unless we're getting a module comprised of arrays). No point in going with
                                                   // an exact match (since this involves calling rdbgethandleread on each channel twice)
         for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            string chanName = RDB.ChannelNames[i];
            bool success = false;
            if (RDB.RDBGetHandleRead(chanName, "Module Name", moduleName) == 0)
            {
               string chanModName = moduleName.ToString();
               if (!String.IsNullOrEmpty(chanModName)) // don't bother with the Contains if the channel has no modulename
               {
                  // This is "Contains" rather than equal because
                  // we may have multiple modules in a vxi card and if
                  // we know we're in that card it's unlikely we'll really
                  // need the full module name
                  success = chanModName.Contains(this._Parameter);
               }
            }
            // is this what we want? Should this include channels that use the module as a dependency?
            // answer: yes. If they don't want to see the module then don't put the constant in the list.

            if (success)
            {
               cList.Add(chanName);
            }
         }
         return cList;
      }
      public ChannelList GetChannelListByCircuit()
      {
         ChannelList cList = new ChannelList(_Parameter, this);
         string circuit = _Parameter;
         string parameter = "";
         // The text before the first '-' is the circuit and the rest is the parameter database. A
         // parameter of "All" means no database filter.
         int subname = circuit.IndexOf("-");
         if(subname != -1)
         {
            circuit = _Parameter.Substring(0, subname);
            parameter = _Parameter.Substring(subname+1);
            if(parameter == "All")
            {
               parameter = "";
            }
         }
         

         int index = BcTS.GetCircuitIndex(circuit);
         if (index == -1)
         {
            return null;
         }

         cList.Capacity = RDB.ChannelNames.Length; // most of the time, we'll get more or equal than we need (unless we're getting or circuit parameter comprised of arrays, in which case it would be at most double what we need, rare).
                                                   // No point in going with an exact match (since this involves calling rdbgethandleread on each channel twice)


            for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            string chan = RDB.ChannelNames[i];
            if (parameter == "")
            {
               if (chan.Contains(circuit))
               {
                  cList.Add(chan);
               }
               else if (BcTS.IsCircuitArrayChannel(chan))
               {
                  // Circuit array channels are listed as the element for this circuit's index. For
                  // example, with index 3 a channel "Temp" is listed as "Temp[3]".
                  cList.Add(chan + "[" + index.ToString() + "]");
               }
            }
            else
            {
               string db = null;
               int retval = RDB.RDBGetDBFile(chan, out db);
               string fileName = System.IO.Path.GetFileNameWithoutExtension(db);
               // The database name is compared without its extension and ignoring case, and only
               // circuit array channels qualify.
               if (retval == 0 && String.Compare(fileName, parameter, true) == 0 && BcTS.IsCircuitArrayChannel(chan))
               {
                  cList.Add(chan + "[" + index.ToString() + "]");
               }
            }
         }
         return cList;
      }
      public ChannelList GetChannelListBySubstring()
      {

         ChannelList cList = new ChannelList(_Parameter, this);
         string substring = _Parameter.ToUpper();
         cList.Capacity = RDB.ChannelNames.Length; // This isn't the best choice if we're looking for an uncommon channel. 
                                                   // Maybe we do one search and then do another search based on the results of the first, so it can refine its guess.
                                                   // But that much work is too much for such a minor thing, not to mention the enumerator of the first list would be much slower
                                                   // than the array.
            for (int i = 0; i < RDB.ChannelNames.Length; i++)
         {
            string[] fieldsToSearch = { "Customer Name", "Module Name" };
                string chan = RDB.ChannelNames[i];
                // Matching ignores case because both sides are upper-cased. A channel whose own
                // name does not match is still included if its Customer Name or Module Name label
                // contains the text. The break keeps it from being added twice.
                if (chan.ToUpper().Contains(substring))
                {
                    cList.Add(chan);
                }
                else
                {
                    foreach(string f in fieldsToSearch)
                    {
                        string search = RDB.GetChannelDisplayLabel(chan, f).ToUpper();
                        if (search.Contains(substring))
                        {
                            cList.Add(chan);
                            break;
                        }
                    }
                }
            
         }
         return cList;
      }

      public ChannelList GetChannelListByArrayName()
      {

         ChannelList cList = new ChannelList(_Parameter, this);
         int numArrayChannels = RDB.RDBGetNumArrayFields(_Parameter);

         if(numArrayChannels > 0)
         {
            cList.Capacity = numArrayChannels;
         }
         // if it's a circuit parameter - skip it (always skip first element of arrays)
         for (int i = BcTS.IsCircuitArrayChannel(_Parameter) ? 1 : 0; i < numArrayChannels; i++ )
         {
            cList.Add(_Parameter + "[" + i.ToString() + "]");
         }
         return cList;
      }

      public ChannelList GetChannelList()
      {
         ChannelList cList = null;
         switch (_GroupType)
         {
            case GROUP_TYPE.CHANTYPE:
               cList = GetChannelListByChanType();
               break;
            case GROUP_TYPE.DATABASE:
               cList = GetChannelListByDatabase();
               break;
            case GROUP_TYPE.MODULE:
               cList = GetChannelListByModule();
               break;
            case GROUP_TYPE.WITHFIELD:
               cList = GetChannelListByField();
               break;
            case GROUP_TYPE.CIRCUIT:
               cList = GetChannelListByCircuit();
               break;
            case GROUP_TYPE.SUBSTRING:
               cList = GetChannelListBySubstring();
               break;
            case GROUP_TYPE.ARRAYNAME:
               cList = GetChannelListByArrayName();
               break;
            // The ALL list uses the group's full name as its label and takes every channel
            // unfiltered.
            case GROUP_TYPE.ALL: // not applicable from combo box - generated in code          
               cList = new ChannelList(Name, this);
               cList.AddRange(RDB.ChannelNames);
               break;
            case GROUP_TYPE.UNKNOWN:
            default:
               break;
         }        
         return cList;
      }
   }
}

/*
 * Keeps the solution's top bar items, loaded lazily from the BarItems element of the automation
 * panel XML and written back there on Save. Each TopBarItem wraps a BaseBarItem whose type is
 * chosen by an XML element name and which reads and writes its settings through that element.
 * Clones and clipboard pastes pass through binary serialization, which in turn carries the item's
 * XML. UndoAddRemove and UndoPropertyChange are undo records that reinsert, remove or reset items
 * and their properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Console.Shared;
using Console.Shared.TopBar;

namespace SolutionData
{
    public class TopBarCollection : ISolutionCollection
    {
        /// <summary>
        /// Stays null until Items is first read; List returns this field directly, so it is null
        /// before then.
        /// </summary>
        BindingListEx<TopBarItem> _Items;

        public TopBarCollection()
        {
            // Each item's own UndoManager is parented to this one.
            UndoManager = new UndoManager();
        }

        public object Items {
            get
            {
                // Reading Items is what triggers the one-time load from the file.
                Load();
                return _Items;
            }
        }

        public UndoManager UndoManager { get; set; }

        public bool IsDirty
        {
            get { return SolutionCollectionHelper.GetDirty(this); }
            set { SolutionCollectionHelper.SetDirty(this, value); }
        }

        /// <summary>
        /// The clipboard format name is derived from the item type name, giving CF_TopBarItem.
        /// </summary>
        public string CopyPasteFormat { get { return "CF_" + typeof(TopBarItem).Name; } }

        /// <summary>
        /// Resolves only the TopBarItem type name to TopBarItem and throws SerializationException
        /// for any other type in the stream.
        /// </summary>
        private sealed class TopBarItemBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(TopBarItem).FullName)
                    return typeof(TopBarItem);
                throw new SerializationException();
            }
        }

        /// <summary>
        /// With Clone, a new item is deserialized either from the clipboard stream in
        /// CopyPasteFormat, when Clone is an IDataObject, or from a fresh serialization of Clone.
        /// Without Clone, SubDir names the bar item type to create, and an empty or unknown name
        /// returns null. The new item then joins this collection and marks it dirty.
        /// </summary>
        public object AddNew(string SubDir, object Clone)
        {
            TopBarItem newItem = null;

            if(Clone != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new TopBarItemBinder();
                MemoryStream ms;
                IDataObject iDataObject = Clone as IDataObject;
                if(iDataObject != null)
                {
                    ms = iDataObject.GetData(CopyPasteFormat) as MemoryStream;
                }
                else
                {
                    ms = new MemoryStream();
                    // Serializing Clone and reading it back yields an independent copy made
                    // through the item's XML form.
                    bf.Serialize(ms, Clone);
                    ms.Seek(0, SeekOrigin.Begin);
                }

                newItem = bf.Deserialize(ms) as TopBarItem;
            }
            else
            {
                if (string.IsNullOrEmpty(SubDir))
                    return null;

                newItem = new TopBarItem();
                if (!newItem.Create(SubDir))
                {
                    return null;
                }
            }

            newItem.Collection = this;
            IsDirty = true;

            _Items.Add(newItem);

            return newItem;
        }

        public object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            return null;
        }

        public void Remove(object Item)
        {
            TopBarItem newItem = Item as TopBarItem;
            // Objects that are not TopBarItems are ignored and leave the dirty flag unchanged.
            if(newItem != null)
            {
                _Items.Remove(newItem);
                IsDirty = true;
            }
        }

        /// <summary>
        /// With items present, BarItems is rebuilt from each item's SaveToNode, skipping items that
        /// produce no node. With no items, an existing BarItems element in an existing file is
        /// removed. The file is written only when one of these changes happened, and item and
        /// collection dirty flags are cleared only after a successful write.
        /// </summary>
        public bool Save()
        {
            bool changeExport = false;

            bool exists = _Items.Count > 0;

            XmlDocument doc = new XmlDocument();
            string configFile = Solution.AutomationPanelXML;
            bool bFileExists = File.Exists(configFile);
            if (bFileExists)
            {
                doc.Load(configFile);
            }
            else
            {
                doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Console></Console>");
            }

            // With no items, the returned node can be null; the branch below checks for that
            // before removing anything.
            XmlNode xmlBarItems = Console.Shared.Xml.CreateSelectNode(!exists, doc, @"//Console/BarItems");

            // Save
            if (exists)
            {
                changeExport = true;
                xmlBarItems.RemoveAll();

                foreach (TopBarItem item in _Items)
                {
                    XmlNode x = item.SaveToNode(doc);
                    if (x != null)
                        xmlBarItems.AppendChild(x);
                }
            }
            else if (bFileExists && xmlBarItems != null)
            {
                xmlBarItems.ParentNode.RemoveChild(xmlBarItems);
                changeExport = true;
            }

            bool success = true;
            if (changeExport)
            {
                try
                {
                    doc.Save(Solution.AutomationPanelXML);
                    foreach (TopBarItem item in _Items)
                    {
                        item.IsDirty = false;
                    }
                    IsDirty = false;
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            return success;
        }

        public BindingListEx<TopBarItem> List
        {
            get { return _Items; }
        }

        private void Load()
        {
            // Runs once: _Items is assigned before reading, so later calls return immediately even
            // if reading failed. Any error, such as a missing file, leaves an empty or partly
            // filled list.
            if (_Items != null)
                return;

            _Items = new BindingListEx<TopBarItem>();

            try
            {
                XmlDocument configDoc = new XmlDocument();
                configDoc.Load(Solution.AutomationPanelXML);
                XmlNode parentNode = configDoc.SelectSingleNode(@"//Console/BarItems");
                if (parentNode != null)
                {
                    // One TopBarItem is reused across elements until one loads, and a fresh one is
                    // made only after a success, so elements with unrecognized names are skipped.
                    TopBarItem IBarItem = new TopBarItem();
                    foreach(XmlNode node in parentNode.ChildNodes)
                    {
                        XmlElement itemNode = node as XmlElement;
                        if(itemNode != null)
                        {
                            if(IBarItem.Load(itemNode))
                            {
                                IBarItem.Collection = this;
                                // Items read from the file start clean.
                                IBarItem.IsDirty = false;
                                _Items.Add(IBarItem);
                                IBarItem = new TopBarItem();
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
        }
    }

    [Serializable]
    public class TopBarItem : SolutionItem, ISerializable
    {
        public TopBarItem()
        {
        }

        /// <summary>
        /// The root element's name selects the bar item type, and Load then reads its settings; the
        /// Type value written by GetObjectData is not read here.
        /// </summary>
        public TopBarItem(SerializationInfo info, StreamingContext context)
        {
            string xml = info.GetString("Xml");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement element = doc.ChildNodes[0] as XmlElement;
            Create(element.Name);
            Load(element);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string itemType = BaseBarItem.GetName(Item);
            info.AddValue("Type", itemType);
            XmlDocument doc = new XmlDocument();
            // SaveToNode returns null for an item whose type has no name.
            XmlElement xml = SaveToNode(doc) as XmlElement;
            info.AddValue("Xml", xml.OuterXml);
        }

        private string _ModuleID;
        public string ModuleID
        {
            get
            {
                // Converted from the bar item's module names once and cached; the setter writes
                // the converted names back into Item.
                if(_ModuleID == null)
                {
                    _ModuleID = Solution.Modules.ConvertNamesToIDs(Item.ModuleName);
                }
                return _ModuleID;
            }

            set
            {
                _ModuleID = value;
                Item.ModuleName = Solution.Modules.ConvertIDsToNames(_ModuleID);
            }
        }

        ///////////////////////////////////////////////////////////////////////

        public BaseBarItem Item { get; set; }

        public override string Name
        {
            get
            {
                // The name shown comes from the bar item's ToString, and assignments are ignored.
                return Item.ToString();
            }
            set
            {
            }
        }

        UndoManager _UndoManager;
        public override UndoManager UndoManager
        {
            get
            {
                // Created on first use and parented to the collection's manager, so Collection
                // must be set before this is read.
                if(_UndoManager == null)
                {
                    _UndoManager = new UndoManager();
                    _UndoManager.Parent = Collection.UndoManager;
                }
                return _UndoManager;
            }
        }

        public override ReloadResult Reload()
        {
            return ReloadResult.Unsupported;
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            // Only MailMsg, Ticker and Indicator items are searched, each over fixed fields, and
            // other types yield nothing. Matches are created as FieldFindItems that record the
            // field, with a description built from the TOPBAR_FIND resource.
            Func<object, string, string, FindItem> createFindItem = (Item, Field, Value) => { return new FieldFindItem() { Item = this, Field = Field, Description = string.Format(Resources.TOPBAR_FIND, Item.ToString(), Field), Text = Value }; };

            MailMsg mailMsg = Item as MailMsg;
            if(mailMsg != null)
            {
                FindInProperty(Params, Found, mailMsg, "Message", mailMsg.Message, createFindItem);
                FindInProperty(Params, Found, mailMsg, "Text", mailMsg.Text, createFindItem);
                FindInProperty(Params, Found, mailMsg, "ToolTip", mailMsg.ToolTip, createFindItem);
                return;
            }

            Ticker ticker = Item as Ticker;
            if(ticker != null)
            {
                FindInProperty(Params, Found, ticker, "Name", ticker.Name, createFindItem);
                return;
            }

            Indicator indicator = Item as Indicator;
            if(indicator != null)
            {
                FindInProperty(Params, Found, indicator, "Name", indicator.Name, createFindItem);
                return;
            }
        }

        public bool Create(string Name)
        {
            // BaseBarItem.Create returns null for an unrecognized name, which makes this return
            // false.
            Item = BaseBarItem.Create(Name);
            return Item != null;
        }

        public bool Load(XmlElement node)
        {
            string itemType = node.Name;
            // The element name selects the item type; an unknown name returns false and leaves
            // Item null.
            Item = BaseBarItem.Create(itemType);
            if(Item == null)
            {
                return false;
            }

            ReadWrite(Item, true, node);
            return true;
        }
        public XmlNode SaveToNode(XmlDocument doc)
        {
            string itemType = BaseBarItem.GetName(Item);

            if (string.IsNullOrEmpty(itemType))
            {
                return null;
            }

            // The element is named after the item type, which is how Load later selects the type
            // again.
            XmlElement parentNode = doc.CreateElement(itemType);
            ReadWrite(Item, false, parentNode);

            return parentNode;
        }

        // each item type hides BaseBarItem.ReadWrite with its own, so it is called as its own type
        static void ReadWrite(BaseBarItem Item, bool Read, XmlNode node)
        {
            if (Item is MailMsg m) m.ReadWrite(Read, node);
            else if (Item is Ticker t) t.ReadWrite(Read, node);
            else if (Item is Indicator i) i.ReadWrite(Read, node);
            else Item.ReadWrite(Read, node);
        }

        /// <summary>
        /// Undo and redo set PropertyName by reflection on the current bar item to OldValue or
        /// NewValue; the property must be public and writable on the item's runtime type.
        /// </summary>
        public class UndoPropertyChange : IUndoItem, IUndoItemObject
        {
            public string PropertyName;
            public object OldValue;
            public object NewValue;
            public TopBarItem Item;

            public object Object { get { return Item; } }

            public bool UndoRedo(bool Undo)
            {
                BaseBarItem BarItem = Item.Item;
                object value = Undo ? OldValue : NewValue;
                BarItem.GetType().GetProperty(PropertyName).SetValue(BarItem, value);
                return true;
            }
        }

        /// <summary>
        /// Records which bar item field held the match.
        /// </summary>
        public class FieldFindItem : FindItem
        {
            public string Field;
        }
    }

    /// <summary>
    /// An add record removes its item on undo and reinserts it on redo; a remove record does the
    /// reverse.
    /// </summary>
    public class UndoAddRemove : IUndoItemObject, IUndoItem
    {
        ISolutionCollection _Collection;
        bool _Add;
        object _Item;
        Module _Module;
        int? _Index;

        public UndoAddRemove(ISolutionCollection Collection, bool Add, object Item, Module Module = null, int? Index = null)
        {
            _Collection = Collection;
            _Add = Add;
            _Item = Item;
            _Module = Module;
            _Index = Index;
        }

        public bool UndoRedo(bool Undo)
        {
            // Add is _Add exclusive-or Undo: undoing a remove (_Add false, Undo true) adds the
            // item back.
            bool Add;
            if (_Add)
                Add = !Undo;
            else
                Add = Undo;

            System.ComponentModel.IBindingList List = _Collection.Items as System.ComponentModel.IBindingList; // Can be null, not all collections are bindlists
            if (Add)
            {
                SolutionItem SolutionItem = _Item as SolutionItem;
                if (SolutionItem != null && _Module != null)
                {
                    // Module files are updated before the item is reinserted, and only for a
                    // SolutionItem that has a module.
                    _Module.UpdateFiles(true, SolutionItem);
                }

                // With an index, the item returns to its old position; otherwise it is appended at
                // the end.
                if (_Index.HasValue)
                {
                    if (List != null)
                        List.Insert(_Index.Value, _Item);
                }
                else
                {
                    if (List != null)
                        List.Add(_Item);
                }

                if (SolutionItem != null)
                    SolutionItem.IsDirty = true;
            }
            else
            {
                if(List != null)
                    List.Remove(_Item);
                if (_Item != null && _Module != null)
                {
                    _Module.UpdateFiles(false, _Item as SolutionItem);
                }
            }
            // The collection is marked dirty in both directions, and the record always reports
            // success.
            _Collection.IsDirty = true;
            return true;
        }

        object IUndoItemObject.Object { get { return _Item; } }

        public Module Module { get { return _Module; } }
        public object Item { get { return _Item; } }
        public bool IsAdd { get { return _Add; } }
    }
}

/*
 * Represents one saved toolbar and moves it between live WinForms controls and the automation
 * panel XML. A toolbar with an empty PanelType is a layout backed by a LayoutForm; otherwise it is
 * a single panel control created by reflection. Load reads the name, ID, type and module from a
 * Toolbars/Toolbar element and keeps a clone of a layout's Properties. ReloadHelper then builds
 * the panel or feeds the saved properties into the form, and Save writes the element back along
 * with a screenshot thumbnail. Binary serialization carries the whole toolbar as a one-toolbar XML
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Console;
using Console.Shared;
using PropertyManager = Console.Shared.PropertyManager;

using System.Runtime.Serialization;

namespace SolutionData
{
    /// <summary>
    /// Serialization stores no fields directly: GetObjectData and the serialization constructor
    /// pass the toolbar as the bytes of an XML document under the key Bytes.
    /// </summary>
    [Serializable]
    public class Toolbar : SolutionItem, ISerializable, INotifyPropertyChanged, IBaseLayout
    {
        ///////////////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// PropertyChanged is raised only when a handler is attached; Name and the thumbnail
        /// methods call this so bound views refresh.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        ///////////////////////////////////////////////////////////////////////

        public Toolbar(ISolutionCollection Collection)
        {
            // Only the collection is set here; name, ID and type stay null until Load or the
            // setters fill them, and Load reads XML only while _Name is still null.
            this.Collection = Collection;
        }
        private string _Name;
        public override string Name
        {
            get { return _Name; }
            set
            {
                // Assigning a name marks the toolbar dirty and also moves ThumbNailPath, because
                // that path is built from Name.
                _Name = value;
                NotifyPropertyChanged("Name");
                IsDirty = true;
            }
        }

        /// <summary>
        /// When non-empty, ID_Internal takes priority over ID as the key used by ReloadHelper and
        /// ReadSize to find the panel and dock nodes.
        /// </summary>
        public string ID_Internal { get; set; }
        public string ID { get; set; }

        /// <summary>
        /// _Module holds module names and _ModuleID the matching IDs; Load fills only _Module from
        /// the module attribute and leaves _ModuleID null, so the IDs are derived on first read.
        /// </summary>
        private string _Module = "";
        public string PanelType { get; set; }
        private string _ModuleID;
        public string ModuleID
        {
            get
            {
                // The conversion from names runs once and is cached; later changes to _Module
                // through Load do not refresh it.
                if (_ModuleID == null)
                {
                    _ModuleID = Solution.Modules.ConvertNamesToIDs(_Module);
                }
                return _ModuleID;
            }

            set
            {
                // A null or empty value clears both the names and the IDs; any other value is
                // stored and the names are recomputed from it.
                if (string.IsNullOrEmpty(value))
                {
                    _Module = "";
                    _ModuleID = "";
                    return;
                }
                _ModuleID = value;
                _Module = Solution.Modules.ConvertIDsToNames(_ModuleID);
            }
        }

        /// <summary>
        /// Holds the control of a non-layout toolbar; ReloadHelper only creates it when IsLayout is
        /// false, and layouts work through Form instead.
        /// </summary>
        public UserControl Panel = null;
        /// <summary>
        /// Set only by the serialization constructor; when present it replaces the solution's
        /// automation panel document as the source for ReloadHelper and ReadSize, so a deserialized
        /// copy reloads from its own XML.
        /// </summary>
        private XmlDocument _xmlInternal;

        ///////////////////////////////////////////////////////////////////////

        public Toolbar(SerializationInfo info, StreamingContext context)
        {
            // The bytes are written to a temporary file and parsed from there; the finally block
            // deletes the file whether loading succeeds or throws.
            string filePath = Path.GetTempFileName();
            try
            {
                byte[] Bytes = (byte[])info.GetValue("Bytes", typeof(byte[]));
                File.WriteAllBytes(filePath, Bytes);
                _xmlInternal = new XmlDocument();
                _xmlInternal.Load(filePath);
                // Only the first Toolbar element is read, which matches the single toolbar that
                // GetObjectData writes; _Name is still null on a new instance, so Load does read
                // it.
                var node = _xmlInternal.SelectSingleNode("/Console/Toolbars/Toolbar");
                Load(node);
            }
            finally
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Guards _Preview so that disposing an old image and assigning a new one never overlap a
        /// read through Preview.
        /// </summary>
        private object _PreviewLock = new object();
        internal string ThumbNailPath
        {
            get
            {
                // The thumbnail sits in a Toolbar folder under the solution directory, named after
                // the toolbar: a toolbar named Main maps to Toolbar/Main.png there, so renaming
                // changes which file is found.
                return Path.Combine(Solution.Dir, @"Toolbar", Name + ".png");
            }
        }

        public void LoadThumbnail()
        {
            if (File.Exists(ThumbNailPath))
            {
                lock (_PreviewLock)
                {
                    // The previous image is disposed before loading so its file handle and memory
                    // are released; if loading fails, _Preview becomes null and Preview falls back
                    // to the solution's placeholder image.
                    if (_Preview != null)
                    {
                        _Preview.Dispose();
                    }
                    try
                    {
                        _Preview = Image.FromFile(ThumbNailPath);
                    }
                    catch (Exception)
                    {
                        _Preview = null;
                    }
                }
                // The change is announced outside the lock, and only when the thumbnail file
                // exists.
                NotifyPropertyChanged("Preview");
            }
        }

        public bool SaveThumbnail()
        {
            // Needs a Panel whose ParentForm is set; a layout without a Panel returns false and
            // takes no screenshot.
            Form form = Panel ?.ParentForm;
            if (form == null)
                return false;

            bool success = false;
            try
            {
                // The whole parent form is rendered at its own size, then scaled to a fixed 159 by
                // 79 thumbnail.
                Bitmap screenshot = new Bitmap(form.Bounds.Width, form.Bounds.Height);
                form.DrawToBitmap(screenshot, new Rectangle(Point.Empty, form.Bounds.Size));

                lock (_PreviewLock)
                {
                    // The new thumbnail is assigned before the old one is disposed, so readers
                    // holding the lock always see a live image.
                    var oldPreview = _Preview;
                    _Preview = new Bitmap(screenshot, 159, 79);
                    if (oldPreview != null)
                        oldPreview.Dispose();

                    // save thumbnail
                    string folder = Path.GetDirectoryName(ThumbNailPath);
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    _Preview.Save(ThumbNailPath, System.Drawing.Imaging.ImageFormat.Png);
                }
                // Any failure while drawing or saving leaves success false, yet PropertyChanged
                // for Preview is still raised below.
                success = true;
            }
            catch (Exception)
            {
            }

            NotifyPropertyChanged("Preview");
            return success;
        }

        private Image _Preview;
        public Image Preview
        {
            get
            {
                lock (_PreviewLock)
                {
                    // Returns the shared no-preview image whenever no thumbnail is loaded, so
                    // callers need not test for null themselves.
                    return _Preview != null ? _Preview : Solution.imageNoPreview;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Builds a skeleton with an empty Panels property and an empty Toolbars element, lets
            // Save add this toolbar, and stores the resulting file bytes. Save also refreshes the
            // thumbnail as a side effect.
            string filePath = Path.GetTempFileName();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Console><DockManager><XtraSerializer><property name=\"Panels\"/></XtraSerializer></DockManager><Toolbars/></Console>");
            Save(doc);
            doc.Save(filePath);
            byte[] Bytes = File.ReadAllBytes(filePath);
            File.Delete(filePath);
            info.AddValue("Bytes", Bytes);
        }

        private LayoutForm _LayoutForm;
        public LayoutForm Form
        {
            get
            {
                return _LayoutForm;
            }

            set
            {
                _LayoutForm = value;
                // Any form attached here is flagged as a toolbar form before it is used.
                if (_LayoutForm != null)
                {
                    _LayoutForm.IsToolbar = true;
                }
            }
        }

        /// <summary>
        /// Holds a layout's Properties node: a detached clone after Load, or the element just
        /// written after Save. FindHelper builds a LayoutForm from it.
        /// </summary>
        private XmlNode _Xml;
        public XmlNode Xml
        {
            get { return _Xml; }
        }

        public void Fixup(List<string> Changes, PropertyManager pm)
        {
        }

        /// <summary>
        /// An empty PanelType means a layout; any other value names the panel class that
        /// ReloadHelper instantiates.
        /// </summary>
        public bool IsLayout { get { return string.IsNullOrEmpty(PanelType); } }
        /// <summary>
        /// Hands reading or writing of the Properties node to the form for layouts, or to the panel
        /// when it implements IXmlNodeSerialize; when neither is available, nothing is read or
        /// written.
        /// </summary>
        private void ReadWritePanelProperties(bool Read, XmlNode node)
        {
            Console.Shared.IXmlNodeSerialize next;

            string displayName = "";
            Point? AutoScrollPosition = null;
            if (IsLayout)
            {
                next = Form;
                // Before a layout is written, its display name is blanked and its scroll position
                // reset to the origin with drawing suspended, so the stored XML carries neither;
                // both are restored afterwards. AutoScrollPosition reads back negative offsets,
                // hence the sign flip: a read of (-40,-120) is reapplied as (40,120).
                if (!Read)
                {
                    displayName = Form.DisplayName;
                    Form.DisplayName = "";
                    Point pt = Form.AutoScrollPosition;
                    pt.X = -pt.X;
                    pt.Y = -pt.Y;
                    AutoScrollPosition = pt;
                    Console.Shared.DrawingControl.SuspendDrawing(Form);
                    Form.AutoScrollPosition = new Point(0, 0);
                }
            }
            else
            {
                next = Panel as Console.Shared.IXmlNodeSerialize;
            }
            if (next != null)
            {
                next.ReadWrite(Read, node);
            }
            if (IsLayout)
            {
                if (Read)
                {
                    // After reading, the display name comes from this item's DisplayName rather
                    // than from the XML.
                    if (Form != null)
                        Form.DisplayName = DisplayName;
                } else
                {
                    Form.DisplayName = displayName;
                    // Drawing is resumed only on the write path, which is the only path that
                    // suspended it.
                    if (AutoScrollPosition.HasValue)
                    {
                        Form.AutoScrollPosition = AutoScrollPosition.Value;
                        Console.Shared.DrawingControl.ResumeDrawing(Form, true);
                    }
                }
            }
        }

        internal void Load(XmlNode nodeToolbar)
        {
            // Only the first call on an unnamed toolbar reads anything. It assigns _Name directly
            // instead of going through Name, so loading does not mark the toolbar dirty or raise
            // PropertyChanged.
            if (_Name == null)
            {
                _Name = Console.Shared.Xml.ReadChildElement(nodeToolbar, "DisplayName", "");
                ID = Console.Shared.Xml.ReadChildElement(nodeToolbar, "ID", "");
                PanelType = Console.Shared.Xml.ReadChildElement(nodeToolbar, "Type", "");
                _Module = Console.Shared.Xml.ReadAttribute(nodeToolbar, "module", "");

                // The thumbnail is loaded after the name is set, because ThumbNailPath is built
                // from it.
                LoadThumbnail();
                if (IsLayout)
                {
                    // Cloning detaches the properties from the source document; a layout without a
                    // Properties element leaves _Xml null.
                    XmlNode nodeProperties = nodeToolbar.SelectSingleNode("Properties");
                    if (nodeProperties == null)
                        _Xml = null;
                    else
                        _Xml = nodeProperties.Clone();
                }
            }
        }

        /// <summary>
        /// Read by reflection from the Editor's public UndoManager property; yields null when there
        /// is no editor, no such property, or a value of another type.
        /// </summary>
        public override UndoManager UndoManager { get { return Editor?.GetType()?.GetProperty("UndoManager")?.GetValue(Editor) as UndoManager; } }

        /// <summary>
        /// For a layout, the size is the bounding extent of its panels starting from a 10 by 10
        /// minimum: panels ending at (300,200) and (150,400) give 300 by 400. For a panel toolbar
        /// it is the parent form's size, so Panel and its ParentForm must be set.
        /// </summary>
        private Size GetSize()
        {
            Size size;
            if (IsLayout)
            {
                size = new Size(10, 10);
                foreach (var panel in Form.Panels)
                {
                    if (panel.Right > size.Width)
                        size.Width = panel.Right;

                    if (panel.Bottom > size.Height)
                        size.Height = panel.Bottom;
                }
            }
            else
            {
                size = Panel.ParentForm.Bounds.Size;
            }

            return size;
        }

        /// <summary>
        /// Ensures DockManager/XtraSerializer and its Panels property exist, then appends a dock
        /// panel built from the DockPanelTemplate resource. With three existing panels, it passes 4
        /// and 3 as the two index arguments, along with ID, size and Name; only the first node of
        /// the formatted fragment is appended.
        /// </summary>
        private XmlNode CreateXmlDocNode(XmlDocument doc)
        {
            XmlNode nodeDocManager = Console.Shared.Xml.CreateSelectNode(false, doc, @"/Console/DockManager/XtraSerializer");
            XmlNode nodePanels = nodeDocManager.SelectSingleNode("property[@name='Panels']");
            if (nodePanels == null)
            {
                nodePanels = doc.CreateElement("property");
                Console.Shared.Xml.WriteAttribute(nodePanels, "name", "Panels");
                nodeDocManager.AppendChild(nodePanels);
            }

            Size size = GetSize();
            string xml = string.Format(Properties.Resources.DockPanelTemplate, nodePanels.ChildNodes.Count + 1, this.ID, size.Width, size.Height, this.Name, nodePanels.ChildNodes.Count);

            XmlDocumentFragment docFrag = doc.CreateDocumentFragment();
            docFrag.InnerXml = xml;

            XmlNode panel = docFrag.FirstChild;

            return nodePanels.AppendChild(panel);
        }

        /// <summary>
        /// Replaces the number after Width= (up to the next @) and everything after Height= (to the
        /// end) while keeping the rest. With size 300 by 200, Width=120@1,Height=80 becomes
        /// Width=300@1,Height=200. The text must contain Width= followed by an @, and a Height=
        /// that runs to the end.
        /// </summary>
        private void WriteDockSize(XmlNode nodeBounds, Size size)
        {
            string strBounds = nodeBounds.InnerText;

            int n0 = strBounds.IndexOf("Width=") + "Width=".Length;
            int n1 = strBounds.IndexOf("@", n0);
            strBounds = strBounds.Remove(n0, n1 - n0);
            strBounds = strBounds.Insert(n0, size.Width.ToString());

            n0 = strBounds.IndexOf("Height=") + "Height=".Length;
            n1 = strBounds.Length;
            strBounds = strBounds.Remove(n0, n1 - n0);
            strBounds = strBounds.Insert(n0, size.Height.ToString());

            nodeBounds.InnerText = strBounds;
        }

        /// <summary>
        /// Applies the current GetSize result to the XtraBounds, OriginalSize and FloatSize
        /// properties and copies Name into Text; all four properties must exist in xmlDock.
        /// </summary>
        private void SaveDock(XmlNode xmlDock)
        {
            Size size = GetSize();

            XmlNode nodeBounds = xmlDock.SelectSingleNode("property[@name='XtraBounds']");
            WriteDockSize(nodeBounds, size);
            XmlNode nodeOriginalSize = xmlDock.SelectSingleNode("property[@name='OriginalSize']");
            WriteDockSize(nodeOriginalSize, size);
            XmlNode nodeFloatSize = xmlDock.SelectSingleNode("property[@name='FloatSize']");
            WriteDockSize(nodeFloatSize, size);

            // Name
            XmlNode nodeText = xmlDock.SelectSingleNode("property[@name='Text']");
            nodeText.InnerText = Name;
        }

        /// <summary>
        /// Creates Console and Toolbars if they are missing. An existing Toolbar element with the
        /// same ID is emptied and refilled in place, keeping its position; otherwise a new one is
        /// appended.
        /// </summary>
        internal void Save(XmlDocument doc)
        {
            XmlNode nodeToolbars = doc.SelectSingleNode(@"Console/Toolbars");
            if (nodeToolbars == null)
            {
                XmlNode xmlConsole = doc.SelectSingleNode(@"Console");
                if (xmlConsole == null)
                {
                    xmlConsole = doc.CreateElement("Console");
                    doc.AppendChild(xmlConsole);
                }
                nodeToolbars = doc.CreateElement("Toolbars");
                xmlConsole.AppendChild(nodeToolbars);
            }

            // A toolbar saved without an ID gets a new GUID here, which later lookups by ID then
            // use.
            if (string.IsNullOrEmpty(ID))
            {
                ID = Guid.NewGuid().ToString();
            }

            // Dock
            XmlNode dockNode = GetDockNode(doc, ID);
            // Panel
            XmlNode panelNode = GetPanelNode(doc, ID);
            if (panelNode == null)
            {
                panelNode = doc.CreateElement("Toolbar");
                nodeToolbars.AppendChild(panelNode);
            }
            else
            {
                panelNode.RemoveAll();
            }

            Console.Shared.Xml.WriteChildElement(panelNode, "DisplayName", Name);
            Console.Shared.Xml.WriteChildElement(panelNode, "ID", ID);
            Console.Shared.Xml.WriteChildElement(panelNode, "Type", PanelType);
            if (!string.IsNullOrEmpty(_Module))
            {
                Console.Shared.Xml.WriteAttribute(panelNode, "module", _Module);
            }

            // The Properties element is created in the target document but attached only if the
            // form or panel actually wrote something into it.
            XmlElement nodeProperties = panelNode.OwnerDocument.CreateElement("Properties");
            ReadWritePanelProperties(false, nodeProperties);

            if (nodeProperties.ChildNodes.Count > 0)
                panelNode.AppendChild(nodeProperties);

            // For a layout, _Xml now points at the element just written, so a later FindHelper
            // rebuilds from the saved state.
            if (IsLayout)
            {
                _Xml = nodeProperties;
            }

            // Preview
            SaveThumbnail();
        }

        public bool EditorCreated { get; set; }
        /// <summary>
        /// Builds the panel or form only once; if either already exists, it is kept and nothing is
        /// reread.
        /// </summary>
        public void LoadPanel()
        {
            // Avoid reloading here
            if (Panel != null || Form != null)
                return;
            ReloadHelper();
        }

        /// <summary>
        /// Drops the editor and reloads from XML, then clears the dirty flag of the whole Toolbars
        /// collection, not just this item; it always reports OK.
        /// </summary>
        public override ReloadResult Reload()
        {
            EditorCreated = false;
            Editor = null;
            ReloadHelper();
            Solution.Toolbars.IsDirty = false;
            return ReloadResult.OK;
        }

        public void ReloadHelper()
        {
            XmlNode panelNode = null;

            try
            {
                // Any exception during lookup is swallowed and leaves panelNode null, so a panel
                // toolbar is still created, just without saved properties.
                panelNode = GetPanelNode(_xmlInternal != null ? _xmlInternal : Solution.GetAutomationPanelDoc(), string.IsNullOrEmpty(ID_Internal)?ID:ID_Internal);
            }
            catch (Exception)
            {
            }

            if (!IsLayout)
            {
                // The panel class is resolved from PanelType and built with its parameterless
                // constructor; a type that is not a UserControl leaves Panel null.
                Type TheClass = Console.PanelItem.GetPanelType(PanelType);
                Panel = Activator.CreateInstance(TheClass) as UserControl;
            }
            if (panelNode != null)
            {
                XmlNode nodeProperties = panelNode.SelectSingleNode("Properties");
                // nodeProperties is null when the Toolbar element has no Properties, and it is
                // passed on as is.
                ReadWritePanelProperties(true, nodeProperties);
            }
            if (Panel != null)
                Panel.Dock = DockStyle.Fill;

            // Freshly loaded state starts with empty undo history and is marked clean.
            this.UndoManager ?.Clear();
            IsDirty = false;
        }
        /// <summary>
        /// Parses the comma-separated XtraBounds text, taking Width from between = and @, and
        /// Height from after = up to an @ or the end: Width=300@1,Height=200 gives 300 by 200.
        /// Missing nodes leave sizeToolbar untouched, and a non-numeric value throws from
        /// int.Parse.
        /// </summary>
        private void ReadDockSize(XmlNode nodeDockPanel, ref Size sizeToolbar)
        {
            if (nodeDockPanel == null)
            {
                return;
            }

            XmlNode nodeBounds = nodeDockPanel.SelectSingleNode("property[@name='XtraBounds']");
            if (nodeBounds == null)
            {
                return;
            }
            string[] sizes = nodeBounds.InnerText.Split(',');

            foreach (string size in sizes)
            {
                if (size.StartsWith("Width"))
                {
                    int n0 = size.IndexOf('=');
                    int n1 = size.IndexOf('@');
                    string strWidth = size.Substring(n0 + 1, n1 - n0 - 1);
                    sizeToolbar.Width = int.Parse(strWidth);
                }
                else if (size.StartsWith("Height"))
                {
                    int n0 = size.IndexOf('=');
                    int n1 = size.IndexOf('@');
                    if (-1 == n1)
                    {
                        n1 = size.Length;
                    }
                    string strHeight = size.Substring(n0 + 1, n1 - n0 - 1);
                    sizeToolbar.Height = int.Parse(strHeight);
                }
            }
        }

        /// <summary>
        /// When no dock node is found, or the lookup throws, sizeToolbar keeps the caller's value,
        /// which thus acts as the default.
        /// </summary>
        public void ReadSize(ref Size sizeToolbar)
        {
            XmlNode panelNode = null;

            try
            {
                panelNode = GetDockNode(_xmlInternal != null ? _xmlInternal : Solution.GetAutomationPanelDoc(), string.IsNullOrEmpty(ID_Internal) ? ID : ID_Internal);
            }
            catch (Exception)
            {
            }

            if (panelNode != null)
            {
                ReadDockSize(panelNode, ref sizeToolbar);
            }
        }

        private delegate void FindDelegate(FindParams Params, List<FindItem> Found);

        /// <summary>
        /// Runs on the UI thread. For a layout without a form, it first builds a LayoutForm from
        /// the saved Xml with a FindConsoleApp host, then searches each child panel and stops early
        /// once Params.Cancel is set.
        /// </summary>
        private void FindHelper(FindParams Params, List<FindItem> Found)
        {
            LoadPanel();
            if (IsLayout)
            {
                if (Form == null)
                {
                    IConsoleApp IconsoleApp = new Layout.FindConsoleApp();
                    Form = new LayoutForm(IconsoleApp);
                    Form.LoadFromXml(Xml);
                    Form.IsDirty = false;
                    Form.DisplayName = DisplayName;
                }

                // Enum panels
                foreach (ChildForm childForm in Form.Panels)
                {
                    if (Params.Cancel)
                        break;

                    Control panel = childForm.Panel;
                    Layout.FindInObject(this, panel, childForm, Params, Found);
                }
            }
            else
            {
                Layout.FindInObject(this, Panel, null, Params, Found);
            }
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            // Control.Invoke runs the search synchronously on the thread of the first open form,
            // because panels and forms are WinForms controls; at least one form must be open.
            Application.OpenForms[0].Invoke(new FindDelegate(FindHelper), Params, Found);
        }

        /// <summary>
        /// Finds an ID element whose text equals ID and returns its Toolbar parent, or null; if IDs
        /// repeat, the first match wins.
        /// </summary>
        public static XmlNode GetPanelNode(XmlDocument doc, string ID)
        {
            return doc.SelectSingleNode(string.Format("/Console/Toolbars/Toolbar/ID[text()='{0}']", ID))?.ParentNode;
        }

        /// <summary>
        /// Searches the dock Panels entries for the first nested property whose text equals ID and
        /// returns the panel property containing it, or null.
        /// </summary>
        public static XmlNode GetDockNode(XmlDocument doc, string ID)
        {
            return doc.SelectSingleNode(string.Format("/Console/DockManager/XtraSerializer/property[@name='Panels']/property/property[text()='{0}']", ID))?.ParentNode;
        }
    }
}

/*
 * Holds one layout file as an XML document, loaded lazily, and turns it into a LayoutForm when a
 * form is needed for saving, building a thumbnail or searching. When no form is open, Save writes
 * the cached XML back. When a form is open, the form writes the file and the cache is reloaded
 * from disk. A PNG preview is then regenerated and, if an AutomationPanel process is running, a
 * reload request is sent to it. Search and replace use reflection over each panel's properties,
 * and PanelFindItem records each match. Preview access is guarded by a lock because the bitmap is
 * swapped out while other code may be reading it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using System.Drawing;
using Console;
using Console.Shared;
using PropertyManager = Console.Shared.PropertyManager;
using DevExpress.XtraBars;
using System.Threading;
using System.Diagnostics;

namespace SolutionData
{
    /// <summary>
    /// Undo item that wraps a plain UndoPropertyChange and also refreshes the property manager
    /// after every undo or redo, so the displayed properties follow the reverted value.
    /// </summary>
    public class UndoPropertyChangeRefreshProperties : IUndoItem
    {
        PropertyManager _pm;
        UndoPropertyChange _undo;

        public UndoPropertyChangeRefreshProperties(object Object, string Name, object OldValue, object NewValue, PropertyManager pm)
        {
            _undo = new UndoPropertyChange(Object, Name, OldValue, NewValue);
            _pm = pm;
        }

        /// <summary>
        /// The inner change is applied first and the refresh follows, so the refresh reads the new
        /// value. The inner result is returned unchanged.
        /// </summary>
        public bool UndoRedo(bool Undo)
        {
            var ret = _undo.UndoRedo(Undo);
            _pm.RefreshProperties();
            return ret;
        }
    }

    [Serializable()]
    public class Layout : SolutionFile, INotifyPropertyChanged, IBaseLayout
    {
        /// <summary>
        /// Cached layout document. Null means not loaded, and IsLoaded, Load and the Xml getter all
        /// test this.
        /// </summary>
        private XmlDocument _xml;
        private Image _Preview;
        public LayoutForm Form { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Guards _Preview, which LoadThumbnail and SaveThumbnail replace while the Preview getter
        /// may be reading it.
        /// </summary>
        object _PreviewLock = new object();

        public Layout(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public Layout() : base ()
        {
        }

        /// <summary>
        /// Turns off the form's LoadOnStartup when the automation panel XML has no matching
        /// LayoutName entry, and records the change both in Changes and as an undoable edit.
        /// Nothing happens when there is no form, when startup loading is already the default, when
        /// the layout's file path is set but the file is missing, or when the automation panel XML
        /// can't be read.
        /// </summary>
        public void Fixup(List<string> Changes, PropertyManager pm)
        {
            var f = Form;
            if (f == null) return;
            if (!LayoutForm.DefaultLoadOnStartup && f.LoadOnStartup)
            {
                string FilePath = this.FilePath;
                if (!string.IsNullOrEmpty(FilePath))
                {
                    if (!File.Exists(FilePath)) return;
                }
                XmlDocument doc = null;
                if (LayoutCollection.ReadAutomationPanelXml(ref doc))
                {
                    // Names are compared case-insensitively, so an entry "main" matches a layout
                    // named "Main".
                    XmlNode node = doc.SelectNodes("//Console/Layouts/LayoutName").Cast<XmlNode>()
                        .FirstOrDefault(x => string.Compare(x.InnerText, Name, true) == 0);
                    if (node == null)
                    {
                        Changes.Add(Resources.LAYOUT_FIXUP_LOADONSTARTUP);
                        f.LoadOnStartup = false;
                        var up = new UndoPropertyChangeRefreshProperties(f, "LoadOnStartup", true, false, pm);
                        pm.UndoManager.Add(up);
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to the solution's no-preview image, so callers never get null from here.
        /// </summary>
        public Image Preview
        {
            get
            {
                lock (_PreviewLock)
                {
                    return _Preview != null ? _Preview : Solution.imageNoPreview;
                }
            }
        }
        /// <summary>
        /// Returns the root "Layout" element and loads the file on first use. If Load fails, it has
        /// already set _xml to an empty XmlDocument, so an empty root is appended and the layout is
        /// marked dirty. Once _xml exists, this only selects the root, which is null if the
        /// document has no "Layout" root.
        /// </summary>
        public XmlNode Xml
        {
            get
            {
                XmlNode n = null;
                if (_xml == null && !Load(null))
                {
                    n = _xml.AppendChild(_xml.CreateElement("Layout"));
                    IsDirty = true;
                }
                else
                    n = _xml.SelectSingleNode("Layout");
                return n;
            }
        }

        /// <summary>
        /// Prefers the open form's live value over the saved XML. Returns false only when neither a
        /// form nor a root element is available. Reading Xml may load the file as a side effect.
        /// </summary>
        public bool GetLoadOnStartup(ref bool LoadOnStartup)
        {
            if (Form != null)
                LoadOnStartup = Form.LoadOnStartup;
            else if (Xml != null)
                LoadOnStartup = Console.Shared.Xml.ReadChildElement<bool>(Xml, "LoadOnStartup", LayoutForm.DefaultLoadOnStartup);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Setting false unloads the layout: it drops the XML, the form and the editor, so the next
        /// Xml access rereads the file. Setting true has no effect.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return _xml != null;
            }
            set
            {
                if (value) return;
                if (!IsLoaded) return;
                _xml = null;
                Form = null;
                Editor = null;
            }
        }

        /// <summary>
        /// After a successful reload from disk, the whole layout collection is marked clean.
        /// </summary>
        public override SolutionItem.ReloadResult Reload()
        {
            var res = base.Reload();
            if (res == SolutionItem.ReloadResult.Ok)
                Solution.Layouts.IsDirty = false;

            return res;
        }

        /// <summary>
        /// A null path means the layout's own FilePath. An already-loaded document is kept and not
        /// reread, and the call still returns true. Any load exception gives false, but _xml keeps
        /// the new empty document.
        /// </summary>
        public override bool Load(string LoadFilePath)
        {
            if (LoadFilePath == null) LoadFilePath = FilePath;
            try
            {
                if (!IsLoaded)
                {
                    _xml = new XmlDocument();
                    _xml.Load(LoadFilePath);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only when the solution has a path and at least one process named AutomationPanel
        /// exists. It then sends a reload request carrying this layout's name through Mailbox.Send.
        /// </summary>
        void ReloadLayout()
        {
            string BrowserFilePath = Solution.FilePath;
            if (string.IsNullOrEmpty(BrowserFilePath)) return;

            var procs = Process.GetProcessesByName("AutomationPanel");
            if (procs.Length == 0) return;

            Mailbox.Send("\\\\.\\mailslot\\SolutionBuilder", "\\\\.\\mailslot\\Softpanel", "$RELOADLAYOUT;" + Name);
            // Short pause after sending, before Save returns to its caller.
            Thread.Sleep(200);
        }

        /// <summary>
        /// A null path saves to FilePath. Any exception in the sequence makes the result false, and
        /// steps after the failing one are skipped.
        /// </summary>
        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null) NewFilePath = FilePath;
            bool retval = true;
            try
            {
                if (_xml == null)
                    Load(null);
                XmlNode xml = Xml;
                // True when the document has no "Layout" root, which is the case after a failed
                // load. An empty root is then created and written straight to NewFilePath.
                bool bEmptyDoc = Xml == null;
                if (bEmptyDoc)
                {
                    xml = _xml.CreateElement("Layout");
                    _xml.AppendChild(xml);
                    _xml.Save(NewFilePath);
                }
                else
                {
                    // With an open form, the old XML content is cleared because the form writes
                    // the file itself and the cache is then reloaded from it.
                    if (Form != null)
                        Xml.RemoveAll();
                }
                    
                
                if (Form != null)
                {
                    Form.Save(NewFilePath, false);
                    // Rereading the file the form just wrote keeps _xml in step with what is on
                    // disk.
                    _xml.Load(NewFilePath);
                }
                else
                {
                    if (!bEmptyDoc)
                        _xml.Save(NewFilePath);
                }
                // The thumbnail and the reload request follow every successful write, including
                // the empty-document case.
                SaveThumbnail(NewFilePath);

                ReloadLayout();
            }
            catch (Exception)
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Null whenever no form or no main frame is attached.
        /// </summary>
        public override UndoManager UndoManager
        {
            get
            {
                return Form?.MainFrame?.UndoManager;
            }
        }

        /// <summary>
        /// Preview file sits beside the layout, for example "Main.layout" becomes
        /// "Main.layout.png". Nothing happens, and no change is raised, when that file is absent.
        /// </summary>
        public void LoadThumbnail()
        {
            string FilePath = Path.ChangeExtension(this.FilePath, "layout.png");
            if (File.Exists(FilePath))
            {
                lock (_PreviewLock)
                {
                    if (_Preview != null)
                        _Preview.Dispose();
                    try
                    {
                        // The bitmap loaded from file is copied and the original disposed, because
                        // a GDI+ bitmap built from a file keeps that file locked while it lives.
                        Image tmpImg = new Bitmap(FilePath);
                        _Preview = new Bitmap(tmpImg);
                        tmpImg.Dispose();
                    }
                    catch (Exception)
                    {
                        // On a read failure the preview becomes null, so Preview returns the
                        // no-preview image.
                        _Preview = null;
                    }
                }
                NotifyPropertyChanged("Preview");
            }
        }

        /// <summary>
        /// Without an open form, a temporary form is built from the cached XML just to render the
        /// thumbnail, then closed and disposed. Returns true whenever no exception escapes.
        /// </summary>
        public bool SaveThumbnail(string FilePath)
        {
            var f = Form;
            bool bFormFake = false;
            if (f == null)
            {
                bFormFake = true;
                f = new LayoutForm(new FindConsoleApp()) { TopLevel = false, Visible = true };   // child first: a top-level window shown and then made a child waits for its unmap under X11
                f.LoadFromXml(Xml);
            }
            // The form replaces _Preview through the reference while the lock is held, so readers
            // never see a half-swapped image.
            lock (_PreviewLock)
                f.SaveThumbnail(FilePath, ref _Preview);
            NotifyPropertyChanged("Preview");
            if (bFormFake) 
            {
                f.Close();
                f.Dispose();
                GC.Collect();   // force file to be release
            }
            return true;
        }

        /// <summary>
        /// Searches or replaces text in one object by reflection over its public properties, and is
        /// also called by other code with toolbar items. Properties marked ConsoleBrowsableObjects
        /// are not matched themselves; instead each element of their collection is searched
        /// recursively. Properties marked ConsoleBrowsable are matched on their ToString text.
        /// Exceptions are swallowed per property, so one failing getter or setter doesn't stop the
        /// rest of the search.
        /// </summary>
        public static void FindInObject(SolutionItem Item, object uc, ChildForm cf, FindParams Params, List<FindItem> Found)
        {
            if (uc == null) return;
            foreach (var pi in uc.GetType().GetProperties())
            {
                try
                {
                    object[] attribs = pi.GetCustomAttributes(typeof(ConsoleBrowsableObjectsAttribute), true);
                    if (attribs.Length > 0)
                    {
                        // Only collections usable as IEnumerable<object> are walked. Any other
                        // value skips the property.
                        var e = pi.GetValue(uc, null) as System.Collections.Generic.IEnumerable<object>;
                        if (e != null)
                        {
                            foreach (object o in e)
                            {
                                if (Params.Cancel) return;
                                FindInObject(Item, o, cf, Params, Found);
                            }
                        }
                        continue;
                    }
                    // Properties with neither attribute are ignored, and empty text never matches.
                    attribs = pi.GetCustomAttributes(typeof(ConsoleBrowsableAttribute), true);
                    if (attribs.Length == 0) continue;
                    var val = pi.GetValue(uc, null);
                    if (val == null) continue;
                    var PropText = val.ToString();
                    if (PropText.Length > 0 && PropertyManager.IsMatch(Params.FindType, Params.SearchText, pi, PropText))
                    {
                        if (Params.IsReplacing)
                        {
                            // Replacement uses only the first search string, and ReplaceCount
                            // grows by the number of matched positions. For example, two hits add
                            // 2.
                            var Cols = Console.Shared.FindHelper.FindChanInLine(PropText, Params.SearchText[0], Params.FindType, 0);
                            if (Cols != null && Cols.Count > 0)
                            {
                                try
                                {
                                    Console.Shared.FindHelper.ReplaceChanInLine(ref PropText, Params.SearchText[0], Params.ReplaceText, Cols);
                                    if (pi.CanWrite)
                                    {
                                        pi.SetValue(uc, PropText, null);
                                    }
                                    else
                                    {
                                        // Read-only properties are changed through a method named
                                        // "replace" followed by the property name, which receives
                                        // the search and replacement text rather than the already
                                        // replaced string.
                                        var m = "replace" + pi.Name;
                                        uc.GetType().GetMethod(m).Invoke(uc, new object[] { Params.SearchText[0], Params.ReplaceText });
                                    }
                                    Params.ReplaceCount += Cols.Count;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else
                        {
                            // In find mode each matching property yields one result.
                            var Item1 = new PanelFindItem(Item, cf, uc, pi, PropText);
                            Found.Add(Item1);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private delegate void FindDelegate(FindParams Params, List<FindItem> Found);

        /// <summary>
        /// Must run on the UI thread because it may create a LayoutForm. If no form is open, one is
        /// built from the XML with a FindConsoleApp and left attached as Form, so later calls reuse
        /// it.
        /// </summary>
        void FindHelper(FindParams Params, List<FindItem> Found)
        {
            var FormLoaded = Form != null;
            FindConsoleApp findCon = null;

            if (!FormLoaded)
            {
                findCon = new FindConsoleApp();
                Form = new LayoutForm(findCon);
                Form.LoadFromXml(Xml);
                // Cleared so that loading from XML does not count as an edit.
                Form.IsDirty = false;
            }

            foreach (ChildForm cf in Form.Panels)
            {
                // Cancellation is checked between panels and, inside FindInObject, between
                // collection elements.
                if (Params.Cancel) return;
                var uc = cf.Panel;
                FindInObject(this, uc, cf, Params, Found);
            }
        }

        /// <summary>
        /// Invoke runs FindHelper synchronously on the thread that owns the first open form, so
        /// Found is filled before this returns.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            System.Windows.Forms.Application.OpenForms[0].Invoke(new FindDelegate(FindHelper), new object[] { Params, Found });
        }

        /// <summary>
        /// Stub console host for offscreen forms. It allows every panel action, hides nothing, has
        /// no undo manager, returns Cancel for the export prompt and ignores UI callbacks.
        /// </summary>
        public class FindConsoleApp : IConsoleApp
        {
            public bool ReadOnly { get; set; }
            public string MessageBoxTitle { get { return ""; }}
            public UndoManager UndoManager { get { return null; } }
            
            public bool CanAddPanel(string strPanelType, bool Precheck)
            {
                return true;
            }
            public bool CanClosePanel()
            {
                return true;
            }
            public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName)
            {
            }
            public void FillDuplicateMenu(BarSubItem menuDuplicate, ItemClickEventHandler Handler, LayoutForm Layout)
            {
            }
            public bool HandleHotKey(ref Message msg, Keys keyData)
            {
                return false;
            }
            public bool IsLayoutFloating(LayoutForm lf)
            {
                return false;
            }
            public void LayoutClosed(LayoutForm lf, bool Dirty = true)
            {
            }
            public void OnPanelAdded(object ucPanelAdded)
            {
            }
            public void OnPanelRemoved(object ucPanelRemoved)
            {
            }
            public void PanelActivated(object uc, object subobject)
            {
            }
            public void PanelProperties(object uc, string DisplayName = null)
            {
            }
            public void SubObjectsSelected(IEnumerable<object> SubObjects)
            {
            }
            public DialogResult Toolbar_ExportBeforeImport()
            {
                return DialogResult.Cancel;
            }
            public void UpdatePanelBackground(object o)
            {
            }

            /// <summary>
            /// Messages are the one thing passed on, shown through Solution.MsgBox whatever their
            /// type.
            /// </summary>
            public void _MsgNotify(string sMessage, Console.Shared.MsgLog.eMsgType eType = MsgLog.eMsgType.Debug)
            {
                Solution.MsgBox(sMessage);
            }
            public bool IsPanelToHide(string strPanelType)
            {
                return false;
            }
            public bool IsPropertyToHide(string strType, string strPropName, object[] objects)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Search result for one property match on a layout panel or a toolbar, with a description
    /// taken from a resource format.
    /// </summary>
    public class PanelFindItem : FindItem
    {
        public ChildForm _ChildForm;
        public string _PropertyName;
        public object _SubObject;

        public Layout _Layout { get { return Item as Layout; } }
        public Toolbar _Toolbar { get { return Item as Toolbar; } }

        public PanelFindItem(SolutionItem Item, ChildForm ChildForm, object SubObject, System.Reflection.PropertyInfo pi, string PropText)
        {
            this.Item = Item;
            this._ChildForm = ChildForm;
            // A sub-object is stored only when the match is inside something other than the panel
            // itself. That choice picks the FIND1 or FIND2 description format.
            if (_ChildForm == null || SubObject != _ChildForm.Panel)
            {
                this._SubObject = SubObject;
            }
            this._PropertyName = pi.Name;
            this.Text = PropText;
            string PropName;
            // The shown property name prefers a DisplayNameAttribute declared on the property
            // itself and falls back to its code name.
            DisplayNameAttribute[] attribs2 = (DisplayNameAttribute[])pi.GetCustomAttributes(typeof(DisplayNameAttribute), false);
            if (attribs2.Length >= 1)
            {
                PropName = attribs2[0].DisplayName;
            }
            else
            {
                PropName = pi.Name;
            }
            
            // If Item is neither a Layout nor a Toolbar, Description is not set here.
            if (_Layout != null)
            {
                if (_SubObject == null)
                    Description = string.Format(Resources.LAYOUT_FIND1, _Layout.Name, _ChildForm.DisplayName, PropName);
                else
                    Description = string.Format(Resources.LAYOUT_FIND2, _Layout.Name, _ChildForm.DisplayName, PropName, PropertyManager.GetName(_SubObject));
            }
            else if (_Toolbar != null)
            {
                if (_SubObject == null)
                    Description = string.Format(Resources.TOOLBAR_FIND1, _Toolbar.Name, PropName);
                else
                    Description = string.Format(Resources.TOOLBAR_FIND2, _Toolbar.Name, PropName, PropertyManager.GetName(_SubObject));
            }
        }
    }
}

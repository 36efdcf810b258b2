/*
 * Lazily loads toolbars from the automation panel XML into a bindable list, then supports adding,
 * finding and removing them and writes the changes back on Save. A removed toolbar's ID goes into
 * _listDeletedIDs instead of being dropped at once, so an undo can restore it; the undo handler
 * moves IDs into and out of that list. On Save, dirty toolbars are written into the document
 * first. ScrubDockPanelXML then loads the saved dock layout into a hidden dock manager, removes
 * the panels whose IDs are still deleted, and puts the rewritten layout back before the file is
 * written.
 */
using DevExpress.XtraBars.Docking;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;
using SolutionData.Properties;

namespace SolutionData
{
    public class ToolbarCollection : ISolutionCollection
    {
        /// <summary>
        /// Null until Items is first read. FindItem, GetNewName, AddNew and IsToolbarDeleted
        /// iterate it directly, so Items must be read before any of them.
        /// </summary>
        private BindingList<Toolbar> _Toolbars;

        /// <summary>
        /// IDs of removed toolbars still waiting to be scrubbed from the XML at the next Save; the
        /// list is cleared only after a successful scrub.
        /// </summary>
        private StringCollection _listDeletedIDs = new StringCollection();

        private UndoManager _UndoManager;

        //Toolbar is being undone. Either recreate the toolbar is it undone a deletion, or remove it if it undid
        // an addition
        private void _UndoManager_UndoCalled(bool Undo, IUndoItem Item)
        {
            // Toggles the ID's deleted state. A toolbar that is no longer in the list and not yet
            // recorded is marked deleted, and one already recorded is unmarked, so undoing a
            // removal keeps that toolbar at the next Save.
            Toolbar toolbar = (Item as IUndoItemObject).Object as Toolbar;
            if (toolbar == null || String.IsNullOrEmpty(toolbar.ID))
                return;

            bool bAlreadyDeleted = _listDeletedIDs.Contains(toolbar.ID);

            // if the toolbar has been "undeleted", then remove it from the list of deleted panels
            if (!_Toolbars.Contains(toolbar) && !bAlreadyDeleted)
            {
                _listDeletedIDs.Add(toolbar.ID);
            }
            else if (bAlreadyDeleted)
            {
                _listDeletedIDs.Remove(toolbar.ID);
            }
        }

        /// <summary>
        /// The first read loads every Console/Toolbars/Toolbar node. A load failure is swallowed,
        /// leaving whatever toolbars loaded before it, and each toolbar is marked clean right after
        /// it is added.
        /// </summary>
        public object Items
        {
            get
            {
                if (_Toolbars == null)
                {
                    _Toolbars = new BindingList<Toolbar>();
                    try
                    {
                        XmlNodeList nodes =
                            Solution.GetAutomationPanelDoc().SelectNodes(@"Console/Toolbars/Toolbar");
                        foreach (XmlNode node in nodes)
                        {
                            Toolbar toolbar = new Toolbar(this);
                            toolbar.Load(node);
                            _Toolbars.Add(toolbar);
                            toolbar.IsDirty = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return _Toolbars;
            }
        }

        /// <summary>
        /// Created on first use and hooked to the undo handler, so deleted-ID tracking follows undo
        /// only once this property has been read.
        /// </summary>
        public UndoManager UndoManager
        {
            get
            {
                if (_UndoManager == null)
                {
                    _UndoManager = new UndoManager();
                    _UndoManager.UndoCalled += _UndoManager_UndoCalled;
                }
                return _UndoManager;
            }
        }

        /// <summary>
        /// Reports false until Items has loaded the list, so an untouched collection never triggers
        /// a save; otherwise SolutionCollectionHelper decides.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (_Toolbars == null)
                {
                    return false;
                }
                return SolutionCollectionHelper.GetDirty(this);
            }

            set
            {
                SolutionCollectionHelper.SetDirty(this, value);
            }
        }

        public string CopyPasteFormat
        {
            get
            {
                return "CF_TOOLBAR";
            }
        }

        /// <summary>
        /// Appends 1, 2, and so on to the base name until no toolbar has that exact name. For
        /// example, with Toolbar1 and Toolbar2 taken, an empty BaseName returns Toolbar3.
        /// </summary>
        public string GetNewName(string BaseName)
        {
            string NewName = null;
            int Postfix = 1;
            if (string.IsNullOrEmpty(BaseName))
                BaseName = "Toolbar";
            //
            while (true)
            {
                NewName = BaseName + Postfix;
                if (FindItem(NewName, FindItemReason.Find) == null)
                    break;
                ++Postfix;
            }
            //
            return NewName;
        }

        /// <summary>
        /// Limits deserialization to the Toolbar type; any other type name in the stream throws
        /// SerializationException.
        /// </summary>
        private sealed class ToolbarBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Toolbar).FullName)
                    return typeof(Toolbar);
                throw new System.Runtime.Serialization.SerializationException();
            }
        }

        /// <summary>
        /// Clone picks the source. Null creates a new toolbar after a panel-type dialog; the string
        /// "Layout", in any case, creates one with an empty panel type and no dialog; anything else
        /// is deserialized as a copy. Returns null if the dialog is cancelled.
        /// </summary>
        public object AddNew(string SubDir, object Clone)
        {
            Toolbar toolbar = null;

            bool bPreserveLayout = false;

            if (Clone != null)
            {
                string sClone = Clone as string;
                if (sClone != null && String.Compare(sClone, "Layout", true) == 0)
                {
                    bPreserveLayout = true;
                }
                else
                {
                    BinaryFormatter f = new BinaryFormatter();
                    f.Binder = new ToolbarBinder();
                    MemoryStream m;

                    // Clipboard data supplies the serialized bytes under the CF_TOOLBAR format.
                    // Any other object is round-tripped through the formatter to make a deep copy.
                    IDataObject data = (Clone as IDataObject);
                    if (data != null)
                        m = data.GetData(CopyPasteFormat) as MemoryStream;
                    else
                    {
                        m = new MemoryStream();
                        f.Serialize(m, Clone);
                        m.Seek(0, SeekOrigin.Begin);
                    }

                    toolbar = f.Deserialize(m) as Toolbar;
                }
            }

            if (toolbar == null)
            {
                string Name = GetNewName("");
                //
                string PanelType = "";
                if (!bPreserveLayout)
                {
                    Console.PanelSelect PanelSelect = new Console.PanelSelect(null,
                        string.Format(Properties.Resources.Toolbars_SelectPanelTitle, Name),
                        Properties.Resources.Toolbars_SelectPanelCaption,
                        false,
                        null);
                    if (PanelSelect.ShowDialog() != DialogResult.OK)
                        return null;
                    PanelType = PanelSelect.SelectedType;
                }
                //
                toolbar = new Toolbar(this)
                {
                    Name = Name,
                    PanelType = PanelType
                };
            }
            else
            {
                // The source ID is kept in ID_Internal. If another toolbar already has this ID,
                // the copy gets an empty ID and a name built from the clashing toolbar's name;
                // e.g. pasting over Toolbar1 yields Toolbar11.
                toolbar.ID_Internal = toolbar.ID;

                foreach (Toolbar Tb in _Toolbars)
                {
                    if (toolbar.ID == Tb.ID)
                    {
                        toolbar.ID = ""; // Making the ID empty will force a new ID to be generated when
                        // save
                        toolbar.Name = GetNewName(Tb.Name);
                        break;
                    }
                }
            }

            // The new toolbar is attached to this collection and marked dirty so the next Save
            // writes it.
            toolbar.Collection = this;
            _Toolbars.Add(toolbar);
            toolbar.IsDirty = true;

            return toolbar;
        }

        /// <summary>
        /// Matches Name exactly and case-sensitively, returning the first match or null.
        /// </summary>
        public object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            foreach (Toolbar Tb in _Toolbars)
            {
                if (Tb.Name == SubDirAndName)
                    return Tb;
            }
            return null;
        }

        /// <summary>
        /// Only toolbars with a non-empty ID are recorded for deletion, because an empty ID has no
        /// entry to scrub from the saved XML. The thumbnail is deleted at once whatever its state.
        /// </summary>
        public void Remove(object Item)
        {
            Toolbar toolbar = Item as Toolbar;

            //Add deleted panel IDs so they can get removed at save.  (Because of unsavable undo,
            //must seriallize undone changes later to preserve save state
            if (!string.IsNullOrEmpty(toolbar.ID) && !_listDeletedIDs.Contains(toolbar.ID))
            {
                _listDeletedIDs.Add(toolbar.ID);
            }

            _Toolbars.Remove(toolbar);

            // Remove the toolbar button image
            // (ignore failure)
            try
            {
                System.IO.File.Delete(toolbar.ThumbNailPath);
            }
            catch (Exception)
            {
            }
        }

        private class MyDockPanel : DockPanel
        {
            public MyDockPanel(bool createControlContainer, DockingStyle dock, DockManager dm) : base(createControlContainer, dock, dm)
            {
            }
        }
        /// <summary>
        /// Creates its panels as MyDockPanel. It is used only by ScrubDockPanelXML, to load and
        /// rewrite a saved layout off screen.
        /// </summary>
        private class MyDockManager:DockManager
        {
            protected override DockPanel CreateDockPanel(DockingStyle dock, bool createControlContainer)
            {
                return new MyDockPanel(createControlContainer, dock, this);
            }
        }

        /// <summary>
        /// True when the ID is non-empty and no toolbar still in the list carries it, meaning the
        /// removal has not been undone.
        /// </summary>
        private bool IsToolbarDeleted(string ID)
        {
            if (string.IsNullOrEmpty(ID))
                return false;

            foreach (Toolbar Tb in _Toolbars)
            {
                if (!string.IsNullOrEmpty(Tb.ID) && Tb.ID == ID)
                    return false;
            }

            return true;
        }

        //Save the undo deletions if they are in the layout XML data
        //[source] http://www.devexpress.com/Support/Center/Question/Details/A2293
        //
        //"save docked panel layout ......... 
        //RestoreLayoutFromXml(...) restores all existing panels .....
        //To remove panel the RemovePanel(...) method should be used. Solely changing the Visibility and 
        //CustomizationFormText properties won't cause panel removal"
        //
        public static bool ScrubDockPanelXML(XmlDocument doc, StringCollection listDeletedIDs, ToolbarCollection coll)
        {
            // With nothing to scrub, returns success at once and leaves the document untouched.
            if (listDeletedIDs == null || listDeletedIDs.Count == 0)
                return true;

            bool bRes = true;

            MyDockManager dManager = null;
            string sTempFileName = "";

            try
            {

                bool bDeletions = false;

                //find the layout, skip if not defined
                XmlNode layoutNode = doc.SelectSingleNode(@"/Console/DockManager/XtraSerializer");
                // With no saved layout, returns success without touching the document, so the
                // deleted IDs stay listed.
                if (layoutNode == null)
                    return true;

                //deep clone node
                XmlDocument docTemp = new XmlDocument();
                XmlNode lNode = docTemp.ImportNode(layoutNode, true);
                docTemp.AppendChild(lNode);
                sTempFileName = Path.GetTempFileName();
                docTemp.Save(sTempFileName);

                // A throwaway form hosts the manager, so the layout can be restored without being
                // shown.
                dManager = new MyDockManager();
                dManager.Form = new Form();
                dManager.ForceInitialize();

                dManager.RestoreLayoutFromXml(sTempFileName);

                foreach (string ID in listDeletedIDs)
                {
                    //only remove panels which have been deleted, not re-formed by an undo
                    if (coll != null && !coll.IsToolbarDeleted(ID))
                        continue;

                    // The IDs are GUID strings. A malformed one makes Guid.Parse throw, which
                    // lands in the catch and fails the whole scrub.
                    Guid idGuide = Guid.Parse(ID);
                    DockPanel panel =
                        dManager.Panels.SingleOrDefault(x => (idGuide.CompareTo(x.ID) == 0));
                    if (panel != null)
                    {
                        dManager.RemovePanel(panel);
                        bDeletions = true;
                    }

                    // For XML maintenance, remove the panel from the "Toolbars" section
                    string xpath = string.Format("/Console/Toolbars/Toolbar[ID='{0}']", ID);
                    XmlNode toolbarNode = doc.SelectSingleNode(xpath);
                    if (toolbarNode != null)
                        toolbarNode.ParentNode.RemoveChild(toolbarNode);
                }

                //Replace any deleted panels in the data with the new data
                if (bDeletions)
                {
                    // The layout is written back only when a panel was actually removed; the
                    // rewritten XtraSerializer element then replaces the original node in doc.
                    dManager.SaveLayoutToXml(sTempFileName);
                    docTemp.Load(sTempFileName);
                    // Keep track of node to restore
                    lNode = doc.ImportNode(docTemp.DocumentElement, true);
                    layoutNode.ParentNode.ReplaceChild(lNode, layoutNode);
                }
            }
            catch (Exception)
            {
                // Do not throw. Ignore the error. 
                // The file will just be saved anyway, with the extra "deleted" screens
                bRes = false;
            }

            // Cleanup runs whether or not the scrub failed: the hidden form and the manager are
            // disposed and the temp file is deleted.
            if (dManager != null)
            {
                if (dManager.Form != null)
                {
                    dManager.Form.Dispose();
                    dManager.Form = null;
                }

                dManager.Dispose();
                dManager = null;
            }

            if (!string.IsNullOrEmpty(sTempFileName) && File.Exists(sTempFileName))
            {
                File.Delete(sTempFileName);
            }

            //clear the deleted, on success only
            if (bRes)
            {
                listDeletedIDs.Clear();
            }

            return bRes;
        }

        public bool Save()
        {
            // The existing file is loaded first so the rest of the Console document, including the
            // dock layout, is kept. A missing file starts from an empty document instead.
            if (!IsDirty)
                return true;

            // Get the entire Console document so I can modify the DockManager
            XmlDocument doc = new XmlDocument();
            try
            {
                // This will succeed when we are importing
                doc.Load(Solution.AutomationPanelXML);
            }
            catch (Exception)
            {
                // A file that is there but can't be read is not overwritten
                if (File.Exists(Solution.AutomationPanelXML))
                    return false;
            }

            if (_Toolbars != null)
            {
                foreach (Toolbar TB in _Toolbars)
                {
                    // Skip toolbars that are about to be deleted
                    if (_listDeletedIDs.Contains(TB.ID))
                        continue;
                    //
                    if (TB.IsDirty)
                    {
                        // Save the Toolbars information in the "Toolbars" section
                        TB.Save(doc);
                        // Each dirty toolbar writes its own entry into doc and is marked clean;
                        // unchanged toolbars keep whatever doc already holds.
                        TB.IsDirty = false;
                    }
                }

                //deleted toolbars must remain in the data until saved in case of undo
                //deleted undone toolbars must be removed from deleted list before saving

                //Scrub any undo deletions dock panel info from the saved XML
                if (!ScrubDockPanelXML(doc, _listDeletedIDs, this))
                    return false;

                // Save any toolbar info that maintenance may have created, 
                // including "Toolbars" section with IDs, and "DockManager" section
                // Don't worry about toolbars that were deleted
                // They are already being hidden from the save. They will resurface
                // after a reload of the Public Automation Editor
                doc.Save(Solution.AutomationPanelXML);
            }

            // Reached only when Items was never loaded, or when the toolbars were written and the
            // scrub succeeded. A failed scrub returns earlier without writing the file, leaving
            // this flag set.
            IsDirty = false;

            return true;
        }
    }
}

/*
 * Manages the solution's *.layout files and keeps the shared automation panel XML in step with
 * them. On first load it resolves the default layout from that XML's DefaultLayout element, or
 * from LayoutForm's stored default file. When the name matches no item, only the name is kept.
 * Save first refuses when too many layouts load on startup. Otherwise it saves the files and
 * rewrites the LayoutName list and the DefaultLayout element, writing the XML back only if
 * something changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Console;
using Console.Shared;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace SolutionData
{
    public class LayoutCollection : SolutionFileCollection<Layout>
    {
        /// <summary>
        /// Holds the default layout's name only while no matching Layout item is known. Both the
        /// DefaultLayout setter and Load clear it once an item is set.
        /// </summary>
        private string _DefaultLayoutName;
        private Layout _DefaultLayout;

        /// <summary>
        /// Argument meanings follow the trailing comments of each line.
        /// </summary>
        public LayoutCollection()
            : base("Layouts", "*.layout", "NewLayout", false,	// items
                true, false, false,	// allow duplicate, rename, delete
                true, -1,			// allow nulls, max items
				false)				// chg directory
        {
        }

        public Layout DefaultLayout
        {
            get
            {
                return _DefaultLayout;
            }
            set
            {
                _DefaultLayout = value;
                _DefaultLayoutName = "";
            }
        }
        public System.Drawing.Color PanelBackground { get; set; }
        public string DialogSkinName { get; set; }
        public string SkinName = "";
        private HashSet<string> _DeletedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads PanelBackground from the automation panel XML's Console element. Any failure is
        /// ignored, and the method returns true in every case.
        /// </summary>
        public bool Init()
        {
            try
            {
                XmlElement ConsoleE = Solution.GetAutomationPanelDoc().SelectSingleNode("Console") as XmlElement;
                if (ConsoleE != null)
                {
                    Console.Shared.Xml.ReadWritePropertyElement<System.Drawing.Color>(true, ConsoleE, this, "PanelBackground", System.Drawing.Color.Empty);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Stores the file name without folder or extension, for example "Main.layout" gives
        /// "Main", in a case-insensitive set that Save empties.
        /// </summary>
        protected override void FileDeleted(string FilePath)
        {
            string FileName = Path.GetFileNameWithoutExtension(FilePath);
            _DeletedFiles.Add(FileName);
        }

        /// <summary>
        /// Always replaces doc. On any load error it leaves doc null and returns false.
        /// </summary>
        public static bool ReadAutomationPanelXml(ref XmlDocument doc)
        {
            bool retval = false;
            string fn = Solution.AutomationPanelXML;
            try
            {
                doc = new XmlDocument();
                doc.Load(fn);
                retval = true;
            }
            catch (Exception)
            {
                doc = null;
            }
            return retval;
        }

        /// <summary>
        /// IsLoaded is captured before base.Load, so the default-layout lookup runs only on the
        /// first load.
        /// </summary>
        protected override void Load()
        {
            bool IsLoaded = this.IsLoaded;
            base.Load();
            if (!IsLoaded)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    ReadAutomationPanelXml(ref doc);
                    XmlElement DefLayoutE = doc.SelectSingleNode("Console/DefaultLayout") as XmlElement;
                    string DefaultLayoutName = "";
                    if (DefLayoutE != null)
                        DefaultLayoutName = DefLayoutE.InnerText;
                    else
                    {
                        // Used only when the automation panel XML has no DefaultLayout element.
                        // The stored default file path is reduced to its bare name.
                        var DefaultLayoutFilePath = LayoutForm.ReadWriteDefaultLayout(true, Solution.Dir);
                        if (!string.IsNullOrEmpty(DefaultLayoutFilePath))
                        {
                            DefaultLayoutName = Path.GetFileNameWithoutExtension(DefaultLayoutFilePath);
                        }
                    }
                    if (!string.IsNullOrEmpty(DefaultLayoutName))
                        _DefaultLayout = FindItem(DefaultLayoutName, FindItemReason.Find) as Layout;
                    // Once the default is found as an item, the name is cleared. An unmatched name
                    // is kept so Save can write it back unchanged.
                    if (_DefaultLayout != null)
                        DefaultLayoutName = "";
                    _DefaultLayoutName = DefaultLayoutName;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns a formatted error when more layouts than SysLimits.MAX_LAYOUTS load on startup,
        /// and null otherwise or when nothing is loaded. Reading each layout's setting may load its
        /// XML.
        /// </summary>
        public string ValidateBeforeSave()
        {
            if (!IsLoaded) return null;
            int iCountLoadOnStartup = 0;
            foreach (Layout l in List)
            {
                bool loadOnStartup = false;
                if (l.GetLoadOnStartup(ref loadOnStartup))
                {
                    if (loadOnStartup) iCountLoadOnStartup++;
                }
            }
            if (iCountLoadOnStartup > Console.Shared.SysLimits.MAX_LAYOUTS)
            {
                return string.Format(Resources.ERR_TOO_MANY_LOOADONSTARTUP, Console.Shared.SysLimits.MAX_LAYOUTS);
            }
            return null;
        }

        /// <summary>
        /// A validation failure shows the message and writes nothing. The result reflects only
        /// base.Save, because errors while syncing the automation panel XML are swallowed.
        /// </summary>
        public override bool Save()
        {
            string ErrorMsg = ValidateBeforeSave();
            if (!string.IsNullOrEmpty(ErrorMsg))
            {
                Solution.MsgBox(ErrorMsg);
                return false;
            }

            bool retval = base.Save();
            try
            {
                XmlDocument doc = null;
                if (ReadAutomationPanelXml(ref doc))
                {
                    bool Dirty = false;
                    bool bIsFirstLoad = false;
                    bool DefLayoutFound = false;
                    XmlElement DefLayoutE = doc.SelectSingleNode("Console/DefaultLayout") as XmlElement;
                    // A missing DefaultLayout element marks a first save. It is created and moved
                    // after the Position element, or after ShowLayoutTabs when Position is absent.
                    if (DefLayoutE == null)
                    {
                        Dirty = true;
                        bIsFirstLoad = true;
                        DefLayoutE = Console.Shared.Xml.CreateSelectNode(false, doc.DocumentElement, "DefaultLayout") as XmlElement;
                        XmlNode LayoutsPositionE = doc.SelectSingleNode("Console/Position");
                        if (LayoutsPositionE == null) LayoutsPositionE = doc.SelectSingleNode("Console/ShowLayoutTabs");
                        if (LayoutsPositionE != null)
                        {
                            DefLayoutE.ParentNode.RemoveChild(DefLayoutE);
                            LayoutsPositionE.ParentNode.InsertAfter(DefLayoutE, LayoutsPositionE);
                        }
                    }
                    List<XmlNode> LayoutNames = new List<XmlNode>();
                    XmlNode LayoutsE = doc.SelectSingleNode("//Console/Layouts");
                    if (LayoutsE != null)
                    {
                        foreach (XmlNode LayoutNameE in LayoutsE.SelectNodes("LayoutName"))
                        {
                            LayoutNames.Add(LayoutNameE);
                        }
                    }

                    HashSet<string> LayoutsLoadOnStartup = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    HashSet<string> LayoutsLoadOnStartupFound = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    // Matching uses object identity, so the default must be one of the listed
                    // items for DefLayoutFound to be set.
                    foreach (Layout l in List)
                    {
                        if (l == DefaultLayout)
                        {
                            DefLayoutFound = true;
                            if (l.Name != DefLayoutE.InnerText)
                            {
                                DefLayoutE.InnerText = l.Name;
                                Dirty = true;
                            }
                        }
                        bool loadOnStartup = false;
                        if (l.GetLoadOnStartup(ref loadOnStartup))
                        {
                            if (loadOnStartup)
                            {
                                LayoutsLoadOnStartup.Add(l.Name);
                            }
                        }
                    }
                    // Decrementing i after RemoveAt makes the loop revisit the entry that slid
                    // into the removed slot. Example: the file lists A and B and only A and C load
                    // on startup; B is removed here and C is appended below.
                    for (int i = 0; i < LayoutNames.Count; i++)
                    {
                        XmlNode XmlName = LayoutNames[i];
                        var name = XmlName.InnerText;
                        if (!LayoutsLoadOnStartup.Contains(name))
                        {
                            XmlName.ParentNode.RemoveChild(XmlName);
                            LayoutNames.RemoveAt(i);
                            i--;
                            Dirty = true;
                        }
                        else
                        {
                            LayoutsLoadOnStartupFound.Add(name);
                        }
                    }
                    foreach (string layoutLoadOnStartup in LayoutsLoadOnStartup)
                    {
                        if (!LayoutsLoadOnStartupFound.Contains(layoutLoadOnStartup))
                        {
                            if (LayoutsE == null)
                            {
                                LayoutsE = doc.CreateElement("Layouts");
                                doc.DocumentElement.AppendChild(LayoutsE);
                            }
                            XmlNode XmlNew = doc.CreateElement("LayoutName");
                            XmlNew.InnerText = layoutLoadOnStartup;
                            LayoutsE.AppendChild(XmlNew);
                            Dirty = true;
                        }
                    }

                    // Going through the setter also empties _DefaultLayoutName, so a default item
                    // that is no longer listed leaves the element empty.
                    if (DefaultLayout != null && !DefLayoutFound)
                        DefaultLayout = null;

                    if (DefaultLayout == null || !DefLayoutFound)
                    {
                        if (_DefaultLayoutName != DefLayoutE.InnerText)
                        {
                            DefLayoutE.InnerText = _DefaultLayoutName;
                            // An empty name is written as a self-closing element.
                            DefLayoutE.IsEmpty = string.IsNullOrEmpty(DefLayoutE.InnerText);
                            Dirty = true;
                        }
                    }
                    if (Dirty)
                        doc.Save(Solution.AutomationPanelXML);
                    // On a first save, LayoutForm's stored default is written as well (the false
                    // argument, where Load passes true to read it).
                    if (bIsFirstLoad)
                        LayoutForm.ReadWriteDefaultLayout(false, Solution.Dir);
                }
            }
            catch (Exception)
            {
            }
            _DeletedFiles.Clear();
            return retval;
        }

        /// <summary>
        /// Hides the base property, so only callers using LayoutCollection see it. It reports dirty
        /// whenever a default layout item is set.
        /// </summary>
        public new bool IsDirty
        {
            get
            {
                if (DefaultLayout != null) return true;
                return base.IsDirty;
            }
            set
            {
                base.IsDirty = value;
            }
        }
    }
}

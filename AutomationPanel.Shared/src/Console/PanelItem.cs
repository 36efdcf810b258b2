/*
 * Describes one entry in a panel chooser, built either from a panel Type through reflection or
 * from a .panel or .toolbar file path, with a display name and an icon location. GetPanelType
 * resolves an assembly-qualified type name and, when the plain lookup fails, tries two
 * substitutions. Four chart panel types are retried with the assembly name rewritten. Three
 * tile-style panel types are mapped to the TilePanel type found by loading
 * AutomationPanel.Panels.dll beside the executing assembly, and that name is cached in a static
 * field. GetPanelTypeInfo builds on it to report the display name and the instance-limit
 * attributes.
 */
using Console.Shared;
using DevExpress.XtraBars.Docking;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Console
{
    public class PanelItem
    {
        public PanelItem(Type t)
        {
            // Type holds the assembly-qualified name string, which is the form GetPanelType
            // accepts.
            this.Type = t.AssemblyQualifiedName;
            this.ShortName = t.UnderlyingSystemType.Name;
            this.DisplayName = TypeHelper.GetDisplayName(t);
            // A type with no display name shows its full assembly-qualified name instead.
            if(this.DisplayName == null || this.DisplayName.Length == 0)
            {
                this.DisplayName = this.Type;
            }
            // The icon is <ShortName>.png in the Art folder under $SYSTEMDIR, read through
            // INI.Read. For example, a type named ChartPanel looks for ChartPanel.png.
            this.ImageLocation = INI.Read(null, @"$SYSTEMDIR\Art\" + this.ShortName + ".png");
            this.TypePanel = t;
            this.DisplayPath = "";
        }
        /// <summary>
        /// File-based entries store the file path in Type and leave ShortName and TypePanel null.
        /// </summary>
        public PanelItem(string FilePath)
        {
            this.Type = FilePath;
            string ext = Path.GetExtension(FilePath);
            // The .toolbar match ignores case, while the .panel fallback below compares
            // case-sensitively.
            if (ext.Equals(".toolbar", System.StringComparison.InvariantCultureIgnoreCase))
            {
                this.DisplayName = string.Format(Console.Shared.Resources.ToolbarFile_DisplayName, Path.GetFileNameWithoutExtension(FilePath));
            }
            else
                this.DisplayName = Path.GetFileNameWithoutExtension(FilePath);
            // The icon is a .png with the same base name beside the file; for example, Line.panel
            // uses Line.png in the same folder.
            this.ImageLocation = Path.Combine(Path.GetDirectoryName(FilePath), Path.GetFileNameWithoutExtension(FilePath) + ".png");
            if (!File.Exists(ImageLocation))
            {
                // The fallback icon applies only when the sibling image is missing and the
                // extension is exactly ".panel". Other extensions keep the nonexistent path.
                if (string.Compare(ext, ".panel") == 0)
                    this.ImageLocation = INI.Read(null, @"$SYSTEMDIR\Art\TemplatePanel.png");
            }
            this.DisplayPath = "";

        }
        public override string ToString()
        {
            return this.DisplayName;
        }
        public string Type { get; set; }
        public string DisplayName { get; set; }
        public string DisplayPath { get; set; }
        public bool SingleInstance { get; set; }
        public System.Drawing.Bitmap Image { get; set; }
        public string ShortName { get; set; }
        public string ImageLocation { get; set; }
        public int SelectedIndex = -1;
        public Type TypePanel;
        public static Type GetPanelType(string PanelType)
        {
            // Type.GetType with only a name returns null rather than throwing when the name cannot
            // be resolved, and that null triggers the fallbacks below.
            Type t = System.Type.GetType(PanelType);
            if (null == t)
            {
                // Backward compatibility
                // AutomationPanel.Panels.Chart (.net2.0) --> AutomationPanel.Panels (.net3.5)
                // Explicitly refer to those chart panel which can be used also as a tile panel
                bool found = false;
                // Each prefix includes the trailing comma, so it matches only that exact class
                // name at the start of an assembly-qualified name. A match rewrites every
                // "AutomationPanel.Panels" in the string; for example, "Console.ChartPanel,
                // AutomationPanel.Panels, ..." becomes "Console.ChartPanel,
                // AutomationPanel.Panels.Chart, ...".
                string[] prefix = new string[]
                {
                    "Console.ChartPanel,",
                    "Console.StatisticalBoxPlotPanel,",
                    "Console.SimpleChartPanel,",
                    "Console.SimpleBarPanel,"
                };
                foreach (string p in prefix)
                {
                    found = PanelType.StartsWith(p);
                    if (found)
                    {
                        t = System.Type.GetType(PanelType.Replace("AutomationPanel.Panels", "AutomationPanel.Panels.Chart"));
                        break;
                    }
                }
                // The tile substitution is tried only when no chart prefix matched. A matched
                // chart name whose rewritten lookup fails still returns null.
                if (!found)
                {
                    // The DLL is scanned only while typeTilePanel is empty. If several loaded
                    // entries start with the TilePanel prefix, the last one wins.
                    if (string.IsNullOrEmpty(typeTilePanel))
                    {
                        // Execute dir (.net3.5) contains AutomationPanel.Panels.dll that implement the type "Console.Panels.TilePanel"
                        // Supplementary mechanism used when execute dir (.net3.5) does not contain AutomationPanel.Chart.DLL, but needed to open TilePanels
                        System.Collections.Generic.List<PanelItem> PanelsLoaded = new System.Collections.Generic.List<PanelItem>();
                        PanelSelect.LoadAssemblyPanels(Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "AutomationPanel.Panels.dll"), null, ref PanelsLoaded);
                        foreach (PanelItem pi in PanelsLoaded)
                        {
                            if (pi.Type.StartsWith("Console.Panels.TilePanel, AutomationPanel.Panels,"))
                                typeTilePanel = pi.Type;
                        }
                    }
                    if (!string.IsNullOrEmpty(typeTilePanel))
                    {
                        // These prefixes end at "Version=", so any version of the three panel
                        // types resolves to the cached TilePanel type.
                        string[] Partial = new string[]
                        {
                            "Console.Panels.ButtonPanel, AutomationPanel.Panels, Version=",
                            "Console.Panels.IndicatorPanel, AutomationPanel.Panels, Version=",
                            "Console.Panels.ChannelTablePanel, AutomationPanel.Panels, Version="
                        };
                        foreach(string p in Partial)
                        {
                            if (PanelType.StartsWith(p))
                            {
                                t = System.Type.GetType(typeTilePanel);
                                break;
                            }
                        }
                    }
                }
            }
            return t;
        }
        /// <summary>
        /// Shared by all calls. Once it holds a non-empty name, GetPanelType does not load the DLL
        /// again.
        /// </summary>
        static string typeTilePanel = null;
        /// <param name="PanelType">FQN</param>
        /// <param name="t"></param>
        /// <param name="PanelName">It is an outputwhen method returns true. When returns false, it may contain a meaningful name derived by PanelType string [IQ13533].</param>
        /// <param name="SingleInstance"></param>
        /// <param name="LayoutInstanceLimit"></param>
        /// <returns></returns>
        public static bool GetPanelTypeInfo(
            string PanelType,
            ref Type t,
            ref string PanelName,
            ref bool SingleInstance,
            ref int LayoutInstanceLimit)
        {
            // SingleInstance is always reset. LayoutInstanceLimit keeps the caller's value when
            // the type has no LayoutInstanceLimitAttribute.
            SingleInstance = false;
            t = GetPanelType(PanelType);
            if (null == t)
            {
                // On failure PanelName is the trimmed text before the first comma; for example,
                // "Console.Foo, Asm, Version=..." gives "Console.Foo". Without a comma, or with
                // one at index 0, the whole string is used.
                int n = PanelType.IndexOf(',');
                if (n > 0)
                    PanelName = PanelType.Substring(0, n).Trim();
                else
                    PanelName = PanelType;
                return false;
            }
            PanelName = Console.Shared.TypeHelper.GetDisplayName(t);
            Console.Shared.SingleInstanceAttribute attrs = t.GetCustomAttribute<Console.Shared.SingleInstanceAttribute>();
            if (attrs != null)
            {
                SingleInstance = attrs.SingleInstance;
            }
            Console.Shared.LayoutInstanceLimitAttribute attrLayoutInstanceLimit = t.GetCustomAttribute<Console.Shared.LayoutInstanceLimitAttribute>();
            if (attrLayoutInstanceLimit != null)
            {
                LayoutInstanceLimit = attrLayoutInstanceLimit.MaxCount;
            }
            return true;
        }
    }

}

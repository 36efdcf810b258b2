/*
 * Decides which panels and panel properties the property grid hides. LoadPropertiesToHide reads
 * per-type rules from APPropertiesHide.xml into PanelPropertiesHide records. It then adds
 * LayoutForm rules in code, whose hiding depends on a callback over the selected objects.
 * IsPanelToHide and IsPropertyToHide answer from those records, so loading must come first. The
 * static OutputPanelPropertiesToFile uses reflection over the panel types to write a template in
 * the same shape the reader parses, with every hide flag false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Console.Shared
{
    /// <summary>
    /// One rule set per panel or sub-object type, named by its XML element or by the name given to
    /// AddPropertyToHide.
    /// </summary>
    public class PanelPropertiesHide
    {
        public String type;
        public bool panelhide;
        /// <summary>
        /// Matched case-sensitively through List.Contains.
        /// </summary>
        public List<String> lstProptiesHide = new List<String>();

        /// <summary>
        /// Null until a callback is registered, and its keys ignore case. A listed property with
        /// callbacks is hidden only if one of them returns true.
        /// </summary>
        public Dictionary<string, List<Func<object[], bool>>> mapPropertiesCallback;
    }

    public class PropertiesHide
    {
        /// <summary>
        /// Searched in order, and the first match wins. Records from nested XML elements are added
        /// before their parent's record.
        /// </summary>
        List<PanelPropertiesHide> lstPanelPropsHide = new List<PanelPropertiesHide>();

        /// <summary>
        /// File rules come first, and the code rules then merge into the first LayoutForm record if
        /// the file made one. Any read error, including a missing &lt;panels&gt; root, is
        /// swallowed, and the records read before it are kept.
        /// </summary>
        public void LoadPropertiesToHide()
        {
            string strPropsToHide = INI.Read("", @"$SUPPORTDIR\", "") + "APPropertiesHide.xml";
            if (File.Exists(strPropsToHide))
            {
                try
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    doc.Load(strPropsToHide);
                    System.Xml.XmlNode xmlProps = doc.SelectSingleNode("panels");
                    System.Xml.XmlNode xmlNode = xmlProps.FirstChild;
                    for (; null != xmlNode; xmlNode = xmlNode.NextSibling)
                    {
                        ReadXmlNodePropertiesToHide(xmlNode);
                    }
                }
                catch (Exception)
                {

                }
            }

            // Spec PropertyGrid change: R&D7891
            // Hide "Dockable" "LoadOnStartup" properties from Toolbar Panel
            AddPropertyToHide("LayoutForm", "Dockable", HideIfToolbarLayout);
            AddPropertyToHide("LayoutForm", "LoadOnStartup", HideIfToolbarLayout);
            // The same callback also governs DisplayName, MaxSize and ShowCloseButton.
            AddPropertyToHide("LayoutForm", "DisplayName", HideIfToolbarLayout);
            AddPropertyToHide("LayoutForm", "MaxSize", HideIfToolbarLayout);
            AddPropertyToHide("LayoutForm", "ShowCloseButton", HideIfToolbarLayout);
        }

        /// <summary>
        /// Returns true as soon as any object is not a LayoutForm or is a toolbar. It returns false
        /// only when every object is a non-toolbar LayoutForm, or when the array is empty. For
        /// example, [form, toolbar] gives true and [form] gives false.
        /// </summary>
        static bool HideIfToolbarLayout( object[] objects )
        {
            foreach( var obj in objects )
            {
                var layoutForm = obj as LayoutForm;
                if( layoutForm == null )
                    return true;

                if( layoutForm.IsToolbar )
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// The panel's own &lt;hide&gt; matches "true" ignoring case. A child is read only if its
        /// first child has children, so text-only &lt;displayname&gt; and &lt;hide&gt; are skipped.
        /// &lt;properties&gt; is read as the list, and any other such child is read recursively as
        /// its own record named after that element.
        /// </summary>
        void ReadXmlNodePropertiesToHide(System.Xml.XmlNode nodeParent)
        {
            PanelPropertiesHide pph = new PanelPropertiesHide();
            pph.type = nodeParent.Name;
            String strHide = Xml.ReadChildElement<String>(nodeParent, "hide", "");
            pph.panelhide = false;
            if (String.Compare(strHide, "true", true) == 0)
                pph.panelhide = true;

            System.Xml.XmlNode nodePropList = nodeParent.FirstChild;

            while (null != nodePropList)
            {
                if (null != nodePropList.FirstChild &&
                    nodePropList.FirstChild.HasChildNodes)
                {
                    if (nodePropList.Name == "properties")
                    {
                        // Get the to-be-hidden properties
                        System.Xml.XmlNode nodeProp = nodePropList.FirstChild;

                        for (; null != nodeProp; nodeProp = nodeProp.NextSibling)
                        {
                            strHide = Xml.ReadChildElement<String>(nodeProp, "hide", "");
                            // This test is case-sensitive, unlike the panel flag, so "True" here
                            // leaves the property shown.
                            if (strHide == "true")
                            {
                                String strPropName = Xml.ReadChildElement<String>(nodeProp, "name", "");
                                pph.lstProptiesHide.Add(strPropName);
                            }
                        }
                    }
                    else
                    {
                        ReadXmlNodePropertiesToHide(nodePropList);
                    }
                    nodePropList = nodePropList.NextSibling;
                }
                else
                {
                    nodePropList = nodePropList.NextSibling;
                }
            }

            lstPanelPropsHide.Add(pph);

        }

        /// <summary>
        /// Uses the first record whose type matches exactly; no record means not hidden.
        /// </summary>
        public bool IsPanelToHide(String strPanelType)
        {
            PanelPropertiesHide pph = GetPanelPropertiesHide(strPanelType);
            return (null != pph && pph.panelhide);
        }
        
        // Spec PropertyGrid change: R&D7891
        // For Toolbar Panel, hide "PanelSize" and "PanelLocation" properties
        static System.Collections.Generic.HashSet<string> _mapToolbarPanelHidden = new System.Collections.Generic.HashSet<string>( System.StringComparer.OrdinalIgnoreCase )
                                                                                            { "PanelSize", "PanelLocation" };
        /// <summary>
        /// Case-insensitive test against the toolbar-only names.
        /// </summary>
        public static bool IsToolbarPanelProperty( string PropName )
        {
            return _mapToolbarPanelHidden.Contains( PropName );
        }

        /// <summary>
        /// Only the first object decides, and a panel with no ChildForm counts as a toolbar. Null
        /// or empty input never does.
        /// </summary>
        private bool IsToolbarPanel(object[] objects)
        {
            if (objects == null || objects.Length == 0)
                return false;

            var cpb = objects[0] as ConsolePanelBase;
            return cpb.ChildForm == null;
        }

        /// <summary>
        /// The toolbar rule comes first and applies to any type. Otherwise only the first record
        /// whose type is strType or strType plus "s" is used, so "Button" also finds a "Buttons"
        /// record. A property not in that record's list is shown.
        /// </summary>
        public bool IsPropertyToHide(String strType, String strPropertyName, object[] objects)
        {
            if( IsToolbarPanelProperty(strPropertyName) && IsToolbarPanel(objects) )
                return true;

            foreach (PanelPropertiesHide pph in lstPanelPropsHide)
            {
                if (pph.type == strType || pph.type == strType + @"s")
                {
                    // Found Panel Type "strType"
                    if( !pph.lstProptiesHide.Contains(strPropertyName ) )
                    {
                        return false;
                    }

                    List<Func<object[], bool>> lstCallBacks = null;
                    // No objects, or no callbacks for this property, means the property is always
                    // hidden. For example, LayoutForm "Dockable" with null objects is hidden, but
                    // with one non-toolbar LayoutForm the callback returns false and it is shown.
                    if( null == objects || null == pph.mapPropertiesCallback ||
                        !pph.mapPropertiesCallback.TryGetValue( strPropertyName, out lstCallBacks ) )
                    {
                        return true;
                    }

                    if( lstCallBacks != null )
                    {
                        foreach( Func<object[], bool> CallBack in lstCallBacks )
                        {
                            if( CallBack( objects ) )
                                return true;
                        }
                    }

                    return false;
                }
            }
            return false;
        }

        PanelPropertiesHide GetPanelPropertiesHide(String PanelType)
        {
            foreach (PanelPropertiesHide pph in lstPanelPropsHide)
            {
                if (pph.type == PanelType)
                {
                    return pph;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the record on first use and lists each name once. Callbacks accumulate per
        /// property, skipping one already present. Adding a callback therefore turns an XML rule
        /// that always hid that property into a conditional one.
        /// </summary>
        public void AddPropertyToHide(string PanelType, string PropertyName, Func<object[], bool> Callback = null)
        {
            PanelPropertiesHide pph = GetPanelPropertiesHide(PanelType);
            if( null == pph )
            {
                pph = new PanelPropertiesHide();
                pph.type = PanelType;

                lstPanelPropsHide.Add(pph);
            }

            if( !pph.lstProptiesHide.Contains(PropertyName ) )
            {
                pph.lstProptiesHide.Add(PropertyName);
            }

            if( null != Callback )
            {
                if( null == pph.mapPropertiesCallback )
                {
                    pph.mapPropertiesCallback = new Dictionary<string, List<Func<object[], bool>>>( StringComparer.OrdinalIgnoreCase );
                }

                List<Func<object[], bool>> lst = null;
                if( pph.mapPropertiesCallback.ContainsKey( PropertyName ) )
                {
                    lst = pph.mapPropertiesCallback[PropertyName];
                }
                else
                {
                    lst = new List<Func<object[], bool>>();
                    pph.mapPropertiesCallback[PropertyName] = lst;
                }

                if( !lst.Contains( Callback ) )
                    lst.Add( Callback );
            }
        }
        
        static Type GetSubObjectPropertyType(String strSubObjName)
        {
            // Loads AutomationPanel.Panels.dll from the executing assembly's folder on each call.
            // It returns the first type with that simple name, ignoring namespace, or null if
            // none. Load and GetTypes errors propagate.
            Assembly pluginDLL = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "AutomationPanel.Panels.dll"));

            Type[] typesTmp = pluginDLL.GetTypes();
            foreach(Type type in typesTmp)
            {
                if (type.Name == strSubObjName)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes an element per fixed sub-object name, with a &lt;properties&gt; list of its
        /// ConsoleBrowsableAttribute properties, all with hide false. A name whose type is not
        /// found still gets an empty &lt;properties&gt;, which the reader skips.
        /// </summary>
        static void DumpTilePanelSubObjectsProperties(System.Xml.XmlNode xmlParent, System.Xml.XmlDocument doc)
        {
            List<String> lstSubObjectNames = new List<String>();
            lstSubObjectNames.Add("ButtonPanelButton");
            lstSubObjectNames.Add("IndicatorPanelIndicator");
            lstSubObjectNames.Add("ChannelTableItem");
            lstSubObjectNames.Add("ComboBoxPanelComboBox");
            lstSubObjectNames.Add("DigitalMeter");
            lstSubObjectNames.Add("TextItem");

            for (int i = 0; i < lstSubObjectNames.Count; i++)
            {
                System.Xml.XmlNode xmlSubObject = doc.CreateElement(lstSubObjectNames[i]);
                xmlParent.AppendChild(xmlSubObject);

                System.Xml.XmlNode xmlPropertyList = doc.CreateElement("properties");
                xmlSubObject.AppendChild(xmlPropertyList);

                Type typeSubObjPropsToHide = GetSubObjectPropertyType(lstSubObjectNames[i]);
                if (null != typeSubObjPropsToHide)
                {
                    PropertyInfo[] infos = typeSubObjPropsToHide.GetProperties();
                    foreach (PropertyInfo info in infos)
                    {
                        foreach (CustomAttributeData customAttribute in info.CustomAttributes)
                        {
                            if (customAttribute.AttributeType == typeof(ConsoleBrowsableAttribute))
                            {
                                System.Xml.XmlNode xmlpropNode = doc.CreateElement("property");

                                System.Xml.XmlNode xmlname = doc.CreateElement("name");
                                xmlname.InnerText = info.Name;
                                xmlpropNode.AppendChild(xmlname);

                                xmlname = doc.CreateElement("hide");
                                xmlname.InnerText = "false";
                                xmlpropNode.AppendChild(xmlname);

                                xmlPropertyList.AppendChild(xmlpropNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the shape that ReadXmlNodePropertiesToHide reads. Each ConsoleBrowsableAttribute
        /// property gets a &lt;property&gt; with &lt;name&gt; and &lt;hide&gt;false&lt;/hide&gt;,
        /// and each ConsoleBrowsableObjectsAttribute property gets a nested element. Sub-object
        /// elements are appended as found, and the &lt;properties&gt; list goes last even when
        /// empty.
        /// </summary>
        static void DumpProperties(PropertyInfo[] aProps, System.Xml.XmlNode xmlParent, System.Xml.XmlDocument doc)
        {
            System.Xml.XmlNode xmlPropertyList = doc.CreateElement("properties");

            System.Xml.XmlNode xmlSubObject = null;

            foreach (PropertyInfo info in aProps)
            {
                Type typePropertyInfo = info.PropertyType;

                foreach (CustomAttributeData customAttribute in info.CustomAttributes)
                {
                    if (customAttribute.AttributeType == typeof(ConsoleBrowsableAttribute))
                    {
                        System.Xml.XmlNode xmlpropNode = doc.CreateElement("property");

                        System.Xml.XmlNode xmlname = doc.CreateElement("name");
                        xmlname.InnerText = info.Name;
                        xmlpropNode.AppendChild(xmlname);

                        xmlname = doc.CreateElement("hide");
                        xmlname.InnerText = "false";
                        xmlpropNode.AppendChild(xmlname);

                        xmlPropertyList.AppendChild(xmlpropNode);
                    }
                    else if (customAttribute.AttributeType == typeof(ConsoleBrowsableObjectsAttribute))
                    {
                        xmlSubObject = doc.CreateElement(info.Name);

                        // For an array, GetElementType is non-null, so the block below is skipped
                        // and the empty sub-object element is not appended.
                        Type type = typePropertyInfo.GetElementType();

                        // Subobject properties - Handling Special cases
                        if (null == type)
                        {
                            type = typePropertyInfo;
                            PropertyInfo[] infos = typePropertyInfo.GetProperties();

                            // Sub Object PropertyType
                            foreach (PropertyInfo subInfo in infos)
                            {
                                // A type with an indexer reports it as a property named "Item".
                                // Its type is taken as the item type, and a later one overrides an
                                // earlier one.
                                if (subInfo.Name == "Item")
                                {
                                    // Take this as the correct sub object property type
                                    type = subInfo.PropertyType;
                                }
                            }

                            if (type != typePropertyInfo)
                            {
                                infos = type.GetProperties();
                            }

                            // Special Cases - Tile Button Items
                            if (xmlParent.Name == "TilePanel")
                            {
                                DumpTilePanelSubObjectsProperties(xmlParent, doc);
                            }
                            else
                            {
                                // Recursion nests the sub-object's properties and its own
                                // sub-objects inside its element.
                                DumpProperties(infos, xmlSubObject, doc);
                            }
                        }

                        if (xmlSubObject.HasChildNodes)
                        {
                            xmlParent.AppendChild(xmlSubObject);
                        }
                        
                    }
                }
            }

            xmlParent.AppendChild(xmlPropertyList);
        }
        
        /// <summary>
        /// Writes one element per panel from PanelSelect.GetPanels(), named by ShortName, which
        /// must be a valid XML name or CreateElement throws. Each holds displayname, hide false and
        /// the dumped properties. The file name goes through INI.Read before saving.
        /// </summary>
        public static void OutputPanelPropertiesToFile(String strFile)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            System.Xml.XmlNode xmlParent = doc.CreateElement("panels");

            foreach (var panel in PanelSelect.GetPanels())
            {
                System.Xml.XmlNode xmlpnl = doc.CreateElement(panel.ShortName);

                System.Xml.XmlNode xmldn = doc.CreateElement("displayname");
                xmldn.InnerText = panel.DisplayName;
                xmlpnl.AppendChild(xmldn);

                xmldn = doc.CreateElement("hide");
                xmldn.InnerText = "false";
                xmlpnl.AppendChild(xmldn);

                DumpProperties(panel.TypePanel.GetProperties(), xmlpnl, doc);

                xmlParent.AppendChild(xmlpnl);
            }

            doc.AppendChild(xmlParent);

            // Save the document to a file and auto-indent the output.
            strFile = INI.Read("", strFile, "");
            doc.Save(strFile);
        }
    }
}

/*
 * Loads editor definitions from PythonScripts\PythonEditors.xml under $SYSTEMDIR and dispatches
 * argument editors to them by name. Load registers each Root/editor element that
 * PythonEditor.Parse accepts, keeping the first when names repeat, then reads the HideChanSelect
 * element. A missing file or any error leaves registered whatever was added so far, and
 * HideChanSelect is read only as the last step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Console
{
    /// <summary>
    /// A package of editors for use by the PythonEngine calls from PythonEditorAttribute.
    /// </summary>
    public class PythonEditors
    {
        Dictionary<string, PythonEditor> _Editors = new Dictionary<string, PythonEditor>();
        bool _HideChanSelect;

        public bool HideChanSelect
        {
            get
            {
                return _HideChanSelect;
            }
        }

        /// <summary>
        /// Returns true only when the attribute exists and its text is non-empty, so name="" counts
        /// as missing.
        /// </summary>
        public static bool HasAttribute(XmlNode node, string Name)
        {
            XmlNode nodeAttr = node.Attributes.GetNamedItem(Name);
            if (nodeAttr == null)
                return false;
            return !string.IsNullOrEmpty(nodeAttr.InnerText);

        }

        public void Load()
        {
            try
            {
                string PythonEditorsPath = Shared.INI.Read(null, @"$SYSTEMDIR\PythonScripts\PythonEditors.xml");
                if (File.Exists(PythonEditorsPath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(PythonEditorsPath);
                    foreach (XmlNode child in doc.SelectNodes("Root/editor"))
                    {
                        PythonEditor pe = PythonEditor.Parse(child);
                        if (pe != null && !_Editors.ContainsKey(pe.Name))
                            _Editors.Add(pe.Name, pe);
                    }
                    this._HideChanSelect = Shared.Xml.ReadChildElement(doc.DocumentElement, "HideChanSelect", false);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns false when no editor is registered under the argument editor's name. Otherwise
        /// the result comes from PythonEditor.Invoke.
        /// </summary>
        public bool Invoke(PythonArgumentEditor pae, string Value, ref string Ret)
        {
            PythonEditor pe = null;
            if (_Editors.TryGetValue(pae.Name, out pe))
            {
                if (pe != null)
                {
                    return pe.Invoke(pae, Value, ref Ret);
                }
            }
            return false;
        }
    }
}

/*
 * Turns one comment line of the form <editor name=... argument=... /> into an object holding every
 * attribute of that element. Parse accepts a line only when it starts with "<editor", ends with
 * "/>", loads as XML into a single static XmlDocument, and carries non-empty name and argument
 * attributes. Otherwise it returns null, including when the XML is malformed. CopyAttributes lets
 * a caller overlay these attributes onto its own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;

#pragma warning disable CS1591
namespace Console
{
    /// <summary>
    /// An argument editor declared by a python comment line of the form
    /// &lt;editor name="..." argument="..." /&gt;
    /// </summary>
    public class PythonArgumentEditor
    {
        static XmlDocument _Document = new XmlDocument();
        static string _attrName = "name";
        static string _attrArgument = "argument";
        static string[] _RequiredAttributes = new string[] {
            _attrName,
            _attrArgument
        };

        public string Argument
        {
            get
            {
                return _Attr[_attrArgument];
            }
        }
        public string Name
        {
            get
            {
                return _Attr[_attrName];
            }
        }

        Dictionary<string, string> _Attr = new Dictionary<string, string>();

        public PythonArgumentEditor(XmlNode node)
        {
            // Every attribute is kept, not only name and argument, so extra ones reach the editor
            // function through CopyAttributes.
            foreach (XmlAttribute at in node.Attributes)
            {
                _Attr[at.Name] = at.Value;
            }
        }

        /// <summary>
        /// This overwrites keys already in Attr, so these values win over any existing entries with
        /// the same key.
        /// </summary>
        public void CopyAttributes(Dictionary<string, string> Attr)
        {
            foreach (KeyValuePair<string, string> kv in _Attr)
            {
                Attr[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// For example, "&lt;editor name='pick' argument='chan' /&gt;" yields Name "pick" and
        /// Argument "chan".
        /// </summary>
        public static PythonArgumentEditor Parse(string Line)
        {
            if (string.IsNullOrEmpty(Line))
                return null;
            if (!Line.StartsWith("<editor"))
                return null;
            if (!Line.EndsWith("/>"))
                return null;
            try
            {
                _Document.LoadXml(Line);
                XmlNode node = _Document.DocumentElement;
                foreach (string name in _RequiredAttributes)
                {
                    if (!PythonEditors.HasAttribute(node, name))
                        return null;
                }
                return new PythonArgumentEditor(node);
            }
            catch (Exception)
            {

            }
            return null;
        }
    }
}

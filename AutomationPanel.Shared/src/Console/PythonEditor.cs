/*
 * Describes one editor registered in the editors XML by name, assembly, type and function, and
 * calls that function by reflection. Parse builds an instance only when all four attributes are
 * present and non-empty. The first Invoke triggers Load, which resolves the DLL path, finds a
 * public static method taking Dictionary<string, string> and returning string, and caches it.
 * Invoke then passes a dictionary made from this editor's attributes, overlaid by the argument
 * editor's attributes and the current value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

#pragma warning disable CS1591
namespace Console
{
    internal class PythonEditor
    {
        static string _attrName = "name";
        static string _attrAssembly = "assembly";
        static string _attrType = "type";
        static string _attrFunction = "function";
        static string[] _RequiredAttributes = new string[] {
            _attrName,
            _attrAssembly,
            _attrType,
            _attrFunction
        };

        public string Name
        {
            get
            {
                return _Attr[_attrName];
            }
        }
        public string Assembly
        {
            get
            {
                return _Attr[_attrAssembly];
            }
        }
        public string Type
        {
            get
            {
                return _Attr[_attrType];
            }
        }
        public string Function
        {
            get
            {
                return _Attr[_attrFunction];
            }
        }

        Dictionary<string, string> _Attr = new Dictionary<string, string>();
        private MethodInfo _mi;
        private bool _IsLoaded;

        public PythonEditor(XmlNode node)
        {
            foreach (XmlAttribute at in node.Attributes)
            {
                _Attr[at.Name] = at.Value;
            }
        }

        public static PythonEditor Parse(XmlNode node)
        {
            foreach (string name in _RequiredAttributes)
            {
                if (!PythonEditors.HasAttribute(node, name))
                    return null;
            }
            return new PythonEditor(node);
        }

        private bool Load()
        {
            if (!_IsLoaded)
            {
                // This is set before the attempt, so a failed load is never retried and Load keeps
                // returning false afterwards.
                _IsLoaded = true;
                try
                {
                    // The assembly attribute goes through INI.Read. A value with no backslash is
                    // treated as a bare file name, placed under $EXECUTEDIR, and read through
                    // INI.Read again.
                    string DLLpath = Shared.INI.Read(null, Assembly);
                    if (DLLpath.IndexOf('\\') < 0)
                    {
                        DLLpath = Path.Combine("$EXECUTEDIR", DLLpath);
                    }
                    DLLpath = Shared.INI.Read(null, DLLpath);
                    Assembly assy = System.Reflection.Assembly.LoadFile(DLLpath);
                    Type t = assy.GetType(Type);
                    MethodInfo mi = t.GetMethod(Function, BindingFlags.Public | BindingFlags.Static);
                    ParameterInfo[] p = mi.GetParameters();
                    // A method with any other shape leaves _mi null, which Load reports as false.
                    if (1 == p.Length &&
                        typeof(string) == mi.ReturnType &&
                        typeof(Dictionary<string, string>) == p[0].ParameterType)
                        this._mi = mi;
                }
                catch (Exception)
                {

                }
            }
            return null != _mi;
        }

        public bool Invoke(PythonArgumentEditor pae, string Value, ref string Return)
        {
            if (!Load())
                return false;

            object o = null;
            try
            {
                // This is a copy, so the overrides and the value never change this editor's stored
                // attributes.
                Dictionary<string, string> arg = new Dictionary<string, string>(_Attr);
                pae.CopyAttributes(arg); // some attributes might be overridden by the call
                // "value" is set last, so it replaces any attribute of that name from either
                // source.
                arg["value"] = Value;

                object[] args = new object[1] { arg };

                // The method is static, so the target is null. An exception from the call makes
                // Invoke return false, while a null result still returns true with Return set to
                // null.
                o = _mi.Invoke(null, args);
            }
            catch (Exception)
            {
                return false;
            }
            if (o != null)
                Return = o.ToString();
            else
                Return = null;
            return true;
        }

        public static string Prompt(Dictionary<string, string> Attr)
        {
            string MainTitle = Attr["argument"];
            string Value = Attr["value"];
            string CustomData = null;
            if (Attr.ContainsKey("cust1"))
                CustomData = Attr["cust1"]; //  App-dependent. Use as wish.
            return null;
        }
    }
}

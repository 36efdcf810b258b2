using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Console.Shared
{
    /// <summary>
    /// Copies of panel items (bars, tiles, schedule tasks): the item writes its properties to XML
    /// (IXmlNodeSerialize) and a new item of the same type reads them back. Args are the new item's
    /// constructor arguments; with none, the constructor gets the nearest parent of the item that fits.
    /// </summary>
    public static class CloneExtensions
    {
        public static T Clone<T>(this T Value, params object[] Args) where T : class
        {
            var xs = Value as IXmlNodeSerialize;
            if (xs == null)
                return Clonable.Clone(Value);
            var doc = new XmlDocument();
            XmlNode node = doc.AppendChild(doc.CreateElement("Item"));
            xs.ReadWrite(false, node);
            object copy = Args != null && Args.Length > 0 ? Activator.CreateInstance(Value.GetType(), Args) : CreateLike(Value);
            ((IXmlNodeSerialize)copy).ReadWrite(true, node);
            return (T)copy;
        }

        private static object CreateLike(object Value)
        {
            Type t = Value.GetType();
            if (t.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(t);
            foreach (ConstructorInfo ci in t.GetConstructors())
            {
                ParameterInfo[] ps = ci.GetParameters();
                if (ps.Length != 1) continue;
                for (Control p = (Value as Control)?.Parent; p != null; p = p.Parent)
                    if (ps[0].ParameterType.IsInstanceOfType(p))
                        return ci.Invoke(new object[] { p });
            }
            throw new MissingMethodException(t.FullName, ".ctor");
        }
    }
}

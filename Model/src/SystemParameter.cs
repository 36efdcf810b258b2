/*
 * A named system parameter with a remote type, serialized to XML as the short elements n and t;
 * the default constructor gives an empty name and SystemGet, and ToString shows the name.
 */
using System.Xml.Serialization;
namespace Model
{
    public class SystemParameter
    {
        public SystemParameter()
        {
            Name = "";
            Type = Map.eRemoteType.SystemGet;
        }

        public SystemParameter(string s, Map.eRemoteType type)
        {
            Name = s;
            Type = type;
        }

        [XmlElementAttribute(ElementName = "n")]
        public string Name { get; set; }

        [XmlElementAttribute(ElementName = "t")]
        public Map.eRemoteType Type { get; set; }


        public override string ToString()
        {
            return Name;
        }
    }
}

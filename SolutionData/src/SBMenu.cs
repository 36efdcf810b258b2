/*
 * Reads a menu from XML: the ID child of the given node, then one SBMenuItem for each Item child
 * that parses. An item is kept only with a non-empty translated Name and at least one of SubMenu
 * or Editor set.
 */
using System.Collections.Generic;
using System.Xml;


namespace SolutionData
{
    public class SBMenu
    {
        public string ID = "";
        public List<SBMenuItem> Items = new List<SBMenuItem>();

        public bool ReadXml(XmlNode root)
        {
            ID = Console.Shared.Xml.ReadChildElement<string>(root, "ID", "");

            // A new item is created only after one is accepted, so a rejected node's partly filled
            // object is reused for the next node and is never added.
            SBMenuItem item = new SBMenuItem();
            XmlNodeList Nodes = root.SelectNodes("Item");
            Items.Clear();
            foreach (XmlNode child in Nodes)
            {
                if (item.ReadXml(child))
                {
                    Items.Add(item);
                    item = new SBMenuItem();
                }
            }

            return (Items.Count > 0);
        }

    }

    public class SBMenuItem
    {
        public string Name = "";
        public string SubMenu = "";
        public string Editor = "";
        public string Image = null;

        public bool ReadXml(XmlNode root)
        {
            Name = Console.Shared.Xml.ReadChildElement<string>(root, "Name", "");
            Name = Console.Shared.Translate.TranslateString(Name);
            if (string.IsNullOrEmpty(Name))
                return false;
            SubMenu = Console.Shared.Xml.ReadChildElement<string>(root, "SubMenu", "");
            Editor = Console.Shared.Xml.ReadChildElement<string>(root, "Editor", "");
            // The sentinel default tells an absent Image element apart from an empty one: absent
            // ends as null, while present but empty stays "".
            var missing = "<missing>";
            Image = Console.Shared.Xml.ReadChildElement<string>(root, "Image", missing);
            if (string.Compare(Image, missing) == 0)
                Image = null;
            return (!string.IsNullOrEmpty(SubMenu) || !string.IsNullOrEmpty(Editor));
        }
    }
}

// Part of the stand-ins for DoModuleMerge.exe and TestMgr.exe, which put modules into a solution (DoModuleMerge's
// Add, TestMgr's /CopyModule) and read and write their module.xml: a module folder copied, a module.xml element,
// a module given its ID (the prefix of its module.xml and the MODULE_ID of the drivers in its config.drv, whose
// lines then go into the solution's config.drv), and the drivers of a config.drv given a new MODULE_ID.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

static class ModuleFiles
{
    /// <summary>Copies the folder from into the new folder to.</summary>
    public static void Copy(string from, string to)
    {
        if (Directory.Exists(to))
            throw new ArgumentException(to + " already exists.");
        Directory.CreateDirectory(to);
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(to + d.Substring(from.Length));
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(f, to + f.Substring(from.Length));
    }

    /// <summary>The text of an element of a module.xml's module; a new value given is written into it first.</summary>
    public static string Element(string file, string name, string value)
    {
        var doc = new XmlDocument();
        doc.Load(file);
        XmlNode module = doc.SelectSingleNode("//module");
        if (value != null)
        {
            (module[name] ?? module.AppendChild(doc.CreateElement(name))).InnerText = value;
            doc.Save(file);
        }
        return module[name]?.InnerText;
    }

    /// <summary>Gives the module in folder dir the ID; the lines of its config.drv go into the solution's config.drv drv, unless drv is null.</summary>
    public static void SetId(string dir, string id, string drv)
    {
        Element(Path.Combine(dir, "module.xml"), "prefix", id);
        string mdrv = Path.Combine(dir, "config.drv");
        if (File.Exists(mdrv))
        {
            var lines = SetDriversId(mdrv, id, null);
            if (drv != null)
                File.AppendAllLines(drv, lines, Encoding.Default);
        }
    }

    /// <summary>Gives the drivers in the config.drv file whose MODULE_ID is old (any, if null) the MODULE_ID id; returns its lines.</summary>
    public static string[] SetDriversId(string file, string id, string old)
    {
        var lines = File.ReadAllLines(file, Encoding.Default).Select(l => l.Split(','))
            .Select(f => string.Join(",", f.Length > 2 && f[1].Trim() == "MODULE_ID" && (old == null || f[2].Trim() == old) ? f.Take(2).Concat(new[] { id }).Concat(f.Skip(3)) : f)).ToArray();
        File.WriteAllLines(file, lines, Encoding.Default);
        return lines;
    }
}

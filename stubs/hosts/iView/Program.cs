// Stand-in for iView.exe, the report viewer that SolutionBuilder's web report Preview starts (058
// Solution.StartiView runs it as iViewLite.exe with "-port:<n> -supportdir:<solution> -mailslot:\\.\mailslot\iView_<n>
// -datadir:<dir>" and ends it with Kill in StopiView). It serves no web pages: it reads its mailslot and answers
// "$WEBREPORT;<report file name>;<data file>;<output file>" (058 WebReport.Preview) by writing the report as HTML
// into the output file: the report (found by name under <solution>\WebReports: "<report><title>T</title>
// <field channel="X" />...</report>") with the title as heading and each field a row with the channel's value in
// the last DATA row of the data file, a data-log file as the suite reads it (tab separated; field 4 of a line is
// "Channel Name" for the column names, "DATA" for a row; column i is field i).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Console.Shared;

namespace iView
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dir = "", name = "";
            foreach (string a in args)
                if (a.StartsWith("-supportdir:", StringComparison.OrdinalIgnoreCase))
                    dir = a.Substring(12);
                else if (a.StartsWith("-mailslot:", StringComparison.OrdinalIgnoreCase))
                    // Mono splits the line the shell way, "\\.\mailslot\iView_280" arrives as "\.mailslotiView_280"
                    name = a.Substring(a.LastIndexOf("mailslot", StringComparison.OrdinalIgnoreCase) + 8).TrimStart('\\', '/');
            // Preview mails as soon as the viewer is started; opening the slot empties it, so that mail is taken first.
            var mails = new List<string>();
            string from, text;
            while (Mailbox.Receive(name, out from, out text))
                mails.Add(text);
            var slot = new MailslotHelper(name, 1000);
            if (!slot.Open())
            {
                System.Console.Error.WriteLine(name + ": mailslot is taken");
                return 2;
            }
            foreach (string m in mails)
                Answer(m, dir);
            string sender = "", msg = "";
            while (true)
                if (slot.Check(ref sender, ref msg))
                    Answer(msg, dir);
        }

        static void Answer(string msg, string dir)
        {
            string[] f = msg.Split(';');
            if (f.Length < 4 || f[0] != "$WEBREPORT")
                return;
            try
            {
                XElement report = XDocument.Load(Directory.GetFiles(Path.Combine(dir, "WebReports"), f[1], SearchOption.AllDirectories)[0]).Root;
                string[] names = new string[0], row = new string[0];
                foreach (string line in File.ReadAllLines(f[2]))
                {
                    string[] t = line.Split('\t');
                    if (t.Length > 4 && t[4] == "Channel Name")
                        names = t;
                    else if (t.Length > 4 && t[4] == "DATA")
                        row = t;
                }
                string title = WebUtility.HtmlEncode((string)report.Element("title") ?? "");
                var html = new StringBuilder("<html><head><title>" + title + "</title></head><body><h1>" + title + "</h1><table>\n");
                foreach (XElement field in report.Elements("field"))
                {
                    string channel = (string)field.Attribute("channel") ?? "";
                    int i = Array.IndexOf(names, channel);
                    html.Append("<tr><td>" + WebUtility.HtmlEncode(channel) + "</td><td>" + WebUtility.HtmlEncode(i >= 0 && i < row.Length ? row[i] : "") + "</td></tr>\n");
                }
                File.WriteAllText(f[3] + ".tmp", html.Append("</table></body></html>\n").ToString());
                File.Move(f[3] + ".tmp", f[3]);
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(msg + ": " + ex.Message);
            }
        }
    }
}

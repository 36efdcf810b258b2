// Stand-in for the data engine (Data_Engine) as the panels talk to it over mailslots: it keeps a
// list of data logs (from a file: one log a line, "name<TAB>type<TAB>file<TAB>duration"), sends
// the status of each log to \\.\mailslot\DataLogStatus once a second while its reader takes them
// ("SF" fixed / "ST" quick log, then "name\ttype\tstatus\tfile\tduration\twaitchan"), and handles
// LOG START/STOP/CANCEL <name> and LOG ADD <name\ttype letter\trate\tduration\torder list\tfile>
// (a quick log), answering each with an event line ("L<text>"). Every other command (PID Modify,
// Sequence Start, ...) is printed, one a line, and otherwise ignored.
// Start: DataEngine [logs file]; "DIE" to \\.\mailslot\Data_Engine ends it.
using System;
using System.Collections.Generic;
using System.IO;
using Console.Shared;

namespace DataEngine
{
    static class Program
    {
        class Log { public string Name, Type, File, Duration, Status = "Stopped"; public bool Quick; }

        static readonly List<Log> Logs = new List<Log>();
        const string StatusSlot = @"\\.\mailslot\DataLogStatus";

        static int Main(string[] args)
        {
            if (args.Length > 0)
                foreach (string line in File.ReadAllLines(args[0]))
                {
                    string[] f = line.Split('\t');
                    if (f[0].Trim().Length == 0 || f[0].StartsWith("#")) continue;
                    Logs.Add(new Log { Name = f[0], Type = f.Length > 1 ? f[1] : "Snapshot", File = f.Length > 2 ? f[2] : f[0] + ".dat", Duration = f.Length > 3 ? f[3] : "10" });
                }
            var slot = new MailslotHelper(@"\\.\mailslot\Data_Engine", 100);
            if (!slot.Open())
            {
                System.Console.Error.WriteLine("Data_Engine mailslot is taken");
                return 2;
            }
            System.Console.WriteLine("data engine: " + Logs.Count + " logs");
            DateTime next = DateTime.MinValue;
            string from = "", msg = "";
            while (true)
            {
                if (DateTime.UtcNow >= next)
                {
                    // only to a reader that took the last ones (the slot folder stays after its reader closes)
                    string dir = Mailbox.SlotPath(StatusSlot);
                    if (Directory.Exists(dir) && Directory.GetFiles(dir, "*.msg").Length == 0)
                        foreach (Log l in Logs) SendStatus(l);
                    next = DateTime.UtcNow.AddSeconds(1);
                }
                if (!slot.Check(ref from, ref msg)) continue;
                System.Console.WriteLine(msg);
                if (msg.Trim().Equals("DIE", StringComparison.OrdinalIgnoreCase)) break;
                Handle(msg);
            }
            slot.Close();
            return 0;
        }

        static void Handle(string msg)
        {
            if (!msg.StartsWith("LOG ", StringComparison.OrdinalIgnoreCase)) return;
            string rest = msg.Substring(4);
            int sp = rest.IndexOf(' ');
            if (sp < 0) return;
            string verb = rest.Substring(0, sp).ToUpperInvariant(), arg = rest.Substring(sp + 1);
            if (verb == "ADD")
            {
                string[] f = arg.Split('\t');
                if (f.Length < 6) { Event("Bad LOG ADD: " + arg); return; }
                Log q = Logs.Find(x => x.Name == f[0]);
                if (q == null) Logs.Add(q = new Log { Name = f[0] });
                q.Quick = true;
                q.Type = f[1] == "T" ? "Transient" : "Snapshot";
                q.Duration = f[3];
                q.File = f[5];
                SendStatus(q);
                Event("Log " + q.Name + " added");
                return;
            }
            Log l = Logs.Find(x => x.Name == arg.Trim());
            if (l == null) { Event("No log " + arg.Trim()); return; }
            if (verb == "START") { l.Status = "Logging"; Event("Log " + l.Name + " started"); }
            else if (verb == "STOP") { l.Status = "Stopped"; Event("Log " + l.Name + " complete File: " + l.File); }
            else if (verb == "CANCEL") { l.Status = "Cancelled"; Event("Log " + l.Name + " cancelled"); }
            else return;
            SendStatus(l);
        }

        static void SendStatus(Log l)
        {
            Mailbox.Send(@"\\.\mailslot\Data_Engine", StatusSlot, (l.Quick ? "ST" : "SF") + string.Join("\t", l.Name, l.Type, l.Status, l.File, l.Duration, ""));
        }

        static void Event(string text)
        {
            Mailbox.Send(@"\\.\mailslot\Data_Engine", StatusSlot, "L" + text);
        }
    }
}

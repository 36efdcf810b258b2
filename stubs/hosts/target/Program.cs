// Stand-in for the real-time target (the AD-XPRTS / TcNgi real-time machine) that the TcNgi
// clients talk to: the 051 Core command port (header {id,size} + payload + timeout -> ack
// {status,size} + payload) and event port (registrations {id,mode} in, events {id,size} + payload
// out), a telnet login with a shell over a sandbox folder, and FTP over the same folder.
// The model (parameters and signals) comes from a description file (model.txt beside the exe).
// Usage: mono TcNgiTarget.exe [--root DIR] [--model FILE] [--bind 127.0.0.1] [--cmd-port 50101]
//        [--evt-port 50102] [--telnet-port 23] [--ftp-port 21] [--user root] [--password PW]
//        [--daemon-cmd-port 22034] [--daemon-evt-port 22035] (the ADX daemon, Daemon.cs; off unless given)
//        [--commd-port 21936] (the ADXPRTS controller daemon of the driver, Commd.cs; off unless given)
//        [--dl-cmd-port 40001] [--dl-data-port 40002] (pattern streaming of the DataLoader, DataLoader.cs; off unless given)
// A port of 0 leaves that service off. Signals: Out1 = Gain * Time + Offset, Time in seconds the model has run
// (SetExecMode Execute; Pause holds it, Wait sets it back to 0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TcNgiTarget
{
    internal static class Program
    {
        internal static string Root;
        internal static string User = "root";
        internal static string Password = "";

        private static int Main(string[] args)
        {
            var opt = new Dictionary<string, string>
            {
                ["--root"] = Path.Combine(Path.GetTempPath(), "tcngi-target"),
                ["--model"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcNgiTarget.model.txt"),
                ["--bind"] = "127.0.0.1", ["--cmd-port"] = "50101", ["--evt-port"] = "50102",
                ["--telnet-port"] = "23", ["--ftp-port"] = "21", ["--user"] = "root", ["--password"] = "",
                ["--daemon-cmd-port"] = "0", ["--daemon-evt-port"] = "0",
                ["--commd-port"] = "0", ["--dl-cmd-port"] = "0", ["--dl-data-port"] = "0",
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!opt.ContainsKey(args[i])) { Console.Error.WriteLine("unknown option " + args[i]); return 1; }
                opt[args[i]] = args[i + 1];
            }
            Root = Path.GetFullPath(opt["--root"]);
            Directory.CreateDirectory(Root);
            // a target on this machine keeps its capability file (read by TcNgiInfoClient for 127.0.0.1) at <root drive>\AND
            string info = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "AND", "dspsys4winpc_tcngiinfo");
            if (!File.Exists(info)) { Directory.CreateDirectory(Path.GetDirectoryName(info)); File.WriteAllText(info, "SystemType,WinPC\r\nDataLog,1\r\nIOCfg,1\r\n"); }
            Shell.Install();
            User = opt["--user"];
            Password = opt["--password"];
            IPAddress bind = IPAddress.Parse(opt["--bind"]);
            var model = Model.Load(opt["--model"]);
            var events = new EventServer();
            var commands = new CommandServer(model, events);
            Start(bind, opt["--evt-port"], events.Serve);
            Start(bind, opt["--cmd-port"], commands.Serve);
            Start(bind, opt["--telnet-port"], Telnet.Serve);
            Start(bind, opt["--ftp-port"], c => Ftp.Serve(c, bind));
            var daemon = new Daemon();
            if (opt["--daemon-evt-port"] != "0") { daemon.EventPort = new TcpListener(bind, int.Parse(opt["--daemon-evt-port"])); daemon.EventPort.Start(); }
            Start(bind, opt["--daemon-cmd-port"], daemon.ServeCommands);
            Start(bind, opt["--commd-port"], c => Commd.Serve(c, model));
            var dataLoader = new DataLoader(model);
            Start(bind, opt["--dl-cmd-port"], dataLoader.ServeCommands);
            Start(bind, opt["--dl-data-port"], dataLoader.ServeData);
            Console.WriteLine("target ready: root " + Root);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Start(IPAddress bind, string port, Action<TcpClient> serve)
        {
            if (port == "0") return;
            var listener = new TcpListener(bind, int.Parse(port));
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() =>
                    {
                        try { serve(client); } catch (Exception) { }
                        finally { client.Close(); }
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Maps a target path ("/home/and/x" or relative) into the sandbox folder.</summary>
        internal static string MapPath(string cwd, string path)
        {
            string virt = path.StartsWith("/") ? path : (cwd.TrimEnd('/') + "/" + path);
            var parts = new List<string>();
            foreach (string p in virt.Split('/'))
            {
                if (p == "" || p == ".") continue;
                if (p == "..") { if (parts.Count > 0) parts.RemoveAt(parts.Count - 1); continue; }
                parts.Add(p);
            }
            return "/" + string.Join("/", parts);
        }

        internal static string Local(string virt) => Path.Combine(Root, virt.TrimStart('/'));

        internal static byte[] ReadExactly(Stream s, int n)
        {
            var buf = new byte[n];
            int off = 0;
            while (off < n)
            {
                int r = s.Read(buf, off, n - off);
                if (r <= 0) throw new EndOfStreamException();
                off += r;
            }
            return buf;
        }
    }
}

// Part of the real-time target stand-in (TcNgiTarget): the target's shell (sh) run inside the
// sandbox folder, the telnet login in front of it, and FTP over the sandbox.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace TcNgiTarget
{
    internal static class Shell
    {
        /// <summary>Runs a command line with sh in the sandbox; absolute paths point into the sandbox.</summary>
        public static int Run(string command, string cwd, out string output)
        {
            string root = Program.Root;
            // A shell on the target sees the real file system; here each slash that opens a path
            // (at the start or after a space, quote, =, < or >) is prefixed with the sandbox
            // folder, except in /dev/null, and the output below has that folder turned back into
            // /.
            string mapped = Regex.Replace(command, @"(^|[\s'""=<>])/(?!dev/null\b)", m => m.Groups[1].Value + root + "/");
            // the command goes in the environment, not on sh's command line, where pgrep -f would find it
            var psi = new ProcessStartInfo("/bin/sh", "-c 'eval \"$TARGET_COMMAND\"'")
            {
                WorkingDirectory = Program.Local(cwd),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["HOME"] = Program.Local("/");
            psi.EnvironmentVariables["PATH"] = Program.Local("/bin") + ":" + psi.EnvironmentVariables["PATH"];
            psi.EnvironmentVariables["TARGET_COMMAND"] = mapped;
            using (Process p = Process.Start(psi))
            {
                string err = p.StandardError.ReadToEndAsync().Result;
                output = p.StandardOutput.ReadToEnd() + err;
                p.WaitForExit();
                output = output.Replace(root + "/", "/").Replace(root, "/");
                // output sent to a file names the target's paths too
                foreach (Match m in Regex.Matches(command, @">\s*([^\s;&|)]+)"))
                {
                    string file = Program.Local(Program.MapPath(cwd, m.Groups[1].Value));
                    string text = File.Exists(file) ? File.ReadAllText(file) : "";
                    if (text.Contains(root)) File.WriteAllText(file, text.Replace(root + "/", "/").Replace(root, "/"));
                }
                return p.ExitCode;
            }
        }

        /// <summary>
        /// The target's own commands (TcNgiTarget.bin beside the exe: target_info, date, timedatectl, enetcfg,
        /// ifup/ifdown, reboot/halt/poweroff, beginrw/endrw) into the sandbox's /bin, first on the shell's PATH,
        /// unless the sandbox has them; they act on the sandbox, not on this machine.
        /// </summary>
        public static void Install()
        {
            Directory.CreateDirectory(Program.Local("/home/and/tmp"));
            Directory.CreateDirectory(Program.Local("/etc"));
            Directory.CreateDirectory(Program.Local("/bin"));
            foreach (string command in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TcNgiTarget.bin")))
            {
                string name = "/bin/" + Path.GetFileName(command);
                if (File.Exists(Program.Local(name))) continue;
                File.Copy(command, Program.Local(name));
                Run("chmod +x " + name, "/", out _);
            }
        }
    }

    internal static class Telnet
    {
        public static void Serve(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            var w = new StreamWriter(s, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            string prompt;
            while (true)
            {
                w.Write("target login: ");
                string user = ReadLine(s);
                w.Write("Password: ");
                string pw = ReadLine(s);
                if (user == null || pw == null) return;
                if (user == Program.User && pw == Program.Password) { prompt = user == "root" ? "# " : "$ "; break; }
                w.WriteLine("Login incorrect");
            }
            string cwd = "/";
            w.Write(prompt);
            string line;
            while ((line = ReadLine(s)) != null)
            {
                line = line.Trim();
                if (line == "exit" || line == "logout") return;
                if (line == "whoami") w.WriteLine(Program.User);
                else if (line.StartsWith("cd ") || line == "cd")
                {
                    string dir = Program.MapPath(cwd, line.Length > 3 ? line.Substring(3).Trim() : "/");
                    if (Directory.Exists(Program.Local(dir))) cwd = dir; else w.WriteLine("cd: " + dir + ": No such file or directory");
                }
                else if (line.Length > 0)
                {
                    // A real whoami prints the account the shell runs as; here every occurrence of
                    // the word, also inside a longer command, becomes an echo of the configured
                    // login name.
                    Shell.Run(line.Replace("whoami", "echo " + Program.User), cwd, out string output);
                    w.Write(output.Replace("\r", "").Replace("\n", "\r\n"));
                }
                w.Write(prompt);
            }
        }

        /// <summary>Reads one line, dropping telnet option sequences (IAC ...).</summary>
        private static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            while (true)
            {
                int b = s.ReadByte();
                if (b < 0) return sb.Length > 0 ? sb.ToString() : null;
                // Telnet option requests (IAC with WILL, WONT, DO or DONT and an option byte) are
                // dropped unanswered, where a telnet server replies to them; other IAC sequences
                // lose only the next byte, so subnegotiation data and an escaped 255 are not
                // handled as telnet defines.
                if (b == 255) { int verb = s.ReadByte(); if (verb >= 251 && verb <= 254) s.ReadByte(); continue; }
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                if (b != 0) sb.Append((char)b);
            }
        }
    }

    internal static class Ftp
    {
        public static void Serve(TcpClient client, IPAddress bind)
        {
            NetworkStream s = client.GetStream();
            var r = new StreamReader(s, Encoding.UTF8);
            var w = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\r\n" };
            string cwd = "/";
            TcpListener pasv = null;
            IPEndPoint active = null;
            string renameFrom = null;
            w.WriteLine("220 target FTP ready");
            string line;
            while ((line = r.ReadLine()) != null)
            {
                int sp = line.IndexOf(' ');
                string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                string arg = sp < 0 ? "" : line.Substring(sp + 1);
                string virt = Program.MapPath(cwd, arg);
                string local = Program.Local(virt);
                switch (cmd)
                {
                    case "USER": w.WriteLine("331 Password required"); break;
                    // Any user name and password are accepted, unlike a standard FTP server, which
                    // refuses a wrong password.
                    case "PASS": w.WriteLine("230 Logged in"); break;
                    case "SYST": w.WriteLine("215 UNIX Type: L8"); break;
                    case "FEAT": w.WriteLine("211 End"); break;
                    case "OPTS": case "TYPE": case "MODE": case "STRU": case "NOOP": case "ALLO": w.WriteLine("200 OK"); break;
                    case "PWD": case "XPWD": w.WriteLine("257 \"" + cwd + "\""); break;
                    case "CWD":
                        if (Directory.Exists(local)) { cwd = virt; w.WriteLine("250 OK"); } else w.WriteLine("550 No such directory");
                        break;
                    case "CDUP": cwd = Program.MapPath(cwd, ".."); w.WriteLine("250 OK"); break;
                    case "PASV":
                        pasv?.Stop();
                        pasv = new TcpListener(bind, 0);
                        pasv.Start();
                        int port = ((IPEndPoint)pasv.LocalEndpoint).Port;
                        w.WriteLine("227 Entering Passive Mode (" + bind.ToString().Replace('.', ',') + "," + (port >> 8) + "," + (port & 255) + ")");
                        break;
                    case "PORT":
                        string[] p = arg.Split(',');
                        active = new IPEndPoint(IPAddress.Parse(string.Join(".", p.Take(4))), int.Parse(p[4]) * 256 + int.Parse(p[5]));
                        pasv?.Stop(); pasv = null;
                        w.WriteLine("200 PORT OK");
                        break;
                    case "SIZE":
                        if (File.Exists(local)) w.WriteLine("213 " + new FileInfo(local).Length); else w.WriteLine("550 No such file");
                        break;
                    case "MDTM":
                        if (File.Exists(local)) w.WriteLine("213 " + File.GetLastWriteTimeUtc(local).ToString("yyyyMMddHHmmss")); else w.WriteLine("550 No such file");
                        break;
                    case "RETR":
                        if (!File.Exists(local)) { w.WriteLine("550 No such file"); break; }
                        Transfer(w, pasv, active, d => { using (var f = File.OpenRead(local)) f.CopyTo(d); });
                        break;
                    case "STOR": case "APPE":
                        Directory.CreateDirectory(Path.GetDirectoryName(local));
                        Transfer(w, pasv, active, d => { using (var f = new FileStream(local, cmd == "STOR" ? FileMode.Create : FileMode.Append)) d.CopyTo(f); });
                        break;
                    case "NLST": case "LIST":
                        string dir = arg.StartsWith("-") || arg == "" ? Program.Local(cwd) : local;
                        if (!Directory.Exists(dir)) { w.WriteLine("550 No such directory"); break; }
                        // Each entry gets the same fixed mode, owner, link count and date, and
                        // directories size 0, unlike a real listing; only names and file sizes are
                        // taken from the disk.
                        var names = Directory.GetFileSystemEntries(dir).Select(e => cmd == "NLST" ? Path.GetFileName(e)
                            : (Directory.Exists(e) ? "drwxr-xr-x 1 root root 0 Jan 1 00:00 " : "-rw-r--r-- 1 root root " + new FileInfo(e).Length + " Jan 1 00:00 ") + Path.GetFileName(e));
                        Transfer(w, pasv, active, d => { byte[] b = Encoding.UTF8.GetBytes(string.Join("", names.Select(n => n + "\r\n"))); d.Write(b, 0, b.Length); });
                        break;
                    case "DELE":
                        if (File.Exists(local)) { File.Delete(local); w.WriteLine("250 Deleted"); } else w.WriteLine("550 No such file");
                        break;
                    case "MKD": case "XMKD": Directory.CreateDirectory(local); w.WriteLine("257 \"" + virt + "\" created"); break;
                    case "RMD": case "XRMD":
                        if (Directory.Exists(local)) { Directory.Delete(local, true); w.WriteLine("250 Removed"); } else w.WriteLine("550 No such directory");
                        break;
                    case "RNFR": renameFrom = local; w.WriteLine("350 Ready"); break;
                    case "RNTO": File.Move(renameFrom, local); w.WriteLine("250 Renamed"); break;
                    case "QUIT": w.WriteLine("221 Bye"); return;
                    default: w.WriteLine("502 Not implemented"); break;
                }
            }
        }

        private static void Transfer(StreamWriter w, TcpListener pasv, IPEndPoint active, Action<Stream> body)
        {
            w.WriteLine("150 Opening data connection");
            try
            {
                using (TcpClient data = pasv != null ? pasv.AcceptTcpClient() : new TcpClient(active.Address.ToString(), active.Port))
                using (NetworkStream d = data.GetStream())
                {
                    body(d);
                }
                w.WriteLine("226 Transfer complete");
            }
            catch (Exception e)
            {
                w.WriteLine("451 " + e.Message);
            }
            finally { pasv?.Stop(); }
        }
    }
}

/*
 * Starts one TcNgiTarget.exe for all tests of the target collection, on a fresh Root seeded with
 * the folders, commands and version files those tests read, and kills it when the collection ends.
 * The constructor retries the start until the program prints that it is ready; after that, tests
 * change the target only through files under Root, mostly through Script.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Small.Tests
{
    /// <summary>
    /// The real-time target stand-in (out/TcNgiTarget.exe) on 127.0.0.1, telnet 23 and FTP 21, over a
    /// sandbox folder; bin/ of the sandbox holds the target's own commands.
    /// </summary>
    public sealed class TargetFixture : IDisposable
    {
        public readonly string Root;
        /// <summary>
        /// Null until a start prints its ready line; the constructor fails if it is still null
        /// after all attempts.
        /// </summary>
        private readonly Process m_process;

        public TargetFixture()
        {
            Root = H.TempDir();
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            Directory.CreateDirectory(Path.Combine(Root, "home/and/tmp"));
            Directory.CreateDirectory(Path.Combine(Root, "home/and/daemon"));
            Script("ismdlload", "echo 'rtmodule.o 102400'");
            Directory.CreateDirectory(Path.Combine(Root, "etc"));
            Directory.CreateDirectory(Path.Combine(Root, "usr/share/zoneinfo/Asia"));
            File.WriteAllText(Path.Combine(Root, "usr/share/zoneinfo/Asia/Tokyo"), "TZif");
            File.WriteAllText(Path.Combine(Root, "home/and/daemon/itestrt_version"), "itestrt 2.1.0\n2026-11-30\n");
            // The ports are the target's fixed ones (telnet 23, FTP 21); another test run may hold
            // them for a while, so the stand-in is started again until it has bound them.
            for (int attempt = 0; attempt < 180 && m_process == null; attempt++) {
                // Up to 180 attempts about a second apart: a run whose output ends without the
                // ready line has exited, so it is waited for and followed by a one-second pause.
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(H.Out, "TcNgiTarget.exe") + "\" --root \"" + Root
                    + "\" --password ROOT_PASSWORD_PLACEHOLDER --cmd-port 0 --evt-port 0 --daemon-cmd-port 0 --daemon-evt-port 0");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                // Root/bin goes first in PATH, so the commands written by Script are found before
                // the system's.
                psi.EnvironmentVariables["PATH"] = Path.Combine(Root, "bin") + ":" + Environment.GetEnvironmentVariable("PATH");
                Process p = Process.Start(psi);
                p.ErrorDataReceived += (s, e) => { };
                // Standard error is drained in the background so that a full pipe cannot block the
                // child.
                p.BeginErrorReadLine();
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null && !line.StartsWith("target ready")) { }
                if (line != null)
                    m_process = p;
                else {
                    p.WaitForExit();
                    Thread.Sleep(1000);
                }
            }
            Assert.True(m_process != null, "target stand-in could not bind its ports");
        }

        public void Script(string name, string body)
        {
            string path = Path.Combine(Root, "bin", name);
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            // Overwrites any existing command, which lets tests swap ismdlload and put it back.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited, and that
            // is ignored.
            try { m_process.Kill(); m_process.WaitForExit(); } catch (InvalidOperationException) { }
        }
    }

    /// <summary>
    /// xUnit gives every class marked Collection("target") this one fixture and runs them one at a
    /// time, which the shared Root and ports rely on.
    /// </summary>
    [CollectionDefinition("target")]
    public class TargetCollection : ICollectionFixture<TargetFixture> { }
}

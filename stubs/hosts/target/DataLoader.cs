// Part of the real-time target stand-in (TcNgiTarget): the pattern-streaming service that the DataLoader
// library (stubs/native/DataLoaderLibrary, used by 021) talks to on its command port (--dl-cmd-port, 40001)
// and data port (--dl-data-port, 40002). Each client connection streams one pattern, named by its transfer
// index. Command port, one text line a request, answered "OK ..." or "ERR": CONNECT idx hostver (answers the
// target version and a client id), MAP param, NEXT idx, BUFFER size, RUN 0|1, RUNMULTI idx..., STOP,
// INFO, RTMODULE, PRIORITY p, CLEARPRIORITY client, PRIORITIES. Data port: "DATA idx", then "time value"
// lines, then "END". A running pattern hands its samples to the model's mapped parameter at their times
// (hold), counting them; at its end the next pattern named by NEXT runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TcNgiTarget
{
    internal class DataLoader
    {
        private const int Version = 3;

        private class Pattern
        {
            public int Param = -1, Next = -1;
            public long BufferSize;
            public readonly List<double[]> Samples = new List<double[]>();
            public bool TxEnd, Run, PlayEnd;
            public int ReadCount;
            public readonly Stopwatch Clock = new Stopwatch();
        }

        private readonly Model model;
        private readonly Dictionary<int, Pattern> patterns = new Dictionary<int, Pattern>();
        private readonly short[] priorities = Enumerable.Repeat((short)-1, 100).ToArray();
        private int clients;

        public DataLoader(Model model)
        {
            this.model = model;
            new Thread(Play) { IsBackground = true }.Start();
        }

        public void ServeCommands(TcpClient client)
        {
            var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
            var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
            int index = -1;
            short clientId = -1;
            Pattern own = null;
            try
            {
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    string[] f = line.Split(' ');
                    string answer = "OK";
                    lock (patterns)
                    {
                        Pattern p = own;
                        switch (f[0])
                        {
                            case "CONNECT":
                                index = int.Parse(f[1]);
                                clientId = (short)Interlocked.Increment(ref clients);
                                patterns[index] = own = new Pattern();
                                answer = "OK " + Version + " " + clientId;
                                break;
                            case "MAP":
                                int param = int.Parse(f[1]);
                                bool known;
                                lock (model) known = param >= 0 && param < model.Params.Count;
                                if (known) p.Param = param; else answer = "ERR";
                                break;
                            case "NEXT": p.Next = int.Parse(f[1]); break;
                            case "BUFFER": p.BufferSize = long.Parse(f[1]); break;
                            case "RUN": if (f[1] == "1") Start(p); else p.Run = false; break;
                            case "RUNMULTI":
                                foreach (string i in f.Skip(1)) if (patterns.TryGetValue(int.Parse(i), out Pattern q)) Start(q);
                                break;
                            case "STOP": p.Run = false; break;
                            case "INFO":
                                long pending = (p.Samples.Count - p.ReadCount) * 16L;
                                answer = string.Format("OK {0} {1} 0 {2} {3} {4} {5}", p.Run ? 1 : 0, p.PlayEnd ? 1 : 0,
                                    p.Run && p.ReadCount == p.Samples.Count && !p.TxEnd ? 1 : 0, p.ReadCount,
                                    Math.Max(0, p.BufferSize - pending), p.BufferSize);
                                break;
                            case "RTMODULE": answer = "OK " + (model.ExecMode == 0 ? 3 : 1); break;
                            case "PRIORITY":
                                int slot = int.Parse(f[1]);
                                if (slot < 0 || slot >= priorities.Length || priorities[slot] >= 0) answer = "ERR";
                                else priorities[slot] = clientId;
                                break;
                            case "CLEARPRIORITY":
                                for (int i = 0; i < priorities.Length; i++) if (priorities[i] == short.Parse(f[1])) priorities[i] = -1;
                                break;
                            case "PRIORITIES": answer = "OK " + string.Join(" ", priorities); break;
                            default: answer = "ERR"; break;
                        }
                    }
                    writer.WriteLine(answer);
                }
            }
            finally
            {
                lock (patterns)
                {
                    if (own != null && patterns.TryGetValue(index, out Pattern p) && p == own) patterns.Remove(index);
                    for (int i = 0; i < priorities.Length; i++) if (priorities[i] == clientId) priorities[i] = -1;
                }
            }
        }

        public void ServeData(TcpClient client)
        {
            var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
            string[] head = (reader.ReadLine() ?? "").Split(' ');
            Pattern p;
            lock (patterns) if (head[0] != "DATA" || !patterns.TryGetValue(int.Parse(head[1]), out p)) return;
            for (string line; (line = reader.ReadLine()) != null && line != "END";)
            {
                string[] f = line.Split(' ');
                var sample = new[] { double.Parse(f[0], CultureInfo.InvariantCulture), double.Parse(f[1], CultureInfo.InvariantCulture) };
                lock (patterns) p.Samples.Add(sample);
            }
            lock (patterns) p.TxEnd = true;
        }

        private static void Start(Pattern p)
        {
            p.Run = true;
            p.PlayEnd = false;
            p.ReadCount = 0;
            p.Clock.Restart();
        }

        /// <summary>Every millisecond: the samples of each running pattern whose time has come reach its parameter.</summary>
        private void Play()
        {
            while (true)
            {
                Thread.Sleep(1);
                lock (patterns)
                {
                    foreach (KeyValuePair<int, Pattern> e in patterns.ToList())
                    {
                        Pattern p = e.Value;
                        if (!p.Run) continue;
                        double now = p.Clock.Elapsed.TotalSeconds;
                        double t0 = p.Samples.Count > 0 ? p.Samples[0][0] : 0;
                        while (p.ReadCount < p.Samples.Count && p.Samples[p.ReadCount][0] - t0 <= now)
                        {
                            double value = p.Samples[p.ReadCount++][1];
                            if (p.Param >= 0) lock (model) model.Params[p.Param] = value;
                        }
                        if (!p.TxEnd || p.ReadCount < p.Samples.Count) continue;
                        p.Run = false;
                        p.PlayEnd = true;
                        double last = p.Param >= 0 ? model.Value(1, p.Param) : 0;
                        Console.WriteLine("dataloader: pattern {0} played {1} samples, param {2} = {3}", e.Key, p.ReadCount, p.Param, last.ToString(CultureInfo.InvariantCulture));
                        Console.Out.Flush();
                        if (patterns.TryGetValue(p.Next, out Pattern next)) Start(next);
                    }
                }
            }
        }
    }
}

// Part of the real-time target stand-in (TcNgiTarget): the model and the 051 Core command/event
// ports with the commands of the ModelAccessor, Utility, CANMonitor and DataLog clients.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TcNgiTarget
{
    internal class Model
    {
        public readonly List<double> Params = new List<double>();
        public readonly List<double> Signals = new List<double>();
        public int ExecMode = 2;        // 0 Execute, 1 Pause, 2 Wait
        public int ModuleType = 1;      // RtModule
        private readonly Stopwatch clock = new Stopwatch();

        public static Model Load(string file)
        {
            var m = new Model();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 4 || f[0].StartsWith("#")) continue;
                List<double> list = f[0] == "param" ? m.Params : m.Signals;
                int index = int.Parse(f[1]);
                while (list.Count <= index) list.Add(0);
                list[index] = double.Parse(f[3], System.Globalization.CultureInfo.InvariantCulture);
            }
            return m;
        }

        /// <summary>Execute runs the clock on, Pause holds it, Wait stops it at 0.</summary>
        public void SetMode(int mode)
        {
            if (mode == 0) clock.Start();
            else clock.Stop();
            if (mode == 2) clock.Reset();
            ExecMode = mode;
        }

        /// <summary>Current signal values: Time (s since start), Out1 = Gain * Time + Offset.</summary>
        public double[] CurrentSignals()
        {
            lock (this)
            {
                if (Signals.Count > 0) Signals[0] = clock.Elapsed.TotalSeconds;
                if (Signals.Count > 1 && Params.Count > 1) Signals[1] = Params[0] * Signals[0] + Params[1];
                return Signals.ToArray();
            }
        }

        /// <summary>A parameter, or a signal (of the signal values given, or the current ones).</summary>
        public double Value(int attribute, int index, double[] sig = null)
        {
            sig = sig ?? CurrentSignals();
            lock (this)
            {
                if (attribute == 1) return index < Params.Count ? Params[index] : 0;
                return index < sig.Length ? sig[index] : 0;
            }
        }
    }

    internal class EventServer
    {
        private class Conn { public NetworkStream Stream; public HashSet<uint> Ids = new HashSet<uint>(); }
        private readonly List<Conn> conns = new List<Conn>();
        private const uint ClientMask = 0xFu << 16;

        public void Serve(TcpClient client)
        {
            var c = new Conn { Stream = client.GetStream() };
            lock (conns) conns.Add(c);
            try
            {
                while (true)
                {
                    byte[] b = Program.ReadExactly(c.Stream, 8);
                    uint id = BitConverter.ToUInt32(b, 0);
                    lock (c.Ids) { if (BitConverter.ToInt32(b, 4) == 1) c.Ids.Add(id); else c.Ids.Remove(id); }
                }
            }
            finally { lock (conns) conns.Remove(c); }
        }

        /// <summary>Sends an event to every client that registered its id (client id bits left out).</summary>
        public void Raise(uint id, byte[] message)
        {
            var packet = new byte[8 + message.Length];
            BitConverter.GetBytes(id).CopyTo(packet, 0);
            BitConverter.GetBytes(message.Length).CopyTo(packet, 4);
            message.CopyTo(packet, 8);
            lock (conns)
            {
                foreach (Conn c in conns)
                {
                    bool wanted;
                    lock (c.Ids) wanted = c.Ids.Contains(id & ~ClientMask);
                    if (!wanted) continue;
                    try { lock (c.Stream) c.Stream.Write(packet, 0, packet.Length); } catch (Exception) { }
                }
            }
        }
    }

    internal class CommandServer
    {
        private const uint Success = 1, Failed = 2, InvalidCmd = 3, InvalidParam = 4;
        private readonly Model model;
        private readonly EventServer events;
        private bool canMonitor;
        private readonly Dictionary<int, DataLog> logs = new Dictionary<int, DataLog>();
        private int nextLogId;

        public CommandServer(Model model, EventServer events) { this.model = model; this.events = events; }

        public void Serve(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            while (true)
            {
                byte[] head = Program.ReadExactly(s, 8);
                uint id = BitConverter.ToUInt32(head, 0);
                byte[] msg = Program.ReadExactly(s, BitConverter.ToInt32(head, 4));
                Program.ReadExactly(s, 4);     // time-out of the client, not used
                uint status = Success;
                byte[] reply;
                try { reply = Exec(id & ~(0xFu << 16), (id >> 16) & 0xF, msg, ref status); }
                catch (Exception) { status = InvalidParam; reply = new byte[0]; }
                var ack = new byte[8 + reply.Length];
                BitConverter.GetBytes(status).CopyTo(ack, 0);
                BitConverter.GetBytes(reply.Length).CopyTo(ack, 4);
                reply.CopyTo(ack, 8);
                s.Write(ack, 0, ack.Length);
            }
        }

        private static byte[] Ints(params int[] v) { var b = new byte[v.Length * 4]; Buffer.BlockCopy(v, 0, b, 0, b.Length); return b; }
        private static byte[] Doubles(double[] v) { var b = new byte[v.Length * 8]; Buffer.BlockCopy(v, 0, b, 0, b.Length); return b; }

        private byte[] Exec(uint id, uint clientId, byte[] msg, ref uint status)
        {
            switch (id)
            {
                case 0x301: // ModelAccess SetExecMode
                    int mode = BitConverter.ToInt32(msg, 0);
                    int old = model.ExecMode;
                    model.SetMode(mode);
                    if (mode == 0 && old != 0) events.Raise(0x301, new byte[0]);
                    if (mode == 2 && old != 2) events.Raise(0x302, new byte[0]);
                    return new byte[0];
                case 0x302: return Ints(model.ExecMode);
                case 0x303: return new byte[0];
                case 0xC0002007: // RequestMonitorData: length-prefixed current signal values
                    byte[] data = Doubles(model.CurrentSignals());
                    return Ints(data.Length).Concat(data).ToArray();
                case 0xC000220B: return Ints(model.Signals.Select(x => 8).ToArray());
                case 0xC000220C: // GetModelParamGroup
                {
                    var values = new double[msg.Length / 4];
                    lock (model)
                        for (int i = 0; i < values.Length; i++)
                        {
                            int index = BitConverter.ToInt32(msg, i * 4);
                            if (index < 0 || index >= model.Params.Count) { status = InvalidParam; return new byte[0]; }
                            values[i] = model.Params[index];
                        }
                    return Doubles(values);
                }
                case 0xC0002106: // SetModelParamGroup: records {int index, double value}
                    lock (model)
                        for (int off = 0; off + 12 <= msg.Length; off += 12)
                        {
                            int index = BitConverter.ToInt32(msg, off);
                            if (index < 0 || index >= model.Params.Count) { status = InvalidParam; return new byte[0]; }
                            model.Params[index] = BitConverter.ToDouble(msg, off + 4);
                        }
                    events.Raise(0x304 | (clientId << 16), msg);
                    if (canMonitor)
                        for (int off = 0; off + 12 <= msg.Length; off += 12) events.Raise(0x604, msg.Skip(off).Take(12).ToArray());
                    return new byte[0];
                case 0x80000201: // ExecShellCommand: exit status
                    return Ints(Shell.Run(Encoding.GetEncoding("Shift_JIS").GetString(msg), "/", out string _));
                case 0x80000203: // ExecShellCommandEx: output text
                    Shell.Run(Encoding.GetEncoding("Shift_JIS").GetString(msg), "/", out string output);
                    return Encoding.GetEncoding("Shift_JIS").GetBytes(output);
                case 0x80000202: return Ints(model.ModuleType);
                case 0x80000204: return new byte[0];
                case 0x605: canMonitor = BitConverter.ToInt32(msg, 0) != 0; return new byte[0];
                case 0x606: // CAN GetMonitorValues: count + Tx parameter indexes -> count + values
                {
                    int count = BitConverter.ToInt32(msg, 0);
                    var values = new double[count];
                    for (int i = 0; i < count; i++) values[i] = model.Value(1, BitConverter.ToInt32(msg, 4 + i * 4));
                    return Ints(count).Concat(Doubles(values)).ToArray();
                }
                case 0x406: return Ints(8, 64, 1000, 100000, 100);  // DataLog GetInfo: limits
                case 0x401:
                {
                    var log = DataLog.Parse(msg);
                    lock (logs) { log.Id = nextLogId++; logs[log.Id] = log; }
                    return Ints(log.Id);
                }
                case 0x402: lock (logs) { Log(msg)?.Stop(); logs.Remove(BitConverter.ToInt32(msg, 0)); } return new byte[0];
                case 0x403: Log(msg).Start(model, events); return new byte[0];
                case 0x404: Log(msg).Stop(); return new byte[0];
                case 0x405: return Log(msg).Take();
                case 0x407:
                {
                    DataLog log = Log(msg);
                    var b = new byte[20];
                    BitConverter.GetBytes(log.Running).CopyTo(b, 0);
                    BitConverter.GetBytes(log.Pending > 0).CopyTo(b, 2);
                    BitConverter.GetBytes(log.Updated).CopyTo(b, 4);
                    return b;
                }
                case 0x408: lock (logs) { foreach (var l in logs.Values) l.Stop(); logs.Clear(); } return new byte[0];
                case 0x409: return new byte[0];
                default:
                    status = InvalidCmd;
                    return new byte[0];
            }
        }

        private DataLog Log(byte[] msg) { lock (logs) return logs[BitConverter.ToInt32(msg, 0)]; }
    }

    /// <summary>One registered data log: samples its items every interval while started and hands
    /// the rows {time, values...} out on GetData; an Update event follows each UpdateCount rows.</summary>
    internal class DataLog
    {
        public int Id;
        private List<int[]> items = new List<int[]>();
        private double interval;
        private uint updateCount;
        private readonly List<double> buffer = new List<double>();
        private Timer timer;
        private double time;
        public bool Running;
        public ulong Updated;
        public int Pending => buffer.Count;

        public static DataLog Parse(byte[] m)
        {
            var log = new DataLog();
            int n = BitConverter.ToInt32(m, 0), off = 4;
            for (int i = 0; i < n; i++, off += 8) log.items.Add(new[] { BitConverter.ToInt32(m, off), BitConverter.ToInt32(m, off + 4) });
            log.interval = BitConverter.ToDouble(m, off);
            log.updateCount = Math.Max(1u, BitConverter.ToUInt32(m, off + 8));
            return log;
        }

        public void Start(Model model, EventServer events)
        {
            Running = true;
            time = 0;
            events.Raise(0x402, BitConverter.GetBytes(Id));
            int rows = 0;
            timer = new Timer(_ =>
            {
                lock (buffer)
                {
                    if (!Running) return;
                    buffer.Add(time);
                    double[] sig = model.CurrentSignals();     // one row: the signals of one instant
                    foreach (int[] it in items) buffer.Add(model.Value(it[0], it[1], sig));
                    time += interval;
                    Updated++;
                    if (++rows % updateCount != 0) return;
                }
                var b = new byte[20];
                BitConverter.GetBytes(Id).CopyTo(b, 0);
                BitConverter.GetBytes(Updated).CopyTo(b, 4);
                events.Raise(0x401, b);
            }, null, 0, Math.Max(1, (int)(interval * 1000)));
            this.events = events;
        }

        private EventServer events;

        /// <summary>Stops sampling; rows not yet announced get a last Update event before Stop.</summary>
        public void Stop()
        {
            lock (buffer) { if (!Running) return; Running = false; }
            timer?.Dispose();
            var b = new byte[20];
            BitConverter.GetBytes(Id).CopyTo(b, 0);
            BitConverter.GetBytes(Updated).CopyTo(b, 4);
            if (Pending > 0) events.Raise(0x401, b);
            events.Raise(0x403, BitConverter.GetBytes(Id));
        }

        public byte[] Take()
        {
            lock (buffer)
            {
                var b = new byte[buffer.Count * 8];
                Buffer.BlockCopy(buffer.ToArray(), 0, b, 0, b.Length);
                buffer.Clear();
                return b;
            }
        }
    }
}

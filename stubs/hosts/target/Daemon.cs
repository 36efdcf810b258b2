// Part of the real-time target stand-in (TcNgiTarget): the ADX daemon that runs the transferred VCR
// project. Command port (default 22034): {command id, parameter size} [+ int parameter] in,
// {ack id, parameter size} [+ int parameter] out. Event port (default 22035): events
// {event id, parameter size} out, each answered by an ack {ack id, 0}. Ints are little-endian.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace TcNgiTarget
{
    internal class Daemon
    {
        private const int CmdExecuteVCR = 0x0000, CmdTerminateVCR = 0x0001, CmdGetVCRExecutionStatus = 0x0200;
        private const int AckSuccess = 1, AckInvalidParam = 2, AckFailComplete = 4;
        private const int EventFinishProcessToExecuteVCR = 0xF302;
        private const string ProjectFolder = "/home/devuser/vcrproject";
        private const string ProjectFile = "vcrpjfile.vcrapf";

        private readonly List<NetworkStream> events = new List<NetworkStream>();
        private int status;     // 0 not executing, 1 executing

        // The event port. Its connections are taken when an event is raised: a client connects it before
        // it sends the command, so its connection is queued there by then (a thread accepting it could
        // come later than the command's).
        public TcpListener EventPort;

        private void ServeEvents(NetworkStream s)
        {
            try
            {
                while (true) Program.ReadExactly(s, 8);     // the acks of the events
            }
            catch (Exception) { }
            finally { lock (events) events.Remove(s); s.Close(); }
        }

        public void ServeCommands(TcpClient client)
        {
            NetworkStream s = client.GetStream();
            while (true)
            {
                byte[] head = Program.ReadExactly(s, 8);
                int cmd = BitConverter.ToInt32(head, 0), size = BitConverter.ToInt32(head, 4);
                if (size > 0) Program.ReadExactly(s, size);
                switch (cmd)
                {
                    case CmdExecuteVCR:
                        // runs when a project was transferred; the finish event follows either way
                        bool found = Directory.Exists(Program.Local(ProjectFolder))
                            && Directory.GetFiles(Program.Local(ProjectFolder), ProjectFile, SearchOption.AllDirectories).Length > 0;
                        if (found) status = 1;
                        Write(s, found ? AckSuccess : AckFailComplete, null);
                        RaiseEvent(EventFinishProcessToExecuteVCR);
                        break;
                    case CmdTerminateVCR:
                        status = 0;
                        Write(s, AckSuccess, null);
                        break;
                    case CmdGetVCRExecutionStatus:
                        Write(s, AckSuccess, status);
                        break;
                    default:
                        Write(s, AckInvalidParam, null);
                        break;
                }
            }
        }

        private static void Write(NetworkStream s, int ack, int? parameter)
        {
            var b = new List<byte>();
            b.AddRange(BitConverter.GetBytes(ack));
            b.AddRange(BitConverter.GetBytes(parameter.HasValue ? 4 : 0));
            if (parameter.HasValue) b.AddRange(BitConverter.GetBytes(parameter.Value));
            s.Write(b.ToArray(), 0, b.Count);
        }

        private void RaiseEvent(int id)
        {
            var packet = new byte[8];
            BitConverter.GetBytes(id).CopyTo(packet, 0);
            lock (events)
            {
                while (EventPort != null && EventPort.Pending())   // none with --daemon-evt-port 0
                {
                    NetworkStream s = EventPort.AcceptTcpClient().GetStream();
                    events.Add(s);
                    new Thread(() => ServeEvents(s)) { IsBackground = true }.Start();
                }
                foreach (NetworkStream s in events)
                {
                    try { s.Write(packet, 0, packet.Length); } catch (IOException) { }
                }
            }
        }
    }
}

// Part of the real-time target stand-in (TcNgiTarget): the ADXPRTS controller daemon that the
// driver (BrariVan ADXPRTSCommdClient) talks to on port 21936 (--commd-port). Each command is its
// fixed-layout structure {uint cmdID, uint size (of the whole structure), fields...}; the answer is
// {uint cmdID, int status}, status 0 for done and -1 for refused.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace TcNgiTarget
{
    internal static class Commd
    {
        private const uint SignalMapping = 0x03, ParamMapping = 0x04, SysParamMapping = 0x05, SetParam = 0x0F, Terminate = 0x10;

        public static void Serve(TcpClient client, Model model)
        {
            NetworkStream s = client.GetStream();
            while (true)
            {
                byte[] head = Program.ReadExactly(s, 8);
                uint id = BitConverter.ToUInt32(head, 0);
                byte[] body = Program.ReadExactly(s, Math.Max(0, (int)BitConverter.ToUInt32(head, 4) - 8));
                uint cmd = id & 0xFFFF;
                int status = cmd >= 0x01 && cmd <= 0x12 ? 0 : -1;
                if (cmd == SignalMapping || cmd == ParamMapping || cmd == SysParamMapping)
                {
                    // The mapping file (sent by FTP before) must be there with the checksum given.
                    string path = Encoding.ASCII.GetString(body, 0, 256).TrimEnd('\0');
                    string local = Program.Local(Program.MapPath("/", path));
                    status = File.Exists(local) && Checksum(local) == BitConverter.ToUInt32(body, 256) ? 0 : -1;
                }
                else if (cmd == SetParam)
                {
                    int index = BitConverter.ToInt32(body, 0);
                    lock (model)
                    {
                        if (index >= 0 && index < model.Params.Count) model.Params[index] = BitConverter.ToDouble(body, 4);
                        else status = -1;
                    }
                }
                var ack = new byte[8];
                BitConverter.GetBytes(id).CopyTo(ack, 0);
                BitConverter.GetBytes(status).CopyTo(ack, 4);
                s.Write(ack, 0, 8);
                if (cmd == Terminate) return;
            }
        }

        /// <summary>Sum of the file's little-endian 32-bit words (the last one padded with zeros).</summary>
        private static uint Checksum(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            Array.Resize(ref data, (data.Length + 3) / 4 * 4);
            uint sum = 0;
            for (int i = 0; i < data.Length; i += 4) sum += BitConverter.ToUInt32(data, i);
            return sum;
        }
    }
}

// Stand-in for an AIVision camera driver (a device), as the AI Vision panel (007) talks to it:
// the driver's mailslot (named like the device) answers "QUERY_CONFIG" to the sender with
// "<device>,<udp port>,<width>,<height>,<region>,..." (a region: "name:N|type:Guage|angle:ch|x4:ch|x5:ch"
// or "name:N|type:Lamp|state:ch|color:ch"), and a UDP socket on 127.0.0.1:<port> answers "SEND_IMAGE"
// with one blank JPEG frame in datagrams "[index, big-endian int][total, big-endian int][bytes]".
// Start: AIVisionDriver <device> <port> [region ...]   (the device must be listed under the key
// "Devices" of the root config file, which the AutomationPanel.Native stand-in reports as devices)
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Console.Shared;

namespace AIVisionDriver
{
    static class Program
    {
        const int Width = 320, Height = 240, Chunk = 1400;

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                System.Console.Error.WriteLine("usage: AIVisionDriver <device> <udp port> [region ...]");
                return 1;
            }
            string device = args[0];
            int port = int.Parse(args[1]);
            string config = string.Join(",", device, port, Width, Height) + (args.Length > 2 ? "," + string.Join(",", args, 2, args.Length - 2) : "");

            byte[] jpeg;
            using (var bmp = new Bitmap(Width, Height))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Black);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }

            var slot = new MailslotHelper(@"\\.\mailslot\" + device, 100);
            if (!slot.Open())
            {
                System.Console.Error.WriteLine("mailslot of " + device + " is taken");
                return 2;
            }
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(() => ServeImages(udp, jpeg)) { IsBackground = true }.Start();
            System.Console.WriteLine("AIVision driver " + device + " on udp " + port);

            string from = "", msg = "";
            while (true)
            {
                if (!slot.Check(ref from, ref msg)) continue;
                System.Console.WriteLine("mail from " + from + ": " + msg);
                if (msg.Trim().Equals("QUERY_CONFIG", StringComparison.OrdinalIgnoreCase) && from.Length > 0)
                    slot.Send(from, config);
                else if (msg.Trim().Equals("DIE", StringComparison.OrdinalIgnoreCase))
                    break;
            }
            slot.Close();
            udp.Close();
            return 0;
        }

        static void ServeImages(UdpClient udp, byte[] jpeg)
        {
            int total = (jpeg.Length + Chunk - 1) / Chunk;
            while (true)
            {
                IPEndPoint from = null;
                byte[] req;
                try { req = udp.Receive(ref from); }
                catch (SocketException) { continue; }
                catch (ObjectDisposedException) { return; }
                if (Encoding.UTF8.GetString(req) != "SEND_IMAGE") continue;
                for (int i = 0; i < total; i++)
                {
                    int n = Math.Min(Chunk, jpeg.Length - i * Chunk);
                    byte[] packet = new byte[8 + n];
                    BitConverter.GetBytes(IPAddress.HostToNetworkOrder(i)).CopyTo(packet, 0);
                    BitConverter.GetBytes(IPAddress.HostToNetworkOrder(total)).CopyTo(packet, 4);
                    Buffer.BlockCopy(jpeg, i * Chunk, packet, 8, n);
                    udp.Send(packet, packet.Length, from);
                }
            }
        }
    }
}

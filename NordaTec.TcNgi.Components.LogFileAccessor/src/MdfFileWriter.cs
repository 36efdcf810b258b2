/*
 * Writes an MDF 3.30 file whose single channel group stores each record as one double per channel.
 * The header blocks are laid out on the first Write, or on Close if nothing was written; records
 * go straight to the stream behind them, and Close patches the record count into the CG block.
 * Appending reads the channel and record counts from an existing file and continues at its end, so
 * new records must fit the old channel layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NordaTec.TcNgi.Components.LogFileAccessor
{
    /// <summary>
    /// MDF 3.30 log file, one data group with one channel group: the first channel (Time) is the
    /// master channel, every channel a little-endian 64-bit IEEE double; records are appended to
    /// the data block at the end of the file and the record count is updated on Close.
    /// </summary>
    public class MdfFileWriter : IFileWriter
    {
        private const int IdSize = 64, HdSize = 208, DgSize = 28, CgSize = 30, CnSize = 228;
        private FileStream stream;
        private bool append;
        /// <summary>
        /// Offset of the CG block; -1 means the header blocks are neither written nor read yet,
        /// which Write and Close use to decide whether to write them.
        /// </summary>
        private long cgPos = -1;
        private int channelCount;

        public List<string> ChannelNameList { get; set; } = new List<string>();
        public DateTime RecordingDate { get; set; } = DateTime.Now;
        public string HeaderComment { get; set; } = "";
        public ulong RecordingCount { get; set; }

        public void Open(string filePath, bool append)
        {
            // A file no longer than the ID block has no header to reuse, so it is recreated.
            this.append = append && File.Exists(filePath) && new FileInfo(filePath).Length > IdSize;
            stream = new FileStream(filePath, this.append ? FileMode.Open : FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            cgPos = -1;
            RecordingCount = 0;
            if (this.append)
            {
                // The existing file was written by this class: HD -> DG -> CG holds the counts.
                var r = new BinaryReader(stream);
                stream.Position = IdSize + 4;
                // At offset 68 the HD block holds the link to the DG block, and 8 bytes into the
                // DG block is the link to the CG block.
                stream.Position = r.ReadUInt32() + 8;
                cgPos = r.ReadUInt32();
                // The channel count sits at CG offset 18 and the record count at 22, the same
                // offset Close patches.
                stream.Position = cgPos + 18;
                channelCount = r.ReadUInt16();
                stream.Position = cgPos + 22;
                RecordingCount = r.ReadUInt32();
                stream.Seek(0, SeekOrigin.End);
            }
        }

        public void Write(List<FileAccessorData> data)
        {
            if (cgPos < 0)
            {
                WriteHeader(data.Count);
            }
            var w = new BinaryWriter(stream);
            // Exactly channelCount doubles keep every record at the CG record size: missing items
            // become 0.0 and extra items are dropped.
            for (int i = 0; i < channelCount; i++)
            {
                w.Write(i < data.Count ? data[i].ToDouble() : 0.0);
            }
            RecordingCount++;
        }

        public void Close()
        {
            if (stream == null)
            {
                return;
            }
            if (cgPos < 0)
            {
                WriteHeader(ChannelNameList.Count);
            }
            stream.Position = cgPos + 22;
            new BinaryWriter(stream).Write((uint)RecordingCount);
            stream.Close();
            stream = null;
        }

        private void WriteHeader(int dataCount)
        {
            // The channel count is the larger of the first record's item count and the name count;
            // unnamed channels get "Channel" plus their index.
            channelCount = Math.Max(dataCount, ChannelNameList.Count);
            var w = new BinaryWriter(stream);
            stream.Position = 0;
            // IDBLOCK
            w.Write(Encoding.ASCII.GetBytes("MDF     3.30    TcNgi   "));
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)330); w.Write((ushort)0);
            w.Write(new byte[2]); w.Write(new byte[26]); w.Write((ushort)0); w.Write((ushort)0);
            byte[] comment = Encoding.GetEncoding("Shift_JIS").GetBytes((HeaderComment ?? "") + "\0");
            // Blocks follow without gaps: HD at 64, TX at 272, then DG, CG, the CN blocks and the
            // data; e.g. an empty comment (one NUL) puts DG at 277, CG at 305, CN at 335 and, with
            // 3 channels, data at 1019.
            long txPos = IdSize + HdSize;
            long dgPos = txPos + 4 + comment.Length;
            cgPos = dgPos + DgSize;
            long cnPos = cgPos + CgSize;
            long dataPos = cnPos + (long)CnSize * channelCount;
            // HDBLOCK
            w.Write(Encoding.ASCII.GetBytes("HD")); w.Write((ushort)HdSize);
            w.Write((uint)dgPos); w.Write((uint)txPos); w.Write((uint)0); w.Write((ushort)1);
            w.Write(Fixed(RecordingDate.ToString("dd:MM:yyyy"), 10)); w.Write(Fixed(RecordingDate.ToString("HH:mm:ss"), 8));
            w.Write(Fixed("", 32)); w.Write(Fixed("", 32)); w.Write(Fixed("", 32)); w.Write(Fixed("", 32));
            // Start time in nanoseconds since the Unix epoch, from 100-nanosecond ticks times 100.
            w.Write((ulong)(RecordingDate.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks * 100);
            w.Write((short)0); w.Write((ushort)0); w.Write(Fixed("Local PC Reference Time", 32));
            // TXBLOCK (header comment)
            w.Write(Encoding.ASCII.GetBytes("TX")); w.Write((ushort)(4 + comment.Length)); w.Write(comment);
            // DGBLOCK
            w.Write(Encoding.ASCII.GetBytes("DG")); w.Write((ushort)DgSize);
            w.Write((uint)0); w.Write((uint)cgPos); w.Write((uint)0); w.Write((uint)dataPos);
            w.Write((ushort)1); w.Write((ushort)0); w.Write((uint)0);
            // CGBLOCK
            w.Write(Encoding.ASCII.GetBytes("CG")); w.Write((ushort)CgSize);
            w.Write((uint)0); w.Write((uint)cnPos); w.Write((uint)0);
            // Record size is 8 bytes per channel, matching the doubles Write emits.
            w.Write((ushort)0); w.Write((ushort)channelCount); w.Write((ushort)(8 * channelCount));
            w.Write((uint)RecordingCount); w.Write((uint)0);
            // CNBLOCKs
            for (int i = 0; i < channelCount; i++)
            {
                // Each CN block links to the next; the last link is 0 to end the chain.
                long next = i + 1 < channelCount ? cnPos + (long)CnSize * (i + 1) : 0;
                string name = i < ChannelNameList.Count ? ChannelNameList[i] : "Channel" + i;
                w.Write(Encoding.ASCII.GetBytes("CN")); w.Write((ushort)CnSize);
                w.Write((uint)next); w.Write((uint)0); w.Write((uint)0); w.Write((uint)0); w.Write((uint)0);
                // Channel type 1 marks channel 0 as the master (time) channel; the rest are data
                // channels.
                w.Write((ushort)(i == 0 ? 1 : 0));
                w.Write(Fixed(name, 32)); w.Write(Fixed(name, 128));
                // Channel i starts at bit 64*i, is 64 bits wide and has signal type 3, an IEEE
                // double.
                w.Write((ushort)(64 * i)); w.Write((ushort)64); w.Write((ushort)3);
                w.Write((ushort)0); w.Write(0.0); w.Write(0.0); w.Write(0.0);
                w.Write((uint)0); w.Write((uint)0); w.Write((ushort)0);
            }
        }

        /// <summary>Text in a fixed-size, NUL-padded field (cut to leave a closing NUL).</summary>
        private static byte[] Fixed(string text, int size)
        {
            var b = new byte[size];
            byte[] t = Encoding.GetEncoding("Shift_JIS").GetBytes(text ?? "");
            // At most size - 1 bytes are copied, so the field always ends in a NUL.
            Array.Copy(t, b, Math.Min(t.Length, size - 1));
            return b;
        }
    }
}

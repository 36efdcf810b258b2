/*
 * Collects each record as a row of doubles in memory and, on Close, rewrites the whole file as one
 * MAT-file double matrix. Open clears the buffer and, when appending, reloads the earlier rows so
 * the next Close writes old and new rows together. Nothing reaches disk before Close, so records
 * are lost if it is never called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NordaTec.TcNgi.Components.LogFileAccessor
{
    /// <summary>
    /// MATLAB level 5 MAT-file holding one double matrix named Name: one row a record (time
    /// first), one column a channel. The records are kept until Close, which writes the file;
    /// opening an existing file to append takes its rows back first.
    /// </summary>
    public class MatFileWriter : IFileWriter
    {
        private const int miINT8 = 1, miINT32 = 5, miUINT32 = 6, miDOUBLE = 9, miMATRIX = 14, mxDOUBLE_CLASS = 6;
        private string path;
        private readonly List<double[]> rows = new List<double[]>();

        public string Name { get; set; } = "data";
        public ulong DataCount { get; set; }

        public void Open(string filePath, bool append)
        {
            path = filePath;
            rows.Clear();
            if (append && File.Exists(filePath))
            {
                ReadBack(filePath);
            }
            // After an append, DataCount starts at the number of rows read back, not at zero.
            DataCount = (ulong)rows.Count;
        }

        /// <summary>The header is written with the data on Close (the matrix size is known then).</summary>
        public void WriteHeader()
        {
        }

        public void Write(List<FileAccessorData> data)
        {
            var row = new double[data.Count];
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = data[i].ToDouble();
            }
            rows.Add(row);
            DataCount++;
        }

        public void Close()
        {
            if (path == null)
            {
                return;
            }
            // The first row fixes the column count: shorter rows are padded with 0.0 and longer
            // ones are cut when written.
            int cols = rows.Count > 0 ? rows[0].Length : 0;
            string name = string.IsNullOrEmpty(Name) ? "data" : Name;
            byte[] nameBytes = Encoding.ASCII.GetBytes(name);
            int namePad = Pad(nameBytes.Length);
            int dataBytes = 8 * rows.Count * cols;
            using (var w = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                w.Write(Encoding.ASCII.GetBytes(("MATLAB 5.0 MAT-file, Platform: TcNgi, Created on: " + DateTime.Now.ToString("ddd MMM dd HH:mm:ss yyyy")).PadRight(116).Substring(0, 116)));
                w.Write(new byte[8]);
                w.Write((short)0x0100);
                w.Write(Encoding.ASCII.GetBytes("IM"));
                // The byte count after the miMATRIX tag covers the flags element (16), dimensions
                // element (16), name tag (8), padded name, data tag (8) and the data; e.g. name
                // "data" with 10 rows of 3 doubles gives 16+16+8+4+4+8+240 = 296.
                w.Write(miMATRIX); w.Write(16 + 16 + 8 + nameBytes.Length + namePad + 8 + dataBytes);
                w.Write(miUINT32); w.Write(8); w.Write(mxDOUBLE_CLASS); w.Write(0);
                w.Write(miINT32); w.Write(8); w.Write(rows.Count); w.Write(cols);
                w.Write(miINT8); w.Write(nameBytes.Length); w.Write(nameBytes); w.Write(new byte[namePad]);
                w.Write(miDOUBLE); w.Write(dataBytes);
                // MAT-files store a matrix column by column, hence columns in the outer loop.
                for (int c = 0; c < cols; c++)
                {
                    foreach (double[] row in rows)
                    {
                        w.Write(c < row.Length ? row[c] : 0.0);
                    }
                }
            }
            // Clearing path makes a second Close a no-op until the next Open.
            path = null;
        }

        /// <summary>
        /// Bytes to the next 8-byte boundary: length 4 gives 4, length 8 gives 0.
        /// </summary>
        private static int Pad(int length) => (8 - length % 8) % 8;

        /// <summary>Reads back the matrix of a file this class wrote.</summary>
        private void ReadBack(string filePath)
        {
            using (var r = new BinaryReader(File.OpenRead(filePath)))
            {
                // Skips the 128-byte header, the miMATRIX tag, the flags element and the
                // dimensions tag to land on the row and column counts; this matches only the
                // layout Close writes.
                r.BaseStream.Position = 128 + 8 + 16 + 8;
                int count = r.ReadInt32(), cols = r.ReadInt32();
                r.ReadInt32();
                int nameLength = r.ReadInt32();
                // Skips the name, its padding and the data tag; the values then follow in column
                // order, so they fill a matrix that is split into rows afterwards.
                r.BaseStream.Position += nameLength + Pad(nameLength) + 8;
                var data = new double[count, cols];
                for (int c = 0; c < cols; c++)
                    for (int i = 0; i < count; i++)
                        data[i, c] = r.ReadDouble();
                for (int i = 0; i < count; i++)
                {
                    var row = new double[cols];
                    for (int c = 0; c < cols; c++) row[c] = data[i, c];
                    rows.Add(row);
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NordaTec.TcNgi.Components.LogFileAccessor
{
    /// <summary>CSV log file (Shift_JIS): header text as given, then one comma-separated line a record.</summary>
    public class CsvFileWriter : IFileWriter
    {
        protected StreamWriter writer;
        protected virtual string Delimiter => ",";

        public void Open(string filePath, bool append)
        {
            writer = new StreamWriter(new FileStream(filePath, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite),
                Encoding.GetEncoding("Shift_JIS"));
        }

        /// <summary>Writes header text as it is.</summary>
        public void Write(string text)
        {
            writer.Write(text);
            writer.Flush();
        }

        public virtual void Write(List<FileAccessorData> data)
        {
            writer.WriteLine(string.Join(Delimiter, data.Select(d => d.ToString())));
            writer.Flush();
        }

        public void Close()
        {
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }
    }

    /// <summary>
    /// DAT log file: tab-separated text. The time column is the date and time of the sample
    /// (LoggingDate + time) or, with DataRedTimeStampSeconds, the time in seconds.
    /// </summary>
    public class DatFileWriter : CsvFileWriter
    {
        public DateTime LoggingDate { get; set; }
        public bool DataRedTimeStampSeconds { get; set; }
        protected override string Delimiter => "\t";

        public override void Write(List<FileAccessorData> data)
        {
            var fields = data.Select(d => d.ToString()).ToList();
            if (fields.Count > 0 && !DataRedTimeStampSeconds)
            {
                fields[0] = LoggingDate.AddSeconds(data[0].ToDouble()).ToString("yyyy/MM/dd HH:mm:ss.fff");
            }
            writer.WriteLine(string.Join(Delimiter, fields));
            writer.Flush();
        }
    }
}

/*
 * Drives a data-log client against the shared target from the "target" collection fixture and
 * checks the files it writes as CSV, MDF and MAT. One test builds a register command by reflection
 * and inspects its packet without any target. The others use Log, which runs a fixed sequence:
 * write the capability file, connect, set execute mode, prepare, register, wait until a second
 * client's parameter change is heard, start, wait for ten rows, stop, and disconnect. Log returns
 * the path reported by the last close-file event, and each test parses that file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.DataLog;
using NordaTec.TcNgi.Components.ModelAccessor;
using Xunit;

namespace TcNgi.Tests
{
    [Collection("target")]
    public class DataLogTests
    {
        private readonly TargetFixture target;
        public DataLogTests(TargetFixture target) { this.target = target; }

        /// <summary>Logs Gain (parameter 0) and Out1 (signal 1) for a while to a file of the given format.</summary>
        private string Log(FileFormat format, string ext, Action<DataLogSetting> adjust = null)
        {
            // For a target on this machine the capability file is read from the local root.
            string info = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), @"AND\dspsys4winpc_tcngiinfo");
            // The three capability lines are written on every call, overwriting any earlier file.
            File.WriteAllText(info, "SystemType,WinPC\r\nDataLog,1\r\nIOCfg,1\r\n");

            ClientController client = target.Connect();
            new ModelAccessClient(client).SetExecMode(ExecMode.Execute);
            var log = new DataLogClient(client);
            log.GetTargetInfo();
            log.PrePare();
            var setting = new DataLogSetting();
            setting.ItemList.Add(new DataItem { DataAttribute = DataAttribute.Parameter, DataIndex = 0, LogName = "Gain", DataType = DataType.SS_Double });
            setting.ItemList.Add(new DataItem { DataAttribute = DataAttribute.Signal, DataIndex = 1, LogName = "Out1", DataType = DataType.SS_Int32 });
            setting.LoggingCondition.BaseRate = 0.01;
            setting.LoggingCondition.Interval = 0.01;
            setting.LoggingCondition.UpdateMode = UpdateMode.LoggingCount;
            setting.LoggingCondition.UpdateCount = 5;
            // A GUID file name keeps runs apart, and OverWrite replaces a file of the same name.
            setting.LogFileCondition.FileName = Path.Combine(Path.GetTempPath(), "tcngi-log-" + Guid.NewGuid().ToString("N") + ext);
            setting.LogFileCondition.FileFormat = format;
            setting.LogFileCondition.SaveMode = SaveMode.OverWrite;
            setting.LogFileCondition.Header = "bench 1";
            // The adjust callback runs last, so it can override any of the defaults above.
            adjust?.Invoke(setting);

            var stopped = new ManualResetEventSlim();
            var logged = new ManualResetEventSlim();
            string closed = null;
            // The handler keeps only the latest path, so with a split file Log returns the last
            // part closed.
            log.CloseFileEventHandler += (id, path) => closed = path;
            log.StopEventHandler += id => stopped.Set();
            // Logging is judged long enough once an update reports at least ten rows.
            log.UpdateEventHandler += (id, rows, failed) => { if (rows >= 10) logged.Set(); };
            int logId = log.Register(setting);
            // the data log's event registrations are in once a parameter listener registered after them hears a change
            var heard = new ManualResetEventSlim();
            new ModelAccessClient(client).ModelParameterUpdatedEventHandler += (index, data) => heard.Set();
            ClientController other = target.Connect();
            other.Type = ClientController.ClientType.VCRADX;
            // A second client changes parameters until the first client's listener fires. Only
            // then are the data log's registrations in place, so starting earlier could lose
            // events.
            Assert.True(TargetFixture.ChangeUntil(new ModelAccessClient(other), 2, 10.0, () => heard.IsSet));
            other.DisConnect();
            log.Start(logId);
            Assert.True(logged.Wait(10000));
            log.Stop(logId);
            // The close-file path is read only after the stop event and the disconnect, so closed
            // must be set by then.
            Assert.True(stopped.Wait(5000));
            client.DisConnect();
            Assert.NotNull(closed);
            return closed;
        }

        [Fact]
        public void ARegisterMessageHoldsEightBytesPerItemAndEndsWithTheStopCondition()
        {
            var setting = new DataLogSetting();
            setting.ItemList.Add(new DataItem { DataAttribute = DataAttribute.Parameter, DataIndex = 0 });
            setting.ItemList.Add(new DataItem { DataAttribute = DataAttribute.Signal, DataIndex = 1 });
            setting.StopCondition.SaveTimeTrigger = 2.5;
            Type type = typeof(DataLogSetting).Assembly.GetType("NordaTec.TcNgi.Components.DataLog.CommandDataLogRegister");
            // The command type is internal, so it is found by name and built through its
            // non-public constructor, and PreProcess then fills the packet.
            var command = (CommandBase)Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { setting }, null);
            command.PreProcess();
            byte[] message = command.Packet.ComMessage;
            // The size is 84 fixed bytes plus 8 per item, so 100 for two items.
            Assert.Equal(84 + 2 * 8, command.Packet.ComHeader.ComSize);
            // Offset 16 is 4 bytes, plus the first 8-byte item, plus 4 bytes into the second item.
            Assert.Equal(1, BitConverter.ToInt32(message, 4 + 8 + 4));                   // the second item's index
            Assert.Equal(2.5, BitConverter.ToDouble(message, message.Length - 8));       // the last field fills the end
        }

        [Fact]
        public void DataLogClientWritesTargetDataToACsvFile()
        {
            string[] lines = File.ReadAllLines(Log(FileFormat.Csv, ".csv"));
            int head = Array.IndexOf(lines, "Time,Gain,Out1");
            Assert.Equal("bench 1", lines[0]);
            Assert.True(lines.Length - head - 1 >= 10);
            string[] first = lines[head + 1].Split(',');
            // The first data row holds time 0 and Gain 2, and Out1 follows as a whole number.
            Assert.Equal(new[] { "0", "2" }, first.Take(2).ToArray());
            Assert.Matches(@"^-?\d+$", first[2]);                 // Out1 is logged as Int32
        }

        [Fact]
        public void DataLogClientWritesEveryRecordWithTheTimeInItsOwnFormat_ItemFormatHex()
        {
            string[] lines = File.ReadAllLines(Log(FileFormat.Csv, ".csv", s => s.ItemList[1].Format = "X"));
            int head = Array.IndexOf(lines, "Time,Gain,Out1");
            Assert.True(lines.Length - head - 1 >= 10);
            // With Out1 shown in hex, the second row's time still prints as "0.01", one 0.01 s
            // interval after the first.
            Assert.Equal("0.01", lines[head + 2].Split(',')[0]);
        }

        [Fact]
        public void DataLogClientSplitsACsvFileByLineCount()
        {
            string closed = Log(FileFormat.Csv, ".csv", s =>
            {
                s.LogFileCondition.SaveMode = SaveMode.Append;
                s.LogFileCondition.DivisionLineCount = 4;
            });
            // A division line count of 4 makes the writer split the file, and the part it closes
            // last carries a numbered suffix.
            Assert.Matches(@"-\d+\.csv$", closed);
            Assert.True(File.Exists(closed));
        }

        [Fact]
        public void DataLogClientWritesTargetDataToAnMdfFile()
        {
            byte[] mdf = File.ReadAllBytes(Log(FileFormat.Mdf, ".mdf"));
            Assert.Equal("MDF     3.30", System.Text.Encoding.ASCII.GetString(mdf, 0, 12));
            int dg = BitConverter.ToInt32(mdf, 64 + 4);
            int cg = BitConverter.ToInt32(mdf, dg + 8), data = BitConverter.ToInt32(mdf, dg + 16);
            Assert.Equal(3, BitConverter.ToUInt16(mdf, cg + 18));                     // Time, Gain, Out1
            uint records = BitConverter.ToUInt32(mdf, cg + 22);
            Assert.True(records >= 10);
            // The file ends right after the data, with 24 bytes per record for its three channels.
            Assert.Equal(data + records * 24, mdf.Length);
            int cn2 = BitConverter.ToInt32(mdf, BitConverter.ToInt32(mdf, cg + 8) + 4);
            Assert.Equal("Gain", System.Text.Encoding.ASCII.GetString(mdf, cn2 + 26, 4));
            Assert.Equal(0.01, BitConverter.ToDouble(mdf, data + 24), 6);            // time of record 2
            // Record 2 starts at data + 24, so its time is at that offset and its Gain 8 bytes
            // later, at data + 32.
            Assert.Equal(2.0, BitConverter.ToDouble(mdf, data + 32));                // Gain
        }
    
        [Fact]
        public void DataLogClientWritesTargetDataToAMatFile()
        {
            byte[] mat = File.ReadAllBytes(Log(FileFormat.Mat, ".mat"));
            Assert.StartsWith("MATLAB 5.0 MAT-file", System.Text.Encoding.ASCII.GetString(mat, 0, 20));
            // The first element tag follows the MAT-file's 128-byte header.
            Assert.Equal(14, BitConverter.ToInt32(mat, 128));                          // miMATRIX
            int rows = BitConverter.ToInt32(mat, 160), cols = BitConverter.ToInt32(mat, 164);
            Assert.Equal(3, cols);
            Assert.True(rows >= 10);
            Assert.Equal("logdata", System.Text.Encoding.ASCII.GetString(mat, 176, 7));
            int data = 176 + 8 + 8;
            Assert.Equal(0.01, BitConverter.ToDouble(mat, data + 8), 6);               // Time column, row 2
            // Columns are stored one after another, so with data at 176 + 8 + 8 = 192, data + 8 is
            // Time in row 2 and data + 8 × rows is Gain in row 1.
            Assert.Equal(2.0, BitConverter.ToDouble(mat, data + 8 * rows));            // Gain column, row 1
        }
    }
}

/*
 * Writes and reads back the configuration and information file formats with temporary files,
 * checking field values, links between rows, the version handling and the result for a missing
 * file. Most writers return 0 on success, and most readers return null or a negative code for a
 * file that doesn't exist. The CAN database binary file is built byte by byte with a BinaryWriter,
 * and the data loader is checked only for the exception text it throws on files it refuses.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NordaTec.DataLoader.Components.DataLoaderComponent;
using NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.Common;
using NordaTec.TcNgi.Components.InfoFileAccessor;
using NordaTec.TcNgi.Components.InfoListAccessor;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using NordaTec.TcNgi.Components.RelayCfgInfo;
using NordaTec.TcNgi.Components.RelayCfgInfoFile;
using NordaTec.TcNgi.Components.RelayCommon;
using Xunit;

namespace TcNgi.Tests
{
    public class FileAccessorTests
    {
        /// <summary>
        /// A GUID between the prefix and the name keeps every test file unique, and the files are
        /// left in the temp folder.
        /// </summary>
        private static string Temp(string name) => Path.Combine(Path.GetTempPath(), "tcngi-" + System.Guid.NewGuid().ToString("N") + name);

        [Fact]
        public void InfoListFileWritesAndReadsBack()
        {
            string file = Temp(".infolist");
            var list = new List<InfoDef> { new InfoDef { NodeName = "N1", FileName = "a.cansiginfo", InfoType = INFO_TYPE.SIGNAL_INFO } };
            Assert.Equal(0, InfoListFile.Write(file, list));
            List<InfoDef> read = InfoListFile.Read(file);
            Assert.Equal("a.cansiginfo", Assert.Single(read).FileName);
            Assert.Equal(INFO_TYPE.SIGNAL_INFO, read[0].InfoType);

            File.WriteAllText(file, "2\r\nN1,a,0\r\n");
            // Rewriting the file with version 2 makes Read return null instead of a list.
            Assert.Null(InfoListFile.Read(file));   // newer version than the reader knows
        }

        [Fact]
        public void RelayCfgFileRoundTripsAndSplitsDigitalInputsByChannel()
        {
            var cfg = new RelayCfg { Enable = true };
            var relay = new RelayConfigInfo { SignalName = "Sig1" };
            relay.RelayConfigParameterList.Add(new RelayConfigParameterInfo { ChannelID = 13, RelayType = RelayType.DIG_IN });
            relay.RelayConfigParameterList.Add(new RelayConfigParameterInfo { ChannelID = 2, RelayType = RelayType.CAN120OHMResistance });
            cfg.RelayConfigList.Add(relay);

            // Changing the clone leaves the original's relay list unchanged, so Clone copies the
            // list entries too.
            var copy = (RelayCfg)cfg.Clone();
            copy.RelayConfigList[0].SignalName = "changed";
            Assert.Equal("Sig1", cfg.RelayConfigList[0].SignalName);

            string file = Temp(".relaycfg");
            Assert.Equal(0, RelayCfgFile.Write(file, cfg));
            Assert.Equal(0, RelayCfgFile.Read(file, out RelayCfg read));
            var pars = read.RelayConfigList[0].RelayConfigParameterList;
            // A digital input written with channel 13 comes back as DIG_IN_13, while the CAN
            // resistance entry keeps its type.
            Assert.Equal(RelayType.DIG_IN_13, pars[0].RelayType);
            Assert.Equal(RelayType.CAN120OHMResistance, pars[1].RelayType);

            var doc = new XmlDocument();
            doc.Load(file);
            doc.SelectSingleNode("/relaycfg/version").InnerText = "0";
            doc.Save(file);
            // Version 0 is still read but returns 1, while version 2 throws FileVersionException.
            Assert.Equal(1, RelayCfgFile.Read(file, out read));                // older file: read, flagged
            doc.SelectSingleNode("/relaycfg/version").InnerText = "2";
            doc.Save(file);
            Assert.Throws<FileVersionException>(() => RelayCfgFile.Read(file, out read));
        }

        [Fact]
        public void CanDbCfgBinFileReadsDevicesChannelsAndMessages()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // Pads text into a fixed-width, zero-filled field. Text longer than n would make
            // CopyTo throw.
            byte[] Text(string t, int n) { var b = new byte[n]; Encoding.ASCII.GetBytes(t).CopyTo(b, 0); return b; }
            w.Write(1); w.Write(1);                                   // version 1, one device
            w.Write(7); w.Write((ushort)2); w.Write(Text("CANBOARD", 32)); w.Write((ushort)1);
            w.Write((ushort)0);                                       // channel 0
            w.Write((ushort)1);                                       // one Tx message
            // The fields of the message are written in the order the reader expects: a byte, ID
            // 0x123, length byte 8, cycle time 100 and -1.
            w.Write((byte)0); w.Write(0x123u); w.Write((byte)8); w.Write(100u); w.Write(-1);
            w.Write(Text("engine.dbc", 256)); w.Write(Text("EngineData", 32)); w.Write((byte)0);
            w.Write((ushort)0);                                       // no Rx message
            string file = Temp(".bin");
            File.WriteAllBytes(file, ms.ToArray());

            // Read returns 1 for this file and -1 for a missing one. The Rx result still holds the
            // device, with an empty Rx message list.
            Assert.Equal(1, CANdbCfgBinFileReader.Read(file, out CANdbCfg tx, out CANdbCfg rx));
            DevInfo dev = Assert.Single(tx.DevList);
            Assert.Equal("CANBOARD", dev.DeviceName);
            CANMsgInfo msg = dev.CANChList[0].CANdbList["Tx"].MsgList.Values.Single();
            // The tuple compares name, ID, cycle time and direction in one assertion.
            Assert.Equal(("EngineData", 0x123u, 100u, CANDirection.Tx), (msg.Name, msg.CANID, msg.CycleTime, msg.Direction));
            Assert.False(msg.UserDefCalcEnable);
            Assert.Empty(rx.DevList[0].CANChList[0].CANdbList["Rx"].MsgList);
            Assert.Equal(-1, CANdbCfgBinFileReader.Read(Temp(".missing"), out tx, out rx));
        }

        [Fact]
        public void CanSigInfoAndIoDevInfoFilesWriteAndReadBack()
        {
            var ds = new ModelInfoDataSet();
            ds.ModelInfo.AddModelInfoRow("model", "1.0");
            var sys = ds.SystemInfo.AddSystemInfoRow(0, "root");
            var sub = ds.SubSystemInfo.AddSubSystemInfoRow(0, "root", "root", -1, "", "");
            var blk = ds.BlockInfo.AddBlockInfoRow(0, sub, "Gain", "Gain", "Gain", sys, "", 0);
            ds.SignalInfo.AddSignalInfoRow(0, "label", "sig_a", sys, blk);
            var enm = ds.EnumInfo.AddEnumInfoRow(0, "Colors", 1);
            ds.EnumValue.AddEnumValueRow(0, 0, "Red", 3);
            ds.EnumValue.AddEnumValueRow(0, 1, "Blue", 7);

            foreach (string ext in new[] { CANSigInfoFile.EXTENSION, ".iodevinfo" })
            {
                string file = Temp(ext);
                // The same data set goes through both formats, and each is read back with its own
                // reader.
                Assert.Equal(0, ext == ".iodevinfo" ? IODevInfoFile.Write(file, ds) : CANSigInfoFile.Write(file, ds));
                ModelInfoDataSet read = ext == ".iodevinfo" ? IODevInfoFile.Read(file) : CANSigInfoFile.Read(file);
                Assert.Equal("model", read.ModelInfo[0].Name);
                var sig = Assert.Single(read.SignalInfo);
                Assert.Equal("sig_a", sig.Identifier);
                Assert.Equal("Gain", sig.BlockInfoRow.SLName);
                // SignalInfoCount must come back as 1, matching the one signal row linked to the
                // block.
                Assert.Equal(1, read.BlockInfo[0].SignalInfoCount);
                Assert.Equal(new[] { "Red", "Blue" }, new[] { read.EnumValue[0].Name, read.EnumValue[1].Name });
                // The enum values keep their order and their values of 3 and 7.
                Assert.Equal(7, read.EnumValue[1].Value);
            }
            Assert.Null(CANSigInfoFile.Read(Temp(".missing")));
        }

        [Fact]
        public void IOSigInfoFileWritesAndReadsBackWithLogicalIOLinks()
        {
            var info = new IOSigInfo();
            info.LogicalIOInfo.Rows.Add(0, "io/In1", 4, 2);
            info.SignalInfo.Rows.Add(0, "In1", "in1_id", "V", 0);
            info.ParameterInfo.Rows.Add(0, "Gain", "gain_id", "", "double", "", 0);

            string file = Temp(IOSigInfoFile.NAME);
            Assert.Equal(0, IOSigInfoFile.Write(file, info));
            // The file is written with IOSigInfoFile and read with SignalInfoFile, and the
            // signal's link to its logical I/O row must survive.
            IOSigInfo read = SignalInfoFile.Read(file);
            IOSigInfo.LogicalIOInfoRow io = read.SignalInfo[0].GetLogicalIOInfoRows()[0];
            Assert.Equal("io/In1", io.BlockPath);
            Assert.Equal(2, io.ElementIndex);
            Assert.Equal("double", read.ParameterInfo[0].DataType);

            // Writing null returns -1 rather than throwing.
            Assert.Equal(-1, IOSigInfoFile.Write(file, null));
            Assert.Null(IOSigInfoFile.Read(Temp(".missing")));
        }

        [Fact]
        public void DataLoaderRefusesPatternFilesItCannotRead()
        {
            var loader = new DataLoaderComponent();
            string csv = Temp(".csv");
            File.WriteAllText(csv, "Time,Ch1\r\n0,1\r\n");
            // The exact exception messages are compared, so changing their wording breaks these
            // checks. A CSV file and a missing MAT file give different messages.
            Assert.Equal("対応してないファイル形式です。", Assert.Throws<System.Exception>(() => loader.GetPatternFileInfo(csv)).Message);
            Assert.Equal("ファイルが存在しません。", Assert.Throws<System.Exception>(() => loader.GetPatternFileInfo(Temp(".mat"))).Message);
            loader.Dispose();
        }
    }
}

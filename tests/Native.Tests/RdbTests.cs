using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace NativeTests
{
    /// <summary>The RDB stand-in: one channel table for every process of the machine.</summary>
    public class RdbTests
    {
        public RdbTests() { NativeEnv.Ensure(); }

        [Fact]
        public void ChannelWrittenInOneProcessIsReadInAnother()
        {
            var rdb = new quatetra.remotedbVXIn(".");
            Assert.Equal(0, rdb.Set("SetPoint", 42.5));
            Assert.Equal("0 42.5", NativeEnv.Peer("rdb-get", "SetPoint"));

            Assert.Equal("0", NativeEnv.Peer("rdb-set", "Throttle", "7.25"));
            double d = 0;
            Assert.Equal(0, rdb.Get("Throttle", ref d));
            Assert.Equal(7.25, d);
        }

        [Fact]
        public void LookupFieldsAndErrorCodes()
        {
            var rdb = new quatetra.remotedbVXIn(".");
            double d = 0;
            Assert.Equal(-1, rdb.Get("NoSuchChannel", ref d));
            Assert.Equal(0, rdb.Set("EngineSpeed", 1500)); // an alias names its channel
            Assert.Equal(0, rdb.Get("Speed", ref d));
            Assert.Equal(1500, d);
            string s = "";
            Assert.Equal(0, rdb.Get("Speed", "Units Label", ref s));
            Assert.Equal("rpm", s);
            Assert.Equal(0, rdb.Get("Username", ref s)); // a string channel answers its text
            Assert.Equal("operator", s);
            Assert.Equal("Virtual String", rdb.GetChanType(rdb.GetChanTypeNum("Virtual String")));
            Assert.Contains("OilTemp", rdb.ListChannels());

            short type = 0, len = 0; int h = 0;
            Assert.Equal(-1, Rdb024.RDBGetHandle("Speed", "String Value", ref type, ref h)); // no text on a number channel
            Assert.Equal(16, Rdb024.RDBGetNumArrayFields("vCellPack"));
            Assert.Equal(0, Rdb024.RDBGetHandle("vCellPack[15]", "dEU", ref type, ref h));
            Assert.Equal(-1, Rdb024.RDBGetHandle("vCellPack[16]", "dEU", ref type, ref h));

            Assert.Equal(0, Rdb024.RDBGetHandleEx("vsSysProjectFolder", "String Value", ref type, ref len, ref h));
            Assert.Equal(3, type);
            int max = Rdb024.RDBGetLongStringMaxLen("vsSysProjectFolder");
            string longText = new string('x', 600);
            Assert.Equal(0, Rdb024.RDBWriteLongString(h, longText, max, 80));
            var sb = new StringBuilder(max);
            Assert.Equal(0, Rdb024.RDBReadLongString(h, sb, sb.Capacity, max, 80));
            Assert.Equal(longText, sb.ToString());

            Assert.Equal(0, Rdb024.RDBIsValidChanNameEx("New_Chan1", 4, null, 0));
            Assert.Equal(4, Rdb024.RDBIsValidChanNameEx(new string('a', 80), 4, null, 0));
            Assert.Equal(5, Rdb024.RDBIsValidChanNameEx("1abc", 4, null, 0));
            Assert.Equal(6, Rdb024.RDBIsValidChanNameEx("a b", 4, null, 0));

            // the names list the Console caches: MaxStrLength * channel count, tab separated
            var names = new StringBuilder(Rdb024.RDBGetMaxStrLength() * Rdb024.RDBGetNumChannels());
            int l = 0, n = 0;
            Assert.Equal(0, Rdb024.RDBListStrings32("Channel Name", names, ref l, ref n, names.Capacity, '\t'));
            Assert.Equal(n, names.ToString().Split('\t').Length);
        }

        [Fact]
        public void GlobalBufferKeepsTheNewestSamplesInTimeOrder()
        {
            Rdb024.GBMReleaseBuffer(Rdb024.GBMConnect("Test_GBM"));
            int inst = Rdb024.GBMCreateBuffer("Test_GBM", "Speed,Torque", 1, 0.1, 5);
            Assert.True(inst >= 0);
            Assert.Equal(-6, Rdb024.GBMCreateBuffer("Test_GBM", "Speed", 1, 0.1, 5));
            Assert.Equal(-2, Rdb024.GBMCreateBuffer("Other", "", 1, 0.1, 5));

            // 7 rows of (Speed, Torque) into a ring of 5, 0.1 s apart
            uint[] secs = new uint[7], nsecs = new uint[7];
            double[] vals = new double[14];
            for (int i = 0; i < 7; i++) { secs[i] = 1000 + (uint)(i / 10); nsecs[i] = (uint)(i % 10) * 100000000; vals[2 * i] = i; vals[2 * i + 1] = -i; }
            var p = new[] { GCHandle.Alloc(secs, GCHandleType.Pinned), GCHandle.Alloc(nsecs, GCHandleType.Pinned), GCHandle.Alloc(vals, GCHandleType.Pinned) };
            Assert.True(Rdb024.GBMWriteSamples(inst, 7, p[0].AddrOfPinnedObject(), p[1].AddrOfPinnedObject(), p[2].AddrOfPinnedObject()));
            foreach (var g in p) g.Free();

            Assert.Equal("-2 -3 -4 -5 -6", NativeEnv.Peer("gbm-read", "Test_GBM", "Torque"));

            int h = Rdb024.GBMReadChannelHandle(inst, "Speed");
            var buf = new Rdb024.GBMBufferElement[10];
            var pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
            int found = 0;
            Assert.True(Rdb024.GBMReadChannelSince(h, 1000, 400000000, 10, ref found, pin.AddrOfPinnedObject()));
            pin.Free();
            Assert.Equal(2, found);
            Assert.Equal(5.0, buf[0].dVal);
            Assert.Equal(500000000u, buf[0].ulTimeNSecs);
            Assert.Equal(-1, Rdb024.GBMReadChannelHandle(inst, "NoSuch"));

            Assert.True(Rdb024.GBMReleaseBuffer(inst));
            Assert.False(Rdb024.GBMIsValid(inst));
        }
    }
}

using System;
using System.IO;
using Console.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>Channel values as every panel reads them: RealtimeValue over the RDB stand-in.</summary>
    [Collection("env")]
    public class RealtimeValueTests
    {
        [Fact]
        public void ChannelValuesAndFieldsAreReadThroughTheSharedReaders()
        {
            string dir = Path.Combine(Path.GetTempPath(), "shared-tests-rdb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Each line holds a name, a channel type and then key=value fields. Speed has Decimal
            // Point=1 and High Limit=5000, and the first line sets up LimitStatus.
            File.WriteAllText(Path.Combine(dir, "channels.txt"),
                "LimitStatus, System, dEU=0\nSpeed, Analog Input, Units Label=rpm, Decimal Point=1, Low EU=0, High EU=6000, Has Limits=1, High Limit=5000\n" +
                "Operator, Virtual String, String Value=anna\n");
            Environment.SetEnvironmentVariable("RDB_DIR", dir);
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(dir, "channels.txt"));
            // The RDB directory and channel list must be set before connecting, since a zero
            // return is expected from this call.
            Assert.Equal(0, RDB.RDBConnect("."));

            var speed = RealtimeValue.Create("Speed");
            var op = RealtimeValue.Create("Operator");
            Assert.NotNull(speed);
            // A channel missing from the list gives null, not an object.
            Assert.Null(RealtimeValue.Create("NoSuchChannel"));
            Assert.Equal(0, RDB.RDBGetHandleWriteDouble("Speed", 1234.56));
            RealtimeValue.SharedDoubleReader.ReadMany();
            RealtimeValue.SharedStringReader.ReadMany();
            speed.OnUpdateData();
            op.OnUpdateData();

            double d = 0;
            Assert.True(speed.GetDisplayValue(ref d));
            Assert.Equal(1234.56, d, 3);
            // With Decimal Point=1, the value 1234.56 is shown as "1234.6". GetDisplayValue still
            // returns the unrounded number.
            Assert.Equal("1234.6", speed.Value);
            Assert.Equal("anna", op.Value);
            float high = 0;
            // The High Limit field of the channel file is read back as a float.
            Assert.True(speed.GetFieldValue(RealtimeValue.RTField.HIGH_LIMIT, ref high));
            Assert.Equal(5000f, high);
            Assert.Equal("High Limit", EnumDescriptionConverter.GetDescription(RealtimeValue.RTField.HIGH_LIMIT));

            // a falling value leaves the highest seen as the maximum
            Assert.Equal(0, RDB.RDBGetHandleWriteDouble("Speed", 1000));
            RealtimeValue.SharedDoubleReader.ReadMany();
            speed.OnUpdateData();
            // After 1234.56 and then 1000, the maximum stays 1234.56 and the minimum becomes 1000.
            Assert.Equal(1234.56, speed.DisplayValueMax, 3);
            Assert.Equal(1000, speed.DisplayValueMin, 3);
        }
    }
}

/*
 * Runs private MainThread handlers directly through reflection against a copy of the sample
 * Solution. The copy lives in a fresh temp folder. The constructor copies the sample and points
 * RDB_DIR, RDB_CHANNELS and ImportedAPI.SUPPORTDIR at that copy. It then calls PreInitialize,
 * Configuration.Initialize and MainThread.Initialize in that order, and both Initialize calls must
 * return false. Results are read back through RDB handles, and target traffic is captured by
 * replacing the private port field with a RealProxy. Private members are looked up by their string
 * names, so renaming them in MainThread breaks these tests at run time, not at compile time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Model;
using TorveVia.Interface.MAPort;
using Xunit;

namespace BrariVan.Tests
{
    /// <summary>
    /// The mailslot commands EXISTS, GETDRVPROP, RELOADPARAM and LOADTOTABLE as the main thread runs them, on the sample
    /// model with no target connected; answers go to the sample's RDB channels adxM1_0 (value) and adxM1_1 (status).
    /// Also the main loop's queue of parameter values the model reports, and its passes between the RDB channels and
    /// the target (a stand-in port that keeps what the driver sends and answers system-parameter reads as told).
    /// </summary>
    public class MailslotHandlerTests : IDisposable
    {
        /// <summary>
        /// A GUID-named parent folder keeps repeated or parallel runs apart. The path ends in
        /// Solution so that Dispose can delete the whole GUID folder through GetDirectoryName.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "brarivan-" + Guid.NewGuid().ToString("N"), "Solution");
        readonly MainThread mt;

        public MailslotHandlerTests()
        {
            // The sample is located relative to the test binaries' folder, two levels up and then
            // Model/sample, so the build output layout matters.
            string sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../Model/sample"));
            foreach (string f in Directory.GetFiles(Path.Combine(sample, "Solution"), "*", SearchOption.AllDirectories))
            {
                // Strips the sample prefix plus the ten characters of "/Solution/": with sample
                // "/a/sample", the file "/a/sample/Solution/rdb/x" gives Substring(19) = "rdb/x",
                // which becomes dir/rdb/x.
                string to = Path.Combine(dir, f.Substring(sample.Length + "/Solution/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // Both variables are set before the MainThread and Configuration are created, so
            // anything that reads them while starting sees the copied folder.
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(sample, "rdb_channels.txt"));
            ImportedAPI.SUPPORTDIR = dir;
            mt = new MainThread(new MainThreadArgs { MonitorSignals = new ConcurrentDictionary<string, MonitorInfo>(), MonitorParameters = new ConcurrentDictionary<string, MonitorInfo>() });
            mt.PreInitialize();
            var config = new Configuration();
            // Any setup call that fails throws here, in the constructor, so every test in the
            // class fails before its body runs.
            Assert.False(config.Initialize(configDrvPath: Path.Combine(dir, "config.drv"), driverName: "ADXPRTSComm1", debugMode: false));
            Assert.False(mt.Initialize(config));
        }

        public void Dispose()
        {
            // Runs before the delete, so the RDB connection is closed before the tree that holds
            // the rdb folder is removed.
            Console.Shared.RDB.RDBDisconnect();
            // Deletes the GUID folder, the parent of Solution. An IOException is swallowed so that
            // cleanup never fails a test.
            try { Directory.Delete(Path.GetDirectoryName(dir), true); } catch (IOException) { }
        }

        /// <summary>
        /// GetMethod matches by name alone: a wrong name gives null and then a
        /// NullReferenceException, and an overloaded handler throws AmbiguousMatchException.
        /// Exceptions thrown inside the handler arrive wrapped in TargetInvocationException.
        /// </summary>
        object Call(string handler, params object[] args) =>
            typeof(MainThread).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mt, args);

        /// <summary>
        /// Reads the channel's dEU property as a double. The value starts as NaN, so a read that
        /// writes nothing fails any numeric equality check; the return codes of both calls are
        /// ignored.
        /// </summary>
        static double Read(string channel)
        {
            short type = 0; int handle = -1; double value = double.NaN;
            Console.Shared.RDB.RDBGetHandle(channel, "dEU", ref type, ref handle);
            Console.Shared.RDB.RDBReadDouble(handle, ref value);
            return value;
        }

        /// <summary>
        /// Uses the same handle lookup as Read; tests use it to preset a status that a handler must
        /// overwrite.
        /// </summary>
        static void Write(string channel, double value)
        {
            short type = 0; int handle = -1;
            Console.Shared.RDB.RDBGetHandle(channel, "dEU", ref type, ref handle);
            Console.Shared.RDB.RDBWriteDouble(handle, ref value);
        }

        [Fact]
        public void Exists_AnswersWhetherTheModelHasTheVariable()
        {
            Call("CheckSigParamExists", "Model/Speed/o0", "adxM1_0", "adxM1_1");
            Assert.Equal(1, Read("adxM1_0"));
            Assert.Equal(0, Read("adxM1_1"));
            // Reuses the same channels, so the 0 read next can only come from this call
            // overwriting the earlier 1.
            Call("CheckSigParamExists", "Model/NoSuch", "adxM1_0", "adxM1_1");
            Assert.Equal(0, Read("adxM1_0"));
        }

        [Fact]
        public void GetDrvProp_AnswersAConfigurationProperty_UnknownNameIsAnError()
        {
            Call("GetDrvProp", "SamplingInterval", "adxM1_0", "adxM1_1");
            // Compared to six decimal places, which allows for the value passing through a double
            // channel.
            Assert.Equal(mt.Config.SamplingInterval, Read("adxM1_0"), 6);
            Assert.Equal(0, Read("adxM1_1"));
            Call("GetDrvProp", "NoSuchProperty", "adxM1_0", "adxM1_1");
            // For an unknown name only the status is checked; the value channel is not examined.
            Assert.Equal(-1, Read("adxM1_1"));
        }

        [Fact]
        public void GetDrvProp_TextIntoAStringChannel()
        {
            // The string channel is created inside this test, and the test requires a return code
            // of 0.
            Assert.Equal(0, Console.Shared.RDB.RDBAddChannelByType("vsDriverName", "Virtual String"));
            Call("GetDrvProp", "DriverName", "vsDriverName", "adxM1_1");
            var text = new System.Text.StringBuilder(64);
            Console.Shared.RDB.RDBGetHandleRead("vsDriverName", "String Value", text);
            Assert.Equal("ADXPRTSComm1", text.ToString());
            Assert.Equal(0, Read("adxM1_1"));
        }

        [Fact]
        public void ReloadParam_WithoutTarget_ReportsError()
        {
            // The status is preset to 1, so reading -1 afterwards proves that ReloadParam wrote
            // it.
            Write("adxM1_1", 1);
            Call("ReloadParam", "adxM1_1");
            Assert.Equal(-1, Read("adxM1_1"));
        }

        [Fact]
        public void LoadToTable_ListsTheModelsParametersInTheTable()
        {
            string table = Path.Combine(dir, "params.tbl");
            Call("LoadToTable", table, "adxM1_1", "true", null);
            string[] lines = File.ReadAllLines(table);
            // Each line must start with a parameter path followed by a tab; no line may start with
            // Model/Speed.
            Assert.Contains("Model/Control/Gain/Gain\t", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("Model/Speed"));
            // The table file is written, yet the status is still expected to read -1.
            Assert.Equal(-1, Read("adxM1_1"));
        }

        /// <summary>Lets a notification queue a parameter value the moment the main loop has copied the queue.</summary>
        sealed class QueueAfterCopy : ConcurrentDictionary<int, object>, IEnumerable<KeyValuePair<int, object>>
        {
            /// <summary>
            /// Must be set before any enumeration, because the enumerator invokes it
            /// unconditionally.
            /// </summary>
            public Action Copied;
            /// <summary>
            /// Only the generic interface is re-implemented, so only callers that enumerate through
            /// IEnumerable&lt;KeyValuePair&lt;int, object&gt;&gt;, such as LINQ copies, reach this
            /// code. The foreach inside binds to ConcurrentDictionary's public GetEnumerator, so it
            /// does not recurse.
            /// </summary>
            IEnumerator<KeyValuePair<int, object>> IEnumerable<KeyValuePair<int, object>>.GetEnumerator()
            {
                foreach (KeyValuePair<int, object> pair in this) yield return pair;
                // Reached only after the last pair has been yielded, that is, once the caller has
                // finished copying; a caller that stops early never triggers it.
                Copied();
            }
        }

        [Fact]
        public void ProcessParameters_AValueQueuedAfterTheCopyWaitsForTheNextPass()
        {
            var queue = new QueueAfterCopy();
            // The static lock object is fetched by field name, so the notification queues under
            // the same lock the MainThread uses.
            object notifyLock = typeof(MainThread).GetField("m_modelNotifyEventSyncObj", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Thread notification = null;
            // the model's notification handler queues under its lock, as OnMAModelParameterUpdatedEvent does
            queue.Copied = () =>
            {
                // AddOrUpdate stores 2.5 under key 7 whether or not the key already exists.
                notification = new Thread(() => { lock (notifyLock) queue.AddOrUpdate(7, 2.5, (key, old) => 2.5); });
                notification.Start();
                // The 500 ms bound lets the notification finish now, or finish after the caller
                // releases the lock if the caller holds it. An unbounded Join would deadlock
                // against a caller that holds the lock during the copy.
                notification.Join(500);
            };
            // Swaps the MainThread's private queue for this instance, so that ProcessParameters
            // enumerates it.
            typeof(MainThread).GetField("m_parametersToChannels", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mt, queue);
            Call("ProcessParameters");
            // Waits without a limit for a notification that may still have been blocked when
            // ProcessParameters returned.
            notification.Join();
            Assert.True(queue.TryGetValue(7, out object value), "the queued value was dropped");
            Assert.Equal(2.5, value);
        }
    
        /// <summary>The target as the driver's port reaches it: keeps the rows sent, answers GetSysParam with Reply.</summary>
        sealed class Target : RealProxy
        {
            /// <summary>
            /// Holds the first argument of each SetModelParam2 or SetSysParam call, in call order.
            /// </summary>
            public readonly List<Array> Sent = new List<Array>();
            /// <summary>
            /// Returned unchanged by every GetSysParam call; it stays null until a test sets it.
            /// </summary>
            public Array Reply;
            public Target() : base(typeof(IADXMAPort)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "SetModelParam2" || call.MethodName == "SetSysParam") Sent.Add((Array)call.Args[0]);
                else if (call.MethodName == "GetSysParam") result = Reply;
                else throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        Target Connect()
        {
            var target = new Target();
            // From here on, every call the MainThread makes on its port reaches Target.Invoke.
            typeof(MainThread).GetField("m_adxMAPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mt, (IADXMAPort)target.GetTransparentProxy());
            return target;
        }

        /// <summary>A Virtual String channel mapped to 8 elements of the target from remote index 100.</summary>
        MapInfo StringChannel(string name, Map.eRemoteType type)
        {
            Assert.Equal(0, Console.Shared.RDB.RDBAddChannelByType(name, "Virtual String"));
            // Seeded with "abc" so that the first pass has three characters to send.
            Assert.Equal(0, Console.Shared.RDB.RDBGetHandleWrite(name, "String Value", "abc"));
            var info = new MapInfo(name, "Model/Text", type, 0, 8, false, Map.MapStatusEnum.Connected, "") { RemoteIndex = 100 };
            Call("CreateMapInfo", info, type);
            return info;
        }

        /// <summary>
        /// Formats a two-column array with lower bounds of 1 as index=value pairs; rows {100,97}
        /// and {101,98} give "100=97 101=98".
        /// </summary>
        static string Rows(Array rows) => string.Join(" ", Enumerable.Range(1, rows.GetLength(0)).Select(r => rows.GetValue(r, 1) + "=" + rows.GetValue(r, 2)));

        [Fact]
        public void ChannelsToParameters_AStringChannelThatCannotBeReadLeavesTheTargetsTextAsItIs()
        {
            Target target = Connect();
            MapInfo text = StringChannel("vsText", Map.eRemoteType.Parameter);
            mt.Config.MappingParameters.Add(text);
            Call("ProcessChannelsToParameters");
            // Each character is sent as its code, with 'a' = 97, 'b' = 98 and 'c' = 99. The
            // remaining five of the eight rows are padded with 0.
            Assert.Equal("100=97 101=98 102=99 103=0 104=0 105=0 106=0 107=0", Rows(target.Sent.Single()));
            // the channel leaves the RDB: its text can no longer be read
            Assert.Equal(0, Console.Shared.RDB.RDBRemoveChannel("vsText"));
            // After the channel is removed, this pass must send nothing, and StringValue keeps the
            // last text read.
            Call("ProcessChannelsToParameters");
            Assert.Single(target.Sent);
            Assert.Equal("abc", text.StringValue);
        }
    
        [Fact]
        public void SystemParametersGet_AReplyWithFewerRowsThanMappedEndsThePass()
        {
            Target target = Connect();
            foreach (string[] map in new[] { new[] { "adxM1_0", "OverrunErrorCount" }, new[] { "adxM1_2", "StepProcessTime" } })
                mt.Config.MappingSystemParametersGet.Add(new SettingInfo(new MapInfo(map[0], map[1], Map.eRemoteType.SystemGet, 0, 1, false, Map.MapStatusEnum.Connected, "")));
            // The reply built below uses the first map's RemoteIndex as it stands after this call.
            Call("SetSystemParametersGet");
            // the target answers the first of the two only
            target.Reply = Array.CreateInstance(typeof(object), new[] { 1, 2 }, new[] { 1, 1 });
            target.Reply.SetValue(mt.Config.MappingSystemParametersGet[0].RemoteIndex, 1, 1);
            target.Reply.SetValue(4.0, 1, 2);
            // The pass must return false when the reply has one row for two maps, yet the row it
            // does have still reaches adxM1_0 as 4.
            Assert.False((bool)Call("ProcessSystemParametersGet"));
            Assert.Equal(4, Read("adxM1_0"));
        }
    }
}

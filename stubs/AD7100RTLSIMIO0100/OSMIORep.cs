// Stand-in for the DSP-access COM server AD7100RTLSIMIO0100 (coclass OSMIORep with its system collection, model
// systems and simulation models) that TorveVia's ADXDSPAccessor (025) reaches the real-time DSP through. No DSP
// board is reachable from this machine: the board is kept in memory by this process, one per target address.
// Adding a system loads the rtmodule named in the system info: its variables are the signals and parameters of
// the model info file beside it (<rtmodule>.info), its checksum, date and path are served as the system
// parameters the port compares. The model it runs is the one the target stand-in (stubs/hosts/target) runs:
// the first signal is the time since Run, every other signal is param[0] * time + param[1].
// Compiled into TorveVia beside 025's interop declarations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace AD7100RTLSIMIO0100
{
    public class OSMIORep : ISMIORepDisp, CIMSSMLib.ISMIORepDisp
    {
        private readonly SystemCollection m_systems = new SystemCollection();

        public string Identifier => "OSMIORep";

        public object Systems => m_systems;

        private class SystemCollection : ISMSystemCollectionDisp
        {
            private readonly List<ModelSystem> m_list = new List<ModelSystem>();

            public int Count => m_list.Count;

            public object Add(object in_vSystemInfo, object in_vBefore, object in_vAfter)
            {
                // the system info: rows of property name and value
                var info = new Dictionary<string, object>();
                Array a = (Array)in_vSystemInfo;
                for (int r = a.GetLowerBound(0); r <= a.GetUpperBound(0); r++)
                {
                    info[Convert.ToString(a.GetValue(r, a.GetLowerBound(1)))] = a.GetValue(r, a.GetLowerBound(1) + 1);
                }

                string address = Convert.ToString(info["TargetIPAddress"]);
                string rtModule = Convert.ToString(info["RTModuleFileName"]);
                if (!File.Exists(rtModule))
                {
                    throw new COMException("Cannot load the rtmodule " + rtModule,
                        (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_CANT_LOAD_RTMODULE);
                }

                object targetPath;
                info.TryGetValue("RTModulePath", out targetPath);
                ModelSystem system = new ModelSystem(address, Dsp.Load(address, rtModule, targetPath as string));
                m_list.Add(system);
                return system;
            }

            public void Remove(object in_vIndex)
            {
                ModelSystem system = (ModelSystem)Item(in_vIndex);
                m_list.Remove(system);
                system.Board.Release();
            }

            public object Item(object in_vIndex)
            {
                ModelSystem system = in_vIndex is string
                    ? m_list.Find(s => s.Name == (string)in_vIndex)
                    : Convert.ToInt32(in_vIndex) >= 1 && Convert.ToInt32(in_vIndex) <= m_list.Count ? m_list[Convert.ToInt32(in_vIndex) - 1] : null;
                if (system == null)
                {
                    throw new COMException("No DSP system " + in_vIndex + " is connected.",
                        (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                }
                return system;
            }

            public IEnumerator GetEnumerator() => m_list.GetEnumerator();
        }

        private class ModelSystem : ISMSystemDisp
        {
            public ModelSystem(string name, Dsp board)
            {
                Name = name;
                Board = board;
            }

            public string Name { get; }

            public Dsp Board { get; }

            public int ExecutionMode
            {
                get { return Board.ExecMode; }
                set { Board.SetMode(value); }
            }

            public object Model => Board;

            /// <summary>A 1-based list of system parameter indexes in, rows of index and value out.</summary>
            public object GetParam(object in_vIOParamTagTypeArray)
            {
                Array indexes = (Array)in_vIOParamTagTypeArray;
                Array result = Array.CreateInstance(typeof(object), new[] { indexes.Length, 2 }, new[] { 1, 1 });
                int row = 1;
                foreach (object index in indexes)
                {
                    result.SetValue(index, row, 1);
                    result.SetValue(Board.GetSystemParam(Convert.ToInt32(index)), row, 2);
                    row++;
                }
                return result;
            }

            public void SetParam(object in_vIOParamTagTypeArray)
            {
                Array rows = (Array)in_vIOParamTagTypeArray;
                for (int r = rows.GetLowerBound(0); r <= rows.GetUpperBound(0); r++)
                {
                    Board.SetSystemParam(Convert.ToInt32(rows.GetValue(r, rows.GetLowerBound(1))),
                        rows.GetValue(r, rows.GetLowerBound(1) + 1));
                }
            }
        }

        /// <summary>The DSP board of one target address with the model it has loaded.</summary>
        private class Dsp : ISMModelDisp
        {
            private const int k_run = 0, k_init = 3;
            private const int k_checksum0 = 1034701010, k_modDate = 1034701014, k_keepRTModuleAtRemove = 1031701016,
                k_isConnected = 1038701017, k_rtModulePath = 1038701020, k_systemCodeVersion = 1031701025;

            private static readonly Dictionary<string, Dsp> s_boards = new Dictionary<string, Dsp>();

            private readonly Dictionary<int, object> m_sysParams = new Dictionary<int, object>();
            private readonly SortedDictionary<int, double> m_params = new SortedDictionary<int, double>();
            private readonly List<int> m_signals = new List<int>();
            private readonly Stopwatch m_clock = new Stopwatch();
            private string m_rtModule;

            public int ExecMode { get; private set; } = k_init;

            /// <summary>
            /// The board of the address with the rtmodule loaded: a board that still holds this rtmodule (its
            /// system removed with KeepRTModuleAtRemove set, or another client's) keeps it and its state.
            /// </summary>
            public static Dsp Load(string address, string rtModule, string targetPath)
            {
                lock (s_boards)
                {
                    Dsp board;
                    if (!s_boards.TryGetValue(address, out board))
                    {
                        s_boards[address] = board = new Dsp();
                    }
                    if (board.m_rtModule != rtModule)
                    {
                        board.LoadModel(rtModule, targetPath);
                    }
                    return board;
                }
            }

            /// <summary>Removing the system unloads the model unless KeepRTModuleAtRemove is set.</summary>
            public void Release()
            {
                lock (s_boards)
                {
                    if (Convert.ToInt32(GetSystemParam(k_keepRTModuleAtRemove)) == 0)
                    {
                        m_rtModule = null;
                        SetMode(k_init);
                    }
                }
            }

            private void LoadModel(string rtModule, string targetPath)
            {
                m_params.Clear();
                m_signals.Clear();
                m_sysParams.Clear();
                string[] checksum = new string[0];
                string infoFile = Path.ChangeExtension(rtModule, ".info");
                if (File.Exists(infoFile))
                {
                    // the model info: "Parameter { Index n ..." and "Signal { Index n ..." blocks
                    string text = File.ReadAllText(infoFile);
                    foreach (Match m in Regex.Matches(text, @"\b(Parameter|Signal)\s*\{\s*Index\s+(\d+)"))
                    {
                        int index = int.Parse(m.Groups[2].Value);
                        if (m.Groups[1].Value == "Parameter") m_params[index] = 0;
                        else m_signals.Add(index);
                    }
                    Match sum = Regex.Match(text, @"ModelChecksum[ \t]+([^\r\n]*)");
                    checksum = sum.Success ? sum.Groups[1].Value.Trim().Split(',') : checksum;
                }
                m_signals.Sort();
                for (int i = 0; i < checksum.Length && i < 4; i++)
                {
                    m_sysParams[k_checksum0 + i] = double.Parse(checksum[i].Trim().TrimEnd('L'), CultureInfo.InvariantCulture);
                }
                m_sysParams[k_modDate] = File.GetLastWriteTimeUtc(rtModule).ToOADate();
                m_sysParams[k_rtModulePath] = string.IsNullOrEmpty(targetPath) ? "/home/and/rtmodule" : targetPath;
                m_sysParams[k_systemCodeVersion] = 0x0001000A;
                m_sysParams[k_isConnected] = 1;
                m_rtModule = rtModule;
                SetMode(k_init);
            }

            public object GetSystemParam(int index)
            {
                lock (this)
                {
                    object value;
                    return m_sysParams.TryGetValue(index, out value) ? value : 0;
                }
            }

            public void SetSystemParam(int index, object value)
            {
                lock (this) m_sysParams[index] = value;
            }

            /// <summary>Run starts the model's clock, Pause holds it, Init resets it.</summary>
            public void SetMode(int mode)
            {
                lock (this)
                {
                    if (mode == k_run) m_clock.Start();
                    else m_clock.Stop();
                    if (mode == k_init) m_clock.Reset();
                    ExecMode = mode;
                }
            }

            public object DataIndexes { get; set; }

            public object MonitorTHDataIndexes { get; set; }

            // the board collects no monitor or storage data for uploads
            public object MonitorTHDataContainers => null;

            public object StorageDataContainers => null;

            /// <summary>The values of the signals DataIndexes names, at one instant.</summary>
            public object GetCurrentData()
            {
                lock (this)
                {
                    double time = m_clock.Elapsed.TotalSeconds;
                    double gain = Param(0), offset = Param(1);
                    Array indexes = (Array)DataIndexes ?? new int[0];
                    Array result = Array.CreateInstance(typeof(double), new[] { indexes.Length }, new[] { 1 });
                    int i = 1;
                    foreach (object index in indexes)
                    {
                        int signal = Convert.ToInt32(index);
                        if (!m_signals.Contains(signal))
                        {
                            throw new COMException("No signal " + signal + " in the model.",
                                (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                        }
                        result.SetValue(signal == m_signals[0] ? time : gain * time + offset, i++);
                    }
                    return result;
                }
            }

            /// <summary>Rows of parameter index (column 1) in, the same rows with the value in column 2 out.</summary>
            public object GetModelParam(object in_vModelParamIndexArray)
            {
                lock (this)
                {
                    Array rows = (Array)in_vModelParamIndexArray;
                    int first = rows.GetLowerBound(1);
                    Array result = Array.CreateInstance(typeof(object), new[] { rows.GetLength(0), 2 }, new[] { 1, 1 });
                    for (int r = 0; r < rows.GetLength(0); r++)
                    {
                        int index = Convert.ToInt32(rows.GetValue(rows.GetLowerBound(0) + r, first));
                        result.SetValue(index, r + 1, 1);
                        result.SetValue(ParamAt(index), r + 1, 2);
                    }
                    return result;
                }
            }

            public void SetModelParam(object in_vModelParamIndexArray)
            {
                lock (this)
                {
                    Array rows = (Array)in_vModelParamIndexArray;
                    int first = rows.GetLowerBound(1);
                    for (int r = rows.GetLowerBound(0); r <= rows.GetUpperBound(0); r++)
                    {
                        int index = Convert.ToInt32(rows.GetValue(r, first));
                        ParamAt(index);
                        m_params[index] = Convert.ToDouble(rows.GetValue(r, first + 1));
                    }
                }
            }

            private double ParamAt(int index)
            {
                double value;
                if (!m_params.TryGetValue(index, out value))
                {
                    throw new COMException("No parameter " + index + " in the model.",
                        (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                }
                return value;
            }

            private double Param(int n)
            {
                int i = 0;
                foreach (double value in m_params.Values)
                {
                    if (i++ == n) return value;
                }
                return 0;
            }
        }
    }

    /// <summary>The model's data containers (monitor and storage uploads), by number or name.</summary>
    public interface OIMSDataContainers
    {
        object Item(object in_vIndex);
    }

    public interface OIMSDataContainer
    {
        object DataCollection { get; }

        object GetContAttribute(int in_nAttributeID);
    }

    public interface OIMSDataCollection
    {
        object Item(object in_vIndex);
    }

    public interface OIMSData
    {
        object ArrayData { get; }
    }
}

namespace TorveVia.MAPort
{
    /// <summary>
    /// The kinds of change the DSP server's converter notifies (first element of its change array).
    /// </summary>
    public enum ModelNotifyChangeType
    {
        NT_UPLOADCURRENTDATA = 1,
        NT_UPLOADDATAMONITORTH,
        NT_EXECMODECHANGED,
        NT_RTMODULEREDOWNLOADED,
        NT_EVENTOUT,
        NT_COMDUMPFRAME,
        NT_ENCDECEVENTACTION,
        NT_SEQSTART,
        NT_SEQFINISH,
        NT_MAXCLIENTCONNECTIONSREACHED,
        NT_CONNECTIONLOST,
    }
}

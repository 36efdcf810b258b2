// Stand-in for the DSP-access COM server AD7100RTLSIMIO0100 (coclass OSMIORep with its system collection, model
// systems and simulation models) that TorveVia's ADXDSPAccessor (025) reaches the real-time DSP through. The DSP
// board and the real-time target are one machine: the board is kept by this process, one per target address, and
// the model it runs is the target stand-in's (stubs/hosts/target), reached over the target's command and event
// ports (051 ClientController, 042 ModelAccessClient) at the address of the system info. Adding a system connects
// to the target and loads the rtmodule named in the system info: its variables are the signals and parameters of
// the model info file beside it (<rtmodule>.info), its checksum, date and path are served as the system
// parameters the port compares. Execution modes, parameter values and current signal values are the target's.
// Compiled into TorveVia beside 025's interop declarations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.ModelAccessor;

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

                object targetPath, clientId;
                info.TryGetValue("RTModulePath", out targetPath);
                info.TryGetValue("ClientID", out clientId);
                ModelSystem system = new ModelSystem(address, Dsp.Load(address, rtModule, targetPath as string, Convert.ToInt32(clientId)));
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

        /// <summary>The DSP board of one target address with the model it has loaded and runs on the target.</summary>
        private class Dsp : ISMModelDisp
        {
            private const int k_init = 3, k_targetWait = 2;
            private const int k_checksum0 = 1034701010, k_modDate = 1034701014, k_keepRTModuleAtRemove = 1031701016,
                k_isConnected = 1038701017, k_rtModulePath = 1038701020, k_systemCodeVersion = 1031701025;

            private static readonly Dictionary<string, Dsp> s_boards = new Dictionary<string, Dsp>();

            private readonly Dictionary<int, object> m_sysParams = new Dictionary<int, object>();
            private readonly List<int> m_params = new List<int>();
            private readonly List<int> m_signals = new List<int>();
            private ClientController m_client;
            private ModelAccessClient m_target;
            private string m_rtModule;
            private int m_mode = k_init;

            /// <summary>
            /// The target's mode; while it is the one the board set, the board's name of it (Init and Halt both
            /// leave the target waiting).
            /// </summary>
            public int ExecMode
            {
                get
                {
                    lock (this)
                    {
                        int mode = (int)m_target.GetExecMode();
                        return mode == Math.Min(m_mode, k_targetWait) ? m_mode : mode;
                    }
                }
            }

            /// <summary>
            /// The board of the address with the rtmodule loaded: a board that still holds this rtmodule (its
            /// system removed with KeepRTModuleAtRemove set, or another client's) keeps it and its state.
            /// The board connects to the target again as the client given.
            /// </summary>
            public static Dsp Load(string address, string rtModule, string targetPath, int clientId)
            {
                lock (s_boards)
                {
                    Dsp board;
                    if (!s_boards.TryGetValue(address, out board))
                    {
                        s_boards[address] = board = new Dsp();
                    }
                    board.Connect(address, (ClientController.ClientType)clientId);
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

            private void Connect(string address, ClientController.ClientType clientId)
            {
                lock (this)
                {
                    m_client?.DisConnect();
                    m_client = new ClientController { Type = clientId };
                    try
                    {
                        m_client.Connect(IPAddress.Parse(address));
                    }
                    catch (Exception e) when (e is SocketException || e is FormatException || e is ArgumentNullException)
                    {
                        throw new COMException("Cannot connect to the target " + address + ": " + e.Message,
                            (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_CONNECT_CMD_SOCKET);
                    }
                    m_target = new ModelAccessClient(m_client);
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
                        (m.Groups[1].Value == "Parameter" ? m_params : m_signals).Add(index);
                    }
                    Match sum = Regex.Match(text, @"ModelChecksum[ \t]+([^\r\n]*)");
                    checksum = sum.Success ? sum.Groups[1].Value.Trim().Split(',') : checksum;
                }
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

            /// <summary>Run, Pause and Halt are the target's modes; Init leaves the target waiting too.</summary>
            public void SetMode(int mode)
            {
                lock (this)
                {
                    if (m_target.SetExecMode((NordaTec.TcNgi.Components.ModelAccessor.ExecMode)Math.Min(mode, k_targetWait)) != Status.Success)
                    {
                        throw new COMException("The target refused the execution mode " + mode + ".",
                            (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                    }
                    m_mode = mode;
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
                    Array indexes = (Array)DataIndexes ?? new int[0];
                    Array result = Array.CreateInstance(typeof(double), new[] { indexes.Length }, new[] { 1 });
                    byte[] values = indexes.Length > 0 ? m_target.GetCurrentData() : null;
                    int i = 1;
                    foreach (object index in indexes)
                    {
                        int signal = Convert.ToInt32(index);
                        if (!m_signals.Contains(signal) || values == null || (signal + 1) * 8 > values.Length)
                        {
                            throw new COMException("No signal " + signal + " in the model.",
                                (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                        }
                        result.SetValue(BitConverter.ToDouble(values, signal * 8), i++);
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
                    int[] indexes = new int[rows.GetLength(0)];
                    for (int r = 0; r < indexes.Length; r++)
                    {
                        indexes[r] = ParamAt(Convert.ToInt32(rows.GetValue(rows.GetLowerBound(0) + r, first)));
                    }
                    byte[] values = m_target.GetModelParam(indexes) ?? Refused();
                    for (int r = 0; r < indexes.Length; r++)
                    {
                        result.SetValue(indexes[r], r + 1, 1);
                        result.SetValue(BitConverter.ToDouble(values, r * 8), r + 1, 2);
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
                    int[] indexes = new int[rows.GetLength(0)];
                    byte[] values = new byte[indexes.Length * 8];
                    for (int r = 0; r < indexes.Length; r++)
                    {
                        indexes[r] = ParamAt(Convert.ToInt32(rows.GetValue(rows.GetLowerBound(0) + r, first)));
                        BitConverter.GetBytes(Convert.ToDouble(rows.GetValue(rows.GetLowerBound(0) + r, first + 1))).CopyTo(values, r * 8);
                    }
                    if (m_target.SetModelParam(indexes, values) != 0) Refused();
                }
            }

            private int ParamAt(int index)
            {
                if (!m_params.Contains(index))
                {
                    throw new COMException("No parameter " + index + " in the model.",
                        (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
                }
                return index;
            }

            private static byte[] Refused()
            {
                throw new COMException("The target refused the parameters.",
                    (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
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

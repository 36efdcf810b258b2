using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;

using Model;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.MAPort;
using System.IO;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Core;
using System.Net;

namespace TorveVia.MAPort
{
    /// <summary>
    /// Accessor class of the DSP on XPC-Target.
    /// </summary>
    public class ADXDSPAccessor
    {
        /// <summary>
        /// Both arguments are passed by ref, so a subscriber's changes to the change type or the
        /// error code flow back to whoever raised the event.
        /// </summary>
        public delegate void ConverterNotifyChangedEventHandler(ref object io_pvChangeType, ref int io_pnError);
        /// <summary>
        /// Raised only through Converter_NotifyChanged, which drops the notification while no
        /// simulation model is held.
        /// </summary>
        public event ConverterNotifyChangedEventHandler ConverterNotifyChanged;

        /// <summary>
        /// Subscribers get the indexes as received, plus values decoded as long or ulong for 64-bit
        /// integer parameters and as double otherwise; the value is null for an index that
        /// ModelCore does not know.
        /// </summary>
        public delegate void ModelParameterUpdatedEventHanlder(int[] indexes, object[] values);
        /// <summary>
        /// Raised from ModelParameterUpdatedEvent each time the ModelAccess client reports changed
        /// parameters.
        /// </summary>
        public event ModelParameterUpdatedEventHanlder ModelParameterUpdated;

        /// <summary>
        /// Target中生成ファイル名
        /// </summary>
        private const string k_insModErrFileName = "insmoderr.txt";
        /// <summary>
        /// OSMIORepの変更処理で使用する排他制御のオブジェクト
        /// ModelSystemやSimModelはOSMIORepから作られるので同じ排他制御オブジェクトを使う
        /// </summary>
        private readonly object m_simModelLockObj = new object();
        /// <summary>
        /// Guards GetSysParam and SetSysParam on m_modelSystem. It is a separate object from
        /// m_simModelLockObj, so a system-parameter call does not wait behind a model data read.
        /// </summary>
        private readonly object m_modelSysLockObj = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="ADXDSPAccessor"/> class.
        /// </summary>
        /// <param name="log">The log manager.</param>
        /// <param name="config">The configuration.</param>
        public ADXDSPAccessor(ILog log, IADXConfiguration config)
        {
            // The log may be null; every logging call in this class goes through ?., so a null log
            // only silences output.
            this.Log = log;
            // AddCIMSSystem and the ModelAccess connect path read this configuration without a
            // null check, so Connect needs it to be non-null.
            this.ADXConfiguration = config;
        }

        #region For ADX
        /// <summary>
        /// Created by ConstructSMIORep; m_tIORep holds the same object cast to a second interface.
        /// </summary>
        private AD7100RTLSIMIO0100.OSMIORep m_ioRep;
        #endregion

        #region For General
        private CIMSSMLib.ISMIORepDisp m_tIORep;
        /// <summary>
        /// Taken from the repository. It is null before ConstructSMIORep and after DestructSMIORep,
        /// which makes Count 0 and IsCIMSConnected false.
        /// </summary>
        private AD7100RTLSIMIO0100.ISMSystemCollectionDisp m_modelSystems;
        /// <summary>
        /// Set by AddCIMSSystem; SetExecuteMode replaces it with item 1 of the collection.
        /// </summary>
        private AD7100RTLSIMIO0100.ISMSystemDisp m_modelSystem;
        /// <summary>
        /// The model of m_modelSystem, set when AddCIMSSystem succeeds. Most data methods use it
        /// without a null check, so they need a successful Connect first.
        /// </summary>
        private AD7100RTLSIMIO0100.ISMModelDisp m_simModel;
        private VCIIMSCBConverterLib.cVCIIMSCBConverter m_converter;
        #endregion

        #region For ModelAccess Protocol
        /// <summary>
        /// Created only in ConnectTcNgiModelAccessClient; its Connected state feeds
        /// IsTcNgiConnected.
        /// </summary>
        private ClientController m_ClientController;
        /// <summary>
        /// Built on m_ClientController once that connects; the byte-packed branches and the
        /// parameter-update subscription depend on it.
        /// </summary>
        private ModelAccessClient m_ModelAccessClient;
        #endregion

        #region Property

        public ILog Log { get; private set; }

        public IADXConfiguration ADXConfiguration { get; private set; }

        /// <summary>
        /// Provides ExtensionFlag and the index-to-setting maps that the byte decoders use to find
        /// data types; set at the start of Connect and cleared by Disconnect.
        /// </summary>
        public Model.Core ModelCore { get; private set; }

        /// <summary>
        /// 64bit整数型をサポートしているか
        /// true:サポートしている
        /// </summary>
        public bool IsSupported64BitInt { get { return false; } }

        /// <summary>
        /// ipcoreの接続数を返す。
        /// </summary>
        public int Count => m_modelSystems == null ? 0 : m_modelSystems.Count;

        /// <summary>
        /// すべてのTargetに接続されている
        /// </summary>
        public bool IsConnected => IsCIMSConnected && IsTcNgiConnected;

        public bool IsCIMSConnected => m_modelSystems != null && m_modelSystems.Count > 0 && m_modelSystem != null && m_simModel != null;

        public bool IsTcNgiConnected => m_ModelAccessClient != null && m_ClientController != null && m_ClientController.Connected;

        /// <summary>
        /// Read from the target during Connect; stays null when adding the system failed or the
        /// read returned nothing.
        /// </summary>
        public SystemCodeVersion SystemCodeVersion { get; private set; }

        #region ADX wapper property

        public Array DataIndexes
        {
            get
            {
                // Without a model the getter returns null instead of throwing.
                if (m_simModel == null)
                {
                    return null;
                }
                return m_simModel.DataIndexes as Array;
            }

            set
            {
                // The setter takes the same lock that GetCurrentData holds around its swap and
                // restore, so a new selection from another thread cannot land in between.
                lock (m_simModelLockObj)
                {
                    // Without a model the assignment is dropped with no error.
                    if (m_simModel != null) m_simModel.DataIndexes = value;
                }
            }
        }

        public Array MonitorTHDataIndexes
        {
            get
            {
                // Same null-without-model rule as DataIndexes.
                if (m_simModel == null)
                {
                    return null;
                }
                return m_simModel.MonitorTHDataIndexes as Array;
            }

            set
            {
                lock (m_simModelLockObj)
                {
                    if (m_simModel != null) m_simModel.MonitorTHDataIndexes = value;
                }
            }
        }

        public AD7100RTLSIMIO0100.OIMSDataContainers MonitorTHDataContainers
        {
            get
            {
                // The as cast also gives null when the model returns some other container type.
                return m_simModel?.MonitorTHDataContainers as AD7100RTLSIMIO0100.OIMSDataContainers;
            }
        }

        public AD7100RTLSIMIO0100.OIMSDataContainers StorageDataContainers
        {
            get
            {
                // Null without a model or when the returned object is not an OIMSDataContainers.
                return m_simModel?.StorageDataContainers as AD7100RTLSIMIO0100.OIMSDataContainers;
            }
        }

        #endregion ADX wapper property

        #endregion Property

        #region Method

        /// <summary>
        /// Creates the DSP server's repository object and takes its system collection.
        /// </summary>
        public void ConstructSMIORep()
        {
            // This must run before Connect, because AddCIMSSystem calls Add on m_modelSystems
            // without checking for null.
            m_ioRep = new AD7100RTLSIMIO0100.OSMIORep();
            m_tIORep = (CIMSSMLib.ISMIORepDisp)m_ioRep;
            m_modelSystems = (AD7100RTLSIMIO0100.ISMSystemCollectionDisp)m_tIORep.Systems;
        }

        /// <summary>
        /// Releases the DSP server's repository object and what was taken from it.
        /// </summary>
        public void DestructSMIORep()
        {
            // Clears the references in reverse order of how they were obtained. It does not remove
            // the system from the collection; RemoveCIMSSystem does that, called from Disconnect.
            m_simModel = null;
            m_modelSystem = null;
            m_modelSystems = null;
            m_tIORep = null;
            m_ioRep = null;
        }

        /// <summary>
        /// Connect to target for ADX and ADXTB.
        /// </summary>
        /// <returns></returns>
        public bool Connect(Model.Core modelCore)
        {
            // Returns whether the system was added. The version read and check still run after a
            // failed add, and each of them logs and returns without a system or version.
            bool ret = false;

            Log?.LogMessage(LogLevel.Trace, "Call " + MethodInfo.GetCurrentMethod().Name);

            try
            {
                // Stored first because CheckSystemCodeVersion reads ExtensionFlag from it and the
                // byte decoders look up data types through it.
                this.ModelCore = modelCore;

                ret = AddCIMSSystem();

                // This read goes through m_modelSystem, so it only gives a version after
                // AddCIMSSystem succeeded.
                GetSystemCodeVersion(); // Get system code version.
                // A null modelCore throws here, after the system has already been added; the catch
                // below logs the exception and rethrows it.
                CheckSystemCodeVersion(ModelCore.ExtensionFlag);

                return ret;
            }
            catch (Exception e)
            {
                Log?.LogMessage(LogLevel.Error, "Exception connect to target: " + e.ToString());
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the target's module-load errors reach the log
                // even when Connect throws.
                LogInsModErr();
            }
        }

        /// <summary>
        /// Disconnect from target for ADXTB.
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            bool ret = false;

            Log?.LogMessage(LogLevel.Trace, "Call " + MethodInfo.GetCurrentMethod().Name);

            // Disconnect from target
            ret = RemoveCIMSSystem();

            // Cleared after the removal so that a later Connect has to read the version again.
            this.SystemCodeVersion = null; // clear the system code version.

            this.ModelCore = null;

            return ret;
        }

        public void SetExecuteMode(ExecMode executeMode)
        {
            // With no systems the call returns and the mode is not set, with no error or log.
            if (m_modelSystems == null || m_modelSystems.Count == 0)
            {
                return;
            }

            // Needs m_tIORep from ConstructSMIORep. It reads the collection again and takes the
            // item at index 1, which replaces m_modelSystem, so only that one system gets the new
            // mode.
            m_modelSystems = (AD7100RTLSIMIO0100.ISMSystemCollectionDisp)m_tIORep.Systems;

            m_modelSystem = (AD7100RTLSIMIO0100.ISMSystemDisp)m_modelSystems.Item(1);

            // The enum is cast straight to an integer, so ExecMode values must equal the numeric
            // codes the system uses.
            m_modelSystem.ExecutionMode = (Int32)executeMode;
        }

        /// <summary>
        /// Returns Error when no system is held, not the Stop default. Otherwise the raw integer is
        /// cast to ExecMode even when it matches no named member.
        /// </summary>
        public ExecMode GetExecutionMode()
        {
            ExecMode ret = ExecMode.Stop;

            if (m_modelSystem != null)
            {
                ret = (ExecMode)m_modelSystem.ExecutionMode;
            }
            else
            {
                ret = ExecMode.Error;
            }

            return ret;
        }

        public Array GetSysParam(Array dataIndexes)
        {
            Array ret = null;

            lock (m_modelSysLockObj)
            {
                // m_modelSystem must be set, as after a successful Connect. GetSystemCodeVersion
                // shows the shape used: a 1-based one-dimensional index array goes in, and each
                // value comes back at column 2 of the result.
                ret = (Array)m_modelSystem.GetParam(dataIndexes);
            }

            return ret;
        }

        public void SetSysParam(Array dataIndexes)
        {
            lock (m_modelSysLockObj)
            {
                // Uses the same system lock as GetSysParam, so a set and a get on the system never
                // overlap.
                m_modelSystem.SetParam(dataIndexes);
            }
        }

        /// <summary>
        /// Reads current signal values, first swapping in dataIndexes when it is given; a null
        /// argument reads with the model's existing selection.
        /// </summary>
        public Array GetCurrentData(Array dataIndexes)
        {
            Array ret = null;
            object backup = null;
            lock (m_simModelLockObj)
            {
                try
                {
                    if (dataIndexes != null)
                    {
                        // The old selection is saved before it is overwritten so the finally block
                        // can put it back.
                        backup = m_simModel.DataIndexes;
                        m_simModel.DataIndexes = dataIndexes;
                    }

                    ret = m_simModel.GetCurrentData() as Array;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(e.ToString());
                    // Logged to the diagnostics trace and rethrown; the finally block still
                    // restores the selection before the exception leaves.
                    throw e;
                }
                finally
                {
                    // 元に戻しておく
                    if (backup != null)
                    {
                        // Restored while the lock is still held, so the DataIndexes setter on
                        // other threads never sees the temporary selection in effect.
                        m_simModel.DataIndexes = backup;
                    }
                }
            }
            return ret;
        }

        public Array GetModelParam(Array dataIndexes)
        {
            Array ret = null;

            lock (m_simModelLockObj)
            {
                // The result is two-dimensional and 1-based; GetModelParam2 reads each value from
                // column 2 of it.
                ret = (Array)m_simModel.GetModelParam(dataIndexes);
            }

            return ret;
        }

        /// <summary>
        /// Writes index/value rows in chunks of at most parameterMaxCount rows. For example, 250
        /// rows with a maximum of 100 are sent as chunks of 100, 100 and 50.
        /// </summary>
        public void SetModelParam(Array dataIndexes, int parameterMaxCount)
        {
            lock (m_simModelLockObj)
            {
                // Number of rows; each row is an index in column 1 and a value in column 2.
                int num = dataIndexes.GetLength(0);

                // parameterMaxCount must be positive: when it is 0 and there is at least one row,
                // the division below throws.
                if (num > parameterMaxCount)
                {
                    int divideNum = 1;
                    // What does number of divisions become.
                    divideNum = num / parameterMaxCount;

                    // Rounds the chunk count up: 250 / 100 gives 2, and 250 > 200 makes it 3.
                    if (num > divideNum * parameterMaxCount)
                    {
                        divideNum++;
                    }

                    int MaxRow = parameterMaxCount;
                    int MaxColumn = 2;

                    for (int i = 0; i < divideNum; i++)
                    {
                        // Only the last chunk can come up short; in the example, the third chunk
                        // gets 250 - 200 = 50 rows.
                        if ((parameterMaxCount * (i + 1)) > num)
                        {
                            MaxRow = num - (parameterMaxCount * i);
                        }

                        Int32[] bounds = { MaxRow, MaxColumn };
                        Int32[] startIndices = { 1, 1 };
                        // Each chunk gets the same 1-based, two-column layout as the input.
                        Array devidedArray = Array.CreateInstance(typeof(object), bounds, startIndices);

                        // Copying treats the two-column array as one row-major sequence starting
                        // at 1, so chunk i starts at element 2 * max * i + 1. In the example the
                        // chunks start at 1, 201 and 401 and copy 200, 200 and 100 elements.
                        Array.Copy(dataIndexes, (parameterMaxCount * i * MaxColumn) + 1, devidedArray, 1, (bounds[0] * bounds[1]));

                        // Without a model every chunk is skipped, with no error.
                        m_simModel?.SetModelParam(devidedArray);
                    }
                }
                else
                {
                    m_simModel?.SetModelParam(dataIndexes);
                }
            }
        }

        /// <summary>
        /// Returns one value per selected signal in a 0-based object array. On the COM path every
        /// value is a double; on the byte path each value is decoded by its own data type.
        /// </summary>
        public object[] GetCurrentData2(Array dataIndexes)
        {
            object ret = null;
            object[] ret2 = new object[] { };

            lock (m_simModelLockObj)
            {
                if (IsSupported64BitInt)
                {
                    try
                    {
                        if (dataIndexes != null)
                        {
                            // Same temporary swap as GetCurrentData, with the saved selection kept
                            // in ret for the finally block.
                            ret = m_simModel.DataIndexes;
                            m_simModel.DataIndexes = dataIndexes;
                        }

                        // The reply packs the values back to back, each taking the byte size of
                        // its own data type.
                        var b = m_ModelAccessClient.GetCurrentData();
                        if (b != null)
                        {
                            // 各次元のByteサイズ分コピーしながら変換
                            var offset = 0;
                            // Read after the swap, so the sizes follow the requested indexes; the
                            // selection is 1-based, hence i + 1 below.
                            Array sdi = this.DataIndexes;
                            int sdiLength = sdi != null ? sdi.Length : 0;
                            ret2 = new object[sdiLength];
                            for (var i = 0; i < sdiLength; i++)
                            {
                                var dim = (int)sdi.GetValue(i + 1);

                                var dt = ModelBasicInfo.SimDataType.Null;
                                // An index not found in the signal map keeps the Null type.
                                if (ModelCore.AllSignalSettingInfoIndexList.TryGetValue(dim, out SettingInfo sg))
                                {
                                    dt = ((Map)sg).SimDataType;
                                }

                                var sz = GetCurrentDataByteSize(dt);
                                // Types of size 0, Null among them, use no bytes and leave null in
                                // ret2. For Double, Int16 and Boolean the values start at offsets
                                // 0, 8 and 10, for 11 bytes in total.
                                if (sz >= 1)
                                {
                                    // Byte列を次元のByteサイズにして、Byte配列を生成
                                    byte[] chb = new byte[sz];
                                    System.Buffer.BlockCopy(b, offset, chb, 0, sz);

                                    var c = ByteToNumericValue(chb, dt);
                                    ret2[i] = c;

                                    offset += sz;
                                }

                            }

                            // If the bytes used differ from the reply length, the types and the
                            // reply do not line up, and the call fails instead of returning
                            // shifted values.
                            if (offset != b.Length)
                            {
                                throw new InvalidDataException($"Invalid byte size: Expected {offset} bytes, GetCurrentData {b.Length} bytes.");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError(e.ToString());
                        throw e;
                    }
                    finally
                    {
                        // 元に戻しておく
                        if (ret != null)
                        {
                            // Restores the selection saved before the swap.
                            m_simModel.DataIndexes = ret;
                        }
                    }
                }
                else
                {
                    // The nested lock on the same object succeeds because Monitor locks are
                    // reentrant for the thread that holds them.
                    Array currentData = GetCurrentData(dataIndexes);
                    int n = currentData.GetLength(0);
                    ret2 = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        // The COM result is 1-based, so element i + 1 fills slot i.
                        ret2[i] = Convert.ToDouble(currentData.GetValue(i + 1));
                    }
                }
            }
            return ret2;
        }

        /// <summary>
        /// Reads parameter values for rows whose column 1 holds the index. The byte path decodes by
        /// data type, and the COM path turns each value into a double.
        /// </summary>
        public object[] GetModelParam2(Array dataIndexes)
        {
            object[] ret2 = new object[] { };

            lock (m_simModelLockObj)
            {
                if (IsSupported64BitInt)
                {
                    var di = dataIndexes.GetLength(0);
                    int[] dis = new int[di];
                    for (int i = 0; i < di; i++)
                    {
                        // Only the indexes in column 1 are sent; column 2 is ignored on this path.
                        dis[i] = (int)dataIndexes.GetValue(i + 1, 1);
                    }

                    // Unlike current data, every parameter takes a fixed 8-byte slot whatever its
                    // type.
                    var b = m_ModelAccessClient.GetModelParam(dis);

                    if (b != null)
                    {
                        ret2 = new object[di];
                        for (int i = 0; i < di; i++)
                        {
                            var dt = ModelBasicInfo.SimDataType.Null;
                            if (ModelCore.AllParamSettingInfoIndexList.TryGetValue(dis[i], out SettingInfo sg))
                            {
                                dt = ((Map)sg).SimDataType;
                            }

                            byte[] chb = new byte[8];
                            // Slot i starts at i * 8; the third parameter, for example, is bytes
                            // 16 to 23.
                            Buffer.BlockCopy(b, i * 8, chb, 0, 8);

                            var a = ByteToNumericValue(chb, dt);

                            ret2[i] = a;
                        }
                    }
                }
                else
                {
                    Array modelParam = GetModelParam(dataIndexes);
                    int n = modelParam.GetLength(0);
                    ret2 = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        // Values come from column 2 of the 1-based result.
                        ret2[i] = Convert.ToDouble(modelParam.GetValue(i + 1, 2));
                    }
                }
            }

            return ret2;
        }

        /// <summary>
        /// パラメータをTargetPCへ設定
        /// </summary>
        /// <param name="dataIndexes">パラメータ情報</param>
        /// <param name="parameterMaxCount">一度に設定可能なパラメータ最大数</param>
        public void SetModelParam2(Array dataIndexes, int parameterMaxCount)
        {
            // The byte path sends all rows in one call and ignores parameterMaxCount; the COM path
            // passes the rows unchanged to the chunked SetModelParam.
            lock (m_simModelLockObj)
            {
                if (IsSupported64BitInt)
                {
                    // dataIndexを送信用にCast
                    var di = dataIndexes.GetLength(0);
                    int[] dis = new int[di];
                    // Eight bytes per parameter, the same fixed slot size used by GetModelParam2.
                    byte[] bs = new byte[di * 8];
                    for (int i = 0; i < dataIndexes.GetLength(0); i++)
                    {
                        dis[i] = (int)dataIndexes.GetValue(i + 1, 1);
                        var d = dataIndexes.GetValue(i + 1, 2);

                        var dt = ModelBasicInfo.SimDataType.Null;
                        if (ModelCore.AllParamSettingInfoIndexList.TryGetValue(dis[i], out SettingInfo sg))
                        {
                            dt = ((Map)sg).SimDataType;
                        }

                        // NumericValueToByte always gives eight bytes, so slot i covers bytes i *
                        // 8 to i * 8 + 7.
                        Buffer.BlockCopy(NumericValueToByte(d, dt), 0, bs, i * 8, 8);

                    }

                    // Byte配列に変換
                    m_ModelAccessClient.SetModelParam(dis, bs);
                }
                else
                {
                    // Int64のcastもしない、Objecte型に64bit以上の数も格納できるのでそのまま渡す
                    SetModelParam(dataIndexes, parameterMaxCount);
                }
            }
        }

        /// <summary>
        /// Modelデータ格納ディレクトリのパスからVC フォルダのパスを得る
        /// </summary>
        /// <param name="configDrvPath"></param>
        private static string GetTargetVCFolder(string configDrvPath)
        {
            // Takes the name of the folder that directly contains configDrvPath. For a path such
            // as D:\Models\ProjA\cfg.drv, the {0} becomes ProjA.
            return string.Format("/home/and/vcrproject/{0}/VC", Path.GetFileName(Path.GetDirectoryName(configDrvPath)));
        }

        /// <summary>
        /// Decodes from the start of data by type. Values of 32 bits or fewer are widened to
        /// double, while 64-bit integers stay long or ulong because a double cannot hold every such
        /// value exactly.
        /// </summary>
        private static object ByteToNumericValue(byte[] data, ModelBasicInfo.SimDataType dataType)
        {
            object ret = null;
            switch (dataType)
            {
                case ModelBasicInfo.SimDataType.Double:
                    ret = BitConverter.ToDouble(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.Single:
                    ret = (double)BitConverter.ToSingle(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_INT64:
                    ret = BitConverter.ToInt64(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_UINT64:
                    ret = BitConverter.ToUInt64(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.Int32:
                    ret = (double)BitConverter.ToInt32(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.UInt32:
                    ret = (double)BitConverter.ToUInt32(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_INT16:
                    ret = (double)BitConverter.ToInt16(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_UINT16:
                    ret = (double)BitConverter.ToUInt16(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_INT8:
                    // The byte is reinterpreted as signed, so 0xFF gives -1.
                    ret = (double)(sbyte)data[0];
                    break;
                case ModelBasicInfo.SimDataType.SS_UINT8:
                    ret = (double)data[0];
                    break;
                case ModelBasicInfo.SimDataType.Boolean:
                    // The raw byte is returned as a number, so any nonzero byte gives a nonzero
                    // value rather than exactly 1.
                    ret = (double)data[0];
                    break;
                default:
                    // Unknown types are read as a double, which needs at least eight bytes in
                    // data.
                    ret = BitConverter.ToDouble(data, 0);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Encodes one parameter value for an 8-byte slot; a null value throws
        /// ArgumentNullException.
        /// </summary>
        private static byte[] NumericValueToByte(object value, ModelBasicInfo.SimDataType dataType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            byte[] bs = new byte[8];
            bs.Initialize();

            switch (dataType)
            {
                case ModelBasicInfo.SimDataType.SS_INT64:
                    // These are unboxing casts, so the boxed object must be exactly an Int64 or a
                    // UInt64, or InvalidCastException is thrown.
                    bs = BitConverter.GetBytes((Int64)value);
                    break;
                case ModelBasicInfo.SimDataType.SS_UINT64:
                    bs = BitConverter.GetBytes((UInt64)value);
                    break;
                default:
                    // Every other type must arrive as a boxed double; a boxed int, for example,
                    // throws InvalidCastException here.
                    bs = BitConverter.GetBytes((double)value);
                    break;
            }


            return bs;
        }

        /// <summary>
        /// Matches the fixed 8-byte slots of pushed updates: only 64-bit integer types are decoded
        /// as integers, and every other type is read as a full double.
        /// </summary>
        private static object ByteToNumericValueForModelParameterUpdated(byte[] data, ModelBasicInfo.SimDataType dataType)
        {
            object ret = null;

            switch (dataType)
            {
                case ModelBasicInfo.SimDataType.SS_INT64:
                    ret = BitConverter.ToInt64(data, 0);
                    break;
                case ModelBasicInfo.SimDataType.SS_UINT64:
                    ret = BitConverter.ToUInt64(data, 0);
                    break;
                default:
                    ret = BitConverter.ToDouble(data, 0);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Byte width of each type in a packed current-data reply; Null and unlisted types give 0,
        /// which GetCurrentData2 treats as taking no bytes.
        /// </summary>
        private static int GetCurrentDataByteSize(ModelBasicInfo.SimDataType dataType)
        {
            switch (dataType)
            {
                case ModelBasicInfo.SimDataType.Double:
                    return 8;

                case ModelBasicInfo.SimDataType.Single:
                    return 4;

                case ModelBasicInfo.SimDataType.SS_INT64:
                case ModelBasicInfo.SimDataType.SS_UINT64:
                    return 8;

                case ModelBasicInfo.SimDataType.Int32:
                case ModelBasicInfo.SimDataType.UInt32:
                    return 4;

                case ModelBasicInfo.SimDataType.SS_INT16:
                case ModelBasicInfo.SimDataType.SS_UINT16:
                    return 2;

                case ModelBasicInfo.SimDataType.SS_INT8:
                case ModelBasicInfo.SimDataType.SS_UINT8:
                case ModelBasicInfo.SimDataType.Boolean:
                    return 1;

                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Adds the CIMS system.
        /// </summary>
        /// <returns></returns>
        private bool AddCIMSSystem()
        {
            // Builds the connection arguments from the configuration, adds a new system to the
            // collection, and keeps that system and its model; returns false when nothing was
            // added.
            Log?.LogMessage(LogLevel.Trace, string.Format("Call {0}", MethodInfo.GetCurrentMethod().Name));

            bool ret = false;

            string TargetVCFolder = null;

            // For systems other than ADX, TargetVCFolder stays null, and that null is what gets
            // passed as the RTModulePath value.
            if (ADXConfiguration.IsADXSystem) // ADXの場合
            {
                TargetVCFolder = GetTargetVCFolder(ADXConfiguration.ConfigDrvPath);
            }

            // IPコア生成の引数
            Int32[] bounds = { 7, 2 };
            Int32[] startIndices = { 1, 1 };

            // 1-based 7 x 2 array: column 1 holds a property name and column 2 its value.
            Array dataArray = Array.CreateInstance(typeof(object), bounds, startIndices);

            dataArray.SetValue("TargetIPAddress", 1, 1);                                               //ipコアのストリングプロパティ名
            dataArray.SetValue(ADXConfiguration.RemoteServer, 1, 2);                                   //対象IPコアのネットワーク上のアドレスを格納
            dataArray.SetValue("RTModuleFileName", 2, 1);                                              //ipコアのストリングプロパティ名
            dataArray.SetValue(Path.Combine(ADXConfiguration.LocalModelFolderPath, ADXConfiguration.RTModuleName), 2, 2);     //モデル実行モジュール名
            dataArray.SetValue("SlotNumber", 3, 1);                                                    //ipコアのストリングプロパティ名
            dataArray.SetValue(3, 3, 2);                                                                //スロット番号

            dataArray.SetValue("MiccodeFileName", 4, 1);                                               //ipコアのストリングプロパティ名
            dataArray.SetValue("/home/and/microcode/ad7121special.ldr", 4, 2);                          //ドメインコードモジュール名（Targetローカルディレクトリ上のファイル）

            dataArray.SetValue("RTModulePath", 5, 1);                                                  //ipコアのストリングプロパティ名
            dataArray.SetValue(TargetVCFolder, 5, 2);                                                   //モデル格納ディレクトリパス名(Targetローカル上)

            dataArray.SetValue("ClientID", 6, 1);                                                      //ipコアのストリングプロパティ名
            // PortNum is passed as an int client ID; ConnectTcNgiModelAccessClient casts the same
            // setting to ClientController.ClientType.
            dataArray.SetValue((int)ADXConfiguration.PortNum, 6, 2);

            dataArray.SetValue("VMOnly", 7, 1);                                                        //ipコアのストリングプロパティ名
            dataArray.SetValue(ADXConfiguration.IsVMOnly, 7, 2);                        //DSPを使用しないVM

            // 新規TargetIPコアを生成して、ISMSystemテーブルに追加。
            m_modelSystem = (AD7100RTLSIMIO0100.ISMSystemDisp)m_modelSystems.Add(dataArray, Missing.Value, Missing.Value);

            // On failure m_simModel is not assigned, so IsCIMSConnected stays false.
            if (m_modelSystem == null || m_modelSystems.Count == 0)
            {
                ret = false;
            }
            else
            {
                // Taken only after the add succeeded.
                m_simModel = (AD7100RTLSIMIO0100.ISMModelDisp)m_modelSystem.Model;

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Removes the CIMS system.
        /// </summary>
        /// <returns></returns>
        private bool RemoveCIMSSystem()
        {
            // Removes the system whose key is the configured RemoteServer; when no system exists,
            // it only logs that the target is already disconnected.
            Log?.LogMessage(LogLevel.Trace, string.Format("Call {0}", MethodInfo.GetCurrentMethod().Name));

            var ret = false;
            try
            {
                if (m_modelSystems != null && m_modelSystems.Count > 0)
                {
                    // モデルをアンロード
                    m_modelSystems.Remove(ADXConfiguration.RemoteServer);
                    m_modelSystem = null;
                    m_simModel = null;
                    Log?.LogMessage(LogLevel.Info, "Disconnected from target");
                }
                else
                {
                    Log?.LogMessage(LogLevel.Info, "The target has already been disconnected.");
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. Because the nulling lines were skipped,
                // m_modelSystem and m_simModel keep their values.
                Log?.LogMessage(LogLevel.Error, "Exception while disconnecting from target: " + ex.Message);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Gets the system code version.
        /// </summary>
        private void GetSystemCodeVersion()
        {
            // Cleared first so that every early return below leaves null behind instead of an old
            // version.
            this.SystemCodeVersion = null; // clear first.

            if (m_modelSystem == null || m_modelSystems == null || m_modelSystems.Count == 0)
            {
                Log?.LogMessage(LogLevel.Warn, "Model system is null: skip getting SystemCodeVersion.");
                return;
            }

            Int32[] bounds = { 1 };
            Int32[] startIndices = { 1 };
            Array paramArray = Array.CreateInstance(typeof(Object), bounds, startIndices);
            // The request holds a single index; the reply's value for it is read below.
            paramArray.SetValue(1031701025, 1);
            Array ret = GetSysParam(paramArray);
            if (ret == null)
            {
                Log?.LogMessage(LogLevel.Error, "Failed to get SystemCodeVersion: returned array is null.");
                return;
            }

            if (ret.Length < 1)
            {
                Log?.LogMessage(LogLevel.Error, "Failed to get SystemCodeVersion: returned array has no elements.");
                return;
            }

            // The value is at row 1, column 2 of the reply and is converted to Int64 before it is
            // wrapped.
            Int64 val = Convert.ToInt64(ret.GetValue(1, 2));

            this.SystemCodeVersion = new SystemCodeVersion(val);
        }

        /// <summary>
        /// Check if there is a mismatch in the system code version.
        /// </summary>
        /// <param name="extensionFlag">64-bit integer support flag in ModelInfo.bin</param>
        private void CheckSystemCodeVersion(int extensionFlag)
        {
            if (this.SystemCodeVersion == null)
            {
                Log?.LogMessage(LogLevel.Warn, "SystemCodeVersion is null");
                return;
            }

            // An extension flag of 3 means the model info declares 64-bit integer support.
            bool infoSupported = (extensionFlag == 3);

            bool targetSupported = this.SystemCodeVersion.IsSupported64BitInt;

            // The two flags are only logged; a mismatch throws nothing and changes no mode.
            Log?.LogMessage(
                LogLevel.Info,
                $"64-bit integer support flag: Info={infoSupported}, Target={targetSupported}.");
        }

        /// <summary>
        /// ModelAccessプロトコルでターゲットに接続する。
        /// </summary>
        /// <returns></returns>
        private bool ConnectTcNgiModelAccessClient()
        {
            // Connects the ModelAccess client to RemoteServer and subscribes to parameter-update
            // pushes; returns false when the address does not parse or the connection fails.
            Log?.LogMessage(LogLevel.Trace, "Call " + MethodInfo.GetCurrentMethod().Name);

            bool ret = false;

            m_ClientController = new ClientController();
            m_ClientController.Type = (ClientController.ClientType)ADXConfiguration.PortNum;
            // Only a literal IP address parses here; a host name goes to the failure branch.
            if (IPAddress.TryParse(ADXConfiguration.RemoteServer, out IPAddress ip))
            {
                m_ClientController.Connect(ip);

                if (m_ClientController.Connected)
                {
                    ret = true;
                    m_ModelAccessClient = new ModelAccessClient(m_ClientController);
                    // After this subscription, updates pushed by the target arrive in
                    // ModelParameterUpdatedEvent.
                    m_ModelAccessClient.ModelParameterUpdatedEventHandler += this.ModelParameterUpdatedEvent;
                }
                else
                {
                    // The controller object stays assigned but is not connected, so
                    // IsTcNgiConnected stays false.
                    ret = false;
                    Log?.LogMessage(LogLevel.Error, $"Failed to Connect 64 bit target: {ADXConfiguration.RemoteServer}");
                }
            }
            else
            {
                ret = false;
                Log?.LogMessage(LogLevel.Error, $"Failed to Parse IP Address: {ADXConfiguration.RemoteServer}");
            }
            return ret;
        }

        /// <summary>
        /// ModelAccessプロトコルでターゲットから切断する
        /// </summary>
        /// <returns></returns>
        private bool DisconnectTcNgiModelAccessClient()
        {
            Log?.LogMessage(LogLevel.Trace, "Call " + MethodInfo.GetCurrentMethod().Name);

            var ret = false;
            try
            {
                if (m_ClientController != null)
                {
                    // モデルをアンロード
                    m_ClientController.DisConnect();
                    // The handler is removed before the references are dropped, so no update
                    // reaches this instance after it disconnects.
                    m_ModelAccessClient.ModelParameterUpdatedEventHandler -= this.ModelParameterUpdatedEvent;
                    m_ModelAccessClient = null;
                    m_ClientController = null;
                    Log?.LogMessage(LogLevel.Info, "Disconnected from 64 bit target");
                }
            }
            catch (Exception ex)
            {
                Log?.LogMessage(LogLevel.Error, "Exception while disconnecting from target: " + ex.Message);
                ret = true;
            }
            return ret;
        }

        /// <summary> Target側で変換された insmoderr.txt をテスターログに出力する。
        /// </summary>
        private void LogInsModErr()
        {
            try
            {
                // The file is looked for in the local model folder, not on the target.
                var insModErrFilePath = Path.Combine(ADXConfiguration.LocalModelFolderPath, k_insModErrFileName);
                if (File.Exists(insModErrFilePath))
                {
                    foreach (var l in File.ReadAllLines(insModErrFilePath))
                    {
                        Log?.LogMessage(LogLevel.Error, "insmoderr.txt: " + l);
                    }
                }
            }
            catch (Exception ex)
            {
                // Caught here because this method runs in Connect's finally block, where an
                // exception would replace the one Connect is passing on.
                Log?.LogMessage(LogLevel.Error, ex.ToString());
            }
        }
        private void Converter_NotifyChanged(ref object io_pvChangeType, ref int io_pnError)
        {
            // The notification is forwarded only while a model is held.
            if (m_simModel == null)
            {
                return;
            }

            ConverterNotifyChanged?.Invoke(ref io_pvChangeType, ref io_pnError);
        }

        /// <summary>
        /// Decodes a pushed update from the ModelAccess client, with one 8-byte slot per index, and
        /// raises ModelParameterUpdated.
        /// </summary>
        private void ModelParameterUpdatedEvent(int[] indexes, byte[] dataBytes)
        {
            var c = indexes.Length;
            var values = new object[c];
            for (var i = 0; i < c; i++)
            {
                var dim = indexes[i];
                // An index missing from the parameter map leaves null at its position in values.
                if (ModelCore.AllParamSettingInfoIndexList.TryGetValue(dim, out SettingInfo setinfo))
                {
                    var dt = ((Map)setinfo).SimDataType;

                    // 受け取ったパラメータ数 × 8 byte　長さの配列を切り出す。型ごとのバイト長換算はやらない。
                    var dataByte = new byte[8];

                    // Slot i starts at i * 8; for indexes [10, 11], index 11 is decoded from bytes
                    // 8 to 15.
                    Buffer.BlockCopy(dataBytes, i * 8, dataByte, 0, 8);
                    var value = ByteToNumericValueForModelParameterUpdated(dataByte, dt);
                    values[i] = value;
                }
            }

            // The indexes array is passed on as received, so it lines up position by position with
            // values.
            this.ModelParameterUpdated?.Invoke(indexes, values);
        }

        #endregion Method
    }
}

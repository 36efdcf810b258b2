using TorveVia.Interface.Common;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Implementation.Testbench.Common.SignalGenerator.Interfaces;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using ASAM.XIL.Interfaces.Testbench.TestbenchFactory;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.Common.Signal;
using NordaTec.ASAM.XIL.Server.Helper;
using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.DataLoader.Components.DataLoaderComponent;
using NordaTec.TcNgi.Components.DataLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    /// <summary>
    /// Manager of DataLoader
    /// </summary>
    public class DataLoaderManager : IDisposable
    {
        /// <summary>
        /// Log class
        /// </summary>
        private ILog m_log = null;

        /// <summary>
        /// Main thread
        /// </summary>
        private MAPort.MAPort m_mainThread = null;

        /// <summary>
        /// Instance of DataLoader
        /// </summary>
        private DataLoaderWrapper m_dataLoaderWrapper = null;

        /// <summary>
        /// List of the transfer index used
        /// </summary>
        private List<int> m_transferIndexList = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log">Log class</param>
        /// <param name="mainThread">mainThread</param>
        public DataLoaderManager(ILog log, MAPort.MAPort mainThread)
        {
            // Transfer indexes in use are tracked per manager, and only for the lifetime of this
            // instance.
            m_log = log;
            m_mainThread = mainThread;
            m_transferIndexList = new List<int>();
            try
            {
                // initialize the folder
                FileHelper.DeleteDirectory(ServerEnvironment.StimulationDirPath);
                Directory.CreateDirectory(ServerEnvironment.StimulationDirPath);
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Open a connection to DataLoaderComponent
        /// </summary>
        /// <exception cref="TorveViaPortException">Failed to initialize</exception>
        /// <returns>True is success, False is failure</returns>
        public bool Connect()
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.Connect", false);

            this.m_dataLoaderWrapper = new DataLoaderWrapper(this.m_log);
            this.m_dataLoaderWrapper.Initialize();

            // A negative target version means the target is unreachable or incompatible. The
            // wrapper is dropped before throwing, so later calls on this manager hit a null
            // wrapper.
            if (m_dataLoaderWrapper.GetTargetVersion(m_mainThread.CalneNixConfig.RemoteServer) < 0)
            {
                // failure
                this.m_dataLoaderWrapper = null;

                string msg = "Failed to create dataloader. Could not connect or to wrong version of target.";

                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.ERROR, msg, false);
                throw new TorveViaPortException(TestbenchPortExceptionFactory.Create_eCOMMON_PORT_CONFIGURATION_FAILED(), msg);
            }

            // Events are hooked only after a successful version check. Dispose unhooks them when
            // the wrapper exists.
            this.m_dataLoaderWrapper.EndPlay += M_dataLoaderWrapper_EndPlay;
            this.m_dataLoaderWrapper.EndPreTransfer += M_dataLoaderWrapper_EndPreTransfer;

            return true;
        }

        /// <summary>
        /// Remove the used transfer index
        /// </summary>
        /// <param name="index">used transfer index</param>
        public void RemoveBusyTransferIndex(int index)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_MIDDLE, "Call DataLoaderManager.RemoveBusyTransferIndex", false);
            this.m_transferIndexList.Remove(index);
        }

        /// <summary>
        /// Start to transfer
        /// </summary>
        /// <param name="args">List of StartTransferArgs to transfer</param>
        public void StartTransfer(List<StartTransferArg2> args)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.StartTransfer", false);
            try
            {
                // The transfers run one at a time, in list order, on a pool thread. Wait wraps any
                // failure in an AggregateException, so ex.Message is the aggregate's message
                // rather than the inner one.
                Task.Run(() =>
                {
                    foreach (StartTransferArg2 arg in args)
                    {
                        m_dataLoaderWrapper.StartTransfer(arg);
                    }
                }).Wait();
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.ERROR, ex.Message + " " + ex.StackTrace, false);
                throw TestbenchPortExceptionFactory.Create_eCOMMON_LOADTOTARGET_FAILED(ex.Message);
            }
        }

        /// <summary>
        /// Start to play
        /// </summary>
        /// <param name="indexs">transfer index list for the first play</param>
        /// <exception cref="TestbenchPortException"></exception>
        public void StartPlay(List<int> indexs)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.StartPlay", false);
            try
            {
                // The first index is required both to start play and, below, to confirm that the
                // target has begun reading.
                if (indexs.Count < 1)
                {
                    throw TestbenchPortExceptionFactory.Create_eCOMMON_START_FAILED("There is no first index to start with");
                }

                Task.Run(() =>
                {
                    // start all
                    this.m_dataLoaderWrapper.StartPlay(indexs);
                }).Wait();

                // The start is confirmed only while the simulation is running. Otherwise the
                // target would not consume data and the wait would always time out.
                if (m_mainThread.State == MAPortState.eSIMULATION_RUNNING)
                {
                    var cts = new CancellationTokenSource();
                    // The 5000 ms limit covers the whole polling loop. The loop polls every 10 ms
                    // until the target has read at least one sample of the first transfer.
                    cts.CancelAfter(5000);

                    int firstIndex = indexs.First();
                    var task = Task.Run(() =>
                    {
                        // confirm stimulate has started
                        long count = this.m_dataLoaderWrapper.GetTargetReadCount(firstIndex);
                        while (count <= 0)
                        {
                            cts.Token.ThrowIfCancellationRequested();
                            Thread.Sleep(10);
                            count = this.m_dataLoaderWrapper.GetTargetReadCount(firstIndex);
                        }
                    });

                    try
                    {
                        // Wait(token) stops waiting when the token is cancelled even if the
                        // polling task is blocked inside GetTargetReadCount. The task may keep
                        // running in the background after the timeout.
                        task.Wait(cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        throw new Exception("Timeout occurred waiting for stimulus start.");
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.ERROR, ex.Message + " " + ex.StackTrace, false);
                throw TestbenchPortExceptionFactory.Create_eCOMMON_START_FAILED(ex.Message);
            }
        }

        /// <summary>
        /// Stop to play
        /// </summary>
        /// <param name="transferIndex">transfer index</param>
        public void StopTransfer(int transferIndex)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.StopTransfer", false);
            this.m_dataLoaderWrapper.StopTransfer(transferIndex);
        }

        /// <summary>
        /// Get transfer log of DataLoader
        /// </summary>
        /// <param name="transferIndex">transfer index</param>
        /// <returns>transfer logs</returns>
        public List<string> GetTransferLog(int transferIndex)
        {
            return this.m_dataLoaderWrapper.GetTransferLog(transferIndex);
        }

        /// <summary>
        /// Get pattern file information.
        /// </summary>
        /// <param name="filePath">Pattern file path for information</param>
        /// <returns>Pattern file information</returns>
        public object GetPatternFileInfo(string filePath)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.GetPatternFileInfo", false);
            return m_dataLoaderWrapper.GetPatternFileInfo(filePath);
        }

        /// <summary>
        /// Convert to DataLoader StartTransfer Arguments
        /// </summary>
        /// <param name="signalDescriptionSet">Signal description set</param>
        /// <param name="assignments">Variable to Signal</param>
        /// <returns>Dictionary of SegmentSignalDescription in SignalDescriptionSet and list of StartTransferArg2.</returns>
        public Dictionary<ISegmentSignalDescription, List<StartTransferArg2>> ConvertToStartTransferArgs2(ISignalDescriptionSet signalDescriptionSet, IDictionary<IVariableRef, string> assignments)
        {
            m_log?.LogMessage(TorveVia.Interface.Enum.Log.LogLevel.DEBUG_LOW, "Call DataLoaderManager.GetPatternFileInfo", false);
            var dictionaryArgs = new Dictionary<ISegmentSignalDescription, List<StartTransferArg2>>();
            // This list is shared by every recursive conversion below, so all segments across all
            // descriptions get distinct indexes.
            var useIndexList = new List<int>();
            foreach (ISignalDescription signalDescription in signalDescriptionSet)
            {
                ISegmentSignalDescription segmentSignalDescription = (ISegmentSignalDescription)signalDescription;
                // Only descriptions assigned to at least one variable are converted. A description
                // assigned to several variables yields one StartTransferArg2 per variable, and
                // each gets its own transfer indexes.
                if (assignments.Values.Contains(segmentSignalDescription.Name))
                {
                    // Conversion of one SegmentSignalDescriptions
                    List<StartTransferArg2> args2List = ConvertToStartTransferArg2List(segmentSignalDescription, signalDescriptionSet.Parameters, assignments, useIndexList);
                    dictionaryArgs.Add(segmentSignalDescription, args2List);
                }
            }
            // Indexes are committed to the busy list only after every description has converted.
            // If any segment throws, the indexes reserved so far are dropped and stay free.
            m_transferIndexList.AddRange(useIndexList);

            return dictionaryArgs;
        }

        /// <summary>
        /// Get an unused index for DataLoader transfer.
        /// </summary>
        /// <param name="reservedIndexList">The list of index about to be used from now on.</param>
        /// <returns>Index for DataLoader transfer.</returns>
        private int GetAvailableTransferIndex(List<int> reservedIndexList)
        {
            // To avoid multiple XIL Servers targeting the same target as much as possible
            // create an index number that will never be duplicated with another XIL Server.
            int adXPRTSCommIndex = int.Parse(Regex.Match(m_mainThread.CalneNixConfig.DriverName, "ADXPRTSComm(?<Index>[1-8])").Groups["Index"].Value);

            // Each driver instance owns a block of 100 indexes: ADXPRTSComm1 takes 0..99,
            // ADXPRTSComm3 takes 200..299, and ADXPRTSComm8 takes 700..799. If the driver name has
            // no ADXPRTSComm1..8 match, the captured group is empty and int.Parse throws
            // FormatException.
            int unitCount = 100; // Each ADXPRTSComm has 100 transfer indexes.
            int offset = unitCount * (adXPRTSCommIndex - 1); // To create range per ADXPRTSComm.

            // Range of unique transfer indexes per ADXPRTSComm.
            var rangeIndexes = Enumerable.Range(offset, unitCount);

            // Create a list of occupied transfer indexes
            var occupiedIndexs = new List<int>();
            occupiedIndexs.AddRange(m_transferIndexList);
            occupiedIndexs.AddRange(reservedIndexList);

            // Extract available transfer index list.
            var notDuplicatedList = rangeIndexes.Except(occupiedIndexs).ToList();

            // The block is full once the indexes of jobs still playing plus the indexes reserved
            // in this conversion reach 100 in total. Indexes are freed only by EndPlay or
            // RemoveBusyTransferIndex.
            if (notDuplicatedList.Count < 1)
            {
                throw new InvalidOperationException("No transfer index available.");
            }

            // The lowest free index in the block is taken. Adding it to reservedIndexList right
            // away keeps later segments in the same conversion from picking the same index before
            // m_transferIndexList is updated.
            int index = notDuplicatedList.First();
            reservedIndexList.Add(index);
            return index;
        }

        /// <summary>
        /// Convert to the list of DataLoader-specific types (StartTransferArg2)
        /// </summary>
        /// <param name="segmentSignalDescription">Description of signal</param>
        /// <param name="assignments">Variable to Signal</param>
        /// <returns>DataLoader-specific types (StartTransferArg2)</returns>
        private List<StartTransferArg2> ConvertToStartTransferArg2List(ISegmentSignalDescription segmentSignalDescription, IList<ISignalDescriptionParameter> parameters, IDictionary<IVariableRef, string> assignments, List<int> useIndexList)
        {
            var args2List = new List<StartTransferArg2>();

            // The keys are matched by exact, case-sensitive description name. The result holds one
            // full variable path per assigned variable.
            var parameterFullPathList = assignments.Where(x => x.Value == segmentSignalDescription.Name).Select(x => x.Key.VariableName).ToList();

            foreach (string paramFullPath in parameterFullPathList)
            {
                StartTransferArg2 args2 = ConvertToStartTransferArg2(segmentSignalDescription, parameters, paramFullPath, useIndexList);
                args2List.Add(args2);
            }
            return args2List;
        }

        /// <summary>
        /// Convert from XIL to the DataLoader StartTransferArgs
        /// </summary>
        /// <param name="segmentSignalDescription">XIL signal</param>
        /// <param name="parameters">the list of signal description parameter for XIL signal </param>
        /// <param name="paramFullPath">Full path of the parameter.</param>
        /// <returns>DataLoader StartTransferArgs</returns>
        private StartTransferArg2 ConvertToStartTransferArg2(ISegmentSignalDescription segmentSignalDescription, IList<ISignalDescriptionParameter> parameters, string paramFullPath, List<int> useIndexList)
        {
            var args2 = new StartTransferArg2()
            {
                SegmentList = new List<SegmentInfo>(),
                IPAddress = m_mainThread.CalneNixConfig.RemoteServer,
                RTModuleFilePath = m_mainThread.Configuration.ModelFile,
                LoopCount = 1,
                DataSendPeriod = 20,
            };

            // LoopCount is unrolled here into repeated segments, each with its own transfer index
            // and pattern file. That is why the DataLoader-level LoopCount above is always 1. A
            // large LoopCount uses indexes from the 100-slot block quickly.
            for (int i = 0; i < (int)segmentSignalDescription.LoopCount; i++)
            {
                for (int j = 0; j < segmentSignalDescription.Count(); j++)
                {
                    ISignalSegment segment = segmentSignalDescription.GetByIndex((ulong)j);

                    // check the file format of the Data file segment that is being handled.
                    bool isSti = false;

                    // A data file segment that points to an .sti file is not played directly. It
                    // is expanded into the segments of the description it names.
                    if (segment is IDataFileSegment
                        && string.Equals(
                        Path.GetExtension((segment as IDataFileSegment).FileName),
                        ".sti",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        isSti = true;
                    }

                    // 2.Data File Segment
                    if (!isSti)
                    {
                        // Every non-.sti segment, including data files in other formats, becomes
                        // one SegmentInfo with a freshly reserved transfer index.
                        SegmentInfo segInfo = ConvertToSegmentInfo((SegmentSignalDescription)segmentSignalDescription, segment, parameters, paramFullPath, useIndexList);
                        args2.SegmentList.Add(segInfo);
                    }
                    // 1.Sti File Segment
                    else
                    {
                        var dataFileSegment = segment as IDataFileSegment;

                        // stiを読み込んで再起処理
                        var stiReader = new SignalGeneratorSTIReader();
                        stiReader.FileName = dataFileSegment.FileName;
                        var SGEttings = new SignalGenerator();
                        stiReader.Load(SGEttings);

                        SegmentSignalDescription targetDesc = null;
                        foreach (ISignalDescription desc in SGEttings.SignalDescriptionSet)
                        {
                            // There is no break, so if several descriptions share the name, the
                            // last one wins. A match that is not a SegmentSignalDescription leaves
                            // targetDesc null.
                            if (desc.Name == dataFileSegment.DataVectorName)
                            {
                                targetDesc = desc as SegmentSignalDescription;
                            }
                        }

                        if (targetDesc == null)
                        {
                            throw new InvalidOperationException("SignalDescription and DataVectorName do not match.");
                        }
                        IList<ISignalDescriptionParameter> MultiParameters = SGEttings.SignalDescriptionSet.Parameters;
                        // This recurses into the description loaded from the .sti file, using that
                        // file's own parameters. Only its segment list is kept, so its IPAddress
                        // and other header fields are discarded. An .sti that refers back to
                        // itself would recurse without end.
                        StartTransferArg2 tempArgs2 = ConvertToStartTransferArg2(targetDesc, MultiParameters, paramFullPath, useIndexList);
                        args2.SegmentList.AddRange(tempArgs2.SegmentList);
                    }
                }
            }
            return args2;
        }

        /// <summary>
        /// Convert to DataLoader SegmentInfo
        /// </summary>
        /// <param name="segmentSignalDescription">SegmentSignalDescription to define signal</param>
        /// <param name="segment">SignalSegment to define signal</param>
        /// <param name="parameters">Define signal shape</param>
        /// <param name="paramFullPath">Full path of the parameter.</param>
        /// <param name="useIndexList">Created average transfer index</param>
        /// <returns>DataLoader SegmentInfo</returns>
        private SegmentInfo ConvertToSegmentInfo(SegmentSignalDescription segmentSignalDescription, ISignalSegment segment, IList<ISignalDescriptionParameter> parameters, string paramFullPath, List<int> useIndexList)
        {
            ChInfo chInfo = ConvertToChInfo(segmentSignalDescription, segment, paramFullPath);
            PatternFileInfo patInfo = ConvertToPatternFile(segment, parameters);
            // The pattern file is written before the transfer index is reserved. If writing it
            // fails, no index is taken for this segment.
            StopConditionInfo stopCondition = ConvertToStopCondition(segment);

            SegmentInfo segInfo = new SegmentInfo()
            {
                TransferIndex = GetAvailableTransferIndex(useIndexList),
                ChInfo = chInfo,
                PatternInfo = patInfo,
                StopCondition = stopCondition,
            };

            // Every segment uses the buffer size from the configuration, whatever its length.
            segInfo.BufferSize = m_mainThread.SignalGeneratorConfig.BufferSize;

            return segInfo;
        }

        /// <summary>
        /// Convert to DataLoader ChInfo
        /// </summary>
        /// <param name="segmentSignalDescription">SegmentSignalDescription to define signal</param>
        /// <param name="segment">Segment to define signal</param>
        /// <param name="paramFullPath">Full path of the parameter.</param>
        /// <returns>DataLoader ChInfo</returns>
        private ChInfo ConvertToChInfo(ISegmentSignalDescription segmentSignalDescription, ISignalSegment segment, string paramFullPath)
        {
            IpolTypes iTypes = 0;
            if (segment is IDataFileSegment)
            {
                // Interpolation is read through reflection because it is not on IDataFileSegment.
                // Bilinear maps to the DataLoader default value 0, and any other mode throws.
                System.Reflection.PropertyInfo p = segment.GetType().GetProperty("Interpolation");
                if (p != null)
                {
                    InterpolationTypes interpolation = (InterpolationTypes)(p.GetValue(segment));
                    switch (interpolation)
                    {
                        case InterpolationTypes.BilinearInterpolation:
                            iTypes = 0;
                            break;

                        case InterpolationTypes.ForwardInterpolation:
                            iTypes = IpolTypes.Step;
                            break;

                        default:
                            throw new NotImplementedException("DataFileSegemnt not supports Forward of Interpolation.");
                    }
                }
            }

            int index = -1;
            // DataType is always sent as 0, and the variable's working index alone identifies the
            // channel.
            DataTypes type = 0;
            // get the index of the target variable from the full path
            index = this.m_mainThread.ModelCore.GetSignalParamWorkingIndexByFullPath(paramFullPath);

            ChInfo chInfo = new ChInfo()
            {
                ParamIndex = index,
                DataType = type,
                IpolType = iTypes,
                OperationType = NordaTec.DataLoader.Components.DataLoaderComponent.OperationTypes.C_SimpleMap,
                GainList = new List<double>() { 1.0 },
                OffsetList = new List<double>() { 0.0 },
            };

            return chInfo;
        }

        /// <summary>
        /// Convert to DataLoader PatternInfo
        /// </summary>
        /// <param name="segment">Segment to define signal</param>
        /// <param name="parameters">Parameters to define signal shape</param>
        /// <returns>DataLoader PatternInfo</returns>
        private PatternFileInfo ConvertToPatternFile(ISignalSegment segment, IList<ISignalDescriptionParameter> parameters)
        {
            string patternFile = CreatePatternFile(segment, parameters);
            // This guards against a creator returning a path to a file that was never written.
            if (!File.Exists(patternFile))
            {
                throw new FileNotFoundException(patternFile);
            }

            return CreatePatternFileInfo(segment, patternFile);
        }

        /// <summary>
        /// Create pattern file from signal shape
        /// </summary>
        /// <param name="segment">Segment to define signal</param>
        /// <param name="parameters">Parameters to define signal shape</param>
        /// <returns>Path of pattern file</returns>
        private string CreatePatternFile(ISignalSegment segment, IList<ISignalDescriptionParameter> parameters)
        {
            double interval = m_mainThread.CalneNixConfig.SamplingInterval;// second
            switch (segment)
            {
                // Data file segments take their sampling from the file itself. Every other shape
                // is sampled at the configured interval, given in seconds.
                case ConstSegment constSegment: return DataLoaderPatternFileCreator.Create(constSegment, interval, parameters);

                case DataFileSegment dataFileSegment: return DataLoaderPatternFileCreator.Create(dataFileSegment, parameters);

                case ExpSegment expSegment: return DataLoaderPatternFileCreator.Create(expSegment, interval, parameters);

                case IdleSegment idleSegment: return DataLoaderPatternFileCreator.Create(idleSegment, interval, parameters);

                case NoiseSegment noiseSegment: return DataLoaderPatternFileCreator.Create(noiseSegment, interval, parameters);

                case PulseSegment pulseSegment: return DataLoaderPatternFileCreator.Create(pulseSegment, interval, parameters);

                case RampSegment rampSegment: return DataLoaderPatternFileCreator.Create(rampSegment, interval, parameters);

                case RampSlopeSegment rampSlopeSegment: return DataLoaderPatternFileCreator.Create(rampSlopeSegment, interval, parameters);

                case SawSegment sawSegment: return DataLoaderPatternFileCreator.Create(sawSegment, interval, parameters);

                case SignalValueSegment signalValueSegment: return DataLoaderPatternFileCreator.Create(signalValueSegment, interval, parameters);

                case SineSegment sineSegment: return DataLoaderPatternFileCreator.Create(sineSegment, interval, parameters);

                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Create pattern file information
        /// </summary>
        /// <param name="segment">Segment to define signal</param>
        /// <param name="pattenFilePath">Path of pattern file</param>
        /// <returns>DataLoader PatternInfo</returns>
        private PatternFileInfo CreatePatternFileInfo(ISignalSegment segment, string pattenFilePath)
        {
            string ext = Path.GetExtension(pattenFilePath);
            PatternFileInfo patInfo = null;
            // In CSV the time is in column 1 and the value in column 2, and the header row is
            // skipped. The columns are numbered from 1.
            if (string.Equals(ext, ".csv", StringComparison.OrdinalIgnoreCase))
            {
                patInfo = new PatternFileInfo()
                {
                    FilePath = pattenFilePath,
                    ColXNum = 1,
                    ColYNum = new List<int>() { 2 },
                    NumSkipLines = 1,// skip table header
                };
            }
            else if (string.Equals(ext, ".mat", StringComparison.OrdinalIgnoreCase))
            {
                patInfo = new PatternFileInfo()
                {
                    FilePath = pattenFilePath,

                    // first matrix (default)
                    DataIndex = 0,
                    ColXNum = 1,
                    ColYNum = new List<int>() { 2 },
                };
            }
            else if (string.Equals(ext, ".mdf", StringComparison.OrdinalIgnoreCase))
            {
                // get Data Vector Name to match from the file file
                string targetDataName = (segment as IDataFileSegment).DataVectorName;

                // Find out Y index in group info(first group only)
                var mdfFileInfo = GetPatternFileInfo(pattenFilePath) as MdfFileInfo;
                if (mdfFileInfo == null)
                {
                    throw new FormatException("Invalid file format:" + pattenFilePath);
                }

                // Only the first MDF group is searched. If there are no groups, FirstOrDefault
                // returns null and this throws NullReferenceException.
                int chIndex = mdfFileInfo.GroupList.FirstOrDefault().ChNameList.FindIndex(x => x == targetDataName);
                if (chIndex > -1)
                {
                    // The position in ChNameList starts at 0, but DataLoader channel numbers start
                    // at 1, so the first channel becomes 1.
                    chIndex++; // Dataloader starts from 1
                }
                else
                {
                    throw new FormatException("Not found Data Signal:" + pattenFilePath);
                }

                patInfo = new PatternFileInfo()
                {
                    FilePath = pattenFilePath,

                    // first group (default)
                    DataIndex = 0,
                    ColYNum = new List<int>() { chIndex },
                };
            }
            else if (string.Equals(ext, ".mf4", StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("XIL Server does not support mf4");
            }

            // Any extension other than csv, mat or mdf returns null pattern info without an error.
            return patInfo;
        }

        /// <summary>
        /// Convert to DataLoader StopCondtion
        /// </summary>
        /// <param name="segment">Segment to define signal</param>
        /// <returns>DataLoader StopCondtion</returns>
        private StopConditionInfo ConvertToStopCondition(ISignalSegment segment)
        {
            var stopCondition = new StopConditionInfo();

            // use StopTrigger as StopCondition (use only first)
            System.Reflection.PropertyInfo p = segment.GetType().GetProperty("StopTrigger");
            if (p != null)
            {
                // Only a condition watcher stop trigger is mapped. Any other kind, or a missing
                // trigger, gives an empty stop condition, so the segment plays to its end.
                if (p.GetValue(segment) is IConditionWatcher condition)
                {
                    // extract condition formula
                    MAPortConditionWatcher.GetSimpleSyntaxResult(condition, out string trigFormula, out double trigValue, out bool isPositive);

                    var stopTrigger = new TriggerInfo()
                    {
                        Logic = TriggerLogics.C_And,
                        Operator = isPositive ? TriggerOperators.C_LessThanEqual : TriggerOperators.C_GreaterThanEqual,
                        Threshold = trigValue,
                    };

                    // Target value index
                    stopTrigger.Index = m_mainThread.ModelCore.GetSignalParamWorkingIndexByFullPath(trigFormula);

                    // Judge scope
                    Model.SettingInfo setting = m_mainThread.ModelCore.GetSettingInfoByFullPath(trigFormula);
                    // A path with no setting of its own is looked up through its parent. If both
                    // lookups return null, the Source line below throws.
                    if (setting == null)
                    {
                        setting = m_mainThread.ModelCore.GetParentSettingInfoByFullPath(trigFormula);
                    }
                    stopTrigger.Source = setting.Type == Model.Map.eRemoteType.Parameter ? TriggerSources.C_MonitorHost : TriggerSources.C_MonitorTarget;

                    // StopTrigger timeout is StopTime
                    stopCondition.StopTime = condition.TimeOut;
                    // Add stop trigger
                    stopCondition.TriggerList.Add(stopTrigger);
                }
            }

            return stopCondition;
        }

        #region Event Handler
        /// <summary>
        /// Handle the EndPlay event of data loader.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event args</param>
        private void M_dataLoaderWrapper_EndPlay(object sender, EndPlayEventArgs e)
        {
            // Subscribers are notified before the index is freed, so within the handler the index
            // still counts as busy.
            EndPlay?.Invoke(this, e);

            //Remove the index from the list.
            m_transferIndexList.Remove(e.TransferIndex);
        }

        /// <summary>
        /// Handle the EndPreTransfer event of data loader.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event args</param>
        private void M_dataLoaderWrapper_EndPreTransfer(object sender, EndPreTransferEventArgs e)
        {
            EndPreTransfer?.Invoke(this, e);
        }

        /// <summary>
        /// Event of completion of play.
        /// </summary>
        public event DataLoaderWrapper.EndPlayEventHandler EndPlay;

        /// <summary>
        /// Event of completion of pretransfer.
        /// </summary>
        public event DataLoaderWrapper.EndPreTransferEventHandler EndPreTransfer;
        #endregion

        #region IDisposable
        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Dispose
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing && this.m_dataLoaderWrapper != null)
                {
                    this.m_dataLoaderWrapper.EndPlay -= M_dataLoaderWrapper_EndPlay;
                    this.m_dataLoaderWrapper.EndPreTransfer -= M_dataLoaderWrapper_EndPreTransfer;

                    // If Connect never ran or failed, m_dataLoaderWrapper is null and
                    // nothing is released here.
                    this.m_dataLoaderWrapper.Dispose();
                    this.m_dataLoaderWrapper = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

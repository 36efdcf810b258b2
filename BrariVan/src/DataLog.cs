/*
 * Writes blocks of multi-channel float samples to a data log file in Csv, Dat or Bin form, and can
 * also pass the same samples to a GBMWrapper monitor. Init checks and resolves the settings, and
 * InitMonitor creates the monitor. Each LogData call then takes the shared lock, hands the array
 * to WriteDataBinFormat or WriteDataTextFormat, and passes it to the monitor after the lock is
 * released. The text path writes header and label lines into empty files. In append mode with
 * division on, it also moves to numbered sub-files found by FindLastSubFile and FindNextSubFile.
 * Terminate shuts the monitor down and drops the settings, after which LogData returns false.
 */
using System;
using System.IO;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using NordaTec.TcNgi.Components.DataLog;
using Model;

namespace BrariVan
{
    /**
     * @brief データ記録クラス
     */
    public class DataLog
    {
        /** @brief ログ */
        private ILog m_log;
        /** @brief 記録するファイルの形式 */
        private DataStoreSetting m_dataStoreSetting;
        /** @brief 記録データ更新インターバル生成方式 */
        private bool m_dataRedTimeStampSeconds;

        /** @brief ファイルインデックスの区切り文字 */
        private const string k_fileIndexSeparater = @"-";

        /** @brief ヘッダー行数 */
        private int m_headerRowCount;

        /** @brief GBMのハンドラ */
        private GBMWrapper m_gbmWrapper;

        /** @brief GBMのハンドラ */
        public int GBMHandle
        {
            // Returns the monitor's handle, or -1 when InitMonitor has not created a monitor or
            // Terminate has released it. DataStoreManager logs this value after InitMonitor.
            get
            {
                if (m_gbmWrapper != null)
                {
                    return m_gbmWrapper.GBMHandle;
                }
                // -1 is what DataStoreManager logs when no wrapper exists.
                return (-1);
            }
        }

        /** @brief モニタリングチャンネル名 */
        public string GBMChannelNames
        {
            get
            {
                // An empty string matches the -1 handle case above: no monitor exists.
                if (m_gbmWrapper != null)
                {
                    return m_gbmWrapper.ChannelNames;
                }
                return (string.Empty);
            }
        }

        /** @brief データログ時刻を補正するための TimeSpan */
        private TimeSpan m_timeSpanDataLogOffset = new DateTime(0).TimeOfDay;

        /** @brief Unix の epoch */
        private readonly DateTime k_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

        /** @brief Sync ロック用 */
        private System.Object m_syncObj = new System.Object();

        /**
         * @brief コンストラクタ
         */
        public DataLog(ILog log, DataStoreSetting dataStoreSetting,bool dataRedTimeStampSeconds)
        {
            // The setting object is kept by reference, so the path rewrites in Init also change
            // the caller's DataStoreSetting instance.
            m_log = log;
            m_dataStoreSetting = dataStoreSetting;
            m_dataRedTimeStampSeconds = dataRedTimeStampSeconds;
        }
        /**
         * @brief デストラクタ
         */
        ~DataLog()
        {
            // The finalizer runs the same shutdown as Terminate, so a DataLog that was never
            // terminated still calls the monitor's Terminate when it is collected.
            Terminate();
        }
        /**
        * @brief 終了
        */
        public void Terminate()
        {
            // Terminate can run more than once; each later call finds the wrapper and settings
            // already null and changes nothing more.
            m_log = null;
            // The lock waits for any LogData write in progress, so the settings are not cleared
            // mid-write.
            lock (m_syncObj)
            {
                if (m_gbmWrapper != null)
                {
                    m_gbmWrapper.Terminate();
                    m_gbmWrapper = null;
                }
                // With the settings gone, later LogData calls return false at their null check.
                m_dataStoreSetting = null;
            }
        }
        /**
         * @brief 最後の分割ファイルのパスを取得する
         * @param [in] dataLogFileBasePath: データ記録ファイルのベースパス。
         */
        private string FindLastSubFile(string dataLogFileBasePath)
        {
            // Splits a base path such as logs\data.csv into directory logs, name data and
            // extension .csv, then lists the files that match data*.csv.
            string dataLogDirectoryPath = Path.GetDirectoryName(dataLogFileBasePath);
            string dataLogFileName = Path.GetFileNameWithoutExtension(dataLogFileBasePath);
            string dataLogExt = Path.GetExtension(dataLogFileBasePath);

            string dataLogFileNamePattern = dataLogFileName + "*" + dataLogExt;
            DirectoryInfo directoryInfo = new DirectoryInfo(dataLogDirectoryPath);
            FileInfo[] files = directoryInfo.GetFiles(dataLogFileNamePattern);
            // Sorting by name, ignoring case, puts the highest index last because indexes are
            // zero-padded to ten digits; for example, data-0000000009 sorts before
            // data-0000000010.
            Array.Sort(files, new SortFileInfo());

            // 最後のインデックスを取得する
            int index = -1;
            // With no matching file, the first sub-file, index 1, is used.
            if (files.Length == 0)
            {
                index = 1;
            }
            else
            {
                // Only the last file in sorted order is examined.
                string dataLogFileNameWithIndex = Path.GetFileNameWithoutExtension(files[files.Length - 1].FullName);
                string indexString = "";
                // A name longer than the base name is read as base name, separator, then index:
                // data-0000000003 gives the string 0000000003, parsed as 3. A name equal to the
                // base name counts as index 1.
                if (dataLogFileNameWithIndex.Length > dataLogFileName.Length)
                {
                    indexString = dataLogFileNameWithIndex.Substring(dataLogFileName.Length + k_fileIndexSeparater.Length);
                }
                else
                {
                    indexString = "1";
                }
                index = -1;
                // A suffix that is not an integer, as from a file named data_old.csv that also
                // matches the wildcard, makes this return an empty path. WriteDataTextFormat
                // treats an empty path as failure.
                try
                {
                    index = Int32.Parse(indexString);
                }
                catch (Exception)
                {
                    return "";
                }
                // Zero or a negative parsed index also ends with an empty path.
                if (index <= 0)
                {
                    return "";
                }
            }
            // An index below 1 is logged as an error and returns an empty path.
            if (index < 1)
            {
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Data Log file index: " + index.ToString() + " is out of range.  Unable to continue data logging...");
                }
                return "";
            }

            // The last existing file is returned rather than a new one, so appending continues in
            // it; index 3 gives logs\data-0000000003.csv.
            return dataLogDirectoryPath + Path.DirectorySeparatorChar + dataLogFileName + k_fileIndexSeparater + index.ToString("D10") + dataLogExt;
        }
        /**
         * @brief 次の分割ファイルのパスを取得する
         * @param [in] dataLogFileBasePath: データ記録ファイルのベースパス。
         */
        private string FindNextSubFile(string dataLogFileBasePath)
        {
            // Lists and sorts matching files the same way as FindLastSubFile, but returns the
            // index after the highest one. WriteDataTextFormat calls it when the current sub-file
            // is full.
            string dataLogDirectoryPath = Path.GetDirectoryName(dataLogFileBasePath);
            string dataLogFileName = Path.GetFileNameWithoutExtension(dataLogFileBasePath);
            string dataLogExt = Path.GetExtension(dataLogFileBasePath);

            string dataLogFileNamePattern = dataLogFileName + "*" + dataLogExt;
            DirectoryInfo directoryInfo = new DirectoryInfo(dataLogDirectoryPath);
            FileInfo[] files = directoryInfo.GetFiles(dataLogFileNamePattern);
            Array.Sort(files, new SortFileInfo());

            // 次のインデックスを取得する
            int index = -1;
            if (files.Length == 0)
            {
                index = 1;
            }
            else
            {
                string dataLogFileNameWithIndex = Path.GetFileNameWithoutExtension(files[files.Length - 1].FullName);
                // The last name is expected to carry the separator and an index; data-0000000003
                // yields 3, which becomes 4 below.
                string indexString = dataLogFileNameWithIndex.Substring(dataLogFileName.Length + k_fileIndexSeparater.Length);
                index = -1;
                try
                {
                    // A suffix that does not parse returns an empty path, which makes the caller
                    // stop writing.
                    index = Int32.Parse(indexString);
                }
                catch (Exception)
                {
                    return "";
                }
                if (index <= 0)
                {
                    return "";
                }
                index += 1;
            }
            if (index < 1)
            {
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Data Log file index: " + index.ToString() + " is out of range.  Unable to continue data logging...");
                }
                return "";
            }

            // For example, logs\data-0000000004.csv; an empty string from any earlier branch stops
            // the write.
            return dataLogDirectoryPath + Path.DirectorySeparatorChar + dataLogFileName + k_fileIndexSeparater + index.ToString("D10") + dataLogExt;
        }
        /**
         * @brief ファイルのデータ数を取得する
         * @param [in] filePath: ファイルのパス。
         * @return データ数
         */
        private int GetNumberLines(string filePath)
        {
            // Returns how many lines the file already has, so WriteDataTextFormat can decide when
            // to split. It returns 0 when the file does not exist or the format is not handled,
            // and -1 when reading fails.
            int numberLines = 0;
            try
            {
                if (File.Exists(filePath))
                {
                    switch (m_dataStoreSetting.DataStoreFileFormat)
                    {
                        case DataStoreFileFormatEnum.Csv:
                        case DataStoreFileFormatEnum.Dat:
                            {
                                numberLines = 0;
                                // Text files count every line, header and label lines included;
                                // the caller subtracts m_headerRowCount afterwards.
                                using (StreamReader sr = File.OpenText(filePath))
                                {
                                    string s;
                                    while ((s = sr.ReadLine()) != null)
                                    {
                                        numberLines++;
                                    }
                                }
                            }
                            break;
                        case DataStoreFileFormatEnum.Bin:
                            {
                                // Bin files are not scanned. Their count is the second int32 of
                                // the file header, which WriteDataBinFormat keeps as the total row
                                // count.
                                using (FileStream streamIn = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    using (BinaryReader reader = new BinaryReader(streamIn))
                                    {
                                        reader.ReadInt32();
                                        numberLines = reader.ReadInt32();
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // -1 is never above m_headerRowCount, so the caller keeps it unchanged and the row
                // counter starts one below zero.
                numberLines = -1;
            }
            return numberLines;
        }
        /**
         * @brief 初期化
         */
        public bool Init()
        {
            // Init must run before LogData for file logging. It throws for a missing or invalid
            // configuration and returns false only when no file format is selected, which still
            // allows monitor-only use.
            if (m_dataStoreSetting == null)
            {
                throw new Exception("Init Error: Configuration is not defined. DataStoreSetting is null");
            }
            if (m_dataStoreSetting.DataStoreFileFormat == DataStoreFileFormatEnum.None)
            {
                return (false);
            }
            // ファイル名取得
            m_dataStoreSetting.LogFilePath = FileUtility.GetiTestMacroAbsolutePath(m_dataStoreSetting.LogFilePath);
            // Both paths are rewritten in place in the shared setting, the log path on the line
            // above and the header path here, so the checks below and all later writes use the
            // resolved values.
            m_dataStoreSetting.HeaderFilePath = FileUtility.GetiTestMacroAbsolutePath(m_dataStoreSetting.HeaderFilePath);
            if (string.IsNullOrEmpty(m_dataStoreSetting.LogFilePath))
            {
                throw new Exception("Init Error: It doesn't have a valid log file path.");
            }
            if (FileUtility.IsInvalidFile(m_dataStoreSetting.LogFilePath))
            {
                throw new Exception("Init Error: The data log path contains invalid characters.");
            }
            // 分割
            if (m_dataStoreSetting.DivisionFlag == true)
            {
                // With division on, each file must be able to hold at least one data row;
                // DivisionLineCount 1000 starts a new sub-file every 1000 rows.
                if (m_dataStoreSetting.DivisionLineCount < 1)
                {
                    throw new Exception("Init Error: Log File Division number is out of range. It should be over 1.");
                }
            }
            if (m_dataStoreSetting.DataStoreFileFormat == DataStoreFileFormatEnum.Dat)
            {

                // Dat rows take their time stamp from one channel column. That index must not be
                // negative, and the multiplier that converts the raw value to seconds must be
                // positive.
                if (m_dataStoreSetting.DataLogTimeIndex < 0)
                {
                    throw new Exception("Init Error: The time index is out of range. It should be more than 0.");
                }

                if (m_dataStoreSetting.DataLogTimeMultiplier <= 0.0f)
                {
                    throw new Exception("Init Error: The time multiplier is out of range. It should be more than 1.");
                }
            }
            // ヘッダーファイルを取得
            if (m_dataStoreSetting.DataStoreFileFormat != DataStoreFileFormatEnum.Bin)
            {
                // Bin files have no text header, so the header file is checked only for Csv and
                // Dat. It must end in .csv or .txt, compared ignoring case, or pass
                // FileUtility.IsUVL.
                if (m_dataStoreSetting.HeaderFlag == true)
                {
                    if (((FileUtility.GetExtension(m_dataStoreSetting.HeaderFilePath).ToLower() != ".csv")) &&
                        ((FileUtility.GetExtension(m_dataStoreSetting.HeaderFilePath).ToLower() != ".txt")) &&
                        (!FileUtility.IsUVL(m_dataStoreSetting.HeaderFilePath)))
                    {
                        throw new Exception("Init Error:" + m_dataStoreSetting.HeaderFilePath + " is not a valid file.");
                    }
                }
            }
            // 日付添付
            if (m_dataStoreSetting.DateSuffix == true)
            {
                if (FileUtility.IsContainsChannelMacro(m_dataStoreSetting.LogFilePath))
                {
                    throw new Exception("Init Error: The log file name cannot be contain channel value if data suffix is required");
                }
                // The suffix is the local time at Init, stamped as yyyyMMddHHmmss before the
                // extension, so data.csv becomes data_ plus the 14 digits plus .csv. All later
                // writes, including sub-file names, build on this stamped path.
                string dataLogDirectoryPath = Path.GetDirectoryName(m_dataStoreSetting.LogFilePath);
                string dataLogFileName = Path.GetFileNameWithoutExtension(m_dataStoreSetting.LogFilePath);
                string dataLogExt = Path.GetExtension(m_dataStoreSetting.LogFilePath);
                DateTime now = DateTime.Now;
                m_dataStoreSetting.LogFilePath = Path.Combine(
                    dataLogDirectoryPath,
                    dataLogFileName + "_" + now.ToString("yyyyMMddHHmmss") + dataLogExt);
            }
            return (true);
        }
        /**
         * @brief モニタリングを初期化する。
         * @param [in] gbmName: GBMのチャンネル名。
         * @param [in] stopWatchChannel: ストップチャンネル名。
         * @param [in] samplingInterval: サンプリングインターバル。
         * @return true: 成功, false: 失敗
         */
        public bool InitMonitor(string gbmName, string stopWatchChannel, double samplingInterval)
        {
            // Creates the monitor only when the setting's MonitorFlag is set and a name is given;
            // otherwise it returns false and creates no monitor.
            bool result = false;
            if (m_dataStoreSetting.MonitorFlag)
            {
                if (!string.IsNullOrEmpty(gbmName))
                {
                    // The wrapper is kept even if Configure fails below, so GBMHandle can report
                    // the error handle to the caller.
                    m_gbmWrapper = new GBMWrapper(gbmName, stopWatchChannel);
                    // A MonitorInterval of 0 means the caller's sampling interval is used;
                    // MonitorInterval 0 with samplingInterval 10 configures 10 ms.
                    double samplingIntervalMs =
                        (m_dataStoreSetting.MonitorInterval == 0.0) ? samplingInterval :
                        m_dataStoreSetting.MonitorInterval; // ms
                    // A non-negative Configure result counts as success.
                    if (m_gbmWrapper.Configure(m_dataStoreSetting.ChannelNames, 1, samplingIntervalMs, 0,
                        m_dataStoreSetting.MonitorBufferSize) >= 0)
                    {
                        result = true;
                    }
                }
            }
            return (result);
        }
        /**
         * @brief ヘッダー行数を計算する
         * @param [in] dataType: データファイルの形式
         * @param [in] headerFlag: ヘッダー有無
         * @param [in] headerFilePath: ヘッダーファイルのパス
         * @return ヘッダー行数
         */
        private int CalcHeaderRowCount(DataStoreFileFormatEnum dataType, bool headerFlag, string headerFilePath)
        {
            // Counts the header lines the text formats produce: one per user variable in the
            // header file when headers are on, plus one label line for Csv or two for Dat. Three
            // variables with Dat give 5, and Bin gives only the variable count.
            int headerRowCount = 0;
            if (headerFlag && !string.IsNullOrEmpty(headerFilePath))
            {
                headerRowCount = (FileUtility.ReadUserVariables(headerFilePath).Length);
            }
            // ラベル行数
            if (dataType == DataStoreFileFormatEnum.Csv)
            {
                ++headerRowCount;
            }
            else if (dataType == DataStoreFileFormatEnum.Dat)
            {
                headerRowCount += 2;
            }
            return headerRowCount;
        }
        /**
         * @brief ヘッダーをファイルに追記する
         * @param [in] streamOut データ記録ファイルストリーム
         * @param [in] streamWriter データ記録ファイルストリーマ
         * @param [in] dataFormat 記録データ形式
         * @param [in] dataLogPath 記録データログファイルパス
         * @param [in] headerFilePath ヘッダーファイルパス
         * @parma [in] nChannelCount チャンネル数
         * @return true: 成功, false: 失敗
         */
        private bool WriteHeaderLabel(ref FileStream streamOut, ref StreamWriter streamWriter, DataStoreFileFormatEnum dataFormat, string dataLogPath, string headerFilePath, int nChannelCount)
        {
            // ヘッダーラベルを記録
            if (streamWriter.BaseStream.Position <= 0)
            {
                // Headers are written only into an empty file. A stream opened with
                // FileMode.Append starts at the end, so an existing non-empty file is left as it
                // is and m_headerRowCount keeps its earlier value.
                int headerRows = 0;
                if (m_dataStoreSetting.HeaderFlag)
                {
                    // WriteHeader may close and reopen the streams, which is why they are passed
                    // by ref all the way back to WriteDataTextFormat.
                    headerRows = WriteHeader(ref streamOut, ref streamWriter, dataFormat, dataLogPath, headerFilePath);
                    if (headerRows < 0)
                    {
                        return (false);
                    }
                }
                // Label lines are added after the header file's lines; 3 header lines plus the Dat
                // labels and units lines give 5.
                headerRows += WriteLabels(ref streamWriter, dataFormat, nChannelCount);
                if (headerRows < 0)
                {
                    return (false);
                }
                // WriteDataTextFormat subtracts m_headerRowCount from the GetNumberLines result to
                // get the count of data rows.
                m_headerRowCount = headerRows;
            }
            return (true);
        }
        /**
         * @brief ヘッダーをファイルに追記する
         * @param [in] streamOut データ記録ファイルストリーム
         * @param [in] streamWriter データ記録ファイルストリーマ
         * @param [in] fileFormat 記録データ形式
         * @param [in] datalogFilePath 記録データログファイルパス
         * @param [in] headerFilePath ヘッダーファイルパス
         * @return 記録したヘッダー行数
         */
        private int WriteHeader(ref FileStream streamOut, ref StreamWriter streamWriter,
            DataStoreFileFormatEnum fileFormat, string datalogFilePath, string headerFilePath)
        {
            // Returns the number of header lines written, or -1 after logging an error.
            int headerRows = 0;
            try
            {
                // For a file accepted by FileUtility.IsUVL, the header is its user variables. The
                // open streams are closed so FileUtility.CreateFile can write those lines to the
                // log path, and the file is then reopened for appending.
                if (FileUtility.IsUVL(headerFilePath))
                {
                    // テキストファイルに記録中なのでストリームを閉じる
                    streamWriter.Close();
                    streamWriter = null;
                    streamOut.Close();
                    streamOut = null;

                    string[] variables = FileUtility.ReadUserVariables(headerFilePath);
                    FileUtility.CreateFile(datalogFilePath, string.Join(Environment.NewLine, variables) + Environment.NewLine);
                    // One header row is counted per variable line written.
                    headerRows = variables.Length;

                    // テキストファイルに記録を再開する
                    streamOut = new FileStream(datalogFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
                    streamWriter = new StreamWriter(streamOut, FileUtility.k_encording_ShiftJIS);
                }
                else
                {
                    // テキストファイルなのでそのまま読み出して書き込む
                    using (StreamReader reader = new StreamReader(headerFilePath, FileUtility.k_encording_ShiftJIS))
                    {
                        // Any other header file is copied line by line into the open writer,
                        // counting one header row per line read.
                        string s;
                        while ((s = reader.ReadLine()) != null)
                        {
                            streamWriter.WriteLine(s);
                            ++headerRows;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Error reading and writing the data log header: \"" + headerFilePath
                        + "\" to the data log file.  Error: " + ex.Message);
                }
                // The streams may already be closed or null at this point; the finally block in
                // WriteDataTextFormat handles both.
                headerRows = -1;
            }
            return (headerRows);
        }
        /**
         * @brief ヘッダーの見出し部分を記録する
         * @param [in] streamWriter データ記録ファイルストリーマ
         * @param [in] fileFormat 記録データ形式
         * @parma [in] nChannelCount チャンネル数
         * @return 記録したヘッダー行数
         */
        private int WriteLabels(ref StreamWriter streamWriter,
            DataStoreFileFormatEnum fileFormat, int nChannelCount)
        {
            // Writes one label line for Csv, or a label line and a units line for Dat, and returns
            // that count. An empty DataLabel writes nothing and returns 0, so such files get no
            // label lines.
            int labelRows = 0;
            try
            {
                if (string.IsNullOrEmpty(m_dataStoreSetting.DataLabel))
                {
                    return (0);
                }
                // ラベル情報設定
                string delimiter = ",";
                int nNumLabelsForTimes = 0;
                // Dat lines start with fixed time columns that match the prefix
                // WriteDataTextFormat writes on each row: 7 columns when seconds plus date and
                // time are written, otherwise 5.
                if (fileFormat == DataStoreFileFormatEnum.Dat)
                {
                    delimiter = "\t";
                    // 記録データ更新インターバル生成方式
                    if (m_dataRedTimeStampSeconds == true)
                    {
                        nNumLabelsForTimes = 7;
                    }
                    else
                    {
                        nNumLabelsForTimes = 5;
                    }
                }
                // Channel labels come from DataLabel split on commas, in channel order.
                string[] labels = new string[nChannelCount + nNumLabelsForTimes];
                string[] units = new string[nChannelCount + nNumLabelsForTimes];
                string[] db_labels = m_dataStoreSetting.DataLabel.Split(',');
                // labels[0] は出力しないが、開始位置は合わせておく
                int numOffset = 0;
                // For Dat with 7 time columns, 2 channels and DataLabel A, the labels are 1, three
                // blanks, PARAMS, Date, Time, A and Item1.
                for (int i = 0; i < (nChannelCount + nNumLabelsForTimes); i++)
                {
                    if (fileFormat == DataStoreFileFormatEnum.Dat)
                    {
                        if (i < nNumLabelsForTimes)
                        {
                            if (i == 0)
                            {
                                labels[i] = "1";
                                units[i] = "1";
                            }
                            else if (i == 4)
                            {
                                labels[i] = "PARAMS";
                                units[i] = "UNITS";
                            }
                            else if (i == 5)
                            {
                                labels[i] = "Date";
                                units[i] = "YYYY/MM/DD";
                            }
                            else if (i == 6)
                            {
                                labels[i] = "Time";
                                units[i] = "HH:MM:SS.SSS";
                            }
                            else
                            {
                                labels[i] = "";
                            }
                            // numOffset ends equal to the number of time columns, so the first
                            // channel gets k = 0.
                            ++numOffset;
                        }
                        else
                        {
                            int k = i - numOffset;
                            {
                                if (db_labels.Length > k)
                                {
                                    labels[i] = db_labels[k];
                                }
                                else
                                {
                                    // Channels beyond the DataLabel list are named Item plus their
                                    // channel number.
                                    labels[i] = "Item" + k.ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        // For Csv, numOffset stays 0, so column i is channel i.
                        int k = i - numOffset;
                        if (db_labels.Length > k)
                        {
                            labels[i] = db_labels[k];
                        }
                        else
                        {
                            labels[i] = "Item" + k.ToString();
                        }
                    }
                }
                // ラベル行情報
                string strLabel = string.Empty;
                // ラベル行記録
                strLabel = string.Join(delimiter, labels);
                streamWriter.WriteLine(strLabel);
                ++labelRows;
                if (fileFormat == DataStoreFileFormatEnum.Dat)
                {
                    // Units entries left unset are null, and string.Join writes them as empty
                    // fields, so the units line holds only the time-column units.
                    strLabel = string.Join(delimiter, units);
                    streamWriter.WriteLine(strLabel);
                    ++labelRows;
                }
            }
            catch (Exception ex)
            {
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Error writing the data log labels. Error: " + ex.Message);
                }
                // -1 tells WriteHeaderLabel that label writing failed.
                labelRows = -1;
            }
            return labelRows;
        }
        /**
         * @brief データログに記録する(バイナリ形式)
         * @param [in] nChannelCount チャンネル数
         * @param [in] dataArray 記録データ
         * @return true: 成功, false: 失敗
         */
        private bool WriteDataBinFormat(Array dataArray, int nRows, int nChannelCount)
        {
            // The file layout is an int32 channel count, then an int32 total row count, then the
            // float values in row order, appended across calls.
            bool result = true;
            int nWriteMode = nChannelCount;
            int nTotalRows = 0;

            // 保存ファイル名の取得
            string dataLogFilePath = FileUtility.GetChannelAbsolutePath(m_dataStoreSetting.LogFilePath);
            // An empty resolved path ends the write with false.
            if (dataLogFilePath.Length <= 0)
            {
                return false;
            }
            // 既存の列数等を取得
            try
            {
                // In append mode, the header of an existing file supplies its channel count and
                // rows so far. A file shorter than the header raises EndOfStreamException, which
                // is ignored, so this call's count and 0 rows are kept.
                if ((m_dataStoreSetting.SaveMode == DataStoreSetting.Add) && File.Exists(dataLogFilePath))
                {
                    using (FileStream streamIn = File.Open(dataLogFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(streamIn))
                        {
                            nWriteMode = reader.ReadInt32();
                            nTotalRows = reader.ReadInt32();
                        }
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }
            // A changed channel count would break the fixed row width, so it throws. The exception
            // is not caught here and leaves LogData.
            if (nChannelCount != nWriteMode)
            {
                throw new Exception("DataLog.LogData(): Current channel count: " + nChannelCount +
                    " does not match the previous channel count of: " + nWriteMode);
            }
            // トータル行数を計算
            int nTotalRowsNew = nRows + nTotalRows;

            // An existing file with 10 rows plus 3 new rows stores 13 as its total.
            try
            {
                // データログファイルの保存オプション
                FileMode nFileMode = (m_dataStoreSetting.SaveMode == DataStoreSetting.Add) ? FileMode.OpenOrCreate : FileMode.Create;

                // Append mode opens without truncating, so the old values stay; overwrite mode
                // uses FileMode.Create and starts the file over.
                using (FileStream streamOut = File.Open(dataLogFilePath, nFileMode, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (BinaryWriter writer = new BinaryWriter(streamOut))
                    {
                        // チャンネル数とトータル行数を記録
                        // バッファー位置の先頭(シーク)
                        writer.Seek(0, SeekOrigin.Begin);
                        // 列数を記録
                        writer.Write(nChannelCount);
                        // トータル行数
                        writer.Write(nTotalRowsNew);

                        // バッファー位置の末尾(シーク)
                        writer.Seek(0, SeekOrigin.End);
                        // Values go after a seek to the end, so in append mode they follow the
                        // earlier rows while the header at the start is updated in place.
                        for (int i = 0; i < dataArray.Length; i++)
                        {
                            // Reads from index i+1, which assumes a 1-based array. A failure here
                            // is logged and returns false.
                            float fValue = (float)dataArray.GetValue(i + 1);
                            writer.Write(fValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Error while writing data log: \"" + dataLogFilePath
                        + "\".  Error: " + ex.Message);
                }
                result = false;
            }
            return (result);
        }
        /**
         * @brief データログに記録する(テキスト形式)
         * @param [in] nChannelCount チャンネル数
         * @param [in] dataArray 記録データ
         * @return true: 成功, false: 失敗
         */
        private bool WriteDataTextFormat(Array dataArray, int nRows, int nChannelCount)
        {
            // Writes nRows rows of Csv or Dat text. Each row is an optional Dat time prefix
            // followed by nChannelCount values, and the file is opened, split and closed within
            // this call.
            bool result = true;
            // 保存ファイル名の取得
            string dataLogFilePath = FileUtility.GetChannelAbsolutePath(m_dataStoreSetting.LogFilePath);
            // 連番ファイルを記録するためのファイル名取得
            string nextDataLogFilePath = string.Empty;
            // ヘッダーファイルパス
            string headerFilePath = FileUtility.GetChannelAbsolutePath(m_dataStoreSetting.HeaderFilePath);
            // 記録データ形式
            DataStoreFileFormatEnum dataFormat = m_dataStoreSetting.DataStoreFileFormat;
            // データ更新インターバル値フォーマット
            bool redTimeStampSeconds = m_dataRedTimeStampSeconds;

            // 記録データログを分割する場合は複数ファイルに記録するので
            // 既存のファイルの最終の記録ファイルを参照して記録ファイル名を決める
            if ((m_dataStoreSetting.SaveMode == DataStoreSetting.Add) &&
                (m_dataStoreSetting.DivisionFlag == true) && (m_dataStoreSetting.DivisionLineCount > 0))
            {
                // With logs\data-0000000002.csv present, writing resumes in that file.
                nextDataLogFilePath = FindLastSubFile(dataLogFilePath);
            }
            else
            {
                // Without division, or in overwrite mode, rows go to the resolved base path and no
                // sub-file is created.
                nextDataLogFilePath = dataLogFilePath;
            }
            if (nextDataLogFilePath.Length <= 0)
            {
                return (false);
            }
            // 記録データセパレータ
            string strDelimiter = string.Empty;
            // Only Csv and Dat are written here; any other format returns false.
            switch (dataFormat)
            {
                case DataStoreFileFormatEnum.Csv:
                    strDelimiter = ",";
                    break;
                case DataStoreFileFormatEnum.Dat:
                    strDelimiter = "\t";
                    break;
                default:
                    return (false);
            }

            // 記録ファイル行数を取得する
            int nRow = GetNumberLines(nextDataLogFilePath);
            // Subtracting the header count turns the line count into data rows; 1002 lines with 2
            // header lines give 1000. A count not above m_headerRowCount is left as it is.
            if (nRow > m_headerRowCount)
            {
                nRow -= m_headerRowCount;
            }
            // 記録データをファイルに書き込む
            FileStream streamOut = null;
            StreamWriter streamWriter = null;
            try
            {
                // データログファイルの保存オプション
                FileMode nFileMode = (m_dataStoreSetting.SaveMode == DataStoreSetting.Add) ? FileMode.Append : FileMode.Create;
                // Overwrite mode truncates the file, so WriteHeaderLabel writes the header block
                // again.
                streamOut = new FileStream(nextDataLogFilePath, nFileMode, FileAccess.Write, FileShare.Read);
                streamWriter = new StreamWriter(streamOut, FileUtility.k_encording_ShiftJIS);

                // ヘッダーラベルを記録
                if (!WriteHeaderLabel(ref streamOut, ref streamWriter, dataFormat, nextDataLogFilePath, headerFilePath, nChannelCount))
                {
                    // Returns inside the try still pass through finally, which closes whatever
                    // streams are open.
                    return (false);
                }
                // UTC とローカル時刻の差
                TimeSpan baseTime;
                {
                    // baseTime is UTC minus local time, measured once per call. In a zone 9 hours
                    // ahead of UTC it is -9 hours, and subtracting it below shifts each row's time
                    // 9 hours later.
                    DateTime dataLogTimeUtc = DateTime.UtcNow;
                    DateTime dataLogTimeNow = DateTime.Now;
                    baseTime = dataLogTimeUtc.Subtract(dataLogTimeNow);
                }
                for (int i = 0; i < nRows; i++)
                {
                    // 記録データ記録数が指定行数を超えた
                    // 分割記録数を経過した場合は新規ファイルで保存する。
                    if ((m_dataStoreSetting.SaveMode == DataStoreSetting.Add) &&
                        (m_dataStoreSetting.DivisionFlag == true) && (m_dataStoreSetting.DivisionLineCount > 0) &&
                        (nRow >= m_dataStoreSetting.DivisionLineCount))
                    {
                        // The check runs before each row, so a full file is closed and the next
                        // sub-file opened before the row is written. With DivisionLineCount 1000,
                        // 998 rows present and 5 new rows, 2 rows go to the current file and 3 to
                        // the next.
                        streamWriter.Close();
                        streamWriter = null;
                        streamOut.Close();
                        streamOut = null;
                        nextDataLogFilePath = FindNextSubFile(dataLogFilePath);
                        if (nextDataLogFilePath.Length <= 0)
                        {
                            return (false);
                        }
                        // The new sub-file is opened for appending and gets its own header and
                        // label lines when it starts empty.
                        streamOut = new FileStream(nextDataLogFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
                        streamWriter = new StreamWriter(streamOut, FileUtility.k_encording_ShiftJIS);
                        nRow = 0;
                        // ヘッダーラベルを記録
                        if (!WriteHeaderLabel(ref streamOut, ref streamWriter, dataFormat, nextDataLogFilePath, headerFilePath, nChannelCount))
                        {
                            return (false);
                        }
                    }
                    // 記録データ更新インターバル生成
                    if (dataFormat == DataStoreFileFormatEnum.Dat)
                    {
                        DateTime dataLogTime = new DateTime();

                        // A time index outside the channels is logged on every row, and the row
                        // keeps DateTime's default value as its time.
                        if (m_dataStoreSetting.DataLogTimeIndex >= nChannelCount)
                        {
                            if (m_log != null)
                            {
                                m_log.LogMessage(LogLevel.Error,
                                    "The data log time index: " + m_dataStoreSetting.DataLogTimeIndex +
                                    " is out of the range 0 - " + (nChannelCount - 1));
                            }
                        }
                        else
                        {
                            float fRawTimeValue = 0.0f;
                            if (m_dataStoreSetting.DataLogTimeIndex > -1)
                            {
                                // 時間のデータを特定するためのIndexを取得
                                // ※0 : DataIndex, 1~ChNum-1 : 測定データ
                                int nDataLogTimeDataIndex = (i * nChannelCount) + m_dataStoreSetting.DataLogTimeIndex + 1;

                                // 時間のデータをfloatに変換
                                fRawTimeValue = (float)dataArray.GetValue(nDataLogTimeDataIndex);
                                // 倍率を掛けて秒単位に変換する
                                fRawTimeValue = fRawTimeValue * m_dataStoreSetting.DataLogTimeMultiplier;
                            }
                            {
                                // Seconds become DateTime ticks of 100 ns: raw 1500 with
                                // multiplier 0.001 is 1.5 s, or 15,000,000 ticks. Zero or negative
                                // times give 0 ticks, and values that are too large are capped at
                                // DateTime.MaxValue.
                                long dataLogTimeTicks = 0;
                                float ticks = 10.0f * 1000.0f * 1000.0f;
                                if ((long)(fRawTimeValue * ticks) > 0)
                                {
                                    dataLogTimeTicks = Convert.ToInt64(fRawTimeValue * ticks);
                                }
                                if (dataLogTimeTicks > DateTime.MaxValue.Ticks)
                                {
                                    dataLogTimeTicks = DateTime.MaxValue.Ticks;
                                }
                                dataLogTime = new DateTime(dataLogTimeTicks);
                                // The offset from DataLogTimeSpanOffset, zero by default, is added
                                // only when the sum stays below DateTime.MaxValue, so the addition
                                // cannot overflow.
                                if (dataLogTime < DateTime.MaxValue - m_timeSpanDataLogOffset)
                                {
                                    dataLogTime += m_timeSpanDataLogOffset;
                                }
                            }
                        }
                        string dataRow = string.Empty;
                        {
                            // The date and time columns show the local-shifted time, while the
                            // seconds column below counts from the Unix epoch using the unshifted
                            // dataLogTime.
                            DateTime dataLogTime2 = dataLogTime - baseTime;
                            if (redTimeStampSeconds == true)
                            {
                                double allSecond = dataLogTime.Subtract(k_unixEpoch).TotalSeconds;
                                int second = (int)allSecond;
                                double subSecond = allSecond - second;
                                // The fraction is kept as whole microseconds. For example, 0.25 s
                                // becomes 250000, which prints as "x.250000". Fractions under 0.1
                                // s keep their leading zeros.
                                subSecond = Math.Floor(subSecond * 1000000.0f);
                                // The seven prefix fields are 1, the seconds, an empty field, T,
                                // DATA, the date and the time, each followed by the delimiter,
                                // matching the seven time labels from WriteLabels.
                                dataRow = string.Format("1" + strDelimiter + "{0}.{1:000000}" + strDelimiter + strDelimiter + "T" + strDelimiter + "DATA" + strDelimiter + "{2}" + strDelimiter + "{3}" + strDelimiter,
                                    second, subSecond,
                                    dataLogTime2.ToString("yyyy/MM/dd"), dataLogTime2.ToString("HH:mm:ss.ffffff"));
                            }
                            else
                            {
                                // The five-field prefix puts the local time, as
                                // yy_MM_dd_HH:mm:ss.ffffff, in the second field, matching the five
                                // time labels.
                                dataRow = string.Format("1" + strDelimiter + "{0}" + strDelimiter + strDelimiter + "T" + strDelimiter + "DATA" + strDelimiter,
                                    dataLogTime2.ToString("yy_MM_dd_HH:mm:ss.ffffff"));
                            }
                        }
                        streamWriter.Write(dataRow);
                    }
                    // データの数だけ文字列に成形
                    for (int j = 0; j < nChannelCount; j++)
                    {
                        // チャンネルデータのIndexを取得
                        // ※0 : DataIndex, 1~ChNum-1 : 測定データ
                        int nTempIndex = (i * nChannelCount) + j + 1;

                        // Row 1 of 3 channels, channel 2 reads element 1*3+2+1 = 6. Values are
                        // printed with float.ToString in the current culture's format.
                        float temp_data = (float)dataArray.GetValue(nTempIndex);

                        string s_temp_data = temp_data.ToString();
                        // 先頭の列はデリミタを入れない
                        if (j > 0)
                        {
                            // The Dat prefix already ends with a delimiter, so channel 0 follows
                            // it directly.
                            streamWriter.Write(strDelimiter);
                        }
                        streamWriter.Write(s_temp_data);
                    }
                    // 改行
                    streamWriter.WriteLine();
                    // The counter includes rows from earlier calls, which is what triggers
                    // division part-way through a block.
                    ++nRow;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a bad array index or cast, is logged with the file path
                // and yields false; rows already written stay in the file.
                if (m_log != null)
                {
                    m_log.LogMessage(LogLevel.Error, "Error while writing data log: \"" + nextDataLogFilePath
                        + "\".  Error: " + ex.Message);
                }
                result = false;
            }
            finally
            {
                // ファイルストリームを閉じる
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
                streamWriter = null;
                if (streamOut != null)
                {
                    streamOut.Close();
                }
                streamOut = null;
            }
            return (result);
        }
        /**
         * @brief データログに記録する
         * @param [in] nChannelCount チャンネル数
         * @param [in] dataArray 記録データ
         * @return true: 成功, false: 失敗
         */
        public bool LogData(int nChannelCount, Array dataArray)
        {
            // Returns false for zero channels, a null array or a terminated DataLog, without
            // writing or monitoring.
            bool result = false;
            if ((nChannelCount == 0) || (dataArray == null))
            {
                return (false);
            }
            if (m_dataStoreSetting == null)
            {
                return (false);
            }
            // The lock serializes file writes with Terminate and ClearMonitorData; the monitor
            // receives the whole array after the lock, whatever the file write returned.
            lock (m_syncObj)
            {
                // nRows counts whole rows only; 7 values with 2 channels give 3 rows.
                int nRows = dataArray.Length / nChannelCount;
                // Format None leaves result false, which is the monitor-only case.
                switch (m_dataStoreSetting.DataStoreFileFormat)
                {
                    case DataStoreFileFormatEnum.Bin:
                        {
                            result = WriteDataBinFormat(dataArray, nRows, nChannelCount);
                        }
                        break;
                    case DataStoreFileFormatEnum.Csv:
                    case DataStoreFileFormatEnum.Dat:
                        {
                            result = WriteDataTextFormat(dataArray, nRows, nChannelCount);
                        }
                        break;
                }
            }
            //モニタリング
            m_gbmWrapper?.GBMWriteSamples(dataArray, nChannelCount);
            // The result reflects only the file write, not the monitor call.
            return (result);
        }
        /**
         * @brief データログ時刻を補正するための TimeSpan 属性
         */
        public TimeSpan DataLogTimeSpanOffset
        {
            get
            {
                return (m_timeSpanDataLogOffset);
            }
            set
            {
                m_timeSpanDataLogOffset = value;
                // The monitor receives the offset measured from the Unix epoch rather than from
                // year 1, because the epoch's ticks are subtracted. An offset equal to the epoch
                // plus 100 s reaches it as 100 s.
                m_gbmWrapper?.SetTHStartDateTime(value - k_unixEpoch.Subtract(new DateTime(0)));
            }
        }
        /**
         * @brief 新しいデータの受信時にモニタデータをクリアするかどうかセットする
         */
        public void SetClearMonitorFlag(bool flag)
        {
            // Without a monitor the flag is ignored; unlike ClearMonitorData, this call does not
            // take the lock.
            if (m_gbmWrapper != null)
            {
                m_gbmWrapper.ClearAtNewData = flag;
            }
        }
        /**
         * @brief モニタデータをクリアする
         */
        public void ClearMonitorData()
        {
            // Taking the lock keeps a clear from running during a file write in LogData.
            lock (m_syncObj)
            {
                m_gbmWrapper?.ClearBufferedData();
            }
        }
    }
    /**
     * @brief  File Info IComparer クラス
    */
    class SortFileInfo : System.Collections.IComparer
    {
        /**
         * @brief File Info IComparer クラスの接続点
        */
        public static System.Collections.IComparer sortFileInfo()
        {
            // Returns a new comparer instance suitable for Array.Sort over FileInfo arrays.
            return new SortFileInfo();
        }
        /**
         * @brief File Info IComparer クラスで比較する
         * @param [in] a 比較対象１
         * @param [in] b 比較対象２
         * @return 比較結果の大小関係
        */
        int System.Collections.IComparer.Compare(System.Object a, System.Object b)
        {
            // Orders FileInfo objects by name ignoring case, using String.Compare in the current
            // culture; an argument that is not a FileInfo throws InvalidCastException.
            FileInfo a_FileInfo = (FileInfo)a;
            FileInfo b_FileInfo = (FileInfo)b;
            string a_LowerCheckName = a_FileInfo.Name.ToLower();
            string b_LowerCheckName = b_FileInfo.Name.ToLower();

            return String.Compare(a_LowerCheckName, b_LowerCheckName);
        }
    }

}

/*
 * Queues raw log records and writes them, on a background thread, to a CSV, MDF, MAT or DAT file
 * through a format-specific writer chosen once at construction. Write adds a record to logDataList
 * under a lock and signals writeEvent; FileWriterTask takes records oldest first, opens the next
 * numbered file when the line limit is reached, writes the header while the current file has no
 * records, and then decodes and writes the record. Open must come before records can be written,
 * because it opens the writer and starts the thread; Close stops the thread only after the queue
 * is drained, then closes the writer. dataCount, filePath and divisionCount are changed both by
 * Open on the caller's thread and by file division on the writer thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using NordaTec.TcNgi.Components.LogFileAccessor;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Delegates for closing log file function.
   /// </summary>
   /// <param name="logId">Log ID.</param>
   /// <param name="path">Path of log file.</param>
   public delegate void CloseFileEvent(int logId, string path);

   /// <summary>
   /// Delegates for opening log file function.
   /// </summary>
   /// <param name="logId">Log ID.</param>
   /// <param name="path">Path of log file.</param>
   public delegate void OpenFileEvent(int logId, string path);

   /// <summary>
   /// Provides functions to access to the log file.
   /// </summary>
   /// <remarks>
   /// The LogFileAgent class provides the collect, analysis function of the log data.
   /// As the result of aggregation and analysis of data, create log files (CSV, MDF, MAT and DAT) . 
   /// このクラスを生成して利用する場合は、下記事項に注意してください。
   /// ・Close メソッドを呼び出して正常にオブジェクトが終了した
   /// ・Open しているファイル名の選択に対して、別のジェネレータから 同一のファイルに対する Open を行うことは出来ない
   /// </remarks>
   internal class LogFileAgent
   {

      #region Member

      /// <summary>
      /// Format string appended to the base file name: an underscore and 14 digits, from year down
      /// to second, inserted before the extension.
      /// </summary>
      private static string dateFormat = "_yyyyMMddHHmmss";

      /// <summary>
      /// Created by CreateWriter and later cast to its concrete type, so header and count methods
      /// match it to FileFormat; a FileFormat that is not one of the five cases leaves it null.
      /// </summary>
      private IFileWriter writer;

      /// <summary>
      /// Runs FileWriterTask; a new thread is created by each Open.
      /// </summary>
      private Thread writerThread;

      /// <summary>
      /// Auto-reset, so a Set that arrives while the thread is busy stays signaled and the next
      /// WaitOne returns at once instead of leaving a queued record waiting.
      /// </summary>
      private AutoResetEvent writeEvent;

      /// <summary>
      /// True while the thread should wait for more data; once false, the thread exits as soon as
      /// the queue is empty.
      /// </summary>
      private bool writerStatus;

      private DataLogSetting logSetting;

      /// <summary>
      /// Queue of raw records, read and changed only under logDataListLock.
      /// </summary>
      private List<byte[]> logDataList;

      private object logDataListLock;

      private int logId;

      private string filePath;

      private DateTime loggingDate;

      /// <summary>
      /// Records in the current file. Zero means its header has not been written yet, and the value
      /// is compared with DivisionLineCount to decide when to split.
      /// </summary>
      private ulong dataCount;

      /// <summary>
      /// Lines taken by the header this agent last wrote to a CSV file; subtracted from the file's
      /// line count when appending.
      /// </summary>
      private ulong csvHeaderLineCount;

      /// <summary>
      /// Number added to divided file names; starts at 1.
      /// </summary>
      private UInt32 divisionCount;

      /// <summary>
      /// Header lines written to the DAT file, used like csvHeaderLineCount.
      /// </summary>
      private ulong datHeaderLineCount;

      /// <summary>
      /// Records that the writer rejected and that were skipped.
      /// </summary>
      private UInt32 writeError;

      /// <summary>
      /// Set by the owner; any nonzero value makes reopened files append instead of overwrite.
      /// </summary>
      private ulong updateEventCount;

      private OpenFileEvent openFileHandler;

      private CloseFileEvent closeFileHandler;

      /// <summary>
      /// Time of the last Open, used for the date suffix when DateSuffixAtLogStart is set.
      /// </summary>
      private DateTime openDate;

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="logId">Identifier of generator.</param>
      /// <param name="logSetting">Settings for log file.</param>
      internal LogFileAgent(int logId, DataLogSetting logSetting)
      {
         logDataListLock = new object();
         logDataList = new List<byte[]>();
         writeEvent = new AutoResetEvent(false);
         // Default DateTime until the LoggingDate setter supplies the real start time.
         loggingDate = new DateTime();
         dataCount = 0;
         csvHeaderLineCount = 0;
         // The first divided file therefore gets the suffix "-1".
         divisionCount = 1;
         datHeaderLineCount = 0;
         writeError = 0;
         updateEventCount = 0;
         openDate = new DateTime();

         this.logId = logId;
         this.logSetting = logSetting;

         // Must follow the logSetting assignment, because the writer type is read from it.
         this.CreateWriter();
      }

      #endregion

      #region Public Function

      /// <summary>
      /// Opens the log file, prepare writing data log.
      /// When this method is called the file path will be checked, file will be opened
      /// according to the properties in the log file condition.
      /// </summary>
      internal void Open()
      {
         // Clears the counters so SetFileName starts numbering from 1 again and rescans existing
         // files.
         this.Reset();

         // ログファイルをオープンする時刻を取得
         openDate = DateTime.Now;

         // Also sets dataCount from an existing file, which decides whether a header is written
         // later.
         SetFileName();

         // Appends when SaveMode is Append or an update event has already happened, so reopening
         // after an update keeps earlier data.
         writer.Open(filePath, (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount != 0));

         // The thread is started after the file is opened. Data queued before that waits in
         // logDataList and is not lost.
         StartFileWriter();

         // Called on the caller's thread, after the writer thread is running.
         if (null != openFileHandler)
         {
            openFileHandler(logId, filePath);
         }

      }

      /// <summary>
      /// Closes the file.
      /// </summary>
      internal void Close()
      {
         // Stopping first lets the thread write every queued record before the writer is closed.
         StopFileWriter();

         writer.Close();

         if (null != closeFileHandler)
         {
            closeFileHandler(logId, filePath);
         }

      }

      /// <summary>
      /// Writes the log data to the file.
      /// </summary>
      /// <param name="logData">The log data to be write to the file</param>
      internal void Write(byte[] logData)
      {
         // The lock is needed because FileWriterTask removes entries from the same list on its own
         // thread.
         lock (logDataListLock)
         {
            logDataList.Add(logData);
         }

         WakeUpWriter();
      }

      /// <summary>
      /// Writes the the file header.
      /// </summary>
      internal void WriteHeader()
      {
         try
         {
            // A file that already holds records, for example one opened in append mode, gets no
            // second header.
            if (dataCount > 0)
            {
               return;
            }

            // Matches single values only; a combined or other FileFormat writes no header.
            switch (logSetting.LogFileCondition.FileFormat)
            {
               case FileFormat.Csv:
                  WriteCsvHeader();
                  break;
               case FileFormat.Mdf:
                  WriteMdfHeader();
                  break;
               case FileFormat.Mat:
                  WriteMatHeader();
                  break;
               case FileFormat.Dat:
               case FileFormat.Dat2:
                  WriteDatHeader();
                  break;
            }
         }
         catch (SystemException)
         {
         }
      }

      /// <summary>
      /// Resets the log file.
      /// </summary>
      internal void Reset()
      {
         // Not cleared here: csvHeaderLineCount, datHeaderLineCount and updateEventCount.
         dataCount = 0;
         divisionCount = 1;
         writeError = 0;
      }

      #endregion

      #region Private Function

      /// <summary>
      /// Writes the header of the CSV file.
      /// </summary>
      private void WriteCsvHeader()
      {
         // For a Header of "A" and "B" on two lines, the result has six lines: A, B, a blank line,
         // the date line, a blank line and "Time,x,y" for items x and y, so csvHeaderLineCount
         // ends at 6.
         string headerString = string.Empty;

         csvHeaderLineCount = 0;

         StringReader sr = new StringReader(logSetting.LogFileCondition.Header);
         string line;

         while ((line = sr.ReadLine()) != null)
         {
            headerString += line;
            headerString += System.Environment.NewLine;

            csvHeaderLineCount++;
         }

         // The blank separator line is added only when the user header is not empty.
         if (headerString != string.Empty)
         {
            headerString += System.Environment.NewLine;
            csvHeaderLineCount++;
         }

         headerString += "Date : ";
         // Formatted with the current culture's default date format.
         headerString += loggingDate.ToString();
         headerString += System.Environment.NewLine;
         csvHeaderLineCount++;

         headerString += System.Environment.NewLine;
         csvHeaderLineCount++;

         // Column names follow in ItemList order, the same order WriteLogData writes values in.
         headerString += "Time,";

         for (int i = 0; i < logSetting.ItemList.Count; i++)
         {
            headerString += (i == 0 ? "" : ",");
            headerString += logSetting.ItemList[i].LogName;
         }

         headerString += System.Environment.NewLine;
         csvHeaderLineCount++;

         ((CsvFileWriter)writer).Write(headerString);

      }

      /// <summary>
      /// Writes the header of the MDF file.
      /// </summary>
      private void WriteMdfHeader()
      {
         // Time comes first, matching the first value of every record. This method only sets
         // writer properties and writes nothing itself.
         List<string> channelList = new List<string>();

         channelList.Add("Time");

         for (int i = 0; i < logSetting.ItemList.Count; i++)
         {
            channelList.Add(logSetting.ItemList[i].LogName);
         }

         ((MdfFileWriter)writer).ChannelNameList = channelList;
         ((MdfFileWriter)writer).RecordingDate = loggingDate;
         ((MdfFileWriter)writer).HeaderComment = logSetting.LogFileCondition.Header;
      }

      /// <summary>
      /// Writes the header of the Mat file.
      /// </summary>
      private void WriteMatHeader()
      {
         ((MatFileWriter)writer).Name = logSetting.Name;
         ((MatFileWriter)writer).WriteHeader();
      }

      /// <summary>
      /// Writes the header of the dat file.
      /// </summary>
      private void WriteDatHeader()
      {
         // Unlike the CSV header, no date or column lines are added; only the user header lines
         // are counted.
         string headerString = string.Empty;

         datHeaderLineCount = 0;

         StringReader sr = new StringReader(logSetting.LogFileCondition.Header);
         string line;

         while ((line = sr.ReadLine()) != null)
         {
            headerString += line;
            headerString += System.Environment.NewLine;

            datHeaderLineCount++;
         }

         ((DatFileWriter)writer).LoggingDate = loggingDate;
         // DAT and DAT2 differ only in this flag, the same values CreateWriter sets.
         if (logSetting.LogFileCondition.FileFormat == FileFormat.Dat)
         {
            ((DatFileWriter)writer).DataRedTimeStampSeconds = false;
         }
         else
         {
            ((DatFileWriter)writer).DataRedTimeStampSeconds = true;
         }
         ((DatFileWriter)writer).Write(headerString);
      }

      /// <summary>
      /// 分割行数に達した場合、現在のログファイルを閉じて次の分割ログファイルを開く
      /// </summary>
      private void DevideLogFile()
      {
         try
         {
            // A DivisionLineCount of zero turns splitting off. With 1000, the record that arrives
            // after the 1000th in a file closes it and opens the next numbered file.
            if (logSetting.LogFileCondition.DivisionLineCount != 0 && dataCount >= logSetting.LogFileCondition.DivisionLineCount)
            {
               // Zeroing the count makes WriteHeader, which runs next in FileWriterTask, write a
               // header to the new file.
               dataCount = 0;
               // Incremented before SetFileName, which can raise it further if higher numbered
               // files already exist.
               divisionCount++;

               writer.Close();

               if (null != closeFileHandler)
               {
                  // Open and close handlers run on the writer thread here.
                  closeFileHandler(logId, filePath);
               }

               SetFileName();

               writer.Open(filePath, (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount != 0));

               if (null != openFileHandler)
               {
                  openFileHandler(logId, filePath);
               }

            }
         }
         catch (SystemException)
         {
         }

      }

      /// <summary>
      /// Creates the Writer object.
      /// </summary>
      void CreateWriter()
      {
         // DAT and DAT2 both use DatFileWriter and differ only in DataRedTimeStampSeconds.
         // LoggingDate is still the default here; the property setter updates it later.
         switch (logSetting.LogFileCondition.FileFormat)
         {
            case FileFormat.Csv:
               writer = new CsvFileWriter();
               break;
            case FileFormat.Mdf:
               writer = new MdfFileWriter();
               break;
            case FileFormat.Mat:
               writer = new MatFileWriter();
               break;
            case FileFormat.Dat:
               writer = new DatFileWriter();
               ((DatFileWriter)writer).LoggingDate = loggingDate;
               ((DatFileWriter)writer).DataRedTimeStampSeconds = false;
               break;
            case FileFormat.Dat2:
               writer = new DatFileWriter();
               ((DatFileWriter)writer).LoggingDate = loggingDate;
               ((DatFileWriter)writer).DataRedTimeStampSeconds = true;
               break;
         }
      }

      /// <summary>
      /// Sets the file name.
      /// </summary>
      private void SetFileName()
      {
         string extension = string.Empty;
         // Splits at the last dot, so "run.csv" becomes "run" and ".csv"; without a dot the whole
         // name is the base and no extension is added back.
         int index = logSetting.LogFileCondition.FileName.LastIndexOf('.');
         if (index != -1)
         {
            filePath = logSetting.LogFileCondition.FileName.Substring(0, index);
            extension = logSetting.LogFileCondition.FileName.Substring(index);
         }
         else
         {
            filePath = logSetting.LogFileCondition.FileName;
            extension = string.Empty;
         }

         // Uses the Open time or the logging start time as the suffix, depending on
         // DateSuffixAtLogStart.
         if (logSetting.LogFileCondition.DateSuffix)
         {
            // Open時の時刻を使用する
            if(logSetting.LogFileCondition.DateSuffixAtLogStart)
            {
               filePath += openDate.ToString(dateFormat);
            }
            else
            {
               filePath += loggingDate.ToString(dateFormat);
            }
         }

         // With splitting on, existing "base-N.ext" files are scanned and the highest N is kept.
         // With run-1.csv and run-3.csv present and divisionCount 1, the result is 3, so writing
         // continues in run-3.csv.
         if (logSetting.LogFileCondition.FileFormat == FileFormat.Csv && logSetting.LogFileCondition.DivisionLineCount != 0)
         {
            string allNameFormat = filePath + "-*.*";
            // The directory and the search pattern are split at the last path separator. Without
            // one, the current directory is searched.
            int subIndex = Math.Max(allNameFormat.LastIndexOf('\\'), allNameFormat.LastIndexOf('/'));

            // Files are searched in the part before the last separator; a name without one is
            // searched in the current directory.
            string dir = subIndex < 0 ? "." : allNameFormat.Substring(0, subIndex);
            string filter = allNameFormat.Substring(subIndex + 1);

            string[] files = Directory.GetFiles(dir, filter);
            UInt32 value;

            foreach (string subFilePath in files)
            {
               // The number is the text between the last '-' and the last '.'; when it does not
               // parse as an unsigned integer, the file is skipped.
               int startIndex = subFilePath.LastIndexOf("-");
               int endIndex = subFilePath.LastIndexOf(".");

               if (uint.TryParse(subFilePath.Substring(startIndex + 1, endIndex - (startIndex + 1)), out value))
               {
                  divisionCount = (divisionCount > value ? divisionCount : value);
               }
            }

            filePath += "-" + divisionCount.ToString();
         }

         // Same numbering for DAT and DAT2. MDF and MAT names never get a number, even when
         // splitting is on.
         if (logSetting.LogFileCondition.FileFormat == FileFormat.Dat ||
             logSetting.LogFileCondition.FileFormat == FileFormat.Dat2)
         {
            if (logSetting.LogFileCondition.DivisionLineCount != 0)
            {
               string allNameFormat = filePath + "-*.*";
               int subIndex = Math.Max(allNameFormat.LastIndexOf('\\'), allNameFormat.LastIndexOf('/'));

               string dir = subIndex < 0 ? "." : allNameFormat.Substring(0, subIndex);
               string filter = allNameFormat.Substring(subIndex + 1);

               string[] files = Directory.GetFiles(dir, filter);
               UInt32 value;

               foreach (string subFilePath in files)
               {
                  int startIndex = subFilePath.LastIndexOf("-");
                  int endIndex = subFilePath.LastIndexOf(".");

                  if (uint.TryParse(subFilePath.Substring(startIndex + 1, endIndex - (startIndex + 1)), out value))
                  {
                     divisionCount = (divisionCount > value ? divisionCount : value);
                  }
               }

               filePath = filePath + "-" + divisionCount.ToString();
            }
         }

         // The extension goes back on last, after the date and number suffixes.
         filePath += extension;

         // Runs last because the record count depends on the final path.
         SetDataCount();
      }

      /// <summary>
      /// Gets the current record count of the CSV file.
      /// </summary>
      private void SetDataCountForCsv()
      {
         // Only in append mode, or after an update event; otherwise dataCount stays 0 and the file
         // is rewritten from the start.
         if (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount > 0)
         {
            if (File.Exists(filePath) == true)
            {
               using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
               {
                  // Reads shared with other writers and counts lines decoded as Shift_JIS.
                  using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS")))
                  {
                     UInt64 countLine = 0;

                     while (sr.ReadLine() != null)
                     {
                        countLine++;
                     }

                     // A 106-line file with a 6-line header gives 100 records. The header count
                     // comes from the last header this agent wrote.
                     dataCount = countLine - csvHeaderLineCount;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Gets the current record count of the MDF file.
      /// </summary>
      private void SetDataCountForMdf()
      {
         if (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount > 0)
         {
            if (File.Exists(filePath) == true)
            {
               // Takes the count from the MDF writer rather than reading the file.
               dataCount = ((MdfFileWriter)writer).RecordingCount;
            }
            else
            {
               ((MdfFileWriter)writer).RecordingCount = 0;
               // With no file present, the writer's count is zeroed as well, so the new file
               // starts from 0.
               dataCount = ((MdfFileWriter)writer).RecordingCount;
            }
         }
      }

      /// <summary>
      /// Gets the current record count of the MAT file.
      /// </summary>
      private void SetDataCountForMat()
      {
         if (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount > 0)
         {
            if (File.Exists(filePath) == true)
            {
               // Takes the count from the MAT writer rather than reading the file.
               dataCount = ((MatFileWriter)writer).DataCount;
            }
            else
            {
               ((MatFileWriter)writer).DataCount = 0;
               // With no file present, the writer's count is zeroed as well.
               dataCount = ((MatFileWriter)writer).DataCount;
            }
         }
      }

      /// <summary>
      /// Gets the current record count of the dat file.
      /// </summary>
      private void SetDataCountForDat()
      {
         if (logSetting.LogFileCondition.SaveMode == SaveMode.Append || updateEventCount > 0)
         {
            if (File.Exists(filePath) == true)
            {
               using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
               {
                  using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS")))
                  {
                     UInt64 countLine = 0;

                     while (sr.ReadLine() != null)
                     {
                        countLine++;
                     }

                     // Same line count as for CSV, minus the DAT header lines.
                     dataCount = countLine - datHeaderLineCount;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Sets the data count.
      /// </summary>
      private void SetDataCount()
      {
         // Zero first, so overwrite mode, a missing file or an unlisted format all leave the file
         // counted as empty.
         dataCount = 0;

         switch (logSetting.LogFileCondition.FileFormat)
         {
            case FileFormat.Csv:
               SetDataCountForCsv();
               break;
            case FileFormat.Mdf:
               SetDataCountForMdf();
               break;
            case FileFormat.Mat:
               SetDataCountForMat();
               break;
            case FileFormat.Dat:
               SetDataCountForDat();
               break;
            case FileFormat.Dat2:
               SetDataCountForDat();
               break;
            default:
               break;
         }

      }

      /// <summary>
      /// Converts the incoming log data into the FileAccessorData.
      /// </summary>
      /// <param name="dataItem">The target data item.</param>
      /// <param name="logData">The incoming log data.</param>
      /// <param name="pos">The head index of the target data in the log data.</param>
      /// <param name="data">The converted log data.</param>
      private void ConvertLogData(DataItem dataItem, byte[] logData, int pos, ref FileAccessorData data)
      {
         // Every item takes 8 bytes and is read as a double, whatever its DataType; the double is
         // then cast to the target type.
         data.Format = dataItem.Format;

         switch (dataItem.DataType)
         {
            case DataType.SS_Double:
               data.Type = LogFileAccessor.DataType.Double;
               data.Value.Dval = BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_Single:
               data.Type = LogFileAccessor.DataType.Single;
               data.Value.Sval = (float)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_Int8:
               data.Type = LogFileAccessor.DataType.Int8;
               // Casting a double truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
               data.Value.I8val = (sbyte)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_UInt8:
               data.Type = LogFileAccessor.DataType.UInt8;
               data.Value.U8val = (byte)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_Int16:
               data.Type = LogFileAccessor.DataType.Int16;
               data.Value.I16val = (Int16)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_UInt16:
               data.Type = LogFileAccessor.DataType.UInt16;
               data.Value.U16val = (UInt16)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_Int32:
               data.Type = LogFileAccessor.DataType.Int32;
               data.Value.I32val = (Int32)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_UInt32:
               data.Type = LogFileAccessor.DataType.UInt32;
               data.Value.U32val = (UInt32)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_Boolean:
               data.Type = LogFileAccessor.DataType.Boolean;
               // Any nonzero value is true.
               data.Value.Bval = BitConverter.ToDouble(logData, pos) == 0 ? false : true;
               break;
            case DataType.SS_Int64:
               data.Type = LogFileAccessor.DataType.Int64;
               data.Value.I64val = (Int64)BitConverter.ToDouble(logData, pos);
               break;
            case DataType.SS_UInt64:
               data.Type = LogFileAccessor.DataType.UInt64;
               data.Value.U64val = (UInt64)BitConverter.ToDouble(logData, pos);
               break;
         }
      }

      /// <summary>
      /// Writes the log data to the file.
      /// </summary>
      /// <param name="logData">The log data to be write to the file</param>
      private void WriteLogData(byte[] logData)
      {
         // A buffer may hold several records back to back, each made of a time value and one
         // double per ItemList entry. With 2 items a record is 24 bytes, so a 48-byte buffer gives
         // two records.
         int pos = 0;
         // This struct is reused for every value of a record. Each value is a copy when it is
         // added to the list.
         FileAccessorData data = new FileAccessorData();


         while (pos < logData.Length)
         {
            List<FileAccessorData> list = new List<FileAccessorData>();

            // Time
            data = new FileAccessorData();
            data.Type = LogFileAccessor.DataType.Double;
            data.Value.Dval = BitConverter.ToDouble(logData, pos);
            pos += sizeof(double);
            list.Add(data);

            for (int num = 0; num < logSetting.ItemList.Count; num++)
            {
               ConvertLogData(logSetting.ItemList[num], logData, pos, ref data);

               pos += sizeof(double);
               list.Add(data);
            }

            // データを書き出す
            try
            {
               // Each record is written as one list; a rejected record is counted in writeError
               // and skipped, and dataCount grows only on success.
               writer.Write(list);
               dataCount++;
            }
            catch (SystemException)
            {
               writeError++;
            }
         }
      }

      /// <summary>
      /// Starts the file writer with the new thread.
      /// </summary>
      private void StartFileWriter()
      {
         // 待機させておくスレッドを生成して実行
         writerStatus = true;
         writerThread = new Thread(FileWriterTask);
         // A background thread does not keep the process alive.
         writerThread.IsBackground = true;

         // The loop that follows waits until the thread reports as alive before Open continues.
         writerThread.Start();

         // スレッドの生成完了まで待つ
         do
         {
         } while (writerThread.IsAlive == false);
      }

      /// <summary>
      /// Stops the file writer.
      /// </summary>
      private void StopFileWriter()
      {
         try
         {
            // 書き出しを終了させる
            writerStatus = false;
            // Wakes the thread if it is waiting, so it can see writerStatus is false, drain the
            // queue and exit.
            writeEvent.Set();

            // スレッドの終了を待つ
            writerThread.Join();
         }
         catch (System.Threading.ThreadStateException)
         {
            // ignore
         }
         catch (System.NullReferenceException)
         {
            // ignore
         }
      }

      /// <summary>
      /// Wakes Up the file writer.
      /// </summary>
      private void WakeUpWriter()
      {
         //スレッドを動作状態にして起床させてから、制御を返す。
         writeEvent.Set();
      }

      /// <summary>
      /// The task for writing file.
      /// </summary>
      private void FileWriterTask()
      {
         // Runs until Close clears writerStatus and the queue is empty.
         while (true)
         {
            byte[] log = null;

            // Takes the oldest record under the lock and writes it outside the lock, so callers of
            // Write are not held up by file I/O.
            lock (logDataListLock)
            {
               if (logDataList.Count > 0)
               {
                  log = logDataList[0];
                  logDataList.RemoveAt(0);
               }
            }

            if ((writerStatus == false) && (log == null))
            {
               break;
            }

            if (log != null)
            {
               // The order matters: splitting first can zero dataCount, so WriteHeader then writes
               // a header to the new file before its first record.
               DevideLogFile();
               WriteHeader();
               WriteLogData(log);
            }
            else
            {
               try
               {
                  // Blocks until Write or StopFileWriter signals.
                  writeEvent.WaitOne();
               }
               catch (SystemException)
               {
               }
            }
         }
      }

      #endregion

      #region Public Event

      /// <summary>
      /// Handlers are stored in the private delegate field that Open, Close and file division call
      /// directly.
      /// </summary>
      internal event OpenFileEvent OpenFileHandler
      {
         add
         {
            openFileHandler += value;
         }

         remove
         {
            openFileHandler -= value;
         }
      }

      /// <summary>
      /// Handlers are stored in the private delegate field that Close and file division call.
      /// </summary>
      internal event CloseFileEvent CloseFileHandler
      {
         add
         {
            closeFileHandler += value;
         }

         remove
         {
            closeFileHandler -= value;
         }
      }

      #endregion

      #region Public Propaty

      /// <summary>
      /// Sets the logging start date.
      /// </summary>
      public DateTime LoggingDate
      {
         set
         {
            // Headers and date suffixes read this value when they are built, so it takes effect
            // only for headers and file names built after it is set.
            loggingDate = value;
            // The DAT writer keeps its own copy of the start time, so it is updated as well.
            if (logSetting.LogFileCondition.FileFormat == FileFormat.Dat ||
                logSetting.LogFileCondition.FileFormat == FileFormat.Dat2)
            {
               ((DatFileWriter)writer).LoggingDate = loggingDate;
            }
         }
      }

      /// <summary>
      /// Gets the write error count
      /// </summary>
      public UInt32 WriteErrorCount
      {
         get { return writeError; }
      }

      public ulong UpdateEventCount
      {
         // A nonzero value makes later Open calls and file divisions append and count existing
         // records.
         set { updateEventCount = value; }
      }

      #endregion

   }
}

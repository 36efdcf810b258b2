/*
 * Holds one logging registration: the items to log, the sampling, start, stop and file output
 * conditions, and a measurement name. Check validates the registration against the limits that
 * DataLogClient.PrePare loaded into static fields, and Register calls Check before sending
 * anything. If PrePare has not run, any item count fails because it is above ItemMax 0. Check
 * throws ArgumentException for the first broken rule, in the order written, and it reads the file
 * system to confirm that the output folder exists and is not read-only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NordaTec.TcNgi.Components.DataLog.Properties;

namespace NordaTec.TcNgi.Components.DataLog
{
    /// <summary>
    /// 登録情報を格納
    /// </summary>
    public class DataLogSetting
    {
        /// <summary>コンストラクタ</summary>
        public DataLogSetting()
        {
            itemList = new List<DataItem>();
            loggingCondition = new LoggingCondition();
            startCondition = new StartCondition();
            stopCondition = new StopCondition();
            logfileCondition = new LogFileCondition();
        }

        /// <summary>
        /// 登録情報の整合性を確認
        /// </summary>
        public void Check()
        {
            //登録されているデータ情報のチェック
            if (itemList.Count == 0)
            {
                throw new ArgumentException(Resources.NoDataAvailable);
            }

            // The item count must lie in 1..ItemMax; with ItemMax 8, nine items fail here.
            if (itemList.Count > DataLogClient.ItemMax)
            {
                throw new ArgumentException(Resources.ItemCountUpperLimits);
            }

            for (int count = 0; count < itemList.Count; count++)
            {
                // -1 is the index that DataItem's constructor assigns, meaning no data has been
                // chosen.
                if (itemList[count].DataIndex == -1)
                {
                    throw new ArgumentException(Resources.NotRegisterInvalidItem);
                }
            }

            //ロギング条件のチェック
            if ((loggingCondition.UpdateMode == UpdateMode.LoggingCount) && (loggingCondition.UpdateCount > DataLogClient.StorageSizeMax))
            {
                // Reached when count mode asks for more samples per update than the target can
                // store.
                throw new ArgumentException(Resources.UpdateCountOutOfRange);
            }

            // In time mode an update period must cover at least one interval and must not exceed
            // storage. UpdateTime 100 with Interval 10 gives 10 samples per update, and that
            // number must not exceed StorageSizeMax.
            if (loggingCondition.UpdateMode == UpdateMode.LoggingTime)
            {
                if (loggingCondition.UpdateTime < loggingCondition.Interval)
                {
                    throw new ArgumentException(Resources.UpdateTimeIllegalSetting);
                }
                else if ((loggingCondition.UpdateTime / loggingCondition.Interval) > DataLogClient.StorageSizeMax)
                {
                    throw new ArgumentException(Resources.UpdateTimeOutOfRange);
                }
            }

            //ロギング開始条件のチェック
            if (startCondition.StartMode == StartMode.Trigger)
            {
                //トリガデータの設定
                if (startCondition.LevelTrigger.DataIndex == -1)
                {
                    // Trigger start needs a chosen trigger item, and LevelTrigger's default index
                    // of -1 fails this check; the stop trigger is checked the same way below.
                    throw new ArgumentException(Resources.StartTriggerDataInValid);
                }
            }

            //ロギング停止条件のチェック
            if (stopCondition.StopMode == StopMode.Trigger)
            {
                //トリガデータの設定
                if (stopCondition.LevelTrigger.DataIndex == -1)
                {
                    throw new ArgumentException(Resources.StopTriggerDataInValid);
                }
            }

            // Pre-trigger points and repeats are bounded by the target's limits and are allowed
            // only with trigger start; a count of 0 passes in any start mode.
            if (startCondition.PreTriggerCount > DataLogClient.PreTriggerPointMax)
            {
                throw new ArgumentException(Resources.PreTriggerPointOutOfRange);
            }

            if ((startCondition.PreTriggerCount > 0) && (startCondition.StartMode != StartMode.Trigger))
            {
                throw new ArgumentException(Resources.PreTriggerIllegalSetting);
            }

            if (startCondition.RepeatCount > DataLogClient.RepeatCountMax)
            {
                throw new ArgumentException(Resources.RepeatCountOutOfRange);
            }

            if ((startCondition.RepeatCount > 0) && (startCondition.StartMode != StartMode.Trigger))
            {
                throw new ArgumentException(Resources.RepeatCountIllegalSetting);
            }

            // The sampling interval may not be shorter than the base rate.
            if (loggingCondition.Interval < loggingCondition.BaseRate)
            {
                throw new ArgumentException(Resources.IntervalIllegalSetting);
            }

            // Only a negative save time is rejected; zero is accepted.
            if (stopCondition.StopMode == StopMode.SaveTime)
            {
                if (stopCondition.SaveTimeTrigger < 0)
                {
                    throw new ArgumentException(Resources.SaveTimeIllegalSetting);
                }
            }

            //保存条件のチェック
            //mat/mdfファイルはAppend出力にいおけるログ継続をサポートしない
            if (logfileCondition.SaveMode == SaveMode.Append)
            {
                if ((logfileCondition.FileFormat == FileFormat.Mat) ||
                    (logfileCondition.FileFormat == FileFormat.Mdf))
                {
                    throw new ArgumentException(Resources.SaveModeIllegalSetting);
                }
            }

            //出力先ファイル名が空白の場合は、NGとする
            if (logfileCondition.FileName == String.Empty)
            {
                throw new ArgumentException(Resources.LogFileFileNotExist);
            }

            //保存先ディレクトリがない場合は、エラーとする
            DirectoryInfo parentDir = Directory.GetParent(logfileCondition.FileName);
            // Directory.GetParent resolves a relative name against the current directory, so a
            // bare file name checks the working folder.
            if (!Directory.Exists(parentDir.FullName))
            {
                throw new ArgumentException(Resources.LogFileFolderNotExist);
            }

            //保存先ディレクトリが読み取り専用である場合は、エラーと制する
            if ((File.GetAttributes(parentDir.FullName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                throw new ArgumentException(Resources.LogFileFolderReadOnly);
            }


            //ログファイルの分割条件がセットされているか
            if (logfileCondition.DivisionLineCount > 0)
            {
                //mat/mdfファイルの場合は、分割不可
                if ((logfileCondition.FileFormat == FileFormat.Mat) ||
                    (logfileCondition.FileFormat == FileFormat.Mdf))
                {
                    throw new ArgumentException(Resources.LogDivisionIllegalSetting1);
                }

                //保存モードがOverwriteの場合は、分割不可
                if (logfileCondition.SaveMode == SaveMode.OverWrite)
                {
                    // Taken together, splitting by line count requires a format other than Mat or
                    // Mdf and a save mode other than OverWrite.
                    throw new ArgumentException(Resources.LogDivisionIllegalSetting2);
                }
            }
        }

        /// <summary>
        /// Measurement name used when the caller sets none.
        /// </summary>
        private String name = "logdata";
        /// <summary>
        /// 計測名
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The setter replaces the whole list. The constructor gives every new setting an empty
        /// list and fresh condition objects, so by default none of them is null.
        /// </summary>
        private List<DataItem> itemList;
        /// <summary>
        /// 登録するデータ情報
        /// </summary>
        public List<DataItem> ItemList
        {
            get { return itemList; }
            set { itemList = value; }
        }

        private LoggingCondition loggingCondition;
        /// <summary>
        /// 計測条件
        /// </summary>
        public LoggingCondition LoggingCondition
        {
            get { return loggingCondition; }
            set { loggingCondition = value; }
        }

        private StartCondition startCondition;
        /// <summary>
        /// 計測開始条件
        /// </summary>
        public StartCondition StartCondition
        {
            get { return startCondition; }
            set { startCondition = value; }
        }

        private StopCondition stopCondition;
        /// <summary>
        /// 計測終了条件
        /// </summary>
        public StopCondition StopCondition
        {
            get { return stopCondition; }
            set { stopCondition = value; }
        }

        private LogFileCondition logfileCondition;
        /// <summary>
        /// 計測データファイル出力条件
        /// </summary>
        public LogFileCondition LogFileCondition
        {
            get { return logfileCondition; }
            set { logfileCondition = value; }
        }
    }
}

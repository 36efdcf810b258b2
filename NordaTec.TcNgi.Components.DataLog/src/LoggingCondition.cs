using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Provides the log recording conditions. 
   /// </summary>
   public class LoggingCondition
   {
      #region Member

      /// <summary>
      /// Defaults to zero for every numeric setting. Time-based updating is the default mode.
      /// </summary>
      double baseRate;

      double interval;

      UpdateMode updateMode;

      double updateTime;

      UInt32 updateCount;

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor
      /// </summary>
      public LoggingCondition()
      {
         baseRate = 0;
         interval = 0;
         updateMode = UpdateMode.LoggingTime;
         updateTime = 0;
         updateCount = 0;
      }

      #endregion

      #region Public Propaty

      /// <summary>
      /// Gets or sets the logging base rate[s].
      /// The base rate needs to be set to a value greater than or equal to the model execution cycle value and data logging related events execution.
      /// Data logging related events, use this logging base rate, execution cycle value of the log item is updated.
      /// </summary>
      /// <value>The logging base rate</value>
      public double BaseRate
      {
         get { return baseRate; }
         set { baseRate = value; }
      }

      /// <summary>
      /// When CSV, MDF log, to determine the data log files sample rate logging interval [S].
      /// When a CSV, MDF log, select the time to register a record in the data log file.
      /// When Dat, Mat log, register one binary data recording to the log file.
      /// 
      /// Logging interval, use the logging base rate value.
      /// Logging needs a value greater than or equal to the rate of the base.
      /// </summary>
      /// <value>To determine the data log files sample rate logging interval [S]</value>
      /// <remarks>当該値は Csv あるいは MDF ログのサンプリング間隔となる。
      /// 当該値はloggingbaseの倍数となる。
      /// 当該値はdat、Matフォーマットには影響しない
      /// 
      /// </remarks>
      public double Interval
      {
         // For CSV and MDF, this is the sampling interval in seconds and should be a multiple of
         // BaseRate. It has no effect on DAT and MAT output.
         get { return interval; }
         set { interval = value; }
      }

      /// <summary>
      /// Gets or sets the update mode ( Time/Count )
      /// </summary>
      public UpdateMode UpdateMode
      {
         get { return updateMode; }
         set { updateMode = value; }
      }

      /// <summary>
      /// Gets or sets the time to write to the log when the update mode is Time.
      /// </summary>
      public double UpdateTime
      {
         // Used only when UpdateMode is LoggingTime.
         get { return updateTime; }
         set { updateTime = value; }
      }

      /// <summary>
      /// Gets or sets the count to write to the log when the update mode is Count.
      /// </summary>
      public UInt32 UpdateCount
      {
         // Used only when UpdateMode is LoggingCount.
         get { return updateCount; }
         set { updateCount = value; }
      }
      #endregion
   }
}

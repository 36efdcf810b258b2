using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Provides the log file start conditions.
   /// </summary>
   public class StartCondition
   {
      #region Member

      StartMode startMode;

      LevelTrigger levelTrigger;

      UInt32 preTriggerCount;

      UInt32 repeatCount;

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor
      /// Allocate space for LevelTrigger object
      /// </summary>
      public StartCondition()
      {
         // Starts manually by default with an empty trigger. preTriggerCount and repeatCount keep
         // their default of zero.
         startMode = StartMode.Manual;
         levelTrigger = new LevelTrigger();
      }

      #endregion

      #region Public Propaty

      /// <summary>
      /// Get or Set Start Mode
      /// </summary>
      public StartMode StartMode
      {
         get { return startMode; }
         set { startMode = value; }
      }

      /// <summary>
      /// Get or Set Start Trigger
      /// </summary>
      public LevelTrigger LevelTrigger
      {
         get { return levelTrigger; }
         set { levelTrigger = value; }
      }

      /// <summary>
      /// Gets or sets the count before the start trigger is identified.
      /// </summary>
      public UInt32 PreTriggerCount
      {
         // The number of samples kept from before the start trigger fires.
         get { return preTriggerCount; }
         set { preTriggerCount = value; }
      }

      /// <summary>
      /// Gets or sets the count for the repeat execution.
      /// </summary>
      public UInt32 RepeatCount
      {
         get { return repeatCount; }
         set { repeatCount = value; }
      }
      #endregion
   }
}

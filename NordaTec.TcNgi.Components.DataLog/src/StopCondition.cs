using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Provides the log file close condition.
   /// </summary>
   /// <remarks>The condition of closing the log-file is generally demanded by Stop, Save Point 
   /// trigger, and the saving time trigger.
   /// The Stop command is executed as a method of the DataLogGenerator class.
   /// 
   /// This closing for the log-file cannot set many conditions simultaneously.
   /// Choose what kind of conditions you should set by setting.
   /// 
   /// The individual setting items call the set method or get method of each attribute.
   /// </remarks>
   public class StopCondition
   {
      #region Member

      StopMode stopMode;

      LevelTrigger levelTrigger;

      UInt32 savePointTrigger;

      double saveTimeTrigger;

      #endregion

      #region Constructor

      /// <summary>
      /// Constructor.
      /// Allocates space for the LevelTrigger object.
      /// </summary>
      public StopCondition()
      {
         // By default logging stops with the model, and the save-point and save-time limits are
         // zero.
         stopMode = StopMode.Model;
         // A new LevelTrigger is created so that LevelTrigger is never null unless a caller sets
         // it to null.
         levelTrigger = new LevelTrigger();
         savePointTrigger = 0;
         saveTimeTrigger = 0;
      }

      #endregion

      #region Public Properaty

      /// <summary>
      /// Gets or sets the Stop Mode.
      /// </summary>
      public StopMode StopMode
      {
         get { return stopMode; }
         set { stopMode = value; }
      }

      /// <summary>
      /// Gets or sets the Stop Trigger.
      /// </summary>
      public LevelTrigger LevelTrigger
      {
         get { return levelTrigger; }
         set { levelTrigger = value; }
      }

      /// <summary>
      /// Gets or sets the counter which determines when the record indexes will be save.
      /// </summary>
      public UInt32 SavePointTrigger
      {
         // The record count at which a SavePoint stop occurs, applied when StopMode is SavePoint.
         get { return savePointTrigger; }
         set { savePointTrigger = value; }
      }

      /// <summary>
      /// Gets or sets the time which determines when the time will be save[sec].
      /// </summary>
      public double SaveTimeTrigger
      {
         // The time in seconds at which a SaveTime stop occurs, applied when StopMode is SaveTime.
         get { return saveTimeTrigger; }
         set { saveTimeTrigger = value; }
      }
      #endregion
   }
}

using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Stop Mode
   /// </summary>
   [Flags]
   public enum StopMode
   {
      /// <summary>
      /// Stop by API Execution.
      /// </summary>
      Manual = 0x01,

      /// <summary>
      /// Stop by model stop.
      /// </summary>
      Model = 0x02,

      /// <summary>
      /// Stop this event's occurrence after the fact by being made into the condition for example, when the defined level trigger valuation is true, when the trigger is built by creating a user class.
      /// </summary>
      Trigger = 0x04,

      /// <summary>
      /// Stops by reaching the registered number of items, which is registered when a SavePoint occurs.
      /// </summary>
      SavePoint = 0x08,

      /// <summary>
      /// Stop by reaching the registered time, which is registered when the save time happens.
      /// </summary>
      SaveTime = 0x10,

      LogCount = SavePoint,

      LogTime = SaveTime,

      // names the XIL server's capture uses: stop after the duration, stop on a channel level trigger
      Timed = SaveTime,
      ChannelConditionLevelTrigger = Trigger
   }
}

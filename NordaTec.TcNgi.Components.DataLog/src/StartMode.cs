using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Start Mode.
   /// 記録開始の動作を制御します。
   /// </summary>
   [Flags]
   public enum StartMode
   {
      /// <summary>
      /// Manual method of starting logging ( API execution )
      /// </summary>
      /// <remarks>This mode executes logging when api is executed.</remarks>
      Manual = 0x01,

      /// <summary>
      /// Start logging when the Model Start is executed.
      /// </summary>
      /// <remarks>With this mode, whenever the Model is started up, logging will start.</remarks>
      Model = 0x02,

      /// <summary>
      /// Start logging after generation conditions, such as setting the threshold trigger is invoked or want to determine a forward event, can start the log only if something that can be defined as a class user, you can define as a condition start trigger.
      /// </summary>
      Trigger = 0x04,

      // names the XIL server's capture uses: start at the API call, start on a channel level trigger
      Immediately = Manual,
      ChannelConditionLevelTrigger = Trigger
   }
}

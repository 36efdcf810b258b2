using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Update Mode
   /// </summary>
   [Flags]
   public enum UpdateMode
   {
      /// <summary>
      /// When specifying the time in the logging interval, the log is saved.
      /// </summary>
      LoggingTime = 0x01,

      /// <summary>
      /// To specify a count logging interval, save the log when the specified count is reached.
      /// </summary>
      LoggingCount = 0x02
   }
}

using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Save Mode
   /// </summary>
   [Flags]
   public enum SaveMode
   {
      /// <summary>
      /// Write to end of the log file (adds a record to the existing log file).
      /// </summary>
      Append = 0x01,

      /// <summary>
      /// Overwriting the file from the beginning of the log file (delete the existing log file and create a new log file).
      /// </summary>
      OverWrite = 0x02,

      // names the XIL server's capture writers use; a synchronous or asynchronous writer's file is
      // not appended to
      Overwrite = OverWrite,
      ASYNC = 0x04,
      SYNC = 0x08
   }
}

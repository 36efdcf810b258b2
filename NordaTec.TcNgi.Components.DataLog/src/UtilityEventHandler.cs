using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Event delegates when update is completed.
   /// </summary>
   /// <param name="logId">Log ID</param>
   /// <param name="updatedCount">Updated recording count</param>
   /// <param name="bufefrOverCount">The buffer over count</param>
   internal delegate void UpdateOnReceiveEvent(int logId, UInt64 updatedCount, UInt64 bufefrOverCount);

   /// <summary>
   /// Delegates for start data logging
   /// </summary>
   /// <param name="logId">The log ID</param>
   internal delegate void StartOnReceiveEvent(int logId);

   /// <summary>
   /// Delegates for stop data logging
   /// </summary>
   /// <param name="logId">The log ID</param>
   internal delegate void StopOnReceiveEvent(int logId);

}

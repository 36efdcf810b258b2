using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Event delegates when start is completed.
   /// </summary>
   /// <param name="logId">Log ID</param>
   public delegate void StartEventDelegate(int logId);

   /// <summary>
   /// Event delegates when terminate is completed.
   /// </summary>
   /// <param name="logId">Log ID</param>
   public delegate void StopEventDelegate(int logId);

   /// <summary>
   /// Event delegates when update is completed.
   /// </summary>
   /// <param name="logId">Log ID</param>
   /// <param name="updatedCount">Updated recording count</param>
   /// <param name="failCount">The recording fail count</param>
   public delegate void UpdateEventDelegate(int logId, UInt64 updatedCount, UInt64 failCount);

   /// <summary>
   /// Event delegate at DataLog start
   /// </summary>
   public delegate void ModelStartEventDelegate();

   /// <summary>
   /// Event delegate at DataLog stop
   /// </summary>
   public delegate void ModelTermEventDelegate();

   /// <summary>
   /// Event delegates when exception occurrs.
   /// </summary>
   public delegate void ErrorEventDelegate(int logId, System.SystemException exception);
}

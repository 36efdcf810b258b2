namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Delegates for opening log file function.
   /// </summary>
   /// <param name="logId">Log ID.</param>
   /// <param name="path">Path of log file.</param>
   public delegate void OpenFileEventDelegate(int logId, string path);

   /// <summary>
   /// Delegates for closing log file function.
   /// </summary>
   /// <param name="logId">Log ID.</param>
   /// <param name="path">Path of log file.</param>
   public delegate void CloseFileEventDelegate(int logId, string path);

}

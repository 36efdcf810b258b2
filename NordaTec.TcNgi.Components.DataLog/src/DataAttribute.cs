using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Get value of Data Attribute
   /// </summary>
   public enum DataAttribute
   {
      /// <summary>
      /// Gets parameter
      /// </summary>
      Parameter = 0x01,

      /// <summary>
      /// Gets signal
      /// </summary>
      Signal = 0x02,

      // the XIL server's name for a monitored signal
      Monitor = Signal
   }
}

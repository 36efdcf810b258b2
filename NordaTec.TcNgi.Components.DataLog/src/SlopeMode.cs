using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Layer Trigger Slope Mode
   /// </summary>
   [Flags]
   public enum SlopeMode
   {
      /// <summary>
      /// Go up slope
      /// </summary>
      Plus = 0x01,

      /// <summary>
      /// Go down slope
      /// </summary>
      Minus = 0x02,

      // names the XIL server's capture uses
      Rising = Plus,
      Falling = Minus
   }
}

using System;

namespace NordaTec.TcNgi.Components.DataLog
{
   /// <summary>
   /// Log File Format
   /// </summary>
   [Flags]
   public enum FileFormat
   {
      /// <summary>
      /// CSV
      /// </summary>
      Csv = 0x01,

      /// <summary>
      /// MDF
      /// </summary>
      Mdf = 0x02,

      /// <summary>
      /// MAT
      /// </summary>
      Mat = 0x04,

      /// <summary>
      /// DAT
      /// </summary>
      Dat = 0x08,

      /// <summary>
      /// DAT2
      /// </summary>
      Dat2 = 0x10,

      // names the driver (BrariVan) uses: its text-header formats, Dat by time stamp kind
      csv = Csv,
      HeaderDLC_PCStampGPSTime = Dat,
      HeaderINDC_NodeStamp = Dat2,
      lvm = 0x20,
      bdf = 0x40,

      // names the XIL server's capture uses; other is a format without a log file writer
      mdf = Mdf,
      mat = Mat,
      dat = Dat,
      other = 0x80
   }
}

/*
 * Wraps the native remotedb.dll through P/Invoke. RDB exposes the imports publicly, plus thin
 * calls for connecting, disconnecting and reading the DAC system code. Channel looks up per-field
 * handles by channel name when it is built, then reads or writes numbers through them, choosing
 * the marshalled width from the type code that the "EU" lookup reported. String writes do not go
 * through the library: they are sent as a text command through quatetra.mailslot.Send. Every
 * handle starts at -99 and keeps that value if its lookup does not fill it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace quatetra
{
  public class dac_channel
  {
    public dac_channel() {}

    /// <summary>
    /// Value-type holder for the imports. Its wrapper methods drop the native status codes, except
    /// GetDacType, which passes GetDACSystem's result straight through.
    /// </summary>
    public struct RDB : IDisposable
    {
      private string DLL_Path;

      [DllImport("remotedb.dll")]
      public static extern short RDBConnect(string MachineName);
      [DllImport("remotedb.dll")]
      public static extern short RDBKill(int iDeathMode);
      [DllImport("remotedb.dll")]
      public static extern short RDBDisconnect();
      [DllImport("remotedb.dll")]
      public static extern short GetDACSystem();
      [DllImport("remotedb.dll")]
      public static extern short RDBGetHandle(string ChanName, string FieldName, ref short returnType, ref int rdbHandle);
      [DllImport("remotedb.dll")]
      public static extern short RDBListFields(int ChannelTypeNum, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      public static extern short RDBGetNumConnections();
      [DllImport("remotedb.dll")]
      public static extern short RDBListStrings(string FieldName, StringBuilder Return, ref int lenReturn, ref int countReturn, int maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      public static extern short RDBListStrings(string FieldName, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      public static extern short RDBGetChanTypeNum(string ChanType);
      [DllImport("remotedb.dll")]
      public static extern string RDBGetChanType(int ChanType);
      [DllImport("remotedb.dll")]
      public static extern short RDBAddChannel(string ChanName);
      [DllImport("remotedb.dll")]
      public static extern short RDBWrite(int rdbHandle, ref float Value, short Len);
      [DllImport("remotedb.dll")]
      public static extern short RDBWrite(int rdbHandle, ref int Value, short Len);
      [DllImport("remotedb.dll")]
      public static extern short RDBWrite(int rdbHandle, ref short Value, short Len);
      [DllImport("remotedb.dll")]
      public static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref float aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      public static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref int aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      public static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref StringBuilder aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      public static extern short RDBRead(int Handle, StringBuilder returnString, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      public static extern short RDBRead(int Handle, ref float retValue, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      public static extern short RDBRead(int Handle, ref short retValue, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      public static extern short RDBRead(int Handle, ref int retValue, ref short retLength, short lenBuffer);

      public RDB (string PATH)
      {
        DLL_Path = PATH;
      }

      public void Dispose()
      {

      }

      public void Connect(string MachineName)
      {
        RDBConnect(MachineName);
      }

      public void Disconnect()
      {
        RDBDisconnect();
      }

      public short GetDacType()
      {
        return GetDACSystem();
      }

    }

  
    /// <summary>
    /// Per-channel view. Name, Units, Alias and Description are public data. The three private
    /// handles and the Type code drive all reads and writes.
    /// </summary>
    public struct Channel : IDisposable
    {
      /// <summary>
      /// Codes compared against the value RDBGetHandle wrote into Type. GetValue and SetValue
      /// branch on them, and any other Type, including the initial -99, matches no branch, so the
      /// call returns -99.
      /// </summary>
      private const int INT16 = 1;
      private const int INT32 = 2;
      private const int STRING = 3;
      private const int FLOAT = 4;
      public string Name;
      public string Units;
      public string Alias;
      public string Description;
      public short Type;
      /// <summary>
      /// handleEU is used only for numeric reads, handlePendingEU only for numeric writes, and
      /// handleStringValue only for string reads.
      /// </summary>
      private int handleEU;
      private int handlePendingEU;
      private int handleStringValue;

      [DllImport("remotedb.dll")]
      private static extern short RDBConnect(string MachineName);
      [DllImport("remotedb.dll")]
      private static extern short RDBKill(int iDeathMode);
      [DllImport("remotedb.dll")]
      private static extern short RDBDisconnect();
      [DllImport("remotedb.dll")]
      private static extern short GetDACSystem();
      [DllImport("remotedb.dll")]
      private static extern short RDBGetHandle(string ChanName, string FieldName, ref short returnType, ref int rdbHandle);
      [DllImport("remotedb.dll")]
      private static extern short RDBListFields(int ChannelTypeNum, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      private static extern short RDBGetNumConnections();
      [DllImport("remotedb.dll")]
      private static extern short RDBListStrings(string FieldName, StringBuilder Return, ref int lenReturn, ref int countReturn, int maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      private static extern short RDBListStrings(string FieldName, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
      [DllImport("remotedb.dll")]
      private static extern short RDBGetChanTypeNum(string ChanType);
      [DllImport("remotedb.dll")]
      private static extern string RDBGetChanType(int ChanType);
      [DllImport("remotedb.dll")]
      private static extern short RDBAddChannel(string ChanName);
      [DllImport("remotedb.dll")]
      private static extern short RDBWrite(int rdbHandle, ref float Value, short Len);
      [DllImport("remotedb.dll")]
      private static extern short RDBWrite(int rdbHandle, ref int Value, short Len);
      [DllImport("remotedb.dll")]
      private static extern short RDBWrite(int rdbHandle, ref short Value, short Len);
      [DllImport("remotedb.dll")]
      private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref float aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref int aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref StringBuilder aryReturn, ref short aryLenReturned, short aryReturnLen);
      [DllImport("remotedb.dll")]
      private static extern short RDBRead(int Handle, StringBuilder returnString, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      private static extern short RDBRead(int Handle, ref float retValue, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      private static extern short RDBRead(int Handle, ref short retValue, ref short retLength, short lenBuffer);
      [DllImport("remotedb.dll")]
      private static extern short RDBRead(int Handle, ref int retValue, ref short retLength, short lenBuffer);

      public void Dispose()
      {

      }

      /// <summary>
      /// Units, Alias and Description stay as empty strings. Their handles are fetched into locals
      /// that go out of scope when the constructor ends, so only the three handle fields and Type
      /// remain.
      /// </summary>
      public Channel(string ChannelName)
      {
        Name = ChannelName;
        Units = "";
        Alias = "";
        Description = "";

        handleEU = -99;
        handlePendingEU = -99;
        handleStringValue = -99;
        Type = -99;

        int Handle_Alias = -99;
        int Handle_Description = -99;
        int Handle_Units = -99;

        // One scratch variable takes the type reported by each non-EU lookup, and each later call
        // overwrites it.
        short fieldType = -99;

        // Type keeps the type that "EU" reported; the other lookups report theirs into a local.
        // The return codes are ignored, so a missing field
        // shows up only as a -99 handle.
        RDBGetHandle(Name, "EU", ref Type, ref handleEU);
        RDBGetHandle(Name, "Units Label", ref fieldType, ref Handle_Units);
        RDBGetHandle(Name, "Alias", ref fieldType, ref Handle_Alias);
        RDBGetHandle(Name, "Description", ref fieldType, ref Handle_Description);
        // SetValue(float) writes through this handle rather than handleEU, so values are written
        // to "Pending EU" and read back from "EU".
        RDBGetHandle(Name, "Pending EU", ref fieldType, ref handlePendingEU);
        RDBGetHandle(Name, "String Value", ref fieldType, ref handleStringValue);
      }

      /// <summary>
      /// Builds a Channel without looking up any handles, so all three stay at -99. Name receives
      /// whatever RDBListStrings returns for the "Channel Name" field, which comes back as one
      /// ';'-delimited string.
      /// </summary>
      public Channel(bool GetChannels)
      {
        Name = "";
        Units = "";
        Alias = "";
        Description = "";

        handleEU = -99;
        handlePendingEU = -99;
        handleStringValue = -99;
        Type = -99;

        // The buffer capacity and the maxSize argument are the same 10000, so the native side is
        // told exactly how much room it has.
        short Len = 10000;
        StringBuilder sb_buff = new StringBuilder((int)Len);
        string[] str_buff = new string[1];
        short retLen = -99;
        short Num = -99;

        // A zero status is treated as success. Any other status sets Name to "ERROR", and the list
        // is discarded.
        if (RDBListStrings("Channel Name", sb_buff, ref retLen, ref Num, Len, ';') == 0)
        {
          Name = sb_buff.ToString();
        }
        else
        {
          Name = "ERROR";
        }
      }

      /// <summary>
      /// Reads into a local of the width Type names (4 bytes for float and INT32, 2 for INT16),
      /// then widens the result to float. For example, an INT16 value of 42 becomes 42.0f. A
      /// non-zero status sets CurrentValue to -99.0f and returns that status. If Type matches no
      /// branch, CurrentValue is left untouched.
      /// </summary>
      public int GetValue(ref float CurrentValue)
      {
        short Status = -99;

        if (Type == FLOAT)
        {
          float Val = -99;
          short Num = 0;
          // The last argument is the buffer size in bytes. The length the library writes into Num
          // is not checked afterwards.
          Status = RDBRead(handleEU, ref Val, ref Num, 4);
          if (Status == 0)
          {
            CurrentValue = (float)(Val);
          }
          else
          {
            CurrentValue = -99.0f;
          }
        }
        else if (Type == INT16)
        {
          short Val = -99;
          short Num = 0;
          Status = RDBRead(handleEU, ref Val, ref Num, 2);
          if (Status == 0)
          {
            CurrentValue = (float)(Val);
          }
          else
          {
            CurrentValue = -99.0f;
          }
        }
        else if (Type == INT32)
        {
          int Val = -99;
          short Num = 0;
          Status = RDBRead(handleEU, ref Val, ref Num, 4);
          if (Status == 0)
          {
            // Widening an int to float can lose precision above 2^24: for example, 16777217 reads
            // back as 16777216.0f.
            CurrentValue = (float)(Val);
          }
          else
          {
            CurrentValue = -99.0f;
          }
        }

        return Status;
      }

      /// <summary>
      /// Reads through handleStringValue whatever Type holds, into a 256-character buffer. A
      /// non-zero status yields the literal "Error" together with that status.
      /// </summary>
      public int GetValue(ref string CurrentValue)
      {
        short Num = 0;
        short Status = -99;
        StringBuilder Temp = new StringBuilder();
        Temp.Capacity = 256;

        Status = RDBRead(handleStringValue, Temp, ref Num, 256);

        if (Status == 0)
        {
          CurrentValue = Convert.ToString(Temp);
        }
        else
        {
          CurrentValue = "Error";
        }
        return Status;
      }

      /// <summary>
      /// Converts to the width Type names and writes through handlePendingEU. If Type matches no
      /// branch, nothing is written and -99 is returned.
      /// </summary>
      public int SetValue(float NewValue)
      {
        short Status = -99;

        if (Type == FLOAT)
        {
          float Temp;
          Temp = (float)NewValue;
          Status = RDBWrite(handlePendingEU, ref Temp, 4);
        }
        else if (Type == INT32)
        {
          int Temp;
          // Convert.ToInt32 rounds half to even, so 2.5f becomes 2 and 3.5f becomes 4. Values
          // outside the int range throw OverflowException instead of being written.
          Temp = Convert.ToInt32(NewValue);
          Status = RDBWrite(handlePendingEU, ref Temp, 4);
        }
        else if (Type == INT16)
        {
          short Temp;
          // Convert.ToInt16 also rounds half to even, and throws OverflowException for values
          // outside the short range, such as 40000f.
          Temp = Convert.ToInt16(NewValue);
          Status = RDBWrite(handlePendingEU, ref Temp, 2);
        }

        return Status;
      }

      /// <summary>
      /// Builds "SET VS &lt;Name&gt; &lt;NewValue&gt;" and returns Send's result unchanged. For
      /// example, Name "T1" with "abc" sends "SET VS T1 abc".
      /// </summary>
      public int SetValue(string NewValue)
      {
        int x = 0;
        string str_1 = "C#_RDB";
        string str_2 = "Data_Engine";
        // The escaped literal yields \\.\Mailslot\C#_RDB, the Windows form for a mailslot on the
        // local machine.
        string Mail_String1 = "\\\\.\\Mailslot\\" + str_1;
        string Mail_String2 = "\\\\.\\Mailslot\\" + str_2;

        string message = "SET VS " + Name + " " + NewValue;
        x = quatetra.mailslot.Send(Mail_String1, Mail_String2, message);

        return x;
      }
    }
  }
}

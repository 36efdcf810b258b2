/*
 * Static helpers around RDBAccess. They poll a channel until it reaches a value or a timeout, look
 * up and store a setting's read, write and limit handles, bump a change counter, and map between
 * .NET doubles and the RDB markers for missing values and ±1E+29. The polling methods block the
 * calling thread and read every 10 ms until they succeed or run past the millisecond limit.
 * ConvertToRDBValue clamps values into the ±1E+29 range, and ConvertToDVal and ConvertToMatValStr
 * turn those bounds back into infinities.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using TorveVia.Interface.Common;
using Model;
using Microsoft.VisualBasic.CompilerServices;

namespace BrariVan
{
  /// <summary>
  /// 
  /// </summary>
  /// <remarks></remarks>
  public static class MainThreadHelper
  {
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const double k_positiveInfRDB = 1E+29;
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const double k_negativeInfRDB = -1E+29;
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const string k_mat_PositiveInf = "Inf";
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const string k_mat_NegativeInf = "-Inf";
    /// <summary>
    /// 
    /// </summary>
    /// <remarks></remarks>
    private const string k_channelName_ChangeCounter = "voSysAkaChangeCounter";

    #region CommandMailSlot

    /// <summary>
    /// 
    /// </summary>
    /// <param name="statusChName"></param>
    /// <param name="fTargetVal"></param>
    /// <param name="timeOutMs"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    internal static MailSlotStatusEnum WaitStatusChange(string statusChName,
      double fTargetVal, int timeOutMs)
    {
      // Busy is only the initial value; the loop leaves only through OK or Error.
      MailSlotStatusEnum result = MailSlotStatusEnum.Busy;
      double nCurStatus = -1d;
      System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();
      while (true)
      {
        // Get value from memory area
        RDBAccess.Get(statusChName, ref nCurStatus);
        // This is an exact double comparison, so a status such as 0.999 never matches a target of
        // 1.
        if (nCurStatus == fTargetVal)
        {
          result = MailSlotStatusEnum.OK;
          break;
        }
        else if (sw.ElapsedMilliseconds > timeOutMs)
        {
          result = MailSlotStatusEnum.Error;
          break;
        }
        // A 10 ms pause keeps the poll from spinning; a 100 ms timeout gives roughly ten reads.
        System.Threading.Thread.Sleep(10);
      }
      sw.Stop(); sw = null;
      return result;
    }
    internal static MailSlotStatusEnum WaitForChangingValue(string statusChName,
      string strTargetVal, int timeOutMs)
    {
      // This works like WaitStatusChange but reads the channel as a string and compares it with
      // ordinal string equality.
      MailSlotStatusEnum result = MailSlotStatusEnum.Busy;
      string nCurStatus = string.Empty;
      System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();
      while (true)
      {
        // Get value from memory area
        nCurStatus = RDBAccess.RDBGetHandleReadStr(statusChName);
        if (nCurStatus == strTargetVal)
        {
          result = MailSlotStatusEnum.OK;
          break;
        }
        else if (sw.ElapsedMilliseconds > timeOutMs)
        {
          result = MailSlotStatusEnum.Error;
          break;
        }
        System.Threading.Thread.Sleep(10);
      }
      sw.Stop(); sw = null;
      return result;
    }

    /// <summary>
    /// Is it an unsigned integer or an integer type
    /// </summary>
    /// <param name="mapInfo"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    internal static bool IsIntUIntValue(MapInfo mapInfo)
    {
      if (mapInfo.SimDataType == ModelBasicInfo.SimDataType.UInt32)
        return true;
      else if (mapInfo.SimDataType == ModelBasicInfo.SimDataType.Int32)
        return true;
      return false;
    }
    #endregion

    /// <summary>
    /// Wait until the parameter specified by chName changes.
    /// </summary>
    /// <param name="chName"></param>
    /// <param name="timeOutMs"></param>
    /// <returns>true: The value has been changed or RTP is inactive.
    /// false: Value not changed in control</returns>
    /// <remarks></remarks>
    internal static bool WaitForChangingValue(string chName, int timeOutMs)
    {
      // A null or empty name counts as success at once, so callers can pass an optional channel.
      if (string.IsNullOrEmpty(chName))
        return true;
      bool isChanged = false;
      double nCurVal = -1d;
      // The handle is looked up once, and every poll reuses it.
      string handle = RDBAccess.GetWriteHandle(chName);
      System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();
      while (true)
      {
        RDBAccess.Get(chName, handle, ref nCurVal);
        // The loop succeeds only when the read value equals RDBAccess.RMISS; any other value keeps
        // polling until the timeout gives false.
        if (nCurVal == RDBAccess.RMISS)
        {
          isChanged = true;
          break;
        }
        else if (sw.ElapsedMilliseconds > timeOutMs)
        {
          // Timed out because the value did not change
          isChanged = false;
          break;
        }
        System.Threading.Thread.Sleep(10);
      }
      sw.Stop(); sw = null;
      return isChanged;
    }


    /// <summary>
    /// Get necessary parameters by RDB handle
    /// At the time of the set command, the current setting value is cached, so setting over and over in a loop will run fast.
    /// </summary>
    /// <remarks></remarks>
    internal static void CreateSettingInfo(Core core, SettingInfo crrSetting,
      Map.eRemoteType remoteType)
    {
      // This is a substitute for RDBAccess.RDBGetHandle
      int readHandle = -1; int writeHandle = -1;
      // Check if parameter is a USER defined structure
      short channelType = -1; float nCnannelType = -1; string sCnannelType = "";
      // The "Channel Type" field decides which handles are fetched. When Read returns -1, the type
      // becomes -1, which is then cast to ChannelTypeEnum.
      RDBAccess.GetHandle(crrSetting.ChannelName, "Channel Type", ref readHandle, ref channelType);
      if (RDBAccess.Read(readHandle, Convert.ToInt32(channelType), ref nCnannelType, ref sCnannelType) == -1)
        nCnannelType = -1;
      crrSetting.ChannelType = (ChannelTypeEnum)(int)nCnannelType;

      // For a user-defined structure, one ReadWrite handle is fetched and stored as both the read
      // handle and the write handle.
      if (crrSetting.ChannelType == ChannelTypeEnum.UserDefinedStructureParameter)
      {
        short fieldType = -1;
        RDBAccess.GetHandle(crrSetting.ChannelName, RDBSelector.ReadWrite, ref readHandle, ref fieldType, false);
        crrSetting.RDBReadHandle = readHandle;
        crrSetting.RDBWriteHandle = readHandle;
        crrSetting.RDBFieldType = fieldType;
      }
      else
      {
        short fieldType = -1;
        RDBAccess.GetHandle(crrSetting.ChannelName, RDBSelector.Read, ref readHandle, ref fieldType, false);
        crrSetting.RDBReadHandle = readHandle;
        crrSetting.RDBFieldType = fieldType;

        // Only Parameter and SystemSet settings pass true for the conversion flag on their write
        // handles.
        bool isconvert = false;
        if (remoteType == Map.eRemoteType.Parameter
          || remoteType == Map.eRemoteType.SystemSet)
          isconvert = true;

        // writeHandle is reset before each lookup, so a lookup that does not assign it leaves -1
        // rather than the earlier handle.
        writeHandle = -1;
        RDBAccess.GetHandle(crrSetting.ChannelName, RDBSelector.Write, 
          ref writeHandle, ref channelType, isconvert);
        crrSetting.RDBWriteHandle = writeHandle;

        writeHandle = -1;
        RDBAccess.GetHandle(crrSetting.ChannelName, RDBSelector.WritedEU, 
          ref writeHandle, ref channelType, isconvert);
        crrSetting.RDBWritedEUHandle = writeHandle;

        // The limit status handle is fetched only for settings with LimitActive; otherwise
        // LimitStatusHandle keeps its previous value.
        if (crrSetting.LimitActive)
        {
          readHandle = -1; fieldType = -1;
          RDBAccess.GetHandle(crrSetting.ChannelName, "Limit Status",
            ref readHandle, ref fieldType);
          crrSetting.LimitStatusHandle = readHandle;
          crrSetting.LimitStatusFieldType = fieldType;
        }
      }
      // Model-backed Parameter and Signal settings copy their index, linked name and data type
      // from the core lookup by full path. A null lookup leaves these fields unchanged.
      if (remoteType == Map.eRemoteType.Parameter
        || remoteType == Map.eRemoteType.Signal)
      {
        MapInfo setting = core.GetSettingInfoByFullPath(crrSetting.Name);
        if (setting != null)
        {
          crrSetting.RemoteIndex = setting.RemoteIndex;
          crrSetting.LinkedName = setting.LinkedName;
          crrSetting.ModelDataType = setting.ModelDataType;
        }
      }
      else if (remoteType == Map.eRemoteType.SystemSet
        || remoteType == Map.eRemoteType.SystemGet)
      {
        // System settings get their index by parsing the setting name. Other remote types get no
        // index here.
        crrSetting.RemoteIndex = ModelBasicInfo.GetSystemParameterIndexFromString(crrSetting.Name);
      }
    }
    #region Channel Refresh function
    internal static bool RefreshAP()
    {
      double curValue = 0;
      // The counter is incremented and written back only when the Get result converts to false.
      // The method then returns the Set result; otherwise it returns the Get result.
      bool ret = (System.Convert.ToBoolean(RDBAccess.Get(k_channelName_ChangeCounter, ref curValue)));
      if (!ret)
      {
        curValue += 1;
        ret = (System.Convert.ToBoolean(RDBAccess.Set(k_channelName_ChangeCounter, curValue)));
      }
      return ret;
    }
    #endregion

    #region RDB Value Conversion
    internal static double ConvertToRDBWriteValue(double dVal)
    {
      // RMISS is replaced by 1e+31 for writing, and every other value passes through unchanged.
      if (dVal == RDBAccess.RMISS)
        return 1e+31;
      return dVal;
    }
    internal static double ConvertToRDBValue(bool bVal)
    {
      if (!bVal)
        return 0D;
      return 1D;
    }
    internal static double ConvertToRDBValue(double dVal)
    {
      double returnVal = 0D;
      // RMISS and NaN are tested first, so both map to RMISS before any clamping.
      if (double.IsNaN(dVal)
        || dVal == RDBAccess.RMISS)
        returnVal = RDBAccess.RMISS;
      else if (double.IsPositiveInfinity(dVal)
        || dVal >= k_positiveInfRDB)
        returnVal = k_positiveInfRDB;
      else if (double.IsNegativeInfinity(dVal)
        || dVal <= k_negativeInfRDB)
        returnVal = k_negativeInfRDB;
      else
        returnVal = dVal;
      return returnVal;
    }
    /// <summary>
    /// Convert an RDB value to a double value for Mat file.
    /// </summary>
    /// <param name="dVal"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    internal static double ConvertToDVal(double dVal)
    {
      double returnVal = 0D;
      // This reverses ConvertToRDBValue: RMISS becomes NaN, and anything at or beyond ±1E+29
      // becomes an infinity, so positive infinity comes back as positive infinity.
      if (dVal == RDBAccess.RMISS)
        returnVal = double.NaN;
      else if (dVal >= k_positiveInfRDB)
        returnVal = double.PositiveInfinity;
      else if (dVal <= k_negativeInfRDB)
        returnVal = double.NegativeInfinity;
      else
        returnVal = dVal;
      return returnVal;
    }
    internal static string ConvertToMatValStr(double dVal)
    {
      var returnVal = string.Empty;
      // NaN and ordinary values are formatted with the current culture, and the bounds become the
      // literal strings "Inf" and "-Inf".
      if (dVal == RDBAccess.RMISS)
        returnVal = double.NaN.ToString();
      else if (dVal >= k_positiveInfRDB)
        returnVal = k_mat_PositiveInf;
      else if (dVal <= k_negativeInfRDB)
        returnVal = k_mat_NegativeInf;
      else
        returnVal = dVal.ToString();
      return returnVal;
    }
    #endregion
  }
}

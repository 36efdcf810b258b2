using TorveVia.Interface.Common;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace BrariVan
{
  /// <summary>
  /// GBMWapper class
  /// </summary>
  /// <remarks></remarks>
  internal class GBMWrapper
  {
    /// <summary>
    /// Release count circular buffer
    /// </summary>
    /// <param name="iInstance"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GBMReleaseBuffer(int iInstance);

    /// <summary>
    /// Create Circular buffer and get handle 
    /// </summary>
    /// <param name="psInstanceName">Channel Display Name</param>
    /// <param name="psChannelNames">Target channel name</param>
    /// <param name="iNumChannelElements">Number of target channels</param>
    /// <param name="dTimeDiff">Monitor Sampling Time</param>
    /// <param name="iNumBufferSamples">Monitor buffer size</param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GBMCreateBuffer(string psInstanceName,
      string psChannelNames, int iNumChannelElements, double dTimeDiff, int iNumBufferSamples);

    /// <summary>
    /// Write the Construct dse with samples.   
    /// </summary>
    /// <param name="iInstance">Circular buffer handle</param>
    /// <param name="ulTimeSecs">Time seconds</param>
    /// <param name="ulTimeNSecs">Time nanoseconds</param>
    /// <param name="pdVal">Monitor data</param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GBMWriteSample(int iInstance,
      uint ulTimeSecs, uint ulTimeNSecs, IntPtr pdVal);

    /// <summary>
    /// Write the Construct dse with samples.   
    /// </summary>
    /// <param name="iInstance">Circular buffer handle</param>
    /// <param name="usNumSamples">Number of monitoring samples</param>
    /// <param name="pulTimeSecs">Timestamp second data</param>
    /// <param name="pulTimeNSecs">Timestamp millisecond data</param>
    /// <param name="pdVal">Monitor data</param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GBMWriteSamples(int iInstance, UInt16 usNumSamples,
      IntPtr pulTimeSecs, IntPtr pulTimeNSecs, IntPtr pdVal);

    #region Following process is implemented but not used.
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBWriteIncrementalCircBuffer(int iInstance, int ulTimeSecs,
      short usTimeMSecs, IntPtr piChannels, IntPtr pdVal);

    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBReleaseCircBufferEx();
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBWriteFullCircBufferEx(int ulTimeSecs,
      short usTimeMSecs, IntPtr pdVal);
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBWriteIncrementalCircBufferEx(int ulTimeSecs,
      short usTimeMSecs, IntPtr piChannels, IntPtr pdVal);

    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int RDBCircBufferConnect(string psInstanceName);
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int RDBGetCircBufferHandle(int iInstance,
      string psInstanceName);
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBGetCircBufferSince(int lChanHandle,

      int ulTimeSecs, short usTimeMSecs, int iMaxSamples, ref int piFoundSamples,
      IntPtr pDestBuffer);

    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBGetCircBufferAll(int lChanHandle,
      int iMaxSamples, ref int piFoundSamples, IntPtr pDestBuffer);
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBGetManyCircBufferSince(int iCount,
      IntPtr lChanHandles, int ulTimeSecs, short usTimeMSecs, int iMaxSamples,
      ref int piFoundSamples, IntPtr pDestBuffer);
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool RDBGetManyCircBufferAll(int iCount,
      IntPtr lChanHandles, int iMaxSamples, ref int piFoundSamples,
      IntPtr pDestBuffer); 
    #endregion

    /// <summary>
    /// Reference handle of circular buffer
    /// </summary>
    /// <param name="psInstanceName"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GBMConnect(string psInstanceName);
    /// <summary>
    /// Discards the contents of the specified count circular buffer
    /// </summary>
    /// <param name="iInstance"></param>
    /// <returns></returns>
    /// <remarks></remarks>
    [DllImport("remotedb.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GBMResetBuffer(int iInstance);

    /// <summary>
    /// Maximum GBM buffer number
    /// </summary>
    public const int k_max_GBM = 10;

    /// <summary>
    /// Start of Unix time; timestamps written to the buffer are seconds and nanoseconds counted
    /// from here.
    /// </summary>
    private readonly DateTime k_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// Circular buffer display name
    /// </summary>
    private string m_psInstanceName = string.Empty;
    /// <summary>
    /// Circular buffer display name
    /// </summary>
    private string m_stopwatchChName = String.Empty;
    /// <summary>
    /// Set monitoring channel in monitor settings
    /// </summary>
    private string _psChannelNames = string.Empty; // prop accessor
    /// <summary>
    /// Monitor target channel count (includes timestamp value)
    /// </summary>
    private int m_iNumChannelElements = -1;
    /// <summary>
    /// Number of monitored buffers in monitor settings
    /// </summary>
    private int m_iNumBufferSamples = -1;
    /// <summary>
    /// GBM handle
    /// </summary>
    private int _instCircleBuffer = -1; //prop accessor

    /// <summary>
    /// GBM handle getter
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public int GBMHandle
    {
      get { return _instCircleBuffer; }
    }
    /// <summary>
    /// Setting monitor channel
    /// </summary>
    /// <value></value>
    /// <returns></returns>
    /// <remarks></remarks>
    public string ChannelNames
    {
      get { return _psChannelNames; }
    }
    /// <summary>
    /// Lock
    /// </summary>

    private object m_gbmLockObj = new object();

    /// <summary>
    /// Is the monitoring data being cleared
    /// </summary>

    public bool ClearAtNewData { get; set; }
    /// <summary>
    /// Monitoring channel count(without timestamp)
    /// </summary>

    private int m_itemNum;

    #region Sampling Time 2022/07/06
    /// <summary>
    /// TH sampling time interval
    /// </summary>
    private TimeSpan m_tH_IntervalSpan;
    /// <summary>
    /// TH Start time
    /// </summary>
    private TimeSpan m_tH_DateTimeSpan;
    /// <summary>
    /// TH Monitoring time(accumulated time interval)
    /// </summary>
    private double m_stopwatchSeries = 0D;
    #endregion
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="psInstanceName"></param>
    /// <remarks></remarks>
    public GBMWrapper(string psInstanceName, string stopwatchChName)
    {
      this.m_psInstanceName = psInstanceName;
      this.m_stopwatchChName = stopwatchChName;
    }

    /// <summary>
    /// Get the error message for the GBMCreateBuffer return value
    /// </summary>
    /// <param name="handle">GBMCreateBuffer return value</param>
    /// <returns></returns>
    /// <remarks></remarks>
    public static string GetErrorMessage(int handle)
    {
      string returnValue = string.Empty;
      if (handle > -1)
      {
        returnValue = "No error";
      }
      else if (handle == -1)
      {
        returnValue = "psBufferName is NULL";
      }
      else if (handle == -2)
      {
        returnValue = "psChannelNamesList is NULL or empty";
      }
      else if (handle == -5)
      {
        returnValue = "Requested total buffer size exceeds maximum";
      }
      else if (handle == -6)
      {
        returnValue = "Buffer already exists with specified name";
      }
      else if (handle == -7)
      {
        returnValue = "No buffers available.The maximum number is 10";
      }
      else if (handle == -8 || handle == -9)
      {
        returnValue = "Internal memory error";
      }
      else if (handle == -10)
      {
        returnValue = "shared memory could not be allocated";
      }
      else
      {
        returnValue = "Unknow Error";
      }
      return returnValue;
    }
    /// <summary>
    /// GBM Creation
    /// </summary>
    /// <param name="iNumChannelElements">Number of channels to be monitored (excluding time stamps)</param>
    /// <param name="dTimeDiff">Monitoring sampling time</param>
    /// <param name="iNumBufferSamples">Monitoring buffer size</param>
    /// <remarks>
    /// Create circular buffer
    /// Save a handle to the circular buffer
    /// Save channel names and number of channels
    /// Delete the data monitored so far and start monitoring again with the settings
    /// </remarks>
    public int Configure(string psChannelNames, int iNumChannelElements, double samplingInterval, long monitorTHDataDecimationCount, int iNumBufferSamples)
    {
      lock (m_gbmLockObj)
      {
        // When a stopwatch channel name is set it becomes the first buffer channel, ahead of the
        // monitored channels, matching column 0 of the sample rows.
        string chNames = string.IsNullOrEmpty(m_stopwatchChName) ?
          psChannelNames : m_stopwatchChName + "," + psChannelNames;
        // The effective sample period stretches with decimation: for example 0.01 s with a
        // decimation count of 4 gives 0.05 s between stored samples.
        var makerTH_IntervalTime = samplingInterval * (monitorTHDataDecimationCount + 1);
        _instCircleBuffer = GBMCreateBuffer(this.m_psInstanceName, chNames,
          iNumChannelElements, makerTH_IntervalTime,
          iNumBufferSamples);
        // If the buffer already exists, it will be disposed of and recreated
        if (_instCircleBuffer == -6)
        {
          // Code -6 means a buffer with this name already exists; it is reattached, released and
          // created again so the new settings take effect.
          _instCircleBuffer = GBMConnect(this.m_psInstanceName);
          if (_instCircleBuffer > -1)
          {
            if (GBMReleaseBuffer(_instCircleBuffer))
            {
              // Create circular buffer again
              _instCircleBuffer = GBMCreateBuffer(this.m_psInstanceName,
              chNames, iNumChannelElements, makerTH_IntervalTime,
              iNumBufferSamples);
            }
          }
        }
        // Settings are kept only when a valid handle came back; on failure the previous values
        // stay and the negative code is returned for GetErrorMessage.
        if (this._instCircleBuffer > -1)
        {
          this._psChannelNames = psChannelNames;
          this.m_iNumChannelElements = iNumChannelElements;
          this.m_iNumBufferSamples = iNumBufferSamples;
          // Channel count without the stopwatch column, taken from the comma list, so an empty
          // list still counts as one channel.
          this.m_itemNum = psChannelNames.Split(new char[] { ',' }).Length;
          // Seconds to 100 ns ticks: 0.05 s gives 500000 ticks. The Int32 conversion throws above
          // about 214 s.
          long intervalTicks = Convert.ToInt32(makerTH_IntervalTime * 10000000);
          this.m_tH_IntervalSpan = new TimeSpan(intervalTicks); // extend calc interval with decimation
        }
        return _instCircleBuffer;
      }
    }
    /// <summary>
    /// Set TH monitor start time.
    /// </summary>
    /// <remarks></remarks>
    public void SetTHStartDateTime()
    {
      lock (m_gbmLockObj)
      {
        this.m_tH_DateTimeSpan = DateTime.UtcNow.Subtract(k_unixEpoch);
        this.m_stopwatchSeries = 0D;
      }
    }
    /// <summary>
    /// Set TH monitor start time.
    /// </summary>
    /// <remarks></remarks>
    public void SetTHStartDateTime(TimeSpan span)
    {
      lock (m_gbmLockObj)
      {
        this.m_tH_DateTimeSpan = span;
        this.m_stopwatchSeries = 0D;
      }
    }
    /// <summary>
    /// Call GBMCreateBuffer again.
    /// </summary>
    /// <remarks></remarks>
    public int ReConfigure(double samplingInterval, long monitorTHDataDecimationCount)
    {
      int handle = -1;
      // Configure only runs again once the old buffer is released; otherwise -1 is returned and
      // the old buffer stays active.
      if (this.Terminate())
      {
        handle = this.Configure(_psChannelNames,
          this.m_iNumChannelElements, samplingInterval, monitorTHDataDecimationCount,
          this.m_iNumBufferSamples);
      }
      return handle;
    }
    /// <summary>
    /// Dispose of GBM and reset settings
    /// </summary>
    /// <remarks></remarks>
    public bool Terminate()
    {
      lock (m_gbmLockObj)
      {
        if (this._instCircleBuffer > -1)
        {
          // State is reset only if the release succeeds, so a failed release keeps the handle for
          // another try.
          var ret = GBMReleaseBuffer(_instCircleBuffer);
          if (ret)
          {
            this._instCircleBuffer = -1; // prop accessor
            this.m_tH_IntervalSpan = new TimeSpan();
            this.m_tH_DateTimeSpan = new TimeSpan();
            this.m_stopwatchSeries = 0D;
          }
          return ret;
        }
        // No buffer held counts as success, which lets ReConfigure proceed.
        return true;
      }
    }

    /// <summary>
    /// Set monitoring data
    /// </summary>
    /// <param name="dataArray">Monitor data array</param>
    /// <param name="nChannelCount">Number of channels monitored</param>
    /// <remarks>
    /// The incoming data is divided row by row and stored in circular buffer
    /// </remarks>
    public void GBMWriteSamples(System.Array dataArray, int nChannelCount)
    {
      // Note that channel order of elements data is same of channel order defined in GBM

      if (dataArray == null)
      {
        return;
      }
      if (_instCircleBuffer < 0)
      {
        return;
      }
      // A zero start span means no start time was set, so the current UTC time is used for the
      // first batch.
      if (m_tH_DateTimeSpan.TotalMilliseconds == 0D)
      {
        this.SetTHStartDateTime();
      }
      if (ClearAtNewData)
      {
        ClearBufferedData();
      }
      lock (m_gbmLockObj) // GBM Locking monitoring the CPU load up too much. It will be disadvantageous in terms of data continuity for time monitoring
      {
        UInt16 sampleNum = 0; // Monitoring data count
        try
        {
          // Rows are the whole part of length divided by channel count; a remainder is dropped. A
          // zero count throws and leaves sampleNum at zero.
          sampleNum = Convert.ToUInt16(dataArray.Length / nChannelCount); // if second argument is 0, DivideByZeroException is Raised
        }
        catch (Exception) // OverflowException
        {
          try
          {
            uint dcount = (Convert.ToUInt32(dataArray.Length / nChannelCount));
            // A batch is capped at 65535 rows because the native row count is 16-bit; rows past
            // the cap are not written.
            if (dcount > UInt16.MaxValue) // 65,535)
            {
              sampleNum = UInt16.MaxValue;
            }
            else
              sampleNum = Convert.ToUInt16(dcount);

          }
          catch (Exception)
          {
            // Has occurred in TH only mode
          }
        }
        // An empty or unparsable batch writes nothing and leaves the time state unchanged.
        if (sampleNum == 0)
        {
          return;
        }

        // GBM 用配列
        uint[] lTimeSecs = new uint[sampleNum];
        uint[] lTimeNSecs = new uint[sampleNum];
        // Row layout: column 0 is the stopwatch value, then m_itemNum channel values, matching the
        // buffer's channel order.
        double[,] m_data = new double[sampleNum, m_itemNum + 1]; // +1 is for counter value
        // The arrays are pinned so the native call can read them through raw pointers without the
        // collector moving them.
        GCHandle pinnedTSecs = GCHandle.Alloc(lTimeSecs, GCHandleType.Pinned);
        GCHandle pinnedTNSecs = GCHandle.Alloc(lTimeNSecs, GCHandleType.Pinned);
        GCHandle pinnedData = GCHandle.Alloc(m_data, GCHandleType.Pinned);
        IntPtr pSecs = pinnedTSecs.AddrOfPinnedObject();
        IntPtr pNSecs = pinnedTNSecs.AddrOfPinnedObject();
        IntPtr pData = pinnedData.AddrOfPinnedObject();

        int nTimeScole = 1000000000;
        double sTime = this.m_tH_DateTimeSpan.TotalSeconds;
        // Truncates the start time to whole nanoseconds before it is split into seconds and
        // nanoseconds.
        sTime = (Math.Floor(sTime * nTimeScole)) / nTimeScole;
        lTimeSecs[0] = Convert.ToUInt32(Math.Truncate(sTime));
        lTimeNSecs[0] = Convert.ToUInt32((sTime % 1) * nTimeScole);

        // Update for next loop.
        this.m_tH_DateTimeSpan = this.m_tH_DateTimeSpan.Add(this.m_tH_IntervalSpan);

        // Calc base point is implemented before data update
        var n400_ticks = m_tH_IntervalSpan.Ticks * 100;
        // Each row gets the current stopwatch value, then the interval is added, so rows are
        // spaced one interval apart.
        for (int sampleIdx = 0; sampleIdx < sampleNum; sampleIdx++)
        {
          m_data[sampleIdx, 0] = this.m_stopwatchSeries;
          for (int chanIdx = 1; chanIdx <= m_itemNum; chanIdx++)
          {
            try
            {
              // Source index skips element 0 of each input row, so input column chanIdx goes to
              // output column chanIdx; a value that cannot convert stays 0.
              m_data[sampleIdx, chanIdx] = (Convert.ToDouble(dataArray.GetValue(sampleIdx * nChannelCount + chanIdx)));
            }
            catch (Exception)
            {
              // Changing Control when SimAK or Web monitors Code Data  collected as string but GBM data type is double
            }
          }
          if (sampleIdx > 0)
          {
            lTimeSecs[sampleIdx] = lTimeSecs[sampleIdx - 1] + (uint)((lTimeNSecs[sampleIdx - 1] + n400_ticks) / nTimeScole);
            // Ticks are 100 ns, so ticks times 100 gives nanoseconds: 500000 ticks add 50000000 ns
            // per row.
            lTimeNSecs[sampleIdx] = (uint)((lTimeNSecs[sampleIdx - 1] + n400_ticks) % nTimeScole);
            // Update for next loop.
            this.m_tH_DateTimeSpan = this.m_tH_DateTimeSpan.Add(this.m_tH_IntervalSpan);
          }
          this.m_stopwatchSeries += this.m_tH_IntervalSpan.TotalSeconds;
        }
        // The return value of the native write is not checked, so a failed write passes silently
        // and the time state has still advanced.
        GBMWriteSamples(_instCircleBuffer, sampleNum, pSecs, pNSecs, pData);
        pinnedTSecs.Free();
        pinnedTNSecs.Free();
        pinnedData.Free();
        pSecs = System.IntPtr.Zero;
        pNSecs = System.IntPtr.Zero;
        pData = System.IntPtr.Zero;
        lTimeSecs = null;
        lTimeNSecs = null;
        m_data = null;
      }
    }

    /// <summary>
    /// Discards buffered monitoring data
    /// </summary>
    /// <returns></returns>
    /// <remarks></remarks>
    public bool ClearBufferedData() // When counter stoped GBM collection data interupt
    {
      lock (m_gbmLockObj)
      {
        // Clearing resets the stopwatch to zero but keeps the wall-clock start, so later
        // timestamps go on from where they were.
        this.ClearAtNewData = false;
        this.m_stopwatchSeries = 0D;
        return GBMResetBuffer(_instCircleBuffer);
      } 
    }
  }
}

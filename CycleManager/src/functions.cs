/*
 * Loads engine test logs and derives the values used to validate a test cycle. ChannelMap reads
 * configured channel and header key names from an INI file, and PreviousCycle and PowerMap use
 * those names to pull columns and header entries from a cycle file or a power map log. PowerMap
 * builds a per-rpm torque curve and derives peak, 98%-power and mode-specific speeds, and can
 * export them and exit. RegressionWithShift fits setpoint against time-shifted feedback for speed,
 * torque and power, and RegressionValidRange supplies the pass limits for those fits. Message
 * texts come from a static ResourceManager that only the functions constructor assigns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using SoftwareFX.ChartFX.Lite;
using System.Resources;
using System.Drawing;

namespace CycleManager
{
  /// <summary>
  /// Apart from the static resources field, everything here is a static method or a nested struct
  /// whose constructor does the loading and analysis. Callers build a ChannelMap first, then pass
  /// it to the struct constructors.
  /// </summary>
  public class functions
  {
    /// <summary>
    /// MsgBox maps these values to message box icons: Error shows Hand, Warning shows Exclamation,
    /// and Information falls through to the default Asterisk.
    /// </summary>
    enum MsgType {Error = 0, Information, Warning}

    /// <summary>
    /// Selects how CalculateRLAShift filters sampled points. AllPoints keeps every one.
    /// NoIdlePoints drops points whose speed and torque references both equal the idle values.
    /// StdPointDeletion applies IsPointDiscarded. PointRetention applies IsPointDiscarded, then
    /// keeps a dropped point after all when IsPointRetention finds it within 1% of the peak
    /// feedback.
    /// </summary>
    public enum RLA_OPTION
    {
      AllPoints = 0,
      NoIdlePoints = 1,
      StdPointDeletion = 2,
      PointRetention = 3
    }

    // ChartFX flag values used when refreshing chart data
    private const ClearDataFlag ClearAllData = (ClearDataFlag)67108864;
    /// <summary>
    /// Both flag constants are cast from raw numbers. ClearAllData goes to ClearData in ClearChart
    /// and in both UpdateChart overloads, and this one goes to OpenData in both overloads.
    /// </summary>
    private const COD OpenValuesKeepSettings = (COD)2049;

    /// <summary>
    /// Shared by every struct constructor that shows a message. Only the functions constructor
    /// assigns it, so resources.GetString is called on whatever that constructor last stored.
    /// </summary>
    private static ResourceManager resources;

    /// <summary>
    /// Each new instance replaces the shared static field with a fresh ResourceManager for the
    /// ChannelConfiguration resources.
    /// </summary>
    public functions()
    {
      resources = new ResourceManager(typeof(ChannelConfiguration));
    }

    /// <summary>
    /// Holds names, not data. Each field is a column name or a header key that PreviousCycle,
    /// PowerMap and the log readers look up in a cycle or power map file.
    /// </summary>
    public struct ChannelMap
    {
      public string CycleTime;
      public string SpeedSetpoint;
      public string TorqueSetpoint;
      public string SpeedFeedback;
      public string TorqueFeedback;
      public string ThrottleFeedback;
      public string PreviousSpeedLearn;
      public string PreviousTorqueLearn;
      public string ReferenceSpeed;
      public string ReferenceTorque;
      public string CurbIdleTorque;
      public string IdleFlag;
      public string DataTag;
      public string TestCellNumber;
      public string Barometer;
      public string AirIntakeTemp;
      public string Dewpoint;
      public string Time;
      public string Date;
      public string IdleSpecSpeed;
      public string IdleSpecTorq;
      public string IdleMeasSpeed;
      public string RatedSpecSpeed;
      public string FileRate;
      public string ColdCycle;
      public string MapPeakTorque;
      public string MapPeakPower;

      /// <summary>
      /// Every field first gets an empty string and is then overwritten with the value of its key
      /// in the Channel Configuration section. What a missing key produces is decided by
      /// files.iniRead.
      /// </summary>
      public ChannelMap(string IniFilename)
      {
        string iniValue = "";

        CycleTime = iniValue;
        SpeedSetpoint = iniValue;
        TorqueSetpoint = iniValue;
        SpeedFeedback = iniValue;
        TorqueFeedback = iniValue;
        ThrottleFeedback = iniValue;
        PreviousSpeedLearn = iniValue;
        PreviousTorqueLearn = iniValue;
        ReferenceSpeed = iniValue;
        ReferenceTorque = iniValue;
        CurbIdleTorque = iniValue;
        IdleFlag = iniValue;
        DataTag = iniValue;
        TestCellNumber = iniValue;
        Barometer = iniValue;
        AirIntakeTemp = iniValue;
        Dewpoint = iniValue;
        Time = iniValue;
        Date = iniValue;
        IdleSpecSpeed = iniValue;
        IdleSpecTorq = iniValue;
        IdleMeasSpeed = iniValue;
        RatedSpecSpeed = iniValue;
        FileRate = iniValue;
        ColdCycle = iniValue;
        MapPeakTorque = iniValue;
        MapPeakPower = iniValue;

        CycleTime = files.iniRead(IniFilename, "Channel Configuration", "txtCycleTimeName");
        SpeedSetpoint = files.iniRead(IniFilename, "Channel Configuration", "txtSpeedSetpointName");
        TorqueSetpoint = files.iniRead(IniFilename, "Channel Configuration", "txtTorqueSetpointName");
        SpeedFeedback = files.iniRead(IniFilename, "Channel Configuration", "txtSpeedFeedbackName");
        TorqueFeedback = files.iniRead(IniFilename, "Channel Configuration", "txtTorqueFeedbackName");
        ThrottleFeedback = files.iniRead(IniFilename, "Channel Configuration", "txtThrottleFeedbackName");
        PreviousSpeedLearn = files.iniRead(IniFilename, "Channel Configuration", "txtPrevSpeedLearnName");
        PreviousTorqueLearn = files.iniRead(IniFilename, "Channel Configuration", "txtPrevTorqueLearnName");
        ReferenceSpeed = files.iniRead(IniFilename, "Channel Configuration", "txtReferenceSpeed");
        ReferenceTorque = files.iniRead(IniFilename, "Channel Configuration", "txtReferenceTorque");
        CurbIdleTorque = files.iniRead(IniFilename, "Channel Configuration", "txtCITTName");
        IdleFlag = files.iniRead(IniFilename, "Channel Configuration", "txtIdleFlagName");
        DataTag = files.iniRead(IniFilename, "Channel Configuration", "txtDataTagName");
        TestCellNumber = files.iniRead(IniFilename, "Channel Configuration", "txtTestCellName");
        Barometer = files.iniRead(IniFilename, "Channel Configuration", "txtBarometerName");
        AirIntakeTemp = files.iniRead(IniFilename, "Channel Configuration", "txtAirIntakeTempName");
        Dewpoint = files.iniRead(IniFilename, "Channel Configuration", "txtDewpointName");
        Time = files.iniRead(IniFilename, "Channel Configuration", "txtTimeName");
        Date = files.iniRead(IniFilename, "Channel Configuration", "txtDateName");
        IdleSpecSpeed = files.iniRead(IniFilename, "Channel Configuration", "txtIdleSpeedSpecName");
        // IdleSpecTorq reads the same txtCITTName key as CurbIdleTorque, so both fields always
        // name the same header entry.
        IdleSpecTorq = files.iniRead(IniFilename, "Channel Configuration", "txtCITTName");
        RatedSpecSpeed = files.iniRead(IniFilename, "Channel Configuration", "txtRatedSpeedSpecName");
        FileRate = files.iniRead(IniFilename, "Channel Configuration", "txtFileRateName");
        ColdCycle = files.iniRead(IniFilename, "Channel Configuration", "txtColdCycleName");
        MapPeakTorque = files.iniRead(IniFilename, "Channel Configuration", "txtPeakMapTorqueName");
        MapPeakPower = files.iniRead(IniFilename, "Channel Configuration", "txtPeakMapPowerName");
        IdleMeasSpeed = files.iniRead(IniFilename, "Channel Configuration", "txtIdleSpeedMeasName");
      }
    }
    /// <summary>
    /// Holds one previously run cycle file: logged feedback, reference, learn and data tag arrays,
    /// power arrays derived from them with their integrals, and header values such as idle speeds,
    /// file rate, barometer and the cold flag. RegressionWithShift and RegressionValidRange read
    /// their inputs from it.
    /// </summary>
    public struct PreviousCycle
    {
      public double[] SpeedFeedback;
      public double[] TorqueFeedback;
      public double[] ThrottleFeedback;
      public double[] SpeedReference;
      public double[] TorqueReference;
      public double[] PreviousSpeedLearn;
      public double[] PreviousTorqueLearn;
      public double[] PowerReference;
      public double[] PowerFeedback;
      public double[] DataTagArray;

      public double MaxSpeed;
      public double MaxPower;
      public double MaxTorque;
      public string Filename;
      public string FileTime;
      public string FileDate;
      public string TestCellName;
      public double IdleSpeedSpec;
      public double IdleSpeedMeas;
      public double IdleTorqSpec;
      public double Baro;
      public double FileRate;
      public bool IsColdCycle;
      public double PeakMapTorque;
      public double PeakMapPower;
      public double IntegratedRefPower;
      public double IntegratedPower;
      public double MaxTestSpeed;

      /// <summary>
      /// All fields start at zero, empty strings or one-element arrays. A missing file or a missing
      /// channel returns early and leaves exactly these values, so callers get arrays of length 1
      /// in that case.
      /// </summary>
      public PreviousCycle(string PreviousCycleFilename, ChannelMap channels)
      {
        string iniValue = "";

        this.SpeedFeedback = new double[1];
        this.TorqueFeedback = new double[1];
        this.ThrottleFeedback = new double[1];
        this.SpeedReference = new double[1];
        this.TorqueReference = new double[1];
        this.PreviousSpeedLearn = new double[1];
        this.PreviousTorqueLearn = new double[1];
        this.PowerReference = new double[1];
        this.PowerFeedback = new double[1];
        this.DataTagArray = new double[1];
        this.MaxPower = 0;
        this.MaxTorque = 0;
        this.MaxSpeed = 0;
        this.Filename = "";
        this.FileTime = "";
        this.FileDate = "";
        this.TestCellName = "";
        this.IdleSpeedSpec = 0;
        this.IdleSpeedMeas = 0;
        this.IdleTorqSpec = 0;
        this.FileRate = 0;
        this.Baro = 0;
        this.IsColdCycle = false;
        this.PeakMapTorque = 0;
        this.PeakMapPower = 0;
        this.IntegratedRefPower = 0;
        this.IntegratedPower = 0;
        this.MaxTestSpeed = 0;

        // Check of PreviousCycleFilename is an empty string or file doesn't exist.
        if (PreviousCycleFilename == "" || !File.Exists(PreviousCycleFilename))
          return;

        // Get file header info and data
        string[] strNames = new string[1];
        string[,] strValues = new string[1, 1];
        // GetFileData fills strNames from the tab-separated line containing PARAMS and strValues
        // with one row per later data line. The column indexes found below are positions in
        // strNames and are used as column indexes into strValues.
        functions.GetFileData(PreviousCycleFilename, ref strNames, ref strValues);

        // Check if channels entered in Configure Channels exist in file
        string MissingChanMsg = "";
        string MissingChanHdr = "\t" + resources.GetString("$this.ChannelsMsg.Text");
        string MissingChanEnd = resources.GetString("$this.NotFoundInPrevCycMsg.Text") + "\r\n";
        // Names are matched exactly and case-sensitively, and Array.IndexOf gives -1 when a name
        // is absent. Each missing channel appends one line, so a single message lists every gap
        // rather than stopping at the first.
        int idxSpeedFbkChan = Array.IndexOf(strNames, channels.SpeedFeedback);
        if (idxSpeedFbkChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.SpeedFeedback + MissingChanEnd;
        int idxTorqueFbkChan = Array.IndexOf(strNames, channels.TorqueFeedback);
        if (idxTorqueFbkChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.TorqueFeedback + MissingChanEnd;
        int idxThrottleFbkChan = Array.IndexOf(strNames, channels.ThrottleFeedback);
        if (idxThrottleFbkChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.ThrottleFeedback + MissingChanEnd;
        int idxSpdSetptChan = Array.IndexOf(strNames, channels.SpeedSetpoint);
        if (idxSpdSetptChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.SpeedSetpoint + MissingChanEnd;
        int idxSpdRefChan = Array.IndexOf(strNames, channels.ReferenceSpeed);
        if (idxSpdRefChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.ReferenceSpeed + MissingChanEnd;
        int idxTqSetptChan = Array.IndexOf(strNames, channels.TorqueSetpoint);
        if (idxTqSetptChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.TorqueSetpoint + MissingChanEnd;
        int idxTqRefChan = Array.IndexOf(strNames, channels.ReferenceTorque);
        if (idxTqRefChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.ReferenceTorque + MissingChanEnd;
        int idxSpdLrnChan = Array.IndexOf(strNames, channels.PreviousSpeedLearn);
        if (idxSpdLrnChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.PreviousSpeedLearn + MissingChanEnd;
        int idxTqLrnChan = Array.IndexOf(strNames, channels.PreviousTorqueLearn);
        if (idxTqLrnChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.PreviousTorqueLearn + MissingChanEnd;
        int idxDataTagChan = Array.IndexOf(strNames, channels.DataTag);
        if (idxDataTagChan >= 0 == false)
          MissingChanMsg += MissingChanHdr + ": " + channels.DataTag + MissingChanEnd;

        // A single missing channel aborts loading after one error box. The struct keeps the
        // defaults set at the top, including one-element arrays.
        if (MissingChanMsg != "")
        {
          MsgBox(resources.GetString("$this.PrevCycleFailedMsg.Text") + "\r\n" + MissingChanMsg, MsgType.Error);
          return;
        }

        // Get actual and max values from file
        double actualMax = -9999;
        double actualMin = 1e+30;
        double actualAvg = 0;
        // actualMax, actualMin and actualAvg are shared ref outputs that every call overwrites.
        // For that reason MaxSpeed and MaxTorque are copied immediately after their own reads,
        // before the next call replaces them.
        this.SpeedFeedback = GetLoggedDataFromArray(ref strValues, idxSpeedFbkChan, ref actualMax, ref actualMin, ref actualAvg);
        this.MaxSpeed = actualMax;
        this.TorqueFeedback = GetLoggedDataFromArray(ref strValues, idxTorqueFbkChan, ref actualMax, ref actualMin, ref actualAvg);
        this.MaxTorque = actualMax;
        this.ThrottleFeedback = GetLoggedDataFromArray(ref strValues, idxThrottleFbkChan, ref actualMax, ref actualMin, ref actualAvg);
        this.SpeedReference = GetLoggedDataFromArray(ref strValues, idxSpdRefChan, ref actualMax, ref actualMin, ref actualAvg);
        this.TorqueReference = GetLoggedDataFromArray(ref strValues, idxTqRefChan, ref actualMax, ref actualMin, ref actualAvg);
        this.PreviousSpeedLearn = GetLoggedDataFromArray(ref strValues, idxSpdLrnChan, ref actualMax, ref actualMin, ref actualAvg);
        this.PreviousTorqueLearn = GetLoggedDataFromArray(ref strValues, idxTqLrnChan, ref actualMax, ref actualMin, ref actualAvg);
        this.DataTagArray = GetLoggedDataFromArray(ref strValues, idxDataTagChan, ref actualMax, ref actualMin, ref actualAvg);

        // Calculate reference and feedback power
        int numPoints = this.SpeedFeedback.Length;
        // numPoints comes from the speed feedback array, and the loop indexes the other arrays
        // with the same index. All of them come from the same strValues table, so their lengths
        // match.
        this.PowerReference = new double[numPoints];
        this.PowerFeedback = new double[numPoints];
        double powerCoeff = MainMDI.dblPowerCoeff;
        // Power is speed times torque divided by MainMDI.dblPowerCoeff. For example, speed 2000
        // and torque 300 give 600000 / dblPowerCoeff. The reference and feedback powers use their
        // own speed and torque pairs.
        for (int i = 0; i < numPoints; i++)
        {
          this.PowerReference[i] = this.SpeedReference[i] * this.TorqueReference[i] / powerCoeff;
          this.PowerFeedback[i] = this.SpeedFeedback[i] * this.TorqueFeedback[i] / powerCoeff;
          // MaxPower starts at 0, so a cycle whose feedback power is never positive leaves it at
          // 0.
          if (this.PowerFeedback[i] > this.MaxPower)
            this.MaxPower = this.PowerFeedback[i];
          // Only samples with non-negative torque add to the integrals, so negative-torque samples
          // cannot reduce them. Reference and feedback each use their own torque sign, which means
          // the two sums can skip different samples.
          if (this.TorqueReference[i] >= 0)
            this.IntegratedRefPower += this.PowerReference[i];
          if (this.TorqueFeedback[i] >= 0)
            this.IntegratedPower += this.PowerFeedback[i];
        }
        // Both sums are divided by the same 36000, so their ratio is unchanged.
        // RegressionValidRange later sets the allowed integrated power window to 0.85 to 1.05
        // times IntegratedRefPower.
        this.IntegratedRefPower /= 36000;
        this.IntegratedPower /= 36000;

        // Get header values
        iniValue = "";
        this.Filename = PreviousCycleFilename;
        // Header entries are read from the cycle file itself with a null section, using the key
        // names held in ChannelMap.
        this.FileTime = files.iniRead(PreviousCycleFilename, null, channels.Time);
        this.FileDate = files.iniRead(PreviousCycleFilename, null, channels.Date);
        this.TestCellName = files.iniRead(PreviousCycleFilename, null, channels.TestCellNumber);

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.IdleSpecSpeed);
        try
        {
          this.IdleSpeedSpec = Convert.ToDouble(iniValue);
        }
        catch
        {
          this.IdleSpeedSpec = 0;
        }

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.IdleSpecTorq);
        try
        {
          this.IdleTorqSpec = Convert.ToDouble(iniValue);
        }
        catch
        {
          this.IdleTorqSpec = 0;
        }

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.IdleMeasSpeed);
        try
        {
          this.IdleSpeedMeas = Convert.ToDouble(iniValue);
        }
        catch
        {
          this.IdleSpeedMeas = 0;
        }

        // MaxSpeed was set above to the largest logged speed feedback. Here it is replaced by the
        // rated speed header value, or by 0 when that value does not parse, and the logged maximum
        // is lost.
        iniValue = files.iniRead(PreviousCycleFilename, null, channels.RatedSpecSpeed);
        try
        {
          this.MaxSpeed = Convert.ToDouble(iniValue);
        }
        catch
        {
          this.MaxSpeed = 0;
        }

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.FileRate);
        try
        {
          this.FileRate = Convert.ToDouble(iniValue);
        }
        catch
        {
          MsgBox(resources.GetString("$this.HeaderMsg1.Text") + " \"" + channels.FileRate + "\" " + resources.GetString("$this.HeaderMsg2.Text") + " " + PreviousCycleFilename + resources.GetString("$this.HeaderMsg3.Text"), MsgType.Error);
          this.FileRate = 0;
        }

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.Barometer);
        try
        {
          this.Baro = Convert.ToDouble(iniValue);
        }
        catch
        {
          // -9999 marks an unreadable barometer, which keeps it apart from a real reading of 0.
          this.Baro = -9999;
        }

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.ColdCycle);
        // A blank value or one starting with "error:" in any case only triggers a warning. Only a
        // trimmed, case-insensitive "cold" sets IsColdCycle, so in that situation the cycle is
        // treated as not cold.
        if (iniValue.Trim() == "" || iniValue.ToLower().StartsWith("error:"))
          MsgBox(resources.GetString("$this.HeaderMsg1.Text") + " \"" + channels.ColdCycle + "\" " + resources.GetString("$this.HeaderMsg2.Text") + PreviousCycleFilename + resources.GetString("$this.HeaderMsg4.Text"), MsgType.Warning);
        if (iniValue.Trim().ToLower() == "cold")
          this.IsColdCycle = true;
        else
          this.IsColdCycle = false;

        // A blank value or an "error:" text gives 0. RegressionValidRange treats a peak map value
        // of 0 or less as missing and reports it.
        iniValue = files.iniRead(PreviousCycleFilename, null, channels.MapPeakTorque);
        if (iniValue.Trim() == "" || iniValue.ToLower().StartsWith("error:"))
          this.PeakMapTorque = 0;
        else
          this.PeakMapTorque = Convert.ToDouble(iniValue);

        iniValue = files.iniRead(PreviousCycleFilename, null, channels.MapPeakPower);
        if (iniValue.Trim() == "" || iniValue.ToLower().StartsWith("error:"))
          this.PeakMapPower = 0;
        else
          this.PeakMapPower = Convert.ToDouble(iniValue);

        // This key is fixed rather than taken from ChannelMap, and the same blank or "error:" rule
        // sets 0. The early return does nothing more, since this is the last step.
        iniValue = files.iniRead(PreviousCycleFilename, null, "spdCym1TestMax");
        if (iniValue.Trim() == "" || iniValue.ToLower().StartsWith("error:"))
        {
          this.MaxTestSpeed = 0;
          return;
        }
        this.MaxTestSpeed = Convert.ToDouble(iniValue);
      }
    }

    /// <summary>
    /// Analyses a power map log. It loads speed and torque feedback, using only points tagged 100
    /// when the data tag channel marks any. From those it builds an averaged torque value for each
    /// whole rpm and finds peak torque and peak power, the speeds bounding 98% of peak power, idle
    /// speed and average power. It then runs the EU, UN and US1065 calculations and, when started
    /// with /flagfile and /filepath, exports the results and exits.
    /// </summary>
    public struct PowerMap
    {
      public string Filename;
      public string CurrentTime;
      public string CurrentDate;
      public string TestCellNumber;
      public double RatedPowerSpeedSpec;
      public double IdleSpeedSpec;
      public double PowerMapRate;
      public double CurbIdleTorque;
      public string PowerMapTime;
      public string PowerMapDate;
      public double CurrentBaro;
      public double PowerMapBaro;
      public double PowerMapLength;
      public double Low98Speed;
      public double High98Speed;
      public double Low98Speed1065;
      public double High98Speed1065;
      public double Average98Power;
      public double Average98Power1065;
      public double PeakTorque;
      public double PeakTorqueRPM;
      public double PeakSpeed;
      public double PeakPower;
      public double PeakPowerRPM;
      public double BaroMin;
      public double BaroMax;
      public double BaroAvg;
      public double AirIntakeTempMin;
      public double AirIntakeTempMax;
      public double AirIntakeTempAvg;
      public double DewpointMin;
      public double DewpointMax;
      public double DewpointAvg;
      public double IdleSpeedMeasured;
      public double RatedPowerSpeedMeasured;
      public double RatedPowerSpeedMeasured1065;
      public double[] DataTagArray;
      public double[] SpeedFeedbackArray;
      public double[] TorqueFeedbackArray;
      public double[] TorqueCurve;
      public double[] DataArray;
      public double PowerCalFactor;
      public double Pct50PeakPowerRPM;
      public double Pct70PeakPowerRPM;
      public double ReferenceSpeed;
      public double Pct55PeakPowerRPM;
      public double Pct95PeakPowerRPM;
      public double PreferredSpeed;
      public bool Pct70Replaced;
      public double MaxTestSpeed;
      public double SpeedCmInter;

      public PowerMap(string PowerMapFilename, ChannelMap channels, double CurrentBaroValue)
      {
        // Numeric fields start at 65335 and strings start empty. Any return before the analysis
        // finishes leaves fields that were not yet reached at these values.
        double initValue = 65335;
        string initString = "";

        Filename = initString;
        CurrentTime = initString;
        CurrentDate = initString;
        TestCellNumber = initString;
        RatedPowerSpeedSpec = initValue;
        IdleSpeedSpec = initValue;
        PowerMapRate = initValue;
        CurbIdleTorque = initValue;
        PowerMapTime = initString;
        PowerMapDate = initString;
        CurrentBaro = initValue;
        PowerMapBaro = initValue;
        PowerMapLength = initValue;
        Low98Speed = initValue;
        High98Speed = initValue;
        Low98Speed1065 = initValue;
        High98Speed1065 = initValue;
        Average98Power = initValue;
        Average98Power1065 = initValue;
        PeakTorque = initValue;
        PeakTorqueRPM = initValue;
        PeakSpeed = initValue;
        PeakPower = initValue;
        PeakPowerRPM = initValue;
        BaroMin = initValue;
        BaroMax = initValue;
        BaroAvg = initValue;
        AirIntakeTempMin = initValue;
        AirIntakeTempMax = initValue;
        AirIntakeTempAvg = initValue;
        DewpointMin = initValue;
        DewpointMax = initValue;
        DewpointAvg = initValue;
        IdleSpeedMeasured = initValue;
        RatedPowerSpeedMeasured = initValue;
        RatedPowerSpeedMeasured1065 = initValue;
        DataTagArray = new double[1];
        SpeedFeedbackArray = new double[1];
        TorqueFeedbackArray = new double[1];
        TorqueCurve = new double[1];
        DataArray = new double[1];
        // -1 means no usable barometer value in the header. Later code uses headerBaro only when
        // it is positive.
        double headerBaro = -1;
        PowerCalFactor = initValue;
        Pct50PeakPowerRPM = initValue;
        Pct70PeakPowerRPM = initValue;
        ReferenceSpeed = initValue;
        Pct55PeakPowerRPM = initValue;
        Pct95PeakPowerRPM = initValue;
        PreferredSpeed = initValue;
        Pct70Replaced = false;
        MaxTestSpeed = initValue;
        SpeedCmInter = initValue;

        // Check if the configured channels exist in the power map file
        string missingChanMsg = "";
        string missingChanEnd = resources.GetString("$this.NFIPMM.Text") + "\r\n";
        // The result is the header row of the log, or a single "ERROR" entry when no header line
        // with a known delimiter is found. In that case every channel lookup below fails.
        string[] loggedChannels = GetLoggedChannels(PowerMapFilename);
        string missingChanHdr = "\t" + resources.GetString("$this.ChannelsMsg.Text");
        bool missingRequired = false;

        // Speed and torque feedback are required. If either is undefined or not logged,
        // missingRequired is set and the constructor returns after the message. A barometer
        // problem is only reported and analysis continues.
        if (channels.SpeedFeedback == "")
        {
          missingChanMsg += "Speed feedback channel not defined\r\n";
          missingRequired = true;
        }
        else if (Array.IndexOf(loggedChannels, channels.SpeedFeedback) < 0)
        {
          missingChanMsg = missingChanMsg + missingChanHdr + " " + channels.SpeedFeedback + missingChanEnd;
          missingRequired = true;
        }

        if (channels.TorqueFeedback == "")
        {
          missingChanMsg += "Torque feedback channel not defined\r\n";
          missingRequired = true;
        }
        else if (Array.IndexOf(loggedChannels, channels.TorqueFeedback) < 0)
        {
          missingChanMsg = missingChanMsg + missingChanHdr + " " + channels.TorqueFeedback + missingChanEnd;
          missingRequired = true;
        }

        // The barometer may be logged as a header value instead of a channel
        if (channels.Barometer == "")
        {
          missingChanMsg += "Barometer channel not defined\r\n";
        }
        else if (Array.IndexOf(loggedChannels, channels.Barometer) < 0)
        {
          // When the barometer is not a logged column, its name is tried as a header key instead.
          // A value that parses goes into headerBaro. A value that does not parse is reported as a
          // missing channel.
          string baroValue = files.iniRead(PowerMapFilename, null, channels.Barometer);
          try
          {
            headerBaro = Convert.ToDouble(baroValue);
          }
          catch
          {
            missingChanMsg = missingChanMsg + missingChanHdr + " " + channels.Barometer + missingChanEnd;
          }
        }

        // One message box lists every problem found. The constructor stops only when speed or
        // torque feedback was among them.
        if (missingChanMsg != "")
        {
          MsgBox(missingChanMsg, MsgType.Error);
          if (missingRequired)
            return;
        }

        // Get header values
        Filename = PowerMapFilename;
        CurrentTime = DateTime.Now.ToShortTimeString();
        CurrentDate = DateTime.Now.ToShortDateString();
        PowerMapDate = files.iniRead(PowerMapFilename, null, channels.Date);
        PowerMapTime = files.iniRead(PowerMapFilename, null, channels.Time);
        TestCellNumber = files.iniRead(PowerMapFilename, null, channels.TestCellNumber);
        // Spec header values that fail to parse become 1e+30. PowerMapRate at 1e+30 later makes
        // PowerMapLength 0 rather than a tiny number.
        try
        {
          string ratedSpeedValue = files.iniRead(PowerMapFilename, null, channels.RatedSpecSpeed);
          RatedPowerSpeedSpec = Convert.ToDouble(ratedSpeedValue);
        }
        catch
        {
          RatedPowerSpeedSpec = 1e+30;
        }
        try
        {
          string idleSpeedValue = files.iniRead(PowerMapFilename, null, channels.IdleSpecSpeed);
          IdleSpeedSpec = Convert.ToDouble(idleSpeedValue);
        }
        catch
        {
          IdleSpeedSpec = 1e+30;
        }
        try
        {
          CurbIdleTorque = Convert.ToDouble(files.iniRead(PowerMapFilename, null, channels.CurbIdleTorque));
        }
        catch
        {
          CurbIdleTorque = 1e+30;
        }
        try
        {
          PowerMapRate = Convert.ToDouble(files.iniRead(PowerMapFilename, null, channels.FileRate));
        }
        catch
        {
          PowerMapRate = 1e+30;
        }
        CurrentBaro = CurrentBaroValue;

        // Get logged data; when a data tag is logged only points tagged 100 are used
        double max = 0;
        // max, min and avg are shared by every GetLoggedData call below and each call overwrites
        // them. Each group of statistics is therefore copied out before the next read.
        double min = 1e+30;
        double avg = 0;
        // With no data tag channel configured, GetLoggedData returns { -9999 }, so taggedCount
        // stays 0 and every row is used. For example, tags 0, 100, 100, 0 give taggedCount 2 and
        // keep rows 1 and 2.
        DataTagArray = GetLoggedData(Filename, channels.DataTag, ref max, ref min, ref avg);
        int taggedCount = 0;
        for (int tagIdx = 0; tagIdx < DataTagArray.Length; tagIdx++)
        {
          if (DataTagArray[tagIdx] == 100)
            taggedCount++;
        }

        if (taggedCount > 0)
        {
          // The full speed column is read into DataArray and only tagged rows are copied. The
          // torque block below applies the same tag test, so speed and torque stay paired by
          // index.
          DataArray = GetLoggedData(Filename, channels.SpeedFeedback, ref max, ref min, ref avg);
          SpeedFeedbackArray = new double[taggedCount];
          int speedIdx = 0;
          for (int tagIdx = 0; tagIdx < DataTagArray.Length; tagIdx++)
          {
            if (DataTagArray[tagIdx] == 100)
            {
              SpeedFeedbackArray[speedIdx] = DataArray[tagIdx];
              speedIdx++;
            }
          }
        }
        else
        {
          SpeedFeedbackArray = GetLoggedData(Filename, channels.SpeedFeedback, ref max, ref min, ref avg);
        }
        // PeakSpeed comes from max of the last GetLoggedData call, which covers the whole column,
        // untagged rows included. It is rounded to a whole rpm, so 2187.6 gives 2188, and it sizes
        // the torque curve.
        PeakSpeed = Convert.ToInt32(Math.Round(max));

        if (taggedCount > 0)
        {
          DataArray = GetLoggedData(Filename, channels.TorqueFeedback, ref max, ref min, ref avg);
          TorqueFeedbackArray = new double[taggedCount];
          int torqueIdx = 0;
          for (int tagIdx = 0; tagIdx < DataTagArray.Length; tagIdx++)
          {
            if (DataTagArray[tagIdx] == 100)
            {
              TorqueFeedbackArray[torqueIdx] = DataArray[tagIdx];
              torqueIdx++;
            }
          }
        }
        else
        {
          TorqueFeedbackArray = GetLoggedData(Filename, channels.TorqueFeedback, ref max, ref min, ref avg);
        }

        // The map length is the sample count divided by the logging rate. For example, 6000
        // samples at 10 give 600, and an unparsed rate gives 0.
        if (PowerMapRate == 1e+30)
          PowerMapLength = 0;
        else
          PowerMapLength = SpeedFeedbackArray.Length / PowerMapRate;

        // GetLoggedData reports all-zero statistics when the barometer name is blank or is not a
        // column. All zeros together with a positive headerBaro therefore select the header value
        // for min, max, average and PowerMapBaro.
        GetLoggedData(Filename, channels.Barometer, ref max, ref min, ref avg);
        if (max == 0 && min == 0 && avg == 0 && headerBaro > 0)
        {
          BaroMax = headerBaro;
          BaroMin = headerBaro;
          BaroAvg = headerBaro;
          PowerMapBaro = headerBaro;
        }
        else
        {
          BaroMax = max;
          BaroMin = min;
          BaroAvg = avg;
          PowerMapBaro = avg;
        }

        // Air intake temperature and dewpoint keep GetLoggedData's statistics as they are. A
        // missing channel yields 0 for each of them.
        GetLoggedData(Filename, channels.AirIntakeTemp, ref max, ref min, ref avg);
        AirIntakeTempMax = max;
        AirIntakeTempMin = min;
        AirIntakeTempAvg = avg;

        GetLoggedData(Filename, channels.Dewpoint, ref max, ref min, ref avg);
        DewpointMax = max;
        DewpointMin = min;
        DewpointAvg = avg;

        // curveLength is PeakSpeed + 1, so index PeakSpeed is valid. It goes negative when the
        // speed column held no numeric data and max stayed -9999, giving -9998, and the
        // constructor stops with an error.
        int curveLength = Convert.ToInt32(PeakSpeed + 1);
        if (curveLength < 0)
        {
          MsgBox("Error reading the power map file. Please check if the selected file is proper power map file.", MsgType.Error);
          return;
        }

        // Average the torque for each whole rpm
        TorqueCurve = new double[curveLength];
        // torqueSums and torqueCounts are indexed by whole rpm and give the per-rpm average
        // torque.
        double[] torqueSums = new double[curveLength];
        int[] torqueCounts = new int[curveLength];
        int speedBin;
        for (int i = 0; i < SpeedFeedbackArray.Length; i++)
        {
          speedBin = Convert.ToInt32(Math.Round(SpeedFeedbackArray[i]));
          if (speedBin >= 0 && speedBin < curveLength)
          {
            torqueSums[speedBin] = 0;
            torqueCounts[speedBin] = 0;
          }
        }
        // Each sample adds its torque to the bin of its rounded speed, and speeds outside
        // 0..PeakSpeed are skipped. For example, speeds 999.6 and 1000.4 both land in bin 1000,
        // and torques 400 and 410 average to 405.
        for (int i = 0; i < SpeedFeedbackArray.Length; i++)
        {
          speedBin = Convert.ToInt32(Math.Round(SpeedFeedbackArray[i]));
          if (speedBin >= 0 && speedBin < curveLength)
          {
            torqueSums[speedBin] += TorqueFeedbackArray[i];
            torqueCounts[speedBin]++;
          }
        }
        // Bins with no samples stay 0, and the gap filling below treats 0 as "no data".
        for (int i = 0; i < curveLength; i++)
        {
          if (torqueCounts[i] > 0)
            TorqueCurve[i] = torqueSums[i] / torqueCounts[i];
        }

        // Fill the gaps in the torque curve by linear interpolation
        double lastTorque = 0;
        double lastSpeed = 0;
        double torqueStep = 0;
        PeakTorque = 0;
        PeakTorqueRPM = 0;
        PeakPower = 0;
        PeakPowerRPM = 1e+30;
        // Bins are walked from 0 to PeakSpeed. The first positive bin only records its speed. Each
        // later positive bin overwrites the bins between itself and the previous positive bin with
        // equal steps. Bins below the first positive bin stay 0.
        for (int speed = 0; speed <= PeakSpeed; speed++)
        {
          if (TorqueCurve[speed] > 0 && lastTorque == 0)
          {
            lastTorque = TorqueCurve[speed];
            lastSpeed = speed;
          }
          else if (TorqueCurve[speed] > 0)
          {
            // For example, 400 at 1000 rpm and 430 at 1003 rpm give a step of 10, so bins 1001 and
            // 1002 become 410 and 420.
            torqueStep = (TorqueCurve[speed] - lastTorque) / (speed - lastSpeed);
            for (int gapSpeed = Convert.ToInt32(Math.Round(lastSpeed + 1)); gapSpeed < speed; gapSpeed++)
              TorqueCurve[gapSpeed] = TorqueCurve[gapSpeed - 1] + torqueStep;
            lastTorque = TorqueCurve[speed];
            lastSpeed = speed;
          }
        }

        // Find peak torque and peak power
        for (int i = 0; i < SpeedFeedbackArray.Length; i++)
        {
          // Peak torque and peak power come from the raw samples, not from the averaged curve. The
          // stored peaks are rounded to 3 decimals, and each new sample is compared against that
          // rounded value.
          if (TorqueFeedbackArray[i] > PeakTorque)
          {
            PeakTorque = Math.Round(TorqueFeedbackArray[i], 3);
            PeakTorqueRPM = SpeedFeedbackArray[i];
          }
          double power = SpeedFeedbackArray[i] * TorqueFeedbackArray[i] / MainMDI.dblPowerCoeff;
          // PeakPowerRPM starts at 1e+30, so when a later sample's power equals the stored peak,
          // the lower of the two speeds is kept.
          if (power > PeakPower)
          {
            PeakPower = Math.Round(power, 3);
            PeakPowerRPM = SpeedFeedbackArray[i];
          }
          else if (power == PeakPower && SpeedFeedbackArray[i] < PeakPowerRPM)
          {
            PeakPowerRPM = SpeedFeedbackArray[i];
          }
        }

        // Find the speeds at 98% of peak power
        Low98Speed = 0;
        High98Speed = 0;
        Low98Speed1065 = 0;
        High98Speed1065 = 0;
        // power98 is 98% of the rounded peak power. For example, peak 200 gives 196.
        double power98 = PeakPower * 0.98;
        int idx98 = 0;
        double power98Found = 0;
        // Scanning from the last sample back to the first, each match overwrites the last one. The
        // result is the earliest sample below PeakPowerRPM whose power reaches power98. With no
        // match, idx98 stays 0 and Low98Speed1065 stays 0.
        for (int i = SpeedFeedbackArray.Length - 1; i >= 0; i--)
        {
          if (SpeedFeedbackArray[i] < PeakPowerRPM)
          {
            double power = SpeedFeedbackArray[i] * TorqueFeedbackArray[i] / MainMDI.dblPowerCoeff;
            if (power >= power98)
            {
              Low98Speed1065 = SpeedFeedbackArray[i];
              idx98 = i;
              power98Found = power;
            }
          }
        }
        // FindXatY interpolates between this sample and the one before it for the speed where
        // power equals power98. For example, (1500 rpm, 95) and (1510 rpm, 100) with power98 98
        // give 1506.
        if (idx98 > 0)
        {
          double prevPower = SpeedFeedbackArray[idx98 - 1] * TorqueFeedbackArray[idx98 - 1] / MainMDI.dblPowerCoeff;
          Low98Speed1065 = FindXatY(SpeedFeedbackArray[idx98 - 1], prevPower, SpeedFeedbackArray[idx98], power98Found, power98);
        }
        // idx98 starts at the last index, so when no sample above PeakPowerRPM reaches power98 the
        // interpolation step is skipped. A forward scan keeps the latest matching sample, and the
        // next sample is the second point for interpolation.
        idx98 = SpeedFeedbackArray.Length - 1;
        for (int i = 0; i < SpeedFeedbackArray.Length; i++)
        {
          if (SpeedFeedbackArray[i] > PeakPowerRPM)
          {
            double power = SpeedFeedbackArray[i] * TorqueFeedbackArray[i] / MainMDI.dblPowerCoeff;
            if (power >= power98)
            {
              High98Speed1065 = SpeedFeedbackArray[i];
              idx98 = i;
              power98Found = power;
            }
          }
        }
        if (idx98 < SpeedFeedbackArray.Length - 1)
        {
          double nextPower = SpeedFeedbackArray[idx98 + 1] * TorqueFeedbackArray[idx98 + 1] / MainMDI.dblPowerCoeff;
          High98Speed1065 = FindXatY(SpeedFeedbackArray[idx98 + 1], nextPower, SpeedFeedbackArray[idx98], power98Found, power98);
        }
        // Low98Speed and High98Speed follow a different rule, without interpolation. Low98Speed is
        // the last sample in file order below PeakPowerRPM with power under power98. High98Speed
        // is the last sample above PeakPowerRPM with power over power98.
        for (int i = 0; i < SpeedFeedbackArray.Length; i++)
        {
          double power = SpeedFeedbackArray[i] * TorqueFeedbackArray[i] / MainMDI.dblPowerCoeff;
          if (SpeedFeedbackArray[i] < PeakPowerRPM && power < power98)
            Low98Speed = SpeedFeedbackArray[i];
          if (SpeedFeedbackArray[i] > PeakPowerRPM && power > power98)
            High98Speed = SpeedFeedbackArray[i];
        }

        // During automatic .sc2 generation, a high 98% speed of 0 for the active mode writes -2 to
        // the status channel through UTT.SetVOChannel and ends the application. US1065 checks the
        // interpolated value and other modes check the plain one.
        if (MainMDI.ActiveMode == "US1065")
        {
          if (High98Speed1065 == 0 && MainMDI.bAutoGenSc2File)
          {
            UTT.SetVOChannel(MainMDI.AutoSc2StatusChan, -2);
            Application.Exit();
            return;
          }
        }
        else if (High98Speed == 0 && MainMDI.bAutoGenSc2File)
        {
          UTT.SetVOChannel(MainMDI.AutoSc2StatusChan, -2);
          Application.Exit();
          return;
        }

        // Rated speed is the midpoint of the two 98% speeds. For example, 1800 and 2200 give 2000.
        RatedPowerSpeedMeasured1065 = (Low98Speed1065 + High98Speed1065) / 2;
        RatedPowerSpeedMeasured = (Low98Speed + High98Speed) / 2;

        // A measured idle speed that is missing or does not parse gives 0. The fallback below then
        // uses the first rpm bin with positive curve torque, searching only below PeakSpeed.
        try
        {
          IdleSpeedMeasured = Convert.ToDouble(files.iniRead(PowerMapFilename, null, channels.IdleMeasSpeed));
        }
        catch
        {
          IdleSpeedMeasured = 0;
        }
        if (IdleSpeedMeasured == 0)
        {
          for (int speed = 0; speed < PeakSpeed; speed++)
          {
            if (TorqueCurve[speed] > 0)
            {
              IdleSpeedMeasured = speed;
              break;
            }
          }
        }

        // Average power between the 98% speeds
        Average98Power = 0;
        Average98Power1065 = 0;
        // The 98% speeds are rounded to whole rpm so they can index TorqueCurve. Each average sums
        // the curve power at every rpm in that range and divides by the difference of the
        // unrounded speeds.
        int lowSpeed = Convert.ToInt32(Math.Round(Low98Speed));
        int highSpeed = Convert.ToInt32(Math.Round(High98Speed));
        int lowSpeed1065 = Convert.ToInt32(Math.Round(Low98Speed1065));
        int highSpeed1065 = Convert.ToInt32(Math.Round(High98Speed1065));
        for (int speed = lowSpeed; speed <= highSpeed; speed++)
        {
          double power = Convert.ToDouble(speed) * TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          Average98Power += power;
        }
        for (int speed = lowSpeed1065; speed <= highSpeed1065; speed++)
        {
          double power = Convert.ToDouble(speed) * TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          Average98Power1065 += power;
        }
        Average98Power /= High98Speed - Low98Speed;
        Average98Power = Math.Round(Average98Power, 3);
        Average98Power1065 /= High98Speed1065 - Low98Speed1065;
        Average98Power1065 = Math.Round(Average98Power1065, 3);

        if (PeakPowerRPM == -9999)
        {
          MsgBox("Error analyzing power map file.", MsgType.Error);
          return;
        }

        // Passing ref this inside a struct constructor compiles only because every field was
        // assigned at the top. The three calls write their results straight into this struct.
        // CalculateUS1065Variables uses Low98Speed1065 and High98Speed1065, so it has to run after
        // those are set.
        CalculateEUVariables(ref this);
        CalculateUNVariables(ref this);
        CalculateUS1065Variables(ref this);

        // When started with /flagfile and /filepath, write the map info files and exit
        string[] args = Environment.GetCommandLineArgs();
        // /flagfile and /filepath are matched case-insensitively, and each takes the next
        // argument. A trailing /flagfile with no value sets hasFlagFile but leaves flagFile empty,
        // which skips the export.
        bool hasFlagFile = false;
        string flagFile = "";
        string filePath = "";
        int argCount = args.Length;
        for (int argIdx = 0; argIdx < argCount; argIdx++)
        {
          if (args[argIdx].ToLower().CompareTo("/flagfile") == 0)
          {
            hasFlagFile = true;
            if (argIdx < argCount - 1)
            {
              flagFile = args[argIdx + 1];
              argIdx++;
            }
          }
          else if (args[argIdx].ToLower().CompareTo("/filepath") == 0 && argIdx < argCount - 1)
          {
            filePath = args[argIdx + 1];
            argIdx++;
          }
        }

        // Export runs only when both paths are non-empty. It writes the four .dat files, rewrites
        // the map header, then updates the flag file.
        if (hasFlagFile && flagFile.Length > 0 && filePath.Length > 0)
        {
          GeneratePowerMapInfoFile(filePath, ref this);
          UpdatePowerMapFile(ref this);
          // The flag file is read whole, every flgCMDone=0 becomes flgCMDone=1, and the file is
          // rewritten. When the flag file does not exist the export still happens and the
          // application still exits.
          if (File.Exists(flagFile))
          {
            StreamReader flagReader = File.OpenText(flagFile);
            string flagContents = flagReader.ReadToEnd();
            flagReader.Close();
            string newFlagContents = flagContents.Replace("flgCMDone=0", "flgCMDone=1");
            StreamWriter flagWriter = File.CreateText(flagFile);
            flagWriter.Write(newFlagContents);
            flagWriter.Close();
          }
          Application.Exit();
        }
      }
    }

    /// <summary>
    /// Holds the three regression results for one shift, each with slope, intercept, R², standard
    /// error, effective shift and the kept setpoint and feedback points. It also holds copies of
    /// the previous cycle's header values.
    /// </summary>
    public struct RegressionWithShift
    {
      public string PreviousCycleTestCellName;
      public double PreviousCycleMaxSpeed;
      public double PreviousCycleMaxTorque;
      public double PreviousCycleMaxPower;
      public double PreviousCycleIdleSpeed;
      public double PreviousCycleBaro;
      public string PreviousCycleFilename;
      public string PreviousCycleFileDate;
      public string PreviousCycleFileTime;
      public double PreviousCycleFileRate;
      public bool PreviousCycleCold;
      public double TorqueR2;
      public double TorqueR2Time;
      public double TorqueSlope;
      public double TorqueIntercept;
      public double TorqueError;
      public double[] TorqueSetpoint_RLAPoints;
      public double[] TorqueFeedback_RLAPoints;
      public double SpeedR2;
      public double SpeedR2Time;
      public double SpeedSlope;
      public double SpeedIntercept;
      public double SpeedError;
      public double[] SpeedSetpoint_RLAPoints;
      public double[] SpeedFeedback_RLAPoints;
      public double PowerR2;
      public double PowerR2Time;
      public double PowerSlope;
      public double PowerIntercept;
      public double PowerError;
      public double[] PowerSetpoint_RLAPoints;
      public double[] PowerFeedback_RLAPoints;
      public double fShiftTime;
      public double IntegratedFdbkPwr;
      public string SpdSlopeStr;
      public string SpdYInterStr;
      public string SpdStdErrStr;
      public string SpdR2Str;
      public string TqSlopeStr;
      public string TqYInterStr;
      public string TqStdErrStr;
      public string TqR2Str;
      public string PwrSlopeStr;
      public string PwrYInterStr;
      public string PwrStdErrStr;
      public string PwrR2Str;
      public string IntegPwrStr;
      public int NumPointsDeletedSpd;
      public int NumPointsDeletedTq;
      public int NumPointsDeletedPower;
      public string strPassStatus;
      public bool bSpdPass;
      public bool bTqPass;
      public bool bPwrPass;
      public bool bIntPwrPass;

      public RegressionWithShift(PreviousCycle previouscycle, ChannelMap channels, RLA_OPTION option, double fShift, int CycleStart, int CycleEnd)
      {
        PreviousCycleTestCellName = "";
        PreviousCycleMaxSpeed = 0;
        PreviousCycleMaxTorque = 0;
        PreviousCycleMaxPower = 0;
        PreviousCycleIdleSpeed = 0;
        PreviousCycleBaro = 0;
        PreviousCycleFilename = "";
        PreviousCycleFileDate = "";
        PreviousCycleFileTime = "";
        PreviousCycleFileRate = 0;
        PreviousCycleCold = false;
        SpeedR2 = 0;
        SpeedR2Time = 0;
        SpeedSlope = 0;
        SpeedIntercept = 0;
        SpeedError = 0;
        SpeedSetpoint_RLAPoints = new double[1];
        SpeedFeedback_RLAPoints = new double[1];
        TorqueR2 = 0;
        TorqueR2Time = 0;
        TorqueSlope = 0;
        TorqueIntercept = 0;
        TorqueError = 0;
        TorqueSetpoint_RLAPoints = new double[1];
        TorqueFeedback_RLAPoints = new double[1];
        PowerR2 = 0;
        PowerR2Time = 0;
        PowerSlope = 0;
        PowerIntercept = 0;
        PowerError = 0;
        PowerSetpoint_RLAPoints = new double[1];
        PowerFeedback_RLAPoints = new double[1];
        double idleSpeed = 0;
        double idleTorque = 0;
        NumPointsDeletedSpd = 0;
        NumPointsDeletedTq = 0;
        NumPointsDeletedPower = 0;
        fShiftTime = 0;
        IntegratedFdbkPwr = 0;
        SpdSlopeStr = "";
        SpdYInterStr = "";
        SpdStdErrStr = "";
        SpdR2Str = "";
        TqSlopeStr = "";
        TqYInterStr = "";
        TqStdErrStr = "";
        TqR2Str = "";
        PwrSlopeStr = "";
        PwrYInterStr = "";
        PwrStdErrStr = "";
        PwrR2Str = "";
        IntegPwrStr = "";
        strPassStatus = "";
        bSpdPass = true;
        bTqPass = true;
        bPwrPass = true;
        bIntPwrPass = true;

        // Header values are copied from the PreviousCycle, so this struct can be used without the
        // cycle it came from.
        PreviousCycleFilename = previouscycle.Filename;
        PreviousCycleTestCellName = previouscycle.TestCellName;
        PreviousCycleMaxSpeed = previouscycle.MaxSpeed;
        PreviousCycleMaxTorque = previouscycle.MaxTorque;
        PreviousCycleMaxPower = previouscycle.MaxPower;
        PreviousCycleIdleSpeed = previouscycle.IdleSpeedSpec;
        PreviousCycleBaro = previouscycle.Baro;
        PreviousCycleFileDate = previouscycle.FileDate;
        PreviousCycleFileTime = previouscycle.FileTime;
        PreviousCycleFileRate = previouscycle.FileRate;
        PreviousCycleCold = previouscycle.IsColdCycle;

        // The point arrays get the full cycle length because CalculateRLAShift writes at most one
        // pair per tenth index into them, then trims them to the count it kept.
        SpeedSetpoint_RLAPoints = new double[previouscycle.SpeedReference.Length];
        SpeedFeedback_RLAPoints = new double[previouscycle.SpeedFeedback.Length];
        PowerSetpoint_RLAPoints = new double[previouscycle.PowerReference.Length];
        PowerFeedback_RLAPoints = new double[previouscycle.PowerFeedback.Length];
        // When bSPMode or bSPDelMode is set, the torque regression is skipped, so the torque point
        // arrays stay at one element. Idle speed then comes from the measured header value and
        // idle torque stays 0. Otherwise idle speed is the speed reference at CycleStart and idle
        // torque is the header spec.
        if (MainMDI.bSPMode || MainMDI.bSPDelMode)
        {
          idleSpeed = previouscycle.IdleSpeedMeas;
        }
        else
        {
          TorqueSetpoint_RLAPoints = new double[previouscycle.TorqueReference.Length];
          TorqueFeedback_RLAPoints = new double[previouscycle.TorqueFeedback.Length];
          idleSpeed = previouscycle.SpeedReference[CycleStart];
          idleTorque = previouscycle.IdleTorqSpec;
        }

        // Peak feedback values are needed for point retention
        double peakFbkSpeed = 0;
        double peakFbkTorque = 0;
        double peakFbkPower = 0;
        // The peak feedback values are needed only by IsPointRetention, so they are computed only
        // for PointRetention. Otherwise they stay 0.
        if (option == RLA_OPTION.PointRetention)
        {
          for (int i = 0; i < previouscycle.SpeedFeedback.Length; i++)
          {
            if (peakFbkSpeed < previouscycle.SpeedFeedback[i])
              peakFbkSpeed = previouscycle.SpeedFeedback[i];
            if (peakFbkTorque < previouscycle.TorqueFeedback[i])
              peakFbkTorque = previouscycle.TorqueFeedback[i];
            if (peakFbkPower < previouscycle.SpeedFeedback[i] * previouscycle.TorqueFeedback[i])
              peakFbkPower = previouscycle.SpeedFeedback[i] * previouscycle.TorqueFeedback[i];
          }
          // Peak power is found as the largest speed × torque product and divided by the power
          // coefficient once at the end. That gives the same result as dividing each sample.
          peakFbkPower /= MainMDI.dblPowerCoeff;
        }

        if (!MainMDI.bSPMode && !MainMDI.bSPDelMode)
        {
          // nMode 1 selects torque rules and zero padding. Here the torque reference and feedback
          // arrays are both the context inputs and the arrays that are analysed.
          NumPointsDeletedTq = CalculateRLAShift(previouscycle.MaxTestSpeed, previouscycle.MaxTorque, previouscycle.PeakMapTorque, idleSpeed, idleTorque, previouscycle.TorqueReference, previouscycle.TorqueFeedback, previouscycle.ThrottleFeedback, previouscycle.SpeedReference, previouscycle.SpeedFeedback, previouscycle.TorqueReference, previouscycle.TorqueFeedback, ref TorqueSetpoint_RLAPoints, ref TorqueFeedback_RLAPoints, ref TorqueR2, ref TorqueR2Time, ref TorqueSlope, ref TorqueIntercept, ref TorqueError, option, fShift, 1, CycleStart, CycleEnd, peakFbkSpeed, peakFbkTorque, peakFbkPower);
        }
        // nMode 0 selects speed rules and pads shifted-out positions with idleSpeed instead of 0.
        NumPointsDeletedSpd = CalculateRLAShift(previouscycle.MaxTestSpeed, previouscycle.MaxTorque, previouscycle.PeakMapTorque, idleSpeed, idleTorque, previouscycle.TorqueReference, previouscycle.TorqueFeedback, previouscycle.ThrottleFeedback, previouscycle.SpeedReference, previouscycle.SpeedFeedback, previouscycle.SpeedReference, previouscycle.SpeedFeedback, ref SpeedSetpoint_RLAPoints, ref SpeedFeedback_RLAPoints, ref SpeedR2, ref SpeedR2Time, ref SpeedSlope, ref SpeedIntercept, ref SpeedError, option, fShift, 0, CycleStart, CycleEnd, peakFbkSpeed, peakFbkTorque, peakFbkPower);
        // nMode 2 applies both the torque rules and the speed rules in IsPointDiscarded. Power
        // reference and feedback are the arrays regressed.
        NumPointsDeletedPower = CalculateRLAShift(previouscycle.MaxTestSpeed, previouscycle.MaxTorque, previouscycle.PeakMapTorque, idleSpeed, idleTorque, previouscycle.TorqueReference, previouscycle.TorqueFeedback, previouscycle.ThrottleFeedback, previouscycle.SpeedReference, previouscycle.SpeedFeedback, previouscycle.PowerReference, previouscycle.PowerFeedback, ref PowerSetpoint_RLAPoints, ref PowerFeedback_RLAPoints, ref PowerR2, ref PowerR2Time, ref PowerSlope, ref PowerIntercept, ref PowerError, option, fShift, 2, CycleStart, CycleEnd, peakFbkSpeed, peakFbkTorque, peakFbkPower);
        // fShiftTime keeps the requested shift. The shift actually applied, truncated to tenths,
        // is in each R2Time field.
        fShiftTime = fShift;
      }
    }

    /// <summary>
    /// Sets the acceptance limits for slope, intercept, standard error and R² of each regression,
    /// plus the integrated power window. The limits depend on the active mode, unit type, cold flag
    /// and peak map values. Later assignments overwrite earlier ones, so the order of the blocks
    /// decides each mode's final limits.
    /// </summary>
    public struct RegressionValidRange
    {
      public double SpdSlopeMax;
      public double SpdSlopeMin;
      public double SpdYInterMax;
      public double SpdYInterMin;
      public double SpdStdErr;
      public double SpdR2;
      public double TqSlopeMax;
      public double TqSlopeMin;
      public double TqYInterMax;
      public double TqYInterMin;
      public double TqStdErr;
      public double TqR2;
      public double PwrSlopeMax;
      public double PwrSlopeMin;
      public double PwrYInterMax;
      public double PwrYInterMin;
      public double PwrStdErr;
      public double PwrR2;
      public double IntegratedPwrMin;
      public double IntegratedPwrMax;

      public RegressionValidRange(PreviousCycle previouscycle, int CycleStart)
      {
        // The idle speed is the speed reference at CycleStart. It is used only for the US1065 and
        // bSP speed intercept limits.
        double idleSpeed = previouscycle.SpeedReference[CycleStart];

        // Peak map values must be present in the cycle file header
        string missingMsg = "";
        // A missing peak map value shows one error listing what is missing, then construction goes
        // on. Limits derived from that value then come out as 0.
        if (previouscycle.PeakMapTorque <= 0)
          missingMsg = "peak map torque";
        if (previouscycle.PeakMapPower <= 0)
        {
          if (missingMsg == "")
            missingMsg = "peak map power";
          else
            missingMsg += " peak map power";
        }
        if (missingMsg != "")
        {
          missingMsg = resources.GetString("$this.GoToChanMsg.Text") + " " + missingMsg + resources.GetString("$this.GoToChanMsg2.Text");
          MsgBox(missingMsg, MsgType.Error);
        }

        // SpdStdErr stays 100 unless the US1065 or bSP branch below replaces it.
        SpdStdErr = 100;
        bool bEU = false;
        bool bUN = false;
        bool bUS1065 = false;
        bool bJE05 = false;
        bool bSP = false;
        // At most one mode flag is set, checked in this order. bSP is considered only when
        // ActiveMode matches none of the four mode names.
        if (MainMDI.ActiveMode == "EU")
          bEU = true;
        else if (MainMDI.ActiveMode == "UN")
          bUN = true;
        else if (MainMDI.ActiveMode == "US1065")
          bUS1065 = true;
        else if (MainMDI.ActiveMode == "JE05")
          bJE05 = true;
        else if (MainMDI.bSPMode || MainMDI.bSPDelMode)
          bSP = true;

        // Speed limits
        if (bEU | bUN | bUS1065 | bJE05 | bSP)
          SpdSlopeMin = 0.95;
        else
          SpdSlopeMin = 0.97;
        // Every recognised mode and bSP get a minimum speed slope of 0.95, unmatched modes get
        // 0.97, and the maximum is 1.03 in every case.
        SpdSlopeMax = 1.03;
        if (bJE05)
          SpdR2 = 0.95;
        else
          SpdR2 = 0.97;
        // US1065 and bSP bound the speed intercept at ±10% of idle speed, so idle 700 gives ±70.
        // They also set the standard error limit to 5% of MaxTestSpeed. Other modes use a fixed
        // ±50.
        if (bUS1065 | bSP)
        {
          SpdYInterMin = -0.1 * idleSpeed;
          SpdYInterMax = 0.1 * idleSpeed;
          SpdStdErr = 0.05 * previouscycle.MaxTestSpeed;
        }
        else
        {
          SpdYInterMin = -50;
          SpdYInterMax = 50;
        }

        // Torque limits
        if (previouscycle.IsColdCycle)
        {
          // The cold-cycle torque limits remain in force only for EU and unmatched modes, because
          // the UN, US1065 and JE05 block below overwrites slope and R² whether or not the cycle
          // is cold.
          TqSlopeMin = 0.77;
          TqSlopeMax = 1.03;
          TqR2 = 0.85;
        }
        else
        {
          TqSlopeMin = 0.83;
          TqSlopeMax = 1.03;
          TqR2 = 0.88;
        }
        // EU, UN and JE05 use ±2% of peak map torque, or a unit-dependent floor when that is
        // larger. With the metric floor of 20, a peak of 1500 gives ±30, while a peak of 800 gives
        // 16 and stays at ±20.
        if (bEU | bUN | bJE05)
        {
          double minTorqueInter = 20;
          if (MainMDI.UnitType == "English")
            minTorqueInter = 14.7512;
          if (previouscycle.PeakMapTorque * 0.02 > minTorqueInter)
          {
            TqYInterMin = previouscycle.PeakMapTorque * -0.02;
            TqYInterMax = previouscycle.PeakMapTorque * 0.02;
          }
          else
          {
            TqYInterMin = minTorqueInter * -1;
            TqYInterMax = minTorqueInter;
          }
        }
        else if (MainMDI.UnitType == "Metric")
        {
          // Modes outside EU, UN and JE05 start from a fixed torque intercept band that depends
          // only on unit type. US1065 replaces it below.
          TqYInterMin = -20.3373;
          TqYInterMax = 20.3373;
        }
        else
        {
          TqYInterMin = -15;
          TqYInterMax = 15;
        }
        // UN, US1065 and JE05 overwrite the torque slope to 0.83..1.03 and R² to 0.85, or 0.75 for
        // JE05, regardless of the cold flag.
        if (bUN | bUS1065 | bJE05)
        {
          TqSlopeMin = 0.83;
          TqSlopeMax = 1.03;
          if (bJE05)
            TqR2 = 0.75;
          else
            TqR2 = 0.85;
        }
        // US1065 uses ±2% of peak map torque with no floor and a 10% standard error limit. All
        // other modes use 13% of peak map torque for the standard error.
        if (bUS1065)
        {
          TqYInterMin = -0.02 * previouscycle.PeakMapTorque;
          TqYInterMax = 0.02 * previouscycle.PeakMapTorque;
          TqStdErr = previouscycle.PeakMapTorque * 0.1;
        }
        else
        {
          TqStdErr = previouscycle.PeakMapTorque * 0.13;
        }

        // Power limits
        if (previouscycle.IsColdCycle)
        {
          // The cold check comes first, so a cold cycle gets 0.87..1.03 even in bSP mode. UN and
          // US1065 then overwrite the power slope whether or not the cycle is cold.
          PwrSlopeMin = 0.87;
          PwrSlopeMax = 1.03;
        }
        else if (bSP)
        {
          PwrSlopeMin = 0.83;
          PwrSlopeMax = 1.031;
        }
        else
        {
          PwrSlopeMin = 0.89;
          PwrSlopeMax = 1.03;
        }
        // Only JE05 relaxes power R² to 0.75, and every other mode requires 0.91.
        if (bJE05)
          PwrR2 = 0.75;
        else
          PwrR2 = 0.91;
        // bSP uses ±2% of peak map power with no floor. EU, UN and JE05 apply the same 2% rule
        // with a unit-dependent floor, as for torque. Other modes fall back to a fixed band by
        // unit type.
        if (bSP)
        {
          PwrYInterMin = previouscycle.PeakMapPower * -0.02;
          PwrYInterMax = previouscycle.PeakMapPower * 0.02;
        }
        else if (bEU | bUN | bJE05)
        {
          double minPowerInter = 4;
          if (MainMDI.UnitType == "English")
            minPowerInter = 5.364;
          if (previouscycle.PeakMapPower * 0.02 > minPowerInter)
          {
            PwrYInterMin = previouscycle.PeakMapPower * -0.02;
            PwrYInterMax = previouscycle.PeakMapPower * 0.02;
          }
          else
          {
            PwrYInterMin = minPowerInter * -1;
            PwrYInterMax = minPowerInter;
          }
        }
        else if (MainMDI.UnitType == "Metric")
        {
          PwrYInterMin = -3.7285;
          PwrYInterMax = 3.7285;
        }
        else
        {
          PwrYInterMin = -5;
          PwrYInterMax = 5;
        }
        if (bUN)
        {
          PwrSlopeMin = 0.89;
          PwrSlopeMax = 1.03;
        }
        // The standard error limit is 10% of peak map power for bSP and 8% otherwise. US1065
        // overrides it below.
        if (bSP)
          PwrStdErr = previouscycle.PeakMapPower * 0.1;
        else
          PwrStdErr = previouscycle.PeakMapPower * 0.08;
        // US1065 resets slope, intercept and standard error last, so its power limits do not
        // depend on the branches above.
        if (bUS1065)
        {
          PwrSlopeMin = 0.83;
          PwrSlopeMax = 1.03;
          PwrYInterMin = previouscycle.PeakMapPower * -0.02;
          PwrYInterMax = previouscycle.PeakMapPower * 0.02;
          PwrStdErr = previouscycle.PeakMapPower * 0.1;
        }

        // The integrated power window is 85%..105% of the reference integral. For example, 120
        // gives 102..126.
        IntegratedPwrMin = previouscycle.IntegratedRefPower * 0.85;
        IntegratedPwrMax = previouscycle.IntegratedRefPower * 1.05;
      }
    }

    /// <summary>
    /// Inverts the straight line through (x1, y1) and (x2, y2) to find the x at which it reaches y.
    /// For example, (1000, 40) and (1100, 50) with y 45 give 1050. A y outside y1..y2 extrapolates
    /// beyond the two points.
    /// </summary>
    public static double FindXatY(double x1, double y1, double x2, double y2, double y)
    {
      double x = x1;
      // When the points share an x, or the line is flat, no inverse exists and x1 is returned
      // unchanged.
      if (x1 != x2)
      {
        double slope = (y2 - y1) / (x2 - x1);
        double intercept = y1 - x1 * slope;
        if (slope != 0)
          x = (y - intercept) / slope;
      }
      return x;
    }

    public static void CalculateEUVariables(ref PowerMap map)
    {
      // Pct50 is searched below the peak-power speed and Pct70 above it, so the two lie on
      // opposite sides of the power peak.
      map.Pct50PeakPowerRPM = GetSpeedAtPctPeakPower(ref map, 0.5, false);
      map.Pct70PeakPowerRPM = GetSpeedAtPctPeakPower(ref map, 0.7, true);
      double speedRange = map.Pct70PeakPowerRPM - map.Pct50PeakPowerRPM;
      // The reference speed lies 95% of the way from the 50% speed to the 70% speed. For example,
      // 1200 and 2200 give 2150.
      map.ReferenceSpeed = map.Pct50PeakPowerRPM + 0.95 * speedRange;
    }

    public static void CalculateUNVariables(ref PowerMap map)
    {
      // Pct70Replaced is cleared first because GetSpeedAtPctPeakPower only ever sets it to true,
      // and only when no speed above peak power falls to 70%.
      map.Pct70Replaced = false;
      map.Pct55PeakPowerRPM = GetSpeedAtPctPeakPower(ref map, 0.55, false);
      map.Pct70PeakPowerRPM = GetSpeedAtPctPeakPower(ref map, 0.7, true);
      map.Pct95PeakPowerRPM = GetSpeedAtPctPeakPower(ref map, 0.95, true);
      // When the 70% speed was substituted with 1.02 × PeakPowerRPM, a 95% speed above it is set
      // to that same value, so Pct95 never exceeds the substituted Pct70.
      if (map.Pct70Replaced && map.Pct70PeakPowerRPM < map.Pct95PeakPowerRPM)
        map.Pct95PeakPowerRPM = map.PeakPowerRPM * 1.02;

      // Sum the torque curve from idle to the 95% power speed
      double torqueSum = 0;
      // Curve torque is summed every 8 rpm from measured idle to the 95% speed, stopping at the
      // end of the curve.
      for (int speed = (int)map.IdleSpeedMeasured; speed <= (int)map.Pct95PeakPowerRPM; speed += 8)
      {
        if (speed >= map.TorqueCurve.Length)
          break;
        torqueSum += map.TorqueCurve[speed];
      }
      // The preferred speed is the last visited speed before the running sum reaches 51% of that
      // total.
      double targetSum = torqueSum * 0.51;

      // The preferred speed is where 51% of that sum is reached
      torqueSum = 0;
      // For example, a value of 100 at idle, idle+8, idle+16 and idle+24 gives a total of 400 and
      // a target of 204. The running sum reaches 300 at idle+16 and breaks, which leaves idle+8.
      map.PreferredSpeed = map.IdleSpeedMeasured;
      for (int speed = (int)map.IdleSpeedMeasured; speed <= (int)map.Pct95PeakPowerRPM; speed += 8)
      {
        if (speed >= map.TorqueCurve.Length)
          break;
        torqueSum += map.TorqueCurve[speed];
        if (torqueSum >= targetSum)
          break;
        map.PreferredSpeed = speed;
      }
    }

    public static void CalculateUS1065Variables(ref PowerMap map)
    {
      // Rated speed is the midpoint of the interpolated 98%-power speeds that the PowerMap
      // constructor found.
      double ratedSpeed = (map.Low98Speed1065 + map.High98Speed1065) / 2;
      double[] normSum = new double[map.SpeedFeedbackArray.Length];
      double maxNormSpeed = 0;
      double maxNormSum = 0;
      int idx;
      double lowSpeed, highSpeed;
      int foundIdx;
      double torque98, intermediateSpeed;

      // Find the maximum of the normalized speed and power sum of squares
      for (idx = 0; idx < map.SpeedFeedbackArray.Length; idx++)
      {
        // Speed is normalised by rated speed and power by PeakPower. For example, a sample at
        // rated speed with half of peak power scores 1 + 0.25 = 1.25. The sample with the highest
        // score gives maxNormSpeed.
        double normSpeed = map.SpeedFeedbackArray[idx] / ratedSpeed;
        double normPower = map.SpeedFeedbackArray[idx] * map.TorqueFeedbackArray[idx] / MainMDI.dblPowerCoeff / map.PeakPower;
        normSum[idx] = normSpeed * normSpeed + normPower * normPower;
        if (normSum[idx] > maxNormSum)
        {
          maxNormSum = normSum[idx];
          maxNormSpeed = map.SpeedFeedbackArray[idx];
        }
      }
      // The crossing threshold is 98% of the highest score.
      maxNormSum *= 0.98;

      lowSpeed = 0;
      highSpeed = 0;
      foundIdx = 0;
      // Reverse scan, so the last match is the earliest sample below maxNormSpeed that reaches the
      // threshold. With no match foundIdx stays 0, no interpolation happens and lowSpeed stays 0.
      for (idx = normSum.Length - 1; idx >= 0; idx--)
      {
        if (map.SpeedFeedbackArray[idx] < maxNormSpeed && normSum[idx] >= maxNormSum)
        {
          lowSpeed = map.SpeedFeedbackArray[idx];
          foundIdx = idx;
        }
      }
      if (foundIdx > 0)
        lowSpeed = FindXatY(map.SpeedFeedbackArray[foundIdx - 1], normSum[foundIdx - 1], map.SpeedFeedbackArray[foundIdx], normSum[foundIdx], maxNormSum);
      // This mirrors the low side: a forward scan keeps the latest qualifying sample above
      // maxNormSpeed and interpolates toward the sample after it.
      foundIdx = normSum.Length - 1;
      for (idx = 0; idx < normSum.Length; idx++)
      {
        if (map.SpeedFeedbackArray[idx] > maxNormSpeed && normSum[idx] >= maxNormSum)
        {
          highSpeed = map.SpeedFeedbackArray[idx];
          foundIdx = idx;
        }
      }
      // foundIdx stays at the last index when no high-side match exists.
      if (foundIdx < normSum.Length - 1)
        highSpeed = FindXatY(map.SpeedFeedbackArray[foundIdx + 1], normSum[foundIdx + 1], map.SpeedFeedbackArray[foundIdx], normSum[foundIdx], maxNormSum);
      // The maximum test speed is the midpoint of the two crossings. For example, 1900 and 2300
      // give 2100. GeneratePowerMapInfoFile and UpdatePowerMapFile write it out as spdCmRef.
      map.MaxTestSpeed = (lowSpeed + highSpeed) / 2;

      // Find the speeds at 98% of peak torque
      lowSpeed = 0;
      highSpeed = 0;
      foundIdx = 0;
      // The same crossing search is repeated on torque around PeakTorqueRPM, at 98% of peak
      // torque, to give the speed band whose midpoint is the intermediate speed.
      torque98 = map.PeakTorque * 0.98;
      for (idx = map.SpeedFeedbackArray.Length - 1; idx >= 0; idx--)
      {
        if (map.SpeedFeedbackArray[idx] < map.PeakTorqueRPM && map.TorqueFeedbackArray[idx] >= torque98)
        {
          lowSpeed = map.SpeedFeedbackArray[idx];
          foundIdx = idx;
        }
      }
      if (foundIdx > 0)
        lowSpeed = FindXatY(map.SpeedFeedbackArray[foundIdx - 1], map.TorqueFeedbackArray[foundIdx - 1], map.SpeedFeedbackArray[foundIdx], map.TorqueFeedbackArray[foundIdx], torque98);
      foundIdx = map.TorqueFeedbackArray.Length - 1;
      for (idx = 0; idx < map.TorqueFeedbackArray.Length; idx++)
      {
        if (map.SpeedFeedbackArray[idx] > map.PeakTorqueRPM && map.TorqueFeedbackArray[idx] >= torque98)
        {
          highSpeed = map.SpeedFeedbackArray[idx];
          foundIdx = idx;
        }
      }
      if (foundIdx < map.TorqueFeedbackArray.Length - 1)
        highSpeed = FindXatY(map.SpeedFeedbackArray[foundIdx + 1], map.TorqueFeedbackArray[foundIdx + 1], map.SpeedFeedbackArray[foundIdx], map.TorqueFeedbackArray[foundIdx], torque98);

      // The intermediate speed is limited to 60%..75% of the maximum test speed
      intermediateSpeed = (lowSpeed + highSpeed) / 2;
      // The intermediate speed is clamped to 60%..75% of the maximum test speed. With 2100 that is
      // 1260..1575, so a midpoint of 1100 becomes 1260.
      if (intermediateSpeed < 0.6 * map.MaxTestSpeed)
      {
        map.SpeedCmInter = 0.6 * map.MaxTestSpeed;
        return;
      }
      if (intermediateSpeed > 0.75 * map.MaxTestSpeed)
      {
        map.SpeedCmInter = 0.75 * map.MaxTestSpeed;
        return;
      }
      map.SpeedCmInter = intermediateSpeed;
    }

    public static void GeneratePowerMapInfoFile(string strFilePath, ref PowerMap map)
    {
      string mapFileName;
      // With no backslash in the name, LastIndexOf gives -1 and the whole name is kept. Otherwise
      // only the part after the last backslash is written.
      int slashIdx = map.Filename.LastIndexOf("\\");
      mapFileName = map.Filename.Substring(slashIdx + 1, map.Filename.Length - slashIdx - 1);

      // File.CreateText overwrites any existing file. Each file starts with the map name line
      // followed by key=value lines, and values use ToString in the current culture.
      StreamWriter us86Writer = File.CreateText(strFilePath + "\\US86.dat");
      us86Writer.WriteLine("vsSysDataFile=" + mapFileName);
      us86Writer.WriteLine("spdCym1IdleMeas=" + map.IdleSpeedMeasured.ToString());
      us86Writer.WriteLine("spdPowerMapMax=" + map.PeakSpeed.ToString());
      us86Writer.WriteLine("pwrCym1MapPeak=" + map.PeakPower.ToString());
      us86Writer.WriteLine("spdCmPowerMax=" + map.PeakPowerRPM.ToString());
      us86Writer.WriteLine("tqCym1MapPeak=" + map.PeakTorque.ToString());
      us86Writer.WriteLine("spdCmTorqueMax=" + map.PeakTorqueRPM.ToString());
      us86Writer.WriteLine("spd98Low=" + map.Low98Speed.ToString());
      us86Writer.WriteLine("spd98High=" + map.High98Speed.ToString());
      us86Writer.WriteLine("pwr98=" + map.Average98Power.ToString());
      us86Writer.WriteLine("spdPowerMax=" + map.RatedPowerSpeedMeasured.ToString());
      us86Writer.Close();

      // The Pct50, Pct70 and MaxTestSpeed values written here are the same ones written to EU.dat
      // and stored under US1065 keys in the map header.
      StreamWriter us1065Writer = File.CreateText(strFilePath + "\\US1065.dat");
      us1065Writer.WriteLine("vsSysDataFile=" + mapFileName);
      us1065Writer.WriteLine("spdCmInter=" + map.SpeedCmInter.ToString());
      us1065Writer.WriteLine("spdCmLo=" + map.Pct50PeakPowerRPM.ToString());
      us1065Writer.WriteLine("spdCmHi=" + map.Pct70PeakPowerRPM.ToString());
      us1065Writer.WriteLine("spdCmRef=" + map.MaxTestSpeed.ToString());
      us1065Writer.Close();

      StreamWriter euWriter = File.CreateText(strFilePath + "\\EU.dat");
      euWriter.WriteLine("vsSysDataFile=" + mapFileName);
      euWriter.WriteLine("spdCmLo=" + map.Pct50PeakPowerRPM.ToString());
      euWriter.WriteLine("spdCmHi=" + map.Pct70PeakPowerRPM.ToString());
      euWriter.WriteLine("spdCmRef=" + map.ReferenceSpeed.ToString());
      euWriter.Close();

      StreamWriter unWriter = File.CreateText(strFilePath + "\\UN.dat");
      unWriter.WriteLine("vsSysDataFile=" + mapFileName);
      unWriter.WriteLine("spdCmLo=" + map.Pct55PeakPowerRPM.ToString());
      unWriter.WriteLine("spdCmHi=" + map.Pct70PeakPowerRPM.ToString());
      unWriter.WriteLine("spdCmRef=" + map.Pct95PeakPowerRPM.ToString());
      unWriter.WriteLine("spdCmPref=" + map.PreferredSpeed.ToString());
      unWriter.Close();
    }

    public static void UpdatePowerMapFile(ref PowerMap map)
    {
      string mapFile = map.Filename;
      // The rewrite goes to a .tmp file next to the map and is copied over the original only after
      // both streams are closed.
      string tempFile = mapFile + ".tmp";
      // keyCount has to match the number of key and value pairs filled in below. Each key includes
      // its trailing '=' so it matches a header line's key text exactly.
      int keyCount = 21;
      string[] keys = new string[keyCount];
      string[] values = new string[keyCount];
      keys[0] = "EUspdCmLo=";
      values[0] = map.Pct50PeakPowerRPM.ToString();
      keys[1] = "EUspdCmHi=";
      values[1] = map.Pct70PeakPowerRPM.ToString();
      keys[2] = "EUspdCmRef=";
      values[2] = map.ReferenceSpeed.ToString();
      keys[3] = "UNspdCmLo=";
      values[3] = map.Pct55PeakPowerRPM.ToString();
      keys[4] = "UNspdCmHi=";
      values[4] = map.Pct70PeakPowerRPM.ToString();
      keys[5] = "UNspdCmRef=";
      values[5] = map.Pct95PeakPowerRPM.ToString();
      keys[6] = "UNspdCmPref=";
      values[6] = map.PreferredSpeed.ToString();
      keys[7] = "US86spdCym1IdleMeas=";
      values[7] = map.IdleSpeedMeasured.ToString();
      keys[8] = "US86spdPowerMapMax=";
      values[8] = map.PeakSpeed.ToString();
      keys[9] = "US86pwrCym1MapPeak=";
      values[9] = map.PeakPower.ToString();
      keys[10] = "US86spdCmPowerMax=";
      values[10] = map.PeakPowerRPM.ToString();
      keys[11] = "US86tqCym1MapPeak=";
      values[11] = map.PeakTorque.ToString();
      keys[12] = "US86spdCmTorqueMax=";
      values[12] = map.PeakTorqueRPM.ToString();
      keys[13] = "US86spd98Low=";
      values[13] = map.Low98Speed.ToString();
      keys[14] = "US86spd98High=";
      values[14] = map.High98Speed.ToString();
      keys[15] = "US86pwr98=";
      values[15] = map.Average98Power.ToString();
      keys[16] = "US86spdPowerMax=";
      values[16] = map.RatedPowerSpeedMeasured.ToString();
      keys[17] = "US1065spdCmInter=";
      values[17] = map.SpeedCmInter.ToString();
      keys[18] = "US1065spdCmLo=";
      values[18] = map.Pct50PeakPowerRPM.ToString();
      keys[19] = "US1065spdCmHi=";
      values[19] = map.Pct70PeakPowerRPM.ToString();
      keys[20] = "US1065spdCmRef=";
      values[20] = map.MaxTestSpeed.ToString();

      // Replace existing header keys, add missing ones at the end of the header
      TextWriter writer = File.CreateText(tempFile);
      TextReader reader = File.OpenText(mapFile);
      string line = reader.ReadLine();
      bool headerDone = false;
      while (line != null)
      {
        int equalIdx;
        string lineKey;
        int keyIdx;
        // The first line without '=' ends the header. Every key not yet replaced is written just
        // before that line, and all later lines are copied unchanged. A file in which every line
        // has '=' never reaches this point, so unseen keys are not added.
        if (line.IndexOf("=") == -1 && !headerDone)
        {
          for (keyIdx = 0; keyIdx < keys.Length; keyIdx++)
          {
            if (keys[keyIdx] != "")
              writer.WriteLine(keys[keyIdx] + values[keyIdx]);
          }
          headerDone = true;
        }
        if (headerDone)
        {
          writer.WriteLine(line);
        }
        else
        {
          equalIdx = line.IndexOf("=");
          // The key text runs up to and includes the first '=', and the comparison is
          // case-sensitive. For example, "EUspdCmLo=1234" matches the key "EUspdCmLo=".
          lineKey = line.Substring(0, equalIdx + 1);
          for (keyIdx = 0; keyIdx < keys.Length; keyIdx++)
          {
            if (lineKey.CompareTo(keys[keyIdx]) == 0)
            {
              writer.WriteLine(keys[keyIdx] + values[keyIdx]);
              break;
            }
          }
          // A loop that ran off the end means no key matched, so the line is copied unchanged.
          if (keyIdx == keys.Length)
          {
            writer.WriteLine(line);
          }
          else
          {
            // A matched key is blanked so it is not written again at the end of the header.
            // Because no line key is ever empty, a second header line with the same key is then
            // copied unchanged.
            keys[keyIdx] = "";
            values[keyIdx] = "";
          }
        }
        line = reader.ReadLine();
      }
      writer.Close();
      reader.Close();
      // File.Copy with overwrite set replaces the map, and the temporary file is then removed.
      File.Copy(tempFile, mapFile, true);
      File.Delete(tempFile);
    }

    /// <summary>
    /// Finds the speed at which curve power equals pct of PeakPower. The search runs either between
    /// PeakPowerRPM and PeakSpeed or between measured idle and PeakPowerRPM. It takes the first
    /// crossing found from each end of that range and combines the two.
    /// </summary>
    public static double GetSpeedAtPctPeakPower(ref PowerMap map, double pct, bool bAboveMaxPowerSpd)
    {
      double targetPower = map.PeakPower * pct;
      double speed1 = 0;
      double speed2 = 0;
      double power1 = 0;
      double power2 = 0;
      int speed;
      double power;

      if (bAboveMaxPowerSpd)
      {
        // Above peak power, speed1 is the first rpm going up at which power has fallen to the
        // target or below. Speed2 is the first rpm coming down from PeakSpeed at which power is
        // still at the target or above.
        for (speed = Convert.ToInt32(map.PeakPowerRPM); speed < map.PeakSpeed; speed++)
        {
          power = Convert.ToDouble(speed) * map.TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          if (power <= targetPower)
          {
            power1 = power;
            speed1 = speed;
            break;
          }
        }
        for (speed = Convert.ToInt32(map.PeakSpeed); speed > Convert.ToInt32(map.PeakPowerRPM); speed--)
        {
          power = Convert.ToDouble(speed) * map.TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          if (power >= targetPower)
          {
            power2 = power;
            speed2 = speed;
            break;
          }
        }
      }
      else
      {
        // Below peak power, speed1 is the first rpm going up from idle at which power reaches the
        // target. Speed2 is the first rpm coming down from PeakPowerRPM at which power is at or
        // under the target.
        for (speed = (int)map.IdleSpeedMeasured; speed < map.PeakPowerRPM; speed++)
        {
          power = Convert.ToDouble(speed) * map.TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          if (power >= targetPower)
          {
            power1 = power;
            speed1 = speed;
            break;
          }
        }
        for (speed = Convert.ToInt32(map.PeakPowerRPM); speed >= (int)map.IdleSpeedMeasured; speed--)
        {
          power = Convert.ToDouble(speed) * map.TorqueCurve[speed] / MainMDI.dblPowerCoeff;
          if (power <= targetPower)
          {
            power2 = power;
            speed2 = speed;
            break;
          }
        }
      }

      double result = 0;
      // When no speed above peak power falls to the target, 1.02 × PeakPowerRPM is used. For pct
      // 0.7 this also sets Pct70Replaced, which CalculateUNVariables checks. The literal 0.7
      // passed by both callers makes the exact comparison hold.
      if (bAboveMaxPowerSpd && power1 == 0 && speed1 == 0)
      {
        result = map.PeakPowerRPM * 1.02;
        if (pct == 0.7)
          map.Pct70Replaced = true;
      }
      else if (power1 == power2 && power1 != 0)
      {
        // Equal non-zero powers give the midpoint. When one side found nothing, its speed is 0 and
        // the other side's speed is returned.
        result = (speed1 + speed2) / 2;
      }
      else if (speed1 == 0)
      {
        result = speed2;
      }
      else if (speed2 == 0)
      {
        result = speed1;
      }
      else
      {
        // Linear interpolation between the two crossings. For example, speeds 2400 and 2401 with
        // powers 70.2 and 69.9 and a target of 70 give 2400 + (−0.2)/(−0.3) ≈ 2400.67.
        result = speed1 + (speed2 - speed1) * (targetPower - power1) / (power2 - power1);
      }
      return result;
    }

    /// <summary>
    /// Shifts the feedback array in time, samples every tenth index from CycleStart to CycleEnd,
    /// and drops points according to option and nMode. It then fits a least-squares line of
    /// feedback on setpoint. The return value is the number of dropped points. Slope, intercept,
    /// R², standard error, the applied shift in seconds and the kept point pairs are passed back
    /// through the ref parameters.
    /// </summary>
    public static int CalculateRLAShift(double MaxTestSpeed, double MaxMapTorque, double MaxPowerTorque, double IdleSpeed, double IdleTorque, double[] TorqueRef, double[] TorqueFbk, double[] ThrotFbk, double[] SpeedRef, double[] SpeedFbk, double[] SetpointAnalyze, double[] FeedbackAnalyze, ref double[] SetpointRLApts, ref double[] FeedbackRLApts, ref double AnalyzedR2, ref double AnalyzedR2TimeShift, ref double AnalyzedSlope, ref double AnalyzedIntercept, ref double AnalyzedError, RLA_OPTION option, double fShiftTime, int nMode, int CycleStart, int CycleEnd, double PeakFbkSpeed, double PeakFbkTorque, double PeakFbkPower)
    {
      double meanFeedback = 0;
      double sumXY = 0;
      double sumXX = 0;
      double sumX = 0;
      double sumY = 0;
      double sumYY = 0;
      double meanSetpoint = 0;
      double varianceX = 0;
      double stdDevX = 0;
      double stdDevY = 0;
      double r2 = 0;
      double devY = 0;
      double slope = 0;
      double intercept = 0;
      double stdError = 0;
      double devX = 0;
      double sumDevXY = 0;
      int idx;
      int numPoints = 0;
      double sumDevYY = 0;
      double sumDevXX = 0;
      int numDeleted = 0;
      // The cast truncates toward zero, so 0.35 seconds gives 3 samples and −0.35 gives −3.
      int shiftPoints = (int)(fShiftTime * 10);
      // shiftedFeedback covers the whole array but only CycleStart..CycleEnd is filled. Positions
      // outside that range stay 0 and are never sampled.
      double[] shiftedFeedback = new double[SetpointAnalyze.Length];
      TextWriter debugWriter = null;
      int absShift;
      double[] tempArray;

      // The debug file is created on first use, with the CITT delay line at its top, and appended
      // to after that. Each regression adds its own block of lines.
      if (MainMDI.bDebugMode)
      {
        if (!File.Exists(MainMDI.strDebugOutputFile))
        {
          debugWriter = File.CreateText(MainMDI.strDebugOutputFile);
          debugWriter.WriteLine("CITTDelay: " + MainMDI.dblDelayCITTSec.ToString());
        }
        else
        {
          debugWriter = File.AppendText(MainMDI.strDebugOutputFile);
        }
        if (nMode == 0)
        {
          debugWriter.WriteLine("The following are points for speed regression");
          debugWriter.WriteLine("Point\tSpeedRef\tSpeedFbk\tTorquqRef\tTorqueFbk\tThrottleFbk\tIdle\tDeleted\t\tSetpoint\tFeedback");
        }
        else if (nMode == 1)
        {
          debugWriter.WriteLine("The following are points for torque regression");
          debugWriter.WriteLine("Point\tSpeedRef\tSpeedFbk\tTorquqRef\tTorqueFbk\tThrottleFbk\tIdle\tDeleted\t\tSetpoint\tFeedback");
        }
        else
        {
          debugWriter.WriteLine("The following are points for power regression");
          debugWriter.WriteLine("Point\tSpeedRef\tSpeedFbk\tTorquqRef\tTorqueFbk\tThrottleFbk\tIdle\tDeleted\t\tSetpoint\tFeedback");
        }
        string shiftLine = "Points shift = " + fShiftTime.ToString() + " seconds";
        debugWriter.WriteLine(shiftLine);
      }

      // Shift the feedback against the setpoint, padding with idle values
      absShift = Math.Abs(shiftPoints);
      // A zero or negative shift moves feedback earlier, so index i takes feedback from i + n and
      // the last n positions are padded. For example, with a shift of −2 and CycleEnd 100, index
      // 98 takes feedback 100, and 99 and 100 are padded.
      if (shiftPoints <= 0)
      {
        for (idx = CycleStart; idx <= CycleEnd - absShift; idx++)
          shiftedFeedback[idx] = FeedbackAnalyze[idx + absShift];
        // Padding uses idle speed for the speed regression and 0 for torque and power, so padded
        // points look like idle operation.
        for (idx = CycleEnd - absShift + 1; idx <= CycleEnd; idx++)
        {
          if (nMode == 0)
            shiftedFeedback[idx] = IdleSpeed;
          else
            shiftedFeedback[idx] = 0;
        }
      }
      else if (shiftPoints > 0)
      {
        // A positive shift moves feedback later. The loop runs from the end backward and pads the
        // first n positions of the cycle.
        for (idx = CycleEnd; idx >= CycleStart + absShift; idx--)
          shiftedFeedback[idx] = FeedbackAnalyze[idx - absShift];
        for (idx = CycleStart; idx < CycleStart + absShift; idx++)
        {
          if (nMode == 0)
            shiftedFeedback[idx] = IdleSpeed;
          else
            shiftedFeedback[idx] = 0;
        }
      }

      // First pass: collect the points and the sums
      for (idx = CycleStart; idx <= CycleEnd; idx += 10)
      {
        bool discard = false;
        // With the deletion options in UN mode, indexes CycleStart through CycleStart + 60 are
        // always dropped. With a step of 10 that is 7 points.
        if (option == RLA_OPTION.StdPointDeletion || option == RLA_OPTION.PointRetention)
        {
          if (MainMDI.ActiveMode == "UN" && idx <= CycleStart + 60)
            discard = true;
          else
            discard = IsPointDiscarded(SpeedFbk[idx], SpeedRef[idx], TorqueFbk[idx], TorqueRef[idx], ThrotFbk[idx], nMode, IdleSpeed, IdleTorque, MaxTestSpeed, MaxMapTorque, MaxPowerTorque);
        }
        else if (option == RLA_OPTION.NoIdlePoints && SpeedRef[idx] == IdleSpeed && TorqueRef[idx] == IdleTorque)
        {
          // NoIdlePoints drops a point only when both references equal the idle values exactly.
          discard = true;
        }
        // Retention can only bring back a point already marked for discard. It never discards a
        // point on its own.
        if (discard && option == RLA_OPTION.PointRetention)
          discard = !IsPointRetention(SpeedFbk[idx], SpeedRef[idx], TorqueFbk[idx], TorqueRef[idx], nMode, PeakFbkSpeed, PeakFbkTorque, PeakFbkPower);

        if (!discard)
        {
          // Kept pairs are packed at the front of the ref arrays in sampling order. The arrays
          // need at least one slot per sampled index, and they are trimmed to numPoints after the
          // fit.
          SetpointRLApts[numPoints] = SetpointAnalyze[idx];
          FeedbackRLApts[numPoints] = shiftedFeedback[idx];
          sumX += SetpointAnalyze[idx];
          sumY += shiftedFeedback[idx];
          sumXX += SetpointAnalyze[idx] * SetpointAnalyze[idx];
          sumYY += shiftedFeedback[idx] * shiftedFeedback[idx];
          sumXY += SetpointAnalyze[idx] * shiftedFeedback[idx];
          numPoints++;
        }
        else
        {
          numDeleted++;
        }

        if (MainMDI.bDebugMode)
        {
          string debugLine = idx.ToString() + "\t" + SpeedRef[idx].ToString() + "\t";
          debugLine = debugLine + SpeedFbk[idx].ToString() + "\t" + TorqueRef[idx].ToString() + "\t" + TorqueFbk[idx].ToString() + "\t";
          debugLine = debugLine + ThrotFbk[idx].ToString() + "\t";
          // The debug Idle label marks idle reference points, or any index up to
          // MainMDI.idxEndFreeIdle. It affects only the debug text, never the fit.
          if (SpeedRef[idx] == IdleSpeed && (TorqueRef[idx] == IdleTorque || TorqueRef[idx] == 0) || idx <= MainMDI.idxEndFreeIdle)
            debugLine += "Idle\t";
          else
            debugLine += "\t";
          if (discard)
            debugLine += "Deleted\t\t";
          else
            debugLine += "\t\t";
          debugLine = debugLine + SetpointAnalyze[idx].ToString() + "\t" + shiftedFeedback[idx].ToString();
          debugWriter.WriteLine(debugLine);
        }
      }

      // Means of the kept setpoints and feedbacks, used for the deviation sums in the second pass.
      meanSetpoint = sumX / numPoints;
      meanFeedback = sumY / numPoints;

      // Second pass: deviations from the means
      for (idx = CycleStart; idx <= CycleEnd; idx += 10)
      {
        // The second pass repeats the discard logic exactly, so the deviation sums cover the same
        // points as the raw sums. The two blocks have to be kept identical.
        bool discard = false;
        if (option == RLA_OPTION.StdPointDeletion || option == RLA_OPTION.PointRetention)
        {
          if (MainMDI.ActiveMode == "UN" && idx <= CycleStart + 60)
            discard = true;
          else
            discard = IsPointDiscarded(SpeedFbk[idx], SpeedRef[idx], TorqueFbk[idx], TorqueRef[idx], ThrotFbk[idx], nMode, IdleSpeed, IdleTorque, MaxTestSpeed, MaxMapTorque, MaxPowerTorque);
        }
        else if (option == RLA_OPTION.NoIdlePoints && SpeedRef[idx] == IdleSpeed && TorqueRef[idx] == IdleTorque)
        {
          discard = true;
        }
        if (discard && option == RLA_OPTION.PointRetention)
          discard = !IsPointRetention(SpeedFbk[idx], SpeedRef[idx], TorqueFbk[idx], TorqueRef[idx], nMode, PeakFbkSpeed, PeakFbkTorque, PeakFbkPower);

        if (!discard)
        {
          // Deviations are taken as mean minus value. The sign cancels in every product and
          // square, so the sums are unaffected.
          devX = meanSetpoint - SetpointAnalyze[idx];
          devY = meanFeedback - shiftedFeedback[idx];
          sumDevXY += devX * devY;
          sumDevXX += devX * devX;
          sumDevYY += devY * devY;
        }
      }

      // Regression statistics
      varianceX = (numPoints * sumXX - sumX * sumX) / (numPoints * numPoints);
      // Covariance and variances divide by n, so the population standard deviations here match the
      // covariance used for R².
      double covariance = sumDevXY / numPoints;
      // The slope is (nΣxy − ΣxΣy)/(nΣx² − (Σx)²) and the intercept is ȳ − slope·x̄. For example,
      // points (1,2), (2,4) and (3,6) give slope 2 and intercept 0.
      slope = (numPoints * sumXY - sumX * sumY) / (numPoints * sumXX - sumX * sumX);
      intercept = meanFeedback - meanSetpoint * slope;
      double varianceY = (numPoints * sumYY - sumY * sumY) / (numPoints * numPoints);
      stdDevX = Math.Pow(varianceX, 0.5);
      stdDevY = Math.Pow(varianceY, 0.5);
      // R² is the squared correlation, covariance over the product of the standard deviations. For
      // the example points it is 1.
      r2 = covariance / (stdDevX * stdDevY);
      r2 *= r2;
      // The standard error of estimate is √((Syy − Sxy²/Sxx)/(n−2)). For the example points Syy is
      // 8, Sxy is 4 and Sxx is 2, which gives 0.
      stdError = sumDevYY - sumDevXY * sumDevXY / sumDevXX;
      stdError = Math.Pow(stdError / (numPoints - 2), 0.5);

      AnalyzedR2 = Math.Round(r2, 4);
      // The applied shift in seconds uses the truncated sample count. For example, 0.35 seconds is
      // reported as 0.3.
      AnalyzedR2TimeShift = Math.Round(Convert.ToDouble(shiftPoints) / 10, 3);
      AnalyzedSlope = slope;
      AnalyzedIntercept = intercept;
      AnalyzedError = stdError;

      // Trim the point arrays to the points used
      tempArray = new double[numPoints];
      // Copying through tempArray leaves each ref array exactly numPoints long, holding the kept
      // pairs in order.
      Array.Copy(SetpointRLApts, tempArray, tempArray.Length);
      SetpointRLApts = new double[tempArray.Length];
      Array.Copy(tempArray, SetpointRLApts, SetpointRLApts.Length);
      tempArray = new double[numPoints];
      Array.Copy(FeedbackRLApts, tempArray, tempArray.Length);
      FeedbackRLApts = new double[tempArray.Length];
      Array.Copy(tempArray, FeedbackRLApts, FeedbackRLApts.Length);

      // The debug block also closes the writer opened at the start. The writer exists only when
      // bDebugMode was set then.
      if (MainMDI.bDebugMode)
      {
        debugWriter.WriteLine("Slope:\t" + slope.ToString());
        debugWriter.WriteLine("Y Inter:\t" + intercept.ToString());
        debugWriter.WriteLine("R2:\t" + r2.ToString());
        debugWriter.WriteLine("Error:\t" + stdError.ToString());
        debugWriter.WriteLine("Total points deleted:\t" + numDeleted.ToString());
        debugWriter.WriteLine("Max Feedback Speed:\t" + PeakFbkSpeed.ToString());
        debugWriter.WriteLine("Max Feedback Torque:\t" + PeakFbkTorque.ToString());
        debugWriter.WriteLine("Max Feedback Power:\t" + PeakFbkPower.ToString());
        debugWriter.WriteLine("\n");
        debugWriter.Close();
      }
      return numDeleted;
    }

    /// <summary>
    /// Applies mode-specific throttle and tracking rules to one sample and returns true when it
    /// should leave the regression. nMode 1 (torque) and 2 (power) check the torque rules, and
    /// nMode 0 (speed) and 2 check the speed rules, so a power point is dropped if either set
    /// matches. The throttle thresholds come from MainMDI.
    /// </summary>
    public static bool IsPointDiscarded(double SpeedFbk, double SpeedRef, double TorqueFbk, double TorqueRef, double ThrotFbk, int nMode, double IdleSpeed, double IdleTorque, double MaxTestSpeed, double MaxMapTorque, double MaxPowerTorque)
    {
      // Torque and power points
      if (nMode > 0)
      {
        if (MainMDI.ActiveMode == "UN")
        {
          // At full throttle, torque under 95% of reference is dropped. For example, a reference
          // of 400 with feedback of 370 is dropped because 370 < 380.
          if (ThrotFbk > MainMDI.dblFullLoadThrott && TorqueFbk < 0.95 * TorqueRef)
            return true;
          // At closed throttle, a negative reference is dropped. So is feedback more than 5% above
          // reference while speed is over idle + 50.
          if (ThrotFbk < MainMDI.dblNoLoadThrott && (TorqueRef < 0 || (SpeedFbk > IdleSpeed + 50 && TorqueFbk > 1.05 * TorqueRef)))
            return true;
        }
        else if (MainMDI.ActiveMode == "US1065")
        {
          // MaxPowerTorque receives the peak map torque from RegressionWithShift, so the ±2% bands
          // here are 2% of peak map torque.
          if (ThrotFbk < MainMDI.dblNoLoadThrott)
          {
            if (TorqueRef < 0)
              return true;
            // At closed throttle with feedback above reference, the point is dropped when speed is
            // within 2% above reference or torque is outside the ±2% band. For example, reference
            // 1000 and feedback 1015 is dropped because 1015 ≤ 1020.
            if (SpeedFbk > SpeedRef || TorqueFbk > TorqueRef)
            {
              if (SpeedFbk <= SpeedRef * 1.02 || TorqueFbk >= TorqueRef + 0.02 * MaxPowerTorque || TorqueFbk <= TorqueRef - 0.02 * MaxPowerTorque)
                return true;
            }
          }
          // At full throttle, a point below the test speed or below reference torque is dropped
          // only when speed is at least 98% of reference or torque is within 2% below reference.
          if (ThrotFbk > MainMDI.dblFullLoadThrott && (SpeedFbk < MaxTestSpeed || TorqueFbk < TorqueRef) && (SpeedFbk >= SpeedRef * 0.98 || TorqueFbk >= TorqueRef - 0.02 * MaxPowerTorque))
            return true;
        }
        else if (MainMDI.ActiveMode == "EU")
        {
          // EU drops every negative torque reference, whatever the throttle.
          if (TorqueRef < 0)
            return true;
          if (ThrotFbk > MainMDI.dblFullLoadThrott && TorqueFbk < TorqueRef * 0.95)
            return true;
          // Closed-throttle overshoot is dropped only away from idle references. An idle point
          // with torque above reference is kept here, but it can still be caught by the next rule.
          if (SpeedRef != IdleSpeed || (TorqueRef != IdleTorque && TorqueRef != 0))
          {
            if (ThrotFbk < MainMDI.dblNoLoadThrott && TorqueFbk > TorqueRef)
              return true;
          }
          if (ThrotFbk < MainMDI.dblNoLoadThrott && SpeedFbk > IdleSpeed + 50 && TorqueFbk > 1.05 * TorqueRef)
            return true;
        }
        else
        {
          // Unmatched modes drop torque above reference at closed throttle and torque below
          // reference at full throttle.
          if (TorqueRef < TorqueFbk && ThrotFbk < MainMDI.dblNoLoadThrott)
            return true;
          if (TorqueRef > TorqueFbk && ThrotFbk > MainMDI.dblFullLoadThrott)
            return true;
        }
      }

      // Speed and power points
      if (nMode == 0 || nMode == 2)
      {
        if (MainMDI.ActiveMode == "UN")
        {
          // UN drops speed under 95% of reference at full throttle.
          if (ThrotFbk > MainMDI.dblFullLoadThrott && SpeedFbk < 0.95 * SpeedRef)
            return true;
          if (ThrotFbk < MainMDI.dblNoLoadThrott)
          {
            if (SpeedFbk > 1.05 * SpeedRef)
              return true;
            // At closed throttle, an idle reference point whose speed is within idle + 50 is
            // dropped when its torque magnitude exceeds 102% of the reference magnitude.
            if (SpeedRef == IdleSpeed && (TorqueRef == IdleTorque || TorqueRef == 0) && SpeedFbk <= IdleSpeed + 50 && Math.Abs(TorqueFbk) > Math.Abs(1.02 * TorqueRef))
              return true;
          }
        }
        else if (MainMDI.ActiveMode == "US1065")
        {
          // US1065 drops idle reference points at closed throttle whose torque lies strictly
          // inside the ±2% band around the torque reference.
          if (ThrotFbk < MainMDI.dblNoLoadThrott && SpeedRef == IdleSpeed && (TorqueRef == IdleTorque || TorqueRef == 0) && TorqueFbk < TorqueRef + 0.02 * MaxPowerTorque && TorqueFbk > TorqueRef - 0.02 * MaxPowerTorque)
            return true;
        }
        else if (MainMDI.ActiveMode == "EU")
        {
          if (ThrotFbk > MainMDI.dblFullLoadThrott && SpeedFbk < SpeedRef * 0.95)
            return true;
          // The EU idle band is ±2% of MaxMapTorque, which here is the cycle's largest logged
          // torque feedback, around idle torque, for speeds up to idle + 50.
          if (ThrotFbk < MainMDI.dblNoLoadThrott && SpeedFbk <= IdleSpeed + 50 && TorqueFbk >= IdleTorque - 0.02 * MaxMapTorque && TorqueFbk <= IdleTorque + 0.02 * MaxMapTorque)
            return true;
          if (ThrotFbk < MainMDI.dblNoLoadThrott && SpeedFbk > 1.05 * SpeedRef)
            return true;
        }
        else if (SpeedRef == IdleSpeed)
        {
          // For every other mode, only ActiveMode "US" drops an idle reference point, and only at
          // closed throttle with feedback torque within 1 of idle torque.
          if (TorqueRef == IdleTorque || TorqueRef == 0)
          {
            if (ThrotFbk < MainMDI.dblNoLoadThrott)
            {
              if (MainMDI.ActiveMode == "US")
              {
                if (Math.Abs(TorqueFbk - IdleTorque) < 1)
                  return true;
              }
            }
          }
        }
      }
      return false;
    }

    public static bool IsPointRetention(double SpeedFbk, double SpeedRef, double TorqueFbk, double TorqueRef, int nMode, double MaxFbkSpeed, double MaxFbkTorque, double MaxFbkPower)
    {
      // A point is retained when its error is under 1% of the peak feedback of the quantity being
      // regressed. For example, a peak speed of 2500 allows 25 rpm.
      if (nMode == 0)
      {
        if (Math.Abs(SpeedFbk - SpeedRef) < MaxFbkSpeed * 0.01)
          return true;
      }
      else if (nMode == 1)
      {
        // Torque compares the absolute torque error. Power compares the power error computed from
        // speed × torque through the same coefficient as the peak.
        if (Math.Abs(TorqueFbk - TorqueRef) < MaxFbkTorque * 0.01)
          return true;
      }
      else if (nMode == 2 && Math.Abs((SpeedFbk * TorqueFbk - SpeedRef * TorqueRef) / MainMDI.dblPowerCoeff) < MaxFbkPower * 0.01)
      {
        return true;
      }
      return false;
    }

    public static double[] Interpolate(double[] SourceArray, double ratio)
    {
      double step = 0;
      // Output length is round(ratio × (n − 1)) + 1. For example, 5 inputs at ratio 2 give 9
      // outputs.
      double[] result = new double[Convert.ToInt32(Math.Round(ratio * Convert.ToDouble(SourceArray.Length - 1)) + 1)];
      // Fewer than two inputs return the zero-filled result unchanged, so one input gives a single
      // 0.
      if (SourceArray.Length < 2)
        return result;
      // Element 0 is overwritten with element 1 before resampling. Because arrays are passed by
      // reference, the caller's array changes too.
      SourceArray[0] = SourceArray[1];
      // Above ratio 1 each interval emits ratio linear steps, and the last input is appended. For
      // example, {10, 10, 20} at ratio 2 gives 10, 10, 10, 15, 20.
      if (ratio > 1)
      {
        int resultIdx = 0;
        for (int i = 0; i < SourceArray.Length - 1; i++)
        {
          step = (SourceArray[i + 1] - SourceArray[i]) / ratio;
          for (int j = 0; j < ratio; j++)
          {
            result[resultIdx] = SourceArray[i] + j * step;
            resultIdx++;
          }
        }
        result[resultIdx] = SourceArray[SourceArray.Length - 1];
      }
      else
      {
        // At or below ratio 1 the inverse becomes a stride, and every stride-th input is picked
        // without blending. For example, ratio 0.5 on 5 inputs picks positions 0, 2 and 4.
        ratio = 1 / ratio;
        int resultIdx = 0;
        for (double sourcePos = 0; sourcePos < Convert.ToDouble(SourceArray.Length); sourcePos += ratio)
        {
          // Math.Round uses banker's rounding, so a stride of 1.5 visits positions 0, 2, 4, 6
          // rather than 0, 1, 3, 4.
          sourcePos = Math.Round(sourcePos);
          result[resultIdx] = SourceArray[Convert.ToInt32(sourcePos)];
          resultIdx++;
        }
      }
      return result;
    }

    public static double[] InterpolateRampedModal(double[] SourceArray, double ratio, bool bTorque)
    {
      // Same output length rule and element-0 overwrite as Interpolate, with whole-number ratios
      // expected, since each interval emits ratio entries.
      double[] result = new double[Convert.ToInt32(Math.Round(ratio * Convert.ToDouble(SourceArray.Length - 1)) + 1)];
      SourceArray[0] = SourceArray[1];
      int resultIdx = 0;
      double step = 0;
      int nextIdx, j;
      for (int i = 0; i < SourceArray.Length - 1; i++)
      {
        // A −2 or −3 input emits ratio copies of −100 or −200 instead of interpolating toward the
        // next value.
        if (SourceArray[i] == -2)
        {
          for (j = 0; j < ratio; j++)
          {
            result[resultIdx] = -100;
            resultIdx++;
          }
        }
        else if (SourceArray[i] == -3)
        {
          for (j = 0; j < ratio; j++)
          {
            result[resultIdx] = -200;
            resultIdx++;
          }
        }
        else if (SourceArray[i + 1] == -1)
        {
          // Ramp over the following -1 entries up to the next defined value
          for (nextIdx = i + 2; nextIdx < SourceArray.Length - 1; nextIdx++)
          {
            // The search stops at the first entry that is not −1, or at the second-to-last index.
            // A run reaching the end therefore makes nextIdx the last index.
            if (SourceArray[nextIdx] != -1)
              break;
          }
          // A run ending in −2, a run starting from −1, and any torque run all produce a ramp from
          // −1000 down toward −1100 over the run. For example, a run length of 2 at ratio 1 gives
          // −1000 and −1050.
          if (SourceArray[nextIdx] == -2)
          {
            step = -100d / (nextIdx - i) / ratio;
            for (j = 0; j < (nextIdx - i) * ratio; j++)
            {
              result[resultIdx] = j * step - 1000;
              resultIdx++;
            }
          }
          else if (SourceArray[i] == -1)
          {
            step = -100d / (nextIdx - i) / ratio;
            for (j = 0; j < (nextIdx - i) * ratio; j++)
            {
              result[resultIdx] = j * step - 1000;
              resultIdx++;
            }
          }
          else if (bTorque)
          {
            step = -100d / (nextIdx - i) / ratio;
            for (j = 0; j < (nextIdx - i) * ratio; j++)
            {
              result[resultIdx] = j * step - 1000;
              resultIdx++;
            }
          }
          else
          {
            // A speed run of −1 entries between defined values is filled linearly. For example,
            // 100, −1, −1, 400 at ratio 1 gives 100, 200, 300, and then 400 is handled on the next
            // pass.
            step = (SourceArray[nextIdx] - SourceArray[i]) / (nextIdx - i) / ratio;
            for (j = 0; j < (nextIdx - i) * ratio; j++)
            {
              result[resultIdx] = SourceArray[i] + j * step;
              resultIdx++;
            }
          }
          // i jumps to nextIdx − 1, so the loop's increment resumes at the entry that ended the
          // run.
          i = nextIdx - 1;
        }
        else
        {
          // Ordinary neighbours are interpolated in ratio equal steps, as in Interpolate.
          step = (SourceArray[i + 1] - SourceArray[i]) / ratio;
          for (j = 0; j < ratio; j++)
          {
            result[resultIdx] = SourceArray[i] + j * step;
            resultIdx++;
          }
        }
      }
      // The final input value closes the output, filling its last slot.
      result[resultIdx] = SourceArray[SourceArray.Length - 1];
      return result;
    }

    public static double[] GetLoggedData(string filename, string Field, ref double Max, ref double Min, ref double Avg)
    {
      // A blank field name returns { −9999 } with Max, Min and Avg all 0. PowerMap takes that
      // pattern to mean "not logged", for example when falling back to the header barometer.
      if (Field.Trim().Length == 0)
      {
        double[] emptyData = new double[] { -9999 };
        Max = 0;
        Min = 0;
        Avg = 0;
        return emptyData;
      }

      StreamReader reader = File.OpenText(filename);
      string contents = reader.ReadToEnd();
      reader.Close();
      // Quotes are stripped so that quoted names compare equal to plain ones. Lines are split on
      // CRLF by swapping it for a single marker character.
      contents = contents.Replace("\"", "");
      // GetDelimiter picks one of four formats, and every split below branches on the same string.
      string delimiter = GetDelimiter(contents);
      string[] lines = contents.Trim().Replace("\r\n", "\u0003").Split(new char[] { '\u0003' });

      // Find the header line and the first data line
      int firstDataLine = 0;
      int headerLine = 0;
      int fieldIdx;
      string[] headerFields;
      double[] data;
      for (int i = 0; i < lines.Length; i++)
      {
        if (delimiter == "," || delimiter == "\t")
        {
          firstDataLine = 2;
        }
        else if (lines[i].IndexOf(delimiter) >= 0 && firstDataLine == 0)
        {
          headerLine = i;
          firstDataLine = i + 2;
        }
      }

      fieldIdx = -99;
      headerFields = new string[1];
      if (delimiter == ",")
        headerFields = lines[headerLine].Split(new char[] { ',' });
      else if (delimiter == "\t")
        headerFields = lines[headerLine].Split(new char[] { '\t' });
      else if (delimiter == "Date,Time,")
        headerFields = lines[headerLine].Split(new char[] { ',' });
      else if (delimiter == "\tPARAMS\tDate\tTime\t")
        headerFields = lines[headerLine].Split(new char[] { '\t' });
      // The field name is matched exactly, case-sensitively, and only the first matching column is
      // used. −99 marks "not found".
      for (int i = 0; i < headerFields.Length; i++)
      {
        if (headerFields[i] == Field)
        {
          fieldIdx = i;
          break;
        }
      }
      if (fieldIdx == -99)
      {
        double[] emptyData = new double[] { -9999 };
        Max = 0;
        Min = 0;
        Avg = 0;
        return emptyData;
      }

      // Once the column is found, Max starts at −9999 and Min at 1e+30. A column with no numeric
      // data therefore leaves Max at −9999, which PowerMap checks through its curve length.
      Max = -9999;
      Min = 1e+30;
      Avg = 0;
      // The result has one slot per line after the header block. Slots for empty lines stay 0.
      data = new double[lines.Length - firstDataLine];
      for (int lineIdx = firstDataLine; lineIdx < lines.Length; lineIdx++)
      {
        if (lines[lineIdx] != "")
        {
          string[] values = new string[1];
          if (delimiter == ",")
            values = lines[lineIdx].Split(new char[] { ',' });
          else if (delimiter == "\t")
            values = lines[lineIdx].Split(new char[] { '\t' });
          else if (delimiter == "Date,Time,")
            values = lines[lineIdx].Split(new char[] { ',' });
          else if (delimiter == "\tPARAMS\tDate\tTime\t")
            values = lines[lineIdx].Split(new char[] { '\t' });

          if (fieldIdx != -99)
          {
            // A value that fails to convert stores 1e+30 and ends the read, so that slot is 1e+30
            // and all later slots stay 0.
            try
            {
              data[lineIdx - firstDataLine] = Convert.ToDouble(values[fieldIdx]);
            }
            catch
            {
              data[lineIdx - firstDataLine] = 1e+30;
              break;
            }
            try
            {
              if (data[lineIdx - firstDataLine] > Max)
                Max = Math.Round(data[lineIdx - firstDataLine], 3);
              if (data[lineIdx - firstDataLine] < Min)
                Min = Math.Round(data[lineIdx - firstDataLine], 3);
              if (lineIdx == firstDataLine)
                Avg = data[lineIdx - firstDataLine];
              else
                Avg = Math.Round((data[lineIdx - firstDataLine] + Avg) / 2, 3);
            }
            catch
            {
            }
          }
          else
          {
            data[lineIdx - firstDataLine] = 0;
          }
        }
      }
      return data;
    }

    private static string[] GetLoggedChannels(string filename)
    {
      StreamReader reader = File.OpenText(filename);
      string contents = reader.ReadToEnd();
      reader.Close();
      // Quotes and line endings are handled as in GetLoggedData, so the names returned here match
      // the headers GetLoggedData searches.
      contents = contents.Replace("\"", "");
      contents = contents.Trim().Replace("\r\n", "\u0003");
      string delimiter = GetDelimiter(contents);
      string[] lines = contents.Split(new char[] { '\u0003' });
      // Plain comma or tab logs have their names on the first line.
      if (delimiter == "," || delimiter == "\t")
        return lines[0].Split(new char[] { Convert.ToChar(delimiter) });
      // Marker formats use the first line containing the marker. When the delimiter is "ERROR", no
      // branch returns and the result is { "ERROR" }.
      for (int i = 0; i < lines.Length; i++)
      {
        if (lines[i].IndexOf(delimiter) >= 0)
        {
          if (delimiter == "Date,Time,")
            return lines[i].Split(new char[] { ',' });
          if (delimiter == "\tPARAMS\tDate\tTime\t")
            return lines[i].Split(new char[] { '\t' });
        }
      }
      return new string[] { "ERROR" };
    }

    private static bool GetFileData(string strFile, ref string[] strNames, ref string[,] strValues)
    {
      // Count the lines in the file
      TextReader reader = File.OpenText(strFile);
      // The first pass only counts lines, to size the value table before any data is read.
      int lineCount = 0;
      string line = reader.ReadLine();
      while (line != null)
      {
        lineCount++;
        line = reader.ReadLine();
      }
      reader.Close();

      reader = File.OpenText(strFile);
      line = reader.ReadLine();
      int lineNumber = 0;
      int columnCount = 0;
      int rowCount = 0;
      int row = 0;
      string[] fields = new string[1];
      bool inData = false;
      while (line != null)
      {
        lineNumber++;
        // Key=value header lines and empty lines are skipped wherever they appear, data rows
        // included.
        if (line.IndexOf("=") >= 0 || line.Length == 0)
        {
          line = reader.ReadLine();
        }
        else
        {
          // The names line is the first line with three tabs followed by PARAMS, not at column 0.
          // The line right after it is read and discarded, and every later line is treated as a
          // data row.
          if (line.IndexOf("\t\t\tPARAMS\t") > 0)
          {
            // Channel names line; the line after it is skipped
            strNames = line.Split(new char[] { '\t' });
            line = reader.ReadLine();
            columnCount = strNames.Length;
            // rowCount is derived from the total line count and the position of the names line. A
            // cell write outside the table is ignored by the empty catch below.
            rowCount = lineCount - (lineNumber + 1) - 1;
            strValues = new string[rowCount, columnCount];
            inData = true;
          }
          else if (inData)
          {
            // Each data row is split on tabs, and fields are stored by position under the matching
            // entry of strNames.
            fields = line.Split(new char[] { '\t' });
            for (int col = 0; col < fields.Length; col++)
            {
              try
              {
                strValues[row, col] = fields[col];
              }
              catch
              {
              }
            }
            row++;
          }
          line = reader.ReadLine();
        }
      }
      reader.Close();
      // The result is true in every case that returns. Failures to open or read the file surface
      // as exceptions instead.
      return true;
    }

    public static double[] GetLoggedDataFromArray(ref string[,] strValues, int idx, ref double max, ref double min, ref double avg)
    {
      // The row count comes from the first dimension of the table. A table with no rows returns
      // one zero element and leaves max, min and avg untouched.
      int rowCount = strValues.GetUpperBound(0) - strValues.GetLowerBound(0) + 1;
      if (rowCount == 0)
        return new double[1];
      double[] data = new double[rowCount];
      max = -9999;
      min = 1e+30;
      avg = 0;
      double sum = 0;
      for (int row = 0; row < rowCount; row++)
      {
        data[row] = Convert.ToDouble(strValues[row, idx]);
        if (max < data[row])
          max = data[row];
        if (min > data[row])
          min = data[row];
        sum += data[row];
      }
      // avg is the true arithmetic mean. For example, 1, 2 and 6 give max 6, min 1 and avg 3.
      avg = sum / rowCount;
      return data;
    }

    private static string GetDelimiter(string FileContents)
    {
      // The checks run in a fixed order: the "Date,Time," marker first, then the tab PARAMS
      // marker, then any tab, then any comma. A file with both tabs and commas is therefore read
      // as tab-delimited.
      if (FileContents.IndexOf("Date,Time,") >= 0)
        return "Date,Time,";
      if (FileContents.IndexOf("\tPARAMS\tDate\tTime\t") >= 0)
        return "\tPARAMS\tDate\tTime\t";
      if (FileContents.IndexOf("\tPARAMS\tDate\tTime\t") < 0 && FileContents.IndexOf("\t") >= 0)
        return "\t";
      if (FileContents.IndexOf("\tPARAMS\tDate\tTime\t") < 0 && FileContents.IndexOf(",") >= 0)
        return ",";
      return "ERROR";
    }

    public static void UpdateChart(ref Chart chart, string Title, double[] Series1, string Series1Label, Color Series1Color, double[] Series2, string Series2Label, Color Series2Color, string AxisYLabel)
    {
      // The chart's data is cleared before each refill, so points from a longer earlier series do
      // not remain.
      chart.ClearData(ClearAllData);
      chart.Titles[0].Text = Title;
      chart.AxisX.Gridlines = true;
      chart.AxisY.Gridlines = true;
      chart.Gallery = Gallery.Lines;
      chart.OpenData(OpenValuesKeepSettings, 2, 10);

      // Long series are thinned to about 1000 points
      int step = 0;
      int stepCount = 0;
      // Series longer than 1000 keep every step-th sample, where step is the integer quotient of
      // Series1's length by 1000. For example, 2500 samples give step 2, so samples 1, 3, 5…
      // become points 0, 1, 2….
      if (Series1.Length > 1000)
        step = Series1.Length / 1000;
      int length1 = Series1.Length;
      int length2 = Series2.Length;
      int length = length1;
      if (length < length2)
        length = length2;
      for (int i = 0; i < length; i++)
      {
        // With no thinning, each index is plotted directly. The shorter series simply stops, and
        // legends count from 1.
        if (step == 0)
        {
          if (i < length1)
            chart.Value[0, i] = Series1[i];
          if (i < length2)
            chart.Value[1, i] = Series2[i];
          chart.Legend[i] = (i + 1).ToString();
        }
        else
        {
          stepCount++;
          // stepCount counts samples since the last kept one. Values that cannot be stored at
          // their point index are written as 0 instead.
          if (stepCount >= step)
          {
            stepCount = 0;
            if (i < length1)
            {
              try
              {
                chart.Value[0, i / step] = Series1[i];
              }
              catch
              {
                chart.Value[0, i / step] = 0;
              }
            }
            if (i < length2)
            {
              try
              {
                chart.Value[1, i / step] = Series2[i];
              }
              catch
              {
                chart.Value[1, i / step] = 0;
              }
            }
            chart.Legend[i / step] = ((i + 1) / step).ToString();
          }
        }
      }
      // Colours and series legends are applied after CloseData, once both series exist.
      chart.CloseData(COD.Values);
      chart.Series[0].Color = Series1Color;
      chart.Series[1].Color = Series2Color;
      chart.SerLeg.Clear();
      chart.SerLeg[0] = Series1Label;
      chart.SerLeg[1] = Series2Label;
      chart.SerLegBox = true;
      chart.AxisX.Title.Text = "Time (seconds)";
      chart.AxisY.Title.Text = AxisYLabel;
    }

    /// <summary>
    /// Plots Series1 against AxisXSeries by storing each value at its rounded x minus the smallest
    /// x. Point indexes therefore follow the x values, and x values that round to the same integer
    /// overwrite each other.
    /// </summary>
    public static void UpdateChart(ref Chart chart, string Title, double[] Series1, Color Series1Color, string Series1Label, double[] AxisXSeries, string AxisYLabel, string AxisXLabel, Gallery ChartType)
    {
      chart.ClearData(ClearAllData);
      chart.Titles[0].Text = Title;
      chart.AxisX.Gridlines = true;
      chart.AxisY.Gridlines = true;
      chart.Gallery = ChartType;
      // Scatter charts get rectangle markers, and every other gallery gets no markers.
      if (ChartType == Gallery.Scatter)
        chart.MarkerShape = MarkerShape.Rect;
      else
        chart.MarkerShape = MarkerShape.None;

      // The exact title "Power Map Data" switches on the padded axis layout below.
      bool isPowerMap = false;
      if (Title == "Power Map Data")
        isPowerMap = true;

      chart.OpenData(OpenValuesKeepSettings, 2, 10);
      // minValue starts at 9999, so the smallest x is found only among values below 9999.
      double minValue = 9999;
      int minX;
      for (int i = 0; i < AxisXSeries.Length; i++)
      {
        if (AxisXSeries[i] < minValue)
          minValue = AxisXSeries[i];
      }
      minX = Convert.ToInt32(Math.Round(minValue));
      chart.AxisX.ForceZero = false;
      if (isPowerMap)
        chart.AxisY.ForceZero = false;
      chart.AxisX.Min = minX;

      if (isPowerMap)
      {
        // Start the axis on a whole hundred below the first speed
        int axisStart = 0;
        if (isPowerMap)
        {
          for (; axisStart < AxisXSeries[0]; axisStart += 100)
          {
          }
          // axisStart climbs in hundreds until it reaches the first x, and then 99 is subtracted.
          // For example, a first speed of 650 gives 601 and 49 leading zero points.
          axisStart -= 99;
        }
        chart.AxisX.Min = axisStart;
        int padCount = Convert.ToInt32(AxisXSeries[0]) - axisStart;
        if (padCount < 0)
          padCount = 0;
        // The first padCount points are zeros, and each data point is shifted right by padCount so
        // it lines up after them.
        for (int i = 0; i < AxisXSeries.Length + padCount; i++)
        {
          if (i < padCount)
            chart.Value[0, i] = 0;
          else
            chart.Value[0, Convert.ToInt32(Math.Round(AxisXSeries[i - padCount])) - minX + padCount] = Series1[i - padCount];
        }
      }
      else
      {
        for (int i = 0; i < AxisXSeries.Length; i++)
          chart.Value[0, Convert.ToInt32(Math.Round(AxisXSeries[i])) - minX] = Series1[i];
      }
      chart.CloseData(COD.Values);
      chart.Series[0].Color = Series1Color;
      // The second series is still coloured even though only series 0 receives values here.
      chart.Series[1].Color = Color.Black;
      chart.SerLeg.Clear();
      chart.SerLegBox = false;
      // A null label hides the series legend box. Any other label shows it.
      if (Series1Label != null)
      {
        chart.SerLeg[0] = Series1Label;
        chart.SerLegBox = true;
      }
      chart.AxisX.Title.Text = AxisXLabel;
      chart.AxisY.Title.Text = AxisYLabel;
    }

    private static void MsgBox(string Message, MsgType type)
    {
      MessageBoxIcon icon = MessageBoxIcon.Asterisk;
      if (type == MsgType.Error)
        icon = MessageBoxIcon.Hand;
      else if (type == MsgType.Warning)
        icon = MessageBoxIcon.Exclamation;
      // DefaultDesktopOnly shows the box on the default desktop. The icon is the one chosen from
      // the message type above.
      MessageBox.Show(Message, "Cycle Manager", MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
    }

    /// <summary>
    /// Clears the chart with the same flag UpdateChart uses before refilling it.
    /// </summary>
    public static void ClearChart(ref Chart chart)
    {
      chart.ClearData(ClearAllData);
    }
  }
}

using System;
using System.IO;
using System.Windows.Forms;
using Console.Shared;

using DevExpress.XtraEditors;

namespace PIDTune
{
   public class PidData
   {
      public static int PIDFORMAT_NORMALIZED = 0;
      public static int PIDFORMAT_PT = 1;
      // file format //////////////////////////////////

      public enum PIDFILE_ITEM
      {
         TYPE    = 0,
         FEEDBACK,
         OUTPUT,
         GAIN        = 3,   DERIVATIVEGAINLIMIT = 3,
         LAG         = 4,   OUTPUTVALUE         = 4,
         LEAD        = 5,   PROPBAND            = 5,   P = 5,
         INTEGRAL    = 6,   I = 6,
         DERIVATIVE  = 7,   D = 7,
         HOLD        = 8,
         REVERSE,
         MODE,
         SETPOINT,
         FEEDFORWARD,
         SETPOINTRAMPRATE,
         SETPOINTRAMPTOLERANCE,
         MAXSETPOINT,
         MINSETPOINT,
         ONTIME,
         /// <summary>
         /// Fields from PCHAN on hold channel names that are passed to RDB. FEEDFORWARD,
         /// MINOUTPUTPCT and MAXOUTPUTPCT are passed to RDB the same way.
         /// </summary>
         PCHAN       = 18,
         ICHAN,
         DCHAN,
         SETPOINTMINCHAN,
         SETPOINTMAXCHAN,
         ENABLEPIDCHAN,
         FOLLOWCHAN,
         FOLDBACKCHAN,
         FOLDBACKTHRESCHAN,
         FOLDBACKSTATUSCHAN,
         PIDERRORCHAN,
         KPTOTALCHAN,
         KITOTALCHAN,
         KDTOTALCHAN,
         PIDTOTALCHAN,
         MINOUTPUTPCT,
         MAXOUTPUTPCT,
         count
      }

      /// <summary>
      /// The numbers 4, 5 and 6 here match the MODE strings that LoadPidData treats as normalized
      /// format.
      /// </summary>
      private enum PIDModeIndex
      {
         CLOSEDLOOP = 1,
         OPENLOOPPCT,
         OPENLOOPEU,
         ADAPTID,
         ADAPTMOTORING,
         WINDUPCLAMP
      }

      // private data /////////////////////////////////

      private int      m_iMinFields = 18;          // min no fields in PID file - allow optional Derivative Time
      public  string[] aryPidFileItems = new string[(int)PIDFILE_ITEM.count];
      /// <summary>
      /// Set by LoadPidData from MODE, and reused by every later conversion and save.
      /// </summary>
      public  int      m_iFormat       = PIDFORMAT_PT;
      /// <summary>
      /// Set by SetPIDString for every field except HOLD, and cleared by Reset or by a successful
      /// SavePIDLoop.
      /// </summary>
      private bool     bModified;

      /// <summary>
      /// True when the matching channel named in the file read with a zero result at load time.
      /// These flags decide which values LoadPidData takes from channels and which values
      /// SavePIDLoop writes to master.ini.
      /// </summary>
      public  bool     bPChan;
      public  bool     bIChan;
      public  bool     bDChan;
      public  bool     bFFChan;
      public  bool     bFoldBackPercentChan;
      public  bool     bFoldbackThresChan;
      public  bool     bMinOutputChan;
      public  bool     bMaxOutputChan;

      public PidData()
      {
      }

      // public functions //////////////////////////////
      public void SetModified(bool bValue)
      {
         this.bModified = bValue;
      }

      public bool GetModified()
      {
         return this.bModified;
      }

      /// <summary>
      /// Clears the flags and every field but leaves m_iFormat as it was.
      /// </summary>
      public void Reset()
      {
         this.bModified = false;
         this.bPChan = false;
         this.bIChan = false;
         this.bDChan = false;
         this.bFFChan = false;
         this.bFoldBackPercentChan = false;
         this.bFoldbackThresChan = false;
         this.bMinOutputChan     = false;
         this.bMaxOutputChan     = false;

         for (int i = 0; i < this.aryPidFileItems.Length; i++)
         {
            this.aryPidFileItems[i] = "";
         }
      }


      public bool LoadPidData(string strPidFile)
      {

         // clear previous data in memory
         for (int i = 0; i < this.aryPidFileItems.Length; i++)
         {
            this.aryPidFileItems[i] = "";
         }

         // open file
         StreamReader sr = new StreamReader(strPidFile, System.Text.Encoding.Default);
         if (null == sr)
            return false;

         // read each line
         int iPidFileItems;
         // Reads at most count lines, so extra lines in the file are dropped and a short file
         // leaves the remaining fields empty.
         for (iPidFileItems = 0; !sr.EndOfStream && iPidFileItems < (int)PIDFILE_ITEM.count; iPidFileItems++)
         {
            this.aryPidFileItems[iPidFileItems] = sr.ReadLine().Trim();
         }
         sr.Close();

         // check min number of lines read
         if (this.aryPidFileItems.Length < this.m_iMinFields)
         {
            return false;
         }

         // check remote channels
         double fValue = 0;
         this.bPChan    = false;
         this.bIChan    = false;
         this.bDChan    = false;
         this.bFFChan   = false;
         this.bFoldBackPercentChan = false;
         this.bFoldbackThresChan = false;
         this.bMinOutputChan = false;
         this.bMaxOutputChan = false;

         // A P channel that reads with a zero result replaces the file's proportional value.
         // Channel values are in the editing scale, so this one is first inverted to the file
         // scale and comes back unchanged from the forward conversion at the end. For example, in
         // PT format a channel value of 50 becomes a band of about 500, which converts back to 50.
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.PCHAN
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.PCHAN], "dEU", ref fValue)))
         {
            this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND] = this.PTConvertP(true, (double)fValue).ToString();
            this.bPChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.ICHAN
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.ICHAN], "dEU", ref fValue)))
         {
            this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = this.PTConvertI(true, (double)fValue).ToString();
            this.bIChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.DCHAN
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.DCHAN], "dEU", ref fValue)))
         {
            this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE] = this.PTConvertD(true, (double)fValue).ToString();
            this.bDChan = true;
         }
         // These channels only set flags here; SavePIDLoop reads their values again when it stores
         // them in master.ini.
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.FEEDFORWARD
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FEEDFORWARD], "dEU", ref fValue)))
         {
            this.bFFChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.FOLDBACKCHAN
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKCHAN], "dEU", ref fValue)))
         {
            this.bFoldBackPercentChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.FOLDBACKTHRESCHAN
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKTHRESCHAN], "dEU", ref fValue)))
         {
            this.bFoldbackThresChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.MINOUTPUTPCT
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.MINOUTPUTPCT], "dEU", ref fValue)))
         {
            this.bMinOutputChan = true;
         }
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.MAXOUTPUTPCT
             && (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.MAXOUTPUTPCT], "dEU", ref fValue)))
         {
            this.bMaxOutputChan = true;
         }
         #region Determine pid format and convert values if needed
         // Check if file is in PT format
         this.m_iFormat = PIDFORMAT_PT;
         // The format defaults to PT; a MODE of "4", "5" or "6" switches it to normalized.
         if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.MODE && this.aryPidFileItems[(int)PIDFILE_ITEM.MODE].Length > 0)
         {
            if (this.aryPidFileItems[(int)PIDFILE_ITEM.MODE] == "4" 
                || this.aryPidFileItems[(int)PIDFILE_ITEM.MODE] == "5"
                || this.aryPidFileItems[(int)PIDFILE_ITEM.MODE] == "6")
            {
               this.m_iFormat = PIDFORMAT_NORMALIZED;
               // normalized gains from remote channels are used as read, without PT conversion
               if (this.bPChan && 0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.PCHAN], "dEU", ref fValue))
               {
                  this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND] = fValue.ToString();
               }
               if (this.bIChan && 0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.ICHAN], "dEU", ref fValue))
               {
                  this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = fValue.ToString();
               }
               if (this.bDChan && 0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.DCHAN], "dEU", ref fValue))
               {
                  this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE] = fValue.ToString();
               }
            }
         }
         // If the integral channel doesn't exist and the integral has no non-zero value, set a minimal integral
         if (!this.bIChan)
         {
            if (this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL].Trim() == "" || Convert.ToDouble(this.aryPidFileItems[6]) == 0.0)
            {
               // In PT format PTConvertI(true, 0.0001) = 1 / 0.0001 / 100 = 100, and the forward
               // conversion turns that back into 1 / (100 * 100) = 0.0001, so both formats end up
               // with an integral of 0.0001 in memory.
               if (this.m_iFormat == PIDFORMAT_PT)
               {
                  this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = this.PTConvertI(true, 0.0001).ToString();
               }
               else
               {
                  this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = "0.0001";
               }
            }

         }

         // If Integral is infinity
         if (this.aryPidFileItems[6].Trim() == "Infinity")
         {
            if (this.m_iFormat == PIDFORMAT_PT)
            {
               this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = this.PTConvertI(true,0.0001).ToString();
            }
            else
            {
               this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = "0.0001";
            }
         }
         // Convert if needed; method will check if file type is pt or not and covert if necessary
         if(!this.ConvertPIDValues(this.m_iFormat, false))
         {
            return false;
         }

         #endregion
         return true;
      }

      public bool OnPreOpenDocument(string strFile)
      {
         // The checks apply only when TemplateCommandVisibility is set. Two file extensions, read
         // from PidControlLoopGroup1Name and PidControlLoopGroup2Name with defaults "HS1" and
         // "HS2", are each tied to one current loop file named in master.ini, and a file with that
         // extension but another name is refused.
         if (true == INI.ReadBOOL("TemplateCommandVisibility", false, ""))
         {
            // restrict loop to 2 HS
            System.Text.StringBuilder str = new System.Text.StringBuilder(128);

            // The same StringBuilder is reused, and each INIRead fills it again before ToString
            // copies its text.
            INI.INIRead(string.Empty, "PidControlLoopGroup1Name", "HS1", str, str.Capacity, null);
            string strHS1 = str.ToString();

            INI.INIRead(string.Empty, "PidControlLoopGroup2Name", "HS2", str, str.Capacity, null);
            string strHS2 = str.ToString();

            string strFileType = Path.GetExtension(strFile).Replace(".", string.Empty);
            string strFileName = Path.GetFileName(strFile);

            if (0 < strFileType.Length)
            {
               string strMasterIni = INI.Read(string.Empty, "$SUPPORTDIR\\", string.Empty) + "master.ini";

               string strPidFile = string.Empty;
               // The extension is matched case-insensitively; with the default names, "Loop2.hs1"
               // gives the type "hs1", which selects CurrentPidControlLoopGroup1Name.
               if (0 == string.Compare(strFileType, strHS1, true))
               {
                  strPidFile = INI.Read("CurrentPidControlLoopGroup1Name", string.Empty, strMasterIni);
               }
               else if (0 == string.Compare(strFileType, strHS2, true))
               {
                  strPidFile = INI.Read("CurrentPidControlLoopGroup2Name", string.Empty, strMasterIni);
               }

               if (0 < strPidFile.Length)
               {
                  // A configured name that differs case-insensitively from the opened file's name
                  // shows an error and refuses the open. When no name is configured, any file is
                  // accepted.
                  if (strFile.Length > strPidFile.Length && string.Compare(strFileName, strPidFile, true) != 0)
                  {
                     _ = XtraMessageBox.Show(Resource1.ERR_MSG_INVALID_PID,
                                              Resource1.APPNAME);
                     return false;
                  }
               }
            }
         }

         return true;
      }

      public bool IsLoopStarted(string strLoopFile, out string strRunningLoopName, out string strLoopName, bool bLoopInfoOnly)
      {
         // Scans the 128 slots vsaSysStartedLoops[0] to [127] for a started loop whose type equals
         // the file's extension, compared case-sensitively. Each slot holds "name.type", so
         // "Loop1.HS1" gives the name "Loop1" and the type "HS1"; empty and "None" slots are
         // skipped.
         string strFileType = Path.GetExtension(strLoopFile).Replace(".", string.Empty);
         strLoopName = Path.GetFileNameWithoutExtension(strLoopFile);

         // check that the PID Loop is started
         bool bLoopStarted = false;
         // Holds the last non-empty slot scanned, even when no slot matched the type.
         strRunningLoopName = string.Empty;
         string strRunningLoopFileType = string.Empty;
         for (int i = 0; i <= 127; i++)
         {
            string strLoopStarted = RDB.RDBGetHandleReadStr("vsaSysStartedLoops[" + i.ToString() + "]");
            if (0 == strLoopStarted.Length || 0 == string.Compare(strLoopStarted, "None", true))
            {
               continue;
            }

            int iLastIndex = strLoopStarted.LastIndexOf(".");
            strRunningLoopName = strLoopStarted.Substring(0, iLastIndex);
            strRunningLoopFileType = strLoopStarted.Substring(iLastIndex + 1);

            if (0 == string.Compare(strRunningLoopFileType, strFileType))
            {
               bLoopStarted = true;
               break;
            }
         }

         // With bLoopInfoOnly set, the names are returned and the result is true whether or not a
         // loop was found.
         if (bLoopInfoOnly)
         {
            return true;
         }

         if (false == bLoopStarted)
         {
            _ = XtraMessageBox.Show(string.Format(Resource1.ERR_MSG_LOOP_NOTSTARTED, strFileType), Resource1.APPNAME);
            return false;
         }

         // A different loop of the same type is running, so the user is asked whether to continue;
         // only No returns false.
         if (0 != string.Compare(strLoopName, strRunningLoopName, true)
             && DialogResult.No == XtraMessageBox.Show(string.Format(Resource1.ERR_MSG_LOOP_DIFFERENT, strRunningLoopFileType, strRunningLoopName,
                                                                      strLoopName, strLoopName, strFileType),
                                                          Resource1.APPNAME,
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Question))
         {
            return false;
         }

         return true;
      }

      public void PostOpenLoop(string strPidFile)
      {
         // Sends three messages in this order: the file is being modified, the full tune message,
         // then $DISABLEPIDMODESWITCH.
         string strFileType = Path.GetExtension(strPidFile).Replace(".", string.Empty);

         string strMsg = "PID Modify " + strFileType + " " + Path.GetFileName(strPidFile);
         Mailbox.Send("PIDTune", "Data_Engine", strMsg);

         // send PIDTUNE to data engine
         strMsg = this.GetPIDTuneMessage(strPidFile);
         Mailbox.Send("PIDTune", "Data_Engine", strMsg);
         Mailbox.Send("PIDTune", "Data_engine", "$DISABLEPIDMODESWITCH");
      }

      public string GetPIDTuneMessage(string strPidFile)
      {
         string strFileType = Path.GetExtension(strPidFile).Replace(".", string.Empty);

         string strMsg = "PID Tune " + strFileType;
         this.ConvertPIDValues(this.m_iFormat, true);
         string strData = string.Empty;
         for (int i = 0; i < this.aryPidFileItems.Length; i++)
         {
            strData += "\t" + this.aryPidFileItems[i];
         }

         this.ConvertPIDValues(this.m_iFormat, false);
         strMsg += strData;
         return strMsg.ToUpper();
      }

      public bool ConvertPIDValuesForSaveGroup(int iFormat, bool bInvert)
      {
         if (PIDFORMAT_NORMALIZED == iFormat)
         {
            return true;
         }
         double fP = Convert.ToDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND]);
         double fI = Convert.ToDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL]);
         double fD = Convert.ToDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE]);

         if (!this.ConvertPIDValuesHelper(iFormat, bInvert, ref fP, ref fI, ref fD))
         {
            return false;
         }
         this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND] = fP.ToString();
         this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL] = fI.ToString();
         this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE] = fD.ToString();

         return true;
      }

      public bool ConvertPIDValues(int iFormat, bool bInvert)
      {
         // no conversion if normalized file
         if (PIDFORMAT_NORMALIZED == iFormat)
         {
            return true;
         }

         // get PID values
         double fP = 0;
         if (!double.TryParse(this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND],out fP))
         {
            return false;
         }
         double fI = 0;
         if (!double.TryParse(this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL], out fI))
         {
            return false;
         }
         double fD = 0;
         if (!double.TryParse(this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE], out fD))
         {
            return false;
         }

         // convert
         if (!this.ConvertPIDValuesHelper(iFormat, bInvert, ref fP, ref fI, ref fD))
         {
            return false;
         }

         // set
         _ = this.SetPIDValue((int)PIDFILE_ITEM.PROPBAND, fP);
         _ = this.SetPIDValue((int)PIDFILE_ITEM.INTEGRAL, fI);
         _ = this.SetPIDValue((int)PIDFILE_ITEM.DERIVATIVE, fD);

         return true;
      }

      private bool ConvertPIDValuesHelper(int iFormat, bool bInvert, ref double fP, ref double fI, ref double fD)
      {
         // Returns false for any format code other than the two defined ones, with the values
         // unchanged.
         if (PIDFORMAT_NORMALIZED == iFormat)
         {
            return true;
         }
         if (iFormat == PIDFORMAT_PT)
         {
            fP = this.PTConvertP(bInvert, fP);
            fI = this.PTConvertI(bInvert, fI);
            fD = this.PTConvertD(bInvert, fD);
            return true;
         }
         return false; // undefined conversion
      }

      private double PTConvertP(bool bInvert, double fValue)
      {
         // Linear map between the proportional band range, from 1000 down to about 0.01, and the
         // range 0 to 100. The scale factor is 100 / (0.00999... - 1000), about -0.1, and the
         // offset is about 100.001. Forward, a band of 1000 gives 0 and a band of 0.01 gives 100;
         // the inverse of 50 gives about 500.
         double fPropB_EUll = 1000; // PropBand low limit
         double fPropB_EUul = 0.009999999776482582;   // PropBand high limit
         double fPID_EUll   = 0;   // PID Error low limit
         double fPID_EUul   = 100; // PID Error high limit

         double fScaleFactor = (fPID_EUul - fPID_EUll) / (fPropB_EUul - fPropB_EUll);
         double fOffset      = fPID_EUul - fScaleFactor * fPropB_EUul;
         if (false == bInvert)
         {
            return fScaleFactor * fValue + fOffset;
         }

         // Convert from P to PropBand
         return (fValue - fOffset) / fScaleFactor;
      }


      private double PTConvertI(bool bInvert, double fValue)
      {
         // Reciprocal scaled by 100: forward, 0.5 gives 1 / 50 = 0.02, and the inverse of 0.02
         // gives 1 / 0.02 / 100 = 0.5. A zero input divides by zero and yields infinity.
         if (false == bInvert)
         {
            return (1 / (fValue * 100));
         }

         return (1 / fValue / 100);
      }


      private double PTConvertD(bool bInvert, double fValue)
      {
         // Linear map in float arithmetic from 0.0001..0.05 onto 0..100. The scale factor is 100 /
         // 0.0499, about 2004, and the offset about -0.2004, so forward 0.05 gives 100 and 0.0001
         // gives 0, and the inverse maps 100 back to 0.05. Results carry only float precision.
         float fPID_DEU_MIN = 0.0001f;   // minimum %D
         float fPID_DEU_MAX = 0.05f;     // maximum %D
         float fDEU_MIN     = 0;      // minimum D value in sec
         float fDEU_MAX     = 100;    // maximum D value in sec

         float fScaleFactor = (fDEU_MAX - fDEU_MIN) / (fPID_DEU_MAX - fPID_DEU_MIN);
         float fOffset      = fDEU_MAX - fScaleFactor * fPID_DEU_MAX;
         if (false == bInvert)
         {
            return fScaleFactor * fValue + fOffset;
         }

         // Convert from D to derivative time
         return (fValue - fOffset) / fScaleFactor;
      }

      private bool SetPIDValue(int iIndex, double fValue)
      {
         string strValue = fValue.ToString();
         return this.SetPIDString(iIndex, strValue);
      }

      public bool SetPIDString(int iIndex, string strValue)
      {
         if (iIndex < 0 || (int)PIDFILE_ITEM.count <= iIndex)
         {
            return false;
         }
         this.aryPidFileItems[iIndex] = strValue;

         if ((int)PIDFILE_ITEM.HOLD != iIndex)
         {
            this.SetModified(true);
         }

         double fValue = Convert.ToDouble(strValue);
         if ((int)PIDFILE_ITEM.PROPBAND == iIndex) // Proportional
         {
            if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.PCHAN
                && this.aryPidFileItems[(int)PIDFILE_ITEM.PCHAN].Length > 0)
            {
               RDB.RDBGetHandleWriteDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.PCHAN], fValue);
            }
         }

         else if ((int)PIDFILE_ITEM.INTEGRAL == iIndex)
         {
            if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.ICHAN
                && this.aryPidFileItems[(int)PIDFILE_ITEM.ICHAN].Length > 0)
            {
               RDB.RDBGetHandleWriteDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.ICHAN], fValue);
            }
         }

         else if ((int)PIDFILE_ITEM.DERIVATIVE == iIndex)
         {
            if (this.aryPidFileItems.Length > (int)PIDFILE_ITEM.DCHAN
                && this.aryPidFileItems[(int)PIDFILE_ITEM.DCHAN].Length > 0)
            {
               RDB.RDBGetHandleWriteDouble(this.aryPidFileItems[(int)PIDFILE_ITEM.DCHAN], fValue);
            }
         }

         return true;
      }

      public void SavePIDLoop(string strPIDFile)
      {
         double fValue = 0;

         // force hold OFF while editing
         string strHoldValue = this.aryPidFileItems[(int)PIDFILE_ITEM.HOLD];
         // The written file and the tune message sent during saving carry HOLD "0"; the previous
         // value is restored at the end.
         this.aryPidFileItems[(int)PIDFILE_ITEM.HOLD] = "0";

         // Each channel's value is written to this file with the channel's name as the key.
         string strMasterIni = INI.Read(string.Empty, "$SUPPORTDIR\\master.ini", null);
         // save remote PID file associated with P/I/D dialog box entry
         if (this.bPChan)
         {
            INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.PCHAN], this.aryPidFileItems[(int)PIDFILE_ITEM.PROPBAND], strMasterIni);
         }
         if (this.bIChan)
         {
            INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.ICHAN], this.aryPidFileItems[(int)PIDFILE_ITEM.INTEGRAL], strMasterIni);
         }
         if (this.bDChan)
         {
            INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.DCHAN], this.aryPidFileItems[(int)PIDFILE_ITEM.DERIVATIVE], strMasterIni);
         }
         if (this.bFFChan)
         {
            // Feed-forward, foldback and output-limit values are taken live from their channels,
            // and skipped when the read does not return 0.
            if (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FEEDFORWARD], "dEU", ref fValue))
            {
               string strValue = fValue.ToString();
               INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.FEEDFORWARD], strValue, strMasterIni);
            }
         }
         if (this.bFoldBackPercentChan)
         {
            if (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKCHAN], "dEU", ref fValue))
            {
               string strValue = fValue.ToString();
               INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKCHAN], strValue, strMasterIni);
            }
         }
         if (this.bFoldbackThresChan)
         {
            if (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKTHRESCHAN], "dEU", ref fValue))
            {
               string strValue = fValue.ToString();
               INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.FOLDBACKTHRESCHAN], strValue, strMasterIni);
            }
         }
         if (this.bMinOutputChan)
         {
            if (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.MINOUTPUTPCT], "dEU", ref fValue))
            {
               string strValue = fValue.ToString();
               INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.MINOUTPUTPCT], strValue, strMasterIni);
            }
         }
         if (this.bMaxOutputChan)
         {
            if (0 == RDB.RDBGetHandleRead(this.aryPidFileItems[(int)PIDFILE_ITEM.MAXOUTPUTPCT], "dEU", ref fValue))
            {
               string strValue = fValue.ToString();
               INI.Write(string.Empty, this.aryPidFileItems[(int)PIDFILE_ITEM.MAXOUTPUTPCT], strValue, strMasterIni);
            }
         }

         this.ConvertPIDValues(this.m_iFormat, true);

         // save in existing format
         bool bSaveSuccessful = true;
         StreamWriter sw = new StreamWriter(strPIDFile);
         if (null == sw)
         {
            bSaveSuccessful = false;
         }
         else
         {
            // Lines end with "\n" only; one field per line in index order, which is what
            // LoadPidData reads.
            sw.NewLine = "\n";
            for (int iPidFileItems = 0; iPidFileItems < this.aryPidFileItems.Length; iPidFileItems++)
            {
               sw.WriteLine(this.aryPidFileItems[iPidFileItems]);
            }

            sw.Close();
         }

         // Called while the array is in the file scale; it converts forward and back itself, so
         // the array is in the same state afterwards.
         this.OnPostSaveDocument(strPIDFile, bSaveSuccessful);

         // send updated PID file remotely
         if (INI.IsSolutionDistributed())
         {
            // In a distributed setup the file is copied to the remote support directory's PID
            // folder through a Softpanel command, unless that path equals the local one in a
            // case-sensitive compare.
            string strRemotePath = INI.ReadRemoteSupportDir() + "PID\\" + Path.GetFileName(strPIDFile);
            if (0 != string.Compare(strPIDFile, strRemotePath))
            {
               string strMsg = "$EXECUTE;vxinftpcopy " + strPIDFile + " " + strRemotePath + " 1";

               Mailbox.Send("PIDTune", "Softpanel", strMsg);
            }
         }

         // re-parse this PID file
         string strParse = "PID Parse " + Path.GetFileName(strPIDFile);
         // Asks the data engine to read the saved file again.
         Mailbox.Send("PIDTune", "Data_Engine", strParse);

         // restore unconverted values
         this.ConvertPIDValues(this.m_iFormat, false);
         this.aryPidFileItems[(int)PIDFILE_ITEM.HOLD] = strHoldValue;

         if (bSaveSuccessful)
         {
            this.SetModified(false);
         }
      }

      // events ////////////////////////////////////////
      private void OnPostSaveDocument(string strPIDFile, bool bSaveSuccessful)
      {
         // GetPIDTuneMessage expects the editing scale, so the values are converted forward first
         // and back to the file scale after, leaving the array as SavePIDLoop left it.
         if (bSaveSuccessful)
         {
            // send PIDTUNE to data engine
            this.ConvertPIDValues(this.m_iFormat, false);
            string strMsg = this.GetPIDTuneMessage(strPIDFile);
            Mailbox.Send("PIDTune", "Data_Engine", strMsg);

            // convert values back for saving
            this.ConvertPIDValues(this.m_iFormat, true);
         }
      }
   }
}

/*
 * Loads the definition of a PID control loop from a file in the pid support folder and binds
 * realtime values to its feedback and setpoint channels. It keeps a setpoint range that either
 * comes from fixed numbers in the file or follows two RDB channels. It converts setpoints to and
 * from integer slider positions, and it steps a timed setpoint ramp. ModePair groups two such
 * loops and reads both files before either is used. On a switch it either starts a sequence or
 * sends one modify command per loop over mailslots, then records both loop file names in
 * master.ini. The panel calls ReadFile (through Select) before it reads Range or Units, and calls
 * UpdateData and Ramp on each UI refresh.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Console.Shared;
using Panels.Tools.Engine.Properties;

namespace Panels.Tools.Engine
{
    public partial class ModeControlPanel
    {
        /// <summary>
        /// Setpoint limits in engineering units; ReadFile and UpdateParameterizedSetpointMaxMin
        /// keep High above Low.
        /// </summary>
        private struct RANGE
        {
            internal double Low;
            internal double High;
        };
        private class ControlLoop
        {
            /// <summary>
            /// Loop file name relative to the pid support folder, extension included; Modify sends
            /// it and Switch stores it in master.ini.
            /// </summary>
            private string _FileName;
            private RANGE _Range;
            /// <summary>
            /// Channel names whose dEU values supply the range limits; an empty string means the
            /// file gave a fixed number instead.
            /// </summary>
            string _sMinChan;
            string _sMaxChan;
            /// <summary>
            /// Set by UpdateParameterizedSetpointMaxMin for a single refresh cycle, so the panel
            /// can redraw labels and slider limits only when the range moved.
            /// </summary>
            bool _bMinMaxChanged;

            // Mode file
            private string _FeedbackChannel = "";
            private string _SetpointChannel = "";
            RealtimeValue _rvFeedback;
            RealtimeValue _rvSetpoint;
            /// <summary>
            /// Ramp state: _tRampEnd is the deadline, _tRampLast is the time of the previous Ramp
            /// step, and _dStartValue fixes the ramp direction for the overshoot check.
            /// </summary>
            DateTime _tRampEnd = DateTime.Now;
            DateTime _tRampLast;
            double _dTargetValue;
            double _dStartValue;

            internal ControlLoop(string FileNameIn)
            {
                _FileName = FileNameIn;
                _Range = new RANGE();
            }

            internal string Name
            {
                get
                {
                    // Cuts at the first dot, so "Speed.pid" gives "Speed" and "a.b.pid" gives "a";
                    // a name without a dot is returned whole.
                    int ext = _FileName.IndexOf('.');
                    if (-1 == ext)
                    {
                        return _FileName;
                    }
                    return _FileName.Substring(0, ext);
                }
            }

            internal string LoopName()
            {
                return _FileName;
            }

            internal string FullPath
            {
                get
                {
                    // The path comes from INI.Read with a "$SUPPORTDIR\\pid\\" key built from the
                    // file name.
                    return INI.Read("Dummy", "$SUPPORTDIR\\pid\\" + _FileName, "");
                }
            }

            internal bool ReadFile()
            {
                bool bRet = true;
                try
                {
                    StreamReader reader =
                        new StreamReader(FullPath, Encoding.Default);
                    // Splitting on '\n' leaves any '\r' on each line, which the Trim calls below
                    // remove.
                    string[] lines = reader.ReadToEnd().Split('\n');
                    // Indices up to 16 are read unconditionally, so a file with 16 lines or fewer
                    // fails at once.
                    bRet = (lines.Length > 16);
                    if (bRet)
                    {
                        _FeedbackChannel = lines[1].Trim();
                        bRet = !string.IsNullOrEmpty(_FeedbackChannel);
                    }
                    if (bRet)
                    {
                        _SetpointChannel = lines[11].Trim();
                        bRet = !string.IsNullOrEmpty(_SetpointChannel);
                    }
                    if (bRet)
                    {
                        // The realtime values are created from the channel names just read; a null
                        // result means the channel could not be bound, and the read fails.
                        UpdateFeedback();
                        bRet = _rvFeedback != null;
                    }
                    if (bRet)
                    {
                        UpdateSetpoint();
                        bRet = _rvSetpoint != null;
                    }
                    if (bRet)
                    {
                        // Min
                        if ((lines.Length >= 22) && (lines[21].Trim().Length > 0))
                        {
                            // A non-empty lines[21] names a channel whose dEU value becomes the
                            // lower limit; a zero return from RDBGetHandleRead is treated as
                            // success.
                            _sMinChan = lines[21].Trim();
                            bRet = 0 == RDB.RDBGetHandleRead(
                                    _sMinChan, "dEU", ref _Range.Low);
                        }
                        else
                        {
                            // With no min channel, lines[16] must parse as a number or the read
                            // fails.
                            bRet = double.TryParse(lines[16].Trim(), out _Range.Low);
                            _sMinChan = "";
                        }
                    }
                    if (bRet)
                    {
                        // Max
                        if ((lines.Length >= 23) && (lines[22].Trim().Length > 0))
                        {
                            _sMaxChan = lines[22].Trim();
                            bRet = 0 == RDB.RDBGetHandleRead(
                                    _sMaxChan, "dEU", ref _Range.High);
                        }
                        else
                        {
                            // The fixed upper limit sits on lines[15], one line before the lower
                            // limit.
                            bRet = double.TryParse(lines[15].Trim(), out _Range.High);
                            _sMaxChan = "";
                        }
                    }
                    // An empty or inverted range is widened to 100 units above Low, e.g. Low 50
                    // and High 20 become 50..150; a max channel also receives the new value, so
                    // the next UpdateParameterizedSetpointMaxMin does not read back the inverted
                    // one.
                    if (_Range.High <= _Range.Low)
                    {
                        _Range.High = _Range.Low + 100.0;
                        if (_sMaxChan.Length > 0)
                        {
                            RDB.RDBGetHandleWriteDouble(_sMaxChan, _Range.High);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are reported by mailbox and not rethrown; bRet keeps the value it
                    // had when the exception occurred.
                    Mailbox.Send("ModeControlPanel", "Softpanel", ex.Message);
                }
                return (bRet);
            }

            internal string FeedbackChannel
            {
                get
                {
                    return _FeedbackChannel;
                }
            }

            internal string SetpointChannel
            {
                get
                {
                    return _SetpointChannel;
                }
            }

            internal RANGE Range
            {
                get
                {
                    return _Range;
                }
            }
            internal string Units
            {
                get
                {
                    if (_rvFeedback == null)
                    {
                        return "";
                    }
                    return _rvFeedback.Units;
                }
            }

            internal string sMinChan
            {
                get
                {
                    return _sMinChan; 
                }
            }

            internal string sMaxChan
            {
                get
                {
                    return _sMaxChan;
                }
            }

            internal bool bMinMaxChanged
            {
                get
                {
                    return _bMinMaxChanged;
                }
            }
    
            internal double FeedbackValue
            {
                get
                {
                    // Reads 0.0 when no feedback channel is bound.
                    double dValue = 0.0;
                    if (_rvFeedback != null)
                    {
                        _rvFeedback.GetDisplayValue(ref dValue);
                    }
                    return dValue;
                }
            }

            public void UpdateFeedback()
            {
                _rvFeedback = RealtimeValue.Create(_FeedbackChannel, -1);
            }

            internal double SetpointValue
            {
                get
                {
                    double dValue = 0.0;
                    if (_rvSetpoint != null)
                    {
                        _rvSetpoint.GetDisplayValue(ref dValue);
                    }
                    return dValue;
                }
                set
                {
                    // Writes are dropped silently when no setpoint channel is bound.
                    if (_rvSetpoint != null)
                    {
                        _rvSetpoint.Write(value, false);
                    }
                }
            }

            public void UpdateSetpoint()
            {
                _rvSetpoint = RealtimeValue.Create(_SetpointChannel, -1);
            }

            internal string FormatValue(double dValue)
            {
                if (_rvFeedback != null)
                {
                    // Formatting follows the feedback channel's display settings, so setpoints are
                    // shown with the feedback's precision.
                    return _rvFeedback.FormatValue(dValue);
                }
                // Fallback when there is no feedback channel, e.g. 3.14159 becomes "3.14".
                return dValue.ToString("F2");
            }

            internal void UpdateData()
            {
                if (_rvFeedback != null)
                {
                    _rvFeedback.OnUpdateData();
                }
                if (_rvSetpoint != null)
                {
                    _rvSetpoint.OnUpdateData();
                }
                // Range tracking runs on every data refresh, after both realtime values are
                // updated.
                UpdateParameterizedSetpointMaxMin();
            }

            internal void UpdateParameterizedSetpointMaxMin()
            {
                // The local copies start at the current limits, so a channel that is missing or
                // fails to read leaves its side unchanged.
                double low = _Range.Low;
                double high = _Range.High;
                bool bMinChanged = false;
                bool bMaxChanged = false;
                _bMinMaxChanged = false;
                if ((null != _sMinChan)
                    && (_sMinChan.Length > 0)
                    && (0 == RDB.RDBGetHandleRead(_sMinChan, "dEU", ref low))
                    && (low != _Range.Low))
                {
                    bMinChanged = true;
                }
                if ((null != _sMaxChan)
                    && (_sMaxChan.Length > 0)
                    && (0 == RDB.RDBGetHandleRead(_sMaxChan, "dEU", ref high))
                    && (high != _Range.High))
                {
                    bMaxChanged = true;
                }
                // New limits are adopted only as a consistent pair; for example, with range 0..100
                // a min channel reading 10 gives 10..100, but a reading of 120 is ignored because
                // 120 is not below 100.
                if ((bMinChanged | bMaxChanged) && (high > low))
                {
                    if (bMinChanged) { _Range.Low = low; }
                    if (bMaxChanged) { _Range.High = high; }
                    _bMinMaxChanged = true;
                }
            }

            internal int ToBCD(double dValue)
            {
                // Precision defaults to 2 decimals without a feedback channel; the result is
                // truncated toward zero, e.g. 12.345 at precision 2 gives 1234.
                double precision = (_rvFeedback != null) ? _rvFeedback.PrecisionDisplay : 2.0;
                return (int)(dValue * (Math.Pow(10.0, precision)));
            }

            internal double FromBCD(int iSliderPos)
            {
                double precision = (_rvFeedback != null) ? _rvFeedback.PrecisionDisplay : 2.0;
                // Inverse of ToBCD: slider position 1234 at precision 2 gives 12.34.
                return iSliderPos / (Math.Pow(10.0, precision));
            }

            internal bool Modify(string GroupName)
            {
                string sSoftpanel = "\\\\.\\mailslot\\softpanel";
                string sDataEngine = "\\\\.\\mailslot\\data_engine";
                // Asks the data engine to load this loop file into the named group; success means
                // Mailbox.Send returned 0.
                string msg = String.Format("PID Modify {0} {1}", GroupName, this._FileName);
                return (0 == Mailbox.Send(sSoftpanel, sDataEngine, msg));
            }

            /// <summary>
            /// MovingSlider, EditingValue and Ramping are set by the panel's handlers; OnUpdateUI
            /// stops overwriting the matching control while a flag is set, unless a ramp is
            /// running.
            /// </summary>
            internal bool MovingSlider { get; set; }

            internal bool EditingValue { get; set; }

            internal bool Ramping { get; set; }

            internal void StartRamp(double dTargetValue, double dTimeSecs)
            {
                _tRampLast = DateTime.Now;
                // TimeSpan ticks are 100 ns, so seconds are multiplied by 10,000,000; for example
                // 2.5 s gives 25,000,000 ticks.
                System.TimeSpan timeSpan = new TimeSpan((long)(dTimeSecs * 1000 * 1000 * 10));
                _tRampEnd = _tRampLast + timeSpan;
                _dTargetValue = dTargetValue;
                // The start value is the current setpoint readback; Ramp compares it with the
                // target to tell an upward ramp from a downward one.
                _dStartValue = SetpointValue;
                Ramping = true;
            }

            internal void Ramp()
            {
                if (!Ramping)
                {
                    return;
                }
                DateTime tNow = DateTime.Now;
                TimeSpan timeLeft = _tRampEnd - tNow;
                // Once the deadline has passed, the exact target is written and the ramp ends; a
                // zero or negative duration reaches this branch on the first call.
                if (timeLeft.Ticks <= 0)
                {
                    SetpointValue = _dTargetValue;
                    Ramping = false;
                    return;
                }
                TimeSpan timeSpan = tNow - _tRampLast;
                _tRampLast = tNow;
                // Covers the remaining distance in proportion to elapsed time over remaining time,
                // e.g. setpoint 0, target 100, 10 s left and 1 s elapsed gives +10, so the ramp
                // stays linear even when the step timing is uneven.
                double dChange = (_dTargetValue - SetpointValue) * timeSpan.Ticks / timeLeft.Ticks;
                double dNewSetpoint = SetpointValue + dChange;
                // Clamp within range:
                dNewSetpoint = Math.Max(dNewSetpoint, Range.Low);
                dNewSetpoint = Math.Min(dNewSetpoint, Range.High);
                // Apply ramp, but don't overshoot the target
                dNewSetpoint = (_dStartValue < _dTargetValue) ?  Math.Min(dNewSetpoint, _dTargetValue) : Math.Max(dNewSetpoint, _dTargetValue);
                SetpointValue = dNewSetpoint;
            }
        }
    
        private class ModePair
        {
            /// <summary>
            /// Shared by every pair and filled by the panel constructor from the group labels;
            /// index i is the group that Loops[i] is sent to.
            /// </summary>
            internal static string[] GroupNames = new string[2];
            internal ControlLoop[] Loops = new ControlLoop[2];
            internal string Proc;

            /// <summary>
            /// Reads the loop files in order and stops at the first failure, so a failed second
            /// file leaves the first loop already reloaded.
            /// </summary>
            internal bool Select()
            {
                bool bSuccess = true;
                foreach (ControlLoop cl in Loops)
                {
                    if (bSuccess)
                    {
                        bSuccess = cl.ReadFile();
                    }
                }
                return bSuccess;
            }

            internal bool Switch(bool change)
            {
                bool bResult = false;
                string sSoftpanel = "\\\\.\\mailslot\\softpanel";
                string sDataEngine = "\\\\.\\mailslot\\data_engine";
                if (change)
                {
                    // A pair with a procedure starts that sequence instead of sending per-loop
                    // modify commands.
                    if (!string.IsNullOrEmpty(Proc))
                    {
                        string command = String.Format("Sequence Start {0}", Proc);
                        bResult = (0 == Mailbox.Send(sSoftpanel, sDataEngine, command));
                    }
                    else
                    {
                        for (int i = 0; i < 2; ++i)
                        {
                            // bResult ends as the result of the second loop's Modify.
                            bResult = Loops[i].Modify(GroupNames[i]);
                        }
                    }
                }
                // The loop names are recorded even when change is false, i.e. when the data engine
                // itself reported the switch.
                string masterIni = INI.Read("", "$SUPPORTDIR\\", "") + "master.ini";
                INI.Write("", "CurrentPidControlLoopGroup1Name", Loops[0].LoopName(), masterIni);
                INI.Write("", "CurrentPidControlLoopGroup2Name", Loops[1].LoopName(), masterIni);
                return bResult;
            }

            public override string ToString()
            {
                // Pads the first name left-aligned and the second right-aligned in 32-character
                // fields; used for the menu entry and the drop-down caption.
                return String.Format("{0,-32} {1,32}", this.Loops[0].Name, this.Loops[1].Name);
            }
        }
    }
}

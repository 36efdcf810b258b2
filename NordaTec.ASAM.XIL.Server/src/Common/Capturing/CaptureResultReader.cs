/*
 * Loads a CSV capture file into a capture result, keeping rows from a given start time on and
 * recording the time of the last row kept. Load passes the path and start time from the
 * constructor to GetCaptureResult and stores the reported last time in LastDataTime. The layout is
 * fixed by position: the first two lines are skipped, the third holds column names with time
 * first, and later lines hold numeric rows. Without a non-empty header line the result holds an
 * empty signal group and an empty signal group value.
 */
using System.IO;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using NordaTec.ASAM.XIL.Server.Common.CaptureResult;
using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    class CaptureResultReader : ICaptureResultReader
    {
        private const int k_dateLine = 0;
        private const int k_headerLine = 2;
        private const int k_dataLine = 3;

        private double _startDataTime;

        public string Name { get; private set; }
        public string FilePath { get; private set; }

        public double StartDataTime
        {
            get { return _startDataTime; }
        }

        /// <summary>
        /// Settable from outside; Load overwrites it with the time of the last row kept, or with
        /// the start time when no row is kept.
        /// </summary>
        public double LastDataTime { get; set; }

        public CaptureResultReader(string name, string filePath, double startDataTime)
        {
            Name = name;
            FilePath = filePath;
            _startDataTime = startDataTime;
        }

        public void Load(out ICaptureResult captureResult)
        {
            double lastTime;
            captureResult = GetCaptureResult(FilePath, StartDataTime, out lastTime);
            LastDataTime = lastTime;
        }

        private ICaptureResult GetCaptureResult(string filePath, double startTime, out double out_lastTime)
        {
            SignalGroupValue signalGroupValue = null;
            CaptureSignalGroup captureSignalGroup = null;
            out_lastTime = startTime;

            // The extension check is an exact, case-sensitive match, so any other extension throws
            // before the file is opened.
            if (Path.GetExtension(filePath) != ".csv")
            {
                throw new NotImplementedException("CaptureResult supports only csv mode.");
            }

            var lines = string.Empty;
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var streamReader = new StreamReader(fileStream))
            {
                lines = streamReader.ReadToEnd();
            }

            string[] columns = null;
            var recordedValues = new List<List<double>>();

            var currentLine = 0;
            var isTimeReached = false;

            foreach (var line in lines.Split(new string[] {Environment.NewLine}, StringSplitOptions.None))
            {
                // RemoveEmptyEntries drops empty cells, so a row like 0.1,,4 yields two cells
                // instead of three and fails the count check below.
                var dataCells = line.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                if (currentLine == k_dateLine)
                {
                    currentLine++;
                    continue;
                }

                if (currentLine == k_headerLine)
                {
                    columns = dataCells;
                    // Creates one value list per header column: list 0 collects the times and list
                    // i the values of column i.
                    for (var i = 0; i < columns.Length; i++)
                    {
                        recordedValues.Add(new List<double>());
                    }
                }
                else if (currentLine > k_headerLine)
                {
                    // Once one row reaches the start time, later rows are kept without their times
                    // being compared again. With start 1.0 and times 0.5, 1.0, 0.8, the rows at
                    // 1.0 and 0.8 are kept.
                    if (!isTimeReached)
                    {
                        // Column 0 is the time, parsed with the invariant culture; an empty line
                        // is skipped and a non-numeric line throws FormatException here.
                        if (dataCells.Length > 0 && double.Parse(dataCells[0], CultureInfo.InvariantCulture) >= startTime)
                        {
                            isTimeReached = true;
                        }
                        else
                        {
                            currentLine++;
                            continue;
                        }
                    }

                    // Rows whose cell count differs from the header are dropped silently, which
                    // keeps every value list the same length for the sample loop below.
                    if (dataCells.Length == recordedValues.Count())
                    {
                        for (var i = 0; i < dataCells.Length; i++)
                        {
                            recordedValues[i].Add(double.Parse(dataCells[i], CultureInfo.InvariantCulture));
                        }
                    }
                }

                currentLine++;
            }

            if (recordedValues.Count > 0)
            {
                var factory = new ValueFactory();
                var variableRefFactory = new VariableRefFactory();

                var variableInfos = new List<IVariableInfo>();
                // Starts at 1 to skip the time column; each variable gets a float zero as its
                // data, from which VariableInfo derives its data type info.
                for (var i = 1; i < recordedValues.Count; i++)
                {
                    variableInfos.Add(new VariableInfo(columns[i], factory.CreateFloatValue(0)));
                }

                captureSignalGroup = new CaptureSignalGroup(Name, variableInfos);
                var timeList = recordedValues[0];
                var valuesList = recordedValues.GetRange(1, recordedValues.Count - 1);

                // Each kept row becomes one sample that pairs the j-th value column with the
                // group's j-th variable reference. For header time,a,b and kept row 0.1,3,4, the
                // sample is at 0.1 with a=3 and b=4.
                for (var i = 0; i < timeList.Count; i++)
                {
                    var time = timeList[i];
                    var values = new Dictionary<IVariableRef, IScalarValue>();

                    for (var j = 0; j < valuesList.Count; j++)
                    {
                        var floatValue = factory.CreateFloatValue(valuesList[j][i]);
                        values.Add(captureSignalGroup.VariableRefs[j], floatValue);
                    }

                    captureSignalGroup.AddSample(time, values);
                }

                var timestamps = captureSignalGroup.GetTimestamps(default(ValueRepresentation));
                var signals = new List<IVectorValue>();
                foreach (var varRef in captureSignalGroup.VariableRefs)
                {
                    signals.Add(captureSignalGroup.GetScalarSignalValues(varRef));
                }

                signalGroupValue = factory.CreateSignalGroupValue(timestamps, signals) as SignalGroupValue;
                // The names come from the header without its time column, so they line up with the
                // signals built above.
                signalGroupValue.VariableNames = new List<string>(columns).GetRange(1, columns.Length-1);
                signalGroupValue.Attributes = factory.CreateAttributes();
                // Stays at the start time when the header exists but no row reached the
                // start time.
                out_lastTime = recordedValues[0].Count > 0 ? recordedValues[0].Last() : startTime;
            }

            if (captureSignalGroup == null)
            {
                var factory = new ValueFactory();
                captureSignalGroup = new CaptureSignalGroup(string.Empty, new List<IVariableInfo>());
            }

            // This is the fallback when no header was read: a zero-length time vector and no
            // signals, so the result still holds a non-null value.
            if (signalGroupValue == null)
            {
                signalGroupValue = new SignalGroupValue(
                    new FloatVectorValue(new double[0]),
                    new IVectorValue[0]);
            }

            // The result's start time is the requested start time, not the time of the first row
            // kept.
            return new CaptureResult.CaptureResult(captureSignalGroup, signalGroupValue, startTime);
        }
    }
}

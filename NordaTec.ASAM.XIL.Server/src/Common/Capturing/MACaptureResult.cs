using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.DocumentHandling;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using System.Reflection;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    /// <summary>
    /// Ireads the csv document fit for MCAD formart
    /// </summary>
    internal class MACaptureResultReader : ICaptureResultReader, IDocumentManager
    {
        private const int k_dateLine = 0;
        private const int k_headerLine = 2;
        private const int k_dataLine = 3;

        public string FilePath
        {
            get;
            private set;
        }

        private double _startDataTime;

        public double StartDataTime
        {
            get
            {
                return _startDataTime;
            }
        }

        /// <summary>
        /// Set by Load to the time in the last accepted row, or to StartDataTime when no row was
        /// accepted.
        /// </summary>
        public double LastDataTime
        {
            get;
            set;
        }

        public MACaptureResultReader(string filePath, double startDataTime)
        {
            FilePath = filePath;
            _startDataTime = startDataTime;
        }


        /// <summary>
        /// Each call rereads and reparses the whole file, so LastDataTime reflects only the latest
        /// call.
        /// </summary>
        public void Load(out ICaptureResult captureResult)
        {
            double lastTime;
            captureResult = GetCaptureResult(FilePath, StartDataTime, out lastTime);

            LastDataTime = lastTime;
        }
        /// <summary>
        /// get the captureResult from given filePath
        /// </summary>
        private ICaptureResult GetCaptureResult(string filePath, double startTime, out double out_lastTime)
        {
            SignalGroupValue dataCapture = null;
            // Preset so that a file without a header or without accepted rows reports the start
            // time back.
            out_lastTime = startTime;
            // The comparison is ordinal and case-sensitive, so a path ending in ".CSV" is rejected
            // as well.
            if (Path.GetExtension(filePath) != ".csv") // determine the filemode
            {
                throw new System.NotImplementedException("CaptureResult supports only csv mode.");
            }

            string readAll = string.Empty;

            // get file content
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                readAll = sr.ReadToEnd();
            }

            #region deserialize data
            string[] header = null;
            List<List<double>> lists = new List<List<double>>();

            int n_lineCounter = 0;
            bool bIsStartDataCapture = false;
            // StringSplitOptions.None keeps empty lines, so n_lineCounter counts physical lines
            // and the header stays at index 2.
            foreach (var line in readAll.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
            {
                // RemoveEmptyEntries drops empty fields, so a row such as "1,,2" yields two items
                // and then fails the length check against the header.
                var items = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (n_lineCounter == k_dateLine)// date - not used at present
                {
                    n_lineCounter++;
                    continue;
                }
                else if (n_lineCounter == k_headerLine)// header
                {
                    header = items;
                    // use header length to create list count.
                    for (int i = 0; i < header.Length; i++)
                    {
                        // One list per header column, with list 0 holding the time column.
                        lists.Add(new List<double>());
                    }
                }
                else if (n_lineCounter > k_headerLine) // data part
                {
                    // check if the capture start time is reached
                    if (!bIsStartDataCapture)
                    {

                        // Once one row reaches startTime, every later row is accepted regardless
                        // of its time. With startTime 0.5 and row times 0.1, 0.5 and 0.3, only the
                        // first row is skipped. An empty line before that point is skipped, and a
                        // non-numeric first field throws FormatException.
                        if (items.Length > 0 && double.Parse(items[0], CultureInfo.InvariantCulture) >= startTime)
                        {
                            bIsStartDataCapture = true;
                        }
                        else
                        {
                            n_lineCounter++;
                            continue;
                        }
                    }

                    // Rows whose field count differs from the header are dropped silently. This
                    // includes blank lines such as a trailing newline.
                    if (items.Length == lists.Count)
                    {
                        for (int i = 0; i < items.Length; i++)
                        {
                            lists[i].Add(double.Parse(items[i], CultureInfo.InvariantCulture));
                        }
                    }
                }
                n_lineCounter++;
            }
            #endregion

            #region create SGValue content
            // The lists are empty when the file has fewer than three lines or its header line has
            // no fields. In that case the fallback below supplies an empty group.
            if (lists.Count > 0)
            {
                ValueFactory cFactory = new ValueFactory();
                // Column 0 becomes the time axis, and columns 1 onward become the named signals.
                IFloatVectorValue modelTime = cFactory.CreateFloatVectorValue(lists[0]);

                List<IVectorValue> lstVectorValueVar = new List<IVectorValue>();
                for (int i = 1; i < lists.Count; i++)
                {
                    IVectorValue vectorValueVar = cFactory.CreateFloatVectorValue(lists[i]);
                    vectorValueVar.Attributes = cFactory.CreateAttributes();
                    // The header name is what ExtractSignalValue later matches against
                    // variableName.
                    vectorValueVar.Attributes.Name = header[i];
                    lstVectorValueVar.Add(vectorValueVar);
                }

                dataCapture = cFactory.CreateSignalGroupValue(modelTime, lstVectorValueVar) as SignalGroupValue;
                // Excludes the time column, so a header "time,a,b" gives ["a","b"].
                dataCapture.VariableNames = new List<string>(header).GetRange(1, header.Length - 1);
                dataCapture.Attributes = cFactory.CreateAttributes();

                // This stays at startTime when no data row passed the start filter.
                out_lastTime = lists[0].Count > 0 ? lists[0].Last() : startTime;
            } 
            #endregion


            if (dataCapture == null)
            {
                // An empty group keeps the returned result non-null for files without usable data.
                dataCapture = new SignalGroupValue(new VectorValue(), new IVectorValue[0]);
            }

            return new MACaptureResult(dataCapture, startTime);
        }
    }
    internal class MACaptureResultMDFWriter : ICaptureResultMDFWriter, ICaptureResultWriter, IDocumentManager
    {
        /// <summary>
        /// This is the default value of Version.
        /// </summary>
        public const string k_supportMDFVer = "3.00";

        public string FileName
        {
            get;
            set;
        }

        public string Version
        {
            get;
            set;
        } = k_supportMDFVer;

        public bool Overwrite
        {
            get;
            set;
        } = true;

        public MACaptureResultMDFWriter()
        {
        }

        public MACaptureResultMDFWriter(string fileName)
        {
            FileName = fileName;
        }

        public void Save(ICaptureResult captureResult)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Store the result fo capture
    /// </summary>
    internal class MACaptureResult : ICaptureResult
    {
        /// <summary>
        /// This is the only group held, and it is returned for any signalGroupName.
        /// </summary>
        private ISignalGroupValue m_signalGroupValue;

        public MACaptureResult(ISignalGroupValue signalGroupValue, double startTime)
        {
            m_signalGroupValue = signalGroupValue;
            this._captureStartTime = startTime;
        }
        private double _captureStartTime;
        public double CaptureStartTime
        {
            get { return this._captureStartTime; }
        }
        public IList<ICaptureEvent> Events
        {
            get
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
            }
        }
        public IDictionary<string, string> MetaData
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }
        public IList<string> SignalGroupNames
        {
            get
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// signalGroupName appears only in the error. Any exception from the underlying extraction,
        /// including an unknown variable name, is replaced by a could-not-extract exception.
        /// </summary>
        public ISignalValue ExtractSignalValue(string signalGroupName, string variableName)
        {
            ISignalValue vv = null;
            try
            {
                vv = m_signalGroupValue.ExtractSignalValue(variableName);
            }
            catch (Exception)
            {

                throw TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_EXTRACT_SIGNALVALUE(variableName, signalGroupName);
            }

            return vv;
        }
        /// <summary>
        /// The name is not checked, so every call returns the same group.
        /// </summary>
        public ISignalGroupValue GetSignalGroupValue(string signalGroupName)
        {
            return m_signalGroupValue;
        }
        /// <summary>
        /// Returns the group's list directly, without the time column. Changes made through it
        /// reach the stored group.
        /// </summary>
        public IList<string> GetVariableNames(string signalGroupName)
        {

            return m_signalGroupValue.VariableNames;
        }
        public void Open(ICaptureResultReader reader)
        {
            throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
        }
        public void Save(ICaptureResultWriter writer)
        {
            throw TestbenchPortExceptionFactory.Create_eCOMMON_NOT_SUPPORTED(MethodBase.GetCurrentMethod().Name);
        }
    }
     

}

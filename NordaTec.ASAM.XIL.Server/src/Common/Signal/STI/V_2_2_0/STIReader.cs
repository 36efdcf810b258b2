/*
 * Reads a signal description XML file and converts it into the server's signal description model.
 * parse deserializes the file with XmlSerializer and remembers its path; transform must be called
 * afterwards, because it walks the deserialized set held in m_signalDescriptionFile. transform
 * builds one signal description per entry, then copies the custom properties and parameter
 * definitions. Each segment element is dispatched by its runtime type to an overload of
 * parseSignalSegment. That overload copies fields, turns symbols into constant symbols through
 * parseSymbol, and wraps condition stop triggers into MAPortConditionWatcher objects. File
 * references inside segments are resolved against the directory of the parsed file, and element
 * kinds without a branch throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_2_0
{
    public class STIReader : ISTIReader
    {
        private static readonly System.Globalization.CultureInfo CI = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Deserialized root written by parse and read by transform; it stays null until parse has
        /// run, so transform requires a prior parse call.
        /// </summary>
        private SignalDescriptionFile m_signalDescriptionFile;
        /// <summary>
        /// Path of the parsed file, kept so that segments referencing data files can resolve
        /// relative names against its directory.
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// Each call replaces the previously parsed content. Deserialization and file-open
        /// exceptions are not caught here and reach the caller.
        /// </summary>
        public void parse(string fileName)
        {
            m_fileName = fileName;
            var serializer = new XmlSerializer(typeof(SignalDescriptionFile));
            // FileShare.ReadWrite lets the file be read even while another process has it open for
            // writing.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                m_signalDescriptionFile = (SignalDescriptionFile)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Builds a fresh SignalDescriptionSet on every call from the content of the last parse.
        /// Signal descriptions are added in document order, followed by custom property entries and
        /// then parameters.
        /// </summary>
        public ISignalDescriptionSet transform()
        {
            ISignalDescriptionSet signalDesc = new SignalDescriptionSet();
            var sdst = m_signalDescriptionFile.SignalDescriptionSet;
            signalDesc.Comment = sdst.Comment;
            foreach (var v in sdst.SignalDescription)
            {
                var sd = parseSignalDescription(v);
                signalDesc.Add(sd);
            }
            // Custom properties and parameter definitions are optional in the XML, so both are
            // null-checked before iteration.
            if (sdst.CustomProperties != null)
            {
                foreach (var entry in sdst.CustomProperties.Entry)
                {
                    signalDesc.CustomProperties.Add(entry.key, entry.value);
                }
            }
            if (sdst.ParameterDefinitions != null)
            {
                foreach (var item in sdst.ParameterDefinitions)
                {
                    // Each parameter carries only its name, comment and default value into the
                    // model.
                    var sdparam = new SignalDescriptionParameter(item.name, item.Comment, item.DefaultValue);
                    signalDesc.Parameters.Add(sdparam);
                }

            }
            return signalDesc;
        }

        /// <summary>
        /// Only segment-based signal descriptions are converted; any other Item, such as an
        /// operation signal description, raises NotImplementedException.
        /// </summary>
        private ISignalDescription parseSignalDescription(SignalDescriptionType signalDescriptionType)
        {
            ISignalDescription sd;
            if (signalDescriptionType.Item is SegmentSignalDescriptionType)
            {
                var dst = (SegmentSignalDescriptionType)signalDescriptionType.Item;
                sd = parseSegmentSignalDescription(dst);
            }
            else
            {
                throw new NotImplementedException();
            }
            // These assignments run after the segment-specific parse, so the outer element's name
            // replaces the name parseSegmentSignalDescription set from the inner element.
            sd.Comment = signalDescriptionType.Comment;
            sd.Name = signalDescriptionType.name;
            // The XML id attribute is kept as a custom property under the key "ID".
            sd.CustomProperties["ID"] = signalDescriptionType.id;
            return sd;
        }

        /// <summary>
        /// Copies name and loop count, then parses the child segment elements in order and appends
        /// each one, so the segment order of the file is preserved.
        /// </summary>
        private ISegmentSignalDescription parseSegmentSignalDescription(SegmentSignalDescriptionType segmentSignalDescriptionType)
        {
            var sd = new SegmentSignalDescription();
            sd.Name = segmentSignalDescriptionType.name;
            sd.LoopCount = segmentSignalDescriptionType.loopCount;
            foreach (var v in segmentSignalDescriptionType.Items)
            {
                var segment = parseSignalSegment(v);
                sd.Add(segment);
            }
            return sd;
        }

        /// <summary>
        /// Duration is wrapped as a ConstSymbol holding the raw expression text, and Value goes
        /// through parseSymbol, so a string symbol throws. Only a ConditionWatcher stop trigger is
        /// converted; any other trigger leaves StopTrigger unset here.
        /// </summary>
        private ISignalSegment parseSignalSegment(ConstSegmentType segmentType)
        {
            var st = new ConstSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Value = parseSymbol(segmentType.Value);
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                // The watcher receives an empty variable map; the condition text and timeout are
                // the only data taken from the XML.
                var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw.Condition, dic);
                mcw.TimeOut = cw.Timeout;
                st.StopTrigger = mcw;
            }
            return st;
        }

        /// <summary>
        /// Resolves the referenced data file against the STI file's directory and copies the
        /// vector, channel and group names unchanged. Duration and Start become ConstSymbols
        /// holding the raw expression text.
        /// </summary>
        private ISignalSegment parseSignalSegment(DataFileSegmentType segmentType)
        {
            var st = new DataFileSegment();
            // DirectoryInfo of the file path yields, through Parent, the folder that contains the
            // parsed file; GetAbsolutePath throws if the referenced file cannot be found.
            st.FileName = GetAbsolutePath(new System.IO.DirectoryInfo(m_fileName).Parent.FullName, segmentType.FileName);
            st.TimeVectorName = segmentType.TimeVectorName;
            st.DataVectorName = segmentType.DataVectorName;
            st.ChannelSource = segmentType.ChannelSource;
            st.ChannelPath = segmentType.ChannelPath;
            st.GroupName = segmentType.GroupName;
            st.GroupSource = segmentType.GroupSource;
            st.GroupPath = segmentType.GroupPath;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Start = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Start.Expression = segmentType.Start.Value;
            // Interpolation mapping: eBackward becomes Backward, eDefault becomes Default, and any
            // other value becomes Forward.
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eDefault)
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Default;
            }
            else
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Forward;
            }

            // A ConditionWatcher becomes an MAPortConditionWatcher with its timeout; a
            // DurationWatcher throws NotImplementedException; no trigger leaves StopTrigger unset.
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Start and Stop go through parseSymbol, and the following checks reject StringSymbol
        /// results with the same message. No stop trigger is read for ramp segments.
        /// </summary>
        private ISignalSegment parseSignalSegment(RampSegmentType segmentType)
        {
            var st = new RampSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Start = parseSymbol(segmentType.Start);
            st.Stop = parseSymbol(segmentType.Stop);
            if (st.Start is NordaTec.ASAM.XIL.Server.Common.Symbol.StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            if (st.Stop is NordaTec.ASAM.XIL.Server.Common.Symbol.StringSymbol)
            {

                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            return st;
        }

        /// <summary>
        /// Offset and Slope must be constant symbols. The stop trigger follows the same rule as in
        /// the other overloads: condition watchers are converted and duration watchers throw.
        /// </summary>
        private ISignalSegment parseSignalSegment(RampSlopeSegmentType segmentType)
        {
            var st = new RampSlopeSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Offset = parseSymbol(segmentType.Offset);
            st.Slope = parseSymbol(segmentType.Slope);
            if (st.Offset is NordaTec.ASAM.XIL.Server.Common.Symbol.StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            if (st.Slope is NordaTec.ASAM.XIL.Server.Common.Symbol.StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }

            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Amplitude, duty cycle, offset, period and phase are all converted through parseSymbol,
        /// so each must be a ConstSymbolType in the XML.
        /// </summary>
        private ISignalSegment parseSignalSegment(SawSegmentType segmentType)
        {
            var st = new SawSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Amplitude = parseSymbol(segmentType.Amplitude);
            st.DutyCycle = parseSymbol(segmentType.DutyCycle);
            st.Offset = parseSymbol(segmentType.Offset);
            st.Period = parseSymbol(segmentType.Period);
            st.Phase = parseSymbol(segmentType.Phase);
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Same fields and stop-trigger handling as the saw segment, producing a PulseSegment
        /// instead.
        /// </summary>
        private ISignalSegment parseSignalSegment(PulseSegmentType segmentType)
        {
            var st = new PulseSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Amplitude = parseSymbol(segmentType.Amplitude);
            st.DutyCycle = parseSymbol(segmentType.DutyCycle);
            st.Offset = parseSymbol(segmentType.Offset);
            st.Period = parseSymbol(segmentType.Period);
            st.Phase = parseSymbol(segmentType.Phase);
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Start, Stop and Tau are converted through parseSymbol; the stop trigger is handled like
        /// in the other overloads.
        /// </summary>
        private ISignalSegment parseSignalSegment(ExpSegmentType segmentType)
        {
            var st = new ExpSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Start = parseSymbol(segmentType.Start);
            st.Stop = parseSymbol(segmentType.Stop);
            st.Tau = parseSymbol(segmentType.Tau);
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Offset, period, phase and amplitude are converted through parseSymbol before the stop
        /// trigger is processed.
        /// </summary>
        private ISignalSegment parseSignalSegment(SineSegmentType segmentType)
        {
            var st = new SineSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Offset = parseSymbol(segmentType.Offset);
            st.Period = parseSymbol(segmentType.Period);
            st.Phase = parseSymbol(segmentType.Phase);
            st.Amplitude = parseSymbol(segmentType.Amplitude);
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// An idle segment carries only a comment, a duration and an optional stop trigger.
        /// </summary>
        private ISignalSegment parseSignalSegment(IdleSegmentType segmentType)
        {
            var st = new IdleSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Sigma and Mean go through parseSymbol, while Seed is wrapped directly from its Value
        /// text as a ConstSymbol.
        /// </summary>
        private ISignalSegment parseSignalSegment(NoiseSegmentType segmentType)
        {
            var st = new NoiseSegment();
            st.Comment = segmentType.Comment;
            st.Duration = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Duration.Expression = segmentType.Duration.Value;
            st.Sigma = parseSymbol(segmentType.Sigma);
            st.Mean = parseSymbol(segmentType.Mean);
            st.Seed = new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol();
            st.Seed.Expression = segmentType.Seed.Value;
            var cw = segmentType.StopTrigger as ConditionWatcher;
            if (cw != null)
            {
                if (cw != null)
                {
                    var dic = new Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();
                    var mcw = new NordaTec.ASAM.XIL.Server.MAPort.MAPortConditionWatcher(cw?.Condition, dic);
                    mcw.TimeOut = cw.Timeout;
                    st.StopTrigger = mcw;
                }
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return st;
        }

        /// <summary>
        /// Loads the time and data vectors named in the XML from a MAT file and stores them as a
        /// SignalValue. Only the file extension is checked before reading, compared
        /// case-insensitively, so "DATA.MAT" passes and "data.csv" throws
        /// InvalidOperationException.
        /// </summary>
        private ISignalSegment parseSignalSegment(SignalValueSegmentType segmentType)
        {
            var st = new SignalValueSegment();

            var fn = GetAbsolutePath(new System.IO.DirectoryInfo(m_fileName).Parent.FullName, segmentType.SignalValues.fileName);
            if (!string.Equals(Path.GetExtension(fn), @".mat", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("This server supports mat file.");
            }
            var timeVectorName = segmentType.SignalValues.TimeVectorName;
            double[] timeValues = null;
            // GetDoubleScalarMatData reports a missing or unreadable vector by returning false,
            // which is turned into an InvalidOperationException naming which vector was not found.
            if (!Helper.MATFile.GetDoubleScalarMatData(fn, timeVectorName, out timeValues))
            {
                throw new InvalidOperationException("Not found mat time vector name");
            }
            var dataVectorName = segmentType.SignalValues.DataVectorName;
            double[] dataValues = null;
            if (!Helper.MATFile.GetDoubleScalarMatData(fn, dataVectorName, out dataValues))
            {
                throw new InvalidOperationException("Not found mat data vector name");
            }
            // The format exception is raised only when both vectors are empty; for example, 0 time
            // samples with 3 data samples passes this check.
            if (timeValues.Count() < 1 && dataValues.Count() < 1)
            {
                throw new System.FormatException("Invalid mat file format");
            }
            // Both arrays are wrapped as float vector values, and SignalValue pairs them with time
            // first and data second.
            var valueFactory = new ValueFactory();
            var timeFloatVector = valueFactory.CreateFloatVectorValue(timeValues);
            var dataFloatVector = valueFactory.CreateFloatVectorValue(dataValues);

            st.SignalValue = new SignalValue(timeFloatVector, dataFloatVector);
            // Same interpolation mapping as the data file segment. No comment or stop trigger is
            // copied for this segment kind.
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eDefault)
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Default;
            }
            else
            {
                st.Interpolation = global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum.InterpolationTypes.Forward;
            }
            return st;
        }

        /// <summary>
        /// Dispatches on the runtime type by trying as-casts in a fixed order and calling the
        /// matching typed overload. A null item or an unlisted type matches none of the casts and
        /// ends in NotImplementedException.
        /// </summary>
        private ISignalSegment parseSignalSegment(object obj)
        {
            var constSegment = obj as ConstSegmentType;
            if (constSegment != null)
            {
                return parseSignalSegment(constSegment);
            }
            var dataFileSegment = obj as DataFileSegmentType;
            if (dataFileSegment != null)
            {
                return parseSignalSegment(dataFileSegment);
            }
            var rampSegment = obj as RampSegmentType;
            if (rampSegment != null)
            {
                return parseSignalSegment(rampSegment);
            }
            var rampSlopeSegment = obj as RampSlopeSegmentType;
            if (rampSlopeSegment != null)
            {
                return parseSignalSegment(rampSlopeSegment);
            }
            var sawSegment = obj as SawSegmentType;
            if (sawSegment != null)
            {
                return parseSignalSegment(sawSegment);
            }
            var pulseSegment = obj as PulseSegmentType;
            if (pulseSegment != null)
            {
                return parseSignalSegment(pulseSegment);
            }
            var expSegment = obj as ExpSegmentType;
            if (expSegment != null)
            {
                return parseSignalSegment(expSegment);
            }
            var sineSegment = obj as SineSegmentType;
            if (sineSegment != null)
            {
                return parseSignalSegment(sineSegment);
            }
            var idleSegment = obj as IdleSegmentType;
            if (idleSegment != null)
            {
                return parseSignalSegment(idleSegment);
            }
            var noiseSegment = obj as NoiseSegmentType;
            if (noiseSegment != null)
            {
                return parseSignalSegment(noiseSegment);
            }
            var signalValueSegment = obj as SignalValueSegmentType;
            if (signalValueSegment != null)
            {
                return parseSignalSegment(signalValueSegment);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// A ConstSymbolType becomes a ConstSymbol whose Expression is the XML value text. A
        /// StringSymbolType throws with an explanatory message, and any other input, including
        /// null, throws without one.
        /// </summary>
        private ISymbol parseSymbol(SymbolType symbolType)
        {
            var st = symbolType as ConstSymbolType;
            if (st != null)
            {
                return new NordaTec.ASAM.XIL.Server.Common.Symbol.ConstSymbol() { Expression = st.Value };
            }
            if (symbolType is StringSymbolType)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resolves fileName in three steps, with later matches winning. First the name as given is
        /// kept, and if a directory exists there its full path is taken instead. Then, if dir plus
        /// a backslash plus fileName is an existing file, that path wins. The result must be an
        /// existing file, otherwise FileNotFoundException is thrown.
        /// </summary>
        private string GetAbsolutePath(string dir, string fileName)
        {
            var dinfo = new System.IO.DirectoryInfo(fileName);
            var fn = fileName;
            if (dinfo.Exists)
            {
                fn = dinfo.FullName;
            }
            // For example, with dir "C:\tests" and fileName "a.mat", an existing "C:\tests\a.mat"
            // is returned. If it does not exist, "a.mat" is checked relative to the process's
            // current directory.
            if (System.IO.File.Exists(dir + @"\" + fileName))
            {
                fn = dir + @"\" + fileName;
            }
            // Because this check accepts only files, a fileName that names a directory always ends
            // here with the exception.
            if (!System.IO.File.Exists(fn))
            {
                throw new System.IO.FileNotFoundException("Reference file not found:" + fn);
            }
            return fn;
        }
    }
}

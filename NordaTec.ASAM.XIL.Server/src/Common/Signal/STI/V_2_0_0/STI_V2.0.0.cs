namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_0
{
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
	public class SegmentSignalDescriptionType {
    	
    	private object[] itemsField;
    	
    	private string nameField;
    	
    	private uint loopCountField;
    	
    	private bool loopCountFieldSpecified;


    	[System.Xml.Serialization.XmlElementAttribute("ConstSegment", typeof(ConstSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("DataFileSegment", typeof(DataFileSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("ExpSegment", typeof(ExpSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("IdleSegment", typeof(IdleSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("LoopSegment", typeof(LoopSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("NoiseSegment", typeof(NoiseSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("OperationSegment", typeof(OperationSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("PulseSegment", typeof(PulseSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("RampSegment", typeof(RampSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("RampSlopeSegment", typeof(RampSlopeSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("SawSegment", typeof(SawSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("SignalValueSegment", typeof(SignalValueSegmentType))]
    	[System.Xml.Serialization.XmlElementAttribute("SineSegment", typeof(SineSegmentType))]
    	public object[] Items {
    		get {
    			return this.itemsField;
    		}
    		set {
    			this.itemsField = value;
    		}
    	}
    	
    	[System.Xml.Serialization.XmlAttributeAttribute()]
    	public string name {
    		get {
    			return this.nameField;
    		}
    		set {
    			this.nameField = value;
    		}
    	}
    	
    	[System.Xml.Serialization.XmlAttributeAttribute()]
    	public uint loopCount {
    		get {
    			return this.loopCountField;
    		}
    		set {
    			this.loopCountField = value;
    		}
    	}
    	
    	[System.Xml.Serialization.XmlIgnoreAttribute()]
    	public bool loopCountSpecified {
    		get {
    			return this.loopCountFieldSpecified;
    		}
    		set {
    			this.loopCountFieldSpecified = value;
    		}
    	}
	}
}
namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_0
{
    using TorveVia;
    using global::ASAM.XIL.Implementation.Testbench.Common.Error;
    using global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Signal;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
    using global::ASAM.XIL.Interfaces.Testbench.Common.Symbol;
    using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
    using global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
    using global::ASAM.XIL.Interfaces.Testbench.MAPort;
    using global::ASAM.XIL.Interfaces.Testbench.MAPort.MetaInfo;
    using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
    using NordaTec.ASAM.XIL.Server.Common.Signal;
    using NordaTec.ASAM.XIL.Server.Common.Symbol;
    using NordaTec.ASAM.XIL.Server.Common.VariableRef;
    using NordaTec.ASAM.XIL.Server.Helper;
    using NordaTec.ASAM.XIL.Server.MAPort;
    using System;
    using System.ComponentModel.Design;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ValueContainerImpl = global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer;

    public class STIReader : ISTIReader
    {
        private SignalDescriptionFile m_signalDescriptionFile;
        private string m_fileName;

        public void parse(string fileName)
        {
            m_fileName = fileName;
            var ds = new System.Xml.Serialization.XmlSerializer(typeof(SignalDescriptionFile));
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = System.Xml.XmlReader.Create(fs, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
            {
                m_signalDescriptionFile = (SignalDescriptionFile)ds.Deserialize(reader);
            }
        }

        public ISignalDescriptionSet transform()
        {
            var sds = new SignalDescriptionSet();

            var s = m_signalDescriptionFile.SignalDescriptionSet;
            sds.Comment = s.Comment;
            foreach (var item in s.SignalDescription)
            {
                var sd = parseSignalDescription(item);
                sds.Add(sd);
            }

            return sds;
        }

        private ISignalDescription parseSignalDescription(SignalDescriptionType signalDescriptionType)
        {
            ISignalDescription signalDescription;
            if (signalDescriptionType.Item is SegmentSignalDescriptionType)
            {
                var segmentSignalDescriptionType = (SegmentSignalDescriptionType)signalDescriptionType.Item;
                signalDescription = parseSegmentSignalDescription(segmentSignalDescriptionType);
            }
            else
                throw new NotImplementedException();

            signalDescription.Comment = signalDescriptionType.Comment;
            signalDescription.Name = signalDescriptionType.name;
            signalDescription.CustomProperties["ID"] = signalDescriptionType.id;
            return signalDescription;
        }

        private ISegmentSignalDescription parseSegmentSignalDescription(SegmentSignalDescriptionType segmentSignalDescriptionType)
        {
            var segmentSignalDescription = new SegmentSignalDescription();
            segmentSignalDescription.Name = segmentSignalDescriptionType.name;
            segmentSignalDescription.LoopCount = segmentSignalDescriptionType.loopCount;
            foreach (var obj in segmentSignalDescriptionType.Items)
            {
                var sig = parseSignalSegment(obj);
                segmentSignalDescription.Add(sig);
            }
            return segmentSignalDescription;
        }

        private ISignalSegment parseSignalSegment(ConstSegmentType segmentType)
        {
            var sig = new ConstSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Value = parseSymbol(segmentType.Value);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(DataFileSegmentType segmentType)
        {
            var sig = new DataFileSegment();
            sig.FileName = GetAbsolutePath(new DirectoryInfo(m_fileName).Parent.FullName, segmentType.FileName);
            sig.TimeVectorName = segmentType.TimeVectorName;
            sig.DataVectorName = segmentType.DataVectorName;
            sig.ChannelSource = segmentType.ChannelSource;
            sig.ChannelPath = segmentType.ChannelPath;
            sig.GroupName = segmentType.GroupName;
            sig.GroupSource = segmentType.GroupSource;
            sig.GroupPath = segmentType.GroupPath;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Start = new ConstSymbol();
            sig.Start.Expression = segmentType.Start.Value.ToString();
            switch (segmentType.Interpolation.value)
            {
                case InterpolationEnumType.eBackward:
                    sig.Interpolation = InterpolationTypes.BACKWARD;
                    break;
                case InterpolationEnumType.eForward:
                    sig.Interpolation = InterpolationTypes.FORWARD;
                    break;
                default:
                    sig.Interpolation = InterpolationTypes.LINEAR;
                    break;
            }
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if(segmentType.StopTrigger is DurationWatcher)
            { 
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(RampSegmentType segmentType)
        {
            var sig = new RampSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Start = parseSymbol(segmentType.Start);
            if (sig.Start is StringSymbol)
                throw new NotImplementedException("Only ConstSymbol is supported");
            sig.Stop = parseSymbol(segmentType.Stop);
            if (sig.Stop is StringSymbol)
                throw new NotImplementedException("Only ConstSymbol is supported");
            return sig;
        }

        private ISignalSegment parseSignalSegment(RampSlopeSegmentType segmentType)
        {
            var sig = new RampSlopeSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Offset = parseSymbol(segmentType.Offset);
            sig.Slope = parseSymbol(segmentType.Slope);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(SawSegmentType segmentType)
        {
            var sig = new SawSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Amplitude = parseSymbol(segmentType.Amplitude);
            sig.DutyCycle = parseSymbol(segmentType.DutyCycle);
            sig.Offset = parseSymbol(segmentType.Offset);
            sig.Period = parseSymbol(segmentType.Period);
            sig.Phase = parseSymbol(segmentType.Phase);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(PulseSegmentType segmentType)
        {
            var sig = new PulseSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Amplitude = parseSymbol(segmentType.Amplitude);
            sig.DutyCycle = parseSymbol(segmentType.DutyCycle);
            sig.Offset = parseSymbol(segmentType.Offset);
            sig.Period = parseSymbol(segmentType.Period);
            sig.Phase = parseSymbol(segmentType.Phase);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(ExpSegmentType segmentType)
        {
            var sig = new ExpSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Start = parseSymbol(segmentType.Start);
            sig.Stop = parseSymbol(segmentType.Stop);
            sig.Tau = parseSymbol(segmentType.Tau);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(SineSegmentType segmentType)
        {
            var sig = new SineSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Offset = parseSymbol(segmentType.Offset);
            sig.Period = parseSymbol(segmentType.Period);
            sig.Phase = parseSymbol(segmentType.Phase);
            sig.Amplitude = parseSymbol(segmentType.Amplitude);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(IdleSegmentType segmentType)
        {
            var sig = new IdleSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(NoiseSegmentType segmentType)
        {
            var sig = new NoiseSegment();
            sig.Comment = segmentType.Comment;
            sig.Duration = new ConstSymbol();
            sig.Duration.Expression = segmentType.Duration.Value.ToString();
            sig.Sigma = parseSymbol(segmentType.Sigma);
            sig.Mean = parseSymbol(segmentType.Mean);
            sig.Seed = new ConstSymbol();
            sig.Seed.Expression = segmentType.Seed.Value.ToString();
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                var map = new Dictionary<string, IVariableRef>() { };
                var wt = new MAPortConditionWatcher(stopTrigger?.Condition, map);
                wt.TimeOut = stopTrigger.Timeout;
                sig.StopTrigger = wt;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new NotImplementedException();
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(SignalValueSegmentType segmentType)
        {
            var sig = new SignalValueSegment();

            string path = GetAbsolutePath(new DirectoryInfo(m_fileName).Parent.FullName, segmentType.SignalValues.fileName);
            if (!string.Equals(Path.GetExtension(path), ".mat", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("This server supports mat file.");
            }

            // TimeVector
            string timeVectorName = segmentType.SignalValues.TimeVectorName;
            double[] timeVector;
            if (false == MATFile.GetDoubleScalarMatData(path, timeVectorName, out timeVector))
            {
                throw new InvalidOperationException("Not found mat time vector name");
            }

            // Data Vector
            string dataVectorName = segmentType.SignalValues.DataVectorName;
            double[] dataVector;
            if (false == MATFile.GetDoubleScalarMatData(path, dataVectorName, out dataVector))
            {
                throw new InvalidOperationException("Not found mat data vector name");
            }

            if (timeVector.Count() < 1 && dataVector.Count() < 1)
            {
                throw new FormatException("Invalid mat file format");
            }

            var valueFactory = new ValueContainerImpl.ValueFactory();
            IFloatVectorValue timeVectorValue = valueFactory.CreateFloatVectorValue(timeVector);
            IFloatVectorValue dataVectorValue = valueFactory.CreateFloatVectorValue(dataVector);
            sig.SignalValue = new ValueContainerImpl.SignalValue(timeVectorValue, dataVectorValue);

            switch (segmentType.Interpolation.value)
            {
                case InterpolationEnumType.eBackward:
                    sig.Interpolation = InterpolationTypes.BACKWARD;
                    break;
                case InterpolationEnumType.eForward:
                    sig.Interpolation = InterpolationTypes.FORWARD;
                    break;
                default:
                    sig.Interpolation = InterpolationTypes.LINEAR;
                    break;
            }
            return sig;
        }

        private ISignalSegment parseSignalSegment(object obj)
        {
            if (obj is ConstSegmentType)
                return parseSignalSegment(obj as ConstSegmentType);
            else if (obj is DataFileSegmentType)
                return parseSignalSegment(obj as DataFileSegmentType);
            else if (obj is RampSegmentType)
                return parseSignalSegment(obj as RampSegmentType);
            else if (obj is RampSlopeSegmentType)
                return parseSignalSegment(obj as RampSlopeSegmentType);
            else if (obj is SawSegmentType)
                return parseSignalSegment(obj as SawSegmentType);
            else if (obj is PulseSegmentType)
                return parseSignalSegment(obj as PulseSegmentType);
            else if (obj is ExpSegmentType)
                return parseSignalSegment(obj as ExpSegmentType);
            else if (obj is SineSegmentType)
                return parseSignalSegment(obj as SineSegmentType);
            else if (obj is IdleSegmentType)
                return parseSignalSegment(obj as IdleSegmentType);
            else if (obj is NoiseSegmentType)
                return parseSignalSegment(obj as NoiseSegmentType);
            else if (obj is SignalValueSegmentType)
                return parseSignalSegment(obj as SignalValueSegmentType);
            else
                throw new NotImplementedException();
        }

        private ISymbol parseSymbol(SymbolType symbolType)
        {
            if (symbolType is ConstSymbolType)
            {
                var constSymbol = (ConstSymbolType)symbolType;
                var sym = new ConstSymbol();
                sym.Expression = constSymbol.Value.ToString();
                return sym;
            }
            else if (symbolType is StringSymbolType)
                throw new NotImplementedException("Only ConstSymbol is supported");
            else
                throw new NotImplementedException();
        }

        private string GetAbsolutePath(string dir, string fileName)
        {
            var dirInfo = new DirectoryInfo(fileName);
            var outputFile = fileName;
            if (dirInfo.Exists) { outputFile = dirInfo.FullName; }
            if (File.Exists(dir + "\\" + fileName))
            {
                outputFile = dir + "\\" + fileName;
            }
            if (!File.Exists(outputFile))
                throw new FileNotFoundException("Reference file not found:" + outputFile);

            return outputFile;
        }


    }
}

using ASAM.XIL.Implementation.Testbench.Common.Signal;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NordaTec.ASAM.XIL.Server.Helper;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using NordaTec.ASAM.XIL.Server.MAPort;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_1_0
{
    #region File Class

#pragma warning disable 1591

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SineSegmentType {
        
        private SymbolType amplitudeField;
        
        private string commentField;
        
        private ConstSymbolType durationField;
        
        private SymbolType offsetField;
        
        private SymbolType periodField;
        
        private SymbolType phaseField;
        
        private WatcherType stopTriggerField;
        
        private CustomPropertiesType customPropertiesField;
        
        public SymbolType Amplitude {
            get {
                return this.amplitudeField;
            }
            set {
                this.amplitudeField = value;
            }
        }
        
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        public ConstSymbolType Duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        public SymbolType Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        public SymbolType Period {
            get {
                return this.periodField;
            }
            set {
                this.periodField = value;
            }
        }
        
        public SymbolType Phase {
            get {
                return this.phaseField;
            }
            set {
                this.phaseField = value;
            }
        }
        
        public WatcherType StopTrigger {
            get {
                return this.stopTriggerField;
            }
            set {
                this.stopTriggerField = value;
            }
        }
        
        public CustomPropertiesType CustomProperties {
            get {
                return this.customPropertiesField;
            }
            set {
                this.customPropertiesField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.asam.net/XIL/Signal/2.1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OperationSegmentTypeOperationRightSegment {
        
        private object itemField;
        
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
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SegmentSignalDescriptionType {
        
        private string nameField;
        
        private uint loopCountField;

        private bool loopCountFieldSpecified;
        
        private object[] itemsField;
        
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

#pragma warning restore 1591

    #endregion File Class

    public class STIReader : ISTIReader
    {
        #region Members

        private static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        private SignalDescriptionFile m_signalDescriptionFile;
        private string m_fileName;

        #endregion

        #region public methods

        public void parse(string fileName)
        {
            m_fileName = fileName;
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SignalDescriptionFile));
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            try
            {
                m_signalDescriptionFile =
                    (SignalDescriptionFile)serializer.Deserialize(fs);
            }
            finally
            {
                fs.Close();
            }
        }


        public ISignalDescriptionSet transform()
        {
            ISignalDescriptionSet signalDescriptionSet = new SignalDescriptionSet();
            SignalDescriptionSetType setType = m_signalDescriptionFile.SignalDescriptionSet;
            signalDescriptionSet.Comment = setType.Comment;
            foreach (SignalDescriptionType type in setType.SignalDescription)
            {
                ISignalDescription signalDescription = parseSignalDescription(type);
                signalDescriptionSet.Add(signalDescription);

            }
            if (setType.CustomProperties != null)
            {
                foreach (KeyValuePairType item in setType.CustomProperties.Entry)
                {
                    signalDescriptionSet.CustomProperties.Add(item.key, item.value);
                }
            }

            if (setType.ParameterDefinitions != null)
            {

                foreach (var parameterType in setType.ParameterDefinitions)
                {
                    SignalDescriptionParameter signalDescriptionParameter =
                        new SignalDescriptionParameter(parameterType.name,
                        parameterType.Comment, parameterType.DefaultValue);
                    signalDescriptionSet.Parameters.Add(signalDescriptionParameter);
                }
            }
            return signalDescriptionSet;
        }

        #endregion

        #region private methods

        private ISignalDescription parseSignalDescription(SignalDescriptionType signalDescriptionType)
        {
            ISignalDescription signalDescription;
            if (signalDescriptionType.Item is SegmentSignalDescriptionType)
            {
                SegmentSignalDescriptionType segmentSignalDescriptionType =
                    (SegmentSignalDescriptionType)signalDescriptionType.Item;
                signalDescription = parseSegmentSignalDescription(segmentSignalDescriptionType);

            }
            else
            {
                throw new NotImplementedException();
            }
            signalDescription.Comment = signalDescriptionType.Comment;
            signalDescription.Name = signalDescriptionType.name;
            signalDescription.CustomProperties["ID"] = signalDescriptionType.id;
            return signalDescription;
        }

        private ISegmentSignalDescription
             parseSegmentSignalDescription(SegmentSignalDescriptionType segmentSignalDescriptionType)
        {
            SegmentSignalDescription segmentSignalDescription =
                new SegmentSignalDescription();
            segmentSignalDescription.Name = segmentSignalDescriptionType.name;
            segmentSignalDescription.LoopCount = segmentSignalDescriptionType.loopCount;
            foreach (object seg in segmentSignalDescriptionType.Items)
            {
                ISignalSegment segment = parseSignalSegment(seg);
                segmentSignalDescription.Add(segment);
            }
            return segmentSignalDescription;
        }

        private ISignalSegment parseSignalSegment(
            ConstSegmentType segmentType)
        {
            ConstSegment constSegment = new ConstSegment();
            constSegment.Comment = segmentType.Comment;
            constSegment.Duration = new ConstSymbol();
            constSegment.Duration.Expression = segmentType.Duration.Value;
            constSegment.Value = parseSymbol(segmentType.Value);

            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                constSegment.StopTrigger = maPortConditionWatcher;
            }

            return constSegment;
        }

        private ISignalSegment parseSignalSegment(
            DataFileSegmentType segmentType)
        {
            DataFileSegment dataFileSegment = new DataFileSegment();
            dataFileSegment.FileName = GetAbsolutePath(new DirectoryInfo(m_fileName).Parent.FullName, segmentType.FileName);
            dataFileSegment.TimeVectorName = segmentType.TimeVectorName;
            dataFileSegment.DataVectorName = segmentType.DataVectorName;
            dataFileSegment.ChannelSource = segmentType.ChannelSource;
            dataFileSegment.ChannelPath = segmentType.ChannelPath;
            dataFileSegment.GroupName = segmentType.GroupName;
            dataFileSegment.GroupSource = segmentType.GroupSource;
            dataFileSegment.GroupPath = segmentType.GroupPath;
            dataFileSegment.Duration = new ConstSymbol();
            dataFileSegment.Duration.Expression = segmentType.Duration.Value;
            dataFileSegment.Start = new ConstSymbol();
            dataFileSegment.Start.Expression = segmentType.Start.Value;
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                dataFileSegment.Interpolation = InterpolationTypes.Backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eForward)
            {
                dataFileSegment.Interpolation = InterpolationTypes.Forward;
            }
            else
            {
                dataFileSegment.Interpolation = InterpolationTypes.Linear;
            }
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                dataFileSegment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }
            return dataFileSegment;
        }

        private ISignalSegment parseSignalSegment(
            RampSegmentType segmentType)
        {
            RampSegment rampSegment = new RampSegment();
            rampSegment.Comment = segmentType.Comment;
            rampSegment.Duration = new ConstSymbol();
            rampSegment.Duration.Expression = segmentType.Duration.Value;
            rampSegment.Start = parseSymbol(segmentType.Start);
            rampSegment.Stop = parseSymbol(segmentType.Stop);

            if (rampSegment.Start is StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            if (rampSegment.Stop is StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            return rampSegment;
        }

        private ISignalSegment parseSignalSegment(
            RampSlopeSegmentType segmentType)
        {
            RampSlopeSegment rampSlopeSegment = new RampSlopeSegment();
            rampSlopeSegment.Comment = segmentType.Comment;
            rampSlopeSegment.Duration = new ConstSymbol();
            rampSlopeSegment.Duration.Expression = segmentType.Duration.Value;
            rampSlopeSegment.Offset = parseSymbol(segmentType.Offset);
            rampSlopeSegment.Slope = parseSymbol(segmentType.Slope);

            if (rampSlopeSegment.Offset is StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            if (rampSlopeSegment.Slope is StringSymbol)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }

            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                rampSlopeSegment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }

            return rampSlopeSegment;
        }

        private ISignalSegment parseSignalSegment(SawSegmentType segmentType)
        {
            SawSegment sawSegment = new SawSegment();
            sawSegment.Comment = segmentType.Comment;
            sawSegment.Duration = new ConstSymbol();
            sawSegment.Duration.Expression = segmentType.Duration.Value;
            sawSegment.Amplitude = parseSymbol(segmentType.Amplitude);
            sawSegment.DutyCycle = parseSymbol(segmentType.DutyCycle);
            sawSegment.Offset = parseSymbol(segmentType.Offset);
            sawSegment.Period = parseSymbol(segmentType.Period);
            sawSegment.Phase = parseSymbol(segmentType.Phase);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                sawSegment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }
            return sawSegment;
        }

        private ISignalSegment parseSignalSegment(PulseSegmentType segmentType)
        {
            PulseSegment segment = new PulseSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value;
            segment.Amplitude = parseSymbol(segmentType.Amplitude);
            segment.DutyCycle = parseSymbol(segmentType.DutyCycle);
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Period = parseSymbol(segmentType.Period);
            segment.Phase = parseSymbol(segmentType.Phase);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                segment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }

            return segment;
        }
        private ISignalSegment parseSignalSegment(ExpSegmentType segmentType)
        {
            ExpSegment segment = new ExpSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value;
            segment.Start = parseSymbol(segmentType.Start);
            segment.Stop = parseSymbol(segmentType.Stop);
            segment.Tau = parseSymbol(segmentType.Tau);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                segment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }

            return segment;

        }

        private ISignalSegment parseSignalSegment(SineSegmentType segmentType)
        {
            SineSegment segment = new SineSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value;
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Period = parseSymbol(segmentType.Period);
            segment.Phase = parseSymbol(segmentType.Phase);
            segment.Amplitude = parseSymbol(segmentType.Amplitude);
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                segment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }
            return segment;
        }

        private ISignalSegment parseSignalSegment(IdleSegmentType segmentType)
        {
            IdleSegment idleSegment = new IdleSegment();
            idleSegment.Comment = segmentType.Comment;
            idleSegment.Duration = new ConstSymbol();
            idleSegment.Duration.Expression = segmentType.Duration.Value;
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                idleSegment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }
            return idleSegment;
        }

        private ISignalSegment parseSignalSegment(NoiseSegmentType segmentType)
        {
            NoiseSegment segment = new NoiseSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value;
            segment.Sigma = parseSymbol(segmentType.Sigma);
            segment.Mean = parseSymbol(segmentType.Mean);
            segment.Seed = new ConstSymbol();
            segment.Seed.Expression = segmentType.Seed.Value;
            var stopTrigger = segmentType.StopTrigger as ConditionWatcher;
            if (stopTrigger != null)
            {
                Dictionary<string, IVariableRef> list = new Dictionary<string, IVariableRef>();
                MAPortConditionWatcher maPortConditionWatcher =
                    new MAPortConditionWatcher(
                        stopTrigger.Condition,
                        list)
                    {
                        TimeOut = stopTrigger.Timeout
                    };
                segment.StopTrigger = maPortConditionWatcher;
            }
            else
            {
                if (segmentType.StopTrigger is DurationWatcher stopTrigger1)
                {
                    throw new NotImplementedException();
                }
            }
            return segment;
        }

        private ISignalSegment parseSignalSegment(SignalValueSegmentType segmentType)
        {
            SignalValueSegment segment = new SignalValueSegment();
            string matFileName =
                GetAbsolutePath(new DirectoryInfo(m_fileName).Parent.FullName,
                    segmentType.SignalValues.fileName);
            if (!string.Equals(Path.GetExtension(matFileName), ".mat", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("This server supports mat file.");
            }
            string timeVectorName = segmentType.SignalValues.TimeVectorName;
            double[] timevector;
            if (!MATFile.GetDoubleScalarMatData(matFileName, timeVectorName, out timevector))
            {
                throw new InvalidOperationException("Not found mat time vector name");
            }

            string dataVectorName = segmentType.SignalValues.DataVectorName;
            double[] dataVector;
            if (!MATFile.GetDoubleScalarMatData(matFileName, dataVectorName, out dataVector))
            {
                throw new InvalidOperationException("Not found mat data vector name");
            }

            if (timevector.Count() < 1 && dataVector.Count() < 1)
            {
                throw new FormatException("Invalid mat file format");
            }
            global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.ValueFactory valueFactory = new ValueFactory();
            IFloatVectorValue timeVectorValue = valueFactory.CreateFloatVectorValue(timevector);
            IFloatVectorValue dataVectorValue = valueFactory.CreateFloatVectorValue(dataVector);
            segment.SignalValue = new SignalValue(timeVectorValue, dataVectorValue);
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                segment.Interpolation = InterpolationTypes.Backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eForward)
            {
                segment.Interpolation = InterpolationTypes.Forward;
            }
            else
            {
                segment.Interpolation = InterpolationTypes.Linear;
            }
            return segment;
        }
        private ISignalSegment parseSignalSegment(object obj)
        {
            ConstSegmentType constSegment = obj as ConstSegmentType;
            if (constSegment != null)
            {
                return parseSignalSegment(constSegment);
            }
            DataFileSegmentType dataFileSegment = obj as DataFileSegmentType;
            if (dataFileSegment != null)
            {
                return parseSignalSegment(dataFileSegment);
            }
            RampSegmentType rampSegment = obj as RampSegmentType;
            if (rampSegment != null)
            {
                return parseSignalSegment(rampSegment);
            }
            RampSlopeSegmentType rampSlopeSegment = obj as RampSlopeSegmentType;
            if (rampSlopeSegment != null)
            {
                return parseSignalSegment(rampSlopeSegment);
            }
            SawSegmentType sawSegment = obj as SawSegmentType;
            if (sawSegment != null)
            {
                return parseSignalSegment(sawSegment);
            }
            PulseSegmentType pulseSegment = obj as PulseSegmentType;
            if (pulseSegment != null)
            {
                return parseSignalSegment(pulseSegment);
            }
            ExpSegmentType expSegment = obj as ExpSegmentType;
            if (expSegment != null)
            {
                return parseSignalSegment(expSegment);
            }
            SineSegmentType sineSegment = obj as SineSegmentType;
            if (sineSegment != null)
            {
                return parseSignalSegment(sineSegment);
            }
            IdleSegmentType idleSegment = obj as IdleSegmentType;
            if (idleSegment != null)
            {
                return parseSignalSegment(idleSegment);
            }
            NoiseSegmentType noiseSegment = obj as NoiseSegmentType;
            if (noiseSegment != null)
            {
                return parseSignalSegment(noiseSegment);
            }
            SignalValueSegmentType signalValueSegment = obj as SignalValueSegmentType;
            if (signalValueSegment != null)
            {
                return parseSignalSegment(signalValueSegment);
            }
            throw new NotImplementedException();
        }
        private ISymbol parseSymbol(SymbolType symbolType)
        {
            ConstSymbolType constSymbol = symbolType as ConstSymbolType;
            if (constSymbol != null)
            {
                return new ConstSymbol()
                {
                    Expression = constSymbol.Value
                };
            }
            if (symbolType is StringSymbolType)
            {
                throw new NotImplementedException("Only ConstSymbol is supported");
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// GetAbsolutePath
        /// </summary>
        /// <param name="dir"> directory Full path</param>
        /// <param name="fileName">filename(full path): may be relativ path also</param>
        /// <returns>Absolute path of filename</returns>
        private string GetAbsolutePath(string dir, string fileName)
        {
            var referencefile = new DirectoryInfo(fileName);
            string resultFileName = fileName;
            if (referencefile.Exists)
                resultFileName = referencefile.FullName;

            if (File.Exists(dir + "\\" + fileName))
                resultFileName = dir + "\\" + fileName;

            if (!File.Exists(resultFileName))
            {
                throw new FileNotFoundException("Reference file not found:" + resultFileName);
            }
            return resultFileName;
        }

        #endregion
    }
}

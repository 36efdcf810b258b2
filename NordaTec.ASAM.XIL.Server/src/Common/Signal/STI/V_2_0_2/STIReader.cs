/*
 * Loads a signal description XML file into serializer classes and converts it into the XIL signal
 * object model. A caller first calls parse, which records the path and deserializes the file into
 * m_signalDescriptionFile; transform then walks that tree and builds an ISignalDescriptionSet.
 * Each signal description goes to parseSignalDescription, which accepts only segment signals and
 * hands their items to the object overload of parseSignalSegment, which picks a typed overload by
 * runtime type. The typed overloads turn values into ConstSymbol objects through parseSymbol, map
 * interpolation enums and wrap condition stop triggers in MAPortConditionWatcher objects.
 * Referenced data files are resolved against the folder of the parsed file, so parse must run
 * before transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using System.Xml.Serialization;
using System.IO;
using NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using NordaTec.ASAM.XIL.Server.MAPort;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    /// <summary>
    /// Reader for one file: state from parse is kept in fields and read by transform, so one
    /// instance holds one parsed file at a time and a later parse replaces it.
    /// </summary>
    public class STIReader : ISTIReader
    {
        /// <summary>
        /// Deserialized root, null until parse succeeds; transform dereferences it without a check,
        /// so calling transform first throws a NullReferenceException.
        /// </summary>
        SignalDescriptionFile m_signalDescriptionFile = null;
        /// <summary>
        /// Path passed to parse, kept so that DataFile and SignalValue segments can resolve their
        /// file names against the directory that contains it.
        /// </summary>
        string m_fileName = null;
        #region ISTIReader の実装

        /// <summary>
        /// Reads the whole file in one pass; a malformed document makes Deserialize throw, and the
        /// field keeps its earlier value in that case because the assignment never happens.
        /// </summary>
        public void parse(string fileName)
        {
            // Stored before the file is opened, so it is updated even when opening or
            // deserializing fails.
            m_fileName = fileName;

            // XmlSerializerオブジェクトを作成
            //XmlSerializerオブジェクトの作成
            System.Xml.Serialization.XmlSerializer serializer =
                new System.Xml.Serialization.XmlSerializer(typeof(SignalDescriptionFile));
            //読み込むファイルを開く
            System.IO.FileStream fs = new System.IO.FileStream(
                fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing; the finally block closes the stream whether or not deserialization
            // throws.
            try
            {
                //XMLファイルから読み込み、逆シリアル化する
                m_signalDescriptionFile =
                    (SignalDescriptionFile)serializer.Deserialize(fs);
            }
            finally
            {
                //ファイルを閉じる
                fs.Close();
            }
        }

        /// <summary>
        /// Builds a new set on every call from the tree loaded by parse, so calling it twice yields
        /// two independent object graphs from the same data.
        /// </summary>
        public ISignalDescriptionSet transform()
        {
            ISignalDescriptionSet signalDescriptionSet = new SignalDescriptionSet();
            SignalDescriptionSetType setType = m_signalDescriptionFile.SignalDescriptionSet;

            signalDescriptionSet.Comment = setType.Comment;

            // Descriptions are added in document order; any description whose content is not a
            // segment signal throws out of this loop and no set is returned.
            foreach (SignalDescriptionType item in setType.SignalDescription)
            {
                ISignalDescription signalDescription = parseSignalDescription(item);
                signalDescriptionSet.Add(signalDescription);
            }

            // CustomProperties is optional in the file; when absent the set keeps whatever
            // properties its constructor created, and each Entry key and value is copied as
            // strings.
            if (setType.CustomProperties != null)
            {
                foreach (var x in setType.CustomProperties.Entry)
                {
                    signalDescriptionSet.CustomProperties.Add(x.key, x.value);
                }
            }

            return signalDescriptionSet;
        }

        #endregion

        /// <summary>
        /// Converts one description and then copies the common attributes, so the outer
        /// description's Name is applied last.
        /// </summary>
        ISignalDescription parseSignalDescription(SignalDescriptionType signalDescriptionType)
        {
            ISignalDescription signalDescription;
            // Only the segment form is handled; any other item, including a null Item, goes to the
            // else branch and throws NotImplementedException.
            if (signalDescriptionType.Item is SegmentSignalDescriptionType)
            {
                SegmentSignalDescriptionType segmentSignalDescriptionType =
                    (SegmentSignalDescriptionType)signalDescriptionType.Item;
                signalDescription =
                    parseSegmentSignalDescription(segmentSignalDescriptionType);
            }
            else
            {
                throw new System.NotImplementedException();
            }

            // These assignments run after parseSegmentSignalDescription, so the Name set there
            // from the inner element is overwritten by this outer name attribute.
            signalDescription.Comment = signalDescriptionType.Comment;
            signalDescription.Name = signalDescriptionType.name;

            // IDが設定してある場合を考慮し、カスタムプロパティとして設定しておく
            signalDescription.CustomProperties["ID"] = signalDescriptionType.id;

            // The "ID" entry is written through the indexer even when id is null, so every
            // converted description carries that key.
            return signalDescription;
        }

        /// <summary>
        /// Copies the segment signal's own name and loop count, then converts each item in file
        /// order so the segment order of the signal matches the document.
        /// </summary>
        ISegmentSignalDescription parseSegmentSignalDescription(SegmentSignalDescriptionType segmentSignalDescriptionType)
        {
            SegmentSignalDescription segmentSignal = new SegmentSignalDescription();
            segmentSignal.Name = segmentSignalDescriptionType.name;
            segmentSignal.LoopCount = segmentSignalDescriptionType.loopCount;
            foreach (var item in segmentSignalDescriptionType.Items)
            {
                ISignalSegment signalSegment = parseSignalSegment(item);
                segmentSignal.Add(signalSegment);
            }
            return segmentSignal;
        }

        /// <summary>
        /// A Const segment holds a Duration and one Value; Value goes through parseSymbol, so only
        /// constant values are accepted.
        /// </summary>
        ISignalSegment parseSignalSegment(ConstSegmentType segmentType)
        {
            ConstSegment segment = new ConstSegment();
            segment.Comment = segmentType.Comment;
            // Duration always becomes a ConstSymbol whose expression is the text form of the file
            // value, for example a duration of 5 becomes the expression "5".
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Value = parseSymbol(segmentType.Value);

            // Only a ConditionWatcher stop trigger is converted; any other trigger, or none,
            // leaves StopTrigger at the segment's default, and unlike the other overloads a
            // DurationWatcher is not rejected here.
            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                // The watcher is created with an empty variable reference dictionary, so condition
                // variables are not bound while reading the file.
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                // The file's timeout is copied unchanged onto the watcher.
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }

            return segment;
        }

        /// <summary>
        /// A DataFile segment points at an external data file; its name is resolved and checked for
        /// existence now, so a missing file fails at transform time and not when the signal runs.
        /// </summary>
        ISignalSegment parseSignalSegment(DataFileSegmentType segmentType)
        {
            DataFileSegment segment = new DataFileSegment();
            // DirectoryInfo on the STI file path gives its parent folder, so a FileName of "a.mat"
            // next to "C:\sti\set.sti" resolves to "C:\sti\a.mat".
            segment.FileName = GetAbsolutePath(new DirectoryInfo(m_fileName).Parent.FullName, segmentType.FileName);

            // The vector, channel and group names and sources are copied as plain strings with no
            // check against the data file.
            segment.TimeVectorName = segmentType.TimeVectorName;
            segment.DataVectorName = segmentType.DataVectorName;
            segment.ChannelSource = segmentType.ChannelSource;
            segment.ChannelPath = segmentType.ChannelPath;
            segment.GroupName = segmentType.GroupName;
            segment.GroupSource = segmentType.GroupSource;
            segment.GroupPath = segmentType.GroupPath;
            // Start and Duration are both fixed to ConstSymbol values built from their text form.
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Start = new ConstSymbol();
            segment.Start.Expression = segmentType.Start.Value.ToString();
            // eBackward and eConstant map to their counterparts; every other enum value falls
            // through to forward.
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                segment.Interpolation = InterpolationTypes.backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eConstant)
            {
                segment.Interpolation = InterpolationTypes.constant;
            }
            else
            {
                segment.Interpolation = InterpolationTypes.forward;
            }

            // Condition triggers are wrapped in an MAPortConditionWatcher with an empty variable
            // set; a DurationWatcher is rejected with NotImplementedException.
            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// A Ramp segment takes Start and Stop through parseSymbol, so both must be constant
        /// values; no stop trigger is read for this segment type.
        /// </summary>
        ISignalSegment parseSignalSegment(RampSegmentType segmentType)
        {
            RampSegment segment = new RampSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Start = parseSymbol(segmentType.Start);
            segment.Stop = parseSymbol(segmentType.Stop);

            // parseSymbol throws on StringSymbolType, and these checks also reject a StringSymbol
            // result with the message "Only ConstSymbol is supported".
            if (segment.Start is StringSymbol)
            {
                throw new System.NotImplementedException("Only ConstSymbol is supported");
            }

            if (segment.Stop is StringSymbol)
            {
                throw new System.NotImplementedException("Only ConstSymbol is supported");
            }

            return segment;
        }

        /// <summary>
        /// RampSlope is described by Offset and Slope instead of end points, and both must be
        /// constant values.
        /// </summary>
        ISignalSegment parseSignalSegment(RampSlopeSegmentType segmentType)
        {
            RampSlopeSegment segment = new RampSlopeSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Slope = parseSymbol(segmentType.Slope);
            if (segment.Offset is StringSymbol)
            {
                throw new System.NotImplementedException("Only ConstSymbol is supported");
            }

            if (segment.Slope is StringSymbol)
            {
                throw new System.NotImplementedException("Only ConstSymbol is supported");
            }

            // Same stop trigger handling as the other segments: conditions become
            // MAPortConditionWatcher objects and DurationWatcher throws.
            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Saw segment parameters Amplitude, DutyCycle, Offset, Period and Phase each pass through
        /// parseSymbol, so the first non-constant one throws.
        /// </summary>
        ISignalSegment parseSignalSegment(SawSegmentType segmentType)
        {
            SawSegment segment = new SawSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Amplitude = parseSymbol(segmentType.Amplitude);
            segment.DutyCycle = parseSymbol(segmentType.DutyCycle);
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Period = parseSymbol(segmentType.Period);
            segment.Phase = parseSymbol(segmentType.Phase);

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Pulse uses the same five parameters as Saw and converts them in the same order.
        /// </summary>
        ISignalSegment parseSignalSegment(PulseSegmentType segmentType)
        {
            PulseSegment segment = new PulseSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Amplitude = parseSymbol(segmentType.Amplitude);
            segment.DutyCycle = parseSymbol(segmentType.DutyCycle);
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Period = parseSymbol(segmentType.Period);
            segment.Phase = parseSymbol(segmentType.Phase);

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Exp segment reads Start, Stop and Tau as constant values, followed by the usual stop
        /// trigger handling.
        /// </summary>
        ISignalSegment parseSignalSegment(ExpSegmentType segmentType)
        {
            ExpSegment segment = new ExpSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Start = parseSymbol(segmentType.Start);
            segment.Stop = parseSymbol(segmentType.Stop);
            segment.Tau = parseSymbol(segmentType.Tau);

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Sine segment reads Offset, Period, Phase and Amplitude as constant values.
        /// </summary>
        ISignalSegment parseSignalSegment(SineSegmentType segmentType)
        {
            SineSegment segment = new SineSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Offset = parseSymbol(segmentType.Offset);
            segment.Period = parseSymbol(segmentType.Period);
            segment.Phase = parseSymbol(segmentType.Phase);
            segment.Amplitude = parseSymbol(segmentType.Amplitude);

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Idle segment carries only Comment, Duration and an optional stop trigger.
        /// </summary>
        ISignalSegment parseSignalSegment(IdleSegmentType segmentType)
        {
            IdleSegment segment = new IdleSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }

        /// <summary>
        /// Noise segment reads Sigma and Mean through parseSymbol, while Seed is always built
        /// directly as a ConstSymbol from its text form.
        /// </summary>
        ISignalSegment parseSignalSegment(NoiseSegmentType segmentType)
        {
            NoiseSegment segment = new NoiseSegment();
            segment.Comment = segmentType.Comment;
            segment.Duration = new ConstSymbol();
            segment.Duration.Expression = segmentType.Duration.Value.ToString();
            segment.Sigma = parseSymbol(segmentType.Sigma);
            segment.Mean = parseSymbol(segmentType.Mean);
            segment.Seed = new ConstSymbol();
            segment.Seed.Expression = segmentType.Seed.Value.ToString();

            ConditionWatcher watcher = segmentType.StopTrigger as ConditionWatcher;
            if (watcher != null)
            {
                System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef> variableRefSet
                    = new System.Collections.Generic.Dictionary<string, global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.IVariableRef>();

                ASAM.XIL.Server.MAPort.MAPortConditionWatcher maPortConditionWatcher =
                    new ASAM.XIL.Server.MAPort.MAPortConditionWatcher(watcher.Condition, variableRefSet);
                maPortConditionWatcher.TimeOut = watcher.Timeout;
                segment.StopTrigger = maPortConditionWatcher;
            }
            else if (segmentType.StopTrigger is DurationWatcher)
            {
                throw new System.NotImplementedException();
            }

            return segment;
        }


        /// <summary>
        /// Loads the whole time and data vectors from a MAT file now and stores them in the
        /// segment, so the file is read during transform, not later.
        /// </summary>
        ISignalSegment parseSignalSegment(SignalValueSegmentType segmentType)
        {
            SignalValueSegment segment = new SignalValueSegment();
            string filename = GetAbsolutePath(
                new DirectoryInfo(m_fileName).Parent.FullName, 
                segmentType.SignalValues.fileName);

            // The extension check ignores case, so "DATA.MAT" is accepted while any other
            // extension throws InvalidOperationException.
            if (!(string.Equals(Path.GetExtension(filename), ".mat", StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("This server supports mat file.");
            }

            string timeVectorName = segmentType.SignalValues.TimeVectorName;
            double[] times = null;
            // Each vector is looked up by name in the MAT file; a false return for either name
            // throws InvalidOperationException.
            if (!NordaTec.ASAM.XIL.Server.Helper.MATFile.GetDoubleScalarMatData(filename, timeVectorName, out times))
            {
                throw new InvalidOperationException("Not found mat time vector name");
            }

            string vectorName = segmentType.SignalValues.DataVectorName;
            double[] vals = null;
            if (!NordaTec.ASAM.XIL.Server.Helper.MATFile.GetDoubleScalarMatData(filename, vectorName, out vals))
            {
                throw new InvalidOperationException("Not found mat data vector name");
            }

            // This throws only when both vectors are empty; a time vector of length 0 with a data
            // vector of length 3 passes.
            if (times.Count() < 1 && vals.Count() < 1)
            {
                throw new System.FormatException("Invalid mat file format");
            }

            // Both arrays are wrapped as float vector values and combined into one SignalValue
            // with time first and data second.
            global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.ValueFactory factory = new global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.ValueFactory();

            global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IFloatVectorValue time = 
                factory.CreateFloatVectorValue(times);

            global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.IFloatVectorValue val = 
                factory.CreateFloatVectorValue(vals);

            segment.SignalValue = new global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.SignalValue(time, val);


            // Interpolation uses the same mapping as DataFile segments: anything other than
            // backward or constant becomes forward.
            if (segmentType.Interpolation.value == InterpolationEnumType.eBackward)
            {
                segment.Interpolation = InterpolationTypes.backward;
            }
            else if (segmentType.Interpolation.value == InterpolationEnumType.eConstant)
            {
                segment.Interpolation = InterpolationTypes.constant;
            }
            else
            {
                segment.Interpolation = InterpolationTypes.forward;
            }


            return segment;
        }

        /// <summary>
        /// Dispatches on runtime type by testing each segment type in turn and calling the matching
        /// typed overload; a null item or an unlisted type reaches the final throw.
        /// </summary>
        ISignalSegment parseSignalSegment(object obj)
        {
            if (obj as ConstSegmentType != null)
            {
                return parseSignalSegment((ConstSegmentType)obj);
            }
            else if (obj as DataFileSegmentType != null)
            {
                return parseSignalSegment((DataFileSegmentType)obj);
            }
            else if (obj as RampSegmentType != null)
            {
                return parseSignalSegment((RampSegmentType)obj);
            }
            else if (obj as RampSlopeSegmentType != null)
            {
                return parseSignalSegment((RampSlopeSegmentType)obj);
            }
            else if (obj as SawSegmentType != null)
            {
                return parseSignalSegment((SawSegmentType)obj);
            }
            else if (obj as PulseSegmentType != null)
            {
                return parseSignalSegment((PulseSegmentType)obj);
            }
            else if (obj as ExpSegmentType != null)
            {
                return parseSignalSegment((ExpSegmentType)obj);
            }
            else if (obj as SineSegmentType != null)
            {
                return parseSignalSegment((SineSegmentType)obj);
            }
            else if (obj as IdleSegmentType != null)
            {
                return parseSignalSegment((IdleSegmentType)obj);
            }
            else if (obj as NoiseSegmentType != null)
            {
                return parseSignalSegment((NoiseSegmentType)obj);
            }
            else if (obj as SignalValueSegmentType != null)
            {
                return parseSignalSegment((SignalValueSegmentType)obj);
            }

            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Only ConstSymbolType is converted; StringSymbolType throws with "Only ConstSymbol is
        /// supported", and any other type, including null, throws NotImplementedException.
        /// </summary>
        global::ASAM.XIL.Interfaces.Testbench.Common.Symbol.ISymbol parseSymbol(SymbolType symbolType)
        {
            ConstSymbolType constSymbolType = symbolType as ConstSymbolType;
            if (constSymbolType != null)
            {
                ConstSymbol symbol = new ConstSymbol();
                // The expression is the text form of the stored value, so later stages receive
                // strings rather than numbers.
                symbol.Expression = constSymbolType.Value.ToString();

                return symbol;
            }

            if (symbolType as StringSymbolType != null)
            {
                throw new System.NotImplementedException("Only ConstSymbol is supported");
            }

            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Picks a path in three steps, each later match overriding an earlier one, then requires
        /// the result to be an existing file.
        /// </summary>
        string GetAbsolutePath(string dir, string fileName)
        {
            // If fileName names an existing directory, fullname becomes that directory's full
            // path, which then fails the final File.Exists check unless the combined path below
            // matches.
            DirectoryInfo directoryInfo = new DirectoryInfo(fileName);

            string fullname = fileName;
            if (directoryInfo.Exists)
            {
                fullname = directoryInfo.FullName;
            }

            // A file next to the STI file wins: with dir "C:\sti" and fileName "a.mat", an
            // existing "C:\sti\a.mat" is returned; otherwise fileName is kept and checked as
            // given.
            if (File.Exists(dir + "\\" + fileName))
            {
                fullname = dir + "\\" + fileName;
            }

            // Both an absolute fileName and one relative to the process working directory end up
            // checked here; if no file exists the FileNotFoundException message includes the path
            // tried.
            if (!File.Exists(fullname))
            {
                throw new FileNotFoundException("Reference file not found:" + fullname);
            }

            return fullname;
        }
    }
}

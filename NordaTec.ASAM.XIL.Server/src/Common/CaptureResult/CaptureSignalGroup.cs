/*
 * Collects time-stamped samples for a fixed set of variables. The constructor creates one empty
 * typed vector per variable description. AddSample then appends a timestamp to the shared time
 * vector and each supplied scalar to its variable's vector, and the getters return those vectors.
 * AddSample finds a vector through the dictionary's key equality, while GetScalarSignalValues
 * compares variable names only. Timestamps are offered only as physical values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.CaptureResult;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.CompuMethod;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
using TorveVia.Interface;
using NordaTec.ASAM.XIL.Server.Common.VariableRef;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using NordaTec.ASAM.XIL.Server.Common.Capturing;
using System.Diagnostics;
using System.Reflection;


namespace NordaTec.ASAM.XIL.Server.Common.CaptureResult
{
    public class CaptureSignalGroup : ICaptureSignalGroup
    {
        private readonly IList<IVariableInfo> signalInfos;
        private readonly string name = string.Empty;
        /// <summary>
        /// Each vector's element type is fixed by the variable's physical data type and must match
        /// the scalars later added for it.
        /// </summary>
        private readonly Dictionary<IVariableRef, IVectorValue> valueVectors = new Dictionary<IVariableRef, IVectorValue>();
        /// <summary>
        /// Gains one entry per AddSample call; a variable's vector has the same length only if
        /// every sample supplied a value for it.
        /// </summary>
        private readonly FloatVectorValue timeVector = new FloatVectorValue(Array.Empty<double>());

        public CaptureSignalGroup(string name, IList<IVariableInfo> signalInfos)
        {
            this.name = name;
            this.signalInfos = signalInfos;

            VariableRefFactory variableRefFactory = new VariableRefFactory();

            foreach (IVariableInfo variableInfo in signalInfos)
            {
                IVectorValue valueVector;

                // For example, an eFLOAT variable gets an empty FloatVectorValue of doubles; any
                // element type outside these five cases stops construction with
                // InvalidOperationException.
                switch (variableInfo.GetDataTypeInfo(ValueRepresentation.ePhysicalValue).ElementType)
                {
                    case PrimitiveDataType.eBOOLEAN:
                        valueVector = new BooleanVectorValue(Array.Empty<bool>());
                        break;

                    case PrimitiveDataType.eINTEGER:
                        valueVector = new IntVectorValue(Array.Empty<long>());
                        break;

                    case PrimitiveDataType.eUNSIGNEDINTEGER:
                        valueVector = new UintVectorValue(Array.Empty<ulong>());
                        break;

                    case PrimitiveDataType.eFLOAT:
                        valueVector = new FloatVectorValue(Array.Empty<double>());
                        break;

                    case PrimitiveDataType.eSTRING:
                        valueVector = new StringVectorValue(Array.Empty<string>());
                        break;

                    default:
                        throw new InvalidOperationException("Unexpected element type.");
                }

                valueVector.Attributes = new global::ASAM.XIL.Implementation.Testbench.Common.ValueContainer.Attributes()
                {
                    Name = variableInfo.Name
                };

                // The key is a new generic reference built from the variable name in physical
                // representation; Dictionary.Add throws ArgumentException if an equal key is
                // already present.
                IGenericVariableRef variableRef = variableRefFactory.CreateGenericVariableRef(variableInfo.Name, ValueRepresentation.ePhysicalValue);
          
                this.valueVectors.Add(variableRef, valueVector);
            }
        }

        public ulong Length
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public IList<IVariableInfo> SignalInfos
        {
            get
            {
                return this.signalInfos;
            }
        }

        public ICompuMethod TimestampCompuMethod
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string TimestampUnit
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IReadOnlyList<IVariableRef> VariableRefs
        {
            get
            {
                // A new list of the keys is built on each call.
                return this.valueVectors.Keys.ToList();
            }
        }

        public void AddSample(double time, IDictionary<IVariableRef, IScalarValue> values)
        {
            // The timestamp is appended first, so if a later key lookup or cast throws, the time
            // vector ends up one entry longer than the value vectors.
            this.timeVector.Value.Add(time);

            // Example: time 0.1 with a single FloatValue 12.5 for speed appends 0.1 to the time
            // vector and 12.5 to speed's vector; variables absent from values get nothing for this
            // sample.
            foreach (IVariableRef variableInfo in values.Keys)
            {
                IScalarValue scalarVal = values[variableInfo];
                IVectorValue vectorVal = this.valueVectors[variableInfo];

                // The case is chosen from the scalar's ElementType, and both casts must then
                // succeed, or InvalidCastException is thrown; scalars with any other element type
                // are skipped.
                switch (scalarVal.ElementType)
                {
                    case PrimitiveDataType.eBOOLEAN:
                        ((BooleanVectorValue)vectorVal).Value.Add(((BooleanValue)scalarVal).Value);
                        break;

                    case PrimitiveDataType.eINTEGER:
                        ((IntVectorValue)vectorVal).Value.Add(((IntValue)scalarVal).Value);
                        break;

                    case PrimitiveDataType.eUNSIGNEDINTEGER:
                        ((UintVectorValue)vectorVal).Value.Add(((UintValue)scalarVal).Value);
                        break;

                    case PrimitiveDataType.eFLOAT:
                        ((FloatVectorValue)vectorVal).Value.Add(((FloatValue)scalarVal).Value);
                        break;

                    case PrimitiveDataType.eSTRING:
                        ((StringVectorValue)vectorVal).Value.Add(((StringValue)scalarVal).Value);
                        break;
                }
            }
        }

        public IVectorValue GetScalarSignalValues(IVariableRef variableRef)
        {
            // Writes the method name to the trace listeners before any lookup.
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            if (TryGetValueVectorValue(variableRef, out IVectorValue value))
            {
                return value;
            }

            // The null-conditional operator keeps the message from failing on a null reference,
            // which can reach this line only when the group holds no variables.
            throw new KeyNotFoundException(string.Format("The specified variableRef key was not found: {0}", variableRef?.VariableName));
        }

        public IList<IBaseValue> GetSignalValues(IVariableRef variableRef)
        {
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            throw new NotImplementedException();
        }

        public ICaptureSignalGroup GetSliceByIndexRange(long startIndex, long endIndex)
        {
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            throw new NotImplementedException();
        }

        public ICaptureSignalGroup GetSliceByTimeRange(double startTime, double endTime)
        {
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            throw new NotImplementedException();
        }

        public PrimitiveDataType GetTimestampDataType(ValueRepresentation representation)
        {
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            throw new NotImplementedException();
        }

        public IVectorValue GetTimestamps(ValueRepresentation representation)
        {
            Trace.TraceInformation("Calling " + MethodBase.GetCurrentMethod().Name);
            // Any representation other than physical raises the info-not-available error.
            if (representation != ValueRepresentation.ePhysicalValue)
            {
                throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_INFO_NOT_AVAILABLE("ValueRepresentation.ePhysicalValue");
            }

            return this.timeVector;
        }

        private bool TryGetValueVectorValue(IVariableRef variableRef, out IVectorValue valueVectorValue)
        {
            valueVectorValue = null;
            // A linear scan that returns the first vector whose key name equals the requested name
            // under ordinal, case-sensitive string comparison.
            foreach (var item in this.valueVectors)
            {
                if (item.Key.VariableName == variableRef.VariableName)
                {
                    valueVectorValue = item.Value;
                    return true;
                }
            }

            return false;
        }
    }
}

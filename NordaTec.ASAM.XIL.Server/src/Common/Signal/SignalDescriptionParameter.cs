/*
 * Describes a named scalar input parameter for signal descriptions that always reports the FLOAT64
 * type and carries a default value. Type, parameter kind and sizes come from fixed getters. The
 * type metadata object is built once per instance in the parameterless constructor, which the
 * three-argument constructor chains to.
 */
using System;
using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.Script.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

namespace NordaTec.ASAM.XIL.Server.Common.Signal
{
    public class SignalDescriptionParameter : global::ASAM.XIL.Interfaces.Testbench.Common.Signal.ISignalDescriptionParameter
    {
        #region ISignalDescriptionParameter Members

        private DataTypeInfo m_dataTypeInfo;

        public SignalDescriptionParameter()
        {
            // Built once here, so every read of DataTypeInfo returns the same object.
            m_dataTypeInfo = new DataTypeInfo(ContainerDataType.enumVALUE, PrimitiveDataType.enumFLOAT64, 0, 0);
        }

        /// <summary>
        /// Chains to this() so the type metadata exists first; name and description are stored as
        /// passed, without validation.
        /// </summary>
        public SignalDescriptionParameter(string name, string description, double defaultValue)
            : this()
        {
            this.Name = name;
            this.Description = description;
            m_defaultValue = defaultValue;
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType DataType
        {
            get { return global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum.DataType.enumFLOAT64; }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.IDataTypeInfo DataTypeInfo
        {
            get { return m_dataTypeInfo; }
        }

        public global::ASAM.XIL.Interfaces.Testbench.Common.Script.Enum.ScriptParameterType Type
        {
            get { return ScriptParameterType.enumINPUT; }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Both sizes report 0, which matches the scalar value container declared for the type
        /// metadata.
        /// </summary>
        public ulong XSize
        {
            get { return 0; }
        }

        public ulong YSize
        {
            get { return 0; }
        }

        #endregion

        /// <summary>
        /// Only the three-argument constructor sets this field; the parameterless constructor
        /// leaves it at 0.
        /// </summary>
        private double m_defaultValue;

        /// <summary>
        /// Read through a method rather than a property, so there is no way to change the default
        /// after construction.
        /// </summary>
        public double getDefaultValue()
        {
            return m_defaultValue;
        }
    }
} //namespace

/*
 * Describes a variable for the XIL interfaces by its name, value, unit info and data type info.
 * The data type info is built once in a constructor, either from a sample value or from the
 * MAPort's own variable info, and GetDataTypeInfo returns it for every representation. The CSV
 * capture reader builds instances with a float zero as the value.
 */
using System;
using System.Collections.Generic;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;

namespace NordaTec.ASAM.XIL.Server.Common.MetaInfo
{
    public class VariableInfo : IVariableInfo
    {
        private IDataTypeInfo dataTypeInfo;
        /// <summary>
        /// Set only by the name-and-value constructor; it keeps the value passed in even after Data
        /// is replaced through its setter.
        /// </summary>
        public readonly IBaseValue Init;

        public IBaseValue Data { get; set; }
        /// <summary>
        /// Every instance starts with a unit info whose element unit is null; only the MAPort
        /// constructor replaces it.
        /// </summary>
        public IUnitInfo UnitInfo { get; set; } = new UnitInfo
        {
            ElementUnit = null
        };

        /// <summary>
        /// Leaves name, data and data type info unset, so GetDataTypeInfo returns null.
        /// </summary>
        public VariableInfo()
        {
        }

        public VariableInfo(string name, IBaseValue data)
        {
            Name = name;
            Data = data;
            Init = data;
            dataTypeInfo = new DataTypeInfo(data);
        }

        /// <summary>
        /// Sets only the data type info; Name and Data stay null.
        /// </summary>
        public VariableInfo(IBaseValue data)
        {
            dataTypeInfo = new DataTypeInfo(data);
        }

        internal VariableInfo(TorveVia.Interface.MAPort.IADXMAPortVariableInfo variableInfo)
        {
            Name = variableInfo.Name;
            dataTypeInfo = new DataTypeInfo(variableInfo.DataTypeInfo);
            // The unit is read only when the MAPort info is a MAPortVariableInfo. For any other
            // implementation, or when its unit info is missing, the element unit stays null.
            UnitInfo = new UnitInfo
            {
                ElementUnit = (variableInfo as global::TorveVia.MAPort.MAPortVariableInfo)?.UnitInfo?.Unit
            };
        }

        #region Implementation of IVariableInfo

        public string Name { get; set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public bool Readable { get; set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public bool Writeable { get; set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public ulong XSize { get; set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public ulong YSize { get; set; }

        [Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in the API documentation and the Programmer's Guide Appendix.", false)]
        public DataType DataType { get; set; }
        public string Description { get; set; }
        public IList<ValueRepresentation> AvailableRepresentations { get; set; }
        public ICompuMethodInfo CompuMethodInfo { get; set; }

        public IDataTypeInfo GetDataTypeInfo(ValueRepresentation representation)
        {
            return dataTypeInfo;
        }

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException when Data is not a T.
        /// </summary>
        public T GetData<T>() where T : IBaseValue
        {
            return (T) Data;
        }

        #endregion
    }
}

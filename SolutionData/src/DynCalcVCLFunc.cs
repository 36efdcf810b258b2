using System;

namespace SolutionData
{
    /// <summary>
    /// Immutable description of one VCL function offered to calculations: its name, display
    /// prototype and description text.
    /// </summary>
    public class DynCalcVCLFunc
    {
        #region "Class data members"
        private String _strName;
        private String _strProtoType;
        private String _strDescr;
        #endregion

        /// <summary>
        /// Constructor, stores off the function name, return @value and description for VCL module access
        /// </summary>
        /// <param name="name">Name of function</param>
        /// <param name="prototype">Prototype/format of return @value for display</param>
        /// <param name="descr">Description of function</param>
        public DynCalcVCLFunc(String name, String prototype, String descr)
        {
            _strName = name;
            _strProtoType = prototype;
            _strDescr = descr;
        }


        /// <summary>
        /// Name property for function
        /// </summary>
        public String Name
        {
            get
            {
                return _strName;
            }
        }

        /// <summary>
        /// Prototype property for function
        /// </summary>
        public String Prototype
        {
            get
            {
                return _strProtoType;
            }
        }

        /// <summary>
        /// Description property for function
        /// </summary>
        public String Description
        {
            get
            {
                return _strDescr;
            }
        }
    }
}

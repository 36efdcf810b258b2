using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;

namespace NordaTec.ASAM.XIL.Server.Common.VariableRef
{
    /// <summary>
    /// This class implements the IGenericVariableRef interface: a variable given by its name.
    /// </summary>
    public class GenericVariableRef : IGenericVariableRef
    {
        /// <param name="variableName">Name of the variable; its physical value is meant.</param>
        public GenericVariableRef(string variableName)
            : this(variableName, ValueRepresentation.ePhysicalValue)
        {
        }

        public GenericVariableRef(string variableName, ValueRepresentation representation)
        {
            this.VariableName = variableName;
            this.ValueRepresentation = representation;
        }

        public string VariableName { get; }

        public ValueRepresentation ValueRepresentation { get; }
    }
}

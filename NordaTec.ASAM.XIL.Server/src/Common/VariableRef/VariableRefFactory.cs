/*
 * Creates generic variable references, either one name at a time or one reference per name in a
 * list, each with the given representation.
 */
using System.Collections.Generic;
using System.Linq;

using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;


namespace NordaTec.ASAM.XIL.Server.Common.VariableRef
{
    /// <summary>
    /// This class implements methods to create variable references.
    /// </summary>
    public class VariableRefFactory : IVariableRefFactory
    {
        public IGenericVariableRef CreateGenericVariableRef(string variableName, ValueRepresentation representation)
        {
            return new GenericVariableRef(variableName, representation);
        }

        public IList<IGenericVariableRef> CreateGenericVariableRefs(IList<string> variableNames, ValueRepresentation representation)
        {
            // The output keeps the input order and its count. Duplicate names yield separate
            // references, an empty list yields an empty list, and a null list throws from LINQ.
            return (from varName in variableNames
                    select new GenericVariableRef(varName, representation)).ToList<IGenericVariableRef>();
        }
    }
}

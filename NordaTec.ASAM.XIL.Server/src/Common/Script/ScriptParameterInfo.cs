using ASAM.XIL.Interfaces.Testbench.Common.Script;
using ASAM.XIL.Interfaces.Testbench.Common.Script.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.Script
{
    /// <summary>
    /// This class implements the IScriptParameterInfo interface: name, direction and default value
    /// of a script parameter.
    /// </summary>
    public class ScriptParameterInfo : IScriptParameterInfo
    {
        public ScriptParameterInfo(string name, ScriptParameterType type, IBaseValue defaultValue)
        {
            this.Name = name;
            this.Type = type;
            this.DefaultValue = defaultValue;
        }

        public string Name { get; }

        public ScriptParameterType Type { get; }

        public IBaseValue DefaultValue { get; }
    }
}

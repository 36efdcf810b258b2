/*
 * Describes one ECUM port variable: the name and value container go to the base VariableInfo,
 * while readable and writeable flags fixed at construction decide access. IsReadable and
 * IsWriteable combine each flag with the current port state, so a Dead port denies all access.
 */
using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.ECUMPort;
using ASAM.XIL.Interfaces.Testbench.ECUMPort.Enum;
using System;
using System.Collections.Generic;

namespace NordaTec.ASAM.XIL.Server.ECUMPort
{
    public class ECUMPortVariableInfo : VariableInfo, IECUMPortVariableInfo
    {
        /// <summary>
        /// Constructor of type ECUMPortVariableInfo
        /// </summary>
        /// <param name="name">The full path name of the variable</param>
        /// <param name="data">The variable's value container</param>
        public ECUMPortVariableInfo(string name, IBaseValue data, bool readable = true, bool writeable = true)
            : base(name, data)
        {
            this.readable = readable;
            this.writeable = writeable;
        }

        /// <summary>
        /// Every instance gets its own new list holding the same two task names, whatever the
        /// variable.
        /// </summary>
        public IList<string> AvailableTasks { get; } = new List<string> { "Task_100ms", "Task_50ms" };

        private readonly bool readable;
        private readonly bool writeable;

        public bool IsReadable(ECUMPortState state)
        {
            return readable && (state != ECUMPortState.Dead);
        }

        public bool IsWriteable(ECUMPortState state)
        {
            return writeable && (state != ECUMPortState.Dead);
        }
    }
}

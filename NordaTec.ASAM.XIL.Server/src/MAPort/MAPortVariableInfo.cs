/*
 * Describes one MA port variable, built either from a bare value container or by copying an
 * IADXMAPortVariableInfo. Readable and Writeable are settable flags, and IsReadable and
 * IsWriteable combine them with the port state so that a Dead port denies all access.
 */
using TorveVia.Interface.MAPort;
using NordaTec.ASAM.XIL.Server.Common.MetaInfo;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using System;
using System.Collections.Generic;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class MAPortVariableInfo : VariableInfo, IMAPortVariableInfo
    {
        private bool readable;
        private bool writeable;

        /// <summary>
        /// Leaves Readable and Writeable false and AvailableTasks null, so such a variable reports
        /// no access in any state until the flags are set.
        /// </summary>
        public MAPortVariableInfo(IBaseValue data)
            : base(data)
        {
        }

        internal MAPortVariableInfo(IADXMAPortVariableInfo variableInfo)
            : base(variableInfo)
        {
            // AvailableTasks has no setter, so the list taken here stays for the object's
            // lifetime.
            AvailableTasks = variableInfo.AvailableTasks;
            Readable = variableInfo.Readable;
            Writeable = variableInfo.Writeable;
        }

        public IList<string> AvailableTasks { get; }

        public bool Readable
        {
            get => readable;
            set => readable = value;
        }

        public bool Writeable
        {
            get => writeable;
            set => writeable = value;
        }

        public bool IsReadable(MAPortState state)
        {
            return readable && (state != MAPortState.Dead);
        }

        public bool IsWriteable(MAPortState state)
        {
            return writeable && (state != MAPortState.Dead);
        }
    }
}

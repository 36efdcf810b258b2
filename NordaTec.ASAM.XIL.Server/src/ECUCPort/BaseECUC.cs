/*
 * Holds the ECU-C port configuration (an A2L path and an image path) and per-variable access info
 * whose readable and writeable flags are combined with the port state.
 */
namespace NordaTec.ASAM.XIL.Server.ECUCPort
{
    #region using

    using global::ASAM.XIL.Interfaces.Testbench.ECUCPort;
    using global::ASAM.XIL.Interfaces.Testbench.ECUCPort.Enum;
    using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
    using Common.MetaInfo;

    #endregion

    public class ECUCPortConfig : PortConfig, IECUCPortConfig
    {
        public string A2LFile { get; set; }
        public string ImageFile { get; set; }
    }

    public class ECUCPortVariableInfo : VariableInfo, IECUCPortVariableInfo
    {
        private readonly bool readable;
        private readonly bool writeable;

        public ECUCPortVariableInfo(string name, IBaseValue data, bool readable = true, bool writeable = true) : base(name, data)
        {
            this.readable = readable;
            this.writeable = writeable;
        }

        /// <summary>
        /// Access needs both the flag and a state other than Created; for example, readable true in
        /// Created still gives false, as does readable false in any state.
        /// </summary>
        public bool IsReadable(ECUCPortState state)
        {
            return this.readable && !(state == ECUCPortState.Created);
        }

        public bool IsWriteable(ECUCPortState state)
        {
            return this.writeable && !(state == ECUCPortState.Created);
        }
    }
}

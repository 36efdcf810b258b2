/*
 * Extends the base driver configuration with MA port options: after a successful base load it
 * marks the target as the MA port, reads whether to launch at port configuration and, if so, which
 * process to exit at port termination.
 */
using System;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.calneNixCommon;
using System.Text;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class VendorConfig : CalneNixConfiguration, global::ASAM.XIL.Interfaces.Testbench.IVendorSpecificConfiguration
    {
        public bool LaunchiTestFlag { get; private set; } = false;
        private const string k_option_LaunchAtPortConfig = "LaunchAtPortConfig";
        private const string k_option_ExitProcAtPortTerm = "ExitProcAtPortTerm";
        public string ExitProcName { get; private set; } = String.Empty;

        public override bool LoadConfiguration(string configPath, string driverName)
        {
            bool result = base.LoadConfiguration(configPath, driverName);
            if (result)
            {
                PortNum = TargetPortEnum.MAPort;
                StringBuilder driverReturnValue = new StringBuilder(32);
                // The text read must be true or false in any case, or Boolean.Parse throws
                // FormatException out of LoadConfiguration.
                Model.ImportedAPI.INIReadEx("", k_option_LaunchAtPortConfig, false.ToString(), driverReturnValue, driverReturnValue.Capacity, null);
                LaunchiTestFlag = Boolean.Parse(driverReturnValue.ToString());
                if (LaunchiTestFlag)
                {
                    // The same buffer is reused for the second option; ExitProcName stays empty
                    // when launching is off, and a failed base load leaves both properties and
                    // PortNum untouched.
                    Model.ImportedAPI.INIReadEx("", k_option_ExitProcAtPortTerm, string.Empty, driverReturnValue, driverReturnValue.Capacity, null);
                    ExitProcName = driverReturnValue.ToString();
                }
            }
            return result;
        }  
    }
}

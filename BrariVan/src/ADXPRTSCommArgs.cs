/*
 * Turns a command-line argument array into one ADXPRTSCommArgs object that holds the flags, log
 * level, dialog mode and driver names the rest of the program reads. The static GetADXPRTSCommArgs
 * walks the arguments once, left to right, and matches each token case-insensitively against the
 * switch names, most of which have a long and a short alias. Switches that take a value read the
 * following token and move the loop index past it. Tokens that match no switch are kept only at
 * position 0 (config driver path) or position 1 (driver name).
 */
using TorveVia.Interface.Enum.Log;
using Model;
using System;

namespace BrariVan
{
    public class ADXPRTSCommArgs
    {
        /// <summary>
        /// This driver name is the default DrvName, and when it is given as the second argument in
        /// any letter case it also turns on AllFlag.
        /// </summary>
        private const string k_drivername_All = "all";

        public bool AllFlag { get; private set; } = false;
        public string ConfigDrvPath { get; private set; } = string.Empty;
        /// <summary>
        /// Defaults to "all" without setting AllFlag, so AllFlag becomes true only through /all,
        /// /displaymappingall or an explicit "all" second argument.
        /// </summary>
        public string DrvName { get; private set; } = k_drivername_All;
        public bool HelpFlag { get; private set; } = false;
        /// <summary>
        /// Keeps the enum's default value unless /dialogmode or /mode is followed by a name or
        /// number that parses.
        /// </summary>
        public MappingForm.DialogModeEnum DialogMode { get; private set; }
        public bool DisplayMappingFlag { get; private set; } = false;
        public bool DisplayDataLogFlag { get; private set; } = false;
        public bool DisplayDataStoreFlag { get; private set; } = false;
        public bool DisplayCANMoniFlag { get; private set; } = false;
        public bool DisplayRelayFlag { get; private set; } = false;
        public bool DisplayRemappingFlag { get; private set; } = false;
        public bool DisplayFolderXferFlag { get; private set; } = false;
        public bool UpdateModelFlag { get; set; } = false;
        public bool UpdateCheckFlag { get; private set; } = false;
        /// <summary>
        /// Stays 0 when no /l or /loglevel option is given.
        /// </summary>
        public uint ULogLevel { get; private set; }
        public string TargetDrvName { get; private set; } = string.Empty;
        public bool Silent { get; private set; } = false;
        public bool DebugMode { get; private set; } = false;
        /// <summary>
        /// Any display, update or check option sets this, marking the tool form of the command
        /// line; /all, /l, /s, /d, /dialogmode and /target leave it unchanged.
        /// </summary>
        internal bool IsTool { get; private set; } = false;

        public ADXPRTSCommArgs()
        {
        }

        /// <summary>
        /// parse arguments
        /// </summary>
        /// <param name="args">arguments</param>
        /// <returns></returns>
        /// <remarks>
        /// arguments spec
        ///   (1) default: ADXPRTSCommTool.exe Driver-Path DriverName [/d] [/dialogmode Value] [/l LogLevel] [/s] [/displaymapping] [/displaydatalog] [/displaydatastore] [/displaycanmonitor] [/displayrelaypanel]
        ///   (2) tool   : ADXPRTSCommTool.exe {/?|/mapping|/datalog|/datastore|/can|/relay} [/d] [/l LogLevel]
        /// </remarks>
        public static ADXPRTSCommArgs GetADXPRTSCommArgs(string[] args)
        {
            // Each call builds a fresh instance, so flags never carry over from an earlier parse.
            ADXPRTSCommArgs oADXPRTSCommArgs = new ADXPRTSCommArgs();
            string strArg = string.Empty;

            for (int i = 0; i < args.Length; i++)
            {
                strArg = args[i];

                // Lower-casing lets every switch match regardless of case, so "/SILENT" and
                // "/Silent" both reach the silent case.
                switch (strArg.ToLower())
                {
                    case "/?":
                        oADXPRTSCommArgs.HelpFlag = true;
                        break;
                    case "/dialogmode":
                    case "/mode":
                        // The pre-increment takes the next token as the value even when parsing
                        // fails, so in "/mode xyz" the "xyz" is skipped and not treated as a
                        // positional argument; the true argument makes the enum name match
                        // case-insensitive.
                        if (Enum.TryParse(args[++i], true, out MappingForm.DialogModeEnum dialogmode))
                        {
                            oADXPRTSCommArgs.DialogMode = dialogmode;
                        }
                        break;
                    case "/displaymapping":
                    case "/mapping":
                        oADXPRTSCommArgs.DisplayMappingFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displaydatalog":
                    case "/datalog":
                        oADXPRTSCommArgs.DisplayDataLogFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displaydatastore":
                    case "/datastore":
                        oADXPRTSCommArgs.DisplayDataStoreFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displaycanmonitor":
                    case "/can":
                        oADXPRTSCommArgs.DisplayCANMoniFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displayrelaypanel":
                    case "/relay":
                        oADXPRTSCommArgs.DisplayRelayFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displayremapping":
                    case "/remapping":
                        oADXPRTSCommArgs.DisplayRemappingFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displaydirxfer":
                    case "/dirxfer":
                        oADXPRTSCommArgs.DisplayFolderXferFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/updatemodel":
                    case "/update":
                        oADXPRTSCommArgs.UpdateModelFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/check":
                    case "/updatecheck":
                        oADXPRTSCommArgs.UpdateCheckFlag = true;
                        oADXPRTSCommArgs.IsTool = true;
                        break;
                    case "/displaymappingall":
                    case "/all":
                        oADXPRTSCommArgs.AllFlag = true;
                        break;
                    case "/l":
                    case "/loglevel":
                        var loglevel = Convert.ToUInt32(LogLevel.Error);
                        // ULogLevel is assigned only when parsing succeeds, so a bad value leaves
                        // it as it was, and a later valid /l overrides an earlier one.
                        if (uint.TryParse(args[++i], out loglevel))
                        {
                            oADXPRTSCommArgs.ULogLevel = loglevel;
                        }
                        break;
                    case "/target":
                    case "/targetdrvname":
                        // Takes the following token as it stands, with no check that it names a
                        // driver.
                        oADXPRTSCommArgs.TargetDrvName = args[++i];
                        break;
                    case "/s":
                    case "/silent":
                        oADXPRTSCommArgs.Silent = true;
                        break;
                    case "/d":
                    case "/debug":
                        oADXPRTSCommArgs.DebugMode = true;
                        break;
                    default:
                        // Position is the raw index in args and counts switches too: for "C:\drv
                        // MyDrv /s" both the path and the name are set, but for "/d C:\drv" the
                        // path lands in DrvName because it sits at index 1, and ConfigDrvPath
                        // stays empty.
                        if (i == 0)
                        {
                            oADXPRTSCommArgs.ConfigDrvPath = strArg;
                        }
                        else if (i == 1)
                        {
                            oADXPRTSCommArgs.DrvName = strArg;

                            if (oADXPRTSCommArgs.DrvName.Equals(k_drivername_All, StringComparison.OrdinalIgnoreCase))
                            {
                                oADXPRTSCommArgs.AllFlag = true;
                            }
                        }
                        // Unrecognised tokens at index 2 or later reach this point and are
                        // ignored.
                        break;
                }
            }

            return oADXPRTSCommArgs;
        }
    }
}

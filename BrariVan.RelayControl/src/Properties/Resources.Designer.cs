namespace BrariVan.RelayControl.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrariVan.RelayControl.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Msg_EndRelayControlMethod {
            get {
                return ResourceManager.GetString("Msg_EndRelayControlMethod", resourceCulture);
            }
        }
        
        internal static string Msg_ExceptionRelayControlMethod {
            get {
                return ResourceManager.GetString("Msg_ExceptionRelayControlMethod", resourceCulture);
            }
        }
        
        internal static string Msg_StartRelayControlMethod {
            get {
                return ResourceManager.GetString("Msg_StartRelayControlMethod", resourceCulture);
            }
        }
        
        internal static string RelayControl_AskOverwrite {
            get {
                return ResourceManager.GetString("RelayControl_AskOverwrite", resourceCulture);
            }
        }
        
        internal static string RelayControl_CANResistance_120OHM {
            get {
                return ResourceManager.GetString("RelayControl_CANResistance_120OHM", resourceCulture);
            }
        }
        
        internal static string RelayControl_CANResistance_60OHM {
            get {
                return ResourceManager.GetString("RelayControl_CANResistance_60OHM", resourceCulture);
            }
        }
        
        internal static string RelayControl_CANResistance_Open {
            get {
                return ResourceManager.GetString("RelayControl_CANResistance_Open", resourceCulture);
            }
        }
        
        internal static string RelayControl_ExecutePanel_Error_CancelSetting {
            get {
                return ResourceManager.GetString("RelayControl_ExecutePanel_Error_CancelSetting", resourceCulture);
            }
        }
        
        internal static string RelayControl_ExportFileDialogTitle_Power {
            get {
                return ResourceManager.GetString("RelayControl_ExportFileDialogTitle_Power", resourceCulture);
            }
        }
        
        internal static string RelayControl_ExportFileDialogTitle_Relay {
            get {
                return ResourceManager.GetString("RelayControl_ExportFileDialogTitle_Relay", resourceCulture);
            }
        }
        
        internal static string RelayControl_FileDialogFilter_Power {
            get {
                return ResourceManager.GetString("RelayControl_FileDialogFilter_Power", resourceCulture);
            }
        }
        
        internal static string RelayControl_FileDialogFilter_Relay {
            get {
                return ResourceManager.GetString("RelayControl_FileDialogFilter_Relay", resourceCulture);
            }
        }
        
        internal static string RelayControl_ImportFileDialogTitle_Power {
            get {
                return ResourceManager.GetString("RelayControl_ImportFileDialogTitle_Power", resourceCulture);
            }
        }
        
        internal static string RelayControl_ImportFileDialogTitle_Relay {
            get {
                return ResourceManager.GetString("RelayControl_ImportFileDialogTitle_Relay", resourceCulture);
            }
        }
        
        internal static string RelayControl_InputStatus_Disable {
            get {
                return ResourceManager.GetString("RelayControl_InputStatus_Disable", resourceCulture);
            }
        }
        
        internal static string RelayControl_InputStatus_Enable {
            get {
                return ResourceManager.GetString("RelayControl_InputStatus_Enable", resourceCulture);
            }
        }
    }
}

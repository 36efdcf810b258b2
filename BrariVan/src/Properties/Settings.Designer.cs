namespace BrariVan.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point TcNgiDataLogViewLocation {
            get {
                return ((global::System.Drawing.Point)(this["TcNgiDataLogViewLocation"]));
            }
            set {
                this["TcNgiDataLogViewLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point CANMonitorLocation {
            get {
                return ((global::System.Drawing.Point)(this["CANMonitorLocation"]));
            }
            set {
                this["CANMonitorLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1048, 501")]
        public global::System.Drawing.Size CANMonitorClientSize {
            get {
                return ((global::System.Drawing.Size)(this["CANMonitorClientSize"]));
            }
            set {
                this["CANMonitorClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("870")]
        public int CANMonitorSplitterDistance {
            get {
                return ((int)(this["CANMonitorSplitterDistance"]));
            }
            set {
                this["CANMonitorSplitterDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1129, 573")]
        public global::System.Drawing.Size TcNgiDataLogViewClientSize {
            get {
                return ((global::System.Drawing.Size)(this["TcNgiDataLogViewClientSize"]));
            }
            set {
                this["TcNgiDataLogViewClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("667")]
        public int TcNgiDatalogSplitterDistance {
            get {
                return ((int)(this["TcNgiDatalogSplitterDistance"]));
            }
            set {
                this["TcNgiDatalogSplitterDistance"] = value;
            }
        }
    }
}

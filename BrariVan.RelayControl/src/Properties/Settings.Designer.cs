namespace BrariVan.RelayControl.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.7.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point ExecutePanelLocation {
            get {
                return ((global::System.Drawing.Point)(this["ExecutePanelLocation"]));
            }
            set {
                this["ExecutePanelLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("758, 441")]
        public global::System.Drawing.Size ExecutePanelSize {
            get {
                return ((global::System.Drawing.Size)(this["ExecutePanelSize"]));
            }
            set {
                this["ExecutePanelSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120, 120")]
        public global::System.Drawing.Point StatusLocation {
            get {
                return ((global::System.Drawing.Point)(this["StatusLocation"]));
            }
            set {
                this["StatusLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550, 431")]
        public global::System.Drawing.Size StatusSize {
            get {
                return ((global::System.Drawing.Size)(this["StatusSize"]));
            }
            set {
                this["StatusSize"] = value;
            }
        }
    }
}

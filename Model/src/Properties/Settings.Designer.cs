namespace Model.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point ImplicitMappingLocation {
            get {
                return ((global::System.Drawing.Point)(this["ImplicitMappingLocation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1030, 813")]
        public global::System.Drawing.Size ImplicitMappingClientSize {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingClientSize"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 327")]
        public global::System.Drawing.Size ImplicitMappingPane1Size {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingPane1Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 216")]
        public global::System.Drawing.Size ImplicitMappingPane2Size {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingPane2Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("418, 548")]
        public global::System.Drawing.Size ImplicitMappingPane3Size {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingPane3Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("274, 548")]
        public global::System.Drawing.Size ImplicitMappingPane4Size {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingPane4Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("994, 156")]
        public global::System.Drawing.Size ImplicitMappingPane5Size {
            get {
                return ((global::System.Drawing.Size)(this["ImplicitMappingPane5Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ImplicitShowAllPane {
            get {
                return ((bool)(this["ImplicitShowAllPane"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ImplicitShowBlock {
            get {
                return ((bool)(this["ImplicitShowBlock"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ImplicitShowPropInfo {
            get {
                return ((bool)(this["ImplicitShowPropInfo"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point ExplicitMappingLocation {
            get {
                return ((global::System.Drawing.Point)(this["ExplicitMappingLocation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1030, 813")]
        public global::System.Drawing.Size ExplicitMappingClientSize {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingClientSize"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 327")]
        public global::System.Drawing.Size ExplicitMappingPane1Size {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingPane1Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 216")]
        public global::System.Drawing.Size ExplicitMappingPane2Size {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingPane2Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("418, 548")]
        public global::System.Drawing.Size ExplicitMappingPane3Size {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingPane3Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("274, 548")]
        public global::System.Drawing.Size ExplicitMappingPane4Size {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingPane4Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("994, 156")]
        public global::System.Drawing.Size ExplicitMappingPane5Size {
            get {
                return ((global::System.Drawing.Size)(this["ExplicitMappingPane5Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExplicitShowAllPane {
            get {
                return ((bool)(this["ExplicitShowAllPane"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExplicitShowBlock {
            get {
                return ((bool)(this["ExplicitShowBlock"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExplicitShowPropInfo {
            get {
                return ((bool)(this["ExplicitShowPropInfo"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point ModelessMappingLocation {
            get {
                return ((global::System.Drawing.Point)(this["ModelessMappingLocation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1030, 813")]
        public global::System.Drawing.Size ModelessMappingClientSize {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingClientSize"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 327")]
        public global::System.Drawing.Size ModelessMappingPane1Size {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingPane1Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("292, 216")]
        public global::System.Drawing.Size ModelessMappingPane2Size {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingPane2Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("418, 548")]
        public global::System.Drawing.Size ModelessMappingPane3Size {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingPane3Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("274, 548")]
        public global::System.Drawing.Size ModelessMappingPane4Size {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingPane4Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("994, 156")]
        public global::System.Drawing.Size ModelessMappingPane5Size {
            get {
                return ((global::System.Drawing.Size)(this["ModelessMappingPane5Size"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ModelessShowAllPane {
            get {
                return ((bool)(this["ModelessShowAllPane"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ModelessShowBlock {
            get {
                return ((bool)(this["ModelessShowBlock"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ModelessShowPropInfo {
            get {
                return ((bool)(this["ModelessShowPropInfo"]));
            }
        }
        
        /// <summary>
        ///   マッピング中もマッピング編集ダイアログを表示するかどうかを保持する
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ImplicitDisplayMapEditWhenMapping {
            get {
                return ((bool)(this["ImplicitDisplayMapEditWhenMapping"]));
            }
        }
        
        /// <summary>
        ///   マッピング中もマッピング編集ダイアログを表示するかどうかを保持する
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ExplicitDisplayMapEditWhenMapping {
            get {
                return ((bool)(this["ExplicitDisplayMapEditWhenMapping"]));
            }
        }
        
        /// <summary>
        ///   マッピング中もマッピング編集ダイアログを表示するかどうかを保持する
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ModelessDisplayMapEditWhenMapping {
            get {
                return ((bool)(this["ModelessDisplayMapEditWhenMapping"]));
            }
        }
    }
}

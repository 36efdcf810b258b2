namespace TorveVia.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorveVia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: the model has more signals than the target takes ({0}: signals, {1}: maximum).
        /// </summary>
        internal static string ERROR_EXCEEDSIGNALCOUNT {
            get {
                return ResourceManager.GetString("ERROR_EXCEEDSIGNALCOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: more signals have a time history than the target takes ({0}: signals, {1}: maximum).
        /// </summary>
        internal static string ERROR_EXCEEDSIGNALHISTORYCOUNT {
            get {
                return ResourceManager.GetString("ERROR_EXCEEDSIGNALHISTORYCOUNT", resourceCulture);
            }
        }
    }
}

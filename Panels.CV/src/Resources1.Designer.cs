namespace Panels.CV {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen vorzunehmen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Panels.CV.Resources1", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenlookups, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AI_VISION {
            get {
                return ResourceManager.GetString("AI_VISION", resourceCulture);
            }
        }
        
        public static string DRIVER {
            get {
                return ResourceManager.GetString("DRIVER", resourceCulture);
            }
        }
        
        public static string DRIVER_DESCRIPTION {
            get {
                return ResourceManager.GetString("DRIVER_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string ERROR_CANT_CONNECT {
            get {
                return ResourceManager.GetString("ERROR_CANT_CONNECT", resourceCulture);
            }
        }
        
        public static string ERROR_COULDNT_CAPTURE {
            get {
                return ResourceManager.GetString("ERROR_COULDNT_CAPTURE", resourceCulture);
            }
        }
        
        public static string ERROR_DRIVER_HASNT_CONNECTED {
            get {
                return ResourceManager.GetString("ERROR_DRIVER_HASNT_CONNECTED", resourceCulture);
            }
        }
        
        public static string ERROR_DRIVER_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_DRIVER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERROR_GENERIC {
            get {
                return ResourceManager.GetString("ERROR_GENERIC", resourceCulture);
            }
        }
        
        public static string ERROR_INVALID_CONFIGRATION {
            get {
                return ResourceManager.GetString("ERROR_INVALID_CONFIGRATION", resourceCulture);
            }
        }
        
        public static string ERROR_NO_DEVICE {
            get {
                return ResourceManager.GetString("ERROR_NO_DEVICE", resourceCulture);
            }
        }
        
        public static string OUTPUT_ANGLE {
            get {
                return ResourceManager.GetString("OUTPUT_ANGLE", resourceCulture);
            }
        }
        
        public static string OUTPUT_COLOR {
            get {
                return ResourceManager.GetString("OUTPUT_COLOR", resourceCulture);
            }
        }
        
        public static string OUTPUT_ERROR {
            get {
                return ResourceManager.GetString("OUTPUT_ERROR", resourceCulture);
            }
        }
        
        public static string OUTPUT_SETPOINT {
            get {
                return ResourceManager.GetString("OUTPUT_SETPOINT", resourceCulture);
            }
        }
        
        public static string OUTPUT_STATE {
            get {
                return ResourceManager.GetString("OUTPUT_STATE", resourceCulture);
            }
        }
        
        public static string PREVIEW_NOT_STARTED {
            get {
                return ResourceManager.GetString("PREVIEW_NOT_STARTED", resourceCulture);
            }
        }
        
        public static string SHOWCHANNELS {
            get {
                return ResourceManager.GetString("SHOWCHANNELS", resourceCulture);
            }
        }
        
        public static string SHOWCHANNELS_DESCRIPTION {
            get {
                return ResourceManager.GetString("SHOWCHANNELS_DESCRIPTION", resourceCulture);
            }
        }
    }
}

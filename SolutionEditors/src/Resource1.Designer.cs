namespace SolutionEditors {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource1() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolutionEditors.Resource1", typeof(Resource1).Assembly);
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
        
        internal static string CONNECTOR {
            get {
                return ResourceManager.GetString("CONNECTOR", resourceCulture);
            }
        }

        internal static string EDIT_PYTHON_SCRIPT {
            get {
                return ResourceManager.GetString("EDIT_PYTHON_SCRIPT", resourceCulture);
            }
        }

        internal static string ERR_CANBUS_SOURCE_SIG_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_CANBUS_SOURCE_SIG_NOT_FOUND", resourceCulture);
            }
        }

        internal static string ERR_DYNACALC_ELSEIF {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_ELSEIF", resourceCulture);
            }
        }

        internal static string ERR_DYNACALC_MULTI_IFS {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_MULTI_IFS", resourceCulture);
            }
        }

        internal static string ERR_DYNACALC_NO_CALCULATION {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_NO_CALCULATION", resourceCulture);
            }
        }

        internal static string ERR_DYNACALC_NO_ELSE_CALCULATION {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_NO_ELSE_CALCULATION", resourceCulture);
            }
        }

        internal static string ERR_DYNACALC_NO_RESULT_CHAN {
            get {
                return ResourceManager.GetString("ERR_DYNACALC_NO_RESULT_CHAN", resourceCulture);
            }
        }

        internal static string ERR_DYNCALC_TOO_LONG {
            get {
                return ResourceManager.GetString("ERR_DYNCALC_TOO_LONG", resourceCulture);
            }
        }

        internal static string ERR_ECOMBINER_PRIORITY {
            get {
                return ResourceManager.GetString("ERR_ECOMBINER_PRIORITY", resourceCulture);
            }
        }

        internal static string ERR_LIMIT_NOT_VALID_NUMBER {
            get {
                return ResourceManager.GetString("ERR_LIMIT_NOT_VALID_NUMBER", resourceCulture);
            }
        }

        internal static string ERR_LOOKUP_TABLE_CELL_NUMERIC {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_CELL_NUMERIC", resourceCulture);
            }
        }

        internal static string ERR_LOOKUP_TABLE_EXCEED_MAX_ROW {
            get {
                return ResourceManager.GetString("ERR_LOOKUP_TABLE_EXCEED_MAX_ROW", resourceCulture);
            }
        }

        internal static string ERR_MODULE_FILE_EDIT_EXCEPTION {
            get {
                return ResourceManager.GetString("ERR_MODULE_FILE_EDIT_EXCEPTION", resourceCulture);
            }
        }

        internal static string ERR_MODULE_FILE_EDIT_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_MODULE_FILE_EDIT_NOT_FOUND", resourceCulture);
            }
        }

        internal static string ERR_NUM_ECOMBINER_CYCLERS {
            get {
                return ResourceManager.GetString("ERR_NUM_ECOMBINER_CYCLERS", resourceCulture);
            }
        }

        internal static string ERR_OPEN_CONTACTOR_MODE_MODIFIER {
            get {
                return ResourceManager.GetString("ERR_OPEN_CONTACTOR_MODE_MODIFIER", resourceCulture);
            }
        }

        internal static string ERR_SCRIPT_OPEN_PROCEDURE {
            get {
                return ResourceManager.GetString("ERR_SCRIPT_OPEN_PROCEDURE", resourceCulture);
            }
        }

        internal static string ICON_FILTER {
            get {
                return ResourceManager.GetString("ICON_FILTER", resourceCulture);
            }
        }

        internal static string LAYOUT_FIXUP {
            get {
                return ResourceManager.GetString("LAYOUT_FIXUP", resourceCulture);
            }
        }

        internal static string MODULE_CHANGE_PREFIX {
            get {
                return ResourceManager.GetString("MODULE_CHANGE_PREFIX", resourceCulture);
            }
        }

        internal static string MODULE_CHANGE_PREFIX_DESC {
            get {
                return ResourceManager.GetString("MODULE_CHANGE_PREFIX_DESC", resourceCulture);
            }
        }

        internal static string SELECT_ICON {
            get {
                return ResourceManager.GetString("SELECT_ICON", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ScheduleLock {
            get {
                object obj = ResourceManager.GetObject("ScheduleLock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

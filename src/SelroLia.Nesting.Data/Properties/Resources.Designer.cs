namespace SelroLia.Nesting.Data.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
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
                    resourceMan = new global::System.Resources.ResourceManager("SelroLia.Nesting.Data.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string Str_Defect {
            get {
                return ResourceManager.GetString("Str_Defect", resourceCulture);
            }
        }

        internal static string Str_DefaultAuxLayer {
            get {
                return ResourceManager.GetString("Str_DefaultAuxLayer", resourceCulture);
            }
        }

        internal static string Str_FigureCutting {
            get {
                return ResourceManager.GetString("Str_FigureCutting", resourceCulture);
            }
        }

        internal static string Str_GuillotineCutting {
            get {
                return ResourceManager.GetString("Str_GuillotineCutting", resourceCulture);
            }
        }

        internal static string Str_LinearCutting {
            get {
                return ResourceManager.GetString("Str_LinearCutting", resourceCulture);
            }
        }

        internal static string Str_UnitName_cm {
            get {
                return ResourceManager.GetString("Str_UnitName_cm", resourceCulture);
            }
        }

        internal static string Str_UnitName_ft {
            get {
                return ResourceManager.GetString("Str_UnitName_ft", resourceCulture);
            }
        }

        internal static string Str_UnitName_in {
            get {
                return ResourceManager.GetString("Str_UnitName_in", resourceCulture);
            }
        }

        internal static string Str_UnitName_m {
            get {
                return ResourceManager.GetString("Str_UnitName_m", resourceCulture);
            }
        }

        internal static string Str_UnitName_mm {
            get {
                return ResourceManager.GetString("Str_UnitName_mm", resourceCulture);
            }
        }
    }
}

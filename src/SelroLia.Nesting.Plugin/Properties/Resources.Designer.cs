namespace SelroLia.Nesting.Plugin.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelroLia.Nesting.Plugin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Площадь детали.
        /// </summary>
        internal static string Str_AddAreaPartCmd {
            get {
                return ResourceManager.GetString("Str_AddAreaPartCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Площадь листа.
        /// </summary>
        internal static string Str_AddAreaSheetCmd {
            get {
                return ResourceManager.GetString("Str_AddAreaSheetCmd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Деталь.
        /// </summary>
        internal static string Str_ImportSelectedAreasPartsButton {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasPartsButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранные области как детали.
        /// </summary>
        internal static string Str_ImportSelectedAreasPartsCmd {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasPartsCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранные области как детали.
        /// </summary>
        internal static string Str_ImportSelectedAreasPartsMenu {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasPartsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лист.
        /// </summary>
        internal static string Str_ImportSelectedAreasSheetsButton {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasSheetsButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранные области как листы.
        /// </summary>
        internal static string Str_ImportSelectedAreasSheetsCmd {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasSheetsCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранные области как листы.
        /// </summary>
        internal static string Str_ImportSelectedAreasSheetsMenu {
            get {
                return ResourceManager.GetString("Str_ImportSelectedAreasSheetsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раскладка.
        /// </summary>
        internal static string Str_Nesting {
            get {
                return ResourceManager.GetString("Str_Nesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нельзя выполнить действие, пока идёт расчет!.
        /// </summary>
        internal static string Str_NotInCalcMsg {
            get {
                return ResourceManager.GetString("Str_NotInCalcMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Это действие не может быть выполнено, так как режим "раскладка по листам" уже выбран.
        /// </summary>
        internal static string Str_NotInGuillotineModeMsg {
            get {
                return ResourceManager.GetString("Str_NotInGuillotineModeMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нельзя выполнить действие, пока не выбран режим "общая раскладка"!.
        /// </summary>
        internal static string Str_NotInLinearModeMsg {
            get {
                return ResourceManager.GetString("Str_NotInLinearModeMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справка.
        /// </summary>
        internal static string Str_ShowHelp {
            get {
                return ResourceManager.GetString("Str_ShowHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на T-FLEX Nesting.
        /// </summary>
        internal static string Str_ShowWindowButton {
            get {
                return ResourceManager.GetString("Str_ShowWindowButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть окно T-Flex Nesting.
        /// </summary>
        internal static string Str_ShowWindowCmd {
            get {
                return ResourceManager.GetString("Str_ShowWindowCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать окно.
        /// </summary>
        internal static string Str_ShowWindowMenu {
            get {
                return ResourceManager.GetString("Str_ShowWindowMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на T-FLEX Nesting.
        /// </summary>
        internal static string Str_SelroLiaNestingMsg {
            get {
                return ResourceManager.GetString("Str_SelroLiaNestingMsg", resourceCulture);
            }
        }
    }
}

namespace SelroLia.Nesting.CAD.Properties {
    /// <summary>
    ///   Класс ресурса со строгими типами для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelroLia.Nesting.CAD.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгими типами.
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
        ///   Ищет локализованную строку, похожую на насп_.
        /// </summary>
        internal static string Str_CNCLayerNamePrefix {
            get {
                return ResourceManager.GetString("Str_CNCLayerNamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раскройная Карта &quot;{0}&quot;.
        /// </summary>
        internal static string Str_CreateShemeNesting {
            get {
                return ResourceManager.GetString("Str_CreateShemeNesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [размещение].
        /// </summary>
        internal static string Str_DefaultNestingVariable {
            get {
                return ResourceManager.GetString("Str_DefaultNestingVariable", resourceCulture);
            }
        }

        internal static string Str_DocumentationFolderName {
            get {
                return ResourceManager.GetString("Str_DocumentationFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл «{0}» не найден, проверьте правильность пути и попробуйте повторить импорт детали..
        /// </summary>
        internal static string Str_ErrorOpenContour {
            get {
                return ResourceManager.GetString("Str_ErrorOpenContour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка сохранения отчёта в файл:  Возможно файл уже существует и открыт для редактирования..
        /// </summary>
        internal static string Str_FailedSaveReport {
            get {
                return ResourceManager.GetString("Str_FailedSaveReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фигурная Раскройная Карта.
        /// </summary>
        internal static string Str_FigureNesting {
            get {
                return ResourceManager.GetString("Str_FigureNesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось открыть файл:.
        /// </summary>
        internal static string Str_FileNotOpenedExc {
            get {
                return ResourceManager.GetString("Str_FileNotOpenedExc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гильотинная Раскройная Карта.
        /// </summary>
        internal static string Str_GuillotineNesting {
            get {
                return ResourceManager.GetString("Str_GuillotineNesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на КИМ.
        /// </summary>
        internal static string Str_KIM {
            get {
                return ResourceManager.GetString("Str_KIM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  Линейная Раскройная Карта.
        /// </summary>
        internal static string Str_LinearNesting {
            get {
                return ResourceManager.GetString("Str_LinearNesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Линейный.
        /// </summary>
        internal static string Str_LinearType {
            get {
                return ResourceManager.GetString("Str_LinearType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раскройная Карта.
        /// </summary>
        internal static string Str_Nesting {
            get {
                return ResourceManager.GetString("Str_Nesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Деталь.
        /// </summary>
        internal static string Str_Piece {
            get {
                return ResourceManager.GetString("Str_Piece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Деталь.
        /// </summary>
        internal static string Str_ProdStruct_RowTypeName_Part {
            get {
                return ResourceManager.GetString("Str_ProdStruct_RowTypeName_Part", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изделие.
        /// </summary>
        internal static string Str_ProdStruct_RowTypeName_Product {
            get {
                return ResourceManager.GetString("Str_ProdStruct_RowTypeName_Product", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заготовка.
        /// </summary>
        internal static string Str_ProdStruct_RowTypeName_Sheet {
            get {
                return ResourceManager.GetString("Str_ProdStruct_RowTypeName_Sheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Квадратный.
        /// </summary>
        internal static string Str_RectangularType {
            get {
                return ResourceManager.GetString("Str_RectangularType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет о раскройной карте.
        /// </summary>
        internal static string Str_ReportFile {
            get {
                return ResourceManager.GetString("Str_ReportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заготовки.
        /// </summary>
        internal static string Str_SheetLayerName {
            get {
                return ResourceManager.GetString("Str_SheetLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ТехКарты.
        /// </summary>
        internal static string Str_TechCards {
            get {
                return ResourceManager.GetString("Str_TechCards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SELROLIA Nesting.
        /// </summary>
        internal static string Str_SelroLiaNesting {
            get {
                return ResourceManager.GetString("Str_SelroLiaNesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно прав для записи в файл {0}..
        /// </summary>
        internal static string Str_СheckDetailsExc {
            get {
                return ResourceManager.GetString("Str_СheckDetailsExc", resourceCulture);
            }
        }
    }
}

using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Класс, содержащий глобальные настройки задачи раскроя. В первую очередь, текущие настройки нужны для валидации
    /// при запуске операции "Раскрой".
    /// </summary>
    [Serializable]
    public class GeneralSettings
    {
        /// <summary>
        /// Defaults are millimetres, empty layer names for parts and sheets, and the default helper
        /// layer for lines and text.
        /// </summary>
        public GeneralSettings()
        {
            ExportSettings = new ExportSettings();

            // Stores the notation string, not the Units object; use Units.GetUnit to resolve it.
            UnitNotation = Units.mm().Notation;

            ImportLayerNameForParts = "";
            ImportLayerNameForSheets = "";
            ImportLayerNameForAuxLines = Data.Properties.Resources.Str_DefaultAuxLayer;
            ImportLayerNameForAuxTexts = Data.Properties.Resources.Str_DefaultAuxLayer;
        }
		/// <summary>
		/// Сокращенное обозначение размерности. Подробнее, см. класс Units.
		/// </summary>
        public string UnitNotation { get; set; }
        /// <summary>
        /// Свойство, предназначенное для обеспечения обратной совместимости со старыми версиями библиотеки раскроя.
        /// Синоним свойства <code>ImportLayerNameForParts</code>.
        /// </summary>
        [Obsolete("Should not be used directly. Left for compatibility only. Effectively is an alias for ImportLayerNameForParts")]
        public string ImportLayerName // depricated
        {
            // Reads and writes ImportLayerNameForParts directly, so the two properties always hold
            // the same value.
            get
            {
                return ImportLayerNameForParts;
            }
            set
            {
                ImportLayerNameForParts = value;
            }
        }
        /// <summary>
        /// Свойство, определяющее имя слоя с объектами, представляющими детали раскроя.
        /// </summary>
        public string ImportLayerNameForParts { get; set; }
        /// <summary>
        /// Свойство, определяющее имя слоя с объектами, представляющими листы раскроя.
        /// </summary>
        public string ImportLayerNameForSheets { get; set; }
        /// <summary>
        /// Свойство, определяющее имя слоя, содержащего вспомогательные кривые (аэрограф).
        /// </summary>
        public string ImportLayerNameForAuxLines { get; set; }
        /// <summary>
        /// Свойство, определяющее имя слоя, содержащего вспомогательные текстовые объекты (текст, на аэрограф).
        /// </summary>
        public string ImportLayerNameForAuxTexts { get; set; }
        /// <summary>
        /// Свойство, определяющее класс, отвечающий за различные параметры генерации объекта чертежа
        /// по результатам раскроя. Например, необходимо ли создавать штриховки для деталей, включать ли
        /// в чертеж технические объекты (метки потока деталей или линии порезов на гильотинных
        /// блоках) или в какой слой поместить содержимое чертежа.
        /// </summary>
        public ExportSettings ExportSettings { get; set; }
    }
}

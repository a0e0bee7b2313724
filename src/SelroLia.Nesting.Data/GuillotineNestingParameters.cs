using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Параметры для алгоритма 2D раскроя покрытия заготовки алгоритмом рубки на гильз.
    /// </summary>
    [Serializable]
    public class GuillotineNestingParameters
    {
        /// <summary>
        /// <c>GuillotineNestingParameters</c> Constructor
        /// </summary>
        public GuillotineNestingParameters()
        {
        }

        /// <summary>
        /// Расстояние между деталями после нестинга.
        /// </summary>
        public double Gap { get; set; }

        /// <summary>
        /// Расстояние от края заготовки до детали.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Размер отхода. Minimal size of a waste rectangle for which small defect detection is applied (0 by default)
        /// </summary>
        public double MinBusinessWasteSize { get; set; }

        /// <summary>
        /// True, если нужно игнорировать дефекты в материале, иначе false.
        /// </summary>
        public bool IgnoreDefects { get; set; }
    }
}

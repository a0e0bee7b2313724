namespace SelroLia.Nesting.Data
{
    using System;

    /// <summary>
    /// Settings for freeform layout. The constructor sets the defaults, and every field not set
    /// there starts at the type's zero or false.
    /// </summary>
    [Serializable]
    public class FigureNestingParameters
    {
        /// <summary>
        /// Текущая библиотека, которая в данный момент производила расчет раскройки
        /// </summary>
        [Serializable]
        public enum CalculationLibrary
        {
            /// <summary>
            /// Библиотека, которая считала последней напрямую не определена
            /// </summary>
            Unknown = -1,
            /// <summary>
            /// Библиотека "AnyShape"
            /// </summary>
            AnyShape = 0,
            /// <summary>
            /// Библиотека "NestLib"
            /// </summary>
            NestLib = 1
        }

        /// <summary>
        /// Направление первоначального перовного размещения деталей
        /// </summary>
        [Serializable]
        public enum NestingDirection
        {
            /// <summary>
            /// Деталь первоначально располагается от начальной вершины вдоль длиной стороны заготовки
            /// </summary>
            DirectionX = 0,

            /// <summary>
            /// Деталь первоначально располагается от начальной вершины вдоль ширины стороны заготовки
            /// </summary>
            DirectionY
        }

        /// <summary>
        /// Начальная вершина заготовки, с которой начинается первоначальная раскладка
        /// </summary>
        [Serializable]
        public enum StartingCorner
        {
            /// <summary>
            /// Левая верхняя
            /// </summary>
            LeftTop = 0,

            /// <summary>
            /// Правая верхняя
            /// </summary>
            RightTop,

            /// <summary>
            /// Левая нижняя
            /// </summary>
            LeftBottom,

            /// <summary>
            /// Правая нижняя
            /// </summary>
            RightBottom
        }

        /// <summary>
        /// <c>FigureNestingParameters</c> Constructor
        /// </summary>
        public FigureNestingParameters()
        {
            // Degrees. The default allows turns in 10-degree steps.
            RotationStep = 10.0;
            StartFrom = StartingCorner.LeftBottom;
            Direction = NestingDirection.DirectionX;
            // Used as precision = sheet width × ratio. For example, a width of 2000 gives 2000 ×
            // 0.005 = 10.
            PresentationPrecisionRatio = 0.005;
            // The stated range is 1 to 40, but nothing here checks it.
            OptimizationLevel = 20;
            EnableNextGen = false;
            // Zero means no time limit for one iteration.
            NextGenTimeLimit = 0;
            MinimizeCutLength = false;
            EnableExactNesting = false;
            // Stays Unknown until a solver reports that it ran.
            CalcLibrary = CalculationLibrary.Unknown;
        }

        /// <summary>
        /// Текущая библиотека, которая в данный момент производила расчет раскройки
        /// </summary>
        public CalculationLibrary CalcLibrary;

        /// <summary>
        /// Находится ли текущий клиент (приложение) в режиме "Нести в деталь"
        /// </summary>
        public bool PartInPartMode { get; set; }

        /// <summary>
        /// Рассчитывать ли остатки раскроя
        /// </summary>
        public bool CalculateRests { get; set; }

        /// <summary>
        /// Минимальное расстояние между деталями и от деталей до края заготовки с учетом диаметра резака. 
        /// Диаметр резака должен быть равное или равно нулю.
        /// </summary>
        public double PartDistance { get; set; }

        /// <summary>
        /// Минимальное расстояние между деталями и от деталей до края заготовки
        /// </summary>
        /// <returns>Минимальное расстояние между деталями и от деталей до края заготовки</returns>
        public double GetCutterDiameter()
        {
            return PartDistance;
        }

        /// <summary>
        /// Порог, с которого плошадь остатка раскроя (завиисит от установленной единицы измерения света) 
        /// считается не пригодным для продолжения раскроя
        /// </summary>
        public double RestMinimalArea { get; set; }

        /// <summary>
        /// Вычислять ли минимальные совпадения сторон элементов раскроя
        /// </summary>
        [Obsolete("Not in use anymore.")]
        public bool OverlapCuts { get; set; }

        /// <summary>
        /// Доступную часть заготовки сужаем на это расстояние со всех сторон
        /// </summary>
        public double MaterialMargin { get; set; }

        /// <summary>
        /// Минимальное приращение угла при размещении детали (в градусах)
        /// </summary>
        public double RotationStep { get; set; }

        /// <summary>
        /// Точность расчета геометрии
        /// </summary>
        public double Resolution { get; set; }

        /// <summary>
        /// Начальная вершина заготовки, с которой начинается первоначальная раскладка
        /// </summary>
        public StartingCorner StartFrom { get; set; }

        /// <summary>
        /// Направление первоначального перового размещения деталей
        /// </summary>
        public NestingDirection Direction { get; set; }

        /// <summary>
        /// Уровень оптимизации  (с 1, по 40), чем выше, тем точнее рачет 
        /// </summary>
        public int OptimizationLevel { get; set; }

        /// <summary>
        /// Величина прогиба детали после резки (в единицах измерения света)
        /// </summary>
        public double Flexure { get; set; }

        /// <summary>
        /// Коэффициент точности для расчета геометрии
        /// (PresentationPrecision = заготовка.ширина * Коэффициент точности для расчета геометрии)
        /// </summary>
        public double PresentationPrecisionRatio { get; set; }

        /// <summary>
        /// Включить/выключить режим "Наилучшая укладка"
        /// </summary>
        public bool EnableNextGen;

        /// <summary>
        /// Лимит времени (в секундах), отведенный для расчета одной итерации при включенном режиме
        /// "Наилучшая укладка" (NextGen), 0 – без ограничения.
        /// </summary>
        public int NextGenTimeLimit;

        /// <summary>
        /// Стратегия укладки "Минимизировать длину резов"
        /// </summary>
        public bool MinimizeCutLength;

        /// <summary>
        /// Включить/выключить режим "Вырезать точно"
        /// </summary>
        public bool EnableExactNesting;
    }
}

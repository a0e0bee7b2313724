namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// User for making Hatch.
    /// </summary>
    enum FillStyle
    {
        /// <summary>
        /// шрафует штриховкой,
        /// </summary>
        SolidFill,
        /// <summary>
        /// линиями,
        /// </summary>
        Hatch,
        /// <summary>
        /// выбранная штриховка точками или прерывистыми линиями,
        /// </summary>
        RotatedHatch,
        /// <summary>
        /// крест-накрест,
        /// </summary>
        CrossHatch,
        /// <summary>
        /// стиль штриховки отсутствует. К этой категории относится заполнение фигуры путем определения прикладом любого из инструментов заливки или эффектов текстирования.
        /// </summary>
        None
    }
}

using System;

using SelroLia.Nesting.Data;
namespace SelroLia.Nesting.Core
{
    /// <summary>Экземпляр заготовки</summary>
    public class PartItem
    {
        /// <summary>Инициализация новым экземпляром</summary>
        /// <param name="part">Соответствующая заготовка, описанная как PartDefinition</param>
        /// <param name="index">Порядковый номер, соответствующий количеству заготовок этого вида</param>
        public PartItem(PartDefinition part, int index)
        {
            Part = part;
            Index = index;
        }

        /// <summary>Инициализация новым экземпляром</summary>
        /// <param name="part">Соответствующая заготовка, описанная как PartDefinition</param>
        /// <param name="index">Порядковый номер, соответствующий количеству заготовок этого вида</param>
        public PartItem(PartDefinition part, int index, bool toStock) : this(part, index)
        {
            ToStock = toStock;
        }

        /// <summary>Соответствующая заготовка, описанная как PartDefinition</summary>
        public PartDefinition Part { get; set; }
        /// <summary>Порядковый номер, соответствующий количеству заготовок этого вида</summary>
        public int Index { get; set; }

        /// <summary>Условное обознаение листа, на котором расположена эта заготовка</summary>
        public SheetItem _sheetItem { get; set; }

        /// <summary>Положение заготовки. Совпадает с центром контура заготовки</summary>
        public Point Position { get; set; }
        /// <summary>Размещены ли заготовки</summary>
        public bool Placed { get; set; }

        /// <summary>Следует ли класть заготовку в остаток</summary>
        public bool ToStock { get; set; }

        /// <summary>Источник заготовки</summary>
        public SheetLayout SourceLayout { get; set; }

        /// <summary>Возвращает строковое представление текущего объекта.</summary>
        // <returns>Возвращает строку, представляющую текущий объект</returns>
        public override string ToString()
        {
            return string.Format("PartItem:ID{0},Inst{1},St{2}", Part.ID, Index,ToStock);
        }
    }
}

/*
 * Pairs a part definition with the left-bottom point where it is placed; both values are set only
 * through the constructor.
 */
using SelroLia.Nesting.Data;

namespace RenvoRo
{
    internal class PartDefinitionPlacement
    {
        public PartDefinitionPlacement(PartDefinition part, Point leftBottomPosition)
        {
            Part = part;
            LeftBottomPosition = new Point(leftBottomPosition);
        }

        public Point LeftBottomPosition { get; private set; }

        public PartDefinition Part { get; private set; }
    }
}

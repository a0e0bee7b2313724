/*
 * Gathers material statistics for nested sheets. CreateFromLayout turns one sheet layout into a
 * record that counts a single sheet, and MergeWith folds further records of the same material into
 * it. Part and sheet counts are added up, while both KIM values are averaged by sheet area. That
 * area is kept in a private field that only these two members set.
 */
using System;
using System.Linq;

namespace SelroLia.Nesting.Data
{
    public class MaterialUsage
    {
        public static MaterialUsage CreateFromLayout( SheetLayout layout )
        {
            // Each position with PlacedInStock set counts as a stock part and every other one as a
            // used part, so each position lands in exactly one of the two counts.
            return new MaterialUsage
            {
                _totalArea = layout.SheetArea,
                MaterialName = layout.SheetMaterial,
                UsedParts = layout.PartPositions.Count( X => !X.PlacedInStock ),
                UsedSheets = 1,
                UsedPartsToStock = layout.PartPositions.Count( x => x.PlacedInStock ),
                KIM = layout.KIM,
                EffectiveKIM = layout.EffectiveKIM
            };
        }

        public string MaterialName { get; protected set; }
        public int UsedParts { get; protected set; }
        public int UsedSheets { get; protected set; }
        public double KIM { get; protected set; }
        public double EffectiveKIM { get; protected set; }
        public int UsedPartsToStock { get; protected set; }

        public void MergeWith( MaterialUsage other )
        {
            if( other == null )
            {
                return;
            }
            // A null record, or one for another material name, leaves this record unchanged.
            if( other.MaterialName != MaterialName )
            {
                return;
            }
            UsedParts += other.UsedParts;
            UsedSheets += other.UsedSheets;
            UsedPartsToStock += other.UsedPartsToStock;
            // Area-weighted mean: 0.8 over 100 and 0.5 over 300 gives (80 + 150) / 400 = 0.575. If
            // both areas are zero the division yields NaN. The merged area weighs the next merge.
            KIM = ( KIM * _totalArea + other.KIM * other._totalArea ) / ( _totalArea + other._totalArea );
            EffectiveKIM = ( EffectiveKIM * _totalArea + other.EffectiveKIM * other._totalArea ) / ( _totalArea + other._totalArea );
            _totalArea += other._totalArea;
        }

        /// <summary>
        /// Sheet area behind the current KIM averages. It starts from the layout and grows with
        /// every merge.
        /// </summary>
        private double _totalArea;
    }
}

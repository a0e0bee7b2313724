/*
 * Records a leftover figure region of a sheet: its profile, area, material and whether it counts
 * as business waste. The minArea constructor marks a rest as business waste when its area is at
 * least minArea, so an area of 40 against a minimum of 50 is not business waste.
 */
using System;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class SheetFigureRest
    {
        public SheetFigureRest()
        {
        }

        public SheetFigureRest( Profile profile, double area, string material, bool isBusinessWaste )
        {
            RestProfile = profile;   
            // The area is also written into the profile itself, unless the profile is null.
            if( RestProfile != null ) {
                RestProfile.Area = area;
            }
            MaterialType = material;
            Area = area;
            BusinessWaste = isBusinessWaste;
        }

        /// <summary>
        /// Создает остаток в зависимости от деловости.
        /// </summary>
        /// <param name="profile">Профиль остатка</param>
        /// <param name="area">Площадь остатка</param>
        /// <param name="material">Материал</param>
        /// <param name="minArea">Минимальная площадь деловых остатков</param>
        public SheetFigureRest( Profile profile, double area, string material, double minArea ) : this( profile, area, material, area >= minArea	)
        {
        }

        public Profile RestProfile { get; set; }
        public double Area { get; set; }
        public string MaterialType { get; set; }
        public bool BusinessWaste { get; set; }

        public override string ToString()
        {
            // At most two decimals without trailing zeros: an area of 12.5 gives "S=12.5" and 3
            // gives "S=3".
            return string.Format( "S={0:0.##}", Area );
        }
    }
}

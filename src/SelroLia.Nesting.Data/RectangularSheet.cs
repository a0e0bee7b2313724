/*
 * Models a sheet as a rectangle of Width by Length, with factories for linear and rectangular
 * stock. Size, area, bounding rectangle and profile are all derived from Width and Length, and
 * GetLinearSheetSize returns Width. Defects are kept in a private set that accepts only defects
 * whose SheetID equals this sheet's ID.
 */
using System.Collections.Generic;

namespace SelroLia.Nesting.Data
{
    [System.Serializable]
    public class RectangularSheet : SheetDefinition
    {
        public RectangularSheet()
        {
        }

        /// <summary>
        /// The requested length goes into Width, which GetLinearSheetSize reports, and Length gets
        /// a fixed constant.
        /// </summary>
        public static RectangularSheet CreateLinearSheet(double length) => 
            new RectangularSheet(length, 128.0);

        public static RectangularSheet CreateLinearSheet(double length, string materialType) => 
            new RectangularSheet(length, 64.0) { MaterialType = materialType };

        public static RectangularSheet CreateLinearSheet(string name, string notation, string materialType, double length, int count)
        {
            RectangularSheet sheet = RectangularSheet.CreateLinearSheet(length, materialType);
            sheet.Name = name;
            sheet.Notation = notation;
            sheet.Count = count;
            return sheet;
        }

        /// <summary>
        /// The constructor takes (width, length), so width still lands in Width even though this
        /// factory lists length first.
        /// </summary>
        public static RectangularSheet CreateRectangularSheet(string name, string notation, string materialType, double length, double width, int count) => 
            new RectangularSheet(width, length) { Name = name, Notation = notation, MaterialType = materialType, Count = count };

        public RectangularSheet(double width, double length)
        {
            this.Width = width;
            this.Length = length;
        }

        public double Width { get; set; }

        public double Length { get; set; }

        public override string ToString() => 
            $"{base.ToString()} ({this.Width}x{this.Length})";

        public override Size GetSize() => 
            new Size(this.Width, this.Length);

        public override double GetArea() => 
            this.Width * this.Length;

        public override Rect GetBoundingRectangle() => 
            new Rect(new Point(), new Point(this.Width, this.Length));


        /// <summary>
        /// Copies the scalar properties only, so the clone starts with an empty defect set.
        /// </summary>
        public override SheetDefinition Clone() =>
            new RectangularSheet(Width, Length) { ID = ID, Count = Count, Exclude=Exclude, FilePath=FilePath, HatchID = HatchID, Name=Name, Notation=Notation, MaterialType=MaterialType };

        private HashSet<Defect> _defects = new HashSet<Defect>();

        public void AddDefect(Defect defect)
        {
            if (defect != null)
            {
                // A defect is stored only when it names this sheet's ID, so defects must be added
                // after ID is set; changing ID later does not re-check defects already stored.
                if (!_defects.Contains(defect) && defect.SheetID == this.ID)
                {
                    _defects.Add(defect);
                }
            }
        }

        public void RemoveDefect(Defect defect)
        {
            if (defect != null)
            {
                if (_defects.Contains(defect) && defect.SheetID == this.ID)
                {
                    _defects.Remove(defect);
                }
            }
        }

        public override Profile GetProfile()
        {
            return Profile.CreateRectProfile(this.Width, this.Length);
        }

        /// <summary>
        /// Returns the internal set itself, so later AddDefect and RemoveDefect calls show through
        /// a result taken earlier.
        /// </summary>
        public override IEnumerable<Defect> GetDefects()
        {
            return _defects;
        }

        public override double GetLinearSheetSize() => Width;
    }
}

/*
 * Base sheet record with identity, count, name, material and an optional reference to a hatch in a
 * file. Its geometry members return empty or neutral values and are overridden by derived sheets.
 * XmlInclude lets XmlSerializer read and write RectangularSheet and ContourSheet through this base
 * type.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    [XmlInclude(typeof(RectangularSheet))]
    [XmlInclude(typeof(ContourSheet))]
    [System.Serializable]
    public class SheetDefinition
    {
        public SheetDefinition()
        {
            // ID starts at -1 and Count at 1; Name is left null, so ToString shows an empty name
            // until it is set.
            this.ID = -1;
            this.Notation = "";
            this.FilePath = "";
            this.Count = 1;
            this.MaterialType = "";
        }


        public SheetDefinition(int id) : this()
        {
            this.ID = id;
        }

        public int Count { get; set; }
        public bool Exclude { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Notation { get; set; }
        public string MaterialType {get; set;}
        public string FilePath { get; set; }
        public uint HatchID { get; set; }

        public virtual Size GetSize() => new Size(0, 0);

        public override string ToString() => $"{Name} ({ID})";

        public virtual double GetArea() => 0;

        public virtual Rect GetBoundingRectangle() => new Rect();

        public static string MakeSheetName(string prefix, int id) => $"{prefix} {id}";

        /// <summary>
        /// Same test as HasHatchRef, plus a check that the file exists on disk.
        /// </summary>
        public bool IsUpdatable() => !string.IsNullOrEmpty(FilePath) && HatchID != 0 && File.Exists(FilePath);

        public virtual SheetDefinition Clone() => null;

        public bool HasHatchRef() => !string.IsNullOrEmpty(FilePath) && HatchID != 0;

        /// <summary>
        /// Keeps the file name and swaps its directory: FilePath x/a.dat with newPath y gives
        /// y/a.dat. Nothing changes without a hatch reference or when the path is blank.
        /// </summary>
        public void SetPathToHatch(string newPath)
        {
            if (!HasHatchRef()) return;
            if(string.IsNullOrWhiteSpace(newPath)) return;
            string fileName = Path.GetFileName(FilePath);
            FilePath = Path.Combine(newPath, fileName);
        }

        public virtual Profile GetProfile() { throw new System.NotSupportedException(); }

        public virtual IEnumerable<Defect> GetDefects() { throw new System.NotSupportedException(); }

        public virtual double GetLinearSheetSize() { return -1; }
    }
}

/*
 * Records the result of nesting on one sheet: placed part positions, rectangular and figure rests,
 * straight cuts, common edges and intersections, plus utilisation ratios. Sheet geometry and
 * material are copied from a SheetDefinition when Sheet is assigned. Those copies are not
 * XML-serialized, so a deserialized layout needs Sheet set again before the area ratios or the
 * bound checks in AddGuillotineRest and AddCut can use real sheet data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class SheetLayout
    {
        private SheetDefinition _sheet;
        public List<CommonEdge> CommonEdges;
        public List<PartsIntersection> Intersections;

        public SheetLayout()
        {
            PartPositions = new List<PartPosition>();
            Rests = new List<SheetRest>();
            Cuts = new List<LineCut>();
            // ID, index and last-cut index stay at -1 until set, and FigureRests stays null until
            // the first AddFigureRest.
            LastCutIndex = -1;
            SheetID = -1;
            SheetIndex = -1;
            CommonEdges = new List<CommonEdge>();
            Intersections = new List<PartsIntersection>();
        }

        public SheetLayout(int sheetID, int sheetIndex, Rect boundRect, double area, string materialType)
            : this()
        {
            SheetID = sheetID;
            SheetIndex = sheetIndex;
            SheetBoundRect = boundRect;
            SheetArea = area;
            SheetMaterial = materialType;
            CommonEdges = new List<CommonEdge>();
            Intersections = new List<PartsIntersection>();

        }


        public int SheetID { get; set; }
        public int SheetIndex { get; set; }
        public List<PartPosition> PartPositions { get; set; }
        public List<SheetRest> Rests { get; set; }
        public List<LineCut> Cuts { get; set; }
        public int LastCutIndex { get; set; }

        public List<SheetFigureRest> FigureRests { get; set; }

        public double KIM { get; set; }
        public double EffectiveKIM { get; set; }

        /// <summary>
        /// KIM is parts area over sheet area, and EffectiveKIM also adds the area of business-waste
        /// rests: parts 60, waste 10 and sheet 100 give 0.6 and 0.7. When sheet area is zero or
        /// below, both keep their previous values.
        /// </summary>
        public void UpdateKIM()
        {
            var partsArea = GetTotalPartsArea();
            var deltaArea = GetTotalBusinessWasteArea();
            var sheetArea = this.SheetArea;
            if(sheetArea > 0)
            {
                KIM = partsArea / sheetArea;
                EffectiveKIM = (partsArea + deltaArea) / sheetArea;
            }
        }

        public void AddGuillotinePart(PartDefinition part, int partIndex, Point point, bool rotate, bool inStock)
        {
            PartPositions.Add(PartPosition.CreateGuillotinePosition(part, partIndex, SheetID, SheetIndex, point, rotate, inStock));
        }

        public void AddFigurePart(int partID, int partIndex, Point point, bool rotate, double angle, bool overturn)
        {
            PartPositions.Add(PartPosition.CreateFigurePosition(partID, partIndex, SheetID, SheetIndex, point, rotate, angle, overturn));
        }

        /// <summary>
        /// Puts source at the first position equal to destination under ==. If source has no Part,
        /// it takes destination's Part, which keeps GetTotalPartsArea usable. Nothing happens when
        /// either argument is null or destination is not in the list.
        /// </summary>
        public void ReplacePartPosition(PartPosition destination, PartPosition source)
        {
            if (destination != null && source != null)
            {
                int idx = PartPositions.FindIndex(x => x == destination);
                if (idx >= 0)
                {
                    PartPositions[idx] = source;
                    if (source.Part == null)
                    {
                        source.Part = destination.Part;
                    }
                }
            }
        }

        public void AddGuillotineRest(SheetRest rest)
        {
            if (rest == null) return;
            // Rests that SheetBoundRect does not contain are dropped without notice.
            if (!SheetBoundRect.Contains(rest.Rectangle)) return;
            Rests.Add(rest);
        }

        public void AddFigureRest(SheetFigureRest rest)
        {
            if (rest == null) return;
            (FigureRests ?? (FigureRests = new List<SheetFigureRest>())).Add(rest);
        }

        /// <summary>
        /// Every existing cut that touches the new one is merged into it and removed from the list.
        /// The merged cut is added only if both of its ends lie inside the sheet; otherwise the
        /// list stays as it was.
        /// </summary>
        public bool AddCut(LineCut cut)
        {
            if (cut == null) return false;
            // Aggregate starts from the new cut and merges each touching cut into it in turn. Only
            // cuts that touch the new cut itself are absorbed, not cuts that touch only an
            // absorbed cut.
            var combined = Cuts.Where(x => x.Intersects(cut))
                               .Aggregate(cut, (x, y) => LineCut.Merge(x, y));
            if (!SheetBoundRect.Contains(combined.Start) || !SheetBoundRect.Contains(combined.End)) return false;
            // Builds a new list instead of editing in place, so code holding the old Cuts list
            // does not see the change.
            Cuts = Cuts.Where(x => !x.Intersects(cut)).ToList();
            cut = combined;
            Cuts.Add(cut);
            return true;
        }

        public bool IsEmpty() => PartPositions.Count == 0;

        /// <summary>
        /// Every position needs a non-null Part here, or the sum throws a NullReferenceException.
        /// </summary>
        public double GetTotalPartsArea() => PartPositions.Sum(x => x.Part.GetArea());

        public double GetTotalBusinessWasteArea() => Rests.Sum(x => x.BusinessWaste ? x.Rectangle.Area : 0.0);

        /// <summary>
        /// Together with GetPlacedPartsToStockCount, this splits PartPositions by PlacedInStock,
        /// and the two counts add up to the total.
        /// </summary>
        public int GetPlacedPartsCount() => PartPositions.Count(x => !x.PlacedInStock);

        public int GetPlacedPartsToStockCount() => PartPositions.Count(x => x.PlacedInStock);

        public void RemovePartPlacement(PartPosition pos)
        {
            PartPositions.Remove(pos);
        }

        public int CountPartsById(int partId)
        {
            return PartPositions.Count(x => x.PartID == partId);
        }

        #region XmlIgnore
        [XmlIgnore]
        public SheetDefinition Sheet
        {
            get => _sheet;
            // Assigning null keeps the bound rectangle, material and area copied earlier.
            set
            {
                _sheet = value;
                if (_sheet != null)
                {
                    SheetBoundRect = _sheet.GetBoundingRectangle();
                    SheetMaterial = _sheet.MaterialType;
                    SheetArea = _sheet.GetArea();
                }
            }
        }

        [XmlIgnore]
        public Rect SheetBoundRect { get; set; }

        [XmlIgnore]
        public Size Size => SheetBoundRect.GetSize();

        [XmlIgnore]
        public double SheetArea { get; private set; }

        [XmlIgnore]
        public string SheetMaterial { get; private set; }
        #endregion
    }
}

/*
 * Converts hatched areas of a CAD document into nesting part and sheet definitions. For each area,
 * its contours are scaled by the unit coefficient divided by the area's page scale and built into
 * a Profile, and SetOrientation then marks one outer contour by comparing bounding rectangles.
 * Parts also collect auxiliary lines and texts that lie inside the profile's bounding rectangle,
 * from the configured aux layers. Each result records the area's object id in HatchID, and the
 * update and change-check methods use it to find the area again and rebuild the profile. The
 * document, the resolved layers and the unit coefficient are fixed in the constructor and shared
 * by every method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelroLia.Drawing;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.CAD.Properties;
using SelroLia.Nesting.Data;
using Point = SelroLia.Nesting.Data.Point;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Each instance is bound to one document. When a nesting layer was resolved, it filters only
    /// the import methods; the selection-based Get methods convert any selected area.
    /// </summary>
    public class Import
    {
        /// <summary>
        /// Source of areas, outlines, texts and selection. The document-scanning methods read from
        /// it, and so does every lookup by HatchID.
        /// </summary>
        private readonly Document _doc;
        /// <summary>
        /// Null when no layer matched. AcceptArea then lets every area through.
        /// </summary>
        private readonly Layer _nestingLayer;
        /// <summary>
        /// Layer that the default aux-line criteria compare against by reference.
        /// </summary>
        private readonly Layer _auxLinesLayer;
        /// <summary>
        /// Layer that the default aux-text criteria compare against by reference.
        /// </summary>
        private readonly Layer _auxTextsLayer;
        /// <summary>
        /// Multiplier from document units to project units. It is divided by each object's
        /// PageScale before coordinates are scaled.
        /// </summary>
        private readonly double _unitCoeff;
        /// <summary>
        /// Tolerance for deciding that two contour endpoints touch, and for comparing old and new
        /// profiles.
        /// </summary>
        private static readonly double _cmpEps = 0.0001;
        /// <summary>
        /// Marker in a font style parameter meaning the object's value is inherited from the page
        /// style (see GetRealStyleValue).
        /// </summary>
        private const double ValueFromPage = 99999;

        /// <summary>
        /// Chains to the four-argument constructor, which leaves the unit coefficient at 1, so
        /// coordinates are only divided by page scale.
        /// </summary>
        public Import(Document document) : this(document, "", "", "") { }
        /// <summary>
        /// Chains to the five-argument constructor, so unit conversion applies but no layers are
        /// given.
        /// </summary>
        public Import(Document document, Units projectUnits) : this(document, projectUnits, "", "", "") { }
        
        public Import(Document document, string layerName, string auxLinesLayerName, string auxTextsLayerName)
        {
            // Only the document is checked. Layer names are looked up as given.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
        
            _doc = document;
            // With no units supplied, no unit conversion takes place.
            _unitCoeff = 1;
        
            // Unlike the units constructor, the name is not checked for emptiness first. If no
            // layer has this name, the field stays null and no filtering occurs.
            _nestingLayer = _doc.GetLayers().FirstOrDefault(L => L.Name == layerName);
            _auxLinesLayer = _doc.GetLayers().FirstOrDefault(L => L.Name == auxLinesLayerName);
            _auxTextsLayer = _doc.GetLayers().FirstOrDefault(L => L.Name == auxTextsLayerName);
        }
        public Import(Document document, Units projectUnits, string layerName, string auxLinesLayerName, string auxTextsLayerName)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            // Project units are required here because they are both the conversion target and the
            // fallback source units.
            if (projectUnits == null)
            {
                throw new ArgumentNullException("projectUnits");
            }

            _doc = document;

            Units modelUnits = projectUnits;
            // When the document reports no units, the project units are used as the source as
            // well, so the conversion is between identical units.
            Units docUnits = DocumentUnits.GetDocumentUnits(_doc) ?? projectUnits;

            // переводим в еденицы измерения документа
            _unitCoeff = modelUnits.ConvertFrom(docUnits, 1);

            // The nesting layer is set only for a non-empty name that matches an existing layer.
            // Otherwise it stays null and AcceptArea accepts all areas.
            if (!string.IsNullOrEmpty(layerName) && _doc.GetLayers().Any(x => x.Name == layerName))
            {
                _nestingLayer = _doc.GetLayers().First(L => L.Name == layerName);
            }

            _auxLinesLayer = _doc.GetLayers().FirstOrDefault(L => L.Name == auxLinesLayerName);
            _auxTextsLayer = _doc.GetLayers().FirstOrDefault(L => L.Name == auxTextsLayerName);
        }
        
        


        /// <summary>
        /// Scans every area of the document. Areas rejected by the layer filter, or failing
        /// conversion, are dropped without notice.
        /// </summary>
        public List<PartDefinition> ImportAreasAsParts()
        {
            var list = new List<PartDefinition>();
        
            foreach (var area in _doc.GetAreas())
            {
                var part = ImportAreaAsPart(area);
                if (part != null)
                {
                    list.Add(part);
                }
            }
        
            return list;
        }
        /// <summary>
        /// A null input list gives null rather than an empty list, while null entries inside it are
        /// skipped.
        /// </summary>
        public List<PartDefinition> ImportAreasAsParts(List<Area> list)
        {
            if (list == null)
            {
                return null;
            }
        
            var result = new List<PartDefinition>(list.Count);
        
            foreach (var area in list)
            {
                var part = ImportAreaAsPart(area);
                if (part != null)
                {
                    result.Add(part);
                }
            }
        
            return result;
        }
        /// <summary>
        /// Order matters: filter first, then convert, then stamp FilePath and HatchID. HatchID is
        /// what UpdatePart and IsPartGeometryChanged later use to find this area again.
        /// </summary>
        public PartDefinition ImportAreaAsPart(Area area)
        {
            if (area == null)
            {
                return null;
            }
        
            if (!AcceptArea(area))
            {
                return null;
            }
        
            PartDefinition part = ConvertToPart(area, _unitCoeff);
            if (part == null)
            {
                return null;
            }
        
            part.FilePath = _doc.FileName;
            part.HatchID = (uint)(area.ObjectId);
        
            return part;
        }
        /// <summary>
        /// Same flow as ImportAreasAsParts. The capacity is preset to the area count, even though
        /// filtered areas are left out.
        /// </summary>
        public List<SheetDefinition> ImportAreasAsSheets()
        {
            var list = new List<SheetDefinition>(_doc.GetAreas().Count);
        
            foreach (var area in _doc.GetAreas())
            {
                var sheet = ImportAreaAsSheet(area);
                if (sheet != null)
                {
                    list.Add(sheet);
                }
            }
        
            return list;
        }
        public List<SheetDefinition> ImportAreasAsSheets(List<Area> list)
        {
            if (list == null)
            {
                return null;
            }
        
            var result = new List<SheetDefinition>(list.Count);
            foreach (var area in list)
            {
                var sheet = ImportAreaAsSheet(area);
                if (sheet != null)
                {
                    result.Add(sheet);
                }
            }
        
            return result;
        }
        /// <summary>
        /// Sheets get no aux lines or texts. Otherwise this mirrors ImportAreaAsPart.
        /// </summary>
        public SheetDefinition ImportAreaAsSheet(Area area)
        {
            if (area == null)
            {
                return null;
            }
        
            if (!AcceptArea(area))
            {
                return null;
            }
        
            SheetDefinition sheet = ConvertToSheet(area, _unitCoeff);
            if (sheet == null)
            {
                return null;
            }
        
            sheet.FilePath = _doc.FileName;
            sheet.HatchID = (uint)(area.ObjectId);
        
            return sheet;
        }



        /// <summary>
        /// Returns null when the id is unknown or belongs to a non-area object. Callers treat that
        /// as "cannot update".
        /// </summary>
        public Area GetAreaObject(uint objectId)
        {
            return _doc.GetObjectById((ObjectId)objectId) as Area;
        }
        public Model.Model2D.Outline GetOutlineObject(uint objectId)
        {
            return _doc.GetObjectById((ObjectId)objectId) as Model.Model2D.Outline;
        }
        public Model.Model2D.Text GetTextObject(uint objectId)
        {
            return _doc.GetObjectById((ObjectId)objectId) as Text;
        }
        /// <summary>
        /// Rebuilds the profile from the area's current geometry, including its area value. It then
        /// refreshes only the aux lines and texts already linked to the part. It returns false,
        /// leaving the part unchanged, when the part is not updatable, its area is gone, or
        /// conversion fails.
        /// </summary>
        public bool UpdatePart(PartDefinition partDef)
        {
            if (partDef == null || !partDef.IsUpdatable())
            {
                return false;
            }
        
            var area = GetAreaObject(partDef.HatchID);
            if (area == null)
            {
                return false;
            }
        
            var profile = ConvertToProfile(area, _unitCoeff, true);
            if (profile == null)
            {
                return false;
            }
        
            partDef.SetProfile(profile);
            UpdateAuxLines(partDef, area.Page);
            UpdateAuxTexts(partDef, area.Page);
        
            return true;
        }
        /// <summary>
        /// If the part has no aux lines (null), nothing is refreshed, so lines added later on the
        /// aux layer are never picked up here.
        /// </summary>
        private void UpdateAuxLines(PartDefinition partDef, Page areaPage)
        {
            if (partDef.AuxLines != null)
            {
                // An outline is kept only if its object id is already recorded in the part's aux
                // lines, it is still a line, it is on the area's page, and it is on the same layer
                // name as recorded. FillPartAuxLines then replaces AuxLines with the result, which
                // becomes null if none still fits inside the bounds.
                Func<Model.Model2D.Outline, bool> outlineCriteria = outline =>
                {
                    var assoc = partDef.AuxLines.FirstOrDefault(line => line.TfId == outline.ObjectId);
                    if (assoc == null)
                    {
                        return false;
                    }
        
                    return outline.GeometryType == ObjectGeometryType.Line &&
                           outline.Page.ObjectId == areaPage.ObjectId &&
                           assoc.LayerName == outline.Layer.Name;
                };
        
                FillPartAuxLines(partDef, areaPage, _doc, _unitCoeff, outlineCriteria);
            }
        }
        private void UpdateAuxTexts(PartDefinition partDef, Page areaPage)
        {
            if (partDef.AuxTexts != null)
            {
                // Same rule as for lines: keep only texts already linked by id, on the same page,
                // and on the recorded layer name.
                Func<Model.Model2D.Text, bool> textCriteria = (tfText) =>
                {
                    var assoc = partDef.AuxTexts.FirstOrDefault(text => text.TfId == tfText.ObjectId);
                    if (assoc == null)
                    {
                        return false;
                    }
        
                    return tfText.Page.ObjectId == areaPage.ObjectId && assoc.LayerName == tfText.Layer.Name;
                };
        
                FillPartAuxTexts(partDef, areaPage, _doc, _unitCoeff, textCriteria);
            }
        }
        /// <summary>
        /// Only ContourSheet instances can be refreshed, because only they carry a profile taken
        /// from an area.
        /// </summary>
        public bool UpdateSheet(SheetDefinition sheetDef)
        {
            if (sheetDef == null || !(sheetDef is ContourSheet) || !sheetDef.IsUpdatable())
            {
                return false;
            }
        
            var area = _doc.GetObjectById((ObjectId)sheetDef.HatchID) as Area;
            if (area == null)
            {
                return false;
            }
        
            var profile = ConvertToProfile(area, _unitCoeff, true);
            if (profile == null)
            {
                return false;
            }
        
            (sheetDef as ContourSheet).SheetProfile = profile;
        
            return true;
        }

        
        /// <summary>
        /// Walks the document selection and converts every selected area, with no nesting-layer
        /// filter. Non-area objects and areas that fail conversion are skipped.
        /// </summary>
        public List<SheetDefinition> GetAllSelectedSheets()
        {
            var sheets = new List<SheetDefinition>();
        
            for (int i = 0; i < _doc.Selection.GetSize(); i++)
            {
                if (_doc.Selection.GetAt(i) is Area)
                {
                    var area = _doc.Selection.GetAt(i) as Area;
                    SheetDefinition result = ConvertToSheet(area, _unitCoeff);
                    if (result != null)
                    {
                        if (result is ContourSheet)
                        {
                            (result as ContourSheet).HatchID = (uint)area.ObjectId;
                            (result as ContourSheet).FilePath = _doc.FileName;
                        }
                        sheets.Add(result);
                    }
                }
            }
        
            return sheets;
        }
        /// <summary>
        /// Selection counterpart of ImportAreasAsParts: no layer filter, and FilePath and HatchID
        /// are stamped on each successful part.
        /// </summary>
        public List<PartDefinition> GetAllSelectedParts()
        {
            var parts = new List<PartDefinition>();
        
            for (int i = 0; i < _doc.Selection.GetSize(); i++)
            {
                if (_doc.Selection.GetAt(i) is Area area)
                {
                    PartDefinition result = ConvertToPart(area, _unitCoeff);
                    if (result != null)
                    {
                        result.HatchID = (uint)area.ObjectId;
                        result.FilePath = _doc.FileName;
                        parts.Add(result);
                    }
                }
            }
        
            return parts;
        }
        /// <summary>
        /// Returns the first selected area that converts successfully. Later selected areas are
        /// ignored.
        /// </summary>
        public PartDefinition GetSelectedPart()
        {
            for (int i = 0; i < _doc.Selection.GetSize(); i++)
            {
                if (_doc.Selection.GetAt(i) is Area)
                {
                    var area = _doc.Selection.GetAt(i) as Area;
                    PartDefinition result = ConvertToPart(area, _unitCoeff);
                    if (result != null)
                    {
                        result.HatchID = (uint)area.ObjectId;
                        result.FilePath = _doc.FileName;
                        return result;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Like GetSelectedPart, but builds a sheet. Null when no selected area converts.
        /// </summary>
        public SheetDefinition GetSelectedSheet()
        {
            for (int i = 0; i < _doc.Selection.GetSize(); i++)
            {
                if (_doc.Selection.GetAt(i) is Area)
                {
                    var area = _doc.Selection.GetAt(i) as Area;
                    SheetDefinition result = ConvertToSheet(area, _unitCoeff);
                    if (result != null)
                    {
                        result.HatchID = (uint)area.ObjectId;
                        result.FilePath = _doc.FileName;
                        return result;
                    }
                }
            }
        
            return null;
        }


        /// <summary>
        /// True only when the constructor resolved a nesting layer, that is, when area import is
        /// filtered by layer.
        /// </summary>
        public bool IsFromLayer() { return _nestingLayer != null; }

        /// <summary>
        /// Builds a fresh profile without the area value and compares it with the part's original
        /// profile within _cmpEps. A missing area or a failed conversion reports "not changed"
        /// rather than an error.
        /// </summary>
        internal bool IsPartGeometryChanged(PartDefinition partDef)
        {
            if (!partDef.IsUpdatable())
            {
                return false;
            }
        
            var area = GetAreaObject(partDef.HatchID);
            if (area == null)
            {
                return false;
            }
        
            var profile = ConvertToProfile(area, _unitCoeff, false);
            if (profile == null)
            {
                return false;
            }
        
            return !Profile.CompareProfiles(partDef.GetOriginalProfile(), profile, _cmpEps);
        }
        /// <summary>
        /// Same check for sheets, compared against the sheet's current SheetProfile.
        /// </summary>
        internal bool IsSheetGeometryChanged(ContourSheet sheetDef)
        {
            if (!sheetDef.IsUpdatable())
            {
                return false;
            }
        
            var area = GetAreaObject(sheetDef.HatchID);
            if (area == null)
            {
                return false;
            }
        
            var profile = ConvertToProfile(area, _unitCoeff, false);
            if (profile == null)
            {
                return false;
            }
        
            return !Profile.CompareProfiles(sheetDef.SheetProfile, profile, _cmpEps);
        }

        /// <summary>
        /// Layers are compared by reference, so an area matches only the exact layer object found
        /// in the constructor.
        /// </summary>
        private bool AcceptArea(Area area)
        {
            if (_nestingLayer == null)
            {
                return true;
            }
        
            return area.Layer == _nestingLayer;
        }

        /// <summary>
        /// Gives the start and end points of a line, circle arc, elliptic arc or polyline (first
        /// and last vertex). Any other geometry gives a pair of default points, which can make the
        /// adjacency tests fail.
        /// </summary>
        private static Tuple<Point, Point> GetBeginEnd(ObjectGeometry g)
        {
            if (g.Type == ObjectGeometryType.Line)
            {
                var lgeom = g as global::SelroLia.Model.Model2D.LineGeometry;
                return System.Tuple.Create(new Point(lgeom.X1, lgeom.Y1), new Point(lgeom.X2, lgeom.Y2));
            }
            else if (g.Type == ObjectGeometryType.CircleArc)
            {
                var cgeom = g as global::SelroLia.Model.Model2D.CircleArcGeometry;
                return System.Tuple.Create(new Point(cgeom.StartX, cgeom.StartY), new Point(cgeom.EndX, cgeom.EndY));
            }
            else if (g.Type == ObjectGeometryType.EllipseArc)
            {
                var egeom = g as global::SelroLia.Model.Model2D.EllipseArcGeometry;
                return System.Tuple.Create(new Point(egeom.StartX, egeom.StartY), new Point(egeom.EndX, egeom.EndY));
            }
            else if (g.Type == ObjectGeometryType.Polyline)
            {
                var pgeom = g as global::SelroLia.Model.Model2D.PolylineGeometry;
                return System.Tuple.Create(new Point(pgeom.GetX(0), pgeom.GetY(0)), new Point(pgeom.GetX(pgeom.Count - 1), pgeom.GetY(pgeom.Count - 1)));
            }

            return System.Tuple.Create(default(Point), default(Point));
        }
        
        /// <summary>
        /// Starts the builder at vertex 0 and adds a line to each later vertex in order. The
        /// builder also receives the scale.
        /// </summary>
        private static FigureContour ConvertClosedPolyline(SelroLia.Model.Model2D.PolylineGeometry pl, double scale)
        {
            var cb = new FigureContourBuilder(scale * new Point(pl.GetX(0), pl.GetY(0)), scale);
            for (int j = 1; j < pl.Count; j++)
            {
                cb.LineTo(scale * new Point(pl.GetX(j), pl.GetY(j)));
            }
            return cb.Result();
        }
        /// <summary>
        /// Returns all vertices scaled, for appending to a multi-segment contour. Polylines with
        /// fewer than two vertices give null.
        /// </summary>
        private static List<Point> ConvertPolylineSegment(SelroLia.Model.Model2D.PolylineGeometry pl, double scale)
        {
            if (pl.Count < 2)
            {
                return null;
            }
            var res = new List<Point>(pl.Count);
        
            for (int i = 0; i < pl.Count; ++i)
            {
                res.Add(scale * new Point(pl.GetX(i), pl.GetY(i)));
            }
            return res;
        }
        /// <summary>
        /// Approximates an ellipse by line segments. (X1,Y1) fixes the first semi-axis length and
        /// its direction angle, and (X2,Y2) fixes the second semi-axis length. Points follow O +
        /// a·cos t·u + b·sin t·v, with u the first axis direction and v perpendicular to it.
        /// </summary>
        private static FigureContour ConvertEllipseContour(SelroLia.Model.Model2D.EllipseGeometry eg, double scale)
        {
            const double step = 0.01;
        
            var O = scale * new Point(eg.CenterX, eg.CenterY);
            var begin = scale * new Point(eg.X1, eg.Y1);
            var around = scale * new Point(eg.X2, eg.Y2);
        
            var radiusA = Point.DistanceBetween(O, begin);
            var radiusB = Point.DistanceBetween(O, around);
            var angle = (begin - O).Phase();
            double sin_angle = Math.Sin(angle);
            double cos_angle = Math.Cos(angle);
        
            // At t = 0 the formula gives exactly O plus radiusA along the first axis, so the
            // contour starts at the scaled begin point.
            var start = new Point(radiusA * cos_angle + O.X, radiusA * sin_angle + O.Y);
            var cb = new FigureContourBuilder(start, scale);
        
            // The parameter advances 0.01 radians from 0.01 while it stays at or below 2π, giving
            // roughly 628 segments.
            double t = step;
            while (t <= 2 * Math.PI)
            {
                var target = new Point(radiusA * Math.Cos(t) * cos_angle - radiusB * Math.Sin(t) * sin_angle + O.X, radiusA * Math.Cos(t) * sin_angle + radiusB * Math.Sin(t) * cos_angle + O.Y);
                cb.LineTo(target);
                t += step;
            }
        
            return cb.Result();
        }

        /// <summary>
        /// Example: unitCoeff 10 and PageScale 2 give coeff 5. An AREA property of 3 then becomes
        /// 3·5·5 = 75, because area scales with the square of length.
        /// </summary>
        private static Profile ConvertToProfile(Area area, double unitCoeff, bool withAreaValue)
        {
            var coeff = unitCoeff / area.PageScale;
        
            var hasArea = 0.0;
        
            // When the area value is requested, a missing AREA property fails the whole
            // conversion. The change checks pass false and get 0 instead.
            if (withAreaValue)
            {
                var areaSize = area.GetRealProperty("AREA");
                if (areaSize.HasValue)
                {
                    hasArea = areaSize.Value * coeff * coeff;
                }
                else
                {
                    return null;
                }
            }
        
            var result = new Profile(hasArea, true);
        
            for (int i = 0; i < area.ContourCount; i++)
            {
                // Every contour is first marked counterclockwise. SetOrientation overwrites this
                // once all contours are built.
                var orientation = Data.Contour.OrientationType.Counterclockwise;
        
                Model.Model2D.Contour cont = area.GetContour(i);
                // Single-segment contours can be a circle, an ellipse or a closed polyline. Any
                // other single segment adds no contour, and the rest of the profile is still
                // built.
                if (cont.SegmentCount == 1)
                {
                    var geom = cont.GetSegment(0).Geometry;
                    if (geom != null)
                    {
                        if (geom is CircleGeometry circle)
                        {
                            var cc = new CircleContour(coeff * new Point(circle.CenterX, circle.CenterY), coeff * circle.Radius)
                            {
                                Orientation = orientation
                            };
                            result.Contours.Add(cc);
                        }
                        else if (geom is Model.Model2D.EllipseGeometry ellipse)
                        {
                            var ellipseContour = ConvertEllipseContour(ellipse, coeff);
                            ellipseContour.Orientation = orientation;
                            result.Contours.Add(ellipseContour);
                        }
                        else if (geom is Model.Model2D.PolylineGeometry pl)
                        {
                            var plc = ConvertClosedPolyline(pl, coeff);
                            plc.Orientation = orientation;
                            result.Contours.Add(plc);
                        }
                    }
                }
                else
                {
                    // Multi-segment contours need their first two segments to share an endpoint in
                    // any direction combination. If they do not, the contour is reversed and
                    // tested again, and a second failure rejects the whole profile.
                    var firstSegment = cont.GetSegment(0);
                    var secondSegment = cont.GetSegment(1);
        
                    if (firstSegment == null || secondSegment == null)
                    {
                        return null;
                    }
        
                    var beginEnd1 = GetBeginEnd(firstSegment.Geometry);
                    var beginEnd2 = GetBeginEnd(secondSegment.Geometry);
        
                    var reversed = false;
        
                    if (!Point.AreNear(beginEnd1.Item2, beginEnd2.Item1, _cmpEps) &&
                        !Point.AreNear(beginEnd1.Item2, beginEnd2.Item2, _cmpEps) &&
                        !Point.AreNear(beginEnd1.Item1, beginEnd2.Item1, _cmpEps) &&
                        !Point.AreNear(beginEnd1.Item1, beginEnd2.Item2, _cmpEps))
                    {
                        reversed = true;
        
                        // проверить в обратном порядке
                        cont.Reverse();
                        beginEnd1 = GetBeginEnd(cont.GetSegment(0).Geometry);
                        beginEnd2 = GetBeginEnd(cont.GetSegment(1).Geometry);
        
                        if (!Point.AreNear(beginEnd1.Item2, beginEnd2.Item1, _cmpEps) &&
                            !Point.AreNear(beginEnd1.Item2, beginEnd2.Item2, _cmpEps) &&
                            !Point.AreNear(beginEnd1.Item1, beginEnd2.Item1, _cmpEps) &&
                            !Point.AreNear(beginEnd1.Item1, beginEnd2.Item2, _cmpEps))
                        {
                            return null;
                        }
                    }
        
                    FigureContourBuilder fc;
                    // This picks where to start. If the first segment's end touches the second
                    // segment, start at its beginning. Otherwise the first segment runs backwards,
                    // so start at its end. Example: lines (0,0)-(1,0) then (1,0)-(1,1) start at
                    // (0,0); if the first were (1,0)-(0,0), the start is its end, (0,0).
                    if (Point.AreNear(beginEnd1.Item2, beginEnd2.Item1, _cmpEps) || Point.AreNear(beginEnd1.Item2, beginEnd2.Item2, _cmpEps))
                    {
                        fc = new FigureContourBuilder(coeff * beginEnd1.Item1, coeff);
                    }
                    else
                    {
                        fc = new FigureContourBuilder(coeff * beginEnd1.Item2, coeff);
                    }
        
                    // Only lines, circle arcs and polylines add geometry here. Segments of other
                    // types contribute nothing.
                    for (int j = 0; j < cont.SegmentCount; j++)
                    {
                        var geom = cont.GetSegment(j).Geometry;
                        if (geom is LineGeometry line)
                        {
                            // Both endpoints are passed, not just the target, so the segment's own
                            // direction is given to the builder.
                            fc.LineTo(coeff * new Point(line.X1, line.Y1), coeff * new Point(line.X2, line.Y2));
                        }
                        else if (geom is CircleArcGeometry arc)
                        {
                            double x1 = 0.0;
                            double y1 = 0.0;
                            double x2 = 0.0;
                            double y2 = 0.0;
                            double x3 = 0.0;
                            double y3 = 0.0;
        
                            // The six values are filled by reference and passed to CircleArcTo
                            // unchanged and in the same order.
                            arc.GetThreePoints(ref x1, ref y1, ref x2, ref y2, ref x3, ref y3);
        
                            var A = new Point(x1, y1);
                            var B = new Point(x2, y2);
                            var C = new Point(x3, y3);
        
                            fc.CircleArcTo(coeff * A, coeff * B, coeff * C);
                        }
                        else if (geom is SelroLia.Model.Model2D.PolylineGeometry pl)
                        {
                            fc.PolylineTo(ConvertPolylineSegment(pl, coeff));
                        }
                    }
        
                    // The reversal is undone after building, so the area's contour is left in its
                    // original order.
                    if (reversed)
                    {
                        cont.Reverse();
                    }
        
                    // A contour that does not close shows an error box naming the area and file.
                    // The whole profile is then rejected, so the area yields no part or sheet.
                    if (!fc.IsClosed())
                    {
                        MessageBox.Show(string.Format(Resources.Str_ErrorOpenContour, area.DisplayName, area.Document?.FileName), Resources.Str_SelroLiaNesting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return null;
                    }
        
                    var figureContour = fc.Result();
                    result.Contours.Add(figureContour);
                    figureContour.Orientation = orientation;
                }
            }
        
            // The count check meets SetOrientation's need for at least one contour. A profile with
            // no contours is returned as is.
            if (result.Contours.Count > 0)
                SetOrientation(result);
        
            return result;
        }
        /// <summary>
        /// Every contour is first set clockwise (a hole). The contour whose bounding rectangle
        /// contains the previously chosen one then becomes the only counterclockwise (outer) one. The test
        /// uses bounding rectangles only, and if no rectangle contains the first one, contour 0 is
        /// chosen. Contours[0] is read unconditionally, so the profile must hold at least one
        /// contour.
        /// </summary>
        private static void SetOrientation(Profile result)
        {
            // задать ориентацию контуров
            foreach (var cont in result.Contours)
            {
                cont.Orientation = Data.Contour.OrientationType.Clockwise;
            }
        
            var big = result.Contours[0].GetBoundingRectangle();
            var ind = 0;
            // Example: an outer rectangle [0,10]² listed after a hole [2,4]² contains it, so ind
            // moves to the outer one. If the outer comes first, no later rectangle contains it and
            // index 0 stays outer.
            for (int i = 1; i < result.Contours.Count; ++i)
            {
                var rect = result.Contours[i].GetBoundingRectangle();
                if (rect.Contains(big))
                {
                    big = rect;
                    ind = i;
                }
            }
        
            result.Contours[ind].Orientation = Data.Contour.OrientationType.Counterclockwise;
        }

        /// <summary>
        /// Uses the area's own page and document rather than _doc, and the default criteria, so aux
        /// items come from the configured aux layers.
        /// </summary>
        private PartDefinition ConvertToPart(Area area, double unitCoeff)
        {
            if (area == null)
            {
                return null;
            }
        
            var profile = ConvertToProfile(area, unitCoeff, true);
            if (profile == null || profile.Empty())
            {
                return null;
            }
        
            // An area without a color gets black. Otherwise its color index is mapped through
            // StandardColors.
            PartColor new_color = area.Color == null ? new PartColor(System.Drawing.Color.Black)
                                                     : new PartColor(StandardColors.ColorFromIndex(area.Color.IntValue)); 
            var part = new PartDefinition(profile, new_color);
        
            FillPartAuxLines(part, area.Page, area.Document, unitCoeff);
            FillPartAuxTexts(part, area.Page, area.Document, unitCoeff);
        
            return part;
        }
        /// <summary>
        /// Static and without aux data. The result is always a ContourSheet wrapping the profile.
        /// </summary>
        private static SheetDefinition ConvertToSheet(Area area, double unitCoeff)
        {
            var profile = ConvertToProfile(area, unitCoeff, true);
            if (profile == null || profile.Empty())
            {
                return null;
            }
        
            var sheet = new ContourSheet(profile);
            return sheet;
        }

        /// <summary>
        /// Only items whose rectangle lies fully inside the part's bounding rectangle are kept. The
        /// list stays null when none qualify, so AuxLines becomes null rather than empty, and later
        /// UpdateAuxLines calls do nothing.
        /// </summary>
        private void FillPartAuxLines(PartDefinition part, Page partPage, Document doc, double unitCoeff, Func<Model.Model2D.Outline, bool> outlineCriteria = null)
        {
            if (part?.PartProfile == null || partPage == null || doc == null)
            {
                return;
            }
        
            var bounds = part.PartProfile.GetBoundingRectangle();
            if (outlineCriteria == null)
            {
                outlineCriteria = line => line.GeometryType == ObjectGeometryType.Line && 
                                          line.Page.ObjectId == partPage.ObjectId && 
                                          line.Layer == _auxLinesLayer;
            }
        
            List<AuxLine> partAuxLines = null;
            var auxLinesInPage = doc.GetOutlines().Where(outlineCriteria);
            foreach (var line in auxLinesInPage)
            {
                // Each outline is scaled by its own page scale, which can differ from the area's.
                var coeff = unitCoeff / line.PageScale;
        
                // The criteria only pass outlines of line geometry, which this cast relies on.
                var geom = line.Geometry as LineGeometry;
                var segment = new SegmentAuxLine(coeff * new Point(geom.X1, geom.Y1), coeff * new Point(geom.X2, geom.Y2), CreateAuxLineStyle(line), (uint)line.ObjectId, line.Layer.Name);
                if (!bounds.Contains(segment.GetRect()))
                {
                    continue;
                }
        
                if (partAuxLines == null)
                {
                    partAuxLines = new List<AuxLine>();
                }
                partAuxLines.Add(segment);
            }
        
            part.AuxLines = partAuxLines;
        }
        /// <summary>
        /// Same selection and bounding-rectangle rules as FillPartAuxLines, applied to line and
        /// paragraph texts. Other text kinds are skipped, and AuxTexts is null when nothing fits.
        /// </summary>
        private void FillPartAuxTexts(PartDefinition part, Page partPage, Document doc, double unitCoeff, Func<Model.Model2D.Text, bool> textCriteria = null)
        {
            if (part?.PartProfile == null || partPage == null || doc == null)
            {
                return;
            }
        
            var bounds = part.PartProfile.GetBoundingRectangle();
            if (textCriteria == null)
            {
                textCriteria = text => text.Page.ObjectId == partPage.ObjectId && 
                                       text.Layer == _auxTextsLayer;
            }
        
            List<AuxText> partAuxText = null;
            var auxTextsInPage = doc.GetTexts().Where(textCriteria);
        
            foreach (var text in auxTextsInPage)
            {
                AuxText auxText = null;
        
                if (text is LineText line)
                {
                    auxText = ConvertToAuxText(line, unitCoeff);
                }
                else if (text is ParagraphText para)
                {
                    auxText = ConvertToAuxText(para);
                }
        
                if (auxText == null || !bounds.Contains(auxText.GetRect()))
                {
                    continue;
                }
        
                if (partAuxText == null)
                {
                    partAuxText = new List<AuxText>();
                }
                partAuxText.Add(auxText);
            }
        
            part.AuxTexts = partAuxText;
        }

        /// <summary>
        /// Position, width and height are scaled by the unit coefficient over the text's page
        /// scale. A missing WIDTH or HEIGHT property gives null, and the caller then skips the
        /// text.
        /// </summary>
        private static AuxText ConvertToAuxText(LineText text, double unitCoeff)
        {
            var coeff = unitCoeff / text.PageScale;
        
            var position = coeff * new Point(text.AbsX, text.AbsY);
            var scope_x = text.GetRealProperty("WIDTH");
            var scope_y = text.GetRealProperty("HEIGHT");
            if (!scope_x.HasValue || !scope_y.HasValue)
            {
                return null;
            }
        
            return new LineAuxText(text.TextValue, position, scope_x.Value * coeff, scope_y.Value * coeff, text.Angle.Value, CreateAuxTextStyle(text), (uint)text.ObjectId, text.Layer.Name);
        }
        /// <summary>
        /// Reads the first text rectangle inside an EditParagraphTextScoper block, which is
        /// disposed once the result is built. The three action enums are cast by numeric value.
        /// </summary>
        private static AuxText ConvertToAuxText(ParagraphText text)
        {
            using (new EditParagraphTextScoper(text))
            {
                var rect = text.GetRectangle(0);
                var left = rect.LeftPoint;
                var right = rect.RightPoint;
        
                return new ParagraphAuxText(text.TextValue, new Point(left.X, left.Y), new Point(right.X, right.Y), rect.Angle, CreateAuxTextStyle(text), (uint)text.ObjectId, text.Layer.Name)
                {
                    EmptyRectAction = (ParagraphAuxText.EmptyRectActionType)text.EmptyRectangleAction,
                    FitWidthAction = (ParagraphAuxText.FitWidthActionType)text.WidthAction,
                    FitHeightAction = (ParagraphAuxText.FitHeightActionType)text.HeightAction
                };
            }
        }
        
        /// <summary>
        /// Dash data is filled only for dashed outlines, and wave data only for waved ones. The
        /// line pattern is cast numerically from the outline style.
        /// </summary>
        private static AuxLineStyle CreateAuxLineStyle(Model.Model2D.Outline outline)
        {
            AuxLineStyle.DashInfo? dashInfo = outline.Style == OutlineStyle.Dashed ?
                                              new AuxLineStyle.DashInfo
                                              {
                                                  DashInfoItems = outline.GetDashStyle().Select(item => new AuxLineStyle.DashInfoItem
                                                  {
                                                      VisibleLength = item.VisibleLength,
                                                      InvisibleLength = item.InvisibleLength
                                                  }).ToList()
                                              }
                                              : default;
        
            AuxLineStyle.WaveInfo? waveInfo = outline.Style == OutlineStyle.Waved ?
                                              new AuxLineStyle.WaveInfo
                                              {
                                                  WaveType = outline.WaveSetting == OutlineWaveType.SelroLia ? 
                                                             AuxLineStyle.WaveInfo.Type.ByLength : AuxLineStyle.WaveInfo.Type.ByNumber,
                                                  Height = outline.WaveHeight.Value,
                                                  Length = outline.WaveLength.Value,
                                                  Number = outline.WaveNumber.IntValue
                                              }
                                              : default;
        
            return new AuxLineStyle
            {
                Color = outline.Color == null ? new PartColor(System.Drawing.Color.Black)
                                              : new PartColor(StandardColors.ColorFromIndex(outline.Color.IntValue)),
                LinePattern = (AuxLineStyle.Pattern)outline.Style,
                LineDashInfo = dashInfo,
                LineWaveInfo = waveInfo,
                Width = outline.LineWidth.Value
            };
        }
        /// <summary>
        /// Size, tilt and line interval may be inherited from the page font style. All other fields
        /// come straight from the text's own font style.
        /// </summary>
        private static AuxTextStyle CreateAuxTextStyle(LineText text)
        {
            var pageFontStyle = text.Page.FontStyle;
            return new AuxTextStyle
            {
                FontSize = GetRealStyleValue(nameof(FontStyle.Size), text.FontStyle, pageFontStyle),
                Color = text.Color == null ? new PartColor(System.Drawing.Color.Black)
                                           : new PartColor(StandardColors.ColorFromIndex(text.Color.IntValue)),
                HorAlignment = AlignmentConverter.Convert(text.HorizontalAlignment),
                VertAlignment = AlignmentConverter.Convert(text.VerticalAlignment),
                FontName = text.FontStyle.FontName,
                Fill = text.FontStyle.Fill,
                Italic = text.FontStyle.Italic,
                Bold = text.FontStyle.Bold,
                ClearBackGround = text.FontStyle.ClearBackground,
                Tilt = GetRealStyleValue(nameof(FontStyle.Tilt), text.FontStyle, pageFontStyle),
                LineInterval = GetRealStyleValue(nameof(FontStyle.Interval), text.FontStyle, pageFontStyle)
            };
        }
        /// <summary>
        /// Size, color, bold and italic come from the paragraph's default character format. The
        /// color index is used directly, with no black fallback.
        /// </summary>
        private static AuxTextStyle CreateAuxTextStyle(ParagraphText text)
        {
            var symbolsFormat = text.DefaultCharacterFormat;
            var pageFontStyle = text.Page.FontStyle;
            return new AuxTextStyle
            {
                FontSize = symbolsFormat.FontSize,
                Color = new PartColor(StandardColors.ColorFromIndex((int)symbolsFormat.Color)),
                HorAlignment = AlignmentConverter.Convert(text.DefaultParagraphFormat.HorJustification),
                VertAlignment = AlignmentConverter.Convert(text.GetRectangle(0).VAlignment),
                FontName = symbolsFormat.FontName,
                Fill = text.FontStyle.Fill,
                Italic = symbolsFormat.isItalic,
                Bold = symbolsFormat.isBold,
                ClearBackGround = text.FontStyle.ClearBackground,
                Tilt = GetRealStyleValue(nameof(FontStyle.Tilt), text.FontStyle, pageFontStyle),
                LineInterval = GetRealStyleValue(nameof(FontStyle.Interval), text.FontStyle, pageFontStyle)
            };
        }
        /// <summary>
        /// Reads the named FontStyle property through reflection as a Parameter. Example: an object
        /// Size equal to ValueFromPage returns the page style's Size, while an object Size of 12
        /// returns 12. An unknown property name returns the marker itself.
        /// </summary>
        private static double GetRealStyleValue(string propName, FontStyle objectStyle, FontStyle pageStyle)
        {
            var propInfo = typeof(FontStyle).GetProperty(propName);
            if (propInfo == null)
            {
                return ValueFromPage;
            }
        
            var objectParam = propInfo.GetValue(objectStyle) as Parameter;
            if (objectParam.Value == ValueFromPage)
            {
                return (propInfo.GetValue(pageStyle) as Parameter).Value;
            }
        
            return objectParam.Value;
        }
    }
}

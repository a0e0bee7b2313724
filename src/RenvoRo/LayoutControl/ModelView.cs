/*
 * Arranges a list of sheet layouts side by side in model space, keeps the matrix that maps model
 * coordinates to window pixels together with its inverse, and caches the visible profiles of
 * sheets, parts and rests built from those placements. SetModel and OnResize compute the
 * placements and view rectangle from the window's aspect ratio, rebuild the cache and then replace
 * both matrices, so drawing and hit testing see consistent state. Draw applies the matrix to the
 * graphics and paints each sheet with its parts, cuts, intersections, rests and defects, depending
 * on the project type and the drawing flags. Hit-test methods map a window point through the
 * inverse matrix and search the placements or the cache. A set of selected part positions changes
 * how intersections and parts are painted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using Graphics = System.Drawing.Graphics;
using Point = SelroLia.Nesting.Data.Point;
using Size = System.Drawing.Size;

namespace RenvoRo.LayoutControl
{
	/// <summary>
	/// this class is used to maintain the list of parts being placed on a sheet and the drawing of sheets and their parts
	/// also to convert the window coordinates of a pivot position to model coordinates
	/// </summary>
	#region class ModelView
	internal class ModelView : IDisposable
	{
		/// <summary>
		/// Used twice in CalculateViewRectangle: scaled by the shortest sheet side to give the gap
		/// between sheets, and passed unchanged to GetInflatedRectPercents to enlarge the overall
		/// view rectangle.
		/// </summary>
		private readonly double _relativeMargin;

		/// <summary>
		/// Set to -1 by the constructor; DoDrawParts compares it with each PartID, and matching
		/// parts get the hatched highlight instead of the normal part drawing.
		/// </summary>
		public int HighlightedPartID { get; set; }

		public SheetFigureRest SelectedSheetFigureRest { get; set; }

		private ProjectNestingType _projectType;
		public ProjectNestingType ModelType
		{
			get { return _projectType; }
		}

		#region private

		/// <summary>
		/// Model-to-window transform; SetViewMatrix replaces it and AddZoomMatrix multiplies into
		/// it, always together with the inverse below.
		/// </summary>
		private Matrix _modelViewMatrix = new Matrix();

		/// <summary>
		/// Window-to-model transform used by every hit test; it must stay the exact inverse of
		/// _modelViewMatrix.
		/// </summary>
		private Matrix _inverted_modelViewMatrix = new Matrix();

		/// <summary>
		/// One entry per sheet layout, pairing it with the left-bottom origin of that sheet in
		/// model space; geometry inside a layout is sheet-local.
		/// </summary>
		private List<SheetLayoutPlacement> _sheetPlacements = new List<SheetLayoutPlacement>();

		private Rect _viewRect = new Rect(1, 1);

		/// <summary>
		/// Null until SetModel, OnResize or UpdateVisibleObjects builds it; the drawing methods
		/// dereference it without a check, so they need it built whenever placements exist.
		/// </summary>
		private VisibleProfilesCache _profilesCache;
		#endregion

		#region Construction

		/// <summary>
		/// Selected part positions; DoDrawParts overlays them and DoDrawIntersectionProfiles skips
		/// intersections that involve them.
		/// </summary>
		private HashSet<PartPosition> _selected = new HashSet<PartPosition>();

		public ModelView(double relativeMargin)
		{
			this._relativeMargin = relativeMargin;
			HighlightedPartID = -1;
		}

		#endregion

		#region Drawing
		public void Draw(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException(nameof(graphics), "Cannot draw without graphics!");

			var canvas = this.GetCanvas(graphics);
			foreach (var placement in _sheetPlacements)
			{
				this.DrawSheetPlacement(canvas, placement);
			}
		}

		public ModelCanvas GetCanvas(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException(nameof(graphics), "Cannot draw without graphics!");

			graphics.Transform = _modelViewMatrix;
			// Line scale is the square root of the absolute determinant of the matrix's linear
			// part, elements 0 to 3; a uniform scale of 2 gives a determinant of 4 and a scale of
			// 2.
			float lineThicknessScale = (float) Math.Sqrt(Math.Abs(_modelViewMatrix.Elements[0] * _modelViewMatrix.Elements[3] - _modelViewMatrix.Elements[1] * _modelViewMatrix.Elements[2]));
			return new ModelCanvas(graphics, lineThicknessScale);
		}

		/// <summary>
		/// Defect rectangles are sheet-local, so each one is shifted by its sheet origin before the
		/// test. The first hit in placement order is returned, or null when none contains the
		/// point.
		/// </summary>
		public Defect FindDefect(System.Drawing.Point location)
		{
			var pt = this.ViewPointToModelPoint(location);

			foreach (var placement in _sheetPlacements)
			{
				var shift = new Point(placement.SheetLeftBottomPosition);
				foreach (var def in placement.Layout.Sheet.GetDefects())
				{
					var r = new Rect(def.Rectangle);
					r.MoveBy(shift.X, shift.Y);
					if (r.Contains(pt))
						return def;
				}
			}

			return null;
		}

		public PartPosition FindNestedPart(System.Drawing.Point location)
		{
			// Returns null when the cache has not been built.
			return _profilesCache?.FindPartPosition(this.ViewPointToModelPoint(location));
		}

		public Profile GetVisibleProfile(PartPosition partPos)
		{
			return _profilesCache?.GetPartProfile(partPos);
		}

		/// <summary>
		/// Without a boundRect the profile's own bounding rectangle is used. Only sheets whose
		/// cached box intersects it are subtracted, and an empty list comes back when the cache or
		/// the profile is missing.
		/// </summary>
		internal List<Profile> GetDifferenceWithSheets(Profile profile, Rect boundRect)
		{
			if (_profilesCache != null && profile != null)
			{
				boundRect = boundRect ?? profile.GetBoundingRectangle();
				var sheets = _profilesCache.SheetPlacementsBoundBoxes
					.Where(x => x.Intersect(boundRect, true))
					.Select(x => _profilesCache.GetSheetProfile(x));

				return BooleanOperation.Difference(profile, sheets);
			}
			return new List<Profile>();
		}

		internal List<Profile> GetDifferenceWithFigureRests(Profile profile, Rect boundRect)
		{
			if (_profilesCache != null && profile != null)
			{
				boundRect = boundRect ?? profile.GetBoundingRectangle();
				var figureRests = _profilesCache.FigureRestsBoundBoxes
					.Where(x => x.Intersect(boundRect, true))
					.Select(x => _profilesCache.GetFigureRestProfile(x));

				return BooleanOperation.Difference(profile, figureRests);
			}
			return new List<Profile>();
		}

		internal IEnumerable<Profile> GetIntersectionsWithPartPositions(Profile profile, Rect boundRect, Profile omitted)
		{
			if (_profilesCache != null && profile != null)
			{
				boundRect = boundRect ?? profile.GetBoundingRectangle();
				// The query is lazy and is evaluated inside BooleanOperation.Intersection; the
				// omitted profile is filtered out of the part profiles before the intersection.
				var partPositions = _profilesCache.PartPositionsBoundBoxes
					.Where(x => x.Intersect(boundRect, true))
					.Select(x => _profilesCache.GetPartProfile(x))
					.Where(x => x != omitted);

				return BooleanOperation.Intersection(profile, partPositions);
			}
			return new List<Profile>();
		}

		public SheetFigureRest FindSheetFigureRest(System.Drawing.Point location)
		{
			return _profilesCache?.FindSheetFigureRest(this.ViewPointToModelPoint(location));
		}

		/// <summary>
		/// Unlike FindDefect, this moves the point into sheet-local coordinates by subtracting the
		/// sheet origin instead of shifting each rest rectangle.
		/// </summary>
		public SheetRest FindGuillotineRest(System.Drawing.Point location)
		{
			var pt = this.ViewPointToModelPoint(location);

			foreach (var placement in _sheetPlacements)
			{
				var ptLoc = pt - placement.SheetLeftBottomPosition;
				foreach (var rest in placement.Layout.Rests)
				{
					if (rest.Rectangle.Contains(ptLoc))
						return rest;
				}
			}
			return null;
		}

		/// <summary>
		/// Clears placements, view rectangle and cache but leaves both matrices as they are.
		/// </summary>
		public void ResetModel()
		{
			_sheetPlacements = new List<SheetLayoutPlacement>();
			_viewRect = new Rect(1, 1);
			DropVisibleObjectsCache();
		}

		/// <summary>
		/// With no layouts or an empty window size it returns without changing the current model.
		/// The cache is rebuilt from the new placements before the matrices are replaced.
		/// </summary>
		public void SetModel(List<SheetLayout> sheetLayouts, Size windowSize, ProjectNestingType projectType)
		{
			if (sheetLayouts == null || sheetLayouts.Count == 0 || windowSize.IsEmpty)
				return;

			_projectType = projectType;
			// Converting to double keeps the ratio fractional: 800 by 600 gives 1.333, where
			// integer division would give 1.
			var viewData = CalculateViewRectangle(sheetLayouts, this._relativeMargin, Convert.ToDouble(windowSize.Width) / Convert.ToDouble(windowSize.Height));
			_sheetPlacements = viewData.Item1;
			_viewRect = viewData.Item2;

			BuildVisibleObjectsCache();
			SetViewMatrix(_viewRect, windowSize);
		}

		private void DoDrawDefects(ModelCanvas canvas, SheetLayoutPlacement sheetPlacement)
		{
			if (canvas == null || sheetPlacement == null)
				return;

			foreach (var def in sheetPlacement.GetDefects())
				canvas.DrawDefect(def, sheetPlacement.SheetLeftBottomPosition, DefectsBrush, DefectsBorderColor);
		}

		public void UpdateVisibleObjects()
		{
			BuildVisibleObjectsCache();
		}

		private void DoDrawCuts(ModelCanvas canvas, SheetLayoutPlacement sheetPlacement)
		{
			if (canvas == null || sheetPlacement == null)
				return;

			foreach (var cut in sheetPlacement.Layout.Cuts)
			{
				if (cut == null)
					continue;

				canvas.DrawCut(cut, sheetPlacement.SheetLeftBottomPosition, CutColor);
			}
		}

		private void DoDrawCommonEdges(ModelCanvas canvas, SheetLayoutPlacement sheetPlacement)
		{
			if (canvas == null || sheetPlacement == null)
				return;

			foreach (var commonEdge in sheetPlacement.Layout.CommonEdges)
			{
				if (commonEdge == null)
					continue;

				canvas.DrawCommonEdgeSegment(commonEdge.Segment, sheetPlacement.SheetLeftBottomPosition, Color.MediumVioletRed);
			}
		}

		private void DoDrawIntersectionProfiles(ModelCanvas canvas, SheetLayoutPlacement sheetPlacement)
		{
			if (canvas == null || sheetPlacement == null)
				return;

			using (var brush = new HatchBrush(HatchStyle.DiagonalCross, Color.Red, Color.Transparent))
			{
				foreach (var intersection in sheetPlacement.Layout.Intersections)
				{
					// Only intersections in which neither part is selected get the red hatching.
					if (this.IsSelected(intersection.FirstPart) || this.IsSelected(intersection.SecondPart))
						continue;
					foreach (var profile in intersection.Profiles)
					{
						if (profile == null)
							continue;

						canvas.DrawProfile(profile, Color.Red, brush, 2);
					}
				}
			}
		}

		/// <summary>
		/// Painting order decides what ends up on top: sheet, parts, cuts, intersections, rests,
		/// then defects. Defects are drawn for guillotine projects whether or not DrawRests is set.
		/// </summary>
		private void DrawSheetPlacement(ModelCanvas canvas, SheetLayoutPlacement placement)
		{
			if (canvas == null)
				return;

			canvas.DrawProfile(_profilesCache.GetSheetProfile(placement), this.SheetBorderColor, SheetBrush, 1);
			this.DoDrawParts(canvas, placement);
			if (this.DrawCuts)
				this.DoDrawCuts(canvas, placement);
			this.DoDrawIntersectionProfiles(canvas, placement);
			if (this.DrawRests)
			{
				switch (_projectType)
				{
					case ProjectNestingType.FigureCutting:
						this.DoDrawFigureRests(canvas, placement);
						break;
					case ProjectNestingType.LinearCutting:
						this.DoDrawLinearRests(canvas, placement);
						break;
					case ProjectNestingType.GuillotineCutting:
						this.DoDrawGuillotineRests(canvas, placement);
						break;
					default:
						break;
				}
			}
			if (_projectType == ProjectNestingType.GuillotineCutting)
				this.DoDrawDefects(canvas, placement);
		}

		/// <summary>
		/// Non-business rests are never drawn. A business rest that is also SelectedSheetFigureRest
		/// gets the highlight colour and border width instead of the business-rest style.
		/// </summary>
		private void DoDrawFigureRests(ModelCanvas canvas, SheetLayoutPlacement placement)
		{
			if (canvas == null || placement == null || placement.Layout == null || placement.Layout.FigureRests == null)
				return;

			foreach (var rest in placement.Layout.FigureRests)
			{
				if (rest == this.SelectedSheetFigureRest && rest.BusinessWaste)
				{
					using (var brush = new HatchBrush(HatchStyle.DiagonalCross, this.HighlightedColor, Color.Transparent))
					{
						canvas.DrawProfile(_profilesCache.GetFigureRestProfile(rest), HighlightedColor, brush, HighlightedBorderWidth);
					}
					continue;
				}

				if (rest.BusinessWaste)
					canvas.DrawProfile(_profilesCache.GetFigureRestProfile(rest), BusinessRestsColor, BusinessRestsBrush, 1);
			}
		}


		/// <summary>
		/// Linear projects draw their rests from Layout.Rests exactly as guillotine projects do.
		/// </summary>
		private void DoDrawLinearRests(ModelCanvas canvas, SheetLayoutPlacement placement)
		{
			this.DoDrawGuillotineRests(canvas, placement);
		}

		private void DoDrawGuillotineRests(ModelCanvas canvas, SheetLayoutPlacement placement)
		{
			foreach (var rest in placement.Layout.Rests)
			{
				if (rest.BusinessWaste)
					canvas.DrawGuillotineRest(_profilesCache.GetGuillotineRestProfile(rest), BusinessRestsColor, BusinessRestsBrush);
			}
		}

		/// <summary>
		/// For each part, a highlight takes precedence over the rotated or non-rotated drawing. Aux
		/// lines and texts are copied through the part's transformation to the sheet origin, with
		/// guillotine mode passed as a flag, and the selection overlay is painted last so it covers
		/// the part.
		/// </summary>
		private void DoDrawParts(ModelCanvas canvas, SheetLayoutPlacement placement)
		{
			if (canvas == null || placement == null)
				return;

			foreach (PartPosition pos in placement.Layout.PartPositions)
			{
				if (pos == null)
					continue;

				var profile = _profilesCache.GetPartProfile(pos);
				if (pos.PartID == this.HighlightedPartID)
				{
					this.DrawHighlightedPart(canvas, profile);
				}
				else if (pos.Rotated)
				{
					canvas.DrawRotatedPart(pos, profile);
				}
				else
				{
					canvas.DrawNonRotatedPart(pos, profile);
				}
				var tranf = pos.FormProfileTransformation(placement.SheetLeftBottomPosition, _projectType == ProjectNestingType.GuillotineCutting);
				pos.Part.AuxLines?.ForEach(auxLine => {
					canvas.DrawAuxLine(auxLine.CopyAt(tranf));
				});
				pos.Part.AuxTexts?.ForEach(auxText => {
					canvas.DrawAuxText(auxText.CopyAt(tranf), pos.Inverted);
				});

				if (this.IsSelected(pos))
					canvas.DrawSelectedGuillotinePart(profile, this.PartsSelectionBrush);
			}
		}

		private void DrawHighlightedPart(ModelCanvas canvas, Profile partProfile)
		{
			using (var brush = new HatchBrush(HatchStyle.DiagonalCross, this.HighlightedColor, Color.Transparent))
			{
				canvas.DrawProfile(partProfile, HighlightedColor, brush, HighlightedBorderWidth);
			}
		}

		private void SetViewMatrix(Rect modelViewRect, Size size)
		{
			this.SetViewMatrix(modelViewRect, size.Width, size.Height);
		}

		/// <summary>
		/// A degenerate rectangle or a null result from CalculateViewMatrix leaves the current
		/// matrices in place. Otherwise both old matrices are disposed and the inverse is rebuilt
		/// from a clone of the new one.
		/// </summary>
		private void SetViewMatrix(Rect modelViewRect, int width, int height)
		{
			if (modelViewRect.IsDegenerate)
				return;
			var newMatrix = SelroLia.Nesting.Graphics.Tools.CalculateViewMatrix(modelViewRect, width, height);

			if (newMatrix == null)
				return;

			_modelViewMatrix.Dispose();
			_inverted_modelViewMatrix.Dispose();
			_modelViewMatrix = newMatrix;
			_inverted_modelViewMatrix = _modelViewMatrix.Clone();
			_inverted_modelViewMatrix.Invert();
		}


		/// <summary>
		/// Recomputes the placement from the existing layouts for the new aspect ratio and replaces
		/// the matrices, so any zoom added through AddZoomMatrix is discarded; a zero or negative
		/// size is ignored.
		/// </summary>
		public void OnResize(Size newWindowSize)
		{
			if (_sheetPlacements.Count == 0 || newWindowSize.Width <= 0 || newWindowSize.Height <= 0)
				return;

			var viewData = CalculateViewRectangle(_sheetPlacements.Select(x => x.Layout).ToList(), _relativeMargin, Convert.ToDouble(newWindowSize.Width) / Convert.ToDouble(newWindowSize.Height));
			_sheetPlacements = viewData.Item1;
			_viewRect = viewData.Item2;

			BuildVisibleObjectsCache();
			SetViewMatrix(_viewRect, newWindowSize);
		}

		/// <summary>
		/// Before the cache reference is dropped, its part profiles are removed from
		/// ClipperProfileCache; BuildVisibleObjectsCache does the same before it builds a new
		/// cache.
		/// </summary>
		private void DropVisibleObjectsCache()
		{
			if (_profilesCache != null)
				ClipperProfileCache.Remove(_profilesCache.PartPositionsProfiles);
			_profilesCache = null;
		}

		private void BuildVisibleObjectsCache()
		{
			if (_profilesCache != null)
				ClipperProfileCache.Remove(_profilesCache.PartPositionsProfiles);
			_profilesCache = new VisibleProfilesCache(_sheetPlacements, _projectType == ProjectNestingType.GuillotineCutting);
		}
		#endregion

		#region matrix transformations
		/// <summary>
		/// Multiply defaults to prepend, so the zoom acts before the current view transform.
		/// Because the inverse of Z·M is M⁻¹·Z⁻¹, the inverted zoom is appended to the inverse
		/// matrix. A null or non-invertible zoom is ignored.
		/// </summary>
		public void AddZoomMatrix(Matrix zoomMatrix)
		{
			if (zoomMatrix != null && zoomMatrix.IsInvertible)
			{
				_modelViewMatrix.Multiply(zoomMatrix);
				using (Matrix zoomMatrixInv = zoomMatrix.Clone())
				{
					zoomMatrixInv.Invert();
					_inverted_modelViewMatrix.Multiply(zoomMatrixInv, MatrixOrder.Append);
				}
			}
		}

		public Point ViewPointToModelPoint(System.Drawing.Point pt)
		{
			var viewPoints = new[] { (PointF)pt };
			_inverted_modelViewMatrix.TransformPoints(viewPoints);
			return new Point(viewPoints[0].X, viewPoints[0].Y);
		}

		public List<Point> ViewPointsToModelPoints(List<System.Drawing.Point> locations)
		{
			var viewPoints = locations.Select(x => (PointF)x).ToArray();
			_inverted_modelViewMatrix.TransformPoints(viewPoints);
			return viewPoints.Select(P => new Point(P.X, P.Y)).ToList();
		}

		public Point[] ViewPointsToModelPoints(System.Drawing.Point[] locations)
		{
			var viewPoints = locations.Select(x => (PointF)x).ToArray();
			_inverted_modelViewMatrix.TransformPoints(viewPoints);
			return viewPoints.Select(P => new Point(P.X, P.Y)).ToArray();
		}

		/// <summary>
		/// Divides only by the x scale element, so the result is correct while the matrix is a
		/// plain scale with translation; at a scale of 2, ten pixels become five model units.
		/// </summary>
		public double ViewDistanceToModelDistance(float viewDistance)
		{
			return viewDistance / _modelViewMatrix.Elements[0];
		}

		public double ViewDistanceToModelDistance(double viewDistance)
		{
			return viewDistance / _modelViewMatrix.Elements[0];
		}
		#endregion

		/// <summary>
		/// Disposes only the two matrices; brushes assigned through the properties are not disposed
		/// here.
		/// </summary>
		public void Dispose()
		{
			if (_modelViewMatrix != null)
				_modelViewMatrix.Dispose();
			if (_inverted_modelViewMatrix != null)
				_inverted_modelViewMatrix.Dispose();
		}

		#region colors and geometry properties

		public Color SheetFillColor { get; set; }
		public Color SheetBorderColor { get; set; }
		public Brush SheetBrush { get; set; }
		public bool DrawCuts { get; set; }
		public bool DrawRests { get; set; }
		public Color HighlightedColor { get; set; }

		public float HighlightedBorderWidth { get; set; }
		public Color CutColor { get; set; }
		public Brush DefectsBrush { get; set; }
		public Color DefectsBorderColor { get; set; }
		public Brush BusinessRestsBrush { get; set; }
		public Brush NonBusinessRestsBrush { get; set; }
		public Color BusinessRestsColor { get; set; }
		public Color NonBusinessRestsColor { get; set; }
		public Brush PartsSelectionBrush { get; set; }

		/// <summary>
		/// Requires the cache to be built; it returns the cache's collection directly.
		/// </summary>
		public IEnumerable<Profile> VisibleFigureRestProfiles
		{
			get { return _profilesCache.FigureRestsProfiles; }
		}
		public Tuple<SheetFigureRest, Transformation> GetOriginalVisibleFigureRests(Profile profile)
		{
			return _profilesCache.GetOriginalSheetFigureRest(profile);
		}
		#endregion

		#region instrument methods
		/// <summary>
		/// Example: sheets of 3000×1500 and 2000×1000 with a relative margin of 0.05 give a
		/// shortest side of 1000 and a gap of 50. Zip pairs layouts with origins by index and stops
		/// at the shorter sequence. The returned view rectangle is the placement's bounding
		/// rectangle enlarged by GetInflatedRectPercents.
		/// </summary>
		private static Tuple<List<SheetLayoutPlacement>, Rect> CalculateViewRectangle(List<SheetLayout> sheetLayouts, double relativeMargin, double windowWHRatio)
		{
			if (sheetLayouts == null || sheetLayouts.Count == 0)
				return Tuple.Create(new List<SheetLayoutPlacement>(), new Rect());

			var sheetRects = sheetLayouts.Select(L => L.SheetBoundRect).ToList();
			var minSheetSideLength = sheetRects.Min(x => Math.Min(x.Width, x.Height));
			double mergin = relativeMargin * minSheetSideLength;
			var multiLayoutPlacement = RectanglesOptimalPlacement.CalcOptimalPlacement(sheetRects, windowWHRatio, mergin);
			var sheetPlacements = new List<SheetLayoutPlacement>(sheetLayouts.Count);
			foreach (var item in sheetLayouts.Zip(multiLayoutPlacement.Origins, Tuple.Create))
			{
				sheetPlacements.Add(new SheetLayoutPlacement(item.Item1, item.Item2));
			}
			var resultRect = multiLayoutPlacement.BoundingRect.GetInflatedRectPercents(relativeMargin);
			return Tuple.Create(sheetPlacements, resultRect);
		}

		public void ResetSelection()
		{
			_selected.Clear();
		}

		public void Select(PartPosition pos)
		{
			_selected.Add(pos);
		}

		public void Unselect(PartPosition pos)
		{
			_selected.Remove(pos);
		}

		/// <summary>
		/// Clears first, so afterwards the set holds exactly this position.
		/// </summary>
		public void SelectOnlyOne(PartPosition pos)
		{
			_selected.Clear();
			_selected.Add(pos);
		}

		public bool IsSelected(PartPosition pos)
		{
			return _selected.Contains(pos);
		}

		public bool IsSelectionEmpty()
		{
			return _selected.Count == 0;
		}

		/// <summary>
		/// Returns the live set itself, so later Select or Unselect calls show up through the
		/// returned object.
		/// </summary>
		public IEnumerable<PartPosition> GetSelection()
		{
			return _selected;
		}
		#endregion
	}
	#endregion
}

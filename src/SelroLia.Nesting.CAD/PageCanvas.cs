/*
 * Builds drawing objects on one page of a CAD document from nesting data: part areas, copied
 * outlines and texts, auxiliary lines and texts, contours, rectangles, cuts, leader notes and
 * linear dimensions. Input coordinates are in project units and are converted to the page's units;
 * outline points read back from the page are divided by the page scale and converted back to
 * project units. Most creators register each object they make through AddNewObject, which binds it
 * to the page and records it in the list that BoundRectangle and GetAllCreatedObjects read.
 * Inserts of single-point items decompose a Transformation into rotation, axis angle and
 * translation and apply them to fresh free nodes, while paragraph texts map their rectangle
 * corners with the transformation directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Model;
using SelroLia.Model.Data;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.Data;
using AuxLine = SelroLia.Nesting.Data.AuxLine;
using AuxText = SelroLia.Nesting.Data.AuxText;
using Contour = SelroLia.Nesting.Data.Contour;
using Node = SelroLia.Model.Model2D.Node;
using Object2 = SelroLia.Model.Model2D.Object2D;
using ParagraphAuxText = SelroLia.Nesting.Data.ParagraphAuxText;
using ParagraphText = SelroLia.Model.Model2D.ParagraphText;
using Point = SelroLia.Nesting.Data.Point;
using PolylineOutline = SelroLia.Model.Model2D.PolylineOutline;
using Rect = SelroLia.Nesting.Data.Rect;
using Shape = SelroLia.Model.Model2D.Shape;
using SplineConstruction = SelroLia.Model.Model2D.SplineConstruction;

namespace SelroLia.Nesting.CAD
{
	internal class PageCanvas
	{
		/// <summary>
		/// Target page; every object passed to AddNewObject gets this page assigned.
		/// </summary>
		private Page _page;
		/// <summary>
		/// Document of the page, used as the owner of every object, node and layer created here.
		/// </summary>
		private Document _doc;
		/// <summary>
		/// Objects registered through AddNewObject, in creation order. GetAllCreatedObjects hands
		/// out this same list rather than a copy.
		/// </summary>
		private List<Object2> _pageObjects;

		/// <summary>
		/// Tolerance for IsVertical and IsHorizontal, compared against coordinates already divided
		/// by the page scale.
		/// </summary>
		private const double _doubleCmpEps = 1E-4;

		private readonly Units _pageUnits;
		private readonly Units _projectUnits;

		/// <summary>
		/// Throws ArgumentNullException for a null page and ArgumentException when the page has no
		/// document. Page units are read from the page once, so later changes to them are not seen
		/// by this canvas.
		/// </summary>
		internal PageCanvas(Page page, Units projectUnits)
		{
			_page = page ?? throw new ArgumentNullException(nameof(page));
			_doc = page.Document ?? throw new ArgumentException("No document.");

			_pageObjects = new List<Object2>();

			_projectUnits = projectUnits;
			_pageUnits = DocumentUnits.GetPageUnits(page);
		}

		/// <summary>
		/// Needs at least one created object, because First throws InvalidOperationException on an
		/// empty list. Each object is regenerated before its box is merged in, so the union
		/// reflects its current geometry.
		/// </summary>
		internal Rect BoundRectangle()
		{
			// The first object's box seeds the merge; merging it again inside the loop leaves the
			// union unchanged.
			var boundPage = _pageObjects.First().BoundRect;

			foreach (var t in _pageObjects)
			{
				t.Regenerate(false);
				boundPage = MergeRectangles(boundPage, t.BoundRect);
			}

			// The Rect constructor takes left, bottom, right, top in that order.
			return new Rect(boundPage.Left, boundPage.Bottom, boundPage.Right, boundPage.Top);
		}

		/// <summary>
		/// Returns null when A is null or when MakeCopy yields nothing. Both the scale and the
		/// position are multiplied by the size of one project unit in page units; with scaleUnits
		/// 10, scale 2 and pos (3, 4), the copy is scaled by 20 and placed at (30, 40).
		/// </summary>
		internal Area InsertArea(Area A, PartColor colour, double scale, Point pos, double angle, bool isInverted = false)
		{
			if (A == null) return null;

			var scaleUnits = _pageUnits.ConvertFrom(_projectUnits, 1);
			var areaRes = A.MakeCopy(_doc, scale * scaleUnits, angle, scaleUnits * pos.X, scaleUnits * pos.Y, isInverted);
			if (areaRes == null) return null;

			// Fill and outline get the same packed colour value.
			areaRes.Color = SelroLiaColor(colour);
			areaRes.Outline = true;
			areaRes.OutlineWidth = 99999;
			areaRes.OutlineColor = SelroLiaColor(colour);

			AddNewObject(areaRes);

			return areaRes;
		}

		/// <summary>
		/// Copies only straight-line outlines; null arguments and any other geometry type return
		/// without adding anything.
		/// </summary>
		internal void InsertOutline(Outline outline, Transformation tr, bool isInverted)
		{
			if (outline == null || tr == null)
				return;

			if (outline.GeometryType != ObjectGeometryType.Line)
				return;

			// When isInverted is set, the transform is composed with an x-axis inversion, and the
			// source x coordinates are negated before the decomposed transform is applied.
			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			// Index 0 is the rotation angle, index 1 the axis angle in radians (callers convert it
			// to degrees), and indices 2 and 3 the translation.
			var trParams = tr.Decompose();
			double angle = trParams[0];
			double axisAngle = trParams[1];
			var translation = new Point(trParams[2], trParams[3]);

			var source = (LineGeometry)outline.Geometry;

			// New free nodes are created for the endpoints, so the copy shares no nodes with the
			// source outline.
			var p1 = InternalCreateFreeNode(isInverted ? -source.X1 : source.X1, source.Y1);
			var p2 = InternalCreateFreeNode(isInverted ? -source.X2 : source.X2, source.Y2);

			// Both nodes get the same rotation and translation, with rotation about the origin
			// (the two zero arguments).
			p1.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);
			p2.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);

			var newPartOutline = new SegmentOutline(_doc, p1, p2)
			{
				Style = outline.Style,
				Color = outline.Color,
				LineWidth = outline.LineWidth,
				Layer = GetLayerByName(outline.Layer.Name),
			};

			// Dash items are copied only for pattern style and wave parameters only for wave
			// style; other styles need neither.
			if (outline.Style == OutlineStyle.Pattern)
			{
				newPartOutline.SetDashStyle(outline.GetDashStyle());
			}
			else if (outline.Style == OutlineStyle.Wave)
			{
				newPartOutline.WaveHeight = outline.WaveHeight;
				newPartOutline.WaveSetting = outline.WaveSetting;
				newPartOutline.WaveNumber = outline.WaveNumber;
				newPartOutline.WaveLength = outline.WaveLength;
			}

			AddNewObject(newPartOutline);
		}

		/// <summary>
		/// Handles only SegmentAuxLine; null input or any other auxiliary line kind returns
		/// silently.
		/// </summary>
		internal void InsertAuxLine(AuxLine auxLine, Transformation tr, bool isInverted)
		{
			if (auxLine == null || tr == null)
				return;

			if (!(auxLine is SegmentAuxLine))
				return;

			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			var trParams = tr.Decompose();
			double angle = trParams[0];
			double axisAngle = trParams[1];
			var translation = new Point(trParams[2], trParams[3]);

			var source = (SegmentAuxLine)auxLine;

			var p1 = InternalCreateFreeNode(isInverted ? -source.Begin.X : source.Begin.X, source.Begin.Y);
			var p2 = InternalCreateFreeNode(isInverted ? -source.End.X : source.End.X, source.End.Y);

			p1.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);
			p2.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);

			var newLine = new SegmentOutline(_doc, p1, p2)
			{
				Style = (OutlineStyle)source.Style.LinePattern,
				Color = SelroLiaColor(source.Style.Color),
				LineWidth = source.Style.Width,
				Layer = GetLayerByName(source.LayerName),
			};

			// LineDashInfo and LineWaveInfo are read with .Value, so a dashed or wave style must
			// carry the matching info.
			if (source.Style.LinePattern == AuxLineStyle.Pattern.Dashed)
			{
				newLine.SetDashStyle(source.Style.LineDashInfo.Value.DashInfoItems.Select((item) =>
					new OutlineDashStyleItem { InvisibleLength = item.InvisibleLength, VisibleLength = item.VisibleLength }).ToList());
			}
			else if (source.Style.LinePattern == AuxLineStyle.Pattern.Wave)
			{
				newLine.WaveSetting = (OutlineWaveType)source.Style.LineWaveInfo.Value.WaveType;
				newLine.WaveNumber = source.Style.LineWaveInfo.Value.Number;
				newLine.WaveLength = source.Style.LineWaveInfo.Value.Length;
				newLine.WaveHeight = source.Style.LineWaveInfo.Value.Height;
			}

			AddNewObject(newLine);
		}

		/// <summary>
		/// Dispatches by runtime type; Text kinds other than LineText and ParagraphText are
		/// ignored.
		/// </summary>
		internal void InsertText(Text text, Transformation tr, bool isInverted)
		{
			if (text == null || tr == null)
				return;

			if (text is LineText)
			{
				InsertLineText((LineText)text, tr, isInverted);
			}
			else if (text is ParagraphText)
			{
				InsertParagraphText((ParagraphText)text, tr, isInverted);
			}
		}

		private void InsertLineText(LineText sourceText, Transformation tr, bool isInverted)
		{
			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			double[] trParams = tr.Decompose();
			double angle = trParams[0];
			double axisAngle = trParams[1];
			var translation = new Point(trParams[2], trParams[3]);

			// The anchor is the source's absolute position, mirrored in x when inverted, then
			// moved by the decomposed transform.
			var node = InternalCreateFreeNode(
				isInverted ? -sourceText.AbsX : sourceText.AbsX,
				sourceText.AbsY);

			node.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);

			var res = new LineText(_doc);
			res.Node = node;
			// The angle is in degrees: the source angle, negated when inverted, plus the axis
			// angle converted from radians. A 30° source with an axis angle of π/2 gives 120°.
			res.Angle = (isInverted ? -sourceText.Angle.Value : sourceText.Angle.Value) + axisAngle / Math.PI * 180;
			res.Color = sourceText.Color;
			res.TextValue = sourceText.TextValue;

			res.Layer = GetLayerByName(sourceText.Layer.Name);

			// Inverted copies are flagged Symmetric so the glyphs are drawn mirrored as well as
			// placed mirrored.
			if (isInverted)
				res.Symmetric = true;

			res.VerticalAlignment = sourceText.VerticalAlignment;
			res.HorizontalAlignment = sourceText.HorizontalAlignment;

			// Font attributes are copied one by one into the new text's own FontStyle rather than
			// assigning the style object.
			res.FontStyle.FontName = sourceText.FontStyle.FontName;
			res.FontStyle.FontNameVariable = sourceText.FontStyle.FontNameVariable;
			res.FontStyle.ClearBackground = sourceText.FontStyle.ClearBackground;
			res.FontStyle.Fill = sourceText.FontStyle.Fill;
			res.FontStyle.DefaultTracing = sourceText.FontStyle.DefaultTracing;
			res.FontStyle.Bold = sourceText.FontStyle.Bold;
			res.FontStyle.Italic = sourceText.FontStyle.Italic;
			res.FontStyle.Size = sourceText.FontStyle.Size;
			res.FontStyle.Tilt = sourceText.FontStyle.Tilt;
			res.FontStyle.Spacing = sourceText.FontStyle.Spacing;
			res.FontStyle.Extension = sourceText.FontStyle.Extension;
			res.FontStyle.Interval = sourceText.FontStyle.Interval;
			res.FontStyle.LineWidth = sourceText.FontStyle.LineWidth;

			AddNewObject(res);
		}

		private void InsertParagraphText(ParagraphText sourceText, Transformation tr, bool isInverted)
		{
			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			double[] trParams = tr.Decompose();
			// Only the axis angle (index 1) is used here, converted to degrees; the corner points
			// below are mapped with tr.Apply instead of the decomposed parts.
			var angle = trParams[1] / Math.PI * 180;

			// Only the first rectangle of the source text is copied; its two corner points and
			// angle define the new text frame.
			var rect = sourceText.GetRectangle(0);
			angle = (isInverted ? -rect.Angle : rect.Angle) + angle;

			var leftPnt = new Point(
				isInverted ? -rect.LeftPoint.X : rect.LeftPoint.X,
				rect.LeftPoint.Y);

			var rightPnt = new Point(
				isInverted ? -rect.RightPoint.X : rect.RightPoint.X,
				rect.RightPoint.Y);

			leftPnt = tr.Apply(leftPnt);
			rightPnt = tr.Apply(rightPnt);

			// The new rectangle keeps the source's vertical alignment and is tied to this canvas's
			// page.
			var textRectangle = new ParagraphText.TextRectangle(new ParagraphText.TextRectangle.Point(leftPnt.X, leftPnt.Y), new ParagraphText.TextRectangle.Point(rightPnt.X, rightPnt.Y), _page, angle)
			{ VAlignment = rect.VAlignment };

			var res = new ParagraphText(_doc);
			// Both the new and the source text are held in edit scopes while their properties are
			// read and written.
			using (new EditParagraphTextScoper(res))
				using (new EditParagraphTextScoper(sourceText))
				{
					res.EmptyRectangleAction = sourceText.EmptyRectangleAction;
					res.HeightAction = sourceText.HeightAction;
					res.WidthAction = sourceText.WidthAction;
					res.Color = sourceText.Color;

					res.Layer = GetLayerByName(sourceText.Layer.Name);

					res.DefaultParagraphFormat = sourceText.DefaultParagraphFormat;
					res.ParagraphFormat = sourceText.ParagraphFormat;

					res.FontStyle.FontName = sourceText.FontStyle.FontName;
					res.FontStyle.FontNameVariable = sourceText.FontStyle.FontNameVariable;
					res.FontStyle.ClearBackground = sourceText.FontStyle.ClearBackground;
					res.FontStyle.Fill = sourceText.FontStyle.Fill;
					res.FontStyle.DefaultTracing = sourceText.FontStyle.DefaultTracing;
					res.FontStyle.Bold = sourceText.FontStyle.Bold;
					res.FontStyle.Italic = sourceText.FontStyle.Italic;
					res.FontStyle.Size = sourceText.FontStyle.Size;
					res.FontStyle.Tilt = sourceText.FontStyle.Tilt;
					res.FontStyle.Spacing = sourceText.FontStyle.Spacing;
					res.FontStyle.Extension = sourceText.FontStyle.Extension;
					res.FontStyle.Interval = sourceText.FontStyle.Interval;
					res.FontStyle.LineWidth = sourceText.FontStyle.LineWidth;

					// The rectangle is added first, then the cursor is put at the first position
					// and the plain text value is inserted there.
					res.AddRectangle(textRectangle);
					res.SetCursor(PositionProperties.First);
					res.InsertText(sourceText.TextValue);
				}

			AddNewObject(res);
		}

		/// <summary>
		/// Dispatches to the typed overloads below; auxiliary text kinds other than these two are
		/// ignored.
		/// </summary>
		internal void InsertAuxText(AuxText text, Transformation tr, bool isInverted)
		{
			if (text == null || tr == null)
				return;

			if (text is LineAuxText)
			{
				InsertAuxText((LineAuxText)text, tr, isInverted);
			}
			else if (text is ParagraphAuxText)
			{
				InsertAuxText((ParagraphAuxText)text, tr, isInverted);
			}
		}

		internal void InsertAuxText(LineAuxText auxText, Transformation tr, bool isInverted)
		{
			// The anchor node is built from the stored position, mirrored in x when inverted,
			// before the transform is decomposed and applied.
			var node = InternalCreateFreeNode(
				isInverted ? -auxText.Position.X : auxText.Position.X,
				auxText.Position.Y);

			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			double[] trParams = tr.Decompose();
			double angle = trParams[0];
			double axisAngle = trParams[1];
			var translation = new Point(trParams[2], trParams[3]);
			node.Transform(angle, axisAngle, 0, 0, translation.X, translation.Y);

			var newAuxText = new LineText(_doc)
			{
				Node = node,
				Angle = (isInverted ? -auxText.Angle : auxText.Angle) + axisAngle / Math.PI * 180,
				TextValue = auxText.TextValue,
				Layer = GetLayerByName(auxText.LayerName)
			};

			if (isInverted)
				newAuxText.Symmetric = true;

			newAuxText.Color = SelroLiaColor(auxText.Style.Color);
			newAuxText.TextValue = auxText.TextValue;
			newAuxText.FontStyle.FontName = auxText.Style.FontName;
			newAuxText.FontStyle.Fill = auxText.Style.Fill;
			// Tracing is always switched off here instead of being copied, since the auxiliary
			// style has no such setting.
			newAuxText.FontStyle.DefaultTracing = false;
			newAuxText.FontStyle.Bold = auxText.Style.Bold;
			newAuxText.FontStyle.Italic = auxText.Style.Italic;
			newAuxText.FontStyle.Size = auxText.Style.FontSize;
			newAuxText.FontStyle.Tilt = auxText.Style.Tilt;
			newAuxText.FontStyle.Interval = auxText.Style.LineInterval;
			// Auxiliary alignments are mapped through AlignmentConverter to the line text
			// alignment values.
			newAuxText.HorizontalAlignment =
				AlignmentConverter.ConvertToLineTextAlignment(auxText.Style.HorAlignment);

			newAuxText.VerticalAlignment =
				AlignmentConverter.ConvertToLineTextAlignment(auxText.Style.VertAlignment);

			AddNewObject(newAuxText);
		}

		internal void InsertAuxText(ParagraphAuxText auxText, Transformation tr, bool isInverted)
		{
			if (isInverted)
				tr = Transformation.Composition(tr, Transformation.InverseXaxis());

			double[] trParams = tr.Decompose();

			// Degrees: the auxiliary angle, negated when inverted, plus the transform's axis angle
			// converted from radians.
			var angle = (isInverted ? -auxText.Angle : auxText.Angle) + trParams[1] / Math.PI * 180;

			// The stored left-top and right-bottom corners become the two rectangle points after
			// mirroring and transformation.
			var leftPnt = new Point(
				isInverted ? -auxText.LeftTopPoint.X : auxText.LeftTopPoint.X,
				auxText.LeftTopPoint.Y);

			var rightPnt = new Point(
				isInverted ? -auxText.RightBottomPoint.X : auxText.RightBottomPoint.X,
				auxText.RightBottomPoint.Y);

			leftPnt = tr.Apply(leftPnt);
			rightPnt = tr.Apply(rightPnt);

			var textRectangle = new ParagraphText.TextRectangle(
				new ParagraphText.TextRectangle.Point(leftPnt.X, leftPnt.Y),
				new ParagraphText.TextRectangle.Point(rightPnt.X, rightPnt.Y), _page, angle)
			{ VAlignment = AlignmentConverter.ConvertToParagraphTextAlignment(auxText.Style.VertAlignment) };

			var newAText = new ParagraphText(_doc);
			using (new EditParagraphTextScoper(newAText))
			{
				// These three actions are cast by numeric value, so the auxiliary and paragraph
				// enums must line up.
				newAText.EmptyRectangleAction = (ParagraphText.EmptyRectangleActionType)auxText.EmptyRectAction;
				newAText.HeightAction = (ParagraphText.HeightActionType)auxText.FitHeightAction;
				newAText.WidthAction = (ParagraphText.WidthActionType)auxText.FitWidthAction;

				// The default paragraph format is read, changed and written back to both the
				// default and the current format so the justification holds for the inserted text.
				var paraFormat = newAText.DefaultParagraphFormat;
				paraFormat.HorJustification = AlignmentConverter.ConvertToParagraphTextAlignment(auxText.Style.HorAlignment);
				newAText.DefaultParagraphFormat = paraFormat;
				newAText.ParagraphFormat = paraFormat;

				newAText.Color = SelroLiaColor(auxText.Style.Color);
				newAText.Layer = GetLayerByName(auxText.LayerName);

				newAText.FontStyle.FontName = auxText.Style.FontName;
				newAText.FontStyle.Fill = auxText.Style.Fill;
				newAText.FontStyle.DefaultTracing = false;
				newAText.FontStyle.Bold = auxText.Style.Bold;
				newAText.FontStyle.Italic = auxText.Style.Italic;
				newAText.FontStyle.Size = auxText.Style.FontSize;
				newAText.FontStyle.Tilt = auxText.Style.Tilt;
				newAText.FontStyle.Interval = auxText.Style.LineInterval;

				newAText.AddRectangle(textRectangle);
				newAText.SetCursor(PositionProperties.First);
				newAText.InsertText(auxText.TextValue);
			}

			AddNewObject(newAText);
		}

		/// <summary>
		/// Builds a left-pointing leader whose arrow is attached to the given outline, then places
		/// the leader at leaderPos converted to page units.
		/// </summary>
		internal LeaderNote CreateLeaderNote(string text, string textUnder, Outline line, Point leaderPos)
		{
			var pos = _pageUnits.ConvertFrom(_projectUnits, leaderPos);

			var note = new LeaderNote(_doc)
			{
				Direction = LeaderNoteDirection.Left,
				TextOnLeader = text,
				TextUnderLeader = textUnder,
				ArrowType = 3
			};

			note.SetArrowOutlineLine(line, true, 0);
			// The note is regenerated after the arrow is attached and before the leader position
			// is set.
			note.Regenerate(true);
			note.SetLeaderAbsolute(pos.X, pos.Y);

			AddNewObject(note);

			return note;
		}

		/// <summary>
		/// Both arrow and leader positions are converted from project to page units and set as
		/// absolute points.
		/// </summary>
		internal LeaderNote CreateLeaderNote(string text, string textUnder, Point arrowPos, Point leaderPos)
		{
			var arrowP = _pageUnits.ConvertFrom(_projectUnits, arrowPos);
			var leaderP = _pageUnits.ConvertFrom(_projectUnits, leaderPos);

			var note = new LeaderNote(_doc)
			{
				TextOnLeader = text,
				TextUnderLeader = textUnder,
				ArrowType = 3,
			};

			note.SetArrowAbsolute(arrowP.X, arrowP.Y);
			note.SetLeaderAbsolute(leaderP.X, leaderP.Y);

			AddNewObject(note);

			return note;
		}

		/// <summary>
		/// Returns null unless both outlines are straight lines and both are vertical or both
		/// horizontal.
		/// </summary>
		internal LinearDimension CreateDimensionBetweenOutlines(Outline line1, Outline line2, double absolutePos)
		{
			if (line1 == null || line2 == null)
				return null;

			if (line1.GeometryType != ObjectGeometryType.Line || line2.GeometryType != ObjectGeometryType.Line)
				return null;

			// absolutePos is the dimension line's y for vertical pairs and its x for horizontal
			// pairs, in project units.
			var absDrawingPos = _pageUnits.ConvertFrom(_projectUnits, absolutePos);

			Node nodeForDimOffset = null;

			// For two verticals the offset node sits midway between their first points in x. First
			// points at x 10 and 30 with absolutePos converting to 50 give a node at (20, 50).
			if (IsVertical(line1) && IsVertical(line2))
			{
				double libLineNodePosX = 0.5 * (InternalGetFirstPoint(line1).X + InternalGetFirstPoint(line2).X);
				nodeForDimOffset = InternalCreateFreeNode(libLineNodePosX, absDrawingPos);
			}
			else if (IsHorizontal(line1) && IsHorizontal(line2))
			{
				double libLineNodeY = 0.5 * (InternalGetFirstPoint(line1).Y + InternalGetFirstPoint(line2).Y);
				nodeForDimOffset = InternalCreateFreeNode(absDrawingPos, libLineNodeY);
			}
			else
			{
				return null;
			}

			var ldim = new LinearDimension(_doc);
			// The dimension measures between the two outlines; the free node fixes where its
			// dimension line is drawn.
			ldim.SetTwoOutlines(line1, false, line2, false, false);
			ldim.SetOffsets(nodeForDimOffset, 0, null, 0, null, 0);

			AddNewObject(ldim);

			return ldim;
		}

		/// <summary>
		/// Creates nodes and outlines for a circle, rectangle or figure contour, optionally adding
		/// each outline as a segment of finalContour. Returns null when the contour kind is unknown
		/// or nothing was made.
		/// </summary>
		internal List<ModelObject> CreateContourWithNodes(Contour contour, PartColor color,
			SelroLia.Model.Model2D.Contour finalContour, SelroLia.Model.Layer layer)
		{
			List<ModelObject> result = null;

			if (contour is CircleContour circleContour)
			{
				// Centre and radius are converted to page units; the list holds the circle first
				// and its centre second.
				var center = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, circleContour.Center));
				var circleOutline = InternalCreateCircleOutline(center, _pageUnits.ConvertFrom(_projectUnits, circleContour.Radius), color);

				if (finalContour != null)
				{
					new OutlineContourSegment(finalContour)
					{
						Outline = circleOutline
					};
				}

				result = new List<ModelObject>
				{
					circleOutline,
					center
				};
			}
			else if (contour is RectangularContour)
			{
				// The rectangle is drawn from the origin, Width along x and Length along y, with
				// corners counterclockwise.
				var pnt1 = new Point();
				var pnt2 = new Point(((RectangularContour)contour).Width, 0);
				var pnt3 = new Point(((RectangularContour)contour).Width, ((RectangularContour)contour).Length);
				var pnt4 = new Point(0, ((RectangularContour)contour).Length);

				var node1 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, pnt1));
				var node2 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, pnt2));
				var node3 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, pnt3));
				var node4 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, pnt4));

				var line1 = InternalCreateConstructionOutline(node1, node2, color);
				var line2 = InternalCreateConstructionOutline(node2, node3, color);
				var line3 = InternalCreateConstructionOutline(node3, node4, color);
				var line4 = InternalCreateConstructionOutline(node4, node1, color);

				if (finalContour != null)
				{
					// The segments are only constructed; finalContour, passed to their
					// constructor, is their only link.
					new OutlineContourSegment(finalContour).Outline = line1;
					new OutlineContourSegment(finalContour).Outline = line2;
					new OutlineContourSegment(finalContour).Outline = line3;
					new OutlineContourSegment(finalContour).Outline = line4;
				}

				result = new List<ModelObject> { node1, node2, node3, node4, line1, line2, line3, line4 };
			}
			else if (contour is FigureContour)
			{
				// Capacity is a guess of two objects per element; arcs add up to four.
				result = new List<ModelObject>(((Contour)contour).GetElementsCount() * 2);

				Node current = null, next = null;

				//restoring elements from FigureContour
				foreach (var elem in ((FigureContour)contour).Objects)
				{
					if (elem is ContourLine)
					{
						var line = elem as ContourLine;

						// Consecutive elements share nodes: the previous element's end node
						// becomes this one's start, and only the first element's Begin creates a
						// node. Begin points of later elements are not read.
						if (next != null)
							current = next;
						else
						{
							current = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, line.Begin));
							result.Add(current);
						}

						next = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, line.End));
						result.Add(next);

						var outline = InternalCreateConstructionOutline(current, next, color);
						result.Add(outline);

						if (finalContour != null)
						{
							new OutlineContourSegment(finalContour).Outline = outline;
						}
					}
					else if (elem is ContourArc)
					{
						var arc = elem as ContourArc;

						if (next != null)
							current = next;
						else
						{
							current = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.Begin));
							result.Add(current);
						}

						// Three-point arcs pass through the arc's midpoint; the segment keeps the
						// arc's direction via Ccw.
						var middle = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.GetMidPoint()));
						result.Add(middle);

						next = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.End));
						result.Add(next);

						var outline = InternalCreateArcOutline(current, middle, next, color);
						result.Add(outline);

						if (finalContour != null)
						{
							var segment = new OutlineContourSegment(finalContour)
							{
								Direction = arc.Ccw,
								Outline = outline
							};
						}
					}
				}
			}

			// The layer goes only to nodes and outlines; an empty result returns null like an
			// unknown contour.
			if (result != null && result.Count != 0)
			{
				if (layer != null)
				{
					SetLayerToObjects(layer, result);
				}

				return result;
			}

			return null;
		}

		/// <summary>
		/// Like CreateContourWithNodes, but runs of straight lines are merged into point lists and
		/// built as one polyline or as chained construction outlines, depending on usePolylines.
		/// </summary>
		internal List<ModelObject> CreateContour(Contour contour, PartColor color,
			SelroLia.Model.Model2D.Contour finalContour, SelroLia.Model.Layer layer, bool usePolylines)
		{
			List<ModelObject> result = null;

			if (contour is CircleContour circle)
			{
				var center = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, circle.Center));
				var circleOutline = InternalCreateCircleOutline(center, _pageUnits.ConvertFrom(_projectUnits, circle.Radius), color);

				if (finalContour != null)
				{
					new OutlineContourSegment(finalContour)
					{
						Outline = circleOutline
					};
				}

				result = new List<ModelObject>
				{
					circleOutline,
					center
				};
			}
			else if (contour is RectangularContour)
			{
				//преобразую вершины в точки page по кривой постройки, включая последнюю 
				var pnt1 = new Point();
				var pnt2 = new Point(((RectangularContour)contour).Width, 0);
				var pnt3 = new Point(((RectangularContour)contour).Width, ((RectangularContour)contour).Length);
				var pnt4 = new Point(0, ((RectangularContour)contour).Length);

				var leadPnt1 = _pageUnits.ConvertFrom(_projectUnits, pnt1);
				var leadPnt2 = _pageUnits.ConvertFrom(_projectUnits, pnt2);
				var leadPnt3 = _pageUnits.ConvertFrom(_projectUnits, pnt3);
				var leadPnt4 = _pageUnits.ConvertFrom(_projectUnits, pnt4);

				// The first corner is repeated at the end to close the ring, so five points yield
				// four outlines, or one polyline.
				var lines = InternalCreateFreePolylineConstructionOutline(new List<Point> { leadPnt1, leadPnt2, leadPnt3, leadPnt4, leadPnt1 },
					color, usePolylines);

				if (finalContour != null)
				{
					lines.ForEach((seg) => new OutlineContourSegment(finalContour).Outline = seg);
				}

				// Only outlines are returned for a rectangle; the free nodes behind chained
				// outlines are registered on the page but not listed, so the layer below does not
				// reach them.
				result = lines.Cast<ModelObject>().ToList();
			}
			else if (contour is FigureContour figure)
			{
				result = new List<ModelObject>(figure.GetElementsCount() * 2);

				// Collects converted points of consecutive lines until an arc or the end of the
				// figure flushes them. For line A→B, line B→C, arc C–M–D, line D→E, the run [A, B,
				// C] is flushed at the arc and [D, E] at the end.
				var currentSegment = new List<Point>();

				//restoring elements from FigureContour          
				foreach (var elem in figure.Objects)
				{
					if (elem is ContourLine line)
					{
						// A run starts with the Begin of its first line; afterwards only End
						// points are appended.
						if (currentSegment.Count == 0)
						{
							currentSegment.Add(_pageUnits.ConvertFrom(_projectUnits, line.Begin));
						}

						currentSegment.Add(_pageUnits.ConvertFrom(_projectUnits, line.End));
					}
					else if (elem is ContourArc arc)
					{
						if (currentSegment.Count > 0)
						{
							var lines = InternalCreateFreePolylineConstructionOutline(currentSegment, color, usePolylines);

							result.AddRange(lines.Cast<ModelObject>().ToList());

							if (finalContour != null)
							{
								lines.ForEach((seg) => new OutlineContourSegment(finalContour).Outline = seg);
							}

							currentSegment.Clear();
						}

						// Arcs get their own three free nodes and are not joined by node to the
						// flushed line runs.
						var begin = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.Begin));
						result.Add(begin);

						var middle = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.GetMidPoint()));
						result.Add(middle);

						var end = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, arc.End));
						result.Add(end);

						var outline = InternalCreateArcOutline(begin, middle, end, color);
						result.Add(outline);

						if (finalContour != null)
						{
							var seg = new OutlineContourSegment(finalContour)
							{
								Direction = arc.Ccw,
								Outline = outline
							};
						}
					}
				}

				// Flushes the last run of lines after the loop.
				if (currentSegment.Count > 0)
				{
					var lines = InternalCreateFreePolylineConstructionOutline(currentSegment, color, usePolylines);

					result.AddRange(lines.Cast<ModelObject>().ToList());

					if (finalContour != null)
					{
						lines.ForEach((seg) => new OutlineContourSegment(finalContour).Outline = seg);
					}

					currentSegment.Clear();
				}
			}

			if (result != null && result.Count != 0)
			{
				if (layer != null)
				{
					SetLayerToObjects(layer, result);
				}

				return result;
			}

			return null;
		}

		/// <summary>
		/// Only Node and Outline items get the layer; any other object type is left unchanged.
		/// </summary>
		private static void SetLayerToObjects(SelroLia.Model.Layer layer, List<ModelObject> result)
		{
			foreach (var item in result)
			{
				switch (item)
				{
					case Node node:
						node.Layer = layer;
						break;
					case Outline outline:
						outline.Layer = layer;
						break;
				}
			}
		}

		/// <summary>
		/// Creates an outlined area with no contours yet and registers it; callers append contours
		/// afterwards.
		/// </summary>
		internal Area CreateEmptyAreaObject(FillStyle style, int hatchStep, PartColor color)
		{
			var res = new Area(_doc) { Outline = true, OutlineWidth = 99999 };

			ApplyFillStyleAndColor(res, style, color, hatchStep);
			AddNewObject(res);

			return res;
		}

		internal double ScaledFontHeight
		{
			// The page font size divided by the page scale, then converted from page to project
			// units.
			get { return _projectUnits.ConvertFrom(_pageUnits, _page.FontStyle.Size.Value / PageScale); }
		}

		internal double PageScale
		{
			get { return _page.Scale.Value; }
		}

		/// <summary>
		/// x and y are assigned without unit conversion.
		/// </summary>
		internal LineText CreateText(string text, double x, double y)
		{
			var res = new LineText(_doc)
			{
				Page = _page,
				TextValue = text,
				X = x,
				Y = y
			};
			AddNewObject(res);

			return res;
		}

		internal List<Outline> CreateRect(Rect rect, bool makeGroup, string groupName)
		{
			// Plain rectangle: no hatch, no fill, default colour.
			return CreateRect(rect, makeGroup, groupName, false, FillStyle.None, 0, new PartColor());
		}

		internal List<Outline> CreateRect(Rect rect, bool makeGroup, string groupName, bool makeHatch,
			FillStyle style, int hatchStep, PartColor color)
		{
			// Corners are made counterclockwise from left-bottom, and the four outlines share them
			// so the ring is closed.
			var p1 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, rect.LeftBottom));
			var p2 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, new Point(rect.Right, rect.Bottom)));
			var p3 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, rect.RightTop));
			var p4 = InternalCreateFreeNode(_pageUnits.ConvertFrom(_projectUnits, new Point(rect.Left, rect.Top)));

			var l1 = InternalCreateConstructionOutline(p1, p2, color);
			var l2 = InternalCreateConstructionOutline(p2, p3, color);
			var l3 = InternalCreateConstructionOutline(p3, p4, color);
			var l4 = InternalCreateConstructionOutline(p4, p1, color);

			Area area = null;
			// The hatch area reuses the same four nodes as its contour.
			if (makeHatch)
				area = InternalCreatePolygonArea(new[] { p1, p2, p3, p4 }, style, hatchStep, color);

			if (makeGroup)
				CreateGroup(groupName, new List<ModelObject> { p1, p2, p3, p4, l1, l2, l3, l4, area });

			return new List<Outline> { l1, l2, l3, l4 };
		}

		internal Outline CreateCut(LineCut cut)
		{
			if (cut == null)
				return null;

			var start = _pageUnits.ConvertFrom(_projectUnits, cut.Start);
			var end = _pageUnits.ConvertFrom(_projectUnits, cut.End);

			// Cut lines are black construction outlines drawn with the named DASHED pattern.
			var outline = InternalCreateConstructionOutline(start.X, start.Y, end.X, end.Y, PartColor.Black());
			outline.Style = OutlineStyle.Pattern;
			outline.PatternName = "DASHED";

			return outline;
		}

		/// <summary>
		/// Rebuilds each contour of an area as separate outlines at 1 / PageScale. With scale 2 a
		/// line from (10, 0) to (20, 0) becomes (5, 0) to (10, 0).
		/// </summary>
		internal List<SelroLia.Model.Model2D.Outline> MakeOutline(Area area, PartColor color, string layerNamePrefix)
		{
			if (area == null)
				throw new ArgumentNullException(nameof(area));

			double unitsK = 1.0 / PageScale;

			var lines = new List<SelroLia.Model.Model2D.Outline>();
			SelroLia.Model.Layer layer = null;

			SelroLia.Model.Layer externalLayer = null;
			SelroLia.Model.Layer internalLayer = null;

			for (int i = 0; i < area.ContourCount; i++)
			{
				var contour = area.GetContour(i);

				// The first contour goes on layer prefix + "-1" and all further contours on prefix
				// + "-0"; each layer is looked up at most once per call.
				if (i == 0)
				{
					if (externalLayer == null)
					{
						externalLayer = GetLayerByName(layerNamePrefix + "-1");
					}

					layer = externalLayer;
				}
				else
				{
					if (internalLayer == null)
					{
						internalLayer = GetLayerByName(layerNamePrefix + "-0");
					}

					layer = internalLayer;
				}

				var outlines = new List<SelroLia.Model.Model2D.Outline>(contour.SegmentCount);

				for (int j = 0; j < contour.SegmentCount; ++j)
				{
					var seg = contour.GetSegment(j);

					// Segments without geometry are skipped.
					if (seg.Geometry == null)
						continue;

					switch (seg.GeometryType)
					{
						case ObjectGeometryType.Unknown:
							// An unknown geometry type ends the whole call with null; outlines
							// made before it stay registered on the page.
							return null;
						case ObjectGeometryType.Line:
							var line = seg.Geometry as LineGeometry;
							outlines.Add(InternalCreateConstructionOutline(
								unitsK * line.X1, unitsK * line.Y1, unitsK * line.X2, unitsK * line.Y2, color));

							break;
						case ObjectGeometryType.Circle:
							var circle = seg.Geometry as CircleGeometry;
							outlines.Add(InternalCreateCircleOutline(
								InternalCreateFreeNode(unitsK * circle.CenterX, unitsK * circle.CenterY), unitsK * circle.Radius, color));

							break;
						case ObjectGeometryType.Polyline:
							var polyline = seg.Geometry as PolylineGeometry;

							outlines.Add(InternalCreatePolylineOutline(polyline, color));

							break;
						case ObjectGeometryType.Arc:
							var arc = seg.Geometry as CircleArcGeometry;
							double x1 = 0, y1 = 0, x2 = 0, y2 = 0, x3 = 0, y3 = 0;
							// The arc is rebuilt from its start, middle and end points, each
							// scaled by the same factor.
							arc.GetThreePoints(ref x1, ref y1, ref x2, ref y2, ref x3, ref y3);

							x1 *= unitsK;
							y1 *= unitsK;
							x2 *= unitsK;
							y2 *= unitsK;
							x3 *= unitsK;
							y3 *= unitsK;
							outlines.Add(InternalCreateArcOutline(x1, y1, x2, y2, x3, y3, color));

							break;
					}
				}

				if (layer != null)
				{
					outlines.ForEach((x) => x.Layer = layer);
				}

				lines.AddRange(outlines);
			}

			return lines;
		}

		/// <summary>
		/// Returns the outline's first point converted from page-scaled to project units.
		/// </summary>
		internal SelroLia.Drawing.Point GetFirstPoint(Outline o)
		{
			SelroLia.Drawing.Point res = InternalGetFirstPoint(o);

			res.X = _projectUnits.ConvertFrom(_pageUnits, res.X);
			res.Y = _projectUnits.ConvertFrom(_pageUnits, res.Y);

			return res;
		}

		/// <summary>
		/// Only construction outlines qualify. Endpoints at x 5.00003 and 5.0 differ by 3E-5,
		/// within the tolerance, so the outline counts as vertical.
		/// </summary>
		internal bool IsVertical(Outline o)
		{
			if (o == null || !(o is ConstructionOutline))
				return false;

			var first = InternalGetFirstPoint(o);
			var second = InternalGetSecondPoint(o);

			return Math.Abs(first.X - second.X) <= _doubleCmpEps;
		}

		internal bool IsHorizontal(Outline o)
		{
			if (o == null || !(o is ConstructionOutline))
				return false;

			var first = InternalGetFirstPoint(o);
			var second = InternalGetSecondPoint(o);
			return Math.Abs(first.Y - second.Y) <= _doubleCmpEps;
		}

		/// <summary>
		/// Lower of the two endpoint y values, in project units.
		/// </summary>
		internal double BottomBound(Outline o)
		{
			return _projectUnits.ConvertFrom(_pageUnits,
				Math.Min(InternalGetFirstPoint(o).Y, InternalGetSecondPoint(o).Y));
		}

		/// <summary>
		/// Lower of the two endpoint x values, in project units.
		/// </summary>
		internal double LeftBound(Outline o)
		{
			return _projectUnits.ConvertFrom(_pageUnits, Math.Min(InternalGetFirstPoint(o).X, InternalGetSecondPoint(o).X));
		}

		/// <summary>
		/// The step is a tenth of the larger bounding side in page units, at least 1, times the
		/// page scale. A side of 250 at scale 1 gives 25; a side of 5 gives 1. Convert.ToInt32
		/// rounds halves to even.
		/// </summary>
		public int SuggestHatchStep(Profile profile)
		{
			if (profile == null)
				return 1;

			var boundRect = profile.GetBoundingRectangle();

			var maxDistance = _pageUnits.ConvertFrom(_projectUnits, Math.Max(boundRect.Height, boundRect.Width));
			return Convert.ToInt32(Math.Max(1, maxDistance / 10) * PageScale);
		}

		/// <summary>
		/// Null parts, and below null positions, fall back to a step of 1.
		/// </summary>
		internal int SuggestHatchStep(PartDefinition part)
		{
			if (part == null)
				return 1;

			return SuggestHatchStep(part.OriginalPartProfile);
		}

		internal int SuggestHatchStep(PartPosition pos)
		{
			if (pos == null)
				return 1;

			return SuggestHatchStep(pos.Part);
		}

		/// <summary>
		/// The live list is returned, so changes by the caller show up in later BoundRectangle
		/// calls.
		/// </summary>
		internal List<Object2> GetAllCreatedObjects()
		{
			return _pageObjects;
		}

		/// <summary>
		/// Null or blank names return null. Names are compared with exact, case-sensitive equality
		/// and the first match wins; otherwise a new layer with that name is built for the
		/// document.
		/// </summary>
		internal SelroLia.Model.Layer GetLayerByName(string name)
		{
			if (string.IsNullOrWhiteSpace(name)) return null;

			if (_doc.GetLayers().Any(L => L.Name == name))
			{
				return _doc.GetLayers().First(L => L.Name == name);
			}
			else
			{
				return new SelroLia.Model.Layer(_doc) { Name = name };
			}
		}

		/// <summary>
		/// Reads point 0 of the outline and divides it by the page scale; IsVertical, IsHorizontal
		/// and the bound methods rely on this scaling.
		/// </summary>
		private SelroLia.Drawing.Point InternalGetFirstPoint(Outline o)
		{
			var point = o.GetPoint(o.GetPointID(0));
			point.X /= PageScale;
			point.Y /= PageScale;

			return point;
		}

		private SelroLia.Drawing.Point InternalGetSecondPoint(Outline o)
		{
			var point = o.GetPoint(o.GetPointID(1));
			point.X /= PageScale;
			point.Y /= PageScale;

			return point;
		}

		private Node InternalCreateFreeNode(Point P)
		{
			return InternalCreateFreeNode(P.X, P.Y);
		}

		/// <summary>
		/// Each call makes a separate free node and registers it on the page.
		/// </summary>
		private Node InternalCreateFreeNode(double x, double y)
		{
			var res = new FreeNode(_doc, x, y);
			AddNewObject(res);

			return res;
		}

		private Outline InternalCreateConstructionOutline(Node n1, Node n2, PartColor color)
		{
			var res = new ConstructionOutline(_doc, n1, n2)
			{
				Color = SelroLiaColor(color)
			};
			AddNewObject(res);

			return res;
		}

		private List<Outline> InternalCreateFreePolylineConstructionOutline(List<Point> points, PartColor color, bool usePolylines)
		{
			// Returns null for fewer than two points, and callers then call ForEach on the result.
			// When usePolylines is true, a single polyline spline is created. When it is false, one
			// construction outline is created per point pair.
			if (points == null || points.Count() == 0 || points.Count() == 1)
				return null;

			var result = new List<Outline>();

			// Chained mode: each new node links to the previous one, so n points give n − 1
			// outlines sharing their inner nodes.
			if (!usePolylines)
			{
				Node node1 = InternalCreateFreeNode(points[0]);
				Node node2 = null;

				for (int i = 1; i < points.Count; i++)
				{
					node2 = InternalCreateFreeNode(points[i]);

					var outline = InternalCreateConstructionOutline(node1, node2, color);
					result.Add(outline);

					node1 = node2;
				}
			}
			else
			{
				var outline = new SplineConstruction(_doc)
				{
					IsPolyline = true
				};

				outline.AddPoint(new SelroLia.Drawing.Point(points[0].X, points[0].Y), 1);

				//are there two equal points in a row? We have to check and skip it
				for (int i = 1; i < points.Count; i++)
				{
					// In polyline mode a point closer than 1E-5 to the previous input point is
					// skipped; the first point is always added.
					if ((points[i] - points[i - 1]).GetMagnitude() > 1E-5)
					{
						outline.AddPoint(new SelroLia.Drawing.Point(points[i].X, points[i].Y), 1);
					}
				}

				var constructionOutline = new ConstructionOutline(_doc, outline)
				{
					Color = SelroLiaColor(color)
				};

				// Both the spline and the construction outline wrapping it are registered.
				AddNewObject(outline);
				AddNewObject(constructionOutline);

				result.Add(constructionOutline);
			}

			return result;
		}

		/// <summary>
		/// Two-point polyline spline wrapped in a construction outline, both registered.
		/// </summary>
		private Outline InternalCreateFreeConstructionOutline(Point p1, Point p2, PartColor color)
		{
			var outline = new SplineConstruction(_doc)
			{
				IsPolyline = true
			};

			outline.AddPoint(new SelroLia.Drawing.Point(p1.X, p1.Y), 1);
			outline.AddPoint(new SelroLia.Drawing.Point(p2.X, p2.Y), 1);

			var constructionOutline = new ConstructionOutline(_doc, outline)
			{
				Color = SelroLiaColor(color)
			};

			AddNewObject(outline);
			AddNewObject(constructionOutline);

			return constructionOutline;
		}

		private Outline InternalCreateFreeCircleOutline(Point p)
		{
			return null;
		}

		/// <summary>
		/// Creates two new free nodes and joins them.
		/// </summary>
		private Outline InternalCreateConstructionOutline(double x1, double y1, double x2, double y2, PartColor color)
		{
			return InternalCreateConstructionOutline(
				InternalCreateFreeNode(x1, y1),
				InternalCreateFreeNode(x2, y2), color);
		}

		private CircleOutline InternalCreateCircleOutline(Node center, double R, PartColor color)
		{
			var res = new CircleOutline(_doc, center, R)
			{
				Color = SelroLiaColor(color)
			};

			AddNewObject(res);

			return res;
		}

		private ThreePointArcOutline InternalCreateArcOutline(Node begin, Node middle, Node end, PartColor color)
		{
			var res = new ThreePointArcOutline(_doc, begin, middle, end)
			{ Color = SelroLiaColor(color) };

			AddNewObject(res);

			return res;
		}

		/// <summary>
		/// Creates three new free nodes for start, middle and end.
		/// </summary>
		private ThreePointArcOutline InternalCreateArcOutline(double startX, double startY, double midX, double midY,
			double endX, double endY, PartColor color)
		{
			return InternalCreateArcOutline(
				InternalCreateFreeNode(startX, startY),
				InternalCreateFreeNode(midX, midY),
				InternalCreateFreeNode(endX, endY), color);
		}

		private PolylineOutline InternalCreatePolylineOutline(PolylineGeometry polyline, PartColor color)
		{
			var outline = new PolylineOutline(_doc, polyline)
			{ Color = SelroLiaColor(color) };

			AddNewObject(outline);

			return outline;
		}

		/// <summary>
		/// Builds a styled area whose single contour runs through the given nodes and closes back
		/// to the first.
		/// </summary>
		private Area InternalCreatePolygonArea(Node[] nodes, FillStyle style, int hatchStep, PartColor color)
		{
			var res = CreateEmptyAreaObject(style, hatchStep, color);
			if (res == null)
				return null;

			var contor = res.AppendContour();

			//взять только точки
			CreatePolyContour(nodes, contor);

			AddNewObject(res);

			return res;
		}

		/// <summary>
		/// Sets the page and records the object; only objects passed here appear in
		/// GetAllCreatedObjects and BoundRectangle.
		/// </summary>
		private void AddNewObject(Object2 obj)
		{
			obj.Page = _page;
			_pageObjects.Add(obj);
		}

		/// <summary>
		/// Null entries are skipped. The group itself is not registered on the page.
		/// </summary>
		internal ModelObjectGroup CreateGroup(string groupName, List<ModelObject> objs)
		{
			var group = new ModelObjectGroup(_doc, groupName);

			foreach (var o in objs)
			{
				if (o != null)
					group.Add(o);
			}

			return group;
		}

		private static void ApplyFillStyleAndColor(Area area, FillStyle style, PartColor color, int hatchStep)
		{
			switch (style)
			{
				case FillStyle.None:
					area.FillStyle = AreaFillStyle.NoFill;
					break;
				// All three hatch styles use the first hatch set; only CrossHatch also fills in
				// the second set below.
				case FillStyle.Hatch:
				case FillStyle.CrossHatch:
				case FillStyle.RotatedHatch:
					area.FillStyle = AreaFillStyle.Hatch1;
					area.HatchStep1 = hatchStep;
					break;
			}

			// Without a colour, filled areas default to red and unfilled ones to white.
			if (color != null)
			{
				area.Color = SelroLiaColor(color);
			}
			else
			{
				area.Color = style != FillStyle.None ? (int)PartColor.KnownColors.Red : (int)PartColor.KnownColors.White;
			}

			if (style == FillStyle.Hatch)
			{
				area.HatchAngle1 = 45;
			}
			else if (style == FillStyle.RotatedHatch)
			{
				area.HatchAngle1 = -45;
			}
			else if (style == FillStyle.CrossHatch)
			{
				area.HatchAngle1 = 45;
				area.HatchAngle2 = -45;
				area.HatchStep2 = hatchStep;
			}
			else if (style == FillStyle.None)
			{
				area.FillStyle = default(AreaFillStyle);
			}
		}

		/// <summary>
		/// n nodes give n segments: for four nodes 0→1, 1→2, 2→3, then 3→0 closes the ring. Needs
		/// at least one node.
		/// </summary>
		private static SelroLia.Model.Model2D.Contour CreatePolyContour(Node[] nodes, SelroLia.Model.Model2D.Contour contour)
		{
			for (int i = 0; i < nodes.Count() - 1; i++)
			{
				var cseg = new ConstructionContourSegment(contour) { StartNode = nodes[i], EndNode = nodes[i + 1] };
			}

			var seg = new ConstructionContourSegment(contour)
			{
				StartNode = nodes[nodes.Count() - 1],
				EndNode = nodes[0]
			}; // close the contour

			return contour;
		}

		/// <summary>
		/// Null gives 0; otherwise the RGB value is shifted left 8 bits, so 0x00FF00 becomes
		/// 0x00FF0000.
		/// </summary>
		private static int SelroLiaColor(PartColor color)
		{
			if (color == null)
				return 0;

			return color.RGB << 8;
		}

		/// <summary>
		/// Union of two boxes: smaller left and bottom, larger right and top. (0, 0, 2, 2) and (1,
		/// −1, 3, 1) give (0, −1, 3, 2).
		/// </summary>
		internal static Drawing.Rectangle MergeRectangles(Drawing.Rectangle A, Drawing.Rectangle B)
		{
			return new Drawing.Rectangle
			{
				Left = Math.Min(A.Left, B.Left),
				Bottom = Math.Min(A.Bottom, B.Bottom),
				Right = Math.Max(A.Right, B.Right),
				Top = Math.Max(A.Top, B.Top)
			};
		}
	}
}

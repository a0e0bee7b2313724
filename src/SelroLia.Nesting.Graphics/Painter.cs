/*
 * Draws nesting model geometry onto a GDI+ Graphics whose transform maps model units to the
 * device. ModelPainter divides every pen width, and the radii of the "Unscaled" circles, by the
 * scale given at construction, so these come out at a fixed on-screen size whatever the zoom.
 * Profiles, contours, rectangles, polygons, auxiliary lines and texts are turned into GDI+ calls.
 * Profiles go through Tools.ConvertProfileToPath first. Tools also builds the view matrix that
 * fits a model rectangle into a viewport, flipping Y and centring the spare space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using SelroLia.Nesting.Data;
using Point = SelroLia.Nesting.Data.Point;
using Size = System.Drawing.Size;

namespace SelroLia.Nesting.Graphics
{
    /// <summary>
    /// Every pen, brush and path it creates is disposed inside the call, except the font, brush and
    /// string format in DrawAuxText.
    /// </summary>
    public class ModelPainter
    {
        /// <summary>
        /// The painter only draws on this Graphics and saves and restores its Transform only around
        /// text.
        /// </summary>
        private readonly System.Drawing.Graphics _graphics;
        /// <summary>
        /// The divisor applied to pen widths and unscaled radii. With scale 4, a requested width of
        /// 2 becomes a 0.5-unit pen, which a transform magnifying by the same 4 turns back into 2
        /// device units.
        /// </summary>
        private readonly float _scale;

        /// <summary>
        /// The scale must be above zero because it is used as a divisor. A zero would give infinite
        /// pen widths and a negative one would give negative widths.
        /// </summary>
        public ModelPainter(System.Drawing.Graphics graphics, float scale)
        {
            if (scale <= 0)
                throw new ArgumentException("Scale must be positive.", nameof(scale));

            _graphics = graphics ?? throw new ArgumentNullException(
                nameof(graphics),
                "ModelPainter: Graphics object must not be null.");
            _scale = scale;
        }

        public void DrawLineWithUnscaledBorder(Point p1, Point p2, Color color, float width = 1)
        {
            using (var pen = new Pen(color, width / _scale))
                _graphics.DrawLine(pen, (PointF)p1, (PointF)p2);
        }

        /// <summary>
        /// The dash pattern is assigned as given, so its entries follow GDI+ rules and are
        /// multiples of the pen width, not model lengths.
        /// </summary>
        public void DrawLineWithUnscaledBorder(Point p1, Point p2, Color color, float[] penPattern, float width = 1)
        {
            using (var pen = new Pen(color, width / _scale))
            {
                pen.DashPattern = penPattern;
                _graphics.DrawLine(pen, (PointF)p1, (PointF)p2);
            }
        }

        /// <summary>
        /// A null path draws nothing. This lets DrawProfile pass the result of ConvertProfileToPath
        /// straight through.
        /// </summary>
        public void DrawPathWithUnscaledBorder(GraphicsPath path, Color color, float width)
        {
            if (path == null)
                return;

            using (var pen = new Pen(color, width / _scale))
                _graphics.DrawPath(pen, path);
        }

        public void DrawPathWithUnscaledBorder(GraphicsPath path, Color color, float[] pattern, float width)
        {
            if (path == null)
                return;

            using (var pen = new Pen(color, width / _scale))
            {
                pen.DashPattern = pattern;
                _graphics.DrawPath(pen, path);
            }
        }

        public void FillPath(GraphicsPath path, Brush brush)
        {
            if (path != null && brush != null)
                _graphics.FillPath(brush, path);
        }

        #region Graphics helper methods
        /// <summary>
        /// The rectangle's LeftBottom corner is used as the drawing origin and RightTop minus
        /// LeftBottom as its size. LeftBottom (1,2) and RightTop (4,6) give x 1, y 2, width 3 and
        /// height 4.
        /// </summary>
        public void DrawRectWithUnscaledBorder(Rect rect, Color borderColor, float width = 1)
        {
            if (rect == null) return;
            var pos = (PointF)rect.LeftBottom;
            var dims = new SizeF((PointF)(rect.RightTop - rect.LeftBottom));
            using (var borderPen = new Pen(borderColor, width / _scale))
                _graphics.DrawRectangle(borderPen, pos.X, pos.Y, dims.Width, dims.Height);
        }

        public void FillRect(Rect rect, Color color)
        {
            if(rect != null)
                using (var brush = new SolidBrush(color))
                    FillRect(rect, brush);
        }

        /// <summary>
        /// Uses the same corner-and-size mapping as DrawRectWithUnscaledBorder.
        /// </summary>
        public void FillRect(Rect rect, Brush brush)
        {
            var pos = (PointF)rect.LeftBottom;
            var dims = new SizeF((PointF)(rect.RightTop - rect.LeftBottom));
            _graphics.FillRectangle(brush, pos.X, pos.Y, dims.Width, dims.Height);
        }

        /// <summary>
        /// Dividing the radius by the scale keeps the circle's on-screen radius fixed, as the pen
        /// width already is.
        /// </summary>
        public void DrawUnscaledCircle(Point center, double radius, Color color, float borderWidth = 1)
        {
            DrawCircleWithUnscaledBorder(center, radius / _scale, color, borderWidth);
        }

        public void DrawCircleWithUnscaledBorder(Point center, double radius, Color color, float borderWidth = 1)
        {
            // The bounding square starts at center minus (radius, radius) and is 2·radius wide.
            // Center (10,10) with radius 3 gives the square (7,7,6,6).
            var posD = (PointF)(center - new Point(radius, radius));
            var dimF = 2 * (float)radius;
            var circleRect = new RectangleF(posD, new SizeF(dimF, dimF));
            using (var borderPen = new Pen(color, borderWidth / _scale))
                _graphics.DrawEllipse(borderPen, circleRect);
        }

        public void FillCircle(Point center, double radius, Brush brush)
        {
            var posD = (PointF)(center - new Point(radius, radius));
            var dimF = 2 * (float)radius;
            var circleRect = new RectangleF(posD, new SizeF(dimF, dimF));
            _graphics.FillEllipse(brush, circleRect);
        }


        /// <summary>
        /// Draws only the shaft from 'from' to 'to', with the width divided by the scale like every
        /// other line.
        /// </summary>
        public void DrawUnscaledArrow(Point from, Point to, Color color, float width)
        {
            DrawLineWithUnscaledBorder(from, to, color, width);
        }

        public void FillUnscaledCircle(Point center, double radius, Color color)
        {
            FillCircle(center, radius / _scale, color);
        }

        public void FillCircle(Point center, double radius, Color color)
        {
            using (var brush = new SolidBrush(color))
                FillCircle(center, radius, brush);
        }

        /// <summary>
        /// The outline is drawn first and the fill after it, so the fill covers the inner half of
        /// the border stroke. FillPath treats the open figure from AddLines as closed. A null brush
        /// leaves only the outline.
        /// </summary>
        public void DrawFilledPolygonWithUnscaledBorder(Point[] points, Color borderColor, Brush fillBrush, float borderWidth = 1)
        {
            if (points == null || points.Length == 0)
                return;

            using (GraphicsPath path = new GraphicsPath())
            using (var borderPen = new Pen(borderColor, borderWidth / _scale))
            {
                PointF[] pointsF = new PointF[points.Length];
                for (int i = 0; i < points.Length; i++)
                    pointsF[i] = (PointF)points[i];

                _graphics.DrawPolygon(borderPen, pointsF);

                path.AddLines(pointsF);
                if (fillBrush != null)
                    _graphics.FillPath(fillBrush, path);
            }
        }

        /// <summary>
        /// Like DrawFilledPolygonWithUnscaledBorder, but it takes a dash pattern and a fill colour,
        /// and its solid brush is created and disposed here.
        /// </summary>
        public void DrawFilledPolygon(Point[] points, Color borderColor, Color fillColor, float[] penPattern, float borderWidth = 1)
        {
            if (points == null || points.Length == 0)
                return;

            using (GraphicsPath path = new GraphicsPath())
            using (var fillBrush = new SolidBrush(fillColor))
            using (var borderPen = new Pen(borderColor, borderWidth / _scale))
            {
                borderPen.DashPattern = penPattern;
                borderPen.Alignment = PenAlignment.Left;
                PointF[] pointsF = new PointF[points.Length];
                for (int i = 0; i < points.Length; i++)
                    pointsF[i] = (PointF)points[i];

                _graphics.DrawPolygon(borderPen, pointsF);

                path.AddLines(pointsF);
                _graphics.FillPath(fillBrush, path);
            }
        }

        /// <summary>
        /// Unlike the polygon methods, this fills first and strokes afterwards, so the whole border
        /// stays visible on top of the body. A null brush skips the profile entirely.
        /// </summary>
        public void DrawProfile(Profile profile, Color borderColor, Brush bodyBrush, float profileWidth)
        {
            if (profile == null || bodyBrush == null) return;

            using (var path = Tools.ConvertProfileToPath(profile))
            {
                FillPath(path, bodyBrush);
                DrawPathWithUnscaledBorder(path, borderColor, profileWidth);
            }
        }

        public void DrawProfile(Profile profile, Color borderColor, Color bodyColor, float profileWidth)
        {
            if (profile == null) return;

            using (var bodyBrush = new SolidBrush(bodyColor))
                DrawProfile(profile, borderColor, bodyBrush, profileWidth);
        }

        /// <summary>
        /// Works like the brush overload, but applies a dash pattern to the border.
        /// </summary>
        public void DrawProfile(Profile profile, Color borderColor, Color bodyColor, float[] borderPattern, float profileWidth)
        {
            if (profile == null) return;

            using (var bodyBrush = new SolidBrush(bodyColor))
            using (var path = Tools.ConvertProfileToPath(profile))
            {
                FillPath(path, bodyBrush);
                DrawPathWithUnscaledBorder(path, borderColor, borderPattern, profileWidth);
            }
        }

        /// <summary>
        /// The border is always drawn with the default width of 1 before scaling.
        /// </summary>
        public void DrawRectProfile(Rect rect, Color borderColor, Brush bodyBrush)
        {
            if (rect == null || bodyBrush == null) return;

            FillRect(rect, bodyBrush);
            DrawRectWithUnscaledBorder(rect, borderColor);
        }

        /// <summary>
        /// Only SegmentAuxLine instances are drawn. Any other line type, and any pattern besides
        /// the four handled below, produces no output.
        /// </summary>
        public void DrawAuxLine(AuxLine line)
        {
            if (line == null)
                return;

            if (line is SegmentAuxLine)
            {
                var segmentLine = line as SegmentAuxLine;
                var style = line.Style;
                // A style width of 99999 falls back to 0.25 for thick lines and 0.1 for every
                // other pattern. The result is then scaled by 7 before the pen width is divided by
                // the scale.
                float width = (float)(style.Width == 99999 ? (style.LinePattern == AuxLineStyle.Pattern.Thick) ? 0.25 : 0.1 : style.Width);
                width *= 7;
                // Thick and Thin issue the same call and differ only in the fallback width chosen
                // above.
                if (line.Style.LinePattern == AuxLineStyle.Pattern.Thick)
                    DrawLineWithUnscaledBorder(segmentLine.Begin, segmentLine.End, line.Style.Color.GetSystemColor(), width);
                else if (line.Style.LinePattern == AuxLineStyle.Pattern.Thin)
                    DrawLineWithUnscaledBorder(segmentLine.Begin, segmentLine.End, line.Style.Color.GetSystemColor(), width);
                else if (line.Style.LinePattern == AuxLineStyle.Pattern.Dashed)
                {
                    var dashes = new List<float>();
                    // Each dash item adds a visible and an invisible entry, both scaled by 10. A
                    // visible length of 0 becomes 1 so the dash is not lost. Visible 2 and
                    // invisible 1 give the pattern [20, 10].
                    line.Style.LineDashInfo.Value.DashInfoItems.ForEach(item => { dashes.Add(item.VisibleLength == 0 ? 1 : (float)item.VisibleLength * 10); dashes.Add((float)item.InvisibleLength * 10); });
                    DrawLineWithUnscaledBorder(segmentLine.Begin, segmentLine.End, line.Style.Color.GetSystemColor(), dashes.ToArray(), width);
                }
                else if (line.Style.LinePattern == AuxLineStyle.Pattern.Wave)
                    DrawWaveAuxLine(segmentLine, width);
            }
        }

        /// <summary>
        /// Builds a wave as a cardinal spline through points that alternate between the segment and
        /// two copies of it, one shifted to each side by info.Height.
        /// </summary>
        public void DrawWaveAuxLine(SegmentAuxLine segmentLine, float width)
        {
            // The number of waves depends on the mode. ByLength fits whole waves of info.Length,
            // with the fraction dropped, but never fewer than one. Otherwise it is info.Number.
            var length = segmentLine.End.DistanceTo(segmentLine.Begin);
            var info = segmentLine.Style.LineWaveInfo.Value;

            var nums = info.WaveType == AuxLineStyle.WaveInfo.Type.ByLength ? Math.Max(1, (int)(length / info.Length)) : info.Number;
            var height = info.Height;

            // This is the slope of the perpendicular to the segment. For a horizontal segment it
            // is −∞, so Atan gives −π/2 and the shift is along −Y. For a vertical segment it is
            // −0, so the shift is along X.
            var slope = -1 / ((segmentLine.End.Y - segmentLine.Begin.Y) / (segmentLine.End.X - segmentLine.Begin.X));
            var cos = Math.Cos(Math.Atan(slope));
            var sin = Math.Sin(Math.Atan(slope));

            // These two lines run parallel to the segment, one on each side, and form the crest
            // and trough rails of the wave.
            var beginShifted = new Point(
                    segmentLine.Begin.X + height * cos,
                    segmentLine.Begin.Y + height * sin
                    );
            var endShifted = new Point(
                    segmentLine.End.X + height * cos,
                    segmentLine.End.Y + height * sin
                    );

            var beginBackShifted = new Point(
                    segmentLine.Begin.X - height * cos,
                    segmentLine.Begin.Y - height * sin
                    );
            var endBackShifted = new Point(
                    segmentLine.End.X - height * cos,
                    segmentLine.End.Y - height * sin
                    );
            // Linear interpolation, where t = 0 gives start and t = 1 gives end.
            Func<Point, Point, double, Point> GetIntermediate = (Point start, Point end, double t) =>
                {
                    var f1 = (1 - t) * start.X + t * end.X;
                    var f2 = (1 - t) * start.Y + t * end.Y;
                    return new Point(f1, f2);
                };
            // This evaluates to 1/nums, the fraction of the segment taken by one wave. With nums =
            // 4, k_d is 0.25.
            var k_d = length / nums / length;
            var points = new List<PointF>();
            for (int i = 0; i < nums; i++)
            {
                // Each wave contributes four points: on the segment, a quarter in on the
                // back-shifted rail, halfway back on the segment, and three quarters in on the
                // shifted rail. For nums = 4 and i = 0, the t values are 0, 1/16, 1/8 and 3/16.
                points.Add((PointF)GetIntermediate(segmentLine.Begin, segmentLine.End, i * k_d));
                points.Add((PointF)GetIntermediate(beginBackShifted, endBackShifted, i * k_d + k_d / 4));
                points.Add((PointF)GetIntermediate(segmentLine.Begin, segmentLine.End, i * k_d + k_d / 2));
                points.Add((PointF)GetIntermediate(beginShifted, endShifted, i * k_d + k_d * 3 / 4));
            }
            // The segment end closes the last wave, because the loop only reaches t =
            // (nums−1)/nums + 3/4·k_d.
            points.Add((PointF)segmentLine.End);
            using (var pen = new Pen(segmentLine.Style.Color.GetSystemColor(), width / _scale))
                _graphics.DrawCurve(pen, points.ToArray());
        }

        /// <summary>
        /// Any text that is neither LineAuxText nor ParagraphAuxText returns before any transform
        /// is changed.
        /// </summary>
        public void DrawAuxText(AuxText auxText, bool isInverted)
        {
            if (auxText == null)
                return;

            // A font size of 99999 is treated as unset and becomes 5.
            var fontHeight = auxText.Style.FontSize == 99999 ? 5 : auxText.Style.FontSize;
            var style = FontStyle.Regular;
            // When the page sub-style is used, the text is always italic and the style's own
            // Italic and Bold flags are ignored.
            if (!auxText.Style.UsePageSubStyle)
            {
                if (auxText.Style.Italic)
                    style |= FontStyle.Italic;
                if (auxText.Style.Bold)
                    style |= FontStyle.Bold;
            }
            else
                style |= FontStyle.Italic;
            
            // An empty or null font name falls back to a fixed default font name.
            var fontName = string.IsNullOrEmpty(auxText.Style.FontName) ? "T-FLEX Type A" : auxText.Style.FontName;
            var stringFormat = new StringFormat(StringFormatFlags.NoWrap)
            {
                Trimming = StringTrimming.Word,
            };
            // Left, Full and LeftCenter all map to Near, and Right and RightCenter both map to
            // Far. Any value not listed keeps the default alignment.
            switch (auxText.Style.HorAlignment)
            {
                case AuxTextStyle.HorisontalAlignment.Left:
                case AuxTextStyle.HorisontalAlignment.Full:
                case AuxTextStyle.HorisontalAlignment.LeftCenter:
                    stringFormat.Alignment = StringAlignment.Near; break;
                case AuxTextStyle.HorisontalAlignment.Center:
                    stringFormat.Alignment = StringAlignment.Center; break;
                case AuxTextStyle.HorisontalAlignment.Right:
                case AuxTextStyle.HorisontalAlignment.RightCenter:
                    stringFormat.Alignment = StringAlignment.Far; break;
            }
            var font = new Font(fontName, (float)fontHeight, style);

            var brush = new SolidBrush(auxText.Style.Color.GetSystemColor());
            // The Clone is taken before the transform is modified, so assigning it back at the end
            // undoes the text placement.
            var graphicsTransform = this._graphics.Transform.Clone(); //преобразование для чертежной системы координат
            if (auxText is LineAuxText)
            {
                var lineText = auxText as LineAuxText;
                var point = lineText.GetLeftTopPoint();
                if (!isInverted)
                {
                    // The matrix moves the origin to the text anchor and negates Y. Under a view
                    // matrix with a negative Y scale, such as the one CalculateViewMatrix returns,
                    // this makes glyphs upright again. RotateTransform then turns the text about
                    // that anchor.
                    _graphics.MultiplyTransform(new Matrix(1, 0, 0, -1, (float)point.X, (float)point.Y));
                    _graphics.RotateTransform((float)-lineText.Angle);
                }
                else
                {
                    // The inverted case also negates X, so the text comes out mirrored
                    // horizontally as well as flipped in Y.
                    _graphics.MultiplyTransform(new Matrix(-1, 0, 0, -1, (float)point.X, (float)point.Y));
                    _graphics.RotateTransform((float)-lineText.Angle);
                }
                // The measured size, taken with a layout width of 100, becomes the drawing
                // rectangle at the local origin. LineAuxText keeps the default vertical alignment
                // because only paragraphs set LineAlignment.
                var textSize = _graphics.MeasureString(lineText.TextValue, font, 100, stringFormat);
                _graphics.DrawString(lineText.TextValue, font, brush, new RectangleF(0, 0, textSize.Width, textSize.Height), stringFormat);
            }
            else if (auxText is ParagraphAuxText)
            {
                var paragrahpText = auxText as ParagraphAuxText;
                // Top and UpperLine map to Near, and Bottom and Default both map to Far.
                switch (auxText.Style.VertAlignment)
                {
                    case AuxTextStyle.VerticalAlignment.Top:
                    case AuxTextStyle.VerticalAlignment.UpperLine:
                        stringFormat.LineAlignment = StringAlignment.Near; break;
                    case AuxTextStyle.VerticalAlignment.Center:
                        stringFormat.LineAlignment = StringAlignment.Center; break;
                    case AuxTextStyle.VerticalAlignment.Bottom:
                    case AuxTextStyle.VerticalAlignment.Default:
                        stringFormat.LineAlignment = StringAlignment.Far; break;
                }

                if (!isInverted)
                {
                    _graphics.MultiplyTransform(new Matrix(1, 0, 0, -1, (float)paragrahpText.LeftTopPoint.X, (float)paragrahpText.LeftTopPoint.Y));
                    _graphics.RotateTransform((float)-paragrahpText.Angle);
                }
                else
                {
                    _graphics.MultiplyTransform(new Matrix(-1, 0, 0, -1, (float)paragrahpText.LeftTopPoint.X, (float)paragrahpText.LeftTopPoint.Y));
                    _graphics.RotateTransform((float)-paragrahpText.Angle);
                }
                // The paragraph is laid out in its own width and height box, anchored at its
                // left-top point after the same flip and rotation used for line texts.
                _graphics.DrawString(paragrahpText.TextValue, font, brush, new RectangleF(0, 0, (float)paragrahpText.GetWidth(), (float)paragrahpText.GetHeight()), stringFormat);
            }
            else
                return;
            _graphics.Transform = graphicsTransform;
        }
        #endregion
    }

    public static class Tools
    {
        #region Graphics helper methods
        /// <summary>
        /// Each contour becomes a separate figure. Passing false to AddPath stops one contour's
        /// last point from joining the next contour's first point.
        /// </summary>
        public static GraphicsPath ConvertProfileToPath(Profile profile)
        {
            if (profile == null)
                return null;

            var path = new GraphicsPath();
            foreach (var contour in profile.Contours)
                path.AddPath(ConvertContourToPath(contour), false);

            return path;
        }

        public static GraphicsPath ConvertContourToPath(Contour contour)
        {
            if (contour == null)
                return null;

            var path = new GraphicsPath();
            // Contour types other than the three handled below yield an empty path.
            switch (contour)
            {
                case CircleContour circle:
                    var radiusF = (float)circle.Radius;
                    var circleRect = new RectangleF((PointF)(circle.Center - new Point(radiusF, radiusF)), new SizeF(2 * radiusF, 2 * radiusF));
                    path.AddEllipse(circleRect);
                    break;
                case FigureContour figure:
                    // Lines and arcs are appended in sequence within one figure, so GDI+ joins
                    // each piece to the next.
                    foreach (var contourObject in figure.Objects)
                    {
                        switch (contourObject)
                        {
                            case ContourLine line:
                                path.AddLine((PointF)line.Begin, (PointF)line.End);
                                break;
                            case ContourArc arc:
                                var arcRadius = (float)arc.Radius;
                                var center = arc.Center;
                                var begin = arc.Begin;
                                var arcRect = new RectangleF((PointF)(center - new Point(arcRadius, arcRadius)), new SizeF(arcRadius * 2, arcRadius * 2));
                                // The start angle is the direction from the centre to the arc's
                                // begin point, in degrees. The sweep converts arc.Angle from
                                // radians, so π/2 becomes 90.
                                path.AddArc(arcRect, (float)(begin - center).PhaseDeg(), (float)(arc.Angle * 180 / Math.PI));
                                break;
                        }
                    }
                    break;
                case RectangularContour rect:
                    // The rectangle is built at the origin, with Width along X and Length along Y.
                    // No position is applied here.
                    var leftBottom = (PointF)new Point();
                    var rightBottom = (PointF)new Point(rect.Width, 0);
                    var rightTop = (PointF)new Point(rect.Width, rect.Length);
                    var leftTop = (PointF)new Point(0, rect.Length);
                    path.AddPolygon(new[] { leftBottom, rightBottom, rightTop, leftTop });
                    break;
            }
            return path;
        }

        /// <summary>
        /// A degenerate model rectangle returns null before any division is attempted.
        /// </summary>
        public static Matrix CalculateViewMatrix(Rect modelViewRect, Size viewportSize)
        {
            if (modelViewRect == null || modelViewRect.IsDegenerate)
                return null;
            return CalculateViewMatrix(modelViewRect, viewportSize.Width, viewportSize.Height);
        }

        public static Matrix CalculateViewMatrix(Rect modelViewRect, int viewportWidth, int viewportHeight)
        {
            if (modelViewRect == null || viewportHeight <= 0 || viewportWidth <= 0)
                return null;

            // The divisions happen in double before the cast. A zero model width therefore gives
            // infinity rather than an exception.
            var k1 = (float)(viewportWidth / modelViewRect.Width);
            var k2 = (float)(viewportHeight / modelViewRect.Height);
            // The smaller factor makes the whole model rectangle fit. The other axis is then
            // centred by half of its leftover space.
            var k = Math.Min(k1, k2);

            if (float.IsNaN(k) || float.IsNegativeInfinity(k) || float.IsPositiveInfinity(k)) // if we have degenerate model size and viewport size, we should do anything to avoid an exception
                k = 1;

            float dv = 0, dh = 0;
            if (k1 == k)
                dh = (viewportHeight - k * (float)modelViewRect.Height) / 2;
            else
                dv = (viewportWidth - k * (float)modelViewRect.Width) / 2;

            // The matrix maps (x, y) to (k·x + M11, −k·y + M12). Left goes to dv and Top goes to
            // dh. For Left 0, Top 10, a 20×10 model rectangle and a 200×200 viewport: k is 10, dh
            // is 50 and M12 is 150, so y = 10 maps to 50 and y = 0 maps to 150.
            var M11 = -k * (float)modelViewRect.Left + dv;
            var M12 = k * (float)modelViewRect.Top + dh;

            return new Matrix(k, 0, 0, -k, M11, M12);
        }
        #endregion
    }
}

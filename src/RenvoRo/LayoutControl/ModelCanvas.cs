/*
 * Draws model entities through a ModelPainter that is built once for a given Graphics and a
 * positive scale. Most routines fill a shape first and then stroke its border through the
 * painter's "unscaled" border calls, so the outline lies on top of the fill. Cuts, common edge
 * segments and defects are shifted by a passed bottom-left offset, and figure rests by a passed
 * point, before they are drawn. Parts get a hatch in their own colour, and the hatch direction
 * shows whether a part is rotated. The rest-cutter routine reads the vertices, cursor and colours
 * from the tool it is given.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Graphics;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo.LayoutControl
{
    /// <summary>
    /// Для отрисовки сущностей модели во вью
    /// </summary>
    class ModelCanvas
    {
        private readonly ModelPainter _painter;
        public ModelCanvas(Graphics graphics, float scale)
        {
            if (graphics is null) throw new ArgumentNullException("graphics", "Cannot draw without graphics!");
            // A scale of zero or less is rejected before any painter is created.
            if (scale <= 0) throw new ArgumentException("scale", "Scale must be positive."); 

            _painter = new ModelPainter(graphics, scale);
        }

        public void DrawProfile(Profile profile, Color borderColor, Brush bodyBrush, float profileWidth)
        {
            // A null profile or brush draws nothing and throws nothing.
            if (profile is null || bodyBrush is null) return;
            // The path is disposed after both the fill and the border have used it.
            using (var path = Tools.ConvertProfileToPath(profile))
            {
                _painter.FillPath(path, bodyBrush);
                _painter.DrawPathWithUnscaledBorder(path, borderColor, profileWidth);
            }
        }

        public void DrawRectProfile(Rect rect, Color borderColor, Brush bodyBrush)
        {
            // A null rect or brush is skipped; the border width is fixed at 1.
            if (rect is null || bodyBrush is null) return;
            _painter.FillRect(rect, bodyBrush);
            _painter.DrawRectWithUnscaledBorder(rect, borderColor, 1);
        }

        public void DrawRestCutter(RestCutterTool tool)
        {
            // Committed vertices are drawn first as circles, so the cursor point and the profile
            // are painted over them.
            foreach (var p in tool.GetCommitedInput()) _painter.FillUnscaledCircle(p, tool.CursorRadius, tool.VerticesColor);

            var point = tool.GetUncommitedPoint();
            if (!(point is null))
            {
                var lastPoint = tool.GetLastCommitedPoint();
                // The cursor takes the touching colour when Point.AreNear puts it within
                // ModelCursorRadius of the last committed vertex, for example a last vertex at
                // (0,0) and a cursor at (0.5,0) with radius 1.
                if (!(lastPoint is null) && Point.AreNear(lastPoint, point, tool.ModelCursorRadius))
                {
                    _painter.FillUnscaledCircle(point, tool.CursorRadius, tool.TouchingCursorColor);
                }
                else
                {
                    _painter.FillUnscaledCircle(point, tool.CursorRadius, tool.CursorColor);
                }

                // The blue guide from the cursor to the last vertex appears only when the tool is
                // attached to a direction.
                if (!(lastPoint is null) && tool.AttachedToDirection)
                {
                    Color col = Color.Blue;
                    _painter.DrawLineWithUnscaledBorder(point, lastPoint, col, 2);
                }
            }
            // The profile is drawn last, and its fill depends on whether the input is finished.
            if (!tool.IsInputEmpty()) _painter.DrawProfile(tool.GetProfile(), tool.BorderColor, tool.IsInputFinished() ? tool.FinishedFillColor : tool.EditingFillColor, tool.BorderWidth);
        }

        public void DrawArrow(Point from, Point to, Color color, float width)
        {
            _painter.DrawUnscaledArrow(from, to, color, width);
        }

        /// <summary>
        /// Draws in the colour passed. Group cuts are two pixels wide and single cuts one.
        /// </summary>
        public void DrawCut(LineCut cut, Point leftBottomPosition, Color color)
        {
            // Both ends are shifted by the offset, so a cut from (0,0) to (100,0) at offset
            // (10,20) is drawn from (10,20) to (110,20); group cuts are 2 wide.
            _painter.DrawLineWithUnscaledBorder(cut.Start + leftBottomPosition, cut.End + leftBottomPosition, color, cut.GroupCut ? 2 : 1);
           
        }

        public void DrawCommonEdgeSegment(CommonEdge.EdgeSegment segment, Point leftBottomPosition, Color color)
        {
            // Common edge segments use width 3, which is wider than any cut.
            _painter.DrawLineWithUnscaledBorder(segment.Start + leftBottomPosition, segment.End + leftBottomPosition, color, 3f);
        }

        public void DrawDefect(Defect defect, Point leftBottomPosition, Brush defectsBrush, Color borderColor)
        {
            var r = new Rect(defect.Rectangle);
            // The offset is applied to a new Rect built from the defect rectangle, and the fill
            // and border both use it.
            r.MoveBy(leftBottomPosition);
            _painter.FillRect(r, defectsBrush);
            _painter.DrawRectWithUnscaledBorder(r, borderColor, 1);
        }

        public void DrawGuillotineRest(Rect rect, Color borderColor, Brush bodyBrush)
        {
            _painter.DrawRectProfile(rect, borderColor, bodyBrush);
        }

        public void DrawFigureRest(SheetFigureRest figureRest, Point point, Brush brush, Color color)
        {
            // A null rest draws nothing.
            if (figureRest is null) return;

            // The rest profile is drawn at the given point through a translated copy.
            var profile = figureRest.RestProfile.CopyAt(Transformation.TranslationPoint(point), true);
            _painter.DrawProfile(profile, color, brush, 1);
        }

        public void DrawNonRotatedPart(PartPosition pos, Profile partProfile)
        {
            // An upward hatch marks non-rotated parts, and the brush is disposed after the draw.
            using (HatchBrush brush = new HatchBrush(HatchStyle.LightUpwardDiagonal, pos.Part.Color.GetSystemColor(), Color.Transparent))
            {
                _painter.DrawProfile(partProfile, pos.Part.Color.GetSystemColor(), brush, 1f);
            }
        }

        public void DrawRotatedPart(PartPosition pos, Profile partProfile)
        {
            // A downward hatch, the opposite direction, marks rotated parts.
            using (HatchBrush brush = new HatchBrush(HatchStyle.LightDownwardDiagonal, pos.Part.Color.GetSystemColor(), Color.Transparent))
            {
                _painter.DrawProfile(partProfile, pos.Part.Color.GetSystemColor(), brush, 1f);
            }
        }

        public void DrawAuxLine(AuxLine line)
        {
            _painter.DrawAuxLine(line);
        }

        public void DrawAuxText(AuxText text, bool isInvetsed)
        {
            _painter.DrawAuxText(text,  isInvetsed);
        }

        public void DrawSelectedGuillotinePart(Profile partProfile, Brush partsMoveToolBrush)
        {
            // The border is transparent, so only the brush fill shows across the 4.5 width.
            this._painter.DrawProfile(partProfile, Color.Transparent, partsMoveToolBrush, 4.5f);
        }
    }
}

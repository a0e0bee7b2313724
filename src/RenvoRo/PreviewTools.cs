using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Graphics;
using Graphics = System.Drawing.Graphics;

namespace RenvoRo
{
    /// <summary>
    /// Shared by PartControl and SheetControl: places several shapes side by side and maps the
    /// model onto the control (Y up).
    /// </summary>
    internal static class PreviewTools
    {
        /// <summary>
        /// Returns the model position of each rectangle's left-bottom corner and the model area to
        /// show. The gap between shapes and the border are relativeMargin of the smallest side.
        /// </summary>
        public static Tuple<List<Point>, Rect> Arrange(IList<Rect> rects, double relativeMargin, System.Drawing.Size client)
        {
            if (rects.Count == 0 || client.Width <= 0 || client.Height <= 0)
                return null;

            double gap = relativeMargin * rects.Min(r => Math.Min(r.Width, r.Height));
            var placement = RectanglesOptimalPlacement.CalcOptimalPlacement(rects, (double)client.Width / client.Height, gap);
            return Tuple.Create(placement.Origins.ToList(), placement.BoundingRect.GetInflatedRectPercents(relativeMargin));
        }

        /// <summary>
        /// Sets the view transform on the graphics; null when there is nothing to draw.
        /// </summary>
        public static ModelPainter BeginPaint(Graphics graphics, Rect viewRect, System.Drawing.Size client)
        {
            if (viewRect == null || viewRect.IsDegenerate)
                return null;
            var matrix = Tools.CalculateViewMatrix(viewRect, client.Width, client.Height);
            if (matrix == null)
                return null;

            graphics.Transform = matrix;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var e = matrix.Elements;
            float scale = (float)Math.Sqrt(Math.Abs(e[0] * e[3] - e[1] * e[2]));
            return scale > 0 ? new ModelPainter(graphics, scale) : null;
        }

        /// <summary>
        /// Draws with the graphics shifted by the given model offset.
        /// </summary>
        public static void DrawShifted(Graphics graphics, Point shift, Action draw)
        {
            var state = graphics.Save();
            graphics.TranslateTransform((float)shift.X, (float)shift.Y);
            draw();
            graphics.Restore(state);
        }
    }
}

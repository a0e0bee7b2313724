/*
 * Pans and zooms a model view from mouse input. While the middle button is held, each move
 * converts the current and previous cursor positions to model coordinates and adds a translation
 * by their difference. Wheel turns add a scale around the cursor's model point. Handlers return
 * true when they consume the event.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using Point = System.Drawing.Point;

namespace RenvoRo.LayoutControl
{
	internal class ZoomTool
	{
		private readonly ModelView _modelView;

		private bool _middleDown;

		private Point _middleLocation;

		/// <summary>
		/// Raised to the wheel delta to get the scale, e.g. 1.001 with delta 120 gives about 1.127.
		/// </summary>
		private readonly double _deltaZoomFactor;

		#region public

		public ZoomTool(ModelView parent, double deltaZoomFactor)
		{
			_deltaZoomFactor = deltaZoomFactor;
			_modelView = parent;
		}

		#endregion

		#region internal

		internal bool HandleMouseMove(MouseEventArgs e)
		{
			if (!_middleDown) return false;

			// Index 0 is the current position and 1 the previous, so the difference is the
			// model-space drag step.
			var points = _modelView.ViewPointsToModelPoints(new List<Point> { e.Location, _middleLocation });
			var delta = points[0] - points[1];
            using (var matrix = new Matrix())
			{
				matrix.Translate((float)delta.X, (float)delta.Y);
				_modelView.AddZoomMatrix(matrix);
			}
			// Keeps the next move's translation incremental rather than cumulative from the press
			// point.
			_middleLocation = e.Location;
			return true;
		}

		internal bool OnMouseWheel(MouseEventArgs e)
		{
            var mouseCoord = _modelView.ViewPointToModelPoint(e.Location);
            var x = (float)mouseCoord.X;
            var y = (float)mouseCoord.Y;
            using (var matrix = new Matrix())
            {
                // Translating to the cursor, scaling, then translating back keeps that model point
                // fixed on screen.
                matrix.Translate(x, y);
                // Negating the delta makes the zoom the reciprocal.
                var delta = SelroLia.Application.Settings.Control.ReverseWheel ? -e.Delta : e.Delta;
                var zoom = (float)Math.Pow(_deltaZoomFactor, delta);
                matrix.Scale(zoom, zoom);
                matrix.Translate(-x, -y);
                _modelView.AddZoomMatrix(matrix);
                return true;
            }
        }

		internal bool HandleMouseUp(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Middle) return false;

			_middleDown = false;
			return true;
		}

		internal bool HandleMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Middle) return false;

			_middleDown = true;
			_middleLocation = e.Location;
			return true;
		}
		
		#endregion
		
	}
}

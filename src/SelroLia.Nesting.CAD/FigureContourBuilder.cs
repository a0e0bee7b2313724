/*
 * Builds a FigureContour piece by piece from a moving current point: each added line or arc starts
 * at the last end point and then moves that point to its own end. The overloads that take both
 * ends of a segment accept it in either direction, flipping it when its far end meets the current
 * point, and they report false when neither end meets it. Nearness is judged with a tolerance of
 * 1e-5 multiplied by the scale given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Построитель FigureContour
    /// </summary>
    public class FigureContourBuilder
    {
        private Point _lastPoint;
        private FigureContour _contour;
        /// <summary>
        /// Base tolerance that the constructor multiplies by scale, so with scale 1000 points
        /// closer than 0.01 count as the same point.
        /// </summary>
        private double _precision = 1e-5;

        public FigureContourBuilder(Point firstPoint, double scale)
        {
            _lastPoint = firstPoint;
            _contour = new FigureContour();
            _precision *= scale;
        }

        #region Методы добавления элементов контура
        public void LineTo(Point to)
        {
            _contour.Objects.Add(new ContourLine(_lastPoint, to));
            _lastPoint = to;
        }

        public void PolylineTo(IEnumerable<Point> poly)
        {
            // A polyline whose last vertex meets the current point is walked backwards, so the
            // contour stays connected; if neither end meets it, nothing is added. An empty
            // sequence throws from First.
            if (Point.AreNear(_lastPoint, poly.First(), _precision))
            {
                PolylineToRaw(poly);
            }
            else if (Point.AreNear(_lastPoint, poly.Last(), _precision))
            {
                PolylineToRaw(poly.Reverse());
            }
        }

        /// <summary>
        /// Adds the segment whichever end meets the current point; false means nothing was added
        /// and the current point did not move.
        /// </summary>
        public bool LineTo(Point from, Point to)
        {
            if (Point.AreNear(_lastPoint, from, _precision))
            {
                LineTo(to);
                return true;
            }
            else if (Point.AreNear(_lastPoint, to, _precision))
            {
                LineTo(from);
                return true;
            }
            // Ошибка. В этом случае контур строится в обход и может получиться искажение типоразмера.
            return false;
        }

        public void CircleArcTo(Point through, Point to)
        {
            _contour.Objects.Add(new ContourArc(_lastPoint, through, to));
            _lastPoint = to;
        }

        /// <summary>
        /// Same direction test as the line overload; when reversed, the through point stays as
        /// given and only the two ends swap.
        /// </summary>
        public bool CircleArcTo(Point from, Point through, Point to)
        {
            if (Point.AreNear(_lastPoint, from, _precision))
            {
                CircleArcTo(through, to);
                return true;
            }
            else if (Point.AreNear(_lastPoint, to, _precision))
            {
                CircleArcTo(through, from);
                return true;
            }
            // Ошибка. В этом случае контур строится в обход и может получиться искажение типоразмера.
            return false;
        }

        public bool IsClosed()
        {
            if (_contour.Objects.Count == 0)
            {
                return false;
            }
            // Closed means the start of the first element lies within tolerance of the end of the
            // last one; an empty contour never counts as closed.
            return Point.AreNear(_contour.Objects.First().Begin, _contour.Objects.Last().End, _precision);
        }
        #endregion
        #region Результат

        public FigureContour Result()
        {
            return _contour;
        }

        public int Size
        {
            get { return _contour.Objects.Count; }
        }
        #endregion

        private void PolylineToRaw(IEnumerable<Point> poly)
        {
            foreach (var v in poly)
            {
                LineTo(v);
            }
        }
    }
}

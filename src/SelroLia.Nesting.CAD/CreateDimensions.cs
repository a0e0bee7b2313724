/*
 * Places linear dimensions on a PageCanvas in two ways: across the two vertical and two horizontal
 * sides of a rectangle, or as chains between all distinct X positions of vertical outlines and all
 * distinct Y positions of horizontal outlines. The canvas supplies orientation tests and bounds,
 * and it creates the dimension entities. This class only picks which outlines to pair and where
 * each dimension line goes. The two level counters persist across calls to
 * MakeDimensionsBetweenOutlines, so later chains on the same instance sit further from the origin.
 * FindPositionForDims separately picks one placement per part ID.
 */
using System.Linq;

namespace SelroLia.Nesting.CAD
{
    internal class CreateDimensions
    {
        private readonly PageCanvas _canvas;

        private readonly SelroLia.Nesting.Data.Units _pageUnits;

        private readonly SelroLia.Nesting.Data.Units _projectUnits;

        /// <summary>
        /// Row index for the chains between horizontal outlines, counted in steps of 1.5 scaled
        /// font heights to the left of origin.X. It starts at 1 and only grows.
        /// </summary>
        private int _currentLevelX = 1;

        /// <summary>
        /// Row index for the chains between vertical outlines, below origin.Y. After each call it
        /// advances by one or two rows, depending on how many rows that chain used.
        /// </summary>
        private int _currentLevelY = 1;

        public CreateDimensions(PageCanvas canvas, SelroLia.Nesting.Data.Units pageUnits, SelroLia.Nesting.Data.Units projectUnits)
        {
            _canvas = canvas;
            _projectUnits = projectUnits;
            _pageUnits = pageUnits;
        }

        public void MakeDimensionsOnRect(System.Collections.Generic.IEnumerable<SelroLia.Model.Model2D.Outline> fourOutlines, double p)
        {
            // Anything other than exactly four outlines is ignored. Count() enumerates the
            // sequence, and the filters below enumerate it again.
            if (_canvas == null || fourOutlines == null || fourOutlines.Count() != 4)
            {
                return;
            }
            // p is the fraction along the gap where each dimension line sits. Values outside the
            // open range (0, 1) fall back to 0.75.
            if (p <= 0 || p >= 1)
            {
                p = 0.75;
            }
            var verticals = fourOutlines.Where(o => _canvas.IsVertical(o)).ToList();
            var horizontals = fourOutlines.Where(o => _canvas.IsHorizontal(o)).ToList();

            // The four outlines must split into exactly two verticals and two horizontals;
            // otherwise nothing is drawn.
            if (verticals.Count != 2 || horizontals.Count != 2)
            {
                return;
            }

            var v1 = _canvas.LeftBound(verticals[0]);
            var v2 = _canvas.LeftBound(verticals[1]);

            // Interpolates from the smaller left bound toward the larger one, whatever the list
            // order. With left bounds 100 and 0 and p = 0.75, 0 * 0.25 + 100 * 0.75 gives 75. This
            // X positions the dimension between the two horizontals.
            var pXleftHorDim = (v1 < v2) ? v1 * (1 - p) + v2 * p : v2 * (1 - p) + v1 * p;

            var h1 = _canvas.BottomBound(horizontals[0]);
            var h2 = _canvas.BottomBound(horizontals[1]);

            // Same interpolation on the bottom bounds. The result is the Y at which the distance
            // between the two verticals is dimensioned.
            var pYbottomVertDim = (h1 < h2) ? h1 * (1 - p) + h2 * p : h2 * (1 - p) + h1 * p;

            _canvas.CreateDimensionBetweenOutlines(verticals[0], verticals[1], pYbottomVertDim);
            _canvas.CreateDimensionBetweenOutlines(horizontals[0], horizontals[1], pXleftHorDim);
        }

        public void MakeDimensionsBetweenOutlines(System.Collections.Generic.List<SelroLia.Model.Model2D.Outline> allOutlines, SelroLia.Nesting.Data.Point origin)
        {
            if (allOutlines == null || allOutlines.Count == 0 || _canvas == null || origin == null)
            {
                return;
            }
            // Every outline is regenerated, not only the vertical and horizontal ones, before any
            // canvas query reads points or bounds.
            allOutlines.ForEach(x => { x.Regenerate(); });

            // Keeps one representative outline per distinct coordinate: verticals keyed by the X
            // of their first point, horizontals by the Y of theirs. Keys compare doubles exactly,
            // so coordinates that differ by rounding noise become separate marks.
            var firstVerticalOfValueX = new System.Collections.Generic.Dictionary<double, SelroLia.Model.Model2D.Outline>();
            var firstHorizontalOfValueY = new System.Collections.Generic.Dictionary<double, SelroLia.Model.Model2D.Outline>();

            // These are deferred LINQ queries, so each later enumeration reruns IsVertical or
            // IsHorizontal over allOutlines.
            var verticals = allOutlines.Where(o => _canvas.IsVertical(o));

            var horizontals = allOutlines.Where(o => _canvas.IsHorizontal(o));

            var xValues = verticals.Select(o => _canvas.GetFirstPoint(o).X).Distinct();
            var yValues = horizontals.Select(o => _canvas.GetFirstPoint(o).Y).Distinct();

            foreach (var mark in xValues)
            {
                foreach (var o in verticals.Where(o => _canvas.GetFirstPoint(o).X == mark))
                {
                    if (!firstVerticalOfValueX.ContainsKey(mark))
                    {
                        firstVerticalOfValueX[mark] = o;
                    }
                    else
                    {
                        // Among verticals that share an X, the one with the lowest bottom bound
                        // wins. On a tie, the first one seen stays.
                        var first = _canvas.BottomBound(o);
                        var second = _canvas.BottomBound(firstVerticalOfValueX[mark]);
                        if (first < second)
                        {
                            firstVerticalOfValueX[mark] = o;
                        }
                    }
                }
            }
            foreach (var mark in yValues)
            {
                foreach (var o in horizontals.Where(o => _canvas.GetFirstPoint(o).Y == mark))
                {
                    if (!firstHorizontalOfValueY.ContainsKey(mark))
                    {
                        firstHorizontalOfValueY[mark] = o;
                    }
                    else
                    {
                        // Among horizontals that share a Y, the one with the smallest left bound
                        // wins. Ties keep the first one seen.
                        var first = _canvas.LeftBound(o);
                        var second = _canvas.LeftBound(firstHorizontalOfValueY[mark]);
                        if (first < second)
                        {
                            firstHorizontalOfValueY[mark] = o;
                        }
                    }
                }
            }

            var validXValues = xValues.OrderBy(a => a).ToList();

            for (var i = 0; i < validXValues.Count - 1; i++)
            {
                // Chains each pair of neighbouring X marks, alternating the dimension lines
                // between two rows below origin.Y. With _currentLevelY = 1 and a scaled font
                // height of 2, i = 0 sits at origin.Y - 3 and i = 1 at origin.Y - 6, so adjacent
                // dimensions never share a row.
                _canvas.CreateDimensionBetweenOutlines(firstVerticalOfValueX[validXValues[i]], firstVerticalOfValueX[validXValues[i + 1]], origin.Y - _canvas.ScaledFontHeight * 1.5 * (_currentLevelY + i % 2));
            }

            // Three or more marks give at least two dimensions, which fill both alternating rows,
            // so the level skips two. Fewer marks use at most one row. Even when no dimension was
            // drawn, the level still advances by one.
            if (validXValues.Count >= 3)
            {
                _currentLevelY += 2;
            }
            else
            {
                _currentLevelY += 1;
            }

            var validYValues = yValues.OrderBy(a => a).ToList();

            for (var i = 0; i < validYValues.Count - 1; i++)
            {
                // Same chaining for the Y marks, with the alternating rows stepping left of
                // origin.X according to _currentLevelX.
                _canvas.CreateDimensionBetweenOutlines(firstHorizontalOfValueY[validYValues[i]], firstHorizontalOfValueY[validYValues[i + 1]], origin.X - _canvas.ScaledFontHeight * 1.5 * (_currentLevelX + i % 2));
            }


            if (validYValues.Count >= 3)
            {
                _currentLevelX += 2;
            }
            else
            {
                _currentLevelX += 1;
            }
        }

        /// <summary>
        /// Returns one placement per PartID: the one whose profile bounding rectangle, taken
        /// relative to the sheet's left-bottom corner, has the greatest Bottom. On equal Bottom the
        /// earlier placement is kept, and empty input yields an empty set.
        /// </summary>
        internal System.Collections.Generic.HashSet<SelroLia.Nesting.Data.PartPosition> FindPositionForDims(System.Collections.Generic.IEnumerable<SelroLia.Nesting.Data.PartPosition> partPositions, SelroLia.Nesting.Data.Rect sheetBoundRectAtPosition)
        {
            var partBoundPositionDict = new System.Collections.Generic.Dictionary<int, SelroLia.Nesting.Data.PartPosition>();
            var partCounter = new System.Collections.Generic.Dictionary<int, uint>();
            foreach (var pos in partPositions)
            {
                if (partCounter.ContainsKey(pos.PartID))
                {
                    partCounter[pos.PartID] = partCounter[pos.PartID] + 1;
                }
                else
                {
                    partCounter.Add(pos.PartID, 1);
                }
                if (partBoundPositionDict.ContainsKey(pos.PartID))
                {
                    var rect = pos.ProfileAtPosition(sheetBoundRectAtPosition.LeftBottom, true, true).GetBoundingRectangle();
                    var refRect = partBoundPositionDict[pos.PartID].ProfileAtPosition(sheetBoundRectAtPosition.LeftBottom, true, true).GetBoundingRectangle();
                    if (rect.Bottom > refRect.Bottom)
                    {
                        partBoundPositionDict[pos.PartID] = pos;
                    }
                }
                else
                {
                    partBoundPositionDict.Add(pos.PartID, pos);
                }
            }
            return new System.Collections.Generic.HashSet<SelroLia.Nesting.Data.PartPosition>(partBoundPositionDict.Values);
        }
    }
}

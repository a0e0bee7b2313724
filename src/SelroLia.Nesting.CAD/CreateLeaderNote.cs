/*
 * Builds leader notes on a PageCanvas: one per distinct part on a nesting sheet, showing the part
 * name and count, and one for the sheet showing its size and a KIM value. CreateNotesToParts picks
 * one representative placement per part ID and turns it into LeaderNoteData whose arrow targets
 * that placement's bounding-box centre. GenerateLeaderNotes then orders the targets with a
 * clockwise sweep and places the note texts in a row above the sheet's top-left. Once that row
 * passes the sheet's right edge, further notes step downward.
 */
using System.Linq;

namespace SelroLia.Nesting.CAD
{
    internal class CreateLeaderNote
    {
        private readonly PageCanvas _canvas;
        private readonly SelroLia.Nesting.Data.Units _pageUnits;
        private readonly SelroLia.Nesting.Data.Units _projectUnits;
        private readonly SelroLia.Nesting.Data.ProjectNestingType _projectType;

        public CreateLeaderNote(SelroLia.Nesting.Data.ProjectNestingType projectType, PageCanvas canvas, SelroLia.Nesting.Data.Units pageUnits, SelroLia.Nesting.Data.Units projectUnits)
        {
            _projectType = projectType;
            _canvas = canvas;
            _projectUnits = projectUnits;
            _pageUnits = pageUnits;
        }



        /// <summary>
        /// Each round picks the next arrow target from the remaining points, creates its note with
        /// the text anchored at the current point, then moves the current point. currentPoint is
        /// levelPoint itself, so the caller's point object is moved as well. Returns null when
        /// there is no canvas.
        /// </summary>
        private System.Collections.Generic.List<SelroLia.Model.Model2D.LeaderNote> GenerateLeaderNotes(
                SelroLia.Nesting.Data.Point levelPoint, System.Collections.Generic.List<LeaderNoteData> leaderData, SelroLia.Nesting.Data.Rect sheetBound
            )
        {
            if (_canvas == null)
            {
                return null;
            }
            // [CW] algorithm
            var isCW = new System.Func<SelroLia.Nesting.Data.Point, SelroLia.Nesting.Data.Point, bool>((u, v) => SelroLia.Nesting.Data.Point.PseudoscalarProduct(u, v) <= 0);
            // The arrow positions are copied into a working list that shrinks by one point per
            // round. The loop ends when the list is empty.
            var inputPoints = new System.Collections.Generic.List<SelroLia.Nesting.Data.Point>(leaderData.Count);
            leaderData.ForEach(x => inputPoints.Add(x.arrowPos));
            var f = new System.Func<SelroLia.Nesting.Data.Point, System.Collections.Generic.List<SelroLia.Nesting.Data.Point>, SelroLia.Nesting.Data.Point>
                ((fixedPt, list) =>
                {
                    // This returns null only for an empty list, which the loop condition already
                    // excludes.
                    if (list == null || list.Count == 0)
                    {
                        return null;
                    }

                    foreach (var A in list)
                    {
                        // A is chosen when every remaining B lies clockwise of, or on the line of,
                        // the vector from A toward fixedPt (cross product not positive). B = A
                        // gives a zero vector and passes. If no point qualifies, the first
                        // remaining point is used.
                        if (list.TrueForAll(B => isCW(fixedPt - A, B - A)))
                        {
                            return A;
                        }
                    }
                    return list.First();
                });

            var currentPoint = levelPoint;
            var leaderNote = new System.Collections.Generic.List<SelroLia.Model.Model2D.LeaderNote>(leaderData.Count);
            while (inputPoints.Count > 0)
            {
                var pt = f(currentPoint, inputPoints);
                if (pt != null)
                {
                    // The data entry is matched by reference to the arrow point, not by
                    // coordinates. Two entries whose centres coincide therefore each resolve to
                    // their own data.
                    var data = leaderData.Find(x => ReferenceEquals(x.arrowPos, pt));
                    inputPoints.Remove(pt);
                    var leader = _canvas.CreateLeaderNote(data.text, data.textUnder, pt, currentPoint);
                    // Regenerate follows the direction change and comes before the point count and
                    // bounds are read below.
                    leader.Direction = SelroLia.Model.Model2D.LeaderNoteDirection.Up;
                    leader.Regenerate();
                    if (currentPoint.X <= sheetBound.Right)
                    {
                        var ptCount = leader.GetPointCount();
                        // Builds a factor from the inverse page scale, converted from page to
                        // project units. It is multiplied by the leader's rightmost X: the
                        // bounding rectangle's Right when the leader has fewer than three points,
                        // otherwise the X of the point at index 2.
                        var scale = _projectUnits.ConvertFrom(_pageUnits, 1 / _canvas.PageScale);
                        if (ptCount < 3)
                        {
                            scale *= leader.BoundRect.Right;
                        }
                        else
                        {
                            var rightPointId = leader.GetPointID(2);
                            scale *= leader.GetPoint(rightPointId).X;
                        }
                        // Moves X 5% beyond the note's right end. From X = 100 with a right end at
                        // 140, X becomes 100 + 1.05 * 40 = 142.
                        currentPoint.X += 1.05 * (scale - currentPoint.X);
                    }
                    else
                    {
                        // Once X has passed the sheet's right edge, X stays fixed and each further
                        // note steps down three scaled font heights.
                        currentPoint.Y -= _canvas.ScaledFontHeight * 3;
                    }
                    leaderNote.Add(leader);
                }
            }
            return leaderNote;
        }


        /// <summary>
        /// Counts placements per PartID and keeps, for each part, the placement whose profile
        /// bounds have the greatest Bottom, with the earlier one kept on ties. The second profile
        /// flag is true only for guillotine projects. Every bounds query here uses the same flag,
        /// so the comparisons and the arrow centres are measured alike.
        /// </summary>
        public void CreateNotesToParts(System.Collections.Generic.IEnumerable<SelroLia.Nesting.Data.PartPosition> partPositions, SelroLia.Nesting.Data.Rect sheetBoundRectAtPosition, bool showDimsUnderText)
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
                    if (pos.ProfileAtPosition(sheetBoundRectAtPosition.LeftBottom, _projectType == SelroLia.Nesting.Data.ProjectNestingType.GuillotineCutting, true).GetBoundingRectangle().Bottom > partBoundPositionDict[pos.PartID].ProfileAtPosition(sheetBoundRectAtPosition.LeftBottom, _projectType == SelroLia.Nesting.Data.ProjectNestingType.GuillotineCutting, true).GetBoundingRectangle().Bottom)
                    {
                        partBoundPositionDict[pos.PartID] = pos;
                    }
                }
                else
                {
                    partBoundPositionDict.Add(pos.PartID, pos);
                }
            }
            var leaderSet = new System.Collections.Generic.List<LeaderNoteData>(partBoundPositionDict.Count);
            foreach (var pos in partBoundPositionDict)
            {
                var bBounds = pos.Value.ProfileAtPosition(sheetBoundRectAtPosition.LeftBottom, _projectType == SelroLia.Nesting.Data.ProjectNestingType.GuillotineCutting, true).GetBoundingRectangle();
                var pt = bBounds.Center;
                var sizeInfo = "";
                // Size text is appended only for linear-cutting projects when requested. Height
                // 120.46 and Width 30 give " 120.5×30", so textUnder reads the count, then
                // Str_Piece, then that size.
                if (showDimsUnderText && _projectType == SelroLia.Nesting.Data.ProjectNestingType.LinearCutting)
                {
                    sizeInfo = $" {bBounds.Height:0.#}×{bBounds.Width:0.#}";
                }


                // leaderPos is left as a default point, because GenerateLeaderNotes reads only
                // text, textUnder and arrowPos.
                leaderSet.Add(new LeaderNoteData
                {
                    text = pos.Value.Part.Name,
                    textUnder = (partCounter[pos.Value.PartID].ToString() + Properties.Resources.Str_Piece + sizeInfo),
                    arrowPos = pt,
                    leaderPos = new SelroLia.Nesting.Data.Point(),
                }
                );
            }

            // Notes start at the sheet's left edge, two scaled font heights above Bottom + Height.
            var deltaY = sheetBoundRectAtPosition.Height;
            deltaY += _canvas.ScaledFontHeight * 2;
            var currentPoint = new SelroLia.Nesting.Data.Point()
            {
                X = sheetBoundRectAtPosition.Left,
                Y = deltaY + sheetBoundRectAtPosition.Bottom,
            };
            GenerateLeaderNotes(currentPoint, leaderSet, sheetBoundRectAtPosition);
        }
        /// <summary>
        /// Creates one note whose arrow targets the outline in lines with the highest bottom bound.
        /// The text sits one scaled font height left of the sheet's left edge and four font heights
        /// above Bottom + Height. Returns null when lines is null or empty.
        /// </summary>
        public SelroLia.Model.Model2D.LeaderNote CreateLeaderNoteToSheet(string textPrefix, SelroLia.Nesting.Data.Rect sheetBoundRectAtPosition, System.Collections.Generic.IEnumerable<SelroLia.Model.Model2D.Outline> lines, bool isLinear, double kim)
        {
            var deltaY = sheetBoundRectAtPosition.Height + _canvas.ScaledFontHeight * 4;
            var leaderPos = sheetBoundRectAtPosition.LeftBottom +
            new SelroLia.Nesting.Data.Point
            {
                X = -_canvas.ScaledFontHeight,
                Y = deltaY,
            };
            var topLine = Top(lines);
            if (topLine == null)
            {
                return null;
            }
            var sheetSize = sheetBoundRectAtPosition.GetSize();
            // Linear sheets show the width only. Other sheets show height x width. Both values are
            // converted from project to page units with up to five decimals, so a height of 2070
            // and a width of 2800 in matching units give "2070x2800".
            var strTextFormat = (isLinear) ? $"{_pageUnits.ConvertFrom(_projectUnits, sheetSize.Width):0.#####}" : $"{_pageUnits.ConvertFrom(_projectUnits, sheetSize.Height):0.#####}x{_pageUnits.ConvertFrom(_projectUnits, sheetSize.Width):0.#####}";
            if (!string.IsNullOrWhiteSpace(textPrefix))
            {
                // A non-blank prefix is joined with " - ", for example "Sheet - 2070x2800".
                strTextFormat = textPrefix + " - " + strTextFormat;
            }
            // The second text line is the Str_KIM resource followed by kim, with up to five
            // decimals.
            var strKIM = string.Format(Properties.Resources.Str_KIM+" {0:0.#####}", kim);
            var leaderNote = _canvas.CreateLeaderNote(strTextFormat, strKIM, topLine, leaderPos);
            return leaderNote;
        }

        /// <summary>
        /// Returns null for null or empty input.
        /// </summary>
        private static SelroLia.Model.Model2D.Outline Top(System.Collections.Generic.IEnumerable<SelroLia.Model.Model2D.Outline> lines)
        {
            if (lines == null)
            {
                return null;
            }

            // The line with the highest bottom bound wins; ties go to the later line.
            var maxBottom = System.Double.MinValue;
            SelroLia.Model.Model2D.Outline topline = null;
            foreach (var line in lines)
            {
                // Every line is regenerated before its BoundRect is read, including lines that
                // lose the comparison.
                line.Regenerate();
                if (line.BoundRect.Bottom >= maxBottom)
                {
                    topline = line;
                    maxBottom = line.BoundRect.Bottom;
                }
            }
            return topline;
        }

    }
}

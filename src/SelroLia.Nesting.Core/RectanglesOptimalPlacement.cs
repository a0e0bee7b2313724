/*
 * Arranges rectangles in rows so that the layout's width-to-height ratio lands as close as
 * possible to a requested ratio. CalcOptimalPlacement checks the input, gathers width and height
 * totals, and hands them to CompactView. CompactView tries every possible length for the first row
 * and simulates greedy row filling for each one. It keeps the length whose ratio is nearest the
 * target, then replays that length to produce one origin per rectangle, in input order. Placement
 * stores those origins with the layout size and derives a bounding rectangle from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    public static class RectanglesOptimalPlacement
    {
        /// <summary>
        /// An empty sequence returns null. A null sequence or any null element throws
        /// ArgumentNullException, and a ratio of zero or below throws ArgumentException.
        /// minDistance is used as given, both as the gap between neighbours in a row and as the gap
        /// between rows.
        /// </summary>
        public static Placement CalcOptimalPlacement(IEnumerable<Rect> rects, double ratioWH, double minDistance)
        {
            if (rects == null)
                throw new ArgumentNullException(nameof(rects));

            if (rects.Contains(null))
                throw new ArgumentNullException(nameof(rects));

            if (rects.Count() == 0)
                return null;

            if (ratioWH <= 0)
                throw new ArgumentException("Illegal ratioWH value.", nameof(ratioWH));

            // SimpleView uses these totals and maxima to size its single-row and single-column
            // layouts.
            double totalWidth = rects.Sum(x => x.Width);
            double totalHeight = rects.Sum(x => x.Height);

            double maxHeight = rects.Max(R => R.Height);
            double maxWidth = rects.Max(R => R.Width);

            return CompactView(rects, ratioWH, minDistance, totalWidth, totalHeight, maxHeight, maxWidth);
        }

        private static Placement CompactView(IEnumerable<Rect> rects, double ratioWH, double minDistance, double totalWidth, double totalHeight, double maxHeight, double maxWidth)
        {
            // Maps a first-row length to the width/height ratio that the greedy row packing would
            // give. The first row sets the layout width, and every later row is filled up to that
            // width.
            Func<int, double> widthRatio = elementsInFirstRow =>
            {
                List<Rect> captRects = rects.ToList();

                // For example, widths 3 and 5 with a gap of 1 give a first row 9 wide.
                double currentWidth = captRects.Take(elementsInFirstRow).Sum(x => x.Width) + (elementsInFirstRow - 1) * minDistance;

                Func<int, int, double> currentHeight = (firstIndex, rowLength) => captRects.Skip(firstIndex).Take(rowLength).Max(R => R.Height);
                double resultHeight = currentHeight(0, elementsInFirstRow);

                int rows = 1;

                for (int i = elementsInFirstRow; i < captRects.Count;)
                {
                    double testingWidth = captRects[i].Width;

                    // A single rect at least as wide as the current layout gets a row of its own
                    // and widens the layout. Every later row is then packed against that wider
                    // width.
                    if (testingWidth >= currentWidth)
                    {
                        currentWidth = testingWidth;
                        resultHeight += currentHeight(i, 1);
                        rows++;
                        i++;
                        continue;
                    }
                    else if (i == captRects.Count - 1)
                    {
                        // When only one narrower rect is left, it forms the final row by itself.
                        resultHeight += currentHeight(i, 1);
                        rows++;
                        i++;
                        break;
                    }

                    // Adds the following rects one at a time while the row, gaps included, still
                    // fits currentWidth. The first rect that does not fit closes the row just
                    // before it. Reaching the final rect closes the row with that rect included.
                    // Since the last index is checked on every fit, i + j never goes past it.
                    for (int j = 1; ; j++)
                    {
                        double width = minDistance + captRects[i + j].Width;
                        if (testingWidth + width <= currentWidth)
                        {
                            testingWidth += width;

                            if (i + j == captRects.Count - 1)
                            {
                                resultHeight += currentHeight(i, j + 1);
                                rows++;
                                i += j + 1;
                                break;
                            }
                        }
                        else
                        {
                            resultHeight += currentHeight(i, j);
                            rows++;
                            i += j;
                            break;
                        }
                    }
                }

                // Rows are separated by one gap at each boundary, so n rows add n - 1 gaps.
                resultHeight += (rows - 1) * minDistance;

                return currentWidth / resultHeight;
            };

            // Replays exactly the same row rules as widthRatio while recording origins. The two
            // must stay in step, or the layout built will differ from the one whose ratio was
            // chosen.
            Func<int, Placement> view = elementsInFirstRow =>
            {
                List<Rect> captRects = rects.ToList();
                double currentWidth = captRects.Take(elementsInFirstRow).Sum(x => x.Width) + (elementsInFirstRow - 1) * minDistance;

                Func<int, int, double> currentHeight = (firstIndex, rowLength) => captRects.Skip(firstIndex).Take(rowLength).Max(R => R.Height);
                double resultHeight;

                // The first rect sits at the default point, and the first row runs from it along
                // X.
                List<Point> origins = new List<Point>(captRects.Count) { new Point() };

                for (int i = 1; i < elementsInFirstRow; i++)
                    origins.Add(origins.Last() + new Point(minDistance + captRects[i - 1].Width, 0));

                resultHeight = currentHeight(0, elementsInFirstRow);

                int rows = 1;

                for (int i = elementsInFirstRow; i < captRects.Count;)
                {
                    double testingWidth = captRects[i].Width;

                    if (testingWidth >= currentWidth)
                    {
                        double rowHeight = currentHeight(i, 1);
                        currentWidth = testingWidth;
                        resultHeight += rowHeight;
                        rows++;
                        i++;
                        // A new row's Y is the previous row's Y minus the gap and this row's
                        // height. Rows therefore step toward lower Y, and every rect in a row
                        // shares that row's Y.
                        origins.Add(new Point(0, origins.Last().Y - minDistance - rowHeight));
                        continue;
                    }
                    else if (i == captRects.Count - 1)
                    {
                        double rowHeight = currentHeight(i, 1);
                        resultHeight += rowHeight;
                        rows++;
                        origins.Add(new Point(0, origins.Last().Y - minDistance - rowHeight));
                        break;
                    }

                    for (int j = 1; j < captRects.Count; j++)
                    {
                        double width = captRects[i + j].Width + minDistance;
                        if (testingWidth + width <= currentWidth)
                        {
                            testingWidth += width;

                            if (i + j == captRects.Count - 1)
                            {
                                double rowHeight = currentHeight(i, j + 1);
                                resultHeight += rowHeight;
                                double y = origins.Last().Y - minDistance - rowHeight;
                                origins.Add(new Point(0, y));
                                // The row here holds rects i through i + j, so j further origins
                                // follow its first one. Each is shifted right by the previous
                                // rect's width plus the gap.
                                for (int k = 1; k <= j; k++)
                                {
                                    origins.Add(new Point(origins.Last().X + minDistance + captRects[k - 1 + i].Width, y));
                                }
                                rows++;
                                i += j + 1;
                                break;
                            }
                        }
                        else
                        {
                            double rowHeight = currentHeight(i, j);
                            resultHeight += rowHeight;
                            double y = origins.Last().Y - minDistance - rowHeight;
                            origins.Add(new Point(0, y));
                            // The row here holds only rects i through i + j - 1, because rect i +
                            // j did not fit, so k stops below j.
                            for (int k = 1; k < j; k++)
                            {
                                origins.Add(new Point(origins.Last().X + minDistance + captRects[k - 1 + i].Width, y));
                            }
                            rows++;
                            i += j;
                            break;
                        }
                    }
                }

                resultHeight += (rows - 1) * minDistance;

                return new Placement(origins.ToArray(), new Size(currentWidth, resultHeight));
            };

            // Example with three rects of width 2, height 1 and no gap. Length 1 gives three
            // stacked rows, ratio 2/3. Length 2 gives a 4-wide row plus a final row, ratio 4/2 =
            // 2. Length 3 gives ratio 6. A target of 2 therefore picks length 2.
            List<double> ratiosWH = new List<double>(rects.Count());

            for (int i = 1; i <= rects.Count(); i++)
                ratiosWH.Add(widthRatio(i));

            int index = 0;
            double temp = Math.Abs(ratiosWH[0] - ratioWH);
            for (int i = 1; i < ratiosWH.Count; ++i)
            {
                if (Math.Abs(ratiosWH[i] - ratioWH) < temp)
                {
                    temp = Math.Abs(ratiosWH[i] - ratioWH);
                    index = i;
                }
            }

            // index is zero-based while the first-row length starts at 1, hence the increment. The
            // strict comparison above keeps the shorter length when two ratios are equally close.
            return view(++index);
        }

        /// <summary>
        /// Lays out every rect either in one column or in one row, whichever ratio of
        /// maxWidth/totalHeight or totalWidth/maxHeight lies nearer the target. The total size adds
        /// one gap between each neighbouring pair.
        /// </summary>
        private static Placement SimpleView(IEnumerable<Rect> rects, double ratioWH, double minDistance, double totalWidth, double totalHeight, double maxHeight, double maxWidth)
        {
            double vertRatioWH = maxWidth / totalHeight;
            double horzRatioWH = totalWidth / maxHeight;

            Point[] origins = new Point[rects.Count()];
            Size totalSize = null;

            if (Math.Abs(vertRatioWH - ratioWH) < Math.Abs(horzRatioWH - ratioWH))
            {
                origins[0] = new Point();

                for (int i = 1; i < rects.Count(); ++i)
                    origins[i] = origins[i - 1] + new Point(0, rects.ElementAt(i).Height + minDistance);

                totalSize = new Size(maxWidth, totalHeight + (rects.Count() - 1) * minDistance);
            }
            else
            {
                origins[0] = new Point();

                for (int i = 1; i < rects.Count(); ++i)
                    origins[i] = origins[i - 1] + new Point(rects.ElementAt(i).Width + minDistance, 0);

                totalSize = new Size(totalWidth + (rects.Count() - 1) * minDistance, maxHeight);
            }

            return new Placement(origins, totalSize);
        }

        /// <summary>
        /// Holds the per-rectangle origins in input order together with the overall layout size.
        /// The constructor requires at least one origin.
        /// </summary>
        public class Placement
        {
            private readonly Point[] _pts;
            private readonly Size _size;
            private readonly Rect _rect;

            public Placement(Point[] origins, Size totalSize)
            {
                if (origins == null)
                    throw new ArgumentNullException(nameof(origins));

                if (origins.Count() < 1)
                    throw new ArgumentException("Origins cannot be empty.", nameof(origins));

                _pts = origins;
                _size = totalSize;

                Point temp = _pts[0];

                // Keeps the point that is at or below the current pick in both X and Y. For a
                // CompactView layout, each row starts at X 0 with a lower Y, so the pick ends on
                // the first origin of the last row, for example (0, -5) rather than (0, 0).
                for (int i = 1; i < _pts.Count(); ++i)
                    if (_pts[i].X <= temp.X && _pts[i].Y <= temp.Y)
                        temp = _pts[i];

                // The bounding rectangle is anchored at that corner point and given the stored
                // total size.
                _rect = new Rect(temp, _size);
            }

            public Size TotalSize { get { return _size; } }

            public Rect BoundingRect { get { return _rect; } }

            public IEnumerable<Point> Origins
            {
                get
                {
                    int i = 0;

                    // Yields the stored points lazily, in the order they were given, each time the
                    // sequence is enumerated.
                    while (i < _pts.Count())
                        yield return _pts[i++];
                }
            }
        }

    }
}

/*
 * Reduces the detail of part profiles. A profile can be replaced by its bounding rectangle.
 * Otherwise each figure contour's runs of consecutive line segments are replaced by fewer lines,
 * or by arcs, that stay within a flexure tolerance. The part-level Simplify clones the part,
 * simplifies its original profile and records the simplification kind on the clone. Arc fitting
 * uses a function stored through SetApproximateArcFunc; until one is stored, line runs simplified
 * by arcs produce no arcs. Objects that are not lines are passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Data.Approximation;

namespace SelroLia.Nesting.GeometricTools {
    public static class ProfileSimplifier {
        public enum Method {
            ByLines,
            ByArcs,
            ByRect
        };

        /// <summary>
        /// Maps each method to the part's simplification kind. Any unlisted value maps to None.
        /// </summary>
        static PartDefinition.Simplification Convert(Method m) {
            switch (m) {
                case Method.ByLines:
                    return PartDefinition.Simplification.Segments;
                case Method.ByArcs:
                    return PartDefinition.Simplification.Arcs;
                case Method.ByRect:
                    return PartDefinition.Simplification.Rect;
                default:
                    return PartDefinition.Simplification.None;
            }
        }

        /// Simplifies the part and applies new simplification to it.
        public static PartDefinition Simplify(PartDefinition part, Method method, double flexure = 0.0) {
            // Parts that cannot be simplified are still returned as a clone rather than the same
            // instance.
            if (!part.IsSimplifiable())
                return part.Clone();


            // Works from the part's original profile, not from whatever simplification the part
            // currently holds.
            Profile prof = Simplify(part.GetOriginalProfile(), method, flexure);
            PartDefinition loadedPart = part.Clone();
            loadedPart.SetSimplification(Convert(method), prof);
            return loadedPart;
        }

        public static Profile Simplify(Profile profile, Method method, double flexure) {
            if (profile == null)
                return null;

            // The result carries the source profile's area whichever method is used.
            Profile res = new(profile.Area, true);
            // The rectangle method ignores flexure and replaces all contours with one
            // bounding-rectangle contour.
            if (method == Method.ByRect) {
                Rect boundingRect = profile.GetBoundingRectangle();
                res.Contours.Add(new FigureContour(boundingRect));
                return res;
            }

            // A flexure of zero or less returns a plain clone without looking at the contours.
            if (flexure <= 0)
                return profile.Clone(true);
            // Only figure contours are simplified; other contour types are cloned as they are.
            foreach (Contour contour in profile.Contours) {
                if (contour is FigureContour)
                    res.AddContour(SimplifyContour(contour as FigureContour, flexure, method == Method.ByArcs));
                else
                    res.AddContour(contour.Clone());

            }
            return res;
        }

        static FigureContour SimplifyContour(FigureContour contour, double flexure, bool byArcs) {

            if (flexure <= 0)
                return contour.Clone() as FigureContour;
            var newVert = new List<ContourObject>();




            // The inner loop advances i across a run of lines, and then the non-line object at i
            // is appended. The outer ++ steps past it. For example, objects L,L,A,L give the run
            // [L,L], then A is appended, and then the run [L] is processed.
            for (int i = 0; i < contour.Objects.Count; i++) {
                var lineSequence = new List<ContourLine>();
                for (; i < contour.Objects.Count && contour.Objects[i] as ContourLine != null; ++i) {
                    lineSequence.Add(contour.Objects[i] as ContourLine);
                }
                if (lineSequence.Count > 0) {
                    if (byArcs)
                        newVert.AddRange(SimplifyPolylineWithArcs(lineSequence, flexure));
                    else
                        newVert.AddRange(SimplifyPolylineByLines(lineSequence, flexure));
                }
                // This guard prevents indexing past the end when a line run reaches the last
                // object.
                if (i < contour.Objects.Count && contour.Objects[i] as ContourLine == null) {
                    newVert.Add(contour.Objects[i]);
                }

            }
            FigureContour res = new FigureContour() {
                Objects = newVert
            };
            res.Orientation = contour.Orientation;
            return res;
        }

        /// <summary>
        /// Tolerance for matching arc endpoints.
        /// </summary>
        const double _eps = 1e-3;

        /// <summary>
        /// Tolerance for deciding whether a line run closes on itself.
        /// </summary>
        const double _eps1 = 1e-5;

        /// <summary>
        /// Works greedily. From an anchor vertex, the chord is extended to ever farther vertices
        /// until some vertex in between lies farther than flexure from the chord's line. The vertex
        /// just before that one is then kept and becomes the next anchor.
        /// </summary>
        static List<ContourLine> SimplifyPolylineByLines(List<ContourLine> lines, double flexure) {
            // Runs of one or two lines are returned unchanged.
            if (lines.Count <= 2)
                return lines;

            var vertecies = lines.Select<ContourLine, Point>(l => l.Begin).ToList();
            vertecies.Add(lines.Last().End);

            var vertex = new List<Point>();

            Func<Point, Point, Point, bool> fits = (A, B, T) => {
                // Gives the distance from T to the infinite line through A and B as sqrt(|AT|² −
                // (AT·AB)²/|AB|²). For A=(0,0), B=(4,0) and T=(2,1): 5 − 64/16 = 1, so the
                // distance is 1.
                double res = Math.Sqrt((T - A).GetSquare() - Math.Pow(Point.ScalarProduct(T - A, B - A), 2.0) / (B - A).GetSquare());
                return res <= flexure;
            };

            vertex.Add(vertecies[0]);

            for (int i = 0; i < vertecies.Count; i++) {
                Point A = vertecies[i];
                bool split = false;
                for (int j = i + 2; j < vertecies.Count; j++) {
                    Point B = vertecies[j];
                    bool FitsToSegment = true;
                    for (int k = i + 1; FitsToSegment && k < j; k++) {
                        FitsToSegment = FitsToSegment && fits(A, B, vertecies[k]);
                    }
                    if (!FitsToSegment) {
                        vertex.Add(vertecies[j - 1]);
                        // Setting i to j−2 makes the loop's i++ land on j−1, the vertex that was
                        // just kept, which becomes the new anchor.
                        i = j - 2;
                        split = true;
                        break;
                    }
                }
                // Every vertex after A fits the chord to the last vertex, which closes the run.
                if (!split)
                    break;
            }
            // The run's last vertex is always kept, so the simplified run ends where the original
            // run ended.
            vertex.Add(vertecies.Last());
            List<ContourLine> outLines = new List<ContourLine>(vertex.Count);
            for (int i = 0; i < vertex.Count - 1; i++) {
                outLines.Add(new ContourLine(vertex[i], vertex[i + 1]));
            }

            // If the run closes on itself and the last kept vertex is not already the first, the
            // closing edge from the last kept vertex back to the first is added.
            if (Point.AreNear(lines.Last().End, lines.First().Begin, _eps1) && !Point.AreNear(vertex.Last(), vertex.First(), _eps1)) {
                outLines.Add(new ContourLine(vertex.Last(), vertex.First()));
            }
            return outLines;
        }

        static List<ContourArc> SimplifyPolylineWithArcs(List<ContourLine> lines, double flexure) {
            if (_approximator == null)
                return new List<ContourArc>();

            // n lines give n+1 vertices, passed to the approximator as separate x and y arrays.
            double[] contourCoordinatesX = new double[lines.Count + 1];
            double[] contourCoordinatesY = new double[lines.Count + 1];
            for (int i = 0; i < lines.Count; i++) {
                contourCoordinatesX[i] = lines[i].Begin.X;
                contourCoordinatesY[i] = lines[i].Begin.Y;
            }
            contourCoordinatesX[lines.Count] = lines[lines.Count - 1].End.X;
            contourCoordinatesY[lines.Count] = lines[lines.Count - 1].End.Y;

            // The approximator returns a flat array of x,y pairs. Each three consecutive points
            // form one arc.
            var ins = _approximator(contourCoordinatesX, contourCoordinatesY, flexure);
            var pts = new List<Point>(ins.Count() / 2);
            for (int i = 0; i < ins.Count(); i += 2) {
                pts.Add(new Point(ins[i], ins[i + 1]));
            }

            Action<int, int> swap = (i, j) => {
                var tmp = pts[i].X;
                pts[i].X = pts[j].X;
                pts[j].X = tmp;

                tmp = pts[i].Y;
                pts[i].Y = pts[j].Y;
                pts[j].Y = tmp;
            };
            // If the first arc does not start at the run's first vertex (within 1e-3), its first
            // and third points are swapped to reverse it.
            if (!Point.AreNear(pts[0], new Point(contourCoordinatesX[0], contourCoordinatesY[0]), _eps)) {
                swap(0, 2);
            }


            var Res = new List<ContourArc>(pts.Count / 3) { new ContourArc(pts[0], pts[1], pts[2]) };
            for (int i = 3; i < pts.Count; i += 3) {
                // Each following arc is reversed the same way when its first point does not meet
                // the previous arc's end, so the arcs form a connected chain.
                if (!Point.AreNear(Res.Last().End, pts[i], _eps)) {
                    swap(i, i + 2);
                }

                Res.Add(new ContourArc(pts[i], pts[i + 1], pts[i + 2]));
            }
            return Res;
        }


        /// <summary>
        /// Static, so one approximation function is shared by all callers until it is replaced.
        /// </summary>
        static ArcApproximation _approximator;

        public static void SetApproximateArcFunc(ArcApproximation func) {
            _approximator = func;
        }
    }


}

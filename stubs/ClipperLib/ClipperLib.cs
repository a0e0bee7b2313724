// Stand-in for the Clipper 6 C# API (namespace ClipperLib), not the real library: only the members that
// GeometricTools calls, each handing on to Clipper2 (Clipper2Lib) and converting the types.
using System.Collections.Generic;
using System.Linq;
using C2 = Clipper2Lib;

namespace ClipperLib
{
    public enum ClipType { ctIntersection = 0, ctDifference = 2 }
    public enum PolyType { ptSubject = 0, ptClip = 1 }
    public enum PolyFillType { pftEvenOdd = 0, pftNonZero = 1 }
    public enum JoinType { jtRound = 1 }
    public enum EndType { etClosedPolygon = 0, etOpenRound = 4 }

    public struct IntPoint
    {
        public long X;
        public long Y;
        public IntPoint(long X, long Y) { this.X = X; this.Y = Y; }
    }

    public class PolyNode
    {
        internal List<PolyNode> m_Childs = new List<PolyNode>();
        public List<IntPoint> Contour { get; internal set; } = new List<IntPoint>();
        public List<PolyNode> Childs => m_Childs;
        public bool IsHole { get; internal set; }
    }

    public class PolyTree : PolyNode
    {
        internal void Fill(C2.PolyPath64 src, PolyNode dst)
        {
            dst.m_Childs.Clear();
            for (int i = 0; i < src.Count; i++)
            {
                var c = src[i];
                var node = new PolyNode { Contour = Conv.ToPath(c.Polygon), IsHole = c.IsHole };
                Fill(c, node);
                dst.m_Childs.Add(node);
            }
        }
    }

    internal static class Conv
    {
        public static C2.Path64 ToPath64(List<IntPoint> p)
        {
            var r = new C2.Path64(p.Count);
            foreach (var pt in p) r.Add(new C2.Point64(pt.X, pt.Y));
            return r;
        }
        public static C2.Paths64 ToPaths64(IEnumerable<List<IntPoint>> ps)
        {
            var r = new C2.Paths64();
            foreach (var p in ps) r.Add(ToPath64(p));
            return r;
        }
        public static List<IntPoint> ToPath(C2.Path64 p) => p.Select(pt => new IntPoint(pt.X, pt.Y)).ToList();
        public static List<List<IntPoint>> ToPaths(C2.Paths64 ps) => ps.Select(ToPath).ToList();
        public static C2.FillRule Fill(PolyFillType f) => f == PolyFillType.pftNonZero ? C2.FillRule.NonZero : C2.FillRule.EvenOdd;
        public static C2.ClipType Clip(ClipType c) => c == ClipType.ctDifference ? C2.ClipType.Difference : C2.ClipType.Intersection;
        public static C2.EndType End(EndType e) => e == EndType.etOpenRound ? C2.EndType.Round : C2.EndType.Polygon;
    }

    public class Clipper
    {
        public const int ioPreserveCollinear = 4;
        private readonly bool _preserveCollinear;
        private readonly C2.Paths64 _subj = new C2.Paths64(), _clip = new C2.Paths64(), _open = new C2.Paths64();

        public Clipper(int InitOptions = 0)
        {
            _preserveCollinear = (InitOptions & ioPreserveCollinear) != 0;
        }

        public bool AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed)
        {
            var paths = Conv.ToPaths64(ppg);
            (!closed ? _open : polyType == PolyType.ptSubject ? _subj : _clip).AddRange(paths);
            return true;
        }

        // Clipper2 takes one fill rule; when the two differ, each group is first resolved by its own rule.
        private C2.Clipper64 Prepare(PolyFillType subjFill, PolyFillType clipFill, out C2.FillRule rule)
        {
            C2.Paths64 subj = _subj, clip = _clip;
            rule = Conv.Fill(subjFill);
            if (subjFill != clipFill)
            {
                subj = Union(_subj, Conv.Fill(subjFill));
                clip = Union(_clip, Conv.Fill(clipFill));
                rule = C2.FillRule.NonZero;
            }
            var c = new C2.Clipper64 { PreserveCollinear = _preserveCollinear };
            c.AddSubject(subj);
            c.AddOpenSubject(_open);
            c.AddClip(clip);
            return c;
        }

        private C2.Paths64 Union(C2.Paths64 paths, C2.FillRule rule)
        {
            var c = new C2.Clipper64 { PreserveCollinear = _preserveCollinear };
            c.AddSubject(paths);
            var r = new C2.Paths64();
            c.Execute(C2.ClipType.Union, rule, r);
            return r;
        }

        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            var r = new C2.Paths64();
            // Open subjects are clipped too, but their results are dropped here. Clipper 6 throws
            // when open paths are executed into a path list instead of a PolyTree.
            bool ok = Prepare(subjFillType, clipFillType, out var rule).Execute(Conv.Clip(clipType), rule, r);
            solution.Clear();
            solution.AddRange(Conv.ToPaths(r));
            return ok;
        }

        public bool Execute(ClipType clipType, PolyTree polytree, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            var tree = new C2.PolyTree64();
            // Open results land in the discarded Paths64, so the tree holds only closed contours.
            // In Clipper 6 the PolyTree also lists open paths as children marked IsOpen.
            bool ok = Prepare(subjFillType, clipFillType, out var rule).Execute(Conv.Clip(clipType), rule, tree, new C2.Paths64());
            polytree.Fill(tree, polytree);
            return ok;
        }

        public static List<List<IntPoint>> SimplifyPolygons(List<List<IntPoint>> polys, PolyFillType fillType = PolyFillType.pftEvenOdd)
        {
            return Conv.ToPaths(C2.Clipper.Union(Conv.ToPaths64(polys), Conv.Fill(fillType)));
        }

        public static double Area(List<IntPoint> poly) => C2.Clipper.Area(Conv.ToPath64(poly));

        public static bool Orientation(List<IntPoint> poly) => C2.Clipper.IsPositive(Conv.ToPath64(poly));

        // Clipper 6 answers 0 = outside, 1 = inside, -1 = on the boundary.
        public static int PointInPolygon(IntPoint pt, List<IntPoint> path)
        {
            switch (C2.Clipper.PointInPolygon(new C2.Point64(pt.X, pt.Y), Conv.ToPath64(path)))
            {
                case C2.PointInPolygonResult.IsInside: return 1;
                case C2.PointInPolygonResult.IsOn: return -1;
                default: return 0;
            }
        }
    }

    public class ClipperOffset
    {
        private readonly C2.ClipperOffset _co;

        public ClipperOffset(double MiterLimit = 2.0, double ArcTolerance = 0.25)
        {
            _co = new C2.ClipperOffset(MiterLimit, ArcTolerance);
        }

        public void AddPath(List<IntPoint> path, JoinType joinType, EndType endType)
        {
            // joinType is ignored and round joins are always used, here and in AddPaths; Clipper 6
            // applies the join type it is given.
            _co.AddPath(Conv.ToPath64(path), C2.JoinType.Round, Conv.End(endType));
        }

        public void AddPaths(List<List<IntPoint>> paths, JoinType joinType, EndType endType)
        {
            _co.AddPaths(Conv.ToPaths64(paths), C2.JoinType.Round, Conv.End(endType));
        }

        public void Execute(ref List<List<IntPoint>> solution, double delta)
        {
            var r = new C2.Paths64();
            _co.Execute(delta, r);
            solution.Clear();
            solution.AddRange(Conv.ToPaths(r));
        }
    }
}

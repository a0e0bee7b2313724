/*
 * Models a straight cut between two points, stored with its endpoints ordered by coordinate. It
 * classifies cuts as horizontal or vertical within 1e-5 and lets overlapping cuts on the same line
 * be detected and merged.
 */
using System;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class LineCut
    {
        public LineCut()
        {
            Start = new Point();
            End = new Point();
            // -1 is the default cut index; the copy constructor also leaves it at -1 rather than
            // copying it.
            CutIndex = -1;
        }

        public LineCut(Point p1, Point p2)
            : this()
        {
            Start = new Point(p1);
            End = new Point(p2);
            // Swaps when either coordinate of Start is larger. For an axis-aligned cut this puts
            // the smaller coordinate first, so (5,2)-(1,2) is stored as (1,2)-(5,2); FromTo and
            // Merge rely on this order.
            if (Start.X > End.X || Start.Y > End.Y)
            {
                var t = Start;
                Start = End;
                End = t;
            }
        }

        public LineCut(LineCut cut)
            : this()
        {
            // A null source leaves both points at the origin.
            if (cut != null)
            {
                Start = new Point(cut.Start);
                End = new Point(cut.End);
                GroupCut = cut.GroupCut;
            }
        }

        public Point Start { get; set; }

        public Point End { get; set; }

        public bool GroupCut { get; set; }

        public int CutIndex { get; set; }

        /// <summary>
        /// A cut shorter than 1e-5 in both directions is neither vertical nor horizontal.
        /// </summary>
        public bool Vertical => Math.Abs(Start.X - End.X) < 1e-5 &&
                                Math.Abs(Start.Y - End.Y) >= 1e-5;

        public bool Horizontal => Math.Abs(Start.Y - End.Y) < 1e-5 &&
                                  Math.Abs(Start.X - End.X) >= 1e-5;

        public double Length => Point.DistanceBetween(Start, End);

        public Tuple<double, double> FromTo
        {
            get
            {
                // Every non-horizontal cut, including diagonal and zero-length ones, is measured
                // along Y.
                if (!Horizontal)
                {
                    return Tuple.Create(Start.Y, End.Y);
                }
                else
                {
                    return Tuple.Create(Start.X, End.X);
                }
            }
        }

        public override string ToString()
        {
            return Start + "-" + End;
        }

        public bool Intersects(LineCut cut)
        {
            if (cut == null)
            {
                return false;
            }

            if (this.Horizontal != cut.Horizontal)
            {
                return false;
            }

            // Marks are compared exactly, so cuts on lines differing by any amount, however small,
            // never intersect.
            if (this.Mark != cut.Mark)
            {
                return false;
            }

            var a = FromTo;
            var b = cut.FromTo;
            // Ranges that merely touch count as intersecting: (0,1)-(3,1) and (3,1)-(6,1) meet at
            // X = 3 and return true.
            if (a.Item2 < b.Item1)
            {
                return false;
            }

            if (a.Item1 > b.Item2)
            {
                return false;
            }

            return true;
        }

        public static LineCut Merge(LineCut c1, LineCut c2)
        {
            if (!c1.Intersects(c2))
            {
                return null;
            }

            // Takes the smallest start and largest end per coordinate. Example: (0,1)-(4,1) and
            // (2,1)-(6,1) give (0,1)-(6,1). The result has GroupCut false and CutIndex -1.
            Point start = new Point(Math.Min(c1.Start.X, c2.Start.X), Math.Min(c1.Start.Y, c2.Start.Y));
            Point end = new Point(Math.Max(c1.End.X, c2.End.X), Math.Max(c1.End.Y, c2.End.Y));

            return new LineCut(start, end);
        }

        private double Mark
        {
            get
            {
                // The coordinate that stays fixed along the cut: X for vertical cuts, Y for
                // horizontal ones.
                if (!Horizontal)
                {
                    return Start.X;
                }
                else
                {
                    return Start.Y;
                }
            }
        }
    }
}

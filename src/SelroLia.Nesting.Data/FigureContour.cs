/*
 * Represents a closed outline as an ordered chain of line and arc elements held in Objects, where
 * each element is expected to end where the next begins. The outline can be built from a circle, a
 * rectangle, a Rect or a vertex list. Bounding box, size and counts are derived from the element
 * list. Transforming in place or as a copy both reverse the chain under a mirroring
 * transformation. FixContourForAnyShape rebuilds the chain with large arcs split and near-zero
 * lines absorbed. The XmlInclude attributes let XmlSerializer write the two element subtypes
 * stored in the base-typed list.
 */
namespace SelroLia.Nesting.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    [Serializable]
    [XmlInclude(typeof(ContourLine))]
    [XmlInclude(typeof(ContourArc))]
    public class FigureContour : Contour
    {
        /// <summary>
        /// Set to true only by the RectangularContour constructor and carried over by doClone and
        /// doCopyAt; every other constructor and FixContourForAnyShape leave it false.
        /// </summary>
        private bool _isRectangle;
        public FigureContour()
        {
            // Every constructor chains here, so Objects is never null right after construction and
            // Add can be used at once.
            Objects = new List<ContourObject>();
        }

        public FigureContour(CircleContour circ)
            : this()
        {
            if (circ == null)
            {
                throw new ArgumentNullException("circ", "Null circular contour.");
            }

            Orientation = circ.Orientation;

            // Example: center (0,0) and radius 5 give p1 (0,5), p2 (-5,0), p3 (0,-5) and p4 (5,0).
            // The two arcs share p2 and p4, one passing the top point and the other the bottom
            // point.
            var p1 = circ.Center + new Point(0, circ.Radius);
            var p2 = circ.Center + new Point(-circ.Radius, 0);
            var p3 = circ.Center + new Point(0, -circ.Radius);
            var p4 = circ.Center + new Point(circ.Radius, 0);

            Objects = new List<ContourObject>
            {
                new ContourArc(p4, p1, p2),
                new ContourArc(p2, p3, p4)
            };
        }

        public FigureContour(RectangularContour rect)
            : this()
        {
            if (rect == null)
            {
                throw new ArgumentNullException("rect", "Null rectangular contour.");
            }

            Orientation = rect.Orientation;

            // The rectangle's own position is not used: the outline is placed with its corner at
            // the origin, width along X and length along Y. Example: width 4 and length 2 give
            // (0,0), (4,0), (4,2), (0,2).
            var p1 = new Point();
            var p2 = new Point(rect.Width, 0);
            var p3 = new Point(rect.Width, rect.Length);
            var p4 = new Point(0, rect.Length);

            var l1 = new ContourLine(p1, p2);
            var l2 = new ContourLine(p2, p3);
            var l3 = new ContourLine(p3, p4);
            var l4 = new ContourLine(p4, p1);

            Objects = new List<ContourObject> { l1, l2, l3, l4 };
            _isRectangle = true;
        }

        public FigureContour(Rect r)
            : this()
        {
            if (r == null)
            {
                throw new ArgumentNullException("r", "Null rectangular contour.");
            }

            // A Rect gives no orientation, so the outline is marked as an outer one.
            Orientation = OrientationType.Counterclockwise;

            // Unlike the RectangularContour constructor, this keeps the Rect's actual position and
            // runs bottom-left, bottom-right, top-right, top-left. _isRectangle stays false.
            var p1 = new Point(r.LeftBottom);
            var p2 = new Point(r.Right, r.Bottom);
            var p3 = new Point(r.RightTop);
            var p4 = new Point(r.Left, r.Top);

            var l1 = new ContourLine(p1, p2);
            var l2 = new ContourLine(p2, p3);
            var l3 = new ContourLine(p3, p4);
            var l4 = new ContourLine(p4, p1);

            Objects = new List<ContourObject> { l1, l2, l3, l4 };
        }

        public FigureContour(List<Point> vertices, OrientationType orientation)
            : this()
        {
            if (vertices == null)
            {
                throw new ArgumentNullException("vertices", "Null vertices list.");
            }

            if (vertices.Count < 3)
            {
                throw new ArgumentException("Too few vertices.", "vertices");
            }

            Orientation = orientation;
            // n vertices give n lines: the loop joins each neighbouring pair, and the line after
            // it closes the chain. Example: A, B, C give A-B, B-C, C-A. The orientation is taken
            // as given and is not checked against the vertex order.
            for (int i = 0; i < (vertices.Count - 1); i++)
            {
                Objects.Add(new ContourLine(vertices[i], vertices[i + 1]));
            }

            Objects.Add(new ContourLine(vertices[vertices.Count - 1], vertices[0]));
        }

        /// <summary>
        /// Получить ограничивающий прямоугольник
        /// </summary>
        public override Rect GetBoundingRectangle()
        {
            if (Objects == null || Objects.Count == 0)
            {
                return new Rect();
            }

            // Starts from the first element's box and merges every element's box into it, the
            // first one included; an empty outline yields a default Rect.
            var r = new Rect(Objects[0].GetBoundingRectangle());
            foreach (var o in Objects)
            {
                r.MergeWith(o.GetBoundingRectangle());
            }

            return r;
        }

        /// <summary>
        /// Получить количество вершин контура
        /// </summary>
        public override int GetVerticesCount()
        {
            // Equals the element count, because each element of a closed chain contributes one
            // start vertex.
            return Objects.Count;
        }

        public override int GetElementsCount()
        {
            return Objects.Count;
        }

        /// <summary>
        /// Определить, является ли контур прямоугольником
        /// </summary>
        public override bool IsRectangle()
        {
            // Reports only the stored flag and does no geometric test, so a four-line outline
            // built from a Rect or from vertices returns false.
            return _isRectangle;
        }

        /// <summary>
        /// Получить габариты фигуры
        /// </summary>
        public override Size GetSize()
        {
            return GetBoundingRectangle().GetSize();
        }

        public bool IsClosed()
        {
            // First and Last throw InvalidOperationException on an empty list. Otherwise the
            // outline counts as closed when the chain's start and end points are within 1e-3 of
            // each other.
            var first = Objects.First();
            var last = Objects.Last();
            return Point.AreNear(first.Begin, last.End, 1e-3);
        }

        public List<ContourObject> Objects { get; set; }

        protected override void doApply(Transformation tr)
        {
            if (tr == null)
            {
                return;
            }

            // A mirroring transformation turns the traversal sense. Swapping each element and then
            // reversing the list keeps the chain continuous and makes it run the original way
            // round again, so the Orientation left unchanged here still matches.
            bool inverse = tr.IsImproper();
            foreach (ContourObject c in Objects)
            {
                c.Apply(tr);
                if (inverse)
                {
                    c.SwapDirection();
                }
            }

            if (inverse)
            {
                Objects.Reverse();
            }
        }

        /// <summary>
        /// Builds new elements from transformed points instead of cloning and applying. An arc's
        /// radius is multiplied by the transformation's scale,
        /// and a mirroring transformation turns its sense of rotation.
        /// </summary>
        protected override Contour doCopyAt(Transformation tr)
        {
            if (tr == null)
            {
                return Clone();
            }

            bool inverse = tr.IsImproper();
            // The result starts with an empty list; its Orientation is not set here.
            var result = new FigureContour { _isRectangle = _isRectangle };
            foreach (ContourObject c in Objects)
            {
                ContourObject to = null;
                var cl = c as ContourLine;
                if (cl != null)
                {
                    to = new ContourLine(tr.Apply(cl.Begin), tr.Apply(cl.End));
                }
                else
                {
                    var ca = c as ContourArc;
                    if (ca != null)
                    {
                        to = new ContourArc(tr.Apply(ca.Begin), tr.Apply(ca.End), tr.Apply(ca.Center),
                            ca.Radius*tr.GetScale(), ca.Ccw != inverse);
                    }
                    else
                    {
                        // Elements that are neither lines nor arcs are dropped from the copy.
                        continue;
                    }
                }

                // Same direction swap and list reversal as in doApply, for the same reason. For
                // arcs, Ccw != inverse above keeps Ccw when inverse is false and negates it when
                // inverse is true.
                if (inverse)
                {
                    to.SwapDirection();
                }

                result.Objects.Add(to);
            }

            if (inverse)
            {
                result.Objects.Reverse();
            }

            return result;
        }

        internal static bool Compare(FigureContour f1, FigureContour f2, double tolerance)
        {
            if (f1 == null || f2 == null)
            {
                return false;
            }

            if (f1.GetElementsCount() != f2.GetElementsCount())
            {
                return false;
            }

            // Elements are matched by position and type, so the same shape whose chain starts at a
            // different element, or with a line in place of an arc, compares as unequal.
            for (int i = 0; i < f1.GetElementsCount(); i++)
            {
                var o1 = f1.Objects[i];
                var o2 = f2.Objects[i];

                if (o1 is ContourLine && o2 is ContourLine)
                {
                    if (!ContourLine.Compare(o1 as ContourLine, o2 as ContourLine, tolerance))
                    {
                        return false;
                    }
                }
                else if (o1 is ContourArc && o2 is ContourArc)
                {
                    if (!ContourArc.Compare(o1 as ContourArc, o2 as ContourArc, tolerance))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The clone gets deep copies of the elements and the rectangle flag; Orientation is copied
        /// by the base class.
        /// </summary>
        protected override Contour doClone()
        {
            var cl = new FigureContour { _isRectangle = _isRectangle };

            foreach (var o in Objects)
            {
                cl.Objects.Add(o.Clone());
            }

            return cl;
        }

        public override Contour FixContourForAnyShape()
        {
            // The result copies Orientation but not the rectangle flag.
            FigureContour cl = new FigureContour { Orientation = Orientation };

            for (int i = 0; i < Objects.Count; i++)
            {
                if (Objects[i] is ContourArc)
                {
                    ContourArc arc = Objects[i] as ContourArc;
                    // Arcs of a half turn or more are subdivided once and each part again, giving
                    // four pieces. Arcs of a quarter turn up to a half turn give two pieces.
                    // Example: each half-circle from the circle constructor, of angle π, becomes
                    // four elements.
                    if (Math.Abs(arc.Angle) >= Math.PI)
                    {
                        var splitted = arc.GetSubdivision();
                        var subSplitted1 = splitted.Item1.GetSubdivision();
                        var subSplitted2 = splitted.Item2.GetSubdivision();
                        cl.Objects.Add(subSplitted1.Item1);
                        cl.Objects.Add(subSplitted1.Item2);
                        cl.Objects.Add(subSplitted2.Item1);
                        cl.Objects.Add(subSplitted2.Item2);
                    }
                    else if (Math.Abs(arc.Angle) >= Math.PI / 2)
                    {
                        var splitted = arc.GetSubdivision();
                        cl.Objects.Add(splitted.Item1);
                        cl.Objects.Add(splitted.Item2);
                    }
                    else
                    {
                        cl.Objects.Add(arc.Clone());
                    }
                }
                else if (i != 0 && Objects[i].Begin.DistanceTo(Objects[i].End) <= 1.1 * 10e-5)
                {
                    // A non-arc element whose length is at most 1.1 * 10e-5 (that is, 1.1e-4) is
                    // not copied. Instead, the previous new element is stretched to its end so the
                    // chain stays connected. The condition i != 0 ensures cl already holds an
                    // element.
                    cl.Objects.Last().End = Objects[i].End;
                }
                else
                {
                    cl.Objects.Add(Objects[i].Clone());
                }
            }
            var first = cl.Objects.First();
            // A short element at index 0 could not be absorbed in the loop, so here the second
            // element's start is pulled back to it and the short one removed. With an empty
            // Objects list, First throws.
            if (cl.Objects.Count >= 2 && first.Begin.DistanceTo(first.End) <= 1.1 * 10e-5)
            {
                cl.Objects.Skip(1).First().Begin = first.Begin;
                cl.Objects.RemoveAt(0);
            }

            return cl;
        }
    }
}

/*
 * Translates between nesting geometry and Clipper integer paths. Coordinates are multiplied by
 * 10^Tolerance and rounded to long, then divided by the same factor on the way back, so both
 * directions must run under the same Tolerance; areas are divided by the squared factor. Lines
 * contribute their start points, while circles and arcs are sampled into chords whose sag is
 * PresentationAccuracy. Clipper paths come back as FigureContours, either flat or grouped from a
 * PolyTree into outer contours with their holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.GeometricTools
{
	internal static class ClipperLibConverter
	{
        /// <summary>
        /// Number of decimal places kept; the default of 8 gives a scale of 100000000.
        /// </summary>
        public static int Tolerance = 8;
        /// <summary>
        /// Largest gap, in model units, allowed between a sampled curve and its chords.
        /// </summary>
        public static double PresentationAccuracy = 0.001;
        /// <summary>
        /// When true, counterclockwise contours are sampled on an enlarged radius so the polygon
        /// encloses the true circle or arc.
        /// </summary>
        public static bool StrictlyIncludeCircles = false;
        public static double ClipperLibScale
        {
            get
            {
                return Math.Pow(10, Tolerance);
            }
        }

        public static Profile ConvertClipperPolygons(this List<List<IntPoint>> polys)
		{
			var profile = new Profile(false);

			foreach(var p in polys)
			{
				profile.AddContour(p.ConvertClipperPolygon());
			}
        
			return profile;
		}

		public static long ConvertValue(this double value)
		{			
            // Rounds to Tolerance decimals and then scales, so 1.5 becomes 150000000 at Tolerance
            // 8; Convert.ToInt64 throws OverflowException beyond about 9.2e10 model units at that
            // scale.
            return Convert.ToInt64(Math.Round(value, Tolerance) *ClipperLibScale);
		}

		public static double ConvertAreaValue(this double value)
		{
			
            // Areas scale by the factor squared: a 2 by 3 rectangle measures 6e16 in Clipper units
            // and is returned as 6.
            return value/(ClipperLibScale  * ClipperLibScale);
		}

		public static List<List<IntPoint>> ConvertNestingProfile(this Profile A)
		{
			if (A == null)
				return null;

			// Each contour becomes one path, and contour types other than figure, circle or
			// rectangle throw.
			return A.Contours.Select(x => x.ConvertNestingContour()).ToList();
        }

		public static List<IntPoint> ConvertNestingPolygon(this IEnumerable<Point> vertices)
		{
			return vertices.Select(x => x.ConvertToClipperPoint()).ToList();
		}

		/// <summary>
		/// Builds one profile per outer contour together with its direct hole children and sets its
		/// Area from the signed sum.
		/// </summary>
		public static List<Profile> ConvertClipperPolyTree(this PolyTree tree, double? filterByArea = null)
		{
			List<Profile> list = new List<Profile>();

			List<PolyNode> currentLayer = new List<PolyNode>(tree.Childs);

			Func<List<PolyNode>, List<PolyNode>> TransitToNextLayer = layer => {
				List<PolyNode> nextLayer = new List<PolyNode>();
				foreach (var poly in layer)
				{
					nextLayer.AddRange(poly.Childs);
				}
				return nextLayer;
			};

			while (currentLayer.Count > 0)
			{
				foreach (var poly in currentLayer)
				{
					var profile = new Profile(false);
					double sumArea = 0;
					// !IsHole labels outer contours counterclockwise and holes clockwise, whatever
					// their vertex order; Clipper's signed areas differ in sign for the two, so a
					// 10 by 10 outer with a 2 by 2 hole sums to 96.
					AddPolygon(profile, poly.Contour, !poly.IsHole, ref sumArea);

					foreach (var poly2 in poly.Childs)
						AddPolygon(profile, poly2.Contour, !poly2.IsHole, ref sumArea);

					// The test is strict, so a piece of exactly filterByArea is dropped, and a
					// dropped profile does not stop the islands nested in its holes from being
					// visited.
					if (!filterByArea.HasValue || sumArea > filterByArea.Value)
                    {
                        profile.Area = sumArea;
                        list.Add(profile);
                    }
				}
				// Moves two levels down, from outer contours past their holes to the islands
				// inside those holes, which become profiles of their own.
				currentLayer = TransitToNextLayer(TransitToNextLayer(currentLayer));
			}

			// Discards profiles whose contours were all removed by AddPolygon's element filter.
			return list.Where(profile => profile.Contours.Count > 0).ToList();
		}

		private static void AddPolygon(Profile profile, List<IntPoint> clipperPolygon, bool orientation, ref double sumArea)
		{
			// The area is added before the filter below runs, so a contour that the filter then
			// removes still counts toward sumArea.
			var area = Clipper.Area(clipperPolygon).ConvertAreaValue();
			profile.AddContour(clipperPolygon.ConvertClipperPolygon(orientation));
			sumArea += area;

			// Removes figure contours with fewer than three elements, and the whole list is
			// filtered again after each addition.
			profile.Contours = profile.Contours.Where(contour => !(contour is FigureContour) || contour.GetElementsCount() >= 3).ToList();
        }

		public static List<IntPoint> ConvertPolyline(IEnumerable<Point> vertices)
		{
			return vertices.Select(x => x.ConvertToClipperPoint()).ToList();
		}

		public static FigureContour ConvertClipperPolygon(this List<IntPoint> poly)
		{
			return new FigureContour(poly.Select(x => x.ConvertToNestingPoint()).ToList(),
                Clipper.Orientation(poly) ? Contour.OrientationType.Counterclockwise : Contour.OrientationType.Clockwise);
		}

        public static List<IntPoint> ConvertNestingContour(this Contour C)
        {
            if (C is FigureContour)
                return (C as FigureContour).ConvertFigureContour();
            if (C is CircleContour)
                return (C as CircleContour).ConvertCircularContour();
            if (C is RectangularContour)
                return (C as RectangularContour).ConvertRectangularContour();

            throw new ArgumentException("Unrecognized contour type.");
        }

		public static IntPoint ConvertToClipperPoint(this Point P)
		{
            return new IntPoint( P.X.ConvertValue(),  P.Y.ConvertValue());
		}

		private static Point ConvertToNestingPoint(this IntPoint clipperPoint)
		{
            // Divides by the current scale, so a point must be converted back under the same
            // Tolerance it was scaled with.
            return new Point( clipperPoint.X / ClipperLibScale, clipperPoint.Y / ClipperLibScale);
		}

		private static FigureContour ConvertClipperPolygon(this List<IntPoint> poly, bool orientation)
		{
			return new FigureContour(poly.Select(x => x.ConvertToNestingPoint()).ToList(),
				orientation ? Contour.OrientationType.Counterclockwise : Contour.OrientationType.Clockwise);
		}
		
        /// <summary>
        /// Builds the rectangle at the origin with Width along X and Length along Y: for 2 by 3 the
        /// counterclockwise order is (0,0), (2,0), (2,3), (0,3), and the other branch visits the
        /// same corners in reverse.
        /// </summary>
        private static List<IntPoint> ConvertRectangularContour(this RectangularContour R)
        {
            List<IntPoint> vertices = new List<IntPoint>(4);
            if (R.Orientation == Contour.OrientationType.Counterclockwise)
            {
                vertices.Add(new Point().ConvertToClipperPoint());
                vertices.Add(new Point(R.Width, 0).ConvertToClipperPoint());
                vertices.Add(new Point(R.Width, R.Length).ConvertToClipperPoint());
                vertices.Add(new Point(0, R.Length).ConvertToClipperPoint());
            }
            else
            {
                vertices.Add(new Point().ConvertToClipperPoint());
                vertices.Add(new Point(0, R.Length).ConvertToClipperPoint());
                vertices.Add(new Point(R.Width, R.Length).ConvertToClipperPoint());
                vertices.Add(new Point(R.Width, 0).ConvertToClipperPoint());
            }
            return vertices;
        }

        private static List<IntPoint> ConvertCircularContour(this CircleContour C)
        {
            if (C == null || PresentationAccuracy <= 0)
                return null;

            // The step gives each chord a sag of PresentationAccuracy: radius 1 with accuracy
            // 0.001 gives acos(0.999) ≈ 0.0447, a step of about 0.0894 rad, and 71 vertices.
            double angularStep = 2 * Math.Acos(1 - PresentationAccuracy / C.Radius);

            // Because cos(step/2) equals 1 - accuracy/radius, the enlarged radius times
            // cos(step/2) equals the true radius, so the chords just touch the circle; clockwise
            // contours keep the plain radius.
            double radius = StrictlyIncludeCircles && C.Orientation == Contour.OrientationType.Counterclockwise
                ? C.Radius + (PresentationAccuracy / (Math.Cos(angularStep / 2)))
                : C.Radius;

            // The capacity is 2π/step rounded, plus one, which is 71 in the example above.
            List<IntPoint> vertices = new List<IntPoint>(Convert.ToInt32(2 * Math.PI / angularStep)+1);
            if (C.Orientation == Contour.OrientationType.Counterclockwise)
            {
                for (double phase = 0; phase < 2 * Math.PI; phase += angularStep)
                {
                    vertices.Add((C.Center + radius * Point.Dir(phase)).ConvertToClipperPoint());
                }
            }
            else
            {
                // Clockwise contours walk the phase downward so that the vertices come out in
                // clockwise order.
                for (double phase = 0; phase > -2 * Math.PI; phase -= angularStep)
                {
                    vertices.Add((C.Center + radius * Point.Dir(phase)).ConvertToClipperPoint());
                }
            }
            return vertices;
        }

        private static List<IntPoint> ConvertFigureContour(this FigureContour C)
        {
            if (C == null)
                return null;

            List<IntPoint> vertices = new List<IntPoint>();
            foreach (var element in C.Objects)
            {
                if (element is ContourLine)
                {
                    // A line contributes only its start point.
                    vertices.Add(element.Begin.ConvertToClipperPoint());
                }
                else if (element is ContourArc)
                {
                    ContourArc arc = element as ContourArc;
                    double angularStep = 2 * Math.Acos(1 - PresentationAccuracy / arc.Radius);

                    // The enlargement follows the contour's orientation, not the arc's own
                    // direction.
                    double radius = StrictlyIncludeCircles && C.Orientation == Contour.OrientationType.Counterclockwise
                    ? arc.Radius + (PresentationAccuracy / (Math.Cos(angularStep / 2)))
                    : arc.Radius;

                    if (arc.Ccw)
                    {
                        double phase = arc.BeginPhase();
                        // Sampling starts at the arc's begin phase and stops before reaching
                        // Angle, so the arc's end point is not added.
                        for (double deltaPhase = 0; deltaPhase < arc.Angle; deltaPhase += angularStep)
                        {
                            vertices.Add((arc.Center + radius * Point.Dir(phase + deltaPhase)).ConvertToClipperPoint());
                        }
                    }
                    else
                    {
                        double phase = arc.BeginPhase();
                        // Clockwise arcs step the phase down, so this loop runs only while Angle
                        // is negative.
                        for (double deltaPhase = 0; deltaPhase > arc.Angle; deltaPhase -= angularStep)
                        {
                            vertices.Add((arc.Center + radius * Point.Dir(phase + deltaPhase)).ConvertToClipperPoint());
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("Unrecognized contour element.");
                }
            }

            bool expectedPolyOrientation = C.Orientation == Contour.OrientationType.Counterclockwise;
            // Sampled vertices that wind against the contour's declared orientation are reversed
            // to match it.
            if (Clipper.Orientation(vertices) != expectedPolyOrientation)
                vertices.Reverse();
            return vertices;
        }
	}
}

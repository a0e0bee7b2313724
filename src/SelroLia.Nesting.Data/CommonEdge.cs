/*
 * Builds one segment from the endpoints of two segments by taking the middle two of the four X
 * values and the middle two of the four Y values. The first segment's slope decides how those X
 * and Y values are paired.
 */
using System;
using System.Linq;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class CommonEdge
	{
		public EdgeSegment Segment { get; set; }
		
		public CommonEdge()
		{
			Segment = new EdgeSegment();
		}

		public CommonEdge(EdgeSegment firstEdgeSegment, EdgeSegment secondEdgeSegment)
		{
            // Определение возрастания
		    bool isPositive = (firstEdgeSegment.End.Y - firstEdgeSegment.Start.Y) / (firstEdgeSegment.End.X - firstEdgeSegment.Start.X) > 0;


            // Создаем центральный двойной отрезок
            var tempXVertList = new[] { firstEdgeSegment.Start.X, firstEdgeSegment.End.X, secondEdgeSegment.Start.X, secondEdgeSegment.End.X }.ToList();
            var tmpYVertList = new[] { firstEdgeSegment.Start.Y, firstEdgeSegment.End.Y, secondEdgeSegment.Start.Y, secondEdgeSegment.End.Y }.ToList();
            tempXVertList.Sort();
            tmpYVertList.Sort();

            // Indices 1 and 2 are the inner values of the four sorted ones: (0,0)-(4,4) with
            // (2,2)-(6,6) gives (2,2)-(4,4). A decreasing slope swaps the two Y values.
            Point point0 = new Point(tempXVertList[1], isPositive ? tmpYVertList[1] : tmpYVertList[2]);
            Point point1 = new Point(tempXVertList[2], isPositive ? tmpYVertList[2] : tmpYVertList[1]);
            Segment = new EdgeSegment(point0, point1);
		}

		[Serializable]
		public class EdgeSegment
		{
			public Point Start { get; set; }
			public Point End { get; set; }

			public EdgeSegment()
			{
				Start = new Point();
				End = new Point();
			}
			public EdgeSegment(Point p1, Point p2)
			{
				Start = new Point(p1);
				End = new Point(p2);
			}
		}
	}
}

// Stand-in for the CAD host's API (not the real thing): drawing value types, colours and units.
namespace SelroLia.Drawing
{
	public struct Point
	{
		public Point(double x, double y) => (X, Y) = (x, y);

		public double X { get; set; }
		public double Y { get; set; }
	}

	public struct Rectangle
	{
		public Rectangle(double left, double bottom, double right, double top) => (Left, Bottom, Right, Top) = (left, bottom, right, top);

		public double Left { get; set; }
		public double Bottom { get; set; }
		public double Right { get; set; }
		public double Top { get; set; }
		public double Width => Right - Left;
		public double Height => Top - Bottom;
	}

	public static class StandardColors
	{
		static readonly System.Drawing.Color[] _palette =
		{
			System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.Green, System.Drawing.Color.Blue,
			System.Drawing.Color.Yellow, System.Drawing.Color.Magenta, System.Drawing.Color.Cyan, System.Drawing.Color.White
		};

		/// <summary>0..7 pick the standard palette; any other value holds an RGB colour shifted left by 8 bits.</summary>
		public static System.Drawing.Color ColorFromIndex(int index)
		{
			if (index >= 0 && index < _palette.Length)
				return _palette[index];
			uint rgb = (uint)index >> 8;
			return System.Drawing.Color.FromArgb(255, (int)(rgb >> 16) & 0xFF, (int)(rgb >> 8) & 0xFF, (int)rgb & 0xFF);
		}
	}
}

namespace SelroLia.Configuration
{
	public enum Units { Millimeter, Centimeter, Meter, Inch, Feet, User }
}

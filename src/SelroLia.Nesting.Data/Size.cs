/*
 * Mutable width-and-height pair, as returned by Rect.GetSize and contour GetSize.
 */
using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Width along X and Height along Y.
    /// </summary>
    [Serializable]
    public class Size
    {
        public Size() { }

        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public override string ToString()
        {
            // Shows at most two decimals, so 12.5 by 8 prints as 12.5x8.
            return String.Format("{0:0.##}x{1:0.##}", Width, Height);
        }
    }
}

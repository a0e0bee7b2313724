using System;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Colour of a part or an auxiliary object, kept as a 24-bit RGB value so it can be saved.
    /// </summary>
    [Serializable]
    public class PartColor
    {
        /// <summary>
        /// Indexes of the CAD page's standard colours.
        /// </summary>
        public enum KnownColors
        {
            Black,
            Red,
            Green,
            Blue,
            Yellow,
            Magenta,
            Cyan,
            White
        }

        public PartColor() { }

        public PartColor(System.Drawing.Color color)
        {
            RGB = color.ToArgb() & 0xFFFFFF;
        }

        /// <summary>
        /// Red in bits 16-23, green in bits 8-15, blue in bits 0-7.
        /// </summary>
        public int RGB { get; set; }

        public System.Drawing.Color GetSystemColor()
        {
            return System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(RGB));
        }

        public static PartColor Black() { return new PartColor(System.Drawing.Color.Black); }
        public static PartColor Red() { return new PartColor(System.Drawing.Color.Red); }
        public static PartColor Green() { return new PartColor(System.Drawing.Color.Green); }
    }
}

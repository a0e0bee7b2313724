/*
 * Holds a page's rectangle, units and scale; the scale is 1.0 unless set.
 */
using SelroLia.Drawing;

namespace SelroLia.Nesting.CAD
{
    using Configuration = global::SelroLia.Configuration;


    internal class PageSettings
    {
        public Rectangle Rectangle { get; set; }
        public Configuration.Units Units { get; set; }

        public double Scale { get; set; } = 1.0;
    }

}

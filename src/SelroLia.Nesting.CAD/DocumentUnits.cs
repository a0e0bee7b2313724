/*
 * Maps a page's paper measure to the nesting library's Units, either for a given page or for a
 * document's active page. Both methods use the same table: centimetre, foot, inch, metre and
 * millimetre map to their counterparts, while User and any other measure fall back to millimetres.
 */
using SelroLia.Model;

namespace SelroLia.Nesting.CAD
{
    using Nesting.Data;

    using SelroLia.Configuration;

    internal class DocumentUnits
    {

        public static SelroLia.Nesting.Data.Units GetPageUnits(Page page)
        {

            // A null page yields null rather than a default unit.
            if (page == null)
            {
                return null;
            }


            switch (page.Properties.Paper.Measure)
            {
                case SelroLia.Configuration.Units.Centimeter: return SelroLia.Nesting.Data.Units.cm();
                case SelroLia.Configuration.Units.Feet: return SelroLia.Nesting.Data.Units.ft();
                case SelroLia.Configuration.Units.Inch: return SelroLia.Nesting.Data.Units.inch();
                case SelroLia.Configuration.Units.Meter: return SelroLia.Nesting.Data.Units.m();
                case SelroLia.Configuration.Units.Millimeter: return SelroLia.Nesting.Data.Units.mm();
                case SelroLia.Configuration.Units.User: return SelroLia.Nesting.Data.Units.mm();
                default: return SelroLia.Nesting.Data.Units.mm();
            }
        }

        public static SelroLia.Nesting.Data.Units GetDocumentUnits(Document doc)
        {
            // A null document likewise yields null.
            if (doc == null)
            {
                return null;
            }

            var activePage = doc.ActivePage;
            // Without an active page, the first page returned by GetPages is used; the loop breaks
            // after a single item.
            if (activePage == null)
            {
                foreach (var page in doc.GetPages())
                {
                    activePage = page;
                    break;
                }
            }

            switch (activePage.Properties.Paper.Measure)
            {
                case SelroLia.Configuration.Units.Centimeter: return SelroLia.Nesting.Data.Units.cm();
                case SelroLia.Configuration.Units.Feet: return SelroLia.Nesting.Data.Units.ft();
                case SelroLia.Configuration.Units.Inch: return SelroLia.Nesting.Data.Units.inch();
                case SelroLia.Configuration.Units.Meter: return SelroLia.Nesting.Data.Units.m();
                case SelroLia.Configuration.Units.Millimeter: return SelroLia.Nesting.Data.Units.mm();
                case SelroLia.Configuration.Units.User: return SelroLia.Nesting.Data.Units.mm();
                default: return SelroLia.Nesting.Data.Units.mm();
            }
        }
    }
}

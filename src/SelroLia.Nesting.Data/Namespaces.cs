// Names that other parts import with a using directive but take nothing from.
namespace SelroLia.Nesting.Data
{
    public static class SelroLiaDataUtils { }
}

namespace SelroLia.Nesting.Data.CAD
{
    internal static class NamespaceHolder { }
}

namespace SelroLia.Nesting.Data.StockMaterial
{
    internal static class NamespaceHolder { }
}

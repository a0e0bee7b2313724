/*
 * Enumerates the three cutting modes a nesting project can use.
 */
namespace SelroLia.Nesting.Data
{
    [System.Serializable]
    public enum ProjectNestingType
    {
        GuillotineCutting,
        FigureCutting,
        LinearCutting
    }
}

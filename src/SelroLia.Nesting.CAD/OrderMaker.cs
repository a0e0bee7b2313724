using SelroLia.Model;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Builds nesting projects from the nesting product structure of a drawing (an order).
    /// </summary>
    public static class OrderMaker
    {
        /// <summary>
        /// Three slots: figure, guillotine and linear. The project made from the drawing goes into
        /// the slot of its type; the others stay null.
        /// </summary>
        public static Project[] CreateMultipleProjectsFromOrder(Document doc, bool combineIdenticalParts)
        {
            var projects = new Project[3];
            Project project = ProductStructureProject.Create(doc, combineIdenticalParts);
            if (project != null)
                projects[project.IsFigureType() ? 0 : project.IsGuillotineType() ? 1 : 2] = project;
            return projects;
        }

        /// <summary>
        /// The type the drawing's parts call for; figure nesting when it has none.
        /// </summary>
        public static ProjectNestingType GetDefaultNestingType(Document doc)
        {
            return ProductStructureProject.Create(doc, true)?.ProjectType ?? ProjectNestingType.FigureCutting;
        }
    }
}

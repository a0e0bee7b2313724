/*
 * Builds the leftover regions of one sheet layout. Each placed part's profile is subtracted from
 * the sheet profile with an offset set by the cutter diameter, and each remaining piece is
 * simplified and wrapped as a SheetFigureRest with its area, the sheet material and the project's
 * minimal rest area. With null arguments, or with CalculateRests turned off, FigureRests is left
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;

namespace SelroLia.Nesting.Core
{
    public static class CalculateFigureRest
    {
        public static void Calc(Project project, SheetLayout layout)
        {
            if (project == null || layout == null)
            {
                return;
            }

            if (!project.FigureParams.CalculateRests)
            {
                return;
            }

            // Part profiles are taken at the sheet's lower-left corner, whereas
            // CalculateIntersections takes them at (0, 0).
            Point origin = layout.Sheet.GetBoundingRectangle().LeftBottom;
            List<Profile> parts4rests = layout.PartPositions.Select(x => x.ProfileAtPosition(origin, false, true)).ToList();
            // Each remaining piece is simplified by lines with a tolerance of 0.001 before its
            // area is calculated.
            layout.FigureRests = BooleanOperation.DifferenceWithOffsetOfSubtraction(
                layout.Sheet.GetProfile(), 
                parts4rests, 
                project.FigureParams.GetCutterDiameter())
                .Select(x => ProfileSimplifier.Simplify(x, ProfileSimplifier.Method.ByLines, 0.001))
                .Select(x => new SheetFigureRest(x, Area.Calculate(x), layout.SheetMaterial, project.FigureParams.RestMinimalArea)).ToList();
        }
    }
}

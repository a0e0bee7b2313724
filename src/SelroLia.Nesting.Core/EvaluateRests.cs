/*
 * Flags each rest in every result of a project as business waste or not by comparing its size with
 * the project's threshold. Figure rests are compared by area, and guillotine or linear rests by a
 * size taken from their rectangle. The flags are overwritten each time, so rerunning after a
 * threshold change updates them.
 */
using System;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    public static class EvaluateRests
    {
        /// <summary>
        /// The test is inclusive: an area of 500 with RestMinimalArea 500 is business waste. This
        /// method does not check the project type.
        /// </summary>
        public static void EvaluateFigureRests(Project project)
        {
            if (project == null)
            {
                return;
            }

            foreach (NestingResult result in project.Results)
            {
                // FigureRests stays null on layouts calculated without rests.
                foreach (SheetLayout layout in result.Layouts.Where(x => x.FigureRests != null))
                {
                    foreach (SheetFigureRest rest in layout.FigureRests)
                    {
                        rest.BusinessWaste = (rest.Area >= project.FigureParams.RestMinimalArea);
                    }
                }
            }
        }

        public static void EvaluateGuillotineRests(Project project)
        {
            if (project == null)
            {
                return;
            }

            // Projects of any other type leave all flags untouched.
            if (!project.IsGuillotineType() && !project.IsLinearType())
            {
                return;
            }

            foreach (NestingResult result in project.Results)
            {
                foreach (SheetLayout layout in result.Layouts)
                {
                    foreach (SheetRest rest in layout.Rests)
                    {
                        // Linear projects use the rectangle width and guillotine projects use the
                        // shorter side; a 1200 × 300 rest gives 300, which counts as waste against
                        // a minimum of 250.
                        double restSize = 0.0;
                        if (project.IsLinearType())
                        {
                            restSize = rest.Rectangle.Width;
                        }
                        if (project.IsGuillotineType())
                        {
                            restSize = Math.Min(rest.Rectangle.Width, rest.Rectangle.Height);
                        }
                        rest.BusinessWaste = (restSize >= project.GuillotineParams.MinBusinessWasteSize);
                    }
                }
            }
        }
    }
}

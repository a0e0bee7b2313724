/*
 * Exercises the nesting core directly on part and sheet definitions: the linear bar packer, the
 * rectangle packer with defects and rotation limits, moving parts onto rests, adding cuts, and
 * marking rests as business waste. Numbered gives parts the ids 1, 2, … before packing. Each test
 * either packs and checks placements, cuts and totals, or builds a SheetLayout and project by hand
 * and runs EvaluateRests on it. The tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.Core
{
    public class PackerTests
    {
        /// <summary>
        /// Sets the ids in place, in argument order starting at 1, and returns the same definitions
        /// as a list.
        /// </summary>
        static List<PartDefinition> Numbered(params PartDefinition[] parts)
        {
            for (int i = 0; i < parts.Length; i++)
                parts[i].ID = i + 1;
            return parts.ToList();
        }

        [Fact]
        public void LinearPackerCutsPartsFromBarsWithGapAndOffset()
        {
            var parts = Numbered(PartDefinition.CreateLinearPart("a", 300, 3), PartDefinition.CreateLinearPart("b", 450, 1));
            parts[1].CountToStock = 1;
            var bars = new List<SheetDefinition> { RectangularSheet.CreateLinearSheet("bar", "", "", 1000, 3) };
            bars[0].ID = 1;
            // Bars are 1000 long, with an offset of 5 kept at each end and a gap of 10 between
            // pieces.
            var result = LinearPacker.Pack(parts, bars, new GuillotineNestingParameters { Gap = 10, Offset = 5 });

            Assert.Equal(4, result.TotalParts);
            Assert.Equal(1, result.TotalPartsToStock);
            Assert.Equal(4, result.TotalPlacedParts);
            Assert.Equal(1, result.TotalPlacedPartsToStock);
            Assert.Equal(3, result.Layouts.Count);
            Assert.Equal(3, result.TotalSheets);
            foreach (var layout in result.Layouts)
            {
                // Each placement becomes a span from its X to X plus its length, sorted by start
                // so that neighbouring spans can be compared.
                var spans = layout.PartPositions.Select(p => (p.Position.X, p.Position.X + p.Part.GetLinearPartSize())).OrderBy(s => s.Item1).ToList();
                Assert.True(spans.First().Item1 >= 5 - 1e-9);
                // With an offset of 5, every piece must end by 1000 − 5 = 995; the 1e-9 allows for
                // rounding.
                Assert.True(spans.Last().Item2 <= 995 + 1e-9);
                for (int i = 1; i < spans.Count; i++)
                    Assert.True(spans[i].Item1 - spans[i - 1].Item2 >= 10 - 1e-9);
                // On a bar every cut goes across it.
                Assert.All(layout.Cuts, c => Assert.True(c.Vertical));
            }
            // The numerator takes b twice: 900 + 900 = 1800 used of 3 × 1000 mm of bar gives a KIM
            // of 0.6.
            Assert.Equal((300 * 3 + 450 * 2) / 3000.0, result.KIM, 6);
        }

        [Fact]
        public void GuillotinePackerKeepsPartsOffTheDefectAndTurnsOnlyWhereAllowed()
        {
            var parts = Numbered(
                PartDefinition.CreateRectangularPart("small", 90, 90, 60),
                PartDefinition.CreateRectangularPart("turnable", 100, 600, 1),
                PartDefinition.CreateRectangularPart("fixed", 100, 600, 1),
                PartDefinition.CreateRectangularPart("huge", 2000, 10, 1));
            // Both 100 x 600 parts are 600 tall, more than the 500 sheet, so "turnable" fits only
            // turned and "fixed" cannot fit at all. "huge" is 2000 long and fits neither way.
            parts[2].DisableTurn = true;
            var sheet = new RectangularSheet(1000, 500) { ID = 1 };
            // The defect sticks out below the sheet's edge.
            var defect = new Defect(1, 300, -10, 110, 100);
            // All the pieces together need 60 × 8100 + 60000 = 546000 of area, more than the
            // 500000 of the sheet, so some stay unplaced.
            var result = new RectPacker(parts, new[] { sheet }, new[] { defect }, new GuillotineNestingParameters(), false).PackAll();

            var layout = Assert.Single(result.Layouts);
            var placed = layout.PartPositions;
            Assert.DoesNotContain(placed, p => p.Part.Name == "fixed" || p.Part.Name == "huge");
            Assert.True(placed.Single(p => p.Part.Name == "turnable").Rotated);
            Assert.DoesNotContain(placed, p => p.Part.Name != "turnable" && p.Rotated);
            var sheetRect = new Rect(1000, 500);
            foreach (var p in placed)
            {
                var r = p.GetBoundingRect();
                // Intersect is called with false, and no placement may overlap the defect.
                Assert.False(r.Intersect(defect.Rectangle, false), $"{p.Part.Name} at {r} lies on the defect");
                Assert.True(sheetRect.Contains(r));
                // Besides staying off the defect, each placement must lie inside the sheet and
                // overlap no other placement.
                Assert.All(placed.Where(q => q != p), q => Assert.False(q.GetBoundingRect().Intersect(r, false)));
            }
            Assert.Equal(placed.Count, result.TotalPlacedParts);
            Assert.True(result.TotalPlacedParts < result.TotalParts);
        }

        [Fact]
        public void APartWithRotationOffIsNeverTurnedBesideATurnablePartOfItsSize()
        {
            var parts = Numbered(PartDefinition.CreateRectangularPart("turnable", 100, 600, 1), PartDefinition.CreateRectangularPart("fixed", 100, 600, 1));
            parts[1].DisableTurn = true;
            // The fixed part must not take a place that only a turn would give, even with a
            // turnable twin of its size being turned.
            var result = new RectPacker(parts, new[] { new RectangularSheet(1000, 500) { ID = 1 } }, new Defect[0], new GuillotineNestingParameters(), false).PackAll();

            Assert.DoesNotContain(result.Layouts.SelectMany(l => l.PartPositions), p => p.Part.Name == "fixed");
        }

        [Fact]
        public void AMoveThatPlacesNothingLeavesTheRestsAsTheyWere()
        {
            var parts = Numbered(PartDefinition.CreateRectangularPart("big", 450, 450, 1));
            var sheets = new[] { new RectangularSheet(1000, 500) { ID = 1 } };
            var layouts = new RectPacker(parts, sheets, new Defect[0], new GuillotineNestingParameters(), false).PackAll().Layouts;
            var layout = Assert.Single(layouts);
            // The layout's sheet is set by hand before the move.
            layout.Sheet = sheets[0];
            // The rests are copied into a list here, so the later comparison sees them as they
            // were before the move.
            var rests = layout.Rests.ToList();
            var big = layout.PartPositions.Single();
            // Any rest whose short side is under 450 cannot take the 450 x 450 part, so the move
            // must fail.
            var narrow = rests.First(r => Math.Min(r.Rectangle.Width, r.Rectangle.Height) < 450);

            var moved = new RectPacker(parts, sheets, new Defect[0], new GuillotineNestingParameters(), false)
                .MovePartItems(new List<PartItem> { new PartItem(big.Part, big.PartIndex) { SourceLayout = layout } }, narrow, layouts);

            Assert.False(moved);
            Assert.Equal(rests, layout.Rests);
        }

        [Fact]
        public void ACutWhoseMergeWouldLeaveTheSheetKeepsTheCutsItTouches()
        {
            var layout = new SheetLayout(1, 0, new Rect(100, 100), 10000, "");
            // A cut inside the 100 x 100 sheet along y = 50 is accepted.
            var inside = new LineCut(new Point(0, 50), new Point(60, 50));
            Assert.True(layout.AddCut(inside));

            // This cut overlaps the first on the same line and runs to x = 120. Joined with it,
            // the cut would span 0 to 120 and leave the sheet, so AddCut refuses it and the first
            // cut stays as it was.
            Assert.False(layout.AddCut(new LineCut(new Point(50, 50), new Point(120, 50))));
            Assert.Equal(new[] { inside }, layout.Cuts);
        }

        [Fact]
        public void CalculateCountsARestAtTheMinimumAsBusinessWaste()
        {
            var parts = Numbered(PartDefinition.CreateRectangularPart("a", 420, 500, 1));
            var nestParams = new GuillotineNestingParameters { MinBusinessWasteSize = 80 };
            // A 420-wide part on a 500 x 500 sheet leaves an 80 x 500 strip, exactly the minimum.
            var result = new RectPacker(parts, new[] { new RectangularSheet(500, 500) { ID = 1 } }, new Defect[0], nestParams, false).PackAll();

            Assert.True(result.Layouts.Single().Rests.Single(r => Math.Min(r.Rectangle.Width, r.Rectangle.Height) == 80).BusinessWaste);
        }

        [Fact]
        public void RestsAreBusinessWasteFromTheirThresholdUp()
        {
            var guillotine = new Project(ProjectNestingType.GuillotineCutting);
            guillotine.GuillotineParams.MinBusinessWasteSize = 80;
            var layout = new SheetLayout();
            // Each rest starts with the opposite of its expected flag, so the assertion shows that
            // the evaluation overwrites it. The short side of 80 meets the minimum, while 79.9
            // does not.
            layout.Rests.Add(new SheetRest(layout, new Rect(500, 80), false));
            layout.Rests.Add(new SheetRest(layout, new Rect(79.9, 500), true));
            guillotine.Results.Add(new NestingResult { Layouts = new List<SheetLayout> { layout } });
            EvaluateRests.EvaluateGuillotineRests(guillotine);
            Assert.Equal(new[] { true, false }, layout.Rests.Select(r => r.BusinessWaste));

            var linear = new Project(ProjectNestingType.LinearCutting);
            linear.GuillotineParams.MinBusinessWasteSize = 100;
            var bar = new SheetLayout();
            // For linear cutting only the width is compared: 100 x 10 passes a minimum of 100
            // despite its short side of 10, and 99 x 500 fails.
            bar.Rests.Add(new SheetRest(bar, new Rect(100, 10), false));
            bar.Rests.Add(new SheetRest(bar, new Rect(99, 500), true));
            linear.Results.Add(new NestingResult { Layouts = new List<SheetLayout> { bar } });
            EvaluateRests.EvaluateGuillotineRests(linear);
            Assert.Equal(new[] { true, false }, bar.Rests.Select(r => r.BusinessWaste));

            var figure = new Project(ProjectNestingType.FigureCutting);
            figure.FigureParams.RestMinimalArea = 50;
            // For figure rests the area is compared with RestMinimalArea: 50 passes and 49 fails.
            // The first layout has no figure rests of its own, and the evaluation must pass over
            // it.
            var withRests = new SheetLayout { FigureRests = new List<SheetFigureRest> { new SheetFigureRest(null, 50, "", false), new SheetFigureRest(null, 49, "", true) } };
            figure.Results.Add(new NestingResult { Layouts = new List<SheetLayout> { new SheetLayout(), withRests } });
            EvaluateRests.EvaluateFigureRests(figure);
            Assert.Equal(new[] { true, false }, withRests.FigureRests.Select(r => r.BusinessWaste));
        }
    }
}

/*
 * Tests of the project model's bookkeeping, each building a Project directly and checking its
 * lists, ids, counts and events. Parts and sheets go in through AddPart and AddSheet, which store
 * copies and hand out ids; later updates and removals find entries by those ids and raise change
 * events that carry the affected id. Defects point at a sheet by its id and stop that sheet from
 * being removed while they exist. A result set on the project loses layouts whose sheet is
 * missing, and a material's usage is averaged over its layouts, weighted by area.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.Data
{
    public class ProjectRulesTests
    {
        [Fact]
        public void PartsAreClonedNumberedUpdatedAndRemoved()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            var part = PartDefinition.CreateRectangularPart("a", 10, 20, 0);
            part.ID = 7;
            Assert.True(project.AddPart(part));
            // The same part is added twice. The first copy keeps its ID 7 and the second gets the
            // next number, 8, so ids stay unique even for duplicate input.
            Assert.True(project.AddPart(part));
            Assert.Equal(new[] { 7, 8 }, project.Parts.Select(p => p.ID));
            // The list holds a copy, not the object passed in, so later changes to `part` do not
            // reach the project.
            Assert.NotSame(part, project.Parts[0]);
            // The stored copy reports a count of 1, although the part was created with 0 as its
            // last argument.
            Assert.Equal(1, project.Parts[0].Count);
            // A bare PartDefinition with nothing set is refused and nothing is added.
            Assert.False(project.AddPart(new PartDefinition()));

            var changes = new List<int>();
            project.OnPartDefinitionChangedEvent += (s, e) => changes.Add(e.AffectedPartDefinitionID);
            // Updating id 8 raises OnPartDefinitionChangedEvent exactly once with that id, and the
            // material passed in joins the project's material list.
            Assert.True(project.UpdatePart(this, 8, "b", null, "wood", 4, 1, false, 0, true, false, null, null, 2));
            Assert.Equal(new[] { 8 }, changes);
            var updated = project.GetPartByID(8);
            Assert.Equal("b", updated.Name);
            Assert.Equal(4, updated.Count);
            Assert.True(updated.DisableTurn);
            Assert.Contains("wood", project.Materials);
            // An id that no part has makes UpdatePart return false.
            Assert.False(project.UpdatePart(this, 99, "x", null, null, 1, 0, false, 0, false, false, null, null, 0));

            // Part 7 counts 1 and part 8 now counts 4, which gives a total of 5.
            Assert.Equal(5, project.GetAllPartsCount());
            Assert.Equal(1, project.GetActivePartsToStockCount());
            Assert.True(project.RemovePart(7));
            // A second removal of the same id finds nothing and returns false.
            Assert.False(project.RemovePart(7));
            // With part 7 gone, the next new id is 9, one past 8, the highest id still in use.
            Assert.Equal(9, project.GetNewPartID());
        }

        [Fact]
        public void LinearProjectsTakeOnlyLinearPartsAndRectangularSheets()
        {
            // A linear project accepts only linear parts and only linear rectangular sheets. For
            // other kinds AddPart returns false and AddSheet returns null.
            var project = new Project(ProjectNestingType.LinearCutting);
            Assert.False(project.AddPart(PartDefinition.CreateRectangularPart("r", 10, 20, 1)));
            Assert.True(project.AddPart(PartDefinition.CreateLinearPart("l", 250, 2)));
            Assert.Null(project.AddSheet(new ContourSheet(Profile.CreateRectProfile(10, 10))));
            Assert.NotNull(project.AddSheet(RectangularSheet.CreateLinearSheet(6000)));
            // For a linear part, GetLinearPartSize gives back the length it was created with, 250.
            Assert.Equal(250, project.Parts[0].GetLinearPartSize());
        }

        [Fact]
        public void SheetsGetNewIdsAndKeepThemOnUpdate()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            // The preset ID 50 is ignored. Sheets are numbered 1 and 2 in the order they are
            // added.
            var first = project.AddSheet(new RectangularSheet(100, 200) { ID = 50 });
            var second = project.AddSheet(new RectangularSheet(300, 400));
            Assert.Equal(new[] { 1, 2 }, new[] { first.ID, second.ID });

            int changed = 0;
            project.OnSheetDefinitionChangedEvent += (s, e) => changed = e.AffectedSheetDefinitionId;
            // UpdateSheet takes the new dimensions but keeps the stored id 2, even though the
            // replacement carries ID 9, and the event reports 2.
            project.UpdateSheet(this, 2, new RectangularSheet(30, 40) { ID = 9 });
            Assert.Equal(2, changed);
            Assert.Equal(2, project.Sheets[1].ID);
            Assert.Equal(30, ((RectangularSheet)project.Sheets[1]).Width);
        }

        [Fact]
        public void DefectsBelongToTheirSheetAndKeepItFromRemoval()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            var sheet = (RectangularSheet)project.AddSheet(new RectangularSheet(1000, 500) { Count = 3 });
            var other = project.AddSheet(new RectangularSheet(100, 100));
            // A defect names its sheet only by id.
            var defect = new Defect(sheet.ID, 10, 10, 20, 20);
            project.AddDefect(defect);
            project.AddDefect(new Defect(other.ID, 0, 0, 5, 5));

            Assert.Same(defect, project.GetDefects(sheet.ID).Single());
            // The sheet object itself lists the defect as well, so the project and the sheet share
            // the same Defect instance.
            Assert.Same(defect, sheet.GetDefects().Single());
            Assert.True(project.HasAnyDefects(sheet.ID));
            // A removal is refused while a defect is attached. No exception is thrown, and both
            // sheets remain.
            project.RemoveSheet(sheet.ID);
            Assert.Equal(2, project.Sheets.Count);

            // Removing the defect also empties the sheet's own list, after which the same removal
            // goes through.
            project.RemoveDefect(defect);
            Assert.Empty(sheet.GetDefects());
            project.RemoveSheet(sheet.ID);
            Assert.Same(other, project.Sheets.Single());
            Assert.Equal(1, project.GetAllSheetsCount());
        }

        [Fact]
        public void ALayoutWhoseSheetIsGoneIsDroppedWhenResultIsSet()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            var part = project.AddPart(PartDefinition.CreateRectangularPart("a", 10, 10, 1));
            var sheet = project.AddSheet(new RectangularSheet(100, 100));
            // `kept` refers to a sheet that exists, while `orphan` refers to id 42, which no sheet
            // has.
            var kept = new SheetLayout { SheetID = sheet.ID };
            kept.AddGuillotinePart(project.Parts[0], 0, new Point(), false, false);
            var orphan = new SheetLayout { SheetID = 42 };
            // SetResult keeps only the layouts whose SheetID matches a sheet in the project, so
            // the orphan is dropped.
            project.SetResult(new NestingResult(1, 0, 1, 1, 1, new List<SheetLayout> { kept, orphan }, 0));

            Assert.Same(kept, project.Results[0].Layouts.Single());
            Assert.True(project.HasResult());
            project.DropResult();
            Assert.False(project.HasResult());
        }

        [Fact]
        public void AMaterialsUsageIsTheAreaWeightedMeanOfAllItsSheets()
        {
            // Three steel layouts, each of area 3000 x 1, with KIM values 0.8, 0.8 and 7/15 and
            // EffectiveKIM values 0.9, 0.9 and 0.6.
            var layouts = new[] { (0.8, 0.9), (0.8, 0.9), (7 / 15.0, 0.6) }.Select(k =>
                new SheetLayout(1, 0, new Rect(0, 0, 3000, 1), 3000, "steel") { KIM = k.Item1, EffectiveKIM = k.Item2 }).ToList();
            // All three layouts share one material, so MaterialsUsage yields a single entry.
            var usage = new NestingResult(6, 0, 3, 0, 0, layouts, 0).MaterialsUsage().Single();

            // Area-weighted KIM is (0.8·3000 + 0.8·3000 + 7/15·3000) / 9000 = (2400 + 2400 + 1400)
            // / 9000 = 6200/9000.
            Assert.Equal(6200 / 9000.0, usage.KIM, 6);
            // Effective KIM is (0.9 + 0.9 + 0.6)·3000 / 9000 = 0.8.
            Assert.Equal(0.8, usage.EffectiveKIM, 6);
        }
    }
}

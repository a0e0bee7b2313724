/*
 * Saves a guillotine project to a temporary file and reads it back through ImportPartsFromProject
 * and ImportSheetsFromProject. The test checks that the project type, the parts, the sheets'
 * materials and the per-sheet defects come through, and that the imported parts are new objects.
 */
using System.IO;
using System.Linq;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.Core
{
    public class ImportFromProjectTests
    {
        [Fact]
        public void PartsSheetsAndDefectsComeFromASavedProject()
        {
            var project = new Project(ProjectNestingType.GuillotineCutting);
            project.AddPart(PartDefinition.CreateRectangularPart("door", "D-1", 800, 2000, 2));
            var sheet = project.AddSheet(RectangularSheet.CreateRectangularSheet("board", "", "oak", 2800, 2070, 3));
            project.AddSheet(new RectangularSheet(1000, 1000));
            project.AddDefect(new Defect("knot", sheet.ID, 10, 20, 30, 40));
            // The temporary file is deleted in finally, whether the assertions pass or fail.
            var path = Path.GetTempFileName();
            try
            {
                Assert.True(project.SaveToFile(path));

                var parts = new ImportPartsFromProject(path);
                Assert.Equal(ProjectNestingType.GuillotineCutting, parts.ProjectType);
                var door = Assert.Single(parts.Parts);
                Assert.Equal("D-1", door.Notation);
                Assert.Equal(800, door.GetSize().Width);
                // The import yields a new part object, not the instance held by the saved project.
                Assert.NotSame(project.Parts[0], door);

                var sheets = new ImportSheetsFromProject(path);
                // The sheets keep their order, and the sheet created without a material reads back
                // as an empty string.
                Assert.Equal(new[] { "oak", "" }, sheets.Sheets.Select(s => s.MaterialType));
                var knot = Assert.Single(sheets.GetDefectsBySheetId(sheet.ID));
                Assert.Equal("knot", knot.Name);
                // The defect was built as (…, 10, 20, 30, 40) and reads back 40 wide and 30 high.
                Assert.Equal(40, knot.Rectangle.Width);
                Assert.Equal(30, knot.Rectangle.Height);
                // An ID with no defects gives an empty, non-null collection.
                Assert.Empty(sheets.GetDefectsBySheetId(sheet.ID + 1));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

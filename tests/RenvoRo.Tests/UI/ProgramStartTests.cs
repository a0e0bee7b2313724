/*
 * Opens the main window and checks which columns its part, sheet, material and defect grids show
 * for each project type, switching the type through the new-project menu handlers. Columns returns
 * the DataPropertyName of each visible column in collection order, so the assertions fix the order
 * of the columns as well as which ones are visible.
 */
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using Xunit;

namespace RenvoRo.Tests.UI
{
    public class ProgramStartTests
    {
        static string[] Columns(ProjectForm form, string grid)
        {
            return Ui.Get<DataGridView>(form, grid).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.DataPropertyName).ToArray();
        }

        [Fact]
        public void TheMainWindowOpensOnAFigureProjectAndItsGridsFollowTheProjectType()
        {
            using (var form = Ui.ShowProjectForm())
            {
                var project = Ui.Get<Project>(form, "_currentProject");
                // The window starts on a free-shape project, so the first assertions describe the
                // grids for that type.
                Assert.True(project.IsFigureType());
                Assert.Equal(new[] { "Name", "PartNotation", "PartMaterial", "Height", "Width", "Count", "Priority", "Turn", "Overturn", "Exclude" }, Columns(form, "gridViewParts"));
                Assert.Equal(new[] { "Name", "Notation", "Material", "Height", "Width", "Count", "Exclude" }, Columns(form, "gridViewSheets"));
                Assert.Equal(new[] { "Name", "UsedParts", "UsedSheets", "KIM" }, Columns(form, "gridUsedMaterials"));

                // A linear project swaps Height and Width for Length, adds InStock and drops Turn
                // and Overturn from the parts grid.
                Ui.Click(form, "newLinearTypeItem_Click");
                Assert.True(Ui.Get<Project>(form, "_currentProject").IsLinearType());
                Assert.Equal(new[] { "Name", "PartNotation", "PartMaterial", "Length", "Count", "InStock", "Priority", "Exclude" }, Columns(form, "gridViewParts"));
                Assert.Equal(new[] { "Name", "Notation", "Material", "Length", "Count", "Exclude" }, Columns(form, "gridViewSheets"));
                // Only linear projects list the parts taken to stock among the used materials.
                Assert.Contains("UsedPartsToStock", Columns(form, "gridUsedMaterials"));

                Ui.Click(form, "newGuillotineItem_Click");
                Assert.True(Ui.Get<Project>(form, "_currentProject").IsGuillotineType());
                Assert.Contains("Turn", Columns(form, "gridViewParts"));
                // The defects grid is checked only for the guillotine type, where sheets can carry
                // defects.
                Assert.Equal(new[] { "Name", "X", "Y", "Height", "Width" }, Columns(form, "gridViewDefects"));
            }
        }
    }
}

/*
 * Loads a project file and keeps its nesting type, clones of its sheets and, for guillotine
 * projects, copies of its defects. Opening and loading are both inside the try, so a missing or
 * unreadable file leaves an empty importer with the default type. GetDefectsBySheetId returns the
 * defects for one sheet.
 */
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    public class ImportSheetsFromProject
    {
        private readonly ProjectNestingType _type;
        private List<SheetDefinition> _sheets = new List<SheetDefinition>();
        private List<Defect> _defects = new List<Defect>();

        public ImportSheetsFromProject(string filename)
        {
            Project project = null;
            try
            {
                System.IO.FileStream inputFile = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                project = Project.Load(inputFile);
                inputFile.Close();
            }
            catch (System.Exception)
            {
            }

            if (project == null)
            {
                return;
            }

            _type = project.ProjectType;
            foreach (SheetDefinition sheet in project.Sheets)
            {
                _sheets.Add(sheet.Clone());
            }

            // Defects are copied only for guillotine projects; for other types the list stays
            // empty.
            if (_type == ProjectNestingType.GuillotineCutting)
            {
                // The capacity comes from project.Defects while the items come from GetDefects();
                // each defect is rebuilt from its name, sheet ID and rectangle values.
                _defects = new List<Defect>(project.Defects.Count);
                foreach (Defect defect in project.GetDefects())
                {
                    _defects.Add(new Defect(defect.Name, defect.SheetID, defect.Rectangle.Left, defect.Rectangle.Bottom, defect.Rectangle.Height, defect.Rectangle.Width));
                }
            }
        }

        public ProjectNestingType ProjectType
        {
            get { return _type; }
        }

        public IEnumerable<SheetDefinition> Sheets
        {
            get { return _sheets; }
        }

        public IEnumerable<Defect> GetDefectsBySheetId(int sheetId)
        {
            // The filter is deferred and runs each time the sequence is enumerated; an unknown ID
            // gives an empty sequence.
            return _defects.Where(x => x.SheetID == sheetId);
        }
    }
}

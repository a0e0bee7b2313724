/*
 * Loads a project file and keeps its nesting type and clones of all its parts. Opening the file
 * happens outside the try, so a missing file throws from the constructor. A load failure is
 * swallowed, which leaves Parts empty and ProjectType at its default value.
 */
using System.Collections.Generic;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    public class ImportPartsFromProject
    {
        private readonly ProjectNestingType _type;
        private List<PartDefinition> _parts = new List<PartDefinition>();

        public ImportPartsFromProject(string filename)
        {
            System.IO.FileStream inputFile = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            if (inputFile == null)
            {
                return;
            }

            Project project = null;
            try
            {
                project = Project.Load(inputFile);
            }
            catch (System.Exception)
            {
            }

            if (project != null)
            {
                // Type and parts are set only when loading succeeded.
                _type = project.ProjectType;
                foreach (PartDefinition part in project.Parts)
                {
                    // Clones keep the imported parts separate from the loaded project.
                    _parts.Add(part.Clone());
                }
            }

            inputFile.Close();
        }

        public ProjectNestingType ProjectType
        {
            get { return _type; }
        }

        public IEnumerable<PartDefinition> Parts
        {
            get { return _parts; }
        }
    }
}

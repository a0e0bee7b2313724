/*
 * Finds template projects once when constructed and hands out a project for each nesting type on
 * request. Each getter rereads its template file on every call and returns the loaded project only
 * if its type matches. If the file is missing or of another type, the getter returns a new empty
 * project of the right type. Exceptions from opening or loading a file reach the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.Core
{
    /// <summary>
    /// Maps template project names to *.renvoro files found beside this assembly. The name is the
    /// file name without its extension, and a later duplicate replaces an earlier one.
    /// </summary>
    public class ProjectPrototypesList
    {
        /// <summary>
        /// Keys use the default comparer, which is case-sensitive, so only files named exactly
        /// "linear", "guillotine" or "figure" are used as templates.
        /// </summary>
        private Dictionary<string, string> _protos = new Dictionary<string, string>();

        public ProjectPrototypesList()
        {
            // Only the folder of this assembly is searched, and only once, so template files added
            // later are not seen by this instance.
            foreach (var filePath in Directory.GetFiles(Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location), "*.renvoro"))
            {
                string fileName = Path.GetFileNameWithoutExtension(filePath);
                _protos[fileName] = filePath;
            }
        }

        /// <summary>
        /// Every call returns a separate Project loaded from the file, so callers can change it
        /// freely.
        /// </summary>
        public Project GetLinearPrototypeProject()
        {
            if (_protos.ContainsKey("linear"))
            {
                System.IO.FileStream inputFile = new System.IO.FileStream(_protos["linear"], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                if (inputFile != null)
                {
                    Project project = Project.Load(inputFile);
                    inputFile.Close();
                    // A template of the wrong type is discarded in favour of an empty linear
                    // project.
                    if (project.IsLinearType())
                    {
                        return project;
                    }
                    else
                    {
                        return new Project(ProjectNestingType.LinearCutting);
                    }
                }
                else
                {
                    return new Project(ProjectNestingType.LinearCutting);
                }
            }
            else
            {
                return new Project(ProjectNestingType.LinearCutting);
            }
        }

        /// <summary>
        /// Same steps as the linear getter, with the "guillotine" key and type.
        /// </summary>
        public Project GetGuillotinePrototypeProject()
        {
            if (_protos.ContainsKey("guillotine"))
            {
                System.IO.FileStream inputFile = new System.IO.FileStream(_protos["guillotine"], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                if (inputFile != null)
                {
                    Project project = Project.Load(inputFile);
                    inputFile.Close();
                    if (project.IsGuillotineType())
                    {
                        return project;
                    }
                    else
                    {
                        return new Project(ProjectNestingType.GuillotineCutting);
                    }
                }
                else
                {
                    return new Project(ProjectNestingType.GuillotineCutting);
                }
            }
            else
            {
                return new Project(ProjectNestingType.GuillotineCutting);
            }
        }

        /// <summary>
        /// Same steps as the linear getter, with the "figure" key and type.
        /// </summary>
        public Project GetFigurePrototypeProject()
        {
            if (_protos.ContainsKey("figure"))
            {
                System.IO.FileStream inputFile = new System.IO.FileStream(_protos["figure"], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                if (inputFile != null)
                {
                    Project project = Project.Load(inputFile);
                    inputFile.Close();
                    if (project.IsFigureType())
                    {
                        return project;
                    }
                    else
                    {
                        return new Project(ProjectNestingType.FigureCutting);
                    }
                }
                else
                {
                    return new Project(ProjectNestingType.FigureCutting);
                }
            }
            else
            {
                return new Project(ProjectNestingType.FigureCutting);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Check parts definitions for difference with its sources.
    /// </summary>
    public class UpToDateChecking : IDisposable
    {
        /// <summary>
        /// Every check opens a new importer and keeps it until Dispose; nothing is reused between
        /// calls.
        /// </summary>
        private List<ImportFromFile> _pool = new List<ImportFromFile>();
        private readonly Units _projectUnits;

        /// <summary>
        /// Create instance of <see cref="UpToDateChecking"/>.
        /// </summary>
        /// <param name="projectUnits">Units in which <see cref="PartDefinition"/> will be compared.</param>
        public UpToDateChecking(Units projectUnits)
        {
            _projectUnits = projectUnits ?? throw new ArgumentNullException(nameof(projectUnits));
        }

        /// <summary>
        /// Find out new version of part is available in cached document.
        /// </summary>
        /// <remarks>
        /// If document stored <c>Undo</c>-buffer then it will been reset.
        /// </remarks>
        /// <param name="partDef">Part definition to check for updating.</param>
        /// <returns><c>True</c> if source has new version, <c>False</c> otherwise.</returns>
        public bool IsPartChanged(PartDefinition partDef)
        {            
            // Parts without an updatable source are reported as unchanged.
            if (!partDef.IsUpdatable())
            {
                // Cann't detect absence source of detail 
                return false;
            }

            try
            {
                var importer = new ImportFromFile(Path.GetFullPath(partDef.FilePath), _projectUnits);

                _pool.Add(importer);

                return importer.IsPartGeometryChanged(partDef);
            }
            catch (ApplicationException)
            {
                // Replaces the failure with a fixed message; the original exception is not kept.
                throw new ApplicationException("Fail to import file.");
            }
        }

        /// <summary>
        /// Find out new version of sheet is available in cached document.
        /// </summary>
        /// <remarks>
        /// If document stored <c>Undo</c>-buffer then it will been reset.
        /// </remarks>
        /// <param name="sheet">Sheet to check for updating.</param>
        /// <returns><c>True</c> if source has new version, <c>False</c> otherwise.</returns>
        public bool IsSheetChanged(ContourSheet sheet)
        {
            if (!sheet.IsUpdatable())
            {
                // Cann't detect absence source of detail 
                return false;
            }

            try
            {
                var importer = new ImportFromFile(Path.GetFullPath(sheet.FilePath), _projectUnits);
                
                _pool.Add(importer);

                // Opens the file anew each time, even if the same file was checked before.
                return importer.IsSheetGeometryChanged(sheet);
            }
            catch (ApplicationException)
            {
                throw new ApplicationException("Fail to import file.");
            }
        }

        public void Dispose()
        {
            // Disposes every importer created by the checks, including those for repeated files.
            foreach (var importer in _pool)
            {
                importer.Dispose();
            }
        }
    }
}

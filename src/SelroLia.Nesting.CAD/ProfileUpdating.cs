using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Updates parts profiles from sources.
    /// </summary>
    public class ProfileUpdating : IDisposable
    {
        private readonly Units _projectUnits;

        /// <summary>
        /// Importers cached by full path; disposed together in Dispose.
        /// </summary>
        private Dictionary<string, ImportFromFile> _pool = new Dictionary<string, ImportFromFile>();

        public ProfileUpdating( Units projectUnits )
        {
            _projectUnits = projectUnits ?? throw new ArgumentNullException( "projectUnits" );
        }

        /// <summary>
        /// Update part profile from file, that opens at temporary document.
        /// </summary>
        /// <remarks>
        /// If document stored <c>Undo</c>-buffer then it will been reset.
        /// </remarks>
        /// <param name="partDef"><see cref="PartDefinition"/> to update.</param>
        /// <returns><c>True</c> if part geometry has updating from source, <c>False</c> otherwise.</returns>
        public bool UpdatePart( PartDefinition partDef )
        {
            if (partDef == null)
                return false;

            if (!partDef.IsUpdatable())
            {
                // Cann't detect absence source of detail 
                return false;
            }

            string path = Path.GetFullPath(partDef.FilePath);
                        
            if (!_pool.ContainsKey(path))
            {
                try
                {
                    _pool[path] = new ImportFromFile(path, _projectUnits);
                }
                catch (System.ApplicationException)
                {
                    // A file that fails to open yields false instead of an exception, and nothing
                    // is cached, so the next call retries.
                    return false;
                }
            }

            return _pool[path].UpdatePartFromFile(partDef);
        }

        public bool UpdateSheet( ContourSheet sheetDef )
        {
            if (sheetDef == null)
                return false;

            if (!sheetDef.IsUpdatable())
            {
                // Cann't detect absence source of detail 
                return false;
            }

            string path = Path.GetFullPath(sheetDef.FilePath);

            if (!_pool.ContainsKey( path ))
            {
                try
                {
                    _pool[path] = new ImportFromFile( path, _projectUnits );
                }
                catch (System.ApplicationException)
                {
                    // As in UpdatePart, a file that fails to open yields false.
                    return false;
                }
            }

            return _pool[path].UpdateSheetFromFile( sheetDef );
        }

        public void Dispose()
        {
            foreach (var importFromFile in _pool.Values)
            {
                importFromFile.Dispose();
            }
        }
    }
}

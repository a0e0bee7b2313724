using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelroLia.Model.Data;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Class to import parts from various CAD-formattings.
    /// </summary>
    public class AreasImporting : IDisposable
    {
        /// <summary>
        /// Layer filter handed to every ImportFromFile; an empty string stands for "all layers", so
        /// it is never null.
        /// </summary>
        private readonly string _layerName;
        /// <summary>
        /// Stays null when the two-argument constructor is used; ImportFromFile receives null in
        /// that case.
        /// </summary>
        private readonly string _auxLinesLayername;
        private readonly string _auxTextsLayername;
        private readonly Units _projectUnits;

        /// <summary>
        /// Importers cached by full path, so several calls for one file share one opened document;
        /// all are disposed in Dispose.
        /// </summary>
        private Dictionary<string, ImportFromFile> _pool = new Dictionary<string, ImportFromFile>();

        /// <summary>
        /// Create instance of <see cref="AreasImporting"/> that imports definitions from areas.
        /// </summary>
        /// <param name="layerName">Layer to import. If not specified then all layers imports.</param>
        /// <param name="projectUnits">Project units for coordinates convertation in millimeters.</param>
        public AreasImporting(string layerName, Units projectUnits)
        {
            // Null and empty are both stored as an empty string.
            _layerName = string.IsNullOrEmpty(layerName) ? "" : layerName ;

            _projectUnits = projectUnits ?? throw new ArgumentNullException(nameof(projectUnits));
        }

        /// <summary>
        /// Create instance of <see cref="AreasImporting"/> that imports definitions from areas.
        /// </summary>
        /// <param name="layerName">Layer to import. If not specified then all layers imports.</param>
        /// <param name="auxLinesLayerName">Layer to import auxiliary lines. If not specified no imports auxiliary lines.</param>
        /// <param name="auxTextsLayerName">Layer to import auxiliary laser orders. If not specified no imports laser orders.</param>
        /// <param name="projectUnits">Project units for coordinates convertation in millimeters.</param>
        public AreasImporting(string layerName, string auxLinesLayerName, string auxTextsLayerName, Units projectUnits)
            : this(layerName, projectUnits)
        {
            _auxLinesLayername = auxLinesLayerName;
            _auxTextsLayername = auxTextsLayerName;
        }

        /// <summary>
        /// Import all areas with as <see cref="PartDefinition"/>s from dxf, dwg or other formats that <see cref="GraphicsFile"/> supports.
        /// Every area imports as part with symbolic name of a file and "Area#[nesting]" notation.
        /// </summary>
        /// <param name="filename">File with drawing.</param>
        /// <returns>Results of import.</returns>
        public List<PartDefinition> ImportAreasAsParts(string filename)
        {
            // Full path is the cache key, so relative and absolute spellings of one file map to a
            // single importer.
            var path = Path.GetFullPath(filename);

            if (!_pool.ContainsKey(path))
            {
                try
                {
                    // Only ApplicationException is rewrapped, with a fixed message that drops the
                    // inner exception; other exceptions pass through unchanged.
                    _pool[path] = new ImportFromFile(path, _projectUnits, _layerName, _auxLinesLayername, _auxTextsLayername);
                }
                catch (System.ApplicationException)
                {
                    throw new System.ApplicationException("Fail to import part.");
                }
            }

            // The importer's result is copied into a new list.
            return _pool[path].ImportAreasAsParts().ToList();
        }

        /// <summary>
        /// Import all areas with as <see cref="SheetDefinition"/>s from dxf, dwg or other formats that <see cref="GraphicsFile"/> supports.
        /// Every area imports as sheet with symbolic name of a file and "Area#[nesting]" notation.
        /// </summary>
        /// <param name="filename">File with drawing.</param>
        /// <returns>Results of import.</returns>
        public List<SheetDefinition> ImportAreasAsSheets(string filename)
        {
            var path = Path.GetFullPath(filename);

            if (!_pool.ContainsKey(path))
            {
                try
                {
                    // Shares the cache with part import, so a file opened for parts is reused for
                    // sheets with the same layer settings.
                    _pool[path] = new ImportFromFile(path, _projectUnits, _layerName, _auxLinesLayername, _auxTextsLayername);                    
                }
                catch (System.ApplicationException)
                {
                    throw new System.ApplicationException("Fail to import part.");
                }
            }

            return _pool[path].ImportAreasAsSheets();
        }

        public void Dispose()
        {
            // Entries stay in the dictionary after disposal; calling an import afterwards would
            // reuse a disposed importer.
            foreach (var importFromFile in _pool.Values)
            {
                importFromFile.Dispose();
            }
        }
    }
}

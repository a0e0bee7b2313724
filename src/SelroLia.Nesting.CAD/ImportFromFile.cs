using System;
using SelroLia.Model;
using TData = SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Импорт из файла (*.grb)
    /// </summary>
    public sealed class ImportFromFile : IDisposable
    {
        Document _doc;
        Import _cadImport;

        /// <summary>
        /// Импорт
        /// </summary>
        /// <param name="filename">Имя файла</param>
        /// <param name="projectUnits">Единицы измерения в проекте</param>
        public ImportFromFile(string filename, TData.Units projectUnits)
            : this(filename, projectUnits, "", "", "")
        {
        }

        /// <summary>
        /// Импорт
        /// </summary>
        /// <param name="filename">Имя файла</param>
        /// <param name="projectUnits">Единицы измерения в проекте</param>
        /// <param name="layerName">Имя слоя с деталями</param>
        /// <param name="auxLinesLayerName">Имя слоя со вспомогательными линиями деталей</param>
        /// <param name="auxTextsLayerName">Имя слоя со вспомогательными текстами деталей</param>
        public ImportFromFile(string filename, TData.Units projectUnits, string layerName, string auxLinesLayerName, string auxTextsLayerName)
        {
            // Empty or whitespace paths are rejected before the CAD application is asked to open
            // anything.
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentException("Null file path.", nameof(filename));
            }

            // A null result means the file could not be opened, and the constructor throws for it.
            // Later members rely on _doc being set.
            _doc = Application.OpenFragmentDocument(filename, false, true);

            if (_doc == null)
            {
                throw new ApplicationException("Fail to open file. " + filename);
            }

            // Any failure in building Import closes _doc and is passed on to the caller, so the
            // object is never left without _cadImport.
            try
            {
                _cadImport = new Import(_doc, projectUnits, layerName, auxLinesLayerName, auxTextsLayerName);
            }
            catch (Exception)
            {
                _doc.Dispose();
                _doc = null;
                throw;
            }

        }


        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            // Dispose is idempotent: once _doc is null, a later call does nothing.
            if (_doc == null)
                return;

            _doc.Dispose();
            _doc = null;
            // _cadImport wraps _doc, so it is dropped together with the document.
            _cadImport = null;
        }

        /// <summary>
        /// Проверяет, изменилась ли геометрия типоразмера детали в файле
        /// </summary>
        /// <param name="partDef">Типоразмер детали</param>
        /// <returns>true - геометрия изменилась</returns>
        public bool IsPartGeometryChanged(TData.PartDefinition partDef)
        {
            return _cadImport.IsPartGeometryChanged(partDef);
        }

        /// <summary>
        /// Проверяет, изменилась ли геометрия типоразмера листа в файле
        /// </summary>
        /// <param name="sheetDef">Типоразмер листа</param>
        /// <returns>true - геометрия изменилась</returns>
        public bool IsSheetGeometryChanged(TData.ContourSheet sheetDef)
        {
            return _cadImport.IsSheetGeometryChanged(sheetDef);
        }

        /// <summary>
        /// Импортирует области как типоразмеры деталей из файла
        /// </summary>
        /// <returns>Список распознанных типоразмеров</returns>
        public System.Collections.Generic.IEnumerable<TData.PartDefinition> ImportAreasAsParts()
        {
            return _cadImport.ImportAreasAsParts();
        }

        /// <summary>
        /// Импортирует области как типоразмеры листа из файла
        /// </summary>
        /// <returns>Список распознанных типоразмеров</returns>
        public System.Collections.Generic.List<TData.SheetDefinition> ImportAreasAsSheets()
        {
            return _cadImport.ImportAreasAsSheets();
        }

        /// <summary>
        /// Обновляет типоразмер детали по исходному файлу
        /// </summary>
        /// <param name="partDef">Типоразмер детали</param>
        /// <returns>true - типоразмер обновлен</returns>
        public bool UpdatePartFromFile(TData.PartDefinition partDef)
        {
            return _cadImport.UpdatePart(partDef);
        }

        /// <summary>
        /// Обновляет типоразмер листа по исходному файлу
        /// </summary>
        /// <param name="sheetDef">Типоразмер листа</param>
        /// <returns>true - типоразмер обновлен</returns>
        public bool UpdateSheetFromFile(TData.SheetDefinition sheetDef)
        {
            return _cadImport.UpdateSheet(sheetDef);
        }

        /// <summary>
        /// Ищет в файле область с указанным Id объекта
        /// </summary>
        /// <param name="ObjectId">Идентификатор объекта</param>
        /// <returns>Найденный объект</returns>
        public SelroLia.Model.Model2D.Area GetAreaObject(uint ObjectId)
        {
            return _cadImport.GetAreaObject(ObjectId);
        }

        /// <summary>
        /// Ищет в файле контур и его элементы с указанным Id объекта
        /// </summary>
        /// <param name="ObjectId">Идентификатор объекта</param>
        /// <returns>Найденный объект</returns>
        public SelroLia.Model.Model2D.Outline GetOutlineObject(uint ObjectId)
        {
            return _cadImport.GetOutlineObject(ObjectId);
        }

        /// <summary>
        /// Ищет в файле текст с указанным Id объекта
        /// </summary>
        /// <param name="ObjectId">Идентификатор объекта</param>
        /// <returns>Найденный объект</returns>
        public SelroLia.Model.Model2D.Text GetTextObject(uint ObjectId)
        {
            return _cadImport.GetTextObject(ObjectId);
        }

        /// <summary>
        /// Единицы измерения файла
        /// </summary>
        public TData.Units DocumentUnit
        {
            // The units are read from the open document. After Dispose, _doc is null and this
            // getter receives null.
            get { return DocumentUnits.GetDocumentUnits(_doc); }
        }
    }
}

/*
 * Turns nesting rows, found by UID, into sheet and part definitions taken from areas in the
 * documents of fragments. A public call opens the fragment's document, or reuses it from the pool,
 * and looks for exactly one row with the first-level UID in its nesting structures. If that row
 * has no first-level source fragment, the import uses the row's parent Area or else the first area
 * of the same document. Otherwise it opens the first-level fragment and searches upward from the
 * row with the internal UID to the nearest Area, falling back to the document's first area.
 * Dispose closes every pooled document and deletes its temporary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using TData = SelroLia.Nesting.Data;

namespace SelroLia.Nesting.CAD
{
    /// <summary>
    /// Импорт из фрагментов
    /// </summary>
    internal class ImportFromFragments : IDisposable
    {
        private readonly string _layerName;
        private readonly string _auxLinesLayerName;
        private readonly string _auxTextsLayerName;
        /// <summary>
        /// One opened document per fragment, filled by GetFragmentDocument so that repeated lookups
        /// reuse it, and emptied by Dispose.
        /// </summary>
        private Dictionary<Fragment, Document> _pool;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="layerName">Слой деталей типоразмера</param>
        /// <param name="auxLinesLayerName">Имя слоя со вспомогательными линиями деталей</param>
        /// <param name="auxTextsLayerName">Имя слоя со вспомогательными текстами деталей</param>
        public ImportFromFragments(string layerName, string auxLinesLayerName, string auxTextsLayerName)
        {
            _pool = new Dictionary<Fragment, Document>();

            _layerName = layerName;
            _auxLinesLayerName = auxLinesLayerName;
            _auxTextsLayerName = auxTextsLayerName;
        }
        /// <summary>
        /// Импорт листа по ID строки
        /// </summary>
        public TData.SheetDefinition ImportSheetByUID(Fragment fragment, Guid firstLevelUID, Guid internalUID)
        {
            // если не пустой фрагмент
            if (fragment == null)
            {
                return null;
            }
            Document fragDoc = GetFragmentDocument(fragment);
            if (fragDoc == null)
            {
                return null;
            }
            // The first UID picks the row in this document; the second picks the row inside the
            // first-level fragment that this row points to.
            return GetSheetByEntry(firstLevelUID, internalUID, fragDoc);
        }
        /// <summary>
        /// Импорт детали по ID строки
        /// </summary>

        public TData.PartDefinition ImportPartByUID(Fragment fragment, Guid firstLevelUID, Guid internalUID)
        {
            // если не пустой фрагмент
            if (fragment == null)
            {
                return null;
            }
            // Opens or reuses the fragment's document; a failed open gives null rather than an
            // exception.
            Document fragDoc = GetFragmentDocument(fragment);
            if (fragDoc == null)
            {
                return null;
            }
            return GetPartByEntry(firstLevelUID, internalUID, fragDoc);
        }

        #region sheets & parts
        /// <summary>
        /// Opens the fragment quietly into a new temporary .grb file, with geometry, status and
        /// variables substituted, and caches the result. A null document is not cached, so the next
        /// call for the same fragment tries to open it again.
        /// </summary>
        Document GetFragmentDocument(Fragment fragment)
        {
            if (fragment == null)
            {
                return null;
            }
            if (!_pool.ContainsKey(fragment))
            {
                var opts = new Fragment.OpenPartOptions();
                opts.DontShowDocument = true;
                opts.QuietMode = true;
                // A new Guid for each document keeps the temporary paths apart; Dispose later
                // deletes the file of each document that was cached.
                opts.DocumentPath = System.IO.Path.GetTempPath() + Guid.NewGuid() + ".grb";
                opts.SaveDocument = true;
                opts.SubstituteGeometry = true;
                opts.SubstituteStatus = true;
                opts.SubstituteVariables = true;
                Document doc = fragment.OpenPart(opts);
                if (doc != null)
                {
                    _pool[fragment] = doc;
                }
                return doc;
            }
            else
            {
                return _pool[fragment];
            }
        }

        /// <summary>
        /// Returns the first sheet found in the document's areas, or null when the import is null
        /// or the list is null or empty.
        /// </summary>
        static TData.SheetDefinition ImportSheetFromFirstArea(Import import)
        {
            if (import == null)
            {
                return null;
            }

            List<TData.SheetDefinition> list = import.ImportAreasAsSheets();

            if (list == null || list.Count == 0)
            {
                return null;
            }

            return list.First();
        }

        /// <summary>
        /// Part counterpart of ImportSheetFromFirstArea: the first part from the areas, or null.
        /// </summary>
        static TData.PartDefinition ImportPartFromFirstArea(Import import)
        {
            if (import == null)
            {
                return null;
            }

            List<TData.PartDefinition> list = import.ImportAreasAsParts();

            if (list == null || list.Count == 0)
            {
                return null;
            }

            return list.First();
        }

        private static void DebugTrace(IEnumerable<ProductStructure> structures)
        {
        }

        /// <summary>
        /// Resolves the row with firstLevelGuid in the given document and follows it to a sheet,
        /// using one of three sources in order: a parent Area of the row, the area reachable from
        /// the bottom-level row in the first-level fragment, or the first area of a document.
        /// </summary>
        private TData.SheetDefinition GetSheetByEntry(Guid firstLevelGuid, Guid bottomLevelID, Document subAssemblyDoc)
        {
            // поиск виртуального компонента первого уровня
            IEnumerable<ProductStructure> structures = ProductStructureProject.GetNestingStructures(subAssemblyDoc);
            DebugTrace(structures);

            RowElement[] a = structures.SelectMany(s => s.GetAllRowElements()).Where(x => x.UID == firstLevelGuid)
                .ToArray();
            // No match and duplicate matches both give null; only a unique row is used.
            if (a.Count() != 1)
            {
                return null;
            }

            RowElement first = a.First();
            Fragment fragmentFirstLevel = first.SourceFragmentFirstLevel; // ссылка на нижний документ 1го уровня
            if (fragmentFirstLevel == null)
            {
                // Without a first-level source, the row's first Area parent is imported with an
                // empty parts layer name. If there is none, the first area on the parts layer of
                // this same document is used.
                Area area = SearchForParentArea(first);
                if (area != null)
                {
                    return new Import(subAssemblyDoc, "", _auxLinesLayerName, _auxTextsLayerName).ImportAreaAsSheet(area);
                }

                // Фрагмент 1 уровня был добавлен во время раскроя в проект и не является отдельным CAD-документом.
                // Пробуем взять текущий CAD-документ
                return ImportSheetFromFirstArea(new Import(subAssemblyDoc, _layerName, _auxLinesLayerName, _auxTextsLayerName));
            }
            Document fragDoc = GetFragmentDocument(fragmentFirstLevel);
            if (fragDoc == null)
            {
                return null;
            }
            // получаем лист из связной области
            TData.SheetDefinition sheetDef = CreateSheetFromConnectedArea(fragDoc, bottomLevelID);
            if (sheetDef != null)
            {
                return sheetDef;
            }

            // Reached when no Area can be reached from the bottom-level row: the first area on the
            // parts layer of the first-level document is used instead.
            return ImportSheetFromFirstArea(new Import(fragDoc, _layerName, _auxLinesLayerName, _auxTextsLayerName));
        }

        /// <summary>
        /// Same lookup as GetSheetByEntry, but it produces a part definition and uses the part
        /// search for the bottom-level row.
        /// </summary>
        private TData.PartDefinition GetPartByEntry(Guid firstLevelGuid, Guid bottomLevelID, Document subAssemblyDoc)
        {
            // поиск виртуального компонента первого уровня
            IEnumerable<ProductStructure> structures = ProductStructureProject.GetNestingStructures(subAssemblyDoc);
            DebugTrace(structures);
            RowElement[] a = structures.SelectMany(s => s.GetAllRowElements()).Where(x => x.UID == firstLevelGuid)
                .ToArray();
            if (a.Count() != 1)
            {
                return null;
            }

            RowElement first = a.First();
            Fragment fragmentFirstLevel = first.SourceFragmentFirstLevel; // ссылка на нижний документ 1го уровня
            if (fragmentFirstLevel == null)
            {
                Area area = SearchForParentArea(first);
                if (area != null)
                {
                    return new Import(subAssemblyDoc, "", _auxLinesLayerName, _auxTextsLayerName).ImportAreaAsPart(area);
                }

                // Фрагмент 1 уровня был добавлен во время раскроя в проект и не является отдельным CAD-документом.
                // Пробуем взять текущий CAD-документ
                return ImportPartFromFirstArea(new Import(subAssemblyDoc, _layerName, _auxLinesLayerName, _auxTextsLayerName));
            }
            Document fragDoc = GetFragmentDocument(fragmentFirstLevel);
            if (fragDoc == null)
            {
                return null;
            }
            // получаем деталь из связной области
            TData.PartDefinition partDef = CreatePartFromConnectedArea(fragDoc, bottomLevelID);
            if (partDef != null)
            {
                return partDef;
            }

            return ImportPartFromFirstArea(new Import(fragDoc, _layerName, _auxLinesLayerName, _auxTextsLayerName));
        }

        private Area SearchForParentArea(RowElement row)
        {
            if (row == null || row.Parents == null)
            {
                return null;
            }

            // Takes the first parent whose object is an Area; a row with no such parent gives
            // null.
            return row.Parents.FirstOrDefault(x => x.Object is Area)?.Object as Area;
        }

        /// <summary>
        /// Breadth-first search that starts at the row with rowUID and moves up through each
        /// object's parents, importing the first Area it meets as a sheet. For example, if the
        /// row's parent has an Area as its own parent, that Area is found on the third dequeue.
        /// Here Import is built from the document alone, without the layer names the part search
        /// passes.
        /// </summary>
        private TData.SheetDefinition CreateSheetFromConnectedArea(Document bottonFragDoc, Guid rowUID)
        {
            Queue<ModelObject> queue = new Queue<ModelObject>();
            IEnumerable<ProductStructure> structures = ProductStructureProject.GetNestingStructures(bottonFragDoc);
            DebugTrace(structures);

            var array = structures.SelectMany(s => s.GetAllRowElements()).Where(x => x.UID == rowUID).ToArray();
            if (array.Count() != 1)
            {
                return null;
            }

            RowElement root = array.First();

            if (root == null)
            {
                return null;
            }

            queue.Enqueue(root);
            // The set is seeded with the root, so the root is never queued again when an object
            // names it as a parent.
            HashSet<ModelObject> visitedObjects = new HashSet<ModelObject>() { root };
            while (queue.Count != 0)
            {
                ModelObject o = queue.Dequeue();
                if (o is Area)
                {
                    Import import = new Import(bottonFragDoc);
                    // The result is returned even when it is null, so the first Area found ends
                    // the search either way.
                    TData.SheetDefinition sheet = import.ImportAreaAsSheet(o as Area);
                    return sheet;
                }
                visitedObjects.Add(o);

                foreach (ParentObject po in o.Parents)
                {
                    if (!visitedObjects.Contains(po.Object))
                    {
                        queue.Enqueue(po.Object);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Like CreateSheetFromConnectedArea, except that an Area which yields no part does not end
        /// the search. The other areas on the same projection are tried first, and after that the
        /// walk goes on through the Area's own parents.
        /// </summary>
        private TData.PartDefinition CreatePartFromConnectedArea(Document bottonFragDoc, Guid rowUID)
        {
            Queue<ModelObject> queue = new Queue<ModelObject>();
            IEnumerable<ProductStructure> structures = ProductStructureProject.GetNestingStructures(bottonFragDoc);
            DebugTrace(structures);

            var array = structures.SelectMany(s => s.GetAllRowElements()).Where(x => x.UID == rowUID).ToArray();
            if (array.Count() != 1)
            {
                return null;
            }

            RowElement root = array.First();

            if (root == null)
            {
                return null;
            }

            queue.Enqueue(root);
            HashSet<ModelObject> visitedObjects = new HashSet<ModelObject>() { root };
            while (queue.Count != 0)
            {
                ModelObject o = queue.Dequeue();
                if (o is Area area)
                {
                    // An empty name is passed for the parts layer, while the layers for auxiliary
                    // lines and texts are kept.
                    Import import = new Import(bottonFragDoc, "", _auxLinesLayerName, _auxTextsLayerName);

                    // Нормальные слои
                    TData.PartDefinition partDef1 = import.ImportAreaAsPart(area);

                    if (partDef1 != null)
                    {
                        return partDef1;
                    }

                    // Теперь ищем контур вобщем
                    foreach (Area a in FindAreasFromParentProjection(area))
                    {
                        // Fallback: the other areas tied to the same projection are tried in
                        // document order until one of them imports.
                        TData.PartDefinition partDef2 = import.ImportAreaAsPart(a);
                        if (partDef2 != null)
                        {
                            return partDef2;
                        }
                    }
                }
                visitedObjects.Add(o);

                foreach (ParentObject po in o.Parents)
                {
                    if (!visitedObjects.Contains(po.Object))
                    {
                        queue.Enqueue(po.Object);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the projection among the area's parents and returns every other area in the
        /// document that also has that projection as a parent. With no document or no projection
        /// the result is empty. The query is lazy and runs only when it is enumerated.
        /// </summary>
        private static IEnumerable<Area> FindAreasFromParentProjection(Area area)
        {
            if (area?.Document == null)
            {
                return Enumerable.Empty<Area>();
            }

            // Проекция на которую ссылается область (native)
            var projection = area.Parents.FirstOrDefault(it => it.Object?.GroupType == ObjectType.Projection)?.Object;
            if (projection == null)
            {
                return Enumerable.Empty<Area>();
            }

            return area.Document.GetAreas().Where(it => it != area && it.Parents.Any(parent => parent.Object == projection));
        }
        #endregion

        /// <summary>
        /// Closes each pooled document and deletes its file, which GetFragmentDocument created in
        /// the temporary folder, then drops the pool.
        /// </summary>
        public void Dispose()
        {
            foreach (var doc in _pool.Values)
            {
                // The path is read before Close because it is still needed to delete the file once
                // the document is closed.
                string path = doc.FileName;
                doc.Close();
                File.Delete(path);
            }
            _pool = null;
        }
    }
}

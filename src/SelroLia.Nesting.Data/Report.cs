/*
 * Builds a nesting report from a project's first result and saves it as XML or as tab-separated
 * text. The project constructor fills per-material, per-part and per-sheet statistics, adds one
 * row per placed part and one per used sheet layout, and then collects business rests. How those
 * rests are grouped depends on the project's cutting type: linear, guillotine or figure. Each
 * nested struct turns its row into tab-joined text through ToString. SaveToTxtFile writes those
 * rows under headings supplied by the caller, and SaveToXmlFile serializes the whole object with
 * XmlSerializer. A report built from a null project, or from one without results, keeps every list
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    [Serializable]
    public class Report
    {
        /// <summary>
        /// Статистика используемых материалов
        /// </summary>
        public struct MaterialUsage
        {
            /// <summary>
            /// Inside Report the simple name MaterialUsage means this struct rather than the
            /// namespace's MaterialUsage class, so the constructor's object initializers below
            /// create this struct.
            /// </summary>
            public string materialName;
            public int usedParts;
            public int usedSheets;
            public int usedPartsToStock;
            public double usage;
            public double effectiveUsage;
            /// <summary>
            /// Columns: name, used parts, parts to stock, sheets, usage, effective usage. The two
            /// doubles use the default ToString, so their decimal separator follows the current
            /// culture.
            /// </summary>
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    materialName,
                    usedParts.ToString(),
                    usedPartsToStock.ToString(),
                    usedSheets.ToString(),
                    usage.ToString(),
                    effectiveUsage.ToString()
                } );
            }
        }

        /// <summary>
        /// Статситика размещения деталей
        /// </summary>
        public struct PartStats
        {
            public string name;
            public string notation;
            public int totalCount;
            public int totalCountToStock;
            public int placedCount;
            public int placedCountToStock;
            public int leftCount;
            public string material;
            /// <summary>
            /// Columns: name, notation, total, material, placed, placed to stock, left.
            /// totalCountToStock is kept in the struct but not written.
            /// </summary>
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    name,
                    notation,
                    totalCount.ToString(),
                    material,
                    placedCount.ToString(),
                    placedCountToStock.ToString(),
                    leftCount.ToString()
                } );
            }
        }

        // Статистика использования листов
        public struct SheetStats
        {
            public string name;
            public string notation;
            public int totalCount;
            public int usedCount;
            public int leftCount;
            public string material;
            /// <summary>
            /// Columns: name, notation, total, material, used, left.
            /// </summary>
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    name,
                    notation,
                    totalCount.ToString(),
                    material,
                    usedCount.ToString(),
                    leftCount.ToString()
                } );
            }
        }

        // Статус детали
        public struct NestedPartInstance
        {
            public string name;
            public string notation;
            public string material;
            public string dimensions;
            public string position;
            /// <summary>
            /// Columns: name, notation, material, dimensions, sheet position text.
            /// </summary>
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    name,
                    notation,
                    material,
                    dimensions,
                    position
                } );
            }
        }

        // Статус использованного листа
        public struct UsedSheetInstance
        {
            public string name;
            public string notation;
            public string material;
            /// <summary>
            /// One-based: the layout's SheetIndex plus one.
            /// </summary>
            public int instanceIndex;
            public double usage;
            /// <summary>
            /// Columns: name, notation, material, one-based instance number, usage.
            /// </summary>
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    name,
                    notation,
                    material,
                    instanceIndex.ToString(),
                    usage.ToString()
                } );
            }
        }

        // Статус деловых отходов для линейных деталей
        public struct LinearBusinessRest
        {
            public string sheetName;
            /// <summary>
            /// Rest width formatted by makeString, e.g. "600.00".
            /// </summary>
            public string dimension;
            public int count;
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    sheetName,
                    dimension,
                    count.ToString()
                } );
            }
        }

        // Статус деловых отходов для гильотинного раскроя
        public struct GuillotineBusinessRest
        {
            public string sheetName;
            /// <summary>
            /// Width and height joined by makeSizeString, e.g. "600.00x400.00".
            /// </summary>
            public string dimensions;
            public int count;
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    sheetName,
                    dimensions,
                    count.ToString()
                } );
            }
        }

        // Статус деловых отходов для фигурного раскроя
        public struct FigureBusinessRest
        {
            public string sheetName;
            /// <summary>
            /// Area already turned into text by makeString.
            /// </summary>
            public string area;
            public override string ToString()
            {
                return string.Join( _tableSeparator, new List<string>
                {
                    sheetName,
                    area
                } );
            }
        }

        /// <summary>
        /// XmlSerializer needs this constructor to read a report back; it leaves every list null.
        /// </summary>
        public Report()
        {
        }

        public Report( Project project )
        {
            // With no project or no result nothing is filled and every list stays null, while
            // SaveToTxtFile expects them filled.
            if( project == null || !project.HasResult() )
            {
                return;
            }

            // Only the first result is reported; any further entries in Results are ignored.
            var result = project.Results[0];

            /////////////////////////
            // Статистика используемых материалов
            //////////////////////////////
            var usageMats = result.MaterialsUsage();
            // The capacity comes from a first MaterialsUsage call. The loop calls it again and
            // copies each entry's values into the struct above.
            MaterialStatistics = new List<MaterialUsage>( usageMats.Count );
            foreach( var usage in result.MaterialsUsage() )
            {
                MaterialStatistics.Add( new MaterialUsage
                {
                    effectiveUsage = usage.EffectiveKIM,
                    materialName = usage.MaterialName,
                    usage = usage.KIM,
                    usedParts = usage.UsedParts,
                    usedPartsToStock = usage.UsedPartsToStock,
                    usedSheets = usage.UsedSheets
                } );
            }

            /////////////////////////
            // Статистика разместившихся деталей
            //////////////////////////////
            PartStatistics = new List<PartStats>( project.Parts.Count );
            // Only active parts get a row. leftCount is total minus placed, so a part with Count
            // 10 and 7 placed shows 3 left.
            foreach( var part in project.ActiveParts )
            {
                // Placed counts are looked up in the result by part ID.
                var placedCount = result.GetCountPartsPlaced( part.ID );
                PartStatistics.Add( new PartStats
                {
                    name = part.Name,
                    notation = part.Notation,
                    totalCount = part.Count,
                    totalCountToStock = part.CountToStock,
                    placedCount = placedCount,
                    leftCount = part.Count - placedCount,
                    placedCountToStock = result.GetCountPartsPlacedToStock( part.ID ),
                    material = part.MaterialType
                } );
            }

            /////////////////////////
            // Статистика использования листов
            //////////////////////////////
            SheetsStatistics = new List<SheetStats>( project.Sheets.Count );
            // The same is done for active sheets: a sheet with Count 5 and 2 used layouts shows 3
            // left.
            foreach( var sheet in project.ActiveSheets )
            {
                var nUsed = result.GetCountSheetsUsed( sheet.ID );
                SheetsStatistics.Add( new SheetStats
                {
                    name = sheet.Name,
                    notation = sheet.Notation,
                    totalCount = sheet.Count,
                    usedCount = nUsed,
                    leftCount = sheet.Count - nUsed,
                    material = sheet.MaterialType
                } );
            }

            /////////////////////////
            // Статус каждой размещённой детали
            //////////////////////////////
            int cnt = PartStatistics.Sum( x => x.placedCount );
            // The capacity is the total placed count from the part rows above, so this step must
            // come after that loop.
            NestedPartInstances = new List<NestedPartInstance>( cnt );
            // One entry per layout, so a sheet used three times gives three rows.
            UsedSheetsInstances = new List<UsedSheetInstance>( result.Layouts.Count );

            foreach( var sheet in result.Layouts )
            {
                // The sheet definition supplies name, notation and material; the layout supplies
                // the index and KIM.
                var usedSheet = project.GetSheetByID( sheet.SheetID );
                UsedSheetsInstances.Add( new UsedSheetInstance
                {
                    instanceIndex = sheet.SheetIndex + 1,
                    material = usedSheet.MaterialType,
                    name = usedSheet.Name,
                    notation = usedSheet.Notation,
                    usage = sheet.KIM
                } );

                // Position text shared by every part on this layout. SheetIndex 2 gives "Name #3"
                // when the notation is blank and "Name (Notation) #3" otherwise.
                string sheetPos = string.IsNullOrWhiteSpace( usedSheet.Notation ) ? string.Format( "{0} #{1}", usedSheet.Name, 1 + sheet.SheetIndex ) : string.Format( "{0} ({1}) #{2}", usedSheet.Name, usedSheet.Notation, 1 + sheet.SheetIndex );
                foreach( var part in sheet.PartPositions )
                {
                    string dims = null;
                    // A linear part shows its single length; any other part shows its bounding-box
                    // width x height, e.g. "120.00x45.50".
                    if( part.Part.IsLinearPart )
                    {
                        dims = makeString( part.Part.GetLinearPartSize() );
                    }
                    else
                    {
                        var bRect = part.Part.GetBoundingRectangle();
                        dims = makeSizeString( bRect.Width, bRect.Height );
                    }
                    NestedPartInstances.Add( new NestedPartInstance
                    {
                        name = part.Part.Name,
                        notation = part.Part.Notation,
                        dimensions = dims,
                        material = part.Part.MaterialType,
                        position = sheetPos
                    } );
                }
            }

            /////////////////////////
            // Статистика деловых остатков
            //////////////////////////////
            if( project.IsLinearType() ) {
                // Counts business rests by (sheet name, rest width). Height is not part of the
                // key, sheets with equal names share counts, and widths must be exactly equal
                // doubles to fall into one group.
                var bussinessRestsCountByDimension = new Dictionary<Tuple<string, double>, int>();

                foreach( var sheetLayout in result.Layouts ) {
                    // Null layouts and layouts without rests add nothing.
                    if( sheetLayout == null || sheetLayout.Rests == null || sheetLayout.Rests.Count == 0 ) {
                        continue;
                    }
                    var usedSheet = project.GetSheetByID( sheetLayout.SheetID );

                    foreach( var rest in sheetLayout.Rests ) {
                        if( rest.BusinessWaste ) {
                            // Two business rests of width 600 on sheet "A" produce one key with a
                            // count of 2.
                            var key = Tuple.Create( usedSheet.Name, rest.Rectangle.Width );
                            if( bussinessRestsCountByDimension.ContainsKey( key ) ) {
                                // An existing key is incremented; a new key starts at 1.
                                bussinessRestsCountByDimension[key] += 1;
                            }
                            else {
                                bussinessRestsCountByDimension.Add( key, 1 );
                            }
                        }
                    }
                }

                // Only this branch's list is created, so the other two rest lists stay null;
                // SaveToTxtFile relies on that to pick a single rest table.
                LinearBusinessRests = new List<LinearBusinessRest>();
                // One row per distinct key, with the count read back from the dictionary.
                foreach(var pair in bussinessRestsCountByDimension.Keys ) {
                    LinearBusinessRests.Add( new LinearBusinessRest {
                        dimension = makeString( pair.Item2 ),
                        sheetName = pair.Item1,
                        count = bussinessRestsCountByDimension[pair]
                    } );
                }
            }
            else if( project.IsGuillotineType() ) {
                // Works like the linear case, but the key also holds height, so 600x400 and
                // 400x600 rests are counted separately.
                var bussinessRestsCountByDimension = new Dictionary<Tuple<string, double, double>, int>();

                foreach( var sheetLayout in result.Layouts ) {
                    if( sheetLayout == null || sheetLayout.Rests == null || sheetLayout.Rests.Count == 0 ) {
                        continue;
                    }
                    var usedSheet = project.GetSheetByID( sheetLayout.SheetID );
                    // Layouts whose sheet ID the project does not know are skipped, and so are
                    // null rests below.
                    if( usedSheet == null ) {
                        continue;
                    }

                    foreach( var rest in sheetLayout.Rests ) {
                        if( rest == null ) {
                            continue;
                        }

                        if( rest.BusinessWaste ) {
                            var key = Tuple.Create( usedSheet.Name, rest.Rectangle.Width, rest.Rectangle.Height );
                            if( bussinessRestsCountByDimension.ContainsKey( key ) ) {
                                bussinessRestsCountByDimension[key] += 1;
                            }
                            else {
                                bussinessRestsCountByDimension.Add( key, 1 );
                            }
                        }
                    }
                }

                GuillotineBusinessRests = new List<GuillotineBusinessRest>();
                // Each key's width and height become one size string, e.g. (600, 400) gives
                // "600.00x400.00".
                foreach( var pair in bussinessRestsCountByDimension.Keys ) {
                    GuillotineBusinessRests.Add( new GuillotineBusinessRest {
                        dimensions = makeSizeString( pair.Item2, pair.Item3 ),
                        sheetName = pair.Item1,
                        count = bussinessRestsCountByDimension[pair]
                    } );
                }
            }
            else if( project.IsFigureType() ) {
                // Figure rests are not grouped: each business rest becomes its own row carrying
                // its area.
                FigureBusinessRests = new List<FigureBusinessRest>();

                foreach( var sheetLayout in result.Layouts ) {
                    // Figure rests come from FigureRests, not Rests; layouts without any are
                    // skipped.
                    if( sheetLayout.FigureRests == null || sheetLayout.FigureRests.Count == 0 ) {
                        continue;
                    }
                    var usedSheet = project.GetSheetByID( sheetLayout.SheetID );

                    foreach( var rest in sheetLayout.FigureRests ) {
                        if( rest.BusinessWaste ) {
                            FigureBusinessRests.Add( new FigureBusinessRest {
                                sheetName = usedSheet.Name,
                                area = makeString( rest.Area )
                            } );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Статистика по материалам
        /// </summary>
        public List<MaterialUsage> MaterialStatistics { get; set; }

        /// <summary>
        /// Статистика по деталям
        /// </summary>
        public List<PartStats> PartStatistics { get; set; }

        /// <summary>
        /// Статистика по листам
        /// </summary>
        public List<SheetStats> SheetsStatistics { get; set; }

        /// <summary>
        /// Инфаормация о каждой размещённой детали
        /// </summary>
        public List<NestedPartInstance> NestedPartInstances { get; set; }

        /// <summary>
        /// информация об использованных листах
        /// </summary>
        public List<UsedSheetInstance> UsedSheetsInstances { get; set; }

        /// <summary>
        /// Статистика деловых остатков деталей
        /// </summary>
        public List<GuillotineBusinessRest> GuillotineBusinessRests { get; set; }

        public List<LinearBusinessRest> LinearBusinessRests { get; set; }

        public List<FigureBusinessRest> FigureBusinessRests { get; set; }


        /// <summary>
        /// Сохранить как xml-файл
        /// </summary>
        public bool SaveToXmlFile(string filepath)
        {
            // A blank path, or a file that cannot be created, returns false. FileMode.Create
            // replaces an existing file.
            if (string.IsNullOrWhiteSpace(filepath))
            {
                return false;
            }
            System.IO.Stream stream = null;
            try
            {
                stream = new System.IO.FileStream( filepath, System.IO.FileMode.Create );

            }
            catch ( Exception )
            {
                return false;
            }
            if ( stream != null )
            {
                // Serializes public properties; the nested structs are written with their public
                // fields as elements.
                var sw = new System.Xml.Serialization.XmlSerializer( this.GetType() );
                sw.Serialize( stream, this );
                stream.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Сохранить как txt-файл таблицы статистики
        /// </summary>
        public bool SaveToTxtFile( string filepath, List<string> tablesNames )
        {
            // A blank path returns false before any list is read.
            if( string.IsNullOrWhiteSpace( filepath ) ) {
                return false;
            }

            // tablesNames needs at least five entries, and a sixth when rests exist;
            // the list order is the section order in the file.
            var allLines = new List<string> { tablesNames[0] };
            // Each list must be non-null here, as the project constructor leaves them. Every
            // section is a heading line followed by one line per struct.
            allLines.AddRange( MaterialStatistics.Select( x => x.ToString() ) );

            allLines.Add( tablesNames[1] );
            allLines.AddRange( PartStatistics.Select( x => x.ToString() ) );

            allLines.Add( tablesNames[2] );
            allLines.AddRange( SheetsStatistics.Select( x => x.ToString() ) );

            allLines.Add( tablesNames[3] );
            allLines.AddRange( NestedPartInstances.Select( x => x.ToString() ) );

            allLines.Add( tablesNames[4] );
            allLines.AddRange( UsedSheetsInstances.Select( x => x.ToString() ) );

            // Only the rests of the project's type are filled.
            var rests = GuillotineBusinessRests?.Select( x => x.ToString() ) ?? LinearBusinessRests?.Select( x => x.ToString() ) ?? FigureBusinessRests?.Select( x => x.ToString() );
            // If the chosen rest list is empty, its heading is left out and tablesNames[5] is not
            // read.
            if( rests != null && rests.Any() ) {
                allLines.Add( tablesNames[5] );
                allLines.AddRange( rests );
            }

            try {
                // Overwrites an existing file; any exception while writing becomes a false result.
                System.IO.File.WriteAllLines( filepath, allLines );
            }
            catch( Exception ) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared by every nested struct's ToString; nested types may read this private constant.
        /// </summary>
        private const string _tableSeparator = "\t";
        /// <summary>
        /// Two decimals with group separators in the current culture, e.g. 1234.5 gives "1,234.50"
        /// under en-US.
        /// </summary>
        private static Func<double, string> makeString = x => string.Format( "{0:N2}", x );
        /// <summary>
        /// Width, then a lowercase x, then height, e.g. (1200, 600) gives "1,200.00x600.00" under
        /// en-US.
        /// </summary>
        private static Func<double, double, string> makeSizeString = ( double x, double y ) => makeString( x ) + "x" + makeString( y );
    }
}

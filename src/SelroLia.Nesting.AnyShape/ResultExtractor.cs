using System;
using System.Collections.Generic;
using SelroLia.Nesting.Data;
using Point = SelroLia.Nesting.Data.Point;

namespace SelroLia.Nesting.AnyShape
{
    internal class ResultExtractor
    {
        AnyShapeObject _anyObj;

        public ResultExtractor( AnyShapeObject anyShape )
        {
            this._anyObj = anyShape;
        }

        public List<SheetLayout> ExtractResult()
        {
            List<SheetLayout> results = new List<SheetLayout>();

            var partCntr = new Dictionary<Int32, Int32>();        //key - partId, value - cnt
            var stockCntr = new Dictionary<Int32, Int32>();        //key - stockId, value - cnt

            for( int i = 0; i < _anyObj.TotalNumberOfUtilizedStock; i++ )
            {
                Int32 totNumberOfUtilizedParts = 0;
                Int32 stockIndex = 0;
                Int32 stockID = 0;

                _anyObj.NumberOfUtilizedParts( i, out totNumberOfUtilizedParts, out stockIndex, out stockID );

                int stockRealInd = stockID;
 
                //layout counter
                if( stockCntr.ContainsKey( stockRealInd ) )
                    stockCntr[stockRealInd]++;
                else
                    stockCntr.Add( stockRealInd, 0 );

                // The layout index counts earlier layouts on the same stock ID. The first layout
                // gets 0, the next 1, and so on.
                SheetLayout layout = new SheetLayout( stockRealInd, stockCntr[stockRealInd], null, 0d, "" );

                for( int j = 0; j < totNumberOfUtilizedParts; j++ )
                {
                    int type;
                    int numberOfVertices;

                    double centerX;
                    double centerY;
                    Double radius;
                    Double fAngle;

                    int isPartOverturned;
                    int numberOfHoles;

                    //координаты позиции части
                    double posX;
                    double posY;

                    int partStockIndex;
                    int partIndex;
                    //глобальные номера части и заготовки, под которой находится часть
                    int sheetID;
                    int partID;

                    _anyObj.GetUtilizedPart( i, j, out type, out numberOfVertices, out centerX, out centerY, out radius, out fAngle, out isPartOverturned, out numberOfHoles, out posX, out posY, out partStockIndex, out partIndex, out sheetID, out partID );

                    // Parts are grouped by the part ID returned by the engine, so every copy of
                    // one definition shares one counter.
                    int glPartInd = partID; //an external point of view on part index

                    if( partCntr.ContainsKey( glPartInd ) )
                        partCntr[glPartInd]++;
                    else
                        partCntr.Add( glPartInd, 0 );

                    // The rotated flag is set only for angles above 1e-6, so tiny engine round-off
                    // still counts as unrotated.
                    layout.AddFigurePart( glPartInd, partCntr[glPartInd], new Point( posX, posY ), ( fAngle > 0.000001 ), fAngle, isPartOverturned == 1 );
                }

                Int32 returnStockIndx = 0; //вых параметр стокID из

                // AreaCovered overwrites stockIndex. Only the usage ratio is kept from this call.
                stockIndex = 0;
                Double outKIM;
                _anyObj.AreaCovered( i, out outKIM, out stockIndex, out returnStockIndx );
                layout.KIM = outKIM;

                results.Add( layout );
            }

            return results;
        }
    }
}

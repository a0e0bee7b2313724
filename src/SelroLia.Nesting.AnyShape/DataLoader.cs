/*
 * Converts part and sheet definitions into the numeric form an AnyShapeObject takes, writing one
 * indexed record per copy of each part or sheet. Each copy's outline goes in as one header call,
 * then one vertex call per segment start point, then one arc call per arc. Holes follow with
 * consecutive hole indices. Before loading, figure contours are rebuilt so that every arc sweeping
 * a quarter turn or more is split into smaller arcs. Sheets are first offset by the negated
 * margin, and sheets whose result is empty or has almost no area are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;

namespace SelroLia.Nesting.AnyShape
{
    /// <summary>
    /// Holds two running counters, so the same instance keeps assigning new part and stock indices
    /// across repeated load calls; the counters are never reset.
    /// </summary>
    internal class DataLoader
    {
        /// <summary>
        /// Area threshold: a sheet profile whose offset area is at or below this value is treated
        /// as unusable and skipped.
        /// </summary>
        private const double CompareEps = 1e-8;

        /// <summary>
        /// Index that the next loaded part copy receives; it is read and then incremented in
        /// LoadPart.
        /// </summary>
        private Int32 _indexOfLastPart;
        /// <summary>
        /// Index that the next loaded sheet copy receives; it is read and then incremented in
        /// LoadMaterialSheet.
        /// </summary>
        private Int32 _indexOfLastSheet;
   
        private FigureNestingParameters _figureParams;
        private AnyShapeObject _anyObj;

        /// <summary>
        /// Stores the target object and shared nesting parameters; nothing is sent to the target
        /// until a load method runs.
        /// </summary>
        public DataLoader( AnyShapeObject anyObject, FigureNestingParameters figureParams )
        {
            this._anyObj = anyObject;
            this._figureParams = figureParams;
        }

        /// <summary>
        /// Sets the total part count first, then loads each copy separately. For example,
        /// definitions with Count 3 and 2 give NumberOfParts 5, and the copies take indices 0 to 4
        /// in enumeration order.
        /// </summary>
        public void LoadParts( IEnumerable<PartDefinition> partDefs, double anyPrecision )
        {
            // Count() enumerates the sequence; a null or empty input leaves NumberOfParts
            // untouched.
            if( partDefs == null ||  partDefs.Count() == 0 )
                return;

            _anyObj.NumberOfParts = partDefs.Sum( x => x.Count );

            foreach( var partDefinition in partDefs )
            {
                for( int cntPart = 1; cntPart <= partDefinition.Count; cntPart++ )
                    LoadPart( partDefinition, anyPrecision );
            }
        }

        /// <summary>
        /// Offsets every sheet once and keeps only sheets whose result is non-empty with area above
        /// CompareEps. NumberOfStockPieces is the sum of Count over the kept sheets only, so
        /// dropped sheets take no stock indices.
        /// </summary>
        public void LoadMaterialSheets( IEnumerable<SheetDefinition> sheetDefs, double margin )
        {
            if( sheetDefs == null || sheetDefs.Count() == 0 )
                return;

            //fltering
            var profilePairs = sheetDefs.Select( 
                sheet => Tuple.Create( sheet, GetSheetOffsetProfile( sheet, margin ) ) )
                .Where( pair => !pair.Item2.Empty() && Area.Calculate( pair.Item2 ) > CompareEps ).ToList();

            // When every sheet is filtered out, neither NumberOfStockPieces nor any stock record
            // is written.
            if( !profilePairs.Any() )
                return;

            _anyObj.NumberOfStockPieces = profilePairs.Sum( x => x.Item1.Count );

            foreach( var item in profilePairs )
            {
                SheetDefinition sheetDef = item.Item1;

                var contourProfile = item.Item2;

                // Each copy of a sheet reuses the same offset profile rather than offsetting
                // again.
                for( int count = 0; count < sheetDef.Count; count++ )
                {
                    LoadMaterialSheet( sheetDef, contourProfile );
                }
            }
        }

        /// <summary>
        /// Rectangle and circle outlines are wrapped as figure contours, then arcs are split by
        /// FixContourForAnyShape. The contour's vertices are then written, followed by its arcs.
        /// </summary>
        private void BeginMaterialSheet( int stockIndex, Contour outer, int holes, double margin, int sheetID )
        {
            //validate outer type
            FigureContour fixedOuter = null;

            switch( outer )
            {
                case( RectangularContour rectOuter ):
                    {
                        fixedOuter = new FigureContour( rectOuter );
                        break;
                    }

                case( CircleContour circOuter ):
                    {
                        fixedOuter = new FigureContour( circOuter );
                        break;
                    }

                case( FigureContour figOuter ):
                    {
                        fixedOuter = figOuter;
                        break;
                    }
            }

            fixedOuter = FixContourForAnyShape( fixedOuter ) as FigureContour;

            if( fixedOuter == null )
                return;

            // The vertex count given to the stock record is the number of segments, because each
            // segment contributes its start point as one vertex.
            _anyObj.SetStock( stockIndex, 0, fixedOuter.Objects.Count, 0, 0, 0, holes, margin, 0, sheetID );

            int vtx = 0;
            foreach( var s in fixedOuter.Objects )
            {
                _anyObj.SetStockVertex( stockIndex, vtx, s.Begin.X, s.Begin.Y, vtx );
                vtx++;
            }

            // The arc index advances for every segment, not only for arcs, so an arc's index
            // equals the index of its starting vertex. In a contour of line, arc, line, the arc is
            // written with index 1.
            int arc = 0;
            foreach( var s in fixedOuter.Objects )
            {
                if( s is ContourArc )
                {
                    ContourArc cur = s as ContourArc;

                    // Direction is sent as 0 for counterclockwise and 1 for clockwise.
                    _anyObj.SetStockArc( stockIndex, arc, cur.Center.X, cur.Center.Y, ( cur.Ccw ? 0 : 1 ), arc );
                }

                arc++;
            }
        }

        /// <summary>
        /// A whole circular part is described by centre and radius alone, with type flag 1 and zero
        /// vertices. Rotation step and overturn settings are not passed for it.
        /// </summary>
        private void LoadCirclePart( Int32 partIndex, CircleContour circ, AnyShapePartParameters partParams )
        {
            _anyObj.SetPart( partIndex, 1, 0, circ.Center.X, circ.Center.Y, circ.Radius, 0 , 0d, 0d, 0d, 0, 0, partParams.PartID );
        }

        /// <summary>
        /// Rectangles are wrapped and circles are wrapped and then arc-split. Figure contours are
        /// used as given, since LoadPart has already run them through FixProfileForAnyShape. A null
        /// outline writes nothing.
        /// </summary>
        private void BeginNonCirclePart( Int32 partIndex, Contour outer, AnyShapePartParameters partParams, Int32 holes )
        {
            FigureContour fixedOuter = null;

            switch( outer )
            {
                case( RectangularContour rectOuter ):
                {
                    fixedOuter = new FigureContour( rectOuter );
                    break;
                }

                case( CircleContour circOuter ):
                {
                    fixedOuter = FixContourForAnyShape( new FigureContour( circOuter ) ) as FigureContour;
                    break;
                }

                case( FigureContour figOuter ):
                {
                    fixedOuter = figOuter;
                    break;
                }

                case null: return;
            }

            _anyObj.SetPart( partIndex, 0, fixedOuter.Objects.Count, 0, 0, 0, holes, partParams.RotationStep, 0, 0, partParams.OverturnAllowed, 0, partParams.PartID );
            
            int vtx = 0;
            foreach( var s in fixedOuter.Objects )
            {
                _anyObj.SetPartVertex( partIndex, vtx, s.Begin.X, s.Begin.Y, vtx );
                vtx++;
            }

            // As with stock outlines, the arc index follows the segment index, so it lines up with
            // the vertex written for the same segment.
            int arc = 0;
            foreach( var s in fixedOuter.Objects )
            {
                if( s is ContourArc )
                {
                    ContourArc cur = s as ContourArc;

                    _anyObj.SetPartArc( partIndex, arc, cur.Center.X, cur.Center.Y, ( cur.Ccw ? 0 : 1 ), arc );
                }
                
                arc++;
                
            }
        }

        //called after BeginPart
        private void LoadPartHole( Int32 partIndex, Int32 holeIndex, Contour inner, Boolean partInPart )
        {
            // Circular holes use type flag 1 with centre and radius; the part-in-part flag becomes
            // 1 or 0.
            if( inner is CircleContour ) //circle
            {
                var c = inner as CircleContour;
                _anyObj.SetPartHole( partIndex, holeIndex, 1, 0, c.Center.X, c.Center.Y, c.Radius, ( partInPart ? 1 : 0 ), 0 );
            }
            else
            {
                FigureContour holeContour = null;
                if( inner is RectangularContour )
                {
                    holeContour = new FigureContour( inner as RectangularContour );
                }
                else if( inner is FigureContour )
                {
                    holeContour = inner as FigureContour;
                }

                // The hole index is passed again as the last argument here, while the circle
                // branch passes 0 in that slot.
                _anyObj.SetPartHole( partIndex, holeIndex, 0, holeContour.Objects.Count, 0, 0, 0, ( partInPart ? 1 : 0 ), holeIndex );

                int vtx = 0;
                foreach( var s in holeContour.Objects )
                {
                    _anyObj.SetPartHoleVertex( partIndex, holeIndex, vtx, s.Begin.X, s.Begin.Y, vtx );
                    vtx++;
                }

                int arc = 0;
                foreach( var s in holeContour.Objects )
                {
                    if( s is ContourArc )
                    {
                        var cur = s as ContourArc;
                        _anyObj.SetPartHoleArc( partIndex, holeIndex, arc, cur.Center.X, cur.Center.Y, ( cur.Ccw ? 0 : 1 ), arc );
                    }

                    arc++;
                }
            }
        }

        /// <summary>
        /// Takes the next part index, builds parameters from the shared settings and this
        /// definition, and arc-splits every contour of the calculation profile. A profile made of
        /// one circle becomes a circle part. Otherwise counterclockwise contours are sent as
        /// outlines and clockwise contours as holes.
        /// </summary>
        private void LoadPart( PartDefinition partDef, double anyPrecision )
        {
            var partParams  = new AnyShapePartParameters( _figureParams, partDef );
            Int32 partIndex = _indexOfLastPart;
            _indexOfLastPart++;

            var figureProfile = FixProfileForAnyShape( partDef.GetCalculationProfile() );

            if( figureProfile.Contours.Count == 1 && figureProfile.Contours[0] is CircleContour ) //circle part
            {
                LoadCirclePart( partIndex, figureProfile.Contours[0] as CircleContour, partParams );
                return;
            }

            // Every counterclockwise contour is sent with the same part index and with the hole
            // count reported by the definition.
            foreach( var cont in figureProfile.Contours ) //no circles only
            {
                if( cont.Orientation == Contour.OrientationType.Counterclockwise )
                    BeginNonCirclePart( partIndex, cont, partParams, partDef.GetProfileHolesNumber() );
            }

            // Hole indices count only clockwise contours, in profile order, starting at 0.
            int holeIndex = 0;
            foreach( var cont in figureProfile.Contours )
            {
                if( cont.Orientation == Contour.OrientationType.Clockwise )
                {
                    LoadPartHole( partIndex, holeIndex, cont, partParams.PartInPart );
                    holeIndex++;
                }            
            }
        }

        /// <summary>
        /// Splits arcs so that the rebuilt contour has no arc that sweeps π/2 or more. An arc of at
        /// least π is subdivided twice into four pieces. An arc from π/2 up to π is subdivided once
        /// into two. Smaller arcs and lines are cloned. Contours that are not figure contours are
        /// cloned unchanged.
        /// </summary>
        private static Contour FixContourForAnyShape( Contour contour )
        {
            //починка дуг в фигурном контуре
            if( contour is FigureContour )
            {
                var oldOne = contour as FigureContour;
                // The rebuilt contour keeps the old orientation, which later decides whether it is
                // read as an outline or a hole.
                var newOne = new FigureContour( ) { Orientation = oldOne.Orientation };

                //в цикле добавляем в fixedContour все отрезки из pContour и анализируем каждый получающийся в fixedContour объект
                //если текущий объект не является дугой, или является дугой, не имеющей проблема с точностью, то вставляем его
                //иначе разбиваем дуги пока не получим подходящие хорды

                for( int i = 0; i < oldOne.Objects.Count; i++ )
                {
                    if( oldOne.Objects[i] is ContourArc )
                    {
                        var arcObject = oldOne.Objects[i] as ContourArc;

                        if( Math.Abs( arcObject.Angle ) >= Math.PI )
                        {
                            var subdividedArcs = arcObject.GetSubdivision();
                            var subSubArcsFirst = subdividedArcs.Item1.GetSubdivision();
                            var subSubArcsSecond = subdividedArcs.Item2.GetSubdivision();

                            newOne.Objects.Add( subSubArcsFirst.Item1 );
                            newOne.Objects.Add( subSubArcsFirst.Item2 );
                            newOne.Objects.Add( subSubArcsSecond.Item1 );
                            newOne.Objects.Add( subSubArcsSecond.Item2 );

                        }
                        else if( Math.Abs( arcObject.Angle ) >= Math.PI / 2.0 )
                        {
                            var subdividedArcs = arcObject.GetSubdivision();

                            newOne.Objects.Add( subdividedArcs.Item1 );
                            newOne.Objects.Add( subdividedArcs.Item2 );
                        }
                        else
                        {
                            newOne.Objects.Add( arcObject.Clone() );
                        }
                    }
                    else //line object
                    {
                        newOne.Objects.Add( oldOne.Objects[i].Clone() );
                    }
                }

                return newOne;
            }
            else
            {
                return contour.Clone();
            }
        }

        /// <summary>
        /// The new profile keeps the original area value and contour order; only the contours
        /// themselves are replaced.
        /// </summary>
        private static Profile FixProfileForAnyShape( Profile profile )
        {
            var result = new Profile( profile.Area );
            for( var i = 0; i < profile.Contours.Count; i++ )
            {
                result.AddContour( FixContourForAnyShape( profile.Contours[i] ) );
            }

            return result;
        }

        /// <summary>
        /// Applies the sheet margin as an offset of the negated margin. Because of this, later
        /// stock calls pass a margin of 0.
        /// </summary>
        private Profile GetSheetOffsetProfile( SheetDefinition sheetDef, Double margin )
        {
            return OffsetProfile.Offset( sheetDef.GetProfile(), -margin );
        }

        /// <summary>
        /// Only the first counterclockwise contour becomes the stock outline, because the loop
        /// stops there. The hole count comes from the offset profile, and clockwise contours become
        /// holes with consecutive indices from 0.
        /// </summary>
        private void LoadMaterialSheet( SheetDefinition sheetDef, Profile contourProfile )
        {
            Int32 stockIndex = _indexOfLastSheet;
            _indexOfLastSheet++;

            //found outer
            foreach( Contour cont in contourProfile.Contours )
            {
                if( cont.Orientation == Contour.OrientationType.Counterclockwise )
                {
                    BeginMaterialSheet( stockIndex, cont, contourProfile.GetHolesNumber(), 0 /*no margin*/, sheetDef.ID );
                    break;
                }
            }

            //process holes
            int holeIndex = 0;
            foreach( Contour cont in contourProfile.Contours )
            {
                if( cont.Orientation == Contour.OrientationType.Clockwise )
                {
                    LoadSheetHole( stockIndex, holeIndex, cont, 0 /*offset can't the in AnyShape*/ );
                    holeIndex++;
                }
            }
        }

        /// <summary>
        /// Circular holes are written as centre and radius with type flag 1. Other holes are
        /// converted to figure contours and arc-split, then written as vertices followed by arcs.
        /// If the result is not a figure contour, nothing is written.
        /// </summary>
        private void LoadSheetHole( Int32 stockIndex, Int32 holeIndex, Contour inner, double margin )
        {
            if( inner is CircleContour ) //circle
            {
                var c = inner as CircleContour;
                _anyObj.SetStockHole( stockIndex, holeIndex, 1, 0, c.Center.X, c.Center.Y, c.Radius, 0, holeIndex );
            }
            else
            {
                FigureContour holeContour = null;
                if( inner is RectangularContour )
                {
                    holeContour = new FigureContour( inner as RectangularContour );
                }
                else if( inner is FigureContour )
                {
                    holeContour = inner as FigureContour;
                }

                holeContour = FixContourForAnyShape( holeContour ) as FigureContour;
                if( holeContour == null )
                    return;

                _anyObj.SetStockHole( stockIndex, holeIndex, 0, holeContour.Objects.Count, 0, 0, 0, 0, holeIndex );

                int vtx = 0;
                foreach( var s in holeContour.Objects )
                {
                    _anyObj.SetStockHoleVertex( stockIndex, holeIndex, vtx, s.Begin.X, s.Begin.Y, vtx );
                    vtx++;
                }

                int arc = 0;
                foreach( var s in holeContour.Objects )
                {
                    if( s is ContourArc )
                    {
                        var cur = s as ContourArc;
                        // The arc index again follows the segment index, so it matches the start
                        // vertex of the same segment.
                        _anyObj.SetStockHoleArc( stockIndex, holeIndex, arc, cur.Center.X, cur.Center.Y, ( cur.Ccw ? 0 : 1 ), arc );
                    }
                    arc++;
                }
            }
        }
    }
}

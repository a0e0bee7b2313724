/*
 * Feeds part and sheet definitions into the native nesting library and answers its requests for
 * geometry. LoadParts registers each part as "P" plus its ID, and LoadSheets registers each sheet
 * as "S" plus its ID. Later, the native side calls the two stored callback delegates with those
 * names. Each callback strips the prefix, finds the definition and streams its contours through
 * the NDwg calls. LoadParts and LoadSheets must run first, because the callbacks only search the
 * lists they fill. Every native return value is forwarded to NestLibAdapter.ReturnCode, and nested
 * IDisposable scopes guarantee that each start call gets its matching end call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using static SelroLia.Nesting.Data.Contour;

namespace SelroLia.Nesting.NestLib
{
    class DataLoader
    {
        /// <summary>
        /// Replaced as a whole on each non-empty LoadParts call. LoadPartGeometry searches it by
        /// ID.
        /// </summary>
        List<PartDefinition> _parts = new List<PartDefinition>();
        /// <summary>
        /// Only ever appended to by LoadSheets, so repeated calls accumulate sheets.
        /// </summary>
        List<SheetDefinition> _sheets = new List<SheetDefinition>();

        FigureNestingParameters _figureParams;

        public DataLoader(FigureNestingParameters figureParams)
        {
            _figureParams = figureParams;
            // Delegates are created once and kept in fields, so the same referenced instances can
            // be handed to native code and stay alive while it calls back.
            LoadPartGeometryCallback = new FPtrNewPartGeomHandleCB(LoadPartGeometry);
            LoadSheetGeometryCallback = new FPtrNewSheetGeomHandleCB(LoadSheetGeometry);
        }

        public FPtrNewPartGeomHandleCB LoadPartGeometryCallback;
        public FPtrNewSheetGeomHandleCB LoadSheetGeometryCallback;

        /// <summary>
        /// Write-only property that forwards each native result code to NestLibAdapter.ReturnCode.
        /// </summary>
        static int ReturnCode { set => NestLibAdapter.ReturnCode = value; }

        public void LoadParts(IEnumerable<PartDefinition> partDefs)
        {
            using (new PartListInputScope())
            {
                // The list scope is already open here, so an empty or null input still produces a
                // start and end call pair, and the previous _parts list is left in place.
                if (partDefs == null || partDefs.Count() == 0)
                    return;

                _parts = partDefs.ToList();
                foreach (var part in _parts)
                {
                    // DisableTurn forces a 360° step, which allows only one orientation; InheritAngle
                    // takes the global RotationStep, otherwise the part's own step is used.
                    double partAngleStep = part.DisableTurn ? 360 : part.InheritAngle ? _figureParams.RotationStep : part.AngleStep;
                    // Clamps the step to at least 1 degree, so a step of 0 or a negative step
                    // becomes 1.
                    partAngleStep = Math.Max(partAngleStep, 1);

                    // Common-edge mode is chosen only when cut length should be minimized and the
                    // part distance is exactly 0. Any gap between parts falls back to the default
                    // tool type.
                    CommonToolType juncturesMode = (_figureParams.MinimizeCutLength && _figureParams.PartDistance == 0) ? CommonToolType.COMMONEDGE : CommonToolType.COMMONTOOL_DEFAULT;

                    // The name "P" + ID (such as "P7" for ID 7) is what LoadPartGeometry later
                    // receives and parses back to 7. part.Count is passed in two positions.
                    ReturnCode = CoreApi.NAddPartInfo("P" + (part.ID), part.Count, part.Count, 
                        Bool.FALSE, 0, 0, part.DisableTurn ? 360 : partAngleStep, GrainDirection.GRAIN_NO_DIRN, (int)part.Priority, 
                        FitType.CENTRE_OF_GRAVITY_FFIT, juncturesMode, part.OverturnAllowed ? MirrorType.NO_OVERTURN : MirrorType.NO_MIRROR);
                }
            }
        }

        /// <summary>
        /// Wraps NStartNewPartList and NEndNewPartList, so the list is closed even when an
        /// exception is thrown while parts are added.
        /// </summary>
        private class PartListInputScope : IDisposable
        {
            public PartListInputScope() => ReturnCode = CoreApi.NStartNewPartList();
            public void Dispose() => ReturnCode = CoreApi.NEndNewPartList();
        }

        private int LoadPartGeometry(string partName, FPtrErrorHandlerCB errorCallback)
        {
            // Drops the one-character prefix, so "P7" becomes 7. A name whose remainder is not an
            // integer makes int.Parse throw.
            var partId = int.Parse(partName.Substring(1));
            var partDef = _parts.Find(part => part.ID == partId);
            if (partDef != null)
            {
                using (new PartGeometryInputScope())
                {
                    // The calculation profile is passed through FixProfileForAnyShape before its
                    // contours are streamed.
                    var fixedContours = partDef.GetCalculationProfile().FixProfileForAnyShape().Contours;
                    foreach (var contour in fixedContours)
                        LoadContour(contour);
                }
            }
            else
                return 0;
            // Returns 1 once the geometry is loaded and 0 when the ID matches no part.
            return 1;
        }

        /// <summary>
        /// Opens the geometry and then the profile block, and closes them in reverse order, so the
        /// pairs are properly nested.
        /// </summary>
        private class PartGeometryInputScope : IDisposable
        {
            public PartGeometryInputScope()
            {
                ReturnCode = GeometryUtil.NDwgGeomStart();
                ReturnCode = GeometryUtil.NDwgProfsStart(Bool.FALSE);
            }

            public void Dispose()
            {
                ReturnCode = GeometryUtil.NDwgProfsEnd();
                ReturnCode = GeometryUtil.NDwgGeomEnd();
            }
        }

        // -------------------------------- Sheet

        public void LoadSheets(IEnumerable<SheetDefinition> sheets)
        {
            // Both conversions run once, before the loop, so an unmapped corner or direction
            // throws NotSupportedException before any sheet is added.
            var startingCorner = Cast(_figureParams.StartFrom);
            var direction = Cast(_figureParams.Direction);
            foreach (var sheetDef in sheets)
            {
                _sheets.Add(sheetDef);
                // The value passed is MaterialMargin minus PartDistance. For example, a margin of
                // 10 and a part distance of 2 give 8.
                ReturnCode = CoreApi.NAddSheetInfo("S" + (sheetDef.ID), sheetDef.Count, NestType.FRESH_NEST,
                    Bool.FALSE, 0, 0, Bool.FALSE, 0, 0, 0, 0, startingCorner, direction, GrainDirection.GRAIN_NO_DIRN, Bool.TRUE,
                    _figureParams.MaterialMargin - _figureParams.PartDistance, Bool.FALSE, 0);
            }
        }

        private int LoadSheetGeometry(string sheetName, FPtrErrorHandlerCB errorCallback)
        {
            var sheetId = int.Parse(sheetName.Substring(1));
            var sheetDef = _sheets.Find(sheet => sheet.ID == sheetId);
            if (sheetDef != null)
            {
                // Sheet outlines reuse the same geometry and profile scope as parts.
                using (new PartGeometryInputScope())
                {
                    var fixedContours = sheetDef.GetProfile().FixProfileForAnyShape().Contours;
                    foreach (var contour in fixedContours)
                        LoadContour(contour);
                }
            }
            else
                return 0;
            return 1;
        }

        // -------------------------------- Contour

        void LoadContour(Contour contour)
        {
            // Clockwise contours are declared as holes, and all other orientations as part
            // boundaries.
            using (new ClosedProfileInputScope(contour.Orientation == OrientationType.Clockwise))
            {
                if (contour is CircleContour circle)
                    ReturnCode = GeometryUtil.NDwgAddCircle(circle.Center.X, circle.Center.Y, circle.Radius);
                else
                {
                    FigureContour figureContour = null;
                    if (contour is RectangularContour rectangle)
                        figureContour = new FigureContour(rectangle);
                    else if (contour is FigureContour figure)
                        figureContour = figure;

                    foreach (ContourObject obj in figureContour.Objects)
                    {
                        if (obj is ContourArc arc)
                        {
                            // Arcs are described by their center, start point and sweep angle.
                            // Every other object is emitted as a straight line from Begin to End.
                            ReturnCode = GeometryUtil.NDwgAddArc(arc.Center.X, arc.Center.Y, arc.Begin.X, arc.Begin.Y, arc.Angle);
                        }
                        else 
                            ReturnCode = GeometryUtil.NDwgAddLine(obj.Begin.X, obj.Begin.Y, obj.End.X, obj.End.Y);
                    }
                }
            }
        }

        private class ClosedProfileInputScope : IDisposable
        {
            /// <summary>
            /// Each closed profile is started as a hole or a boundary and ended in Dispose, so a
            /// contour's segments always sit inside one profile.
            /// </summary>
            public ClosedProfileInputScope(bool isHole) => ReturnCode = GeometryUtil.NDwgClosedProfStart(isHole ? ProfileType.HOLE_PROFILE : ProfileType.PÀRT_BOUNDARY);
            public void Dispose() => ReturnCode = GeometryUtil.NDwgClosedProfEnd();
        }

        /// <summary>
        /// Maps each of the four starting corners one to one. Any other value throws
        /// NotSupportedException.
        /// </summary>
        static NestStartCorner Cast(FigureNestingParameters.StartingCorner originalCorner)
        {
            switch (originalCorner)
            {
                case FigureNestingParameters.StartingCorner.LeftTop:
                    return NestStartCorner.CORNER_UPPER_LEFT;
                case FigureNestingParameters.StartingCorner.RightTop:
                    return NestStartCorner.CORNER_UPPER_RIGHT;
                case FigureNestingParameters.StartingCorner.LeftBottom:
                    return NestStartCorner.CORNER_LOWER_LEFT;
                case FigureNestingParameters.StartingCorner.RightBottom:
                    return NestStartCorner.CORNER_LOWER_RIGHT;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only the Y and X directions are mapped, and any other value throws
        /// NotSupportedException.
        /// </summary>
        static NestingDirection Cast(FigureNestingParameters.NestingDirection originalDirection)
        {
            switch (originalDirection)
            {
                case FigureNestingParameters.NestingDirection.DirectionY:
                    return NestingDirection.Y_DIRN;
                case FigureNestingParameters.NestingDirection.DirectionX:
                    return NestingDirection.X_DIRN;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}

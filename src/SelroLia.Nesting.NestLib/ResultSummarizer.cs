/*
 * Collects nesting results from the native library into SheetLayout objects. The native side calls
 * NestedSheetCallback once for each nested layout. OnSheetNested then queries the sheet, each part
 * type and each placed instance, and builds one layout per requested copy. Instance counters for
 * sheet and part IDs persist across callbacks, so numbering continues over the whole run.
 * GetResults returns the accumulated list.
 */
using System.Collections.Generic;
using System.Text;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.NestLib
{
    class ResultSummarizer
    {
        static int ReturnCode { set => NestLibAdapter.ReturnCode = value; }

        List<SheetLayout> _results = new List<SheetLayout>();
        /// <summary>
        /// Maps a part ID to its most recent instance number. It is shared by all sheets and all
        /// callbacks.
        /// </summary>
        Dictionary<int, int> _partsInstances = new Dictionary<int, int>();
        Dictionary<int, int> _sheetInstances = new Dictionary<int, int>();

        public ResultSummarizer() => NestedSheetCallback = new FPtrNestedSheetResultCB(OnSheetNested);

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays referenced.
        /// </summary>
        public FPtrNestedSheetResultCB NestedSheetCallback;

        int OnSheetNested(int layoutCopies)
        {
            // Buffer with 1024 characters of capacity that the native query fills with the sheet's
            // registered name.
            var sheetNameBuffer = new StringBuilder(1024);
            var noOfRepeatOfSheet = 0;
            var finalSheetOrient = Bool.FALSE;
            var plateArea = 0d;
            var sheetWidth = 0d;
            var sheetHeight = 0d;
            var usableSheetArea = 0d;
            var noOfPartTypes = 0;
            var totalPartArea = 0d;
            var scrapWidth = 0d;
            var scrapHeight = 0d;
            var scrapArea = 0d;
            ReturnCode = InquireApi.NInqNestedSheet(sheetNameBuffer, ref noOfRepeatOfSheet, ref finalSheetOrient, ref plateArea, ref sheetWidth, ref sheetHeight, ref usableSheetArea,
                                                    ref noOfPartTypes, ref totalPartArea, ref scrapWidth, ref scrapHeight, ref scrapArea);
            // Strips the leading character added by DataLoader, so "S3" becomes 3.
            int sheetAbsId = int.Parse(
                sheetNameBuffer.Remove(0, 1)
                .ToString());

            for (var copyNo = 0; copyNo < layoutCopies; copyNo++)
            {
                // The first occurrence of an ID gets instance 0, and later ones increment it. Two
                // copies of sheet 3 therefore become instances 0 and 1, and a later callback for
                // sheet 3 continues at 2.
                if (_sheetInstances.ContainsKey(sheetAbsId))
                    _sheetInstances[sheetAbsId] += 1;
                else
                    _sheetInstances.Add(sheetAbsId, 0);
                var layout = new SheetLayout(sheetAbsId, _sheetInstances[sheetAbsId], null, usableSheetArea, "");

                // Part types are numbered from 1 to noOfPartTypes, and instances from 1 to
                // noOfPartsNested. The same queries repeat for every copy of the layout.
                for (var partTypeNo = 1; partTypeNo <= noOfPartTypes; partTypeNo++)
                {
                    var partNameBuffer = new StringBuilder(1024);
                    var noOfPartsNested = 0;
                    ReturnCode = InquireApi.NInqNestedPartType(partTypeNo, partNameBuffer, ref noOfPartsNested);
                    // Strips the "P" prefix, so "P7" becomes part 7.
                    var partAbsId = int.Parse(
                        partNameBuffer.Remove(0, 1)
                        .ToString());
                    for (var partInstanceNo = 1; partInstanceNo <= noOfPartsNested; partInstanceNo++)
                    {
                        var ncPath = 0d;
                        var actualPartArea = 0d;
                        var xCoordinate = 0d;
                        var yCoordinate = 0d;
                        var utilizationRate = 0d;
                        var mirrorValue = 0d;
                        var angle = 0d;
                        var mirrorFlag = 0;
                        var finalPartOrient = 0;
                        ReturnCode = InquireApi.NInqNestedInstance(partTypeNo, partInstanceNo, ref ncPath, ref actualPartArea, ref xCoordinate, ref yCoordinate, ref utilizationRate,
                                                                   ref mirrorValue, ref angle, ref mirrorFlag, ref finalPartOrient);
                        // Uses the same counter scheme as sheets. Each placement, including those
                        // in repeated copies, receives a new instance number for its part ID.
                        if (_partsInstances.ContainsKey(partAbsId))
                            _partsInstances[partAbsId] += 1;
                        else
                            _partsInstances.Add(partAbsId, 0);
                        
                        // A part counts as rotated when its angle exceeds 1e-6, and as mirrored
                        // when mirrorFlag is positive.
                        layout.AddFigurePart(partAbsId, _partsInstances[partAbsId], new Data.Point(xCoordinate, yCoordinate), angle > 1e-6, angle, mirrorFlag > 0);
                    }
                }

                // Common edges are queried again for each copy, so every copy gets the same edges.
                AddCommonEdgesToLayout(layout);
                // KIM is the part area divided by the usable sheet area. For example, 600 over
                // 1000 gives 0.6. A usable area of 0 gives infinity or NaN under double division.
                layout.KIM = totalPartArea / usableSheetArea;
                _results.Add(layout);
            }
            // Always reports 1 back to the native caller.
            return 1;
        }

        public void AddCommonEdgesToLayout(SheetLayout layout)
        {
            var commonEdgeCount = 0;
            InquireApi.NInqCommonEdgeCount(ref commonEdgeCount);
            // Edge indices run from 0 to commonEdgeCount - 1.
            for (var i = 0; i < commonEdgeCount; i++)
            {
                var sheetOrient = 0;
                var sheetStartX = 0d;
                var sheetStartY = 0d;
                var sheetEndX = 0d;
                var sheetEndY = 0d;
                var partOrient = 0;
                var partStartX = 0d;
                var partStartY = 0d;
                var partEndX = 0d;
                var partEndY = 0d;
                InquireApi.NInqCommonEdge(i,
                    ref sheetOrient, ref sheetStartX, ref sheetStartY, ref sheetEndX, ref sheetEndY,
                    ref partOrient, ref partStartX, ref partStartY, ref partEndX, ref partEndY);

                // Each common edge pairs the sheet's segment with the part's segment, each segment
                // built from its start and end points.
                var sheetEdge = new CommonEdge.EdgeSegment(new Data.Point(sheetStartX, sheetStartY), new Data.Point(sheetEndX, sheetEndY));
                var partEdge = new CommonEdge.EdgeSegment(new Data.Point(partStartX, partStartY), new Data.Point(partEndX, partEndY));

                layout.CommonEdges.Add(new CommonEdge(sheetEdge, partEdge));
            }
        }

        /// <summary>
        /// Returns the live list, so callers see any layouts added by later callbacks.
        /// </summary>
        public List<SheetLayout> GetResults() => _results;
    }
}

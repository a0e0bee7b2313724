/*
 * Declares the shear-nesting entry points of the native n64dll library as static cdecl P/Invoke
 * methods, each returning an int status for the caller to check. The setters come in Start/End
 * pairs for callbacks, parameters, part lists and sheet lists, with SNInitShearNest and
 * SNEndShearNest as the outer pair. Results are read back through the SNInq methods, which fill
 * ref arguments and caller-allocated StringBuilder buffers. The class keeps no state, and its
 * constructor does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SelroLia.Nesting.NestLib
{
    /// <summary>
    /// All members are static, so calls go through the class name and an instance adds nothing.
    /// </summary>
    public class ShearApi
    {
        public ShearApi()
        {
        }



        [DllImport("n64dll.dll", EntryPoint = "SNInitShearNest", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInitShearNest();

        /// <summary>
        /// newString crosses as a null-terminated ANSI string (LPStr), and Identifier is a plain
        /// int rather than an enum.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetMessage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetMessage(int Identifier, [MarshalAs(UnmanagedType.LPStr)] string newString);

        [DllImport("n64dll.dll", EntryPoint = "SNStartSettingCallbacks", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNStartSettingCallbacks();

        /// <summary>
        /// A delegate passed to any of the four callback setters must stay reachable for as long as
        /// the library may call it, because native code keeps only a pointer to the delegate's
        /// thunk.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetErrorHandlerCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetErrorHandlerCB(FPtrSNErrorHandlerCB cb);

        [DllImport("n64dll.dll", EntryPoint = "SNSetProgressFunctionCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetProgressFunctionCB(FPtrSNProgressFunctionCB cb);

        [DllImport("n64dll.dll", EntryPoint = "SNSetNestedSheetResultCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetNestedSheetResultCB(FPtrSNNestedSheetResultCB cb);

        [DllImport("n64dll.dll", EntryPoint = "SNSetNestedOrderResultCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetNestedOrderResultCB(FPtrSNNestedOrderResultCB cb);

        [DllImport("n64dll.dll", EntryPoint = "SNEndSettingCallbacks", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNEndSettingCallbacks();

        [DllImport("n64dll.dll", EntryPoint = "SNStartSetParameters", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNStartSetParameters();


        /// <summary>
        /// The accuracy value and the optimisation level cross as their enums' underlying integers,
        /// so the managed enum values must match the native ones.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetAccuracy", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetAccuracy(SNAccuracy Accuracy);

        [DllImport("n64dll.dll", EntryPoint = "SNSetOptimisationLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetOptimisationLevel(SNOptimizationLevel Level);

        /// <summary>
        /// Cutter diameter, clearance, shear limits, minimum cut distance and trim width are plain
        /// doubles, and these declarations apply no unit conversion.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetCutterDiameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetCutterDiameter(Double CutterDiameter);

        [DllImport("n64dll.dll", EntryPoint = "SNSetClearance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetClearance(Double Clearance);

        [DllImport("n64dll.dll", EntryPoint = "SNSetMaxShearLength", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetMaxShearLength(Double Length);

        [DllImport("n64dll.dll", EntryPoint = "SNSetMaxShearWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetMaxShearWidth(Double Width);

        [DllImport("n64dll.dll", EntryPoint = "SNSetMinCutDistance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetMinCutDistance(Double MinCutDistance);

        [DllImport("n64dll.dll", EntryPoint = "SNSetTrimWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetTrimWidth(Double Width);

        [DllImport("n64dll.dll", EntryPoint = "SNEndSetParameters", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNEndSetParameters();


        [DllImport("n64dll.dll", EntryPoint = "SNStartNewPartList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNStartNewPartList();

        /// <summary>
        /// Adds one part type by its ANSI name, with a quantity range, rectangle Length and Width,
        /// grain direction and an integer priority.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNAddPartInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNAddPartInfo([MarshalAs(UnmanagedType.LPStr)] string PartName, int MinQty, int MaxQty, double Length, double Width, GrainDirection GrainDirn, int Priority);

        /// <summary>
        /// Identifies the part by name and passes the rotation permission as the library's Bool
        /// type, not a .NET bool.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNIfAllowPartRotation", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNIfAllowPartRotation([MarshalAs(UnmanagedType.LPStr)] string PartName, Bool ifPermitRotation);

        [DllImport("n64dll.dll", EntryPoint = "SNEndNewPartList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNEndNewPartList();


        [DllImport("n64dll.dll", EntryPoint = "SNStartNewSheetList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNStartNewSheetList();

        /// <summary>
        /// Adds one sheet by name with a quantity, size, nesting direction and grain direction;
        /// SNAddSheetInfo2 is the variant that also takes a corner and per-edge trims.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNAddSheetInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNAddSheetInfo([MarshalAs(UnmanagedType.LPStr)] string SheetName, int Quantity, double Length, double Width, NestingDirection NestingDirection, GrainDirection GrainDirection);

        [DllImport("n64dll.dll", EntryPoint = "SNEndNewSheetList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNEndNewSheetList();


        [DllImport("n64dll.dll", EntryPoint = "SNNestOrder", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNNestOrder();

        [DllImport("n64dll.dll", EntryPoint = "SNEndShearNest", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNEndShearNest();


        /// <summary>
        /// newString must be a StringBuilder with enough Capacity for the reply, because the
        /// marshaler passes a native buffer of that size and copies the text back after the call.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqMessage", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqMessage(int Identifier, StringBuilder newString);

        /// <summary>
        /// Accuracy comes back as a ref int rather than the SNAccuracy enum that SNSetAccuracy
        /// takes, so callers cast the result.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqAccuracy", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqAccuracy(ref int Accuracy);

        /// <summary>
        /// Unlike SNInqAccuracy, the level is read straight into the enum type.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqOptimisationLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqOptimisationLevel(ref SNOptimizationLevel Level);

        [DllImport("n64dll.dll", EntryPoint = "SNInqCutterDiameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqCutterDiameter(ref double CutterDiameter);

        [DllImport("n64dll.dll", EntryPoint = "SNInqClearance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqClearance(ref double Clearance);

        [DllImport("n64dll.dll", EntryPoint = "SNInqMaxShearLength", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqMaxShearLength(ref double Length);

        [DllImport("n64dll.dll", EntryPoint = "SNInqMaxShearWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqMaxShearWidth(ref double Width);

        [DllImport("n64dll.dll", EntryPoint = "SNInqTrimWidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqTrimWidth(ref double Width);

        [DllImport("n64dll.dll", EntryPoint = "SNInqMinCutDistance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqMinCutDistance(ref double MinCutDistance);

        /// <summary>
        /// The sheet name is written into the caller-sized StringBuilder, while the instance
        /// number, length and width come back through refs.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqCurrentSheet", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqCurrentSheet(StringBuilder sheetName, ref int Instance, ref double Length, ref double Width);

        /// <summary>
        /// Adds per-sheet totals to the current-sheet data: the number of parts nested, total part
        /// area and total cut area.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqNestedSheet", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqNestedSheet(StringBuilder sheetName, ref int Instance, ref double Length, ref double Width, ref int totPartsNested, ref double totalPartArea, ref double totalCutArea);

        /// <summary>
        /// Reports the most recent placement: part name, X and Y position on the sheet, and whether
        /// it was rotated, as a library Bool.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqLastNestedPartInstance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqLastNestedPartInstance(StringBuilder partName, ref double XCoodOnSheet, ref double YCoodOnSheet, ref Bool ifRotated);

        /// <summary>
        /// Returns a part type's name, size and instance count for an index; SNInqNestedInstance
        /// takes an index and an instance number to return one placement.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqNestedPartType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqNestedPartType(int index, StringBuilder partName, ref double length, ref double width, ref int totPartInstances);

        [DllImport("n64dll.dll", EntryPoint = "SNInqNestedInstance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqNestedInstance(int index, int instance, ref double XCoodOnSheet, ref double YCoodOnSheet, ref Bool ifRotated);

        [DllImport("n64dll.dll", EntryPoint = "SNInqNestedPart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqNestedPart(StringBuilder partName, ref int totPartInstances);

        [DllImport("n64dll.dll", EntryPoint = "SNInqSheetTotalNested", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqSheetTotalNested(StringBuilder sheetName, ref int instance);

        /// <summary>
        /// The count comes back by ref; SNInqShearCut then returns one cut for an index as start
        /// and end points in four ref doubles.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqShearCutCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqShearCutCount(ref int count);

        [DllImport("n64dll.dll", EntryPoint = "SNInqShearCut", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqShearCut(int index, ref double StartX, ref double StartY, ref double EndX, ref double EndY);

        /// <summary>
        /// Extends SNAddSheetInfo with a nesting corner and four separate trim widths (lower, left,
        /// upper, right), placed before the grain direction.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNAddSheetInfo2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNAddSheetInfo2([MarshalAs(UnmanagedType.LPStr)] string SheetName, int Quantity, double Length, double Width,
                                                        NestingDirection NestingDirection, SNNestingCorner NestingCorner,
                                                        double TrimWidthLower, double TrimWidthLeft, double TrimWidthUpper, double TrimWidthRight, GrainDirection GrainDirection);

        /// <summary>
        /// Planner, BestShtType and OptType are raw ints with no enum constraining them here.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetIFMParams", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetIFMParams(int Planner, int BestShtType, int OptType);

        /// <summary>
        /// The three If-prefixed flags are ints rather than Bool, followed by minimum and maximum
        /// lengths and widths and their increments as doubles.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNSetIFMSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNSetIFMSettings(int IfCostAsSelectionCriteria, int IfConsiderShtQty, int IfAutoSheetSelect, double MinLength, double MaxLength,
                                                                                    double MinWidth, double MaxWidth, double LengthIncrement, double WidthIncrement);

        /// <summary>
        /// SheetName has no MarshalAs here, so it uses the default DllImport string marshaling,
        /// which is ANSI when CharSet is unset.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNAddSheetCost", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNAddSheetCost(string SheetName, double SheetCost);

        /// <summary>
        /// The sheet is named on input and its cost is written back through the ref double.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqSheetCost", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqSheetCost(string SheetName, ref double sheetCost);

        /// <summary>
        /// Writes the summed cost of the nested sheets into TotalCost.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "SNInqTotalCostOfNestedSheets", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SNInqTotalCostOfNestedSheets(ref double TotalCost);
    }
}

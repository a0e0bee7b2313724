/*
 * Callback delegates and enums shared by the nesting and shearing interop layers, declared in the
 * global namespace. Every delegate uses the Cdecl convention and returns an int, so native code
 * can call managed handlers through function pointers. DataLoader hands FPtrNewPartGeomHandleCB
 * and FPtrNewSheetGeomHandleCB to native code, and ResultSummarizer hands over
 * FPtrNestedSheetResultCB. A delegate instance given to native code must stay referenced for as
 * long as native code may call it, which both classes do by keeping it in a field.
 */
using System;
using System.Runtime.InteropServices;

public enum EdgeConstraint
{
    SINGLE_EDGE_CONSTRAINT = 1,
    DOUBLE_EDGE_CONSTRAINT
}

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrClusterLeadGeomHandleCB(string ClusterName, FPtrErrorHandlerCB cb);

/// <summary>
/// Error report from the native library: an identifier, a message type, the intended audience and a
/// text message, all built from enums in SelroLia.Nesting.NestLib.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrErrorHandlerCB(SelroLia.Nesting.NestLib.NestingErrorType Identifier, SelroLia.Nesting.NestLib.NestErrorMessageType Type, SelroLia.Nesting.NestLib.WhomToInform WhomToInform, string ErrorMessage);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrGeometryFromDwgCB(int a, int b, int c, string d);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrNestedOrderResultCB(int TotalSheetTypesNested, int TotalSheetsNested);

/// <summary>
/// ResultSummarizer.OnSheetNested matches this signature and treats the int as the number of copies
/// of the current layout.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrNestedSheetResultCB(int MultipleSheets);

/// <summary>
/// DataLoader.LoadPartGeometry matches this signature. It receives the name registered for a part
/// (such as "P7") and returns 1 after loading geometry or 0 when the name matches no part.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrNewPartGeomHandleCB(string PartName, FPtrErrorHandlerCB cb);

/// <summary>
/// DataLoader.LoadSheetGeometry matches this signature and uses names of the form "S" plus the
/// sheet ID.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrNewSheetGeomHandleCB(string SheetName, FPtrErrorHandlerCB cb);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrProgressFunctionCB(SelroLia.Nesting.NestLib.ProgressCallBack Progress, string TypeOfProgress);

/// <summary>
/// The buffer is passed as a reference to a single char, so the native side gets a pointer, and
/// BufSz gives how many units it may use.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrReadOptDataCB(ref char Buffer, uint BufSz);

/// <summary>
/// BufSize and RemainingBufSize are passed by reference, so both sides can update the sizes during
/// a transfer.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrReadPartDataCB(string PartName, string PartDataId, ref char Buffer, ref int BufSize, ref int RemainingBufSize);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectErrorHandlerCB(int a, int b, string c);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectNestedOrderResultCB(int a, int b);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectNestedSheetResultCB(int a, double b);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectNewPartGeomHandleCB(string a, FPtrRectPartHandleCB cb);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectNewSheetCB(string a, double b, double c, int d);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectPartHandleCB(int a, int b, int c, string d);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectPartNestedCB(string a, double b, double c, int d);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrRectProgressCB(int a, string b);

/// <summary>
/// Shearing variant of the error handler. Its identifier is a plain int instead of
/// NestingErrorType.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrSNErrorHandlerCB(int Identifier, SNErrorType TypeofError, SNWhomToInform WhomtoInform, string ErrorMessage);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrSNNestedOrderResultCB(int TotalSheetTypesNested, int TotalSheetsNested);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrSNNestedSheetResultCB(int MultipleSheets);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrSNProgressFunctionCB(SelroLia.Nesting.NestLib.ProgressCallBack Progress, string b);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrSequenceResultCB(int NoPartsSequenced);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrWriteOptDataCB(ref char Buffer, uint BufSz);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int FPtrWritePartDataCB(string PartName, string PartDataId, ref char Buffer, ref int BufSize, ref int RemainingBufSize);

public enum IFMPlanner
{
    SEQUENCE_PLNR = 1,
    INVENTORY_PLNR
}

public enum IFMProgress
{
    /// <summary>
    /// Progress codes run from 200 to 204, one for each member in order.
    /// </summary>
    PROGRESS_IFM_OTHER = 200,
    PROGRESS_IFM_UNDOSHEET,
    PROGRESS_IFM_STTRIAL,
    PROGRESS_IFM_ENDTRIAL,
    PROGRESS_IFM_RESULTS
}

public enum RemnantConstraintType
{
    BY_RATIO,
    BY_VALUE
}

public enum RemnantShapeType
{
    TRUE_SHAPE,
    RECTANGULAR,
    STEPPED,
    CLEAN_CUT
}

public enum SNAccuracy
{
    NEST_FINE = 1,
    NEST_MEDIUM,
    NEST_COARSE
}

public enum SNError
{
    /// <summary>
    /// Codes are grouped by leading hundred: general codes are 1 to 5, parameter codes start at 201
    /// (0xC9), part codes at 301 (0x12D), sheet codes at 401 (0x191), and the shear-cut code is 501
    /// (0x1F5). Inside each group, members count up by one.
    /// </summary>
    SNERR_UNKNOWN_ERROR = 1,
    SNERR_LIB_CANT_OPEN,
    SNERR_CANT_SET_PARAM,
    SNERR_CANT_ADD_PART,
    SNERR_ERROR_CB_NOT_REGISTERED,
    SNERR_INCORRECT_ACCURACY_LEVEL = 0xC9,
    SNERR_INCORRECT_OPTIMISATION_LEVEL,
    SNERR_CUTTER_DIA_TOO_SMALL,
    SNERR_CLEARANCE_TOO_SMALL,
    SNERR_SHEAR_LENGTH_TOO_SMALL,
    SNERR_SHEAR_WIDTH_TOO_SMALL,
    SNERR_TRIMWIDTH_TOO_SMALL,
    SNERR_INVALID_TRIMWIDTHS,
    SNERR_INVALID_NESTDIRECTION,
    SNERR_INVALID_NESTCORNER,
    SNERR_SHEAR_PART_REPEATED = 0x12D,
    SNERR_INCORRECT_PART_TYPE,
    SNERR_INCORRECT_PART_INSTANCE,
    SNERR_SHEAR_SHEET_REPEATED = 0x191,
    SNERR_BIG_SHEET,
    SNERR_INCORRECT_SHEAR_CUT_NUMBER = 0x1F5
}

public enum SNErrorType
{
    /// <summary>
    /// SHEARLIB_BREAK is -1, outside the 1 to 4 range used by the other error types.
    /// </summary>
    SHEARLIB_BREAK = -1,
    SNERR_TYPE_WARNING = 1,
    SNERR_TYPE_ERROR_RECOVERED,
    SNERR_TYPE_FATAL_ERROR,
    SNERR_TYPE_INTERNAL_ERROR
}

public enum SNNestingCorner
{
    SN_CORNER_LOWER_LEFT = 1,
    SN_CORNER_LOWER_RIGHT,
    SN_CORNER_UPPER_RIGHT,
    SN_CORNER_UPPER_LEFT
}

public enum SNOptimizationLevel
{
    /// <summary>
    /// NEST_NONE is 0, and the levels count up to NEST_FULL at 3.
    /// </summary>
    NEST_NONE,
    NEST_LOW,
    NEST_MEDIUM,
    NEST_FULL
}

public enum SNWhomToInform
{
    SNERR_INFO_DEVELOPER = 1,
    SNERR_INFO_USER,
    SNERR_INFO_ALL
}

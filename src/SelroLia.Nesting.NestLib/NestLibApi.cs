/*
 * Native entry points of the n64dll.dll nesting engine, declared for P/Invoke with the cdecl
 * convention; each returns an int. The CoreApi declarations are grouped into Start/End brackets by
 * name: callbacks between NStartSettingCallBacks and NEndSettingCallBacks, parameters between
 * NStartSetParams and NEndSetParam, parts between NStartNewPartList and NEndNewPartList, and
 * sheets after NStartNestOrder ahead of NNestOrder. InquireApi reads the results, while NextGenApi
 * and OptimizerApi carry further engine switches. Every call binds its arguments by position, so
 * each declaration must match the native signature in order and type.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SelroLia.Nesting.NestLib
{
    /// <summary>
    /// Engine session, callbacks, parameters, part and sheet lists and the nesting run.
    /// </summary>
    public static class CoreApi
    {
        /// <summary>
        /// TempDirectory goes out as an ANSI string, the default marshalling when no CharSet is
        /// given. The ErrorHandler delegate becomes a native function pointer, so a managed
        /// reference to it has to outlive every native call that may use it, or the garbage
        /// collector can reclaim it.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NOpenNestLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NOpenNestLib(string TempDirectory, Bool IfCreateTempFiles, FPtrErrorHandlerCB ErrorHandler);

        [DllImport("n64dll.dll", EntryPoint = "NCloseNestLib", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NCloseNestLib();

        [DllImport("n64dll.dll", EntryPoint = "NStartSettingCallBacks", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStartSettingCallBacks();

        /// <summary>
        /// Like each callback setter below, this hands over only a function pointer. The delegate
        /// object must stay referenced from managed code for as long as the engine can call it.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NSetErrorHandlerCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetErrorHandlerCB(FPtrErrorHandlerCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NSetNewPartGeomHandleCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNewPartGeomHandleCB(FPtrNewPartGeomHandleCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NSetNewSheetGeomHandleCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNewSheetGeomHandleCB(FPtrNewSheetGeomHandleCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NSetProgressFunctionCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetProgressFunctionCB(FPtrProgressFunctionCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NSetNestedSheetResultCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNestedSheetResultCB(FPtrNestedSheetResultCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NSetNestedOrderResultCB", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNestedOrderResultCB(FPtrNestedOrderResultCB cb);

        [DllImport("n64dll.dll", EntryPoint = "NEndSettingCallBacks", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NEndSettingCallBacks();

        [DllImport("n64dll.dll", EntryPoint = "NStartSetParams", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStartSetParams();

        /// <summary>
        /// Key is marshalled as an ANSI string, like every string argument in these declarations.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NSetDLLEnableKey", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetDLLEnableKey(string Key);

        [DllImport("n64dll.dll", EntryPoint = "NSetPartSeqMethod", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetPartSeqMethod(SequenceMethod Method);

        [DllImport("n64dll.dll", EntryPoint = "NSetResolution", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetResolution(double Resolution);

        [DllImport("n64dll.dll", EntryPoint = "NSetClearance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetClearance(double Clearance);

        [DllImport("n64dll.dll", EntryPoint = "NSetDisableCornerCorrectionInOffset", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetDisableCornerCorrectionInOffset(Bool IfDisable);

        [DllImport("n64dll.dll", EntryPoint = "NSetFitPartInPart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetFitPartInPart(PartInPart Mode, Bool IfSamePart);

        [DllImport("n64dll.dll", EntryPoint = "NSetExactDistance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetExactDistance(ExactDistanceType Type);

        [DllImport("n64dll.dll", EntryPoint = "NSetAccuNest", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetAccuNest(Bool IfAccuNest);

        [DllImport("n64dll.dll", EntryPoint = "NEndSetParam", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NEndSetParam();

        [DllImport("n64dll.dll", EntryPoint = "NStartNewPartList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStartNewPartList();

        /// <summary>
        /// Reserved1/Reserved2 are passed as 0 and not read.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NAddPartInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddPartInfo(string PartName, int MinQuantity, int MaxQuantity, Bool IfFiller,
            double Reserved1, double Reserved2, double StepAngle, GrainDirection Grain, int Priority,
            FitType Fit, CommonToolType CommonTool, MirrorType Mirror);

        [DllImport("n64dll.dll", EntryPoint = "NEndNewPartList", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NEndNewPartList();

        /// <summary>
        /// Opens the sheet list of a run. The NAddSheetInfo declaration that follows binds by
        /// position, so its reserved slots must stay in place; otherwise every later argument, from
        /// Corner onward, lands in the wrong native parameter.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NStartNestOrder", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStartNestOrder();

        /// <summary>
        /// EdgeDistance is the gap kept from the sheet border; the engine adds the clearance to it.
        /// The Reserved values are passed as 0 and not read.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NAddSheetInfo", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NAddSheetInfo(string SheetName, int Quantity, NestType Type,
            Bool Reserved1, double Reserved2, double Reserved3, Bool Reserved4, double Reserved5, double Reserved6, double Reserved7, double Reserved8,
            NestStartCorner Corner, NestingDirection Direction, GrainDirection Grain, Bool Reserved9,
            double EdgeDistance, Bool Reserved10, double Reserved11);

        /// <summary>
        /// Runs the nest on the parts and sheets added through the calls above.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NNestOrder", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NNestOrder();

        [DllImport("n64dll.dll", EntryPoint = "NStopNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NStopNesting(Bool IfStop);
    }

    /// <summary>
    /// Result queries, valid inside the nested-sheet callback. Part types and instances count from 1.
    /// </summary>
    public static class InquireApi
    {
        /// <summary>
        /// The engine writes SheetName into the StringBuilder's buffer, and the builder's capacity
        /// sets how many characters it may write, so the builder must be sized before the call.
        /// Every ref argument is passed by address and overwritten with the sheet's values.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NInqNestedSheet", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NInqNestedSheet(StringBuilder SheetName, ref int NoOfRepeat, ref Bool FinalOrient,
            ref double PlateArea, ref double Width, ref double Height, ref double UsableArea, ref int NoOfPartTypes,
            ref double TotalPartArea, ref double ScrapWidth, ref double ScrapHeight, ref double ScrapArea);

        /// <summary>
        /// PartName is filled the same way as SheetName above, and NoOfPartsNested comes back by
        /// reference.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NInqNestedPartType", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NInqNestedPartType(int PartTypeNo, StringBuilder PartName, ref int NoOfPartsNested);

        /// <summary>
        /// Nine by-reference outputs are written for one placed instance. Here FinalOrient is a ref
        /// int, while NInqNestedSheet takes its FinalOrient as a ref Bool, so the two cannot share
        /// a variable.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NInqNestedInstance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NInqNestedInstance(int PartTypeNo, int InstanceNo, ref double NcPath, ref double PartArea,
            ref double X, ref double Y, ref double Utilization, ref double MirrorValue, ref double Angle, ref int MirrorFlag, ref int FinalOrient);

        /// <summary>
        /// Count is written back by reference and gives how many edges there are to ask
        /// NInqCommonEdge for.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NInqCommonEdgeCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NInqCommonEdgeCount(ref int Count);

        /// <summary>
        /// One call returns both ends of a common edge twice, once in sheet coordinates and once in
        /// part coordinates, each with its own orientation value, all through by-reference outputs.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NInqCommonEdge", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NInqCommonEdge(int Index,
            ref int SheetOrient, ref double SheetStartX, ref double SheetStartY, ref double SheetEndX, ref double SheetEndY,
            ref int PartOrient, ref double PartStartX, ref double PartStartY, ref double PartEndX, ref double PartEndY);
    }

    public static class NextGenApi
    {
        /// <summary>
        /// Switches for the next-generation algorithm take the engine's Bool type, like CoreApi,
        /// while their time limits are plain ints.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NSetEnableNextGenAlgorithmSettings", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetEnableNextGenAlgorithmSettings(Bool IfEnable);

        /// <summary>
        /// IfEnable and TimeLimit always travel together, so a limit is passed even when optimal
        /// nesting is switched off.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NSetEnableOptimalNesting", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetEnableOptimalNesting(Bool IfEnable, int TimeLimit);

        [DllImport("n64dll.dll", EntryPoint = "NSetNextGenMultiPartMaxTimeLimit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetNextGenMultiPartMaxTimeLimit(int TimeLimit);

        [DllImport("n64dll.dll", EntryPoint = "NSetEnableHonourNextGenStepAngle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetEnableHonourNextGenStepAngle(Bool IfHonour);
    }

    /// <summary>
    /// Used only by Optimizer, which nothing creates.
    /// </summary>
    public static class OptimizerApi
    {
        [DllImport("n64dll.dll", EntryPoint = "NOpenOptimizer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NOpenOptimizer();

        /// <summary>
        /// Unlike the Bool flags elsewhere, these optimizer switches take a plain int.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NEnableOptimizer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NEnableOptimizer(int IfEnable);

        [DllImport("n64dll.dll", EntryPoint = "NOptHonourUserStepAngle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NOptHonourUserStepAngle(int IfHonour);

        [DllImport("n64dll.dll", EntryPoint = "NSetMaxTimeLimit", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetMaxTimeLimit(int TimeLimit);

        [DllImport("n64dll.dll", EntryPoint = "NSetMaxTrials", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetMaxTrials(int Trials);

        [DllImport("n64dll.dll", EntryPoint = "NSetMinImprovementUtil", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NSetMinImprovementUtil(double Util);

        [DllImport("n64dll.dll", EntryPoint = "NOptSelectTrialSet", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NOptSelectTrialSet(int TrialSet);

        /// <summary>
        /// OptimizerType has no explicit values, so OPT_BASE goes out as 0, OPT_GRID as 1 and
        /// OPT_BACK_TRACK as 2.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NOptSelectTrial", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NOptSelectTrial(OptimizerType Type, int Reserved, int TrialNo);
    }
}

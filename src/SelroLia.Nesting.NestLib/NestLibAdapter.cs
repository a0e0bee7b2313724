/*
 * Runs one nesting job through the native n64dll library and turns what it reports into a list of
 * sheet layouts. Run opens the library inside a LibWorkScope, which switches the C runtime locale
 * to "C" and restores it afterwards. Inside that scope, Run registers callbacks, sets parameters,
 * feeds parts and sheets through a DataLoader and starts the nest, and results arrive through the
 * ResultSummarizer's callback. Setup calls route their status through the ReturnCode setter, which
 * turns any value other than 1 into an exception; Run catches that exception and returns null.
 * UtilityApi separately declares further entry points from the same library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.IO;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.NestLib
{
    /// <summary>
    /// Holds only static cdecl P/Invoke declarations; the ref parameters are outputs that the
    /// native side writes back into the caller's variables.
    /// </summary>
    public class UtilityApi
    {
        public UtilityApi()
        {
        }



        [DllImport("n64dll.dll", EntryPoint = "NPartUtilityStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartUtilityStart();

        [DllImport("n64dll.dll", EntryPoint = "NPartSetPartNames", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartSetPartNames(string Part1Name, string Part2Name);

        [DllImport("n64dll.dll", EntryPoint = "NPartCheckPartInPart", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartCheckPartInPart(ref int Result);

        [DllImport("n64dll.dll", EntryPoint = "NPartCheckPartInPart2", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartCheckPartInPart2(ref int Result);

        [DllImport("n64dll.dll", EntryPoint = "NPartCheckMinimumDistance", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartCheckMinimumDistance(Type Type, ref double Result);

        /// <summary>
        /// The result distance and the two point coordinates all come back through the ref doubles,
        /// so callers pass variables, not values.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NPartCheckMinimumDistanceWithPoints", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartCheckMinimumDistanceWithPoints(Type Type, ref double Result,
                ref double FirstPointXCoord, ref double FirstPointYCoord,
                ref double SecondPointXCoord, ref double SecondPointYCoord);

        [DllImport("n64dll.dll", EntryPoint = "NPartCheckMinimumDistanceAlongAngle", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartCheckMinimumDistanceAlongAngle(double Angle, ref double Result,
                ref double FirstPointXCoord, ref double FirstPointYCoord,
                ref double SecondPointXCoord, ref double SecondPointYCoord);

        /// <summary>
        /// PartName uses the default DllImport string marshaling, which is ANSI when CharSet is not
        /// set, and the three areas and perimeter are returned by ref.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NPartGetPartAreas", CallingConvention = CallingConvention.Cdecl)]
        public static extern int NPartGetPartAreas(string PartName, ref double TotalArea, ref double NetArea, ref double Perimeter);

        /// <summary>
        /// Unlike the other declarations here, this returns void, so there is no status to check.
        /// </summary>
        [DllImport("n64dll.dll", EntryPoint = "NPartUtilityEnd", CallingConvention = CallingConvention.Cdecl)]
        public static extern void NPartUtilityEnd();
    }
}

namespace SelroLia.Nesting.NestLib
{
    public class NestLibAdapter : INestingLibAdapter
    {
        public NestLibAdapter(Action onProgress, Action onFinish)
        {
            this._onProgress = onProgress;
            this._onFinish = onFinish;

            // The delegates are created once and kept in fields so they stay reachable while
            // native code holds pointers to them; OnError and OnNestedOrderResult are static,
            // OnNestProgress is bound to this instance.
            this.ErrorHandlerCallback = new FPtrErrorHandlerCB(NestLibAdapter.OnError);
            this.ProgressCallback = new FPtrProgressFunctionCB(this.OnNestProgress);
            this.NestedOrderResultCallback = new FPtrNestedOrderResultCB(NestLibAdapter.OnNestedOrderResult);
        }



        /// <summary>
        /// Constructing the scope opens the library and Dispose closes it, so the using block in
        /// Run closes the library on every exit once construction has succeeded.
        /// </summary>
        private class LibWorkScope : IDisposable
        {
            /// <summary>
            /// The values go to setlocale as plain integers, so this order must match the C
            /// runtime's LC_* numbers, with ALL at 0; the cache also relies on it through category
            /// - 1.
            /// </summary>
            private enum LocaleCategory
            {
                ALL,
                COLLATE,
                CTYPE,
                MONETARY,
                NUMERIC,
                TIME
            }

            [DllImport("ucrtbase.dll", EntryPoint = "setlocale", CallingConvention = CallingConvention.Cdecl)]
            static extern IntPtr setlocale(int category, string locale);

            /// <summary>
            /// Passing null to setlocale only queries the current setting; the returned ANSI
            /// pointer is copied into a new managed string.
            /// </summary>
            private String getLocaleValue(LocaleCategory category)
            {
                return Marshal.PtrToStringAnsi(setlocale((int)category, null));
            }

            private void setLocaleValue(LocaleCategory category, String value)
            {
                setlocale((int)category, value);
            }



            /// <summary>
            /// Saved locale names indexed by category - 1 (COLLATE at 0 through TIME at 4); it
            /// stays null when the locale was already "C", which tells Dispose there is nothing to
            /// restore.
            /// </summary>
            private String[] localeCache;

            public LibWorkScope(FPtrErrorHandlerCB errorHandlerCB)
            {
                if (this.getLocaleValue(LocaleCategory.ALL) != "C")
                {
                    IEnumerable<LocaleCategory> localeValues = Enum.GetValues(typeof(LocaleCategory)).Cast<LocaleCategory>()
                        .Skip(1); // Skip first ALL because we don't need read it
                    this.localeCache = new String[localeValues.Count()];
                    foreach (LocaleCategory category in localeValues)
                        this.localeCache[(int)category - 1] = this.getLocaleValue(category);
                    // Setting ALL to "C" gives native code inside the scope the C locale's number
                    // formatting, such as '.' as the decimal point.
                    this.setLocaleValue(LocaleCategory.ALL, "C");
                }
                // Opens the library with the user's temp directory and the error handler; a status
                // other than 1 throws here, so the using block never receives the scope.
                ReturnCode = CoreApi.NOpenNestLib(Path.GetTempPath(), Bool.TRUE, errorHandlerCB);
            }

            public void Dispose()
            {
                // The library is closed before the saved categories are restored one by one, in
                // cache order.
                ReturnCode = CoreApi.NCloseNestLib();
                if (this.localeCache != null)
                {
                    for (int i = 0; i < this.localeCache.Length; i++)
                        this.setLocaleValue((LocaleCategory)(i + 1), this.localeCache[i]);
                }
            }
        }



        /// <summary>
        /// This is a write-only status sink. Each `ReturnCode = ...` line both makes the native
        /// call and aborts the sequence when the result is not 1. Because the property is static,
        /// every instance and the nested scope share it.
        /// </summary>
        public static int ReturnCode { set { if (value != 1) throw new InvalidOperationException(); } }



        private Action _onProgress;
        private Action _onFinish;
        private DataLoader _dataLoader;
        private ResultSummarizer _resultSummarizer;
        private bool _stopped;
        private FPtrErrorHandlerCB ErrorHandlerCallback;
        private FPtrProgressFunctionCB ProgressCallback;
        private FPtrNestedOrderResultCB NestedOrderResultCallback;
        private const string _dllKey = "YOUR_NEST_LIB_ENABLE_KEY";



        /// <summary>
        /// The attribute lets the catch below also receive corrupted-state exceptions, such as
        /// access violations from native code, on runtimes that honor it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public List<SheetLayout> Run(IEnumerable<PartDefinition> parts, IEnumerable<SheetDefinition> sheets, FigureNestingParameters figureParams)
        {
            try
            {
                this._stopped = false;
                // A fresh loader and summarizer are made for each run, and they must exist before
                // SetCallbacks, which registers their callback delegates.
                this._dataLoader = new DataLoader(figureParams);
                this._resultSummarizer = new ResultSummarizer();

                using (new LibWorkScope(this.ErrorHandlerCallback))
                {
                    this.SetCallbacks();
                    this.SetParameters(figureParams, parts.Count());

                    // Parts are loaded before NStartNestOrder and sheets after it, then NNestOrder
                    // performs the nest.
                    this._dataLoader.LoadParts(parts);
                    CoreApi.NStartNestOrder();
                    this._dataLoader.LoadSheets(sheets);
                    CoreApi.NNestOrder();

                    // Set by Stop; returning here still disposes the scope and closes the library,
                    // but skips _onFinish.
                    if (this._stopped)
                        return null;
                }

                this._onFinish?.Invoke();
                return this._resultSummarizer.GetResults();
            }
            catch (Exception) { }

            // Reached when any exception, including a ReturnCode failure, was caught above.
            return null;
        }

        /// <summary>
        /// Asks the library to stop and flags the run so that Run returns null instead of results
        /// once NNestOrder returns.
        /// </summary>
        public void Stop()
        {
            CoreApi.NStopNesting(Bool.TRUE);
            this._stopped = true;
        }

        /// <summary>
        /// Ignores every argument and always returns 1.
        /// </summary>
        private static int OnError(NestingErrorType Identifier, NestErrorMessageType Type, WhomToInform WhomToInform, string ErrorMessage)
        {
            return 1;
        }

        /// <summary>
        /// Registration sits between NStartSettingCallBacks and NEndSettingCallBacks and reads
        /// _dataLoader and _resultSummarizer, so both must be set first, as Run does.
        /// </summary>
        public void SetCallbacks()
        {
            ReturnCode = CoreApi.NStartSettingCallBacks();
            ReturnCode = CoreApi.NSetErrorHandlerCB(this.ErrorHandlerCallback);
            ReturnCode = CoreApi.NSetNewPartGeomHandleCB(this._dataLoader.LoadPartGeometryCallback);
            ReturnCode = CoreApi.NSetNewSheetGeomHandleCB(this._dataLoader.LoadSheetGeometryCallback);
            ReturnCode = CoreApi.NSetProgressFunctionCB(this.ProgressCallback);
            ReturnCode = CoreApi.NSetNestedSheetResultCB(this._resultSummarizer.NestedSheetCallback);
            ReturnCode = CoreApi.NSetNestedOrderResultCB(this.NestedOrderResultCallback);
            ReturnCode = CoreApi.NEndSettingCallBacks();
        }

        public static int OnNestedOrderResult(Int32 nestedSheetTypes, Int32 nestedSheetInstances)
        {
            return 0;
        }

        /// <summary>
        /// Parameters are set between NStartSetParams and NEndSetParam. Part sequencing is fixed to
        /// sort by area, and offset corner correction is disabled whatever figureParams holds.
        /// </summary>
        public void SetParameters(FigureNestingParameters figureParams, Int32 partsTypesCount)
        {
            ReturnCode = CoreApi.NStartSetParams();
            ReturnCode = CoreApi.NSetDLLEnableKey(NestLibAdapter._dllKey);
            ReturnCode = CoreApi.NSetPartSeqMethod(SequenceMethod.SORT_BY_AREA);
            // A resolution of 0 becomes 1, and any other value is raised to at least 0.1: 0.05 ->
            // 0.1, -3 -> 0.1, 2.5 -> 2.5.
            ReturnCode = CoreApi.NSetResolution(figureParams.Resolution == 0 ? 1 : Math.Max(figureParams.Resolution, 0.1));
            ReturnCode = CoreApi.NSetClearance(figureParams.PartDistance);
            ReturnCode = CoreApi.NSetDisableCornerCorrectionInOffset(Bool.TRUE);
            if (figureParams.PartInPartMode)
                ReturnCode = CoreApi.NSetFitPartInPart(PartInPart.NEST_PIP_ON, Bool.FALSE);
            else
                ReturnCode = CoreApi.NSetFitPartInPart(PartInPart.NEST_PIP_OFF, Bool.FALSE);

            // next generation algorithms
            if (figureParams.EnableNextGen)
            {
                ReturnCode = NextGenApi.NSetEnableNextGenAlgorithmSettings(Bool.TRUE);
                // NextGenTimeLimit is multiplied by 60 for both time limits, so 5 is passed as
                // 300.
                ReturnCode = NextGenApi.NSetEnableOptimalNesting(Bool.TRUE, figureParams.NextGenTimeLimit * 60);
                ReturnCode = NextGenApi.NSetNextGenMultiPartMaxTimeLimit(figureParams.NextGenTimeLimit * 60);
                ReturnCode = NextGenApi.NSetEnableHonourNextGenStepAngle(Bool.TRUE);
            }
            // polygon-exact nesting
            if (figureParams.EnableExactNesting)
            {
                ReturnCode = CoreApi.NSetExactDistance(ExactDistanceType.EXACT_ON);

                // Enabling Accurate Nesting adds additional iterations to the nesting which reduce performance without being neccessary for non-Reduce Cut Length nesting
                if (figureParams.MinimizeCutLength)
                    ReturnCode = CoreApi.NSetAccuNest(Bool.TRUE);
            }

            ReturnCode = CoreApi.NEndSetParam();
        }

        /// <summary>
        /// Only PROGRESS_NG updates trigger _onProgress; TypeOfProgress is ignored and every call
        /// returns 1.
        /// </summary>
        public int OnNestProgress(ProgressCallBack Progress, string TypeOfProgress)
        {
            if (Progress == ProgressCallBack.PROGRESS_NG)
                this._onProgress?.Invoke();
            return 1;
        }
    }
}

/*
 * Wraps a native nesting library behind INestingLibAdapter. Run checks its input, loads sheets and
 * parts through a DataLoader, sets resolution, cutter diameter, seed, optimization level, starting
 * corner and direction on an AnyShapeObject, and then calls Start. The native code reports back
 * through the progress and finish delegates. OnFinish reads the layout with a ResultExtractor into
 * _lastResult, which Run returns once Start comes back. AnyShapeObject holds the native handle and
 * turns each AnyShapeLibrary P/Invoke into a typed member, carrying int user data as IntPtr both
 * ways. AnyShapePartParameters works out per-part rotation and flip settings from the global and
 * per-part definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.AnyShape.Properties;

namespace SelroLia.Nesting.AnyShape
{
	/// <summary>
	/// One instance owns one native object for its whole life, and each Run reuses it. Stop acts on
	/// the same object, and both callbacks pass through this class before they reach the caller.
	/// </summary>
	public class AnyShapeExchange : INestingLibAdapter
	{
		/// <summary>
		/// May be null; it is only ever invoked with ?. so a null callback is skipped.
		/// </summary>
		private readonly Action _onProgressCallback;
		private readonly Action _onFinishCallback;
		/// <summary>
		/// Created once in the constructor. Run returns null if it is null, and Stop dereferences
		/// it without a check.
		/// </summary>
		private AnyShapeObject _anyObj;
		/// <summary>
		/// Written only by OnFinish and cleared just before each Start, so it holds the layout of
		/// the current run or null.
		/// </summary>
		private List<SheetLayout> _lastResult;

		const double minAnyResolution = 1e-5;
		const double maxAnyResolution = 10;

		/// <summary>
		/// The lambdas route native callbacks into OnProgress and OnFinish, so a result is
		/// extracted before the caller's own finish callback runs.
		/// </summary>
		public AnyShapeExchange(Action onProgress, Action onFinish)
		{
			_onProgressCallback = onProgress;
			_onFinishCallback = onFinish;
			try
			{
				_anyObj = new AnyShapeObject(() => { OnProgress(); }, () => { OnFinish(); });
			}
			catch (Exception exc)
			{
				// Any failure while creating the native object, including a DllNotFoundException
				// when the library cannot be loaded, is rethrown with the resource message and
				// keeps the original as the inner exception.
				throw new Exception(Resources.Str_InitLibAnyShapeExc, exc);
			}
		}

		/// <summary>
		/// Where the runtime honours this attribute, it lets the AccessViolationException catch
		/// below actually run, so a crash inside the native Start becomes a null result instead of
		/// ending the process.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public List<SheetLayout> Run(IEnumerable<PartDefinition> parts, IEnumerable<SheetDefinition> sheets, FigureNestingParameters figureParams)
		{
			if (_anyObj == null)
				return null;
			// Empty or null input gives the same null result as a failed run, so callers cannot
			// tell the two cases apart. The sheets check also keeps EvaluateMinimalSizeBySheets
			// away from an empty sequence, where Min would throw.
			if (parts == null || sheets == null || figureParams == null || parts.Count() == 0 || sheets.Count() == 0)
				return null;
			DataLoader dataLoad = new DataLoader(_anyObj, figureParams);
			// A negative margin is clamped, so -2 is loaded as 0 and a margin of 3 is passed
			// through unchanged.
			dataLoad.LoadMaterialSheets(sheets,  Math.Max(0, figureParams.MaterialMargin));
			// Flexure is added on both sides of the tool. For example, a cutter diameter of 3 with
			// a flexure of 0.5 gives an effective diameter of 4.
			double cutterDiameter = figureParams.GetCutterDiameter() + 2 * figureParams.Flexure;
			double minResolution = 0;
      // With no explicit resolution, the value is derived from the shortest side of any sheet
      // bounding box, scaled by the precision ratio and floored at 1e-3. Sheets of 1000x500 and
      // 2000x1500 give 500, and a ratio of 0.0001 gives 0.05. A ratio of 1e-7 would give 5e-5,
      // which is raised to 1e-3.
      if (figureParams.Resolution <= 0)
        minResolution = Math.Max(1e-3, figureParams.PresentationPrecisionRatio * EvaluateMinimalSizeBySheets(sheets));
      else
        minResolution = figureParams.Resolution;
			// Both branches leave a strictly positive value, so the Resolution setter's positivity
			// check never drops it. The same value goes to LoadParts and to the native object, so
			// the part data and the solver use one resolution.
			double resolution = minResolution;
			dataLoad.LoadParts(parts, resolution);
			// Reset on every run, so each run starts from the same seed whatever an earlier run
			// used.
			_anyObj.RandomSeed = 0;
			_anyObj.OptimizationLevel = figureParams.OptimizationLevel;
			// The CutterType setter accepts only 0 or 1, so 1 is always forwarded.
			_anyObj.CutterType = 1;
			_anyObj.Resolution = resolution;
			// The setter drops negative values, so a sum below zero is never sent to the native
			// object.
			_anyObj.CutterDiameter = cutterDiameter;
			// The native corner codes do not follow the enum order: LeftBottom is 1 and
			// RightBottom is 3. A StartFrom value outside these four cases leaves the corner
			// unsent, and the setter would also drop any code outside 0 to 3.
			switch (figureParams.StartFrom)
			{
				case FigureNestingParameters.StartingCorner.LeftTop:
					_anyObj.OptimizationStartingCorner = 0;
					break;
				case FigureNestingParameters.StartingCorner.RightBottom:
					_anyObj.OptimizationStartingCorner = 3;
					break;
				case FigureNestingParameters.StartingCorner.LeftBottom:
					_anyObj.OptimizationStartingCorner = 1;
					break;
				case FigureNestingParameters.StartingCorner.RightTop:
					_anyObj.OptimizationStartingCorner = 2;
					break;
			}
			// Only the X and Y directions are mapped. Any other value sends nothing, and the
			// setter accepts only 0 and 1.
			switch (figureParams.Direction)
			{
				case FigureNestingParameters.NestingDirection.DirectionX:
					_anyObj.OptimizationStartingDirection = 0;
					break;
				case FigureNestingParameters.NestingDirection.DirectionY:
					_anyObj.OptimizationStartingDirection = 1;
					break;
			}
      try
      {
        // Cleared before Start so that a run whose finish callback never fires returns null
        // instead of the previous run's layout.
        _lastResult = null;
        _anyObj.Start();
      }
      catch (AccessViolationException)
      {
        // An access violation from native code is reported as a null layout, the same as invalid
        // input.
        return null;
      }
			// This is whatever OnFinish stored during this Start. If the finish callback did not
			// fire, it is null.
			return _lastResult;
		}

		/// <summary>
		/// Forwards to the native Stop on the same handle that Start is using. It throws
		/// NullReferenceException if construction never set _anyObj.
		/// </summary>
		public void Stop()
		{
			_anyObj.Stop();
		}

		/// <summary>
		/// Invoked from native code through the delegate passed to Start. The layout is extracted
		/// and stored before the caller is notified, so the result already exists when the caller's
		/// finish callback runs.
		/// </summary>
		void OnFinish()
		{
			ResultExtractor result = new ResultExtractor(_anyObj);
			_lastResult = result.ExtractResult();
			_onFinishCallback?.Invoke();
		}

		/// <summary>
		/// Pure pass-through; progress carries no data, so the caller only learns that progress
		/// occurred.
		/// </summary>
		void OnProgress()
		{
			_onProgressCallback?.Invoke();
		}

    /// <summary>
    /// Returns the shortest bounding-box side over both parts and sheets. For example, a 20x50 part
    /// with a 1000x500 sheet gives 20. Both sequences must be non-empty or Min throws.
    /// </summary>
    private double EvaluateMinimalSize(IEnumerable<SheetDefinition> sheets, IEnumerable<PartDefinition> parts)
		{
			return Math.Min(EvaluateMinimalSizeByParts(parts), EvaluateMinimalSizeBySheets(sheets));
		}

		/// <summary>
		/// The weights are taken as absolute values before scaling. A sheetsWeight of -0.01 with a
		/// shortest sheet side of 500 gives 5. A partsWeight of 0.5 with a shortest part side of 20
		/// gives 10, so the result is 5.
		/// </summary>
		private double EvaluateMinimalSizeWeighted(double sheetsWeight, IEnumerable<SheetDefinition> sheets, double partsWeight, IEnumerable<PartDefinition> parts)
		{
			return Math.Min(Math.Abs(partsWeight) * EvaluateMinimalSizeByParts(parts), Math.Abs(sheetsWeight) * EvaluateMinimalSizeBySheets(sheets));
		}

		/// <summary>
		/// Takes the smaller of width and height for each sheet's bounding rectangle, then the
		/// minimum over all sheets. An empty sequence throws InvalidOperationException.
		/// </summary>
		private double EvaluateMinimalSizeBySheets(IEnumerable<SheetDefinition> sheets)
		{
			return sheets.Select(S => S.GetBoundingRectangle()).Min(R => Math.Min(R.Width, R.Height));
		}

		/// <summary>
		/// Same rule as for sheets, applied to part bounding rectangles. An empty sequence also
		/// throws.
		/// </summary>
		private double EvaluateMinimalSizeByParts(IEnumerable<PartDefinition> parts)
		{
			return parts.Select(S => S.GetBoundingRectangle()).Min(R => Math.Min(R.Width, R.Height));
		}
	}
  
	/// <summary>
	/// P/Invoke declarations for the native library, all using the Cdecl convention and resolved by
	/// DLL name at the first call. Most entries return an int status, and AnyShapeObject discards
	/// every one of them. Index arguments select stock pieces, parts, holes and vertices inside the
	/// native object.
	/// </summary>
	class AnyShapeLibrary
	{
		//**************************************************************************************************************
		// Positions delimiter :
		//
		// 1) Functions of C interface.
		// 2) Constants describing import library.
		//**************************************************************************************************************

		//--------------------------------------------------------------------------------------------------------------------
		const string _anyLibPath = "anyshape_dll.dll";

		//--------------------------------------------------------------------------------------------------------------------
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "init_anyshape_obj")]
		public static extern IntPtr init_anyshape_obj();
    
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "destroy_anyshape_obj")]
		public static extern int destroy_anyshape_obj(IntPtr anyObj);

		/// <summary>
		/// Unlike the other entries, this one takes no object handle, so the value applies to the
		/// library as a whole.
		/// </summary>
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_Identification")]
		public static extern int set_Identification(int key);

    /// <summary>
    /// The two delegates are marshalled as native function pointers, which stay valid only while
    /// the delegate instances remain reachable from managed code.
    /// </summary>
    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Start")]
    public static extern int Start(IntPtr anyObj, Action onProgress, Action onFinish);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Stop")]
		public static extern int Stop(IntPtr anyObj);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_NumberOfParts")]
		public static extern int set_NumberOfParts(IntPtr anyObj, int value);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_NumberOfStockPieces")]
    public static extern int set_NumberOfStockPieces(IntPtr anyObj, int value);

    /// <summary>
    /// Describes one stock piece by its index. Its vertices, arcs and holes are then sent by index
    /// through the calls below, and userData is an opaque value the native side returns with
    /// results.
    /// </summary>
    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStock")]
    public static extern int SetStock(IntPtr anyObj, int indexStock, int type, int numberOfVertices,
      double centerX, double centerY, double radius, int numberOfHoles, double trimMargin, int priority, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStockVertex")]
    public static extern int SetStockVertex(IntPtr anyObj, int indexStock, int indexVertex, double x, double y, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStockArc")]
    public static extern int SetStockArc(IntPtr anyObj, int indexPiece, int indexStartVertex, double centerX, double centerY,
      int direction, IntPtr userData);

    /// <summary>
    /// Describes one part by its index, including its rotation step, rotation centre and the
    /// face-rotation flag as an int.
    /// </summary>
    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPart")]
    public static extern int SetPart(IntPtr anyObj, int indexPart, int type, int numberOfVertices, 
      double centerX, double centerY, double radius, int numberOfHoles, double rotationStep, double rotationCenterX, 
      double rotationCenterY, int allowFaceRotation, int priority, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPartVertex")]
    public static extern int SetPartVertex(IntPtr anyObj, int indexPart, int indexVertex, double x, double y, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPartArc")]
    public static extern int SetPartArc(IntPtr anyObj, int indexPart, int indexStartVertex, double centerX, double centerY,
      int direction, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPartHole")]
    public static extern int SetPartHole(IntPtr anyObj, int partIndex, int holeIndex, int type, int numberOfVertices,
      double centerX, double centerY, double radius, int allowFillHole, IntPtr userData);

    // Getting of final result
    //--------------------------------------------------------------------------------------------------------------------
    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_TotalNumberOfUtilizedParts")]
    public static extern int get_TotalNumberOfUtilizedParts(IntPtr anyObj, out int value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "get_TotalNumberOfUtilizedStock")]
		public static extern int get_TotalNumberOfUtilizedStock(IntPtr anyObj, out int value);

		/// <summary>
		/// Reports, for one result sheet, how many parts were placed and which stock piece it used,
		/// with that stock's userData.
		/// </summary>
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "NumberOfUtilizedParts")]
    public static extern int NumberOfUtilizedParts(IntPtr anyObj, int sheetIndex, out int numberOfUtilizedParts, 
      out int stockIndex, out IntPtr stockUserData);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_RandomSeed")]
		public static extern int set_RandomSeed(IntPtr anyObj, int value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_Resolution")]
		public static extern int set_Resolution(IntPtr anyObj, double value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_CutterDiameter")]
		public static extern int set_CutterDiameter(IntPtr anyObj, double value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_CutterType")]
		public static extern int set_CutterType(IntPtr anyObj, int value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_OptimizationLevel")]
		public static extern int set_OptimizationLevel(IntPtr anyObj, int value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_OptimizationStartingCorner")]
		public static extern int set_OptimizationStartingCorner(IntPtr anyObj, int value);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "set_OptimizationStartingDirection")]
		public static extern int set_OptimizationStartingDirection(IntPtr anyObj, int value);

		/// <summary>
		/// Returns one placed piece on a result sheet: its rotation, face flag, offset, source part
		/// and stock indices, and both userData values given at load time.
		/// </summary>
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetUtilizedPart")]
    public static extern int GetUtilizedPart(IntPtr anyObj, int sheetIndex, int pieceIndex,
      out int type, out int numberOfVertices, out double centerX, out double centerY, out double radius,
      out double rotationAngle, out int faceRotated, out int numberOfHoles, out double offsetX, out double offsetY, 
      out int stockIndex, out int partIndex, out IntPtr stockUserData, out IntPtr partUserData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetVertexOfUtilizedPart")]
    public static extern int GetVertexOfUtilizedPart(IntPtr anyObj, int sheetIndex, int pieceIndex, int indexVertex,
      out int type, out double x, out double y, out double centerX, out double centerY, out int direction, 
      out int stockIndex, out int partIndex, out IntPtr stockUserData, out IntPtr partUserData, out IntPtr vertexUserData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AreaCovered")]
    public static extern int AreaCovered(IntPtr anyObj, int sheetIndex, out double surfaceCovered, out int stockIndex,
      out IntPtr stockUserDefinedData);

		//--------------------------------------------------------------------------------------------------------------------
		// Holes support
		//--------------------------------------------------------------------------------------------------------------------
		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPartHoleVertex")]
		public static extern int SetPartHoleVertex(IntPtr anyObj, int indexPart, int indexHole, int indexVertex, double x, double y, IntPtr userData);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetPartHoleArc")]
		public static extern int SetPartHoleArc(IntPtr anyObj, int indexPart, int indexHole, int indexStartVertex, double centerX, double centerY, int direction, IntPtr userData);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStockHole")]
		public static extern int SetStockHole(IntPtr anyObj, int stockIndex, int holeIndex, int type, int numberOfVertices,
			double centerX, double centerY, double radius, double trimMargin, IntPtr userData);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStockHoleVertex")]
		public static extern int SetStockHoleVertex(IntPtr anyObj, int indexStock, int indexHole, int indexVertex, double x, double y, IntPtr userData);

		[DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetStockHoleArc")]
		public static extern int SetStockHoleArc(IntPtr anyObj, int indexStock, int indexHole, int indexStartVertex, double centerX, double centerY, int direction, IntPtr userData);

    [DllImport(_anyLibPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SaveToFile", CharSet = CharSet.Unicode)]
    public static extern int SaveToFile(IntPtr filepath);
  }
  
	/// <summary>
	/// Owns one native object handle and wraps each AnyShapeLibrary entry as a member that passes
	/// the handle along. Int user data is widened to IntPtr on the way in and narrowed with ToInt32
	/// on the way out. The write-only property setters check ranges locally and drop out-of-range
	/// values without error. Dispose releases the handle.
	/// </summary>
	class AnyShapeObject : IDisposable
	{
		/// <summary>
		/// Sent through set_Identification once in every constructor call, right after the native
		/// object is created.
		/// </summary>
		private const int _anyKey = 123454321;
    private IntPtr _anyShapeHandle;
    /// <summary>
    /// Held in fields so the delegate instances passed to the native Start stay referenced for as
    /// long as this object is.
    /// </summary>
    private Action _onFinish;
    private Action _onProgress;

    /// <summary>
    /// Switches the process-wide current directory to the architecture-specific folder while the
    /// first native calls run. Windows DLL loading, whose search order includes the current
    /// directory, can therefore find anyshape_dll.dll there. Other threads also see the changed
    /// directory during this window.
    /// </summary>
    public AnyShapeObject(Action onProgress, Action onFinish)
    {
      // For suppressing of lib appeal
      string currentDirectory = System.IO.Directory.GetCurrentDirectory();
      try
      {
        var curDir = System.IO.Path.GetDirectoryName(GetType().Assembly.Location);
        // IntPtr.Size * 8 is 64 in a 64-bit process and 32 in a 32-bit one, giving AnyShape64 or
        // AnyShape32 next to the assembly.
        var aniShapeDir = System.IO.Path.Combine(curDir, "AnyShape" + (IntPtr.Size * 8));
        System.IO.Directory.SetCurrentDirectory(aniShapeDir);
        _anyShapeHandle = AnyShapeLibrary.init_anyshape_obj();
        _onProgress = onProgress;
        _onFinish = onFinish;
        AnyShapeLibrary.set_Identification(_anyKey);
      }
      finally
      {
        // Runs even when creation or identification throws, so a failed constructor still leaves
        // the original directory in place.
        System.IO.Directory.SetCurrentDirectory(currentDirectory);
      }
    }

    /// <summary>
    /// Releases the native object. The handle keeps its value, so nothing may call into it
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
      AnyShapeLibrary.destroy_anyshape_obj(_anyShapeHandle);
    }

    /// <summary>
    /// Blocks for as long as the native Start runs. The stored delegates are the instances handed
    /// to native code.
    /// </summary>
    public void Start()
    {
      AnyShapeLibrary.Start(_anyShapeHandle, _onProgress, _onFinish);
    }

		public void Stop()
		{
			AnyShapeLibrary.Stop(_anyShapeHandle);
		}

    /// <summary>
    /// Counts of zero or less are ignored instead of being sent.
    /// </summary>
    public int NumberOfParts
    {
      set
      {
        if (value > 0)
          AnyShapeLibrary.set_NumberOfParts(_anyShapeHandle, value);
      }
    }

    public int NumberOfStockPieces
    {
      set
      {
        if (value > 0)
          AnyShapeLibrary.set_NumberOfStockPieces(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// UserDefinedData is carried as an IntPtr and comes back from the result getters through
    /// ToInt32, which gives the same int on the way out.
    /// </summary>
    public void SetStock(int IndexStock, int Type, int NumberOfVertices, double CenterX, double CenterY, double Radius,
      int NumberOfHoles, double TrimMargin, int Priority, int UserDefinedData)
    {
      AnyShapeLibrary.SetStock(_anyShapeHandle, IndexStock, Type, NumberOfVertices, CenterX, CenterY, Radius,
        NumberOfHoles, TrimMargin, Priority, new IntPtr(UserDefinedData));
    }

    public void SetStockVertex(int IndexStock, int IndexVertex, double X, double Y, int UserDefinedData)
    {
      AnyShapeLibrary.SetStockVertex(_anyShapeHandle, IndexStock, IndexVertex, X, Y, new IntPtr(UserDefinedData));
    }

    public void SetStockArc(int IndexPiece, int IndexStartVertex, double CenterX, double CenterY, int Direction, int UserDefinedData)
    {
      AnyShapeLibrary.SetStockArc(_anyShapeHandle, IndexPiece, IndexStartVertex, CenterX, CenterY, Direction, new IntPtr(UserDefinedData));
    }

    public void SetPart(int IndexPart, int Type, int NumberOfVertices, double CenterX, double CenterY, double Radius,
      int NumberOfHoles, double RotationStep, double RotationCenterX, double RotationCenterY, int AllowFaceRotation, int Priority, int UserDefinedData)
    {
      AnyShapeLibrary.SetPart(_anyShapeHandle, IndexPart, Type, NumberOfVertices, CenterX, CenterY, Radius,
        NumberOfHoles, RotationStep, RotationCenterX, RotationCenterY, AllowFaceRotation, Priority, new IntPtr(UserDefinedData));
    }

    public void SetPartVertex(int IndexPart, int IndexVertex, double X, double Y, int UserDefinedData)
    {
      AnyShapeLibrary.SetPartVertex(_anyShapeHandle, IndexPart, IndexVertex, X, Y, new IntPtr(UserDefinedData));
    }

    public void SetPartArc(int IndexPart, int IndexStartVertex, double CenterX, double CenterY, int Direction, int UserDefinedData)
    {
      AnyShapeLibrary.SetPartArc(_anyShapeHandle, IndexPart, IndexStartVertex, CenterX, CenterY, Direction, new IntPtr(UserDefinedData));
    }

    public void SetPartHole(int PartIndex, int HoleIndex, int Type, int NumberOfVertices,
      double CenterX, double CenterY, double Radius, int AllowFillHole, int UserDefinedData)
    {
      AnyShapeLibrary.SetPartHole(_anyShapeHandle, PartIndex, HoleIndex, Type, NumberOfVertices, CenterX, CenterY,
        Radius, AllowFillHole, new IntPtr(UserDefinedData));
    }

    public int TotalNumberOfUtilizedStock
    {
      get
      {
        int val = 0;
        AnyShapeLibrary.get_TotalNumberOfUtilizedStock(_anyShapeHandle, out val);
        return val;
      }
    }

    /// <summary>
    /// The stock user data comes back as an IntPtr and is narrowed to an int. ToInt32 throws
    /// OverflowException on a 64-bit process if the native side returns a value outside the int
    /// range.
    /// </summary>
    public void NumberOfUtilizedParts(int SheetIndex, out int NumberOfUtilizedParts, out int StockIndex,
      out int StockUserDefinedData)
    {
      IntPtr StockUserData = new IntPtr();
      AnyShapeLibrary.NumberOfUtilizedParts(_anyShapeHandle, SheetIndex, out NumberOfUtilizedParts, out StockIndex, out StockUserData);
      StockUserDefinedData = StockUserData.ToInt32();
    }

    /// <summary>
    /// No local check; any int seed is forwarded.
    /// </summary>
    public int RandomSeed
    {
      set
      {
        AnyShapeLibrary.set_RandomSeed(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// Zero or negative resolutions are dropped.
    /// </summary>
    public double Resolution
    {
      set
      {
        if (value > 0)
          AnyShapeLibrary.set_Resolution(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// Zero is accepted and only negative diameters are dropped.
    /// </summary>
    public double CutterDiameter
    {
      set
      {
        if (value >= 0)
          AnyShapeLibrary.set_CutterDiameter(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// Only 0 and 1 are forwarded; any other type is ignored.
    /// </summary>
    public int CutterType
    {
      set
      {
        if (value == 0 || value == 1)
          AnyShapeLibrary.set_CutterType(_anyShapeHandle, value);
      }
    }

    public int OptimizationLevel
    {
			set
			{
				// algorithm handles non-significant values itself.
				AnyShapeLibrary.set_OptimizationLevel(_anyShapeHandle, value);
			}
		}

    /// <summary>
    /// Only codes 0 through 3 are forwarded.
    /// </summary>
    public int OptimizationStartingCorner
    {
      set
      {
        if (value >= 0 && value <= 3)
          AnyShapeLibrary.set_OptimizationStartingCorner(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// Only 0 and 1 are forwarded.
    /// </summary>
    public int OptimizationStartingDirection
    {
      set
      {
        if (value == 0 || value == 1)
          AnyShapeLibrary.set_OptimizationStartingDirection(_anyShapeHandle, value);
      }
    }

    /// <summary>
    /// Fetches the placement of one piece on one result sheet, by sheet and piece index. Both user
    /// data values are narrowed back to the ints passed at load time.
    /// </summary>
    public void GetUtilizedPart(int SheetIndex, int PieceIndex,
      out int Type, out int NumberOfVertices, out double CenterX, out double CenterY, out double Radius,
      out double RotationAngle, out int FaceRotated, out int NumberOfHoles, out double OffsetX, out double OffsetY,
      out int StockIndex, out int PartIndex, out int StockUserDefinedData, out int PartUserDefinedData)
    {
      IntPtr PartUserData = new IntPtr();
      IntPtr StockUserData = new IntPtr();
      AnyShapeLibrary.GetUtilizedPart(_anyShapeHandle, SheetIndex, PieceIndex, out Type, out NumberOfVertices,
        out CenterX, out CenterY, out Radius, out RotationAngle, out FaceRotated, out NumberOfHoles,
        out OffsetX, out OffsetY, out StockIndex, out PartIndex, out StockUserData, out PartUserData);
      PartUserDefinedData = PartUserData.ToInt32();
      StockUserDefinedData = StockUserData.ToInt32();
    }

    /// <summary>
    /// Fetches one vertex of a placed piece. Each of the three user data values is narrowed with
    /// ToInt32 in the same way as the other getters.
    /// </summary>
    public void GetVertexOfUtilizedPart(int sheetIndex, int pieceIndex, int indexVertex,
      out int type, out double x, out double y, out double centerX, out double centerY, out int direction,
      out int stockIndex, out int partIndex, out int stockUserData, out int partUserData, out int vertexUserData)
    {
      IntPtr stockUserDefinedData;
      IntPtr partUserDefinedData;
      IntPtr vertexUserDefinedData;
      AnyShapeLibrary.GetVertexOfUtilizedPart(_anyShapeHandle, sheetIndex, pieceIndex, indexVertex,
        out type, out x, out y, out centerX, out centerY, out direction, out stockIndex, out partIndex, 
        out stockUserDefinedData, out partUserDefinedData, out vertexUserDefinedData);
      stockUserData = stockUserDefinedData.ToInt32();
      partUserData = partUserDefinedData.ToInt32();
      vertexUserData = vertexUserDefinedData.ToInt32();
    }

    /// <summary>
    /// Returns the covered surface of one result sheet together with that sheet's stock index and
    /// stock user data.
    /// </summary>
    public void AreaCovered(int SheetIndex, out double SurfaceCovered, out int StockIndex,
      out int StockUserDefinedData)
    {
      IntPtr StockUserData = new IntPtr();
      AnyShapeLibrary.AreaCovered(_anyShapeHandle, SheetIndex, out SurfaceCovered, out StockIndex, out StockUserData);
      StockUserDefinedData = StockUserData.ToInt32();
    }

		//--------------------------------------------------------------------------------------------------------------------
		// Holes support
		//--------------------------------------------------------------------------------------------------------------------
    public void SetPartHoleVertex(int IndexPart, int IndexHole, int IndexVertex, double X, double Y, int UserDefinedData)
    {
      // Hole geometry is addressed by part index, then hole index, then vertex index.
      AnyShapeLibrary.SetPartHoleVertex(_anyShapeHandle, IndexPart, IndexHole, IndexVertex, X, Y, new IntPtr(UserDefinedData));
    }

    public void SetPartHoleArc(int IndexPart, int IndexHole, int IndexStartVertex, double CenterX, double CenterY, int Direction, int UserDefinedData)
    {
			AnyShapeLibrary.SetPartHoleArc(_anyShapeHandle, IndexPart, IndexHole, IndexStartVertex, CenterX, CenterY, Direction, new IntPtr(UserDefinedData));
		}

		/// <summary>
		/// Takes its own trim margin for the hole, separate from the margin of the stock piece that
		/// contains it.
		/// </summary>
		public void SetStockHole(int StockIndex, int HoleIndex, int Type, int NumberOfVertices,
			double CenterX, double CenterY, double Radius, double TrimMargin, int UserDefinedData)
		{
			AnyShapeLibrary.SetStockHole(_anyShapeHandle, StockIndex, HoleIndex, Type, NumberOfVertices, CenterX, CenterY,
				Radius, TrimMargin, new IntPtr(UserDefinedData));
		}

		public void SetStockHoleVertex(int IndexStock, int IndexHole, int IndexVertex, double X, double Y, int UserDefinedData)
    {
      AnyShapeLibrary.SetStockHoleVertex(_anyShapeHandle, IndexStock, IndexHole, IndexVertex, X, Y, new IntPtr(UserDefinedData));
    }

    public void SetStockHoleArc(int IndexStock, int IndexHole, int IndexStartVertex, double CenterX, double CenterY, int Direction, int UserDefinedData)
    {
			AnyShapeLibrary.SetStockHoleArc(_anyShapeHandle, IndexStock, IndexHole, IndexStartVertex, CenterX, CenterY, Direction, new IntPtr(UserDefinedData));
		}

		public void SaveReport()
		{
			AnyShapeLibrary.SaveToFile(_anyShapeHandle);
		}
	}
  
	/// <summary>
	/// Works out the rotation and flip settings for one part from the global nesting parameters and
	/// the part's own definition. Every value is fixed at construction.
	/// </summary>
	public class AnyShapePartParameters
	{
		private int _partID;
		private bool _enableRotation;
		private bool _overturn;
		private double _rotationStep;
		private bool _partInPart;

		public AnyShapePartParameters(FigureNestingParameters figureParams, PartDefinition partDef)
		{
			_partID = partDef.ID;
			// Copied from the global parameters, so every part built from the same parameters
			// shares this mode.
			_partInPart = figureParams.PartInPartMode;
			// Rotation is never disabled yet.
			_enableRotation = true;
			_overturn = partDef.OverturnAllowed;
			if (_enableRotation)
			{
        // InheritAngle picks the global step over the part's own step. With a global step of 90
        // and a part step of 45, the part gets 90 when InheritAngle is set and 45 otherwise.
        _rotationStep = partDef.InheritAngle ? figureParams.RotationStep : partDef.AngleStep;
			}
      // DisableTurn wins over both sources. For example, a part that inherits a global step of 90
      // still ends with 0.
      if (partDef.DisableTurn)
        _rotationStep = 0;
    }

		public int PartID
		{
			get { return _partID; }
		}

		public bool PartInPart
		{
			get { return _partInPart; }
		}

		public bool EnableRotation
    {
      get { return _enableRotation; }
    }

    public double RotationStep
    {
      get { return _rotationStep; }
    }

    /// <summary>
    /// Exposed as an int, 1 or 0, the form the native interface uses for flags such as
    /// allowFaceRotation.
    /// </summary>
    public int OverturnAllowed
    {
      get { return _overturn ? 1 : 0; }
    }
  }
}

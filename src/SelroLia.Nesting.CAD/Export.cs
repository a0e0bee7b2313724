/*
 * Turns the first result of a nesting project into drawing objects in a CAD document. The
 * constructor starts an application session and either reuses the active document or creates one,
 * optionally from a named prototype. ExportProjectResults draws every sheet layout inside one
 * change block, on one shared page or on one new page per layout, and SaveAndClose then saves a
 * created document to the given path and closes it. CreateLayout draws a sheet, its part
 * positions, leader notes, business-waste rests, cut lines and dimensions through a PageCanvas.
 * Parts backed by CAD files come from a static pool of opened files keyed by path, which every
 * instance shares and which is disposed at the end of each completed export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelroLia;
using SelroLia.Configuration;
using SelroLia.Model;
using SelroLia.Model.Model2D;
using SelroLia.Nesting.CAD.Properties;
using SelroLia.Nesting.Core;
using SelroLia.Nesting.Data;
using Units = SelroLia.Nesting.Data.Units;
using Contour = SelroLia.Nesting.Data.Contour;

namespace SelroLia.Nesting.CAD
{
	/// <summary>
	/// Meant to be used in order: construct with settings, call ExportProjectResults, then
	/// SaveAndClose; the target document and page settings are fixed in the constructor.
	/// </summary>
	public class Export
	{		
		#region Fields
		/// <summary> Подготовленный для выгрузке документ T-Flex CAD </summary>
		private readonly Document _doc;

		/// <summary> Был ли создан документ? </summary>
		private readonly bool _wasCreated;

		/// <summary> Путь для сохранения документа </summary>
		private readonly string _path;

		/// <summary> Настройки выгрузки </summary>
		private readonly ExportSettings _settings;

		/// <summary> Тип проекта (плоский, линейный, стоечный) </summary>
		private readonly ProjectNestingType _projectType;

		/// <summary> Справочник деталей, загруженных из CAD-файлов </summary>
		private static Dictionary<string, ImportFromFile> ImportPool = new Dictionary<string, ImportFromFile>();

		/// <summary> Единицы измерения документа </summary>
		private readonly Units _documentUnit;

		/// <summary> Единицы измерения проекта раскроя</summary>
		private readonly Units _projectUnit;

		/// <summary> Настройки активного листа CAD-документа</summary>
		private readonly PageSettings _pageSettings;

		#endregion fields

		#region Initialization

		/// <summary>	Конструктор класса Export. </summary>
		public Export(ExportSettings settings, ProjectNestingType projectType, Units projectUnit, string filename)
		{
			// Only settings is checked; projectUnit and filename are used as given.
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			_settings = settings;
			_projectType = projectType;

			// Any exception from session start is replaced by an ApplicationException, so callers
			// see a single exception type for a failed start.
			try
			{
				Application.InitSession(new ApplicationSessionSetup() { ReadOnly = false });
			}
			catch
			{
				throw new ApplicationException("Unable to initialize T-FLEX CAD instance.");
			}

			// Reusing the active document leaves _wasCreated false and _path null, so SaveAndClose
			// will close this document without saving it.
			if (settings.GenerateInActiveDocument)
			{
				_doc = Application.ActiveDocument;
				_wasCreated = false;
			}
			else
			{
				// A blank prototype path, or a path whose file does not exist, falls back to a new
				// empty document.
				string docPath = CadPrototypesList.List.GetPrototypePath(_settings.PrototypeName);

				if (string.IsNullOrWhiteSpace(docPath))
				{
					_doc = Application.NewDocument();
				}
				else if (File.Exists(docPath))
				{
					// Page settings are read from the active document before the new document is
					// created, and only in this branch; in every other branch _pageSettings stays
					// null and SetPageProperties does nothing.
					_pageSettings = GetPageSettings();
					_doc = Application.NewDocument(docPath);
				}
				else
				{
					_doc = Application.NewDocument();
				}

				_wasCreated = true;
				_path = filename;
			}

			// When the document reports no units, the project unit stands in, so dimension and
			// note code always has a unit to work with.
			_documentUnit = DocumentUnits.GetDocumentUnits(_doc) ?? projectUnit;
			_projectUnit = projectUnit;
		}

		/// <summary> получить данные текущего листа чертежа ТФлекс </summary>
		private PageSettings GetPageSettings()
		{
			// Walks from the active document to the page of its first area; any missing link
			// yields null, and so does a missing paper measure or scale, so callers get either a
			// complete set of settings or none.
			var page = Application.ActiveDocument?.GetAreas()?.FirstOrDefault()?.Page;

			Configuration.Units? units = page?.Properties?.Paper?.Measure;
			Parameter pageScale = page?.Scale;
			if (!units.HasValue || pageScale == null)
			{
				return null;
			}
			return new PageSettings()
			{
				Scale = pageScale.Value,
				Rectangle = page.Rectangle,
				Units = units.Value							 
			};
		}

		#endregion Initialization

		#region Public methods

		/// <summary> Создать в выбранном документе T-Flex CAD раскрои для каждого листа </summary>
		public bool ExportProjectResults(Project project)
		{
			// All three early exits return false before BeginChanges, so no change block is left
			// open on these paths.
			if (!HasDocument())
			{
				return false;
			}

			if (_doc.ActivePage == null)
			{
				return false;
			}

			if (project.Results.Count == 0)
			{
				return false;
			}

			// Only the first nesting result is exported; any further results in the project are
			// ignored.
			NestingResult firstResult = project.Results[0];
			List<SheetLayout> layoutsList = firstResult.Layouts;
			// Every object created below belongs to this change block, which is closed by
			// EndChanges near the end of the method.
			_doc.BeginChanges(Resources.Str_CreateShemeNesting);

			// группировка разметок по листам
			if (_settings.GenerateOnOnePage)
			{
				// Single-page mode: every layout is drawn at (0,0) on one page copied from the
				// active page, and is then moved to its own place once the placements are known.
				Page shemePage = new Page(_doc.ActivePage);

				// Each entry holds a layout's bounding rectangle and the objects created for it,
				// so the layout can be moved as a whole later.
				List<Tuple<Rect, List<Object2D>>> layoutsParts = new List<Tuple<Rect, List<Object2D>>>(layoutsList.Count);
				Rect marginsRect = null;
				for (int i = 0; i < layoutsList.Count; i++)
				{
					layoutsParts.Add(CreateLayout
								( layoutsList[i]
								, _settings.CreateGroups
								, _settings.UsePartColors
								, _settings.CreateHatches
								, _settings.CreateHatchesOnBusinessWastes
								, shemePage
								, new Point()
								, _settings.CreateDims
								, _settings.CreateGuillotineCuts
								, Resources.Str_CNCLayerNamePrefix
								, _settings.MarkIdenticalParts
								, _settings.ExportBusinessWastes  )  );
				}

				// The paper's width-to-height ratio and a gap of 10 times the page scale steer the
				// rectangle placement; with a scale of 0.5 the gap is 5. The origins are returned
				// in the same order as the layouts.
				Paper paper = shemePage.Properties.Paper;
				double paperRatio = paper.XH.Value / paper.YH.Value;				
				var origins = RectanglesOptimalPlacement.CalcOptimalPlacement(layoutsParts.Select(x=>x.Item1).ToList(), paperRatio, 10.0 * shemePage.Scale.Value).Origins.ToList(); // т.к. тут в миллиметрах
				for (int i = 0; i < layoutsList.Count; i++)
				{
					var layout = layoutsParts[i];

					// Each origin is offset by the paper's lower-left corner and then divided by
					// the page scale; for example, origin X 100, XL 10 and scale 2 give x = 55.
					double x = origins[i].X + paper.XL.Value;
					double y = origins[i].Y + paper.YL.Value;

					// перевод из милиметров в масштабируемые единицы
					x /= shemePage.Scale.Value;
					y /= shemePage.Scale.Value;

					marginsRect = Rect.Merge(marginsRect, layout.Item1);
					// Every created object of the layout is translated by the same (x, y), so the
					// layout keeps its internal arrangement.
					for (int j = 0; j < layout.Item2.Count; j++)
					{
						layout.Item2[j].Translate(x, y);
					}
				}
			}
			else
			{
				// Multi-page mode: each layout gets its own page copied from the active page, with
				// the layout drawn at (0,0).
				for (int layoutIndex = 0; layoutIndex < layoutsList.Count; layoutIndex++)
				{
					// создаем новый лист в рисунке с размерами как в активном и одинаковыми настройками
					Page shemePage = new Page(_doc.ActivePage);

					CreateLayout(layoutsList[layoutIndex], _settings.CreateGroups, _settings.UsePartColors
						, _settings.CreateHatches, _settings.CreateHatchesOnBusinessWastes
						, shemePage, new Point(), _settings.CreateDims
						, _settings.CreateGuillotineCuts
						, Resources.Str_CNCLayerNamePrefix, _settings.MarkIdenticalParts, _settings.ExportBusinessWastes);

					// Applies the prototype's scale, rectangle and paper units when they were
					// captured in the constructor.
					SetPageProperties(shemePage);
				}
			}
			// создаем отчет
			if (_settings.ReportFilepath != null)
			{
				// A report that fails to save only shows a message; the export still goes on and
				// returns true.
				var results = new Report(project);
				if (results.SaveToXmlFile(_settings.ReportFilepath))
				{
					if (_settings.CreateReportFilepathVariable)
					{
						// The variable name is "$" plus a resource string, and its value is the
						// report path wrapped in double quotes, as a text expression.
						new Variable(_doc, "$" + Resources.Str_ReportFile, "\"" + _settings.ReportFilepath + "\"");
					}
				}
				else
				{
					MessageBox.Show(Resources.Str_FailedSaveReport + " " + _settings.ReportFilepath);
				}
			}

			_doc.EndChanges();

			// Releases every file opened for updatable parts during this export, since the pool is
			// static and would otherwise keep them open across exports.
			ClearImportPool();

			return true;
		}

		/// <summary>
		/// Copies the captured scale, page rectangle and paper units onto the given page; if no
		/// settings were captured, the page keeps the values copied from the active page.
		/// </summary>
		private void SetPageProperties(SelroLia.Model.Page page)
		{
			if (_pageSettings != null)
			{
				page.Scale = _pageSettings.Scale;
				page.Rectangle = _pageSettings.Rectangle;
				page.Properties.Paper.Measure = _pageSettings.Units;
			}
		}

		/// <summary>
		/// Zooms the first 2D view of the page to the rectangle, then scales the page to fit.
		/// </summary>
		private void AdjustPage(Page page, Rect zoomRectangle)
		{
			if (page == null)
			{
				return;
			}

			var views = _doc.Views.OfType<View2D>().Where(v => v.Page == page);
			if (views.Count() > 0)
			{
				View2D v = views.First();
				if (v != null)
				{
					v.ZoomRectangle = new SelroLia.Drawing.Rectangle(zoomRectangle.Left, zoomRectangle.Bottom, zoomRectangle.Right, zoomRectangle.Top);
				}
			}

			Paper paper = page.Properties.Paper;
			// The scale is the smaller of the width and height ratios, so the whole rectangle fits
			// the paper; with paper 420×297 and a rectangle of 840×297 it is min(0.5, 1) = 0.5.
			double needZoom = Math.Min(paper.XH.Value / zoomRectangle.Width, paper.YH.Value / zoomRectangle.Height);

			// Only areas on this page that have exactly two parents are transformed by the new
			// scale.
			var areas = page.Document.GetAreas().Where(A => A.Page == page && A.Parents.Count() == 2);
			foreach (Area A in areas)
			{
				A.Transform(needZoom, 0, 0, 0, 0, 0);
			}

			page.Scale = needZoom;
		}

		/// <summary> Обработчик сохранения документа T-Flex CAD </summary>
		public bool SaveAndClose()
		{
			// Only a document created by this instance is saved. Any exception from SaveAs gives
			// false, and a reused active document also gives false even though it is closed
			// normally.
			bool done = false;
			if (_wasCreated)
			{
				try
				{
					_doc.SaveAs(_path);
					done = true;
				}
				catch (InvalidOperationException)
				{
					done = false;
				}
                catch (Exception)
				{
					done = false;
				}
			}

			// The document is closed whether or not the save succeeded.
			_doc.Close();

			return done;
		}

		/// <summary> Возвращает T-flex документ </summary>
		public Document Document
		{
			get { return _doc; }
		}

		
		#endregion public methods

		/// <summary>	Существует ли документ. </summary>
		private bool HasDocument()
		{
			// The whole of CreateLayout and ExportProjectResults is guarded by this check.
			return _doc != null;
		}

		/// <summary> Метод, создающий разметку (чертеж сортамента,
		/// раскроя, остатка или всего сразу) на текущей странице.
		/// Возвращает габарит и список созданных объектов.
		/// </summary>
		private Tuple<Rect, List<Object2D>> CreateLayout(SheetLayout layout, bool makeGroups,
			bool usePartColors, bool makeHatchesOnParts, bool makeHatchesOnBusinessWastes,
			Page page, Point origin, bool makeDims, bool makeGuillotineCuts,
			string cncLayerNamePrefix, bool markIdeniticalParts, bool exportBusinessWastes)
		{
			// Without a document, an empty rectangle and an empty object list are returned, so
			// ExportProjectResults can still place and translate nothing.
			if (!HasDocument())
			{
				return Tuple.Create<Rect, List<Object2D>>(new Rect(), new List<Object2D>());
			}

			List<Outline> partOutlines = new List<Outline>();
			// The canvas works in project units and tracks every object it creates, which is what
			// this method returns at the end.
			PageCanvas pageCanvas = new PageCanvas(page, _projectUnit);
			
			// создаем лист
			var sheetOutlines = CreateSheet(pageCanvas, layout.Sheet, origin, makeGroups, _projectType == ProjectNestingType.LinearCutting, _settings.UsePolylines);
			Layer sheetLayer = pageCanvas.GetLayerByName(Resources.Str_SheetLayerName);
			sheetOutlines.ForEach(x => { x.Layer = sheetLayer; });

			// определяем положение детали (смещение)
			Rect pageRect = layout.Sheet.GetBoundingRectangle();
			// Moves the sheet's bounding box so its lower-left corner lands on origin; sheet
			// bounds starting at (50,20) with origin (0,0) are shifted by (-50,-20). Parts, rests
			// and cuts are then offset from this corner.
			pageRect.MoveBy(origin - pageRect.LeftBottom);

			CreateDimensions createDimsInstance = new CreateDimensions(pageCanvas, _documentUnit, _projectUnit);
			HashSet<PartPosition> posForDims = null;
			// Per-part dimensions are chosen only for guillotine projects in which cut lines are
			// not drawn; otherwise posForDims stays null and no part gets its own dimensions.
			if (makeDims && !makeGuillotineCuts && _projectType == ProjectNestingType.GuillotineCutting)
			{
				posForDims = createDimsInstance.FindPositionForDims(layout.PartPositions, pageRect);
			}

			// создаем детали
			foreach (PartPosition partPos in layout.PartPositions)
			{				
				// A null color means the part is drawn without its own color.
				PartColor color = usePartColors ? partPos.Part.Color : null;

				var fillStyle = FillStyle.None;
				if (makeHatchesOnParts)
				{
					// Rotated parts get a rotated hatch, so that rotation can be seen on the
					// drawing.
					fillStyle = partPos.Rotated ? FillStyle.RotatedHatch : FillStyle.Hatch;
				}

				// The part ID goes in as the circle mark only when identical parts are to be
				// marked; null means no mark.
				IEnumerable<Outline> outlines = CreatePart(pageCanvas, partPos, pageRect.LeftBottom, makeGroups, fillStyle, color, _projectType == ProjectNestingType.GuillotineCutting, cncLayerNamePrefix, markIdeniticalParts ? partPos.Part.ID.ToString() : null);
				// генерим размеры только на полнодуговых отрезках детали
				if (posForDims != null && posForDims.Contains(partPos))
				{
					createDimsInstance.MakeDimensionsOnRect(outlines, 0.6);
				}

				// Part outlines are collected only for guillotine and linear projects, which are
				// the only ones given dimensions between parts later on.
				if (_projectType == ProjectNestingType.GuillotineCutting || _projectType == ProjectNestingType.LinearCutting)
				{
					//Создаем размеры между деталями только для листового и линейного раскроя
					partOutlines.AddRange(outlines); // собираем массив созданных отрезков
				}
			}

			// Part notes are created with the third argument set to !makeDims, and the sheet note
			// gets the material type, the sheet outlines, the linear flag and the layout's KIM
			// value.
			CreateLeaderNote createLeaderNoteInstance = new CreateLeaderNote(_projectType, pageCanvas, _documentUnit, _projectUnit);

			// создаем выноски с номерами деталей возле деталей
			createLeaderNoteInstance.CreateNotesToParts(layout.PartPositions, pageRect, !makeDims);
			// создаем выноску с маркой и толщиной листа в нижнем левом углу
			createLeaderNoteInstance.CreateLeaderNoteToSheet(layout.Sheet.MaterialType, pageRect, sheetOutlines, _projectType == ProjectNestingType.LinearCutting, layout.KIM);

			// создаем остатки
			if (exportBusinessWastes)
			{
				// Figure rests and rectangular rests are both drawn only when they are business
				// waste.
				if (layout.FigureRests != null)
				{
					foreach (SheetFigureRest figRest in layout.FigureRests)
					{
						if (figRest != null && figRest.BusinessWaste)
						{
							// Rests are shifted by the gap between the moved sheet corner and the
							// corner of the layout's sheet bounds, unlike parts, which are offset
							// by the moved corner alone.
							CreateFigureRest(pageCanvas, figRest, pageRect.LeftBottom - layout.SheetBoundRect.LeftBottom, makeHatchesOnBusinessWastes);
						}
					}
				}

				if (layout.Rests != null)
				{					
					foreach (SheetRest rest in layout.Rests.Where(x => x != null && x.BusinessWaste))
					{
						CreateGuilRest(pageCanvas, rest, pageRect.LeftBottom - layout.SheetBoundRect.LeftBottom, makeHatchesOnBusinessWastes);
					}					
				}
			}
						
			// Dimensions between parts are made only when cut lines are not drawn; when cuts are
			// drawn, the dimensions are placed between cut lines instead.
			if (makeDims && !makeGuillotineCuts)
			{// если нужно создавать размер только для линейного проекта
				if (_projectType == ProjectNestingType.GuillotineCutting || _projectType == ProjectNestingType.LinearCutting)
				{
					// если включен режим автоматического создания размеров
					// создаем размеры за 2 прогона: между деталями и между листом и деталью
					createDimsInstance.MakeDimensionsBetweenOutlines(partOutlines, pageRect.LeftBottom);
				}
			}
			// создаем отрезки реза в CAD
			if (makeGuillotineCuts && _projectType == ProjectNestingType.GuillotineCutting)
			{
				// Cut lines are drawn only for guillotine projects that have the setting on.
				var cutOutlines = MakeCuts(pageCanvas, layout.Cuts, pageRect.LeftBottom);
				if (makeDims)
				{	// если активен режим создания размеров, то создаем размеры
					createDimsInstance.MakeDimensionsBetweenOutlines(cutOutlines, pageRect.LeftBottom);
				}
			}
			// Dimensions against the sheet outlines are requested whatever the value of makeDims.
			createDimsInstance.MakeDimensionsBetweenOutlines(sheetOutlines, pageRect.LeftBottom);

			// The canvas bounds and all objects it created are what ExportProjectResults uses to
			// place and translate the layout in single-page mode.
			return Tuple.Create(pageCanvas.BoundRectangle(), pageCanvas.GetAllCreatedObjects());
		}

		/// <summary> реализация создания T-Flex CAD отрезков реза из линий
		/// </summary>
		/// <param name="pageCanvas">лист</param>
		/// <param name="cuts">резы</param>
		/// <param name="origin">коррекция координат оригин</param>
		private static List<Outline> MakeCuts(PageCanvas pageCanvas, IEnumerable<LineCut> cuts, Point origin)
		{
			// Returns null rather than an empty list when there are no cuts or no canvas.
			if (cuts == null || pageCanvas == null)
			{
				return null;
			}
			List<Outline> cutOutlines = new List<Outline>(cuts.Count());
			// Null cut entries are skipped; each remaining cut is copied and shifted by origin
			// before it is drawn, so the layout's own cut data is left as it is.
			foreach (LineCut cut in cuts.Where(c => c != null))
			{
				cutOutlines.Add(pageCanvas.CreateCut(new LineCut(cut.Start + origin, cut.End + origin)));
			}
			return cutOutlines;
		}

		/// <summary> Метод, создающий полуфабрикат на заданной странице </summary>
		/// <param name="makeGroup"> Создавать объект группы или нет? </param>
		/// <returns> Отрезки созданного полуфабриката </returns>
		private static List<Outline> CreateSheet(PageCanvas pageCanvas, SheetDefinition sheetDef,
			Point origin, bool makeGroup, bool isLinear, bool usePolylines)
		{
			// A missing canvas, sheet or origin gives an empty list, so callers can still set the
			// layer on the result without a null check.
			if (pageCanvas == null || sheetDef == null || origin == null)
			{
				return new List<Outline>();
			}

			// A rectangular sheet is drawn as a rectangle of the sheet's size with its lower-left
			// corner at origin.
			if (sheetDef is RectangularSheet)
			{
				var size = sheetDef.GetSize();
				return pageCanvas.CreateRect(new Rect(origin, size), makeGroup, sheetDef.Name);
			}

			if (sheetDef is ContourSheet)
			{
				// A contour sheet with no profile gives an empty list.
				Profile profile = (sheetDef as ContourSheet).SheetProfile;
				if (profile == null)
				{
					return new List<Outline>();
				}

				List<ModelObject> objs = new List<ModelObject>();
				var rect = profile.GetBoundingRectangle();
				foreach (Contour c in profile.Contours)
				{
					// Each contour is copied and translated so that the profile's bounding-box
					// corner lands on origin; with bounds starting at (30,10) and origin (0,0),
					// the shift is (-30,-10).
					List<ModelObject> list = pageCanvas.CreateContour(c.CopyAt(Transformation.TranslationPoint(origin - rect.LeftBottom)), new PartColor(), null, null, usePolylines);
					objs.AddRange(list);
				}

				// The group takes every created object, but only the Outline objects among them
				// are returned.
				if (makeGroup)
				{
					pageCanvas.CreateGroup(sheetDef.Name, objs);
				}
				return objs.Where(x => x is Outline).Select(x => x as Outline).ToList();
			}
			// Any other kind of sheet produces no geometry.
			return new List<Outline>();
		}


		/// <summary>
		/// Draws a figure rest from its profile shifted by origin. Green means business waste and
		/// red means any other rest; CreateLayout passes in business wastes only.
		/// </summary>
		private IEnumerable<Outline> CreateFigureRest(PageCanvas pageCanvas, SheetFigureRest figRest, Point origin, bool makeHatch)
		{
			if (pageCanvas == null || figRest == null || origin == null)
			{
				return null;
			}

			// The profile is copied at the new position, so the rest's own profile is not moved.
			Profile figureRestProfile = figRest.RestProfile.CopyAt(Transformation.TranslationPoint(origin), false);

			// With hatching, the rest becomes a cross-hatched area with no layer prefix, and only
			// its Outline objects are returned; without hatching, only plain contours are drawn.
			if (makeHatch)
			{
				List<ModelObject> objs = new List<ModelObject>();
				MakeAreaWithOutlines(
					pageCanvas,
					figureRestProfile,
					false,
					FillStyle.CrossHatch,
					figRest.BusinessWaste ? PartColor.Green() : PartColor.Red(),
					false,
					null,
					objs,
					pageCanvas.SuggestHatchStep(figureRestProfile),
					null,
					_settings.UsePolylines
				);

				return objs.OfType<Outline>();
			}

			return CreateProfileOutline(
				pageCanvas,
				figureRestProfile,
				figRest.BusinessWaste ? PartColor.Green() : PartColor.Red(),
				string.Empty,
				_settings.UsePolylines
			);
		}

		/// <summary>
		/// Turns a rectangular rest into a rectangle profile shifted by origin, then draws it the
		/// same way as a figure rest. Without hatching, contours with nodes are drawn instead of
		/// plain contours.
		/// </summary>
		private IEnumerable<Outline> CreateGuilRest(PageCanvas pageCanvas, SheetRest rest, Point origin, bool makeHatch)
		{
			if (pageCanvas == null || rest == null || origin == null)
			{
				return null;
			}

			Profile restProfile = Profile.CreateRectProfile(rest.Rectangle).CopyAt(Transformation.TranslationPoint(origin), false);

			if (makeHatch)
			{
				List<ModelObject> objs = new List<ModelObject>();
				MakeAreaWithOutlines(
					pageCanvas,
					restProfile,
					false,
					FillStyle.CrossHatch,
					rest.BusinessWaste ? PartColor.Green() : PartColor.Red(),
					false,
					null,
					objs,
					pageCanvas.SuggestHatchStep(restProfile),
					null,
					_settings.UsePolylines
				);

				return objs.OfType<Outline>();
			}

			return CreateProfileOutlineWithNodes(
				pageCanvas,
				restProfile,
				rest.BusinessWaste ? PartColor.Green() : PartColor.Red(),
				string.Empty
			);
		}

		private IEnumerable<Outline> CreateDefect()
		{

			return null;
		}

		/// <summary> Метод, создающий разметку детали на заданной странице </summary>
		/// <param name="partPos"> Позиция разметки детали </param>
		/// <param name="origin"> Точка смещения (координаты привязки) </param>
		/// <param name="makeGroup"> Создавать слой группы или нет </param>
		/// <param name="isGuillotineMode"> Есть ли настройка гильотинного реза </param>
		/// <param name="circleMark"> Текст отметки (null - не создавать) </param>
		/// <returns>	List Отрезков.	</returns>
		private IEnumerable<Outline> CreatePart(PageCanvas pageCanvas, PartPosition partPos, Point origin, bool makeGroup,
			FillStyle style, PartColor color, bool isGuillotineMode, string layerNamePrefix, string circleMark)
		{
            // Two paths: a part backed by a source file is inserted from that file first, and if
            // no area results, the part is built from its profile. sourceArea can be set even when
            // currentArea stays null, and its hatch settings are then copied onto the area built
            // from the profile.
            Area currentArea = null;
            Area sourceArea = null;

            // пробуем создать деталь из сторонних данных
            if (partPos.Part.IsUpdatable())
            {
                sourceArea = CreateUpdatablePart(pageCanvas, partPos, origin, style, color, isGuillotineMode, ref currentArea);
            }
            // создаём Outlin'ы для векторного файла
            List<ModelObject> allObjs = new List<ModelObject>();
            List<Outline> newOutlines = new List<Outline>();

            // не смогли создать обновляемую деталь -- заполняем деталь из полигонов
            if (currentArea == null)
            {
                // The hatch step depends on the part position, so each part gets its own step.
                int hatchStep = pageCanvas.SuggestHatchStep(partPos);

                // The same transformation places the part's auxiliary lines and texts.
                Transformation formTransformation = partPos.FormProfileTransformation(origin, isGuillotineMode);

                // The layer prefix plus the part ID names the layers that MakeAreaWithOutlines
                // picks by contour orientation, adding "-0" or "-1".
                currentArea = MakeAreaWithOutlines(pageCanvas, partPos.ProfileAtPosition(origin, isGuillotineMode, true), partPos.Part.IsRectangle(), style,
                    color, isGuillotineMode, sourceArea, allObjs, hatchStep, layerNamePrefix + partPos.PartID.ToString(), _settings.UsePolylines);
                // Only this path fills newOutlines; a part inserted from a file returns an empty
                // list, so it adds nothing to the dimensions between parts.
                newOutlines = allObjs.OfType<Outline>().ToList();

                // вставка вспомогательных данных для деталей из полигонов
                if (partPos.Part.AuxLines != null)
                {
                    partPos.Part.AuxLines.ForEach(line =>
                    {
                        pageCanvas.InsertAuxLine(line, formTransformation, partPos.Inverted);
                    });
                }
                if (partPos.Part.AuxTexts != null)
                {
                    partPos.Part.AuxTexts.ForEach(text =>
                    {
                        pageCanvas.InsertAuxText(text, formTransformation, partPos.Inverted);
                    });
                }

                // The circle mark is only drawn for rectangular parts in guillotine mode, in the
                // part's lower-left corner.
                if (isGuillotineMode && partPos.Part.IsRectangle() && !string.IsNullOrWhiteSpace(circleMark))
                {
                    Rect bounds = partPos.ProfileAtPosition(origin, isGuillotineMode, true).GetBoundingRectangle();
                    // radius of the circle
                    double textHeight = pageCanvas.ScaledFontHeight;
                    // adjusting textheight so that it can fit in the part
                    if (bounds.Width < textHeight * 2)
                    {
                        // Shrinks the circle when the part is narrower than twice the font height;
                        // with a font height of 10 and a width of 15, the radius becomes 6.75.
                        textHeight = bounds.Width * 0.45;
                    }
                    // The center sits 1.1 radii in from the part's lower-left corner, so the
                    // circle stays inside the part; a radius of 6.75 puts it at (7.425, 7.425)
                    // from the corner.
                    Point circlePositionPoint = bounds.LeftBottom + new Point(textHeight * 1.1, textHeight * 1.1);
                    allObjs.AddRange(pageCanvas.CreateContour(new CircleContour(circlePositionPoint, textHeight), PartColor.Black(), null, null, _settings.UsePolylines));
                    // we must adjust the position of the string to the center of the circle
                    LineText markText = pageCanvas.CreateText(circleMark, circlePositionPoint.X, circlePositionPoint.Y);
                    // The text is regenerated so that BoundRect holds real sizes before it is used
                    // to center the text on the circle.
                    markText.Regenerate();
                    // dividing by page scale to fit the font into the current page
                    markText.X = new Parameter((markText.X.Value - markText.BoundRect.Width * 0.5) / pageCanvas.PageScale);
                    markText.Y = new Parameter((markText.Y.Value + markText.BoundRect.Height * 0.5) / pageCanvas.PageScale);
                    allObjs.Add(markText);
                }
            }
            else
            {   // для рисунков из файла
                // A part inserted from a file gets outlines made from the inserted area, on layers
                // named by the same prefix and part ID.
                allObjs.AddRange(pageCanvas.MakeOutline(currentArea, color, layerNamePrefix + partPos.PartID.ToString()));
            }

			// No area on either path means nothing to regenerate or group.
			if (currentArea == null)
			{
				return null;
			}

            // Only an area built from a profile is regenerated here.
            if (sourceArea == null)
            {
                currentArea.Regenerate();
            }
			// The area is added last, so a group is created only when there is at least one object
			// besides the area.
			allObjs.Add(currentArea);

			if (makeGroup && allObjs.Count > 1)
			{
				pageCanvas.CreateGroup(partPos.Part.Name, allObjs);
			}

            return newOutlines;
		}

        /// <summary> Создание детали, ранее созданной в T-flex CAD </summary>
        /// <param name="pos">Позиция детали в раскрое</param>
		private Area CreateUpdatablePart(PageCanvas pageCanvas, PartPosition pos, Point origin, FillStyle style, PartColor color, bool isGuillotineMode, ref Area area)
        {
			// Returns the area read from the source file and sets area to the inserted copy; null
			// is returned when the file or its area cannot be had.
			Area sourceArea = null;

            ImportFromFile import = null;
            string partPath = pos.Part.FilePath;
            // Each source file is opened once per export, keyed by the part's file path, and is
            // reused for every other position of a part from the same file.
            if (ImportPool.ContainsKey(partPath))
            {
                import = ImportPool[partPath];
            }
            else
            {
                import = new ImportFromFile(partPath, _projectUnit);
                ImportPool[partPath] = import;
            }

			if (import == null)
			{
				return null;
			}
			// открываем деталь
            sourceArea  = import.GetAreaObject(pos.Part.HatchID);
			// до коррекции
            if (sourceArea == null)
			{
				return null;
			}

			//unitsCoeff переводит миллиметры из CAD-файла детали в миллиметры раскроя (при совпадении = 1, но для вставки данных)
			Units sourceUnit = import.DocumentUnit;
			double unitsCoeff = _projectUnit.ConvertFrom(sourceUnit, 1.0);
			// формируем трансформацию
            Transformation areaTransform = FormTransformation(sourceArea, pos, origin, unitsCoeff, pageCanvas.PageScale, isGuillotineMode);
			// декомпозиция Т.к. нужен разделенный масштаб по Х и У для AreaObject
			var decomposition = areaTransform.Decompose();

			if (isGuillotineMode)
			{
                // Под гильотину для результира делаем Хэш (hatch) со внешними габаритами детали.
                area = pageCanvas.InsertArea(
                    sourceArea, color,
                    decomposition[0],
                    new Point(decomposition[2], decomposition[3]),
                    decomposition[1]);
                if (area != null)
				{
					// In guillotine mode, a plain rectangle in the part color is drawn around the
					// bounds of the part's profile at its position, alongside the inserted area.
					Rect profileRect = pos.ProfileAtPosition(origin, true, true).GetBoundingRectangle();
					pageCanvas.CreateRect(profileRect, false, string.Empty, false, FillStyle.None, 0, color);
				}
			}
			else
			{
                area = pageCanvas.InsertArea(
                    sourceArea, color,
                    decomposition[0],
                    new Point(decomposition[2], decomposition[3]),
                    decomposition[1], pos.Inverted);
			}
			
			// Without a hatch style, the inserted area is filled solid.
			if (style == FillStyle.None && area != null)
			{
                area.FillStyle = AreaFillStyle.Solid;
			}

			if (pos.Part?.AuxLines != null)
			{
				// Auxiliary lines and texts are looked up in the same source file by their TfId
				// and placed with the full transformation, not the decomposed values.
				foreach (var line in pos.Part.AuxLines)
				{
					Outline o = import.GetOutlineObject(line.TfId);
                    pageCanvas.InsertOutline(o, areaTransform, pos.Inverted);
				}
			}

            if (pos.Part?.AuxTexts != null)
            {
                foreach (var text in pos.Part.AuxTexts)
                {
                    Text tfText = import.GetTextObject(text.TfId);
                    pageCanvas.InsertText(tfText, areaTransform, pos.Inverted);
                }
            }
            return sourceArea;
		}

		/// <summary> Метод, формирующий трансформацию детали при её вставке в разметку </summary>
		/// <param name="externalArea">область для вставки</param>
		/// <returns>	The new form transformation. </returns>
		private Transformation FormTransformation(Area externalArea, PartPosition partPos, Point origin,
			double unitCoeff, double canvasScale, bool isGuillotineMode, bool isInverted = false)
		{
			// Builds one composed transformation from translation to the part position, scaling by
			// unitCoeff over the source page scale, the rotation or mirroring step, and scaling by
			// the canvas scale.
			if (isGuillotineMode)
			{
				// Guillotine mode ignores AngleDeg: the area's bounding-box corner is shifted to
				// zero, and Rotated only adds a 90° turn with a shift of the box height along X.
				var bounds = externalArea.BoundRect;
				if (partPos.Rotated)
				{
					return Transformation.Composition(
						Transformation.TranslationPoint(partPos.Position + origin),
						Transformation.Scale(unitCoeff / externalArea.PageScale),
						Transformation.Translation(bounds.Height, 0),
						Transformation.RotationDeg(90.0),
						Transformation.Translation(-bounds.Left, -bounds.Bottom),
						Transformation.Scale(canvasScale)
					);
				}
				else
				{
					return Transformation.Composition(
						Transformation.TranslationPoint(partPos.Position + origin),
						Transformation.Scale(unitCoeff / externalArea.PageScale),
						Transformation.Translation(-bounds.Left, -bounds.Bottom),
						Transformation.Scale(canvasScale)
					);
				}
			}

			// For an inverted part, the angle is negated and the X axis mirrored; otherwise the
			// part is simply rotated by AngleDeg.
			if (isInverted)
			{
				return Transformation.Composition(
					Transformation.TranslationPoint(partPos.Position + origin),
					Transformation.Scale(unitCoeff / externalArea.PageScale),
					Transformation.RotationDeg(-partPos.AngleDeg),
					Transformation.InverseXaxis(),
					Transformation.Scale(canvasScale)
				);
			}
			else
			{
				return Transformation.Composition(
					Transformation.TranslationPoint(partPos.Position + origin),
					Transformation.Scale(unitCoeff / externalArea.PageScale),
					Transformation.RotationDeg(partPos.AngleDeg),
					Transformation.Scale(canvasScale)
				);
			}
		}

		/// <summary> Метод, вставляющий заданный профиль в текущую страницу документа T-FLEX CAD в виде области с контурами
		/// </summary>
		private static Area MakeAreaWithOutlines(PageCanvas pageCanvas, Profile profile, bool isProfileRectangular,
			FillStyle style, PartColor color, bool isGuillotineMode, Area externalArea, List<ModelObject> allObjs, int hatchStep, string layerNamePrefix, bool usePolylines)
		{
			// удостоверились, что страница нам доступна
			if (pageCanvas == null)
			{
				// Builds one area with a contour for each profile contour, adds every created
				// drawing object to the caller's allObjs, and returns the area, or null when there
				// is no canvas.
				return null;
			}
			Area area = pageCanvas.CreateEmptyAreaObject(style, hatchStep, color);

			// When a source area is given, its fill, hatch angles and steps and its color replace
			// the values the empty area was created with; outline settings are copied only if the
			// source area has an outline.
			if (externalArea != null && area != null)
			{
				//копирую параметры регенерируемых прототипов
				area.FillStyle = externalArea.FillStyle;
				area.HatchAngle1 = externalArea.HatchAngle1.Value;
				area.HatchAngle2 = externalArea.HatchAngle2.Value;
				area.HatchStep1 = externalArea.HatchStep1.Value;
				area.HatchStep2 = externalArea.HatchStep2.Value;
				area.Color = externalArea.Color;
				if (externalArea.Outline) //если обрамление есть, то копируем его параметры.
				{
					area.Outline = externalArea.Outline;
					area.OutlineColor = externalArea.OutlineColor.IntValue;
					area.OutlineWidth = externalArea.OutlineWidth.Value;
					area.OutlinePatternName = externalArea.OutlinePatternName;
					area.OutlinePatternScale = externalArea.OutlinePatternScale.Value;
				}
			}

			// Область может содержать сколько угодно контуров
			List<SelroLia.Model.Model2D.Contour> contList = new List<SelroLia.Model.Model2D.Contour>();

			// Clockwise contours go to the layer prefix + "-0" and all others to prefix + "-1";
			// with no prefix the contour gets no layer.
			foreach (Contour c in profile.Contours)
			{
                Layer paternLayerInternal = null;
                Layer paternLayerExternal = null;

                Layer layer = null;

                // создаем контур в области
                SelroLia.Model.Model2D.Contour padContour = area.AppendContour();

                //Для отображения внешних габаритов деталей в спец. слой для дальнейшего использования плоттером под гильотину
                if (layerNamePrefix != null && layerNamePrefix.Length > 0)
                {
                    if (c.Orientation == Contour.OrientationType.Clockwise)
                    {
                        if (paternLayerInternal == null)
                        {
                            paternLayerInternal = pageCanvas.GetLayerByName(layerNamePrefix + "-0");
                        }
                        layer = paternLayerInternal;
                    }
                    else
                    {
                        if (paternLayerExternal == null)
                        {
                            paternLayerExternal = pageCanvas.GetLayerByName(layerNamePrefix + "-1");
                        }
                        layer = paternLayerExternal;
                    }
                }

                // Guillotine mode draws the contours with their nodes and never uses polylines.
                if (isGuillotineMode)
				{
					List<ModelObject> objs = pageCanvas.CreateContourWithNodes(c, color, padContour, layer);
					allObjs.AddRange(objs);
				}
				else
				{
					List<ModelObject> objs = pageCanvas.CreateContour(c, color, padContour, layer, usePolylines);
					allObjs.AddRange(objs);
				}
				
				// сохраняем контур для дальнейшей обработки
				contList.Add(padContour);
			}

			return area;
		}

		/// <summary> Метод, вставляющий заданный профиль в текущую страницу документа T-FLEX CAD в виде контуров с указанием положения точек
		/// <returns>	outLines. </returns> 
		/// </summary>
		private static List<Outline> CreateProfileOutlineWithNodes(PageCanvas pageCanvas, Profile profile, PartColor color, string layerNamePrefix)
		{
			// Unlike the area builders, null arguments throw here instead of giving null.
			if (pageCanvas == null)
			{
				throw new ArgumentNullException("pageCanvas");
			}

			if (profile == null)
			{
				throw new ArgumentNullException("profile");
			}

			List<Outline> objects = new List<Outline>();

			// Layer choice follows the same orientation rule as MakeAreaWithOutlines, but the
			// contours are not tied to any area.
			foreach (Contour c in profile.Contours)
			{
                Layer paternLayerInternal = null;
                Layer paternLayerExternal = null;

                Layer layer = null;

                //Для отображения внешних габаритов деталей в спец. слой для дальнейшего использования плоттером под гильотину
                if (layerNamePrefix != null && layerNamePrefix.Length > 0)
                {
                    if (c.Orientation == Contour.OrientationType.Clockwise)
                    {
                        if (paternLayerInternal == null)
                        {
                            paternLayerInternal = pageCanvas.GetLayerByName(layerNamePrefix + "-0");
                        }
                        layer = paternLayerInternal;
                    }
                    else
                    {
                        if (paternLayerExternal == null)
                        {
                            paternLayerExternal = pageCanvas.GetLayerByName(layerNamePrefix + "-1");
                        }
                        layer = paternLayerExternal;
                    }
                }

				List<ModelObject> objs = pageCanvas.CreateContourWithNodes(c, color, null, layer);
				objects.AddRange(objs.OfType<Outline>().ToList());
			}

			return objects;
		}

        /// <summary> Метод, вставляющий заданный профиль в текущую страницу документа T-FLEX CAD в виде контуров
        /// <returns>	outLines. </returns> 
        /// </summary>
        private static List<Outline> CreateProfileOutline(PageCanvas pageCanvas, Profile profile, PartColor color, string layerNamePrefix, bool usePolylines)
        {
            // Same as CreateProfileOutlineWithNodes, except that the contours are drawn without
            // nodes and may be polylines.
            if (pageCanvas == null)
            {
                throw new ArgumentNullException("pageCanvas");
            }

            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            List<Outline> objects = new List<Outline>();

            // Only the Outline objects made from each contour are returned.
            foreach (Contour c in profile.Contours)
            {
                Layer paternLayerInternal = null;
                Layer paternLayerExternal = null;

                Layer layer = null;

                //Для отображения внешних габаритов деталей в спец. слой для дальнейшего использования плоттером под гильотину
                if (layerNamePrefix != null && layerNamePrefix.Length > 0)
                {
                    if (c.Orientation == Contour.OrientationType.Clockwise)
                    {
                        if (paternLayerInternal == null)
                        {
                            paternLayerInternal = pageCanvas.GetLayerByName(layerNamePrefix + "-0");
                        }
                        layer = paternLayerInternal;
                    }
                    else
                    {
                        if (paternLayerExternal == null)
                        {
                            paternLayerExternal = pageCanvas.GetLayerByName(layerNamePrefix + "-1");
                        }
                        layer = paternLayerExternal;
                    }
                }

                List<ModelObject> objs = pageCanvas.CreateContour(c, color, null, layer, usePolylines);
                objects.AddRange(objs.OfType<Outline>().ToList());
            }

            return objects;
        }

        /// <summary>
        /// Disposes every pooled file and empties the pool, so the next export opens its files
        /// again.
        /// </summary>
        private static void ClearImportPool()
        {
            foreach (var import in ImportPool.Values)
            {
                import.Dispose();
            }
            ImportPool.Clear();
        }
	}
}

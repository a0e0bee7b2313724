using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Media;
namespace SelroLia.Nesting.Data
{
	/// <summary>
	/// Определение проекта (класс явлется контейнером для всех параметров проекта).
	/// </summary>
	/// <remarks>
	/// Также является точкой входа для всей механики плагина Nesting в SelroLia. 
	/// Он абстрагирует все типичные операции, такие как создание новых проектов, 
	/// сохранение и загрузка из файла. 
	/// 
	/// Кроме всех параметров он инкапсулирует список результатов раскроек 
	/// (благодаря чему одно обращение открывает все результаты расчётов) 
	/// и проверку проекта на наличие предупреждений. 
	/// 
	/// Класс поддерживает события оповещения разных частей плагина.
	/// </remarks>
	[Serializable]
	public class Project
	{
		/// <summary>
		/// Счётчик проектов для имён по умолчанию.
		/// </summary>
		private static int _projectCount = 1;

		/// <summary>
		/// Список деталей.
		/// </summary>
		public List<PartDefinition> Parts { get; set; }
		
		/// <summary>
		/// Список заготово к раскрою.
		/// </summary>
		public List<SheetDefinition> Sheets { get; set; }
		
		/// <summary>
		/// Список дефектов.
		/// </summary>
		public List<Defect> Defects { get; set; }
		
		/// <summary>
		/// Результаты
		/// </summary>
		public List<NestingResult> Results { get; set; }

		/// <summary>
		/// Параметры раскроя листового станка
		/// </summary>
		public FigureNestingParameters FigureParams { get; set; }
		
		/// <summary>
		/// Параметры раскроя гильотинного станка
		/// </summary>
		public GuillotineNestingParameters GuillotineParams { get; set; }

		/// <summary>
		/// Общие параметры плагина 
		/// </summary>
		public GeneralSettings Settings { get; set; }
		
		/// <summary>
		/// Имя проекта.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Тип проекта.
		/// </summary>
		public ProjectNestingType ProjectType { get; set; }

		/// <summary>
		/// Отладочная информация.
		/// </summary>
		public string DebugInfo { get; set; }

		/// <summary>
		/// Видимая ширина линейного раскроя.
		/// </summary>
		public double LinearVisibleWidth { get; set; }

		/// <summary>
		/// Инициализация класса. Конструктор по умолчанию.
		/// </summary>
		public Project()
		{
			// Every list and parameter object is created here so that a bare project, including
			// one built by XmlSerializer before it fills properties, never holds null collections.
			Parts = new List<PartDefinition>();
			Sheets = new List<SheetDefinition>();
			Defects = new List<Defect>();
			// Capacity 1 because the project keeps at most one result: SetResult overwrites slot 0
			// instead of appending.
			Results = new List<NestingResult>(1);

			FigureParams = new FigureNestingParameters();
			GuillotineParams = new GuillotineNestingParameters();
			Settings = new GeneralSettings();
		}

		/// <summary>
		/// Returns null for a null prototype. The new project shares the prototype's Settings and
		/// parameter objects by reference, so later edits to them show in both projects.
		/// </summary>
		public static Project CreatePrototypeBased(Project prototype)
		{
			if (prototype == null)
				return null;

			// Going through the typed constructor gives the new project its own default name and
			// advances the shared name counter.
			var proj = new Project(prototype.ProjectType);

			if (prototype.Settings != null)
				proj.Settings = prototype.Settings;

			if (prototype.ProjectType == ProjectNestingType.FigureCutting && prototype.FigureParams != null)
			{
				proj.FigureParams = prototype.FigureParams;

				// The calculation library is switched only when it is still Unknown and both the
				// formatting culture and the UI culture are Russian; any explicit choice is kept.
				if (proj.FigureParams.CalcLibrary == FigureNestingParameters.CalculationLibrary.Unknown &&
					CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "ru" &&
					CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ru")
				{
					proj.FigureParams.CalcLibrary = FigureNestingParameters.CalculationLibrary.NestLib;
				}
			}				
			else if (prototype.GuillotineParams != null)
				proj.GuillotineParams = prototype.GuillotineParams;
			return proj;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="type">Тип проекта.</param>
		public Project(ProjectNestingType type)
			: this()
		{
			ProjectType = type;
			// Name is always empty at this point, since the default constructor does not set it,
			// so every call takes this branch.
			if (string.IsNullOrEmpty(Name))
			{
				switch (ProjectType)
				{
					case ProjectNestingType.FigureCutting:
						Name = string.Format(Properties.Resources.Str_FigureCutting, _projectCount);
						break;
					case ProjectNestingType.GuillotineCutting:
						Name = string.Format(Properties.Resources.Str_GuillotineCutting, _projectCount);
						break;
					case ProjectNestingType.LinearCutting:
						Name = string.Format(Properties.Resources.Str_LinearCutting, _projectCount);
						break;
				}
				// The counter advances even when the type matches no case and Name stays null, so
				// the next default name skips a number.
				_projectCount++;
			}
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="type">Тип проекта.</param>
		/// <param name="docsProjectGuid">Дополнительный параметр для продукта "DOCs & Nesting"</param>
		public Project(ProjectNestingType type, Guid docsProjectGuid)
			: this(type)
		{
			DOCsProjectGuid = docsProjectGuid;
		}

		/// <summary>
		/// Дополнительный параметр для продукта "DOCs & Nesting".
		/// </summary>
		public Guid DOCsProjectGuid { get; set; }

		/// <summary>
		/// Событие, возникающее при обновлении заготовки.
		/// </summary>
		public event OnSheetDefinitionChanged OnSheetDefinitionChangedEvent;

		/// <summary>
		/// Событие, возникающее при обновлении детали.
		/// </summary>
		public event OnPartDefinitionChanged OnPartDefinitionChangedEvent;

		/// <summary>
		/// Результат раскроя.
		/// </summary>
		/// <param name="nestingResult">Результат раскроя.</param>
		public void SetResult(NestingResult nestingResult)
		{
			// A null result is ignored; use DropResult to clear results.
			if (nestingResult == null)
				return;

			// Only slot 0 is ever written, so Results holds at most one item.
			if (Results.Count == 0)
				Results.Add(nestingResult);
			else
				Results[0] = nestingResult;

			// Binding has to happen before the warning check, because the check reads the layout
			// intersections, which need their part links resolved.
			BindLayoutsData();

			CheckForWarnings();
			SetChanged();
		}

		#region Warnings

		/// <summary>
		/// Список имеющихся предупреждений.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<WarningType> Warnings
		{
			get { return _warnings; }
		}

		private HashSet<WarningType> _warnings = new HashSet<WarningType>();

		/// <summary>
		/// Проверяет проект на наличие в нём предупреждений.
		/// </summary>
		public void CheckForWarnings()
		{
			// The state is taken before the update so the sound plays only when warnings go from
			// none to some, not on every repeated check.
			bool warningsAreNotPresent = _warnings.Count() == 0;

			// With no result every warning is cleared. Otherwise only the first result is
			// inspected.
			if (Results.Count <= 0) _warnings.Clear();
			else if (Results.First().Layouts.Any(layout => layout.Intersections.Count() > 0))
				_warnings.Add(WarningType.IntersectionsDetected);

			else _warnings.Remove(WarningType.IntersectionsDetected);

            // Plays a system sound from the data layer; this fires whenever a project is loaded or
            // a result is set, including from non-UI callers.
            if (warningsAreNotPresent && _warnings.Count() > 0)
                SystemSounds.Exclamation.Play();
            
		}

		/// <summary>
		/// Типы предупреждений.
		/// </summary>
		public enum WarningType
		{
			/// <summary>
			/// Имеются пересечения.
			/// </summary>
			IntersectionsDetected,
		}

		#endregion

		/// <summary>
		/// Сброс результата.
		/// </summary>
		public void DropResult()
		{
			Results.Clear();
			CheckForWarnings();
			SetChanged();
		}

		/// <summary>
		/// Добавление детали.
		/// </summary>
		/// <param name="part">Деталь.</param>
		/// <returns>Деталь добавлена или нет.</returns>
		public bool AddPart(PartDefinition part)
		{
			// A part is rejected when its profile is invalid, or when the project is linear and
			// the part is not linear.
			if (part == null || !part.HasValidProfile())
				return false;

			if (IsLinearType() && !part.IsLinearPart)
				return false;
			
			// A clone is stored so that later changes to the caller's object do not leak into the
			// project; the caller's instance never gets the new ID.
			var partToAdd = part.Clone();
			// A count of 0 is raised to 1; negative counts are kept as they are.
			if (partToAdd.Count == 0)
				partToAdd.Count = 1;

			if (partToAdd.Color == null)
				partToAdd.Color = PartColor.Black();

			// A negative or already-used ID is replaced with max+1. For example, with IDs 1, 2 and
			// 5 present, a part arriving as ID 2 becomes 6.
			if (partToAdd.ID < 0 || Parts.Any(x => x.ID == partToAdd.ID))
				partToAdd.ID = GetNewPartID();

			Parts.Add(partToAdd);
            // The material set only ever grows; removing a part or sheet does not take its
            // material out.
            _materials.Add(partToAdd.MaterialType);
			SetChanged();

			return true;
		}

		/// <summary>
		/// Добавление заготовки.
		/// </summary>
		/// <param name="sheet">Заготовка.</param>
		/// <returns>Добавленная заготовка.</returns>
		public SheetDefinition AddSheet(SheetDefinition sheet)
		{
			if (sheet == null)
				return null;

			// Guillotine and linear projects accept only rectangular sheets. For those types null
			// is returned rather than an exception.
			if (IsGuillotineType() && !(sheet is RectangularSheet))
				return null;

			if (IsLinearType() && !(sheet is RectangularSheet))
				return null;

			var newSheet = sheet.Clone();
			// Unlike AddPart, the sheet's own ID is always discarded and a fresh max+1 is
			// assigned.
			newSheet.ID = GetNewSheetID();
			Sheets.Add(newSheet);

			_materials.Add(sheet.MaterialType); 

			SetChanged();

			return newSheet;
		}

		/// <summary>
		/// Получить заготовку по ID.
		/// </summary>
		/// <param name="Id">ID заготовки.</param>
		/// <returns>Заготовка.</returns>
		public SheetDefinition GetSheetByID(int Id)
		{
			var index = Sheets.FindIndex(x => x.ID == Id);
			if (index == -1)
				return null;
			
			return Sheets[index];
		}

		/// <summary>
		/// Получить деталь по ID
		/// </summary>
		/// <param name="Id">ID детали.</param>
		/// <returns>Деталь.</returns>
		public PartDefinition GetPartByID(int Id)
		{
			var index = Parts.FindIndex(x => x.ID == Id);
			if (index == -1)
				return null;
			
			return Parts[index];
		}

		#region Changed
		private bool _changed;
		/// <summary>
		/// Был ли изменён проект.
		/// </summary>
		public bool Changed { get { return _changed; } }
		/// <summary>
		/// Метод, устанавливающий изменение проекта.
		/// </summary>
		public void SetChanged() { _changed = true; }
		#endregion

		/// <summary>
		/// Проверка на гильотинную раскройку.
		/// </summary>
		/// <returns>Является ли проект гильотинной раскройкой.</returns>
		public bool IsGuillotineType()
		{
			return ProjectType == ProjectNestingType.GuillotineCutting;
		}

		/// <summary>
		/// Проверка на линейную раскройку.
		/// </summary>
		/// <returns>Является ли проект линейной раскройкой.</returns>
		public bool IsLinearType()
		{
			return ProjectType == ProjectNestingType.LinearCutting;
		}

		/// <summary>
		/// Проверка на фигурную раскройку.
		/// </summary>
		/// <returns>Является ли проект фигурной раскройкой.</returns>
		public bool IsFigureType()
		{
			return ProjectType == ProjectNestingType.FigureCutting;
		}

		/// <summary>
		/// Изменить высоту линейной раскройки.
		/// </summary>
		/// <param name="newHeight">Новая высота.</param>
		public void AdjustLinearNestingVisibleHeight(double newHeight)
		{
			// The expression `!IsLinearType() == true` is the same as "not linear", so only linear
			// projects with a positive height are changed.
			if (newHeight <= 0 || !IsLinearType() == true)
				return;

			// Параметры заготовок (высота контура):
			foreach (SheetDefinition sheet in Sheets)
			{
				// For a linear project the height is written into each rectangular sheet's Length.
				if (sheet is RectangularSheet)
					(sheet as RectangularSheet).Length = newHeight;
			}

			// Параметры деталей (высота контуров):
			foreach (PartDefinition part in Parts)
			{
				// Linear parts are assumed to have a rectangular first contour in both profiles; a
				// different contour type would throw InvalidCastException here.
				if (part.IsLinearPart)
				{
					((RectangularContour)part.OriginalPartProfile.Contours[0]).Length = newHeight;
					((RectangularContour)part.PartProfile.Contours[0]).Length = newHeight;
				}
			}

			// Результаты (линии разреза):
			foreach (var result in Results)
			{
				foreach (var sheetLayout in result.Layouts)
				{
					// Every cut is rebuilt as a vertical line at the same X that spans the full
					// new height.
					sheetLayout.Cuts = sheetLayout.Cuts.Select(cut => new LineCut(new Point(cut.Start.X,0), new Point(cut.Start.X,newHeight))).ToList();
					// Rests are recreated with new objects, so references held elsewhere to the
					// old rests become stale.
					sheetLayout.Rests = sheetLayout.Rests.Select(rest => new SheetRest(sheetLayout, new Rect(rest.Rectangle.LeftBottom, rest.Rectangle.Width, newHeight), rest.BusinessWaste)).ToList();
				}
			}
		}

		#region UpdatePart

		/// <summary>
		/// Обновить деталь.
		/// </summary>
		/// <param name="updater">Поставщик.</param>
		/// <param name="partId">ID детали.</param>
		/// <param name="name">Имя детали.</param>
		/// <param name="notation">Обозначение детали.</param>
		/// <param name="material">Материал детали.</param>
		/// <param name="count">Количество деталей.</param>
		/// <param name="countToStock">Количество деталей в запас.</param>
		/// <param name="exclude">Исключение детали из списка.</param>
		/// <param name="anglestep">Шаг угла.</param>
		/// <param name="disableTurn">Запрет поворота.</param>
		/// <param name="overturn">Разрешить переворот детали.</param>
		/// <param name="color">Цвет детали.</param>
		/// <param name="profile">Профиль детали.</param>
		/// <param name="priority">Приоритет детали.</param>
		/// <returns>Есть ли изменения.</returns>
		public bool UpdatePart(object updater, int partId, string name, string notation, string material, int count,
			int countToStock, bool exclude, double anglestep, bool disableTurn, bool overturn,
			PartColor color, Profile profile, uint priority)
		{
			// Null text, color and profile arguments mean "keep the current value". The numeric
			// and bool arguments are always overwritten.
			var x = GetPartByID(partId);
			if (x == null)
				return false;
			
			if (name != null) x.Name = name;
			if (notation != null) x.Notation = notation;
			if (material != null)
			{
				x.MaterialType = material;
				// A new material is added to the set, but the previous material stays listed.
				_materials.Add(material); 
			}
			x.Count = count;
			x.CountToStock = countToStock;
			x.Exclude = exclude;
			x.DisableTurn = disableTurn;
			x.OverturnAllowed = overturn;
			x.AngleStep = anglestep;
			x.Priority = priority;
			if (color != null) x.Color = color;
			if (profile != null) x.SetProfile(profile);
			var evArgs = new PartDefinitionChangedArgs(partId);
			// The event is raised before the changed flag is set, so handlers still see Changed at
			// its old value.
			if (OnPartDefinitionChangedEvent != null)
				OnPartDefinitionChangedEvent(updater, evArgs);
			SetChanged();

			return true;
		}

		/// <summary>
		/// Обновить деталь.
		/// </summary>
		/// <param name="updater">Поставщик.</param>
		/// <param name="partId">ID детали.</param>
		/// <param name="source">Источник.</param>
		/// <returns>Есть ли изменения.</returns>
		public bool UpdatePart(object updater, int partId, PartDefinition source)
		{
			// Copies fields from source into the existing part while keeping the part's own ID.
			// Profiles and Color are assigned by reference, not cloned.
			if (source == null)
				return false;

			var x = GetPartByID(partId);

			if (x == null)
				return false;
			
			x.AngleStep = source.AngleStep;
			x.Color = source.Color;
			x.Count = source.Count;
			x.CountToStock = source.CountToStock;
			x.DisableTurn = source.DisableTurn;
			x.Exclude = source.Exclude;
			x.FilePath = source.FilePath;
			x.HatchID = source.HatchID;
			x.InheritAngle = source.InheritAngle;
			x.IsLinearPart = source.IsLinearPart;
			x.Priority = source.Priority;

			if (source.MaterialType != null)
			{
				x.MaterialType = source.MaterialType;
				_materials.Add(source.MaterialType); 
			}

			if (source.Name != null)
				x.Name = source.Name;

			if (source.Notation != null)
				x.Notation = source.Notation;

			if (source.OriginalPartProfile != null)
				x.OriginalPartProfile = source.OriginalPartProfile;

			x.OverturnAllowed = source.OverturnAllowed;
			
			if (source.PartProfile != null)
				x.PartProfile = source.PartProfile;

			x.SimplificationMethod = source.SimplificationMethod;

			var evArgs = new PartDefinitionChangedArgs(partId);
			if (OnPartDefinitionChangedEvent != null)
				OnPartDefinitionChangedEvent(updater, evArgs);
			SetChanged();

			return true;
		}

		/// <summary>
		/// Обновление цвета детали.
		/// </summary>
		/// <param name="updater">Поставщик.</param>
		/// <param name="partID">ID детали.</param>
		/// <param name="color">Цвет детали.</param>
		public void UpdatePartColor(object updater, int partID, System.Drawing.Color color)
		{
			var part = GetPartByID(partID);
			if (part == null)
				return;

			// This overload always wraps the given color; there is no null case because
			// System.Drawing.Color is a struct.
			part.Color = new PartColor(color);

			var evArgs = new PartDefinitionChangedArgs(partID);

			if (OnPartDefinitionChangedEvent != null)
				OnPartDefinitionChangedEvent(updater, evArgs);

			SetChanged();
		}

		/// <summary>
		/// Класс события об обновлении детали.
		/// </summary>
		public class PartDefinitionChangedArgs : EventArgs
		{
			/// <summary>
			/// ID измененной детали.
			/// </summary>
			public int AffectedPartDefinitionID { get; private set; }

			/// <summary>
			/// Конструктор.
			/// </summary>
			/// <param name="id">ID изменённой детали.</param>
			public PartDefinitionChangedArgs(int id)
			{
				AffectedPartDefinitionID = id;
			}
		}

		/// <summary>
		/// Делегат для обновления детали
		/// </summary>
		public delegate void OnPartDefinitionChanged(object sender, PartDefinitionChangedArgs e);

		#endregion

		#region UpdateSheet
		/// <summary>
		/// Класс для обновления заготовки.
		/// </summary>
		public class SheetDefinitionChangedArgs : EventArgs
		{
			/// <summary>
			/// ID обновленной заготовки.
			/// </summary>
			public int AffectedSheetDefinitionId { get; private set; }

			/// <summary>
			/// Конструктор.
			/// </summary>
			/// <param name="id">ID изменённой заготовки.</param>
			public SheetDefinitionChangedArgs(int id)
			{
				AffectedSheetDefinitionId = id;
			}
		}

		/// <summary>
		/// Обновление заготовки.
		/// </summary>
		/// <param name="updater">Поставщик.</param>
		/// <param name="sheetID">ID заготовки.</param>
		/// <param name="newSheet">Новая заготовка.</param>
		public void UpdateSheet(object updater, int sheetID, SheetDefinition newSheet)
		{
			// The material is recorded before the lookup, so an unknown sheet ID still adds its
			// material to the set.
			if (sheetID < 0 || newSheet == null)
				return;

			_materials.Add(newSheet.MaterialType);

			var sheetIndex = Sheets.FindIndex(x => x.ID == sheetID);
			if (sheetIndex < 0)
				return;

			// The stored sheet is a clone with the original ID forced back, so the slot keeps its
			// identity. A clone has no defects, so the sheet's own are attached again.
			Sheets[sheetIndex] = newSheet.Clone();
			Sheets[sheetIndex].ID = sheetID;
			foreach (var defect in GetDefects(sheetID))
				(Sheets[sheetIndex] as RectangularSheet)?.AddDefect(defect);
			
			var evArgs = new SheetDefinitionChangedArgs(sheetID);
			
			if (OnSheetDefinitionChangedEvent != null)
				OnSheetDefinitionChangedEvent(updater, evArgs);
			SetChanged();
		}

		/// <summary>
		/// Делегат для обновления заготовки.
		/// </summary>
		public delegate void OnSheetDefinitionChanged(object sender, SheetDefinitionChangedArgs e);
		#endregion

		/// <summary>
		/// Удаление детали.
		/// </summary>
		/// <param name="PartId">ID детали.</param>
		/// <returns>Была ли детали удалена (или не нашлась для удаления).</returns>
		public bool RemovePart(int PartId)
		{
			var x = Parts.FindIndex(y => y.ID == PartId);
			if (x != -1)
			{
				// Defects and result layouts that refer to the removed part are left as they are.
				Parts.RemoveAt(x);
				SetChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Удаление заготовки.
		/// </summary>
		/// <param name="id">ID заготовки.</param>
		public void RemoveSheet(int id)
		{
			int index = Sheets.FindIndex(y => y.ID == id);

			if (index == -1)
				return;

			// A guillotine sheet that still has defects is silently kept; remove its defects
			// first.
			if (IsGuillotineType() && HasAnyDefects(id))
				return;

			Sheets.RemoveAt(index);
			SetChanged();
		}

		/// <summary>
		/// Добавить дефект.
		/// </summary>
		/// <param name="defect">Дефект.</param>
		public void AddDefect(Defect defect)
		{
			if (!IsGuillotineType())
				return;

			if (defect == null)
				return;
			
			// The defect is stored even when its sheet ID matches no sheet; BindLayoutsData
			// attaches it again after a load.
			Defects.Add(defect);
			var relatedSheet = GetSheetByID(defect.SheetID);

			if (relatedSheet is RectangularSheet)
				(relatedSheet as RectangularSheet).AddDefect(defect);

			SetChanged();
		}

		/// <summary>
		/// Удаление остатка фигурной раскройки.
		/// </summary>
		/// <param name="rest">Остаток.</param>
		public void RemoveSheetFigureRest(SheetFigureRest rest)
		{
			if (!IsFigureType())
				return;

			if (rest == null)
				return;

			// Assumes a result exists; with Results empty this indexing throws
			// ArgumentOutOfRangeException.
			foreach (SheetLayout layout in Results[0].Layouts)
			{
				if (layout.FigureRests.Contains(rest))
				{
					layout.FigureRests.Remove(rest);
					SetChanged();
					return;
				}
			}
		}

		/// <summary>
		/// Удаление дефекта.
		/// </summary>
		/// <param name="defect">Дефект.</param>
		public void RemoveDefect(Defect defect)
		{
			if (!IsGuillotineType())
				return;

			if (defect == null)
				return;

			// Defects are matched with Contains, so a removal needs the same instance or an equal
			// object.
			if (Defects.Contains(defect))
			{
				Defects.Remove(defect);
				var relatedSheet = GetSheetByID(defect.SheetID);

				if (relatedSheet is RectangularSheet)
					(relatedSheet as RectangularSheet).RemoveDefect(defect);

				SetChanged();
			}
		}

		/// <summary>
		/// Получить дефект по ID заготовки.
		/// </summary>
		/// <param name="SheetID">ID заготовки.</param>
		/// <returns>Дефекты в заготовке.</returns>
		public IEnumerable<Defect> GetDefects(int SheetID)
		{
			return Defects.Where(x => x.SheetID == SheetID);
		}

		/// <summary>
		/// Получить дефект по заготовке.
		/// </summary>
		/// <param name="sheet">Заготовка.</param>
		/// <returns>Дефекты в заготовке.</returns>
		public IEnumerable<Defect> GetDefects(SheetDefinition sheet)
		{
			// Throws NullReferenceException when the sheet is null, because the filter
			// dereferences it.
			return Defects.Where(x => x.SheetID == sheet.ID);
		}

		/// <summary>
		/// Получить все дефекты всех заготовок.
		/// </summary>
		/// <returns>Дефекты.</returns>
		public IEnumerable<Defect> GetDefects()
		{
			return Defects;
		}

		/// <summary>
		/// Есть ли дефекты в заготовке.
		/// </summary>
		/// <param name="sheetId">ID заготовки.</param>
		/// <returns>Есть ли дефекты.</returns>
		public bool HasAnyDefects(int sheetId)
		{
			return Defects.Find(x => x.SheetID == sheetId) != null;
		}

		/// <summary>
		/// Активные детали.
		/// </summary>
		public IEnumerable<PartDefinition> ActiveParts
		{
			get { return Parts.Where(x => x != null && x.Exclude == false); }
		}

		/// <summary>
		/// Активные заготовки.
		/// </summary>
		public IEnumerable<SheetDefinition> ActiveSheets
		{
			get { return Sheets.Where(x => x != null && x.Exclude == false); }
		}

		/// <summary>
		/// Получить количество всех деталей.
		/// </summary>
		/// <returns>Количество всех деталей.</returns>
		public int GetAllPartsCount()
		{
			// This total includes excluded parts; the active counts below skip them.
			return Parts.Where(p => p != null).Sum(x => x.Count);
		}

		/// <summary>
		/// Получить количество типов деталей.
		/// </summary>
		/// <returns>Количество типов деталей.</returns>
		public int GetPartsTypesCount()
		{
			return Parts.Count;
		}

		/// <summary>
		/// Получить количество всех заготовок.
		/// </summary>
		/// <returns>Количество всех заготовок.</returns>
		public int GetAllSheetsCount()
		{
			return Sheets.Where(s => s != null).Sum(x=>x.Count);
		}

		/// <summary>
		/// Получить количество типов заготовок.
		/// </summary>
		/// <returns>Количество типов заготовок.</returns>
		public int GetSheetsTypesCount()
		{
			return Sheets.Count;
		}

		/// <summary>
		/// Получить количество активных деталей.
		/// </summary>
		/// <returns>Количество активных деталей.</returns>
		public int GetActivePartsCount()
		{
			return ActiveParts.Sum(x => x.Count);
		}

		/// <summary>
		/// Получить количество активных заготовок.
		/// </summary>
		/// <returns>Количество активных заготовок.</returns>
		public int GetActiveSheetsCount()
		{
			return ActiveSheets.Sum(x => x.Count);
		}

		/// <summary>
		/// Получить количество активных деталей, раскладываемых в запас.
		/// </summary>
		/// <returns>Количество активных деталей, раскладываемых в запас.</returns>
		public int GetActivePartsToStockCount()
		{
			return ActiveParts.Sum(x => x.CountToStock);
		}

		/// <summary>
		/// Есть ли результаты.
		/// </summary>
		/// <returns>Есть ли результаты.</returns>
		public bool HasResult()
		{
		    // A result with no layouts counts as having no result.
		    return Results != null && Results.Count != 0 && Results[0] != null && Results[0].Layouts.Count != 0;
		}

		/// <summary>
		/// Строковое представление.
		/// </summary>
		/// <returns>Имя проекта.</returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Подмножество материалов
		/// </summary>
		public IEnumerable<MaterialSubgroup> MaterialSubgroups
		{ 
			get
			{
				// Only materials that have at least one part and at least one sheet produce a
				// subgroup.
				foreach(var material in _materials)
				{
					var parts = Parts.Where(x => x.MaterialType == material).ToList();
					var sheets = Sheets.Where(x => x.MaterialType == material).ToList();
					if(parts.Count > 0 && sheets.Count > 0)
						yield return new MaterialSubgroup(material, parts, sheets);
				}
			}
		}

		/// <summary>
		/// Сохранение проекта.
		/// </summary>
		/// <param name="stream">Поток для записи проекта.</param>
		/// <returns>Успешность сохранения.</returns>
		public bool Save(Stream stream)
		{
			if (stream == null)
				return false;

			// XmlSerializer writes only public read/write properties, so the warning and material
			// sets are not saved; Load rebuilds the materials.
			var tmp = new XmlSerializer(GetType());
			tmp.Serialize(stream, this);


			// The changed flag is cleared only if Serialize returned; an exception propagates and
			// the flag stays set.
			SetUnchanged();

			return true;
		}

		/// <summary>
		/// Сохранение проекта.
		/// </summary>
		/// <remarks>
		/// Проект сериализуется при помощи XmlSerializer.
		/// 
		/// Потребители API должны либо обеспечить требуемую структуру атрибутов, либо, что более предпочтительно,
		/// перехватывать и обрабатывать исключения, возникающие в форматировании XML.
		/// </remarks>
		/// <param name="filepath">Путь к файлу, куда следует сериализовать проект</param>
		/// <param name="throwOnError">Установите значение true, чтобы ошибки открытия файла разматывали стек, в противном случае установите значение false (по умолчанию), 
		/// чтобы заглушить такие сбои и альтернативно возвращать false.</param>
		/// <returns></returns>
		public bool SaveToFile(string filepath, bool throwOnError = false)
		{
			if (string.IsNullOrWhiteSpace(filepath))
				return false;

			Stream fileStream = null;

			try
			{
				// FileMode.Create truncates an existing file. Only opening the file is covered by
				// throwOnError; serialization errors always propagate.
				fileStream = new FileStream(filepath, FileMode.Create);
			}
			catch(Exception) when (!throwOnError)
			{
				return false;
			}

			if (fileStream != null)
			{
				Save(fileStream);
				// If Save throws, this line is skipped and the stream is not closed.
				fileStream.Close();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Установление отсутствия изменений в проекте.
		/// </summary>
		private void SetUnchanged() { _changed = false; }

		/// <summary>
		/// Загрузка проекта.
		/// </summary>
		/// <param name="stream">Поток, из которого загружается проект.</param>
		/// <returns>Загруженный проект.</returns>
		public static Project Load(Stream stream)
		{
			Project proj = null;

			try
			{
				// Any deserialization failure is turned into a null return.
				var tmp = new XmlSerializer(typeof(Project));
				proj = tmp.Deserialize(stream) as Project;
			}
			catch (System.Exception)
			{
				//Suppress all exceptions
			}

			if (proj == null)
				return null;

			// Binding comes before the fix-up, so layouts are linked using the IDs as loaded,
			// before duplicate IDs are renumbered.
			proj.BindLayoutsData();
			proj.VerifyProjectAndFixIt();

			return proj;
		}


		private HashSet<string> _materials = new HashSet<string>();

		/// <summary>
		/// Материалы проекта.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<string> Materials
		{
			get { return _materials; }
		}


		/// <summary>
		/// Привязка данных результата раскроя.
		/// </summary>
		private void BindLayoutsData()
		{
			if (Results != null && Results.Count > 0)
			{
				foreach (SheetLayout layout in Results[0].Layouts)
				{
					// -1 marks a layout without a sheet; such layouts, and ones whose sheet was
					// not found, are removed at the end.
					if (layout.SheetID != -1)
						layout.Sheet = GetSheetByID(layout.SheetID);

					foreach (PartPosition posInfo in layout.PartPositions)
					{
						if (posInfo.PartID != -1)
							posInfo.Part = GetPartByID(posInfo.PartID);
					}

					foreach (PartsIntersection item in layout.Intersections)
					{
						for (int idx = 0; idx < 2; idx++)
						{
							var partInfo = idx == 0 ? item.FirstPartInfo : item.SecondPartInfo;
							// Each side of an intersection is resolved by the pair (part ID,
							// instance index); if nothing matches, that side becomes null.
							var posInfo = layout.PartPositions.FirstOrDefault(pos => pos.PartID == partInfo.PartId && pos.PartIndex == partInfo.PartIndex);

							if (idx == 0)
								item.FirstPart = posInfo;
							else
								item.SecondPart = posInfo;
						}
					}

					foreach (SheetRest rest in layout.Rests)
					{
						rest.OwnerSheetLayout = layout;
					}
				}

				// This runs after the loop because removing items inside the foreach would break
				// enumeration.
				Results[0].Layouts.RemoveAll(S => S.SheetID == -1 || S.Sheet == null);
			}

			Sheets.ForEach(S => { _materials.Add(S.MaterialType); });
			Parts.ForEach(P => { _materials.Add(P.MaterialType); });


			if (IsGuillotineType())
			{
				foreach (Defect defect in Defects)
				{
					// A rectangular sheet's defects are re-added each time this runs, so a second
					// call after a load may register them twice on the sheet.
					var sheet = GetSheetByID(defect.SheetID) as RectangularSheet;

					if (sheet != null)
						sheet.AddDefect(defect);
				}
			}
		}

		/// <summary>
		/// Создать новый ID детали.
		/// </summary>
		/// <returns>ID детали.</returns>
		public int GetNewPartID()
		{
			// IDs start at 1 in an empty list; otherwise max+1, which leaves gaps from deleted
			// items unused.
			if (Parts.Count == 0)
				return 1;
			else
				return Parts.Max(x => x.ID) + 1;
		}

		/// <summary>
		/// Создать новый ID листа.
		/// </summary>
		/// <returns>ID заготовки.</returns>
		public int GetNewSheetID()
		{
			if (Sheets.Count == 0)
				return 1;
			else
				return Sheets.Max(x => x.ID) + 1;
		}




		private void VerifyProjectAndFixIt()
		{
			var ids = new HashSet<int>();

			foreach (PartDefinition pd in Parts)
			{
				if (ids.Contains(pd.ID))
				{
					// Max is taken over the whole list, which already includes the IDs renumbered
					// earlier in this loop. For example, IDs 3, 3, 3 become 3, 4, 5.
					pd.ID = Parts.Max(x => x.ID) + 1;
				}
				else
				{
					ids.Add(pd.ID);
				}
			}

			ids = new HashSet<int>();

			foreach (SheetDefinition pd in Sheets)
			{
				if (ids.Contains(pd.ID))
				{
					pd.ID = Sheets.Max(x => x.ID) + 1;
				}
				else
				{
					ids.Add(pd.ID);
				}
			}

			if (Settings == null)
				Settings = new GeneralSettings();
			if (string.IsNullOrEmpty(Settings.UnitNotation))
				Settings.UnitNotation = "mm";
			if (Settings.ExportSettings == null)
				Settings.ExportSettings = new ExportSettings();


		}
	}

}

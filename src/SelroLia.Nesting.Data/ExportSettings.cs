using System;

namespace SelroLia.Nesting.Data
{
	/// <summary>
	/// Класс, содержащий настройки экспорта раскроя в чертеж
	/// </summary>
	[Serializable]
	public class ExportSettings
	{
		/// <summary>
	    /// Использовать цвета деталей из набора деталей
	    /// </summary>
		public bool UsePartColors { get; set; } = true;
	    /// <summary>
	    /// Создавать штриховку деталей
	    /// </summary>
		public bool CreateHatches { get; set; } = true;
	    /// <summary>
	    /// Создавать группы объектов для фрагментов раскроя (лист+детали)
	    /// </summary>
		public bool CreateGroups { get; set; } = true;
		/// <summary>
		/// Создавать штриховку для отходов
		/// </summary>
		public bool CreateHatchesOnBusinessWastes { get; set; }
		/// <summary>
		/// Создавать размерные надписи для фрагментов раскроя
		/// </summary>
		public bool CreateDims { get; set; }
		/// <summary>
		/// Создавать линии, показывающие нарезы на гильотинных блоках
		/// </summary>
		public bool CreateGuillotineCuts { get; set; }
		/// <summary>
		/// Путь к прототипу чертежа
		/// </summary>
		public string PrototypeName { get; set; } = "";
		/// <summary>
		/// Помещать фрагменты раскроя в активный документ
		/// </summary>
		public bool GenerateInActiveDocument { get; set; }
		/// <summary>
		/// Помещать фрагменты раскроя только на текущую страницу
		/// </summary>
		public bool GenerateOnCurrentPage { get; set; }
		/// <summary>
		/// Помещать все генерируемые фрагменты на одну страницу
		/// </summary>
		public bool GenerateOnOnePage { get; set; }
		/// <summary>
		/// Помечать типы (совпадающие модели или подобные ей)
		/// </summary>
		public bool MarkIdenticalParts { get; set; }
		/// <summary>
		/// Экспортировать узкие полосы и отрезки обрезков листа - маскировать объекты ограничивающей зоны, выходящие за пределы текущего фрагмента
		/// (чтобы не "разбрасывать" генерируемые объекты по всему чертежу)
		/// </summary>
		public bool ExportBusinessWastes { get; set; } = true;
		/// <summary>
		/// Кривые моделей листов и деталей, а также графические объекты аэрографа экспортировать в виде полилиний
		/// </summary>
		public bool UsePolylines { get; set; }
		/// <summary>
		/// Файл для сохранения или добавления раскладки раскроя в формате *csv на каждый создаваемый *.grb фрагмент раскроя 
		/// </summary>
		public string ReportFilepath { get; set; }
		/// <summary>
		/// Генерировать имя выходного отчета по переменным в *.grb учетного объекта *[ReportFilenameVariableName], 
		/// восприниматем ReportFilepath как расширение для имени файла или как паттерн имени файла для группового используя макросы для ставок
		/// </summary>
		public bool CreateReportFilepathVariable { get; set; }

		/// <summary>
		/// The parameterless constructor keeps the property defaults and skips SelfCheck.
		/// </summary>
		public ExportSettings() { }

		public ExportSettings(bool usePartColors, bool createHatchesOnParts, bool createHatchesOnBusinessWastes,
			bool createGroups, bool createDims, bool createGuillotineCuts, bool generateInActiveDocument,
			bool generateOnCurrentPage, bool generateOnOnePage, string prototypeName, bool markIdenticalParts,
			bool exportBusinessWastes, bool usePolylines, string reportFilename, bool createReportFilenameVariable)
		{
			UsePartColors = usePartColors;
			CreateHatches = createHatchesOnParts;
			CreateHatchesOnBusinessWastes = createHatchesOnBusinessWastes;
			CreateGroups = createGroups;
			CreateDims = createDims;
			GenerateInActiveDocument = generateInActiveDocument;
			GenerateOnCurrentPage = generateOnCurrentPage;
			GenerateOnOnePage = generateOnOnePage;
			CreateGuillotineCuts = createGuillotineCuts;
			PrototypeName = prototypeName;
			MarkIdenticalParts = markIdenticalParts;
			ExportBusinessWastes = exportBusinessWastes;
			UsePolylines = usePolylines;
			ReportFilepath = reportFilename;
			CreateReportFilepathVariable = createReportFilenameVariable;
			//
			if (!SelfCheck())
				throw new ArgumentException("Conflicting object state.", "this");
		}

		public ExportSettings(ExportSettings other)
		{
			// The source is validated before copying, so an invalid object is never duplicated.
			if (!other.SelfCheck())
				throw new ArgumentException("Conflicting object state.", nameof(other));
			//
			UsePartColors = other.UsePartColors;
			CreateDims = other.CreateDims;
			CreateGroups = other.CreateGroups;
			CreateGuillotineCuts = other.CreateGuillotineCuts;
			CreateHatches = other.CreateHatches;
			CreateHatchesOnBusinessWastes = other.CreateHatchesOnBusinessWastes;
			GenerateInActiveDocument = other.GenerateInActiveDocument;
			GenerateOnCurrentPage = other.GenerateOnCurrentPage;
			GenerateOnOnePage = other.GenerateOnOnePage;
			PrototypeName = other.PrototypeName;
			MarkIdenticalParts = other.MarkIdenticalParts;
			ExportBusinessWastes = other.ExportBusinessWastes;
			UsePolylines = other.UsePolylines;
		    ReportFilepath = other.ReportFilepath;
		    CreateReportFilepathVariable = other.CreateReportFilepathVariable;
		}

		private bool SelfCheck()
		{
			bool result = true;
			//
			result &= !(GenerateOnCurrentPage && !GenerateInActiveDocument);
		    // A generated report name needs ReportFilepath as its base, so null is rejected.
		    result &= !CreateReportFilepathVariable || ReportFilepath != null;
			return result;
		}
	}
}

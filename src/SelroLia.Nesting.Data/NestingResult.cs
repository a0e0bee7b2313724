using System;
using System.Collections.Generic;
using System.Linq;

namespace SelroLia.Nesting.Data
{
	/// <summary>
	/// Класс результата.
	/// </summary>
	[Serializable]
	public class NestingResult
	{
		/// <summary>
		/// Общее количество деталей.
		/// </summary>
		public int TotalParts { get; set; }

		/// <summary>
		/// Общее количество деталей в запасе.
		/// </summary>
		public int TotalPartsToStock { get; set; }

		/// <summary>
		/// Общее количество размещённых деталей.
		/// </summary>
		public int TotalPlacedParts { get; set; }

		/// <summary>
		/// Общее количество размещённых деталей в запас.
		/// </summary>
		public int TotalPlacedPartsToStock { get; set; }

		/// <summary>
		/// Общее количество листов.
		/// </summary>
		public int TotalSheets { get; set; }

		/// <summary>
		/// Общее количество используемых листов.
		/// </summary>
		public int TotalUsedSheets { get; set; }

		/// <summary>
		/// Общий КИМ раскроя.
		/// </summary>
		public double TotalEffectiveKIM { get; set; }

		/// <summary>
		/// КИМ раскроя.
		/// </summary>
		public double KIM { get; set; }

		/// <summary>
		/// Длительность выполнения раскроя.
		/// </summary>
		[Obsolete("Added by mistake. Replaced by")]
		public TimeSpan CalculationTime { get; set; }

		/// <summary>
		/// Количество тиков, затраченных на раскрой.
		/// </summary>
		public long CalculationTimeTicks { get; set; }

        /// <summary>
		/// Положения заготовок, найденные движком.
		/// </summary>
		public List<SheetLayout> Layouts { get; set; }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
		public NestingResult() { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="totalParts">Общее количество деталей.</param>
        /// <param name="totalPartsToStock">Общее количество деталей в запасе.</param>
        /// <param name="totalSheets">Общее количество листов.</param>
        /// <param name="totalEffectiveKIM">Общий КИМ раскроя.</param>
        /// <param name="kim">КИМ раскроя.</param>
        /// <param name="layouts">Положения заготовок, найденные движком.</param>
        /// <param name="elapsed">Количество тиков, затраченных на раскрой.</param>
        public NestingResult(int totalParts, int totalPartsToStock, int totalSheets, double totalEffectiveKIM, double kim, List<SheetLayout> layouts, long elapsed)
		{
			Layouts = layouts;
			TotalParts = totalParts;
			TotalPartsToStock = totalPartsToStock;
			TotalSheets = totalSheets;
			TotalEffectiveKIM = totalEffectiveKIM;
			KIM = kim;
			// The number of used sheets is the number of layouts; layouts must not be null.
			TotalUsedSheets = Layouts.Count;
			CalculationTimeTicks = elapsed;
			foreach (var sheetLayout in Layouts)
			{
				this.TotalPlacedParts += sheetLayout.GetPlacedPartsCount();
				this.TotalPlacedPartsToStock += sheetLayout.GetPlacedPartsToStockCount();
			}
        }

		/// <summary>
		/// Получить количество раскроенных деталей по ID.
		/// </summary>
		/// <param name="PartId">ID детали.</param>
		/// <returns>Количество раскроенных деталей.</returns>
		public int GetCountPartsPlaced(int PartId)
		{
			int cnt = 0;
			foreach (SheetLayout L in Layouts)
				foreach (PartPosition P in L.PartPositions)
				{
					// Stock placements are counted separately; this count covers only positions
					// not placed in stock.
					if (P.PartID == PartId && P.PlacedInStock == false) cnt++;
				}
			return cnt;
		}

		/// <summary>
		/// Получить количество раскроенных деталей в запас по ID.
		/// </summary>
		/// <param name="PartId">ID детали.</param>
		/// <returns>Количество раскроенных деталей в запас.</returns>
		public int GetCountPartsPlacedToStock(int PartId)
		{
			int cnt = 0;
			foreach (SheetLayout L in Layouts)
				foreach (PartPosition P in L.PartPositions)
				{
					if (P.PartID == PartId && P.PlacedInStock == true) cnt++;
				}
			return cnt;
		}

		/// <summary>
		/// Получить заготовку, найденную движком.
		/// </summary>
		/// <param name="sheetID">ID заготовки.</param>
		/// <param name="sheetIndex">Индекс заготовки.</param>
		/// <returns>Заготовка, найденная движком.</returns>
		public SheetLayout GetSheetLayout(int sheetID, int sheetIndex)
		{
			return Layouts.Find(x => x.SheetID == sheetID && x.SheetIndex == sheetIndex);
		}

		/// <summary>
		/// Получить количество раскроенных заготовок.
		/// </summary>
		/// <param name="SheetId">ID заготовки.</param>
		/// <returns>Количество раскроенных заготовок.</returns>
		public int GetCountSheetsUsed(int SheetId)
		{
			int cnt = 0;
			foreach (SheetLayout L in Layouts)
			{
				if (L.SheetID == SheetId)
					cnt++;
			}
			return cnt;
		}

		/// <summary>
		/// Объединение результатов раскроя.
		/// </summary>
		/// <param name="A">Первый результат.</param>
		/// <param name="B">Второй результат.</param>
		/// <returns>Итоговый результат раскроя.</returns>
		public static NestingResult Merge(NestingResult A, NestingResult B)
		{
			if (A == null)
				return B;
			if (B == null)
				return A;

			List<SheetLayout> L = new List<SheetLayout>(A.Layouts);
			L.AddRange(B.Layouts);

			// Sheet area is the weight used to combine KIM values; a side with no layouts weighs
			// nothing, and only when both are empty is there no result.
			var areaOfA = A.Layouts.Sum(x => x.SheetArea);
			var areaOfB = B.Layouts.Sum(x => x.SheetArea);

			if (areaOfA == 0 && areaOfB == 0)
				return null;

			Func<double, double, double> weightedValue = (double q1, double q2) =>
			{
				// Area-weighted mean. For example, areas 2 and 6 with KIM 0.5 and 0.9 give
				// (1+5.4)/8 = 0.8.
				return (areaOfA * q1 + areaOfB * q2) / (areaOfA + areaOfB);
			};

			var totalParts = A.TotalParts + B.TotalParts;
			var totalPartsToStock = A.TotalPartsToStock + B.TotalPartsToStock;
			var totalSheets = A.TotalSheets + B.TotalSheets;
			var KIM = weightedValue(A.KIM, B.KIM);
			var effectiveKIM = weightedValue(A.TotalEffectiveKIM, B.TotalEffectiveKIM);

			// Placed-part totals are recomputed from the combined layouts by the constructor
			// instead of being summed from A and B.
			return new NestingResult(totalParts, totalPartsToStock, totalSheets, effectiveKIM, KIM, L, A.CalculationTimeTicks + B.CalculationTimeTicks);
		}

		/// <summary>
		/// Определить использованные для раскроя материалы.
		/// </summary>
		/// <returns>Использованные для раскроя материалы.</returns>
		public List<MaterialUsage> MaterialsUsage()
		{
			Dictionary<string, MaterialUsage> usages = new Dictionary<string, MaterialUsage>();
			foreach(var layout in this.Layouts)
			{
				if(!usages.ContainsKey(layout.SheetMaterial))
				{
					// Layouts are grouped by sheet material, and each group's usage is built by
					// merging the usage of every layout in it.
					usages.Add(layout.SheetMaterial, MaterialUsage.CreateFromLayout(layout));
				}
				else
				{
					usages[layout.SheetMaterial].MergeWith(MaterialUsage.CreateFromLayout(layout));
				}
			}
			return usages.Values.ToList();
		}

		/// <summary>
		/// Заменить остаток фигурной раскройки.
		/// </summary>
		/// <param name="rest">Что заменяем.</param>
		/// <param name="substitutes">На что заменяем.</param>
		public void ReplaceFigureRest(SheetFigureRest rest, IEnumerable<SheetFigureRest> substitutes)
		{
			foreach(var layout in Layouts)
			{
				// The match uses ==, which is reference equality unless SheetFigureRest overloads
				// the operator.
				SheetFigureRest r = layout.FigureRests.Find(x => x == rest);
				if (r != null)
				{
					layout.FigureRests.Remove(r);
					// Each matching layout receives every substitute, so the same substitute
					// instances may end up shared between layouts.
					foreach (var replacement in substitutes)
						layout.AddFigureRest(replacement);
				}
			}
		}
	}
}

/*
 * A sheet whose shape is a profile. Size, area and bounds are all delegated to SheetProfile, which
 * must be set before they are called. Clone and GetProfile hand out the result of
 * SheetProfile.Clone(true) rather than the stored reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	public class ContourSheet : SheetDefinition
	{
		public Profile SheetProfile { get; set; }

		/// <summary>
		/// Leaves SheetProfile null; it must be assigned before GetSize, GetArea,
		/// GetBoundingRectangle, Clone or GetProfile is called.
		/// </summary>
		public ContourSheet() { }

		/// Конструктор, позволяющий указать Профиль
		/// 
		/// <param name="id">Уникальный идентификатор листа</param>
		/// <param name="sheetProfile">Профиль листа</param>
		public ContourSheet(int id, Profile sheetProfile)
			: base(id)
		{
			SheetProfile = sheetProfile;
		}
		/// Конструктор, позволяющий указать Профиль
		///
		/// <param name="sheetProfile">Профиль листа</param>      
		public ContourSheet(Profile sheetProfile)
		{
			this.SheetProfile = sheetProfile;
		}
		/// Получение минимального ограничивающего листа прямоугольника 
		/// 
		/// <returns>Габаритный размер</returns>
		/// 
		public override Size GetSize()
		{
			return this.SheetProfile.GetSize();
		}

        public override double GetArea()
        {
            return this.SheetProfile.Area;
        }

		/// 
		/// Получение ограничивающего листа прямоугольника 
		/// 
		/// <returns>Ограничивающий прямоугольник</returns>
		public override Rect GetBoundingRectangle()
		{
			return this.SheetProfile.GetBoundingRectangle();
		}

		public override SheetDefinition Clone()
		{
			// The new sheet keeps the same ID and copies the listed settings one by one; any
			// property not listed here is not copied.
			return new ContourSheet(ID, this.SheetProfile.Clone(true))
			{
				Count = this.Count,
				Exclude = this.Exclude,
				FilePath = this.FilePath,
				HatchID = this.HatchID,
				Name = this.Name,
				Notation = this.Notation,
				MaterialType = this.MaterialType
			};
		}

		public override Profile GetProfile()
		{
			return this.SheetProfile.Clone(true);
		}

		public override IEnumerable<Defect> GetDefects()
		{
			// Contour sheets report no defects.
			return Enumerable.Empty<Defect>();
		}
	}
}

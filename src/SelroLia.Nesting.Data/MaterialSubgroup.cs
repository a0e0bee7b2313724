/*
 * Groups parts and sheets of one material and exposes only those not marked Exclude. The
 * constructor copies both lists and rejects any item whose MaterialType differs from the given
 * name.
 */
using System.Collections.Generic;
using System;


namespace SelroLia.Nesting.Data
{
	public class MaterialSubgroup
	{
		private readonly string _material;

		public MaterialSubgroup(string materialName, List<PartDefinition> parts,
			List<SheetDefinition> sheets)
		{
			Parts = new List<PartDefinition>(parts);
			Sheets = new List<SheetDefinition>(sheets);
			_material = materialName;
			//
		    if (Parts.TrueForAll(x => x.MaterialType == _material)==false || Sheets.TrueForAll(x => x.MaterialType == _material) == false)
				throw new ArgumentException("Incompatible data.");
		}

		public string MaterialName
		{
			get { return this._material; }
		}

		// Каждое из свойств позволяет получить 
		/// содержащиеся в данной подгруппе активные 
		/// детали/листы.
		public IEnumerable<PartDefinition> ActiveParts
		{
			get
			{
				// The filtering runs lazily on each enumeration, so later changes to Exclude are
				// seen.
				foreach (var pd in Parts)
				{
					if (!pd.Exclude) yield return pd;
				}
			}
		}
		public IEnumerable<SheetDefinition> ActiveSheets
		{
			get
			{
				foreach (var sh in Sheets)
				{
					if (!sh.Exclude) yield return sh;
				}
			}
		}

		// Все детали/листы, содержащиеся в подгруппе
		/// вне зависимости от их активности
		private List<PartDefinition> Parts { get; set; }
		private List<SheetDefinition> Sheets { get; set; }
	}
}

using System;
using System.Collections.Generic;

namespace SelroLia.Nesting.Data
{
	/// <summary>
	/// Класс Units. Описание возможных размерностей вычислительной среды.
	/// </summary>
	public class Units
	{
		/// <summary>
		/// Stored as units per millimetre; for example, cm is 0.1, so 25 mm is 2.5 cm.
		/// </summary>
		protected readonly double _coeff_unit_per_mm;
		protected readonly string _notation;
		protected readonly string _localizedName;

		/// <summary>
		/// Конвертирует заданное значения из одной системы измерения в другую.
		/// </summary>
		public double ConvertFrom(Units from, double val)
		{
			// A null source unit means the value is already in this unit.
			if (from == null)
				return val;

			// Converts through millimetres; for example, 1 in becomes 1/0.03937007874, about 25.4
			// mm, and then 2.54 cm.
			return frommm(from.tomm(val));
		}
		/// <summary>
		/// Конвертирует заданную точку из одной системы измерения в другую.
		/// </summary>
		public Point ConvertFrom(Units from, Point pt)
		{
			if (from == null)
				return new Point(pt);

			return new Point(ConvertFrom(from, pt.X), ConvertFrom(from, pt.Y));
		}
		/// <summary>
		/// Конвертирует заданное дву-габаритное тело из одной системы измерения в другую.
		/// </summary>
		public Size ConvertFrom(Units from, Size sz)
		{
			if (from == null)
				return new Size(sz.Width, sz.Height);

			return new Size(ConvertFrom(from, sz.Width), ConvertFrom(from, sz.Height));
		}
		/// <summary>
		/// Конвертирует заданный прямоугольник из одной системы измерения в другую.
		/// </summary>
		public Rect ConvertFrom(Units from, Rect rect)
		{
			if (from == null)
				return new Rect(rect);

			return new Rect(ConvertFrom(from, rect.LeftBottom), ConvertFrom(from, rect.RightTop));
		}

		/// <summary>
		/// Получается текстовое обозначение текущей размерности.
		/// </summary>
		public string Notation
		{
			get { return this._notation; }
		}
		/// <summary>
		/// Получается локализованное название текущей размерности.
		/// </summary>
		public string LocalizedName
		{
			get { return this._localizedName; }
		}

		/// <summary>
		/// Shared single instances, so references to the same unit compare equal.
		/// </summary>
		protected static readonly Units _mm =
			new Units(1.0, "mm", Properties.Resources.Str_UnitName_mm);
		public static Units mm() { return _mm; }

		protected static readonly Units _cm =
			new Units(0.1, "cm", Properties.Resources.Str_UnitName_cm);
		public static Units cm() { return _cm; }

		protected static readonly Units _m =
			new Units(0.001, "m", Properties.Resources.Str_UnitName_m);
		public static Units m() { return _m; }

		protected static readonly Units _in =
			new Units(0.03937007874, "in", Properties.Resources.Str_UnitName_in);
		public static Units inch() { return _in; }

		protected static readonly Units _ft =
			new Units(0.00328083989, "ft", Properties.Resources.Str_UnitName_ft);
		public static Units ft() { return _ft; }

		/// <summary>
		/// Получается спиок доступных размерностей.
		/// </summary>
		public static List<Units> AvailableUnits
		{
			// Returns a new list on each call, so callers may change it without affecting the
			// units.
			get
			{
				return new List<Units>
				{
					Units.mm(),
					Units.cm(),
					Units.m(),
					Units.inch(),
					Units.ft()
				};
			}
		}
		/// <summary>
		/// Получить размерность по переданному текстовому обозначению.
		/// </summary>
		public static Units GetUnit(string notation)
		{
			// Matching is exact and case-sensitive; an unknown notation returns null.
			switch (notation)
			{
				case "mm":
					return Units.mm();

				case "m":
					return Units.m();

				case "cm":
					return Units.cm();

				case "in":
					return Units.inch();

				case "ft":
					return Units.ft();

				default:
					return null;
			}
		}

		public override string ToString()
		{
			return String.Format("{0}({1})", this.LocalizedName, this.Notation);
		}

		/// <summary>
		/// Protected, so units are available only as the fixed set above or from subclasses.
		/// </summary>
		protected Units(double coeff, string notation, string localizedName)
		{
			this._notation = notation;
			this._localizedName = localizedName;
			this._coeff_unit_per_mm = coeff;
		}

		protected double tomm(double val)
		{
			return val / _coeff_unit_per_mm;
		}
		protected double frommm(double val)
		{
			return val * _coeff_unit_per_mm;
		}
	}
}

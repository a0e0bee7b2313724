/*
 * Translates text alignment values between three families of enums: the line-text enums
 * TextHorizontalAlignment and TextVerticalAlignment, the paragraph-text enums ParaFormat.Just and
 * ParagraphText.TextRectangle.VerticalAlignment, and the AuxTextStyle enums. Each method is a
 * single switch with no shared state, so the methods can be called in any order. Any value without
 * a matching case calls ShowError and returns a fixed fallback, Left for horizontal and Top or Up
 * for vertical.
 */
using System;

using SelroLia.Model.Model2D;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.Data.CAD;

namespace SelroLia.Nesting.CAD
{
	/// <summary>
	/// The Convert overloads map into AuxTextStyle; the ConvertTo methods map back out of it for
	/// line text or paragraph text.
	/// </summary>
	class AlignmentConverter
	{
		public static AuxTextStyle.HorisontalAlignment Convert(TextHorizontalAlignment horizontalAlignment)
		{
			switch (horizontalAlignment)
			{
				case TextHorizontalAlignment.Left:
					return AuxTextStyle.HorisontalAlignment.Left;
				case TextHorizontalAlignment.Center:
					return AuxTextStyle.HorisontalAlignment.Center;
				case TextHorizontalAlignment.Right:
					return AuxTextStyle.HorisontalAlignment.Right;
				// Left2 and Right2 become LeftCenter and RightCenter, and
				// ConvertToLineTextAlignment reverses this, so the five line-text values
				// round-trip.
				case TextHorizontalAlignment.Left2:
					return AuxTextStyle.HorisontalAlignment.LeftCenter;
				case TextHorizontalAlignment.Right2:
					return AuxTextStyle.HorisontalAlignment.RightCenter;
			}
			ShowError();
			return AuxTextStyle.HorisontalAlignment.Left;
		}

		public static AuxTextStyle.HorisontalAlignment Convert(SelroLia.Model.Model2D.ParaFormat.Just horisontalAlignment)
		{
			switch (horisontalAlignment)
			{
				case SelroLia.Model.Model2D.ParaFormat.Just.Left:
					return AuxTextStyle.HorisontalAlignment.Left;
				case SelroLia.Model.Model2D.ParaFormat.Just.Center:
					return AuxTextStyle.HorisontalAlignment.Center;
				case SelroLia.Model.Model2D.ParaFormat.Just.Right:
					return AuxTextStyle.HorisontalAlignment.Right;
				// The paragraph value Boith maps to Full, which no line-text value produces.
				case SelroLia.Model.Model2D.ParaFormat.Just.Boith:
					return AuxTextStyle.HorisontalAlignment.Full;
			}
			ShowError();
			return AuxTextStyle.HorisontalAlignment.Left;
		}

		/// <summary>
		/// Full has no line-text case, so converting Full lands on the fallback and yields Left.
		/// </summary>
		public static TextHorizontalAlignment ConvertToLineTextAlignment(AuxTextStyle.HorisontalAlignment horizontalAlignment)
		{
			switch (horizontalAlignment)
			{
				case AuxTextStyle.HorisontalAlignment.Left:
					return TextHorizontalAlignment.Left;
				case AuxTextStyle.HorisontalAlignment.LeftCenter:
					return TextHorizontalAlignment.Left2;
				case AuxTextStyle.HorisontalAlignment.Center:
					return TextHorizontalAlignment.Center;
				case AuxTextStyle.HorisontalAlignment.Right:
					return TextHorizontalAlignment.Right;
				case AuxTextStyle.HorisontalAlignment.RightCenter:
					return TextHorizontalAlignment.Right2;
			}
			// The fallback also catches Full, so a paragraph set to Boith, converted through
			// AuxTextStyle to line text, comes out as Left.
			ShowError();
			return TextHorizontalAlignment.Left;
		}

		/// <summary>
		/// Only Left, Center, Right and Full have cases here, so LeftCenter and RightCenter from
		/// line text both become Left.
		/// </summary>
		public static SelroLia.Model.Model2D.ParaFormat.Just ConvertToParagraphTextAlignment(AuxTextStyle.HorisontalAlignment horizontalAlignment)
		{
			switch (horizontalAlignment)
			{
				case AuxTextStyle.HorisontalAlignment.Left:
					return SelroLia.Model.Model2D.ParaFormat.Just.Left;
				case AuxTextStyle.HorisontalAlignment.Center:
					return SelroLia.Model.Model2D.ParaFormat.Just.Center;
				case AuxTextStyle.HorisontalAlignment.Right:
					return SelroLia.Model.Model2D.ParaFormat.Just.Right;
				case AuxTextStyle.HorisontalAlignment.Full:
					return SelroLia.Model.Model2D.ParaFormat.Just.Boith;
			}
			ShowError();
			return SelroLia.Model.Model2D.ParaFormat.Just.Left;
		}

		public static AuxTextStyle.VerticalAlignment Convert(TextVerticalAlignment verticalAlignment)
		{
			switch (verticalAlignment)
			{
				case TextVerticalAlignment.Top:
					return AuxTextStyle.VerticalAlignment.Top;
				case TextVerticalAlignment.Center:
					return AuxTextStyle.VerticalAlignment.Center;
				case TextVerticalAlignment.Bottom:
					return AuxTextStyle.VerticalAlignment.Bottom;
				case TextVerticalAlignment.BaseLine:
					return AuxTextStyle.VerticalAlignment.BaseLine;
				// BasisLine pairs with UpperLine, while BaseLine keeps the same name on both
				// sides.
				case TextVerticalAlignment.BasisLine:
					return AuxTextStyle.VerticalAlignment.UpperLine;
			}
			ShowError();
			return AuxTextStyle.VerticalAlignment.Top;
		}

		public static AuxTextStyle.VerticalAlignment Convert(ParagraphText.TextRectangle.VerticalAlignment verticalAlignment)
		{
			switch (verticalAlignment)
			{
				case ParagraphText.TextRectangle.VerticalAlignment.Up:
					return AuxTextStyle.VerticalAlignment.Top;
				case ParagraphText.TextRectangle.VerticalAlignment.Middle:
					return AuxTextStyle.VerticalAlignment.Center;
				case ParagraphText.TextRectangle.VerticalAlignment.Bottom:
					return AuxTextStyle.VerticalAlignment.Bottom;
				// The paragraph Baseline maps to Default, not to BaseLine, so paragraph and line
				// baselines stay distinct in AuxTextStyle.
				case ParagraphText.TextRectangle.VerticalAlignment.Baseline:
					return AuxTextStyle.VerticalAlignment.Default;
			}
			ShowError();
			return AuxTextStyle.VerticalAlignment.Top;
		}

		public static TextVerticalAlignment ConvertToLineTextAlignment(AuxTextStyle.VerticalAlignment verticalAlignment)
		{
			switch (verticalAlignment)
			{
				case AuxTextStyle.VerticalAlignment.Top:
					return TextVerticalAlignment.Top;
				case AuxTextStyle.VerticalAlignment.Center:
					return TextVerticalAlignment.Center;
				case AuxTextStyle.VerticalAlignment.Bottom:
					return TextVerticalAlignment.Bottom;
				case AuxTextStyle.VerticalAlignment.BaseLine:
					return TextVerticalAlignment.BaseLine;
				case AuxTextStyle.VerticalAlignment.UpperLine:
					return TextVerticalAlignment.BasisLine;
			}
			// Default has no line-text case, so a paragraph Baseline converted through
			// AuxTextStyle to line text becomes Top.
			ShowError();
			return TextVerticalAlignment.Top;
		}

		public static ParagraphText.TextRectangle.VerticalAlignment ConvertToParagraphTextAlignment(AuxTextStyle.VerticalAlignment verticalAlignment)
		{
			switch (verticalAlignment)
			{
				case AuxTextStyle.VerticalAlignment.Top:
					return ParagraphText.TextRectangle.VerticalAlignment.Up;
				case AuxTextStyle.VerticalAlignment.Center:
					return ParagraphText.TextRectangle.VerticalAlignment.Middle;
				case AuxTextStyle.VerticalAlignment.Bottom:
					return ParagraphText.TextRectangle.VerticalAlignment.Bottom;
				case AuxTextStyle.VerticalAlignment.Default:
					return ParagraphText.TextRectangle.VerticalAlignment.Baseline;
			}
			// BaseLine and UpperLine from line text have no paragraph case; for example, line-text
			// BaseLine becomes AuxTextStyle BaseLine and then Up here.
			ShowError();
			return ParagraphText.TextRectangle.VerticalAlignment.Up;
		}

		private static void ShowError()
		{
		}
	}
}

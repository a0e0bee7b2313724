/*
 * Base for auxiliary text: Clone and CopyAt build a copy, CopyAt then transforms it, and GetRect
 * defers to the subclass bounds.
 */
using System;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
	[Serializable]
	[XmlInclude(typeof(LineAuxText))]
	[XmlInclude(typeof(ParagraphAuxText))]
	public abstract class AuxText
	{
		public AuxTextStyle Style;
		public uint TfId = 0;
		public string LayerName;

		protected abstract AuxText doClone();
		protected abstract void doApply(Transformation tr);
		protected abstract Rect doGetRect();

		protected AuxText(AuxTextStyle style, uint tfId, string layerName)
		{
			Style = style;
			TfId = tfId;
			LayerName = layerName;
		}

		protected AuxText() { }

		public AuxText Clone()
		{
			return doClone();
		}

		public void Apply(Transformation tr)
		{
			// Unlike the line base, there is no null check here, so the transformation goes to the
			// subclass exactly as given.
			doApply(tr);
		}

		public AuxText CopyAt(Transformation tr)
		{
			AuxText text = Clone();
			text.Apply(tr);
			return text;
		}

		public Rect GetRect()
		{
			return doGetRect();
		}
	}
}

/*
 * Wraps an edit session of a ParagraphText in a using block: construction calls BeginEdit, and
 * Dispose calls the matching EndEdit.
 */
using SelroLia.Model.Model2D;

namespace SelroLia.Nesting.CAD
{
    using global::System;

    internal class EditParagraphTextScoper : IDisposable
    {
        private ParagraphText _text;

        public EditParagraphTextScoper(ParagraphText text)
        {
            _text = text;
            _text.BeginEdit();
        }

        public void Dispose()
        {
            _text.EndEdit();
        }
    }

}

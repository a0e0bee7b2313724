/*
 * Turns left or right clicks on the view into a selection of the sheet figure rest under the
 * cursor, and raises OnFinishedEvent with that rest or with null. Only rests marked BusinessWaste
 * can be selected. Clicking the selected rest again yields null, so repeated clicks toggle the
 * selection.
 */
using System;
using System.Windows.Forms;
using SelroLia.Nesting.Data;

namespace RenvoRo.LayoutControl
{
    internal class SheetFigureRestSelectorTool
    {
        private readonly ModelView _view;
        private readonly bool _filterBusinessWaste = true;

        private SheetFigureRest _prev;

        public event Finished OnFinishedEvent;

        public SheetFigureRestSelectorTool(ModelView view)
        {
            _view = view ?? throw new ArgumentNullException("Must have view to attach to.", nameof(view));
        }

        public bool HandleMouseClick(MouseEventArgs e)
        {
            // Returning false for other buttons leaves them to other handlers.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
            {
                return false;
            }

            SheetFigureRest rest = GetSheetFigureRestUnderCursor(e);
            if (_filterBusinessWaste && rest != null && !rest.BusinessWaste)
            {
                rest = null;
            }

            // Toggle: after A is selected, clicking A gives null and clears _prev, so a third
            // click selects A again. Clicking empty space with nothing selected also gives null.
            if (rest == _prev)
            {
                rest = null;
            }
            _prev = rest;
            OnFinishedEvent?.Invoke(this, new FinishedEventArgs(rest));

            // Left and right clicks always count as handled, even when nothing is selected.
            return true;
        }

        private SheetFigureRest GetSheetFigureRestUnderCursor(MouseEventArgs e)
        {
            return _view.FindSheetFigureRest(e.Location);
        }

        public delegate void Finished(object sender, FinishedEventArgs e);

        public class FinishedEventArgs : EventArgs
        {
            public FinishedEventArgs(SheetFigureRest rest)
            {
                SelectedRest = rest;
            }

            public SheetFigureRest SelectedRest { get; private set; }
        }
    }
}

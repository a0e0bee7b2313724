/*
 * A mouse tool that selects nested parts and drops the selection onto a guillotine rest under the
 * cursor. A left press on a part edits the selection and starts a drag that records the model
 * point under the cursor. Each move while dragging refreshes the last point and raises the moving
 * event. Release then decides the outcome: over a part without Control held, it becomes a plain
 * single selection. Over a rest with something selected, it raises the finished event with the
 * selection and that rest, then clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelroLia.Nesting.Data;
using System.Windows.Forms;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo.LayoutControl
{
    class GuillotinePartsMoveTool
    {
        private ModelView _view;
        /// <summary>
        /// Set only by a left press on a part; HandleMouseMove and HandleMouseUp do nothing while
        /// it is false.
        /// </summary>
        private bool _dragging; // идет перетаскивание деталей
        private Point _firstDragPoint; // первая точка перемещения
        private Point _lastDragPoint; // последняя запомненная точка под курсором

        /// <summary>
        /// Static, so every instance of the tool shares one semi-transparent light blue brush.
        /// </summary>
        private static Brush _moveToolSelectionBrush = new SolidBrush(Color.FromArgb(200, 173, 216, 230));

        
        public delegate void FinishedHandler(object sender, MoveToolFinishedEventArgs e);
        /// <summary>
        /// Уникальное событие инструмента - будет вызвано при завершении перемещения детали
        /// </summary>
        public event FinishedHandler OnFinishedEvent;

        public delegate void MovingHandler(object sender, EventArgs e);
        /// <summary>
        /// Уникальное событие инструмента - будет вызвано при перемещении детали
        /// </summary>
        public event MovingHandler OnMovingEvent;

        /// <summary>
        /// PartsToMove is a list taken from the view's selection at release, and DestinationRest is
        /// the rest found under the cursor.
        /// </summary>
        public class MoveToolFinishedEventArgs : EventArgs
        {
            public MoveToolFinishedEventArgs(List<PartPosition> parts, SheetRest toRest)
            {
                PartsToMove = parts;
                DestinationRest = toRest;
            }

            public List<PartPosition> PartsToMove { get; private set; }
            public SheetRest DestinationRest { get; private set; }
        }

        public GuillotinePartsMoveTool(ModelView view)
        {
            _view = view ?? throw new ArgumentNullException("Must have view to attach to.", "view");
        }

        public bool HandleMouseDown(MouseEventArgs e)
        {
            PartPosition pos = GetPartPositionUnderCursor(e);
            // The empty-space case comes before the button check, so a press with any button on
            // empty space clears the selection, cancels a drag and still reports the event as
            // handled.
            if (pos is null)
            {
                _view.ResetSelection();

                _dragging = false;
                _firstDragPoint = null;
                _lastDragPoint = null;
                return true;
            }

            if (e.Button != MouseButtons.Left) return false; // реагирует только на левую кнопку мыши

            // Control.ModifierKeys reads the keyboard state when this runs, not when the mouse
            // event was raised.
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {
                if (_view.IsSelected(pos))
                {
                    _view.Unselect(pos);
                }
                else
                {
                    _view.Select(pos);
                }
            }
            else if (!_view.IsSelected(pos))
            {
                // Without Control, a press on an already selected part keeps the whole selection
                // so a group can be dragged; a press on an unselected part replaces it.
                _view.SelectOnlyOne(pos);
            }


            // The drag starts even when a Control press has just removed this part from the
            // selection.
            _dragging = true; // деталь под курсором есть, значит, мы можем запомнить всё, что понадобится для перетаскивания
            // Both points start at the same model point, so the recorded offset begins at zero.
            _firstDragPoint = _view.ViewPointToModelPoint(e.Location);
            _lastDragPoint = _view.ViewPointToModelPoint(e.Location);


            return true;
        }

        public bool HandleMouseMove(MouseEventArgs e)
        {
            if (!_dragging) return false; // реагирует только во время перетаскивания

            _lastDragPoint = _view.ViewPointToModelPoint(e.Location); // и запоминает точку под курсором

            // Raised on every move while dragging, with no minimum distance.
            OnMovingEvent?.Invoke(this, new EventArgs());
            return true;
        }

        public bool HandleMouseUp(MouseEventArgs e)
        {
            if (!_dragging) return false; // реагирует только во время перетаскивания

            // The button is not checked here, so releasing any button ends the drag.
            PartPosition ANYNONRESTPOSITIONTOGET = GetPartPositionUnderCursor(e);
            // Without Control, a release over a part never moves anything; that part alone becomes
            // selected.
            if (ANYNONRESTPOSITIONTOGET != null && !Control.ModifierKeys.HasFlag(Keys.Control))
            {
                _view.SelectOnlyOne(ANYNONRESTPOSITIONTOGET);
                _dragging = false;
                _firstDragPoint = null;
                _lastDragPoint = null;
                return true;
            }

            // The rest lookup takes the view coordinates of the release point.
            SheetRest r = _view.FindGuillotineRest(e.Location);
            if (r != null && !_view.IsSelectionEmpty())
            {
                _dragging = false;
                // ToList takes the selection before ResetSelection on the next line clears it in
                // the view.
                OnFinishedEvent?.Invoke(this, new MoveToolFinishedEventArgs(_view.GetSelection().ToList(), r));
                _view.ResetSelection();
                return true;
            }
            // A release over neither a part nor a rest, or with an empty selection, only ends the
            // drag and keeps the selection.
            _dragging = false;
            _firstDragPoint = null;
            _lastDragPoint = null;
            return true;
        }




        public void Draw(Graphics graphics)
        {
            // Only the argument is checked; this tool draws nothing.
            if (graphics is null) throw new ArgumentNullException("graphics", "Cannot draw without graphics!");
        }

        public bool HandleMouseClick(MouseEventArgs e)
        {
            // Clicks are never handled by this tool.
            return false;
        }

        private PartPosition GetPartPositionUnderCursor(MouseEventArgs e)
        {
            return _view.FindNestedPart(e.Location);
        }
    }
}

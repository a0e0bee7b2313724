using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using SelroLia.Nesting.Data;
using System.Drawing.Drawing2D;
using SelroLia.Nesting.Graphics;
using SelroLia.Nesting.GeometricTools;
using System.Windows.Forms;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo.LayoutControl
{
    /// <summary>
    /// Tool for dragging one shaped part. A press picks the part, a move shows where it would go
    /// plus red zones, and a release reports the old position with either the translated position
    /// or null.
    /// </summary>
    internal class FigurePartsMoveTool
    {
        private ModelView _view;

        public delegate void Started(object sender, EventArgs e);
        /// <summary>
        /// Уникальное событие инструмента - будет вызвано при начале перемещения детали
        /// </summary>
        public event Started OnStartedEvent;

        public delegate void Moving(object sender, EventArgs e);
        /// <summary>
        /// Уникальное событие инструмента - будет вызвано при перемещении детали
        /// </summary>
        public event Moving OnMovingEvent;

        public delegate void Finished(object sender, MoveToolFinishedEventArgs e);
        /// <summary>
        /// Уникальное событие инструмента - будет вызвано при завершении перемещения детали
        /// </summary>
        public event Finished OnFinishedEvent;

        /// <summary>
        /// Translucent hatch for the dragged contour, so the parts underneath stay visible while
        /// dragging.
        /// </summary>
        private readonly Brush _brush = new HatchBrush(HatchStyle.DiagonalCross, Color.FromArgb(63, Color.DarkBlue), Color.Transparent);
        private readonly Brush _transparentBrush = new SolidBrush(Color.Transparent);
        /// <summary>
        /// Red hatch for areas where the dragged contour overlaps other parts or leaves the sheets.
        /// Any such area blocks the move on release.
        /// </summary>
        private readonly Brush _redZoneBrush = new HatchBrush(HatchStyle.DiagonalCross, Color.Red, Color.Transparent);

        private bool _dragging; // идет перетаскивание детали
        private Point _firstDragPoint; // первая точка перемещения
        private Point _lastDragPoint; // последняя запомненная точка под курсором

        private PartPosition _partPos;
        private Profile _partProfile;
        private Rect _partProfileBoundRect;
        private Profile _cursorTempProfile;
        private Rect _cursorTempBoundRect;
        /// <summary>
        /// Model-space distance below which a drag counts as no movement, which absorbs rounding
        /// from the view-to-model conversion.
        /// </summary>
        private readonly double _moveEps = 0.001;
        private List<Profile> _redZones = new List<Profile>();

        public FigurePartsMoveTool(ModelView view)
        {
            _view = view ?? throw new ArgumentNullException("Must have view to attach to.", "view");
        }


        public bool HandleMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return false; // реагирует только на левую кнопку мыши

            PartPosition pos = GetPartPositionUnderCursor(e);

            // Drops the cache entry of the previous temporary contour before a new one is made, so
            // stale contours do not build up in the cache.
            ClipperProfileCache.Remove(new[] { _cursorTempProfile });
            _cursorTempProfile = null;
            _cursorTempBoundRect = null;
            _redZones.Clear();

            if (pos is null) // сбрасываем выделение, если мышь не попадает ни в какую деталь
            {
                _view.ResetSelection();

                _dragging = false;
                _firstDragPoint = null;
                _lastDragPoint = null;

                _partPos = null;
                _partProfileBoundRect = null;

                return false;
            }

            _view.Select(pos);

            _dragging = true; // деталь под курсором есть, значит, мы можем запомнить всё, что понадобится для перетаскивания
            _firstDragPoint = _view.ViewPointToModelPoint(e.Location);
            _lastDragPoint = _view.ViewPointToModelPoint(e.Location);
            _partPos = pos;
            _partProfile = _view.GetVisibleProfile(_partPos);
            _partProfileBoundRect = _partProfile.GetBoundingRectangle();
            OnStartedEvent?.Invoke(this, new EventArgs());

            // The temporary contour starts as a copy at the part's own place, so red zones show
            // even before the mouse moves.
            _cursorTempProfile = _partProfile.Clone(true);
            _cursorTempBoundRect = _partProfileBoundRect;
            // The part's own profile is passed along, so it is not counted as overlapping itself.
            _redZones = _view.GetIntersectionsWithPartPositions(_cursorTempProfile, _cursorTempBoundRect, _partProfile).ToList();
            _redZones.AddRange(_view.GetDifferenceWithSheets(_cursorTempProfile, _cursorTempBoundRect));
            // The temporary contour has already been used for the clipping queries, so its cache
            // entry is removed right away.
            ClipperProfileCache.Remove(new[] { _cursorTempProfile });
            return true;
        }

        public bool HandleMouseMove(MouseEventArgs e)
        {
            if (!_dragging) return false; // реагирует только во время перетаскивания

            _lastDragPoint = _view.ViewPointToModelPoint(e.Location); // и запоминает точку под курсором для рисования с учетом возможных пересечений деталей

            // The offset is always measured from the press point, not from the last move, so small
            // steps cannot add up rounding error.
            Point drag = _lastDragPoint - _firstDragPoint;
            // When the offset is below the threshold, the previous contour and red zones are kept
            // unchanged.
            if (drag.GetMagnitude() < _moveEps) return false; // и реагирует только если реально сдвинулась (из-за точности)

            // A fresh copy is made from the original profile at each move. The bounding rectangle
            // is shifted by the same offset, so it is not recomputed.
            _cursorTempProfile = _partProfile.CopyAt(Transformation.TranslationPoint(drag), true);
            _cursorTempBoundRect = Rect.MoveBy(_partProfileBoundRect, drag);
            _redZones = _view.GetIntersectionsWithPartPositions(_cursorTempProfile, _cursorTempBoundRect, _partProfile).ToList();
            // The box of the part's own place picks only its own sheet: the move keeps the part's
            // sheet, so landing on another sheet is a red zone too.
            _redZones.AddRange(_view.GetDifferenceWithSheets(_cursorTempProfile, _partProfileBoundRect));
            ClipperProfileCache.Remove(new[] { _cursorTempProfile });
            OnMovingEvent?.Invoke(this, new EventArgs());
            return true;
        }

        public bool HandleMouseUp(MouseEventArgs e)
        {
            // Selection is cleared on any release, even when no drag is in progress or another
            // button was released.
            _view.ResetSelection(); // снимаем выделение детали

            if (!_dragging) return false; // реагирует только во время перетаскивания
            if (e.Button != MouseButtons.Left) return false; // реагирует только на левую кнопку мыши

            Point drag = _lastDragPoint - _firstDragPoint;
            // A new position is reported only when there are no red zones and the part really
            // moved. Otherwise New is null, which tells the handler to keep the old position.
            if ((_redZones is null || _redZones.Count == 0) && drag.GetMagnitude() > _moveEps)
            {
                OnFinishedEvent?.Invoke(this, new MoveToolFinishedEventArgs(_partPos,
                    PartPosition.CreateFigurePartPositionWithTranslation(_partPos, drag)));
            }
            else
            {
                OnFinishedEvent?.Invoke(this, new MoveToolFinishedEventArgs(_partPos, null));
            }
            // reset
            _dragging = false;
            _firstDragPoint = null;
            _lastDragPoint = null;

            _partPos = null;
            ClipperProfileCache.Remove(new[] { _cursorTempProfile });
            _cursorTempProfile = null;
            _cursorTempBoundRect = null;
            _partProfileBoundRect = null;
            _redZones.Clear();
            return true;
        }

        public void Draw(Graphics graphics)
        {
            if (graphics is null) throw new ArgumentNullException("graphics", "Cannot draw without graphics!");
            if (!_dragging) return;

            // Both points are set together on press, so this only guards against drawing after a
            // partial reset.
            if (_firstDragPoint != null && _lastDragPoint != null)
            {
                ModelCanvas canvas = _view.GetCanvas(graphics);

                // временный контур
                canvas.DrawProfile(_cursorTempProfile, Color.FromArgb(63, Color.DarkBlue), _brush, 2);

                // пересечения
                foreach (var p in _redZones)
                {
                    canvas.DrawProfile(p, Color.Red, _redZoneBrush, 2f);
                }
            }
        }

        /// <summary>
        /// New is null when the move is rejected or too small.
        /// </summary>
        public class MoveToolFinishedEventArgs : EventArgs
        {
            public MoveToolFinishedEventArgs(PartPosition oldPartPosition, PartPosition newPartPosition)
            {
                Old = oldPartPosition;
                New = newPartPosition;
            }

            public PartPosition Old { get; private set; }
            public PartPosition New { get; private set; }
        }

        private PartPosition GetPartPositionUnderCursor(MouseEventArgs e)
        {
            return _view.FindNestedPart(e.Location);          
        }

        internal bool IsActive() => _dragging;
    }
}

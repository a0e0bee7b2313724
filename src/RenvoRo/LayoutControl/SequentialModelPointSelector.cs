/*
 * Collects an ordered list of model points from mouse input on a ModelView. Mouse moves update a
 * hover point, left clicks commit it, right clicks take back the last committed point, and a left
 * double click commits the clicked spot and ends input. Input ends when a subclass's
 * DoCheckFinished accepts the point, when the optional point limit is reached, or on a right click
 * with nothing committed. Ending calls OnFinishInput and then clears all state, so subclasses must
 * read the points inside OnFinishInput. While moving, the hover point can snap to one of the
 * configured directions from the last committed point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo.LayoutControl
{
    internal class SequentialModelPointSelector
    {
        /// <summary>
        /// -1 means no limit: the list count never equals it, so the limit check in
        /// HandleMouseClick never ends input.
        /// </summary>
        private int _maxPointCount = -1;
        private List<Point> _input = new List<Point>();

        /// <summary>
        /// Hover point. It is null until the first mouse move and again after each reset.
        /// </summary>
        private Point _uncommitedPoint;

        private bool _inputFinished;

        private readonly ModelView _view;

        public SequentialModelPointSelector(ModelView view)
        {
            _view = view;
        }
        public SequentialModelPointSelector(ModelView view, int maxPointCount) : this(view)
        {
            _maxPointCount = maxPointCount;
            _input.Capacity = _maxPointCount;
        }

        /// <summary>
        /// Called after every finish, so each new input starts with no points and no snap.
        /// </summary>
        private void Reset()
        {
            _input.Clear();
            _uncommitedPoint = null;
            _inputFinished = false;
            AttachedToDirection = false;
        }

        public bool HandleMouseMove(MouseEventArgs e)
        {
            if (!IsInputFinished())
            {
                // Cleared on every move, so the flag reflects only the current cursor position.
                AttachedToDirection = false;

                if (IsInputEmpty())
                {
                    // With nothing committed there is no reference point, so the hover point
                    // follows the cursor without snapping.
                    _uncommitedPoint = View.ViewPointToModelPoint(e.Location);
                }
                else
                {
                    Point curPoint = View.ViewPointToModelPoint(e.Location);
                    Point lastPoint = _input[_input.Count - 1];

                    Point dir = curPoint - lastPoint;
                    dir.PhaseDeg();
                    // mag is the cursor's distance from the last committed point; each candidate
                    // keeps that distance and changes only the direction.
                    double mag = dir.GetMagnitude();

                    // check directions
                    foreach (int angle in AttachmentDirectionsDeg)
                    {
                        Point t = lastPoint + mag * Point.DirDeg(angle);
                        // The tolerance is given in view units and converted at the current zoom,
                        // so snapping covers the same screen distance at any zoom.
                        if (Point.DistanceBetween(t, curPoint) < _view.ViewDistanceToModelDistance(AttachmentTolerance))
                        {
                            curPoint = t;
                            AttachedToDirection = true;
                            break;
                        }
                    }

                    _uncommitedPoint = curPoint;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when the click was used. A left click first checks whether the hover point
        /// ends input, so a finishing click is not added as a point. A left click before any mouse
        /// move commits nothing, because the hover point is still null.
        /// </summary>
        public bool HandleMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!IsInputFinished())
                {
                    // CheckFinished is false while nothing is committed, so the first left click
                    // always commits a point.
                    if (CheckFinished(_input, _uncommitedPoint))
                    {
                        FinishInput();
                    }
                    else if (_uncommitedPoint != null)
                    {
                        _input.Add(_uncommitedPoint);
                        // The point that reaches the limit is committed before finishing. With a
                        // limit of 2, the second click adds the second point and OnFinishInput
                        // sees both.
                        if (_maxPointCount == _input.Count)
                        {
                            FinishInput();
                        }
                    }
                    return true;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (IsInputEmpty())
                {
                    // Ending with no points still calls OnFinishInput. The method then returns
                    // false, so the caller may handle the right click as well.
                    FinishInput();
                }
                else
                {
                    UncommitPoint();
                    return true;
                }
            }
            return false;
        }
        public bool HandleMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!IsInputFinished())
                {
                    // Uses the raw cursor location rather than the snapped hover point.
                    CommitPointAndFinish(View.ViewPointToModelPoint(e.Location));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null point, or a point that the finish check accepts, ends input without being added.
        /// Any other point is committed and then ends input.
        /// </summary>
        private void CommitPointAndFinish(Point point)
        {
            if (point == null)
            {
                FinishInput();
                return;
            }

            if (CheckFinished(_input, point))
            {
                FinishInput();
                return;
            }

            // commit
            _uncommitedPoint = point;
            _input.Add(_uncommitedPoint);

            // finish
            FinishInput();
        }

        /// <summary>
        /// The emptiness guard lets DoCheckFinished overrides assume that at least one point is
        /// committed.
        /// </summary>
        private bool CheckFinished(List<Point> input, Point point)
        {
            // check if finished
            return !IsInputEmpty() && DoCheckFinished(input, point);
        }

        /// <summary>
        /// By default no position ends input; only the limit, a double click or a right click on
        /// empty input do.
        /// </summary>
        protected virtual bool DoCheckFinished(List<Point> input, Point point)
        {
            return false;
        }

        /// <summary>
        /// The removed point becomes the hover point until the next mouse move replaces it. With
        /// nothing committed, the hover point is left as it is.
        /// </summary>
        private void UncommitPoint()
        {
            if (_input.Count != 0)
            {
                _uncommitedPoint = _input[_input.Count - 1];
                _input.RemoveAt(_input.Count - 1);
            }

            if (IsInputFinished())
            {
                UnfinishInput();
            }
        }

        private void UnfinishInput()
        {
            _inputFinished = false;
        }

        /// <summary>
        /// The order matters: resetting first would give OnFinishInput an empty list.
        /// </summary>
        private void FinishInput()
        {
            OnFinishInput();
            Reset();
        }

        protected virtual void OnFinishInput()
        {
        }

        public bool IsInputFinished()
        {
            return _inputFinished;
        }
        public bool IsInputEmpty()
        {
            return _input.Count == 0;
        }

        public int InputSize()
        {
            return _input.Count;
        }

        public Point GetUncommitedPoint()
        {
            return _uncommitedPoint;
        }

        public Point GetLastCommitedPoint()
        {
            if (_input.Count == 0)
            {
                return null;
            }

            return _input.Last();
        }

        public Point GetFirstPoint()
        {
            if (_input.Count == 0)
            {
                return null;
            }
            return _input.First();
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller that keeps it will see it emptied at the
        /// next reset.
        /// </summary>
        public IEnumerable<Point> GetCommitedInput()
        {
            return _input;
        }

        /// <summary>
        /// Lazily yields the committed points and then the hover point, if there is one, so each
        /// enumeration reflects the state at that moment.
        /// </summary>
        public IEnumerable<Point> GetUncommitedInput()
        {
            foreach (var point in _input)
            {
                yield return point;
            }

            if (_uncommitedPoint != null)
            {
                yield return _uncommitedPoint;
            }
        }

        public virtual void Draw(Graphics g)
        {
        }

        public bool AttachedToDirection { get; private set; }

        public List<int> AttachmentDirectionsDeg { protected get; set; }
        public double AttachmentTolerance { protected get; set; }

        protected ModelView View => _view;
    }
}

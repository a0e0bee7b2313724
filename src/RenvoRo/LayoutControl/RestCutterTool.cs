/*
 * Lets the user draw an open polyline on the model view and thickens it into a cutter profile of
 * fixed width. When input ends, it finds the visible figure rest profiles that this profile
 * intersects and raises OnFinishedEvent with the committed points, the profile and those rests.
 * Click handling comes from the base point selector, which asks DoCheckFinished whether a click
 * ends input and calls OnFinishInput before clearing its state. Drawing is handed to the view's
 * canvas, which reads the colors, radius and border width exposed here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;
using Point = SelroLia.Nesting.Data.Point;

namespace RenvoRo.LayoutControl
{
    internal class RestCutterTool : SequentialModelPointSelector
    {
        private readonly float _cursorRadius = 4;
        private readonly Color _cursorColor = Color.Gray;
        private readonly Color _verticesColor = Color.DarkGray;
        private readonly Color _touchingCursorColor = Color.Red;

        private readonly Color _borderColor = Color.DarkGray;
        private readonly Color _editingFillColor = Color.FromArgb(127, 211, 211, 211); // light gray
        private readonly Color _finishedFillColor = Color.FromArgb(127 + 48, 169, 169, 169); // dark gray, 127+48 alpha

        private readonly float _borderWidth = 0.4f;

        private readonly double _minimalWidth = 0.001;

        private readonly double _width;

        public event Finished OnFinishedEvent;

        public RestCutterTool(ModelView view, int maxPointsCount, double width) : base(view, maxPointsCount)
        {
            _width = width;
        }
        public RestCutterTool(ModelView view, double width) : base(view)
        {
            _width = width;
        }

        /// <summary>
        /// A click ends input when it lands within the cursor radius of the last committed point,
        /// so clicking the last vertex again finishes the cut. The 4-unit view radius is converted
        /// to model distance at the current zoom. The base only calls this when at least one point
        /// is committed, so Last() has an element.
        /// </summary>
        protected override bool DoCheckFinished(List<Point> input, Point point)
        {
            return Point.AreNear(input.Last(), point, View.ViewDistanceToModelDistance(_cursorRadius));
        }

        public override void Draw(Graphics g)
        {
            // When the view gives no canvas, nothing is drawn.
            var canv = View.GetCanvas(g);
            canv?.DrawRestCutter(this);
        }

        /// <summary>
        /// Runs before the base clears its state, so the points are still available here. The
        /// profile includes the current hover point, while the event carries only the committed
        /// points. ToList gives the event its own list, which survives the clearing that follows.
        /// </summary>
        protected override void OnFinishInput()
        {
            Profile profile = GetProfile();
            var rests = BooleanOperation.FilterByIntersection(View.VisibleFigureRestProfiles, profile).ToList();
            OnFinishedEvent?.Invoke(this, new FinishedEventArgs(GetCommitedInput().ToList(), profile, rests));
        }

        public Profile GetProfile()
        {
            // Thickens the committed points plus the hover point by CutterWidth, so the profile
            // follows the cursor while drawing.
            return ProfileTools.CreateThickProfileFromUnclosedPolyline(GetUncommitedInput().ToArray(), CutterWidth);
        }

        public delegate void Finished(object sender, FinishedEventArgs e);

        public class FinishedEventArgs : EventArgs
        {
            public FinishedEventArgs(IEnumerable<Point> selected, Profile profile, List<Profile> affectedRestProfiles)
            {
                SelectedPoints = selected;
                ToolProfile = profile;
                AffectedVisibleProfiles = affectedRestProfiles;
            }

            public IEnumerable<Point> SelectedPoints { get; private set; }
            public List<Profile> AffectedVisibleProfiles { get; private set; }
            public Profile ToolProfile { get; private set; }
        }

        public float CursorRadius => _cursorRadius;

        public Color VerticesColor => _verticesColor;
        public Color TouchingCursorColor => _touchingCursorColor;
        public Color CursorColor => _cursorColor;
        public Color BorderColor => _borderColor;
        /// <summary>
        /// Changes with zoom: the same 4 view units cover more model distance when zoomed out.
        /// </summary>
        public double ModelCursorRadius => View.ViewDistanceToModelDistance(CursorRadius);

        public Color FinishedFillColor => _finishedFillColor;
        public Color EditingFillColor => _editingFillColor;
        public float BorderWidth => _borderWidth;

        /// <summary>
        /// Non-positive widths fall back to the minimum, so a width of 0 or -2 gives 0.001, while 3
        /// stays 3.
        /// </summary>
        public double CutterWidth => _width > 0 ? _width : _minimalWidth;
    }
}

/*
 * On each mouse move, finds what lies under the cursor and reports a text description through
 * OnFinishedEvent. It checks in priority order: a nested part, then a rest matching the model's
 * nesting type (only when the view draws rests), then a defect (only in guillotine mode). The
 * event fires only when something is found and it differs from the last reported object, so
 * hovering over one object raises it once and empty areas raise nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelroLia.Nesting.Data;
using Point = System.Drawing.Point;

namespace RenvoRo.LayoutControl
{
    internal class WhatIsItTool
    {
        private readonly ModelView _view;
        private readonly bool _filterBusinessWaste = true;

        /// <summary>
        /// Not cleared when the cursor leaves an object. Moving from A to empty space and back to A
        /// does not raise the event again; moving to another object B and back does.
        /// </summary>
        private object _prevObject;

        public event Finished OnFinishedEvent;

        public WhatIsItTool(ModelView view)
        {
            _view = view ?? throw new ArgumentNullException("view", "Cannot work without view.");
        }

        public bool HandleMouseMove(MouseEventArgs e)
        {
            string text = "";
            object entry = null;

            // where is the cursor
            PartPosition part = _view.FindNestedPart(e.Location);
            if (part != null)
            {
                text = part.ToString();
                entry = part;
            }

            // Rests are looked at only when no part is under the cursor, so a part always wins
            // over a rest.
            if (entry == null && _view.DrawRests)
            {
                // find rests
                var res = FindRest(e.Location);
                entry = res.Item1;
                text = res.Item2;
            }

            if (entry == null) // part+rest checked
            {
                if(_view.ModelType == ProjectNestingType.GuillotineCutting)
                {
                    Defect defect = _view.FindDefect(e.Location);
                    if (defect != null)
                    {
                        text = defect.ToString();
                        entry = defect;
                    }
                }
            }
            
            // Compares objects by reference, because both sides are typed as object.
            bool needsUpdate = entry != null && entry != _prevObject;
            if (needsUpdate)
            {
                _prevObject = entry;
                OnFinishedEvent?.Invoke(this, new WhatIsItToolFinishedArgs(text));
            }

            // Always returns false, so other handlers still receive the move.
            return false;
        }

        /// <summary>
        /// Returns (null, "") when nothing is found, when the rest is not business waste, or for
        /// any nesting type not listed.
        /// </summary>
        private Tuple<object, string> FindRest(Point point)
        {
            string text = "";
            object entry = null;
            switch (_view.ModelType)
            {
                case ProjectNestingType.FigureCutting:
                {
                    SheetFigureRest nesting = _view.FindSheetFigureRest(point);
                    if (nesting != null)
                    {
                        // The filter flag is always true, so only rests marked BusinessWaste are
                        // reported.
                        if (!_filterBusinessWaste || nesting.BusinessWaste)
                        {
                            text = nesting.ToString();
                            entry = nesting;
                        }
                    }
                    break;
                }
                case ProjectNestingType.GuillotineCutting:
                {
                    SheetRest res = _view.FindGuillotineRest(point);
                    if (res != null)
                    {
                        if (!_filterBusinessWaste || res.BusinessWaste)
                        {
                            // Guillotine rests show their full size as formatted by its ToString,
                            // while linear rests show only the width, for example "L=1200".
                            text = $"{res.GetSize()}";
                            entry = res;
                        }
                    }
                    break;
                }
                case ProjectNestingType.LinearCutting:
                {
                    // Linear cutting uses the same rest lookup as guillotine cutting; only the
                    // text differs.
                    SheetRest res = _view.FindGuillotineRest(point);
                    if (res != null)
                    {
                        if (!_filterBusinessWaste || res.BusinessWaste)
                        {
                            text = $"L={res.GetSize().Width}";
                            entry = res;
                        }
                    }
                    break;
                }
            }

            return Tuple.Create(entry, text);
        }

        public delegate void Finished(object sender, WhatIsItToolFinishedArgs e);

        public class WhatIsItToolFinishedArgs : EventArgs
        {
            public WhatIsItToolFinishedArgs(string info)
            {
                Info = info;
            }

            public string Info { get; private set; }
        }
    }
}

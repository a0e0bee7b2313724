using System;
using System.Collections.Generic;

namespace SelroLia.Nesting.Core
{
    /// <summary>
    /// Tells subscribers what was changed on a layout.
    /// </summary>
    public class LayoutChangedEventArg : EventArgs
    {
        public enum ChangeType
        {
            /// <summary>
            /// Parts were moved, so intersections and rests may have changed.
            /// </summary>
            Parts
        }

        public LayoutChangedEventArg(params ChangeType[] changes)
        {
            Changes = changes;
        }

        public IEnumerable<ChangeType> Changes { get; private set; }
    }
}

/*
 * A list of PartItem entries that also holds a group size and a turn flag; both are fixed by the
 * constructor and only readable later.
 */
using System.Collections.Generic;

using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;

namespace SelroLia.Nesting.Core
{
    class PartItemGroup : List<PartItem>
    {
        private Size _size;
        private bool _disableTurn;

        public bool DisableTurn => _disableTurn;

        public Size GroupSize
        {
            get
            {
                return _size;
            }
        }

        public PartItemGroup(Size size, bool disableTurn)
        {
            _size = size;
            _disableTurn = disableTurn;
        }
    }
}

/*
 * Declares a private point lookup that returns 0 and two constructors, one taking profiles and one
 * taking profile–integer pairs, which store nothing.
 */
using System;
using System.Collections.Generic;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.GeometricTools {
    public class GeometricalInfoTree {
        int FindProfile(Point location) {
            return 0;
        }

        public GeometricalInfoTree(List<Profile> profiles) {
        }

        public GeometricalInfoTree(List<Tuple<Profile, int>> taggedProfile) {
        }
    }
}

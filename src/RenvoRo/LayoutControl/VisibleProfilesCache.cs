/*
 * Precomputes, for a set of sheet placements, the model-positioned outlines of each sheet, nested
 * part, figure rest and guillotine rest, so the view can draw them and hit-test them. Each sheet,
 * part and figure rest is indexed both by its source object and by its bounding rectangle. Point
 * lookups first keep only the rectangles containing the point, then run an exact containment test
 * on the profile. A reverse map from each moved figure-rest profile to its source rest and
 * translation lets callers recover the original from a profile. Everything is filled in the
 * constructor, and nothing here updates it afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;
using SelroLia.Nesting.GeometricTools;

namespace RenvoRo.LayoutControl
{
    internal class VisibleProfilesCache
    {
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so placements, parts, rests and bounding
        /// rectangles (as Rect compares them) must each be distinct across all placements.
        /// </summary>
        private Dictionary<SheetLayoutPlacement, Profile> _sheetProfiles = new Dictionary<SheetLayoutPlacement, Profile>();
        private Dictionary<Rect, SheetLayoutPlacement> _sheetBoundBoxes = new Dictionary<Rect, SheetLayoutPlacement>();

        private Dictionary<PartPosition, Profile> _partProfiles = new Dictionary<PartPosition, Profile>();
        private Dictionary<Rect, PartPosition> _partBoundBoxes = new Dictionary<Rect, PartPosition>();

        private Dictionary<SheetFigureRest, Profile> _figureRestProfiles = new Dictionary<SheetFigureRest, Profile>();
        /// <summary>
        /// Keyed by the moved profile copies, not by the rests' own profiles.
        /// </summary>
        private Dictionary<Profile, Tuple<SheetFigureRest, Transformation>> _rev_figureRestProfiles = new Dictionary<Profile, Tuple<SheetFigureRest, Transformation>>();

        private Dictionary<Rect, SheetFigureRest> _figureRestBoxes = new Dictionary<Rect, SheetFigureRest>();

        /// <summary>
        /// Holds each guillotine rest's rectangle moved into model position.
        /// </summary>
        private Dictionary<SheetRest, Rect> _guilRestProfiles = new Dictionary<SheetRest, Rect>();

        public VisibleProfilesCache(List<SheetLayoutPlacement> placements, bool isGuillotineMode)
        {
            // A null or empty list throws. Null entries inside a non-empty list are skipped below.
            if (placements == null || placements.Count == 0)
            {
                throw new ArgumentException("placements", "No placements.");
            }

            // clear all
            _sheetProfiles.Clear();
            _sheetBoundBoxes.Clear();
            _partProfiles.Clear();
            _guilRestProfiles.Clear();

            _figureRestProfiles.Clear();
            _rev_figureRestProfiles.Clear();

            _partBoundBoxes.Clear();

            _figureRestBoxes.Clear();
            
            // for every placement
            foreach (SheetLayoutPlacement placement in placements)
            {
                if (placement == null)
                {
                    continue;
                }

                // Shift from the layout's own sheet corner to the placement position. With the
                // sheet corner at (10,20) and the placement at (1000,0), the move is (990,-20).
                var moveVector = (placement.SheetLeftBottomPosition - placement.Layout.SheetBoundRect.LeftBottom);

                // sheet profile
                Profile sheetProfile = placement.Layout.Sheet.GetProfile().CopyAt(Transformation.TranslationPoint(moveVector), true);
                _sheetProfiles.Add(placement, sheetProfile);
                _sheetBoundBoxes.Add(sheetProfile.GetBoundingRectangle(), placement);

                // part profiles
                foreach (PartPosition part in placement.Layout.PartPositions)
                {
                    if (part == null)
                    {
                        continue;
                    }
                    // Parts are positioned from the placement position itself, not from
                    // moveVector, and their outline depends on guillotine mode.
                    Profile profile = part.ProfileAtPosition(placement.SheetLeftBottomPosition, isGuillotineMode, copyProfile: true);
                    _partProfiles.Add(part, profile);
                    _partBoundBoxes.Add(profile.GetBoundingRectangle(), part);
                }

                // figure rest profiles
                if (placement.Layout.FigureRests != null)
                {
                    foreach (var rest in placement.Layout.FigureRests)
                    {
                        // Same translation as moveVector. It is stored with each profile so the
                        // original rest and its offset can be recovered later.
                        Transformation t = Transformation.TranslationPoint(placement.SheetLeftBottomPosition - placement.Layout.SheetBoundRect.LeftBottom);
                        Profile profile = rest.RestProfile.CopyAt(t, true);
                        _figureRestProfiles.Add(rest, profile);
                        _rev_figureRestProfiles.Add(profile, Tuple.Create(rest, t));
                        _figureRestBoxes.Add(profile.GetBoundingRectangle(), rest);
                    }
                }

                // guillotine remainders
                if (placement.Layout.Rests != null)
                {
                    foreach (var rest in placement.Layout.Rests)
                    {
                        // Rests are moved by the placement position itself rather than by
                        // moveVector.
                        _guilRestProfiles.Add(rest, Rect.MoveBy(rest.Rectangle, placement.SheetLeftBottomPosition));
                    }
                }
            }
        }

        /// <summary>
        /// Lookups by object or by rectangle return null when the key is unknown.
        /// </summary>
        public Profile GetSheetProfile(SheetLayoutPlacement placement)
        {
            if (_sheetProfiles.ContainsKey(placement))
            {
                return _sheetProfiles[placement];
            }
            return null;
        }
        public Profile GetPartProfile(PartPosition pos)
        {
            if (_partProfiles.ContainsKey(pos))
            {
                return _partProfiles[pos];
            }
            return null;
        }
        public Profile GetPartProfile(Rect boundRect)
        {
            if (_partBoundBoxes.ContainsKey(boundRect))
            {
                return GetPartProfile(_partBoundBoxes[boundRect]);
            }
            return null;
        }
        /// <summary>
        /// Two steps: the rectangle gives the placement, and the placement gives the profile.
        /// </summary>
        public Profile GetSheetProfile(Rect boundRect)
        {
            if (_sheetBoundBoxes.ContainsKey(boundRect))
            {
                var placement = _sheetBoundBoxes[boundRect];
                if (_sheetProfiles.ContainsKey(placement))
                {
                    return _sheetProfiles[placement];
                }
            }
            return null;
        }

        public Profile GetFigureRestProfile(SheetFigureRest rest)
        {
            if (_figureRestProfiles.ContainsKey(rest))
            {
                return _figureRestProfiles[rest];
            }
            return null;
        }
        public Profile GetFigureRestProfile(Rect boundRect)
        {
            if (_figureRestBoxes.ContainsKey(boundRect))
            {
                return GetFigureRestProfile(_figureRestBoxes[boundRect]);
            }
            return null;
        }

        public Rect GetGuillotineRestProfile(SheetRest rest)
        {
            if (_guilRestProfiles.ContainsKey(rest))
            {
                return _guilRestProfiles[rest];
            }
            return null;
        }

        /// <summary>
        /// These properties expose live dictionary collections, not snapshots.
        /// </summary>
        public IEnumerable<Profile> FigureRestsProfiles { get { return _figureRestProfiles.Values; } }

        public IEnumerable<Rect> FigureRestsBoundBoxes { get { return _figureRestBoxes.Keys; } }

        public IEnumerable<Profile> PartPositionsProfiles { get { return _partProfiles.Values; } }

        public IEnumerable<Rect> PartPositionsBoundBoxes { get { return _partBoundBoxes.Keys; } }

        public IEnumerable<Rect> SheetPlacementsBoundBoxes { get { return _sheetBoundBoxes.Keys; } }

        /// <summary>
        /// Matches only the stored moved profiles, such as those from FigureRestsProfiles or
        /// GetFigureRestProfile, under Profile's equality. The profile of the rest itself finds
        /// nothing.
        /// </summary>
        public Tuple<SheetFigureRest, Transformation> GetOriginalSheetFigureRest(Profile profile)
        {
            if (profile == null || !_rev_figureRestProfiles.ContainsKey(profile))
            {
                return null;
            }
            return _rev_figureRestProfiles[profile];
        }

        /// <summary>
        /// Returns the first part whose bounding box and outline both contain the point. Where
        /// parts overlap, dictionary enumeration order decides which is returned.
        /// </summary>
        public PartPosition FindPartPosition(Point point)
        {
            if (point == null)
            {
                return null;
            }

            // The rectangle test rejects most parts cheaply before the exact profile test.
            foreach (var box in _partBoundBoxes.Keys.Where(x => x.Contains(point)))
            {
                // get part
                var partPos = _partBoundBoxes[box];
                // check contain
                if (ProfileTools.CheckIfContains(_partProfiles[partPos], point))
                {
                    return partPos;
                }
            }

            return null;
        }

        /// <summary>
        /// Same two-stage test as FindPartPosition, applied to figure rests.
        /// </summary>
        public SheetFigureRest FindSheetFigureRest(Point point)
        {
            if (point == null)
            {
                return null;
            }

            foreach (var box in _figureRestBoxes.Keys.Where(x => x.Contains(point)))
            {
                // get rest
                var sheetFigureRest = _figureRestBoxes[box];
                // check contain
                if (ProfileTools.CheckIfContains(_figureRestProfiles[sheetFigureRest], point))
                {
                    return sheetFigureRest;
                }
            }

            return null;
        }
    }
}

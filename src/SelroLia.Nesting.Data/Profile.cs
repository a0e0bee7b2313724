using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace SelroLia.Nesting.Data
{
    /// <summary>
    /// Outline of a part or a sheet: outer contours run counterclockwise, holes clockwise. Area is
    /// kept as given, not recomputed from the contours.
    /// </summary>
    [Serializable]
    public class Profile
    {
        /// <summary>
        /// Identity under which the Clipper polygons of a profile are cached. A copy made by CopyAt
        /// keeps its parent's Id and transformations, so a translated copy reuses the parent's
        /// polygons.
        /// </summary>
        public class CacheInfo
        {
            private static uint _lastId;

            public CacheInfo(uint? parentId, List<Transformation> transformations)
            {
                Id = ++_lastId;
                ParentId = parentId;
                Transformations = transformations;
            }

            public uint Id { get; private set; }
            public uint? ParentId { get; private set; }
            public List<Transformation> Transformations { get; private set; }
        }

        public Profile()
        {
            Contours = new List<Contour>();
        }

        /// <summary>
        /// With cached set the profile gets its own Clipper cache identity; without it the polygons
        /// are converted on each use.
        /// </summary>
        public Profile(bool cached)
            : this()
        {
            if (cached)
                ClipperCacheInfo = new CacheInfo(null, new List<Transformation>());
        }

        public Profile(double area, bool cached = false)
            : this(cached)
        {
            Area = area;
        }

        public List<Contour> Contours { get; set; }

        public double Area { get; set; }

        [XmlIgnore]
        public CacheInfo ClipperCacheInfo { get; set; }

        public void AddContour(Contour contour)
        {
            Contours.Add(contour);
        }

        public bool Empty()
        {
            return Contours.Count == 0;
        }

        public int GetHolesNumber()
        {
            return Contours.Count(c => c.Orientation == Contour.OrientationType.Clockwise);
        }

        public int GetElementsCount()
        {
            return Contours.Sum(c => c.GetElementsCount());
        }

        public Rect GetBoundingRectangle()
        {
            Rect res = null;
            foreach (var contour in Contours)
                res = Rect.Merge(res, contour.GetBoundingRectangle());
            return res ?? new Rect();
        }

        public Size GetSize()
        {
            return GetBoundingRectangle().GetSize();
        }

        /// <summary>
        /// Contours are copied; a cached clone reuses this profile's polygons.
        /// </summary>
        public Profile Clone(bool cached)
        {
            var res = new Profile(Area) { Contours = Contours.Select(c => c.Clone()).ToList() };
            if (cached)
                res.ClipperCacheInfo = ChildCacheInfo(null);
            return res;
        }

        public Profile CopyAt(Transformation tr, bool cached)
        {
            double scale = tr.GetScale();
            var res = new Profile(Area * scale * scale) { Contours = Contours.Select(c => c.CopyAt(tr)).ToList() };
            if (cached)
                res.ClipperCacheInfo = ChildCacheInfo(tr);
            return res;
        }

        private CacheInfo ChildCacheInfo(Transformation tr)
        {
            var transformations = ClipperCacheInfo == null ? new List<Transformation>() : new List<Transformation>(ClipperCacheInfo.Transformations);
            if (tr != null)
                transformations.Add(tr);
            return new CacheInfo(ClipperCacheInfo?.Id, transformations);
        }

        /// <summary>
        /// The contours with arcs split for the AnyShape engine.
        /// </summary>
        public Profile FixProfileForAnyShape()
        {
            return new Profile(Area) { Contours = Contours.Select(c => c.FixContourForAnyShape()).ToList() };
        }

        public bool SaveToFile(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Create))
                    new XmlSerializer(typeof(Profile)).Serialize(stream, this);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Profile LoadFromFile(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    return new XmlSerializer(typeof(Profile)).Deserialize(stream) as Profile;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Profile CreateRectProfile(double width, double height)
        {
            var res = new Profile(width * height, true);
            res.AddContour(new RectangularContour(width, height) { Orientation = Contour.OrientationType.Counterclockwise });
            return res;
        }

        public static Profile CreateRectProfile(Rect rect)
        {
            return CreateRectProfile(rect.Width, rect.Height).CopyAt(Transformation.TranslationPoint(rect.LeftBottom), true);
        }

        /// <summary>
        /// A bar of the given length, drawn with the default visible width.
        /// </summary>
        public static Profile CreateLinearProfile(double length)
        {
            return CreateRectProfile(length, 10);
        }

        /// <summary>
        /// Equal when the contours match pairwise, in order, within eps.
        /// </summary>
        public static bool CompareProfiles(Profile p1, Profile p2, double eps)
        {
            if (p1 == null || p2 == null || p1.Contours.Count != p2.Contours.Count)
                return false;
            for (int i = 0; i < p1.Contours.Count; i++)
            {
                Contour c1 = p1.Contours[i], c2 = p2.Contours[i];
                if (c1 is FigureContour f1 && c2 is FigureContour f2)
                {
                    if (f1.Orientation != f2.Orientation || !FigureContour.Compare(f1, f2, eps))
                        return false;
                }
                else if (c1 is CircleContour cc1 && c2 is CircleContour cc2)
                {
                    if (!CircleContour.Compare(cc1, cc2, eps))
                        return false;
                }
                else if (c1 is RectangularContour r1 && c2 is RectangularContour r2)
                {
                    if (!RectangularContour.Compare(r1, r2, eps))
                        return false;
                }
                else
                    return false;
            }
            return true;
        }
    }
}

/*
 * Runs Clipper difference and intersection on profiles. The first profile is the subject and the
 * others become clip paths, all fetched as integer paths from ClipperProfileCache or converted
 * directly, and the result is turned back into profiles through ClipperLibConverter. Shared static
 * settings fix the fill rules, the collinear option and whether flat results are simplified.
 * PolyTree results give one profile per outer contour with its holes, while
 * DifferenceAsSingleProfile packs every result path into one profile. Scaling follows the
 * converter's static Tolerance, which LibToleranceScope changes for the duration of a call.
 */
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using SelroLia.Nesting.Data;
using System;

namespace SelroLia.Nesting.GeometricTools
{
    /// <summary>
    /// Булевы операции над элементами
    /// </summary>
    public static class BooleanOperation
    {
        /// <summary>
        /// When true, the flat result of DifferenceAsSingleProfile goes through
        /// Clipper.SimplifyPolygons before conversion.
        /// </summary>
        private static bool TrySimplifyResult = true;
        /// <summary>
        /// Subject paths use even-odd filling, so nested contours of the subject alternate between
        /// filled and empty whatever their winding.
        /// </summary>
        private static PolyFillType SubjClipperPolyFillType = PolyFillType.pftEvenOdd;
        /// <summary>
        /// Clip paths use non-zero filling, so overlapping clip profiles of the same winding merge
        /// into one region instead of cancelling each other as they would under even-odd.
        /// </summary>
        private static PolyFillType ClipClipperPolyFillType = PolyFillType.pftNonZero;
        private static PolyFillType SimpClipperPolyFillType = PolyFillType.pftEvenOdd;
        /// <summary>
        /// Clipper keeps collinear vertices in its output instead of dropping them.
        /// </summary>
        private static int ClipperOptions = Clipper.ioPreserveCollinear;
        /// <summary>
        /// Разность между элементом A и набором элементов Bs
        /// </summary>
        /// <param name="A">Профиль из которого вычитаются элементы</param>
        /// <param name="Bs">Профили, которые будут вычитаться</param>
        /// <returns>Контуры разности элементов A и Bs</returns>
        public static Profile DifferenceAsSingleProfile(Profile A, List<Profile> Bs)
        {
            var polyA= ClipperProfileCache.GetClipperProfile(A);
            var polysB = Bs.Select(x => ClipperProfileCache.GetClipperProfile(x)).ToList();

            // Every profile of Bs is added as a clip path to one Clipper instance, so all of them
            // are subtracted in a single pass.
            Clipper clipper = new Clipper(ClipperOptions);
            clipper.AddPaths(polyA, PolyType.ptSubject, true);
            foreach (var polyB in polysB)
                clipper.AddPaths(polyB, PolyType.ptClip, true);

            var resultClipperPoly = new List<List<IntPoint>>();
            if (clipper.Execute(ClipType.ctDifference, resultClipperPoly, SubjClipperPolyFillType, ClipClipperPolyFillType))
            {
                if (TrySimplifyResult)
                    resultClipperPoly = Clipper.SimplifyPolygons(resultClipperPoly, SimpClipperPolyFillType);

                // All outer and hole paths land in one Profile, and each contour's orientation is
                // read from its own vertex order.
                var reduce = resultClipperPoly.ConvertClipperPolygons();
                return reduce;
            }
            // Null when Clipper reports failure.
            return null;
        }

        /// <summary>
        /// Разность между элементом A и набором элементов Bs.
        /// </summary>
        /// <param name="A">Профиль из которого вычитаются элементы</param>
        /// <param name="Bs">Профили, которые будут вычитаться</param>
        /// <returns>
        /// Контуры разности элементов A и Bs
        /// Возвращает null, если A равен null или операция не выполнена.
        /// </returns>
        public static List<Profile> Difference(Profile A, IEnumerable<Profile> Bs)
        {
            // A null subject yields null, and a null Bs returns a new list holding the same A
            // instance.
            if (A == null)
            {
                return null;
            }
            if (Bs == null)
            {
                return new List<Profile>() { A };
            }
            var polyA = ClipperProfileCache.GetClipperProfile(A);
            var polysB = Bs.Select(x => ClipperProfileCache.GetClipperProfile(x)).ToList();

            Clipper clipper = new Clipper(ClipperOptions);
            clipper.AddPaths(polyA, PolyType.ptSubject, true);
            foreach (var polyB in polysB)
                clipper.AddPaths(polyB, PolyType.ptClip, true);

            // A PolyTree keeps the outer and hole nesting, so each resulting piece becomes its own
            // profile together with its holes.
            PolyTree resultClipperPolyTree = new PolyTree();
            if (clipper.Execute(ClipType.ctDifference, resultClipperPolyTree, SubjClipperPolyFillType, ClipClipperPolyFillType))
            {
                return resultClipperPolyTree.ConvertClipperPolyTree();
            }
            return null;
        }

        /// <summary>
        /// Разность между элементом A и набором элементов Bs
        /// </summary>
        /// <param name="A">Профиль из которого вычитаются элементы</param>
        /// <param name="B">Профиль, которые будут вычитаться</param>
        /// <returns>Контуры разности элементов A и Bs</returns>

        public static List<Profile> Difference(Profile A, Profile B)
        {
            var polyA = ClipperProfileCache.GetClipperProfile(A);
            var polyB = ClipperProfileCache.GetClipperProfile(B);

            Clipper clipper = new Clipper(ClipperOptions);
            clipper.AddPaths(polyA, PolyType.ptSubject, true);
            clipper.AddPaths(polyB, PolyType.ptClip, true);

            PolyTree resultClipperPolyTree = new PolyTree();
            if (clipper.Execute(ClipType.ctDifference, resultClipperPolyTree, SubjClipperPolyFillType, ClipClipperPolyFillType))
                return resultClipperPolyTree.ConvertClipperPolyTree();
            return null;
        }

        /// <summary>
        /// Grows each profile of Bs by offset with round joins and subtracts the grown shapes from
        /// A; a negative offset shrinks them instead.
        /// </summary>
        public static List<Profile> DifferenceWithOffsetOfSubtraction(Profile A, List<Profile> Bs, double offset)
        {
            // The scope sets the shared Tolerance to 5 and restores the previous value on exit;
            // the returns stay inside it so the result is scaled back by the same factor of 100000
            // it was scaled up with.
            using (new LibToleranceScope(5))
            {
                // Converted directly, so the paths use the scope's factor: a coordinate of 1.5
                // becomes 150000.
                var polyA = A.ConvertNestingProfile();
                var polysB = Bs.Select(x => x.ConvertNestingProfile()).ToList();

                // Miter limit 2 and arc tolerance 0.25; the arc tolerance is in scaled integer
                // units, which is 0.0000025 model units at this scale.
                ClipperOffset co = new ClipperOffset(2, 0.25);
                foreach (var polyB in polysB)
                {
                    co.AddPaths(polyB, JoinType.jtRound, EndType.etClosedPolygon);
                }
                List<List<IntPoint>> solution = new List<List<IntPoint>>();

                ClipperLibConverter.Tolerance = 5;
                // The offset is scaled by the same factor, so an offset of 0.1 becomes 10000
                // integer units.
                co.Execute(ref solution, offset.ConvertValue());

                Clipper clipper = new Clipper(ClipperOptions);
                clipper.AddPaths(polyA, PolyType.ptSubject, true);
                // The offset solution becomes the clip set, so under non-zero filling overlapping
                // grown shapes act as one.
                clipper.AddPaths(solution, PolyType.ptClip, true);

                PolyTree resultClipperPolyTree = new PolyTree();
                if (clipper.Execute(ClipType.ctDifference, resultClipperPolyTree, SubjClipperPolyFillType, ClipClipperPolyFillType))
                    return resultClipperPolyTree.ConvertClipperPolyTree();
                return null;
            }
        }

        /// <summary>
        /// Проверяет, пересекаются ли элементы
        /// </summary>
        /// <param name="A">Первый профиль</param>
        /// <param name="B">Второй профиль</param>
        /// <returns>True, если элементы пересекаются; False, если элементы не пересекаются</returns>
        public static bool HasIntersection(Profile A, Profile B)
        {
            // A null on either side counts as no intersection.
            if (A == null || B == null)
            {
                return false;
            }

            var polyA = ClipperProfileCache.GetClipperProfile(A);
            var polyB = ClipperProfileCache.GetClipperProfile(B);

            Clipper clipper = new Clipper(ClipperOptions);
            clipper.AddPaths(polyA, PolyType.ptSubject, true);
            clipper.AddPaths(polyB, PolyType.ptClip, true);

            var resultClipperPoly = new List<List<IntPoint>>();
            if (!clipper.Execute(ClipType.ctIntersection, resultClipperPoly, SubjClipperPolyFillType, ClipClipperPolyFillType))
                return false;
            
            // Any non-empty intersection path means the profiles overlap.
            return resultClipperPoly.Count > 0;
        }

        /// <summary>
        /// Lazily yields the profiles that overlap A, in input order, and nothing runs until the
        /// sequence is enumerated. With a null A every item passes through, nulls included;
        /// otherwise null items are skipped.
        /// </summary>
        public static IEnumerable<Profile> FilterByIntersection(IEnumerable<Profile> profiles, Profile A)
        {
            if(A== null)
            {
                foreach (var item in profiles)
                {
                    yield return item;
                }
                yield break;
            }

            // A's paths are fetched once and reused as the subject for each item, while a fresh
            // Clipper is built per item.
            var polyA = ClipperProfileCache.GetClipperProfile(A);

            foreach (var item in profiles)
            {
                if (item == null)
                {
                    continue;
                }

                var polyB = ClipperProfileCache.GetClipperProfile(item);

                Clipper clipper = new Clipper(ClipperOptions);
                clipper.AddPaths(polyA, PolyType.ptSubject, true);
                clipper.AddPaths(polyB, PolyType.ptClip, true);

                var resultClipperPoly = new List<List<IntPoint>>();
                if (clipper.Execute(ClipType.ctIntersection, resultClipperPoly, SubjClipperPolyFillType, ClipClipperPolyFillType))
                {
                    if(resultClipperPoly!=null && resultClipperPoly.Count > 0)
                        yield return item;
                }
            }
        }


        /// <summary>
        /// Пересекает элемент A со всеми элементами в множестве Bs
        /// </summary>
        /// <param name="filterByArea">Фильтр отбрасывает маленькие полигоны, что улучшает производительность</param>
        /// <returns>Контуры пересечения элемента A со всеми элементами в множестве Bs, или null, если операция не выполнена.</returns>
        public static List<Profile> Intersection(Profile A, IEnumerable<Profile> Bs, double? filterByArea = null)
        {
            // All of Bs enter as clip paths under non-zero filling, so the result is A intersected
            // with the union of Bs, not with each B separately.
            var polyA = ClipperProfileCache.GetClipperProfile(A);
            var polysB = Bs.Select(x => ClipperProfileCache.GetClipperProfile(x)).ToList();

            Clipper clipper = new Clipper(ClipperOptions);
            clipper.AddPaths(polyA, PolyType.ptSubject, true);
            foreach (var polyB in polysB)
                clipper.AddPaths(polyB, PolyType.ptClip, true);

            PolyTree resultClipperPolyTree = new PolyTree();
            if (clipper.Execute(ClipType.ctIntersection, resultClipperPolyTree, SubjClipperPolyFillType, ClipClipperPolyFillType))
            {
                // filterByArea drops pieces whose net area, outer minus holes, is not strictly
                // greater than the given value.
                return resultClipperPolyTree.ConvertClipperPolyTree(filterByArea);
            }
            return null;
        }

        /// <summary>
        /// Temporarily replaces ClipperLibConverter.Tolerance and puts the old value back on
        /// Dispose; because the field is static, every conversion sees the changed scale while the
        /// scope is open.
        /// </summary>
        private class LibToleranceScope : IDisposable
        {
            private int prevTolerance;

            public LibToleranceScope(int newTolerance)
            {
                prevTolerance = ClipperLibConverter.Tolerance;
                ClipperLibConverter.Tolerance = newTolerance;
            }

            public void Dispose()
            {
                ClipperLibConverter.Tolerance = prevTolerance;
            }
        }
    }
}

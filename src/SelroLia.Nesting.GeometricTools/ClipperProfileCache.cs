/*
 * Converts profiles to Clipper integer polygons and keeps the results in a static cache keyed by
 * the profile's cache id. Profiles without cache info are converted every time and never stored. A
 * profile whose parent id is already cached, and whose transformations beyond the parent's count
 * are all translations, is built by shifting the parent's cached points. Any other profile is
 * converted in full and stored together with its transformation list. Entries stay until Remove is
 * called for their profiles.
 */
namespace SelroLia.Nesting.GeometricTools;
using ClipperLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelroLia.Nesting.Data;

public static class ClipperProfileCache {
    private class CacheItem{
        public List<List<IntPoint>> ClipperProfile;
        public List<Transformation> ProfileTransformations;

        public CacheItem(List<List<IntPoint>> clipperProfile, List<Transformation> profileTransformation) {
            ClipperProfile = clipperProfile;
            ProfileTransformations = profileTransformation;
        }
    }

    /// <summary>
    /// One dictionary is shared by every caller in the process, keyed by the cache id.
    /// </summary>
    private static Dictionary<uint, CacheItem> _cache = new();

    public static List<List<IntPoint>> GetClipperProfile(Profile profile) {
        var pInfo = profile.ClipperCacheInfo;
        if (pInfo == null) {
            return ClipperLibConverter.ConvertNestingProfile(profile);
        }
        if (_cache.ContainsKey(pInfo.Id)) {
            return _cache[pInfo.Id].ClipperProfile;
        }

        if (pInfo.ParentId.HasValue && _cache.ContainsKey(pInfo.ParentId.Value)) {
            var pObj = _cache[pInfo.ParentId.Value];
            var prevTransform = pObj.ProfileTransformations;
            // The first N transformations of this profile are taken to be those already applied to
            // the parent, where N is the parent's count. For example, a parent with 2 and a child
            // with 5 leaves the last 3 to apply.
            var suffixTransforms = pInfo.Transformations.Skip(prevTransform.Count);
            // All is true on an empty sequence, so a child with no extra transformations gets a
            // copy of the parent's points with a zero shift.
            if (suffixTransforms.All(transformation => transformation.IsTranslation())) {
                Point totalTranslate = new();
                foreach (var transformation in suffixTransforms) {
                    totalTranslate += transformation.GetTranslationOffset();
                }

                // The summed offset is converted once, so the shift is added in Clipper integer
                // units.
                var clipperTranslationPoint = ClipperLibConverter.ConvertToClipperPoint(totalTranslate);
                var clipperPolygons = pObj.ClipperProfile
                    .Select(inner => inner.Select(point => new IntPoint(point.X + clipperTranslationPoint.X, point.Y + clipperTranslationPoint.Y)).ToList())
                    .ToList();
                _cache[pInfo.Id] = new(clipperPolygons, pInfo.Transformations);
                return clipperPolygons;
            }
        }

        // Reached when there is no parent, the parent is not cached, or any extra transformation
        // is not a translation.
        var res = ClipperLibConverter.ConvertNestingProfile(profile);
        var item = new CacheItem(res, pInfo.Transformations);
        _cache[pInfo.Id] = item;
        return res;
    }

    /// <summary>
    /// Null profiles and profiles without cache info are skipped, and ids that are not in the cache
    /// are ignored.
    /// </summary>
    public static void Remove(IEnumerable<Profile> profiles) {
        foreach (var profile in profiles) {
            if (profile?.ClipperCacheInfo is not null) {
                _cache.Remove(profile.ClipperCacheInfo.Id);
            }
        }
    }
}
